/*
 * Wraps the package's own Output window pane. The constructor looks up the pane by a fixed GUID
 * and also fetches the Output window frame. Each write and each Clear then goes through the pane
 * and ends in Activate, which shows the frame when it is off screen before activating the pane.
 * Each HRESULT the calls return is tested against 0 and passed to OracleSVCDbg.ThrowIf.
 */
using System.Runtime.InteropServices;
using System;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools
{
	[ComVisible(true)]
    internal sealed class OracleVSGOutputWindowPane
    {
		#region Fields (3)

        private Microsoft.VisualStudio.Shell.Interop.IVsOutputWindowPane
            m_oracleVsOutputWindowPane;

		private readonly OracleVSGPkg m_vsgPkg;

		/// <summary>
		/// May be null; Activate then only activates the pane.
		/// </summary>
		private readonly IVsWindowFrame m_vsOutputWindowFrame;

		#endregion Fields

		#region Constructors (1)

        internal OracleVSGOutputWindowPane(OracleVSGPkg VSGPkg)
        {
            m_vsgPkg = VSGPkg;

            if(m_oracleVsOutputWindowPane == null)
            {
                IVsOutputWindow outputWindow =
                    m_vsgPkg.ServiceProvider.GetIVsOutputWindow();

                OracleSVCDbg.ThrowIf(outputWindow == null);

                Guid guidPane = OracleRESSat.guidOracleOutputWindowPane;

                // GetPane looks the pane up by GUID, and a null pane and a nonzero HRESULT are
                // both passed as failure.
                int hr = outputWindow.GetPane(ref guidPane, out m_oracleVsOutputWindowPane);

                OracleSVCDbg.ThrowIf(m_oracleVsOutputWindowPane == null || hr != 0);

                m_vsOutputWindowFrame = m_vsgPkg.ServiceProvider.GetOutputWindowFrame();
            }
        }

		#endregion Constructors

		#region Methods (7)

		// Internal Methods (7) 

        internal void DisplayHeader(string outputString)
        {
            // Together with the newline added below, this ends a header with a blank line.
            DisplayOutputStringWithNewline(outputString + "\n");
        }
        internal void DisplayMessage(string outputString)
        {
			DisplayOutputStringWithNewline(outputString);
        }
        internal void DisplayDoneFooter()
        {
			// Writes a blank line, the resource Done text, and two newlines, so a blank line
			// follows as well.
			DisplayOutputStringWithNewline("\n" +
				OracleSVCRes.GetString(OracleRESStr.MsgDone) +
                "\n");
        }
		internal void DisplayOutputStringWithNewline(string outputString)
		{
            int hr = m_oracleVsOutputWindowPane.OutputStringThreadSafe(outputString +
                "\n");
            OracleSVCDbg.ThrowIf(!(hr == 0));
            Activate();
		}
		internal void DisplayOutputString(string outputString)
		{
            int hr = m_oracleVsOutputWindowPane.OutputStringThreadSafe(outputString);
            OracleSVCDbg.ThrowIf(!(hr == 0));
            Activate();
		}

        internal void Activate()
        {
            int hr = 0;

            if (m_vsOutputWindowFrame != null)
            {
                int isWindowVisible = -1;
                hr = m_vsOutputWindowFrame.IsOnScreen(out isWindowVisible);
                OracleSVCDbg.ThrowIf(!(hr == 0));

                // IsOnScreen reports false as 0, which is what Convert.ToInt32(false) yields; only
                // then is the frame shown.
                if (isWindowVisible == Convert.ToInt32(false))
                {
                    hr = m_vsOutputWindowFrame.Show();
                    OracleSVCDbg.ThrowIf(!(hr == 0));
                }
            }

            hr = m_oracleVsOutputWindowPane.Activate();
            OracleSVCDbg.ThrowIf(!(hr == 0));
        }

        internal void Clear()
        {
            int hr = m_oracleVsOutputWindowPane.Clear();
            OracleSVCDbg.ThrowIf(!(hr == 0));
            Activate();
        }

		#endregion Methods
    }
}
