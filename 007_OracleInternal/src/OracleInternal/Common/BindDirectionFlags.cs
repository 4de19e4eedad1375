namespace OracleInternal.Common
{
    /// <summary>
    /// Flag bits may be combined in one byte; only the low two bits hold the direction.
    /// </summary>
    class BindDirectionFlags
    {
        internal const byte BV_TNORM   =  0;     // low bit is 0 or 1 for OUT, IN
        /// <summary>
        /// AND with this mask to read the direction without the other flags, e.g. 33 &amp; 3 gives
        /// 1.
        /// </summary>
        internal const byte BV_TMSK    =  3;     // mask for only the direction
        internal const byte BV_FAKE    =  4;     // set if the value was faked
        internal const byte BV_UPS_INS =  8;     // OUT on the insert in an UPSERT
        internal const byte BV_OUT_V   = 16;     // set if it was clearly OUT
        internal const byte BV_IN_V    = 32;     // set if we know we read a bind value
        internal const byte BV_INSEL   = 64;     // an IN select (best guess)
        internal const byte BV_UPS_UPD = 128;    // OUT on the update of an UPSERT
    }
}
