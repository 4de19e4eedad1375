/*
 * Holds the state of one bulk copy row set: the column metadata, its count, the binding rows
 * gathered so far and how many rows have been sent. Static helpers test whether each column type
 * is in a fixed list of fast type codes. The caller computes that flag and passes it to the
 * constructor.
 */
using System.Collections.Generic;
using OracleInternal.Common;
using OracleInternal.TTC;

namespace OracleInternal.BulkCopy
{
    internal class BulkCopyRows
    {
        private bool m_bTimeout;
        internal BulkCopyRows(ColumnDescribeInfo[] columnsMetadata, bool bAllFastColTypes)
        {
            m_columnsMetaData = columnsMetadata;
            m_columnCount = columnsMetadata.Length;
            m_bindingRows = new List<BulkCopyBindingRow>();
            m_bAllfastColumns = bAllFastColTypes;
        }
        /// <summary>
        /// Empties the row list and zeroes the sent-row counter; the metadata and the fast-type
        /// flag stay as set.
        /// </summary>
        internal void Reset()
        {
            m_bindingRows.Clear();
            m_numOfRowsProcessed = 0;
        }

        //list of all allfast datatypes considered
        internal static bool IsFastType(int typeCode)
        {
            // Returns true only for the listed type codes; any other code gives false.
            switch (typeCode)
                {
                    case 1:
                    case 96:
                    case 185:
                    case 188:
                    case 186:
                    case 180:
                    case 187:
                    case 231:
                    case 232:
                    case 181:
                    case 182:
                    case 189:
                    case 183:
                    case 190:
                    case 2:
                    case 12:
                    case 23:
                    case 100:
                    case 101:
                    case 6:
                    case 252:
                        return true;
                    default:
                        return false;
                }
        }

        /// <summary>
        /// Stops at the first non-fast column; an empty array yields true.
        /// </summary>
        internal static bool IsAllFastType(ColumnDescribeInfo[] columnsMetaData)
        {
            bool bAllFastCols = true;
            for (int i = 0; bAllFastCols && i < columnsMetaData.Length; i++)
            {
                bAllFastCols = IsFastType(columnsMetaData[i].m_dataType);
            }
            return bAllFastCols;
        }
        internal bool Timeout
        {
            get
            {
                return m_bTimeout;
            }
        }
        internal int m_columnCount;//Num of columns in set.
        internal int m_numOfRowsProcessed;//Num of rows already sent to db.
        internal ColumnDescribeInfo[] m_columnsMetaData;
        internal bool m_bAllfastColumns;
        internal List<BulkCopyBindingRow> m_bindingRows;
    }   
    
}
