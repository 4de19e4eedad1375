/*
 * Accelerator contract: takes an OLE MSG array and returns an int.
 */
using Microsoft.VisualStudio.OLE.Interop;

namespace Oracle.VsDevTools.SchemaCompare.UI
{
    interface IOracleScTranslateAccelerator
    {
        int TranslateAccelerator(MSG[] lpmsg);
    }
}
