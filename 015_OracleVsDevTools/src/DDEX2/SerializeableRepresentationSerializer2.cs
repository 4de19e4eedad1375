/*
 * Uses a custom XmlSerializationReader to read connection data. The element check is on
 * OracleProviderConnectionPersistentData in the empty namespace.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Oracle.VsDevTools.DDEX2 {
    public sealed class SerializeableRepresentationSerializer2 : XmlSerializer {
        #region XmlSerializer

        protected override XmlSerializationReader CreateReader() {
            return new XmlSerializationReaderSerializeableRepresentation2();
        }

        public override bool CanDeserialize(XmlReader xmlReader) {
            return xmlReader.IsStartElement(@"OracleProviderConnectionPersistentData", @"");
        }

        protected override Object Deserialize(XmlSerializationReader reader) {
            // The cast relies on CreateReader having supplied the matching reader type.
            return ((XmlSerializationReaderSerializeableRepresentation2)reader).Read11_Item();
        }

        #endregion
    }
}
