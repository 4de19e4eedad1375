using System;

namespace Oracle.Management.Omo
{
    // Clone, as the tools' designers call it: a designer changes a copy of the cached object, so
    // a failed save leaves the connection's copy untouched. The copy shares the parent, connection
    // and schema; its attribute sets are its own.

    public partial class Sequence
    {
        public Sequence Clone()
        {
            Sequence ret = (Sequence)MemberwiseClone();
            ret.m_currAttributes = (m_currAttributes == null) ? null : m_currAttributes.Clone();
            ret.m_dbAttributes = (m_dbAttributes == null) ? null : m_dbAttributes.Clone();
            return ret;
        }
    }

    public partial class Synonym
    {
        public Synonym Clone()
        {
            return (Synonym)MemberwiseClone();
        }
    }

    public partial class Role
    {
        public Role Clone()
        {
            Role ret = (Role)MemberwiseClone();
            ret.m_currAttributes = (m_currAttributes == null) ? null : m_currAttributes.Clone();
            ret.m_dbAttributes = (m_dbAttributes == null) ? null : m_dbAttributes.Clone();
            return ret;
        }
    }

    public partial class Queue
    {
        public Queue Clone()
        {
            Queue ret = (Queue)MemberwiseClone();
            ret.m_currAttributes = (m_currAttributes == null) ? null : m_currAttributes.Clone();
            ret.m_dbAttributes = (m_dbAttributes == null) ? null : m_dbAttributes.Clone();
            return ret;
        }
    }

    public partial class QueueTable
    {
        public QueueTable Clone()
        {
            QueueTable ret = (QueueTable)MemberwiseClone();
            ret.m_currAttributes = (m_currAttributes == null) ? null : m_currAttributes.Clone();
            ret.m_dbAttributes = (m_dbAttributes == null) ? null : m_dbAttributes.Clone();
            return ret;
        }
    }

    public partial class User
    {
        public User Clone()
        {
            User ret = (User)MemberwiseClone();
            ret.m_currAttributes = CopyOf(m_currAttributes);
            ret.m_dbAttributes = CopyOf(m_dbAttributes);
            return ret;
        }

        private static UserAttributes CopyOf(UserAttributes src)
        {
            if (src == null)
                return null;
            UserAttributes ret = new UserAttributes();
            ret.Copy(src);
            return ret;
        }
    }
}

namespace Oracle.Management.Omo
{
    public abstract partial class SourceTypeBase
    {
        /// <summary>
        /// A copy whose source text can be set without changing this object (the source is a
        /// string, so the copy's own once set).
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
