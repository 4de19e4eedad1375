using System;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Represents information about an error that occurred loading a view/table document
  /// </summary>
  public class OracleUILTabViewDataDocDataError : OracleUILDocDataError
  {
    /// <summary>
    /// View/Table no longer exists error type
    /// </summary>
    public const int IdNoLongerExists = 2;
    /// <summary>
    /// View/Table has an unexpected object type error type
    /// </summary>
    public const int IdInvalidType = 3;
    /// <summary>
    /// View/Table returning clause failed error type
    /// </summary>
    public const int IdReturningClauseFailed = 4;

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
    public OracleUILTabViewDataDocDataError (OracleUILTableViewDataDocData docData, int id, string text, string continueText, bool canContinue, Exception ex, bool silent)
      : base(docData, id, text, continueText, canContinue, ex, silent)
    {
    }

  }
}
