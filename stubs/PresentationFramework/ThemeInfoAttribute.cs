// Stand-in for WPF's ThemeInfoAttribute (not in Mono): Microsoft.VisualStudio.Shell.15.0 carries one,
// so reading that assembly's attributes (its resources, e.g. when a registration attribute such as
// ProvideOptionPage writes its keys) resolves the type. It only holds the two locations.
namespace System.Windows
{
    public enum ResourceDictionaryLocation { None = 0, SourceAssembly = 1, ExternalAssembly = 2 }

    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ThemeInfoAttribute : Attribute
    {
        public ThemeInfoAttribute(ResourceDictionaryLocation themeDictionaryLocation, ResourceDictionaryLocation genericDictionaryLocation)
        {
            ThemeDictionaryLocation = themeDictionaryLocation;
            GenericDictionaryLocation = genericDictionaryLocation;
        }
        public ResourceDictionaryLocation ThemeDictionaryLocation { get; private set; }
        public ResourceDictionaryLocation GenericDictionaryLocation { get; private set; }
    }
}
