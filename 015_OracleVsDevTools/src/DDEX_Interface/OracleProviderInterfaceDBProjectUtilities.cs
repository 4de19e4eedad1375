using System;
using System.Text;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Core;
using Oracle.Management.Omo;
using System.ComponentModel.Design;
using Oracle.VsDevTools.DDEX;

/// <summary>
/// Utilities used by property browser objects who create DB project scripts
/// </summary>
namespace Oracle.VsDevTools.DDEX_Interface
{

  /// <summary>
  /// Utilities used by property browser objects who create DB project scripts
  /// </summary>
  class OracleProviderInterfaceDBProjectUtilities
  {
    /// <summary>
    /// Parameterless constructor
    /// </summary>
    public OracleProviderInterfaceDBProjectUtilities()
    { }

    /// <summary>
    /// Initializes the Omo object, throwing a message up if it is null or deleted
    /// </summary>
    /// <param name="connCtx">The connection context</param>
    /// <param name="omoObj">The omoobject to initialize</param>
    /// <param name="objectName"></param>
    /// <param name="objectType"></param>
    /// <param name="scriptError">This is completed if nonzero</param>
    /// <returns>
    ///   1 if the object is initialized.
    ///   0 if null or deleted.
    /// </returns>
    public static int InitializeOmoObject(OracleUILConnCtx connCtx, OmoObject omoObj, string objectName, string objectType, out string scriptError)
    {
      // Returns 0 with a message for a null or deleted object; otherwise the object is initialized
      // once before returning 1.
      if (omoObj == null || OracleUILHelper.IsObjectDeleted(omoObj))
      {
        scriptError = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgObjectNoLongerExists),
          objectName, objectType + "@" + connCtx.UILConn.Name);
        return 0;
      }
      if (!omoObj.IsInitialized)
        omoObj.Initialize();
      scriptError = null;
      return 1;
    }

    #region Generate Create -> Project

    /// <summary>
    /// Gets a script and initiates wizard
    /// </summary>
    /// <param name="projectName">Name of the active project</param>
    /// <param name="folder">Selected folder in project</param>
    /// <param name="connId">The connection Id of the main selected connection</param>
    /// <param name="tempFilePath">The file to write to</param>
    /// <returns>
    /// The script necessary to generate the object if created, null otherwise
    /// </returns>
    public static string MultipleGenerateCreateScriptToProject(
      string projectName, string folder, string connId, string tempFilePath)
    {
      try
      {
        // Have to ask for database script name first.
        bool cancel = false;
        // A null tag means the name dialog was cancelled, and nothing is written.
        string tag = OracleInputBoxDialog.ShowInputBox(
          OracleSVCRes.GetString(OracleRESStr.DialogCaptionSEInputDBScript),
          string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelectionInputDBScriptName),
            string.IsNullOrEmpty(folder) ? projectName : folder),
          "Script1");

        if (tag != null)
        {
          using (System.IO.StreamWriter sw = 
            new System.IO.StreamWriter(tempFilePath, false))
          {
            // VS2010
            if (connId.StartsWith("{2.0}"))
            {
              IVsDataExplorerConnection ddexExpConn = DDEX2.OracleProviderUtilities.FindExplorerConnection(connId);
              // Returning inside the using block disposes the writer, leaving an empty temporary
              // file.
              if (ddexExpConn == null)
                return null;

              DDEX2.OracleProviderConnectionSupport ddexConnSupport =
                ddexExpConn.Connection.GetService(typeof(Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataConnectionSupport)) as
                  DDEX2.OracleProviderConnectionSupport;
              if (ddexConnSupport == null)
                return null;

              Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataViewHierarchy hierarchy =
                ddexConnSupport.DataViewHierarchy;
              if (hierarchy == null)
                return null;

              // Item ids of selections
              int count = ddexExpConn.SelectedNodes.Count;
              int[] idArr = null;
              if (count == 0)
                idArr = new int[0];
              else
              {
                idArr = new int[count];
                int idIndex = 0;
                foreach (Microsoft.VisualStudio.Data.Services.IVsDataExplorerNode selectedNode in ddexExpConn.SelectedNodes)
                {
                  idArr[idIndex++] = selectedNode.ItemId;
                }
              }
              DDEX2.OracleBatchProcessingDialog multiSelCoordDlg =
                new DDEX2.OracleBatchProcessingDialog();
                multiSelCoordDlg.BatchJob = 
                  new DDEX2.OracleSEMultipleSelectionBatchJob(DDEX2.OracleSEMultipleSelectionBatchJobType.GenerateScriptToProjectJob,
                    hierarchy, idArr);
              // The batch job writes the scripts for all selected nodes to sw.
              cancel = multiSelCoordDlg.RunBatchJob(new object[] { sw });
            }
            // VS2005
            else if (connId.StartsWith("{1.0}"))
            {
              Microsoft.VisualStudio.Data.DataExplorerConnection ddexExpConn = 
                DDEX.OracleProviderUtilities.FindExplorerConnection(connId);
              if (ddexExpConn == null)
                return null;
              Microsoft.VisualStudio.Data.DataViewHierarchyAccessor ddexHierachyAccessor =
                  new Microsoft.VisualStudio.Data.DataViewHierarchyAccessor(
                    ddexExpConn.Hierarchy);
              DDEX.OracleBatchProcessingDialog multiSelCoordDlg =
                new DDEX.OracleBatchProcessingDialog();
              multiSelCoordDlg.BatchJob =
                new DDEX.OracleSEMultipleSelectionBatchJob(
                  DDEX.OracleSEMultipleSelectionBatchJobType.GenerateScriptToProjectJob, 
                  ddexHierachyAccessor, ddexHierachyAccessor.GetSelectedItems());
              cancel = multiSelCoordDlg.RunBatchJob(new object[] { sw });
            }
            sw.Flush();
            sw.Close();
            // The name is returned when RunBatchJob returns true; false gives null.
            return cancel ? tag : null;
          }
        }
      }
      catch (Exception e)
      {
        // Exceptions are logged and give null, like a cancel.
        OracleSVCDbg.WriteLine(e);
      }
      return null;
    }

    #endregion
  }
}
