/*
 * Represents an Oracle database role and lets callers create, alter, drop and refresh it through
 * the shared connection. Property setters change a current attribute set, and before each change
 * they hand the Modified state to SaveDBAttributes. After a successful ALTER, the current
 * attributes are cloned into a second set that records what the database holds. Assigned roles,
 * system privileges and object privileges are each loaded lazily on first access while the role is
 * in the database, and each keeps its own fetched flag. Every query first tries the DBA dictionary
 * views and, on Oracle error 942, switches the instance permanently to the non-DBA views until
 * ReInitialize resets it.
 */
namespace Oracle.Management.Omo
{
    using Oracle.DataAccess.Client;
    using System;
    using System.Collections;
    using System.Data;

    public partial class Role : OmoObject, IOracleDrop
    {
        /// <summary>
        /// Working copy of the role's attributes; setters and FillRoleAttributes write here, and
        /// the SQL generator reads it through GetCurrentConstraintAttributes.
        /// </summary>
        internal RoleAttributes m_currAttributes;
        /// <summary>
        /// Snapshot of the attributes as last applied by Alter; it is null until CloneAttributes
        /// runs, and InitAttributes sets it back to null.
        /// </summary>
        internal RoleAttributes m_dbAttributes;
        /// <summary>
        /// Cached roles granted to this role, held as Privilege entries; it is filled only by
        /// FillRoleRoles and is valid only while m_bRolesFetched is true.
        /// </summary>
        private ArrayList m_arrRoles;
        private bool m_bObjPrivsFetched;
        private bool m_bRolesFetched;
        private bool m_bSysPrivsFetched;
        /// <summary>
        /// Shared by every Role instance and created lazily by the first constructor call, so Alter
        /// and Create SQL always go through one generator.
        /// </summary>
        private static RoleSQLGenerator m_roleSQLGenerator;
        private PrivilegeSet m_privilegeSet;
        /// <summary>
        /// Starts true so the first query of each kind tries the DBA views; it is cleared on error
        /// 942 and stays false for later queries until ReInitialize sets it again.
        /// </summary>
        private bool m_useDBA = true;

        /// <summary>
        /// A new role belongs to the connection, which is both its connection and its parent, and
        /// has no schema; it starts with empty attribute, role and privilege containers.
        /// </summary>
        public Role(Connection conn) : base(TypeOfDatabaseObject.Role)
        {
            this.m_conn = conn;
            this.m_parent = conn;
            this.m_ownerSchema = string.Empty;
            this.m_schema = string.Empty;
            this.m_currAttributes = new RoleAttributes();
            this.m_arrRoles = new ArrayList();
            this.m_privilegeSet = new PrivilegeSet();
            if (m_roleSQLGenerator == null)
            {
                m_roleSQLGenerator = new RoleSQLGenerator();
            }
        }

        /// <summary>
        /// Allowed only for an initialized role that is in the database and not internally marked
        /// Dropped, and only while the parent connection is initialized.
        /// </summary>
        public void Alter()
        {
            if ((this.m_state != ObjectState.InDatabase) || !this.m_isInitialized)
            {
                throw new InvalidOperationException();
            }
            if (!this.m_parent.m_isInitialized)
            {
                throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, new string[] { Utils.GetQualifiedName(null, this.m_parent.InternalOwnerSchemaName, this.m_parent.InternalName, false, true) });
            }
            if (this.m_internalState == InternalObjectState.Dropped)
            {
                throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
            }
            try
            {
                // The true argument is passed as checkRequired to the generator; an empty result
                // means nothing differs, so the role is marked as matching the database without
                // running any statement.
                string sql = this.GetAlterSQL(true);
                if (0 == sql.Length)
                {
                    this.m_internalState = InternalObjectState.Database;
                }
                else
                {
                    // A password-authenticated role with a null or empty password goes to
                    // Utils.CheckStringParam for validation before the ALTER is sent.
                    if (AuthenticationType.Password == this.AuthenticationType)
                    {
                        if ((this.m_currAttributes.m_password == null) || (0 == this.m_currAttributes.m_password.Length))
                        {
                            Utils.CheckStringParam("Password", this.m_currAttributes.m_password);
                        }
                    }
                    Utils.ExecuteNonQuery(this.m_conn, sql, null, false);
                    // The snapshot is refreshed only after the statement succeeds, so a failed
                    // ALTER leaves the old snapshot and the Modified state in place.
                    this.CloneAttributes();
                    this.m_internalState = InternalObjectState.Database;
                }
            }
            catch (OracleException exc)
            {
                throw new OmoException(exc);
            }
        }

