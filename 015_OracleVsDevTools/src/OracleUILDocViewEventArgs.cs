/*
 * Carries the document view that an event concerns, set once when the arguments are built.
 */
namespace Oracle.VsDevTools
{
  public class OracleUILDocViewEventArgs
  {
    public readonly OracleUIVDocViewBase DocView = null;

    public OracleUILDocViewEventArgs( OracleUIVDocViewBase docView )
    {
      DocView = docView;
    }
  }
}
