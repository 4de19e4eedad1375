using System;
using System.Data;
using System.Globalization;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{  
    /// <summary>
    /// Selects collections in the database; by default only one 
    /// Packages collection is supported. 
    /// <see cref="Microsoft.VisualStudio.Data.Framework.DataObjectSelector"/>
    /// </summary>
    internal class OracleProviderObjectCollectionSelector : OracleProviderObjectSelector
    {               
        /// <summary>
        /// DataTable used to store database collections
        /// </summary>
        protected override DataTable ObjectDataTable
        {
            get
            {
                // The table is created on first access and kept; the inherited setter still lets
                // the base clear it, after which it is rebuilt here.
                if (m_vObjectDataTable == null)
                {
                    m_vObjectDataTable = new DataTable();
                    m_vObjectDataTable.Locale = CultureInfo.CurrentCulture;
                    m_vObjectDataTable.Columns.Add("Name", typeof(String));
                    m_vObjectDataTable.Columns.Add("OracleObject", typeof(System.Object));
                    m_vObjectDataTable.Columns.Add("Schema", typeof(String));            
                    // Names are compared case-sensitively, since database object names can differ
                    // only in case.
                    m_vObjectDataTable.CaseSensitive = true;                                        
                }
                return m_vObjectDataTable;
            }            
        }
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public OracleProviderObjectCollectionSelector() : base()
        {
        }

        public OracleProviderObjectCollectionSelector(IVsDataConnection connection) : base(connection)
        {
        }
        
        /// <summary>
        /// Performs a query to retrieve the oracle objects
        /// </summary>
        protected override void RetrieveObjects(
          String typeName, 
          Object[] restrictions, //PackageName restriction
          String[] properties, 
          Object[] parameters)
        {
          // references the dictionary in the connection support object
          // to look up the correct OracleProviderCollectionDataObject object, 
          // and add it to the DataTable
          ObjectDataTable.Clear();
          // The type name must be a key in the collection dictionary; an unknown type makes the
          // indexer throw.
          OracleProviderCollectionDataObject collection =
            ConnectionSupport.CollectionObjectsDictionary[typeName];
          // Restrictions need at least two entries: index 0 is the schema and index 1 is the name.
          // A null schema becomes "__ALL_SCHEMAS__" and a null name falls back to the collection's
          // own name.
          ObjectDataTable.Rows.Add(new Object[] { 
            (restrictions[1] == null) ? collection.Name : restrictions[1],
            collection, 
            (restrictions[0] == null) ? "__ALL_SCHEMAS__" : restrictions[0] });
        }
    }
}
