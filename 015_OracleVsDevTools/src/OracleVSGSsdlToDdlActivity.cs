using System;
using System.Activities;
using System.Activities.Hosting;
using System.Collections.Generic;
using Microsoft.Data.Entity.Design.DatabaseGeneration;
using System.Data.Metadata.Edm;
using System.Text;
using System.Collections;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using Microsoft.Data.Entity.Design.VisualStudio.TextTemplating;


namespace Oracle.VsDevTools
{
    /// <summary>
    /// The Oracle version of the workflow activity that takes in an
    /// SSDL specification and generates Oracle DDL.
    /// </summary>
    public sealed class OracleVSGSsdlToDdlActivity : TemplateActivity
    {


        /// <summary>
        /// Context
        /// </summary>
        private NativeActivityContext m_context;

        /// <summary>
        /// TargetFrameworkVersion
        /// </summary>
        private Version m_targetFrameworkVersion;

        /// <summary>
        /// The EDM parameter bag
        /// </summary>
        private EdmParameterBag m_edmParameterBag;

        /// <summary>
        /// The store representing previously generated SSDL.
        /// </summary>
        private StoreItemCollection m_existingStore;

        /// <summary>
        /// Store
        /// </summary>
        private StoreItemCollection m_store;

        /// <summary>
        /// The string builder that will contain the DDL
        /// </summary>
        private StringBuilder m_ddlStrBldr;

        /// <summary>
        /// The intermediate SSDL stored in a field 
        /// </summary>
        private string m_ssdl;

        /// <summary>
        /// Existing intermediate SSDL stored in a field.
        /// </summary>
        private string m_existingSsdl;

        /// <summary>
        /// ProviderInvariantName.
        /// </summary>
        private string m_ProviderInvariantName;

        /// <summary>
        /// ProviderManifestToken.
        /// </summary>
        private string m_ProviderManifestToken;

        /// <summary>
        /// ProviderManifest.
        /// </summary>
        private DbProviderManifest m_ProviderManifest;

        /// <summary>
        /// Header line.
        /// </summary>
        /// 
        private string m_headerLine = "-- --------------------------------------------------";


        /// <summary>
        /// The constructor for the activity.
        /// </summary>
        public OracleVSGSsdlToDdlActivity()
        {
        }



        //---------------------------------------------
        // Properties here are declared public, as to
        // provide parameters both to T4 and to 
        // designers (we cannot have output arguments 
        // in initial call to activities).
        //---------------------------------------------

        /// <summary>
        /// Property for api callers to provide a valid SSDL string
        /// that will be parsed and converted to a store metadata.
        /// This is the pervious intermediate SSDL.
        /// </summary>
        public InArgument<string> ExistingSsdlInput { get; set; }

        /// <summary>
        /// Property for api callers to provide a valid SSDL string
        /// that will be parsed and converted to a store metadata.
        /// </summary>
        public InArgument<string> SsdlInput { get; set; }

        /// <summary>
        /// Property for api callers to retrieve the generated DDL to 
        /// be consumed by the calling components.
        /// </summary>
        public OutArgument<string> DdlOutput { get; set; }

        /// <summary>
        /// Gets and set the target version
        /// </summary>
        private Version TargetFrameworkVersion
        {
            get { return m_targetFrameworkVersion; }
            set { m_targetFrameworkVersion = value; }
        }


        /// <summary>
        /// Return the actual value passed in by the caller. The SSDL
        /// input is read once and stored in a field.
        /// </summary>
        private string Ssdl
        {
            get
            {
                if (m_ssdl == null)
                {
                    m_ssdl = SsdlInput.Get(m_context);
                }
                return m_ssdl;
            }
        }

        /// <summary>
        /// Ssdl
        /// </summary>
        private string ExistingSsdl
        {
            get { return m_existingSsdl; }
            set { m_existingSsdl = value; }
        }

