using System.Runtime.Remoting.Messaging;
using System;
using System.Windows.Forms;
using System.Threading;
using System.Collections;
namespace Oracle.VsDevTools
{
	/// <summary>
	/// This class performs query executions and the management of the query
	/// state in regard to async execution. It also manages the query commands and
	/// query results associated with each execution.  The query command is created
	/// in this class because the query command must be running in a differnt
	/// Thread.
	/// </summary>
	internal class OracleUILAsyncQueryCommand : IDisposable
	{
		public event OracleUILQueryStateEventHandler UILQueryStateEventHandler;

		public event QueryExecutionCompletedEventHandler QueryExecutionCompleted;

		public event OracleUILQueryResultEventHandler UILQueryResultEventHandler;

		private bool m_implicitCancelHappened;

		//----------------------------------------------------------------------
		// Private data
		//
		private QueryStates m_state;
		private OracleUILQueryCommand m_queryCmd;
		private OracleUILConn m_uilConn;
		private bool m_connReset;

		private AutoResetEvent m_readyEvent;

		private OracleUIVDocViewBase m_uiv;

		//----------------------------------------------------------------------
		// Private delegate types
		//
		private delegate void QueryMethodDelegate(string queryString, bool lastQueryOnly);

		private delegate void ExplainPlanMethodDelegate(string queryString, bool lastQueryOnly);

		private delegate void ExecuteSQLTuningTaskDelegate(string queryString, bool lastQueryOnly);

		private delegate void CommitRollbackMethodDelegate();

		///////////////////////////////////////////////////////////////
		// QueryCommand
		//
		internal OracleUILQueryCommand QueryCommand
		{
			get { return m_queryCmd; }
		}

		///////////////////////////////////////////////////////////////
		// OracleUILAsyncQueryCommand
		//
		public OracleUILAsyncQueryCommand()
		{
			m_state = QueryStates.Ready;
			m_uiv = null;
		}

		//----------------------------------------------------------------------
		// Initialize
		//
		public void Initialize(OracleUILConn uilConn)
		{
			m_uilConn = uilConn;

			// Create the query command for asynchronous execution
			//
			m_queryCmd = new OracleUILQueryCommand(this);
			// Subscribes whatever handlers are attached to UILQueryResultEventHandler at this
			// moment; handlers added to this class's event after Initialize are not forwarded to
			// the query command.
			m_queryCmd.UILQueryResultEventHandler += UILQueryResultEventHandler;

			m_queryCmd.Initialize(m_uilConn);

			m_readyEvent = new AutoResetEvent(false);
		}

		public void ResetConnection()
		{
			// Runs only once per instance; later calls do not clear the password again.
			if (!m_connReset)
			{
				m_connReset = true;
				m_uilConn.Password = string.Empty;
			}
		}

		//----------------------------------------------------------------------
		// SetScriptFileDir
		//
		public void SetScriptFileDir(string dir)
		{
			m_queryCmd.SetScriptFileDir(dir);
		}

		//----------------------------------------------------------------------
		// ExecuteQuery
		//
		public void ExecuteQuery(string queryString, bool lastQueryOnly)
		{
			using(new MethodTracer("OracleUILAsyncQueryCommand.ExecuteQuery"))
			{
				ExecuteInternal(QueryExecuteMode.Query, queryString, lastQueryOnly);
			}
		}

		//----------------------------------------------------------------------
		// ExecuteExplainPlan
		//
		public void ExecuteExplainPlan(string queryString, bool lastQueryOnly)
		{
			using(new MethodTracer("OracleUILAsyncQueryCommand.ExecuteExplainPlan"))
			{
				ExecuteInternal(QueryExecuteMode.ExplainPlan, queryString, lastQueryOnly);
			}
		}

