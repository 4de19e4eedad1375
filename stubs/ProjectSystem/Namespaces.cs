// Stand-in for the base classes of Microsoft.VisualStudio.Project (the managed package framework for projects: ProjectNode, HierarchyNode, FileNode ...) that 015's files of that namespace derive from: the namespace the tools assembly names. Its members, those the
// callers use, are in the other files here.
namespace Microsoft.VisualStudio.Project { internal static class NamespaceMarker { } }
