/*
 * Builds the storage-model (SSDL) XML for an Entity Framework model as plain text, appending
 * everything to one shared StringBuilder. Initialize reads the provider invariant name, manifest
 * token and database schema name from the EDM parameter bag, resolves the provider manifest, picks
 * the XML namespaces and pushes two designer settings into the matching Oracle provider object.
 * Execute then runs the base step, starts a fresh buffer and calls WriteSchema, which writes the
 * Schema element and its children in a fixed order, and finally publishes the text through
 * SsdlOutput. Most element writers here are empty virtual hooks for overriding code to fill in;
 * this code itself writes the wrappers, join-table entity types, association shells and
 * referential constraints. Execute depends on the fields Initialize sets, so both must have run on
 * the same instance.
 */
using System;
using System.Activities;
using Microsoft.Data.Entity.Design.DatabaseGeneration;
using System.Text;
using System.Data.Metadata.Edm;
using Oracle.Management.Omo;
using System.Linq;
using System.Data.Common;

namespace Oracle.VsDevTools
{
    public partial class OracleVSGCsdlToSsdlActivity : OracleVSGCsdlToSsdlAndMslActivity
    {
        /// <summary>
        /// Receives the complete SSDL text as the last step of Execute.
        /// </summary>
        public OutArgument<string> SsdlOutput { get; set; }

        /// <summary>
        /// Set by Initialize to one of two Oracle provider objects according to the invariant-name
        /// prefix; stays unassigned when the name matches neither prefix.
        /// </summary>
        object m_DbProvider;
        private string m_ProviderInvariantName;
        private string m_ProviderManifestToken;
        private DbProviderManifest m_ProviderManifest;
        private string m_DatabaseSchemaName;
        private string m_SsdlNamespace;
        private string m_EssgNamespace;
        private string m_SsdlModelNamespace;
        /// <summary>
        /// Filled by ReadToolsOptionsEntityDesignerDDLGenValues; null when reading the tools
        /// options throws.
        /// </summary>
        private OracleEntityDesignerSettingsCfg m_EFSettings = null;

        protected string ProviderInvariantName { get { return m_ProviderInvariantName; } set { m_ProviderInvariantName = value; } }
        protected string ProviderManifestToken { get { return m_ProviderManifestToken; } set { m_ProviderManifestToken = value; } }
        protected DbProviderManifest ProviderManifest { get { return m_ProviderManifest; } set { m_ProviderManifest = value; } }
        protected string DatabaseSchemaName { get { return m_DatabaseSchemaName; } set { m_DatabaseSchemaName = value; } }
        protected string SsdlNamespace { get { return m_SsdlNamespace; } set { m_SsdlNamespace = value; } }
        protected string EssgNamespace { get { return m_EssgNamespace; } set { m_EssgNamespace = value; } }
        protected string SsdlModelNamespace { get { return m_SsdlModelNamespace; } set { m_SsdlModelNamespace = value; } }

        /// <summary>
        /// The one buffer that every Write method appends to, so the order of the Write calls is
        /// the order of the output.
        /// </summary>
        protected StringBuilder m_SsdlStrBldr;

        protected override void Execute(NativeActivityContext context)
        {
            base.Execute(context);

            // A new builder on each run keeps text from an earlier Execute out of this output.
            m_SsdlStrBldr = new StringBuilder();

            WriteSchema();

            SsdlOutput.Set(context, m_SsdlStrBldr.ToString());
        }