        /// <summary>
        /// When the store is retrieved, we will validate the underlying SSDL 
        /// and throw an exception if it is not valid.
        /// </summary>
        private StoreItemCollection Store
        {
            get
            {
                // Built and validated once on first use, after the SSDL and the target version are
                // known; an invalid SSDL throws here rather than producing partial DDL.
                if (m_store == null)
                {
                    m_store = EdmExtension.CreateAndValidateStoreItemCollection(Ssdl, this.m_targetFrameworkVersion, true, false);
                }
                return m_store;
            }
        }

        /// <summary>
        /// Add ssdl and ExistingSsdl to the input of the activity template.
        /// </summary>
        /// <param name="context">The execution context</param>
        /// <param name="inputs">The inputs to the activity.</param>
        protected override void OnGetTemplateInputs(
                                        NativeActivityContext context,
                                        IDictionary<string, object> inputs
                                        )
        {
            // Add ssdl content to the inputs to template render.
            inputs.Add(EdmConstants.ssdlOutputName, SsdlInput.Get(context));

            // Add ExistingSsdl content to the inputs to template render.
            inputs.Add(EdmConstants.existingSsdlInputName, ExistingSsdlInput.Get(context));
        }

        /// <summary>
        /// Executes the target framework version specific activity.
        /// </summary>
        protected override void Execute(NativeActivityContext context)
        {

            // If context is not assigned, assign it.
            if (null == m_context)
            {
                m_context = context;
            }

            // If edm param bag is not assigned, get it.
            if (null == m_edmParameterBag)
            {
                m_edmParameterBag = GetEdmParameterBag(context);
                if (null == m_edmParameterBag)
                {
                    throw new InvalidOperationException();
                }
            }

            // If target framework version is not assigned , get it.
            if (m_targetFrameworkVersion == null)
            {
                // The target version is needed before Store is touched, because validating the
                // SSDL depends on it.
                m_targetFrameworkVersion = m_edmParameterBag.GetParameter<Version>(EdmParameterBag.ParameterName.TargetVersion);
                if (m_targetFrameworkVersion == null)
                {
                    throw new InvalidOperationException();
                }

                if (!OracleUILEFSchemaManager.IsValidEdmSchemaVersion(m_targetFrameworkVersion))
                {
                    throw new InvalidOperationException();
                }
            }

            // Get the provider invariant name.
            m_ProviderInvariantName = GetStringParameterValue(m_edmParameterBag, EdmParameterBag.ParameterName.ProviderInvariantName, true);

            // Get the provider manifest token.
            m_ProviderManifestToken = GetStringParameterValue(m_edmParameterBag, EdmParameterBag.ParameterName.ProviderManifestToken, false);

            // Get the provider manifest.
            m_ProviderManifest = m_ProviderInvariantName.GetDbProviderManifest(m_ProviderManifestToken);
            if (null == m_ProviderManifest)
            {
                throw new InvalidOperationException();
            }

            // If T4 template file name is not assigned , get it.
            if (TemplatePath.Get(context) == null)
            {
                string templateFileName = m_edmParameterBag.GetParameter<string>(EdmParameterBag.ParameterName.DDLTemplatePath);
                if (string.IsNullOrEmpty(templateFileName))
                {
                    throw new ArgumentException("Unable to open template file", DisplayName);
                }

                // Set T4 template file name to TemplatePath.
                TemplatePath.Set(context, templateFileName);
            }

            // Generate the DDL. Note that we don't use T4, and rather generate the
            // DDL directly from ssdl.
            GenerateDDLFromSSDL();

            // Ensure generation succeeded
            if (m_ddlStrBldr == null)
            {
                throw new InvalidOperationException("No DDL Generated");
            }

            // Store DDL in string builder to DdlOutput.
            DdlOutput.Set(context, m_ddlStrBldr.ToString());

        }

