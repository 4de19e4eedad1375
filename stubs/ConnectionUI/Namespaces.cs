// Stand-in for Microsoft.Data.ConnectionUI: the namespace the tools assembly names. Its members
// are written from the callers, area by area.
namespace Microsoft.Data.ConnectionUI { internal static class NamespaceMarker { } }
