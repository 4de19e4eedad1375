using System;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Encapsulates an ADDM recommendation
    /// </summary>
    public class ADDMTaskRec : AdvisorTaskRec
    {
        /// <summary>
        /// These category names are plain text. Nothing in this class compares RecommendationType
        /// against them, so a type read from the database is kept as it is.
        /// </summary>
        public const string Application_Analysis = "Application Analysis";
        public const string DB_Configuration = "DB Configuration";
        public const string Host_Configuration = "Host Configuration";
        public const string SQL_Tuning = "SQL Tuning";
        public const string Segment_Tuning = "Segment Tuning";
        public const string Schema = "Schema";

        private string m_displayName;
        private string m_recommendationType;
        private decimal m_benefit;
        private ADDMTaskActionCollection m_actions;
        private System.Collections.ArrayList m_rationale;

        /// <summary>
        /// Creates a new instance of <see cref="ADDMTaskRec"/>
        /// </summary>
        /// <param name="finding"> finding this recommendation resolves </param>
        internal ADDMTaskRec(ADDMTaskFinding finding)
            : base(finding)
        {
            // A null finding is refused here. The fields below depend on m_conn, which the base
            // object takes from the finding.
            if (finding == null)
            {
                throw new System.ArgumentNullException();
            }

            m_displayName           = string.Empty;
            m_recommendationType    = string.Empty;
            m_benefit               = 0;
            // Actions follow the connection's case setting, so m_conn must already be set by the
            // base constructor.
            m_actions               = new ADDMTaskActionCollection(m_conn.PreserveCase);
            m_rationale             = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Returns the execution that generated this recommendation
        /// </summary>
        public ADDMTaskExecution Execution
        {
            get 
            {
                // Returns null when the recommendation has no parent. Otherwise the parent is
                // expected to be an ADDMTaskFinding.
                ADDMTaskExecution exec = (Parent == null) ? null : (Parent as ADDMTaskFinding).Execution;
                return exec;
            }
        }

        /// <summary>
        /// Gets/sets the display name
        /// </summary>
        public string DisplayName
        {
            internal set { m_displayName = value; }
            get { return m_displayName; }           
        }

        /// <summary>
        /// Returns the recommendation type
        /// </summary>
        public string RecommendationType
        {
            get { return m_recommendationType; }
        }

        /// <summary>
        /// Returns the benefit
        /// </summary>
        public decimal Benefit
        {
            get { return m_benefit; }
        }

        /// <summary>
        /// Returns the percentage benefit as a value between 0 and 1
        /// </summary>
        public double BenefitPct
        {
            get
            {
                decimal dbTime = this.Execution.DatabaseTime;
                // Benefit as a share of database time, capped at 1. For example, a benefit of 30
                // over a database time of 120 gives 0.25, and 150 over 120 gives 1. A database
                // time of zero gives 0 instead of dividing.
                decimal pct = (dbTime == 0) ? 0 : m_benefit/dbTime;
                pct = pct > 1 ? 1 : pct;
                double finalPct = (double) pct;
                return finalPct;
            }
        }
    
        /// <summary>
        /// Returns the collection of actions
        /// </summary>
        public ADDMTaskActionCollection Actions
        {
            get { return m_actions; }
        }

        /// <summary>
        /// Returns the collection of rationales
        /// </summary>
        public System.Collections.ArrayList Rationale
        {
            get { return m_rationale; }
        }

        /// <summary>
        /// Fills in data for this summary object from the passed in data reader.
        /// </summary>
        /// <param name="dataReader">
        /// The data reader holding the data to fill up this class
        /// </param>
        /// <returns>None</returns>
        /// <exception cref="System.ArgumentNullException">
        /// if dataReader is null
        /// </exception>
        /// <exception cref="Oracle.Management.Omo.OmoException">
        /// if an exception occurs while filling up this class
        /// </exception>
        internal override void FillAdvisorTaskRecData(Oracle.DataAccess.Client.OracleDataReader dataReader)
        {            
            // The base fill reads id, name, owner and priority first. This override then adds the
            // two ADDM-only columns.
            base.FillAdvisorTaskRecData(dataReader);

            object obj = dataReader["RECOMMENDATION_TYPE"];
            // A null type becomes an empty string and a null benefit becomes 0, so
            // RecommendationType stays non-null after a fill.
            m_recommendationType = obj is System.DBNull ? string.Empty : (string) obj;

            obj = dataReader["BENEFIT"];
            m_benefit  = (obj is System.DBNull) ? 0 : (decimal) obj;

            return;
        }

    }  // ADDMTaskRec

    /// <summary>
    /// An IComparer implementation for sorting ADDMTaskRec objects by benefit
    /// </summary>
    public class ADDMTaskRecComparer : System.Collections.IComparer
    {
        /// <summary>
        /// Performs a comparison of two <see cref="ADDMTaskRec"/> objects.
        /// </summary>
        /// <param name="x">The first adviser task recommendation to compare.</param>
        /// <param name="y">The second adviser task recommendation to compare.</param>
        /// <returns> Integer value as result of comparison of the two objects.  </returns>
        public int Compare(object x, object y)
        {
            // y is compared with x, which gives descending benefit. For example, benefits 5, 20
            // and 10 sort as 20, 10, 5, so the first N entries are the largest.
            ADDMTaskRec rec1 = x as ADDMTaskRec;
            ADDMTaskRec rec2 = y as ADDMTaskRec;

            // sort in reverse order so that sort is top N
            return rec2.Benefit.CompareTo(rec1.Benefit);
        }

    }  // ADDMTaskRecComparer

}  // Oracle.Management.Omo
