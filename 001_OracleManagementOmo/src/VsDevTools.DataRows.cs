using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// The column names of the rows a collection hands out through GetDataRows, DataTable and
    /// DataView (one row per object of the collection).
    /// </summary>
    public static class DataColumnMapping
    {
        public const string NAME = "NAME";
        public const string OWNER = "OWNER";

        public const string USERNAME = "USERNAME";

        public const string ObjectTypeNAME = NAME;
        public const string ObjectTypeOWNER = OWNER;
        public const string ObjectTypeFINAL = "FINAL";
        public const string ObjectTypeTYPECODE = "TYPECODE";

        public const string FunctionProcNAME = NAME;
        public const string FunctionProcOWNER = OWNER;

        public const string PackageMethodNAME = NAME;
        public const string PackageMethodOWNER = OWNER;
        public const string PackageMethodPACKNAME = "PACKAGE_NAME";
        public const string PackageMethodOVERLOAD = "OVERLOAD";

        public const string QueueNAME = NAME;
        public const string QueueOWNER = OWNER;
        public const string QueueQueueTable = "QUEUE_TABLE";

        public const string TableTABLE_NAME = NAME;
        public const string TableOWNER = OWNER;
        public const string TableTABLE_KIND = "TABLE_KIND";
        public const string ViewVIEW_KIND = "VIEW_KIND";

        public const string AssemblyNAME = NAME;
        public const string AssemblyFILE_SPEC = "FILE_SPEC";

        public const string AwrSnapshotNAME = NAME;
        public const string AwrSnapshotID = "SNAP_ID";
        public const string AwrSnapshotEND = "END_INTERVAL_TIME";

        public const string XMLSchemaURL = "URL";
    }

    public abstract partial class CollectionBase
    {
        /// <summary>
        /// The collection's objects as a table, one row per object: NAME and OWNER, and the
        /// columns of DataColumnMapping that the object's kind has. Built anew on each call, so
        /// it shows the collection as it is now.
        /// </summary>
        public DataTable DataTable
        {
            get
            {
                DataTable dt = new DataTable();
                dt.Columns.Add(DataColumnMapping.NAME, typeof(string));
                dt.Columns.Add(DataColumnMapping.OWNER, typeof(string));
                foreach (object o in this)
                {
                    OmoObject obj = o as OmoObject;
                    if (obj == null)
                        continue;
                    DataRow row = dt.NewRow();
                    row[DataColumnMapping.NAME] = obj.Name;
                    row[DataColumnMapping.OWNER] = obj.OwnerSchemaName;
                    FillKindColumns(dt, row, obj);
                    dt.Rows.Add(row);
                }
                return dt;
            }
        }

        /// <summary>A view over DataTable, with no filter and no sort.</summary>
        public DataView DataView
        {
            get { return new DataView(DataTable); }
        }

        public IEnumerable<DataRowView> GetDataRows()
        {
            return GetDataRows(null);
        }

        /// <summary>The rows of the objects of one owner, or of all objects for a null owner.</summary>
        public IEnumerable<DataRowView> GetDataRows(string owner)
        {
            DataView dv = DataView;
            if (owner != null)
                dv.RowFilter = DataColumnMapping.OWNER + " = '" + owner.Replace("'", "''") + "'";
            List<DataRowView> rows = new List<DataRowView>();
            foreach (DataRowView rv in dv)
                rows.Add(rv);
            return rows;
        }

        /// <summary>The values of one column for the objects of one owner (all for a null owner).</summary>
        public IEnumerable GetColumnValues(string owner, string column)
        {
            ArrayList values = new ArrayList();
            foreach (DataRowView rv in GetDataRows(owner))
                values.Add(rv[column]);
            return values;
        }

        /// <summary>The names of the objects of one owner (all for a null owner).</summary>
        public IEnumerable GetNames(string owner)
        {
            return GetColumnValues(owner, DataColumnMapping.NAME);
        }

        /// <summary>
        /// The names of all objects of the collection this one was filtered from (its own names
        /// when it is not a filtered view).
        /// </summary>
        public IEnumerable GetUnfilteredNames()
        {
            CollectionBase coll = this;
            while (coll.ViewUnderlyingCollection != null)
                coll = coll.ViewUnderlyingCollection;
            return coll.GetNames(null);
        }

        private static void SetKindValue(DataTable dt, DataRow row, string column, object value, System.Type type)
        {
            if (!dt.Columns.Contains(column))
                dt.Columns.Add(column, type);
            row[column] = (value == null) ? DBNull.Value : value;
        }

        private static void FillKindColumns(DataTable dt, DataRow row, OmoObject obj)
        {
            if (obj is User)
                SetKindValue(dt, row, DataColumnMapping.USERNAME, obj.Name, typeof(string));
            else if (obj is ObjectType)
            {
                SetKindValue(dt, row, DataColumnMapping.ObjectTypeFINAL, ((ObjectType)obj).IsFinal, typeof(bool));
                SetKindValue(dt, row, DataColumnMapping.ObjectTypeTYPECODE, "OBJECT", typeof(string));
            }
            else if (obj is CollectionType)
                SetKindValue(dt, row, DataColumnMapping.ObjectTypeTYPECODE, "COLLECTION", typeof(string));
            else if (obj is PackageMethod)
            {
                SetKindValue(dt, row, DataColumnMapping.PackageMethodPACKNAME, (obj.m_parent == null) ? null : obj.m_parent.Name, typeof(string));
                SetKindValue(dt, row, DataColumnMapping.PackageMethodOVERLOAD, ((PackageMethod)obj).OverLoadNumber, typeof(int));
            }
            else if (obj is Queue)
                SetKindValue(dt, row, DataColumnMapping.QueueQueueTable, ((Queue)obj).QueueTableName, typeof(string));
            else if (obj is TableBase)
                SetKindValue(dt, row, DataColumnMapping.TableTABLE_KIND,
                    (obj is XMLTable) ? "XML" : (obj is ObjectTable) ? "OBJECT" : "RELATIONAL", typeof(string));
            else if (obj is ViewBase)
                SetKindValue(dt, row, DataColumnMapping.ViewVIEW_KIND,
                    (obj is XMLView) ? "XML" : (obj is ObjectView) ? "OBJECT" : "RELATIONAL", typeof(string));
            else if (obj is Assembly)
                SetKindValue(dt, row, DataColumnMapping.AssemblyFILE_SPEC, ((Assembly)obj).AssemblyPath, typeof(string));
            else if (obj is AWRSnapshot)
            {
                SetKindValue(dt, row, DataColumnMapping.AwrSnapshotID, ((AWRSnapshot)obj).SnapshotId, typeof(decimal));
                SetKindValue(dt, row, DataColumnMapping.AwrSnapshotEND, ((AWRSnapshot)obj).EndTime, typeof(DateTime));
            }
            else if (obj is XMLSchema)
                SetKindValue(dt, row, DataColumnMapping.XMLSchemaURL, ((XMLSchema)obj).URL, typeof(string));
        }
    }
}