		//----------------------------------------------------------------------
		// ExecuteSQLTuningTask
		//
		public void ExecuteSQLTuningTask(OracleUIVQueryDoc uiv, string sql)
		{
			// Stored so the tuning run can be tied to this document view through UIVDocView.
			m_uiv = uiv;

			try
			{
				ExecuteInternal(QueryExecuteMode.TuneSQL, sql, true);
			}
			catch(Exception ex)
			{
				// Failures to start, including InvalidOperationException when another run is
				// active, are only logged and not passed to the caller.
				OracleSVCDbg.WriteLine(ex);
			}
			// Pauses the calling thread for half a second after the run is started or fails to
			// start.
			Thread.Sleep(500);
		}

		//----------------------------------------------------------------------
		// OnExecuteSQLTuningTaskAsyncCompletion
		//
		private void OnExecuteSQLTuningTaskAsyncCompletion(IAsyncResult ar)
		{
			AsyncResult result1 = (AsyncResult)ar;
			OracleUILAsyncQueryCommand.ExecuteSQLTuningTaskDelegate delegate1 = (OracleUILAsyncQueryCommand.ExecuteSQLTuningTaskDelegate)result1.AsyncDelegate;
			try
			{
				// get any exception that was possibly thrown when the query method was invoked
				delegate1.EndInvoke(ar);
			}
			catch(Exception ex)
			{
				// catch the exception so that we can notify objects that want to see the exception
				//
				OracleSVCDbg.WriteLine(ex);
				// Exceptions from the background call are reported through the query command
				// rather than rethrown, because this runs on the callback thread.
				m_queryCmd.ProcessException(ex);
			}
			finally
			{
				// Use the lock object to protect the m_state against multi-threading
				//
				lock(this)
				{
					// The previous state is captured before resetting to Ready so that a caller
					// blocked in CancelQuery can be released only when a cancel was actually in
					// progress.
					QueryStates state1 = QueryState;
					QueryState = QueryStates.Ready;
					if(state1 == QueryStates.Cancelling)
					{
						m_readyEvent.Set();
					}
				} // end lock
			} // end finally
		} // end OnExecuteSQLTuningTaskAsyncCompletion

		//----------------------------------------------------------------------
		// GetQueries
		//
		internal ArrayList GetQueries(string queryString)
		{
			return m_queryCmd.GetQueries(queryString);
		}

		//----------------------------------------------------------------------
		// ExecuteInternal
		//
		// This method executes the query in a different thread
		//
		public void ExecuteInternal(QueryExecuteMode executeMode, string queryString, bool lastQueryOnly)
		{
			using(new MethodTracer("OracleUILAsyncQueryCommand.ExecuteInternal"))
			{
				// Use the lock object to protect the m_state against multi-threading
				//
				lock(this)
				{
					// Retrieving counts as idle here: a new run may start while earlier results
					// are still being fetched, but Executing or Cancelling rejects the request
					// with InvalidOperationException.
					switch(QueryState)
					{
						case QueryStates.Retrieving:
						case QueryStates.Ready:
						default:
						{
							IAsyncResult ar1 = null;

							// The state is set to Executing inside the lock before BeginInvoke, so
							// a second call that races in sees Executing and throws instead of
							// starting a parallel run.
							QueryState = QueryStates.Executing;

							switch(executeMode)
							{
									// Execute async methods that return void and has two parameters
									//
								case QueryExecuteMode.Query:
								{
									QueryMethodDelegate queryMethodDelegate1 = new QueryMethodDelegate(ExecuteQueryMethod);
									ar1 = queryMethodDelegate1.BeginInvoke(queryString, lastQueryOnly, new AsyncCallback(OnQueryCompletion), null);
									break;
								}
								case QueryExecuteMode.ExplainPlan:
								{
									ExplainPlanMethodDelegate explainPlanMethodDelegate1 = new ExplainPlanMethodDelegate(ExecuteExplainPlanMethod);
									ar1 = explainPlanMethodDelegate1.BeginInvoke(queryString, lastQueryOnly, new AsyncCallback(OnExplainPlanCompletion), null);
									break;
								}
								case QueryExecuteMode.TuneSQL:
								{
									ExecuteSQLTuningTaskDelegate executeSQLTuningTaskMethodDelegate = new ExecuteSQLTuningTaskDelegate(ExecuteTuneSQLMethod);
									ar1 = executeSQLTuningTaskMethodDelegate.BeginInvoke(queryString, lastQueryOnly, new AsyncCallback(OnTuneSQLCompletion), null);
									break;
								}
							}
							// The async handle is passed on so the query command can refer to the
							// running invocation, for example when cancelling.
							m_queryCmd.SetAsyncResult(ar1);

							break;
						}
						case QueryStates.Cancelling:
						case QueryStates.Executing:
							// A new query is not allowed while the previous one
							// is still being processed.
							//
							throw new InvalidOperationException();
					} // end switch(m_state)
				} // end lock
			} // end using MethodTracer
		} // end ExecuteInternal


