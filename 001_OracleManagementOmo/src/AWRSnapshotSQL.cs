/*
 * Represents an SQL statement from an AWR snapshot, inheriting the statistics properties of
 * SQLStatementWithStats and rejecting a null owner.
 */
using System;
using System.Data.Common;

namespace Oracle.Management.Omo
{
    public class AWRSnapshotSQL : SQLStatementWithStats
    {
        internal AWRSnapshotSQL(OmoObject obj)
            : base(obj)
        {
            if (obj == null) throw new ArgumentNullException();
        }

        public bool Selected
        {
            get { return false; }
            set {}
        }
    }
}
