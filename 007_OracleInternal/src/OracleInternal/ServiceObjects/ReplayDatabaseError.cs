/*
 * Holds the numeric error codes used by replay handling as public static int fields. Most are
 * literals. Two runs are offsets from a base field: the NO_REPLAY_ codes from EOJ_NO_REPLAY and
 * the first three REPLAY_ERROR_ codes from EOJ_REPLAY_ERROR. Because these are fields rather than
 * constants, the offset values are computed when the type initializes.
 */
namespace OracleInternal.ServiceObjects
{
  internal static class ReplayDatabaseError
  {
    public static int TXN_REPLAY_FAILED = 25411;
    public static int TXN_ACTIVE_AFTER_TAF_CALLBACK = 25414;
    public static int REPLAY_INITIATION_TIMEOUT = 25415;
    public static int REPLAY_DISABLED_BY_CALL = 25412;
    public static int REPLAY_DISABLED_BY_USER_REQ = 25413;
    public static int NO_REPLAY_NESTED_TOPLEVEL_CALL = 365;
    public static int REPLAY_ERROR_SET_CONTAINER = 366;
    public static int NO_REPLAY_INSUFFICIENT_MEMORY = 367;
    public static int GETLTXID_CALLED_IN_REPLAY_INIT_CALLBACK = 368;
    public static int NO_REPLAY_RECONNECT_AC_CHANGED = 369;
    public static int EOJ_NO_REPLAY = 370;
    /// <summary>
    /// Static initializers run in declaration order, so EOJ_NO_REPLAY must stay above every field
    /// derived from it; a derived field placed earlier would read the default 0 and get just its
    /// offset. Example: NO_REPLAY_ACTIVE_TXN = 370 + 1 = 371, and NO_REPLAY_LOCAL_TXN_PROMOTED ends
    /// the run at 370 + 17 = 387.
    /// </summary>
    public static int NO_REPLAY_ACTIVE_TXN = ReplayDatabaseError.EOJ_NO_REPLAY + 1;
    public static int NO_REPLAY_NONREPLAYABLE_CALL = ReplayDatabaseError.EOJ_NO_REPLAY + 2;
    public static int NO_REPLAY_LAST_CALL_PLSQL = ReplayDatabaseError.EOJ_NO_REPLAY + 3;
    public static int NO_REPLAY_TXN_MONITORING_FAILED = ReplayDatabaseError.EOJ_NO_REPLAY + 4;
    public static int NO_REPLAY_BEGIN_REPLAY_FAILED = ReplayDatabaseError.EOJ_NO_REPLAY + 5;
    public static int NO_REPLAY_END_REPLAY_FAILED = ReplayDatabaseError.EOJ_NO_REPLAY + 6;
    public static int NO_REPLAY_INITIATION_TIMEOUT_EXCEEDED = ReplayDatabaseError.EOJ_NO_REPLAY + 7;
    public static int NO_REPLAY_RETRIES_EXCEEDED = ReplayDatabaseError.EOJ_NO_REPLAY + 8;
    public static int NO_REPLAY_INIT_CALLBACK_FAILURE = ReplayDatabaseError.EOJ_NO_REPLAY + 9;
    public static int NO_REPLAY_ACTIVE_TXN_IN_INIT_CALLBACK = ReplayDatabaseError.EOJ_NO_REPLAY + 10;
    public static int NO_REPLAY_AFTER_ENDREQUEST = ReplayDatabaseError.EOJ_NO_REPLAY + 11;
    public static int NO_REPLAY_RECONNECT_RETRIES_EXCEEDED = ReplayDatabaseError.EOJ_NO_REPLAY + 12;
    public static int NO_REPLAY_GET_REPLAY_CONTEXT_FAILED = ReplayDatabaseError.EOJ_NO_REPLAY + 13;
    public static int NO_REPLAY_SERVER_CM_DISABLED = ReplayDatabaseError.EOJ_NO_REPLAY + 14;
    public static int NO_REPLAY_PREPARE_REPLAY_FAILED = ReplayDatabaseError.EOJ_NO_REPLAY + 15;
    public static int NO_REPLAY_EMBEDDED_COMMIT = ReplayDatabaseError.EOJ_NO_REPLAY + 16;
    public static int NO_REPLAY_LOCAL_TXN_PROMOTED = ReplayDatabaseError.EOJ_NO_REPLAY + 17;
    public static int EOJ_REPLAY_ERROR = 387;
    /// <summary>
    /// Same ordering rule on EOJ_REPLAY_ERROR: these three resolve to 388, 389 and 390.
    /// </summary>
    public static int REPLAY_ERROR_CHECKSUM_MISMATCH = ReplayDatabaseError.EOJ_REPLAY_ERROR + 1;
    public static int REPLAY_ERROR_ERRCODES_MESG_MISMATCH = ReplayDatabaseError.EOJ_REPLAY_ERROR + 2;
    public static int REPLAY_ERROR_ACTIVE_TXN = ReplayDatabaseError.EOJ_REPLAY_ERROR + 3;
    /// <summary>
    /// From here the codes are literals again, so changing either base field leaves them unchanged.
    /// </summary>
    public static int BEGIN_REQUEST_CALLED_DURING_REQUEST = 391;
    public static int BEGIN_REQUEST_CALLED_WITH_OPEN_TXN = 392;
    public static int END_REQUEST_CALLED_WITH_OPEN_TXN = 393;
    public static int SVR_TOO_OLD_TO_SUPPORT_REPLAY = 394;
    public static int REPLAY_SUPPORT_UNAVAILABLE_IN_SVR = 395;
    public static int SVR_FAILOVER_TYPE_NOT_TRANSACTION = 396;
    public static int NO_REPLAY_CONCRETE_CLASSES = 397;
    public static int NO_REPLAY_SVR_NOREPLAY_FORCE = 398;
    public static int NO_REPLAY_SVR_DIRECTIVE_MISMATCH = 399;
    public static int SPECIAL_SVR_RECOVERABLE_ERROR = 603;
    public static int TXN_IN_READONLY_REPLAY_ERROR = 29791;
    public static int SET_CONTAINER_AFTER_PREPARE = 44787;
    public static int SVR_NO_REPLAY_ERROR_CODE = 45;
  }
}
