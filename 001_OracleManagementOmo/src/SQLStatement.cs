using System;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Represents a SQLStatement either child of a SQL Tuning Advisor task,
    /// or child of AWR baseline
    /// </summary>
    /// <remarks>
    /// Inherits from <see cref="Oracle.Management.Omo.OmoObject"/>
    /// </remarks>
    public class SQLStatement : OmoObject
    {
        ///////////////////////
        /// ADM custom code start
        ///////////////////////
        /// <summary>
        /// Internal constructor : Need a parent object
        /// </summary>
        /// 
        /// <seealso cref="Oracle.Management.Omo.OmoObject.Parent"/>
        internal SQLStatement(OmoObject obj) : base(TypeOfDatabaseObject.SQLStatement)
        {
            // A parent is required because the connection is taken from it.
            if (obj == null)
            {
                throw new System.ArgumentNullException();
            }

            //Initialize the parent object;
            m_parent = obj;
            // Owner and schema stay empty; the only thing inherited from the parent is the
            // connection.
            m_ownerSchema = string.Empty;
            m_schema = string.Empty;
            m_conn = obj.m_conn;

            //Initialize the members
            m_SqlId = string.Empty;     
            // Both fields start empty, and FillSQLStatementData is the only place that sets them.
            m_SqlText = string.Empty;
        }

        ///////////////////////
        /// ADM custom code end
        ///////////////////////

        ///////////////////////
        /// ADM custom code start
        ///////////////////////

        /// <summary>
        /// The SQL statement id
        /// </summary>
        public string SqlId
        {
            get { return m_SqlId; }
        }

        /// <summary>
        /// The SQL statement
        /// </summary>
        public string SqlText
        {
            get { return m_SqlText; }
        }


        private string m_SqlId;
        private string m_SqlText;


        #region OmoObject implementations


        /// <summary>
        /// <para>
        /// This method is used to initialize very basic properties of a child object.<br/>
        /// This method should be called if the child object is of the same OmoType
        /// as the parent's Collection type
        /// </para>
        /// <remarks>
        /// <para><b>For Example :</b><br/>
        ///  boolean foundObject = FindSqlStatement("SQLStatementname");<br/> 
        ///  if foundObject is true.<br/>
        ///  OmoObject childObj = (OmoObject)Parent.SQLStatementCollection[ForumOrProsFullName];<br/>
        ///  childObj.Initialize();<br/>
        /// </para></remarks></summary>
        public override void Initialize()
        {
            // Only objects already in the database are marked initialized; a new object stays
            // uninitialized.
            if (m_state == ObjectState.InDatabase)
            {
                m_isInitialized = true;
            }
        }

        /// <summary>
        /// Method to refresh the SQL statement
        /// </summary>
        protected override void DoRefresh()
        {
            // nothing to be done
        }

        /// <summary>
        /// Gets the required data for this SQL statement 
        /// </summary>
        internal virtual void FillSQLStatementData(OracleDataReader dataReader)
        {
            object val = dataReader["SQL_ID"];
            // A NULL column becomes an empty string, so SqlId never returns null. A non-null value
            // that is not a string throws InvalidCastException.
            m_SqlId = ((val is DBNull) ? string.Empty : (string)val);

            val = dataReader["SQL_TEXT"];
            // The reader must expose both SQL_ID and SQL_TEXT columns. As with SQL_ID, a NULL
            // value becomes an empty string.
            m_SqlText = ((val is DBNull) ? string.Empty : (string)val);
        }
        #endregion

        ///////////////////////
        /// ADM custom code end
        ///////////////////////
    }
}
