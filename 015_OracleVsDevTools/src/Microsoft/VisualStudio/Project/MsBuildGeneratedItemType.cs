/*
 * String constants for two MSBuild item types, each value equal to its name.
 */
namespace Microsoft.VisualStudio.Project {
    public static class MsBuildGeneratedItemType {
        public const string ReferenceCopyLocalPaths = "ReferenceCopyLocalPaths";
        public const string ComReferenceWrappers = "ComReferenceWrappers";
    }
}
