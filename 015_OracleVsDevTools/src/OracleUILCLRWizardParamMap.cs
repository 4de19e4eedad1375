using System;
using System.Windows.Forms;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools
{
    /////////////////////////////////////////////////////////////////////////////
    // class OracleUILCLRWizardParamMap

    public class OracleUILCLRWizardParamMap : OracleUILDialogBase
    {
        // constructors / destructor
        public OracleUILCLRWizardParamMap(OracleUILCLRMethod clrMethod)
        {
            m_clrMethod = clrMethod;
            m_uiv = new OracleUIVCLRWizardParamMap(this);
            UIVDialog = m_uiv;
        }

        // public properties

        //  Gets and sets the OracleUILCLRMethod used by the dialog box.
        public OracleUILCLRMethod CLRMethod
        {
            get
            {
                return m_clrMethod;
            }
            set
            {
                OracleSVCDbg.Assert(value != null);
                if (value == null)
                {
                    return;
                }
                m_clrMethod = value;
            }
        }

        // protected vitual method implementations
        protected override void PreRun()
        {
            // nothing to do
        }

        protected override void PostRun(DialogResult result)
        {
            // A result other than OK, including closing the dialog, counts as cancelled.
            if (UIVDialog.DialogResult == DialogResult.OK)
            {
                return;
            }
            SetCancelled(true);
        }

        // instance variables
        private OracleUIVCLRWizardParamMap m_uiv;   // the view
        /// <summary>
        /// The setter ignores null, so the dialog always holds the method it was created with or a
        /// non-null replacement.
        /// </summary>
        private OracleUILCLRMethod m_clrMethod;     // method to be linked to the PL/SQL method

        // OracleUILCLRWizardParamMap : internal method to launch the dialog box used to map parameters
        internal static bool RunCLRWizardParamMap(ref DeployMethodData methodData)
        {
            bool bResult = false;

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleUILCLRWizardParamMap.RunCLRWizardParamMap", "Begin launching Parameter Mapping dialog in the Oracle Deployment Wizard for .NET", 0, null);
            try
            {
                // create the Oracle Explorer
                OracleUILGlobal.CreateOE();

                OracleUILCLRMethod clrMethod = new OracleUILCLRMethod();

                // need to load values 
                clrMethod.LoadMethodState(methodData);

                // create the dialog to get the parameter values
                OracleUILCLRWizardParamMap wizMapDlg = new OracleUILCLRWizardParamMap(clrMethod);
                // The inner catch logs failures from the dialog itself. The outer catch covers
                // errors in setup and in loading the method state.
                try
                {
                    wizMapDlg.Run();
                    // The mapping is written back only when the user confirms, so on cancel
                    // methodData keeps its incoming values.
                    if (!wizMapDlg.Cancelled)
                    {
                        // get the current values
                        clrMethod.SaveMethodState(ref methodData);
                    }

                    // This is an expected method and so that it is not logged as an warning call it a success
                    bResult = true;
                }
                catch (System.Exception exc)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILCLRWizardParamMap.RunCLRWizardParamMap", "Exception trying to launch Parameter Mapping dialog in the Oracle Deployment Wizard for .NET", 0, exc);
                }
            }
            catch (System.Exception exc)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILCLRWizardParamMap.RunCLRWizardParamMap", "Exception when launching Parameter Mapping dialog in the Oracle Deployment Wizard for .NET", 0, exc);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleUILCLRWizardParamMap.RunCLRWizardParamMap", "End launching Parameter Mapping dialog in the Oracle Deployment Wizard for .NET", 0, null);
            }
            return bResult;
        }

        // public method to get new connection
        public static void GetNewConnection(int sdOnly, out string connection)
        {
            // create the Oracle Explorer
            OracleUILGlobal.CreateOE();
            
            connection = String.Empty;

            bool value;
            // Zero means false. Any other value limits the Add Connection dialog to SYSDBA.
            if (sdOnly == 0)
            {
                value = false; // false indicates the flag is always "false"
            }
            else
            {
                value = true; // true indicates the flag is always "true"
            }

            // we will save the original setting first, set the flag, use it and revert it to the original settings
            bool origEnabledOnlySysDBA = Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceUtilities.EnableOnlySysDBA;
            // This is a global flag. It is restored in the finally block so that later uses of the
            // connection dialog are not affected.
            Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceUtilities.EnableOnlySysDBA = value;

            try
            {
                string tnsAlias = null; // returned tnsAlias
                Guid dbConn = Guid.Empty;
                Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceUtilities.LaunchAddConnectionDialog(true, out tnsAlias, out dbConn); // modal
                // A null alias means the dialog was cancelled, so connection stays empty.
                if (tnsAlias == null)
                {
                    return;
                }
                connection = tnsAlias;
            }
            catch (Exception exc)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILCLRWizardParamMap.GetNewConnection", "Exception when trying to launch Add Connection Dialog", 0, exc);
            }
            finally
            {
                Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceUtilities.EnableOnlySysDBA = origEnabledOnlySysDBA; // reset the flag to its original setting
            }
        }

        // GetSchemas

        public static string[] GetSchemas(string connection)
        {
            // create the Oracle Explorer
            OracleUILGlobal.CreateOE();

            // hook onto the existing connection in the Data Explorer
            OracleUILConn connCtx = null;
            connCtx = OracleUILGlobal.GetConnection(connection);
            // An unknown connection or an error returns an empty array rather than null.
            string[] sReturn = new string[0];

            try
            {
                // the Data Explorer holds the connection, thereby no need to release!
                if (connCtx != null)
                {
                    // The connection is opened but never closed here, because the Data Explorer
                    // owns it.
                    connCtx.Open(true, true); // open the connection

                    OracleUILConnCtx uilCtx = new OracleUILConnCtx(connCtx);

                    sReturn = uilCtx.GetSchemasForDisplay();
                }
            }
            catch (System.Exception exc)
            {
                // "Exception when getting included schemas list"
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILCLRWizardParamMap.GetSchemas", "Exception when getting included schemas list", 0, exc);
            }

            return sReturn;
        }
    }
}
