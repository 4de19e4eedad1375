using System;

namespace Oracle.VsDevTools.DDEX
{
  /// <summary>
  /// This class extends the abstract base class for Server Explorer batch jobs.
  /// This class initializes the compilation process by clearing the output window
  /// and grid displays of any previous compilation results.
  /// </summary>
  internal class OracleCompilationSetupJobItem : OracleSENodeBaseJobItem
  {
    #region Constructor / Destructor
    public override string Operation { get { return s_vInitializeProcessingMessage; } }
    public OracleCompilationSetupJobItem(OracleSEMultipleSelectionBatchJob batchJob)
      : base(batchJob)
    {
      ProcessJobItem += new BatchJobProcessingDelegate(DoCompilationSetup);
    }
    #endregion

    #region Public / Internal
    #endregion

    #region Private / Protected
    /// <summary>
    /// Runs before any object is compiled, so results from this run are not mixed with earlier ones
    /// in the task list or output pane.
    /// </summary>
    protected virtual bool DoCompilationSetup(Object actor, Object[] args)
    {
      // We have started something new here to we want details on these new outcomes
      try
      {
        OracleUILHelper.ClearTaskList();
        OracleUILGlobal.VSGOutputWindowPane.DisplayHeader("Start " + m_vParentBatchJob.JobName);
      }
      catch
      {
        return false;
      }
      return true;
    }
    #endregion
  }  //OracleCompilationSetupJobItem
}
