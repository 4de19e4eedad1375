/*
 * Builds the Tools Options page for explain plan settings: a depth limit for the DESCRIBE command
 * and a checked list of plan columns to display. Each list row maps through m_arrExplainPlanItems
 * to one bit flag, so the checked rows combine into a single unsigned mask. The constructor builds
 * the controls, loads resource strings, and reads the saved mask and depth through OracleSVCCfg.
 * WriteValuesToRegistry reads the controls back and saves them the same way. The depth box accepts
 * only digits, and the saved depth is kept between 1 and 50.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
    internal class OracleUIVOptionsExplainPlanPage : UserControl
    {
        #region Enum
        // A bitwise enumeration of the Explain Plan Options
        internal enum ExplainPlan
        {
            /// <summary>
            /// Each value is a distinct power of two, so options can be OR-ed into one mask; the
            /// eleven flags use bits 0 to 10.
            /// </summary>
            Optimizer = 1,
            Cost = 2,
            Cardinality = 4,
            Bytes = 8,
            PartitionStart = 16,
            PartitionStop = 32,
            CPUCost = 64,
            IOCost = 128,
            AccessPredicate = 256,
            FilterPredicate = 512,
            Time = 1024
        }
        #endregion

        #region Global Variables
        // The parent
        private OracleVSGPkg m_vsgPkg;

        // The Controls
        private GroupBox m_gbViewDetailsGroupBox;
        private Label m_lViewDetailsLabel;
        /// <summary>
        /// Row i of this list corresponds to m_arrExplainPlanItems[i].
        /// </summary>
        private CheckedListBox m_clbViewDetailsCheckedListBox;

        /// <summary>
        /// Holds the DESCRIBE depth as text, limited to two characters and filtered to digits by
        /// OnNumericTextBox_KeyPress.
        /// </summary>
        private TextBox m_descDepthTextBox;
        private Label m_descDepthLabel;
        private Label m_descDepthLevelsLabel;
        private GroupBox m_queryGroupBox;

        // An array that may used to map between strings and enums
        private ExplainPlanItem[] m_arrExplainPlanItems;
        #endregion

        #region Constructor
        /// <summary>
        /// The mapping array is built first because ReadValuesFromRegistry fills the list from it,
        /// and its order fixes the row order of the checked list.
        /// </summary>
        internal OracleUIVOptionsExplainPlanPage(OracleVSGPkg vsgpkg)
        {
            // Initialize the mapping array
            m_arrExplainPlanItems = new ExplainPlanItem[]
            {
                new ExplainPlanItem(PlanTableDDF.ColumnHeader.OPTIMIZER, ExplainPlan.Optimizer),
                new ExplainPlanItem(PlanTableDDF.ColumnHeader.COST, ExplainPlan.Cost),
                new ExplainPlanItem(PlanTableDDF.ColumnHeader.CARDINALITY, ExplainPlan.Cardinality),
                new ExplainPlanItem(PlanTableDDF.ColumnHeader.BYTES, ExplainPlan.Bytes),
                new ExplainPlanItem(PlanTableDDF.ColumnHeader.PARTITION_START, ExplainPlan.PartitionStart),
                new ExplainPlanItem(PlanTableDDF.ColumnHeader.PARTITION_STOP, ExplainPlan.PartitionStop),
                new ExplainPlanItem(PlanTableDDF.ColumnHeader.CPU_COST, ExplainPlan.CPUCost),
                new ExplainPlanItem(PlanTableDDF.ColumnHeader.IO_COST, ExplainPlan.IOCost),
                new ExplainPlanItem(PlanTableDDF.ColumnHeader.ACCESS_PREDICATES, ExplainPlan.AccessPredicate),
                new ExplainPlanItem(PlanTableDDF.ColumnHeader.FILTER_PREDICATES, ExplainPlan.FilterPredicate),
                new ExplainPlanItem(PlanTableDDF.ColumnHeader.TIME, ExplainPlan.Time)
            };

            // Initialize the Control's
            this.InitializeComponent();
            // Replaces the hard-coded texts set in InitializeComponent with resource strings; the
            // Query group box title keeps its fixed text.
            this.InitializeFromResourceFile();

            // The parent
            m_vsgPkg = vsgpkg;

            // Read the earlier settings from the Registry
            this.ReadValuesFromRegistry();

            // Register for the ToolTip
            OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);
        }
        #endregion

        #region InitializeComponent
        /// <summary>
        /// Positions are chained: the depth text box sits right of its label, and the Levels label
        /// sits 5 pixels right of the text box. The options group box starts 5 pixels below the
        /// Query group box, at y = 0 + 45 + 5 = 50.
        /// </summary>
        private void InitializeComponent()
        {
            // Initialize 'ExplainPlanDetails' Group Box
            this.m_gbViewDetailsGroupBox = new GroupBox();

            // Initialize 'Details' Label
            this.m_lViewDetailsLabel = new Label();
            // Initialize 'Details' CheckListBox
            this.m_clbViewDetailsCheckedListBox = new CheckedListBox();

            // Initialize the Query Group Box
            this.m_queryGroupBox = new GroupBox();
            //Initialize 'Desc Depth' Label
            this.m_descDepthLabel = new Label();
            //Initialize 'Desc Depth' TextBox
            this.m_descDepthTextBox = new TextBox();
            //Initialize 'Desc Depth' Levels Label
            this.m_descDepthLevelsLabel = new Label();

            // Suspend the controls' Layout logic
            this.m_gbViewDetailsGroupBox.SuspendLayout();
            this.SuspendLayout();

            // Set Properties for the 'Desc Depth' Label
            this.m_descDepthLabel.Size = new Size(210, 22);
            this.m_descDepthLabel.Location = new Point(10, 20);
            this.m_descDepthLabel.Name = "m_descDepthLabel";
            this.m_descDepthLabel.TabIndex = 1;
            this.m_descDepthLabel.Text = "Limit the DESCRIBE command depth to:";

            // Set Properties for the 'Desc Depth' TextBox
            this.m_descDepthTextBox.MaxLength = 2;
            this.m_descDepthTextBox.Name = "m_descDepthTextBox";
            this.m_descDepthTextBox.Size = new Size(35, 15);
            this.m_descDepthTextBox.Location =
                new Point(this.m_descDepthLabel.Location.X +
                    this.m_descDepthLabel.Width, this.m_descDepthLabel.Location.Y - 3);
            this.m_descDepthTextBox.TabIndex = 2;
            // Avoid any accidental non-numeric text to be entered
            this.m_descDepthTextBox.KeyPress +=
                new KeyPressEventHandler(this.OnNumericTextBox_KeyPress);

            // Set Properties for the 'Desc Depth Levels' Label
            this.m_descDepthLevelsLabel.AutoSize = true;
            this.m_descDepthLevelsLabel.Location =
                new Point(this.m_descDepthTextBox.Location.X +
                this.m_descDepthTextBox.Width + 5,
                this.m_descDepthTextBox.Location.Y + 3);
            this.m_descDepthLevelsLabel.Name = "m_descDepthLevelsLabel";
            this.m_descDepthLevelsLabel.TabIndex = 3;
            this.m_descDepthLevelsLabel.Text = "Levels";

            // Add the created Label and TextBox's to the Group box
            this.m_queryGroupBox.Controls.Add(this.m_descDepthLabel);
            this.m_queryGroupBox.Controls.Add(this.m_descDepthTextBox);
            this.m_queryGroupBox.Controls.Add(this.m_descDepthLevelsLabel);

            // Set Properties for the QueryGroupBox
            this.m_queryGroupBox.Font = new Font("Tahoma", 8.25F);
            this.m_queryGroupBox.Location = new Point(0, 0);
            this.m_queryGroupBox.Name = "m_queryGroupBox";
            this.m_queryGroupBox.Size = new Size(395, 45);
            this.m_queryGroupBox.TabIndex = 4;
            this.m_queryGroupBox.TabStop = false;
            this.m_queryGroupBox.Text = "Query";

            // Set Properties for the 'Details' Label.
            this.m_lViewDetailsLabel.Location = new Point(11, 17);
            this.m_lViewDetailsLabel.Font = new Font("Tahoma", 8.25F);
            this.m_lViewDetailsLabel.Name = "m_lViewDetailsLabel";
            this.m_lViewDetailsLabel.Size = new Size(373, 17);
            this.m_lViewDetailsLabel.TabIndex = 6;
            this.m_lViewDetailsLabel.Text = "Display the following execution plan details:";
            this.m_lViewDetailsLabel.TextAlign = ContentAlignment.MiddleLeft;

            // Set Properties for the 'Details' CheckListBox
            this.m_clbViewDetailsCheckedListBox.BackColor = SystemColors.Window;
            this.m_clbViewDetailsCheckedListBox.Font = new Font("Tahoma", 8.25F);
            this.m_clbViewDetailsCheckedListBox.CheckOnClick = true;
            this.m_clbViewDetailsCheckedListBox.HorizontalScrollbar = true;
            this.m_clbViewDetailsCheckedListBox.Location = new Point(14, 37);
            this.m_clbViewDetailsCheckedListBox.Name = "m_clbViewDetailsCheckedListBox";
            this.m_clbViewDetailsCheckedListBox.Size = new Size(367, 185);
            this.m_clbViewDetailsCheckedListBox.TabIndex = 7;
            this.m_clbViewDetailsCheckedListBox.ThreeDCheckBoxes = true;

            // Add the Created Label and CheckListBox to the Group Box
            this.m_gbViewDetailsGroupBox.Controls.Add(this.m_lViewDetailsLabel);
            this.m_gbViewDetailsGroupBox.Controls.Add(this.m_clbViewDetailsCheckedListBox);

            // Set Properties for the Group Box
            this.m_gbViewDetailsGroupBox.Font = new Font("Tahoma", 8.25F);
            this.m_gbViewDetailsGroupBox.Location = new Point(0, this.m_queryGroupBox.Location.Y +
                this.m_queryGroupBox.Height + 5);
            this.m_gbViewDetailsGroupBox.Name = "m_gbViewDetailsGroupBox";
            this.m_gbViewDetailsGroupBox.Size = new Size(395, 236);
            this.m_gbViewDetailsGroupBox.TabIndex = 5;
            this.m_gbViewDetailsGroupBox.TabStop = false;
            this.m_gbViewDetailsGroupBox.Text = "Explain Plan Options";

            // Add the created Query and Explain Plan Options Group box's to the control
            this.Controls.Add(this.m_queryGroupBox);
            this.Controls.Add(this.m_gbViewDetailsGroupBox);

            // Set Properties for the control
            this.ClientSize = new Size(395, 238);
            this.Font = new Font("Tahoma", 8.25F);
            this.Name = "OracleUIVOptionsExplainPlanPage";
            this.HelpRequested +=
                new HelpEventHandler(this.OnHelpRequested);

            // Resume Layout Logic
            this.m_gbViewDetailsGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region OnHelpRequested
        private void OnHelpRequested(Object sender, HelpEventArgs helpevent)
        {
            try
            {
                Microsoft.VisualStudio.VSHelp.Help vsHelp = m_vsgPkg.ServiceProvider.GetHelp();
                // If no help service is returned, Handled is left unchanged and nothing is shown.
                if (vsHelp != null)
                {
                    vsHelp.DisplayTopicFromF1Keyword("Oracle.ODT.VSDevTools.ExplainPlan.OptionPage");
                    helpevent.Handled = true;
                }
            }
            catch (Exception exception)
            {
                OracleSVCDbg.WriteLine(exception);
                // Failures are only logged, to debug output and the activity log, and the help
                // event is marked unhandled.
                helpevent.Handled = false;

                // No need to show the MsgBox to user.
                // Lets assume that nothing bad happened (user pressed 'F1' or helpID clicked.)

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVOptionsExplainPlanPage.OnHelpRequested",
                    "Exception when launching F1 help for Explain Plan Tools/Options page",
                    0, exception);
            }
        }
        #endregion

        #region InitializeFromResourceFile
        private void InitializeFromResourceFile()
        {
            // Set strings for the control
            this.m_gbViewDetailsGroupBox.Text =
                OracleSVCRes.GetString(OracleRESStr.LblCaptionExplainPlanSettings);
            this.m_lViewDetailsLabel.Text =
                OracleSVCRes.GetString(OracleRESStr.LblCaptionExplainPlanViewDetails);

            this.m_descDepthLabel.Text =
                OracleSVCRes.GetString(OracleRESStr.LblCaptionDescDepth);
            this.m_descDepthLevelsLabel.Text =
                OracleSVCRes.GetString(OracleRESStr.LblCaptionLevels1to50);
        }
        #endregion

        #region GetExplainPlanValue
        /// <summary>
        /// Example: with the Cost and Bytes rows checked the result is 2 | 8 = 10. Checked indices
        /// are used directly as array indices, which works because the list is filled in array
        /// order.
        /// </summary>
        private uint GetExplainPlanValue()
        {
            uint value = 0;

            // Loop through the checked items and apply 'OR' with it's
            // corresponding enum values to get the result
            foreach (int index in m_clbViewDetailsCheckedListBox.CheckedIndices)
            {
                value |= (uint)m_arrExplainPlanItems[index].expValue;
            }
            return value;
        }
        #endregion

        #region SetExplainPlanValue
        private void SetExplainPlanValue(uint explainPlanValue)
        {
            ExplainPlanItem expItem;

            // The clear operation of the control is too slow.
            // Therefore, lets not repopulate the control at runtime.
            // 
            if (m_clbViewDetailsCheckedListBox.Items.Count > 0)
            {
                // The list is already filled, so only the check states are updated, with row i
                // matching array item i.
                for (int i = 0; i < m_arrExplainPlanItems.Length; i++)
                {
                    expItem = m_arrExplainPlanItems[i];

                    // A row is checked when its flag bit is set in the mask; for example, mask 10
                    // checks Cost and Bytes.
                    m_clbViewDetailsCheckedListBox.SetItemChecked(i,
                        !((explainPlanValue & (uint)expItem.expValue) == 0));
                }
            }
            else
            {
                // First call: rows are added in array order, each with its initial check state.
                for (int i = 0; i < m_arrExplainPlanItems.Length; i++)
                {
                    expItem = m_arrExplainPlanItems[i];
                    m_clbViewDetailsCheckedListBox.Items.Add(expItem.strItem,
                    !((explainPlanValue & (uint)expItem.expValue) == 0));
                }
            }
        }
        #endregion

        #region GetDescDepth/SetDescDepth
        private void OnNumericTextBox_KeyPress(Object sender, KeyPressEventArgs e)
        {

            // Digits pass. Of other characters, only backspace and four specific control
            // characters get through; everything else is dropped by setting Handled.
            if ((e.KeyChar < '0') || (e.KeyChar > '9'))
            {
                if ((e.KeyChar != '\b') && (e.KeyChar != (Char)3) && (e.KeyChar != (Char)22)
                    && (e.KeyChar != (Char)24) && (e.KeyChar != (Char)26))
                {
                    e.Handled = true;
                }
            }
        }
        private uint GetDescDepthValue()
        {
            // Apply ODT limits for the 'Desc Depth'
            uint descDepthValue = 1;
            try
            {
                // Unparsable text, including an empty box, leaves the default of 1. A value of 0
                // also gives 1, values 1 to 50 are kept, and larger values are capped at 50, so
                // "75" gives 50.
                uint tempValue = uint.Parse(m_descDepthTextBox.Text);
                if (tempValue > 0)
                {
                    if (tempValue < 51)
                    {
                        descDepthValue = tempValue;
                    }
                    else
                    {
                        descDepthValue = 50;
                    }
                }
            }
            catch (FormatException formatException)
            {
                // Parse failures are only logged, and the method still returns the default.
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVOptionsDataWindowPage.GetDescDepthValue",
                    string.Format("Format Exception when converting {0} to unsigned int32",
                    m_descDepthTextBox.Text),
                    0, formatException);
            }
            catch (OverflowException overflowException)
            {
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVOptionsDataWindowPage.GetDescDepthValue",
                    string.Format("Overflow Exception when converting {0} to unsigned int32",
                    m_descDepthTextBox.Text),
                    0, overflowException);
            }
            return descDepthValue;
        }

        private void SetDescDepthValue(uint descDepthValue)
        {
            m_descDepthTextBox.Text = descDepthValue.ToString();
        }
        #endregion

        #region ReadValuesFromRegistry/WriteValuesToRegistry
        internal void ReadValuesFromRegistry()
        {
            uint explainPlanValue = 0;
            // The out parameter receives the saved mask, which then sets the list's check states.
            OracleSVCCfg.ReadToolsOptionsExplainPlanValue(out explainPlanValue);
            this.SetExplainPlanValue(explainPlanValue);

            uint descDepth = 1;
            // The saved depth is shown as text in the box.
            OracleSVCCfg.ReadToolsOptionsDescDepthValue(out descDepth);
            this.SetDescDepthValue(descDepth);
        }

        internal void WriteValuesToRegistry()
        {
            uint explainPlanValue = this.GetExplainPlanValue();
            OracleSVCCfg.WriteToolsOptionsExplainPlanValues(explainPlanValue);

            // GetDescDepthValue clamps the depth before it is saved, so the stored value is always
            // between 1 and 50.
            uint descDepthValue = this.GetDescDepthValue();
            OracleSVCCfg.WriteToolsOptionsDescDepthValue(descDepthValue);
        }
        #endregion

        #region Private Class
        /// <summary>
        /// Pairs a column caption with its flag; strItem is the text shown in the list row.
        /// </summary>
        private class ExplainPlanItem
        {
            internal string strItem;
            internal ExplainPlan expValue;
            internal ExplainPlanItem(string item, ExplainPlan val)
            {
                strItem = item;
                expValue = val;
            }
        }
        #endregion
    }
}