        protected override void Initialize(NativeActivityContext context)
        {
            base.Initialize(context);

            EdmParameterBag edmParamsBag = GetEdmParameterBag(context);
            // The invariant name is read as required, but the manifest token is optional and may
            // be null or empty.
            m_ProviderInvariantName = GetStringParameterValue(edmParamsBag, EdmParameterBag.ParameterName.ProviderInvariantName, true/*required*/);
            m_ProviderManifestToken = GetStringParameterValue(edmParamsBag, EdmParameterBag.ParameterName.ProviderManifestToken, false);

            // A prefix match, so any invariant name beginning with this text selects the unmanaged
            // provider.
            if (m_ProviderInvariantName.StartsWith("Oracle.DataAccess.Client"))
            {
                m_DbProvider = Oracle.Management.Omo.DbProvider.OracleDataAccessDbProvider;
            }
            else if (m_ProviderInvariantName.StartsWith("Oracle.ManagedDataAccess.Client"))
            {
                m_DbProvider = Oracle.Management.Omo.DbProvider.OracleManagedDataAccessDbProvider;
            }
            // A missing manifest for this name and token stops Initialize with an exception that
            // carries no message, before the schema name and namespaces are set.
            m_ProviderManifest = MetadataWorkspaceExtensions.GetDbProviderManifest(m_ProviderInvariantName, m_ProviderManifestToken);
            if (m_ProviderManifest == null)
            {
                throw new InvalidOperationException();
            }
            m_DatabaseSchemaName = GetStringParameterValue(edmParamsBag, EdmParameterBag.ParameterName.DatabaseSchemaName, true/*required*/);
            // Both namespaces depend on TargetFrameworkVersion, so the same model can yield
            // different xmlns values.
            m_SsdlNamespace = OracleUILEFSchemaManager.GetSSDLNamespaceName(TargetFrameworkVersion);
            m_EssgNamespace = OracleUILEFSchemaManager.GetEntityStoreSchemaGeneratorNamespaceName(TargetFrameworkVersion);
            // Example: a CSDL namespace "Sales.Model" gives "Sales.Model.Store"; an empty or null
            // one gives just "Store".
            if (string.IsNullOrEmpty(this.CsdlModelNamespace))
                m_SsdlModelNamespace = "Store";
            else
                m_SsdlModelNamespace = this.CsdlModelNamespace + ".Store";
            // Reset before the read so a failed read leaves null rather than settings from an
            // earlier run.
            m_EFSettings = null;
            ReadToolsOptionsEntityDesignerDDLGenValues(out m_EFSettings);
            // Same prefix test as above: GenerateIdentityColumn turns on the 12c types and
            // Use32KMaxLenForEFDDLGen the 32K types in the chosen provider. For any other provider
            // name neither branch runs and both settings are ignored.
            if (m_ProviderInvariantName.StartsWith("Oracle.DataAccess.Client"))
            {
                Oracle.Management.Omo.DbProvider.OracleDataAccessDbProvider.SetEnable12cTypesInDbProvider(m_EFSettings.GenerateIdentityColumn);
                Oracle.Management.Omo.DbProvider.OracleDataAccessDbProvider.SetEnable32KTypesInDbProvider(m_EFSettings.Use32KMaxLenForEFDDLGen);
            }
            else if (m_ProviderInvariantName.StartsWith("Oracle.ManagedDataAccess.Client"))
            {
                Oracle.Management.Omo.DbProvider.OracleManagedDataAccessDbProvider.SetEnable12cTypesInDbProvider(m_EFSettings.GenerateIdentityColumn);
                Oracle.Management.Omo.DbProvider.OracleManagedDataAccessDbProvider.SetEnable32KTypesInDbProvider(m_EFSettings.Use32KMaxLenForEFDDLGen);
            }
        }

        protected void WriteSchema()
        {
            String strSchema = "<Schema Namespace=\"{0}\" Alias=\"Self\" Provider=\"{1}\" ProviderManifestToken=\"{2}\" xmlns=\"{3}\" xmlns:store=\"{4}\">";
            // A null manifest token is written as an empty attribute value, because AppendFormat
            // formats null arguments as empty strings.
            m_SsdlStrBldr.AppendFormat(strSchema, SsdlModelNamespace, ProviderInvariantName, ProviderManifestToken, SsdlNamespace, EssgNamespace);
            m_SsdlStrBldr.Append(Newline);

            // The entity container comes first, then entity types, join-table types, one-to-x
            // associations, many-to-many foreign-key associations and inheritance associations.
            WriteEntityContainer();
            WriteEntityTypes();
            WriteEntityTypesForJoinTables();
            WriteAssociations();
            WriteAssociationsManyToMany();
            WriteAssocationsFromInheritance();

            m_SsdlStrBldr.Append("</Schema>");
            m_SsdlStrBldr.Append(Newline);
        }

