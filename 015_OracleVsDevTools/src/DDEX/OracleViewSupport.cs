/*
 * Produces two copies of the base class's XML view definitions, one with a default view of
 * ObjectsView and one with SchemasView, and gives each instance a fresh stream over the copy that
 * matches the view type passed to its constructor. Both copies are built in one pass on the first
 * call and kept in static buffers. Later calls on any instance reuse those buffers and do not read
 * the base definitions again.
 */
using System.IO;
using Microsoft.VisualStudio.Data;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// This class provides the data view definitions, with a default view per view type.
    /// </summary>
    internal class OracleViewSupport : DataViewSupport
    {
        /// <summary>
        /// Selects which cached copy GetDataViews returns; any value other than ObjectsView gets
        /// the schemas copy.
        /// </summary>
        private OracleViewType m_vViewType;

        private static byte[] s_vObjectsViewMemoryStreamBuffer = null;
        private static byte[] s_vSchemasViewMemoryStreamBuffer = null;

        // Constructor for OracleViewSupport
        public OracleViewSupport(string xmlFile, OracleViewType viewType) :
            base(xmlFile, typeof(OracleViewSupport).Assembly)
        {
            m_vViewType = viewType;
        }

        public override Stream GetDataViews()
        {
            // Only the objects buffer is tested because both buffers are filled in the same pass.
            if (s_vObjectsViewMemoryStreamBuffer == null)
            {
                MemoryStream objectsViewMemoryStream = new MemoryStream();
                MemoryStream schemasViewMemoryStream = new MemoryStream();
                StreamReader parentSR = new StreamReader(base.GetDataViews());
                StreamWriter objectsViewSW = new StreamWriter(objectsViewMemoryStream);
                StreamWriter schemasViewSW = new StreamWriter(schemasViewMemoryStream);

                string data;
                while ((data = parentSR.ReadLine()) != null)
                {
                    // The Default element goes just before the first line that contains the marker
                    // comment, and the marker line itself is kept. If no line has the marker,
                    // neither copy gets a Default element.
                    if (data.Contains("<!--Add default view-->"))
                    {
                        objectsViewSW.WriteLine("<Default name=\"ObjectsView\"/>");
                        schemasViewSW.WriteLine("<Default name=\"SchemasView\"/>");
                        objectsViewSW.WriteLine(data);
                        schemasViewSW.WriteLine(data);
                        break;
                    }
                    objectsViewSW.WriteLine(data);
                    schemasViewSW.WriteLine(data);
                }
                // Copies the rest of the input after the marker unchanged; when the first loop
                // already reached the end, this loop reads nothing.
                while ((data = parentSR.ReadLine()) != null)
                {
                    objectsViewSW.WriteLine(data);
                    schemasViewSW.WriteLine(data);
                }
                // Flushing moves the writers' buffered text into the memory streams before ToArray
                // copies them.
                objectsViewSW.Flush();
                schemasViewSW.Flush();
                s_vObjectsViewMemoryStreamBuffer = objectsViewMemoryStream.ToArray();
                s_vSchemasViewMemoryStreamBuffer = schemasViewMemoryStream.ToArray();
            }
            if (m_vViewType == OracleViewType.ObjectsView)
            {
                // A new stream per call lets each caller read from position zero and dispose its
                // stream without touching the shared bytes.
                return new MemoryStream(s_vObjectsViewMemoryStreamBuffer);
            }
            else
            {
                return new MemoryStream(s_vSchemasViewMemoryStreamBuffer);
            }
       }
    }
}
