// Stand-in for Microsoft.VisualStudio.TemplateWizard (the shell's project template wizard interface): the namespace the tools assembly names. Its members are written from the
// callers, area by area.
namespace Microsoft.VisualStudio.TemplateWizard { internal static class NamespaceMarker { } }
