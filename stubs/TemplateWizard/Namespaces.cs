// Stand-in for Microsoft.VisualStudio.TemplateWizard (the shell's project template wizard interface): the namespace the tools assembly names. Its members, those the
// callers use, are in the other files here.
namespace Microsoft.VisualStudio.TemplateWizard { internal static class NamespaceMarker { } }
