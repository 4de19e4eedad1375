using System;
using System.Reflection;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.VsDevTools;
using Oracle.VsDevTools.DDEX2;
using Xunit;

namespace VsDevTools.Tests
{
    // The second data designer provider's parameters, delete command and batch dialog. They share
    // the sited package and its statics with the package tests, so they don't run beside them.
    [Collection("package")]
    public class Ddex2Tests
    {
        // The connection support hands the data designer a parameter over the driver's own
        // parameter, which keeps the name and value the designer gives it.
        [Fact]
        public void Connection_support_creates_a_parameter_that_keeps_its_value()
        {
            OracleProviderConnectionSupport support = new OracleProviderConnectionSupport();
            Microsoft.VisualStudio.Data.Framework.DataParameter parameter = (Microsoft.VisualStudio.Data.Framework.DataParameter)typeof(OracleProviderConnectionSupport)
                .GetMethod("CreateParameterCore", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(support, null);

            parameter.Value = 10;
            Assert.Equal(10, parameter.Value);
        }

        // A delete command given while the debugger runs is refused before the command pushes its
        // UI context, so it leaves the caller's context on the stack.
        [Fact]
        public void Delete_while_debugging_leaves_the_outer_ui_context()
        {
            PackageTests.SitedPackage();
            OracleVSGPkg package = OracleProviderUtilities.VSGPkg;
            FieldInfo mode = typeof(OracleVSGPkg).GetField("m_dbgMode", BindingFlags.Instance | BindingFlags.NonPublic);
            object designMode = mode.GetValue(package);
            OracleUILGlobal.PushUILContext();
            string outer = OracleUILGlobal.UILContext.MessageBoxTitle;
            OracleUILGlobal.UILContext.MessageBoxTitle = outer + " (caller)";
            try
            {
                mode.SetValue(package, DBGMODE.DBGMODE_Run);
                OracleProviderCommonCommandHandler.Instance.OnDelete(null);
                Assert.Equal(outer + " (caller)", OracleUILGlobal.UILContext.MessageBoxTitle);
            }
            finally
            {
                mode.SetValue(package, designMode);
                OracleUILGlobal.PopUILContext();
            }
        }

        class JobItem : IOracleBatchJobItem
        {
            public event BatchJobProcessingDelegate ProcessJobItem;
            public event BatchJobProcessingDelegate SetupJobItem;
            public event BatchJobProcessingDelegate CompletionJobItem;
            public bool SetupResult = true;
            public int Processed;
            public bool CancelRemainingProcessing { get { return false; } }
            public string Operation { get { return "Test"; } }
            public string PreProcessingOperationDescription { get { return null; } }
            public string PostProcessingOperationDescription { get { return null; } }
            public string ItemName { get { return "item"; } }
            public bool DoProcessJobItem(object[] args) { Processed++; return true; }
            public bool DoSetupJobItem(object[] args) { return SetupResult; }
            public bool DoCompletionJobItem(object[] args) { return true; }
        }

        class Job : IOracleBatchJob
        {
            readonly OracleSyncronizedFIFOContainer<IOracleBatchJobItem> m_setup = new OracleSyncronizedFIFOContainer<IOracleBatchJobItem>();
            readonly OracleSyncronizedFIFOContainer<IOracleBatchJobItem> m_items = new OracleSyncronizedFIFOContainer<IOracleBatchJobItem>();
            readonly OracleSyncronizedFIFOContainer<IOracleBatchJobItem> m_completion = new OracleSyncronizedFIFOContainer<IOracleBatchJobItem>();
            public string JobName { get { return "Test job"; } }
            public OracleSyncronizedFIFOContainer<IOracleBatchJobItem> SetupJobItems { get { return m_setup; } }
            public OracleSyncronizedFIFOContainer<IOracleBatchJobItem> JobItems { get { return m_items; } }
            public OracleSyncronizedFIFOContainer<IOracleBatchJobItem> CompletionJobItems { get { return m_completion; } }
        }

        // A job item whose setup fails stops the batch: the dialog ends cancelled and the
        // completion items don't run.
        [Fact]
        public void Batch_dialog_ends_cancelled_when_an_item_setup_fails()
        {
            PackageTests.SitedPackage();
            Job job = new Job();
            job.JobItems.AddElement(new JobItem { SetupResult = false });
            JobItem completion = new JobItem();
            job.CompletionJobItems.AddElement(completion);

            using (OracleBatchProcessingDialog dialog = new OracleBatchProcessingDialog())
            {
                dialog.BatchJob = job;
                Assert.False(dialog.RunBatchJob(null));
            }
            Assert.Equal(0, completion.Processed);
        }
    }
}
