/*
 * Provides a compact control for choosing a set of strings. It shows a read-only text box of
 * comma-joined values, plus a small button painted with three dots. Clicking the button opens a
 * picker dialog preloaded with the available and selected values and any custom caption and
 * labels. On OK, the choice is written back through SelectedValues, whose setter also rebuilds the
 * text and tooltip. SetBoundsCore keeps the button square at the control's right edge.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Oracle.VsDevTools.DDEX2
{
    class OracleProviderSetPicker : UserControl
    {
        IContainer components;

        TextBox m_vSetValues;

        Button m_vSetPickerDialogButton;

        ToolTip m_vToolTip;

        /// <summary>
        /// Caption and label texts stay empty unless set, and empty or null values leave the
        /// dialog's defaults unchanged.
        /// </summary>
        string m_vSetPickerDialogCaption = string.Empty;
        string m_vAvailableElementsText = string.Empty;
        string m_vSelectedElementsText = string.Empty;

        /// <summary>
        /// Values offered in the dialog; only passed through, never changed here.
        /// </summary>
        string [] m_vAvailableValues;

        /// <summary>
        /// Current selection; change it through SelectedValues so the text box and tooltip stay in
        /// step.
        /// </summary>
        string [] m_vSelectedValues;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            components = new System.ComponentModel.Container();

            m_vSetValues = new System.Windows.Forms.TextBox();

            m_vSetPickerDialogButton = new System.Windows.Forms.Button();

            m_vToolTip = new System.Windows.Forms.ToolTip(components);

            SuspendLayout();

            m_vSetValues.BackColor = System.Drawing.SystemColors.Window;

            m_vSetValues.Location = new System.Drawing.Point(0, 0);

            m_vSetValues.Name = "m_vSetValues";

            m_vSetValues.ReadOnly = true;

            m_vSetValues.RightToLeft = System.Windows.Forms.RightToLeft.No;

            m_vSetValues.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;

            m_vSetValues.Size = new System.Drawing.Size(123, 21);

            m_vSetValues.AutoSize = false;

            m_vSetValues.BorderStyle = BorderStyle.Fixed3D;

            m_vSetValues.TabIndex = 0;

            m_vSetValues.Text = "adi,aza,cal,mal";

            m_vSetPickerDialogButton.BackColor = System.Drawing.SystemColors.ControlLight;

            m_vSetPickerDialogButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold,
                System.Drawing.GraphicsUnit.Point, ((byte)(0)));

            m_vSetPickerDialogButton.Location = new System.Drawing.Point(123, 0);

            m_vSetPickerDialogButton.Name = "m_vSetPickerDialogButton";

            m_vSetPickerDialogButton.Size = new System.Drawing.Size(20, 20);

            m_vSetPickerDialogButton.TabIndex = 1;

            m_vSetPickerDialogButton.UseVisualStyleBackColor = false;

            m_vSetPickerDialogButton.Paint += new System.Windows.Forms.PaintEventHandler(this.ProcessPaintListViewButton);

            m_vSetPickerDialogButton.Click += new System.EventHandler(this.ProcessShowSetPickerDialog);

            m_vToolTip.AutoPopDelay = 2000;

            m_vToolTip.InitialDelay = 500;

            m_vToolTip.ReshowDelay = 100;

            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);

            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

            BackColor = System.Drawing.SystemColors.Control;

            Controls.Add(m_vSetPickerDialogButton);

            Controls.Add(m_vSetValues);

            DoubleBuffered = true;

            Margin = new Padding(0);

            Name = "OracleSetPicker";

            Size = new System.Drawing.Size(143, 21);

            Load += new System.EventHandler(this.ProcessLoadControl);

            ResumeLayout(false);

            PerformLayout();
        }

        public OracleProviderSetPicker()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Caption and labels are overridden only when non-empty.
        /// </summary>
        void ProcessShowSetPickerDialog(object sender, EventArgs e)
        {
            OracleProviderSetPickerDialog dlg = new OracleProviderSetPickerDialog();

            dlg.AllowNoElementToDisplay = AllowNoElementsToDisplay;

            dlg.AvailableElements = m_vAvailableValues;

            dlg.SelectedElements = m_vSelectedValues;

            if (m_vSetPickerDialogCaption != null && m_vSetPickerDialogCaption.Length != 0)
            {
                dlg.Text = m_vSetPickerDialogCaption;
            }

            if (m_vAvailableElementsText != null && m_vAvailableElementsText.Length != 0)
            {
                dlg.m_vAvailableElementsLabel.Text = m_vAvailableElementsText;
            }

            if (m_vSelectedElementsText != null && m_vSelectedElementsText.Length != 0)
            {
                dlg.m_vSelectedElementsLabel.Text = m_vSelectedElementsText;
            }

            dlg.ShowDialog();

            // On any result other than OK, the previous selection is kept.
            if (dlg.DialogResult == DialogResult.OK)
            {
                object [] oValues = dlg.SelectedElements;

                // A null selection from the dialog clears the control, and the setter then shows
                // empty text.
                if (oValues == null)
                {
                    SelectedValues = null;
                    return;
                }

                string [] values = new string[oValues.Length];

                // Array.Copy casts each element to string, so the dialog's elements must be
                // strings or null, or it throws.
                Array.Copy(oValues, values, oValues.Length);

                SelectedValues = values;
            }
        }

        /// <summary>
        /// Laid out from the new height, for example 143 by 21: the button becomes 21 by 21 at left
        /// 122, and the text box gets a width of 122 and a height of 21.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            base.SetBoundsCore(x, y, width, height, specified);

            //Resizing
            m_vSetPickerDialogButton.Width =
                m_vSetPickerDialogButton.Height = height;

            m_vSetValues.Width = width - m_vSetPickerDialogButton.Width;

            m_vSetPickerDialogButton.Left = width - m_vSetPickerDialogButton.Width;

            m_vSetValues.Height = height;
        }

        void ProcessLoadControl(object sender, EventArgs e)
        {
        }

        public string SetPickerDialogCaption
        {
            get
            {
                return m_vSetPickerDialogCaption;
            }
            set
            {
                m_vSetPickerDialogCaption = value;
            }
        }


        public string AvailableElementsText
        {
            get
            {
                return m_vAvailableElementsText;
            }

            set
            {
                m_vAvailableElementsText = value;
            }
        }

        public string SelectedElementsText
        {
            get
            {
                return m_vSelectedElementsText;
            }

            set
            {
                m_vSelectedElementsText = value;
            }
        }

        internal bool AllowNoElementsToDisplay
        {
            get;
            set;
        }

        public string [] AvailableValues
        {
            get
            {
                return m_vAvailableValues;
            }
            set
            {
                m_vAvailableValues = value;
            }
        }

        public string [] SelectedValues
        {
            get
            {
                return m_vSelectedValues;
            }
            set
            {
                m_vSelectedValues = value;

                // Values are joined with commas, and removing the last character drops the
                // trailing comma: ["a","b"] builds "a,b," and becomes "a,b". Null or empty input
                // leaves the text empty.
                string sValues = string.Empty;

                if (m_vSelectedValues != null && m_vSelectedValues.Length != 0)
                {
                    StringBuilder sb = new StringBuilder(256);

                    foreach (string sValue in m_vSelectedValues)
                    {
                        sb.Append(sValue);

                        sb.Append(','); 
                    }

                    sb.Length -= 1;

                    sValues = sb.ToString();
                }

                m_vSetValues.Text = sValues;

                // The tooltip repeats the full list, which may not fit in the narrow box.
                m_vToolTip.SetToolTip(m_vSetValues, sValues);
            }
        }

        /// <summary>
        /// Draws three 2x2 dots four pixels apart near the button's bottom. For a 20 by 20 client
        /// area, left is 10-5=5 and top is 20-8=12, giving dots at x 5, 9 and 13. They use gray
        /// text colour when the control is disabled.
        /// </summary>
        void ProcessPaintListViewButton(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            Rectangle callerRectangle = m_vSetPickerDialogButton.ClientRectangle;

            base.OnPaint(e);

            int left = callerRectangle.X + callerRectangle.Width / 2 - 5;

            int top = callerRectangle.Bottom - 8;

            Brush brush = new SolidBrush(Enabled ? SystemColors.ControlText : SystemColors.GrayText);

            g.FillRectangle(brush, left, top, 2, 2);

            g.FillRectangle(brush, left + 4, top, 2, 2);

            g.FillRectangle(brush, left + 8, top, 2, 2);

            // The brush is created on each paint and disposed here.
            brush.Dispose();
        }
    }
}
