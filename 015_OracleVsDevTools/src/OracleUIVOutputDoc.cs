/*
 * Shows the results of running a database function or procedure. The view has a headline with the
 * method name, a grid of input values, and a grid of output values. Below those is a details panel
 * that holds either the rows of a clicked output value or a read-only XML editor with the ref
 * cursor configuration. The constructor builds the docked panels, creates grids only for the data
 * that exists, creates the XML editor, then binds the tables. Later passes of the Layout event
 * shrink each grid panel to its rows and stretch the lowest visible grid toward the bottom of the
 * view. The Add and Show config buttons and clicks on output cells all go through
 * ProcessParameterSelection or DisplayParamDetails. Commands from the IDE reach the XML editor
 * through Exec and QueryStatus.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data;
using Microsoft.Win32;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Data;
using System.Xml;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// The class registers itself as the next command target in CreateXmlEditor, so the shell's
    /// commands pass through Exec and QueryStatus here before they are forwarded to the XML editor.
    /// </summary>
    internal class OracleUIVOutputDoc : OracleUIVDocViewBase, IOleCommandTarget
    {
        private OracleUILOutputDoc m_uilOutputDoc;
        private const int MaxHeight = 600;
        private Label m_methodNameLabel;
        private Label m_parametersCaptionLabel;
        private TextBox m_parametersTextBox;
        private Panel m_methodNamePanel;
        private Panel m_parametersPanel;
        private DataGridView m_inputParamValuesDataGridView;
        private DataGridView m_outputParamValuesDataGridView;
        /// <summary>
        /// Holds the details object now shown in the details panel, so that clicking the same value
        /// again does not rebuild its grid; it is set to null whenever the config XML replaces the
        /// grid.
        /// </summary>
        private OracleUILParameterDetails m_curparamValueDetails;
        private Panel m_parametersCaptionPanel;
        private Panel m_InOutParamsAndImplicitRSPanel;
        private Panel m_InOutParamAndImplicitResultSetNameInfoPanel;
        private Label m_InOutImplicitResultSetLabel;
        /// <summary>
        /// Created once in CreateXmlEditor and reused on every Show Config; its buffer is refreshed
        /// on each ProcessParameterSelection call, even while it is not in a panel.
        /// </summary>
        private OracleUIVXMLEditorControl m_xmlEd;
        private Panel panel1;
        private Button m_showConfigBtn;
        private Button m_addConfigBtn;
        private Panel m_paramDetailsPanel;
        private Panel m_refCursordataGridPanel;
        private Panel m_refcursorNameLabelPanel;
        /// <summary>
        /// The grid height the panels are sized around: ResizeControls only shrinks a panel whose
        /// rows need less than this, and GetGridHeight never goes below it for a grid whose rows
        /// need more.
        /// </summary>
        private int MaxPanelHeight = 180;
        /// <summary>
        /// Filled from resources in InitializeResultWindowLayout and used as the heading label
        /// above the XML editor.
        /// </summary>
        private string m_configDetailsText;
        private System.ComponentModel.Container components;

        /// <summary>
        /// Runs the same three setup steps as the other constructor, with no output document
        /// assigned and no tables bound.
        /// </summary>
        internal OracleUIVOutputDoc() : base()
        {
            InitializeComponent();

            InitializeResultWindowLayout();

            CreateXmlEditor();
        }

        /// <summary>
        /// The order matters: m_uilOutputDoc must be set before InitializeResultWindowLayout reads
        /// its run dialog and tables, InitializeComponent must first create the panels that the
        /// grids are added to, and the grids must exist before PopulateParameterDataGridView binds
        /// them.
        /// </summary>
        internal OracleUIVOutputDoc(OracleUILOutputDoc uilOutputDoc) : base(uilOutputDoc)
        {
            m_uilOutputDoc = uilOutputDoc;

            ViewCaption = "[RESULT]";

            InitializeComponent();

            InitializeResultWindowLayout();

            CreateXmlEditor();

            // Either grid may still be null here, and PopulateParameterDataGridView then does
            // nothing for that section.
            PopulateParameterDataGridView(m_inputParamValuesDataGridView, m_uilOutputDoc.InputParamValuesDataTable, m_parametersPanel);
            PopulateParameterDataGridView(m_outputParamValuesDataGridView, m_uilOutputDoc.OutputParamValuesDataTable, m_InOutParamsAndImplicitRSPanel);

            UpdateMainLayout();
            // Keeps a minimum scrollable content height of 334 pixels, so the content panel
            // scrolls when the view is shorter than that.
            m_pContent.AutoScrollMinSize = new Size(1, 334);

            this.PerformLayout();
            // Builds the output section caption from two resource strings, joined by a space and
            // followed by a colon.
            StringBuilder bld = new StringBuilder();
            bld.Append(OracleSVCRes.GetString(OracleRESStr.Out));
            bld.Append(" ");
            bld.Append(OracleSVCRes.GetString(OracleRESStr.CaptionParameters));
            bld.Append(":");
            m_InOutImplicitResultSetLabel.Text = bld.ToString();

            // Clears any selection the grids hold after binding, so no row starts out highlighted.
            if (m_outputParamValuesDataGridView != null)
            {
                m_outputParamValuesDataGridView.ClearSelection();
            }
            if (m_inputParamValuesDataGridView != null)
            {
                m_inputParamValuesDataGridView.ClearSelection();
            }

            // The handler is attached only after the explicit PerformLayout above, so that first
            // pass runs without resizing; every later layout pass fits the panels to their grids.
            this.Layout += new LayoutEventHandler(OracleUIVOutputDoc_Layout);

            // Hides the whole input section when the input table has no rows, whichever control
            // InitializeResultWindowLayout put into the panel.
            if (m_uilOutputDoc.InputParamValuesDataTable.Rows.Count == 0)
            {
                m_parametersCaptionPanel.Hide();
                m_parametersPanel.Hide();
            }
        }

        /// <summary>
        /// First shrinks each grid panel to the height its rows need, then lets FillLastGrid
        /// stretch one panel into the space left below it; this runs on every layout pass,
        /// including window resizes.
        /// </summary>
        private void OracleUIVOutputDoc_Layout(object sender, LayoutEventArgs e)
        {
            UpdateMainLayout();
            ResizeControls(m_inputParamValuesDataGridView, m_parametersPanel);
            ResizeControls(m_outputParamValuesDataGridView, m_InOutParamsAndImplicitRSPanel);
            FillLastGrid();
        }

        /// <summary>
        /// whichever grid visible and available, fill it till the lowest point in the panel
        /// </summary>
        private void FillLastGrid()
        {
            // Only one panel is stretched per pass. The details panel is chosen when it holds any
            // control, then the output grid, then the input grid, and each grid must be visible
            // and have rows.
            if (m_refCursordataGridPanel.Controls.Count > 0)
            {
                // ResizeParameterDetails acts only when that control is a data grid, so when the
                // XML editor is shown the panel keeps the height ProcessParameterSelection gave
                // it.
                ResizeParameterDetails();
            }
            else if (m_outputParamValuesDataGridView != null && m_outputParamValuesDataGridView.Visible && m_outputParamValuesDataGridView.Rows != null && m_outputParamValuesDataGridView.Rows.Count > 0)
            {
                // The parent passed here is the content panel, so the heights compared in
                // GetGridHeight are all in that panel's coordinates.
                int height = GetGridHeight(m_outputParamValuesDataGridView, m_InOutParamsAndImplicitRSPanel, m_InOutParamsAndImplicitRSPanel.Parent);
                m_InOutParamsAndImplicitRSPanel.Size = new Size(m_InOutParamsAndImplicitRSPanel.Width, height);

            }
            else if (m_inputParamValuesDataGridView != null && m_inputParamValuesDataGridView.Visible && m_inputParamValuesDataGridView.Rows != null && m_inputParamValuesDataGridView.Rows.Count > 0)
            {
                int height = GetGridHeight(m_inputParamValuesDataGridView, m_parametersPanel, m_parametersPanel.Parent);
                m_parametersPanel.Size = new Size(m_parametersPanel.Width, height);
            }
        }

        /// <summary>
        /// The sections are docked Top in m_pContent. With that docking the control added last sits
        /// highest, so the reverse Add order gives, from the top: method name, parameters caption,
        /// input panel, output caption, output panel, config buttons and details panel.
        /// </summary>
        void InitializeComponent()
        {
            this.m_methodNamePanel = new System.Windows.Forms.Panel();
            this.m_methodNameLabel = new System.Windows.Forms.Label();
            this.m_parametersCaptionPanel = new System.Windows.Forms.Panel();
            this.m_parametersCaptionLabel = new System.Windows.Forms.Label();
            this.m_parametersPanel = new System.Windows.Forms.Panel();
            this.m_InOutParamAndImplicitResultSetNameInfoPanel = new System.Windows.Forms.Panel();
            this.m_InOutImplicitResultSetLabel = new System.Windows.Forms.Label();
            this.m_InOutParamsAndImplicitRSPanel = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_showConfigBtn = new System.Windows.Forms.Button();
            this.m_addConfigBtn = new System.Windows.Forms.Button();
            this.m_paramDetailsPanel = new System.Windows.Forms.Panel();
            this.m_refCursordataGridPanel = new System.Windows.Forms.Panel();
            this.m_refcursorNameLabelPanel = new System.Windows.Forms.Panel();
            this.m_pContent.SuspendLayout();
            this.m_pSave.SuspendLayout();
            this.m_methodNamePanel.SuspendLayout();
            this.m_parametersCaptionPanel.SuspendLayout();
            this.m_InOutParamAndImplicitResultSetNameInfoPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.m_paramDetailsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_bSave
            // 
            this.m_bSave.Location = new System.Drawing.Point(-108, 16);
            // 
            // m_bPreviewSql
            // 
            this.m_bPreviewSql.Location = new System.Drawing.Point(-286, 16);
            // 
            // m_pContent
            // 
            this.m_pContent.BackColor = System.Drawing.SystemColors.Window;
            this.m_pContent.Controls.Add(this.m_paramDetailsPanel);
            this.m_pContent.Controls.Add(this.panel1);
            this.m_pContent.Controls.Add(this.m_InOutParamsAndImplicitRSPanel);
            this.m_pContent.Controls.Add(this.m_InOutParamAndImplicitResultSetNameInfoPanel);
            this.m_pContent.Controls.Add(this.m_parametersPanel);
            this.m_pContent.Controls.Add(this.m_parametersCaptionPanel);
            this.m_pContent.Controls.Add(this.m_methodNamePanel);
            this.m_pContent.Padding = new System.Windows.Forms.Padding(10);
            this.m_pContent.Size = new System.Drawing.Size(729, 356);
            // 
            // m_pSave
            // 
            this.m_pSave.Enabled = false;
            this.m_pSave.Location = new System.Drawing.Point(0, -58);
            this.m_pSave.Size = new System.Drawing.Size(0, 58);
            this.m_pSave.Visible = false;
            // 
            // m_methodNamePanel
            // 
            this.m_methodNamePanel.Controls.Add(this.m_methodNameLabel);
            this.m_methodNamePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_methodNamePanel.Location = new System.Drawing.Point(0, 0);
            this.m_methodNamePanel.Margin = new System.Windows.Forms.Padding(1);
            this.m_methodNamePanel.Name = "m_methodNamePanel";
            this.m_methodNamePanel.Padding = new System.Windows.Forms.Padding(0, 5, 80, 0);
            this.m_methodNamePanel.Size = new System.Drawing.Size(713, 25);
            this.m_methodNamePanel.TabIndex = 0;
            // 
            // m_methodNameLabel
            // 
            this.m_methodNameLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_methodNameLabel.Location = new System.Drawing.Point(0, 5);
            this.m_methodNameLabel.Name = "m_methodNameLabel";
            this.m_methodNameLabel.Size = new System.Drawing.Size(633, 20);
            this.m_methodNameLabel.TabIndex = 0;
            this.m_methodNameLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // m_parametersCaptionPanel
            // 
            this.m_parametersCaptionPanel.Controls.Add(this.m_parametersCaptionLabel);
            this.m_parametersCaptionPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_parametersCaptionPanel.Location = new System.Drawing.Point(0, 25);
            this.m_parametersCaptionPanel.Margin = new System.Windows.Forms.Padding(1);
            this.m_parametersCaptionPanel.Name = "m_parametersCaptionPanel";
            this.m_parametersCaptionPanel.Padding = new System.Windows.Forms.Padding(0, 15, 80, 0);
            this.m_parametersCaptionPanel.Size = new System.Drawing.Size(713, 35);
            this.m_parametersCaptionPanel.TabIndex = 1;
            // 
            // m_parametersCaptionLabel
            // 
            this.m_parametersCaptionLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_parametersCaptionLabel.Location = new System.Drawing.Point(0, 15);
            this.m_parametersCaptionLabel.Name = "m_parametersCaptionLabel";
            this.m_parametersCaptionLabel.Size = new System.Drawing.Size(633, 20);
            this.m_parametersCaptionLabel.TabIndex = 0;
            this.m_parametersCaptionLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // m_parametersPanel
            // 
            this.m_parametersPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_parametersPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_parametersPanel.Location = new System.Drawing.Point(0, 60);
            this.m_parametersPanel.Margin = new System.Windows.Forms.Padding(1);
            this.m_parametersPanel.Name = "m_parametersPanel";
            this.m_parametersPanel.Size = new System.Drawing.Size(713, 180);
            this.m_parametersPanel.TabIndex = 2;
            // 
            // m_InOutParamAndImplicitResultSetNameInfoPanel
            // 
            this.m_InOutParamAndImplicitResultSetNameInfoPanel.Controls.Add(this.m_InOutImplicitResultSetLabel);
            this.m_InOutParamAndImplicitResultSetNameInfoPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_InOutParamAndImplicitResultSetNameInfoPanel.Location = new System.Drawing.Point(0, 240);
            this.m_InOutParamAndImplicitResultSetNameInfoPanel.Margin = new System.Windows.Forms.Padding(1);
            this.m_InOutParamAndImplicitResultSetNameInfoPanel.Name = "m_InOutParamAndImplicitResultSetNameInfoPanel";
            this.m_InOutParamAndImplicitResultSetNameInfoPanel.Padding = new System.Windows.Forms.Padding(0, 15, 80, 0);
            this.m_InOutParamAndImplicitResultSetNameInfoPanel.Size = new System.Drawing.Size(713, 35);
            this.m_InOutParamAndImplicitResultSetNameInfoPanel.TabIndex = 3;
            // 
            // m_InOutImplicitResultSetLabel
            // 
            this.m_InOutImplicitResultSetLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_InOutImplicitResultSetLabel.Location = new System.Drawing.Point(0, 15);
            this.m_InOutImplicitResultSetLabel.Name = "m_InOutImplicitResultSetLabel";
            this.m_InOutImplicitResultSetLabel.Size = new System.Drawing.Size(633, 20);
            this.m_InOutImplicitResultSetLabel.TabIndex = 0;
            this.m_InOutImplicitResultSetLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // m_InOutParamsAndImplicitRSPanel
            // 
            this.m_InOutParamsAndImplicitRSPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_InOutParamsAndImplicitRSPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_InOutParamsAndImplicitRSPanel.Location = new System.Drawing.Point(0, 275);
            this.m_InOutParamsAndImplicitRSPanel.Margin = new System.Windows.Forms.Padding(1);
            this.m_InOutParamsAndImplicitRSPanel.Name = "m_InOutParamsAndImplicitRSPanel";
            this.m_InOutParamsAndImplicitRSPanel.Size = new System.Drawing.Size(713, 180);
            this.m_InOutParamsAndImplicitRSPanel.TabIndex = 4;
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel1.Controls.Add(this.m_showConfigBtn);
            this.panel1.Controls.Add(this.m_addConfigBtn);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 455);
            this.panel1.Margin = new System.Windows.Forms.Padding(1);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(0, 0, 80, 0);
            this.panel1.Size = new System.Drawing.Size(713, 43);
            this.panel1.TabIndex = 5;
            this.panel1.Visible = false;
            // 
            // m_showConfigBtn
            // 
            this.m_showConfigBtn.BackColor = System.Drawing.SystemColors.Control;
            this.m_showConfigBtn.Location = new System.Drawing.Point(0, 10);
            this.m_showConfigBtn.Name = "m_showConfigBtn";
            this.m_showConfigBtn.Size = new System.Drawing.Size(139, 30);
            this.m_showConfigBtn.TabIndex = 1;
            this.m_showConfigBtn.Text = "&Show Config";
            this.m_showConfigBtn.UseVisualStyleBackColor = false;
            this.m_showConfigBtn.Click += new System.EventHandler(OnShowConfigBtnClick);
            // 
            // m_addConfigBtn
            // 
            this.m_addConfigBtn.BackColor = System.Drawing.SystemColors.Control;
            this.m_addConfigBtn.Location = new System.Drawing.Point(147, 10);
            this.m_addConfigBtn.Name = "m_addConfigBtn";
            this.m_addConfigBtn.Size = new System.Drawing.Size(139, 30);
            this.m_addConfigBtn.TabIndex = 0;
            this.m_addConfigBtn.Text = "AddConfi&g";
            this.m_addConfigBtn.UseVisualStyleBackColor = false;
            this.m_addConfigBtn.Click += new System.EventHandler(OnAddConfigBtnClick);
            // 
            // m_paramDetailsPanel
            // 
            this.m_paramDetailsPanel.Controls.Add(this.m_refCursordataGridPanel);
            this.m_paramDetailsPanel.Controls.Add(this.m_refcursorNameLabelPanel);
            this.m_paramDetailsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_paramDetailsPanel.Location = new System.Drawing.Point(0, 498);
            this.m_paramDetailsPanel.Margin = new System.Windows.Forms.Padding(1);
            this.m_paramDetailsPanel.Name = "m_paramDetailsPanel";
            this.m_paramDetailsPanel.Padding = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.m_paramDetailsPanel.Size = new System.Drawing.Size(713, 218);
            this.m_paramDetailsPanel.TabIndex = 7;
            this.m_paramDetailsPanel.TabStop = true;
            this.m_paramDetailsPanel.Visible = false;
            // 
            // m_refCursordataGridPanel
            // 
            this.m_refCursordataGridPanel.AutoSize = true;
            this.m_refCursordataGridPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_refCursordataGridPanel.Location = new System.Drawing.Point(0, 15);
            this.m_refCursordataGridPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_refCursordataGridPanel.Name = "m_refCursordataGridPanel";
            this.m_refCursordataGridPanel.Size = new System.Drawing.Size(633, 180);
            this.m_refCursordataGridPanel.TabIndex = 1;
            // 
            // m_refcursorNameLabelPanel
            // 
            this.m_refcursorNameLabelPanel.AutoSize = true;
            this.m_refcursorNameLabelPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_refcursorNameLabelPanel.Location = new System.Drawing.Point(0, 15);
            this.m_refcursorNameLabelPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_refcursorNameLabelPanel.Name = "m_refcursorNameLabelPanel";
            this.m_refcursorNameLabelPanel.Size = new System.Drawing.Size(633, 0);
            this.m_refcursorNameLabelPanel.TabIndex = 0;
            // 
            // OracleUIVOutputDoc
            // 
            this.HasPreviewSqlButton = false;
            this.HasSavePanel = false;
            this.Name = "OracleUIVOutputDoc";
            this.Size = new System.Drawing.Size(733, 360);
            this.m_pContent.ResumeLayout(false);
            this.m_pContent.PerformLayout();
            this.m_pSave.ResumeLayout(false);
            this.m_methodNamePanel.ResumeLayout(false);
            this.m_parametersCaptionPanel.ResumeLayout(false);
            this.m_InOutParamAndImplicitResultSetNameInfoPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.m_paramDetailsPanel.ResumeLayout(false);
            this.m_paramDetailsPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here, and only on an explicit Dispose call;
            // the base class then releases the rest.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Resizes the dataGridview to be placed in the panel
        /// </summary>
        /// <param name="dgv"></param>
        /// <param name="panel"></param>
        private void ResizeControls(DataGridView dgv, Panel panel)
        {
            // Sizes a panel from an estimate of rows times the first row's height, plus the column
            // header height. For example, 3 rows of 22 pixels under a 23 pixel header need 89.
            // That is below 180, so the input panel (padding 0, margins 1 and 1) becomes 91 high.
            // At 180 or more, the panel keeps its current height.
            if ((dgv != null) && (panel != null))
            {
                int rowCount = dgv.RowCount;
                // The estimate treats every row as being as tall as the first, although rows
                // auto-size to their cells.
                int rowHeight = dgv.Rows[0].Height;
                int columnHeaderHeight;
                int averageHeight;

                columnHeaderHeight = dgv.Columns[0].HeaderCell.Size.Height;
                averageHeight = dgv.RowCount * rowHeight + columnHeaderHeight;

                if (dgv.Size.Height > averageHeight)
                {
                    dgv.Size = new Size(dgv.Width, dgv.Height);
                }

                if (averageHeight < MaxPanelHeight)
                {
                    // The details panel also stacks the name label panel above its grid, so that
                    // panel's height is added as well.
                    if (panel.Name == "m_paramDetailsPanel")
                    {
                        panel.Size = new Size(panel.Width, averageHeight + panel.Padding.Top + panel.Padding.Bottom + panel.Margin.Top + panel.Margin.Bottom + m_refcursorNameLabelPanel.Height);
                    }
                    else
                    {
                        panel.Size = new Size(panel.Width, averageHeight + panel.Padding.Top + panel.Padding.Bottom + panel.Margin.Top + panel.Margin.Bottom);
                    }
                }
            }
        }

        /// <param name="dgv"></param>
        /// <param name="control"></param>
        /// <returns>the height that should be assigned to the panel/DataGridvIEW</returns>
        private int GetGridHeight(DataGridView dgv, Panel control, Control parent)
        {
            // Lets a grid fill the room down to the bottom of the view. With a view 360 high, the
            // control's bottom at 300, nothing visible below it and a height of 180, the room is
            // 60 and the bounded height 240. Rows needing 89 then give 91, while rows needing 400
            // get all 240 pixels.
            int heightregion = 180;
            int totalscrollableheight = this.Size.Height;
            int rowCount = dgv.RowCount;
            // Callers check that the grid has rows before calling, since the first row's height is
            // read here.
            int rowHeight = dgv.Rows[0].Height;
            int columnHeaderHeight;
            int averageHeight;
            int lowestBoundofChild;
            int remainingheight;

            int newheight = 180;

            columnHeaderHeight = dgv.Columns[0].HeaderCell.Size.Height;
            averageHeight = dgv.RowCount * rowHeight + columnHeaderHeight;

            // lowest bound of the child including the parameter details panel, 
            // since for parameter details panel the refcursornameLabelpanel has to be taken 
            // into consideration.
            lowestBoundofChild = GetLowestBoundsOfControls(control.Name, parent);
            // A result of 0 means no visible sibling lies below the control, so the room is
            // measured from the control's own bottom.
            if (lowestBoundofChild == 0)
            {
                lowestBoundofChild = control.Bottom;
            }

            newheight = 180;
            remainingheight = 0;
            remainingheight = totalscrollableheight - lowestBoundofChild;

            // The space the control may take is its current height plus whatever is left between
            // the lowest control below it and the height of this view.
            int boundedheight = remainingheight + control.Height;
            if (averageHeight < boundedheight)
            {
                newheight = averageHeight + control.Padding.Top + control.Padding.Bottom + control.Margin.Top + control.Margin.Bottom;
                if (control.Name == "m_paramDetailsPanel")
                {
                    newheight = newheight + m_refcursorNameLabelPanel.Height;
                }
            }
            else
            {
                newheight = boundedheight;
            }

            // make sure that the grids are scroll enabled in case of scrolling
            if (newheight < heightregion && averageHeight > heightregion)
            {
                newheight = heightregion;
            }

            return newheight;
        }

        /// <summary>
        /// Returns the largest Bottom among the visible siblings lying lower than the named
        /// control, or 0 when there is none. The control is looked up by its Name, so the name
        /// passed must match a child of the parent.
        /// </summary>
        private int GetLowestBoundsOfControls(string controlName, Control parent)
        {
            int lowestBoundofChild = 0;
            foreach (Control c in parent.Controls)
            {
                if (c.Name != controlName && c.Bottom > parent.Controls[controlName].Bottom && c.Bottom > lowestBoundofChild && c.Visible)
                {
                    lowestBoundofChild = c.Bottom;
                }
            }
            return lowestBoundofChild;
        }
        private void UpdateMainLayout()
        {
        }

        /// <summary>
        /// process the reference cursors parameters
        /// </summary>
        /// <param name="addConfig"></param>
        /// <param name="showConfig"></param>
        private void ProcessParameterSelection(bool addConfig, bool showConfig)
        {
            // Builds a map from keys of the form name.ordinal to true (add) or false (remove), for
            // every ref cursor row in the output table. A row selected as "P_CUR" with ordinal 2
            // gives "P_CUR.2" = true. Rows with a null selection are left out.
            Dictionary<string, bool> addDictionary = new Dictionary<string, bool>(2);
            // The filter expression reads RefCursorParam = true, so only ref cursor rows are
            // considered.
            DataRow[] selectedRows = m_uilOutputDoc.OutputParamValuesDataTable.Select(String.Format(CultureInfo.CurrentCulture, "{0} = true", "RefCursorParam"));

            foreach (DataRow dr in selectedRows)
            {
                decimal ordinal;
                string paramName;

                ordinal = (decimal)dr["Ordinal"];
                paramName = (string)dr[m_uilOutputDoc.UILRunDialog.ParamNameColumn];

                if (dr["SelectForConfig"] != DBNull.Value)
                {
                    bool selectForConfig = (bool)dr["SelectForConfig"];
                    if (selectForConfig == true)
                    {
                        addDictionary[String.Format(CultureInfo.CurrentCulture, "{0}.{1}", paramName, ordinal)] = true;
                    }
                    else if (ordinal >= 0) // if the param is not selected for config and it is not a return value remove it from dictionary
                    {
                        // An unselected row with a negative ordinal gets no entry, so such a row
                        // is never marked for removal.
                        addDictionary[String.Format(CultureInfo.CurrentCulture, "{0}.{1}", paramName, ordinal)] = false; // Remove
                    }
                }
            }
            // The second argument is false only for the Add Config button; Show Config and a
            // toggle from the grid both pass true.
            XmlDocument doc = m_uilOutputDoc.UILRunDialog.ProcessParameterSelection(addDictionary, !addConfig);

            // When no document comes back, the view is left as it was.
            if (doc != null)
            {
                // Forgets the shown details object, so the next click on a parameter value
                // rebuilds its grid instead of assuming it is still on screen.
                m_curparamValueDetails = null;
                //
                // Setup the XML editor buffer with the XML type details
                //
                StringBuilder strBld = new StringBuilder(1024);
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
                xmlWriterSettings.Indent = true;
                XmlWriter xmlWrtr = XmlWriter.Create(strBld, xmlWriterSettings);
                doc.Save(xmlWrtr);
                // The editor buffer is replaced on every call with an indented copy of the
                // document, so a later Show Config displays the latest selection.
                m_xmlEd.BufferTextString = strBld.ToString();

                SuspendLayout();
                m_paramDetailsPanel.SuspendLayout();

                // When the editor is already shown, the buffer update above is all that is needed,
                // and the panel is not rebuilt.
                if (!(m_refCursordataGridPanel.Controls.Contains(m_xmlEd) && m_refCursordataGridPanel.Visible))
                {
                    // Only Show Config switches the details panel to the XML editor; Add Config
                    // and a toggle of a selection cell just refresh the buffer.
                    if (showConfig)
                    {
                        // if already in ref cursor mode clear it..
                        if (m_refcursorNameLabelPanel.Controls.Count > 0)
                        {
                            m_refcursorNameLabelPanel.Controls.Clear();
                            m_refcursorNameLabelPanel.Visible = false;
                        }
                        if (m_refCursordataGridPanel.Controls.Count > 0)
                        {
                            m_refCursordataGridPanel.Controls.Clear();
                            m_refCursordataGridPanel.Visible = false;
                        }

                        // resize the Parameter details panel..
                        m_paramDetailsPanel.Size = new Size(m_paramDetailsPanel.Width, MaxPanelHeight + m_paramDetailsPanel.Padding.Top + m_paramDetailsPanel.Padding.Bottom + m_paramDetailsPanel.Margin.Top + m_paramDetailsPanel.Margin.Bottom + m_refcursorNameLabelPanel.Height);

                        // Takes the parameter grids out of the tab order while the config editor
                        // is shown.
                        m_outputParamValuesDataGridView.TabStop = false;
                        if (m_inputParamValuesDataGridView != null)
                        {
                            m_inputParamValuesDataGridView.TabStop = false;
                        }
                        // Set the title to config details
                        Label configDetailsLabel = new Label();
                        configDetailsLabel.Text = m_configDetailsText;
                        configDetailsLabel.AutoSize = true;
                        configDetailsLabel.Dock = DockStyle.Fill;

                        m_refcursorNameLabelPanel.Controls.Add(configDetailsLabel);

                        // Set the XML editor
                        m_refCursordataGridPanel.Controls.Add(m_xmlEd);
                        m_refCursordataGridPanel.Visible = true;
                        m_refcursorNameLabelPanel.Visible = true;
                        m_paramDetailsPanel.ResumeLayout(true);
                        m_paramDetailsPanel.Enabled = true;
                        m_paramDetailsPanel.Visible = true;
                    }
                }
                // Resumes layout on every path where a document came back, which balances the two
                // suspends above.
                m_paramDetailsPanel.ResumeLayout(true);
                this.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Show the parameter details in a new grid
        /// </summary>
        /// <param name="dgv"></param>
        private void DisplayParamDetails(DataGridView dgv)
        {
            // Acts only on clicks in the output grid. A click in the selection column flips that
            // row's selection and refreshes the config. A click in the value column shows that
            // parameter's detail rows. A click in the input grid matches neither branch. Any
            // exception is logged and not rethrown, which can leave the panels half updated.
            try
            {
                if (dgv != null)
                {
                    DataGridViewRow currentRow = dgv.CurrentCell.OwningRow;
                    string paramName = currentRow.Cells[m_uilOutputDoc.UILRunDialog.ParamNameColumn].Value as string;
                    // The Ordinal cell must hold a decimal; any other type throws, and the
                    // exception is logged by the catch below.
                    decimal ordinal = (decimal)currentRow.Cells["Ordinal"].Value;

                    if (m_outputParamValuesDataGridView != null)
                    {
                        if (dgv.Name == m_outputParamValuesDataGridView.Name &&
                            String.Equals(m_outputParamValuesDataGridView.CurrentCell.OwningColumn.Name, "SelectForConfig", StringComparison.Ordinal))
                        { // the cell clicked for the select config column, then toggle the value..
                            // Doubles single quotes so the name can sit inside a quoted
                            // DataTable.Select literal: O'NEIL becomes 'O''NEIL'.
                            string filterParamName = (paramName == null) ? null : paramName.Replace("'", "''");
                            DataRow[] rows =
                                m_uilOutputDoc.OutputParamValuesDataTable.Select(String.Format(CultureInfo.CurrentCulture, "{0} = '{1}' AND {2} = '{3}'", m_uilOutputDoc.UILRunDialog.ParamNameColumn, filterParamName,
                                    "Ordinal", ordinal));
                            foreach (DataRow it in rows)
                            {
                                // Rows whose selection is null are not toggled, the same rule
                                // ProcessParameterSelection uses.
                                if (it["SelectForConfig"] != DBNull.Value)
                                {
                                    bool selectForConfig = (bool)it["SelectForConfig"];
                                    it["SelectForConfig"] = !selectForConfig;
                                }
                            }

                            // Passing false for both flags only rebuilds the config buffer, so
                            // whatever the details panel now shows stays in place.
                            ProcessParameterSelection(false, false);
                            // dont hide grid already displayed.
                        }
                        else if (dgv.Name == m_outputParamValuesDataGridView.Name &&
                            String.Equals(m_outputParamValuesDataGridView.CurrentCell.OwningColumn.Name, m_uilOutputDoc.UILRunDialog.ParamDisplayValue, StringComparison.Ordinal))
                        { // the cell clicked is parameter value and display the param value.
                            OracleUILParameterDetails paramValueDetails = m_uilOutputDoc.GetParamDetails(paramName, ordinal);
                            // Identity, not equality, decides whether the grid is already on
                            // screen; a details object that is equal but different is rebuilt.
                            if ((paramValueDetails != null) && (m_curparamValueDetails != null) && Object.ReferenceEquals(paramValueDetails, m_curparamValueDetails))
                            {
                                // already displayed, leave the grid as it is
                            }
                            else
                            {
                                if (paramValueDetails != null)
                                {
                                    // A new view object is built for every display, wrapping the
                                    // label and data table held by the details object.
                                    OracleUIVParameterDetails vParamValueDetails = new OracleUIVParameterDetails(paramValueDetails.m_ParamDetaillabel, paramValueDetails.m_parameterDataTable);

                                    SuspendLayout();
                                    m_paramDetailsPanel.SuspendLayout();

                                    if (m_refcursorNameLabelPanel.Controls.Count > 0)
                                    {
                                        m_refcursorNameLabelPanel.Controls.Clear();
                                        m_refcursorNameLabelPanel.Visible = false;
                                    }
                                    vParamValueDetails.m_label.Show();
                                    m_refcursorNameLabelPanel.Controls.Add(vParamValueDetails.m_label);

                                    if (m_refCursordataGridPanel.Controls.Count > 0)
                                    {
                                        m_refCursordataGridPanel.Controls.Clear();
                                        m_refCursordataGridPanel.Visible = false;
                                    }
                                    // This is the same 180 plus padding, margins and label panel
                                    // formula that Show Config uses, measured after the label
                                    // panel is cleared.
                                    m_paramDetailsPanel.Size = new Size(m_paramDetailsPanel.Width, MaxPanelHeight + m_paramDetailsPanel.Padding.Top + m_paramDetailsPanel.Padding.Bottom + m_paramDetailsPanel.Margin.Top + m_paramDetailsPanel.Margin.Bottom + m_refcursorNameLabelPanel.Height);

                                    vParamValueDetails.m_dataGrid.ClearSelection();
                                    vParamValueDetails.m_dataGrid.Show();
                                    m_refCursordataGridPanel.Controls.Add(vParamValueDetails.m_dataGrid);

                                    m_refCursordataGridPanel.Visible = true;
                                    m_refcursorNameLabelPanel.Visible = true;
                                    m_paramDetailsPanel.Enabled = true;
                                    m_paramDetailsPanel.Visible = true;

                                    m_paramDetailsPanel.ResumeLayout(true);
                                    this.ResumeLayout(true);

                                    // Runs after layout resumes, so the details panel's bounds
                                    // reflect docking before GetGridHeight measures the room below
                                    // it.
                                    ResizeParameterDetails();

                                    m_curparamValueDetails = paramValueDetails;
                                    // showing grid.
                                }
                            }
                        }
                    }// if paramvaluesdatagrid...
                }
            }
            catch (Exception e)
            {
                OracleVSGActivityLog.LogErrorEntry("OracleUIVOutputDoc.DisplayParamDetails",
                    String.Format(CultureInfo.CurrentCulture, "Encountered an exception while displaying or hiding the grids:: {0}", e.Message), 0);
            }
        }// function

        /// <summary>
        /// resize the parameter details loaded into the parameter details panel
        /// </summary>
        private void ResizeParameterDetails()
        {
            // Looks only at the first child of the grid panel, and resizes only when it is a
            // visible data grid with rows, so the XML editor is left untouched.
            if (m_refCursordataGridPanel.Controls.Count > 0)
            {
                DataGridView dgv = m_refCursordataGridPanel.Controls[0] as DataGridView;
                if (dgv != null && (dgv.Visible) && dgv.Rows != null && dgv.Rows.Count > 0)
                {
                    int height = GetGridHeight(dgv, m_paramDetailsPanel, m_paramDetailsPanel.Parent);
                    m_paramDetailsPanel.Size = new Size(m_paramDetailsPanel.Width, height);
                }
            }
        }

        /// <summary>
        /// Binds the table and renames the headers. The table must have an Ordinal column and the
        /// name, direction, type and value columns the run dialog names, or the indexers throw. The
        /// output table, recognised by its TableName, also needs SelectForConfig and RefCursorParam
        /// columns.
        /// </summary>
        private void PopulateParameterDataGridView(DataGridView dgv, DataTable dt, Panel panel)
        {
            if ((dgv != null) && (dt != null))
            {
                dgv.DataSource = dt;
                dgv.Columns["Ordinal"].Visible = false;
                dgv.Columns[m_uilOutputDoc.UILRunDialog.ParamNameColumn].HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionParamName);
                dgv.Columns[m_uilOutputDoc.UILRunDialog.ParamDirColumn].HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionParamDirection);

                dgv.Columns[m_uilOutputDoc.UILRunDialog.ParamTypeColumn].HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionType2);
                dgv.Columns[m_uilOutputDoc.UILRunDialog.ParamDisplayValue].HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionParamValue);
                if (dt.TableName == "OutputParamValuesDataTable")
                {
                    // The selection column and the config buttons appear only when the output
                    // document reports ref cursors; RefCursorParam always stays hidden.
                    if (m_uilOutputDoc.HasRefCursors == true)
                    {
                        dgv.Columns["SelectForConfig"].HeaderText = OracleSVCRes.GetString(OracleRESStr.SelectForConfig);
                        dgv.Columns["SelectForConfig"].Visible = true;
                        panel1.Visible = true;
                        m_addConfigBtn.Visible = true;
                        m_showConfigBtn.Visible = true;
                    }
                    else
                    {
                        dgv.Columns["SelectForConfig"].Visible = false;
                        panel1.Visible = false;
                        m_addConfigBtn.Visible = false;
                        m_showConfigBtn.Visible = false;
                    }
                    dgv.Columns["RefCursorParam"].Visible = false;
                }
            }
        }

        /// <summary>
        /// Ignores clicks on the header row (row index -1). It then clears the input grid's
        /// selection, so only one grid shows a highlighted row.
        /// </summary>
        private void OnOutInOutParamsAndImplicitRSDataGridClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1 && m_outputParamValuesDataGridView.CurrentCell != null)
            {
                DisplayParamDetails(m_outputParamValuesDataGridView);
            }

            if (m_inputParamValuesDataGridView != null)
            {
                m_inputParamValuesDataGridView.ClearSelection();
            }
        }

        /// <summary>
        /// Hooked to Click rather than CellClick, so it also runs for header clicks.
        /// DisplayParamDetails leaves input grid clicks without visible effect apart from clearing
        /// the output grid's selection.
        /// </summary>
        private void OnInInoutAndReturnParamsDataGridClick(object sender, EventArgs e)
        {
            if (m_inputParamValuesDataGridView.CurrentCell != null)
            {
                DisplayParamDetails(m_inputParamValuesDataGridView);
            }

            if (m_outputParamValuesDataGridView != null)
            {
                m_outputParamValuesDataGridView.ClearSelection();
            }
        }

        private void CreateXmlEditor()
        {
            // Makes the view the next command target after the document view's own target, so that
            // IDE commands reach Exec and QueryStatus below.
            m_xmlEd = new OracleUIVXMLEditorControl(VSGDocView as OracleVSGDocView);
            OracleUIVXMLEditorControl.InheritKeyBindings(VSGDocView.VsWinFrame as IVsWindowFrame);
            m_xmlEd.ReadOnly = true;
            VSGDocView.UIVDocView.CmdTarget.NextCmdTarget = this;

            m_xmlEd.Dock = DockStyle.Fill;
            m_xmlEd.DocumentID = UILDocData.Id;
            m_xmlEd.BorderStyle = BorderStyle.FixedSingle;
        }

        /// <summary>
        /// Chooses the controls for each section. The input grid is created only when the method
        /// has parameters or a return value and the input table has rows. A read-only text box is
        /// used when the method has neither. With parameters but no input rows, the panel is hidden
        /// at the end.
        /// </summary>
        internal void InitializeResultWindowLayout()
        {
            OracleUILParameter[] parameters = m_uilOutputDoc.UILRunDialog.Parameters;
            OracleUILParameter returnValue = m_uilOutputDoc.UILRunDialog.ReturnValue;

            // Set up the parameters control, either grid or textbox
            if ((parameters != null && parameters.Length > 0) || (returnValue != null))
            {
                if (m_uilOutputDoc.InputParamValuesDataTable != null && m_uilOutputDoc.InputParamValuesDataTable.Rows.Count > 0)
                {
                    m_inputParamValuesDataGridView = new DataGridView();
                    m_inputParamValuesDataGridView.Name = "m_parametersDataGrid";

                    m_parametersPanel.Controls.Add(m_inputParamValuesDataGridView);
                }
            }
            else
            {
                m_parametersTextBox = new TextBox();
                m_parametersTextBox.Name = "m_parametersTextBox";
                m_parametersTextBox.ReadOnly = true;
                m_parametersTextBox.Text = OracleSVCRes.GetString(OracleRESStr.MsgNone);
                m_parametersTextBox.Dock = DockStyle.Fill;

                m_parametersPanel.Controls.Add(m_parametersTextBox);
            }

            // The output grid exists when there are implicit ref cursors or output rows; otherwise
            // the output caption, the output panel and the config buttons are all hidden.
            if ((m_uilOutputDoc.UILRunDialog.ImplicitRefCursors != null && m_uilOutputDoc.UILRunDialog.ImplicitRefCursors.Count > 0) ||
                (m_uilOutputDoc.OutputParamValuesDataTable != null && m_uilOutputDoc.OutputParamValuesDataTable.Rows.Count > 0))
            {
                m_outputParamValuesDataGridView = new DataGridView();
                m_outputParamValuesDataGridView.Name = "m_implicitResultSetDataGrid";

                InitializeDataGridview(m_outputParamValuesDataGridView);

                m_InOutParamsAndImplicitRSPanel.Controls.Add(m_outputParamValuesDataGridView);
                m_outputParamValuesDataGridView.CellClick +=
                    new DataGridViewCellEventHandler(OnOutInOutParamsAndImplicitRSDataGridClick);
            }
            else
            {
                m_InOutParamAndImplicitResultSetNameInfoPanel.Visible = false;
                m_InOutParamsAndImplicitRSPanel.Visible = false;
                m_addConfigBtn.Visible = false;
                m_showConfigBtn.Visible = false;
            }
            StringBuilder strBld = new StringBuilder();
            // A return value marks the method as a function and its absence as a procedure; the
            // rest of the headline is the same for both.
            if (returnValue != null)
            { 
                strBld.Append(OracleSVCRes.GetString(OracleRESStr.NodeTypeFunc));
                strBld.Append(" ");
                strBld.Append("<");
                strBld.Append(m_uilOutputDoc.UILRunDialog.MethodName);
                strBld.Append(">");
                strBld.Append(" ");
                strBld.Append(OracleSVCRes.GetString(OracleRESStr.MsgMethodRunSuccess));
                m_methodNameLabel.Text = strBld.ToString();
            }
            else
            {
                strBld.Append(OracleSVCRes.GetString(OracleRESStr.NodeTypeProc));
                strBld.Append(" ");
                strBld.Append("<");
                strBld.Append(m_uilOutputDoc.UILRunDialog.MethodName);
                strBld.Append(">");
                strBld.Append(" " );
                strBld.Append(OracleSVCRes.GetString(OracleRESStr.MsgMethodRunSuccess));            
                m_methodNameLabel.Text = strBld.ToString();
            }

            // Neither control was created, so the panel and its caption label are hidden.
            if (m_parametersTextBox == null && m_inputParamValuesDataGridView == null)
            {
                m_parametersPanel.Visible = false;
                m_parametersCaptionLabel.Visible = false;
            }

            m_parametersCaptionLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionParameters) + ":" ;

            if (m_inputParamValuesDataGridView != null)
            {
                InitializeDataGridview(m_inputParamValuesDataGridView);
                m_inputParamValuesDataGridView.Click += new EventHandler(OnInInoutAndReturnParamsDataGridClick);
            }

            // Localized captions replace the designer texts only on buttons that report themselves
            // visible at this point.
            if (m_addConfigBtn.Visible)
            {
                m_addConfigBtn.Text = OracleSVCRes.GetString(OracleRESStr.AddConfig);
            }
            if (m_showConfigBtn.Visible)
            {
                m_showConfigBtn.Text = OracleSVCRes.GetString(OracleRESStr.ShowConfig);
            }

            m_configDetailsText = OracleSVCRes.GetString(OracleRESStr.CaptionRefConfigDetails);
        }

        /// <summary>
        /// Shared setup for every result grid: whole rows are selected, columns fill the width,
        /// rows auto-size to their cells, there are no row headers and no blank new row.
        /// </summary>
        internal static void InitializeDataGridview(DataGridView gridview)
        {
            gridview.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            gridview.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // Setting the column width based on the contents and given the fact that we're uses the column headers..
            gridview.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            gridview.Dock = DockStyle.Fill;
            gridview.RowHeadersVisible = false;
            gridview.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            // Bug# 3642012 - to change the parameter from editable to non-editable
            gridview.AllowUserToAddRows = false;
        }

        /// <summary>
        /// Forwards a command to the XML editor only after a key press in its code window;
        /// otherwise it reports the command as not supported, so other targets can handle it.
        /// </summary>
        public int Exec(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            if (((OracleUIVXMLEditorControl)m_xmlEd).KeyDownHappnedOnCodeWin == true)
            {
                return ((OracleUIVXMLEditorControl)m_xmlEd).Exec(ref pguidCmdGroup, nCmdID, nCmdexecopt, pvaIn, pvaOut);
            }
            else
            {
                return OracleEXTCom.OLECMDERR_E_NOTSUPPORTED;
            }
        }

        /// <summary>
        /// Follows the same rule as Exec, so the status the IDE sees matches what Exec would do.
        /// </summary>
        public int QueryStatus(ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
        {

            if (((OracleUIVXMLEditorControl)m_xmlEd).KeyDownHappnedOnCodeWin == true)
            {
                return ((OracleUIVXMLEditorControl)m_xmlEd).QueryStatus(ref pguidCmdGroup, cCmds, prgCmds, pCmdText);
            }
            else
            {
                return OracleEXTCom.OLECMDERR_E_NOTSUPPORTED;
            }

        }

        /// <summary>
        /// Sends the current selections to be stored as configuration without switching the details
        /// panel.
        /// </summary>
        private void OnAddConfigBtnClick(object sender, EventArgs e)
        {
            ProcessParameterSelection(true /*Add current parameter config*/, false);
        }

        /// <summary>
        /// Rebuilds the config XML and switches the details panel to the read-only editor when it
        /// is not already shown there.
        /// </summary>
        private void OnShowConfigBtnClick(object sender, EventArgs e)
        {
            ProcessParameterSelection(false /*Show parameter config*/, true);
        }
    }
}
