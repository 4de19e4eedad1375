using System;
using System.Data;
using System.Collections;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Framework.AdoDotNet;
using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;
using Oracle.VsDevTools;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Selects objects of various types from the database. 
    /// <see cref="Microsoft.VisualStudio.Data.Framework.DataObjectSelector"/>
    /// </summary>
    internal class OracleProviderObjectSelector : Microsoft.VisualStudio.Data.Framework.DataObjectSelector
    {
        public const String c_vNameMappingParameterName = "NameMapping";
        
        protected DataTable m_vObjectDataTable;
        protected bool m_vbRefreshFromDb;
        protected QueryResult m_vQueryResult;        
        protected bool m_vMappingPerformed;

        /// <summary>
        /// Returns the associated OracleProviderConnectionSupport object.
        /// </summary>
        public OracleProviderConnectionSupport ConnectionSupport
        {
            get { return ((Site != null) ? Site.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport : null); }
        }
        
        /// <summary>
        /// DataTable used to store database objects
        /// </summary>
        protected virtual DataTable ObjectDataTable
        {
            get { return m_vObjectDataTable; }
            set
            {
                // Assigning a different table invalidates any earlier name mapping; assigning the
                // same table keeps it.
                if (m_vObjectDataTable != value)
                {
                    m_vObjectDataTable = value;
                    m_vMappingPerformed = false;
                }
            }
        }
       
        /// <summary>
        /// Indicates if objects should be refreshed from the database
        /// or previously cached objects should be used
        /// </summary>
        protected bool RefreshFromDB
        {
            get { return m_vbRefreshFromDb; }
            set { m_vbRefreshFromDb = value; }
        }
        
        /// <summary>
        /// QueryResult used to perform a query in the database 
        /// in case we have a query result and no data is cashed in the ObjectDataTable
        /// </summary>
        protected virtual QueryResult QueryResult
        {
            get { return m_vQueryResult; }
            set 
            {
                if (m_vQueryResult != value)
                {
                    m_vQueryResult = value;
                    m_vMappingPerformed = false;
                }
            }
        }

        /// <summary>
        /// Specify whether to limit the max number of database objects displayed for an objecttype in a schema
        /// </summary>
        protected virtual bool LimitMaxNumOfObjectsDisplayed
        {
            get { return true; }
        }     
            
        /// <summary>
        /// Constructor.
        /// </summary>
        public OracleProviderObjectSelector()
        {
        }

        public OracleProviderObjectSelector(IVsDataConnection connection) : base(connection)
        {
        }
          
        protected virtual void SetRefreshedFromDB(string typeName, object[] restrictions)
        {
          // A type not found in the object support model leaves the previous refresh flag
          // unchanged.
          IVsDataObjectSupportModel objectSupport = Site.GetService(typeof(IVsDataObjectSupportModel)) as IVsDataObjectSupportModel;
          if (objectSupport.Types.ContainsKey(typeName))
          {
            int numKeys = objectSupport.Types[typeName].Identifier.Count;
            int numRestrictions = restrictions.Length;
            // For example, a type with 2 identifier parts queried with 3 restrictions is refreshed
            // from the database.
            if (numRestrictions > numKeys)
            {
              //if we have more restrictions than keys we need to refresh the connection (refresh from db)
              m_vbRefreshFromDb = true;
            }
            else
            {
              m_vbRefreshFromDb = false;
            }
          }
        }

        /// <summary>
        /// SelectObjects implementation
        /// </summary>
        protected override IVsDataReader SelectObjects(
          string typeName, 
          object[] restrictions, 
          string[] properties, 
          object[] parameters)
        {
            String Method = "OracleProviderObjectSelector.SelectObjects";

            if (typeName == null)
            {
                throw new ArgumentNullException("typeName", "Selection requested on a non defined object type");
            }
            if (Site == null)
            {
                throw new InvalidOperationException("Selector is not sited!");
            }

            // The site stays locked for the whole selection and is always unlocked in finally,
            // even when retrieval throws.
            Site.Lock();
            try
            {
                Site.EnsureConnected();
                
                //find out if we need to refresh from the db
                SetRefreshedFromDB(typeName, restrictions);

                // Both results are cleared before retrieval. That resets the mapping flag and lets
                // a subclass fill only one of them.
                ObjectDataTable = null;
                QueryResult = null;
                OracleProviderViewDataReader objectDataReader = null;
                RetrieveObjects(typeName, restrictions, properties, parameters, out objectDataReader);
                
                // Without a query result, the DataTable path is used and name mapping is applied
                // only there.
                if (QueryResult == null)
                {
                    PerformNameMapping(typeName, restrictions, properties, parameters);
                    return new AdoDotNetTableReader(ObjectDataTable);
                }
                    
                // limit number of database objects displayed with PageSize option
                bool bMaxLimitReached = false;
                
                uint uMaxRows = 0;
                if (LimitMaxNumOfObjectsDisplayed)
                {
                    uMaxRows = OracleProviderInterfaceUtilities.GetCurrentDDEXOptionData().NavigationPageSize;
                    // The limit applies only to refreshed results and only when the page size is
                    // positive. For example, with a page size of 500 and 812 rows, a warning is
                    // shown and 500 rows are read.
                    if (this.RefreshFromDB && uMaxRows > 0 && QueryResult.Count > uMaxRows)
                    {
                        bMaxLimitReached = true;
                        String ObjectTypeName = OracleSVCRes.GetString(OracleProviderUtilities.GetViewCategoryDisplayNameFromTypeName(typeName));
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, Method, String.Format("More than {0} objects returned for the selected object type", uMaxRows));
                        OracleProviderUtilities.VSGPkg.ShowMessageBox(
                          OracleUILGlobal.UILContext.MessageBoxTitle,
                          String.Format(OracleSVCRes.GetString(OracleRESStr.MsgMaxLimitReachedReduceResultset), uMaxRows, ObjectTypeName),
                          (uint)0,
                          OracleVSGMsgBoxBtns.Ok,
                          OracleVSGMsgBoxBtn.Ok,
                          OracleVSGMsgBoxIcon.NoIcon);
                    }
                }
                
                // A reader supplied by the subclass wins over the query result and skips the row
                // limit, though the warning may still appear.
                if (objectDataReader != null)
                {
                    return objectDataReader;
                }
                
                if (bMaxLimitReached)
                {
                    return GetViewDataReader(uMaxRows);
                }
                else
                {
                    return GetViewDataReader();
                }
            }
            finally
            {
                Site.Unlock();
            }
        }
        
        /// <summary>
        /// Retrieves a QueryResult or DataTable with objects and sets the ObjectDataTable or QueryResult when finished
        /// </summary>
        protected virtual void RetrieveObjects(
          string typeName, 
          object[] restrictions, 
          string[] properties, 
          object[] parameters,
          out OracleProviderViewDataReader viewDataReader)
        {
            viewDataReader = null;
            RetrieveObjects(typeName, restrictions, properties, parameters);
        }

        /// <summary>
        /// Retrieves a QueryResult or DataTable with objects and sets the ObjectDataTable or QueryResult when finished
        /// </summary>
        protected virtual void RetrieveObjects(
          string typeName, 
          object[] restrictions, 
          string[] properties, 
          object[] parameters)
        {
            // Subclasses must override one of the RetrieveObjects overloads.
            throw new NotSupportedException();
        }                
        
        /// <summary>
        /// Retrieve a ViewDataReader according to the format in the QueryResult
        /// </summary>
        protected virtual OracleProviderViewDataReader GetViewDataReader()
        {
            return new OracleProviderViewDataReader(QueryResult);
        }
        
        protected virtual OracleProviderViewDataReader GetViewDataReader(uint maxRows)
        {
            return new OracleProviderViewDataReader(QueryResult, maxRows);
        }

        /// <summary>
        /// Performs name mapping on the DataTable or QueryResult objects
        /// </summary>
        protected virtual void PerformNameMapping(
          string typeName, 
          object[] restrictions, 
          string[] properties, 
          object[] parameters)
        {
            // Mapping runs at most once until the table or query result changes.
            if (!m_vMappingPerformed)
            {
                if (parameters != null)
                {
                    foreach (object parameter in parameters)
                    {
                        if (parameter is DictionaryEntry)
                        {
                            DictionaryEntry entry = (DictionaryEntry)parameter;
                            var parameterName = entry.Key as string;
                            if (parameterName == c_vNameMappingParameterName)
                            {
                                object[] values = entry.Value as object[];
                                var mappedColumns = GetMappings(values);

                                // A null mapping ends the search without adding columns; the
                                // mapping is still marked as done.
                                if (mappedColumns == null)
                                    break;

                                DataTable table = ObjectDataTable;
                                foreach (var mappedColumn in mappedColumns)
                                {
                                    parameterName = mappedColumn.Key;

                                    // see if the column already exists
                                    DataColumn mappedDataColumn = table.Columns[parameterName];
                                    // Names that already exist as columns are kept as they are.
                                    // Missing names become expression columns that copy the native
                                    // column, bracketed so that names with special characters
                                    // still parse.
                                    if (mappedDataColumn == null)
                                    {
                                        // no we need to create a new column

                                        // find the column being mapped
                                        DataColumn nativeColumn = table.Columns[mappedColumn.Value as string] as DataColumn;
                                        if (nativeColumn != null)
                                        {
                                            // create a new column with the expected name
                                            table.Columns.Add(new DataColumn(parameterName, nativeColumn.DataType, "[" + nativeColumn.ColumnName + "]"));
                                        }
                                    }
                                }

                                // Only the first NameMapping entry is applied.
                                break;
                            }
                        }
                    }
                }

                m_vMappingPerformed = true;
            }
        }
    }   
}
