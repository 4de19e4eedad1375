/*
 * Lets the user pick one of the given project names. The view is built with this instance, which
 * exposes ProjectNames. Run shows the view modally and turns Cancel into an OracleIntEx of type
 * UserCancel, and SelectedProject reads the choice back from the view.
 */
using System.Collections.Specialized;

namespace Oracle.VsDevTools
{
  public class OracleUILSelectDBProjectDlg : OracleUILDialogBase
  {
    public OracleUILSelectDBProjectDlg( OracleVSGPkg vsgPkg, StringCollection projectNames )
    {
      m_projectNames = projectNames;
      m_uivDlg = new OracleUIVSelectDBProjectDlg( this );
    }

    public StringCollection ProjectNames
    {
      get
      {
        return m_projectNames;
      }
    }

    public string SelectedProject
    {
      get
      {
        return m_uivDlg.SelectedProject;
      }
    }

    public override void Run()
    {
      if ( m_uivDlg.ShowDialog() == System.Windows.Forms.DialogResult.Cancel )
      {
        // User selected Cancel
        throw new OracleIntEx( OracleIntExType.UserCancel );
      }
    }

    private StringCollection      m_projectNames;
    private OracleUIVSelectDBProjectDlg m_uivDlg;
  }
}
