/*
 * Represents one privilege name with a grantable flag, but each instance stores only an integer
 * id. Names are interned in two static hashtables shared by every Privilege, one from name to id
 * and one from id back to name. Name reads the string back through the id, and CompareTo orders
 * privileges by that name.
 */
namespace Oracle.Management.Omo
{
    using System;
    using System.Collections;

    /// <summary>
    /// Summary description for Privilege.
    /// </summary>
    public class Privilege : IComparable
    {
        public Privilege(string strPriv, bool bGrantable)
        {
            this.m_nPrivId = AddToPrivilegesList(strPriv);
            m_bGrantable = bGrantable;
        }

        #region Properties
        public string Name
        {
            get
            {
                return GetPrivilegeStringFromId(this.m_nPrivId);
            }
        }

        public bool IsGrantable
        {
            get
            {
                return m_bGrantable;
            }
        }
        #endregion

        private int AddToPrivilegesList(
            string strPriv
            )
        {
            int privilegeId;
            if (s_hashPrivilegeStrings.ContainsKey(strPriv))
            {
                privilegeId = Convert.ToInt32(s_hashPrivilegeStrings[strPriv]);
            }
            else
            {
                // Ids start at 1 because the counter is pre-incremented from 0. A name seen before
                // reuses its id, so building two Privilege objects for "SELECT" gives them the
                // same id.
                privilegeId = ++s_privilegeId;
                s_hashPrivilegeStrings[strPriv] = privilegeId;
                s_hashPrivilegeIds[privilegeId] = strPriv;
            }

            return privilegeId;
        }

        private string GetPrivilegeStringFromId(
            int nId
            )
        {
            // An id missing from the table is reported as an internal error rather than returning
            // null.
            if (!s_hashPrivilegeIds.ContainsKey(nId))
            {
                throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
            }

            return s_hashPrivilegeIds[nId] as string;
        }

        private static int GetPrivilgeIdFromString(
            string strPriv
            )
        {
            if (!s_hashPrivilegeStrings.ContainsKey(strPriv))
            {
                throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
            }

            return Convert.ToInt32(s_hashPrivilegeStrings[strPriv]);
        }

        /// <summary>
        /// Casts the argument directly, so a non-Privilege argument throws InvalidCastException.
        /// The names are compared with string.CompareTo, which is culture-sensitive.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.Name.CompareTo(((Privilege)obj).Name);
        }
        private static int s_privilegeId = 0;
        private static Hashtable s_hashPrivilegeIds = new Hashtable(50);
        private static Hashtable s_hashPrivilegeStrings = new Hashtable(50);

        private int m_nPrivId;
        private bool m_bGrantable;
    }

}
