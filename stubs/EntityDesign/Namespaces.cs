// Stand-in for Microsoft.Data.Entity.Design (the Entity Data Model designer's extension API): the namespace the tools assembly names. Its members are written from the
// callers, area by area.
namespace Microsoft.Data.Entity.Design { internal static class NamespaceMarker { } }
