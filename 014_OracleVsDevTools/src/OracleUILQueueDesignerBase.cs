/*
 * Holds a queue definition in a case-sensitive DataSet that the instance owns and disposes, and
 * names that DataSet's template sections and fields through string constants. Helpers shape SQL
 * text: they switch line endings to CRLF and add a closing semicolon and slash. Another helper
 * adds a privilege hint to AQ error messages. A combo box is filled with object types and VARRAY
 * collection types from the connection, keyed so that types in the current schema sort ahead of
 * the others. GetObjectName reads the Name field of the first General row, so that table must be
 * filled before it is called.
 */
using System;
using System.Text;
using System.Data;
using System.Xml.Serialization;
using System.Resources;
using System.Windows.Forms;
using System.Collections;

using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using EnvDTE;

using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    public class OracleUILQueueDesignerBase : OracleUILDocDataBase
    {
        #region Constant Strings

        // Template section names
        internal const string General = "General";
        /// <summary>
        /// Section names serve as table names in the DataSet; GetObjectName indexes the General
        /// table by this kind of name.
        /// </summary>
        internal const string QOptions = "QOptions";
        internal const string QTable = "QTable";
        internal const string QTableOptions = "QTableOptions";
        internal const string QTableStorageOptions = "QTableStorageOptions";
        internal const string QSubscribers = "QSubscribers";
        internal const string QPropagations = "QPropagations";

        // Template - Field names
        internal const string Name           = "Name";
        /// <summary>
        /// Field names serve as column names inside the section tables.
        /// </summary>
        internal const string Schema         = "Schema";
        internal const string QType          = "QType";
        internal const string NewQTableName  = "NewQTableName";
        internal const string IsNewQTable    = "IsNewQTable";
        internal const string AddQTableNode  = "AddQTableNode";
        internal const string ExistingQTableName = "ExistingQTableName";
        internal const string IsExistingQTable   = "IsExistingQTable";
        internal const string IsSimple       = "IsSimple";
        internal const string IsComplex      = "IsComplex";
        internal const string PayloadType    = "PayloadType";
        internal const string PayloadUDTTypeOwner = "PayloadUDTTypeOwner";
        internal const string PayloadUDTType = "PayloadUDTType";
        internal const string MaxRetries     = "MaxRetries";
        internal const string RetentionTime  = "RetentionTime";
        internal const string RetryDelay     = "RetryDelay";
        internal const string MsgGrouping    = "MsgGrouping" ;
        internal const string SortList       = "SortList";
        internal const string Compatible     = "Compatible";
        internal const string MultiConsumer  = "MultiConsumer" ;
        internal const string Secure         = "Secure" ;
        internal const string Create         = "Create";
        internal const string Comments       = "Comments";
        internal const string IsQueueDesigner = "IsQueueDesigner";

        // Queue Table Storage Related
        internal const string Tablespace = "Tablespace";
        internal const string PctFree        = "PctFree";
        internal const string PctUsed        = "PctUsed";
        internal const string InitTrans      = "InitTrans";
        internal const string MaxTrans       = "MaxTrans";
        internal const string InitExt        = "InitExt";
        internal const string InitExtUnit    = "InitExtUnit";
        internal const string NextExt        = "NextExt";
        internal const string NextExtUnit    = "NextExtUnit";
        internal const string MinExt         = "MinExt";
        internal const string MaxExt         = "MaxExt";
        internal const string PctInc         = "PctInc";
        internal const string FreeLists      = "FreeLists";
        internal const string FreeListGroups = "FreeListGroups";
        internal const string BufferPool     = "BufferPool";
        internal const string Logging        = "Logging";

        // For all QType
        internal const string Persistent = "Persistent";
        internal const string Buffered = "Buffered";
        /// <summary>
        /// Queue type values as plain text, including a combined choice for either kind of queue.
        /// </summary>
        internal const string BufferedOrPersistent = "Buffered or Persistent";

        /// <summary>
        /// PL/SQL error code that PrepareAQErrorMessages looks for in exception text to decide
        /// whether to add the privilege hint.
        /// </summary>
        internal const string PLS00201 = "PLS-00201";

        #endregion

        #region Fields

        /// <summary>
        /// Owned by this instance and set to null on dispose, so the DataSet property returns null
        /// afterwards.
        /// </summary>
        private DataSet m_ds;

        #endregion

        public OracleUILQueueDesignerBase(OracleUILConnCtx connCtx) : 
            base(connCtx)
        {
            m_ds = new DataSet();
            // Makes string comparisons inside the tables (sorting, filtering, unique constraints)
            // case-sensitive.
            m_ds.CaseSensitive = true;
        }

        #region Properties

        /// <summary>
        ///   Data set holding the queue definition.
        /// </summary>
        public virtual DataSet DataSet
        {
            get
            {
                return m_ds;
            }
        }
        #endregion
        #region Base class implementation

        /// <summary>
        /// The IsDisposed guard makes repeated calls do nothing. The DataSet is disposed only on an
        /// explicit dispose, but the field is cleared in both paths before the base class runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (IsDisposed)
            {
                return;
            }

            if (disposing)
            {
                if (m_ds != null)
                {
                    OracleUILHelper.DisposeDataSet(m_ds);
                }
            }

            m_ds = null;

            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// queryStr must not be null because Length is read first. An empty string returns an empty
        /// builder. Otherwise each LF becomes CRLF, for example "a\nb" becomes "a\r\nb".
        /// </summary>
        internal StringBuilder PrepareQuery(string queryStr)
        {
                // Initial Capacity to 1024
                StringBuilder query = new StringBuilder(String.Empty, 1024);
                if (queryStr.Length == 0) return query;

                return query.Append(queryStr.Replace("\n", "\r\n"));
        }

        internal void PopulatePayloadTypesInCombo(OracleUIVConComboBox uivComboBox)
        {
            string defSchema = this.ConnCtx.UILConn.DefaultSchemaName;

            // Sort groups: (1) current schema, (2) other schemas.
            CollectionTypeCollection colTypes = ConnCtx.GetCollectionTypes();
            // A null object type list is allowed and skipped, but the collection type list is
            // enumerated directly and must not be null.
            ObjectTypeCollection objTypes = (ConnCtx.GetObjectTypes());
            ArrayList types = new ArrayList();
            if (objTypes != null)
                types.AddRange(objTypes);

            foreach (CollectionType cType in colTypes)
            {
                // Of the collection types, only VARRAYs are offered as payload types.
                if (cType.CollectionsType == CollType.VARRAY)
                {
                    types.Add(cType);
                }
            }

            foreach (OmoObject objInfo in types)
            {
                // Get Sorting order
                string displayName = OracleUIVHelper.FormatIdentifier(
                    objInfo.OwnerSchemaName, objInfo.Name, null, null, defSchema);

                // Group 1 marks the connection's default schema and group 2 marks every other
                // schema.
                int group;
                if (objInfo.OwnerSchemaName == defSchema)
                    group = 1;
                else
                    group = 2;

                // The display name should never be empty.
                OracleSVCDbg.Assert(displayName != null,
                    "Supported type {0} has display name of null.", 
                    objInfo.OwnerSchemaName + "." + objInfo.Name);

                // Check to see if quotes need to be added before 
                // adding it to the Autocomplete list
                string key = string.Format("{0}_{1}.{2}",
                    group, objInfo.OwnerSchemaName, objInfo.Name);

                // The key starts with the group number, so with default schema HR the type HR.ADDR
                // keys as "1_HR.ADDR" and SCOTT.T as "2_SCOTT.T", and ordinal order puts HR first.
                if (uivComboBox.AutoCompleteImpl != null)
                {
                    // A type counts as needing quotes if either its owner or its name does.
                    bool needQuotes =
                        OracleUIVHelper.IdentifierNeedsQuotes(objInfo.OwnerSchemaName) ||
                        OracleUIVHelper.IdentifierNeedsQuotes(objInfo.Name);
                    uivComboBox.AutoCompleteImpl.Items.Add(
                        new OracleUIVAutoCompleteItem(displayName, !needQuotes, true));
                }

                uivComboBox.AddSortedItem(key, displayName, objInfo.OwnerSchemaName, objInfo.Name);
            }
        }

        /// <summary>
        /// ex must not be null. If its message contains PLS-00201, a newline and the resource text
        /// about execute privilege are appended after msg; otherwise msg is returned unchanged.
        /// </summary>
        internal static string PrepareAQErrorMessages(string msg, Exception ex)
        {
            StringBuilder builder = new StringBuilder(msg, 300);
            if (ex.Message.Contains(PLS00201))
                builder.Append("\n").Append(OracleSVCRes.GetString(OracleRESStr.MsgExecutePrivOnAQADMRqrd));

            return builder.ToString();
        }

        internal static string AppendSemiColonAndForwardSlash(string query)
        {
            // For example, "BEGIN x; END" becomes "BEGIN x; END;\n/\n". A query that already ends
            // in a semicolon only gets the newline, slash and newline.
            string semicolon = ";";
            StringBuilder builder = new StringBuilder(query);
            if (!query.EndsWith(semicolon))
                builder.Append(semicolon);
            return builder.Append("\n").Append("/").Append("\n").ToString();
        }

        /// <summary>
        /// Throws if the General table is missing or empty, or if its Name value is not a string.
        /// </summary>
        public override string GetObjectName()
        {
            return (string)DataSet.Tables[General].Rows[0][Name];
        }
    }
}
