using System;
using System.IO;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Microsoft.Win32;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.TextManager.Interop;
using OLE = Microsoft.VisualStudio.OLE.Interop;

using Oracle.Management.Omo;
using VsShell = Microsoft.VisualStudio.Shell;
using IServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools
{
  internal class OracleUILADDMUtils
  {
    /// <summary>
    /// Shared across all callers; the pre-increment in ExecuteSQLTuningTask makes the first
    /// execution name end in 1, and the counter restarts with each process.
    /// </summary>
    private static uint m_nextTask = 0;
    internal static string SQLTuningTaskTypeID = "SQLTune";

    /// <summary>
    /// Show diagnostic packn message for once or not
    /// </summary>
    private static bool m_gShowDiagPackMsg = true;
    private static bool m_gShowTuningPackReqMsg = true;

    /// <summary>
    /// Default constructor
    /// </summary>
    private OracleUILADDMUtils()
    {}

    /// <summary>
    /// Returns true when the user accepts or has already opted out; the warning is skipped only
    /// after the user ticks the checkbox and also answers Yes.
    /// </summary>
    internal static bool ShowDiagnosticPackReqMsg()
    {
      if (m_gShowDiagPackMsg == true)
      {
        DialogResult nResult = DialogResult.No;
        bool fDagree = false;
        nResult = OracleUILGlobal.VSGPkg.ShowLargeMessageBox(
          OracleSVCRes.GetString(OracleRESStr.TitleDiagnosticPackReqd),
          OracleSVCRes.GetString(OracleRESStr.MsgDiagnosticPackReqd),
          MessageBoxIcon.Warning,
          MessageBoxButtons.YesNo,
          MessageBoxDefaultButton.Button1,
          OracleSVCRes.GetString(OracleRESStr.MsgDontShowAgain),
          7,
          out fDagree);
        // The checkbox result is stored first, but a No answer below overrides it so the prompt
        // returns next time.
        m_gShowDiagPackMsg = !fDagree;
        if (nResult != DialogResult.Yes)
        {
          m_gShowDiagPackMsg = true;
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Same rule as ShowDiagnosticPackReqMsg but with its own flag, so opting out of one warning
    /// leaves the other shown.
    /// </summary>
    internal static bool ShowTuningPackReqMsg()
    {
      if (m_gShowTuningPackReqMsg == true)
      {
        DialogResult nResult = DialogResult.No;
        bool fDagree = false;
        nResult = OracleUILGlobal.VSGPkg.ShowLargeMessageBox(
          OracleSVCRes.GetString(OracleRESStr.TitleTuningPackReqd),
          OracleSVCRes.GetString(OracleRESStr.MsgTuningPackReqd),
          MessageBoxIcon.Warning,
          MessageBoxButtons.YesNo,
          MessageBoxDefaultButton.Button1,
          OracleSVCRes.GetString(OracleRESStr.MsgDontShowAgain),
          7,
          out fDagree);
        m_gShowTuningPackReqMsg = !fDagree;
        if (nResult != DialogResult.Yes)
        {
          m_gShowTuningPackReqMsg = true;
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Returns the first execution of a tuning task that was already created for this ADDM task and
    /// SQL id, or null when none matches, the connection is down, the user declines, or any step
    /// throws.
    /// </summary>
    internal static SQLTuningAdvisorTaskExecution GetSQLTuningTask(
      OracleUILConnCtx connCtx, 
      ADDMTask addmTask, 
      string sqlId)
    {
      if (!CheckConnection(connCtx))
      {
        return null;
      }

      SQLTuningAdvisorTaskExecution staExecution = null;

      try
      {
        //New STA Task names
        string taskName = OracleUILADDMUtils.GenerateTaskName(addmTask, sqlId);
        string taskDescription = OracleUILADDMUtils.GenerateTaskDescription(addmTask, sqlId);

        SQLTuningAdvisorTask staTask =
          connCtx.GetSQLTuningAdvisorTask(taskName, connCtx.OwnerSchemaName);

        // The name alone is not trusted; the description must match exactly (case-sensitive) to
        // prove the task came from this ADDM task and SQL id.
        if (staTask != null)
        {
          //SQL Tuning Task's name is long, but case insensitive compare seems not clause.
          if (staTask.Description.Equals(taskDescription))
          {
            // The license prompt is shown only once a reusable task is found, so a miss never asks
            // the user anything.
            if (!ShowTuningPackReqMsg())
            {
              return null;
            }
            staTask.Initialize();
            staExecution = staTask.Executions[0];
            staExecution.Initialize();
          }
        }
      }
      catch (Exception ex)
      {
        staExecution = null;
        OracleSVCDbg.WriteLine(ex);
      }

      return staExecution;
    }

    /// <summary>
    /// Execute an SQL Tuning Task and return the execution
    /// Using the {Begin Snapshot, End SnapShot} persisted by ADDM can't succeed:{1};
    /// using live sqltext also can't succeed: {2}
    /// </summary>
    /// <param name="connCtx"></param>
    /// <param name="staTask"></param>
    /// <returns></returns>
    internal static SQLTuningAdvisorTaskExecution ExecuteSQLTuningTask(
      OracleUIVDocViewBase uiv,
      OracleUILConnCtx connCtx,
      SQLTuningAdvisorTask staTask,
      string sql)
    {
      SQLTuningAdvisorTaskExecution staExecution = null;

      if (!CheckConnection(connCtx))
      {
        return staExecution;
      }

      try
      {
        // Only the first 100 characters of the statement are echoed to the output pane; shorter
        // statements are shown whole.
        int strLen = sql.Length > 100 ? 100 : sql.Length;
        uiv.DisplayOutputString(string.Format(
          OracleSVCRes.GetString(OracleRESStr.MsgExecutingSTATask),
          sql.Substring(0, strLen)));

        // Execution name and description are the same counter-based string, e.g.
        // "SQLTuneExecution3" on the third call in this process.
        string fixedExecName = 
          string.Format("SQLTuneExecution{0}", ++m_nextTask);
        
        //Will throw exception if using a persisted ADDM snapshot {1}
        staTask.Execute(fixedExecName, fixedExecName);
        // Refresh after Execute so the Executions collection includes the run just made before
        // index 0 is read.
        staTask.Refresh();

        //At STA task for the sql, there should be only one execution
        staExecution = staTask.Executions[0];
        staExecution.Initialize();

        uiv.DisplayOutputString(string.Format(
          OracleSVCRes.GetString(OracleRESStr.MsgExecutedSTATask),
          sql.Substring(0, strLen)));
      }
      catch (Exception ex)
      {
        staExecution = null;
        OracleSVCDbg.WriteLine(ex);
        uiv.ShowMessageBox(
          OracleSVCRes.GetString(OracleRESStr.TuneSQL),
          ex.Message,
          MessageBoxIcon.Error,
          MessageBoxButtons.OK,
          MessageBoxDefaultButton.Button1);
        uiv.DisplayOutputStringWithNewline(ex.Message);
        OracleUILGlobal.WriteToVsActivityLog(
          OracleVSTraceMsgType.EXCEPTION,
          "OracleUIVADDMUtils.ExecuteSQLTuningTask",
          "Exception when executing STA task", 0, ex);
      }

      return staExecution;
    }

    /// <summary>
    /// Create an SQL Tuning Task and return it
    /// The ADDMTask contains the SQL Id which can map to an SQL Tuning Task 
    /// Failed {1}: The task {2} is associated with ADDM Task {3}
    /// Only ONE execution allowed,It saves to the same execution when re-do an 
    /// SQL Tuning Task, two executions are both failed and success can't have 
    /// same best plan, so just fix the issue as above. (Found a bug at 12.2.)
    /// </summary>
    /// <param name="connCtx"></param>
    /// <param name="addmTask"></param>
    /// <returns></returns>
    internal static SQLTuningAdvisorTask 
        CreateSTATaskWithSQLId(
        OracleUIVDocViewBase uiv,
        OracleUILConnCtx connCtx, 
      decimal beginSnapshot,
      decimal endSnapshot,
      ADDMTask addmTask,
      string sqlId)
    {
      // Name and description are derived only from the ADDM task and SQL id, so GetSQLTuningTask
      // can later find the same task again.
      string taskName = OracleUILADDMUtils.GenerateTaskName(addmTask, sqlId);
      // The stored name is wrapped in double quotes while lookups below use the bare name.
      string displayTaskName = "\"" + taskName + "\"";
      string taskDescription = OracleUILADDMUtils.GenerateTaskDescription(addmTask, sqlId);
      
      // Returns the created task, or null after both attempts fail; failures are reported to the
      // user, the output pane and the activity log.
      SQLTuningAdvisorTask sta =
        new SQLTuningAdvisorTask(connCtx.OmoSchema);
      sta.Name = displayTaskName;
      sta.OwnerSchemaName = connCtx.OwnerSchemaName;
      sta.Description = taskDescription;
      sta.IsSQLText = true;
      sta.SQLId = sqlId;
      sta.TimeLimit = "1800";
      sta.DaysToExpire = "30";
      sta.Scope = "COMPREHENSIVE";

      //After running ADDM Task, the SQLTuning task created automatically. 
      //Refresh it for next statement's modification
      connCtx.GetSQLTuningAdvisorTasks();

      SQLTuningAdvisorTask staLast;
      try
      {
        staLast =
          connCtx.GetSQLTuningAdvisorTask(taskName, connCtx.OwnerSchemaName);

        if (staLast != null)
        {
          // Any existing task with this name is dropped first, so that creating it again does not
          // collide with it.
          staLast.Drop(OracleUILConn.AppendSchemaName);
        }
        sta.Create(beginSnapshot, endSnapshot);
      }
      catch (Exception)
      {
        // Retry once after forcing the cached task collection to be fetched again, in case the
        // first lookup read stale data and the drop or create failed.
        try
        {
          /*
           * The schema is already round-tripped object and need roundtrip every 
           * time being cached in RoundTripOracleObjectPlugin 
           */
          connCtx.RefreshCollection(
            OracleUILConnCollectionType.SQLTuningAdvisorTask);
          connCtx.GetSQLTuningAdvisorTasks();

          staLast = connCtx.GetSQLTuningAdvisorTask(
            taskName, connCtx.OwnerSchemaName);
          if (staLast != null)
          {
            staLast.Drop(OracleUILConn.AppendSchemaName);
          }
          sta.Create(beginSnapshot, endSnapshot);
          sta.Refresh();
        }
        catch (Exception exFinal)
        {
          sta = null;
          OracleSVCDbg.WriteLine(exFinal);
          uiv.ShowMessageBox(
            OracleSVCRes.GetString(OracleRESStr.TuneSQL),
            exFinal.Message,
            MessageBoxIcon.Error,
            MessageBoxButtons.OK,
            MessageBoxDefaultButton.Button1);
          uiv.DisplayOutputStringWithNewline(exFinal.Message);
          OracleUILGlobal.WriteToVsActivityLog(
            OracleVSTraceMsgType.EXCEPTION,
            "OracleUIVADDMUtils.CreateSTATaskWithSQLId",
            "Exception when creating STA task", 0, exFinal);
        }
      }

      return sta;
    }

    internal static SQLTuningAdvisorTask
        CreateSTATaskWithSQLStmt(
        OracleUIVDocViewBase uiv,
      OracleUILConnCtx connCtx,
      decimal beginSnapshot,
      decimal endSnapshot,
      string sqlStmt)
    {
      SQLTuningAdvisorTask sta =
        new SQLTuningAdvisorTask(connCtx.OmoSchema);
      // A timestamp name keeps tasks for free-text statements apart, since there is no SQL id to
      // build one from; the description repeats the name.
      sta.Name = OracleUILADDMUtils.GenerateTaskName(OracleUILADDMUtils.SQLTuningTaskTypeID);
      sta.OwnerSchemaName = connCtx.OwnerSchemaName;
      sta.Description = sta.Name;
      sta.IsSQLText = true;
      sta.SQLObject = sqlStmt;
      sta.TimeLimit = "1800";
      sta.DaysToExpire = "30";
      sta.Scope = "COMPREHENSIVE";

      try
      {
        sta.Create(beginSnapshot, endSnapshot);
        sta.Refresh();
      }
      catch (Exception exFinal)
      {
        sta = null;
        OracleSVCDbg.WriteLine(exFinal);
        uiv.ShowMessageBox(
          OracleSVCRes.GetString(OracleRESStr.TuneSQL),
          exFinal.Message,
          MessageBoxIcon.Error,
          MessageBoxButtons.OK,
          MessageBoxDefaultButton.Button1);
        uiv.DisplayOutputStringWithNewline(exFinal.Message);
        OracleUILGlobal.WriteToVsActivityLog(
          OracleVSTraceMsgType.EXCEPTION,
          "OracleUIVADDMUtils.CreateSTATaskWithSQLStmt",
          "Exception when executing STA task", 0, exFinal);
      }

      return sta;
    }

    /// <summary>
    /// Cancel an SQLTuningTask. 
    /// </summary>
    /// <param name="task"></param>
    internal static bool CancelSQLTuningTask(OracleUILConnCtx connCtx,
      SQLTuningAdvisorTask task)
    {
      OracleSVCDbg.Assert(null != task);
      bool ret = true;
      try
      {
        string str =
          "BEGIN\n DBMS_SQLTUNE.CANCEL_TUNING_TASK(:taskName);\nEND;";
        DbProvider pType =
          DbProvider.GetInstance(connCtx.UILConn.MeltalinConn);
        DbCommand cmd =
          pType.CreateDbProviderCommand(str, connCtx.UILConn.MeltalinConn);
        DbParameter param = cmd.CreateParameter();
        param.ParameterName = "taskName";
        param.DbType = DbType.String;
        param.Value = task.Name;
        cmd.Parameters.Add(param);
        OracleUILHelper.ExecuteNonQuery(cmd);
      }
      catch (Exception exx)
      {
        ret = false;
        OracleSVCDbg.WriteLine(exx);
        OracleUILGlobal.VSGPkg.ShowMessageBox(
          OracleSVCRes.GetString(OracleRESStr.TuneSQL),
          exx.Message,
          MessageBoxIcon.Error,
          MessageBoxButtons.OK,
          MessageBoxDefaultButton.Button1);
        OracleUILGlobal.VSGOutputWindowPane.DisplayOutputStringWithNewline(
          exx.Message);
        OracleUILGlobal.WriteToVsActivityLog(
          OracleVSTraceMsgType.EXCEPTION,
          "OracleUIVADDMUtils.CancelSQLTuningTask",
          "Exception when executing STA task", 
          0, 
          exx);
      }

      return ret;
    }

    /// <summary>
    /// Produces prefix_yyyyMMdd_HHmmssfff from local time, e.g. "SQLTune_20240105_093007042"; two
    /// calls in the same millisecond give the same name.
    /// </summary>
    internal static string GenerateTaskName(string prefix)
    {
      DateTime dt = System.DateTime.Now;
      return string.Format("{0}_{1:D4}{2:D2}{3:D2}_{4:D2}{5:D2}{6:D2}{7:D3}", 
        prefix, dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, dt.Millisecond);
    }

    /// <summary>
    /// Format is "STA" + yyyyMMddHHmmss of the ADDM task creation time + SQL id, so it is the same
    /// for the same inputs and does not depend on the clock.
    /// </summary>
    internal static string GenerateTaskName(ADDMTask addmTask, string sqlId)
    {
      //The SQLTunetask name is stored as NVARCHAR2(30 CHAR) BYTE
      DateTime dt = addmTask.CreateDateTime;
      return string.Format("STA{0:D4}{1:D2}{2:D2}{3:D2}{4:D2}{5:D2}{6}",
        dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, sqlId);
    }

    /// <summary>
    /// E.g. owner SCOTT, task T1, sqlId abc gives "ADDMTASK:SCOTT.T1; SQLID:abc"; GetSQLTuningTask
    /// compares against this exact string.
    /// </summary>
    internal static string GenerateTaskDescription(ADDMTask addmTask, string sqlId)
    {
      StringBuilder description = new StringBuilder();
      description.Append("ADDMTASK:");
      description.Append(addmTask.OwnerSchemaName);
      description.Append(".");
      description.Append(addmTask.Name);
      description.Append("; SQLID:");
      description.Append(sqlId);

      return description.ToString();
    }

    internal static bool CheckConnection(OracleUILConnCtx connCtx)
    {
      return OracleUILADDMUtils.CheckConnection(connCtx, true);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="connCtx"></param>
    /// <param name="attempt2Open">If try to open the lost connection</param>
    /// <returns></returns>
    internal static bool CheckConnection(OracleUILConnCtx connCtx, bool attempt2Open)
    {
      if (connCtx.UILConn.OmoConn == null)
      {
        if (attempt2Open)
        {
          connCtx.UILConn.CreateOmoConnection(connCtx.UILConn.MeltalinConn);
          connCtx.UILConn.Open();
        }
      }

      if (connCtx.UILConn.State != OracleUILConnState.Opened)
      {
        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.CaptionDBPerfTool),
          OracleSVCRes.GetString(OracleRESStr.MsgConnErrReopenWindow),
          MessageBoxIcon.Error, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
        return false;
      }
      return true;
    }
    /// <summary>
    /// Find the SQLTuningAdvisorTaskRec with the sta sql
    /// </summary>
    /// <param name="staSQL"></param>
    /// <param name="findingId"></param>
    /// <param name="recId"></param>
    /// <returns></returns>
    internal static SQLTuningAdvisorTaskRec 
      FindSTARecommendation(SQLTuningAdvisorTaskSQL staSQL, decimal findingId, decimal recId)
    {
      // Returns null when no finding/recommendation pair matches; the SQL object and the matched
      // finding and recommendation are initialized before they are read.
      staSQL.Initialize();
      foreach (SQLTuningAdvisorTaskFinding finding in staSQL.Findings)
      {
        if (finding.FindingId == findingId)
        {
          finding.Initialize();
          foreach (SQLTuningAdvisorTaskRec rec in finding.Recommendations)
          {
            if (rec.RecId == recId)
            {
              rec.Initialize();
              return rec;
            }
          }
        }
      }

      return null;
    }

    /// <summary>
    /// On some of the long paragraph, it's not good to automatically wordwrap for indefinite characters
    /// 1. Append a space after each dot
    /// 2. Convert the other new line characters to a space
    /// 3. Wordwrap them
    /// </summary>
    /// <param name="text"></param>
    /// <param name="maxLength"></param>
    /// <returns></returns>
    internal static string WordWrap(string text, int maxLength)
    {
      if ((text != null) && (text.Length > 0))
      {
        // CRLF is replaced before lone CR and LF so it becomes one space, not two.
        text = text.Replace("\r\n", " ");
        text = text.Replace("\n", " ");
        text = text.Replace("\r", " ");
        
        // Adding a space after punctuation creates break points inside long runs such as dotted
        // names; the doubled spaces this causes give empty parts that are skipped below.
        text = text.Replace(".", ". ");
        text = text.Replace("\t", " ");
        text = text.Replace(",", ", ");
        text = text.Replace(";", "; ");

        string[] parts = text.Split(' ');
        int currentLength = 0;
        ArrayList arrayLines = new ArrayList((text.Length / maxLength));
        
        string line = "";

        //Add word by word
        foreach (string part in parts)
        {
          if (part.Length > 0)
          {
            //do line wrap by initial and result not exceed max lenth
            if ((currentLength + part.Length + 1) < maxLength)
            {
              //append
              if (currentLength > 0)
              {
                line += " " + part;
                currentLength += part.Length + 1;
              }
              else
              {
                line += part;
                currentLength = part.Length;
              }
            }
              //start new line because adding to this line will exceed max
            else
            {
              // The break is marked with "\n", so the result uses LF only, not CRLF.
              arrayLines.Add(line + "\n");
              line = part;
              currentLength = part.Length;
            }
          }
        }

        //Prevent throw on empty lines EVEN when there WAS content
        if (line != "")
        {
          arrayLines.Add(line);
        }

        //Build our formatted string 
        StringBuilder builder = new StringBuilder(text.Length);

        foreach (string line2 in arrayLines)
        {
          builder.Append(line2);
        }

        return builder.ToString();
      }

      return text;
    }
  }
}