        /// <summary>
        /// Setting a new value records the Modified state through SaveDBAttributes first; setting
        /// the same value changes nothing.
        /// </summary>
        public bool AuthenticationRequired
        {
            get
            {
                return this.m_currAttributes.m_authRequired;
            }
            set
            {
                // A role that is in the database must be initialized before it can be edited; a
                // role not yet created can be edited freely.
                if ((this.m_state == ObjectState.InDatabase) && !this.m_isInitialized)
                {
                    throw new InvalidOperationException();
                }
                if (this.m_currAttributes.m_authRequired != value)
                {
                    this.SaveDBAttributes(InternalObjectState.Modified);
                    this.m_currAttributes.m_authRequired = value;
                }
            }
        }

        /// <summary>
        /// The values read from the database are External, Global, Password and None, taken from
        /// the PASSWORD_REQUIRED column; a Password type makes Create and Alter validate the
        /// password.
        /// </summary>
        public AuthenticationType AuthenticationType
        {
            get
            {
                return this.m_currAttributes.m_authenticationType;
            }
            set
            {
                if ((this.m_state == ObjectState.InDatabase) && !this.m_isInitialized)
                {
                    throw new InvalidOperationException();
                }
                if (this.m_currAttributes.m_authenticationType != value)
                {
                    this.SaveDBAttributes(InternalObjectState.Modified);
                    this.m_currAttributes.m_authenticationType = value;
                }
            }
        }

        /// <summary>
        /// For a role in the database, the first read runs FetchRoleRoles and later reads return
        /// the cached list; for a role not yet created, the local list is returned and no query
        /// runs.
        /// </summary>
        public ArrayList AssignedRoles
        {
            get
            {
                if (this.m_state == ObjectState.InDatabase)
                {
                    if (!this.m_isInitialized)
                    {
                        throw new InvalidOperationException();
                    }
                    if (!this.m_bRolesFetched)
                    {
                        this.FetchRoleRoles();
                    }
                }
                return this.m_arrRoles;
            }
        }

        /// <summary>
        /// Copies the current attributes into m_dbAttributes, so the two sets can be compared
        /// afterwards.
        /// </summary>
        protected override void CloneAttributes()
        {
            this.m_dbAttributes = this.m_currAttributes.Clone();
        }

