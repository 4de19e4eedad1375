/*
 * Runs a batch-job item for a multiple selection of explorer nodes by handing its setup, process
 * and completion steps to event subscribers, and defines an exception that stops those steps. Each
 * Do method raises its event only while the item's cancel flag is clear. When a subscriber throws
 * OracleSENodeCancelProcessing, the flag is set and the exception is rethrown, so later Do calls
 * on the same item skip their events and return true. The static constructor loads the shared
 * progress messages from resources once, and ReportObjectNotExistsError turns a missing object
 * into a thrown exception with a formatted message.
 */
using System;
using System.Text;

using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;

using EnvDTE;
using EnvDTE80;

namespace Oracle.VsDevTools.DDEX
{
  /// <summary>
  /// Thrown by a job-item subscriber to stop further work on the item; the Do methods catch it, set
  /// the cancel flag and rethrow it to their caller.
  /// </summary>
  internal class OracleSENodeCancelProcessing : Exception
  {
    public OracleSENodeCancelProcessing()
      : base()
    {
    }

    /// <summary>
    /// Carries another exception as the inner one, with an empty message, so the cause travels with
    /// the cancel signal.
    /// </summary>
    public OracleSENodeCancelProcessing(Exception ex)
      : base(string.Empty, ex)
    {
    }
  }

  internal class OracleSENodeBaseJobItem : IOracleBatchJobItem
  {
    #region Static Variables

    /// <summary>
    /// These literals are only defaults; the static constructor replaces the first five with
    /// resource strings before any instance is built.
    /// </summary>
    public static string s_vStartedProcessingMessage = "started processing";
    public static string s_vProcessingCompletedMessage = "processing completed";
    public static string s_vUnhandledObjectTypeMessage = "Unhandled object type {0}.";
    public static string s_vInitializeProcessingMessage = "Initialize processing...";
    public static string s_vCompilationCompletedMessage = "Compilation completed";
    public static string s_vDeleteCompletedMessage = "Delete completed";
    #endregion

    #region Static Constructor

    /// <summary>
    /// Runs once, before the type is first used, so every item reads the resource text rather than
    /// the literals above.
    /// </summary>
    static OracleSENodeBaseJobItem()
    {
      s_vStartedProcessingMessage =
          OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelectionStartedProcessing);
      s_vProcessingCompletedMessage =
        OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelectionProcessingCompleted);
      s_vUnhandledObjectTypeMessage =
        OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelectionUnhandledObjectType);
      s_vInitializeProcessingMessage =
        OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelectionInitializeProcessing);
      s_vCompilationCompletedMessage =
        OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelectionCompilationCompleted);

    }

    #endregion

    #region Protected Data Members

    /// <summary>
    /// Batch job passed to the constructor; protected so derived items can reach it.
    /// </summary>
    protected OracleSEMultipleSelectionBatchJob m_vParentBatchJob;
    /// <summary>
    /// Becomes true when a subscriber throws the cancel exception and is never cleared; after that,
    /// every Do method skips its event.
    /// </summary>
    protected bool m_vCancelRemainingNodeProcessing;

    #endregion

    public OracleSENodeBaseJobItem(OracleSEMultipleSelectionBatchJob parentBatchJob)
    {
      m_vParentBatchJob = parentBatchJob;
    }

    #region IOracleBatchJobItem Members

    /// <summary>
    /// The four descriptive properties return null and reject assignment with
    /// NotSupportedException; they are virtual so derived items can supply values.
    /// </summary>
    public virtual string Operation
    {
      get
      {
        return null;
      }
      set
      {
        throw new System.NotSupportedException();
      }
    }

    public virtual string PreProcessingOperationDescription
    {
      get
      {
        return null;
      }
      set
      {
        throw new System.NotSupportedException();
      }
    }

    public virtual string PostProcessingOperationDescription
    {
      get
      {
        return null;
      }
      set
      {
        throw new System.NotSupportedException();
      }
    }

    public virtual string ItemName
    {
      get
      {
        return null;
      }
      set
      {
        throw new System.NotSupportedException();
      }
    }

    /// <summary>
    /// Read-only view of the cancel flag, so callers can test whether a subscriber cancelled this
    /// item.
    /// </summary>
    public bool CancelRemainingProcessing
    {
      get
      {
        return (m_vCancelRemainingNodeProcessing);
      }
    }

    /// <summary>
    /// Returns the ProcessJobItem subscriber's result; with no subscriber, or once cancelled, it
    /// returns true so the step still counts as succeeded.
    /// </summary>
    public virtual bool DoProcessJobItem(object[] args)
    {
      try
      {
        if (!m_vCancelRemainingNodeProcessing &&
            null != ProcessJobItem)
        {
          return (ProcessJobItem(this, args));
        }
      }
      catch (OracleSENodeCancelProcessing)
      {
        // The flag is set before rethrowing, so repeated calls on this item do nothing while the
        // caller still receives the cancel signal.
        m_vCancelRemainingNodeProcessing = true;
        throw;
      }

      return (true);
    }

    /// <summary>
    /// Same pattern as DoProcessJobItem, applied to the setup stage.
    /// </summary>
    public virtual bool DoSetupJobItem(object[] args)
    {
      try
      {
        if (!m_vCancelRemainingNodeProcessing &&
            null != SetupJobItem)
        {
          return (SetupJobItem(this, args));
        }
      }
      catch (OracleSENodeCancelProcessing)
      {
        m_vCancelRemainingNodeProcessing = true;
        throw;
      }

      return (true);
    }

    /// <summary>
    /// Same pattern for the completion stage; the three stages share one flag, so a cancel during
    /// setup also suppresses process and completion.
    /// </summary>
    public virtual bool DoCompletionJobItem(object[] args)
    {
      try
      {
        if (!m_vCancelRemainingNodeProcessing &&
            null != CompletionJobItem)
        {
          return (CompletionJobItem(this, args));
        }
      }
      catch (OracleSENodeCancelProcessing)
      {
        m_vCancelRemainingNodeProcessing = true;
        throw;
      }

      return (true);
    }

    public event BatchJobProcessingDelegate ProcessJobItem;

    public event BatchJobProcessingDelegate SetupJobItem;

    public event BatchJobProcessingDelegate CompletionJobItem;

    #endregion

    #region Internal Member Functions

    /// <summary>
    /// Always throws, never returns. Example: identifier {"HR","S1"}, nodeTypeName "Sequence",
    /// connectionName "C" give "HR.S1" and "Sequence@C"; with a null nodeTypeName only "C" fills
    /// the second slot.
    /// </summary>
    internal void ReportObjectNotExistsError(string connectionName,
                                             string nodeTypeName,
                                             object[] identifier)
    {
      // Needs at least two identifier parts; only the first two are joined with a dot, and any
      // further parts are ignored.
      string strNodeIdentifier = identifier[0] as string + '.' + identifier[1];

      throw new Exception(String.Format(OracleSVCRes.GetString(
                                          OracleRESStr.MsgObjectNoLongerExists),
                                        strNodeIdentifier,
                                        (null == nodeTypeName) ? connectionName :
                                          (nodeTypeName + '@' + connectionName)));
    }

    #endregion
  }
}
