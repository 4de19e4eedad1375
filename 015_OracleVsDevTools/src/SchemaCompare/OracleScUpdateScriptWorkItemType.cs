/*
 * Work-item kinds for update scripts, with Drop_ and Create_ variants for table constraints and
 * table indexes.
 */
using System;

namespace Oracle.VsDevTools.SchemaCompare
{
    enum OracleScUpdateScriptWorkItemType
    {
        /// <summary>
        /// None is 0 and each later member is one more, so inserting or reordering members shifts
        /// every number after it.
        /// </summary>
        None,
        RelationalTable,
        XmlTable,
        RelationalView,
        XmlView,
        TableConstraint_ForeignKeyConstraint,
        TableConstraint_OtherConstraint,
        User,
        Role,
        DBLink,
        Sequence,
        Synonym,
        Index,
        PackageSpecification,
        ViewConstraint,
        Trigger,
        PackageBody,
        Drop_TableConstraint_OtherConstraint,
        Drop_TableConstraint_ForeignKeyConstraint,
        Drop_TableIndex,
        Create_TableIndex,
        Create_TableConstraint_ForeignKeyConstraint,
        Create_TableConstraint_OtherConstraint,
        Procedure,
        Function,
        Package,
        TableTrigger,
        ViewTrigger,
    }
}
