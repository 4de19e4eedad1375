/*
 * Gathers the system and object privileges for one grantee and turns them into grant SQL through a
 * GrantRevokeSQLGenerator. Each Add method sorts a privilege into a bucket. Names in the special
 * list ADMINISTER RESOURCE MANAGER, DEQUEUE and ENQUEUE get their own bucket, and every other
 * privilege is split by its admin flag. The Get...Sql methods read the buckets back and build one
 * statement per bucket, or per special entry. The special array and the generator are static and
 * are set by the first constructor call, so every instance shares them.
 */
namespace Oracle.Management.Omo
{
    using System;
    using System.Collections;
    using Oracle.DataAccess.Client;

    /// <summary>
    /// Summary description for PrivilegeSet.
    /// </summary>
    public class PrivilegeSet
    {
        public PrivilegeSet()
        {
            // The special names are sorted once because the Add methods find them with
            // Array.BinarySearch, which needs a sorted array. The lookup is case-sensitive, so
            // "dequeue" in lower case is not treated as special.
            if (s_arrSpecialPrivileges == null)
            {
                string[] arrSortedSpecialPrivilegs = { "ADMINISTER RESOURCE MANAGER", "DEQUEUE", "ENQUEUE" };
                s_arrSpecialPrivileges = arrSortedSpecialPrivilegs;
                Array.Sort(s_arrSpecialPrivileges);
            }

            if (s_grantRevokeSqlGenerator == null)
            {
                s_grantRevokeSqlGenerator = new GrantRevokeSQLGenerator();
            }

            m_arrSystemPrivsWithAdmin = new ArrayList();
            m_arrSystemPrivsWithoutAdmin = new ArrayList();
            m_arrSpecialSystemPrivs = new ArrayList();
            m_hashObjectPrivileges = new Hashtable();
            m_arrSpecialObjectPrivs = new ArrayList();
        }

        /// <summary>
        /// Returns a new list in a fixed order: with-admin privileges, then without-admin, then
        /// special. The Privilege objects in it are the ones held by this set.
        /// </summary>
        public ArrayList GetSystemPrivileges()
        {
            ArrayList arrPrivs = new ArrayList();
            arrPrivs.AddRange(m_arrSystemPrivsWithAdmin);
            arrPrivs.AddRange(m_arrSystemPrivsWithoutAdmin);
            arrPrivs.AddRange(m_arrSpecialSystemPrivs);
            return arrPrivs;
        }

        /// <summary>
        /// The key must be the quoted, dot-joined string that AddObjectPrivilege builds, or nothing
        /// is found. Special entries are not returned from storage; they are rebuilt as new
        /// Privilege objects from the matching ObjectPrivilege records.
        /// </summary>
        public ArrayList GetObjectPrivileges(string strObject)
        {
            // standard privs
            ArrayList arrPrivs = new ArrayList();
            if (m_hashObjectPrivileges.ContainsKey(strObject))
            {
                Hashtable hashPrivs = m_hashObjectPrivileges[strObject] as Hashtable;
                // Both inner lists are always present, because AddObjectPrivilege creates them
                // together the first time it sees a key.
                arrPrivs.AddRange(hashPrivs[s_strWithAdmin] as ArrayList);
                arrPrivs.AddRange(hashPrivs[s_strWithoutAdmin] as ArrayList);
            }

            // special privs
            foreach (ObjectPrivilege objPrivilege in m_arrSpecialObjectPrivs)
            {
                if (objPrivilege.ObjectName.Equals(strObject))
                {
                    arrPrivs.Add(new Privilege(objPrivilege.Name, objPrivilege.IsGrantable));
                }
            }

            return arrPrivs;
        }

        public void AddSystemPrivilege(
            string strPriv,
            bool bAdmin
            )
        {
            Privilege privilege = new Privilege(strPriv, bAdmin);

            // The special test runs before the admin test, so a special privilege always lands in
            // its own list whatever bAdmin is. The flag is still kept as that privilege's
            // IsGrantable.
            if (Array.BinarySearch(s_arrSpecialPrivileges, strPriv) >= 0)
            {
                m_arrSpecialSystemPrivs.Add(privilege);
            }
            else if (bAdmin)
            {
                m_arrSystemPrivsWithAdmin.Add(privilege);
            }
            else
            {
                m_arrSystemPrivsWithoutAdmin.Add(privilege);
            }
        }


