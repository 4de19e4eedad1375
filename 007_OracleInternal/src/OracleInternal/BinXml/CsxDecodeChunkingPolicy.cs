/*
 * Lists chunking policies for decoding, numbered 0 to 3; None comes last rather than first, so the
 * default is SpecifiyChunkPerCall.
 */
namespace OracleInternal.BinXml
{
  internal enum CsxDecodeChunkingPolicy
  {
    SpecifiyChunkPerCall = 0,
    SpecifiyChunkMaxSize = 1,
    UseDefaultChunkSize = 2,
    None = 3, // 0x00000003
                    }
}
