/*
 * XmlSerializer whose reading is done by XmlSerializationReaderSerializeableRepresentation2.
 * CanDeserialize accepts input only when it starts with an OracleProviderConnectionPersistentData
 * element in the empty namespace. Deserialize returns the object built by that reader's
 * Read11_Item.
 */
namespace Oracle.VsDevTools.DDEX2
{
    using System.Xml.Serialization;
    using System.Xml;

    public sealed class SerializeableRepresentationSerializer2 : XmlSerializer
    {
        protected override XmlSerializationReader CreateReader()
        {
            return new XmlSerializationReaderSerializeableRepresentation2();
        }

        public override bool CanDeserialize(XmlReader xmlReader)
        {
            return xmlReader.IsStartElement("OracleProviderConnectionPersistentData", "");
        }

        protected override object Deserialize(XmlSerializationReader reader)
        {
            // The cast holds because XmlSerializer hands this method the reader that CreateReader
            // produced.
            return ((XmlSerializationReaderSerializeableRepresentation2)reader).Read11_Item();
        }
    }
}
