// The DDL stylesheets schema compare applies (OracleScXSLTCache names them by type). Each class
// names its stylesheet, an embedded resource "Oracle.VsDevTools.Xsl.<class>.xsl" (kus*: create
// from the SXML of an object, kua*: alter from the SXML difference of two objects). Written in
// their plainest form: kustabld/kuatable (tables: columns, primary key, unique and check
// constraints), kusseqd/kuaseq (sequences), kusviewd (views), kussynd (synonyms), kusroled
// (roles), kuproc/kubody (procedures, functions, packages). The others (indexes, triggers, users,
// database links, and the alter of views, synonyms, roles, users) are not written:
// OracleScXSLTCache finds no resource and the DDL generator logs it and gives no statement for
// such an object.
namespace Oracle.VsDevTools.Xsl
{
    internal sealed class kuaindex { }
    internal sealed class kuarole { }
    internal sealed class kuaseq { }
    internal sealed class kuasyn { }
    internal sealed class kuatable { }
    internal sealed class kuatrig { }
    internal sealed class kuauser { }
    internal sealed class kuaview { }
    internal sealed class kubody { }
    internal sealed class kuproc { }
    internal sealed class kusdblkd { }
    internal sealed class kusindxd { }
    internal sealed class kusroled { }
    internal sealed class kusseqd { }
    internal sealed class kussynd { }
    internal sealed class kustabld { }
    internal sealed class kustrigd { }
    internal sealed class kususerd { }
    internal sealed class kusviewd { }
}
