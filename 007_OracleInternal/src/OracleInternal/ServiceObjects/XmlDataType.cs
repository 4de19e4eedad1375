namespace OracleInternal.ServiceObjects
{
  // An enumeration of XMLType data carriers that the driver currently
  // understands (not to be confused with the actual data.)
  //
  // These are represented as bit flags so that they will combine nicely. For
  // example, sending the XmlDoc will usually send the String as well as the
  // actual parsed XML document to help us cache the schema better.
  //
  // Some of these types are not advertised since until the driver works better
  // with schemas, they aren't that useful.
  internal enum TypeOfXmlData
  {
    NoData            = 0x00,
    String            = 0x02,
    Clob              = 0x04,
    Chars             = 0x10,
    XmlDoc            = 0x20,
    /// <summary>
    /// The combined members are ORs of the single bits. For example, 0x22 = String 0x02 | XmlDoc
    /// 0x20, 0x06 = Clob 0x04 | String 0x02, and 0x42 and 0x82 add String to the two Blob forms.
    /// </summary>
    StringAndXmlDoc   = 0x22,
    ClobAndString     = 0x06,
    BlobWithText      = 0x40,
    BlobWithTextAndString = 0x42,
    BlobCSX           = 0x80,
    BlobCSXAndString  = 0x82
  }//Enum TypeOfXmlData

  /// <summary>
  /// The uint base is required because BlobWithText (0x80000001) exceeds int.MaxValue.
  /// </summary>
  internal enum TypeOfXmlType : uint
  {
    Null              = 0x00,
    String            = 0x04,
    Clob              = 0x01,
    /// <summary>
    /// BlobCSX and BlobWithText both include Clob's bit 0x01, so testing (value &amp; Clob) is also
    /// true for them.
    /// </summary>
    BlobCSX           = 0x01000001,
    BlobWithText      = 0x80000001,
    Object            = 0x02,
    XQ_SEQ_DMFM       = 0x00080000
  }// Enum TypeOfXmlType
}
