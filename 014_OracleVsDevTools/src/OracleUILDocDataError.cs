using System;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Represents information about an error that occurred during the loading of a document.
  /// </summary>
  public class OracleUILDocDataError
  {
    /// <summary>
    /// Unexpected error type
    /// </summary>
    public const int IdUnexpected = 0;
    /// <summary>
    /// Generic error type
    /// </summary>
    public const int IdGenericError = 1;
    /// <summary>
    /// Connection error type
    /// </summary>
    public const int IdConnectionError = 2;
    /// <summary>
    /// Last error number
    /// </summary>
    public const int IdLast = 2;

    /// <summary>
    /// Associated document data object
    /// </summary>
    public readonly OracleUILDocDataBase DocData;
    /// <summary>
    /// Error type
    /// </summary>
    public readonly int Id;
    /// <summary>
    /// Error text to present to the user
    /// </summary>
    public readonly string Text;
    /// <summary>
    /// Whether the user can continue after the error
    /// </summary>
    public readonly bool CanContinue;
    /// <summary>
    /// Text to present to the user if the user is given the option to continue after the error
    /// </summary>
    public readonly string ContinueText;
    /// <summary>
    /// Whether the user chose to continue after the error
    /// </summary>
    public bool Continue;
    /// <summary>
    /// The exception that caused the error
    /// </summary>
    public readonly Exception Exception;
    /// <summary>
    /// Whether the error should be presented to the user immediately
    /// </summary>
    public readonly bool Silent;

    /// <summary>
    /// Construct error data
    /// </summary>
    /// <param name="docData">Associated document data object</param>
    /// <param name="id">Error type</param>
    /// <param name="text">Error text to present to the user</param>
    /// <param name="continueText">Error text to present to the user if the user is given the option to continue after the error</param>
    /// <param name="canContinue">Whether the user can continue after the error</param>
    /// <param name="ex">Exception that caused the error</param>
    /// <param name="silent">Whether the error should be presented to the user immediately</param>
    public OracleUILDocDataError (OracleUILDocDataBase docData, int id, string text, string continueText, bool canContinue, Exception ex, bool silent)
    {
      // docData and text are required, but ex has no check, so Exception may be null.
      OracleSVCDbg.Assert (docData != null, "docData cannot be null");
      OracleSVCDbg.Assert (text != null, "text cannot be null");
      // continueText may be null only when canContinue is false. When the user is offered the
      // option to continue, the text for that option must be supplied.
      OracleSVCDbg.Assert (((!canContinue) || continueText != null), "continueText cannot be null if continue is true");
      // All fields except Continue are readonly and can only be set here. Continue is not
      // assigned, so it starts false.
      this.DocData = docData;
      this.Id = id;
      this.Text = text;
      this.ContinueText = continueText;
      this.CanContinue = canContinue;
      this.Exception = ex;
      this.Silent = silent;
    }
  }
}