        System.Collections.ArrayList GetPrivNameListFromPrivObjs(ArrayList arrPrivObjs)
        {
            System.Collections.ArrayList arrPrivs = new System.Collections.ArrayList();

            foreach (Privilege priv in arrPrivObjs)
            {
                arrPrivs.Add(priv.Name);
            }

            return arrPrivs;
        }
        /// <summary>
        /// Builds at most one statement for all with-admin privileges and one for all without-admin
        /// privileges, then one per special privilege. For example, CREATE TABLE with admin, CREATE
        /// VIEW without admin and DEQUEUE give three statements, in that order.
        /// </summary>
        internal ArrayList GetSystemPrivilegeSql(string strUser)
        {
            ArrayList arrSqls = new ArrayList(3);
            // standard ones..
            ArrayList arrGrantee = new ArrayList(1);
            arrGrantee.Add(strUser);
            if (m_arrSystemPrivsWithAdmin.Count > 0)
            {
                arrSqls.Add(s_grantRevokeSqlGenerator.GetGrantRevokeRolesSystemPrivsSQL(false,
                                                                                        GetPrivNameListFromPrivObjs(m_arrSystemPrivsWithAdmin),
                                                                                        arrGrantee, true));
            }
            if (m_arrSystemPrivsWithoutAdmin.Count > 0)
            {
                arrSqls.Add(s_grantRevokeSqlGenerator.GetGrantRevokeRolesSystemPrivsSQL(false,
                                                                                        GetPrivNameListFromPrivObjs(m_arrSystemPrivsWithoutAdmin),
                                                                                        arrGrantee, false));
            }

            // special privs
            foreach (Privilege priv in m_arrSpecialSystemPrivs)
            {
                arrSqls.Add(s_grantRevokeSqlGenerator.GetGrantRevokeARMPrivsSql(false, strUser, priv.IsGrantable));
            }

            return arrSqls;
        }

        /// <summary>
        /// Empties every bucket; this equals calling ClearSystemPrivileges and then
        /// ClearObjectPrivileges.
        /// </summary>
        internal void RemoveAllPrivileges()
        {
            this.m_arrSystemPrivsWithAdmin.Clear();
            this.m_arrSystemPrivsWithoutAdmin.Clear();
            this.m_arrSpecialSystemPrivs.Clear();
            this.m_hashObjectPrivileges.Clear();
            this.m_arrSpecialObjectPrivs.Clear();
        }

        internal void ClearSystemPrivileges()
        {
            this.m_arrSystemPrivsWithAdmin.Clear();
            this.m_arrSystemPrivsWithoutAdmin.Clear();
            this.m_arrSpecialSystemPrivs.Clear();
        }

        internal void ClearObjectPrivileges()
        {
            this.m_hashObjectPrivileges.Clear();
            this.m_arrSpecialObjectPrivs.Clear();
        }

        public void AddObjectPrivilege(
            string strSchema,
            string strObject,
            string strPriv,
            bool bAdmin
            )
        {
            // The schema and object are each passed through Utils.AddQuotes and joined by a dot.
            // The result is the dictionary key and the object name handed to the SQL generator.
            string strSchemaObject = String.Format("{0}.{1}",
                                                    Utils.AddQuotes(strSchema),
                                                    Utils.AddQuotes(strObject));
            if (Array.BinarySearch(s_arrSpecialPrivileges, strPriv) >= 0)
            {
                m_arrSpecialObjectPrivs.Add(new ObjectPrivilege(strSchemaObject, strPriv, bAdmin));
            }
            else
            {
                Hashtable hashPrivs = null;
                if (!m_hashObjectPrivileges.ContainsKey(strSchemaObject))
                {
                    hashPrivs = new Hashtable();
                    hashPrivs[s_strWithAdmin] = new ArrayList();
                    hashPrivs[s_strWithoutAdmin] = new ArrayList();

                    m_hashObjectPrivileges[strSchemaObject] = hashPrivs;
                }

                // hashPrivs is still null only when the key already existed, so the stored table
                // is fetched here.
                if (hashPrivs == null)
                {
                    hashPrivs = m_hashObjectPrivileges[strSchemaObject] as Hashtable;
                }

                // Nothing checks for duplicates, so adding the same privilege twice puts it in the
                // list twice.
                if (bAdmin)
                {
                    (hashPrivs[s_strWithAdmin] as ArrayList).Add(new Privilege(strPriv, bAdmin));
                }
                else
                {
                    (hashPrivs[s_strWithoutAdmin] as ArrayList).Add(new Privilege(strPriv, bAdmin));
                }
            }
        }

