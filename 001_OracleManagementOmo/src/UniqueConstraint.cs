using System;
using System.Data;
using Oracle.DataAccess.Client;


namespace Oracle.Management.Omo
{
    /// <summary>
    /// This class is the logical representation of a UniqueConstraint.
    /// </summary>
    public class UniqueConstraint : ConstraintBase
    {
        /// <summary>
        /// Constructor for unique constraint class.
        /// </summary>
        /// <param name="table">The table or view that owns this constraint.</param>
        public UniqueConstraint(TableViewBase table)
            :base(table, TypeOfDatabaseObject.UniqueConstraint)
        {
            // Attributes are reset first; the constraint type is set afterwards so it holds after
            // the reset.
            ReInitialize();
            m_type        = ConstraintType.Unique;
        }

        #region Public Properties
        /// <summary>
        /// This is the owner schema of the index that is supporting this constraint.
        /// </summary>
        /// <remarks>
        /// The value is only applied when the object is new or the constraint is not enabled.
        /// </remarks>
        /// <exception cref="OmoException">
        /// Thrown when connected to an 8.0 or 8.1 database.
        /// </exception>
        public string UsingIndexOwner
        {
            get{ return m_currAttributes.m_indexOwner; }
            set
            {
                // Oracle 8.0 and 8.1 do not have this.
                if (m_conn.DBVersion <= DatabaseVersion.Ora8i)
                {
                    // The version check runs before anything changes, so on old servers the
                    // attributes stay as they were.
                    throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
                }

                // For an enabled constraint already in the database the assignment is ignored
                // without an error.
                if ((m_state == ObjectState.NotInDatabase) 
                    || (!m_currAttributes.m_isEnabled))
                {
                    // Called before the new value is written, and marks the object Modified.
                    SaveDBAttributes(InternalObjectState.Modified);
                    // null is stored as an empty string, so after a set the getter never returns
                    // null.
                    if (value == null)
                    {
                        m_currAttributes.m_indexOwner = String.Empty;
                    }
                    else
                    {
                        // Case handling follows the connection's PreserveCase setting.
                        m_currAttributes.m_indexOwner = Utils.DBFormattedString(value, m_conn.PreserveCase);
                    }
                }
            }
        }

        /// <summary>
        /// This is the name of the index that is supporting this constraint.
        /// Default is null, requesting system generate the index.
        /// </summary>
        /// <remarks>
        /// The value is only applied when the object is new or the constraint is not enabled.
        /// </remarks>
        /// <exception cref="OmoException">
        /// Thrown when connected to an 8.0 or 8.1 database.
        /// </exception> 
       public string UsingIndex
       {
           get{ return m_currAttributes.m_indexName; }
           set
           {
               // Oracle 8.0 and 8.1 do not have this.
               if (m_conn.DBVersion <= DatabaseVersion.Ora8i)
               {
                   throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
               }

               if ((m_state == ObjectState.NotInDatabase) 
                   || (!m_currAttributes.m_isEnabled))
               {
                   // Same rules as UsingIndexOwner: old servers throw, enabled existing
                   // constraints ignore the value, null becomes empty.
                   SaveDBAttributes(InternalObjectState.Modified);
                   if (value == null)
                   {
                       m_currAttributes.m_indexName = String.Empty;
                   }
                   else
                   {
                       m_currAttributes.m_indexName = Utils.DBFormattedString(value, m_conn.PreserveCase);
                   }
               }
           }
       }

        /// <summary>
        /// A boolean value will be returned.  <b>Default is false</b>
        /// 1.  If this property is used when this object is a 
        /// 
        /// Just-Created state, then this value is set to true, and will be
        /// applied during an enable() call.
        /// 
        /// 2.  When this property is used and this constraint is in the "Returned-From-Database"
        /// state, and is in the enabled state, and the InternalKeepIndex was FALSE when the
        /// constraint was enabled, then the value is ignored.  
        /// 
        /// 3.  Note, calling disable() sets this property to its default value, FALSE.
        /// </summary>
        public bool KeepIndex
        {
            get{ return InternalKeepIndex; }
            // Stored in InternalKeepIndex; this property only exposes it.
            set{ InternalKeepIndex = value;}
        }
        #endregion // Public Properties 

        #region Internal methods and overridden Internal methods

        /// <exclude />
        internal override void ReInitialize()
        {
            base.ReInitialize();
        }
        
         /// <exclude />
        /// 
        internal override ConstraintBase Clone()
        {
            // The clone shares this constraint's parent table or view, and CopyData then fills it
            // from this instance.
            UniqueConstraint cons = new UniqueConstraint(m_parent as TableViewBase);
            cons.CopyData(this);
            return cons;
        }

        /// <exclude />
        /// 
        internal override void Copy(ConstraintBase src)
        {
            CopyData(src);
        }
        #endregion // Internal methods and overridden Internal methods
    }
}
