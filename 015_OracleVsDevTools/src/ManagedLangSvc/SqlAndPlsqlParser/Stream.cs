using System;
using System.Text;
using System.IO;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
    /// <summary> <p>	Title: InputStream</p>
    /// <p>	Description: This class is the generic interface for reading a file </p>
    /// </summary>
    ///
    public class InputStream
    {
        /// <summary>
        /// Constructs an InputStream from a stream reader.
        /// This version of the constructor is useful when
        /// the using code already has a StreamReader instance
        /// because it is already reading data from somewhere,
        /// such as an Editor class. A null stream reader is valid
        /// in this case.
        /// </summary>
        /// <param name="sr">The StreamReader instance to use for reading, possibly null</param>
        public InputStream(StreamReader sr)
        {
            m_sr = sr;
        }

        /// <summary>
        /// Constructs an InputStream from the location of a file.
        /// Given the location of a file (either local file system or url)
        /// opens the file appropriately if it can be found and creates an
        /// InputStream layer to read it.
        /// If the file cannot be accessed, the IsValid will return false;
        /// </summary>
        /// <param name="url">The string containing the local file system path or web url
        /// to the file to read.</param>
        public InputStream(string url)
        {
            try
            {
                if (url.StartsWith("http://"))
                {
                    System.Net.WebRequest wr = System.Net.WebRequest.Create(url);
                    // The request is sent with the current user's default network credentials.
                    wr.Credentials = System.Net.CredentialCache.DefaultCredentials;
                    System.Net.HttpWebResponse resp = (System.Net.HttpWebResponse)wr.GetResponse();
                    System.IO.Stream s = resp.GetResponseStream();
                    m_sr = new StreamReader(s);
                }
                else
                    m_sr = new StreamReader(url);
            }
            catch (System.Exception e)
            {
                // Any failure, whether a missing file, a network error or a bad path, is logged
                // and leaves the reader null, so callers must check isValid before reading.
                Logger.getLogger("InputStream").log(LoggerLevel.WARNING, e.StackTrace, e);
                m_sr = null;
            }
        }

        /// <summary>
        /// Returns true if the InputStream is correctly initialized.
        /// Useful for determining if the constructor that takes an url can actually locate the url
        /// or not.
        /// </summary>
        /// <returns>true if the InputStream can be used</returns>
        public bool isValid()
        {
            return (m_sr != null);
        }


        /// <summary>
        /// Closes the underlying stream, ending an I/O operation
        /// </summary>
        public void close()
        {
            if (m_sr == null)
                return;
            // Setting the field to null after closing lets close be called more than once safely.
            // Any read after close will throw.
            m_sr.Close();
            m_sr = null;
        }


        /// <summary>
        /// Reads "len" characters into the array "bytes" from the stream, storing them from position "start"
        /// </summary>
        /// <param name="bytes">char array to read the characters into</param>
        /// <param name="start">index in bytes[] to begin reading into</param>
        /// <param name="len">number of characters to be read</param>
        /// <returns>
        /// 	<para>Number of characters actually read,</para>
        /// 	<para>0 if at end of file</para>
        /// </returns>
        public int read(char[] bytes, int start, int len)
        {
            // There is no null check, so calling this on an invalid or closed stream throws
            // NullReferenceException.
            return m_sr.Read(bytes, start, len);
        }

        /// <summary>
        ///  Reads the whole file and returns its content as a string
        /// </summary>
        /// <returns>the entire file contents as a string</returns>
        public string readFile()
        {
            StringBuilder sb = new StringBuilder();
            char[] data = new char[4096];
            int start = 0;
            // Every chunk is read into the start of the buffer, and only the number of characters
            // actually read is appended. A read of 0 ends the loop, so an empty file returns an
            // empty string.
            int count = read(data, start, 4096);
            while (count > 0)
            {
                sb.Append(data, 0, count);
                count = read(data, start, 4096);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reads objects that have been previously written using output stream.
        /// </summary>
        /// <returns>an object which has been read from the stream</returns>
        public object readObject()
        {
            object result = null;
            String objName = m_sr.ReadLine();
            // Only a line holding the StreamableSet<RuleTuple> type name is recognised. Any other
            // line, or the end of the stream, returns null, and that line has already been
            // consumed.
            if (objName == typeof(StreamableSet<RuleTuple>).Name)
            {
                StreamableSet<RuleTuple> rt = new StreamableSet<RuleTuple>();
                rt.ReadFromStream(this);
                result = rt;
            }
            return result;
        }

        public String ReadLine()
        {
            return m_sr.ReadLine();
        }
        private StreamReader m_sr;
    }

    /// <summary>	 <p>	 Title: OutputStream</p>
    /// <p>	Description: This class is the generic interface for writing files </p>
    /// </summary>
    ///
    public class OutputStream
    {
        /// <summary>
        /// Creates the OutputStream
        /// </summary>
        /// <param name="str">a string containing the local file system path
        /// to the file to write</param>
        public OutputStream(string str)
        {
            try
            {
                // Only IOException is caught here. Other failures, such as a null path or denied
                // access, propagate to the caller. On IOException the writer stays null and later
                // writes throw.
                m_sw = new StreamWriter(str);
            }
            catch (System.IO.IOException e)
            {
                Logger.getLogger("OutputStream").log(LoggerLevel.WARNING, e.StackTrace, e);
                m_sw = null;
            }
        }

        /// <summary>
        /// Returns the underlying StreamWriter for use with APIs that need it.
        /// </summary>
        /// <returns>the StreamWriter underlying the stream</returns>
        public StreamWriter streamWriter
        {
            get { return m_sw; }
        }

        /// <summary>
        /// Serializes an object to an OutputStream.
        /// </summary>
        /// <param name="obj">the object to serialize to the stream</param>
        public void writeObject(Streamable obj)
        {
            // The object does its own writing through this stream, so the format it writes must
            // match what its ReadFromStream expects.
            obj.WriteToStream(this);
        }

        /// <summary>
        /// Closes the file and ends the I/O operation
        /// </summary>
        public virtual void close()
        {
            if (m_sw == null)
                return;
            // Nulling the writer makes repeated close calls harmless. Any WriteLine after close
            // will throw.
            m_sw.Close();
            m_sw = null;
        }


        /// <summary>
        /// Logically writes a string into the file by writing a line and a linefeed
        /// </summary>
        public void WriteLine(string str)
        {
            m_sw.WriteLine(str);
        }

        /// <summary> stream writer object</summary>
        private StreamWriter m_sw;
    }
}
