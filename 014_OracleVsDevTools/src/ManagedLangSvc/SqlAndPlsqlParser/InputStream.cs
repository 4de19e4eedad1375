/*
 * Wraps a StreamReader opened on a local file or an http address, or one supplied by the caller,
 * and exposes reads as a whole file, chunks, lines or a serialized object. Opening errors are
 * logged and leave the reader null, so callers check isValid before reading; close releases the
 * reader and may be called more than once.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
    /// <summary>
    /// Reads text from a local file or an http location.
    /// </summary>
    public class InputStream
    {
        private StreamReader m_sr;

        public InputStream(StreamReader sr)
        {
            m_sr = sr;
        }

        public InputStream(string url)
        {
            try
            {
                if (url.StartsWith("http://"))
                {
                    WebRequest request = WebRequest.Create(url);
                    request.Credentials = CredentialCache.DefaultCredentials;
                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                    Stream responseStream = response.GetResponseStream();
                    m_sr = new StreamReader(responseStream);
                }
                else
                {
                    m_sr = new StreamReader(url);
                }
            }
            catch (Exception ex)
            {
                // Any failure, web or file, ends here, and the null reader is what isValid then
                // reports.
                Logger.getLogger("InputStream").log(LoggerLevel.WARNING, ex.StackTrace, ex);
                m_sr = null;
            }
        }

        public bool isValid()
        {
            return m_sr != null;
        }

        public void close()
        {
            if (m_sr != null)
            {
                m_sr.Close();
                m_sr = null;
            }
        }

        public int read(char[] bytes, int start, int len)
        {
            return m_sr.Read(bytes, start, len);
        }

        public string readFile()
        {
            StringBuilder content = new StringBuilder();
            char[] buffer = new char[4096];
            int offset = 0;
            // offset stays 0, so each read refills the buffer from its start; a 10000-char text
            // arrives as 4096, 4096 and 1808 chars, then 0 ends the loop.
            int count = read(buffer, offset, 4096);
            while (count > 0)
            {
                content.Append(buffer, 0, count);
                count = read(buffer, offset, 4096);
            }
            return content.ToString();
        }

        public object readObject()
        {
            object result = null;
            string typeName = m_sr.ReadLine();
            // The first line must equal the type's Name, which for this generic type is
            // "StreamableSet`1"; any other line returns null and leaves the rest unread.
            if (typeName == typeof(StreamableSet<RuleTuple>).Name)
            {
                StreamableSet<RuleTuple> ruleSet = new StreamableSet<RuleTuple>();
                ruleSet.ReadFromStream(this);
                result = ruleSet;
            }
            return result;
        }

        public string ReadLine()
        {
            return m_sr.ReadLine();
        }
    }
}
