/*
 * Runs an interactive schema comparison from connection choice to display. The user picks source
 * and target connections in a dialog; both provider objects are locked and passed to a models
 * processor, which returns the root difference while two performance timers listen to its
 * progress. The result opens in a new document window, translated into tree nodes for the
 * difference grid. The finally block releases the locks whether or not the comparison succeeds.
 */
using System.Windows.Forms;
using Microsoft.VisualStudio.Data.Services;
using Oracle.VsDevTools.SchemaCompare.UI;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScTest
    {
        /// <summary>
        /// Counts the windows opened in this process so each caption gets its own number; the first
        /// window is "Schema compare 1".
        /// </summary>
        private static int s_vWindowIndex = 0;
        #region Test method

        internal static void Test()
        {
            object srcProviderObject = null;
            object trgtProviderObject = null;
           
            IOracleScBaseDifference rootDifference = null;

            OracleScConnectionPickerDialog test = new OracleScConnectionPickerDialog();

            test.ShowDialog();

            // Any result other than OK, such as cancelling, ends the method without comparing.
            if (test.DialogResult == DialogResult.OK)
            {
                IVsDataConnection srcDbConnection;
                IVsDataConnection trgtDbConnection;
                test.GetSourceAndTargetConnections(out srcDbConnection, out trgtDbConnection);
                // Both connections are needed; if either is null nothing is locked or compared.
                if (srcDbConnection != null && trgtDbConnection != null)
                {
                    try
                    {
                        srcProviderObject = srcDbConnection.GetLockedProviderObject();
                        trgtProviderObject = trgtDbConnection.GetLockedProviderObject();

                        OracleScPerformanceTimer totalPerformanceTimer = new OracleScPerformanceTimer();
                        OracleScDetailedPerformanceTimer detailedPerformanceTimer = new OracleScDetailedPerformanceTimer();

                        {
                            OracleScDbModelsProcessor producer = new OracleScDbModelsProcessor(srcProviderObject as System.Data.Common.DbConnection, null,
                                                                                               trgtProviderObject as System.Data.Common.DbConnection, null);

                            // Both timers listen to progress notifications only while Process
                            // runs.
                            producer.ProcessingContext.ProgressChanged += totalPerformanceTimer.ProcessProgressNotification;
                            producer.ProcessingContext.ProgressChanged += detailedPerformanceTimer.ProcessProgressNotification;

                            rootDifference = producer.Process();

                            producer.ProcessingContext.ProgressChanged -= detailedPerformanceTimer.ProcessProgressNotification;
                            producer.ProcessingContext.ProgressChanged -= totalPerformanceTimer.ProcessProgressNotification;
                        }


                        OracleScSchemaDifferenceDocData documentData = new OracleScSchemaDifferenceDocData(srcDbConnection, trgtDbConnection);

                        // Incremented before use, so numbering starts at 1.
                        ++s_vWindowIndex;

                        documentData.Caption = "Schema compare " + s_vWindowIndex;

                        OracleScSchemaDifferenceDocView docView = new OracleScSchemaDifferenceDocView(documentData);
                        docView.VSGDocView.SetVisible(true, true);

                        OracleScObjectDifferenceToTreeNodeTranslator translator = new OracleScObjectDifferenceToTreeNodeTranslator(3u);
                        TreeNode rootNode = translator.TranslateDifference(rootDifference);
                        docView.m_vDetailsDirectionButton.Text = string.Format("{0} -> {1}", srcDbConnection.DisplayConnectionString, trgtDbConnection.DisplayConnectionString);
                        docView.m_vSchemaDiffTreeGrid.UpdateNodes(rootNode);
                    }
                    finally
                    {
                        // Unlock source and destination connections.
                        if (srcProviderObject != null)
                        {
                            srcDbConnection.UnlockProviderObject();
                        }
                        if (trgtProviderObject != null)
                        {
                            trgtDbConnection.UnlockProviderObject();
                        }
                    }
                }
            }
        }
        #endregion // Test method
	}
}
