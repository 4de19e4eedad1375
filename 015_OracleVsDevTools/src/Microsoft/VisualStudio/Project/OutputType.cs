/*
 * Three output kinds; the attribute supplies OutputTypeConverter for property page display.
 */
namespace Microsoft.VisualStudio.Project {
    [PropertyPageTypeConverter(typeof(OutputTypeConverter))]
    public enum OutputType {
        Library,
        WinExe,
        Exe
    }
}
