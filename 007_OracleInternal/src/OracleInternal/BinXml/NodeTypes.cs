/*
 * Lists node kinds with None at -1, so no member has the value 0.
 */
namespace OracleInternal.BinXml
{
  internal enum NodeTypes
  {
    None = -1, // 0xFFFFFFFF
    Element = 1,
    Attribute = 2,
    Cdata = 4,
    Comment = 8,
    Namespace = 22, // 0x00000016
                    }
}
