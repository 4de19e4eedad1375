/*
 * Shows a read-only document that never reports unsaved changes. While it is open, it calls
 * WriteToOracleTraceWindow with null on each package Idle event, and it detaches that handler when
 * the window is closed.
 */
using System;
using EnvDTE;

namespace Oracle.VsDevTools
{
    public class OracleUILTraceWindow : OracleUILDocDataBase
    {
        internal static string GetId()
        {
            return "Oracle Debug Trace";
        }

        public OracleUILTraceWindow() :
            base(null)
        {
            try
            {
                this.Id = OracleUILTraceWindow.GetId();
                this.Caption = "Oracle Debug Trace Window";
                // Any exception here is swallowed, so the window can exist without the Idle
                // subscription.
                OracleUILGlobal.VSGPkg.Idle += new EventHandler(OnIdleProcessing);
            }
            catch
            {
            }
        }

        private void OnIdleProcessing(object sender, EventArgs e)
        {
            OracleUILGlobal.WriteToOracleTraceWindow(null);
        }

        public override void OnRefresh()
        {
        }

        public bool ReadOnly
        {
            get { return true; }
        }

        public override bool IsDirty
        {
            get { return false; }
        }

        public override bool OnSave(OracleUILDocDataSaveArgs args)
        {
            // Apart from the null check, saving does nothing and reports success.
            OracleSVCDbg.ThrowIf(args == null);
            return true;
        }

        public override void QueryClose()
        {
            base.QueryClose();
            // A fresh delegate still removes the constructor's handler, because delegate equality
            // compares the target and the method.
            OracleUILGlobal.VSGPkg.Idle -= new EventHandler(this.OnIdleProcessing);
        }
    }
}
