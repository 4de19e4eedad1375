using System;
using System.Collections;
using System.Data;

using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// This class is used to represent a AWR snapshot object.
    /// </summary>
    public partial class AWRSnapshot : OmoObject,
                               IOracleDrop
    {
		#region Private Members

		private decimal m_snapshotId;
		private decimal m_databaseId;
		private decimal m_databaseInstance;
		private OracleTimeStamp m_beginTime;
		private OracleTimeStamp m_endTime;
		private AWRSnapshotLevel m_level;
        /// <summary>
        /// Shared by every snapshot. It is created by the first constructor that finds it null.
        /// </summary>
        private static AWRSnapshotSQLGenerator m_AWRSnapshotSQLGenerator;
		#endregion //Private Members

		#region Constructors/Destructors

        /// <summary>
		/// Default constructor for AWR snapshot object.
		/// </summary>
        /// <param name="conn">Connection object.</param>
		public AWRSnapshot(Connection conn)
            : base(TypeOfDatabaseObject.AWRSnapshot)
		{
            // A snapshot cannot exist without a connection, because the connection is both its
            // connection and its parent.
            if (conn == null)
            {
                throw new System.ArgumentNullException();
            }

            m_conn = conn;
            m_parent = conn;
            // Snapshots belong to no schema, so the owner and schema stay empty.
            m_ownerSchema = String.Empty;
            m_schema = String.Empty;

            m_snapshotId = 0;
            m_databaseId = 0;
            m_databaseInstance = 0;
            // A new snapshot defaults to the Typical level until Level is set or the row is read
            // back.
            m_level = AWRSnapshotLevel.Typical;

            if (m_AWRSnapshotSQLGenerator == null)
            {
                m_AWRSnapshotSQLGenerator = new AWRSnapshotSQLGenerator();
            }
        }

        #endregion //Constructors/Destructors

        #region Properties

        /// <summary>
        /// Get snapshot identifier of an AWR snapshot.
        /// </summary>
        public decimal SnapshotId
        {
            get
            {
                return m_snapshotId;
            }
        }

        /// <summary>
        /// Get database identifier of an AWR snapshot.
        /// </summary>
        public decimal DatabaseId
        {
            get
            {
                return m_databaseId;
            }
        }

        /// <summary>
        /// Get database instance number of an AWR snapshot.
        /// </summary>
        public decimal DatabaseInstance
        {
            get
            {
                return m_databaseInstance;
            }
        }

		/// <summary>
		/// Get begin time of an AWR snapshot.
		/// </summary>
		public DateTime BeginTime	
		{
			get
			{
                // DateTime.MinValue stands for "no time": the snapshot is not in the database, or
                // the column was null.
                if (m_state == ObjectState.InDatabase && !m_beginTime.IsNull)
                {
                    return m_beginTime.Value;
                }
                else
                {
                    return DateTime.MinValue;
                }
			}
		}

        /// <summary>
        /// Get end time of an AWR snapshot.
        /// </summary>
        public DateTime EndTime
        {
            get
            {
                if (m_state == ObjectState.InDatabase && !m_endTime.IsNull)
                {
                    return m_endTime.Value;
                }
                else
                {
                    return DateTime.MinValue;
                }
            }
        }

        /// <summary>
        /// Get/Set snapshot level of an AWR snapshot.
        /// </summary>
        public AWRSnapshotLevel Level
        {
            get
            {
                return m_level;
            }
            set
            {
                // The level can be chosen only before Create. Once the snapshot is in the database
                // it cannot be changed.
                if (m_state == ObjectState.InDatabase)
                {
                    throw new System.InvalidOperationException();
                }

                m_level = value;
            }
        }
		#endregion //Properties

		#region Public Functions

        /// <summary>
        /// This function initializes the object. The parent and details properties will be set and
        /// state will go from Dormant to Pending/Initialized.
        /// This method should not be called when the object is not in the database.
        /// </summary>
        public override void Initialize()
        {
            // Only snapshots already in the database become initialized. Others stay
            // uninitialized, so DoRefresh and GetBasicProperties keep throwing for them.
            if (m_state == ObjectState.InDatabase)
            {
                m_isInitialized = true;
            }
        }

        /// <summary>
        /// This function reloads all basic properties of an AWR snapshot in cache.
        /// (Most important method).
        /// </summary>
        protected override void DoRefresh()
        {
            // A refresh needs a non-dormant, initialized snapshot, because the query is keyed on
            // m_snapshotId.
            if (m_state == ObjectState.NotInDatabase || !m_isInitialized)
            {
                throw new System.InvalidOperationException();
            }

            OracleDataReader dataReader = null;
            try
            {
                ArrayList oParameters = new ArrayList();
                OracleParameter snapshotIdParam = new OracleParameter(
                    "SNAP_ID",
                    OracleDbType.Decimal,
                    m_snapshotId,
                    ParameterDirection.Input);

                oParameters.Add(snapshotIdParam);

                // Get the new SQL for properties allowed for filtering and or sorting
                string strSQLCmd = ConnectionSQLList.GetAWRSnapshotPropSQL(true);

                dataReader = Utils.Execute(m_conn,
                                           strSQLCmd,
                                           oParameters,
                                           /* i. is update = */true,
                                           /* ii. select first */false,
                                           /* iii. tracing object name */null);

                // No row means the snapshot no longer exists. It is removed from the connection
                // and reset before the error is raised, so callers do not keep a stale entry.
                if (dataReader.Read() == true)
                {
                    FillAWRSnapshotData(dataReader);
                }
                else
                {
                    m_conn.RemoveAWRSnapshot(this);
                    ReInitialize();
                    throw new OmoException(ErrRes.OBJECT_DELETED, Utils.GetQualifiedName(null, null, this.InternalName, false, true));
                }
            }
            catch (OracleException oraEx)
            {
                // Oracle errors are rethrown as OmoException, so callers catch one exception type.
                throw new OmoException(oraEx);
            }
            finally
            {
                // The reader is closed on every path, including after the deleted-snapshot
                // exception.
                if (dataReader != null)
                {
                    dataReader.Close();
                    dataReader.Dispose();
                }
            }
        }

        /// <summary>
        /// This function returns the minimal properties that are used off-line.
        /// Currently, these properties are CreationTime, LastModificationTime, and Status.
        /// </summary>
        /// <param name="dtCreated"> An output parameter to get the creation time of the AWR snapshot </param>
        /// <param name="dtLastModified"> An output parameter to get the last modified time of the AWR snapshot </param>
        /// <param name="status"> An output parameter to indicate the status of the AWR snapshot </param>
        public override void GetBasicProperties(out DateTime dtCreated, out DateTime dtLastModified, out Status status)
        {
            if (m_state == ObjectState.NotInDatabase || !m_isInitialized)
            {
                throw new System.InvalidOperationException();
            }

            OracleDataReader dataReader = null;
            try
            {
                string strSQLCmd = ConnectionSQLList.GetAWRSnapshotBasicPropsSQL();

                ArrayList oParameters = new ArrayList();
                OracleParameter snapshotIdParam = new OracleParameter(
                    "SNAP_ID",
                    OracleDbType.Decimal,
                    m_snapshotId,
                    ParameterDirection.Input);

                oParameters.Add(snapshotIdParam);

                dataReader = Utils.Execute(m_conn,
                                           strSQLCmd,
                                           oParameters,
                                           /* i. is update = */true,
                                           /* ii. select first */false,
                                           /* iii. tracing object name */null);

                if (dataReader.Read() == true)
                {
                    // Creation and last-modified times are both taken from END_INTERVAL_TIME, and
                    // the status is always Valid when a row is found.
                    string endTimeColumn = "END_INTERVAL_TIME";

                    OracleTimeStamp time = dataReader.GetOracleTimeStamp(dataReader.GetOrdinal(endTimeColumn));
                    // A null end time is reported as DateTime.MinValue.
                    dtCreated = time.IsNull ? DateTime.MinValue : time.Value;
                    dtLastModified = dtCreated;
                    status = Status.Valid;
                }
                else
                {
                    // Unlike DoRefresh, a missing row here does not remove the snapshot from the
                    // connection.
                    throw new OmoException(ErrRes.OBJECT_DELETED, Utils.GetQualifiedName(null, this.InternalOwnerSchemaName, this.InternalName, false, true));
                }
            }
            catch (OracleException oraEx)
            {
                throw new OmoException(oraEx);
            }
            finally
            {
                if (dataReader != null)
                {
                    dataReader.Close();
                    dataReader.Dispose();
                }
            }
        }//End of public void GetBasicProperties(..)

        /// <summary>
        /// This function creates a AWR snapshot in the database but does not refresh the connection objects.
        /// </summary>
        public void Create()
        {
            // Create works only on a snapshot that is not yet in the database. Creating it twice
            // throws.
            if (m_state == ObjectState.InDatabase)
            {
                throw new System.InvalidOperationException();
            }

            // The parent connection must be initialized before the snapshot can be registered with
            // it.
            if (m_parent.m_isInitialized == false)
            {
                throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, Utils.GetQualifiedName(null, this.m_parent.InternalOwnerSchemaName, this.m_parent.InternalName, false, true));
            }

            try
            {
                ArrayList AWRSnapshotQueryList = m_AWRSnapshotSQLGenerator.GetCreateSQLs(this);

                String createAWRSnapshot = AWRSnapshotQueryList[0] as String;

                ArrayList parameters = new ArrayList();
                // The new snapshot id is returned through this output parameter.
                OracleParameter snapParam = new OracleParameter("SNAP_ID", OracleDbType.Decimal, ParameterDirection.Output);
                snapParam.DbType = DbType.Decimal;
                parameters.Add(snapParam);

                Utils.ExecuteNonQuery(this.m_conn, createAWRSnapshot, parameters, /*isUpdate*/false);

                // The cast requires the output value to be a .NET decimal. The name is the id's
                // text, so id 1234 gives the name "1234".
                m_snapshotId = (decimal)snapParam.Value;
                m_name = m_snapshotId.ToString();
                // The name is set before the snapshot is added to the connection, so it is present
                // when registered.
                m_conn.AddAWRSnapshot(this);
                m_isInitialized = true;


                // The state changes only after the SQL has run and the snapshot is registered. If
                // the SQL throws, the object stays out of the database.
                m_state = ObjectState.InDatabase;
                m_internalState = InternalObjectState.Database;

            }//End of try.
            catch (OracleException oraEx)
            {
                throw new OmoException(oraEx);
            }
        }//End of public void Create()

        /// <summary>
        /// This function returns the CREATE SQL for the AWR snapshot object.
        /// </summary>
        /// <returns> The CREATE SQL for this AWR snapshot </returns>
        public string GetCreateSQL()
        {
            // Throws only for a snapshot that is in the database but uninitialized. A snapshot
            // never created can still produce its SQL.
            if (!m_isInitialized && m_state == ObjectState.InDatabase)
            {
                throw new System.InvalidOperationException();
            }

            ArrayList AWRSnapshotQueryList = m_AWRSnapshotSQLGenerator.GetCreateSQLs(this);

            String createAWRSnapshot = AWRSnapshotQueryList[0] as String;

            return createAWRSnapshot;
        }//End of public string GetCreateSQL()
        #region IOracleDrop Implementation

        /// <summary>
        /// This function drops a AWR snapshot in the database.
        /// </summary>
        /// <param name="bAppendSchemaName">true - append schema name on drop DDL; otherwise, false.</param>
        public void Drop(bool bAppendSchemaName)
        {
            // Only a snapshot that is in the database can be dropped.
            if (m_state != ObjectState.InDatabase)
            {
                throw new System.InvalidOperationException();
            }

            if (m_parent.m_isInitialized == false)
            {
                throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, Utils.GetQualifiedName(null, this.m_parent.InternalOwnerSchemaName, this.m_parent.InternalName, false, true));
            }

            try
            {
                ArrayList AWRSnapshotQueryList = m_AWRSnapshotSQLGenerator.GetDropSQLs(this);

                String dropAWRSnapshot = AWRSnapshotQueryList[0] as String;

                Utils.ExecuteNonQuery(this.m_conn, dropAWRSnapshot, null, /*isUpdate*/false);
                // The snapshot is removed from the connection and reset only after the drop SQL
                // succeeds. A failed drop leaves it registered.
                m_conn.RemoveAWRSnapshot(this);
                ReInitialize();

            }//End of try.
            catch (OracleException oraEx)
            {
                throw new OmoException(oraEx);
            }
        }//End of public void Drop(bool bAppendSchemaName)


        /// <summary>
        /// This function returns the string containing the drop SQL
        /// </summary>
        /// <param name="bAppendSchemaName">Indicates whether to append schema name on drop DDL</param>
        /// <returns> The DROP SQL </returns>
        public string GetDropSQL(bool bAppendSchemaName)
        {
            // Same rule as GetCreateSQL: only an in-database, uninitialized snapshot is refused.
            if (!m_isInitialized && m_state == ObjectState.InDatabase)
            {
                throw new System.InvalidOperationException();
            }

            ArrayList AWRSnapshotQueryList = m_AWRSnapshotSQLGenerator.GetDropSQLs(this);

            String dropAWRSnapshot = AWRSnapshotQueryList[0] as String;

            return dropAWRSnapshot;
        }//End of public string GetDropSQL(bool bAppendSchemaName)
        #endregion IOracleDrop Implementation

        #endregion //Public Methods

        #region Internal Methods
        /// <summary>
        /// This function fetches all the attributes of the AWR snapshot from a already opened DataReader and populates
        /// the member variables with those values. This function is used only during refresh operation.
        /// </summary>
        /// <param name="dataReader"> An opened dataReader which contains AWR snapshot attributes </param>
        internal void FillAWRSnapshotData(OracleDataReader dataReader)
        {
            // These columns must come back as decimals. A DBNull or another numeric type here
            // makes the unboxing cast throw.
            m_snapshotId = (decimal)dataReader["SNAP_ID"];
            m_databaseId = (decimal)dataReader["DBID"];
            m_databaseInstance = (decimal)dataReader["INSTANCE_NUMBER"];
            m_beginTime = dataReader.GetOracleTimeStamp(dataReader.GetOrdinal("BEGIN_INTERVAL_TIME"));
            m_endTime = dataReader.GetOracleTimeStamp(dataReader.GetOrdinal("END_INTERVAL_TIME"));
            object level = dataReader["SNAP_LEVEL"];
            // A null level falls back to Typical. Otherwise the value is unboxed as a decimal and
            // cast to the enum, so 1 maps to the member whose value is 1.
            m_level = level is DBNull ? AWRSnapshotLevel.Typical : (AWRSnapshotLevel)(decimal)level;
        }
        #endregion //Internal Methods

        #region Report Methods

        public static DataTable GenReportHTML(decimal begin_snapshot, decimal end_snapshot)
        {
            return null;
        }
        public static DataTable GenReportText(decimal begin_snapshot, decimal end_snapshot)
        {
            return null;
        }

        public static DataTable GenDiffReportHTML(decimal begin_snapshot1, decimal end_snapshot1, decimal begin_snapshot2, decimal end_snapshot2)
        {
            return null;
        }
        public static DataTable GenDiffReportText(decimal begin_snapshot1, decimal end_snapshot1, decimal begin_snapshot2, decimal end_snapshot2)
        {
            return null;
        }

        public static DataTable GenSQLReportHTML(decimal begin_snapshot, decimal end_snapshot, string SQLId)
        {
            return null;
        }
        public static DataTable GenSQLReportText(decimal begin_snapshot, decimal end_snapshot, string SQLId)
        {
            return null;
        }

        public static DataTable GenASHReportHTML(DateTime startTime, DateTime endTime, string sessionId, string SQLId, string waitClass, string serviceNameHash, string module, string action, string clientId, string entryPoint)
        {
            return null;
        }
        public static DataTable GenASHReportText(DateTime startTime, DateTime endTime, string sessionId, string SQLId, string waitClass, string serviceNameHash, string module, string action, string clientId, string entryPoint)
        {
            return null;
        }

        public static AWRSnapshotSQLCollection GetTopSQL(decimal begin_snapshot, decimal end_snapshot, string rankingMeasure, bool fUseResultPct, double resultPct, decimal resultLimit)
        {
            return null;
        }
        #endregion //Report Methods

    } //End of public class AWRSnapshot
    /// <summary>
    /// A standard IComparer implementation for comparing AWR snapshots by end time.
    /// </summary>
    public class AWRSnapshotComparer : IComparer
    {
        /// <summary>
        /// Both arguments must be AWRSnapshot instances. Snapshots not in the database compare as
        /// DateTime.MinValue, so they sort first.
        /// </summary>
        public int Compare(object x, object y)
        {
            AWRSnapshot snapshot1 = x as AWRSnapshot;
            AWRSnapshot snapshot2 = y as AWRSnapshot;

            return snapshot1.EndTime.CompareTo(snapshot2.EndTime);
        }
    }   //End of public class AWRSnapshotComparer : IComparer
} //End of namespace Oracle.Management.Omo
