// Stand-in for the parts of the Visual Studio data designer API that the top level of the tools
// assembly names: the namespaces its files name, and the exception a canceled connection prompt
// throws.
namespace Microsoft.VisualStudio.Data.Services.SupportEntities.Editors { internal static class TopNamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.Services.DataAnnotations { internal static class TopNamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.Services.Providers { internal static class TopNamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.Design { internal static class TopNamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.Tools.DataWizard { internal static class TopNamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.Tools.DataWizard.DataSourceTree { internal static class TopNamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.Tools.DataWizard.Connection { internal static class TopNamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.Tools.DataWizard.Actions { internal static class TopNamespaceMarker { } }

namespace Microsoft.VisualStudio.Data
{
    /// <summary>Thrown when the user cancels the prompt that opens a data connection.</summary>
    public class DataConnectionOpenCanceledException : System.Exception
    {
        public DataConnectionOpenCanceledException() { }
        public DataConnectionOpenCanceledException(string message) : base(message) { }
    }
}
