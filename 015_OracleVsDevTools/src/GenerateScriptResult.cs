/*
 * Four script generation outcomes; Succeeded is 0 and thus the default.
 */
namespace Oracle.VsDevTools
{
  public enum GenerateScriptResult
  {
    Succeeded,
    Cancelled,
    SelectedObjsNotSupported,
    ExceptionInProcessing
  }
}
