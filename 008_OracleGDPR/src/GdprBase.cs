/*
 * Opens the GDPR dialog for the controller a subclass supplies. It builds and initializes a
 * MainViewVM, shows it in a GdprUI window, and sends any failure to the controller's log and an
 * error popup.
 */
using Oracle.GDPR.VM;
using System;

namespace Oracle.GDPR
{
    public abstract class GdprBase
    {
        public abstract IGdprDataController Controller { get; }
        public void ShowWindow() 
        {
            try
            {
                var viewModel1 = new MainViewVM(this.Controller);
                viewModel1.Initialize();
                var ui = new GdprUI(viewModel1);

                // Both command types get the controller before ShowDialog, so errors from commands
                // run inside the dialog use its log and its texts.
                RelayCommand.Controller = Controller;
                RelayCommand<object>.Controller = Controller;
                
                ui.ShowDialog();
            }
            catch (Exception ex)
            {
                this.Controller.WriteToLog("An Exception orruccer in GDPR application: " + ex.Message + "; " + ex.StackTrace);
                Controls.ErrorPopup.Show(this.Controller.ErrorTitleText, string.Format(this.Controller.ErrorGenericMessageText, ex.Message), this.Controller.OkButtonName);
            }
        }
    }
}
