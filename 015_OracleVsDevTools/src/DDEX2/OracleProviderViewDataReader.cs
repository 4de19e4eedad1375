using System;
using System.Data;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Core;
using Oracle.Management.Omo;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using System.Data.Common;

namespace Oracle.VsDevTools.DDEX2
{
    // OracleProviderViewDataReader class designed to mimic ADO .NET's "data reader" classes.
    public class OracleProviderViewDataReader : DataReader
    {
        /////////////////////////////////////////////////////////////////////////
		// member variables
		/////////////////////////////////////////////////////////////////////////
        private int m_status;
        /// <summary>
        /// A null query result means the reader is closed.
        /// </summary>
        private QueryResult m_queryResult=null;
        /// <summary>
        /// 0 means no row limit.
        /// </summary>
        private uint m_maxRows = 0;
        /// <summary>
        /// Stays -1 while there is no row limit, so every read passes the check.
        /// </summary>
        private int m_curRowIndex = -1;
        // Optimization: keep track of the byte array offsets that we're at
        protected int[] m_byteOffsets;

        protected DataRowView m_row;
        protected DataRowView m_firstRow;


        /////////////////////////////////////////////////////////////////////////
		// read-only properties
		/////////////////////////////////////////////////////////////////////////
        // property to return the number of columns in the dataset
        public override int ItemCount
        {
            get
            {
                return UnderlyingQueryResult.ColumnCount;
            }
        }

        public override int Status
        {
            get
            {
                if (IsClosed)
                    throw new InvalidOperationException();
                if (m_row == null)
                    throw new InvalidOperationException();
                else
                    return m_status;
            }
        }

        public override bool IsClosed
        {
            get
            {
                return (m_queryResult == null);
            }
        }

        // in case derived classes need access to underlying query results (query results)
        public QueryResult UnderlyingQueryResult
        {
            get
            {
                if (IsClosed)
                    throw new InvalidOperationException();

                // Once the first row has been read, access after the end of the rows throws.
                if ((m_firstRow != null) && (m_row == null))
                    throw new InvalidOperationException();

                return m_queryResult;
            }
        }

        protected override bool HasDescriptor
        {
            get
            {
                return true;
            }
        }

        /////////////////////////////////////////////////////////////////////////
		// methods
		/////////////////////////////////////////////////////////////////////////

        // Checks to see if we are at the end of our dataset
        // or reached the maximum row. Once it is determined
        // that it is ok to get the next row, current row index is updated.
        protected bool CheckAndUpdateCurRowIndex()
        {
            // Increment the current row index only if the DDEX operation contains ROWNUM related predicates so that
            // when there is no ROWNUM predicate, Read() will go through all the rows in the data set.
            if (m_maxRows > 0)
            {
                // Advances only when a limit is set; without one the index stays -1 and Read ends
                // when the query result runs out.
                m_curRowIndex++;
            }

            if (m_curRowIndex>=0)
            {
                // With a limit of 3, indices 0 to 2 are read and the fourth call returns false.
                if (m_maxRows <= 0 || (m_curRowIndex >= m_maxRows))
                {
                    return false;
                }
            }
            return true;
        }
        
		// constructor
        public OracleProviderViewDataReader(QueryResult queryResult)
        {
            if (queryResult == null)
            {
                throw new ArgumentNullException("queryResult");
            }

            // Unlimited.
            m_maxRows = 0; // Unlimited
            m_curRowIndex = -1;
            m_status = 1;
            m_queryResult = queryResult;
        }

        public OracleProviderViewDataReader(QueryResult queryResult, uint maxRows)
        {
            if (queryResult == null)
            {
                throw new ArgumentNullException("queryResult");
            }

            m_maxRows = maxRows;
            m_curRowIndex = -1;
            m_status = 1;
            m_queryResult = queryResult;

        }

        public override bool NextResult()
        {
            // This method can be called by a view to determine how many result sets were
            // returned.  We return only one result set, thus always return false.

            // Since we don't have a sequence of result sets, we just reset all state data
            // used to track that state to the beginning of the result set.
            m_curRowIndex=-1;
            // Clearing m_firstRow makes the next Read start again from the first row.
            m_firstRow = null;
            m_row = null;
            m_byteOffsets = null;

            return false;
        }

        // property accessors
        public override int GetItemIndex(string name)
        {
            return UnderlyingQueryResult.GetColumnIndex(name);
        }

        public override string GetItemName(int index)
        {
            string name = UnderlyingQueryResult.GetColumnName(index);
            return name;
        }

        public override object GetItemType(int index, DataItemTypeFormat itemTypeFormat)
        {
            if (itemTypeFormat == DataItemTypeFormat.SystemType)
            {
                return UnderlyingQueryResult.GetColumnDataType(index);
            }
            else
            {
                // Only system types are reported; any other format throws.
                throw new NotSupportedException();
            }
        }

        public override int GetItemMaxLength(int index)
        {
            return UnderlyingQueryResult.GetColumnMaxLength(index);
        }

