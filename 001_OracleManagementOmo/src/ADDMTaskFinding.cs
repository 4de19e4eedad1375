/*
 * Represents one ADDM finding read from an advisor result row, belonging to an ADDMTaskExecution
 * that it reaches through the inherited Parent. FillAdvisorTaskFindingData adds the finding's
 * display name, impact and parent id on top of the base advisor fields. ImpactPct relates that
 * impact to the execution's database time. The symptom findings and recommendations start as empty
 * collections and are exposed for other code to fill.
 */
using System;
using System.Data.Common;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
    public class ADDMTaskFinding : AdvisorTaskFinding
    {
        string m_displayName;      // FINDING_NAME
        decimal m_impact;          // IMPACT
        /// <summary>
        /// Zero until FillAdvisorTaskFindingData reads the PARENT column.
        /// </summary>
        decimal m_parentId;        // PARENT
        ADDMTaskRecCollection m_recommendations;
        ADDMTaskFindingCollection m_symptomFindings;

        internal ADDMTaskFinding(ADDMTaskExecution execution)
            : base(execution)
        {
            if (execution == null) throw new ArgumentNullException();

            m_displayName = "";
            m_impact = 0;
            m_parentId = 0;
            // Both collections take the connection's PreserveCase setting, so this depends on
            // m_conn being available once the base constructor has run.
            m_recommendations = new ADDMTaskRecCollection(m_conn.PreserveCase);
            m_symptomFindings = new ADDMTaskFindingCollection(m_conn.PreserveCase);
        }

        public ADDMTaskExecution Execution
        {
            get 
            {
                // Null when there is no parent or when the parent is not an ADDMTaskExecution.
                ADDMTaskExecution execution = (Parent == null) ? null : Parent as ADDMTaskExecution;
                return execution; 
            }
        }

        public string DisplayName
        {
            get { return m_displayName; }
            internal set { m_displayName = value; }
        }

        public decimal Impact
        {
            get { return m_impact; }
        }

        public double ImpactPct
        {
            // Fraction of the execution's database time, capped at 1, and 0 when the database time
            // is 0 so nothing is divided by zero. For example, impact 30 over 120 gives 0.25, and
            // impact 150 over 120 gives 1.25, which is capped to 1. Needs a non-null Execution.
            get
            {
                decimal dbTime = Execution.DatabaseTime;
                decimal pct = (dbTime == 0) ? 0 : m_impact / dbTime;
                pct = (pct > 1) ? 1 : pct;
                return (double)pct;
            }
        }

        public decimal ParentId
        {
            get { return m_parentId; }
        }

        public ADDMTaskFindingCollection SymptomFindings
        {
            get { return m_symptomFindings; }
        }

        public ADDMTaskRecCollection Recommendations
        {
            get { return m_recommendations; }
        }

        internal override void FillAdvisorTaskFindingData(OracleDataReader dataReader)
        {
            base.FillAdvisorTaskFindingData(dataReader);

            object tmpObj;

            // 11g and later read FINDING_NAME, 10g has no such column so the name stays empty, and
            // older versions are rejected.
            if (m_conn.DBVersion >= DatabaseVersion.Ora11g)
            {
                // DISPLAY_NAME
                tmpObj = dataReader["FINDING_NAME"];
                m_displayName = (tmpObj is System.DBNull) ? "" : (string)tmpObj;
            }
            else if (m_conn.DBVersion >= DatabaseVersion.Ora10g)
            {
                m_displayName = "";
            }
            else
            {
                throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
            }

            // Impact
            tmpObj = dataReader["IMPACT"];
            // A null IMPACT counts as 0, which also places the finding last under
            // ADDMTaskFindingComparer.
            m_impact = (tmpObj is System.DBNull) ? 0 : (decimal)tmpObj;

            // ParentID
            m_parentId = (decimal)dataReader["PARENT"];
        }
    }
}
