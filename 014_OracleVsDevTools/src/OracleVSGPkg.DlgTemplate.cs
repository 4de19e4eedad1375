/*
 * Declares an internal struct whose fields follow, in order, a Win32 dialog template header
 * (style, extended style, item count, position, size, then menu, class and title words) followed
 * by a single dialog item template, so that a dialog with one control can be laid out as one
 * contiguous value.
 */
using System;

namespace Oracle.VsDevTools
{
    public partial class OracleVSGPkg
    {
        /// <summary>
        /// DlgTemplate
        /// </summary>
        internal struct DlgTemplate
        {
            public Int32 style;
            public Int32 extendedStyle;
            public Int16 numItems;
            public Int16 x;
            public Int16 y;
            public Int16 cx;
            public Int16 cy;
            public Int16 reservedMenu;
            public Int16 reservedClass;
            public Int16 reservedTitle;

            //for ItemTemplate
            public int itemStyle;
            public int itemExtendedStyle;
            public short itemX;
            public short itemY;
            public short itemCx;
            public short itemCy;
            public short itemId;
            public UInt16 itemClassHdr;
            public short itemClass;
            public short itemText;
            public short itemData;
        }
    }
}
