using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// OracleUILSQLParamInput class that gets an input value of a SQL bind parameter to
    /// run the SQL query
    /// </summary>
    public class OracleUILSQLParamInput : OracleUILDialogBase
    {
        private OracleUIVSQLParamInput m_uivSQLParamInput;

        /// <summary>
        /// Constructor
        /// </summary>
        public OracleUILSQLParamInput()
        {
            m_uivSQLParamInput = new OracleUIVSQLParamInput();
            UIVDialog = m_uivSQLParamInput;
        }

        /// <summary>
        /// Returns the SQL bind parameter value input by the user
        /// </summary>
        public String ParamValue
        {
            get { return m_uivSQLParamInput.ParamValue; }
        }

        /// <summary>
        /// Property to set the Prompt message string
        /// </summary>
        public String PromptMsg
        {
            get { return m_uivSQLParamInput.PromptMsg; }
            set { m_uivSQLParamInput.PromptMsg = value; }
        }

        /// <summary>
        /// Get SQL input parameter value from the user
        /// </summary>
        public IntPtr GetSQLInputParamValue(String promptMsg)
        {
            IntPtr param_IntPtr = IntPtr.Zero;
            
            m_uivSQLParamInput.PromptMsg = promptMsg;
            try
            {
                Run();                      
				// The string is copied to COM task memory for an unmanaged caller, which must free
				// it with CoTaskMemFree.
				param_IntPtr = Marshal.StringToCoTaskMemUni(ParamValue);
            }
            catch (Exception e)
            {
                OracleIntEx oie = e as OracleIntEx;
                // A user cancel comes back as IntPtr.Zero with nothing logged; other failures are
                // logged and also give IntPtr.Zero.
                if (oie == null || oie.ExType != OracleIntExType.UserCancel)
                {
                    OracleSVCDbg.WriteLine(e);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                          "OracleUILSQLParamInput.GetSQLInputParamValue",
                                            "Exception in SQL Parameter Input Dialog", 0, e);
                }
            }

            return param_IntPtr;
        }

        /// <summary>
        /// Overriden method from OracleUILDialogBase. Called after the dialog is completed running 
        /// (after use has pressed buttons on the dialog). Gives controller a chance to do some
        /// side task(s) regarding what to do after the dialog shows.
        /// </summary>
        /// <param name="result">Dialog result.</param>
        protected override void PostRun(DialogResult result)
        {
            // Reads the dialog's own result, not the argument, so any close other than OK counts
            // as cancelled.
            if (UIVDialog.DialogResult != DialogResult.OK)
                SetCancelled(true);
        }
    } // class OracleUILSQLParamInput

}
