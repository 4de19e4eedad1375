/*
 * Lists input and output kinds with the implicit values 0 to 9; None comes last at 9, so the
 * default is XmlFilePath.
 */
namespace OracleInternal.BinXml
{
  internal enum InputOutputTypes
  {
    XmlFilePath,
    BinaryXmlFilePath,
    XmlUri,
    BinaryXmlUri,
    OracleBlob,
    ByteArray,
    FileStream,
    TextStream,
    StringBuilder,
    None
  }
}
