/*
 * Provides a compact set-picker control for a connection properties dialog and an object comparer
 * for data connections. The control shows the current selection as a read-only, comma-joined text
 * box beside a small button. The button's click handler opens a modal OracleSetPickerDialog seeded
 * with AvailableValues and SelectedValues, and on OK writes the result back through
 * SelectedValues, which rebuilds the text and tooltip. Caption and label properties override the
 * dialog's defaults only when non-empty. OracleObjectItemComparer orders identifier parts and
 * property values, ranking null and DBNull below everything else.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.AdoDotNet;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX
{
	
	// This is a UserControl designed to appear in the Connection Properties
	// dialog. It extends UserControl. It requires a Microsoft.VisualStudio.Data
	// reference. 
	// 
	// It contains a textbox to show the selected values, and a Button.
	//
	// This User Control will present the SelectedValues to the user as a
	// textbox.  Clicking the ellipsis button, will create a modal Dialog
	// with the SelectedValues and the AvailableValues.
	
	public class OracleSetPicker : UserControl
	{
		/// <summary>
		/// Container that owns the tooltip, so Dispose releases the tooltip together with the
		/// control.
		/// </summary>
		private IContainer components;
		private TextBox m_vSetValues; 
		private Button m_vSetPickerDialogButton; 
		private ToolTip m_vToolTip;

		/// <summary>
		/// Both arrays may be null, and their references are handed to the dialog as they are.
		/// </summary>
		private string[] m_vAvailableValues;
		private string[] m_vSelectedValues;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Lays out a 123-pixel read-only text box with a 20x20 button at x=123, so the control
		/// starts at 143x21. SetBoundsCore later resizes both children from the control's own
		/// bounds, and the button's Paint and Click handlers supply the ellipsis and the dialog.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			m_vSetValues = new System.Windows.Forms.TextBox();
			m_vSetPickerDialogButton = new System.Windows.Forms.Button();
			m_vToolTip = new System.Windows.Forms.ToolTip(components);
			SuspendLayout();

			m_vSetValues.BackColor = System.Drawing.SystemColors.Window;
			m_vSetValues.Location = new Point(0, 0);
			m_vSetValues.Name = "m_vSetValues";
			m_vSetValues.ReadOnly = true;
			m_vSetValues.RightToLeft = RightToLeft.No;
			m_vSetValues.ScrollBars = ScrollBars.Vertical;
			m_vSetValues.Size = new Size(123, 21);
			m_vSetValues.AutoSize = false;
			m_vSetValues.BorderStyle = BorderStyle.Fixed3D;
			m_vSetValues.TabIndex = 0;
			m_vSetValues.Text = "adi,aza,cal,mal"; 
			
			m_vSetPickerDialogButton.BackColor = System.Drawing.SystemColors.ControlLight;
			m_vSetPickerDialogButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))); 
			m_vSetPickerDialogButton.Location = new System.Drawing.Point(123, 0);
			m_vSetPickerDialogButton.Name = "m_vSetPickerDialogButton";
			m_vSetPickerDialogButton.Size = new System.Drawing.Size(20, 20);
			m_vSetPickerDialogButton.TabIndex = 1;
			m_vSetPickerDialogButton.UseVisualStyleBackColor = false;
			m_vSetPickerDialogButton.Paint += new PaintEventHandler(ProcessPaintListViewButton);
			m_vSetPickerDialogButton.Click += new System.EventHandler(ProcessShowSetPickerDialog);
			
			m_vToolTip.AutoPopDelay = 2000;
			m_vToolTip.InitialDelay = 500;
			m_vToolTip.ReshowDelay = 100;
			
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			BackColor = System.Drawing.SystemColors.Control;
			Controls.Add(m_vSetPickerDialogButton);
			Controls.Add(m_vSetValues);
			DoubleBuffered = true;
			Margin = new System.Windows.Forms.Padding(0);
			Name = "OracleSetPicker";
			Size = new System.Drawing.Size(123+20, 21);
			Load += new System.EventHandler(ProcessLoadControl);
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// An empty value leaves the dialog's own title in place, because
		/// ProcessShowSetPickerDialog copies only non-empty text.
		/// </summary>
		private string m_vSetPickerDialogCaption = String.Empty;
		
		//
		//	************************************************************
		//	Select Picker Dialog Caption Property
		//	************************************************************
		//
		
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
		
		/// <summary>
		/// An empty value keeps the dialog's default label for the available list.
		/// </summary>
		private string m_vAvailableElementsText = String.Empty;
		
		//
		//	************************************************************
		//	Available Elements Text Property
		//	************************************************************
		//
		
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
		
		/// <summary>
		/// An empty value keeps the dialog's default label for the selected list.
		/// </summary>
		private string m_vSelectedElementsText = String.Empty;
		
		//
		//	************************************************************
		//	Selected Elements Text Property
		//	************************************************************
		//
		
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
		

		
		//	************************************************************
		//	Public Method
		//	************************************************************
		//		
		
		public OracleSetPicker()
		{
			InitializeComponent();
		}
		
		
		
		//	************************************************************
		//	Event Handler
		//	************************************************************
		//		
		
		private void ProcessShowSetPickerDialog(Object sender, EventArgs e)
		{

			// A new dialog is built on each click, so nothing carries over between openings except
			// the two arrays passed in.
			OracleSetPickerDialog dialog = new OracleSetPickerDialog();
			
			dialog.AvailableElements = m_vAvailableValues; 
			dialog.SelectedElements = m_vSelectedValues;
			
			// Each text is applied only when it is non-null and non-empty; otherwise the dialog
			// keeps its defaults.
			if (m_vSetPickerDialogCaption != null && m_vSetPickerDialogCaption.Length != 0)
			{
				dialog.Text = m_vSetPickerDialogCaption;
			}
			if (m_vAvailableElementsText != null && m_vAvailableElementsText.Length != 0)
			{
				dialog.m_vAvailableElementsLabel.Text = m_vAvailableElementsText;
			}
			if (m_vSelectedElementsText != null && m_vSelectedElementsText.Length != 0)
			{
				dialog.m_vSelectedElementsLabel.Text = m_vSelectedElementsText;
			}
				
			dialog.ShowDialog();
			
			// Cancel or closing the dialog leaves SelectedValues, the text box and the tooltip
			// unchanged.
			if (dialog.DialogResult == DialogResult.OK)
			{
				// SelectedValues are updated to reflect the changes in the modal dialog.
				object[] selectedElements = dialog.SelectedElements;
				if (selectedElements == null)
				{
					SelectedValues = null;
				}
				else
				{
					// The dialog returns object[], which Array.Copy converts to a string[]; every
					// element must be a string or the copy throws. Assigning through the property
					// refreshes the display.
					string[] temp = new string[selectedElements.Length];
					Array.Copy(selectedElements, temp, selectedElements.Length);
					SelectedValues = temp;
				}
			}
		}
		
		/// <summary>
		/// Keeps the button square at the control's height and pinned to the right edge, with the
		/// text box filling the rest. For width 143 and height 21, the button becomes 21x21 at left
		/// 122 and the text box 122 wide.
		/// </summary>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			base.SetBoundsCore(x, y, width, height, specified);
			m_vSetPickerDialogButton.Width = m_vSetPickerDialogButton.Height = height;
			m_vSetValues.Width = width - m_vSetPickerDialogButton.Width;
			m_vSetPickerDialogButton.Left = width - m_vSetPickerDialogButton.Width;
			m_vSetValues.Height = height;
		}
		
		
		//	************************************************************
		//	Event Handler
		//	************************************************************
		//	
		
		private void ProcessLoadControl(object sender, EventArgs e)
		{
		}
		
		
		//	************************************************************
		//	Properties
		//	************************************************************
		//
		
		
		//	************************************************************
		//	Available Values Property
		//	************************************************************
		//
			
		public string[] AvailableValues 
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
		
		//	************************************************************
		//	Selected Values Property
		//	************************************************************
		//
			
		public string[] SelectedValues 
		{
			get 
			{
				return m_vSelectedValues;
			}
			
			set 
			{
				// Null and empty arrays both display as an empty string.
				m_vSelectedValues = value;
				
				// Update the display in the text box.
				string settings = String.Empty;
				if (m_vSelectedValues != null && m_vSelectedValues.Length != 0)
				{
					// For {"a","b"} the builder holds "a,b,", and dropping the last character
					// gives "a,b". The length check above guarantees there is a trailing comma to
					// remove.
					StringBuilder builder = new StringBuilder(256);
					foreach (string item in m_vSelectedValues)
					{
						builder.Append(item);
						builder.Append(',');
					}
					// Remove the last ','.
					builder.Length -= 1;
					settings = builder.ToString();
				}
				m_vSetValues.Text = settings;
				// The tooltip mirrors the full text, which can be wider than the box.
				m_vToolTip.SetToolTip(m_vSetValues, settings);
			}
		}
	
		//	************************************************************
		//	Paint on the Button
		//	************************************************************
		//
			
		private void ProcessPaintListViewButton(Object sender, PaintEventArgs e)
		{
			// Draws three 2x2 dots 4 pixels apart, starting 5 pixels left of centre and 8 pixels
			// above the bottom. On a 20x20 button they sit at x 5, 9 and 13 with y 12, and they
			// use GrayText when this control is disabled.
			Graphics g = e.Graphics;
			Rectangle rect = m_vSetPickerDialogButton.ClientRectangle;
			base.OnPaint(e);

			// Compute the location of the three dots.
			int left = rect.X + rect.Width / 2 - 5;
			int top = rect.Bottom - 8;
			Brush dotBrush = new SolidBrush(
				Enabled ? SystemColors.ControlText : SystemColors.GrayText);

			g.FillRectangle(dotBrush, left, top, 2, 2);
			g.FillRectangle(dotBrush, left + 4, top, 2, 2);
			g.FillRectangle(dotBrush, left + 8, top, 2, 2);

			dotBrush.Dispose();
		}
	}

	/// <summary>
	/// Orders values for object lookups: null and DBNull rank below any other value, values of the
	/// same type use IComparable, and values of different types always compare as 1.
	/// </summary>
	internal class OracleObjectItemComparer : AdoDotNetObjectItemComparer
	{
		public OracleObjectItemComparer(DataConnection conn) : base(conn)
		{
		}
        /// <summary>
        /// Compares the identifier element at identifierPart with value; typeName is checked for
        /// null but is not otherwise used. An index at or past the end raises
        /// ArgumentOutOfRangeException, while a negative index fails at the array access.
        /// </summary>
        public override int Compare(string typeName, object[] identifier, int identifierPart, object value)
        {
            if (typeName == null || identifier == null)
                throw new ArgumentNullException();

            if (identifierPart >= identifier.Length)
                throw new ArgumentOutOfRangeException();

            return CompareValues(identifier[identifierPart], value);
        }

        public override int Compare(string typeName, string propertyName, object value1, object value2)
        {
            if (typeName == null || propertyName == null)
                throw new ArgumentNullException();

            return CompareValues(value1, value2);
        }

        /// <summary>
        /// Values of the same type that lack IComparable return 0 when Equals holds and -1
        /// otherwise, so the result signals only equality. Values of different types return 1 in
        /// either argument order; an int 1 against a long 1 gives 1 both ways.
        /// </summary>
        protected static int CompareValues(object v1, object v2)
        {
            if ((v1 == null) || (System.DBNull.Value == v1))
            {
                if ((v2 == null) || (System.DBNull.Value == v2))
                    return 0; // Both null values are the same

                return -1;	  // v1==null < v2!=null
            }

            if ((v2 == null) || (System.DBNull.Value == v2))
                return 1; // v2==null < v1!=null

            if (object.ReferenceEquals(v1, v2))
                return 0; // Exact same object, must be equal

            if (v1.GetType() == v2.GetType())
            {
                // Types are the same

                IComparable c = v1 as IComparable;
                if (c != null)
                    return c.CompareTo(v2);

                return v1.Equals(v2) ? 0 : -1;
            }

            return 1; // Different types are always different
        }
    }
}
