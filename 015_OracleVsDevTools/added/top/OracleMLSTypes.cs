using System;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// The line state the SQL/PL-SQL colorizer hands back to the editor for each line: whether the
    /// line ends inside an open multi-line comment.
    /// </summary>
    internal enum MLState
    {
        Default = 0,
        MultilineComment = 1
    }

    /// <summary>
    /// Indexes into the editor's standard glyph list (six glyphs per group: the group's value plus
    /// public 0, internal 1, friend 2, protected 3, private 4, shortcut 5) that the navigation bar
    /// shows beside its entries.
    /// </summary>
    internal enum GlyphClasses
    {
        ClassPublic = 0,
        MethodPublic = 72
    }

    /// <summary>
    /// One entry of a completion list of schema object names: the name and its object type text.
    /// </summary>
    internal struct NamesListObject
    {
        public string name;
        public string type;
    }
}
