/*
 * Holds six filter values for snapshot nodes: snapshot, database and instance numbers, the start
 * and end times of the interval, and the snapshot level. Each is exposed as a property whose
 * attributes give its internal filter name and a resource key for its display name. The
 * constructor is protected, so outside code shares the single static instance, and a value set
 * through it is visible to every reader.
 */
using System;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleAWRSnapshotsFilterProperties : OracleCategoryFilterProperties
    {
        #region Construction

        protected OracleAWRSnapshotsFilterProperties() { }

        /// <summary>
        /// Creating this instance runs the field initializers, so both interval times start at the
        /// local time when this static field is first initialized, not at the time a filter is
        /// used.
        /// </summary>
        public static OracleAWRSnapshotsFilterProperties s_vAWRSnapshotsFilterProperties = new OracleAWRSnapshotsFilterProperties();

        #endregion

        #region Private Attributives

        /// <summary>
        /// The numeric fields start at zero and the snap level at an empty string; these are the
        /// values seen before anything is assigned.
        /// </summary>
        protected decimal   m_vSnapshotID = 0;
        protected decimal   m_vDatabaseID = 0;
        protected decimal   m_vDatabaseInstance = 0;
        protected DateTime  m_vBeginIntervalTime = DateTime.Now;
        protected DateTime  m_vEndIntervalTime = DateTime.Now;
        protected string    m_vSnapLevel = String.Empty;

        #endregion

        #region Properties
        [OracleFilterPropertyInternalName("SnapshotID")]
        [OracleFilterProperty]
        [OracleDisplayNameAttribute("StrProperty_AWRSnapshotSnapshotID_DisplayName")]
        public decimal SnapshotID
        {
            get { return m_vSnapshotID; }
            set { m_vSnapshotID = value; }
        }
        [OracleFilterPropertyInternalName("DatabaseID")]
        [OracleFilterProperty]
        [OracleDisplayNameAttribute("StrProperty_AWRSnapshotDatabaseID_DisplayName")]
        public decimal DatabaseID
        {
            get { return m_vDatabaseID; }
            set { m_vDatabaseID = value; }
        }
        [OracleFilterPropertyInternalName("DatabaseInstance")]
        [OracleFilterProperty]
        [OracleDisplayNameAttribute("StrProperty_AWRSnapshotDatabaseInstance_DisplayName")]
        public decimal DatabaseInstance
        {
            get { return m_vDatabaseInstance; }
            set { m_vDatabaseInstance = value; }
        }
        [OracleFilterPropertyInternalName("BeginIntervalTime")]
        [OracleFilterProperty]
        [OracleDisplayNameAttribute("StrProperty_AWRSnapshotBeginIntervalTime_DisplayName")]
        public DateTime BeginIntervalTime
        {
            get { return m_vBeginIntervalTime; }
            set { m_vBeginIntervalTime = value; }
        }
        [OracleFilterPropertyInternalName("EndIntervalTime")]
        [OracleFilterProperty]
        [OracleDisplayNameAttribute("StrProperty_AWRSnapshotEndIntervalTime_DisplayName")]
        public DateTime EndIntervalTime
        {
            get { return m_vEndIntervalTime; }
            set { m_vEndIntervalTime = value; }
        }
        [OracleFilterPropertyInternalName("SnapLevel")]
        [OracleFilterProperty]
        [OracleDisplayNameAttribute("StrProperty_AWRSnapshotSnapLevel_DisplayName")]
        public string SnapLevel
        {
            get { return m_vSnapLevel; }
            set { m_vSnapLevel = value; }
        }


        #endregion
    }
}
