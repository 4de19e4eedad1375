/*
 * Builds the Server Explorer data-view XML for one of two views by copying the base view stream
 * and inserting a Default element, naming either ObjectsView or SchemasView, just before a marker
 * comment. The first call to GetDataViews builds both variants in one pass and stores them in
 * static byte arrays that every instance shares. Later calls, from any instance, only wrap the
 * cached bytes in a new MemoryStream, picked by the view type passed to the constructor.
 */
using System;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.OLE.Interop;
using System.IO;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// This class sets the default view for server explorer.
    /// </summary>
    internal class OracleViewSupport : Microsoft.VisualStudio.Data.DataViewSupport
    {
        public OracleViewSupport(string xmlFile, OracleViewType viewType)
            : base(xmlFile, typeof(OracleViewSupport).Assembly)
        {
            m_vViewType = viewType;
        }

        public override Stream GetDataViews()
        {
            // Only the objects buffer is tested, but both buffers are assigned one after the other
            // below, so a non-null objects buffer means the schemas buffer is filled as well.
            if (s_vObjectsViewMemoryStreamBuffer == null)
            {
                MemoryStream tmpMsData1 = new MemoryStream();
                MemoryStream tmpMsData2 = new MemoryStream();

                // One reader feeds two writers, so each line lands in both buffers and the two
                // outputs differ only in the inserted Default line.
                using (StreamReader reader = new StreamReader(base.GetDataViews()))
                using (StreamWriter writer1 = new StreamWriter(tmpMsData1), writer2 = new StreamWriter(tmpMsData2))
                {
                    string line;
                    bool bDone = false;

                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Contains("<!--Add default view-->"))
                        {
                            // The Default element is written ahead of the marker line, and the
                            // marker line itself is kept in the output.
                            writer1.WriteLine("<Default name=\"ObjectsView\"/>");
                            writer2.WriteLine("<Default name=\"SchemasView\"/>");
                            writer1.WriteLine(line);
                            writer2.WriteLine(line);

                            bDone = true;
                            // Leaving the loop here passes the rest of the stream to the plain
                            // copy loop below, so only the first marker line gets a Default
                            // element.
                            break;

                        }

                        writer1.WriteLine(line);
                        writer2.WriteLine(line);
                    }

                    // If no marker line exists, the first loop has already copied everything, and
                    // both buffers are verbatim copies with no Default element.
                    if (bDone)
                    {
                        while ((line = reader.ReadLine()) != null)
                        {
                            writer1.WriteLine(line);
                            writer2.WriteLine(line);
                        }
                    }

                    writer1.Flush();
                    writer2.Flush();  
                }

                // ToArray still works after the writers have closed the underlying memory streams.
                s_vObjectsViewMemoryStreamBuffer = tmpMsData1.ToArray();
                s_vSchemasViewMemoryStreamBuffer = tmpMsData2.ToArray();
            }

            // Any view type other than Objects gets the SchemasView variant, and each call hands
            // out a fresh stream over the shared bytes, so callers never share a read position.
            if (m_vViewType == OracleViewType.Objects)

                return new MemoryStream(s_vObjectsViewMemoryStreamBuffer);

            return new MemoryStream(s_vSchemasViewMemoryStreamBuffer);
        }

        private OracleViewType m_vViewType;

        /// <summary>
        /// Buffer to hold the ObjectsView data. Set to null (default) at startup
        /// and reloaded only after Visual Studio is restarted.
        /// </summary>
        private static byte[] s_vObjectsViewMemoryStreamBuffer;

        /// <summary>
        /// Buffer to hold the SchemasView data. Set to null (default) at startup
        /// and reloaded only after Visual Studio is restarted.
        /// </summary>
        private static byte[] s_vSchemasViewMemoryStreamBuffer;

    }
}
