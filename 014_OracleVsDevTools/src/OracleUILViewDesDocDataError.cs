/*
 * Error record for the view designer's document data, adding view-specific error ids and an
 * optional data column name to OracleUILDocDataError. The shorter constructors supply defaults of
 * no continue text, no continue option and not silent, and chain to the full seven-argument form.
 */
namespace Oracle.VsDevTools {
    using System;
    using Oracle.Management.Omo;

    public class OracleUILViewDesDocDataError : OracleUILDocDataError {
        // Ids

        public const int IdViewNoLongerExists = 2;
        public const int IdViewTypeNotSupported = 3;
        public const int IdViewAlreadyExists = 4;

        public const int IdErrorWhileDroppingExistingView = 5;
        public const int IdErrorWhileRenamingView = 6;
        public const int IdErrorWhileCreatingView = 7;

        public const int IdXmlRootElementNotSpecified = 8;

        /// <summary>
        /// Set only by the constructors that take dataColumnName, which assert that it is not null;
        /// the other constructors leave it null.
        /// </summary>
        public readonly string DataColumnName;

        public OracleUILViewDesDocDataError(OracleUILViewDesDocData docData, int id, string text) :
            this(docData, id, text, (string)null, false, (Exception)null, false) { }

        public OracleUILViewDesDocDataError(OracleUILViewDesDocData docData, int id, string text, Exception ex) :
            this(docData, id, text, (string)null, false, ex, false) { }

        public OracleUILViewDesDocDataError(OracleUILViewDesDocData docData, int id, string text, string dataColumnName) :
            this(docData, id, text, (string)null, false, (Exception)null, false, dataColumnName) { }

        public OracleUILViewDesDocDataError(OracleUILViewDesDocData docData, int id, string text, Exception ex, string dataColumnName) :
            this(docData, id, text, (string)null, false, ex, false, dataColumnName) { }

        /// <summary>
        /// Runs the seven-argument constructor first and then records the column name.
        /// </summary>
        public OracleUILViewDesDocDataError(OracleUILViewDesDocData docData, int id, string text, string continueText, bool canContinue, Exception ex, bool silent, string dataColumnName) :
            this(docData, id, text, continueText, canContinue, ex, silent) {
            OracleSVCDbg.Assert(dataColumnName != null, "dataColumnName cannot be null");
            this.DataColumnName = dataColumnName;
        }

        public OracleUILViewDesDocDataError(OracleUILViewDesDocData docData, int id, string text, string continueText, bool canContinue, Exception ex, bool silent) :
            base(docData, id, text, continueText, canContinue, ex, silent) {
        }
    }
}