        /// <summary>
        /// Gets the EDM parameter bag from the activity context.
        /// </summary>
        /// <param name="context">Context</param>
        /// <returns>The edm param bag</returns>
        private EdmParameterBag GetEdmParameterBag(NativeActivityContext context)
        {
            // Get the resolver, which is needed to get other symbols.
            SymbolResolver symbolResolver = context.GetExtension<SymbolResolver>();

            // Get EDM parameter bag which is the primary symbol to get parameters
            EdmParameterBag edmParamBag = symbolResolver[typeof(EdmParameterBag).Name] as EdmParameterBag;

            // If null edm  param, throw exception.
            if (null == edmParamBag)
            {
                throw new InvalidOperationException();
            }

            // Return edm param bag
            return edmParamBag;
        }

        /// <summary>
        /// Generate DDL from Ssdl
        /// </summary>
        private void GenerateDDLFromSSDL()
        {
            // Create new stringbuilder for composing the DDL.
            m_ddlStrBldr = new StringBuilder(1024);

            // Get the edmx path.
            string edmxPath = m_edmParameterBag.GetParameter<string>(EdmParameterBag.ParameterName.EdmxPath);
            // The EDMX path is required; because of this throw, the later check before writing the
            // "Generated from" line always passes.
            if (string.IsNullOrEmpty(edmxPath))
            {
                throw new InvalidOperationException();
            }

            // Call InitializeAndValidateExistingStore to create a store object of existing SSDL.
            bool isExistingStoreValid = InitializeAndValidateExistingStore();

            // Add proper headers for the consumers of the DDL.
            if (!isExistingStoreValid)
            {
                m_ddlStrBldr.AppendLine("-- Warning: There were errors validating the existing SSDL. Drop statements");
                m_ddlStrBldr.AppendLine("-- will not be generated.");
                m_ddlStrBldr.AppendLine(String.Empty);
            }
            m_ddlStrBldr.AppendLine(m_headerLine);
            m_ddlStrBldr.AppendLine("-- Entity Designer DDL Script for Oracle database");
            m_ddlStrBldr.AppendLine(m_headerLine);
            // Uses local time in the current culture format, so the same model gives a different
            // script on each run.
            m_ddlStrBldr.AppendLine("-- Date Created: " + System.DateTime.Now.ToString());
            if (!string.IsNullOrEmpty(edmxPath))
            {
                m_ddlStrBldr.Append("-- Generated from EDMX file: ");
                m_ddlStrBldr.AppendLine(edmxPath);
            }
            m_ddlStrBldr.AppendLine(m_headerLine);
            m_ddlStrBldr.AppendLine(String.Empty);

            if (isExistingStoreValid)
            {
                // Generate DDL to drop the objects in the previously generated store 
                // (both tables and constraints).
                GenerateDDLFromExistingStore();
            }
            //Generate DDL from the current store object.
            GenerateDDLFromStore();

            // Add proper footers for the consumers of the DDL.
            m_ddlStrBldr.AppendLine(m_headerLine);
            m_ddlStrBldr.AppendLine("-- Script has ended");
            m_ddlStrBldr.AppendLine(m_headerLine);
        }

        /// <summary>
        /// Initializes and validates that the old store.
        /// </summary>
        /// <returns>True if the old store is valid.</returns>
        private bool InitializeAndValidateExistingStore()
        {
            // Set existing ssdl.
            this.ExistingSsdl = ExistingSsdlInput.Get(m_context);

            // If there are errors when parsing the old ssdl 
            // they will be written to the errors collection.
            IList<EdmSchemaError> errors;
            // Errors come back in the list instead of being thrown, so a missing or broken
            // previous SSDL gives false here rather than an exception.
            m_existingStore = EdmExtension.CreateStoreItemCollection(this.ExistingSsdl, this.m_targetFrameworkVersion, out errors);
            return errors.Count == 0;
        }

        /// <summary>
        /// Prepend the schema name to a given object name.
        /// </summary>
        /// <param name="schemaName">The schema name, if null or empty it will not be prepended to the object name.</param> 
        /// <param name="objectName">The name of the object.</param>
        /// <returns>The object's name, prepended with schema but escaped.</returns>
        private static string PrependSchema(string schemaName, string objectName)
        {
            // Both names are always wrapped in double quotes, which makes the database treat them
            // as case-sensitive identifiers. Example: ("HR", "Emp") gives "HR"."Emp", and (null,
            // "Emp") gives "Emp".
            if ((schemaName != null) && (schemaName.Length > 0))
                return "\"" + schemaName + "\".\"" + objectName + "\"";
            else return "\"" + objectName + "\"";
        }

