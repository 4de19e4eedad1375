/*
 * Same accelerator contract as in the UI namespace: MSG array in, int out.
 */
using Microsoft.VisualStudio.OLE.Interop;

namespace Oracle.VsDevTools.SchemaCompare.UserInterface
{
    interface IOracleScTranslateAccelerator
    {
        int TranslateAccelerator(MSG[] lpmsg);
    }
}
