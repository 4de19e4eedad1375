/*
 * Runs the per-item steps of a multiple-selection batch job. It also provides an exception type
 * that stops the rest of an item's processing. The item's setup, process and completion steps each
 * call their own subscribed handler. A handler throws OracleSENodeCancelProcessing to stop. That
 * sets a shared cancel flag and rethrows, so any later step on the same item skips its handler and
 * returns true. Handlers are added and removed through lock-free compare-and-swap loops. Default
 * message texts are replaced with localized resource strings when the type is first used.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel.Design;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools.DDEX2 {
	/// <summary>
	/// Used in OracleSENodeBaseJobItem to cancel any remaining processing.
	/// </summary>
	class OracleSENodeCancelProcessing : Exception {
		public OracleSENodeCancelProcessing() { }

		/// <summary>
		/// Wraps the cause as the inner exception with an empty message, so the caller that catches
		/// the cancellation can still inspect what triggered it.
		/// </summary>
		public OracleSENodeCancelProcessing(Exception ex)
			: base(string.Empty, ex) { }
	}

	class OracleSENodeBaseJobItem : IOracleBatchJobItem {
		/// <summary>
		/// These fields back the three events below and stay null until a handler subscribes; the
		/// Do methods treat null as nothing to run.
		/// </summary>
		BatchJobProcessingDelegate m_vProcessJobItemHandler;
		BatchJobProcessingDelegate m_vSetupJobItemHandler;
		BatchJobProcessingDelegate m_vCompletionJobItemHandler;
		protected OracleSEMultipleSelectionBatchJob m_vParentBatchJob;
		/// <summary>
		/// Set only by the catch blocks in the Do methods; nothing in this class clears it, so once
		/// set every later step on this item is skipped.
		/// </summary>
		protected bool m_vCancelRemainingNodeProcessing;
		public static string s_vStartedProcessingMessage = "started processing";
		public static string s_vProcessingCompletedMessage = "processing completed";
		public static string s_vUnhandledObjectTypeMessage = "Unhandled object type {0}.";
		public static string s_vInitializeProcessingMessage = "Initialize processing...";
		public static string s_vCompilationCompletedMessage = "Compilation completed";
		public static string s_vDeleteCompletedMessage = "Delete completed";

		/// <summary>
		/// Runs once before the type is first used, overwriting the English defaults with strings
		/// from the resource table.
		/// </summary>
		static OracleSENodeBaseJobItem() {
			s_vStartedProcessingMessage = OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelectionStartedProcessing);
			s_vProcessingCompletedMessage = OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelectionProcessingCompleted);
			s_vUnhandledObjectTypeMessage = OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelectionUnhandledObjectType);
			s_vInitializeProcessingMessage = OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelectionInitializeProcessing);
			s_vCompilationCompletedMessage = OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelectionCompilationCompleted);
		}

		/// <summary>
		/// The base item has no operation or name: getters return null and setters discard the
		/// value, leaving subclasses to supply real behaviour.
		/// </summary>
		public virtual string Operation {
			get {
				return null;
			}
			set {
			}
		}

		public virtual string PreProcessingOperationDescription {
			get {
				return null;
			}
		}

		public virtual string PostProcessingOperationDescription {
			get {
				return null;
			}
		}

		public virtual string ItemName {
			get {
				return null;
			}
			set {
			}
		}

		/// <summary>
		/// Lets the owning batch job see whether this item has cancelled, without exposing the
		/// writable flag.
		/// </summary>
		public bool CancelRemainingProcessing {
			get {
				return m_vCancelRemainingNodeProcessing;
			}
		}

		public OracleSENodeBaseJobItem(OracleSEMultipleSelectionBatchJob parentBatchJob) {
			m_vParentBatchJob = parentBatchJob;
		}

		/// <summary>
		/// Returns true when the step is skipped, either because the item is cancelled or because
		/// no handler is attached, so a skip counts as success. With several handlers, the result
		/// is that of the last one invoked.
		/// </summary>
		public virtual bool DoProcessJobItem(object[] args) {
			try {
				if (!m_vCancelRemainingNodeProcessing && m_vProcessJobItemHandler != null) {
					return m_vProcessJobItemHandler(this, args);
				}
			} catch (OracleSENodeCancelProcessing) {
				m_vCancelRemainingNodeProcessing = true;
				throw;
			}
			return true;
		}

		public virtual bool DoSetupJobItem(object[] args) {
			try {
				if (!m_vCancelRemainingNodeProcessing && m_vSetupJobItemHandler != null) {
					return m_vSetupJobItemHandler(this, args);
				}
			} catch (OracleSENodeCancelProcessing) {
				m_vCancelRemainingNodeProcessing = true;
				throw;
			}
			return true;
		}

		public virtual bool DoCompletionJobItem(object[] args) {
			try {
				if (!m_vCancelRemainingNodeProcessing && m_vCompletionJobItemHandler != null) {
					return m_vCompletionJobItemHandler(this, args);
				}
			} catch (OracleSENodeCancelProcessing) {
				m_vCancelRemainingNodeProcessing = true;
				throw;
			}
			return true;
		}

		/// <summary>
		/// Always throws. The object name joins the first two identifier elements with a dot, so
		/// identifier must hold at least two. For example {"HR","EMP"} with node type "Table" and
		/// connection "c1" reports HR.EMP at Table@c1, or at c1 alone when nodeTypeName is null.
		/// </summary>
		internal void ReportObjectNotExistsError(string connectionName, string nodeTypeName, object[] identifier) {
			string objectName = (identifier[0] as string) + "." + identifier[1];
			throw new Exception(
					string.Format(OracleSVCRes.GetString(OracleRESStr.MsgObjectNoLongerExists), objectName,
			nodeTypeName == null ? connectionName : nodeTypeName + '@' + connectionName)
			);
		}

		#region IOracleBatchJobItem Members

		/// <summary>
		/// Lock-free subscribe. The loop combines the snapshot with the new handler, then
		/// CompareExchange stores the result only if the field still equals that snapshot. If
		/// another thread changed the field first, the returned value becomes the next snapshot and
		/// the loop retries.
		/// </summary>
		public event BatchJobProcessingDelegate ProcessJobItem {
			add {
				BatchJobProcessingDelegate oldHandler;
				BatchJobProcessingDelegate currentHandler = m_vProcessJobItemHandler;
				do {
					oldHandler = currentHandler;
					BatchJobProcessingDelegate newHandler = (BatchJobProcessingDelegate)Delegate.Combine(oldHandler, value);
					currentHandler = Interlocked.CompareExchange<BatchJobProcessingDelegate>(ref m_vProcessJobItemHandler, newHandler, oldHandler);
				} while (currentHandler != oldHandler);
			}

			// Same retry loop as add, but with Delegate.Remove, so concurrent unsubscribes cannot
			// overwrite each other.
			remove {
				BatchJobProcessingDelegate oldHandler;
				BatchJobProcessingDelegate currentHandler = m_vProcessJobItemHandler;
				do {
					oldHandler = currentHandler;
					BatchJobProcessingDelegate newHandler = (BatchJobProcessingDelegate)Delegate.Remove(oldHandler, value);
					currentHandler = Interlocked.CompareExchange<BatchJobProcessingDelegate>(ref m_vProcessJobItemHandler, newHandler, oldHandler);
				} while (currentHandler != oldHandler);
			}
		}

		/// <summary>
		/// Same lock-free add/remove pattern as ProcessJobItem, applied to the setup handler field.
		/// </summary>
		public event BatchJobProcessingDelegate SetupJobItem {
			add {
				BatchJobProcessingDelegate oldHandler;
				BatchJobProcessingDelegate currentHandler = m_vSetupJobItemHandler;
				do {
					oldHandler = currentHandler;
					BatchJobProcessingDelegate newHandler = (BatchJobProcessingDelegate)Delegate.Combine(oldHandler, value);
					currentHandler = Interlocked.CompareExchange<BatchJobProcessingDelegate>(ref m_vSetupJobItemHandler, newHandler, oldHandler);
				} while (currentHandler != oldHandler);
			}

			remove {
				BatchJobProcessingDelegate oldHandler;
				BatchJobProcessingDelegate currentHandler = m_vSetupJobItemHandler;
				do {
					oldHandler = currentHandler;
					BatchJobProcessingDelegate newHandler = (BatchJobProcessingDelegate)Delegate.Remove(oldHandler, value);
					currentHandler = Interlocked.CompareExchange<BatchJobProcessingDelegate>(ref m_vSetupJobItemHandler, newHandler, oldHandler);
				} while (currentHandler != oldHandler);
			}
		}

		/// <summary>
		/// Same lock-free add/remove pattern as ProcessJobItem, applied to the completion handler
		/// field.
		/// </summary>
		public event BatchJobProcessingDelegate CompletionJobItem {
			add {
				BatchJobProcessingDelegate oldHandler;
				BatchJobProcessingDelegate currentHandler = m_vCompletionJobItemHandler;
				do {
					oldHandler = currentHandler;
					BatchJobProcessingDelegate newHandler = (BatchJobProcessingDelegate)Delegate.Combine(oldHandler, value);
					currentHandler = Interlocked.CompareExchange<BatchJobProcessingDelegate>(ref m_vCompletionJobItemHandler, newHandler, oldHandler);
				} while (currentHandler != oldHandler);
			}

			remove {
				BatchJobProcessingDelegate oldHandler;
				BatchJobProcessingDelegate currentHandler = m_vCompletionJobItemHandler;
				do {
					oldHandler = currentHandler;
					BatchJobProcessingDelegate newHandler = (BatchJobProcessingDelegate)Delegate.Remove(oldHandler, value);
					currentHandler = Interlocked.CompareExchange<BatchJobProcessingDelegate>(ref m_vCompletionJobItemHandler, newHandler, oldHandler);
				} while (currentHandler != oldHandler);
			}
		}
		#endregion
	}
}
