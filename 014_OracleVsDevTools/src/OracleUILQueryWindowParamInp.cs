using System.Collections.Generic;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Class representing the binding variable input dialog for handling dialog initialization, events and process results.
  /// </summary>
  internal class OracleUILQueryWindowParamInp : OracleUILDialogBase
  {
    /// <summary>
    /// Constructs a new OracleUILQueryWindowParamInp.
    /// </summary>
    /// <param name="varList">Binding variables whose values are to be read.</param>
    internal OracleUILQueryWindowParamInp(List<OracleUIVReadInpParams> varList)
    {
      OracleSVCDbg.EnterFxn();
      try
      {
        this.UIVDialog = new OracleUIVQueryWindowParamInp(varList);
      }
      finally
      {
        OracleSVCDbg.ExitFxn();
      }
    }

    /// <summary>
    /// Do any initialization before dialog gets shown.
    /// </summary>
    protected override void PreRun()
    {
    }

    /// <summary>
    /// Do any processing after dialog is closed.
    /// </summary>
    protected override void PostRun(DialogResult result)
    {
      // The view's DialogResult decides, not the result argument. Anything but OK marks the dialog
      // cancelled.
      if (this.UIVDialog.DialogResult != DialogResult.OK)
        this.SetCancelled(true);
    }

    /// <summary>
    /// Return the binding variable values read.
    /// </summary>
    internal List<OracleUIVReadInpParams> ValuesRead
    {
      // Values as left in the view. They are meaningful only after Run and an OK close.
      get { return (this.UIVDialog as OracleUIVQueryWindowParamInp).ValuesRead; }
    }
  }
}
