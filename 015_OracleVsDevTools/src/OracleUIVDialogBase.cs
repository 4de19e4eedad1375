using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualStudio.VSHelp;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// class to encapance basic service available to modal dialogs shown from oracle VS dialog
    /// </summary>
    public class OracleUIVDialogBase : OracleUIVFormBase
    {
        // UI -------------------------------

        // Creates a dialog that is sizeable, but doesn't have maximize or minimize boxes
        // IT is expected that the calling code will append member controls
        void InitializeComponent()
        {

            AutoScaleBaseSize = new Size(5,14);
            ClientSize        = new Size(292,273);
            Font              = new Font("Tahoma", 8.25f);
            MaximizeBox       = false;
            MinimizeBox       = false;
            Name              = "OracleUIVDialogBase";
        }

        // Constructs the dialog but hides icon from taskbar
        public OracleUIVDialogBase() : base()
        {
            this.InitializeComponent();
            // Set after InitializeComponent so the taskbar setting is the last one applied.
            this.ShowInTaskbar  = false;
        }

        // OVERRIDABLE: -------------------------------------

        // Shows the dialog modally for the given owner and returns its result
        public virtual DialogResult Run(IWin32Window owner)
        {
            // A null owner lets ShowDialog pick the active window as owner.
            return this.ShowDialog(owner);
        }

        // releases resources unless already disposed
        protected override void Dispose(bool disposing)
        {
            // Guards against a second Dispose reaching the form base class.
            if (this.IsDisposed)
            {
                return;
            }
            base.Dispose(disposing);
        }

        // called when rcvs an F1. Generally, launches help for given keyword(s)
        public virtual void OnDisplayF1Help(string uniqueF1Keyword)
        {
            this.DisplayF1Help(uniqueF1Keyword);
        }

        // I PROVIDE ------------------------------------

        // Launches help using the VS help service for the given keyword
        public virtual void DisplayF1Help(string uniqueF1Keyword)
        {
            try
            {
                // Any failure while getting or using the help service is caught below and logged,
                // so pressing F1 never throws out of the dialog.
                Microsoft.VisualStudio.VSHelp.Help help = OracleUILGlobal.VSGPkg.ServiceProvider.GetHelp();
                // With no help service available, nothing is shown and nothing is logged.
                if (help != null)
                {
                    help.DisplayTopicFromF1Keyword(uniqueF1Keyword);
                }
            }
            catch (Exception e)
            {
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVDialogBase.DisplayF1Help",
                    String.Format("Exception when launching help for dialog using F1 keyword: {0}",
                        uniqueF1Keyword),
                    0, e);
            }
        }
    }
}
