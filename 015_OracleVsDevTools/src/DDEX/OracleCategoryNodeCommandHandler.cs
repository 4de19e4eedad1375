/*
 * Base class for category nodes in the data view hierarchy, the folders whose handlers below cover
 * Procedures, Tables and Views, built on OracleBaseCommandHandler. Its shared OnFilters handler
 * turns on statement tracing for the node's connection, takes the clicked node's item id from the
 * first command argument and opens the connection filters dialog for that node. Subclasses bind
 * OnFilters to command 101 in their InitializeCommands. OnCategoryFilter is an empty virtual hook
 * that derived classes may override. Failures are written to the debug output and the activity log
 * and then shown to the user.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;
using Microsoft.VisualStudio.Data.Services;

using System.Reflection;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// This is the base abstract class for Category handlers
    /// </summary>
    internal abstract class OracleCategoryNodeCommandHandler : OracleBaseCommandHandler
    {
        #region Constructors and finializer
        /// <summary>
        /// Constructor
        /// </summary>
        public OracleCategoryNodeCommandHandler()
        {
        }
        #endregion Constructors and finializer

        #region Command Handlers

        /// <summary>
        /// Launch filter form for filters of a particular object type
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        protected virtual void OnCategoryFilter(object sender, OracleVSGCmdExecArgs args)
        {
            
        }

        /// <summary>
        /// Handler for processing Filters context menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        protected virtual void OnFilters(object sender, OracleVSGCmdExecArgs args)
        {
            // Entry is logged before the try; the matching exit entry is written in the finally
            // block.
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                        "OracleCategoryNodeCommandHandler.OnFilters",
                        "Begin processing Filters context menu.");

            try
            {
                // Tracing is keyed by the connection name held in the connection's persisted data
                // properties; this chain sits inside the try, so any failure along it ends in the
                // catch below.
                OracleProviderUtilities.DisplayStatementTracing(
                                (DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport).ConnectionPersistentData.ConnectionDataProperties.ConnectionName);

                // The first element of args.Args is expected to be OracleCommandArguments, and
                // m_vItemID is the hierarchy item id of the node the menu was opened on.
                OracleCommandArguments cmdArg = args.Args[0] as OracleCommandArguments;

                OracleProviderUtilities.LaunchConnectionFiltersDialog(DataViewHierarchyAccessor, cmdArg.m_vItemID);
            }
            catch (Exception ex)
            {
                // The exception is reported and then swallowed, so it never reaches the caller;
                // the user sees only ex.Message in an OK-only box with no icon.
                OracleSVCDbg.WriteLine(ex);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        "OracleCategoryNodeCommandHandler.OnFilters",
                        "Exception when processing category filter context menu.", ex);

                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                        ex.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.NoIcon);
            }
            finally
            {
                // Runs on success and on failure, pairing with the entry log written at the start.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                             "OracleCategoryNodeCommandHandler.OnFilters",
                             "End processing category filter context menu.");
            }
        }


        /// <summary>
        /// the implementation has not been completed
        /// </summary>
        internal override void OnGenerateCreateScript(object sender, OracleVSGCmdExecArgs args)
        {
            IUIService UIservice = DataViewHierarchyAccessor.ServiceProvider.GetService(typeof(IUIService)) as IUIService;
            if (UIservice != null)
            {
                UIservice.ShowMessage("This demonstrates how to use the command:" + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// the implementation has not been completed
        /// </summary>
        internal override void OnGenerateCreateScriptToProject(object sender, OracleVSGCmdExecArgs args)
        {
            IUIService UIservice = DataViewHierarchyAccessor.ServiceProvider.GetService(typeof(IUIService)) as IUIService;
            if (UIservice != null)
            {
                UIservice.ShowMessage("This demonstrates how to use the command:" + MethodInfo.GetCurrentMethod().Name);
            }
        }

        #endregion Command Handlers
    }
}
