/*
 * Holds the shared editor settings for the Oracle SQL and PL/SQL language services: two service
 * names, the colorable items, and the comment delimiters. The static constructor builds the color
 * list and the comment info once, before any static member is first used. Both properties then
 * return those same instances on every call, so every caller shares them.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.TextManager.Interop;

namespace Oracle.VsDevTools
{
    public static class OracleMLSConfiguration
    {
        public const string LangSvcNamePlsql = "Oracle PL/SQL";
        public const string LangSvcNameSql = "Oracle SQL";

        /// <summary>
        /// Items keep the order they are added in: Keyword 0, Comment 1, Identifier 2, String 3,
        /// Number 4, Text 5. Inserting or reordering entries shifts every later position.
        /// </summary>
        private static List<IVsColorableItem> s_colorableItems;
        private static Microsoft.VisualStudio.Package.CommentInfo s_commentInfo;

        /// <summary>
        /// The runtime guarantees this runs exactly once. That is why the fields need no lazy
        /// checks or locking.
        /// </summary>
        static OracleMLSConfiguration()
        {
            // define the items/colors that are supported for this language
            s_colorableItems = new List<IVsColorableItem>();
            // Only Keyword and Comment get their own foreground colors. Every item uses the
            // user-text background, and Color.Empty supplies no custom RGB.
            s_colorableItems.Add(new Microsoft.VisualStudio.Package.ColorableItem("Keyword",
                                                        "Keyword",
                                                        COLORINDEX.CI_BLUE,
                                                        COLORINDEX.CI_USERTEXT_BK,
                                                        System.Drawing.Color.Empty,
                                                        System.Drawing.Color.Empty,
                                                        FONTFLAGS.FF_DEFAULT));

            s_colorableItems.Add(new Microsoft.VisualStudio.Package.ColorableItem("Comment",
                                                        "Comment",
                                                        COLORINDEX.CI_DARKGREEN,
                                                        COLORINDEX.CI_USERTEXT_BK,
                                                        System.Drawing.Color.Empty,
                                                        System.Drawing.Color.Empty,
                                                        FONTFLAGS.FF_DEFAULT));

            // Identifier, String, Number and Text all use the plain-text foreground, so they look
            // the same as ordinary text.
            s_colorableItems.Add(new Microsoft.VisualStudio.Package.ColorableItem("Identifier",
                                                        "Identifier",
                                                        COLORINDEX.CI_SYSPLAINTEXT_FG,
                                                        COLORINDEX.CI_USERTEXT_BK,
                                                        System.Drawing.Color.Empty,
                                                        System.Drawing.Color.Empty,
                                                        FONTFLAGS.FF_DEFAULT));

            s_colorableItems.Add(new Microsoft.VisualStudio.Package.ColorableItem("String",
                                                        "String",
                                                        COLORINDEX.CI_SYSPLAINTEXT_FG,
                                                        COLORINDEX.CI_USERTEXT_BK,
                                                        System.Drawing.Color.Empty,
                                                        System.Drawing.Color.Empty,
                                                        FONTFLAGS.FF_DEFAULT));

            s_colorableItems.Add(new Microsoft.VisualStudio.Package.ColorableItem("Number",
                                                        "Number",
                                                        COLORINDEX.CI_SYSPLAINTEXT_FG,
                                                        COLORINDEX.CI_USERTEXT_BK,
                                                        System.Drawing.Color.Empty,
                                                        System.Drawing.Color.Empty,
                                                        FONTFLAGS.FF_DEFAULT));

            s_colorableItems.Add(new Microsoft.VisualStudio.Package.ColorableItem("Text",
                                                        "Text",
                                                        COLORINDEX.CI_SYSPLAINTEXT_FG,
                                                        COLORINDEX.CI_USERTEXT_BK,
                                                        System.Drawing.Color.Empty,
                                                        System.Drawing.Color.Empty,
                                                        FONTFLAGS.FF_DEFAULT));

            s_commentInfo = new Microsoft.VisualStudio.Package.CommentInfo() { BlockStart = "/*", BlockEnd = "*/", LineStart = "--", UseLineComments = true };
        }

        /// <summary>
        /// Returns the stored list itself rather than a copy. A change made through this reference
        /// is seen by every consumer.
        /// </summary>
        public static IList<IVsColorableItem> ColorableItems
        {
            get
            {
                return s_colorableItems;
            }
        }

        /// <summary>
        /// Returns the single instance built in the static constructor.
        /// </summary>
        public static Microsoft.VisualStudio.Package.CommentInfo CommentInfo
        {
            get
            {
                return s_commentInfo;
            }
        }
    }
}
