namespace Oracle.VsDevTools
{
  using System;

  using Oracle.VsDevTools;

  /// <summary>
  /// API to prompt the user for a SQL parameter value.
  /// 
  /// Example:
  /// 
  ///   OracleUILSQLParamInput sQLParamInput = new OracleUILSQLParamInput();
  ///   sQLParamInput.PromptMsg = "Please enter a channel_class for query parameter :channel_class";
  ///   sQLParamInput.Run();
  /// </summary>

  public class OracleUILSQLParamInput : OracleUILDialogBase
  {
    /// <summary>
    /// The view is created in the constructor, and every member of this class forwards to it.
    /// </summary>
    private OracleUIVSQLParamInput m_uivSQLParamInput;

    /// <summary>
    /// Create an instance of base type <c>OracleUILDialogBase</c>
    /// and constructs an object of type <c>OracleUIVSQLParamInput</c>
    /// </summary>
    public OracleUILSQLParamInput()
      : base()
    {
      this.m_uivSQLParamInput = new OracleUIVSQLParamInput();
    }

    /// <summary>
    /// Show the OracleUIVSQLParamInput dialog box.
    /// </summary>
    public override void Run()
    {
      // The value entered by the user is only available through ParamValue after this call.
      this.m_uivSQLParamInput.Show();
    }

    /// <summary>
    /// Gets the Parameter Value if one is set by user.
    /// </summary>
    public string ParamValue
    {
      // The value is read straight from the view, so it reflects whatever the view holds when this
      // is called.
      get { return this.m_uivSQLParamInput.ParamValue; }
    }

    /// <summary>
    /// Gets or sets the prompt message of the dialog box.
    /// </summary>
    public String PromptMsg
    {
      get { return m_uivSQLParamInput.PromptMsg; }
      set { m_uivSQLParamInput.PromptMsg = value; }
    }

    /// <summary>
    /// Exposed API to get the SQLParam Input Value
    /// This method pops up a OracleUIVSQLParamInput dialog box  
    /// with a passed in promptMsg variable as the dialog box label.
    /// The dialog box allows the user to input a parameter value of type string.
    /// </summary>
    /// <param name="promptMsg"></param>
    /// <returns>The value returned by the dialog box</returns>
    public IntPtr GetSQLInputParamValue(String promptMsg)
    {
      // The prompt is passed straight to the view. Setting PromptMsg first is not required for
      // this call.
      return (this.m_uivSQLParamInput.GetSQLInputParamValue(promptMsg));
    }
  }
}
