using System;
using Microsoft.Win32;
using EnvDTE;
using System.Xml.Serialization;
using Microsoft.Build.Evaluation;
using System.CodeDom.Compiler;
using System.CodeDom;

namespace Oracle.VsDevTools
{
    #region MethodTracer

    // This is used to trace within other framework that doesn't have a reason to
    // throw an exception, yet developer needs to trace the execution flow via
    // developer console.
    class MethodTracer : IDisposable
    {
        string methodName;
        public MethodTracer(string methodName)
        {
            this.methodName = methodName;
        }
        ~MethodTracer()
        {
            Cleanup();
        }
        void Cleanup()
        {
        }
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Cleanup();
        }
        // Writes one named value of the traced method to the developer console.
        public void WriteData(string name, object value)
        {
            OracleSVCDbg.WriteLine("{0}: {1} = {2}", methodName, name, value);
        }
    }

    #endregion

    #region OracleUILQueryResultEventArgs

    /// <summary>
    /// Each constructor fills only its own fields; the others keep their defaults, so handlers must
    /// check which one is set.
    /// </summary>
    internal class OracleUILQueryResultEventArgs : System.EventArgs
    {
        public readonly string Result;
        public readonly string Status;
        public readonly string Error;
        public readonly System.Data.DataSet DataSet;
        public readonly Management.Omo.OmoObject OmoObj;
        public OracleUILQueryResultEventArgs(
            string result, string status, string error)
        {
            Result = result;
            Status = status;
            Error = error;
        }
        public OracleUILQueryResultEventArgs(System.Data.DataSet ds)
        {
            DataSet = ds;
        }
        public OracleUILQueryResultEventArgs(Management.Omo.OmoObject omoObj)
        {
            OmoObj = omoObj;
        }
    }

    #endregion

    #region OracleUILQueryStateEventArgs

    internal class OracleUILQueryStateEventArgs : System.EventArgs
    {
        public readonly QueryStates QueryState;
        public OracleUILQueryStateEventArgs(QueryStates state)
        {
            QueryState = state;
        }
    }

    #endregion
}
