using System;

namespace Oracle.VsDevTools.DDEX
{
  /// <summary>
  /// This class extends the abstract base class for Server Explorer batch jobs.
  /// This class creates the job items that handle cleaning up the compilation
  /// job after a compile. It takes care of displaying the "Compilation complete"
  /// message in the output window and the compilation child nodes.
  /// </summary>
  internal class OracleCompilationDoneJobItem : OracleSENodeBaseJobItem
  {
    #region Constructor / Destructor
    public override string Operation { get { return s_vCompilationCompletedMessage; } }
    public OracleCompilationDoneJobItem(OracleSEMultipleSelectionBatchJob batchJob)
      : base(batchJob)
    {
      ProcessJobItem += new BatchJobProcessingDelegate(DoCompilationDone);
    }
    #endregion

    #region Public / Internal
    #endregion

    #region Private / Protected
    /// <summary>
    /// Writes the completion message and footer after all compile items have run; a failure returns
    /// false rather than throwing.
    /// </summary>
    protected virtual bool DoCompilationDone(Object actor, Object[] args)
    {
      try
      {
        OracleUILGlobal.VSGOutputWindowPane.DisplayOutputStringWithNewline(Operation);
        OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
      }
      catch
      {
        return false;
      }
      return true;
    }
    #endregion
  }  //OracleCompilationDoneJobItem
}
