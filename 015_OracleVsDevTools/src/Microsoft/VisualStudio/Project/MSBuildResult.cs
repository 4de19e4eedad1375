/*
 * Four build states; Suspended is 0, so it is the default value.
 */
namespace Microsoft.VisualStudio.Project {
    public enum MSBuildResult {
        Suspended,
        Resumed,
        Failed,
        Successful
    }
}