		///////////////////////////////////////////////////////////////
		// ExecuteCommit
		//
		public void ExecuteCommit()
		{
			using(new MethodTracer("OracleUILAsyncQueryCommand.ExecuteCommit"))
			{
				lock(this)
				{
					switch(QueryState)
					{
						case QueryStates.Retrieving:
						case QueryStates.Ready:
						default:
						{
							QueryState = QueryStates.Executing;
							CommitRollbackMethodDelegate commitMethodDelegate1 = new CommitRollbackMethodDelegate(ExecuteCommitMethod);
							IAsyncResult ar1 = commitMethodDelegate1.BeginInvoke(new AsyncCallback(OnCommitCompletion), null);
							m_queryCmd.SetAsyncResult(ar1);
							break;
						}
						case QueryStates.Cancelling:
						case QueryStates.Executing:
							throw new InvalidOperationException();
					} // end switch(m_state)
				} // endlock
			} // end using
		}

		///////////////////////////////////////////////////////////////
		// ExecuteRollback
		//
		public void ExecuteRollback()
		{
			using(new MethodTracer("OracleUILAsyncQueryCommand.ExecuteRollback"))
			{
				lock(this)
				{
					switch(QueryState)
					{
						case QueryStates.Retrieving:
						case QueryStates.Ready:
						default:
						{
							QueryState = QueryStates.Executing;
							CommitRollbackMethodDelegate rollbackMethodDelegate1 = new CommitRollbackMethodDelegate(ExecuteRollbackMethod);
							IAsyncResult ar1 = rollbackMethodDelegate1.BeginInvoke(new AsyncCallback(OnRollbackCompletion), null);
							m_queryCmd.SetAsyncResult(ar1);
							break;
						}
						case QueryStates.Cancelling:
						case QueryStates.Executing:
							throw new InvalidOperationException();
					} // end switch(m_state)
				} // endlock
			} // end using
		}

		///////////////////////////////////////////////////////////////
		// CancelQuery
		//
		public void CancelQuery(QueryExecuteMode executeMode)
		{
			using(new MethodTracer("OracleUILAsyncQueryCommand.CancelQuery"))
			{
				// Use the lock object to protect the m_state against multi-threading
				//
				lock(this)
				{
					// Cancelling while Ready or already Cancelling returns at once without waiting
					// on m_readyEvent.
					switch(QueryState)
					{
						case QueryStates.Ready:
						case QueryStates.Cancelling:
						default:
						{
							return;
						}

						case QueryStates.Retrieving:
						case QueryStates.Executing:
							// The state moves to Cancelling before the cancel request, so the
							// completion callback knows to signal the waiting caller.
							QueryState = QueryStates.Cancelling;
							m_queryCmd.CancelQuery(executeMode);
							break;
					} // end switch(m_state)
				} // end lock

				// Waits at most 10 seconds (10000 ms) for a completion callback to signal
				// m_readyEvent. The event is set only when the callback sees Cancelling, so if the
				// run finishes before the state was switched here, the wait simply times out
				// rather than blocking forever.
				m_readyEvent.WaitOne(10000, false);
			} // end using
		}


