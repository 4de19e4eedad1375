/*
 * Lists instruction kinds that share the NodeTypes numbers for None through Namespace and add
 * Token at 50; None is -1 rather than 0.
 */
namespace OracleInternal.BinXml
{
  internal enum InstructionTypes
  {
    None = -1, // 0xFFFFFFFF
    Element = 1,
    Attribute = 2,
    Cdata = 4,
    Comment = 8,
    Namespace = 22, // 0x00000016
    Token = 50, // 0x00000032
                    }
}
