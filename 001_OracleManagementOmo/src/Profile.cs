/*
 * Models a database profile whose kernel and password resource limits are held in two limit
 * objects and turned into CREATE, ALTER and DROP PROFILE statements. The object moves between the
 * NotInDatabase and InDatabase states. Create, Drop and Alter check the state, run their
 * statement, then update the owning Connection's profile collection and the limit objects. A
 * refresh goes through GetDataFromDB, which reloads every limit row for the name and then either
 * re-registers the profile or removes it and reports it deleted. Provider OracleExceptions are
 * rethrown as OmoException, while state errors surface as InvalidOperationException.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Text;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
    public class Profile : OmoObject, IOracleDrop
    {
        /// <summary>
        /// Created together with the profile and kept for its whole life; reloads and drops reset
        /// these objects in place rather than replacing them.
        /// </summary>
        private KernelLimits m_kernelLimits = new KernelLimits();
        private PasswordLimits m_passwordLimits = new PasswordLimits();

        public Profile(Connection conn)
            : base(TypeOfDatabaseObject.Profile)
        {
            m_conn = conn;      // m_conn is OmoObject's field variable
            m_parent = conn;    // m_parent is OmoObject's field variable
        }
        #region Internal Methods
        /// <summary>
        /// Only a profile already in the database can be initialized, and doing so only sets the
        /// flag without loading any data.
        /// </summary>
        public override void Initialize()
        {
            if(m_state!=ObjectState.InDatabase)
                throw new InvalidOperationException();
            m_isInitialized=true;
        }
        /// <summary>
        /// A refresh requires Initialize to have run first, then reloads every limit from the
        /// database.
        /// </summary>
        protected override void DoRefresh()
        {
            if(!IsInitialized)
                throw new InvalidOperationException();
            GetDataFromDB();
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Allowed only for a profile not yet in the database. After the CREATE succeeds, the
        /// profile is added to the owning Connection's profiles before its state switches to
        /// InDatabase.
        /// </summary>
        public void Create()
        {
            try
            {
                if(m_state!=ObjectState.NotInDatabase)
                    throw new InvalidOperationException();
                CheckInitializedForParent();
                string sqlStr = GetCreateSQL(true);
                Utils.ExecuteNonQuery(m_conn, sqlStr, null, true);
                (m_parent as Connection).AddProfile(this);

                ObjectExists(); //Update Object state
            }
            catch (OracleException exp)
            {
                throw new OmoException(exp);
            }
        }

        /// <summary>
        /// After the DROP succeeds, the profile leaves the connection's collection and ReInitialize
        /// clears its limits and base attributes.
        /// </summary>
        public void Drop(bool bAppendSchemaName)
        {
            try
            {
                if(m_state==ObjectState.NotInDatabase)
                    throw new InvalidOperationException();
                CheckInitializedForParent();
                string sqlStr = ConstructDropSQL(true);
                Utils.ExecuteNonQuery(m_conn, sqlStr, null, true);
                (m_parent as Connection).RemoveProfile(this);
                ReInitialize(); //Clear attributes
            }
            catch (OracleException exp)
            {
                throw new OmoException(exp);
            }
        }

        public void Alter()
        {
            try
            {
                if (m_state == ObjectState.NotInDatabase)
                    throw new InvalidOperationException();
                CheckInitializedForParent();
                string sqlStr = GetAlterSQL(true);
                // An empty string from GetAlterSQL means no limit changed, so nothing is sent and
                // the state is left as it is.
                if (sqlStr.Length != 0)
                {
                    Utils.ExecuteNonQuery(m_conn, sqlStr, null, true);
                    ObjectExists(); //Update Object state
                }
            }
            catch (OracleException exp)
            {
                throw new OmoException(exp);
            }
        }

        /// <summary>
        /// The public variants pass throwException as false, so a missing name is not checked when
        /// only the text is wanted.
        /// </summary>
        public string GetCreateSQL()
        {
            return GetCreateSQL(false);
        }
        public string GetAlterSQL()
        {
            return GetAlterSQL(false);
        }
        public string GetDropSQL(bool bAppendSchemaName)
        {
            return ConstructDropSQL(false);
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// throwException controls only the name check; the statement itself always uses
        /// InternalName.
        /// </summary>
        private string ConstructDropSQL(bool throwException)
        {

            if (throwException)
            {
                Utils.CheckStringParam("Name", m_name);
            }

            string str = "DROP PROFILE " + InternalName;

            return str;
        }
        private string GetCreateSQL(bool throwException)
        {
            if (throwException)
            {
                Utils.CheckStringParam("Name", m_name);
            }
            string passLimits = m_passwordLimits.GetCreateLimitStrings();
            string kernelLimits = m_kernelLimits.GetCreateLimitStrings();

            // When one limit set is empty, its slot becomes empty text and the statement keeps a
            // double space, which SQL ignores.
            string sql = "CREATE PROFILE <NAME> LIMIT <KERNELLIMIT> <PASSWORDLIMIT>";
            
            StringBuilder strBld = new StringBuilder();
            strBld.Append(sql);
            strBld.Replace("<NAME>", InternalName);
            strBld.Replace("<KERNELLIMIT>", kernelLimits);
            strBld.Replace("<PASSWORDLIMIT>", passLimits);
            return strBld.ToString();

        }
        private string GetAlterSQL(bool throwException)
        {
            if (throwException)
            {
                Utils.CheckStringParam("Name", m_name);
            }
            string passLimits = m_passwordLimits.GetAlterLimitStrings();
            string kernelLimits = m_kernelLimits.GetAlterLimitStrings();
            // The ALTER statement is built only when at least one of the two limit sets returns
            // alter text.
            if (kernelLimits.Length != 0 || passLimits.Length != 0)
            {
                string sql = "ALTER PROFILE <NAME> LIMIT <KERNELLIMIT> <PASSWORDLIMIT>";

                StringBuilder strBld = new StringBuilder();
                strBld.Append(sql);
                strBld.Replace("<NAME>", InternalName);
                strBld.Replace("<KERNELLIMIT>", kernelLimits);
                strBld.Replace("<PASSWORDLIMIT>", passLimits);
                return strBld.ToString();
            }
            else
            {
                //Nothing changed
                return string.Empty;
            }
        }
        public KernelLimits KernelLimit
        {
            get { return m_kernelLimits; }
        }
        public PasswordLimits PasswordLimit
        {
            get { return m_passwordLimits; }
        }
        internal void InitAtributes()
        {
            m_kernelLimits.InitializeAllLimits();
            m_passwordLimits.InitializeAllLimits();
        }
        /// <summary>
        /// Each row carries one limit. RESOURCE_TYPE picks the kernel or password set, compared
        /// case-insensitively. RESOURCE_NAME and LIMIT are trimmed and upper-cased, and a null
        /// LIMIT is passed on as empty. A null or unrecognised RESOURCE_TYPE raises
        /// OMO_INTERNAL_ERR, and m_name is overwritten from PROFILE on every row.
        /// </summary>
        internal void ReadProfileInfo(OracleDataReader reader)
        {
            m_name = reader["PROFILE"] as string;

            object objRes = reader["RESOURCE_TYPE"];
            if (!(objRes is DBNull))
            {
                string resource = ((string)objRes).Trim();
                string limitType;
                string limitName = string.Empty;

                objRes = reader["RESOURCE_NAME"];
                limitType = ((string)objRes).Trim().ToUpper();
                objRes = reader["LIMIT"];
                if (!(objRes is DBNull))
                    limitName = ((string)objRes).Trim().ToUpper();

                if (string.Compare(resource, "KERNEL", true) == 0)
                {
                    m_kernelLimits.SetKernelLimit(limitType, limitName);
                }
                else if (string.Compare(resource, "PASSWORD", true) == 0)
                {
                    m_passwordLimits.SetPasswordLimit(limitType, limitName);
                }
                else
                {
                    throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
                }
            }
            else
            {
                throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
            }
        }
        void GetDataFromDB()
        {
            string sqlStr = ConnectionSQLList.GetProfileSQL(true);
            OracleDataReader dataReader = null;
            try
            {
                // Saved before any row is read because ReadProfileInfo replaces m_name from the
                // PROFILE column; this earlier value is the one passed to ReplaceInHash.
                string profileName = m_name;
                ArrayList paramList = new ArrayList();
                OracleParameter name = new OracleParameter("NAME", OracleDbType.Varchar2,
                                                              m_name, ParameterDirection.Input);

                paramList.Add(name);

                dataReader = Utils.Execute(m_conn, sqlStr, paramList, true, false, null);

                // The limits are reset before the loop so that only the rows from this read make
                // up the result.
                InitAtributes();
                bool recordFetched = false;
                while (dataReader.Read())
                {
                    ReadProfileInfo(dataReader);
                    recordFetched = true;
                }

                // No rows means the profile no longer exists, so ObjectNotExists clears it,
                // removes it from the connection and throws OBJECT_DELETED.
                if (!recordFetched)
                {
                    //Object doesnt exists.
                    ObjectNotExists(true);
                }
                else
                {
                    //Move Member's hashtable.
                    (m_parent as Connection).GetProfiles(false).ReplaceInHash(null, profileName, this);
                    ObjectExists();
                }
            }
            catch (OracleException err)
            {
                throw new OmoException(err);
            }
            finally
            {
                if (dataReader != null)
                    dataReader.Dispose();
            }
        }

        /// <summary>
        /// Clears the attributes and removes the profile from the connection; throwException
        /// decides whether OBJECT_DELETED is thrown afterwards.
        /// </summary>
        internal void ObjectNotExists(bool throwException)
        {
            ReInitialize();
            (m_parent as Connection).RemoveProfile(this);

            if (throwException)
            {
                string[] strList = { Utils.GetQualifiedName(null, InternalOwnerSchemaName, InternalName, false, true) };
                throw new OmoException(ErrRes.OBJECT_DELETED, strList);
            }
        }
        /// <summary>
        /// Marks the profile as present and initialized, then calls ObjectExistsInDB so that both
        /// limit sets record that the profile exists.
        /// </summary>
        internal void ObjectExists()
        {
            m_state = ObjectState.InDatabase;
            m_internalState = InternalObjectState.Database;
            m_isInitialized = true;
            ObjectExistsInDB();
        }
        /// <summary>
        /// The limits are reset before the base attributes, so both levels are cleared together.
        /// </summary>
        internal override void ReInitialize()
        {
            m_kernelLimits.ReInitializeAllLimits();
            m_passwordLimits.ReInitializeAllLimits();

            base.ReInitialize();
        }
        internal void ObjectExistsInDB()
        {
            m_passwordLimits.ObjectExistsInDB();
            m_kernelLimits.ObjectExistsInDB();
        }
        #endregion

    }
}
