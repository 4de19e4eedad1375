// Stand-in for the Visual Studio data designer API: further namespaces the data provider of the
// tools assembly (015 src/DDEX, src/DDEX2) names. Their members are written from the callers.
namespace Microsoft.VisualStudio.Data.Core.Native { internal static class DdexNamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.Framework.Config { internal static class DdexNamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.Framework.Package { internal static class DdexNamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.Framework.TypeConversion { internal static class DdexNamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.Framework.WindowsForms { internal static class DdexNamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.Services.Description { internal static class DdexNamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.Services.Design { internal static class DdexNamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.Services.Extensibility { internal static class DdexNamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.Services.Extensions { internal static class DdexNamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.Services.Frameworks { internal static class DdexNamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.Services.GraphicsModel { internal static class DdexNamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.Services.Priority { internal static class DdexNamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.Services.Support { internal static class DdexNamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.Services.SupportEntities.CodeGeneration { internal static class DdexNamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.Services.SupportEntities.Description { internal static class DdexNamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.Services.SupportEntities.Design { internal static class DdexNamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.Services.SupportEntities.EventHandling { internal static class DdexNamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.Services.SupportEntities.Interfaces { internal static class DdexNamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.Services.SupportEntities.PropertyDescriptor { internal static class DdexNamespaceMarker { } }
namespace Microsoft.VisualStudio.Data.Services.SupportEntities.PropertyPage { internal static class DdexNamespaceMarker { } }