        /// <summary>
        /// Returns FK DDL constraint name based on constraint FromRole, IsForeignKeyConstraintNamePrefixed
        /// </summary>
        /// <param name="constraint">ReferentialConstraint</param>
        /// <returns>FK constraint name</returns>
        private static string WriteFKConstraintName(ReferentialConstraint constraint)
        {
            string prefixFkConstraintName = String.Empty;
            // Adds the FK_ prefix only when the association name lacks it, ignoring case. Example:
            // "Order_Customer" becomes "FK_Order_Customer", while "fk_Order" stays unchanged.
            if (!constraint.FromRole.DeclaringType.Name.StartsWith("FK_", StringComparison.InvariantCultureIgnoreCase))
            {
                prefixFkConstraintName = "FK_";
            }
            return prefixFkConstraintName + constraint.FromRole.DeclaringType.Name;
        }

        /// <summary>
        /// Write the columns of an index, constraint, etc.
        /// </summary>
        /// <param name="properties">The edm properties that represent the columns.</param>
        /// <param name="delimiter">The delimiter to use to separate the columns</param>
        /// <returns>A string representing the collection of column names separated by the given delimiter.</returns>
        private static string WriteColumns(IEnumerable<EdmProperty> properties, char delimiter)
        {
            StringBuilder sb = new StringBuilder();
            // Every column is followed by the delimiter and a space, and the trailing ones are
            // trimmed after the loop. Example: Id, Name gives "Id", "Name". An empty sequence
            // gives an empty string.
            foreach (EdmProperty property in properties)
            {
                sb.Append(String.Format("\"{0}\"", property.Name));
                sb.Append(delimiter + " ");
            }
            return sb.ToString().Trim().TrimEnd(delimiter);
        }

        /// <summary>
        /// Helper to return 'NOT NULL' if the property is not nullable.
        /// </summary>
        /// <param name="isNull">If the property is nullable.</param> 
        /// <returns>'NOT NULL' if not nullable; otherwise empty string.</returns>
        private static string WriteNullable(bool isNull)
        {
            if (!isNull)
                return "NOT NULL";
            else
                return string.Empty;
        }

