// Stand-in for Microsoft.Data.ConnectionUI: the namespace the tools assembly names in its using
// directives. It uses none of its types, so there are no members here.
namespace Microsoft.Data.ConnectionUI { internal static class NamespaceMarker { } }