        protected void WriteEntityContainer()
        {
            // Whitespace(n) gives the indent for nesting depth n.
            string indent2 = Whitespace(2);
            m_SsdlStrBldr.Append(indent2);
            String strEntityContainer = "<EntityContainer Name=\"{0}\">";
            String containerName = String.Empty;
            if (String.IsNullOrEmpty(CsdlModelNamespace))
            {
                containerName = "StoreContainer";
            }
            else
            {
                // Dots are removed: "Sales.Model" gives "SalesModelStoreContainer"; an empty
                // namespace gives just "StoreContainer".
                containerName = CsdlModelNamespace.Replace(".", String.Empty) + "StoreContainer";
            }
            m_SsdlStrBldr.AppendFormat(strEntityContainer, containerName);
            m_SsdlStrBldr.Append(Newline);

            // Both are hooks; without overrides the container element is written empty.
            WriteEntitySets();
            WriteAssociationSets();

            m_SsdlStrBldr.Append(indent2);
            m_SsdlStrBldr.Append("</EntityContainer>");
            m_SsdlStrBldr.Append(Newline);
        }

        protected virtual void WriteEntitySets()
        { }

        protected virtual void WriteAssociationSets()
        { }

        protected virtual void WriteEntityTypes()
        { }

        protected virtual void WriteKeys(EntityType entityType)
        { }

        protected virtual void WriteProperties(EntityType entityType)
        { }

        protected void ScalarInComplexPropertyVisitor(string namePrefix, EdmProperty property)
        {
            // Forwards a scalar found inside a complex property to WriteProperty, passing the name
            // prefix and null as the third argument.
            WriteProperty(namePrefix, property, null);
        }

        protected virtual void WriteForeignKeyProperties(EntityType entityType)
        { }

        /// <summary>
        /// Writes one EntityType per many-to-many association, named after the association, with
        /// its keys and columns left to the two hooks.
        /// </summary>
        protected void WriteEntityTypesForJoinTables()
        {
            //NOTE:  This is a join table for many-to-many, not an association created for complex types.
            string indent2 = Whitespace(2);
            string strEntityType = "<EntityType Name=\"{0}\">";
            // The same filter as WriteAssociationsManyToMany, so each join table written here gets
            // its pair of foreign-key associations there.
            foreach (AssociationType association in EDM.GetAllAssociations().Where(a => a.IsManyToMany()))
            {
                m_SsdlStrBldr.Append(indent2);
                m_SsdlStrBldr.AppendFormat(strEntityType, association.Name);
                m_SsdlStrBldr.Append(Newline);

                WriteKeysForJoinTables(association);

                WritePropertiesForJoinTables(association);

                m_SsdlStrBldr.Append(indent2);
                m_SsdlStrBldr.Append("</EntityType>");
                m_SsdlStrBldr.Append(Newline);
            }
        }

        protected virtual void WriteKeysForJoinTables(AssociationType association)
        { }

        protected virtual void WritePropertiesForJoinTables(AssociationType association)
        { }

        protected void WriteAssociations()
        {
            string indent1 = Whitespace(1);
            string strAssociation = "<Association Name=\"{0}\">";
            
            // The complement of the many-to-many filter, so every association is written either
            // here or as a join table with two foreign keys, never both.
            foreach (AssociationType associationType in EDM.GetAllAssociations().Where(a => !a.IsManyToMany()))
            {
                m_SsdlStrBldr.Append(indent1);
                m_SsdlStrBldr.AppendFormat(strAssociation, associationType.Name);
                m_SsdlStrBldr.Append(Newline);
                
                WriteEnds(associationType);

                WriteReferentialConstraint(associationType);

                m_SsdlStrBldr.Append(indent1);
                m_SsdlStrBldr.Append("</Association>");
                m_SsdlStrBldr.Append(Newline);
            }
        }