        // return true if there is another row to move to
        public override bool Read()
        {
            // reset the byteOffsets array so that there are no leftover
            // offsets. For security reasons, we obviously clear out the array.
            // Alternative, fallback solution is to not reset the array, and check
            // that the new byte requested does not overwrite an existing one.
            // Note: There are arrays of ItemCount columns
            if (m_byteOffsets != null)
                Array.Clear(m_byteOffsets, 0, m_byteOffsets.Length);

            if(!CheckAndUpdateCurRowIndex())
            {
                return false;
            }

            // The first call fetches the first row; later calls step forward.
            if (m_firstRow != null)
            {
                m_row = UnderlyingQueryResult.GetNext();
            }
            else
            {
                // Get the first row.
                m_firstRow = m_row = UnderlyingQueryResult.GetFirst();
            }

            if (m_row != null)
                return true;
            else
                return false;
        }

        // Report whether this position is a DB NULL (not the same as Nothing in
        // Visual Basic or null in C#)
        public override bool IsNullItem(int index)
        {  
            // A missing current row reports not-null rather than throwing.
            return ((m_row != null) && (m_row.Row.IsNull(index))); 
        }

        // property to fetch a value by column name.
        public override object GetItem(string name)
        {
            if (m_row != null)
            {
                return m_row[name];
            }
            return null;
        }

        // property to fetch a value by index.
        public override object GetItem(int index)
        {
            if (m_row != null)
            {
                return m_row[index];
            }
            return null;
        }

        // Optimized method to get the contents of a binary column
        // using incremental buffers, without double buffering
        public override int GetBytes(int index, byte[] buffer, int bufferIndex, int length)
        {
            if (m_row == null)
            {
                throw new InvalidCastException();
            }
            // Only byte array values are readable; anything else, including DB NULL, throws
            // InvalidCastException.
            byte[] data = m_row[index] as byte[];
            if (data == null)
            {
                throw new InvalidCastException();
            }
            if (m_byteOffsets == null)
            {
                // One offset per column, so repeated calls read a column in chunks.
                m_byteOffsets = new Int32[ItemCount];
            }

            Int32 remainingBytes = data.Length - m_byteOffsets[index];

            // A null buffer returns the bytes still unread without moving the offset.
            if (buffer == null)
            {
                return remainingBytes;
            }

            // Example: 100 bytes with offset 60 and length 50 copies 40.
            Int32 bytesToCopy = ((remainingBytes) <= length ? remainingBytes : length);
            Array.Copy(data, m_byteOffsets[index], buffer, bufferIndex , bytesToCopy);
            m_byteOffsets[index] = m_byteOffsets[index] + bytesToCopy;
            return bytesToCopy;
        }

        // clean up resources
        public override void Close()
        {
            m_curRowIndex=-1;
            m_firstRow = null;
            m_row = null;
            m_byteOffsets = null;
            // Dropping the result is what makes IsClosed true; later calls to
            // UnderlyingQueryResult throw.
            if (m_queryResult != null)
            {
                m_queryResult = null;
            }
        }
    }

    /// <summary>
    /// A reader that, while reading, records package methods whose overload ID is 1 in the name
    /// mapping cache.
    /// </summary>
    public sealed class OracleProviderPackageMethodNameMapperViewDataReader: OracleProviderViewDataReader
    {
        string m_qualifiedNameColumnName;
        string m_overloadIdColumnName;
        public OracleProviderPackageMethodNameMapperViewDataReader(QueryResult queryResult, string qualifiedNameColumn, string overloadIdColumn)
            : base(queryResult)
        {
            if (queryResult == null)
            {
                throw new ArgumentNullException("queryResult");
            }
            m_qualifiedNameColumnName= qualifiedNameColumn;
            m_overloadIdColumnName= overloadIdColumn;
        }

        public override bool Read()
        {
            // reset the byteOffsets array so that there are no leftover
            // offsets. For security reasons, we obviously clear out the array.
            // Alternative, fallback solution is to not reset the array, and check
            // that the new byte requested does not overwrite an existing one.
            // Note: There are arrays of ItemCount columns
            if (m_byteOffsets != null)
                Array.Clear(m_byteOffsets, 0, m_byteOffsets.Length);

            // Same row stepping as the base Read, copied here so the cache step can run on each
            // row.
            if (!CheckAndUpdateCurRowIndex())
            {
                return false;
            }

            if ( m_firstRow != null)
            {
                m_row = UnderlyingQueryResult.GetNext();
            }
            else
            {
                // Get the first row.
                m_firstRow = m_row = UnderlyingQueryResult.GetFirst();
            }

            uint overLoad = 0;
            if(m_row != null)
            {
                // The overload column is unboxed straight to uint, so it must hold a uint value.
                overLoad = (uint)m_row[m_overloadIdColumnName];

                // Only put the OVERLOAD into the Method Name Mapping Cache if overload == 1
                if (overLoad==1)
                {
                    OracleProviderUtilities.PkgMethodNameMappingCache.Add((string)m_row[m_qualifiedNameColumnName], overLoad.ToString());
                }
            }

            if (m_row != null)
                return true;
            else
                return false;
        }
    }
}
