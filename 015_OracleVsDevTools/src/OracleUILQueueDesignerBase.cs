/*
 * Holds the data behind a queue designer document: a case-sensitive DataSet that the document owns
 * and releases on disposal, plus helpers used when building and running queue DDL. The string
 * constants are keys into that DataSet; General is a table name and Name is a column in it.
 * GetObjectName reads the first row of General, so that table must be filled before it is called.
 * The helpers convert line endings, end PL/SQL blocks with a semicolon and slash, add a privilege
 * hint to error text, and fill a combo box with object and collection types.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;

using Oracle.Management.Omo;


namespace Oracle.VsDevTools
{
public class OracleUILQueueDesignerBase : OracleUILDocDataBase
{

  internal const string General                     = "General";
  internal const string QOptions                    = "QOptions";
  internal const string QTable                      = "QTable";
  internal const string QTableOptions               = "QTableOptions";
  internal const string QTableStorageOptions        = "QTableStorageOptions";
  internal const string QSubscribers                = "QSubscribers";
  internal const string QPropagations               = "QPropagations";

  /// <summary>
  /// Column of the General table that holds the object name returned by GetObjectName.
  /// </summary>
  internal const string Name                        = "Name";
  internal const string Schema                      = "Schema";
  internal const string QType                       = "QType";

  internal const string NewQTableName               = "NewQTableName";
  internal const string IsNewQTable                 = "IsNewQTable";
  internal const string AddQTableNode               = "AddQTableNode";

  internal const string ExistingQTableName          = "ExistingQTableName";
  internal const string IsExistingQTable            = "IsExistingQTable";
  internal const string IsSimple                    = "IsSimple";
  internal const string IsComplex                   = "IsComplex";
  internal const string PayloadType                 = "PayloadType";
  internal const string PayloadUDTTypeOwner         = "PayloadUDTTypeOwner";
  internal const string PayloadUDTType              = "PayloadUDTType";
  internal const string MaxRetries                  = "MaxRetries";
  internal const string RetentionTime               = "RetentionTime";
  internal const string RetryDelay                  = "RetryDelay";
  internal const string MsgGrouping                  = "MsgGrouping";
  internal const string SortList                    = "SortList";
  internal const string Compatible                  = "Compatible";
  internal const string MultiConsumer               = "MultiConsumer";
  internal const string Secure                      = "Secure";
  internal const string Create                      = "Create";
  internal const string Comments                    = "Comments";
  internal const string IsQueueDesigner             = "IsQueueDesigner";

  internal const string Tablespace                  = "Tablespace";
  internal const string PctFree                     = "PctFree";
  internal const string PctUsed                     = "PctUsed";
  internal const string InitTrans                   = "InitTrans";
  internal const string MaxTrans                    = "MaxTrans";
  internal const string InitExt                     = "InitExt";
  internal const string InitExtUnit                 = "InitExtUnit";
  internal const string NextExt                     = "NextExt";
  internal const string NextExtUnit                 = "NextExtUnit";
  internal const string MinExt                      = "MinExt";
  internal const string MaxExt                      = "MaxExt";
  internal const string PctInc                      = "PctInc";
  internal const string FreeLists                   = "FreeLists";
  internal const string FreeListGroups              = "FreeListGroups";
  internal const string BufferPool                  = "BufferPool";
  internal const string Logging                     = "Logging";
  internal const string Persistent                  = "Persistent";
  internal const string Buffered                    = "Buffered";
  internal const string BufferedOrPersistent        = "Buffered or Persistent";
  /// <summary>
  /// Error code that PrepareAQErrorMessages looks for in exception text before adding the
  /// execute-privilege hint.
  /// </summary>
  internal const string PLS00201                    = "PLS-00201";
  /// <summary>
  /// Owned by this instance: it is released in Dispose and the field is then set to null.
  /// </summary>
  DataSet m_ds;

  public OracleUILQueueDesignerBase(OracleUILConnCtx connCtx)
    : base(connCtx)
  {
    m_ds = new DataSet();
    // Makes string comparisons in sorting, filtering and searching case-sensitive for every table
    // in the set.
    m_ds.CaseSensitive = true;
  }

  public virtual DataSet DataSet
  {
    get
    {
      return m_ds;
    }
  }

  protected override void Dispose(bool disposing)
  {
    // Returning early on a second call keeps the DataSet from being released twice.
    if (IsDisposed)
      return;

    // The DataSet is released only on explicit disposal, but the field is cleared on both paths
    // before base cleanup.
    if (disposing && m_ds != null)
    {
      OracleUILHelper.DisposeDataSet(m_ds);
    }
    m_ds = null;

    base.Dispose(disposing);
  }

  /// <summary>
  /// Returns a builder with 1024 capacity for callers to extend, with each LF turned into CRLF, so
  /// "a\nb" becomes "a\r\nb". Empty input gives an empty builder, and null input throws at the
  /// Length check.
  /// </summary>
  internal StringBuilder PrepareQuery(string queryStr)
  {
    StringBuilder s = new StringBuilder(string.Empty, 1024);
    if (queryStr.Length == 0)
    {
      return s;
    }
    return s.Append(queryStr.Replace("\n", "\r\n"));
  }

  /// <summary>
  /// Works in two passes. The first keeps only the user-defined types whose typecode is OBJECT or
  /// COLLECTION; the second adds each kept type to the combo. Each item carries owner and name as
  /// its value.
  /// </summary>
  internal void PopulatePayloadTypesInCombo(OracleUIVConComboBox uivComboBox)
  {
    string schemaName = ConnCtx.UILConn.DefaultSchemaName;

    List<DataRowView> types = new List<DataRowView>();

    foreach (DataRowView dataRow in ConnCtx.GetUserDefinedTypes().GetDataRows())
    {
      string typecode = (string)dataRow[DataColumnMapping.ObjectTypeTYPECODE];

      if (typecode.Equals("OBJECT") ||
          typecode.Equals("COLLECTION"))
        types.Add(dataRow);
    }

    foreach (DataRowView dataRow in types)
    {
      string pureName = (string)dataRow[DataColumnMapping.ObjectTypeNAME];
      string owner = (string)dataRow[DataColumnMapping.ObjectTypeOWNER];
      string displayName = OracleUIVHelper.FormatIdentifier(owner, pureName, null, null, schemaName);
      // Group 1 holds types in the connection's default schema and group 2 holds all others. With
      // default schema HR, HR.EMP_T gets key "1_HR.EMP_T", so AddSortedItem lists it ahead of any
      // "2_" key.
      int groupNumber = (owner == schemaName) ? 1 : 2;

      OracleSVCDbg.Assert(displayName != null, "Supported type {0} has display name of null.", owner + "." + pureName);
      string itemKey = string.Format("{0}_{1}.{2}", groupNumber, owner, pureName); // Sort own schema types first.

      if (uivComboBox.AutoCompleteImpl != null)
      {
        // The auto-complete item is flagged by whether neither the owner nor the name needs
        // quoting.
        bool needsQuotes = OracleUIVHelper.IdentifierNeedsQuotes(owner) || OracleUIVHelper.IdentifierNeedsQuotes(pureName);
        uivComboBox.AutoCompleteImpl.Items.Add(new OracleUIVAutoCompleteItem(displayName, !needsQuotes, true));
      }

      // must not use AddItem() here since ordering is important
      uivComboBox.AddSortedItem(itemKey, displayName, new object[] { owner, pureName });
    }
  }

  /// <summary>
  /// Returns msg unchanged unless the exception text contains PLS-00201. In that case a newline and
  /// the resource message about execute privilege on the AQ admin package are added. ex must not be
  /// null.
  /// </summary>
  internal static string PrepareAQErrorMessages(string msg, Exception ex)
  {
    StringBuilder wholeMsg = new StringBuilder(msg, 300);

    // msg to append to error msg
    if (ex.Message.Contains(PLS00201))
    {
      wholeMsg.Append("\n").Append(OracleSVCRes.GetString(OracleRESStr.MsgExecutePrivOnAQADMRqrd));
    }


    return wholeMsg.ToString();
  }

  internal static string AppendSemiColonAndForwardSlash(string query)
  {
    string ender = ";";
    StringBuilder preppedQuery = new StringBuilder(query);
    // Adds a semicolon only when one is missing, so "BEGIN x; END" becomes "BEGIN x; END;\n/\n".
    if (!query.EndsWith(ender))
    {
      preppedQuery.Append(ender);
    }
    // A slash on its own line is the SQL*Plus terminator that runs the preceding PL/SQL block.
    return preppedQuery.Append("\n").Append("/").Append("\n").ToString();
  }

  public override string GetObjectName()
  {
    // Throws if General is missing or empty. Tables[General] returns null when the table is
    // absent, and Rows[0] needs at least one row.
    return (string)DataSet.Tables[General].Rows[0][Name];
  }


}
}
