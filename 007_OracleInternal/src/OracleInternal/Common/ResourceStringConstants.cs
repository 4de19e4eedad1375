/*
 * Gives each of the provider's own errors a fixed number, which the code passes to
 * OracleStringResourceManager.GetErrorMesg to get its message text. The numbers run from 50200 to
 * 50238, and no constant here uses 50230. Because the number alone selects the message, two
 * constants sharing a value would share a text.
 */
namespace OracleInternal.Common
{
  /// <summary>
  /// Numbers of the provider's own errors (OracleStringResourceManager turns them into texts).
  /// </summary>
  internal static class ResourceStringConstants
  {
    internal const int CONFIG_INVALID_SECRET = 50200;
    internal const int CON_ALREADY_OPEN = 50201;
    internal const int CON_ALREADY_TXNED = 50202;
    internal const int CON_CLOSED = 50203;
    internal const int CON_CURRENTLY_IN_DISTRIBUTED_TRANSACTION = 50204;
    internal const int CON_CURRENTLY_IN_EXPLICIT_TRANSACTION = 50205;
    internal const int CON_CURRENTLY_IN_SESSIONLESS_TRANSACTION = 50206;
    internal const int CON_CURRENTLY_IN_TRANSACTION = 50207;
    internal const int CON_IAM_INVALID_CONSTRING = 50208;
    internal const int CON_IAM_PROP_CONFLICT = 50209;
    internal const int CON_IAM_SERVER_DN_MATCH_NOT_ENABLED = 50210;
    internal const int CON_IAM_TLS_NOT_ENABLED = 50211;
    internal const int CON_INVALID_ISO_LEVEL = 50212;
    internal const int CON_STR_ATTRIBS_NOT_ALLOWED = 50213;
    internal const int CON_STR_NOT_WELL_FORMED = 50214;
    internal const int EUSC_EXCEEDS_MAX_SIZE = 50215;
    internal const int INVALID_DATABASE_ACCESS_TOKEN = 50216;
    internal const int INVALID_END_USER_TOKEN = 50217;
    internal const int INVALID_JSON_FOR_EUSC_ATTRIBUTES = 50218;
    /// <summary>
    /// The OCI Object Storage parser raises this number, with the address path, when the path lacks
    /// the /n/, /b/ and /o/ markers or has an empty part.
    /// </summary>
    internal const int MELTALIN_INVALID_VALUE = 50219;
    internal const int MISSING_DBA_PRIV = 50220;
    internal const int OBJECT_CLOSED = 50221;
    internal const int OBJECT_READ_ONLY = 50222;
    internal const int PASSW_READONLY = 50223;
    internal const int PROVIDER_NOT_ENABLED = 50224;
    internal const int URL_INVALID = 50225;
    internal const int VECTOR_DIMENSION_INVALID = 50226;
    internal const int VECTOR_STRING_IMPROPER_FORMAT = 50227;
    internal const int VECTOR_STRING_INCORRECT_FORMAT = 50228;
    internal const int CMD_NO_CONNECTION = 50229;
    internal const int CON_STR_INVALID_ATTRIB = 50231;
    internal const int CANNOT_MODIFY_ORACONFIG = 50232;
    internal const int CONFIG_INVALID_SECRET_URL = 50233;
    internal const int CONFIG_INVALID_URL_PARAMETER = 50234;
    internal const int CONFIG_CHANGE_NOTIF_REG_FAILED = 50235;
    internal const int CON_STR_INVALID_VALUE = 50236;
    internal const int CON_POOL_TIMEOUT = 50237;
    internal const int CON_STR_NOT_UPDATABLE = 50238;
  }
}