		//----------------------------------------------------------------------
		// ResetTransaction
		//
		public void ResetTransaction(bool mode)
		{
			m_queryCmd.ResetTransaction(mode);
		}

		//----------------------------------------------------------------------
		// Dispose
		//
		public void Dispose()
		{
			Dispose(true);
		}

		//----------------------------------------------------------------------
		// Dispose
		//
		protected void Dispose(bool disposing)
		{
			using(new MethodTracer("OracleUILAsyncQueryCommand.Dispose"))
			{
				if(disposing)
				{
					// Release resources
					//
					if(m_queryCmd != null)
					{
						// m_queryCmd calls ExecuteQuery, but it probably was not finished
						// yet. Here I am supposed to cancel that executing query and wait
						// until it is done. Otherwise I might get an object disposed exception.
						// I can't just destroy m_query inside the critical section. It just
						// causes a deadlock. OnQueryCompletion the critical section would not
						// be done until m_query destroy the critical section.
						//
						CancelQuery(QueryExecuteMode.None);

						m_queryCmd.Dispose();
						m_queryCmd = null;
					}
					if(m_uilConn != null)
					{
						// The second argument is true only when OmoConn exists.
						m_uilConn.Close(true, m_uilConn.OmoConn != null);
						m_uilConn = null;
					}
				}
			}
		}

		//----------------------------------------------------------------------
		// OnQueryCompletion
		//
		// This method is called when the async task is completed
		//
		private void OnQueryCompletion(IAsyncResult ar)
		{
			using(new MethodTracer("OracleUILAsyncQueryCommand.OnQueryCompletion"))
			{
				AsyncResult result1 = (AsyncResult)ar;
				OracleUILAsyncQueryCommand.QueryMethodDelegate queryMethodDelegate1 = (OracleUILAsyncQueryCommand.QueryMethodDelegate)result1.AsyncDelegate;
				try
				{
					// get any exception that was possibly thrown when the query method was invoked
					queryMethodDelegate1.EndInvoke(ar);
				}
				catch(Exception ex)
				{
					// catch the exception so that we can notify objects that want to see the exception
					//
					m_queryCmd.ProcessException(ex);
				}
				finally
				{
					// Use the lock object to protect the m_state against multi-threading
					//
					lock(this)
					{
						QueryStates state1 = QueryState;
						// After an implicit cancel the state is deliberately left as it was, so
						// the window does not return to Ready; QueryExecutionCompleted is still
						// raised either way.
						if(!m_implicitCancelHappened)
						{
							// Normal completion returns to Ready and raises QueryStateEvent
							// through the setter.
							QueryState = QueryStates.Ready;
						}
						if(QueryExecutionCompleted != null)
						{
							QueryExecutionCompleted();
						}
						// Compares against the state captured before the reset, because QueryState
						// has already been overwritten when this check runs.
						if(state1 == QueryStates.Cancelling)
						{
							m_readyEvent.Set();
						}
					} // end lock
				} // end finally
			} // end using
		} // end OnQueryCompletion

		///////////////////////////////////////////////////////////////
		// OnExplainPlanCompletion
		//
		/// This method is called when the async task is completed
		//
		private void OnExplainPlanCompletion(IAsyncResult ar)
		{
			using(new MethodTracer("OracleUILAsyncQueryCommand.OnExplainPlanCompletion"))
			{
				AsyncResult result1 = (AsyncResult)ar;
				OracleUILAsyncQueryCommand.ExplainPlanMethodDelegate explainPlanMethodDelegate1 = (OracleUILAsyncQueryCommand.ExplainPlanMethodDelegate)result1.AsyncDelegate;
				try
				{
					// get any exception that was possibly thrown when the query method was invoked
					explainPlanMethodDelegate1.EndInvoke(ar);
				}
				catch(Exception ex)
				{
					// catch the exception so that we can notify objects that want to see the exception
					//
					m_queryCmd.ProcessException(ex);
				}
				finally
				{
					// Use the lock object to protect the m_state against multi-threading
					//
					lock(this)
					{
						QueryStates state1 = QueryState;
						QueryState = QueryStates.Ready;
						if(state1 == QueryStates.Cancelling)
						{
							m_readyEvent.Set();
						}
					} // end lock
				} // end finally
			} // end using
		} // end OnExplainPlanCompletion

