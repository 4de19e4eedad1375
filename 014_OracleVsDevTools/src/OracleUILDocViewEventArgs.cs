/*
 * Carries a single document view as the readonly payload of an event.
 */
namespace Oracle.VsDevTools
{
    public class OracleUILDocViewEventArgs
    {
        public readonly OracleUIVDocViewBase DocView;

        public OracleUILDocViewEventArgs(OracleUIVDocViewBase docView)
        {
            this.DocView = docView;
        }
    }
}
