/*
 * Mirrors the Win32 DROPFILES header as five 32-bit ints in declaration order.
 */
namespace Microsoft.VisualStudio.Project {
    internal struct _DROPFILES {
        public int pFiles;
        public int X;
        public int Y;
        public int fNC;
        public int fWide;
    }
}
