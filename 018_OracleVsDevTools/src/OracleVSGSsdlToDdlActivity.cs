/*
 * Turns store-schema (SSDL) XML into an Oracle DDL script inside an Entity Framework
 * database-generation workflow. Execute reads its settings from the EdmParameterBag registered
 * with the workflow's SymbolResolver. GenerateDDLFromSSDL then fills one shared StringBuilder in a
 * fixed order: a header, then commented-out drops derived from the existing SSDL, then CREATE
 * TABLE, primary-key and foreign-key statements derived from the new SSDL, then a footer. The
 * OracleEFElement classes parse SSDL with an XmlReader into a schema holding entity containers,
 * entity types and associations, and afterwards link each entity set and association set to its
 * type by namespace-qualified name. The finished text is written to DdlOutput.
 */
using System;
using System.Activities;
using System.Collections;
using System.Collections.Generic;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Text;
using System.Xml;
using Microsoft.Data.Entity.Design.DatabaseGeneration;
using Microsoft.Data.Entity.Design.VisualStudio.TextTemplating;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Workflow activity that builds the whole script on each Execute. The context, parameter bag,
    /// target version, SSDL text and parsed new store are filled only while still null, so a reused
    /// instance keeps the values from its first run. The existing store and the builder are
    /// replaced on every run.
    /// </summary>
    public sealed class OracleVSGSsdlToDdlActivity : TemplateActivity
    {
        public OracleVSGSsdlToDdlActivity() 
        {
        }

        /// <summary>
        /// SSDL of the database as it stands now; it is parsed only to emit the commented DROP
        /// statements, and it is validated first.
        /// </summary>
        public InArgument<string> ExistingSsdlInput
        {
            get;
            set;
        }

        /// <summary>
        /// SSDL of the target model; every CREATE statement comes from it, read lazily through the
        /// Ssdl property.
        /// </summary>
        public InArgument<string> SsdlInput
        {
            get;
            set;
        }

        /// <summary>
        /// Receives the complete script text at the end of Execute, including the commented drop
        /// section.
        /// </summary>
        public OutArgument<string> DdlOutput
        {
            get;
            set;
        }

        /// <summary>
        /// Exposes both SSDL strings to the text template under the keys defined by EdmConstants;
        /// Add throws if either key is already in the dictionary.
        /// </summary>
        protected override void OnGetTemplateInputs(NativeActivityContext context, IDictionary<string, object> inputs) 
        {
            inputs.Add(EdmConstants.ssdlOutputName, SsdlInput.Get(context));
            inputs.Add(EdmConstants.existingSsdlInputName, ExistingSsdlInput.Get(context));
        }

        /// <summary>
        /// Settings are checked in a fixed order before generation because the private helpers read
        /// m_context and m_edmParameterBag directly: the SSDL getters use the stored context, and
        /// GenerateDDLFromSSDL reads the EDMX path from the bag.
        /// </summary>
        protected override void Execute(NativeActivityContext context)
        {
            // Only the first context is kept; Ssdl and ExistingSsdlInput are later read through
            // this stored context, not through the one passed in on a later run.
            if (m_context == null)
            {
                m_context = context;
            }            
            if (m_edmParameterBag == null)
            {
                // GetEdmParameterBag itself throws when the bag is missing, so the null test below
                // is a second guard.
                m_edmParameterBag = GetEdmParameterBag(context);
                if (m_edmParameterBag == null)
                {
                    throw new InvalidOperationException();
                }
            }
            if (m_targetFrameworkVersion == null)
            {
                // A missing target version, or one that OracleUILEFSchemaManager rejects, stops
                // the run with InvalidOperationException before any DDL is built.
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

            // The invariant name is verified, so a null or empty value throws; the manifest token
            // may be null or empty.
            m_ProviderInvariantName = GetStringParameterValue(m_edmParameterBag, EdmParameterBag.ParameterName.ProviderInvariantName, true);
            m_ProviderManifestToken = GetStringParameterValue(m_edmParameterBag, EdmParameterBag.ParameterName.ProviderManifestToken, false);

            // Set the template path
            if (TemplatePath.Get(context) == null)
            {
                // Used only when no template path was bound on the activity; an empty or missing
                // DDLTemplatePath raises ArgumentException with the activity's DisplayName as the
                // parameter name.
                string val = m_edmParameterBag.GetParameter<string>(EdmParameterBag.ParameterName.DDLTemplatePath);
                if (String.IsNullOrEmpty(val))
                {
                    throw new ArgumentException("Unable to open template file", this.DisplayName);
                }
                TemplatePath.Set(context, val);
            }

            // Now generate the DDL
            GenerateDDLFromSSDL();

            if (m_ddlStrBldr == null)
            {
                throw new InvalidOperationException("No DDL Generated");
            }

            DdlOutput.Set(context, m_ddlStrBldr.ToString());
        }

        private Version TargetFrameworkVersion
        {
            get
            {
                return m_targetFrameworkVersion;
            }
            set
            {
                m_targetFrameworkVersion = value;
            }
        }

        /// <summary>
        /// Reads SsdlInput once through the stored context and caches it; it must not be touched
        /// before Execute has set m_context.
        /// </summary>
        private string Ssdl { 
            get {
                if (m_ssdl == null)
                {
                    m_ssdl = SsdlInput.Get(m_context);
                }
                return m_ssdl;
            } 
        }

        private string ExistingSsdl
        {
            get
            {
                return m_existingSsdl;
            }
            set
            {
                m_existingSsdl = value;
            }
        }

        /// <summary>
        /// Parses the new SSDL on first use and caches the schema, so the three create passes share
        /// one parse. DtdProcessing.Prohibit makes a document containing a DTD raise XmlException
        /// instead of processing the DTD.
        /// </summary>
        private OracleEFSchema Store
        {
            get
            {
                if (m_store == null)
                {
                    m_store = new OracleEFSchema(new XmlTextReader(new StringReader(Ssdl)) { DtdProcessing = DtdProcessing.Prohibit });
                }
                return m_store;
            }
        }

        private EdmParameterBag GetEdmParameterBag(NativeActivityContext context)
        {
            // Looks the bag up in the host's SymbolResolver by its simple type name,
            // "EdmParameterBag". A missing entry, or one of another type, gives null and then
            // InvalidOperationException.
            var symbolResolver = context.GetExtension<System.Activities.Hosting.SymbolResolver>();
            EdmParameterBag retVal = symbolResolver[typeof(EdmParameterBag).Name] as EdmParameterBag;
            if (retVal == null)
            {
                throw new InvalidOperationException();
            }
            return retVal;
        }

        private void GenerateDDLFromSSDL()
        {
            // A fresh builder on every run keeps output from accumulating across runs; the
            // capacity only presizes it.
            m_ddlStrBldr = new StringBuilder(1024);

            // doc name, must not be an empty string
            string docName = m_edmParameterBag.GetParameter<string>(EdmParameterBag.ParameterName.EdmxPath);
            // An empty or missing EDMX path aborts the run with InvalidOperationException.
            if (string.IsNullOrEmpty(docName))
            {
                throw new InvalidOperationException();
            }

            // Validation runs before the header so that its warning appears at the very top of the
            // script. When validation fails, the drop section is skipped entirely but the create
            // sections still run.
            bool bExistingStoreFound = InitializeAndValidateExistingStore();
            if (!bExistingStoreFound)
            {
                m_ddlStrBldr.AppendLine("-- Warning: There were errors validating the existing SSDL. Drop statements");
                m_ddlStrBldr.AppendLine("-- will not be generated.");
                m_ddlStrBldr.AppendLine(String.Empty);
            }

            m_ddlStrBldr.AppendLine(m_headerLine);
            m_ddlStrBldr.AppendLine("-- Entity Designer DDL Script for Oracle database");
            m_ddlStrBldr.AppendLine(m_headerLine);
            // Uses local time formatted by the current culture.
            m_ddlStrBldr.AppendLine("-- Date Created: " + DateTime.Now.ToString());
            if (!String.IsNullOrEmpty(docName))
            {
                m_ddlStrBldr.Append("-- Generated from EDMX file: ");
                m_ddlStrBldr.AppendLine(docName);
            }
            m_ddlStrBldr.AppendLine(m_headerLine);
            m_ddlStrBldr.AppendLine(String.Empty);

            // The drop section, when present, comes before every create section, so the script
            // reads top to bottom as remove, then rebuild.
            if (bExistingStoreFound)
            {
                GenerateDDLFromExistingStore();
            }
            GenerateDDLFromStore();

            m_ddlStrBldr.AppendLine(m_headerLine);
            m_ddlStrBldr.AppendLine("-- Script has ended");
            m_ddlStrBldr.AppendLine(m_headerLine);
        }
        /// <summary>
        /// Parses the existing SSDL into m_existingStore and reports whether drop statements may be
        /// generated. A schema whose Provider is not one of the two Oracle client names passes
        /// without further checks, and so does a schema with no Provider attribute. For a
        /// non-Oracle provider the parse stops at the Schema element, so the drop sections then
        /// hold only their headers. An Oracle schema passes only if at least one EntityContainer
        /// was parsed.
        /// </summary>
        private bool InitializeAndValidateExistingStore()
        {
            ExistingSsdl = ExistingSsdlInput.Get(m_context);

            m_existingStore = new OracleEFSchema(new XmlTextReader(new StringReader(ExistingSsdl)) { DtdProcessing = DtdProcessing.Prohibit });
            if (!m_existingStore.IsOracleProvider)
            {
                return true;
            }
            if (m_existingStore.GetAllEntityContainers().Count == 0)
            {
                return false;
            }
            return true;
        }

        // Returns the quoted object name, prefixed by the quoted schema name if one is present.
        private static string PrependSchema(string schemaName, string objectName)
        {
            // Example: ("HR", "EMP") gives "HR"."EMP" with each part in double quotes, while a
            // null or empty schema gives just "EMP". Names are inserted as given, so the quoting
            // keeps their exact case in Oracle.
            if (schemaName != null && schemaName.Length > 0)
            {
                return "\"" + schemaName + "\".\"" + objectName + "\"";
            }
            else
            {
                return "\"" + objectName + "\"";
            }
        }

        /// <summary>
        /// Internal method used for compression of code.  Returns "NOT NULL" if isNull is false
        /// and string.Empty if isNull is true.
        /// </summary>
        /// <param name="isNull">bool value: is the column nullable</param>
        /// <returns>string.Empty if isNull is true or "NOT NULL" if isNull is false</returns>
        private static string WriteNullable(bool isNull)
        {
            // A nullable column gets no clause at all, which leaves Oracle's default of allowing
            // nulls; the caller still appends the separating space before this text.
            return !isNull ? "NOT NULL" : String.Empty;
        }

        /// <summary>
        /// Reads a string parameter. When verify is true, a null or empty value throws
        /// InvalidOperationException; otherwise the value is returned as it is, possibly null.
        /// </summary>
        internal string GetStringParameterValue(EdmParameterBag edmParameterBag, EdmParameterBag.ParameterName paramName, bool verify)
        {
            string retVal = edmParameterBag.GetParameter<string>(paramName);
            if (verify && string.IsNullOrEmpty(retVal))
            {
                throw new InvalidOperationException();
            }

            return retVal;
        }
        /// <summary>
        /// Emits the drop section from m_existingStore, which InitializeAndValidateExistingStore
        /// must have filled first.
        /// </summary>
        private void GenerateDDLFromExistingStore()
        {
            GenerateDropDDLForForeignKeyConstraintFromXML();

            GenerateDropDDLForTablesFromXML();
        }

        /// <summary>
        /// Tables are created before any constraint, so every ALTER TABLE refers to a table already
        /// created earlier in the script. Primary keys come before foreign keys because a foreign
        /// key references a key on the principal table.
        /// </summary>
        private void GenerateDDLFromStore()
        {
            GenerateCreateDDLForTablesFromXML();

            GenerateCreateDDLForPrimaryKeyConstraintsFromXML();

            GenerateCreateDDLForForeignKeyConstraintsFromXML();
        }

        /// <summary>
        /// Each association set yields one ALTER TABLE ... DROP CONSTRAINT line, written as a
        /// comment, on the dependent table. That table comes from the set end matching the ToRole
        /// of the association's first referential constraint. The dropped name is built from the
        /// association's own name, with FK_ added when absent, so association Order_Customer gives
        /// FK_Order_Customer.
        /// </summary>
        private void GenerateDropDDLForForeignKeyConstraintFromXML()
        {
            // Drop constraints first.
            m_ddlStrBldr.AppendLine(m_headerLine);
            m_ddlStrBldr.AppendLine("-- Dropping existing FOREIGN KEY constraints");
            m_ddlStrBldr.AppendLine(m_headerLine);

            foreach (OracleEFAssociationSet assocSet in m_existingStore.GetAllAssociationSets())
            {
                // Only the first referential constraint of the association is read; its ToRole
                // identifies the dependent end, whose table carries the constraint.
                OracleEFReferentialConstraint constraint = assocSet.ElementType.ReferentialConstraints[0] as OracleEFReferentialConstraint;
                string name = WriteFKConstraintName(assocSet.ElementType.Name);
                OracleEFAssociationSetEnd assocSetEndTo = null;
                foreach (OracleEFAssociationSetEnd assocSetEnd in assocSet.AssociationSetEnds)
                {
                    // If more than one set end matches, the last one is kept.
                    if (assocSetEnd.CorrespondingAssociationEndMember == constraint.ToRole)
                        assocSetEndTo = assocSetEnd;
                }
                string schemaName = assocSetEndTo.EntitySet.GetSchemaName();
                string tableName = assocSetEndTo.EntitySet.GetTableName();

                m_ddlStrBldr.AppendLine(String.Empty);
                m_ddlStrBldr.Append("-- ALTER TABLE ");
                m_ddlStrBldr.Append(PrependSchema(schemaName, tableName));
                m_ddlStrBldr.Append(" DROP CONSTRAINT \"");
                m_ddlStrBldr.Append(name);
                m_ddlStrBldr.AppendLine("\" CASCADE;");
            }
        }

        /// <summary>
        /// Lists one commented DROP TABLE per entity set of the existing schema's first entity
        /// container, in document order, after all foreign-key drops.
        /// </summary>
        private void GenerateDropDDLForTablesFromXML()
        {
            m_ddlStrBldr.AppendLine(m_headerLine);
            m_ddlStrBldr.AppendLine("-- Dropping existing tables");
            m_ddlStrBldr.AppendLine(m_headerLine);
            foreach (OracleEFEntitySet eSet in m_existingStore.GetAllEntitySets())
            {
                string schemaName = eSet.GetSchemaName();
                string tableName = eSet.GetTableName();
                m_ddlStrBldr.AppendLine(String.Empty);
                m_ddlStrBldr.Append("-- DROP TABLE ");
                m_ddlStrBldr.Append(PrependSchema(schemaName, tableName));
                m_ddlStrBldr.AppendLine(";");                
            }

            m_ddlStrBldr.AppendLine(String.Empty);
        }

        /// <summary>
        /// Emits one CREATE TABLE per entity set of the new store, with one column line per
        /// property in declaration order. Each line holds the quoted property name, the Oracle type
        /// from GetStoreType, and NOT NULL or nothing. Example: Id (number, precision 10, not
        /// nullable) and Name (varchar2, MaxLength 50, nullable) give "Id" NUMBER(10) NOT NULL,
        /// then "Name" VARCHAR2 (50 CHAR) with a trailing space.
        /// </summary>
        private void GenerateCreateDDLForTablesFromXML()
        {
            m_ddlStrBldr.AppendLine(m_headerLine);
            m_ddlStrBldr.AppendLine("-- Creating all tables");
            m_ddlStrBldr.AppendLine(m_headerLine);
            foreach (OracleEFEntitySet eSet in Store.GetAllEntitySets())
            {
                string schemaName = eSet.GetSchemaName();
                string tableName = eSet.GetTableName();
                bool isIdentityColumn = false;

                m_ddlStrBldr.AppendLine(String.Empty);
                m_ddlStrBldr.Append("-- Creating table ");
                m_ddlStrBldr.AppendLine(string.Format("'{0}'", tableName));
                m_ddlStrBldr.Append("CREATE TABLE ");
                m_ddlStrBldr.Append(PrependSchema(schemaName, tableName));
                m_ddlStrBldr.AppendLine(" (");
                // An index-based loop lets the last property be told apart and written without a
                // comma; a type with no properties yields an empty column list.
                for (int propCounter = 0; propCounter < eSet.ElementType.Properties.Count; propCounter++)
                {
                    // Needs eSet.ElementType, which OracleEFSchema sets only for entity sets whose
                    // type name matched a parsed EntityType.
                    OracleEFProperty prop = eSet.ElementType.Properties[propCounter] as OracleEFProperty;
                    m_ddlStrBldr.Append("   \"");
                    m_ddlStrBldr.Append(prop.Name);
                    m_ddlStrBldr.Append("\"");
                    m_ddlStrBldr.Append(" ");
                    m_ddlStrBldr.Append(GetStoreType(prop, ref isIdentityColumn));
                    m_ddlStrBldr.Append(" ");
                    m_ddlStrBldr.Append(WriteNullable(prop.Nullable));
                    if (propCounter < eSet.ElementType.Properties.Count - 1)
                    {
                        m_ddlStrBldr.AppendLine(",");
                    }
                    else
                    {
                        m_ddlStrBldr.AppendLine("");
                    }
                }

                m_ddlStrBldr.AppendLine(");");
            }
            m_ddlStrBldr.AppendLine(String.Empty);
        }

        /// <summary>
        /// Adds one PRIMARY KEY constraint per entity set, named PK_ plus the table name, with the
        /// key properties in their declared order. For table Orders keyed by OrderId this gives
        /// ALTER TABLE "Orders" ADD CONSTRAINT "PK_Orders" PRIMARY KEY ("OrderId" ). ENABLE
        /// VALIDATE makes Oracle check existing rows when the constraint is added.
        /// </summary>
        private void GenerateCreateDDLForPrimaryKeyConstraintsFromXML()
        {
            m_ddlStrBldr.AppendLine(String.Empty);
            m_ddlStrBldr.AppendLine(m_headerLine);
            m_ddlStrBldr.AppendLine("-- Creating all PRIMARY KEY constraints");
            m_ddlStrBldr.AppendLine(m_headerLine);
            foreach (OracleEFEntitySet eSet in Store.GetAllEntitySets())
            {
                string schemaName = eSet.GetSchemaName();
                string tableName = eSet.GetTableName();

                m_ddlStrBldr.AppendLine(String.Empty);
                m_ddlStrBldr.Append("-- Creating primary key on ");
                m_ddlStrBldr.Append(WriteColumns(eSet.ElementType.KeyProperties, ',')); // {COLUMN_NAMES}
                m_ddlStrBldr.Append("in table ");
                m_ddlStrBldr.Append("'");
                m_ddlStrBldr.Append(tableName);
                m_ddlStrBldr.AppendLine("'");
                m_ddlStrBldr.Append("ALTER TABLE ");
                m_ddlStrBldr.AppendLine(PrependSchema(schemaName, tableName));
                m_ddlStrBldr.Append("ADD CONSTRAINT \"PK_");
                m_ddlStrBldr.Append(tableName);
                m_ddlStrBldr.AppendLine("\"");
                m_ddlStrBldr.Append("   PRIMARY KEY (");
                m_ddlStrBldr.Append(WriteColumns(eSet.ElementType.KeyProperties, ',')); // {COLUMN_NAMES}
                m_ddlStrBldr.AppendLine(" )");
                m_ddlStrBldr.AppendLine("   ENABLE");
                m_ddlStrBldr.AppendLine("   VALIDATE;");

                m_ddlStrBldr.AppendLine(String.Empty);
            }

            m_ddlStrBldr.AppendLine(String.Empty);
        }

        /// <summary>
        /// For each association set of the new store, adds a FOREIGN KEY on the dependent (ToRole)
        /// table that references the principal (FromRole) table, then an index on the foreign-key
        /// columns when needed. The constraint name is the referential constraint's Name with FK_
        /// ensured, and the index name is IX_ plus that. Columns pair by position: the first
        /// ToProperties column references the first FromProperties column, and so on.
        /// </summary>
        private void GenerateCreateDDLForForeignKeyConstraintsFromXML()
        {
            // Create constraints now.
            m_ddlStrBldr.AppendLine(m_headerLine);
            m_ddlStrBldr.AppendLine("-- Creating all FOREIGN KEY constraints");
            m_ddlStrBldr.AppendLine(m_headerLine);
            foreach (OracleEFAssociationSet assocSet in Store.GetAllAssociationSets())
            {
                // Only the first referential constraint per association is considered.
                OracleEFReferentialConstraint constraint = assocSet.ElementType.ReferentialConstraints[0] as OracleEFReferentialConstraint;

                OracleEFAssociationSetEnd assocSetEndTo = null;
                OracleEFAssociationSetEnd assocSetEndFrom = null;
                // Both ends are resolved in one pass; if no set end matches a role, its variable
                // stays null.
                foreach (OracleEFAssociationSetEnd assocSetEnd in assocSet.AssociationSetEnds)
                {    
                    if (assocSetEnd.CorrespondingAssociationEndMember == constraint.ToRole)
                        assocSetEndTo = assocSetEnd;
                    
                    if (assocSetEnd.CorrespondingAssociationEndMember == constraint.FromRole)
                        assocSetEndFrom = assocSetEnd;
                }

                // The altered table is qualified with the dependent table's schema, the
                // referenced table with the principal table's.
                string schemaName = assocSetEndTo.EntitySet.GetSchemaName();
                string schemaNameFrom = assocSetEndFrom.EntitySet.GetSchemaName();
                string tableNameTo = assocSetEndTo.EntitySet.GetTableName();
                string tableNameFrom = assocSetEndFrom.EntitySet.GetTableName();

                m_ddlStrBldr.AppendLine(String.Empty);
                m_ddlStrBldr.Append("-- Creating foreign key on ");
                m_ddlStrBldr.Append(WriteColumns(constraint.ToProperties, ',')); // {COLUMN_NAMES}
                m_ddlStrBldr.Append(" in table ");
                m_ddlStrBldr.Append("'");
                m_ddlStrBldr.Append(tableNameTo);
                m_ddlStrBldr.AppendLine("'");
                m_ddlStrBldr.Append("ALTER TABLE ");
                m_ddlStrBldr.AppendLine(PrependSchema(schemaName, tableNameTo));
                m_ddlStrBldr.Append("ADD CONSTRAINT \"");
                m_ddlStrBldr.Append(WriteFKConstraintName(constraint.Name));
                m_ddlStrBldr.AppendLine("\"");
                m_ddlStrBldr.Append("   FOREIGN KEY (");
                m_ddlStrBldr.Append(WriteColumns(constraint.ToProperties, ','));
                m_ddlStrBldr.AppendLine(")");
                m_ddlStrBldr.Append("   REFERENCES ");
                m_ddlStrBldr.AppendLine(PrependSchema(schemaNameFrom, tableNameFrom));
                m_ddlStrBldr.Append("       (");
                m_ddlStrBldr.Append(WriteColumns(constraint.FromProperties, ','));
                m_ddlStrBldr.AppendLine(")");
                // ON DELETE CASCADE is written only when the principal end's delete behaviour is
                // Cascade; otherwise no delete clause is written.
                if ((OperationAction.Cascade == constraint.FromRole.DeleteBehavior))
                {
                    m_ddlStrBldr.AppendLine("   ON DELETE CASCADE");
                }
                m_ddlStrBldr.AppendLine("   ENABLE");
                m_ddlStrBldr.AppendLine("   VALIDATE;");

                // This flag ends up true when the foreign-key columns differ from the dependent
                // table's key columns, and true means an index is created. FK (CustomerId) on a
                // table keyed by (OrderId) has equal counts but different names, so IX_FK_... is
                // emitted. FK (OrderId) on that table matches, so no index is written, since the
                // primary key already indexes those columns.
                bool foreignKeyIsSameAsPrimaryKey = false;
                int constraintPropertiesCount = constraint.ToProperties.Count;
                // The columns are copied into an array so that the key properties, enumerated with
                // foreach, can be compared by position.
                OracleEFPropertyRef[] fkProperties = new OracleEFPropertyRef[constraintPropertiesCount];
                constraint.ToProperties.CopyTo(fkProperties, 0);
                int primaryKeyPropertiesCount = assocSetEndTo.EntitySet.ElementType.KeyProperties.Count;

                // Differing counts settle the result without comparing names, and they also keep
                // the positional comparison below from indexing past the end of the array.
                if (constraintPropertiesCount != primaryKeyPropertiesCount)
                {
                    foreignKeyIsSameAsPrimaryKey = true;
                }
                else
                {
                    var iCounter = 0;
                    foreach (OracleEFPropertyRef propRef in assocSetEndTo.EntitySet.ElementType.KeyProperties)
                    {
                        // Names are compared in order with CompareTo, which is culture-sensitive
                        // and case-sensitive, so key (A,B) against FK (B,A) counts as different.
                        if (propRef.Name.CompareTo(fkProperties[iCounter].Name) != 0)
                        {
                            foreignKeyIsSameAsPrimaryKey = true;
                            break;
                        }
                        iCounter++;
                    }
                }

                if (foreignKeyIsSameAsPrimaryKey)
                {
                    m_ddlStrBldr.AppendLine(String.Empty);
                    m_ddlStrBldr.Append("-- Creating index for FOREIGN KEY '");
                    m_ddlStrBldr.Append(WriteFKConstraintName(constraint.Name));
                    m_ddlStrBldr.AppendLine("'");
                    m_ddlStrBldr.Append("CREATE INDEX \"IX_");
                    m_ddlStrBldr.Append(WriteFKConstraintName(constraint.Name));
                    m_ddlStrBldr.AppendLine("\"");
                    m_ddlStrBldr.Append("ON ");
                    m_ddlStrBldr.AppendLine(PrependSchema(schemaName, tableNameTo));
                    m_ddlStrBldr.Append("   (");
                    m_ddlStrBldr.Append(WriteColumns(constraint.ToProperties, ','));
                    m_ddlStrBldr.AppendLine(");");
                }
            }
            m_ddlStrBldr.AppendLine(String.Empty);
        }

        /// <summary>
        /// This function make sures that the foreign key constraint doesn't already start with "FK_", and
        /// if it doesn't adds it to the name."
        /// </summary>
        private static string WriteFKConstraintName(string fkName)
        {
            // The check ignores case, so fk_Orders stays as it is and Orders_Customer becomes
            // FK_Orders_Customer. No quotes are added here; callers add them.
            return !fkName.StartsWith("FK_", System.StringComparison.InvariantCultureIgnoreCase) ? "FK_" + fkName : fkName;
        }

        /// <summary>
        /// This function returns a comma-delimited list of columns based on the
        /// collection of OracleEFPropertyRefs passed in.
        /// </summary>
        /// <param name="properties">the OracleEFPropertyRefs naming the columns</param>
        /// <param name="delimiter">the delimiter placed between the columns</param>
        private static string WriteColumns(ArrayList properties, char delimiter)
        {
            StringBuilder sb = new StringBuilder();
            foreach (OracleEFPropertyRef prop in properties)
            {
                sb.Append(string.Format("\"{0}\"", prop.Name));
                sb.Append(delimiter + " ");
            }
            // Each column is written as a quoted name followed by the delimiter and a space, so
            // the text first ends with ", ". Trim removes the trailing space and TrimEnd removes
            // the final delimiter. Example: A and B give "A", "B", and an empty list gives an
            // empty string.
            return sb.ToString().Trim().TrimEnd(new char[] { delimiter });
        }

        /// <summary>
        /// Maps an SSDL store type name to its Oracle column type text. Matches are exact and
        /// case-sensitive, so only lower-case names reach the special cases. Any name that matches
        /// no branch is returned upper-cased, so date becomes DATE. isIdentityColumnAdded is set to
        /// true only for an identity number column and is never reset here.
        /// </summary>
        private string GetStoreType(OracleEFProperty prop, ref bool isIdentityColumnAdded)
        {
            string convertedType = null;
            string type = prop.TypeName;

            if (string.Compare(type, "interval day to second", false) == 0)
            {
                convertedType = "INTERVAL DAY TO SECOND";
            }
            else if (string.Compare(type, "interval year to month", false) == 0)
            {
                convertedType = "INTERVAL YEAR TO MONTH";
            }
            else if (string.Compare(type, "varchar2", false) == 0 || 
                     string.Compare(type, "char", false) == 0)
            {
                // Lengths use character semantics, so varchar2 with MaxLength 50 becomes VARCHAR2
                // (50 CHAR) and counts characters rather than bytes.
                convertedType = string.Format("{0} ({1} CHAR)", type.ToUpperInvariant(), prop.MaxLength);
            }
            else if (string.Compare(type, "nvarchar2", false) == 0 ||
                     string.Compare(type, "nchar", false) == 0 ||
                     string.Compare(type, "raw", false) == 0)
            {
                // Lengths for these types are written bare: nvarchar2 of 100 gives NVARCHAR2
                // (100), and raw of 16 gives RAW (16).
                convertedType = string.Format("{0} ({1})", type.ToUpperInvariant(), prop.MaxLength);
            }
            else if (string.Compare(type, "number", false) == 0)
            {
                // Precision and scale are strings. Precision 10 with scale 2 gives NUMBER(10,2),
                // and a scale that is empty or exactly "0" gives NUMBER(10). With no precision the
                // type stays number and is upper-cased below.
                if (prop.Precision != null && prop.Precision.Length > 0)
                {
                    if (prop.Scale != null && prop.Scale.Length > 0 &&
                        (prop.Scale.Length != 1 || 
                         string.Compare(prop.Scale, "0", StringComparison.InvariantCulture) != 0))
                    {
                        type = string.Format("{0}({1},{2})", type.ToUpperInvariant(), prop.Precision, prop.Scale);
                    }
                    else
                    {
                        type = string.Format("{0}({1})", type.ToUpperInvariant(), prop.Precision);
                    }
                }

                // If we have an identity/autonumber column, handle this.
                StoreGeneratedPattern storeGenPattern = prop.StoreGeneratedPatternValue;
                // Only Identity changes the result, for example NUMBER(10) GENERATED AS IDENTITY.
                // Any other pattern leaves convertedType null, so the fallback below supplies the
                // sized NUMBER text.
                switch (storeGenPattern)
                {
                    case StoreGeneratedPattern.Identity:
                        convertedType = type.ToUpperInvariant() + " GENERATED AS IDENTITY";
                        {
                            isIdentityColumnAdded = true;
                        }
                        break;
                    default:
                        break;
                }
            }

            // Fallback for every type not converted above, including number columns that are not
            // identity.
            if (null == convertedType)
            {
                convertedType = type.ToUpperInvariant();
            }

            return convertedType;
        }

        #region fields
        private NativeActivityContext m_context = null;
        private Version m_targetFrameworkVersion = null;
        private EdmParameterBag m_edmParameterBag = null;
        /// <summary>
        /// Schema parsed from ExistingSsdlInput, replaced on each run by
        /// InitializeAndValidateExistingStore.
        /// </summary>
        OracleEFSchema m_existingStore = null;
        /// <summary>
        /// Schema parsed lazily from the new SSDL by the Store property.
        /// </summary>
        OracleEFSchema m_store = null;
        /// <summary>
        /// Shared builder that every Generate method appends to; it is recreated at the start of
        /// GenerateDDLFromSSDL.
        /// </summary>
        StringBuilder m_ddlStrBldr = null;
        /// <summary>
        /// Comment line placed around every section heading and the script's header and footer.
        /// </summary>
        string m_headerLine = "-- --------------------------------------------------";

        string m_ssdl = null;
        string m_existingSsdl = null;
        string m_ProviderInvariantName;
        string m_ProviderManifestToken;
        #endregion fields
    }
    /// <summary>
    /// Base node of the parsed SSDL tree. It keeps its element kind, an optional parent, and the
    /// XML attributes of its element by name, with the values stored as strings. Subclasses
    /// override ParseXML to read their own element and its children from a shared reader.
    /// </summary>
    class OracleEFElement
    {
        protected OracleEFElementType m_elementType;
        protected OracleEFElement m_parent;
        /// <summary>
        /// Keyed by attribute name; AddAttribute uses Add, so a name that is already present throws
        /// ArgumentException.
        /// </summary>
        protected Dictionary<string, object> m_attributes = new Dictionary<string, object>(5);

        internal OracleEFElement(OracleEFElementType  elementType)
        {
            m_elementType = elementType;
        }

        internal OracleEFElement(OracleEFElementType elementType, OracleEFElement parent)
            : this(elementType)
        {
            m_parent = parent;
        }

        /// <summary>
        /// AddAttribute
        /// </summary>
        internal void AddAttribute(string name, string value)
        {
            m_attributes.Add(name, value);
        }

        /// <summary>
        /// Copies every attribute of the current element, then MoveToElement returns the reader
        /// from the last attribute to the element, so callers can keep reading its content.
        /// </summary>
        protected virtual void ParseXML(XmlReader xmlReader)
        {
            if (xmlReader.HasAttributes)
            {
                while (xmlReader.MoveToNextAttribute())
                {
                    AddAttribute(xmlReader.Name, xmlReader.Value);
                }
            }
            xmlReader.MoveToElement();
        }

        internal Dictionary<string, object> GetAttributes()
        {
            return m_attributes;
        }

        /// <summary>
        /// The Name
        /// </summary>
        internal virtual string Name
        {
            get
            {
                // An element without a Name attribute reports an empty string rather than null.
                if (m_attributes != null && m_attributes.ContainsKey("Name"))
                {
                    return m_attributes["Name"] as string;
                }
                return String.Empty;
            }
        }

        /// <summary>
        /// Walks up the parent chain until an override answers; a node with no parent returns a new
        /// empty list.
        /// </summary>
        internal virtual ArrayList GetAllEntitySets()
        {
            if (m_parent != null)
            {
                return m_parent.GetAllEntitySets();
            }
            return new ArrayList(1);
        }
    };
    /// <summary>
    /// Root of the tree for one SSDL document. Its constructor reads the whole document, collecting
    /// containers, entity types and associations, and then links sets to their types. Parsing stops
    /// early when the Schema element names a provider other than the two Oracle client names.
    /// </summary>
    class OracleEFSchema : OracleEFElement
    {
        ArrayList m_childEntityContainerElements = new ArrayList(1);
        ArrayList m_childEntityTypeElements = new ArrayList(1);
        ArrayList m_childAssociationElements = new ArrayList(1);
        /// <summary>
        /// Set only when the Schema element's Provider attribute is one of the two Oracle client
        /// names; it stays false when the attribute is absent.
        /// </summary>
        bool m_bIsOracleProvider;

        internal OracleEFSchema(XmlReader xmlReader)
            : base(OracleEFElementType.EntityStore)
        {
          
            ParseXML(xmlReader);
        }

        /// <summary>
        /// Scans the document node by node and dispatches on start-element names, building each
        /// child from the shared reader at its current position. Elements with other names build
        /// nothing, but reading continues through their descendants.
        /// </summary>
        protected override void ParseXML(XmlReader xmlReader)
        {
            string providerName;
 
            while (xmlReader.Read())
            {
                if (xmlReader.IsStartElement())
                {
                    if (String.Compare(xmlReader.Name, "Schema", StringComparison.InvariantCulture) == 0)
                    {
                        // The attributes of each Schema element go into this node's dictionary, so
                        // Namespace, Alias and Provider below are read from here.
                        if (xmlReader.HasAttributes)
                        {
                            while (xmlReader.MoveToNextAttribute())
                            {
                                AddAttribute(xmlReader.Name, xmlReader.Value);
                            }
                            if (m_attributes.ContainsKey("Provider"))
                            {
                                providerName = m_attributes["Provider"] as string;
                                if (String.Compare("Oracle.DataAccess.Client", providerName, StringComparison.InvariantCulture) == 0 ||
                                    String.Compare("Oracle.ManagedDataAccess.Client", providerName, StringComparison.InvariantCulture) == 0)
                                {
                                    m_bIsOracleProvider = true;
                                }
                                else
                                {
                                    // This break leaves the document loop, not just the attribute
                                    // check. With a non-Oracle provider nothing after the Schema
                                    // start tag is parsed, so the schema has no containers, types
                                    // or associations.
                                    break;
                                }
                            }
                        }
                        // Moves back from the attributes to the element, so the next Read
                        // continues into its children.
                        xmlReader.MoveToElement();
                    }
                    else if (String.Compare(xmlReader.Name, "EntityContainer", StringComparison.InvariantCulture) == 0)
                    {
                        m_childEntityContainerElements.Add(new OracleEFEntityContainer(xmlReader, this));
                    }
                    else if (String.Compare(xmlReader.Name, "EntityType", StringComparison.InvariantCulture) == 0)
                    {
                        m_childEntityTypeElements.Add(new OracleEFEntityType(xmlReader, this));
                    }
                    else if (String.Compare(xmlReader.Name, "Association", StringComparison.InvariantCulture) == 0)
                    {
                        m_childAssociationElements.Add(new OracleEFAssociation(xmlReader, this));
                    }
                }
            }
            // Second phase: each entity set's type reference is resolved to a parsed EntityType by
            // comparing Namespace.Name strings. A reference that starts with the schema Alias is
            // first rewritten to use the Namespace. With Namespace Model.Store and Alias Self,
            // Self.Customer becomes Model.Store.Customer and matches the type named Customer. The
            // first match wins, and unmatched sets keep their ElementType unchanged.
            ArrayList entitySets = null;
            string format = "{0}.{1}";
            string propertyName = null;
            foreach (OracleEFEntityContainer ecd in m_childEntityContainerElements)
            {
                entitySets = ecd.GetAllEntitySets();
                foreach (OracleEFEntitySet entitySet in entitySets)
                {
                    propertyName = entitySet.EntityTypeName;
                    // Only the token after the first dot is kept when the alias is replaced, so
                    // Self.A.B becomes Namespace.A; a name whose first part is not the alias is
                    // compared unchanged.
                    string[] tokens = propertyName.Split(new char[] { '.' });
                    if (tokens.Length > 1 && 
                        String.Compare(tokens[0], NamespaceAlias, StringComparison.InvariantCulture) == 0)
                    {
                        propertyName = string.Format(format, Namespace, tokens[1]);
                    }
                    foreach (OracleEFEntityType type in m_childEntityTypeElements)
                    {
                        // String.Compare here is culture-sensitive and case-sensitive.
                        if (String.Compare(propertyName, string.Format(format, Namespace, type.Name)) == 0)
                        {
                            entitySet.ElementType = type;
                            break;
                        }

                    }
                }
            }

            // The same resolution runs for association sets, matching each Association reference
            // against the names of the parsed Association elements; the entitySets variable is
            // reused to hold the association sets.
            entitySets = null;
            format = "{0}.{1}";
            propertyName = null;
            foreach (OracleEFEntityContainer ecd in m_childEntityContainerElements)
            {
                entitySets = ecd.GetAllAssociationSets();
                foreach (OracleEFAssociationSet assocSet in entitySets)
                {
                    propertyName = assocSet.AssociationName;
                    string[] tokens = propertyName.Split(new char[] { '.' });
                    if (tokens.Length > 1 && 
                        String.Compare(tokens[0], NamespaceAlias, StringComparison.InvariantCulture) == 0)
                    {
                        propertyName = string.Format(format, Namespace, tokens[1]);
                    }
                    foreach (OracleEFAssociation assocType in m_childAssociationElements)
                    {
                        if (String.Compare(propertyName, string.Format(format, Namespace, assocType.Name)) == 0)
                        {
                            assocSet.ElementType = assocType;
                            break;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Only the first EntityContainer is consulted. A schema with none yields an empty list,
        /// which is why a non-Oracle existing SSDL produces no drop statements.
        /// </summary>
        internal override ArrayList GetAllEntitySets()
        {
            if (m_childEntityContainerElements.Count > 0)
            {
                return (m_childEntityContainerElements[0] as OracleEFEntityContainer).GetAllEntitySets();
            }
            return new ArrayList();
        }

        internal ArrayList GetAllAssociationSets()
        {
            if (m_childEntityContainerElements.Count > 0)
            {
                return (m_childEntityContainerElements[0] as OracleEFEntityContainer).GetAllAssociationSets();
            }
            return new ArrayList();
        }

        /// <summary>
        /// Returns the live list of all parsed containers; the existing-store check uses it to
        /// require at least one container.
        /// </summary>
        internal ArrayList GetAllEntityContainers()
        {
            return m_childEntityContainerElements;
        }

        internal ArrayList GetAllEntityTypes()
        {
            return m_childEntityTypeElements;
        }

        internal ArrayList GetAllAssociations()
        {
            return m_childAssociationElements;
        }

        /// <summary>
        /// Namespace and NamespaceAlias return empty strings when the Schema element lacks the
        /// attribute; with an empty Namespace, qualified names compare as .Name.
        /// </summary>
        internal string Namespace
        {
            get
            {
                if (m_attributes != null && m_attributes.ContainsKey("Namespace"))
                {
                    return m_attributes["Namespace"] as string;
                }
                return String.Empty;
            }
        }

        internal string NamespaceAlias
        {
            get
            {
                if (m_attributes != null && m_attributes.ContainsKey("Alias"))
                {
                    return m_attributes["Alias"] as string;
                }
                return String.Empty;
            }
        }

        internal bool IsOracleProvider
        {
            get
            {
                return m_bIsOracleProvider;
            }
        }
    }
    /// <summary>
    /// One EntityContainer element: collects its EntitySet and AssociationSet children in document
    /// order, passing itself as their parent.
    /// </summary>
    class OracleEFEntityContainer : OracleEFElement
    {
        internal ArrayList m_childEntitySetElements = new ArrayList(1);
        internal ArrayList m_childAssocationSetElements = new ArrayList(1);

        internal OracleEFEntityContainer(XmlReader xmlReader, OracleEFElement parent)
            : base(OracleEFElementType.EntityContainer, parent)
        {
            ParseXML(xmlReader);
        }

        /// <summary>
        /// Reads the container's attributes, then reads forward and builds a child for each
        /// EntitySet or AssociationSet. IsStartElement first skips whitespace and comments. The
        /// loop ends at the first content node that is not a start tag, normally the container's
        /// end tag, and leaves the reader there for the schema's loop. This depends on each child
        /// constructor reading through its own element, so that the next Read reaches a sibling or
        /// that end tag.
        /// </summary>
        protected override void ParseXML(XmlReader xmlReader)
        {
            if (xmlReader.HasAttributes)
            {
                while (xmlReader.MoveToNextAttribute())
                {
                    AddAttribute(xmlReader.Name, xmlReader.Value);
                }
            }
            xmlReader.MoveToElement();

            while (xmlReader.Read())
            {
                if (!xmlReader.IsStartElement())
                {
                    return;
                }

                if (String.Compare(xmlReader.Name, "EntitySet", StringComparison.InvariantCulture) == 0)
                {
                    OracleEFElement entitySetDef = new OracleEFEntitySet(xmlReader, this);
                    m_childEntitySetElements.Add(entitySetDef);
                }
                else if (String.Compare(xmlReader.Name, "AssociationSet", StringComparison.InvariantCulture) == 0)
                {
                    OracleEFElement assocSetDef = new OracleEFAssociationSet(xmlReader, this);
                    m_childAssocationSetElements.Add(assocSetDef);
                }
            }
        }

        /// <summary>
        /// Returns the live list itself, so callers share it rather than receiving a copy.
        /// </summary>
        internal override ArrayList GetAllEntitySets()
        {
            return m_childEntitySetElements;
        }

        internal ArrayList GetAllAssociationSets()
        {
            return m_childAssocationSetElements;
        }
    }
}
