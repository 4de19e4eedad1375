/*
 * Turns store-schema SSDL text into an Oracle DDL script string for a workflow host. Execute
 * caches the context, the parameter bag and the target framework version, sets the template path
 * if needed, then calls GenerateDDLFromSSDL and copies the built text to DdlOutput. The lazy Ssdl
 * and Store properties read m_context and m_targetFrameworkVersion, so they work only after
 * Execute has set both. The script is written in a fixed order: an optional warning, a header,
 * drop statements as comment lines taken from the existing SSDL, then CREATE TABLE, primary key,
 * and foreign key statements with indexes taken from the new SSDL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Activities;

using Microsoft.Data.Entity.Design.DatabaseGeneration;
using System.Data.Metadata.Edm;
using Microsoft.Data.Entity.Design.VisualStudio.TextTemplating;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Business logic to transform an SSDL into DDL
  /// </summary>
  public sealed class OracleVSGSsdlToDdlActivity : TemplateActivity
  {
    /// <summary>
    /// Captured on the first Execute and never replaced afterwards. The Ssdl getter and
    /// InitializeAndValidateExistingStore read their arguments through it.
    /// </summary>
    private System.Activities.NativeActivityContext m_context;
    /// <summary>
    /// Read from the parameter bag once and passed to both store builds. It stays null until
    /// Execute has run.
    /// </summary>
    private System.Version m_targetFrameworkVersion;
    /// <summary>
    /// Cached for the lifetime of the activity instance, so later Execute calls reuse it.
    /// </summary>
    private EdmParameterBag m_edmParameterBag;

    // The existing Store and SSDL files
    private StoreItemCollection m_existingStore;

    // SSDL -> DDL related variables
    private StoreItemCollection m_store;
    /// <summary>
    /// Replaced with a new builder on each GenerateDDLFromSSDL call. Execute reads it straight
    /// afterwards to set DdlOutput.
    /// </summary>
    private StringBuilder m_ddlStrBldr;
    /// <summary>
    /// Backing cache for the Ssdl property. Once it is filled, later reads return the same text.
    /// </summary>
    private string m_ssdl;
    /// <summary>
    /// Filled by InitializeAndValidateExistingStore from ExistingSsdlInput each time the script is
    /// generated.
    /// </summary>
    private string m_existingSsdl;
    /// <summary>
    /// Written above and below every section heading in the script.
    /// </summary>
    private string m_headerLine = "-- --------------------------------------------------";

    /// <summary>
    /// The InArgument ExistingSsdlInput.
    /// </summary>
    public InArgument<string> ExistingSsdlInput { get; set; }
    /// <summary>
    /// The InArgument SsdlInput.
    /// </summary>
    public InArgument<string> SsdlInput { get; set; }
    /// <summary>
    /// The OutArgument DdlOutput.
    /// </summary>
    public OutArgument<string> DdlOutput { get; set; }

    /// <summary>
    /// Target framework version of the ADO.NET EF project.
    /// This is only valid for Activity executaion time and is null otherwise.
    /// </summary>
    private System.Version TargetFrameworkVersion
    {
      get { return m_targetFrameworkVersion; }
      set { m_targetFrameworkVersion = value; }
    }

    /// <summary>
    /// Returns the Ssdl text from the runtime InArgument ..._SSDL_Input
    /// </summary>
    private string Ssdl
    {
      get
      {
        if( m_ssdl == null)
        {
          // Reads the argument through the stored m_context, so Execute must have set m_context
          // before the first read.
          m_ssdl = SsdlInput.Get(m_context);
        }
        return m_ssdl;
      }
    }

    /// <summary>
    /// Returns the ExistingSsdl text from the runtime InArgument ..._ExistingSsdl_Input
    /// </summary>
    private string ExistingSsdl
    {
      get { return m_existingSsdl; }
      set { m_existingSsdl = value; }
    }

    /// <summary>
    /// Returns the SsdlInput as a Metadata StoreItemCollection,
    /// performing the necessary validation
    /// </summary>
    private StoreItemCollection Store
    {
      get
      {
        if(m_store == null)
        {
          // Parsed and validated on first access, which is the create-tables loop. All three later
          // passes then share this one collection. It depends on m_targetFrameworkVersion, which
          // Execute has already checked.
          m_store = EdmExtension.CreateAndValidateStoreItemCollection(
            Ssdl
            ,m_targetFrameworkVersion
            ,true // require Key attributes
            ,false // treat warnings as errors
            );
        }

        return m_store;
      }
    }

    #region Protected Methods

    /// <summary>
    /// Retrieves runtime InArgument 
    /// </summary>
    /// <param name="context">
    /// - The Activity's runtime context
    /// </param>
    /// <param name="inputs">
    /// - Receives the SSDL input
    /// </param>
    protected override void OnGetTemplateInputs(NativeActivityContext context, IDictionary<string, object> inputs)
    {
      // Uses the context passed in, not m_context. The new SSDL is stored under the ssdlOutputName
      // key.
      inputs.Add(EdmConstants.ssdlOutputName, SsdlInput.Get(context));
      inputs.Add(EdmConstants.existingSsdlInputName, this.ExistingSsdlInput.Get(context));
    }

    // The activity's execute method
    // Generates the DDL from the SSDL
    /// <summary>
    /// Executes the DDL Ssdl Activity
    /// - Get the EdmParameterBag via GetEdmParameterBag
    /// - Get the TargetFrameworkVersion of the ADO.NET EF project
    /// - Get the Existing Store variable based on the ..._ExistingSSDL_Input in ...DDL_Default.edmx.sql
    /// - Get the Store variable based on the ..._SSD_Input in ...DDL_Default.edmx.sql
    /// - Sets ..._DDL_Output in ...DDL_Default.edmx.sql with the result of the Transform
    /// </summary>
    /// <param name="context">
    /// - The Host's native activity context
    /// </param>
    protected override void Execute(NativeActivityContext context)
    {
      // get the ActivityContext for use in transformations.
      if (m_context == null) m_context = context;


      // Retrieve m_edmParameterBag once in a single Activity lifetime
      if (m_edmParameterBag == null)
      {

        // GetEdmParameterBag already throws when no bag is found, so a null result does not reach
        // the check below.
        m_edmParameterBag = GetEdmParameterBag(context);
        if (m_edmParameterBag == null)
        {
          throw new InvalidOperationException();
        }
      }

      if (m_targetFrameworkVersion == null)
      {

        // The target version must be present and accepted by the schema manager. Otherwise Execute
        // throws before any SSDL is parsed.
        m_targetFrameworkVersion = m_edmParameterBag.GetParameter<System.Version>(EdmParameterBag.ParameterName.TargetVersion);
        if (m_targetFrameworkVersion == null)
        {
          throw new InvalidOperationException();
        }

        if (!OracleUILEFSchemaManager.IsValidEdmSchemaVersion(m_targetFrameworkVersion))
        {
          throw new InvalidOperationException();
        }
      }

      // The bag's DDL template path is used only when the TemplatePath argument is unset. An empty
      // path throws, with DisplayName given as the parameter name.
      if (TemplatePath.Get(context) == null)
      {
        string itemPath = m_edmParameterBag.GetParameter<string>(EdmParameterBag.ParameterName.DDLTemplatePath);
        if (String.IsNullOrEmpty(itemPath))
        {
          throw new ArgumentException(
            "Unable to open template file",
            DisplayName);
        }
        TemplatePath.Set(context, itemPath);
      }

      // Builds the whole script into m_ddlStrBldr. Parse or validation failures in the new SSDL
      // surface here as exceptions from the Store property.
      GenerateDDLFromSSDL();

      if (null == m_ddlStrBldr)
      {
        throw new InvalidOperationException("No DDL Generated");
      }
      DdlOutput.Set(context, m_ddlStrBldr.ToString());

    }

    #endregion

    #region Private Methods

    //
    // Extract the EDM parameter bag passed in from the host
    //
    private EdmParameterBag GetEdmParameterBag(NativeActivityContext context)
    {
      // The host passes in  an EDM parameter bag in the symbol table hashtable... pull it out now.
      System.Activities.Hosting.SymbolResolver symbolResolver = context.GetExtension<System.Activities.Hosting.SymbolResolver>();
      // The host's symbol table is keyed by the simple type name "EdmParameterBag". The as-cast
      // gives null when the entry is missing or of another type, and that null throws.
      EdmParameterBag parameterBag = symbolResolver[typeof(EdmParameterBag).Name] as EdmParameterBag;
      if (parameterBag == null)
      {
        throw new InvalidOperationException();
      }

      return parameterBag;
    }

    private void GenerateDDLFromSSDL()
    {

        // 1024 is only the starting capacity; the builder grows as the script is appended.
        m_ddlStrBldr = new StringBuilder(1024);

        // A missing EDMX path stops generation. When present, the path is printed in the header.
        string selectedEdmxFile = m_edmParameterBag.GetParameter<string>(EdmParameterBag.ParameterName.EdmxPath);
        if (String.IsNullOrEmpty(selectedEdmxFile))
        {
            throw new InvalidOperationException();
        }

        // Errors in the existing SSDL do not stop generation. They add a warning and skip both
        // drop sections.
        bool existingStoreValid = InitializeAndValidateExistingStore();
        if (!existingStoreValid)
        {
            m_ddlStrBldr.AppendLine("-- Warning: There were errors validating the existing SSDL. Drop statements");
            m_ddlStrBldr.AppendLine("-- will not be generated.");
            m_ddlStrBldr.AppendLine(string.Empty);
        }

        //
        // Script Header
        //
        m_ddlStrBldr.AppendLine( m_headerLine );
        m_ddlStrBldr.AppendLine("-- Entity Designer DDL Script for Oracle database");
        m_ddlStrBldr.AppendLine( m_headerLine );
        // Uses local time in the current culture's default format.
        m_ddlStrBldr.AppendLine("-- Date Created: " + DateTime.Now.ToString());
        if ( !string.IsNullOrEmpty(selectedEdmxFile) )
        {
            m_ddlStrBldr.Append("-- Generated from EDMX file: ");
            m_ddlStrBldr.AppendLine(selectedEdmxFile);
        }
        m_ddlStrBldr.AppendLine( m_headerLine );
        m_ddlStrBldr.AppendLine(string.Empty);

        //
        // Drop constraints from existing database
        //
        m_ddlStrBldr.AppendLine( m_headerLine );
        m_ddlStrBldr.AppendLine("-- Dropping existing FOREIGN KEY constraints");
        m_ddlStrBldr.AppendLine( m_headerLine );

        // Drop statements are written commented out with a leading "--", so running the script
        // does not execute them.
        if (existingStoreValid)
        foreach( AssociationSet association in m_existingStore.GetAllAssociationSets() )
        {
            // Only the first referential constraint of each association is used. Its ToRole end
            // names the table that holds the foreign key.
            ReferentialConstraint rc = association.ElementType.ReferentialConstraints[0];
            string fkConstraintName = WriteFKConstraintName(rc);
            AssociationSetEnd toEnd = null;

            // If several ends match, the last one wins. If none matches, toEnd stays null and the
            // next line throws NullReferenceException.
            foreach( var end in association.AssociationSetEnds )
            {
                if ( end.CorrespondingAssociationEndMember == rc.ToRole )
                {
                    toEnd = end;
                }
            }

            string schemaName = toEnd.EntitySet.GetSchemaName();
            string tableName = toEnd.EntitySet.GetTableName();

            m_ddlStrBldr.AppendLine(string.Empty);
            m_ddlStrBldr.Append("-- ALTER TABLE ");
            m_ddlStrBldr.Append(PrependSchema(schemaName, tableName));
            m_ddlStrBldr.Append(" DROP CONSTRAINT \"");
            m_ddlStrBldr.Append(fkConstraintName);
            m_ddlStrBldr.AppendLine("\" CASCADE;");
        }


        m_ddlStrBldr.AppendLine(string.Empty);
        m_ddlStrBldr.AppendLine( m_headerLine );
        m_ddlStrBldr.AppendLine("-- Dropping existing tables");
        m_ddlStrBldr.AppendLine( m_headerLine );

        // Tables are listed after all constraint drops, so a run of the uncommented script would
        // remove the constraints first.
        if (existingStoreValid)
        foreach( EntitySet entitySet in m_existingStore.GetAllEntitySets() )
        {
            string schemaName = entitySet.GetSchemaName();
            string tableName = entitySet.GetTableName();

            m_ddlStrBldr.AppendLine(string.Empty);
            m_ddlStrBldr.Append("-- DROP TABLE ");
            m_ddlStrBldr.Append(PrependSchema(schemaName, tableName));
            m_ddlStrBldr.AppendLine(";");
        }


        //
        // Create New Tables
        //
        m_ddlStrBldr.AppendLine(string.Empty);
        m_ddlStrBldr.AppendLine(m_headerLine);
        m_ddlStrBldr.AppendLine("-- Creating all tables");
        m_ddlStrBldr.AppendLine(m_headerLine);
        // The first use of Store here parses and validates the new SSDL.
        foreach ( EntitySet entitySet in Store.GetAllEntitySets() )
        {
            string schemaName = entitySet.GetSchemaName();
            string tableName = entitySet.GetTableName();

            m_ddlStrBldr.AppendLine(string.Empty);
            m_ddlStrBldr.Append("-- Creating table ");
            m_ddlStrBldr.AppendLine("\'" + tableName + "\'");
            m_ddlStrBldr.Append("CREATE TABLE ");
            m_ddlStrBldr.Append(PrependSchema(schemaName, tableName));
            m_ddlStrBldr.AppendLine(" (");

            // Columns follow the entity's property order. Each line is the quoted name, the
            // upper-cased store type and NULL or NOT NULL.
            for ( int i = 0 ; i < entitySet.ElementType.Properties.Count ; i++ )
            {
                EdmProperty prop = entitySet.ElementType.Properties[i];
                m_ddlStrBldr.Append("   \"");
                m_ddlStrBldr.Append(prop.Name);
                m_ddlStrBldr.Append("\"");
                m_ddlStrBldr.Append(" ");

                m_ddlStrBldr.Append(GetStoreType(prop));
                m_ddlStrBldr.Append(" ");
                m_ddlStrBldr.Append(WriteNullable(prop.Nullable));

                // With two properties, index 0 ends in "," and index 1 ends the line bare, so the
                // closing ");" goes on its own line.
                if (i < entitySet.ElementType.Properties.Count - 1)
                {
                    m_ddlStrBldr.AppendLine( "," );
                }
                else
                {
                    m_ddlStrBldr.AppendLine("" );
                }
            }
            m_ddlStrBldr.AppendLine( ");" );
        }


        m_ddlStrBldr.AppendLine( string.Empty );
        m_ddlStrBldr.AppendLine( string.Empty );
        m_ddlStrBldr.AppendLine(m_headerLine);
        m_ddlStrBldr.AppendLine("-- Creating all PRIMARY KEY constraints");
        m_ddlStrBldr.AppendLine(m_headerLine);
        foreach ( EntitySet entitySet in Store.GetAllEntitySets() )
        {
            string schemaName = entitySet.GetSchemaName();
            string tableName = entitySet.GetTableName();

            m_ddlStrBldr.AppendLine(string.Empty);
            m_ddlStrBldr.Append("-- Creating primary key on ");
            // WriteColumns trims its trailing space, so this line reads, for key Id and table T:
            // -- Creating primary key on "Id"in table 'T'.
            m_ddlStrBldr.Append(WriteColumns(entitySet.ElementType.GetKeyProperties(), ','));
            m_ddlStrBldr.Append("in table ");
            m_ddlStrBldr.Append("\'");
            m_ddlStrBldr.Append(tableName);
            m_ddlStrBldr.AppendLine("\'");
            m_ddlStrBldr.Append("ALTER TABLE ");
            m_ddlStrBldr.AppendLine(PrependSchema(schemaName, tableName));
            // The constraint name is "PK_" plus the table name, without the schema.
            m_ddlStrBldr.Append("ADD CONSTRAINT \"PK_");
            m_ddlStrBldr.Append( tableName );

            m_ddlStrBldr.AppendLine("\"");
            m_ddlStrBldr.Append("   PRIMARY KEY (");
            m_ddlStrBldr.Append(WriteColumns(entitySet.ElementType.GetKeyProperties(), ','));
            m_ddlStrBldr.AppendLine(" )");
            m_ddlStrBldr.AppendLine("   ENABLE");
            m_ddlStrBldr.AppendLine("   VALIDATE;");
            m_ddlStrBldr.AppendLine( string.Empty );
        }

        m_ddlStrBldr.AppendLine(string.Empty);
        m_ddlStrBldr.AppendLine(m_headerLine);
        m_ddlStrBldr.AppendLine("-- Creating all FOREIGN KEY constraints");
        m_ddlStrBldr.AppendLine(m_headerLine);

        foreach( AssociationSet association in Store.GetAllAssociationSets() )
        {
            // As in the drop section, only the first constraint is used. ToRole is the dependent
            // table and FromRole is the referenced table.
            ReferentialConstraint rc = association.ElementType.ReferentialConstraints[0];

            AssociationSetEnd toEnd = null;
            AssociationSetEnd fromEnd = null;
            // Both ends are found in one pass over the association's ends.
            foreach ( var end in association.AssociationSetEnds )
            {
                if ( end.CorrespondingAssociationEndMember == rc.ToRole )
                {
                    toEnd = end;
                }

                if (end.CorrespondingAssociationEndMember == rc.FromRole)
                {
                    fromEnd = end;
                }
            }

            // The altered table is qualified with the dependent end's schema, the REFERENCES
            // table with the principal end's schema.
            string schemaName = toEnd.EntitySet.GetSchemaName();
            string fromSchemaName = fromEnd.EntitySet.GetSchemaName();
            string toTableName = toEnd.EntitySet.GetTableName();
            string fromTableName = fromEnd.EntitySet.GetTableName();

            m_ddlStrBldr.AppendLine(string.Empty);
            m_ddlStrBldr.Append("-- Creating foreign key on ");
            m_ddlStrBldr.Append(WriteColumns(rc.ToProperties, ','));
            m_ddlStrBldr.Append(" in table ");
            m_ddlStrBldr.Append("\'");
            m_ddlStrBldr.Append(toTableName);
            m_ddlStrBldr.AppendLine("\'");
            m_ddlStrBldr.Append("ALTER TABLE ");
            m_ddlStrBldr.AppendLine(PrependSchema(schemaName, toTableName));
            m_ddlStrBldr.Append("ADD CONSTRAINT \"");
            m_ddlStrBldr.Append(WriteFKConstraintName(rc));
            m_ddlStrBldr.AppendLine("\"");
            m_ddlStrBldr.Append("   FOREIGN KEY (");
            m_ddlStrBldr.Append(WriteColumns(rc.ToProperties, ','));
            m_ddlStrBldr.AppendLine(")");
            m_ddlStrBldr.Append("   REFERENCES ");
            m_ddlStrBldr.AppendLine(PrependSchema(fromSchemaName, fromTableName));
            m_ddlStrBldr.Append("       (");
            m_ddlStrBldr.Append(WriteColumns(rc.FromProperties, ','));
            m_ddlStrBldr.AppendLine(")");
            // The cascade clause follows the delete behavior set on the principal (FromRole) end.
            if (rc.FromRole.DeleteBehavior == OperationAction.Cascade)
            {
                m_ddlStrBldr.AppendLine("   ON DELETE CASCADE");
            }
            m_ddlStrBldr.AppendLine("   ENABLE");
            m_ddlStrBldr.AppendLine("   VALIDATE;");
            //
            // Create index for FK constraint
            //
            bool areColumnsTheSame = false;

            // make sure the columns are the same and in the same order
            int count = rc.ToProperties.Count;
            // Copied into an array so each FK column can be compared by position with the key
            // columns.
            EdmProperty[] ps = new EdmProperty[count];
            rc.ToProperties.CopyTo(ps, 0);

            // The key properties are counted by enumerating them.
            int count1 = 0;
            foreach (EdmProperty prop in toEnd.EntitySet.ElementType.GetKeyProperties())
            {
                count1++;
            }

            if (count != count1)
            {
                // Different counts mean the FK cannot match the key. For example, FK (OrderId)
                // against key (OrderId, LineNo) gives 1 against 2, so an index is made.
                areColumnsTheSame = true;
            }
            else
            {
                int k = 0;
                foreach (EdmProperty prop in toEnd.EntitySet.ElementType.GetKeyProperties())
                {
                    // Compares property objects, not names. With FK (CustomerId) and key (Id),
                    // position 0 differs, so an index is made.
                    if (!prop.Equals(ps[k]))
                    {
                        areColumnsTheSame = true;
                        break;
                    }
                    k++;
                }
            }

            if (areColumnsTheSame)
            {
                m_ddlStrBldr.AppendLine(string.Empty);
                m_ddlStrBldr.Append("-- Creating index for FOREIGN KEY \'");
                m_ddlStrBldr.Append(WriteFKConstraintName(rc));
                m_ddlStrBldr.AppendLine("\'");
                // The index name is "IX_" plus the FK constraint name, for example
                // IX_FK_Order_Customer.
                m_ddlStrBldr.Append("CREATE INDEX \"IX_");
                m_ddlStrBldr.Append(WriteFKConstraintName(rc));
                m_ddlStrBldr.AppendLine("\"");
                m_ddlStrBldr.Append("ON ");
                m_ddlStrBldr.AppendLine(PrependSchema(schemaName, toTableName));
                m_ddlStrBldr.Append("   (");
                m_ddlStrBldr.Append(WriteColumns(rc.ToProperties, ','));
                m_ddlStrBldr.AppendLine(");");
            }
        }

        m_ddlStrBldr.AppendLine(string.Empty);
        m_ddlStrBldr.AppendLine(m_headerLine);
        m_ddlStrBldr.AppendLine("-- Script has ended");
        m_ddlStrBldr.AppendLine(m_headerLine);
    }

    //
    // Parse and Validate existing SSDL...
    //
    private bool InitializeAndValidateExistingStore()
    {
      // Parse existing SSDL
      ExistingSsdl = ExistingSsdlInput.Get(m_context);

      // Parse SSDL into a store...
      IList<EdmSchemaError> ssdlSchemaErrors;
      // Unlike Store, this build reports schema errors in a list instead of throwing them, and no
      // key attributes are required.
      m_existingStore = EdmExtension.CreateStoreItemCollection(
                                      ExistingSsdl,
                                      m_targetFrameworkVersion,   // to avoid loading any additional libraries,
                                                                  //fix the version to  the version currently being used in this session.
                                      out ssdlSchemaErrors);

      // True only when parsing reported no schema errors.
      return (ssdlSchemaErrors.Count == 0);
    }

    //
    // Write out "schema.tableName" with quotes
    //
    private static string PrependSchema(string schemaName, string objectName)
    {
      // ("HR", "EMP") gives "HR"."EMP", while a null or empty schema gives just "EMP", each part
      // in double quotes.
      if (schemaName != null && schemaName.Length > 0)
      {
        return "\"" + schemaName + "\".\"" + objectName + "\"";
      }
      else
      {
        return "\"" + objectName + "\"";
      }
    }

    //
    // Write FK constraint name
    //
    private static string WriteFKConstraintName(ReferentialConstraint constraint)
    {
      string constraintName = string.Empty;
      // The name comes from the association type that declares the FromRole. The "FK_" prefix is
      // added unless the name already starts with it, ignoring case. So Order_Customer becomes
      // FK_Order_Customer, while fk_Items stays fk_Items.
      if (!constraint.FromRole.DeclaringType.Name.StartsWith("FK_", StringComparison.InvariantCultureIgnoreCase))
      {
        constraintName = "FK_";
      }

      return constraintName + constraint.FromRole.DeclaringType.Name;
    }

    // Create a delimited list of the column names
    private static string WriteColumns(IEnumerable<EdmProperty> properties, char delimiter)
    {
      StringBuilder sb = new StringBuilder();
      foreach (EdmProperty prop in properties)
      {
        // Each name is wrapped in double quotes. The char delimiter plus " " yields, for example,
        // ", ".
        sb.Append(String.Format("\"{0}\"", prop.Name));
        sb.Append(delimiter + " ");
      }

      // For A and B the builder holds "A", "B", plus a trailing comma and space. Trim removes the
      // space and TrimEnd removes the final delimiter, leaving "A", "B". An empty input gives an
      // empty string.
      return sb.ToString().Trim().TrimEnd(delimiter);
    }

    private static string WriteNullable(bool isNull)
    {
      // True maps to NULL, false to NOT NULL.
      return isNull ? "NULL" : "NOT NULL";
    }

    private string GetStoreType(EdmProperty prop)
    {
      string storeType = null;
      // Handle Oracle-specific types
      EdmType edmType = prop.TypeUsage.EdmType;
      // Only types in the OracleEFProvider namespace with these two exact, case-sensitive
      // lower-case names get spelled-out names here. Every other type falls through to
      // ToStoreType.
      if (String.Compare(edmType.NamespaceName, "OracleEFProvider", false /*ignoreCase*/) == 0)
      {
        string edmTypeName = edmType.Name;

        if (String.Compare(edmTypeName, "interval day to second", false) == 0)
        {
          storeType = "INTERVAL DAY TO SECOND";
        } else if (String.Compare(edmTypeName, "interval year to month", false) == 0)
        {
          storeType = "INTERVAL YEAR TO MONTH";
        }
      }

      // Handle CLR primitive data types
      if (storeType == null)
      {
        // The provider's store type name is upper-cased with the invariant culture, so the output
        // does not depend on the current locale.
        storeType = prop.ToStoreType().ToUpperInvariant();
      }

      return storeType;
    }

    #endregion Private Methods
  }
}
