/*
 * Lists output encodings 0 to 3; None comes last, so the default is Utf8.
 */
namespace OracleInternal.BinXml
{
  internal enum OutputEncodingTypes
  {
    Utf8 = 0,
    Unicode = 1,
    Utf16 = 2,
    None = 3, // 0x00000003
                    }
}