		///////////////////////////////////////////////////////////////
		// OnTuneSQLCompletion
		private void OnTuneSQLCompletion(IAsyncResult ar)
		{
			AsyncResult result1 = (AsyncResult)ar;
			OracleUILAsyncQueryCommand.ExecuteSQLTuningTaskDelegate delegate1 = (OracleUILAsyncQueryCommand.ExecuteSQLTuningTaskDelegate)result1.AsyncDelegate;
			try
			{
				// get any exception that was possibly thrown when the query method was invoked
				delegate1.EndInvoke(ar);
			}
			catch(Exception ex)
			{
				// catch the exception so that we can notify objects that want to see the exception
				//
				m_queryCmd.ProcessException(ex);
			}
			finally
			{
				// Use the lock object to protect the m_state against multi-threading
				//
				lock(this)
				{
					QueryStates state1 = QueryState;
					QueryState = QueryStates.Ready;
					if(state1 == QueryStates.Cancelling)
					{
						m_readyEvent.Set();
					}
				} // end lock
			} // end finally
		} // end OnTuneSQLCompletion

		///////////////////////////////////////////////////////////////
		// OnCommitCompletion
		//
		void OnCommitCompletion(IAsyncResult ar)
		{
			using(new MethodTracer("OracleUILAsyncQueryCommand.OnCommitCompletion"))
			{
				AsyncResult result1 = (AsyncResult)ar;
				CommitRollbackMethodDelegate commitMethodDelegate1 = (CommitRollbackMethodDelegate)result1.AsyncDelegate;
				try
				{
					commitMethodDelegate1.EndInvoke(ar);
				}
				catch(Exception ex)
				{
					m_queryCmd.ProcessException(ex);
				}
				finally
				{
					lock(this)
					{
						QueryStates state1 = QueryState;
						QueryState = QueryStates.Ready;
						if(state1 == QueryStates.Cancelling)
						{
							m_readyEvent.Set();
						}
					} // end lock
				} // end finally
			} // end using
		}

		///////////////////////////////////////////////////////////////
		// OnRollbackCompletion
		//
		void OnRollbackCompletion(IAsyncResult ar)
		{
			using(new MethodTracer("OracleUILAsyncQueryCommand.OnRollbackCompletion"))
			{
				AsyncResult result1 = (AsyncResult)ar;
				CommitRollbackMethodDelegate rollbackMethodDelegate1 = (CommitRollbackMethodDelegate)result1.AsyncDelegate;
				try
				{
					rollbackMethodDelegate1.EndInvoke(ar);
				}
				catch(Exception ex)
				{
					m_queryCmd.ProcessException(ex);
				}
				finally
				{
					lock(this)
					{
						QueryStates state1 = QueryState;
						QueryState = QueryStates.Ready;
						if(state1 == QueryStates.Cancelling)
						{
							m_readyEvent.Set();
						}
					} // end lock
				} // end finally
			} // end using
		}

		//----------------------------------------------------------------------
		// SetQueryOutput
		//
		public void SetQueryOutput(QueryOutputMode mode)
		{
			bool flag1 = false;
			try
			{
				// Use the lock object to protect the m_state against multi-threading
				//
				Monitor.Enter(this, ref flag1);
				switch(QueryState)
				{
					case QueryStates.Ready:
					case QueryStates.Retrieving:
						m_queryCmd.SetQueryOutput(mode);
						break;
					case QueryStates.Executing:
					case QueryStates.Cancelling:
						// The output mode cannot change while a run is executing or being
						// cancelled; any other state outside the four listed is silently ignored.
						throw new InvalidOperationException();
				} // end switch
			}
			finally
			{
				if(flag1)
				{
					Monitor.Exit(this);
				} // end if
			} // end finally
		}


