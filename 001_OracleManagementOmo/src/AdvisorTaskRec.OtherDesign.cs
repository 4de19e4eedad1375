using System;
using System.Data;
using System.Diagnostics;
using Oracle.DataAccess.Client;
using System.Text;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Represents the base advisor task recommendation
    /// </summary>
    /// <remarks>
    /// Each Adivsor instance contains a collection of this type.  This object
    /// is public and is never to be constructed directly.  This object can be
    /// used to generate customer reports/views/windows
    /// </remarks>
    public abstract class AdvisorTaskRec : OmoObjectContainedInOwnerCollection
    {
        /// <summary>
        /// Collection containing a list of methodologies used to implement the recommendations
        /// </summary>
        private StatementCollection m_statements;

        /// <summary>
        /// Creates a new instance of <see cref="AdvisorTaskRec"/>
        /// </summary>
        /// <param name="finding"> finding this recommendation resolves </param>
        internal AdvisorTaskRec(AdvisorTaskFinding finding)
            : base(finding, 
                   INTERNAL_ANY_CONSTRUCTOR, 
                   string.Empty, 
                   new string[] { },
                   new OmoObjectContainedInOwnerCollection.OmoContainedAndOwner[] { },
                   new bool[] { },
                   new bool[] { })
        {
            // Uses m_conn, which comes from the base constructor, so this line must stay after the
            // base call.
            m_statements = new StatementCollection(m_conn.PreserveCase);
        }

        /// <summary>
        /// Returns the name of this recommendation
        /// </summary>
        public string Name
        {
            get { return m_name; }
        }

        /// <summary>
        /// Returns the priority of this recommendation
        /// </summary>
        public string Priority
        {
            get
            {
                // Returns a translated string. Sort by IntegerPriority instead, because the order
                // of the text need not match the order of priority.
                return OmoResourceManager.GetPriority(m_intPriority);
            }
        }

        /// <summary>
        /// Returns the owner of this recommendation
        /// </summary>
        public string Owner
        {
            get { return m_strOwner; }
        }

        /// <summary>
        /// Returns an internal integer representation of the priority.  This
        /// is only to be used for sorting.  It's always better to return to
        /// end users the translated string.
        /// </summary>
        public int IntegerPriority
        {
            get { return m_intPriority; }
        }

        /// <summary>
        /// Returns the statements of this recommendation
        /// </summary>
        public StatementCollection Statements
        {
            get { return m_statements; }
        }

        #region Utility methods

        /// <summary>
        /// Fills in data for this summary object from the passed in data reader.
        /// </summary>
        /// <param name="dataReader">
        /// data reader holding the data to fill up this class
        /// </param>
        /// <returns>none</returns>
        /// <exception cref="System.ArgumentNullException">
        /// if dataReader is null
        /// </exception>
        /// <exception cref="Oracle.Management.Omo.OmoException">
        /// if an exception occurs while filling up this class
        /// </exception>
        internal virtual void FillAdvisorTaskRecData(OracleDataReader dataReader)
        {
            // The assert fires only in debug builds. The check below enforces the same rule in
            // release builds.
            Debug.Assert(dataReader != null);

            if(dataReader == null)
            {
                throw new ArgumentNullException();
            }

            // Set the summary info.
            m_id                  = dataReader.GetInt32(AdvisorConstants.CNI_METHODOLOGY_ID);
            // Only the methodology column may be null, and it becomes an empty name. Id, owner and
            // priority are read directly and must be non-null.
            m_name                = !dataReader.IsDBNull(AdvisorConstants.CNI_METHODOLOGY) ? dataReader.GetString(AdvisorConstants.CNI_METHODOLOGY) : string.Empty;
            m_strOwner            = dataReader.GetString(AdvisorConstants.CNI_OWNER);
            m_intPriority         = dataReader.GetInt32(AdvisorConstants.CNI_PRIORITY);

            return;
        }

        #endregion
    }  // AdvisorTaskRec

}  // Oracle.Management.Omo
