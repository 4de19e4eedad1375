/*
 * Replaces the base selector's object lookup with a one-column table whose single row echoes the
 * first restriction value, so a sub-collection resolves to the name it was asked for without
 * running a query here.
 */
using System.Data;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderObjectSubCollectionSelector : OracleProviderObjectSelector
    {
        protected override DataTable ObjectDataTable 
        {
            get
            {
                // Built on first access; rows compare case-sensitively, so "Emp" and "EMP" count
                // as different names, and the locale follows the current culture.
                if (m_vObjectDataTable == null)
                {
                    m_vObjectDataTable = new DataTable();
                    m_vObjectDataTable.Locale = System.Globalization.CultureInfo.CurrentCulture;
                    m_vObjectDataTable.Columns.Add("Name", typeof(string));
                    m_vObjectDataTable.CaseSensitive = true;
                }
                return m_vObjectDataTable;
            }            
        }

        public OracleProviderObjectSubCollectionSelector()
            : base()
        {
                     
        }

        public OracleProviderObjectSubCollectionSelector(IVsDataConnection connection) 
            : base(connection)
        {
            
        }

        protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
        {            
            // Clearing first means each call leaves exactly one row; restrictions must hold at
            // least one element, because only index 0 is read.
            ObjectDataTable.Clear();
            ObjectDataTable.Rows.Add(new object[] { restrictions[0] });            
        }
    }
}
