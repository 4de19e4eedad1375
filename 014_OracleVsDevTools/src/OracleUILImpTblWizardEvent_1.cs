/*
 * Event argument classes that carry state between the table import wizard and its listeners. The
 * table-creation and data-import results are mutable: ImpTblTableWrapper and
 * ImpTblImportDataWrapper set their error flag, messages and counts while they work and then
 * expose them as Result. The other classes only hold the values given to their constructors.
 */
namespace Oracle.VsDevTools {
    using System;
    using System.Collections;
    using Oracle.DataAccess.Client;

    #region OracleUILImpTblEventArgs class
    /// <summary>
    /// The constructor used decides HasCreatedTable: the named one sets it true along with the
    /// owner and table names, and the empty one sets it false and leaves both names null.
    /// </summary>
    internal class OracleUILImpTblEventArgs : EventArgs {
        internal bool HasCreatedTable;
        internal string OwnerSchemaName;
        internal string TableName;

        internal OracleUILImpTblEventArgs(string ownerSchemaName, string tableName)
            : base() {
            this.HasCreatedTable = true;
            this.OwnerSchemaName = ownerSchemaName;
            this.TableName = tableName;
        }

        internal OracleUILImpTblEventArgs()
            : base() {
            this.HasCreatedTable = false;
        }
    }
    #endregion

    #region ImpTblDataView class
    public class ImpTblDVFilterChangedEventArgs : EventArgs {
        /// <summary>
        /// Index of the first grid row shown when the filter changed.
        /// </summary>
        int m_dgvFirstRowDisplayed;

        internal ImpTblDVFilterChangedEventArgs(int dgvFirstRowDisplayed) {
            this.m_dgvFirstRowDisplayed = dgvFirstRowDisplayed;
        }

        internal int DataGridViewFirstRowDisplayed {
            get { return this.m_dgvFirstRowDisplayed; }
        }
    }
    #endregion

    #region ImpTable Events

    public class ImpTblCreatingTableEventArgs : EventArgs {
        private string m_tableName;

        internal ImpTblCreatingTableEventArgs(string tableName) {
            this.m_tableName = tableName;
        }

        internal string TableName {
            get { return this.m_tableName; }
        }
    }

    public class ImpTblCreatedTableEventArgs : EventArgs {
        private string m_tableName;
        private bool m_bTableError;
        private string m_errorMessage;

        internal ImpTblCreatedTableEventArgs(string tableName) {
            this.m_tableName = tableName;
            this.m_bTableError = false;
            this.m_errorMessage = String.Empty;
        }

        /// <summary>
        /// Starts in the error state with the given message; the single-argument form starts
        /// error-free with an empty message.
        /// </summary>
        internal ImpTblCreatedTableEventArgs(string tableName, string errorMsg) {
            this.m_tableName = tableName;
            this.m_bTableError = true;
            this.m_errorMessage = errorMsg;
        }

        internal string TableName {
            get { return this.m_tableName; }
        }

        internal bool HasError {
            get { return this.m_bTableError; }
            set { this.m_bTableError = value; }
        }

        internal string ErrorMessage {
            get { return this.m_errorMessage; }
            set { this.m_errorMessage = value; }
        }
    }
    #endregion

    #region Import Data Events

    public class ImpTblImportingDataEventArgs : EventArgs {
        public ImpTblImportingDataEventArgs() { }
    }

    public class ImpTblImportedDataEventArgs : EventArgs {
        string m_tableName;
        /// <summary>
        /// Only stored here and returned by IgnoreErrors.
        /// </summary>
        bool m_bImportDataIgnoreErrors;
        /// <summary>
        /// Running total across batches; AddRowInserted adds to it, and nothing here resets it.
        /// </summary>
        int m_rowInsert;
        bool m_bDataImportError;
        /// <summary>
        /// Error messages in the order they were added, kept across all batches of one import.
        /// </summary>
        ArrayList m_errorMessages;

        internal ImpTblImportedDataEventArgs(string tableName, bool bImportDataIgnoreErrors) {
            this.m_tableName = tableName;
            this.m_bImportDataIgnoreErrors = bImportDataIgnoreErrors;
            this.m_rowInsert = 0;
            this.m_bDataImportError = false;
            this.m_errorMessages = new ArrayList();
        }

        internal string TableName {
            get { return this.m_tableName; }
        }

        internal bool HasError {
            get { return this.m_bDataImportError; }
            set { this.m_bDataImportError = value; }
        }

        internal int RowInserted {
            get { return this.m_rowInsert; }
        }

        internal bool IgnoreErrors {
            get { return this.m_bImportDataIgnoreErrors; }
        }

        internal ArrayList ErrorMessages {
            get { return this.m_errorMessages; }
        }

        internal void AddRowInserted(int rowInserted) {
            this.m_rowInsert += rowInserted;
        }

        internal void AddImportDataErrorMessage(string errorMsg) {
            this.m_errorMessages.Add(errorMsg);
        }
    }
    #endregion
}
