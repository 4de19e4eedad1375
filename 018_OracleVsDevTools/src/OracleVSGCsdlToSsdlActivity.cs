/*
 * Builds the SSDL (store schema) XML text for Entity Framework database generation as a workflow
 * activity. Initialize gathers everything the writers need: the provider name and manifest token
 * from the activity parameters, the EF version from the active project's app config, the matching
 * provider object (plus a provider manifest on the EF6 path), the target-framework namespaces and
 * the designer DDL settings. Execute then starts a new StringBuilder, and WriteSchema appends the
 * Schema root, the entity container, entity types, join-table types and associations before
 * publishing the text through SsdlOutput. Most element writers are empty virtual hooks for
 * subclasses. WriteProperty maps a conceptual property to a store type through the provider object
 * and depends on the fields Initialize set.
 */
#region Using directives
using System;
using System.Activities;
using System.Collections;
using System.Collections.Generic;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.EntitySql;
using System.Data.Entity.Core.Mapping;
using System.Data.Entity.Core.Metadata.Edm;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Data.Entity.Design.DatabaseGeneration;
using Oracle.Management.Omo;
using Oracle.Management.Omo.EntityFramework;
#endregion

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Adds the SSDL writer on top of the base activity, using members it inherits such as EDM,
    /// CsdlModelNamespace, TargetFrameworkVersion, Whitespace and Newline, and exposes only the
    /// SSDL text as output.
    /// </summary>
    public class OracleVSGCsdlToSsdlActivity : OracleVSGCsdlToSsdlAndMslActivity
    {
        // Activity Output
        public OutArgument<string> SsdlOutput { get; set; }

        #region Private members

        /// <summary>
        /// Initialize picks this from the EF version and the provider-name prefix. It is typed as
        /// Object because WriteProperty casts it to the EF5 or EF6 provider interface depending on
        /// m_EFVersion. It is not assigned when the provider name matches neither known client
        /// prefix.
        /// </summary>
        private Object m_DbProvider = null;
        /// <summary>
        ///  e.g. "Oracle.DataAccess.Client"|"Oracle.ManagedDataAccess.Client"
        /// </summary>
        private String m_ProviderInvariantName = null;        

        /// <summary>
        /// Read from the parameter bag. It is written into the Schema header and passed to the
        /// provider for store-type mapping and database-version lookups.
        /// </summary>
        private String m_ProviderManifestToken = null;

        /// <summary>
        /// Assigned only on the EF6 path of Initialize. Only the EF6 branch of WriteProperty reads
        /// it, to infer SSDL facets.
        /// </summary>
        private DbProviderManifest m_ProviderManifest = null;
 
        /// <summary>
        /// Starts as EF5 in Initialize and changes only when the app config names an
        /// EntityFramework assembly version beginning with "6" or "5".
        /// </summary>
        private EFVersion m_EFVersion;
        /// <summary>
        /// The name of the schema in the database.
        /// </summary>
        private String m_DatabaseSchemaName = null;

        /// <summary>
        /// Default xmlns of the Schema element. It is chosen from the target framework version.
        /// </summary>
        private String m_SsdlNamespace = null;

        /// <summary>
        /// Namespace bound to the store: prefix in the Schema element. It is also chosen from the
        /// target framework version.
        /// </summary>
        private String m_EssgNamespace = null;

        /// <summary>
        /// Value of the Schema Namespace attribute. It is "Store" when there is no CSDL namespace,
        /// otherwise the CSDL namespace plus ".Store", e.g. "Sales.Model" gives
        /// "Sales.Model.Store".
        /// </summary>
        private String m_SsdlModelNamespace = null;

        /// <summary>
        /// Designer DDL settings. WriteProperty reads Use32KMaxLenForEFDDLGen and
        /// GenerateIdentityColumn from it, and Initialize forwards both to the provider objects.
        /// </summary>
        private OracleEntityDesignerSettingsCfg m_EFSettings = null;

        #endregion

        #region Protected members

        /// <summary>
        /// Collects the whole SSDL document. Subclass hooks append their elements to this same
        /// builder, so their output lands in the position where WriteSchema calls them.
        /// </summary>
        protected StringBuilder m_SsdlStrBldr = null;

        /// <summary>
        /// These protected wrappers expose the values Initialize computed. WriteSchema reads the
        /// header values through the properties, so a subclass that sets them changes the Schema
        /// element.
        /// </summary>
        protected String ProviderInvariantName
        {
            get { return m_ProviderInvariantName; }
            set { m_ProviderInvariantName = value; }
        }

        protected String ProviderManifestToken
        {
            get { return m_ProviderManifestToken; }
            set { m_ProviderManifestToken = value; }
        } 

        protected DbProviderManifest ProviderManifest
        {
            get { return m_ProviderManifest; }
            set { m_ProviderManifest = value; }
        }

        protected String DatabaseSchemaName
        {
            get { return m_DatabaseSchemaName; }
            set { m_DatabaseSchemaName = value; }
        } 

        protected String SsdlNamespace
        {
          get { return m_SsdlNamespace; }
          set { m_SsdlNamespace = value; }
        }

        protected String EssgNamespace
        {
            get { return m_EssgNamespace; }
            set { m_EssgNamespace = value; }
        }

        protected String SsdlModelNamespace
        {
            get { return m_SsdlModelNamespace; }
            set { m_SsdlModelNamespace = value; }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Produces the output in three steps: base work first, then a fresh builder, then the
        /// schema text, which is copied into SsdlOutput.
        /// </summary>
        protected override void Execute(NativeActivityContext context)
        {
            base.Execute(context);
            // A new builder per run keeps text from an earlier Execute on the same instance out of
            // this result. WriteSchema needs it to exist before it appends.
            m_SsdlStrBldr = new StringBuilder();

            WriteSchema();

            SsdlOutput.Set(context, m_SsdlStrBldr.ToString());
        }

        /// <summary>
        /// Fills every field the writers use. The later steps depend on earlier ones: the provider
        /// kind and the EF version together pick the provider object, and the provider name decides
        /// which provider object receives the settings.
        /// </summary>
        protected override void Initialize(NativeActivityContext context)
        {
            base.Initialize(context);

            EdmParameterBag activityParameters = GetEdmParameterBag(context);
        
            // Value for 'System.Data.Entity.Core.Metadata.Edm.MetadataProperty.Name' = "ProviderInvariantName"
            m_ProviderInvariantName = GetStringParameterValue(activityParameters, EdmParameterBag.ParameterName.ProviderInvariantName, true);
            // Value for 'System.Data.Entity.Core.Metadata.Edm.MetadataProperty.Name' = "ProviderManifestToken"
            m_ProviderManifestToken = GetStringParameterValue(activityParameters, EdmParameterBag.ParameterName.ProviderManifestToken, false);

            // The provider kind comes from a prefix match on the invariant name. Any other name
            // leaves None, so neither provider switch below assigns m_DbProvider.
            EFDataProvider efDataProvider = EFDataProvider.None;
            if (m_ProviderInvariantName.StartsWith("Oracle.DataAccess.Client"))
                efDataProvider = EFDataProvider.ODPU;
            else if (m_ProviderInvariantName.StartsWith("Oracle.ManagedDataAccess.Client"))
                efDataProvider = EFDataProvider.ODPM;

            // Default used when the app config has no configSections, no matching entityFramework
            // section, or a version not starting with 5 or 6.
            m_EFVersion = EFVersion.EF5;

            // Reads the active project's app config to learn which EntityFramework assembly
            // version the project references.
            var efUtils = new DDEX_Interface.OracleProviderInterfaceEFUtilities();
            string filePath = efUtils.GetAppConfigforActiveProject();
            string efVersionForActiveProjectAppConfig = null;

            var oXmlDocument = new XmlDocument();
            var oXmlTextReader = new XmlTextReader(filePath);
            // With no resolver, external references in the config file, such as DTDs, are not
            // fetched while it loads.
            oXmlTextReader.XmlResolver = null;
            oXmlDocument.Load(oXmlTextReader);
            
            var elements = oXmlDocument.GetElementsByTagName("configSections");
            // No configSections element means no EF section can be found, so the reader is closed
            // and the version stays EF5.
            if (elements.Count == 0)
            {
                oXmlTextReader.Close();
            }
            else
            {
                // Only the first configSections element is searched.
                var node_ConfigSections = elements[0];
                String temp_1 = null;
                String temp_2 = null;
                // Looks for a section element whose name attribute is exactly "entityFramework"
                // and which has a type attribute. The match is case-sensitive.
                foreach (XmlNode node_Section in node_ConfigSections.ChildNodes)
                {
                    if (string.Compare(node_Section.Name, "section", StringComparison.InvariantCulture) == 0)
                    {
                        foreach (XmlAttribute attribute in node_Section.Attributes)
                        {
                            if (string.Compare(attribute.Name, "name", StringComparison.InvariantCulture) == 0
                                && string.Compare(attribute.Value, "entityFramework", StringComparison.InvariantCulture) == 0)
                                temp_1 = attribute.Value;
                            else if (string.Compare(attribute.Name, "type", StringComparison.InvariantCulture) == 0)
                                temp_2 = attribute.Value;
                        }

                        if (temp_1 != null && temp_2 != null)
                        {
                            var temp_2_parts = temp_2.Split(new char[] { ',' });
                            var temp_3 = (String)null;
                            var temp_4 = (String)null;
                            var temp_5 = (String)null;
                            foreach (String temp_2_part in temp_2_parts)
                            {
                                temp_5 = temp_2_part.Trim();
                                if (string.Compare(temp_5, "EntityFramework", StringComparison.InvariantCulture) == 0)
                                    temp_3 = temp_5;
                                else if (temp_5.StartsWith("Version", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    String[] temp_5_Parts = temp_5.Split(new char[] { '=' });
                                    if (temp_5_Parts.Length > 1)
                                        temp_4 = temp_5_Parts[1];
                                }
                            }

                            // A section that names both the EntityFramework assembly and a version
                            // ends the search. Its version string is kept for the check below.
                            if (temp_3 != null && temp_4 != null)
                            {
                                efVersionForActiveProjectAppConfig = temp_4;
                                break;
                            }
                        }
                    }
                }
                oXmlTextReader.Close();
            }

            if (efVersionForActiveProjectAppConfig != null)
            {
                if (efVersionForActiveProjectAppConfig.StartsWith("6"))
                    m_EFVersion = EFVersion.EF6;
                else if (efVersionForActiveProjectAppConfig.StartsWith("5"))
                    m_EFVersion = EFVersion.EF5;
            }

            // Note: Use Database Generation and obtain the appropriate database provider manifest.
            switch (m_EFVersion)
            {
                // The EF6 path chooses the EF-specific provider object and asks it for a manifest
                // for the token. The EF6 branch of WriteProperty needs that manifest to infer
                // facets.
                case EFVersion.EF6:
                    // instantiation of data provider
                    switch (efDataProvider)
                    {
                        case EFDataProvider.ODPM:
                            m_DbProvider = EntityFrameworkDbProvider.OracleManagedDataAccessEntityFrameworkDbProvider;
                            break;
                        case EFDataProvider.ODPU:
                            m_DbProvider = EntityFrameworkDbProvider.OracleDataAccessEntityFrameworkDbProvider;
                            break;
                    }

                    // The cast matches the EF6 provider interface that WriteProperty also uses on
                    // this path.
                    m_ProviderManifest = ((IOracleEF6DbProvider)m_DbProvider).GetDbProviderManifest(m_ProviderManifestToken);
                    break;
                // The EF5 path stores only a provider object and no manifest. The EF5 branch of
                // WriteProperty asks that object for store types directly through OracleTypeUsage.
                case EFVersion.EF5:
                    // instantiation of data provider
                    switch (efDataProvider)
                    {
                        case EFDataProvider.ODPM:
                            m_DbProvider = DbProvider.OracleManagedDataAccessDbProvider;
                            break;
                        case EFDataProvider.ODPU:
                            m_DbProvider = DbProvider.OracleDataAccessDbProvider;
                            break;
                    }
                    break;
            }

            // Value for 'System.Data.Entity.Core.Metadata.Edm.MetadataProperty.Name' = "DatabaseSchemaName"
            m_DatabaseSchemaName = GetStringParameterValue(activityParameters, 
                    EdmParameterBag.ParameterName.DatabaseSchemaName, 
                    true);
        
            #region Set the properties based on target framework

            // Both XML namespaces follow the target framework version inherited from the base
            // activity, so the header matches the schema version that framework expects.
            m_SsdlNamespace = OracleUILEFSchemaManager.GetSSDLNamespaceName(TargetFrameworkVersion);
            m_EssgNamespace = OracleUILEFSchemaManager.GetEntityStoreSchemaGeneratorNamespaceName(TargetFrameworkVersion);
        
            // The model namespace gets a ".Store" suffix. WriteEntityContainer derives the
            // container name separately from the same CSDL namespace.
            if (string.IsNullOrEmpty(CsdlModelNamespace))
            {
              m_SsdlModelNamespace = "Store";
            }
            else
            {
              m_SsdlModelNamespace = CsdlModelNamespace + ".Store";
            }
            #endregion

            // The settings read sets its out value to null first and leaves it null if reading
            // throws, because the exception is only logged.
            m_EFSettings = null;
            ReadToolsOptionsEntityDesignerDDLGenValues(out m_EFSettings);

            // The identity-column and 32K-length flags go to the DbProvider objects chosen by
            // provider-name prefix. This happens for both EF versions, including EF6, where
            // m_DbProvider is an EntityFrameworkDbProvider object.
            if (m_ProviderInvariantName.StartsWith("Oracle.DataAccess.Client"))
            {
                DbProvider.OracleDataAccessDbProvider.SetEnable12cTypesInDbProvider(m_EFSettings.GenerateIdentityColumn);
                DbProvider.OracleDataAccessDbProvider.SetEnable32KTypesInDbProvider(m_EFSettings.Use32KMaxLenForEFDDLGen);
            }
            else if (m_ProviderInvariantName.StartsWith("Oracle.ManagedDataAccess.Client"))
            {
                DbProvider.OracleManagedDataAccessDbProvider.SetEnable12cTypesInDbProvider(m_EFSettings.GenerateIdentityColumn);
                DbProvider.OracleManagedDataAccessDbProvider.SetEnable32KTypesInDbProvider(m_EFSettings.Use32KMaxLenForEFDDLGen);
            }
        }

        #region WriteSchema

        /// <summary>
        /// Writes the whole document in a fixed order: the Schema header, the EntityContainer, the
        /// entity types, the join-table types, the ordinary associations, the many-to-many
        /// associations and the inheritance associations, then the closing tag.
        /// </summary>
        protected void WriteSchema()
        {

            // Placeholders in order: model namespace, provider invariant name, manifest token,
            // SSDL xmlns, store xmlns.
            const string SsdlSchemaFormatStr = "<Schema Namespace=\"{0}\" Alias=\"Self\" Provider=\"{1}\" ProviderManifestToken=\"{2}\" xmlns=\"{3}\" xmlns:store=\"{4}\">";
            
            m_SsdlStrBldr.AppendFormat(SsdlSchemaFormatStr, SsdlModelNamespace, ProviderInvariantName,
                                       ProviderManifestToken, SsdlNamespace, EssgNamespace);
            m_SsdlStrBldr.Append(Newline);

            // The container is written before the types so the element order in the text matches
            // the order of these calls.
            WriteEntityContainer();

            WriteEntityTypes();
            WriteEntityTypesForJoinTables();
            WriteAssociations();
            WriteAssociationsManyToMany();
            WriteAssocationsFromInheritance();

            m_SsdlStrBldr.Append("</Schema>");
            m_SsdlStrBldr.Append(Newline);
        }

        /// <summary>
        /// Writes the EntityContainer element and fills it through the EntitySet and AssociationSet
        /// hooks, all at indent level 2.
        /// </summary>
        protected void WriteEntityContainer()
        {
            string tabStr2 = Whitespace(2);

            m_SsdlStrBldr.Append(tabStr2);
            const String entityContainerFormatStr = "<EntityContainer Name=\"{0}\">";
            var contName = string.Empty;
            // The container name is the CSDL namespace with its dots removed plus
            // "StoreContainer". For example, "Sales.Model" gives "SalesModelStoreContainer", and
            // no namespace gives plain "StoreContainer".
            if (string.IsNullOrEmpty(CsdlModelNamespace))
            {
                contName = "StoreContainer";
            }
            else
            {
                contName = CsdlModelNamespace.Replace(".", string.Empty) + "StoreContainer";
            }
            m_SsdlStrBldr.AppendFormat(entityContainerFormatStr, contName);
            m_SsdlStrBldr.Append(Newline);

            WriteEntitySets();
            WriteAssociationSets();

            m_SsdlStrBldr.Append(tabStr2);
            m_SsdlStrBldr.Append("</EntityContainer>");
            m_SsdlStrBldr.Append(Newline);
        }

        /// <summary>
        /// Empty hook for the EntitySet elements inside the container. Unless a subclass overrides
        /// it, the container holds no sets.
        /// </summary>
        protected virtual void WriteEntitySets()
        {
        }

        /// <summary>
        /// Empty hook for AssociationSet elements. It is called after WriteEntitySets, so sets come
        /// before association sets.
        /// </summary>
        protected virtual void WriteAssociationSets()
        {
        }

        /// <summary>
        /// Empty hook for the ordinary EntityType elements. These are written before the join-table
        /// entity types.
        /// </summary>
        protected virtual void WriteEntityTypes()
        {
        }

        /// <summary>
        /// Empty hook for writing an entity type's Key element.
        /// </summary>
        protected virtual void WriteKeys(EntityType entityType)
        {
        }

        /// <summary>
        /// Empty hook for writing an entity type's properties. Subclasses can call WriteProperty
        /// for each one.
        /// </summary>
        protected virtual void WriteProperties(EntityType entityType)
        {
        }

        /// <summary>
        /// Passes null for nullability, so WriteProperty uses the format without an explicit
        /// Nullable attribute and keeps any Nullable facet among the other facets.
        /// </summary>
        protected void ScalarInComplexPropertyVisitor(String namePrefix, EdmProperty property)
        {
            WriteProperty(namePrefix, property, null);
        }

        /// <summary>
        /// Writes one Property element at indent 3. The store type name and facets come from the
        /// provider by EF version: EF5 describes the property through OracleTypeUsage, while EF6
        /// infers facets through the manifest and maps the property's TypeUsage. A non-null
        /// isNullableStr becomes an explicit Nullable attribute, and the Nullable facet is then
        /// skipped so the attribute is not written twice.
        /// </summary>
        protected virtual void WriteProperty(String name, EdmProperty property, string isNullableStr)
        {
            string tabStr3 = Whitespace(3);
            // Placeholder {2} receives the facet attributes and the last placeholder receives the
            // StoreGeneratedPattern attribute or an empty string.
            const string SsdlPropertyFormatStr = "<Property Name=\"{0}\" Type=\"{1}\" {2} {3}/>";
            const string SsdlPropertyFormatIsNullableStr = "<Property Name=\"{0}\" Type=\"{1}\" {2} Nullable=\"{3}\" {4}/>";

            // Holds facet attributes as Name="value" pairs, each followed by a space so they can
            // be joined without separators.
            StringBuilder facetsStrBldr = new StringBuilder(256);

            String ssdlFacetName = null;
            String ssdlFacetValue = null;
            String edmPropTypeName = null;
            String storeGeneratedPattern = String.Empty;

            // The EF5 path builds an OracleTypeUsage from the conceptual property's type, lengths
            // and nullability and asks the EF5 provider interface for the store type.
            if (m_EFVersion == EFVersion.EF5)
            {
                // StoreGeneratedPattern only appears for identity column on -
                // -> (1) a 12c database and 
                // -> (2) if option: "Use Oracle 12c identity feature for identity columns in Entity Framework DDL scripts" or Entity Designer DDL Generation page is checked
                // -> (3) is "Number" type

                OracleTypeUsage typeUsage = ((IOracleEF5DbProvider)m_DbProvider).GetDbProviderStoreType(
                    new OracleTypeUsage(
                        this.m_ProviderManifestToken, 
                        this.m_EFSettings.Use32KMaxLenForEFDDLGen,
                        property.IsPrimitiveType, 
                        property.PrimitiveType.PrimitiveTypeKind.ToString(),
                        property.IsUnicode,
                        property.IsFixedLength,
                        property.MaxLength,
                        property.Precision,
                        property.Scale,
                        property.Nullable)
                    );

                // The provider's result supplies both the Type attribute value and the facet list
                // that the two passes below walk.
                edmPropTypeName = typeUsage.PrimitiveTypeName;

                // First pass: writes every non-null facet except Precision, Scale and MaxLength,
                // and except Nullable when an explicit value was passed. Boolean values are
                // lowercased, e.g. "True" becomes "true", because XML schema booleans are
                // lowercase.
                foreach (OracleFacet facet in typeUsage.Facets)
                {
                    if (facet.Value != null)
                    {
                        ssdlFacetName = facet.Name;
                        if (isNullableStr == null || string.Compare(ssdlFacetName, "Nullable", StringComparison.InvariantCultureIgnoreCase) != 0)
                        {
                            if (string.Compare(ssdlFacetName, "Precision", StringComparison.InvariantCultureIgnoreCase) != 0
                                && string.Compare(ssdlFacetName, "Scale", StringComparison.InvariantCultureIgnoreCase) != 0
                                && string.Compare(ssdlFacetName, "MaxLength", StringComparison.InvariantCultureIgnoreCase) != 0
                                )
                            {
                                facetsStrBldr.Append(ssdlFacetName);
                                facetsStrBldr.Append("=\"");
                                ssdlFacetValue = facet.Value.ToString();
                                if (ssdlFacetValue.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase)
                                    || ssdlFacetValue.Equals(bool.FalseString, StringComparison.OrdinalIgnoreCase)
                                    )
                                {
                                    facetsStrBldr.Append(ssdlFacetValue.ToLower());
                                }
                                else
                                {
                                    facetsStrBldr.Append(ssdlFacetValue);
                                }
                                facetsStrBldr.Append("\" ");
                            }
                        }
                    }
                }

                // These flags decide whether the size facets are written at all. Character and raw
                // types qualify for length, number and timestamp for precision and scale. Any
                // other type name gets none of the three.
                bool append_j = false;
                bool append_s = false;
                bool append_l = false;
                bool isNumber = false;
                // These are exact, case-sensitive comparisons. "number" uses StartsWith, so any
                // name beginning with it also counts as a number.
                if (edmPropTypeName.Equals("raw")
                    || edmPropTypeName.Equals("nvarchar2")
                    || edmPropTypeName.Equals("varchar2")
                    || edmPropTypeName.Equals("nchar")
                    || edmPropTypeName.Equals("char")
                    )
                {
                    append_l = true;
                }
                else if (edmPropTypeName.StartsWith("number"))
                {
                    append_j = true;
                    append_s = true;
                    isNumber = true;
                }
                else if (edmPropTypeName.Equals("timestamp"))
                {
                    append_j = true;
                    append_s = true;
                }

                // Second pass: the individual flags are only combined here, so a qualifying type
                // writes whichever of Precision, Scale and MaxLength the provider returned, as
                // long as the value is not null.
                if (append_j || append_s || append_l)
                {
                    foreach (OracleFacet facet in typeUsage.Facets)
                    {
                        if (facet.Value != null)
                        {
                            ssdlFacetName = facet.Name;
                            ssdlFacetValue = facet.Value.ToString();
                            if (ssdlFacetName.Equals("Scale", StringComparison.InvariantCultureIgnoreCase))
                            {
                                // A scale of "0" is left out. For example, Precision 10 with Scale
                                // 0 writes only Precision="10", while Scale 2 adds Scale="2".
                                if (string.Compare(ssdlFacetValue, "0", true) != 0)
                                {
                                    facetsStrBldr.Append(ssdlFacetName);
                                    facetsStrBldr.Append("=\"");
                                    facetsStrBldr.Append(ssdlFacetValue);
                                    facetsStrBldr.Append("\" ");
                                }
                            }
                            else
                            {
                                if (ssdlFacetName.Equals("Precision", StringComparison.InvariantCultureIgnoreCase)
                                    || ssdlFacetName.Equals("MaxLength", StringComparison.InvariantCultureIgnoreCase)
                                    )
                                {
                                    facetsStrBldr.Append(ssdlFacetName);
                                    facetsStrBldr.Append("=\"");
                                    if (ssdlFacetValue.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase)
                                        || ssdlFacetValue.Equals(bool.FalseString, StringComparison.OrdinalIgnoreCase)
                                        )
                                    {
                                        facetsStrBldr.Append(ssdlFacetValue.ToLower());
                                    }
                                    else
                                    {
                                        facetsStrBldr.Append(ssdlFacetValue);
                                    }
                                    facetsStrBldr.Append("\" ");
                                }
                            }
                        }
                    }
                }

                // An identity pattern is written only when all three hold: the type is a number,
                // the GenerateIdentityColumn setting is on, and the provider reports a 12c
                // database for the manifest token.
                if (isNumber
                    && this.m_EFSettings.GenerateIdentityColumn
                    && ((IOracleEF5DbProvider)m_DbProvider).GetDatabaseVersion(m_ProviderManifestToken) == DatabaseVersion.Oracle12c)
                {
                    // The pattern comes from the conceptual property. Only Identity produces an
                    // attribute, so None and Computed leave storeGeneratedPattern empty.
                    var storeGeneratedPattern1 = property.GetStoreGeneratedPatternValue(this.TargetFrameworkVersion, DataSpace.CSpace);
                    switch (storeGeneratedPattern1)
                    {
                        case StoreGeneratedPattern.None:
                        case StoreGeneratedPattern.Computed:
                            // Do nothing!
                            break;
                        case StoreGeneratedPattern.Identity:
                            storeGeneratedPattern = String.Format("StoreGeneratedPattern=\"{0}\"", storeGeneratedPattern1.ToString());
                            break;
                    }
                }
            }
            else
            {
                // The EF6 path infers facets from the conceptual property against the provider
                // manifest set in Initialize. The filtering and boolean lowercasing match the EF5
                // first pass.
                IEnumerable<Facet> facets = property.InferSsdlFacetsForCsdlProperty(ProviderManifest);
                foreach (var facet in facets)
                {
                    if (facet.Value != null)
                    {
                        ssdlFacetName = facet.Name;
                        if (isNullableStr == null || string.Compare(ssdlFacetName, "Nullable", StringComparison.InvariantCultureIgnoreCase) != 0)
                        {
                            if (string.Compare(ssdlFacetName, "Precision", StringComparison.InvariantCultureIgnoreCase) != 0
                                && string.Compare(ssdlFacetName, "Scale", StringComparison.InvariantCultureIgnoreCase) != 0
                                && string.Compare(ssdlFacetName, "MaxLength", StringComparison.InvariantCultureIgnoreCase) != 0
                                )
                            {
                                facetsStrBldr.Append(ssdlFacetName);
                                facetsStrBldr.Append("=\"");
                                ssdlFacetValue = facet.Value.ToString();
                                if (ssdlFacetValue.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase)
                                    || ssdlFacetValue.Equals(bool.FalseString, StringComparison.OrdinalIgnoreCase)
                                    )
                                {
                                    facetsStrBldr.Append(ssdlFacetValue.ToLower());
                                }
                                else
                                {
                                    facetsStrBldr.Append(ssdlFacetValue);
                                }
                                facetsStrBldr.Append("\" ");
                            }
                        }
                    }
                }

                // The store type comes from the EF6 provider for the property's own TypeUsage. Its
                // EdmType name becomes the Type attribute, and its Facets feed the size pass
                // below.
                var typeUsage = ((IOracleEF6DbProvider)m_DbProvider).GetDbProviderStoreType(
                    ProviderManifestToken,
                    property.TypeUsage);

                edmPropTypeName = typeUsage.EdmType.Name;

                bool append_j = false;
                bool append_s = false;
                bool append_l = false;
                bool isNumber = false;
                // A name starting with "guid raw" is written as plain "raw" with length facets.
                // This check comes before the exact "raw" comparison, which that name would not
                // match.
                if (edmPropTypeName.StartsWith("guid raw"))
                {
                    append_l = true;
                    edmPropTypeName = "raw";
                }
                else if (edmPropTypeName.Equals("raw")
                    || edmPropTypeName.Equals("nvarchar2")
                    || edmPropTypeName.Equals("varchar2")
                    || edmPropTypeName.Equals("nchar")
                    || edmPropTypeName.Equals("char")
                    )
                {
                    append_l = true;
                }
                else if (edmPropTypeName.StartsWith("number"))
                {
                    append_j = true;
                    append_s = true;
                    isNumber = true;
                }
                else if (edmPropTypeName.Equals("timestamp"))
                {
                    append_j = true;
                    append_s = true;
                }

                if (append_j || append_s || append_l)
                {
                    foreach (var facet in typeUsage.Facets)
                    {
                        if (facet.Value != null)
                        {
                            ssdlFacetName = facet.Name;
                            ssdlFacetValue = facet.Value.ToString();
                            if (ssdlFacetName.Equals("Scale", StringComparison.InvariantCultureIgnoreCase))
                            {
                                if (string.Compare(ssdlFacetValue, "0", true) != 0)
                                {
                                    facetsStrBldr.Append(ssdlFacetName);
                                    facetsStrBldr.Append("=\"");
                                    facetsStrBldr.Append(ssdlFacetValue);
                                    facetsStrBldr.Append("\" ");
                                }
                            }
                            else
                            {
                                if (ssdlFacetName.Equals("Precision", StringComparison.InvariantCultureIgnoreCase)
                                    || ssdlFacetName.Equals("MaxLength", StringComparison.InvariantCultureIgnoreCase)
                                    )
                                {
                                    facetsStrBldr.Append(ssdlFacetName);
                                    facetsStrBldr.Append("=\"");
                                    if (ssdlFacetValue.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase)
                                        || ssdlFacetValue.Equals(bool.FalseString, StringComparison.OrdinalIgnoreCase)
                                        )
                                    {
                                        facetsStrBldr.Append(ssdlFacetValue.ToLower());
                                    }
                                    else
                                    {
                                        facetsStrBldr.Append(ssdlFacetValue);
                                    }
                                    facetsStrBldr.Append("\" ");
                                }
                            }
                        }
                    }
                }

                // Unlike the EF5 branch, this condition does not read GenerateIdentityColumn.
                // Initialize passes that setting to the DbProvider objects instead.
                if (isNumber
                    && ((IOracleEF6DbProvider)m_DbProvider).GetDatabaseVersion(m_ProviderManifestToken) == DatabaseVersion.Oracle12c
                    )
                {
                    var storeGeneratedPattern1 = property.GetStoreGeneratedPatternValue(this.TargetFrameworkVersion, DataSpace.CSpace);
                    switch (storeGeneratedPattern1)
                    {
                        case StoreGeneratedPattern.None:
                        case StoreGeneratedPattern.Computed:
                            // Do nothing!
                            break;
                        case StoreGeneratedPattern.Identity:
                            storeGeneratedPattern = String.Format("StoreGeneratedPattern=\"{0}\"", storeGeneratedPattern1.ToString());
                            break;
                    }
                }
            }

            // The element is assembled here. For example, name "Id", type "number", facets
            // Precision="10" and an identity pattern give <Property Name="Id" Type="number"
            // Precision="10"  StoreGeneratedPattern="Identity"/>, with a doubled space from the
            // trailing facet space.
            m_SsdlStrBldr.Append(tabStr3);
            if (isNullableStr == null)
            {
                m_SsdlStrBldr.AppendFormat(SsdlPropertyFormatStr, name, edmPropTypeName, facetsStrBldr.ToString(), storeGeneratedPattern);
            }
            else
            {
                m_SsdlStrBldr.AppendFormat(SsdlPropertyFormatIsNullableStr, name, edmPropTypeName, facetsStrBldr.ToString(), isNullableStr, storeGeneratedPattern);
            }
            m_SsdlStrBldr.Append(Newline);
        }

        /// <summary>
        /// Empty hook for writing foreign-key properties of an entity type.
        /// </summary>
        protected virtual void WriteForeignKeyProperties(EntityType entityType)
        {
        }

        /// <summary>
        /// Writes one EntityType, named after the association, for each many-to-many association to
        /// represent its join table. The keys and properties are left to the two join-table hooks.
        /// </summary>
        protected void WriteEntityTypesForJoinTables()
        {
            string tabStr2 = Whitespace(2);
            const String entityTypeStrFormat = "<EntityType Name=\"{0}\">";

            foreach (var association in EDM.GetAllAssociations().Where(a => a.IsManyToMany()))
            {
                m_SsdlStrBldr.Append(tabStr2);
                m_SsdlStrBldr.AppendFormat(entityTypeStrFormat, association.Name);
                m_SsdlStrBldr.Append(Newline);

                WriteKeysForJoinTables(association);
                WritePropertiesForJoinTables(association);

                m_SsdlStrBldr.Append(tabStr2);
                m_SsdlStrBldr.Append("</EntityType>");
                m_SsdlStrBldr.Append(Newline);
            }
        }

        /// <summary>
        /// Empty hook for the Key element of a join-table entity type.
        /// </summary>
        protected virtual void WriteKeysForJoinTables(AssociationType association)
        {
        }

        /// <summary>
        /// Empty hook for the properties of a join-table entity type.
        /// </summary>
        protected virtual void WritePropertiesForJoinTables(AssociationType association)
        {
        }

        /// <summary>
        /// Writes an Association element for each association that is not many-to-many, with ends
        /// from the WriteEnds hook followed by the referential constraint.
        /// </summary>
        protected void WriteAssociations()
        {
            string tabStr1 = Whitespace(1);

            const string associationStrFormat = "<Association Name=\"{0}\">";

            foreach (AssociationType associationType in EDM.GetAllAssociations().Where(a => !a.IsManyToMany()))
            {
                m_SsdlStrBldr.Append(tabStr1);
                m_SsdlStrBldr.AppendFormat(associationStrFormat, associationType.Name);
                m_SsdlStrBldr.Append(Newline);

                WriteEnds(associationType);
                WriteReferentialConstraint(associationType);

                m_SsdlStrBldr.Append(tabStr1);
                m_SsdlStrBldr.Append("</Association>");
                m_SsdlStrBldr.Append(Newline);
            }
        }

        /// <summary>
        /// Empty hook for the End elements of an ordinary association.
        /// </summary>
        protected virtual void WriteEnds(AssociationType associationType)
        {
        }

        /// <summary>
        /// Writes a ReferentialConstraint with Principal and Dependent roles. It uses the
        /// association's declared constraint when there is one, otherwise it derives the roles from
        /// the association ends.
        /// </summary>
        protected void WriteReferentialConstraint(AssociationType associationType)
        {
            string tabStr2 = Whitespace(2);
            string tabStr3 = Whitespace(3);
            string tabStr4 = Whitespace(4);

            const String principalRoleStrFormat = "<Principal Role=\"{0}\">";
            const string dependentRoleStrFormat = "<Dependent Role=\"{0}\">";
            const string propertyRefStrFormat = "<PropertyRef Name=\"{0}\" />";

            m_SsdlStrBldr.Append(tabStr2);
            m_SsdlStrBldr.Append("<ReferentialConstraint>");
            m_SsdlStrBldr.Append(Newline);

            // Only the first declared constraint is used. Its from-role and from-properties form
            // the Principal, and its to-role and to-properties form the Dependent.
            if (associationType.ReferentialConstraints.Count > 0)
            {
                ReferentialConstraint constraint = associationType.ReferentialConstraints.FirstOrDefault();

                m_SsdlStrBldr.Append(tabStr3);
                m_SsdlStrBldr.AppendFormat(principalRoleStrFormat, constraint.FromRole.Name);
                m_SsdlStrBldr.Append(Newline);

                foreach (var keyProperty in constraint.FromProperties.Select(fp => fp.Name))
                {
                    m_SsdlStrBldr.Append(tabStr4);
                    m_SsdlStrBldr.AppendFormat(propertyRefStrFormat, keyProperty);
                    m_SsdlStrBldr.Append(Newline);
                }

                m_SsdlStrBldr.Append(tabStr3);
                m_SsdlStrBldr.Append("</Principal>");
                m_SsdlStrBldr.Append(Newline);
                m_SsdlStrBldr.Append(tabStr3);
                m_SsdlStrBldr.AppendFormat(dependentRoleStrFormat, constraint.ToRole.Name);
                m_SsdlStrBldr.Append(Newline);

                foreach (var keyProperty in constraint.ToProperties.Select(tp => tp.Name))
                {
                    m_SsdlStrBldr.Append(tabStr4);
                    m_SsdlStrBldr.AppendFormat(propertyRefStrFormat, keyProperty);
                    m_SsdlStrBldr.Append(Newline);
                }

                m_SsdlStrBldr.Append(tabStr3);
                m_SsdlStrBldr.Append("</Dependent>");
                m_SsdlStrBldr.Append(Newline);
            }
            else
            {
                // Without a declared constraint, both the principal and dependent PropertyRefs are
                // based on the principal end's key properties.
                AssociationEndMember principalEnd = associationType.GetPrincipalEnd();
                AssociationEndMember dependentEnd = associationType.GetDependentEnd();

                m_SsdlStrBldr.Append(tabStr3);
                m_SsdlStrBldr.AppendFormat(principalRoleStrFormat, principalEnd.Name);
                m_SsdlStrBldr.Append(Newline);

                foreach (var keyProperty in principalEnd.GetKeyProperties().Select(kp => kp.Name))
                {
                    m_SsdlStrBldr.Append(tabStr4);
                    m_SsdlStrBldr.AppendFormat(propertyRefStrFormat, keyProperty);
                    m_SsdlStrBldr.Append(Newline);
                }

                m_SsdlStrBldr.Append(tabStr3);
                m_SsdlStrBldr.Append("</Principal>");
                m_SsdlStrBldr.Append(Newline);
                m_SsdlStrBldr.Append(tabStr3);
                m_SsdlStrBldr.AppendFormat(dependentRoleStrFormat, dependentEnd.Name);
                m_SsdlStrBldr.Append(Newline);

                // The dependent PropertyRefs take the principal key names renamed through
                // GetForeignKeyName for the dependent end, one per principal key property, in the
                // same order.
                foreach (var keyProperty in principalEnd.GetKeyProperties().Select(kp => GetForeignKeyName(associationType, dependentEnd, kp.Name)))
                {
                    m_SsdlStrBldr.Append(tabStr4);
                    m_SsdlStrBldr.AppendFormat(propertyRefStrFormat, keyProperty);
                    m_SsdlStrBldr.Append(Newline);
                }

                m_SsdlStrBldr.Append(tabStr3);
                m_SsdlStrBldr.Append("</Dependent>");
                m_SsdlStrBldr.Append(Newline);
            }

            m_SsdlStrBldr.Append(tabStr2);
            m_SsdlStrBldr.Append("</ReferentialConstraint>");
            m_SsdlStrBldr.Append(Newline);
        }

        /// <summary>
        /// Writes two Association elements for each many-to-many association, one per end. Each is
        /// named "FK_" + association + "_" + end, e.g. "StudentCourse" with end "Student" gives
        /// "FK_StudentCourse_Student".
        /// </summary>
        protected void WriteAssociationsManyToMany()
        {
            string tabStr1 = Whitespace(1);

            const string associationStrFormat = "<Association Name=\"{0}\">";

            foreach (AssociationType associationType in EDM.GetAllAssociations().Where(a => a.IsManyToMany()))
            {
                // End 1

                m_SsdlStrBldr.Append(tabStr1);
                m_SsdlStrBldr.AppendFormat(associationStrFormat, "FK_" + associationType.Name + "_" + associationType.GetEnd1().Name);
                m_SsdlStrBldr.Append(Newline);

                WriteEndsManyToMany1(associationType, associationType.GetEnd1());
                WriteReferentialConstraintManyToMany(associationType, associationType.GetEnd1());

                m_SsdlStrBldr.Append(tabStr1);
                m_SsdlStrBldr.Append("</Association>");
                m_SsdlStrBldr.Append(Newline);

                // End 2

                m_SsdlStrBldr.Append(tabStr1);
                m_SsdlStrBldr.AppendFormat(associationStrFormat, "FK_" + associationType.Name + "_" + associationType.GetEnd2().Name);
                m_SsdlStrBldr.Append(Newline);

                WriteEndsManyToMany2(associationType, associationType.GetEnd2());
                WriteReferentialConstraintManyToMany(associationType, associationType.GetEnd2());

                m_SsdlStrBldr.Append(tabStr1);
                m_SsdlStrBldr.Append("</Association>");
                m_SsdlStrBldr.Append(Newline);
            }
        }

        /// <summary>
        /// Empty hook for the ends of the first association written for a many-to-many association.
        /// </summary>
        protected virtual void WriteEndsManyToMany1(AssociationType associationType, AssociationEndMember associationEnd)
        {
        }

        /// <summary>
        /// Empty hook for the ends of the second association written for a many-to-many
        /// association.
        /// </summary>
        protected virtual void WriteEndsManyToMany2(AssociationType associationType, AssociationEndMember associationEnd)
        {
        }

        /// <summary>
        /// Empty hook, called once per end, for the constraint of each many-to-many association.
        /// </summary>
        protected virtual void WriteReferentialConstraintManyToMany(AssociationType associationType, AssociationEndMember associationEnd)
        {
        } 

        /// <summary>
        /// Empty hook for associations that come from inheritance. It is the last section written
        /// before &lt;/Schema&gt;.
        /// </summary>
        protected virtual void WriteAssocationsFromInheritance()
        {
        }
        #endregion

        /// <summary>
        /// Fills the settings from the designer DDL generation options. Any exception is logged to
        /// the activity log instead of propagating, which leaves efSettings null.
        /// </summary>
        internal void ReadToolsOptionsEntityDesignerDDLGenValues(out OracleEntityDesignerSettingsCfg efSettings)
        {
          efSettings = null;
          // Tools->Options->Entity Designer DDL Generation Page
          try
          {
            OracleSVCCfg.ReadEntityDesignerSettingsToolsOptionsValues(ref efSettings);
          }
          catch (Exception ex)
          {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.Error,
                "OracleVSGCsdlToSsdlActivity.ReadToolsOptionsEntityDesignerDDLGenValues",
                "Exception in ReadValuesFromRegistry", 0, ex);
          }
        }


        #endregion
    }
}
