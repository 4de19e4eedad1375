/*
 * Lists result codes for binary XML handling, numbered consecutively from 0 to 30, with Success at
 * 0 as the default.
 */
namespace OracleInternal.BinXml
{
  internal enum ObxmlErrorTypes
  {
    Success = 0,
    /// <summary>
    /// Done is 1, not 0, so a comparison against Success alone does not match Done.
    /// </summary>
    Done = 1,
    DecodeFailed = 2,
    NotImplemented = 3,
    InvalidArguments = 4,
    InvalidAttribute = 5,
    NotOpenForStreaming = 6,
    /// <summary>
    /// Codes 7 to 10 cover the Csx stream, codes 16 to 19 cover tokens and codes 20 to 23 cover
    /// schemas.
    /// </summary>
    CsxInvalidInputStream = 7,
    CsxInvalidOpcode = 8,
    CsxInvalidInstruction = 9,
    CsxEndOfStream = 10, // 0x0000000A
    DTDStartFailed = 11, // 0x0000000B
    CDATAStartFailed = 12, // 0x0000000C
    CDATAEndFailed = 13, // 0x0000000D
    DTDEndFailed = 14, // 0x0000000E
    DTDError = 15, // 0x0000000F
    TokenCacheCorrupt = 16, // 0x00000010
    TokenRetrievalFailed = 17, // 0x00000011
    TokenInvalid = 18, // 0x00000012
    TokenInvalidPrefix = 19, // 0x00000013
    SchemaInvalid = 20, // 0x00000014
    SchemaRetrievalFailed = 21, // 0x00000015
    SchemaValidationFailed = 22, // 0x00000016
    SchemaInvalidProperty = 23, // 0x00000017
    DecodeStateInvalid = 24, // 0x00000018
    MetaDataRepositoryInvalid = 25, // 0x00000019
    MetaDataNotFound = 26, // 0x0000001A
    BufferInsufficient = 27, // 0x0000001B
    StringNotTerminated = 28, // 0x0000001C
    RequestInputInvalid = 29, // 0x0000001D
    RequestOutputInvalid = 30, // 0x0000001E
                    }
}
