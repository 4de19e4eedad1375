/*
 * Three token replacement kinds; ReplaceString is 0 and the default.
 */
namespace Microsoft.VisualStudio.Project {
    public enum TokenReplaceType {
        ReplaceString,
        ReplaceNumber,
        ReplaceCode
    }
}
