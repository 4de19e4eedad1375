/*
 * Lists DTD object kinds 0 to 4; None is 4, so the default value is DTD rather than None.
 */
namespace OracleInternal.BinXml
{
  internal enum DTDObjectTypes
  {
    DTD = 0,
    Note = 1,
    Entity = 2,
    PartialEntity = 3,
    None = 4, // 0x00000004
                    }
}
