// Stand-in for the Visual Studio data designer API: the namespaces the tools assembly names.
// Their members, those the callers use, are in the other files here.
namespace Microsoft.VisualStudio.Data.Core { internal static class NamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.Services.SupportEntities { internal static class NamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.Services.SchemaObjectSearch { internal static class NamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.AdoDotNet { internal static class NamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.Tools.Design { internal static class NamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.Framework { internal static class NamespaceMarker { } }
namespace Microsoft.VisualStudio.Data { internal static class NamespaceMarker { } }
