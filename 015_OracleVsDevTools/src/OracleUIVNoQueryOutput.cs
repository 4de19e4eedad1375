/*
 * Implements the query-output interface with members that accept every call and do nothing.
 * Wherever the query view expects an output target, this one can stand in so results, errors,
 * status text and context-menu changes are discarded and no reference to any argument is kept.
 */
namespace Oracle.VsDevTools
{
    using System.Data;
    using Oracle.Management.Omo;

    public class OracleUIVNoQueryOutput : IOracleUIVQueryOutput
    {
        #region IOracleUIVQueryOutput Implementation
        /// <summary>
        /// The data set is ignored, so grid results are neither shown nor held.
        /// </summary>
        void IOracleUIVQueryOutput.GridQueryResult(DataSet ds)
        {
           //Do Nothing
        }

        void IOracleUIVQueryOutput.GridQueryResult(OmoObject omoObj)
        {
           //Do Nothing
        }

        void IOracleUIVQueryOutput.AppendQueryResult(string s)
        {
            //Do Nothing
        }

        /// <summary>
        /// The flag is ignored and there is no state to reset.
        /// </summary>
        void IOracleUIVQueryOutput.ResetQueryResult(bool flag)
        {
            //Do Nothing
        }

        void IOracleUIVQueryOutput.AppendQueryError(string s)
        {
            //Do Nothing
        }

        void IOracleUIVQueryOutput.AppendQueryStatus(string s)
        {
            //Do Nothing
        }

        void IOracleUIVQueryOutput.EnableContextMenu()
        {
            //Do Nothing
        }

        void IOracleUIVQueryOutput.DisableContextMenu()
        {
            //Do Nothing
        }

        /// <summary>
        /// Neither the query document nor the connection is stored, so later calls have nothing to
        /// act on.
        /// </summary>
        void IOracleUIVQueryOutput.Initialize(OracleUIVQueryDoc queryDoc, OracleUILConn conn)
        {
            //Do Nothing
        }

        void IOracleUIVQueryOutput.OnClosing()
        {
            //Do Nothing
        }
        #endregion
    }
}
