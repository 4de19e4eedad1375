/*
 * Holds the single platform string constant "AnyCPU".
 */
namespace Microsoft.VisualStudio.Project {
    internal static class ProjectFileValues {
        internal const string AnyCPU = "AnyCPU";
    }
}
