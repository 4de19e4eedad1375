/*
 * Two wrapper tool values; Primary is 0 and TlbImp is 1.
 */
namespace Microsoft.VisualStudio.Project {
    public enum WrapperToolAttributeValue {
        Primary,
        TlbImp
    }
}
