using System;
using System.Data.Common;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Event Argument of handler for each DB statement execution
    /// </summary>
    public class StatementTracingEventArgs : System.EventArgs
    {
        /// <summary>
        /// All fields are set once in the constructor and only exposed through getters.
        /// </summary>
        private System.Data.Common.DbCommand m_dbCommand;
        private string m_component;
        private string m_className;
        private string m_methodName;
        private string m_time;

        ///<summary>
        ///Constructs a new StatementTracingEventArgs
        ///</summary> 
        public StatementTracingEventArgs(string component, string className, string methodName, DbCommand dbCommand,
         string timedur)
        {
            // The command is kept by reference. Handlers see its current text and parameters,
            // which change if the caller reuses it.
            m_dbCommand = dbCommand;
            m_component = component;
            m_className = className;
            m_methodName = methodName;
            // The duration is stored as the string passed in, with no parsing or unit check.
            m_time = timedur;
        }

        ///<summary>
        ///Time consumed in executing the sql statement
        ///</summary> 
        public string TimeConsume
        {
            get { return m_time; }
        }

        /// <summary>
        /// Name of the class that executed the statement.
        /// </summary>
        public string ClassName
        {
            get { return m_className; }
        }

        /// <summary>
        /// Method
        /// </summary>
        public string MethodName
        {
            get { return m_methodName; }
        }

        /// <summary>
        /// Component. DAL/XDB/AM
        /// </summary>
        public string Component
        {
            get { return m_component; }
        }

        /// <summary>
        /// Command that was executed.
        /// </summary>
        public DbCommand DatabaseCommand
        {
            get { return m_dbCommand; }
        }
    }
}
