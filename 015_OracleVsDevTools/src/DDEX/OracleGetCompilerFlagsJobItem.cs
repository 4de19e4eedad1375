using System;
using Oracle.VsDevTools.DDEX_Interface;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX
{
  /// <summary>
  /// This class extends the abstract base class for Server Explorer batch jobs.
  /// This class creates the job items that are specific to the compile and
  /// compile-debug commands.
  /// </summary>
  internal class OracleGetCompilerFlagsJobItem : OracleSENodeBaseJobItem
  {
    #region Constructor / Destructor
    public OracleGetCompilerFlagsJobItem(OracleSEMultipleSelectionBatchJob batchJob)
      : base(batchJob)
    {
      ProcessJobItem += new BatchJobProcessingDelegate(DoGetCompilerFlags);
    }
    #endregion

    #region Public / Internal
    #endregion

    #region Private / Protected
    /// <summary>
    /// Chooses the compiler flags for the whole batch: the saved compile or compile-debug settings
    /// when enabled, else default flags.
    /// </summary>
    protected virtual bool DoGetCompilerFlags(Object actor, Object[] args)
    {
      try
      {
        // The saved flags are cloned so later changes on the batch do not alter the global
        // settings.
        if (m_vParentBatchJob.m_vBatchJobType == OracleSEMultipleSelectionBatchJobType.CompileJob && OracleUILGlobal.PLSQLCompileParameters.UseCompileSettings)
          m_vParentBatchJob.m_vPLSQLCompilerFlags = (PLSQLCompilerFlags)OracleUILGlobal.PLSQLCompileParameters.CompilerFlags.Clone();
        else
          if (m_vParentBatchJob.m_vBatchJobType == OracleSEMultipleSelectionBatchJobType.CompileDebugJob && OracleUILGlobal.PLSQLCompileDebugParameters.UseCompileSettings)
            m_vParentBatchJob.m_vPLSQLCompilerFlags = (PLSQLCompilerFlags)OracleUILGlobal.PLSQLCompileDebugParameters.CompilerFlags.Clone();
          else
          {
            // Other ways of compiling the PL/SQL schema objects - Use standard settings
            m_vParentBatchJob.m_vPLSQLCompilerFlags = new PLSQLCompilerFlags();
            // With default flags, debug is on only for a compile-debug job.
            m_vParentBatchJob.m_vPLSQLCompilerFlags.Debug= (m_vParentBatchJob.m_vBatchJobType == OracleSEMultipleSelectionBatchJobType.CompileDebugJob);
          }
      }
      catch
      {
        // Returning false reports the failure to the batch runner instead of throwing.
        return false;
      }
      return true;
    }
    #endregion
  }  //OracleGetCompilerFlagsJobItem
}
