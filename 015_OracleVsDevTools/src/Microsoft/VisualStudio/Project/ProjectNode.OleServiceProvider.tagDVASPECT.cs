/*
 * Mirrors the OLE DVASPECT values 1, 2, 4 and 8 as distinct bits.
 */
namespace Microsoft.VisualStudio.Project {
    internal enum tagDVASPECT {
        DVASPECT_CONTENT = 1,
        DVASPECT_THUMBNAIL = 2,
        DVASPECT_ICON = 4,
        DVASPECT_DOCPRINT = 8
    }
}
