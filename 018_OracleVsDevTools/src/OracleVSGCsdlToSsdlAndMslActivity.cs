using System;
using System.Activities;
using System.Linq;

using System.Activities.Hosting;
using System.Globalization;
using Microsoft.Data.Entity.Design.DatabaseGeneration;
using System.Data.Entity.Core.Metadata.Edm;


namespace Oracle.VsDevTools
{
    /// <summary>
    /// Base workflow activity that reads the conceptual model and the target version, and supplies
    /// naming and formatting helpers to the writers.
    /// </summary>
    public abstract class OracleVSGCsdlToSsdlAndMslActivity : NativeActivity
    {
        public InArgument<System.Data.Entity.Core.Metadata.Edm.EdmItemCollection> CsdlInput { get; set; }

        private System.Data.Entity.Core.Metadata.Edm.EdmItemCollection m_EDM = null;

        protected System.Data.Entity.Core.Metadata.Edm.EdmItemCollection EDM
        {
            get { return m_EDM; }
            set { m_EDM = value; }
        }

        private Version m_TargetFrameworkVersion = null;

        protected Version TargetFrameworkVersion
        {
            get { return m_TargetFrameworkVersion; }
            set { m_TargetFrameworkVersion = value; }
        }

        private string m_CsdlModelNamespace = null;

        protected string CsdlModelNamespace
        {
            get { return m_CsdlModelNamespace; }
            set { m_CsdlModelNamespace = value; }
        }

        private int m_Indent = 0;

        protected int Indent
        {
            get { return m_Indent; }
            set { m_Indent = value; }
        }

        /// <summary>
        /// Gets a string with the appropriate number of indents for a specific level
        /// </summary>
        /// <param name="level">level to get indents for</param>
        /// <returns>string with the apropriate number of indents</returns>
        protected string Whitespace(int level)
        {
            string indentString = String.Empty;

            // Produces Indent times level spaces; with Indent 4, level 2 gives 8 spaces. Indent is
            // 0 until Initialize runs, so earlier calls give an empty string.
            for (int i = 0; i < Indent * level; i++)
            {
                indentString += " ";
            }

            return indentString;
        }

        /// <summary>
        /// newline used in the generated output
        /// </summary>
        private string m_Newline;

        protected string Newline
        {
            get { return m_Newline; }
            set { m_Newline = value; }
        }

        /// <summary>
        /// Only initialization happens here; derived activities call this first and then write
        /// their output.
        /// </summary>
        protected override void Execute(NativeActivityContext context)
        {
            Initialize(context);
        }

        /// <summary>
        /// Gets arguments set up in the WorkflowHost and sets up some commonly used variables
        /// </summary>
        /// <param name="context"></param>
        protected virtual void Initialize(NativeActivityContext context)
        {
            // initialize edm and newline from parameters
            m_EDM = this.CsdlInput.Get(context);

            EdmParameterBag edmParameterBag = this.GetEdmParameterBag(context);

            m_TargetFrameworkVersion = edmParameterBag.GetParameter<Version>(EdmParameterBag.ParameterName.TargetVersion);
            // A missing version or a major outside 1 to 3 stops generation before any namespace is
            // chosen.
            if (null == m_TargetFrameworkVersion || (false == OracleUILEFSchemaManager.IsValidEdmSchemaVersion(m_TargetFrameworkVersion)))
            {
                throw new InvalidOperationException();
            }

            // Must run after m_EDM is set; the model namespace prefixes every TypeName written
            // into the mapping.
            m_CsdlModelNamespace = this.m_EDM.GetNamespace();
            m_Indent = 4;            
            m_Newline = "\r\n";
        }

