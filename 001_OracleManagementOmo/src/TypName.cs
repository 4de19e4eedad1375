/*
 * Bundles an object type, a table action and a quoted name into one record whose readonly fields
 * are set only by its constructor.
 */
using System;
using Oracle.Management.Omo;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
    internal class TypName
    {
        internal readonly ObjType m_type;
        internal readonly TableAction m_action;
        /// <summary>
        /// Holds the name with its quotes included, exactly as passed in; nothing here adds or
        /// removes them.
        /// </summary>
        internal readonly String m_nameWithQuotes;

        internal TypName(ObjType type, TableAction action, String nameWithQuotes)
        {
            this.m_type = type;
            this.m_action = action;
            this.m_nameWithQuotes = nameWithQuotes;
        }
    }
}
