/*
 * Holds one shared set of filter values for AWR snapshots, covering IDs, an interval of two
 * timestamps and a level. CategoryFilterPropertyDescriptors in the base class selects these
 * properties by their filter attribute. None of them sets a Context, so all six carry the
 * attribute's default context, unlike the categories that have an Owner property. Each setter
 * stores its value as given.
 */
using System;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleAWRSnapshotsFilterProperties : OracleCategoryFilterProperties
    {
        /// <summary>
        /// The single shared instance, created during type initialization through the protected
        /// constructor.
        /// </summary>
        public static OracleAWRSnapshotsFilterProperties s_vAWRSnapshotsFilterProperties = new OracleAWRSnapshotsFilterProperties();

        /// <summary>
        /// The three numeric identifiers start at zero.
        /// </summary>
        protected decimal m_vSnapshotID = new decimal();
        protected decimal m_vDatabaseID = new decimal();
        protected decimal m_vDatabaseInstance = new decimal();
        /// <summary>
        /// DateTime.Now is read once, when the shared instance is built. Both interval times
        /// therefore start at nearly the same local moment, and they stay there until something
        /// sets them.
        /// </summary>
        protected DateTime m_vBeginIntervalTime = DateTime.Now;
        protected DateTime m_vEndIntervalTime = DateTime.Now;
        protected string m_vSnapLevel = string.Empty;


        #region Properties
        
        /// <summary>
        /// SnapshotID, DatabaseID and DatabaseInstance are decimals, so they hold whole numbers
        /// without a fixed integer width.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_AWRSnapshotSnapshotID_DisplayName")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("SnapshotID")]        
        public decimal SnapshotID
        {
            get
            {
                return m_vSnapshotID;
            }
            set
            {
                m_vSnapshotID = value;
            }
        }
       
        [OracleDisplayNameAttribute("StrProperty_AWRSnapshotDatabaseID_DisplayName")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("DatabaseID")]        
        public decimal DatabaseID
        {
            get
            {
                return m_vDatabaseID;
            }
            set
            {
                m_vDatabaseID = value;
            }
        }

        [OracleDisplayNameAttribute("StrProperty_AWRSnapshotDatabaseInstance_DisplayName")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("DatabaseInstance")]        
        public decimal DatabaseInstance
        {
            get
            {
                return m_vDatabaseInstance;
            }
            set
            {
                m_vDatabaseInstance = value;
            }
        }
        
        /// <summary>
        /// BeginIntervalTime and EndIntervalTime are stored separately. Neither setter checks that
        /// the begin time is earlier than the end time, so an inverted interval is kept as given.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_AWRSnapshotBeginIntervalTime_DisplayName")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("BeginIntervalTime")]        
        public DateTime BeginIntervalTime
        {
            get
            {
                return m_vBeginIntervalTime;
            }
            set
            {
                m_vBeginIntervalTime = value;
            }
        }
        
        [OracleDisplayNameAttribute("StrProperty_AWRSnapshotEndIntervalTime_DisplayName")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("EndIntervalTime")]        
        public DateTime EndIntervalTime
        {
            get
            {
                return m_vEndIntervalTime;
            }
            set
            {
                m_vEndIntervalTime = value;
            }
        }

        /// <summary>
        /// SnapLevel is stored as a string, unlike the numeric identifiers above it, so any text is
        /// accepted without conversion.
        /// </summary>
        [OracleDisplayNameAttribute("StrProperty_AWRSnapshotSnapLevel_DisplayName")]
        [OracleFilterPropertyAttribute]
        [OracleFilterPropertyInternalNameAttribute("SnapLevel")]        
        public string SnapLevel
        {
            get
            {
                return m_vSnapLevel;
            }
            set
            {
                m_vSnapLevel = value;
            }
        }

        #endregion

        protected OracleAWRSnapshotsFilterProperties()
        {
        }
    }

}