        /// <summary>
        /// For each object key, emits one statement for its with-admin privileges and one for its
        /// without-admin privileges. Hashtable enumeration order is not defined, so the order of
        /// objects in the result can vary. Special object privileges then add whatever list
        /// GetGrantRevokeQueuePrivsSQL returns, one call per entry.
        /// </summary>
        internal ArrayList GetObjectPrivilegeSql(string strUser)
        {
            ArrayList arrGrantee = new ArrayList(1);
            arrGrantee.Add(strUser);
            ArrayList arrSqls = new ArrayList();

            foreach (DictionaryEntry entry in this.m_hashObjectPrivileges)
            {
                string strSchemaObject = entry.Key as string;
                Hashtable hashPrivs = entry.Value as Hashtable;

                ArrayList arrWithAdmin = hashPrivs[s_strWithAdmin] as ArrayList;
                ArrayList arrWithoutAdmin = hashPrivs[s_strWithoutAdmin] as ArrayList;

                if (arrWithAdmin.Count > 0)
                {
                    arrSqls.Add(s_grantRevokeSqlGenerator.GetGrantRevokeObjectPrivsSQL(false,
                                  GetPrivNameListFromPrivObjs(arrWithAdmin),
                                  arrGrantee, strSchemaObject, true));
                }

                if (arrWithoutAdmin.Count > 0)
                {
                    arrSqls.Add(s_grantRevokeSqlGenerator.GetGrantRevokeObjectPrivsSQL(false,
                                  GetPrivNameListFromPrivObjs(arrWithoutAdmin),
                                  arrGrantee, strSchemaObject, false));
                }
            }

            // process special privileged objects
            ArrayList arrPrivName = new ArrayList();
            foreach (ObjectPrivilege objPrivilege in m_arrSpecialObjectPrivs)
            {
                // The single name list is reused, so clearing it first gives each queue call
                // exactly one privilege name.
                arrPrivName.Clear();
                arrPrivName.Add(objPrivilege.Name);
                arrSqls.AddRange(s_grantRevokeSqlGenerator.GetGrantRevokeQueuePrivsSQL(false,
                                                                                      arrPrivName,
                                                                                       arrGrantee,
                                                                                       objPrivilege.ObjectName,
                                                                                       objPrivilege.IsGrantable));
            }

            return arrSqls;
        }
        /// <summary>
        /// Maps the quoted "schema.object" key to a Hashtable that holds two ArrayLists, one under
        /// each of the keys WITHADMIN and WITHOUTADMIN.
        /// </summary>
        private Hashtable m_hashObjectPrivileges;
        private ArrayList m_arrSpecialObjectPrivs;

        private ArrayList m_arrSystemPrivsWithAdmin;
        private ArrayList m_arrSystemPrivsWithoutAdmin;
        private ArrayList m_arrSpecialSystemPrivs;

        private const string s_strWithAdmin = "WITHADMIN";
        private const string s_strWithoutAdmin = "WITHOUTADMIN";

        /// <summary>
        /// Shared by all instances and set by the first constructor call; the array stays sorted
        /// for binary search.
        /// </summary>
        internal static string[] s_arrSpecialPrivileges;
        internal static GrantRevokeSQLGenerator s_grantRevokeSqlGenerator;
    }
}