        /// <summary>
        /// gets edm parameter bag from the execution context
        /// </summary>
        /// <param name="context">NativeActivityContext</param>
        /// <returns>EdmParameterBag</returns>
        protected EdmParameterBag GetEdmParameterBag(NativeActivityContext context)
        {
            SymbolResolver symbolResolver = context.GetExtension<SymbolResolver>();

            // The parameter bag is looked up by its type name as the symbol key; a missing or
            // differently typed entry throws.
            EdmParameterBag edmParameterBag = symbolResolver[typeof(EdmParameterBag).Name] as EdmParameterBag;

            if (null == edmParameterBag)
            {
                throw new InvalidOperationException();
            }
            return edmParameterBag;
        }

        /// <summary>
        /// Given an EdmParameterBag, returns the associated string parameter.
        /// </summary>
        /// <param name="edmParameterBag">edmParameterBag parameter bag to query.</param>
        /// <param name="paramName">param name to retrieve.</param>
        /// <param name="verify">if true, throws an exception if the parameter value is null or empty.</param>
        /// <returns>parameter value.</returns>
        protected string GetStringParameterValue(EdmParameterBag edmParameterBag, EdmParameterBag.ParameterName paramName, bool verify)
        {
            string paramVal = edmParameterBag.GetParameter<string>(paramName);

            // Without verify, a null or empty value is returned as is and the caller must handle
            // it.
            if (verify && string.IsNullOrEmpty(paramVal))
            {
                throw new InvalidOperationException();
            }

            return paramVal;
        }

        protected string GetEntityTypeName(EntityType entityType)
        {
            string entityTypeName = null;

            EntitySet entitySet = entityType.GetEntitySet(EDM);
            entityTypeName = entitySet.Name;
            // Derived types are named after their set plus their own name, for example set People
            // and type Employee give People_Employee; root types use the set name alone.
            if (entityType.IsDerivedType())
            {
                entityTypeName = String.Format(CultureInfo.CurrentCulture, "{0}_{1}", entityTypeName, entityType.Name);
            }

            return entityTypeName;
        }

        /// <summary>
        /// Gets a FK name for a property given the parent association and the name of the property
        /// </summary>
        /// <param name="association">The association</param>
        /// <param name="endWithNavProp">The end member that has the navigation property</param>
        /// <param name="keyPropertyName">The name of the column</param>
        /// <returns>string</returns>
        protected string GetForeignKeyName(AssociationType association, AssociationEndMember endWithNavProp, string keyPropertyName)
        {
            string keyName = String.Empty;

            AssociationEndMember principalEnd = association.GetOtherEnd(endWithNavProp);

            // Looks for a navigation property on the given end that points to the other end of
            // this association; when several match, the first one wins.
            NavigationProperty navProp =
                (from np in endWithNavProp.GetEntityType().NavigationProperties
                 where np.RelationshipType == association && np.ToEndMember == principalEnd
                 select np).FirstOrDefault();

            if (null != navProp)
            {
                // Example: navigation property Customer with key Id gives Customer_Id.
                keyName = navProp.Name + "_" + keyPropertyName;
            }
            else
            {
                // Without a navigation property the name uses association and end names, for
                // example Assoc1, Order and Id give Assoc1_Order_Id.
                keyName = association.Name + "_" + endWithNavProp.Name + "_" + keyPropertyName;
            }

            return keyName;
        }

        /// <summary>
        /// Given a multiplicity enum, returns the appropriate string.
        /// </summary>
        /// <param name="multiplicity">the mutliplicity enum to convert.</param>
        /// <returns>string equivalent of the specified multiplicity.</returns>
        protected string GetMultiplicityAsString(RelationshipMultiplicity multiplicity)
        {
            string multiplicityString = String.Empty;

            if (multiplicity == RelationshipMultiplicity.ZeroOrOne)
            {
                multiplicityString = "0..1";
            }
            else if (RelationshipMultiplicity.One == multiplicity)
            {
                multiplicityString = "1";
            }
            else if (RelationshipMultiplicity.Many == multiplicity)
            {
                multiplicityString = "*";
            }
            // Any multiplicity other than the three handled values gives an empty string.
            return multiplicityString;
        }

    }
}
