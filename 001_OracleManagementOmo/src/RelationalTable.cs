using System;
using System.Data.Common;
using System.Collections;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
  public class RelationalTable : TableBase
  {
    public RelationalTable(Schema schema) : base(schema, TypeOfDatabaseObject.RelationalTable)
    {
      m_tabVweTyp = Type.RelationalType;
    }

    public SortedList PrimaryKeyColumns
    {
      get
      {
        // The key column names are fetched again on every access.
        FetchPrimaryKeyColumnNames();
        return m_primaryKeyColumns;
      }
    }

    internal override void ReInitialize()
    {
      base.ReInitialize();
    }

    // Set when the index columns are read unsorted; the column query then uses the ordered select list.
    internal bool IndexColumnUnsorted = false;

    // The ORDER BY clause for the given order (none when it is empty).
    private static string OrderBy(string orderBy)
    {
      return (orderBy != null && orderBy.Length > 0) ? "\r\nORDER BY " + orderBy : string.Empty;
    }

    // this method assumes that this table needs to be drop and re-created
    // the caller resposibility is to determine whether table needs drop and re-create or just alter
    internal override void GetFromDB(bool refresh, ArrayList paramlist, string orderBy, out bool isThereAnyObjCol, 
      out bool isThereAnyXMLCol)
    {
      OracleDataReader dr = null;
      // The name and owner are captured before the reload so the schema can be told what they
      // were.
      string prevName = m_name;
      string prevOwner = m_ownerSchema;

      // Only a version strictly between 9iR1 and 9iR2 uses the 9i FROM clause. Any other version
      // except 9iR2 uses the 10g statements.
      if (m_conn.DBVersion > DatabaseVersion.Ora9iR1 && m_conn.DBVersion < DatabaseVersion.Ora9iR2)
      {
        dr = Utils.Execute(m_conn,
          ((IndexColumnUnsorted ? Statements.TableColumnsSelectAWOrderedNames :
                                   Statements.TableColumnsSelectAWNames) +
            Statements.FromTableColumns9i +
          Statements.TableColumnsWM + OrderBy(orderBy)),
          paramlist, true, false);
      }
      else if (m_conn.DBVersion == DatabaseVersion.Ora9iR2)
      {
        dr = Utils.Execute(m_conn,
          ((IndexColumnUnsorted ? Statements.TableColumnsSelectAWOrderedNames :
                                   Statements.TableColumnsSelectAWNames) +
            Statements.FromTableColumns +
          Statements.TableColumnsWM + OrderBy(orderBy)), paramlist, true, false);
      }
      else
      {
        dr = Utils.Execute(m_conn,
          ((IndexColumnUnsorted ? Statements.TableColumnsSelectAWOrderedNames10g :
                                   Statements.TableColumnsSelectAWNames10g) +
            Statements.FromTableColumns10g +
            Statements.TableColumnsWM10g + OrderBy(orderBy)),
          paramlist, true, false);
      }

      // Every known column is first marked Dropped, and those still marked Dropped after the read
      // loop are removed below.
      m_columns.ChangeInternalStateAllObjects(InternalObjectState.Dropped);
      int numtcolumns = 0;
      isThereAnyObjCol = false;
      isThereAnyXMLCol = false;
      while (dr.Read())
      {
        numtcolumns++;

        // Get the new table column info from DB
        bool isObj = false, isXML = false;
        FillTableColumnData(dr, out isObj, out isXML);
        // These are OR-ed, so one object or XML column sets the flag for the table.
        isThereAnyObjCol |= isObj;
        isThereAnyXMLCol |= isXML;
      }
      dr.Dispose();

      // No rows means the table no longer exists on the server. Returning here skips the column
      // removal and the name/owner notification.
      if (numtcolumns == 0)
      {
        // the table has been deleted
        // send the message out
        HandleBackendObjectDeletion(true, true);
        return;
      }

      m_columns.RemoveObjects(InternalObjectState.Dropped, false);

      // Inform the schema about any name/owner change
      ((m_parent as Schema)).NameOwnerChanged(this, prevOwner, prevName, SchemaObjectType.Table);
    }

    internal override TableViewBase Clone()
    {
      RelationalTable tab = new RelationalTable(m_parent as Schema);
      if (tab != null)
        tab.CopyTableData(this, true);

      return tab;
    }

    internal override void Copy(TableViewBase src)
    {
      CopyTableData(src as TableBase, false);
    }

    internal static bool BatchUpdate(Hashtable tables, Connection con, bool refresh)
    {
      return true;
    }
  }
}
