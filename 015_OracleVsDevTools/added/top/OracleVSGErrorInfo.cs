using System;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using MSOLE = Microsoft.VisualStudio.OLE.Interop;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// One compilation error to show in the task list: its message, the text span it marks and its
    /// sequence number (1-based) among the errors of one compile.
    /// </summary>
    public class OracleVSGErrorInfo
    {
        private readonly string m_message;
        private readonly TextSpan m_span;
        private readonly int m_sequence;

        public OracleVSGErrorInfo(string message, TextSpan span, int sequence)
        {
            m_message = message;
            m_span = span;
            m_sequence = sequence;
        }

        public string Message
        {
            get { return m_message; }
        }

        public TextSpan Span
        {
            get { return m_span; }
        }

        public int Sequence
        {
            get { return m_sequence; }
        }

        /// <summary>
        /// Creates the task item of this error: an error marker over its span in the text and a
        /// build-error task with the message.
        /// </summary>
        public int CreateTask(MSOLE.IServiceProvider provider, string fileName, IVsTextLines textLines,
            IVsUserContext vsUserContext, out IVsTaskItem taskItem, OracleVSGPkg vsPkg)
        {
            return OracleVSGTaskItem.CreateTask(provider, textLines, MARKERTYPE.MARKER_CODESENSE_ERROR,
                m_message, fileName, false, m_span, VSTASKPRIORITY.TP_HIGH, (int)_vstaskbitmap.BMP_COMPILE,
                VSTASKCATEGORY.CAT_BUILDCOMPILE, vsUserContext, out taskItem, vsPkg);
        }
    }
}