        /// <summary>
        /// Returns store "FacetType".  
        /// If the property is an identity, an identity clause will be appended 
        /// to the store type.
        /// </summary>
        /// <param name="prop">The property from which to retrieve the type and 
        /// name</param> 
        /// <param name="isIdentityColumnAdded">True if the identity clause was 
        /// written.</param>
        /// <returns>Store type.</returns>
        private string GetStoreType( EdmProperty prop, ref bool isIdentityColumnAdded)
        {
            string storeType = null;

            EdmType edmType = prop.TypeUsage.EdmType;

            // Only types from the OracleEFProvider namespace are rewritten; every other type falls
            // through to the plain store type name.
            if (String.Compare(edmType.NamespaceName, "OracleEFProvider", false) == 0)
            {
                string primitiveTypeName = edmType.Name;

                if (String.Compare(primitiveTypeName, "interval day to second", false) == 0)
                {
                    storeType = "INTERVAL DAY TO SECOND";
                }
                else if (String.Compare(primitiveTypeName, "interval year to month", false) == 0)
                {
                    storeType = "INTERVAL YEAR TO MONTH";
                }
                else if ((String.Compare(primitiveTypeName, "varchar2", false) == 0) ||
                    (String.Compare(primitiveTypeName, "char", false) == 0))
                {
                    // Inserts CHAR before the closing parenthesis, so the length counts characters
                    // rather than bytes. Example: VARCHAR2(20) becomes VARCHAR2(20 CHAR). A type
                    // with no ')' is left as null here and falls back below.
                    string origType = prop.ToStoreType().ToUpperInvariant();
                    int i = origType.IndexOf(')');
                    if (i > 0)
                    {
                        storeType = String.Format("{0} CHAR)", origType.Substring(0, i));
                    }
                }
                else if (String.Compare(primitiveTypeName, "number", false) == 0)
                {
                    // An identity clause is added only for NUMBER columns whose store-generated
                    // pattern is Identity.
                    StoreGeneratedPattern sgp = prop.GetStoreGeneratedPatternValue( TargetFrameworkVersion, DataSpace.SSpace );
                    switch (sgp)
                    {
                        case StoreGeneratedPattern.Identity:
                            {
                                storeType = String.Format("{0} GENERATED AS IDENTITY", prop.ToStoreType().ToUpperInvariant());
                                // The caller's flag is only ever set to true here and never reset
                                // to false.
                                isIdentityColumnAdded = true;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }

            if (storeType == null)
            {
                storeType = prop.ToStoreType().ToUpperInvariant();
            }

            return storeType;
        }

        /// <summary>
        /// Gets the string parameter value.
        /// </summary>
        /// <param name="edmParameterBag">The edmParameterBag.</param>
        /// <param name="paramName">Name of the parameter.</param>
        /// <param name="verify">if set to <c>true</c> verify value.</param>
        /// <returns>Returns the value depending on the verify flag.</returns>
        internal string GetStringParameterValue(EdmParameterBag edmParameterBag, EdmParameterBag.ParameterName paramName, bool verify)
        {
            string paramValue = edmParameterBag.GetParameter<string>(paramName);
            // With verify false, a null or empty value is returned as it is.
            if (verify && string.IsNullOrEmpty(paramValue))
            {
                // Set error
                throw new InvalidOperationException();
            }
            return paramValue;
        }

        /// <summary>
        /// Generate DDL to drop the old store objects
        /// </summary>
        private void GenerateDDLFromExistingStore()
        {
            // Generate Drop DDL for Foreign Key Constraints
            GenerateDropDDLForForeignKeyConstraints();

            // Generate Drop DDL for Tables
            GenerateDropDDLForTables();
        }

        /// <summary>
        /// Generate DDL from the new Store.
        /// </summary>
        private void GenerateDDLFromStore()
        {
            // Generate DDL to create tables.
            GenerateCreateDDLForTables();

            // Generate DDL to create Primary Key Constraints
            GenerateCreateDDLForPrimaryKeyConstraints();

            // Generate DDL to create Foreign Key Constraints
            GenerateCreateDDLForForeignKeyConstraints();
        }

        /// <summary>
        /// Generates the DDL to drop the foreign key constraints in the 
        /// old store.
        /// </summary>
        private void GenerateDropDDLForForeignKeyConstraints()
        {
            m_ddlStrBldr.AppendLine(m_headerLine);
            m_ddlStrBldr.AppendLine("-- Dropping existing FOREIGN KEY constraints");
            m_ddlStrBldr.AppendLine(m_headerLine);


            // Generate drops for foreign keys
            foreach (AssociationSet association in m_existingStore.GetAllAssociationSets())
            {

                // Only the first referential constraint of each association is used, and an
                // association with none fails on this index.
                ReferentialConstraint referentialConstraint = association.ElementType.ReferentialConstraints[0];

                // Determine FK name
                string fkConstraintName = WriteFKConstraintName(referentialConstraint);

                // Determine schema and table this constraint is being applied to
                AssociationSetEnd owner = null;
                foreach (var end in association.AssociationSetEnds)
                {
                    // The constraint belongs to the dependent (ToRole) end, so it is dropped from
                    // that table.
                    if (end.CorrespondingAssociationEndMember == referentialConstraint.ToRole) owner = end;
                }

                Debug.Assert(owner != null);

                string schemaName = owner.EntitySet.GetSchemaName();
                string tableName = owner.EntitySet.GetTableName();

                m_ddlStrBldr.AppendLine(String.Empty);

                //DDL looks like ALTER TABLE "schema"."table" DROP CONSTRAINT "constraint";
                m_ddlStrBldr.Append("-- ALTER TABLE ");
                m_ddlStrBldr.Append(PrependSchema(schemaName, tableName));
                m_ddlStrBldr.Append(" DROP CONSTRAINT \"");
                m_ddlStrBldr.Append(fkConstraintName);
                m_ddlStrBldr.AppendLine("\" CASCADE;");

            }
            m_ddlStrBldr.AppendLine(String.Empty);

        }

        /// <summary>
        /// Generate the sql DROP commands 
        /// </summary>
        private void GenerateDropDDLForTables()
        {
            m_ddlStrBldr.AppendLine(m_headerLine);
            m_ddlStrBldr.AppendLine("-- Dropping existing tables");
            m_ddlStrBldr.AppendLine(m_headerLine);

            foreach (EntitySet entitySet in m_existingStore.GetAllEntitySets())
            {
                string schemaName = entitySet.GetSchemaName();
                string tableName = entitySet.GetTableName();

                m_ddlStrBldr.AppendLine(String.Empty);
                //DDL looks like DROP TABLE "schema"."table";
                m_ddlStrBldr.Append("-- DROP TABLE ");
                m_ddlStrBldr.Append(PrependSchema(schemaName, tableName));
                m_ddlStrBldr.AppendLine(";");
            }

            m_ddlStrBldr.AppendLine(String.Empty);

        }

        /// <summary>
        /// Generate the sql CREATE commands for tables.
        /// </summary>
        private void GenerateCreateDDLForTables()
        {
            m_ddlStrBldr.AppendLine(m_headerLine);
            m_ddlStrBldr.AppendLine("-- Creating all tables");
            m_ddlStrBldr.AppendLine(m_headerLine);

            foreach (EntitySet entitySet in Store.GetAllEntitySets())
            {
                // Retrieve table and schema names.
                string schemaName = entitySet.GetSchemaName();
                string tableName = entitySet.GetTableName();

                bool identityColAdded = false;

                m_ddlStrBldr.AppendLine(String.Empty);
                m_ddlStrBldr.Append("-- Creating table "); // Writing a comment ahead of the statement which is helpful for understanding script and debugging.
                // The table name inside the comment is written raw and is not quoted or escaped.
                m_ddlStrBldr.AppendLine(String.Format("'{0}'", tableName));
                m_ddlStrBldr.Append("CREATE TABLE ");
                m_ddlStrBldr.Append(PrependSchema(schemaName, tableName));
                m_ddlStrBldr.AppendLine(" (");

                for (int i = 0; i < entitySet.ElementType.Properties.Count; i++)
                {
                    EdmProperty prop = entitySet.ElementType.Properties[i];

                    // "COLUMN NAME"
                    m_ddlStrBldr.Append("   \"");
                    m_ddlStrBldr.Append(prop.Name);
                    m_ddlStrBldr.Append("\"");
                    m_ddlStrBldr.Append(" ");

                    // DATATYPE [PRECISION | MAXLENGTH]
                    m_ddlStrBldr.Append(GetStoreType(prop, ref identityColAdded));

                    //NOT | NULL
                    m_ddlStrBldr.Append(" ");
                    m_ddlStrBldr.Append(WriteNullable(prop.Nullable));

                    // A comma follows every column except the last one, so the column list stays
                    // valid SQL.
                    if (i < entitySet.ElementType.Properties.Count - 1)
                        m_ddlStrBldr.AppendLine(",");
                    else
                        m_ddlStrBldr.AppendLine(""); // last column

                }
                m_ddlStrBldr
                         .AppendLine(");");
            }
            m_ddlStrBldr.AppendLine(String.Empty);
        }

        /// <summary>
        /// Generate the sql CREATE commands for primary keys.
        /// </summary>
        private void GenerateCreateDDLForPrimaryKeyConstraints()
        {
            m_ddlStrBldr.AppendLine(String.Empty);
            m_ddlStrBldr.AppendLine(m_headerLine);
            m_ddlStrBldr.AppendLine("-- Creating all PRIMARY KEY constraints");
            m_ddlStrBldr.AppendLine(m_headerLine);

            foreach (EntitySet entitySet in Store.GetAllEntitySets())
            {
                // Retrieve table and schema names.
                string schemaName = entitySet.GetSchemaName();
                string tableName = entitySet.GetTableName();
                
                
                m_ddlStrBldr.AppendLine(String.Empty);
                m_ddlStrBldr.Append("-- Creating primary key on "); // Writing a comment ahead of the statement which is helpful for understanding script and debugging.
                // The key columns come with no trailing space, so the comment reads, for example,
                // "Id"in table 'Emp'.
                m_ddlStrBldr.Append(WriteColumns(entitySet.ElementType.GetKeyProperties(), ',')); // Writing a comment ahead of the statement which is helpful for understanding script and debugging.
                m_ddlStrBldr.Append("in table "); // Writing a comment ahead of the statement which is helpful for understanding script and debugging.
                m_ddlStrBldr.Append("'");  // Writing a comment ahead of the statement which is helpful for understanding script and debugging.
                m_ddlStrBldr.Append(tableName); // Writing a comment ahead of the statement which is helpful for understanding script and debugging.
                m_ddlStrBldr.AppendLine("'"); // Writing a comment ahead of the statement which is helpful for understanding script and debugging.
                m_ddlStrBldr.Append("ALTER TABLE ");
                m_ddlStrBldr.AppendLine(PrependSchema(schemaName, tableName));
                // The primary key name is PK_ plus the raw table name, with no check on its
                // length.
                m_ddlStrBldr.Append("ADD CONSTRAINT \"PK_");
                m_ddlStrBldr.Append(tableName);
                m_ddlStrBldr.AppendLine("\"");
                m_ddlStrBldr.Append("   PRIMARY KEY (");
                m_ddlStrBldr.Append(WriteColumns(entitySet.ElementType.GetKeyProperties(), ','));
                m_ddlStrBldr.AppendLine(" )");
                m_ddlStrBldr.AppendLine("   ENABLE");
                m_ddlStrBldr.AppendLine("   VALIDATE;");
                m_ddlStrBldr.AppendLine(String.Empty);

            }
            m_ddlStrBldr.AppendLine(String.Empty);
        }
        
        /// <summary>
        /// Generate the sql CREATE commands for foreign keys.
        /// </summary>
        private void GenerateCreateDDLForForeignKeyConstraints()
        {
            m_ddlStrBldr.AppendLine(m_headerLine);
            m_ddlStrBldr.AppendLine("-- Creating all FOREIGN KEY constraints");
            m_ddlStrBldr.AppendLine(m_headerLine);

            // Generate creates for foreign keys
            foreach (AssociationSet association in Store.GetAllAssociationSets())
            {
                ReferentialConstraint referentialConstraint = association.ElementType.ReferentialConstraints[0];

                // Determine owner and parent
                AssociationSetEnd owner = null, parent = null;
                foreach (var end in association.AssociationSetEnds)
                {
                    // The owner is the dependent table that gets the constraint, and the parent is
                    // the table it references. If either end is missing, the dereferences below
                    // throw.
                    if (end.CorrespondingAssociationEndMember == referentialConstraint.ToRole) owner = end;
                    if (end.CorrespondingAssociationEndMember == referentialConstraint.FromRole) parent = end;
                }

                // Determine schema and table this constraint is being applied to
                string schemaName = owner.EntitySet.GetSchemaName();
                string ownertableName = owner.EntitySet.GetTableName();
                string parentTableName = parent.EntitySet.GetTableName();
                m_ddlStrBldr.AppendLine(String.Empty);
                m_ddlStrBldr.Append("-- Creating foreign key on "); // Writing a comment ahead of the statement which is helpful for understanding script and debugging.
                m_ddlStrBldr.Append(WriteColumns(referentialConstraint.ToProperties, ',')); // Writing a comment ahead of the statement which is helpful for understanding script and debugging.
                m_ddlStrBldr.Append(" in table "); // Writing a comment ahead of the statement which is helpful for understanding script and debugging.
                m_ddlStrBldr.Append("'"); // Writing a comment ahead of the statement which is helpful for understanding script and debugging.
                m_ddlStrBldr.Append(ownertableName); // Writing a comment ahead of the statement which is helpful for understanding script and debugging.
                m_ddlStrBldr.AppendLine("'");  // Writing a comment ahead of the statement which is helpful for understanding script and debugging.
                m_ddlStrBldr.Append("ALTER TABLE ");
                m_ddlStrBldr.AppendLine(PrependSchema(schemaName, ownertableName));
                m_ddlStrBldr.Append("ADD CONSTRAINT \"");
                m_ddlStrBldr.Append(WriteFKConstraintName(referentialConstraint));
                m_ddlStrBldr.AppendLine("\"");
                m_ddlStrBldr.Append("   FOREIGN KEY (");
                m_ddlStrBldr.Append(WriteColumns(referentialConstraint.ToProperties, ','));
                m_ddlStrBldr.AppendLine(")");
                m_ddlStrBldr.Append("   REFERENCES ");
                // The parent table is qualified with the owner's schema, not with the parent's own
                // schema.
                m_ddlStrBldr.AppendLine(PrependSchema(schemaName, parentTableName));
                m_ddlStrBldr.Append("       (");
                m_ddlStrBldr.Append(WriteColumns(referentialConstraint.FromProperties, ','));
                m_ddlStrBldr.AppendLine(")");
                // Only Cascade changes the statement; any other delete behaviour gives the
                // database default.
                if (OperationAction.Cascade == referentialConstraint.FromRole.DeleteBehavior)
                {
                   m_ddlStrBldr.AppendLine("   ON DELETE CASCADE");
                }
                m_ddlStrBldr.AppendLine("   ENABLE");
                m_ddlStrBldr.AppendLine("   VALIDATE;");
                
                // index all foreign keys unless they are mapped to the PK since there will already be an index in such cases
                bool isNeededAnIndex = false;
                // An index is skipped only when the foreign key columns match the owner's key
                // columns exactly, in the same order and count. Example: an FK on (A, B) with key
                // (B, A) still gets an index.
                int constraintColumnsCount = referentialConstraint.ToProperties.Count;
                EdmProperty[] constraintColumns = new EdmProperty[constraintColumnsCount];
                referentialConstraint.ToProperties.CopyTo(constraintColumns, 0);
                int keyPropertiesCount = 0;
                foreach (var keyProperties in owner.EntitySet.ElementType.GetKeyProperties())
                {
                    ++keyPropertiesCount;
                }
                if (constraintColumnsCount != keyPropertiesCount)
                {
                    isNeededAnIndex = true;
                }
                else
                {
                    int i = 0;
                    foreach (var key in owner.EntitySet.ElementType.GetKeyProperties())
                    {
                        if (!key.Equals(constraintColumns[i]))
                        {
                            isNeededAnIndex = true;
                            break;
                        }
                        i++;
                    }
                }
                if (isNeededAnIndex)
                {
                    // Writing a comment ahead of the statement which is helpful for understanding script and debugging.
                    m_ddlStrBldr.AppendLine(String.Empty);
                    m_ddlStrBldr.Append("-- Creating index for FOREIGN KEY '");
                    m_ddlStrBldr.Append(WriteFKConstraintName(referentialConstraint));
                    m_ddlStrBldr.AppendLine("'");
                    // The index name is IX_ plus the foreign key constraint name, so two
                    // associations with the same name would give duplicate index names.
                    m_ddlStrBldr.AppendLine("CREATE INDEX \"IX_" + WriteFKConstraintName(referentialConstraint) + "\"");
                    m_ddlStrBldr.Append("ON ");
                    m_ddlStrBldr.AppendLine(PrependSchema(schemaName, ownertableName));
                    m_ddlStrBldr.Append("   (");
                    m_ddlStrBldr.Append(WriteColumns(referentialConstraint.ToProperties, ','));
                    m_ddlStrBldr.AppendLine(");");
                }
            }
            m_ddlStrBldr.AppendLine(String.Empty);
        }
    }
}
