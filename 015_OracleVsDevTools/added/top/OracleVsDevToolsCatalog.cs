// The string catalog the schema compare script view takes its caption from: a strongly-typed
// accessor of the assembly's resource "Oracle.VsDevTools.OracleVsDevToolsCatalog" (its texts are
// in added/resources/OracleVsDevToolsCatalog.resx).
using System.Globalization;
using System.Resources;

namespace Oracle.VsDevTools
{
    internal static class OracleVsDevToolsCatalog
    {
        private static ResourceManager s_resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (s_resourceManager == null)
                {
                    s_resourceManager = new ResourceManager("Oracle.VsDevTools.OracleVsDevToolsCatalog", typeof(OracleVsDevToolsCatalog).Assembly);
                }
                return s_resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string SqlEditorView_Caption
        {
            get { return ResourceManager.GetString("SqlEditorView_Caption", Culture); }
        }
    }
}
