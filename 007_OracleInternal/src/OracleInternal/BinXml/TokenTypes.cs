/*
 * Lists token kinds 0 to 4; None comes last, so the default is NamespaceToken.
 */
namespace OracleInternal.BinXml
{
  internal enum TokenTypes
  {
    NamespaceToken = 0,
    AttributeToken = 1,
    PrefixToken = 2,
    ElementToken = 3,
    None = 4, // 0x00000004
                    }
}
