using System;
using System.Activities;
using System.Data.Metadata.Edm;
using System.Globalization;
using System.Linq;
using Microsoft.Data.Entity.Design.DatabaseGeneration;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// This is the base class that all the csdl to ssdl/msl transformational activities should inherit from.
    /// </summary>
    public abstract class OracleVSGCsdlToSsdlAndMslActivity : NativeActivity
    {
        /// <summary>
        /// This is the conceptual in-memory model input for the transformational activity.
        /// </summary>
        public InArgument<EdmItemCollection> CsdlInput { get; set; }

        /// <summary>
        /// This is the conceptual in-memory model that we will be reading.
        /// </summary>
        private EdmItemCollection m_EDM;

        /// <summary>
        /// This controls the target EntityFramework version.
        /// </summary>
        private Version m_TargetFrameworkVersion;

        /// <summary>
        /// This is the namespace associated with the conceptual model.
        /// </summary>
        private string m_CsdlModelNamespace;

        /// <summary>
        /// This is the number of spaces each line is indented by; useful to make the intermediate xml files we generate more readable.
        /// </summary>
        private int m_Indent;

        /// <summary>
        /// This string is constructed such that trying to add it to the IndentedTextWriter causes new lines to be generated.
        /// </summary>
        private string m_Newline;

        /// <summary>
        /// Manipulates the input string so that when it's written to the file it will create the indentation we want.
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        protected string Whitespace(int level)
        {
            string indent = string.Empty;
            // Produces Indent * level spaces, e.g. level 3 with Indent 4 gives 12 spaces. Indent
            // is 0 until Initialize runs.
            for (int i = 0; i < Indent * level; i++)
            {
                indent += " ";
            }
            return indent;
        }

        /// <summary>
        /// This should remain the conceptual in-memory model that we are reading.
        /// </summary>
        protected EdmItemCollection EDM
        {
            get { return m_EDM; }
            set { m_EDM = value; }
        }
        
        /// <summary>
        /// This controls the target EntityFramework version.
        /// </summary>
        protected Version TargetFrameworkVersion
        {
            get { return m_TargetFrameworkVersion; }
            set { m_TargetFrameworkVersion = value; }
        }

        /// <summary>
        /// This is the namespace associated with the conceptual model.
        /// </summary>
        protected string CsdlModelNamespace
        {
            get { return m_CsdlModelNamespace; }
            set { m_CsdlModelNamespace = value; }
        }
        
        /// <summary>
        /// This controls the indentation.
        /// </summary>
        protected int Indent
        {
            get { return m_Indent; }
            set { m_Indent = value; }
        }

        /// <summary>
        /// This is the string that when appended to the IndentedTextWriter will cause new-lines to be generated.
        /// </summary>
        protected string Newline
        {
            get { return m_Newline; }
            set { m_Newline = value; }
        }

        /// <summary>
        /// This (overriden) function is called by WorkflowApplication when the activity begins.
        /// </summary>
        /// <param name="context"></param>
        protected override void Execute(NativeActivityContext context)
        {
            // Derived activities override Initialize rather than Execute, so every input is read
            // before any output is written.
            Initialize(context);
        }

        /// <summary>
        /// Constructs our version of the conceptual model from what is provided to us as input.  In your derived classes you should
        /// have this function call it's parent first, and then fill in anythign else you may need, after that IO can be kicked off from 
        /// wherever appropriate.
        /// </summary>
        /// <param name="context"></param>
        protected virtual void Initialize(NativeActivityContext context)
        {
            // Read in the input values.
            m_EDM = this.CsdlInput.Get<EdmItemCollection>(context);

            // Read in any parameters the user passed in.
            var paramBag = GetEdmParameterBag(context);

            // There are some cases where we need to verify that the values we are getting passed in are valid.
            m_TargetFrameworkVersion = paramBag.GetParameter<Version>(EdmParameterBag.ParameterName.TargetVersion);
            // A missing or unsupported target schema version stops generation before anything is
            // read from the model.
            if (null == m_TargetFrameworkVersion || !OracleUILEFSchemaManager.IsValidEdmSchemaVersion(m_TargetFrameworkVersion))
            {
                throw new InvalidOperationException();
            }

            // Read in our conceptual model's namespace.
            m_CsdlModelNamespace = m_EDM.GetNamespace();

            // Now move in any local objects.
            m_Indent = 4;
            m_Newline = "\r\n";
        }

        /// <summary>
        /// Wrapper to get the entity framework parameteres object out of the activity context.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        protected EdmParameterBag GetEdmParameterBag(NativeActivityContext context)
        {
            var resolver = context.GetExtension<System.Activities.Hosting.SymbolResolver>();
            // The parameter bag is looked up by its type's simple name in the workflow symbol
            // resolver. If it is absent, the activity cannot run.
            var result = resolver[typeof(EdmParameterBag).Name] as EdmParameterBag;
            if (null == result)
            {
                throw new InvalidOperationException();
            }
            return result;
        }

        /// <summary>
        /// Helper function to get the string parameter from the parameter bag with a little extra error checking.
        /// </summary>
        /// <param name="edmParameterBag"></param>
        /// <param name="paramName"></param>
        /// <param name="verify"></param>
        /// <returns></returns>
        protected string GetStringParameterValue(EdmParameterBag edmParameterBag, EdmParameterBag.ParameterName paramName, bool verify)
        {
            string result = edmParameterBag.GetParameter<string>(paramName);
            // When verify is false, a null or empty value is returned as is.
            if (verify && string.IsNullOrEmpty(result))
            {
                throw new InvalidOperationException();
            }
            return result;
        }

        /// <summary>
        /// Given the entity type, return the name of the associated entity set.
        /// </summary>
        /// <param name="entityType"></param>
        /// <returns></returns>
        protected string GetEntityTypeName(EntityType entityType)
        {
            string result = null;
            // The result is the entity set name, with "_TypeName" added for derived types. For
            // example, set "People" with derived type "Student" gives "People_Student".
            EntitySet es = OracleUILEFMWExtensions.GetEntitySet(entityType, EDM);
            result = es.Name;
            if (entityType.IsDerivedType())
            {
                result = string.Format(CultureInfo.CurrentCulture, "{0}_{1}", result, entityType.Name);
            }
            return result;
        }

        /// <summary>
        /// Builds the foreign key name for the given association end and key property.
        /// </summary>
        /// <param name="association"></param>
        /// <param name="endWithNavProp"></param>
        /// <param name="keyPropertyName"></param>
        /// <returns></returns>
        protected string GetForeignKeyName(AssociationType association,
                                            AssociationEndMember endWithNavProp,
                                            string keyPropertyName
                                         )
        {
            var result = string.Empty;
            // The navigation property is looked up on the dependent end's entity and must point to
            // the principal end of this same association.
            var principalEnd = association.GetOtherEnd(endWithNavProp); // principle End
            var nav = endWithNavProp.GetEntityType().NavigationProperties.Where(
                    (np) => np.RelationshipType == association && np.ToEndMember == principalEnd
                ).FirstOrDefault();
            if (nav != null)
            {
                result = nav.Name + "_" + keyPropertyName;
            }
            else
            {
                // With no such navigation property, the name falls back to association, end and
                // key, e.g. "FK_Order_Customer_Id".
                result = association.Name + "_" + endWithNavProp.Name + "_" + keyPropertyName;
            }
            return result;
        }

        /// <summary>
        /// Simple function that lets us avoid the passing around the conversion logic in this version of the API.
        /// </summary>
        /// <param name="multiplicity"></param>
        /// <returns></returns>
        protected string GetMultiplicityAsString(RelationshipMultiplicity multiplicity)
        {
            string result = string.Empty;
            if (RelationshipMultiplicity.ZeroOrOne == multiplicity)
            {
                result = "0..1";
            }
            else if (RelationshipMultiplicity.One == multiplicity)
            {
                result = "1";
            }
            else if (RelationshipMultiplicity.Many == multiplicity)
            {
                result = "*";
            }
            // An unrecognised multiplicity yields an empty string.
            return result;
        }
    }
}