        /// <summary>
        /// Name and, for password authentication, the password are validated before any SQL is
        /// built, so a bad setup never reaches the database.
        /// </summary>
        public void Create()
        {
            if (this.m_state == ObjectState.InDatabase)
            {
                throw new InvalidOperationException();
            }
            if (!this.m_parent.m_isInitialized)
            {
                throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, new string[] { Utils.GetQualifiedName(null, this.m_parent.InternalOwnerSchemaName, this.m_parent.InternalName, false, true) });
            }
            Utils.CheckStringParam("Name", this.m_name);
            if (AuthenticationType.Password == this.AuthenticationType)
            {
                if ((this.m_currAttributes.m_password == null) || (0 == this.m_currAttributes.m_password.Length))
                {
                    Utils.CheckStringParam("Password", this.m_currAttributes.m_password);
                }
            }
            try
            {
                string sql = this.GetCreateSQL(true);
                Utils.ExecuteNonQuery(this.m_conn, sql, null, false);
                // Only after the CREATE succeeds does the object become initialized and in the
                // database, and then it is registered in the connection's role collection.
                this.m_isInitialized = true;
                this.m_state = ObjectState.InDatabase;
                this.m_internalState = InternalObjectState.Database;
                this.m_conn.AddRole(this);
            }
            catch (OracleException exc)
            {
                throw new OmoException(exc);
            }
        }

        /// <summary>
        /// The state check matches GetAlterSQL, but the drop statement comes from a static
        /// RoleSQLGenerator method and not from the shared instance.
        /// </summary>
        internal string ConstructDropSQL(bool checkRequired)
        {
            if ((this.m_state == ObjectState.InDatabase) && !this.m_isInitialized)
            {
                throw new InvalidOperationException();
            }
            return RoleSQLGenerator.GetDropSQL(this, checkRequired);
        }

        /// <summary>
        /// Has the same preconditions as Alter; after a successful DROP the object goes back to the
        /// new, uninitialized state and is removed from the connection's roles.
        /// </summary>
        public void Drop(bool bAppendSchemaName)
        {
            if ((this.m_state != ObjectState.InDatabase) || !this.m_isInitialized)
            {
                throw new InvalidOperationException();
            }
            if (!this.m_parent.m_isInitialized)
            {
                throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, new string[] { Utils.GetQualifiedName(null, this.m_parent.InternalOwnerSchemaName, this.m_parent.InternalName, false, true) });
            }
            if (this.m_internalState == InternalObjectState.Dropped)
            {
                throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
            }
            try
            {
                string sql = this.ConstructDropSQL(true);
                Utils.ExecuteNonQuery(this.m_conn, sql, null, false);
                // ReInitialize also sets m_useDBA back to true, so if the object is created again
                // its queries retry the DBA views first.
                this.ReInitialize();
                this.m_conn.RemoveRole(this);
            }
            catch (OracleException exc)
            {
                throw new OmoException(exc);
            }
        }

        /// <summary>
        /// The cache is cleared before the query, so on failure it stays empty with
        /// m_bObjPrivsFetched false, and the next access tries again.
        /// </summary>
        internal void FetchObjectPrivileges()
        {
            OracleDataReader reader = null;
            this.m_privilegeSet.ClearObjectPrivileges();
            try
            {
                ArrayList parameters = new ArrayList();
                parameters.Add(new OracleParameter("NAME", OracleDbType.Varchar2, this.m_name, ParameterDirection.Input));
                if (this.m_useDBA)
                {
                    try
                    {
                        // Tries the DBA variant first. Oracle error 942 (table or view does not
                        // exist) switches to the non-DBA variant below, and any other Oracle error
                        // is rethrown and then wrapped by the outer catch.
                        string sql = ConnectionSQLList.GetRoleObjectPrivsSQL(this.m_useDBA, true);
                        reader = Utils.Execute(this.m_conn, sql, parameters, true, false);
                    }
                    catch (OracleException exc1)
                    {
                        if (reader != null)
                        {
                            reader.Dispose();
                            reader = null;
                        }
                        if ((942 == exc1.Number) && this.m_useDBA)
                        {
                            this.m_useDBA = false;
                        }
                        else
                        {
                            throw exc1;
                        }
                    }
                }
                // Runs when the DBA attempt failed with 942 just now or when an earlier query
                // already switched the flag, so only one non-DBA query is issued.
                if (!this.m_useDBA)
                {
                    string sql2 = ConnectionSQLList.GetRoleObjectPrivsSQL(false, true);
                    reader = Utils.Execute(this.m_conn, sql2, parameters, true, false);
                }
                // Each row adds one object privilege; with no rows the set stays empty, and it
                // still counts as fetched.
                while (reader.Read())
                {
                    this.FillObjectPrivilege(reader);
                }
                this.m_bObjPrivsFetched = true;
            }
            catch (OracleException exc2)
            {
                throw new OmoException(exc2);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                    reader = null;
                }
            }
        }

        /// <summary>
        /// Follows the same DBA-first, non-DBA-on-942 pattern as FetchObjectPrivileges, but fills
        /// m_arrRoles through FillRoleRoles.
        /// </summary>
        internal void FetchRoleRoles()
        {
            OracleDataReader reader = null;
            // Cleared before querying, so a failed fetch leaves an empty list with m_bRolesFetched
            // false and the next access retries.
            this.m_arrRoles.Clear();
            try
            {
                ArrayList parameters = new ArrayList();
                parameters.Add(new OracleParameter("NAME", OracleDbType.Varchar2, this.m_name, ParameterDirection.Input));
                if (this.m_useDBA)
                {
                    try
                    {
                        string sql = ConnectionSQLList.GetRoleRolesSQL(this.m_useDBA, true);
                        reader = Utils.Execute(this.m_conn, sql, parameters, true, false);
                    }
                    catch (OracleException exc1)
                    {
                        if (reader != null)
                        {
                            reader.Dispose();
                            reader = null;
                        }
                        if ((942 == exc1.Number) && this.m_useDBA)
                        {
                            this.m_useDBA = false;
                        }
                        else
                        {
                            throw exc1;
                        }
                    }
                }
                if (!this.m_useDBA)
                {
                    string str2 = ConnectionSQLList.GetRoleRolesSQL(false, true);
                    reader = Utils.Execute(this.m_conn, str2, parameters, true, false);
                }
                while (reader.Read())
                {
                    this.FillRoleRoles(reader);
                }
                this.m_bRolesFetched = true;
            }
            catch (OracleException exc2)
            {
                throw new OmoException(exc2);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                    reader = null;
                }
            }
        }

        /// <summary>
        /// Follows the same DBA-first, fallback-on-942 pattern; the rows fill the system-privilege
        /// part of m_privilegeSet and set m_bSysPrivsFetched.
        /// </summary>
        internal void FetchSystemPrivileges()
        {
            OracleDataReader reader = null;
            this.m_privilegeSet.ClearSystemPrivileges();
            try
            {
                ArrayList parameters = new ArrayList();
                parameters.Add(new OracleParameter("NAME", OracleDbType.Varchar2, this.m_name, ParameterDirection.Input));
                if (this.m_useDBA)
                {
                    try
                    {
                        string sql = ConnectionSQLList.GetRoleSysPrivsSQL(this.m_useDBA, true);
                        reader = Utils.Execute(this.m_conn, sql, parameters, true, false);
                    }
                    catch (OracleException exc1)
                    {
                        if (reader != null)
                        {
                            reader.Dispose();
                            reader = null;
                        }
                        if ((942 == exc1.Number) && this.m_useDBA)
                        {
                            this.m_useDBA = false;
                        }
                        else
                        {
                            throw exc1;
                        }
                    }
                }
                if (!this.m_useDBA)
                {
                    string sql = ConnectionSQLList.GetRoleSysPrivsSQL(false, true);
                    reader = Utils.Execute(this.m_conn, sql, parameters, true, false);
                }
                while (reader.Read())
                {
                    this.FillSystemPivilege(reader);
                }
                this.m_bSysPrivsFetched = true;
            }
            catch (OracleException exc2)
            {
                throw new OmoException(exc2);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                    reader = null;
                }
            }
        }

        /// <summary>
        /// Maps one object-privilege row; a DBNull ADMIN_OPTION counts as not grantable, and only
        /// the exact string "YES" counts as grantable, since it is not trimmed here.
        /// </summary>
        internal void FillObjectPrivilege(OracleDataReader reader)
        {
            bool isGrantable = false;
            string schemaName = reader["OBJECT_SCHEMA"] as string;
            string name = reader["OBJECTNAME"] as string;
            string str3 = reader["PRIVILEGE"] as string;
            object obj2 = reader["ADMIN_OPTION"];
            if (!(obj2 is DBNull))
            {
                isGrantable = (obj2 as string).Equals("YES");
            }
            this.m_privilegeSet.AddObjectPrivilege(schemaName, name, str3, isGrantable);
        }

        /// <summary>
        /// Always sets the name from ROLE. The authentication columns are read only from the DBA
        /// query, so after a non-DBA refresh the attributes keep the defaults InitAttributes set.
        /// </summary>
        internal void FillRoleAttributes(OracleDataReader reader, bool useDba)
        {
            this.m_name = reader["ROLE"] as string;
            if (useDba)
            {
                object obj2 = reader["PASSWORD_REQUIRED"];
                if (!(obj2 is DBNull))
                {
                    string passwordRequired = obj2 as string;
                    // A value other than the four listed leaves the authentication type unchanged,
                    // and during DoRefresh that is None because InitAttributes ran first.
                    switch (passwordRequired)
                    {
                        case "EXTERNAL":
                            this.m_currAttributes.m_authenticationType = AuthenticationType.External;
                            break;
                        case "GLOBAL":
                            this.m_currAttributes.m_authenticationType = AuthenticationType.Global;
                            break;
                        case "YES":
                            this.m_currAttributes.m_authenticationType = AuthenticationType.Password;
                            break;
                        case "NO":
                            this.m_currAttributes.m_authenticationType = AuthenticationType.None;
                            break;
                    }
                    // Derived rather than read: for example, "GLOBAL" gives Global and so true,
                    // and "NO" gives None and so false.
                    this.m_currAttributes.m_authRequired = this.m_currAttributes.m_authenticationType != AuthenticationType.None;
                }
            }
        }

        /// <summary>
        /// ADMIN_OPTION is trimmed before the comparison, so " YES " counts as grantable; rows
        /// whose GRANTED_ROLE is null or empty are skipped.
        /// </summary>
        internal void FillRoleRoles(OracleDataReader reader)
        {
            bool isGrantable = false;
            string name = reader["GRANTED_ROLE"] as string;
            object obj2 = reader["ADMIN_OPTION"];
            if (!(obj2 is DBNull) && (obj2 as string).Trim().Equals("YES"))
            {
                isGrantable = true;
            }
            if ((name != null) && (name.Length != 0))
            {
                this.m_arrRoles.Add(new Privilege(name, isGrantable));
            }
        }

        /// <summary>
        /// A null or DBNull ADMIN_OPTION gives a non-grantable entry; the privilege name is stored
        /// as read.
        /// </summary>
        internal void FillSystemPivilege(OracleDataReader reader)
        {
            bool isGrantable = false;
            string privilegeName = reader["PRIVILEGE"] as string;
            object obj2 = reader["ADMIN_OPTION"];
            if (!(obj2 is DBNull))
            {
                isGrantable = (obj2 as string).Equals("YES");
            }
            else
            {
                isGrantable = false;
            }
            this.m_privilegeSet.AddSystemPrivilege(privilegeName, isGrantable);
        }

        /// <summary>
        /// The true variant is used by Alter and the public overload passes false; the flag is
        /// handed to the generator unchanged.
        /// </summary>
        internal string GetAlterSQL(bool checkRequired)
        {
            if ((this.m_state == ObjectState.InDatabase) && !this.m_isInitialized)
            {
                throw new InvalidOperationException();
            }
            return m_roleSQLGenerator.GetAlterSQL(this, checkRequired);
        }

        public string GetAlterSQL()
        {
            return this.GetAlterSQL(false);
        }

        /// <summary>
        /// Only checks that a role with this name exists and throws OBJECT_DELETED when the query
        /// returns no row; it loads no attributes.
        /// </summary>
        public void GetBasicProperties()
        {
            OracleDataReader reader = null;
            ArrayList parameters = new ArrayList();
            parameters.Add(new OracleParameter("name", OracleDbType.Varchar2, this.m_name, ParameterDirection.Input));
            // The try has no OracleException catch, so any error other than 942 reaches the caller
            // as the driver's own exception.
            try
            {
                if (this.m_useDBA)
                {
                    try
                    {
                        string sql = ConnectionSQLList.GetRoleExistsSQL(true);
                        reader = Utils.Execute(this.m_conn, sql, parameters, true, false);
                    }
                    catch (OracleException exc1)
                    {
                        if (reader != null)
                        {
                            reader.Dispose();
                            reader = null;
                        }
                        if ((942 == exc1.Number) && this.m_useDBA)
                        {
                            this.m_useDBA = false;
                        }
                        else
                        {
                            throw exc1;
                        }
                    }
                }
                if (!this.m_useDBA)
                {
                    string sql = ConnectionSQLList.GetRoleExistsSQL(false);
                    reader = Utils.Execute(this.m_conn, sql, parameters, true, false);
                }
                if (!reader.Read())
                {
                    string[] args = new string[] { base.Name };
                    throw new OmoException(ErrRes.OBJECT_DELETED, args);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                    reader = null;
                }
            }
        }

        public string GetCreateSQL()
        {
            return this.GetCreateSQL(false);
        }

        internal string GetCreateSQL(bool checkRequired)
        {
            return m_roleSQLGenerator.GetCreateSQL(this, checkRequired);
        }

        /// <summary>
        /// The schema flag is not used; callers get the unchecked form of the statement that Drop
        /// runs.
        /// </summary>
        public string GetDropSQL(bool bAppendSchemaName)
        {
            return this.ConstructDropSQL(false);
        }

        /// <summary>
        /// Returns the live attribute object, not a copy, so changes made through it bypass
        /// SaveDBAttributes.
        /// </summary>
        internal RoleAttributes GetCurrentConstraintAttributes()
        {
            return this.m_currAttributes;
        }

        /// <summary>
        /// Can be null before the first successful Alter or after InitAttributes.
        /// </summary>
        internal RoleAttributes GetOriginalConstraintAttributes()
        {
            return this.m_dbAttributes;
        }

        /// <summary>
        /// Lazily loads object privileges for a role in the database, then lets the privilege set
        /// select the entries that match strObject.
        /// </summary>
        public ArrayList GetObjectPrivileges(string strObject)
        {
            if (this.m_state == ObjectState.InDatabase)
            {
                if (!this.m_isInitialized)
                {
                    throw new InvalidOperationException();
                }
                if (!this.m_bObjPrivsFetched)
                {
                    this.FetchObjectPrivileges();
                }
            }
            return this.m_privilegeSet.GetObjectPrivileges(strObject);
        }

        public ArrayList GetObjectPrivilegesSQL()
        {
            if (this.m_state == ObjectState.InDatabase)
            {
                if (!this.m_isInitialized)
                {
                    throw new InvalidOperationException();
                }
                if (!this.m_bObjPrivsFetched)
                {
                    this.FetchObjectPrivileges();
                }
            }
            // The statements are built from the cached set for this role's internal name; for a
            // role not yet created, only privileges added locally are included.
            return this.m_privilegeSet.GetObjectPrivilegeSql(this.InternalName);
        }

        /// <summary>
        /// Rebuilds GRANT-style statements for the assigned roles. The roles are split by admin
        /// option, so at most two statements come back: with A grantable and B and C not, the
        /// result is one statement for [A] with the flag true and one for [B, C] with the flag
        /// false.
        /// </summary>
        public ArrayList GetRolesSQL()
        {
            if (this.m_state == ObjectState.InDatabase)
            {
                if (!this.m_isInitialized)
                {
                    throw new InvalidOperationException();
                }
                if (!this.m_bRolesFetched)
                {
                    this.FetchRoleRoles();
                }
            }
            ArrayList list = new ArrayList();
            ArrayList roleOrUserNames = new ArrayList();
            // The grantee list holds only this role's internal name.
            roleOrUserNames.Add(this.InternalName);
            ArrayList list3 = new ArrayList();
            ArrayList list4 = new ArrayList();
            // AssignedRoles repeats the fetch check, but because the block above has already run,
            // reading it here does not query again.
            foreach (Privilege privilege in this.AssignedRoles)
            {
                if (privilege.IsGrantable)
                {
                    list3.Add(privilege.Name);
                }
                else
                {
                    list4.Add(privilege.Name);
                }
            }
            // An empty group produces no statement, so a role with no assigned roles gives an
            // empty list.
            if (list3.Count > 0)
            {
                list.Add(PrivilegeSet.s_grantRevokeSqlGenerator.GetGrantRevokeRolesSystemPrivsSQL(false, list3, roleOrUserNames, true));
            }
            if (list4.Count > 0)
            {
                list.Add(PrivilegeSet.s_grantRevokeSqlGenerator.GetGrantRevokeRolesSystemPrivsSQL(false, list4, roleOrUserNames, false));
            }
            return list;
        }

        /// <summary>
        /// Returns the system privileges from the set, loading them once per refresh when the role
        /// is in the database.
        /// </summary>
        public ArrayList GetSystemPrivileges()
        {
            if (this.m_state == ObjectState.InDatabase)
            {
                if (!this.m_isInitialized)
                {
                    throw new InvalidOperationException();
                }
                if (!this.m_bSysPrivsFetched)
                {
                    this.FetchSystemPrivileges();
                }
            }
            return this.m_privilegeSet.GetSystemPrivileges();
        }

        /// <summary>
        /// Builds the statements from the cached system privileges for this role's internal name,
        /// fetching them first if needed.
        /// </summary>
        public ArrayList GetSystemPrivilegesSQL()
        {
            if (this.m_state == ObjectState.InDatabase)
            {
                if (!this.m_isInitialized)
                {
                    throw new InvalidOperationException();
                }
                if (!this.m_bSysPrivsFetched)
                {
                    this.FetchSystemPrivileges();
                }
            }
            return this.m_privilegeSet.GetSystemPrivilegeSql(this.InternalName);
        }

        /// <summary>
        /// Only marks the object as initialized and runs no query; attributes are filled by
        /// DoRefresh and the lists by the lazy fetches.
        /// </summary>
        public override void Initialize()
        {
            this.m_isInitialized = true;
            return;
        }

        /// <summary>
        /// Resets everything a refresh reloads. The current attributes go back to defaults, the
        /// snapshot is dropped, and all three caches are cleared with their flags, so the next
        /// access queries again.
        /// </summary>
        protected internal void InitAttributes()
        {
            this.m_currAttributes.InitAttributes();
            if (this.m_dbAttributes != null)
            {
                this.m_dbAttributes = null;
            }
            this.m_arrRoles.Clear();
            this.m_bRolesFetched = false;
            this.m_privilegeSet.RemoveAllPrivileges();
            this.m_bSysPrivsFetched = false;
            this.m_bObjPrivsFetched = false;
        }

        /// <summary>
        /// The password wrapped in double quotes, for use as a quoted token by the SQL generator.
        /// </summary>
        internal string InternalPassword
        {
            get
            {
                return ("\"" + this.m_currAttributes.m_password + "\"");
            }
        }

        /// <summary>
        /// Puts the object back in the new, not-in-database state, so Create can be called again;
        /// the cached lists are left as they are.
        /// </summary>
        internal override void ReInitialize()
        {
            this.m_state = ObjectState.NotInDatabase;
            this.m_internalState = InternalObjectState.New;
            this.m_isInitialized = false;
            this.m_useDBA = true;
        }

        /// <summary>
        /// InitAttributes runs before the query, so if it fails the object is left with default
        /// attributes and empty caches instead of stale values.
        /// </summary>
        protected override void DoRefresh()
        {
            if ((this.m_state != ObjectState.InDatabase) || !this.m_isInitialized)
            {
                throw new InvalidOperationException();
            }
            this.InitAttributes();
            ArrayList parameters = new ArrayList();
            parameters.Add(new OracleParameter("NAME", OracleDbType.Varchar2, this.m_name, ParameterDirection.Input));
            OracleDataReader reader = null;
            try
            {
                if (this.m_useDBA)
                {
                    try
                    {
                        string sql = ConnectionSQLList.GetRolePropSQL(this.m_useDBA, true);
                        reader = Utils.Execute(this.m_conn, sql, parameters, true, false);
                    }
                    catch (OracleException exc1)
                    {
                        if (reader != null)
                        {
                            reader.Dispose();
                            reader = null;
                        }
                        if ((942 == exc1.Number) && this.m_useDBA)
                        {
                            this.m_useDBA = false;
                        }
                        else
                        {
                            throw exc1;
                        }
                    }
                }
                if (!this.m_useDBA)
                {
                    // Here m_useDBA is already false, so this picks the non-DBA variant, the same
                    // as the fallback in the other fetch methods.
                    string sql = ConnectionSQLList.GetRolePropSQL(this.m_useDBA, true);
                    reader = Utils.Execute(this.m_conn, sql, parameters, true, false);
                }
                // Stays true only when the query returns no rows, which means the role no longer
                // exists.
                bool flag = true;
                while (reader.Read())
                {
                    this.FillRoleAttributes(reader, this.m_useDBA);
                    flag = false;
                }
                // A role that has disappeared is taken out of the connection's collection, reset
                // to the new state, and reported as OBJECT_DELETED with its quoted name.
                if (flag)
                {
                    this.m_conn.RemoveRole(this);
                    this.ReInitialize();
                    string[] args = new string[1];
                    args[0] = Utils.GetQualifiedName(null, null, this.InternalName, false, true);
                    throw new OmoException(ErrRes.OBJECT_DELETED, args);
                }
                (this.m_parent as Connection).GetRoles(false).ReplaceInHash(null, this.m_name, this);
            }
            catch (OracleException exc2)
            {
                throw new OmoException(exc2);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                    reader = null;
                }
            }
        }

        /// <summary>
        /// Lets other code choose the view set in advance; setting it to false skips the DBA
        /// attempt entirely.
        /// </summary>
        internal bool UseDBA
        {
            get
            {
                return this.m_useDBA;
            }
            set
            {
                this.m_useDBA = value;
            }
        }

        /// <summary>
        /// Write-only; the stored value has been through Utils.DBFormattedString using the
        /// connection's PreserveCase setting, and it is read back only quoted, through
        /// InternalPassword.
        /// </summary>
        public string Password
        {
            set
            {
                if ((this.m_state == ObjectState.InDatabase) && !this.m_isInitialized)
                {
                    throw new InvalidOperationException();
                }
                // The incoming value is compared with the stored, already formatted one, and
                // SaveDBAttributes is called before the new formatted value is stored.
                if (this.m_currAttributes.m_password != value)
                {
                    this.SaveDBAttributes(InternalObjectState.Modified);
                    this.m_currAttributes.m_password = Utils.DBFormattedString(value, this.m_conn.PreserveCase);
                }
            }
        }

        /// <summary>
        /// Holds the attributes that can be altered on a role: authentication type, whether
        /// authentication is required, and password; the password defaults to an empty string, not
        /// null.
        /// </summary>
        internal class RoleAttributes
        {
            internal AuthenticationType m_authenticationType;
            internal bool m_authRequired;
            internal string m_password = string.Empty;

            /// <summary>
            /// Copies each field into a new instance, so changes to the current set after
            /// CloneAttributes do not affect the snapshot.
            /// </summary>
            internal RoleAttributes Clone()
            {
                RoleAttributes attributes = new RoleAttributes();
                attributes.m_authenticationType = this.m_authenticationType;
                attributes.m_authRequired = this.m_authRequired;
                attributes.m_password = this.m_password;
                return attributes;
            }

            /// <summary>
            /// Restores the defaults that FillRoleAttributes then overwrites: None, false and an
            /// empty password.
            /// </summary>
            protected internal void InitAttributes()
            {
                this.m_authenticationType = AuthenticationType.None;
                this.m_authRequired = false;
                this.m_password = string.Empty;
            }
        }
    }
}
