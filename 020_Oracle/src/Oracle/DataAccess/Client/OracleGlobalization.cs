/*
 * Holds one set of globalization settings as an array of strings indexed by OraGlobInfo, in three
 * kinds: client settings built fresh from fixed defaults plus the local time zone and read-only, a
 * per-thread set created lazily from the client settings, and writable copies. Every constructor
 * call copies the array it is given, so no instance shares storage with the defaults, the thread's
 * set or another instance. GetThreadInfo hands out copies, and changes reach the thread's set only
 * through SetThreadInfo.
 */
using System;
using System.Globalization;

namespace Oracle.DataAccess.Client {
    /// <summary>
    /// Globalization (NLS) settings of the client, a thread or a session, kept by OraGlobInfo.
    /// </summary>
    public sealed class OracleGlobalization : ICloneable, IDisposable {
        /// <summary>
        /// Template for client settings; it is only ever copied, never written, because the
        /// constructor clones it.
        /// </summary>
        static readonly string[] s_clientDefaults = {
            "GREGORIAN", "AL32UTF8", "BINARY", "$", "DD-MON-RR", "AMERICAN", "$", "AMERICA",
            "AMERICAN", "BYTE", "FALSE", ".,", "", "BINARY", "AMERICA", "DD-MON-RR HH.MI.SSXFF AM",
            "DD-MON-RR HH.MI.SSXFF AM TZR", ""
        };

        /// <summary>
        /// One instance per thread, null until the thread first calls GetThreadInfo; SetThreadInfo
        /// on another thread does not affect this thread.
        /// </summary>
        [ThreadStatic]
        static OracleGlobalization t_threadInfo;

        string[] m_info;
        OraGlobType m_type;

        OracleGlobalization(string[] info, OraGlobType type) {
            m_info = (string[])info.Clone();
            m_type = type;
        }

        public static OracleGlobalization GetClientInfo() {
            OracleGlobalization g = new OracleGlobalization(s_clientDefaults, OraGlobType.Client);
            // Overwrites the default with the machine's local time zone id, in this instance's
            // copy only.
            g.m_info[(int)OraGlobInfo.TimeZone] = TimeZoneInfo.Local.Id;
            return g;
        }

        public static OracleGlobalization GetThreadInfo() {
            // On first use in a thread, the thread's set starts as a copy of the client settings,
            // including the local time zone at that moment.
            if (t_threadInfo == null)
                t_threadInfo = new OracleGlobalization(GetClientInfo().m_info, OraGlobType.Thread);
            // Returns a copy, so setting properties on the result leaves the thread's set alone
            // until it is passed to SetThreadInfo.
            return new OracleGlobalization(t_threadInfo.m_info, OraGlobType.Thread);
        }

        public static void GetThreadInfo(OracleGlobalization oraGlob) {
            // Replaces only the array; oraGlob keeps its own kind, so a client instance stays
            // read-only after this call.
            oraGlob.m_info = (string[])GetThreadInfo().m_info.Clone();
        }

        public static void SetThreadInfo(OracleGlobalization oraGlob) {
            // Stores a copy, so later changes to oraGlob do not reach the thread's set.
            t_threadInfo = new OracleGlobalization(oraGlob.m_info, OraGlobType.Thread);
        }

        string Get(OraGlobInfo i) { return m_info[(int)i]; }
        void Set(OraGlobInfo i, string v) {
            // Client instances reject every write; Thread and Session instances accept any string
            // without checking it.
            if (m_type == OraGlobType.Client)
                throw new InvalidOperationException(OpoErrResManager.GetErrorMesg(ErrRes.MELTALIN_INVALID_VALUE, new string[] { i.ToString() }));
            m_info[(int)i] = v;
        }

        public string Calendar { get { return Get(OraGlobInfo.Calendar); } set { Set(OraGlobInfo.Calendar, value); } }
        public string ClientCharacterSet { get { return Get(OraGlobInfo.ClientCharacterSet); } }
        public string Comparison { get { return Get(OraGlobInfo.Comparison); } set { Set(OraGlobInfo.Comparison, value); } }
        public string Currency { get { return Get(OraGlobInfo.Currency); } set { Set(OraGlobInfo.Currency, value); } }
        public string DateFormat { get { return Get(OraGlobInfo.DateFormat); } set { Set(OraGlobInfo.DateFormat, value); } }
        public string DateLanguage { get { return Get(OraGlobInfo.DateLanguage); } set { Set(OraGlobInfo.DateLanguage, value); } }
        public string DualCurrency { get { return Get(OraGlobInfo.DualCurrency); } set { Set(OraGlobInfo.DualCurrency, value); } }
        public string ISOCurrency { get { return Get(OraGlobInfo.IsoCurrency); } set { Set(OraGlobInfo.IsoCurrency, value); } }
        public string Language { get { return Get(OraGlobInfo.Language); } set { Set(OraGlobInfo.Language, value); } }
        public string LengthSemantics { get { return Get(OraGlobInfo.LengthSemantics); } set { Set(OraGlobInfo.LengthSemantics, value); } }
        /// <summary>
        /// Kept as the strings TRUE or FALSE; the getter is true only for exactly TRUE, case
        /// included.
        /// </summary>
        public bool NCharConversionException { get { return Get(OraGlobInfo.NCharConvExcp) == "TRUE"; } set { Set(OraGlobInfo.NCharConvExcp, value ? "TRUE" : "FALSE"); } }
        public string NumericCharacters { get { return Get(OraGlobInfo.NumericCharacters); } set { Set(OraGlobInfo.NumericCharacters, value); } }
        public string Sort { get { return Get(OraGlobInfo.Sort); } set { Set(OraGlobInfo.Sort, value); } }
        public string Territory { get { return Get(OraGlobInfo.Territory); } set { Set(OraGlobInfo.Territory, value); } }
        public string TimeStampFormat { get { return Get(OraGlobInfo.TimeStampFormat); } set { Set(OraGlobInfo.TimeStampFormat, value); } }
        public string TimeStampTZFormat { get { return Get(OraGlobInfo.TimeStampTZFormat); } set { Set(OraGlobInfo.TimeStampTZFormat, value); } }
        public string TimeZone { get { return Get(OraGlobInfo.TimeZone); } set { Set(OraGlobInfo.TimeZone, value); } }

        public object Clone() {
            // A clone of client settings becomes a Session instance so it can be changed; other
            // kinds keep their kind, and the array is copied.
            return new OracleGlobalization(m_info, m_type == OraGlobType.Client ? OraGlobType.Session : m_type);
        }

        public void Dispose() {
        }
    }
}
