// Stand-in for the parts of the Entity Data Model designer's extension API (Microsoft.Data.Entity.Design)
// that the "Generate Database from Model" steps of the tools assembly use: the parameter bag the
// designer hands the workflow, the names of the workflow's SSDL arguments, and the T4 template
// activity the SSDL-to-DDL step derives from. Only the members the tools assembly calls.
using System;
using System.Activities;
using System.Collections.Generic;

namespace Microsoft.Data.Entity.Design.DatabaseGeneration
{
    /// <summary>
    /// The values the designer gives every step of the generate-database workflow, by name.
    /// </summary>
    public class EdmParameterBag
    {
        public enum ParameterName
        {
            TargetVersion,
            ProviderInvariantName,
            ProviderManifestToken,
            ProviderConnectionString,
            DatabaseSchemaName,
            DDLTemplatePath,
            EdmxPath
        }

        private readonly Dictionary<ParameterName, object> m_parameters = new Dictionary<ParameterName, object>();

        public EdmParameterBag(System.Version targetVersion, string providerInvariantName, string providerManifestToken,
            string providerConnectionString, string databaseSchemaName, string ddlTemplatePath, string edmxPath)
        {
            m_parameters[ParameterName.TargetVersion] = targetVersion;
            m_parameters[ParameterName.ProviderInvariantName] = providerInvariantName;
            m_parameters[ParameterName.ProviderManifestToken] = providerManifestToken;
            m_parameters[ParameterName.ProviderConnectionString] = providerConnectionString;
            m_parameters[ParameterName.DatabaseSchemaName] = databaseSchemaName;
            m_parameters[ParameterName.DDLTemplatePath] = ddlTemplatePath;
            m_parameters[ParameterName.EdmxPath] = edmxPath;
        }

        public T GetParameter<T>(ParameterName parameterName) where T : class
        {
            object value;
            return m_parameters.TryGetValue(parameterName, out value) ? value as T : null;
        }
    }

    /// <summary>Names of the workflow arguments the steps exchange.</summary>
    public static class EdmConstants
    {
        public const string csdlInputName = "CsdlInput";
        public const string ssdlOutputName = "SsdlOutput";
        public const string mslOutputName = "MslOutput";
        public const string existingSsdlInputName = "ExistingSsdlInput";
        public const string ddlOutputName = "DdlOutput";
    }
}

namespace Microsoft.Data.Entity.Design.VisualStudio.TextTemplating
{
    /// <summary>
    /// A workflow step that renders a T4 template; derived steps name the template's inputs.
    /// </summary>
    public abstract class TemplateActivity : NativeActivity
    {
        public InArgument<string> TemplatePath { get; set; }

        protected virtual void OnGetTemplateInputs(NativeActivityContext context, IDictionary<string, object> inputs)
        {
        }
    }
}

namespace Microsoft.Data.Entity.Design.VisualStudio { internal static class TopNamespaceMarker { } }
namespace Microsoft.Data.Entity.Design.VisualStudio.ModelBrowser { internal static class TopNamespaceMarker { } }
namespace Microsoft.Data.Entity.Design.Model { internal static class TopNamespaceMarker { } }
namespace Microsoft.Data.Entity.Design.Model.Designer { internal static class TopNamespaceMarker { } }
namespace Microsoft.Data.Entity.Design.Model.Database { internal static class TopNamespaceMarker { } }
namespace Microsoft.Data.Entity.Design.Version { internal static class TopNamespaceMarker { } }
