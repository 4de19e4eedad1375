using System;
using System.Globalization;
using System.Data;
using System.Data.Common;

using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Object selection dialog box for collections.
    /// </summary>
    internal class OracleProviderObjectCollectionSelector : OracleProviderObjectSelector
    {
        protected override DataTable ObjectDataTable
        {
            get
            {
                // The table is built once and reused by later calls.
                if (m_vObjectDataTable == null)
                {
                    m_vObjectDataTable = new DataTable();
                    m_vObjectDataTable.Locale = CultureInfo.CurrentCulture;

                    m_vObjectDataTable.Columns.Add("Name", typeof(string));
                    m_vObjectDataTable.Columns.Add("OracleObject", typeof(object));
                    m_vObjectDataTable.Columns.Add("Schema", typeof(String));
                    // Names that differ only in case count as distinct values.
                    m_vObjectDataTable.CaseSensitive = true;
                }
                return m_vObjectDataTable;
            }
        }

        /// <summary>
        /// Non ConnectionUI constructor
        /// </summary>
        public OracleProviderObjectCollectionSelector()
        {
        }

        /// <summary>
        /// Displays the control with the specified connection information.
        /// </summary>
        /// <param name="connection">
        /// An object that supports the <see cref="IVsDataConnection"/> interface.
        /// </param>
        public OracleProviderObjectCollectionSelector(IVsDataConnection connection)
            : base(connection)
        {
        }

        /// <summary>
        /// Gets the rows to fill the data grid
        /// </summary>
        /// <param name="typeName">Metadata type name</param>
        /// <param name="restrictions">Metadata restrictions</param>
        /// <param name="properties">Metadata properties</param>
        /// <param name="parameters">Metadata parameters</param>
        protected override void RetrieveObjects(
            String typeName,
            Object[] restrictions,
            String[] properties,
            Object[] parameters)
        {
            // Clearing first leaves exactly one row per call.
            ObjectDataTable.Clear();

            OracleProviderCollectionDataObject obj;
            // The dictionary indexer throws when typeName is not a known collection type, so no
            // row is added.
            obj = ConnectionSupport.CollectionObjectsDictionary[typeName];

            // The array follows the column order Name, OracleObject, Schema. restrictions needs at
            // least two entries: index 1 is the name, falling back to the collection's own Name,
            // and index 0 is the schema, falling back to the all-schemas marker.
            ObjectDataTable.Rows.Add(
              new Object[] { (restrictions[1] == null)
                        ? obj.Name : restrictions[1], obj, 
                            (restrictions[0] == null) ? "__ALL_SCHEMAS__" : restrictions[0]}
                        );
        }
    }
}
