/*
 * Pairs an import data table with the provider that reads the source connection, and loads both
 * tables and columns lazily. CreateSchema asks OracleUILImpTblProviderBase for a provider matching
 * the GUID and connection and throws if none is returned; the private constructor then creates an
 * empty data table. PopulateTables loads table rows once per schema. Each table's columns are
 * loaded the first time its view is requested, guarded by the row's IsRetrieved flag. Most other
 * members forward to the data table, and ConstructFilterString turns expanded table rows and the
 * text filter into a DataTable filter expression.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Data;
using System.Data.Common;
using Microsoft.VisualStudio.Data;
using System.Data.OleDb;

namespace Oracle.VsDevTools
{
  class OracleUILImpTblSchema
  {
    /// <summary>
    /// These are the characters that GetEscapedString doubles. The single quote is the only one,
    /// matching how quotes are written inside string literals in DataTable filter expressions.
    /// </summary>
    private const string s_CharactersToEscape = "'";

    private IOracleImpTblProvider m_provider;
    private OracleUILImpTblDataTable m_impTblDataTable;
    /// <summary>
    /// Set once PopulateTables has run, so the provider is asked for tables at most once per
    /// schema.
    /// </summary>
    private bool m_bIsTablesInitialized;

    private string m_SEconnName;
    private Hashtable m_oracleSupportedDataTypes;
    private Oracle.Management.Omo.DatabaseVersion m_targetDBVersion;

    private string m_tablesFilterString;

    internal static OracleUILImpTblSchema CreateSchema(string SEConnName, Guid providerGuid, DbConnection dbConnection, Hashtable oracleSupportedDataTypes, Oracle.Management.Omo.DatabaseVersion targetODbVersion)
    {
      IOracleImpTblProvider provider = OracleUILImpTblProviderBase.CreateProvider( providerGuid , dbConnection );
      if ( provider != null )
      {
        return new OracleUILImpTblSchema( SEConnName ,
                                          provider ,
                                          oracleSupportedDataTypes,
                                          targetODbVersion );
      }
  
      // Reached only when CreateProvider returns null.
      throw new ArgumentException( OracleSVCRes.GetString( OracleRESStr.MsgErrorOpeningConnection ) );
    }

    /// <summary>
    /// Doubles each single quote so the value can sit inside a quoted filter literal: A'B becomes
    /// A''B, and a string without quotes is returned unchanged. A null argument throws when
    /// s.Length is read.
    /// </summary>
    internal static string GetEscapedString( string s )
    {
      int nLength = s.Length;

      StringBuilder sb = new StringBuilder(nLength);

      foreach ( char c in s )
      {
        if (s_CharactersToEscape.IndexOf(c) >= 0) sb.Append( '\'' );
        sb.Append( c );
      }

      return sb.ToString();
    }


    private OracleUILImpTblSchema( string SEConnName , 
                                   IOracleImpTblProvider provider ,
                                   Hashtable oracleSupportedDataTypes,
                                   Oracle.Management.Omo.DatabaseVersion targetDBVersion )
    {
      m_impTblDataTable = OracleUILImpTblDataTable.CreateTable();

      m_bIsTablesInitialized = false;

      m_SEconnName = SEConnName;
      m_provider = provider;

      m_oracleSupportedDataTypes = oracleSupportedDataTypes;
      m_targetDBVersion = targetDBVersion;

      m_tablesFilterString = String.Empty;
    }

    public string SEConnectionName
    {
      get
      {
        return m_SEconnName;
      }
    }

    public OracleUILImpTblDataTable ImpTblDataTable
    {
      get
      {
        return m_impTblDataTable;
      }
    }

    internal string TablesFilterString
    {
      get
      {
        return m_tablesFilterString;
      }
      set
      {
        m_tablesFilterString = value;
      }
    }

    /// <summary>
    /// Returns the provider's count on the first call and 0 on every later call, without asking the
    /// provider again.
    /// </summary>
    internal int PopulateTables()
    {
      int nPopulate = 0;

      if ( ! m_bIsTablesInitialized )
      {
        nPopulate = m_provider.PopulateTables( m_impTblDataTable );

        // Set only after the provider returns, so if the provider throws, the next call tries
        // again.
        m_bIsTablesInitialized = true;
      }

      return nPopulate;
    }

    internal string[] GetCreatedTables()
    {
      return m_impTblDataTable.CreatedTables;
    }

    internal System.Collections.Generic.SortedList<string, string>  GetSelectedSrcAndDestTables()
    {
      return m_impTblDataTable.SelectedSrcAndDestTables;
    }

    /// <summary>
    /// Loads a table row's columns into the shared data table the first time and returns the
    /// provider's result; later calls return 0. IsRetrieved is set after the provider call, so a
    /// failure leaves it false and the load is retried next time.
    /// </summary>
    internal int PopulateSourceColumns( OracleUILImpTblDataRow tableRow )
    {
      if ( tableRow.IsRetrieved )
      {
        // populated already do not repopulate
        return 0;
      }

      int result = m_provider.PopulateTableColumns( m_impTblDataTable, tableRow, m_oracleSupportedDataTypes, m_targetDBVersion);

      tableRow.IsRetrieved = true;

      return result;
    }

    private DataView GetTableView( OracleUILImpTblDataRow tableRow )
    {
      // Columns must be loaded before the view is built, otherwise the view would have no column
      // rows for a table not yet retrieved.
      PopulateSourceColumns( tableRow );

      return m_impTblDataTable.GetSourceTableView(tableRow);
    }

    /// <summary>
    /// Returns null when no table row has this source table name; otherwise returns the view of
    /// that table's checked columns.
    /// </summary>
    internal DataView GetSourceTableView( string srcTableName )
    {
      OracleUILImpTblDataRow tableRow 
        = m_impTblDataTable.GetTableRowFromSrcName(srcTableName);

      if (tableRow != null)
      {
        return GetTableView( tableRow );
      }

      return null;
    }

    internal DataView GetSourceTableViewFromSrcAndDestName(string srcTableName, string destTableName)
    {
      OracleUILImpTblDataRow tableRow
        = m_impTblDataTable.GetTableRowFromSrcAndDestName(srcTableName, destTableName);

      if (tableRow != null)
      {
        return GetTableView(tableRow);
      }

      return null;
    }

    // get the data reader for a source table view
    internal IDataReader GetSourceDataReader( string srcTableName )
    {
      // The view is null when no table row matches, and it is passed on to the provider as it is.
      DataView tableView = GetSourceTableView( srcTableName );

      return m_provider.GetDataReader( srcTableName , tableView );
    }

    internal bool IsDataToBeImported( string srcTableName, string destTableName) 
    {
      return m_impTblDataTable.IsDataToBeImported(srcTableName, destTableName);
    }

    internal void SetTableCreatedFlag( string srcTableName, string destTableName, bool bCreated )
    {
      m_impTblDataTable.SetTableCreatedFlag(srcTableName, destTableName, bCreated);
    }

    internal string GetColumnTypeAsString(Oracle.Management.Omo.DataBaseType omoDbType)
    {
      // Hashtable's indexer returns null for an unknown key, and the as cast gives null for a
      // value that is not a string, so both cases yield null.
      return m_oracleSupportedDataTypes[omoDbType] as string;
    }

    /// <summary>
    /// Builds a filter that keeps all table rows plus the column rows of expanded tables; if filter
    /// text is set, it also requires SourceTableName to match that text with LIKE. For example,
    /// with table EMP expanded and filter E%, the result is (((IsColumn=false) OR (SourceTableName
    /// = 'EMP')) AND (SourceTableName LIKE 'E%')). With no filter text it is (((IsColumn=false) OR
    /// (SourceTableName = 'EMP'))).
    /// </summary>
    internal string ConstructFilterString()
    {
      /*
            ((ISCOLUMN=false) OR (SOURCETABLENAME = '<expandedTableName1>') OR (SOURCETABLENAME = '<expandedTableName2>') ...) and ((ISCOLUMN=false) OR (SOURCETABLENAME = '<filter text introduced>'))
      */

      DataRowCollection rows = m_impTblDataTable.Rows;

      StringBuilder sb = new StringBuilder();

      sb.Append("((");
      sb.Append("(" + ImpTblTableDEF.ISCOLUMN + "=false)");
      
      foreach ( DataRow row in rows)
      {
        OracleUILImpTblDataRow tableRow = (OracleUILImpTblDataRow)row;

        // Only expanded table rows add an OR term; column rows and collapsed tables add nothing.
        // When no table is expanded, the group holds just IsColumn=false.
        if ( tableRow.IsTable )
        {
          string sTableName = tableRow.SourceTableName;

          if ( tableRow.IsExpanded )
          {
            sb.Append(" OR (");
            sb.Append(ImpTblTableDEF.SOURCETABLENAME);
            sb.Append(" = '");            
            sb.Append(GetEscapedString(sTableName));       
            sb.Append("')");            
          }
        }
      }

      sb.Append(")");

      // No wildcards are added, so the text matches literally unless it contains its own LIKE
      // wildcard characters.
      if ( ! String.IsNullOrEmpty(m_tablesFilterString) )
      {
        sb.Append(" AND (");
        sb.Append(ImpTblTableDEF.SOURCETABLENAME);
        sb.Append(" LIKE '");
        // The filter text is appended with quotes doubled, as table names are.
        sb.Append(GetEscapedString(m_tablesFilterString));
        sb.Append("')");
      }

      sb.Append(")");

      return sb.ToString();
    }
  }
}
