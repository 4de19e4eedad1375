/*
 * Opens a StreamWriter on a path, replacing any existing file, and lets Streamable objects write
 * themselves through WriteLine. An IOException on open is logged and leaves the writer null, and
 * close may be repeated.
 */
using System.IO;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
    /// <summary>
    /// Writes text to a local file.
    /// </summary>
    public class OutputStream
    {
        private StreamWriter m_sw;

        public OutputStream(string str)
        {
            try
            {
                m_sw = new StreamWriter(str);
            }
            catch (IOException ex)
            {
                Logger.getLogger("OutputStream").log(LoggerLevel.WARNING, ex.StackTrace, ex);
                m_sw = null;
            }
        }

        public StreamWriter streamWriter
        {
            get
            {
                return m_sw;
            }
        }

        public void writeObject(Streamable obj)
        {
            obj.WriteToStream(this);
        }

        public virtual void close()
        {
            if (m_sw != null)
            {
                m_sw.Close();
                m_sw = null;
            }
        }

        public void WriteLine(string str)
        {
            // Needs an open writer; after close or a failed open the field is null.
            m_sw.WriteLine(str);
        }
    }
}
