using System.Data;
using System.Collections.Generic;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Pairs a parameter ordinal with the DataSet returned for it; the MELTALIN config fields start
    /// empty and are filled later.
    /// </summary>
    internal class ImplicitRSData
    {
        /// <summary>
        /// Store the Ordinal value against which the implicit ref cursor is created.
        /// </summary>
        public decimal Ordinal { get; set; }
        public DataSet Data { get; set; }
        internal bool ODPconfigGenerated { get; set; }
        internal List<System.Xml.XmlElement> MELTALINConfigHeader { get; set; }
        internal List<System.Xml.XmlElement> MELTALINConfigMetaData { get; set; }
        /// <summary>
        /// Constructor calls to create object of implicit ref cursor. It is created against any parameter ordinal.
        /// </summary>
        public ImplicitRSData(decimal ordinal, DataSet impRsName)
        {
            Ordinal = ordinal;
            Data = impRsName;
            MELTALINConfigHeader = null;
            MELTALINConfigMetaData = null;
            // New instances always start with no config generated, matching the two null header
            // and metadata lists.
            ODPconfigGenerated = false;
        }

    }
}