        protected virtual void WriteEnds(AssociationType associationType)
        { }

        /// <summary>
        /// Writes the Principal and Dependent roles with their PropertyRef lists, taking them from
        /// an explicit constraint when the model has one and deriving them from the ends otherwise.
        /// </summary>
        protected void WriteReferentialConstraint(AssociationType associationType)
        {
            string indent2 = Whitespace(2);
            string indent3 = Whitespace(3);
            string indent4 = Whitespace(4);

            string strPrincipal = "<Principal Role=\"{0}\">";
            string strDependent = "<Dependent Role=\"{0}\">";
            string strPropertyRef = "<PropertyRef Name=\"{0}\" />";

            m_SsdlStrBldr.Append(indent2);
            m_SsdlStrBldr.Append("<ReferentialConstraint>");
            m_SsdlStrBldr.Append(Newline);
            // Only the first referential constraint is used, even if the association has several.
            if (associationType.ReferentialConstraints.Count > 0)
            {
                ReferentialConstraint refConstraint = associationType.ReferentialConstraints.FirstOrDefault();
                m_SsdlStrBldr.Append(indent3);
                m_SsdlStrBldr.AppendFormat(strPrincipal, refConstraint.FromRole.Name);
                m_SsdlStrBldr.Append(Newline);
                // FromProperties and ToProperties are written in their own order, so the nth
                // principal ref pairs with the nth dependent ref.
                foreach (string fromProperty in refConstraint.FromProperties.Select(fp => fp.Name))
                {
                    m_SsdlStrBldr.Append(indent4);
                    m_SsdlStrBldr.AppendFormat(strPropertyRef, fromProperty);
                    m_SsdlStrBldr.Append(Newline);
                }
                m_SsdlStrBldr.Append(indent3);
                m_SsdlStrBldr.Append("</Principal>");
                m_SsdlStrBldr.Append(Newline);

                m_SsdlStrBldr.Append(indent3);
                m_SsdlStrBldr.AppendFormat(strDependent, refConstraint.ToRole.Name);
                m_SsdlStrBldr.Append(Newline);
                foreach (string toProperty in refConstraint.ToProperties.Select(tp => tp.Name))
                {
                    m_SsdlStrBldr.Append(indent4);
                    m_SsdlStrBldr.AppendFormat(strPropertyRef, toProperty);
                    m_SsdlStrBldr.Append(Newline);
                }
                m_SsdlStrBldr.Append(indent3);
                m_SsdlStrBldr.Append("</Dependent>");
                m_SsdlStrBldr.Append(Newline);
            }
            else
            {
                // No explicit constraint: the principal end's key properties become the principal
                // refs.
                AssociationEndMember principal = associationType.GetPrincipalEnd();
                AssociationEndMember dependent = associationType.GetDependentEnd();
                
                m_SsdlStrBldr.Append(indent3);
                m_SsdlStrBldr.AppendFormat(strPrincipal, principal.Name);
                m_SsdlStrBldr.Append(Newline);
                foreach (string keyName in principal.GetKeyProperties().Select(kp => kp.Name))
                {
                    m_SsdlStrBldr.Append(indent4);
                    m_SsdlStrBldr.AppendFormat(strPropertyRef, keyName);
                    m_SsdlStrBldr.Append(Newline);
                }
                m_SsdlStrBldr.Append(indent3);
                m_SsdlStrBldr.Append("</Principal>");
                m_SsdlStrBldr.Append(Newline);

                m_SsdlStrBldr.Append(indent3);
                m_SsdlStrBldr.AppendFormat(strDependent, dependent.Name);
                m_SsdlStrBldr.Append(Newline);
                // The dependent refs come from the same principal key sequence, each mapped
                // through GetForeignKeyName, so they line up position by position with the
                // principal refs written above.
                foreach (string keyName in principal.GetKeyProperties().Select(kp => GetForeignKeyName(associationType, dependent, kp.Name)))
                {
                    m_SsdlStrBldr.Append(indent4);
                    m_SsdlStrBldr.AppendFormat(strPropertyRef, keyName);
                    m_SsdlStrBldr.Append(Newline);
                }
                m_SsdlStrBldr.Append(indent3);
                m_SsdlStrBldr.Append("</Dependent>");
                m_SsdlStrBldr.Append(Newline);
            }
            m_SsdlStrBldr.Append(indent2);
            m_SsdlStrBldr.Append("</ReferentialConstraint>");
            m_SsdlStrBldr.Append(Newline);
        }

