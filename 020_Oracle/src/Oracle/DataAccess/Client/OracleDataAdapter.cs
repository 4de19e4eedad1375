/*
 * Adapts DbDataAdapter's fill-and-update machinery to Oracle commands. The four command properties
 * are typed views of the base ones. Extra Fill overloads read rows from a ref cursor. The
 * row-event hooks create Oracle-typed event arguments and pass them to the public events. During
 * Update the base class calls CreateRowUpdatingEvent and CreateRowUpdatedEvent for each row, then
 * hands the results to OnRowUpdating and OnRowUpdated, which raise RowUpdating and RowUpdated.
 */
using System;
using System.Data;
using System.Data.Common;
using Oracle.DataAccess.Types;

namespace Oracle.DataAccess.Client {
    /// <summary>Fills DataSets and DataTables from commands and writes their changes back. At design
    /// time its designer is the tools package's data adapter wizard, named by type name (this
    /// assembly does not reference the tools).</summary>
    [System.ComponentModel.Designer("Oracle.VsDevTools.OracleVSGDataAdapterWizardImpl, Oracle.VsDevTools")]
    public sealed class OracleDataAdapter : DbDataAdapter, IDbDataAdapter, ICloneable {
        public event OracleRowUpdatedEventHandler RowUpdated;
        public event OracleRowUpdatingEventHandler RowUpdating;

        public OracleDataAdapter() {
        }

        public OracleDataAdapter(OracleCommand selectCommand) {
            SelectCommand = selectCommand;
        }

        /// <summary>
        /// The command gets the given connection, so that connection is shared with anything else
        /// that uses it.
        /// </summary>
        public OracleDataAdapter(string selectCommandText, OracleConnection selectConnection) {
            SelectCommand = new OracleCommand(selectCommandText, selectConnection);
        }

        /// <summary>
        /// A new connection is built from the string, for this adapter's select command alone.
        /// </summary>
        public OracleDataAdapter(string selectCommandText, string selectConnectionString) {
            SelectCommand = new OracleCommand(selectCommandText, new OracleConnection(selectConnectionString));
        }

        OracleDataAdapter(OracleDataAdapter from) : base(from) {
        }

        /// <summary>
        /// Each getter casts the base value, so a non-Oracle command set through the base class or
        /// IDbDataAdapter makes the getter throw InvalidCastException.
        /// </summary>
        public new OracleCommand SelectCommand {
            get { return (OracleCommand)base.SelectCommand; }
            set { base.SelectCommand = value; }
        }

        public new OracleCommand InsertCommand {
            get { return (OracleCommand)base.InsertCommand; }
            set { base.InsertCommand = value; }
        }

        public new OracleCommand UpdateCommand {
            get { return (OracleCommand)base.UpdateCommand; }
            set { base.UpdateCommand = value; }
        }

        public new OracleCommand DeleteCommand {
            get { return (OracleCommand)base.DeleteCommand; }
            set { base.DeleteCommand = value; }
        }

        /// <summary>Fills the table of the data set from the rows of a ref cursor.</summary>
        public int Fill(DataSet dataSet, string srcTable, OracleRefCursor refCursor) {
            // The reader is disposed once Fill returns or throws; a start record of 0 and a
            // maximum of 0 fill every row the cursor yields.
            using (OracleDataReader rdr = refCursor.GetDataReader())
                return Fill(dataSet, srcTable, rdr, 0, 0);
        }

        public int Fill(DataSet dataSet, OracleRefCursor refCursor) {
            // "Table" is the source table name DbDataAdapter uses by default when none is given.
            return Fill(dataSet, "Table", refCursor);
        }

        /// <summary>
        /// As for a data set, but the table-array overload fills this one table.
        /// </summary>
        public int Fill(DataTable dataTable, OracleRefCursor refCursor) {
            using (OracleDataReader rdr = refCursor.GetDataReader())
                return Fill(new DataTable[] { dataTable }, rdr, 0, 0);
        }

        object ICloneable.Clone() {
            // The private constructor passes this adapter to the base copy constructor, which does
            // the copying.
            return new OracleDataAdapter(this);
        }

        protected override RowUpdatedEventArgs CreateRowUpdatedEvent(DataRow dataRow, IDbCommand command, StatementType statementType, DataTableMapping tableMapping) {
            return new OracleRowUpdatedEventArgs(dataRow, command, statementType, tableMapping);
        }

        protected override RowUpdatingEventArgs CreateRowUpdatingEvent(DataRow dataRow, IDbCommand command, StatementType statementType, DataTableMapping tableMapping) {
            return new OracleRowUpdatingEventArgs(dataRow, command, statementType, tableMapping);
        }

        /// <summary>
        /// The cast holds because CreateRowUpdatedEvent always builds OracleRowUpdatedEventArgs;
        /// with no handler attached nothing is raised.
        /// </summary>
        protected override void OnRowUpdated(RowUpdatedEventArgs value) {
            if (RowUpdated != null)
                RowUpdated(this, (OracleRowUpdatedEventArgs)value);
        }

        /// <summary>
        /// The cast holds for the same reason, through CreateRowUpdatingEvent.
        /// </summary>
        protected override void OnRowUpdating(RowUpdatingEventArgs value) {
            if (RowUpdating != null)
                RowUpdating(this, (OracleRowUpdatingEventArgs)value);
        }
    }
}