		///////////////////////////////////////////////////////////////
		// QueryState property
		//
		internal QueryStates QueryState
		{
			get
			{
				return m_state;
			}

			set
			{
				bool flag1 = false;
				try
				{
					// Use the lock object to protect the m_state against multi-threading
					//
					Monitor.Enter(this, ref flag1);
					m_state = value;
					// Notify observers that the query state is changed
					//
					FireQueryStateEvent(m_state);
				}
				finally
				{
					if(flag1)
					{
						Monitor.Exit(this);
					} // end if
				} // end finally
			}
		} // end QueryState

		///////////////////////////////////////////////////////////////
		// VDocView
		//
		internal OracleUIVDocViewBase UIVDocView
		{
			get { return m_uiv; }
		}

		/////////////////////////////////////////////////////////////////
		// Private methods
		//

		//----------------------------------------------------------------------
		// ExecuteQueryMethod
		//
		private void ExecuteQueryMethod(string queryString, bool lastQueryOnly)
		{
			using(new MethodTracer("OracleUILAsyncQueryCommand.ExecuteQueryMethod"))
			{
				try
				{
					// Cleared at the start of every query so that a previous implicit cancel does
					// not keep the state from returning to Ready.
					m_implicitCancelHappened = false;
					m_queryCmd.ExecuteQuery(queryString, lastQueryOnly);
				}
				catch(OracleIntEx e)
				{
					// Ignore implicit cancel (supposed to be done outside with no need for UI interaction), 
					// rethrow to UI when the query has been cancelled by user (already has UI for that).
					if(e.ExType == OracleIntExType.ImplicitCancel)
					{
						// Remove the possibility of any nested calls to ImplicitCancel
						m_implicitCancelHappened = true;
					}

					// A user cancel is rethrown so that OnQueryCompletion passes it to
					// ProcessException; every other OracleIntEx, including an implicit cancel, is
					// swallowed here.
					if(e.ExType == OracleIntExType.UserCancel)
					{
						throw;
					}
				}
			}
		}

		//----------------------------------------------------------------------
		// ExecuteExplainPlanMethod
		//
		private void ExecuteExplainPlanMethod(string queryString, bool lastQueryOnly)
		{
			using(new MethodTracer("OracleUILAsyncQueryCommand.ExecuteExplainPlanMethod"))
			{
				// The lastQueryOnly argument is ignored; true is always passed.
				m_queryCmd.ExecuteExplainPlan(queryString, true);
			}
		}


		///////////////////////////////////////////////////////////////
		// ExecuteTuneSQLMethod
		//
		private void ExecuteTuneSQLMethod(string queryString, bool lastQueryOnly)
		{
			// The lastQueryOnly argument is ignored; true is always passed.
			m_queryCmd.ExecuteTuneSQL(queryString, true);
		}

		///////////////////////////////////////////////////////////////
		// ExecuteCommitMethod
		//
		private void ExecuteCommitMethod()
		{
			using(new MethodTracer("OracleUILAsyncQueryCommand.ExecuteCommitMethod"))
			{
				m_queryCmd.ExecuteCommit();
			}
		}

		///////////////////////////////////////////////////////////////
		// ExecuteRollbackMethod
		//
		private void ExecuteRollbackMethod()
		{
			using(new MethodTracer("OracleUILAsyncQueryCommand.ExecuteRollbackMethod"))
			{
				m_queryCmd.ExecuteRollback();
			}
		}


		///////////////////////////////////////////////////////////////
		/// Event management methods
		///
		//----------------------------------------------------------------------
		// FireQueryStateEvent
		//
		private void FireQueryStateEvent(QueryStates state)
		{
			// Raised from whichever thread changes the state; handlers that touch UI controls must
			// marshal to the UI thread themselves.
			if(UILQueryStateEventHandler != null)
			{
				UILQueryStateEventHandler(this, new OracleUILQueryStateEventArgs(state));
			}
		}
	}
}
