/*
 * Provides an abstract result sink for query execution that turns results, status text, errors and
 * OMO objects into a single UILQueryResultEventHandler event. CreateQueryResult picks a Text, Grid
 * or File subclass by output mode. Those subclasses supply the abstract ProcessResult,
 * ResetDataReader and CancelResult members. Exceptions are formatted here into message text and
 * raised through the same event as error text. Each Fire method fills a different argument of the
 * event args, and listeners read the one that is set.
 */
using System;
using System.Data;
using System.Text;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    abstract class OracleUILQueryResult : IDisposable
    {

        #region Data Members

        protected DbProvider        m_dbProvider;
        /// <summary>
        /// Static and readonly, so every result object and subclass sees the same value of 100.
        /// </summary>
        internal static readonly uint m_FetchSize = 100;

        #endregion

        #region Public Members

        /// <summary>
        /// Returns null for any mode other than Text, Grid or File, so callers must check the
        /// result before using it. Each call creates a new object bound to the given provider.
        /// </summary>
        public static OracleUILQueryResult CreateQueryResult(QueryOutputMode mode, DbProvider dbProvider)
        {
            switch (mode)
            {
                case QueryOutputMode.Text:
                    return new OracleUILTextQueryResult(dbProvider);
                case QueryOutputMode.Grid:
                    return new OracleUILGridQueryResult(dbProvider);
                case QueryOutputMode.File:
                    return new OracleUILFileQueryResult(dbProvider);
                default:
                    return null;
            }
        }

        internal abstract void        ResetDataReader();

        public abstract void          ProcessResult(string s);

        internal abstract void        ProcessResult();

        internal abstract void        ProcessResult(OracleUILQueryCommand queryCmd, OracleUILQueryData queryData);

        public abstract void          ProcessResult(OracleUILQueryCommandType commandType, DataSet ds);

        public abstract void          CancelResult();

        /// <summary>
        /// A null exception does nothing. A user cancel (OracleIntEx with ExType UserCancel)
        /// produces the cancelled message and an INFO log entry. Any other exception with a message
        /// produces the error header plus the message and an EXCEPTION log entry. The error event
        /// is raised after either branch, and with an empty string when neither branch ran.
        /// </summary>
        public virtual void           ProcessResult(Exception e)
        {
            if (e != null)
            {
                StringBuilder s = new StringBuilder();
                OracleIntEx intEx = e as OracleIntEx;
                if ((intEx != null) && (intEx.ExType == OracleIntExType.UserCancel))
                {
                    s.Append("\n");
                    s.Append(OracleSVCRes.GetString(OracleRESStr.MsgCommandCancelled));
                    s.Append("\n");
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, "OracleUILQueryResult.ProcessResult", "The command(s) were cancelled by the user.", 0, null);
                }
                else if (e.Message != null)
                {
                    s.Append("\n");
                    s.Append(OracleSVCRes.GetString(OracleRESStr.MsgQueryError));
                    s.Append("\n");
                    s.Append(e.Message);
                    s.Append("\n");
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILQueryResult.ProcessResult", "Error processing query. ", 0, e);
                }
                FireQueryErrorEvent(s.ToString());
            }
            return;
        }

        /// <summary>
        /// Passes the object straight to listeners as a result event; subclasses may override this.
        /// </summary>
        public virtual void           ProcessResult(OmoObject omoObj)
        {
            FireQueryResultEvent(omoObj);
        }

        #endregion

        #region UIL Execution Event

        /// <summary>
        /// This one event carries all outcomes; the Fire methods differ only in which constructor
        /// argument of OracleUILQueryResultEventArgs they fill.
        /// </summary>
        public event OracleUILQueryResultEventHandler UILQueryResultEventHandler;

        /// <summary>
        /// Calls the virtual Dispose(bool) with true. The base version is empty, so any cleanup
        /// lives in subclass overrides.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Each Fire method checks for subscribers first, because raising an event with none
        /// attached would throw. Status text goes in the second argument, and the others are null.
        /// </summary>
        protected virtual void FireQueryStatusEvent(string s)
        {
            if (UILQueryResultEventHandler != null)
            {
                UILQueryResultEventHandler(this, new OracleUILQueryResultEventArgs(null, s, null));
            }
        }
        /// <summary>
        /// Error text goes in the third argument of the event args.
        /// </summary>
        protected virtual void FireQueryErrorEvent(string s)
        {
            if (UILQueryResultEventHandler != null)
            {
                UILQueryResultEventHandler(this, new OracleUILQueryResultEventArgs(null, null, s));
            }
            return;
        }

        /// <summary>
        /// Text results go in the first argument.
        /// </summary>
        protected virtual void FireQueryResultEvent(string s)
        {
            if (UILQueryResultEventHandler != null)
            {
                UILQueryResultEventHandler(this, new OracleUILQueryResultEventArgs(s, null, null));
            }
            return;
        }

        /// <summary>
        /// DataSet and OMO object results use their own event-args constructors.
        /// </summary>
        protected virtual void FireQueryResultEvent(DataSet ds)
        {
            if (UILQueryResultEventHandler != null)
            {
                UILQueryResultEventHandler(this, new OracleUILQueryResultEventArgs(ds));
            }
            return;
        }
        protected virtual void FireQueryResultEvent(OmoObject omoObj)
        {
            if (UILQueryResultEventHandler != null)
            {
                UILQueryResultEventHandler(this, new OracleUILQueryResultEventArgs(omoObj));
            }
            return;
        }

        #endregion
    }
}
