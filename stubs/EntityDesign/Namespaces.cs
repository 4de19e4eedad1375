// Stand-in for Microsoft.Data.Entity.Design (the Entity Data Model designer's extension API): the namespace the tools assembly names. Its members, those the
// callers use, are in the other files here.
namespace Microsoft.Data.Entity.Design { internal static class NamespaceMarker { } }