        /// <summary>
        /// For each many-to-many association, writes two associations, one from the join table to
        /// each end.
        /// </summary>
        protected void WriteAssociationsManyToMany()
        {
            string indent1 = Whitespace(1);
            string strAssociation = "<Association Name=\"{0}\">";

            foreach (AssociationType associationType in EDM.GetAllAssociations().Where(a => a.IsManyToMany()))
            {
                {
                    m_SsdlStrBldr.Append(indent1);
                    // Example: association "OrderProduct" with End1 "Order" gives the name
                    // "FK_OrderProduct_Order".
                    m_SsdlStrBldr.AppendFormat(strAssociation, "FK_" + associationType.Name + "_" + associationType.GetEnd1().Name);
                    m_SsdlStrBldr.Append(Newline);

                    // Each end has its own Ends hook, while both share one constraint hook that is
                    // told which end it is writing.
                    WriteEndsManyToMany1(associationType, associationType.GetEnd1());

                    WriteReferentialConstraintManyToMany(associationType, associationType.GetEnd1());

                    m_SsdlStrBldr.Append(indent1);
                    m_SsdlStrBldr.Append("</Association>");
                    m_SsdlStrBldr.Append(Newline);
                }
                {
                    m_SsdlStrBldr.Append(indent1);
                    m_SsdlStrBldr.AppendFormat(strAssociation, "FK_" + associationType.Name + "_" + associationType.GetEnd2().Name);
                    m_SsdlStrBldr.Append(Newline);

                    WriteEndsManyToMany2(associationType, associationType.GetEnd2());

                    WriteReferentialConstraintManyToMany(associationType, associationType.GetEnd2());

                    m_SsdlStrBldr.Append(indent1);
                    m_SsdlStrBldr.Append("</Association>");
                    m_SsdlStrBldr.Append(Newline);
                }
            }
        }

        protected virtual void WriteEndsManyToMany1(AssociationType associationType, AssociationEndMember associationEnd)
        { }

        protected virtual void WriteEndsManyToMany2(AssociationType associationType, AssociationEndMember associationEnd)
        { }

        protected virtual void WriteReferentialConstraintManyToMany(AssociationType associationType, AssociationEndMember associationEnd)
        { }

        /// <summary>
        /// Hook for associations that come from inheritance; empty here.
        /// </summary>
        protected virtual void WriteAssocationsFromInheritance()
        {
        }

        /// <summary>
        /// Reads the entity designer settings from the tools options;
        /// if an exception occurs during this access,
        /// writes to the VS activity log
        /// </summary>
        internal void ReadToolsOptionsEntityDesignerDDLGenValues(out OracleEntityDesignerSettingsCfg efSettings)
        {
            // Assigned before the try so the out parameter is set even when the read throws; the
            // exception is logged to the activity log and not rethrown, and the caller gets null.
            efSettings = null;
            try
            {
                OracleSVCCfg.ReadEntityDesignerSettingsToolsOptionsValues(out efSettings);
            }
            catch (Exception e)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGCsdlToSsdlActivity.ReadToolsOptionsEntityDesignerDDLGenValues", "Exception in ReadValuesFromRegistry", 0, e);
            }
        }

    }
}
