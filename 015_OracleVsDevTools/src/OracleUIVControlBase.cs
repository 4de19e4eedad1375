using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.VisualStudio.Data.Core;

namespace Oracle.VsDevTools
{
   public class OracleUIVControlBase : System.Windows.Forms.UserControl
   {
      private System.ComponentModel.Container components;

      public static bool ProcessMnemonicImpl(Control that, char charCode)
      {
         try
         {
            // Depth-first search of the control tree; a popped match with IsActivated set leaves c
            // holding the control that answered the mnemonic.
            var s = new Stack(new[] { that });
            Control c = null;
            var IsActivated = false;
            while (s.Count > 0)
            {
               c = (Control)s.Pop();
               // could be a label or a button
               // but Chars in TabPages aren't triggering the mnemonic
               if (c is Label && ((Label)c).UseMnemonic
                   || c is ButtonBase
                   || c is TabPage)
               {
                  if (c.Visible && c.Enabled && Control.IsMnemonic(charCode, c.Text))
                  {
                     IsActivated = true;
                     break;
                  }
               }
               // A tab page that is not selected is not descended into, so mnemonics on hidden
               // tabs never fire, though the tab page's own text can still match above.
               if (c is TabPage
                  && c.Parent != null
                  && c.Parent is TabControl)
               {
                  var TabCtrl = (TabControl)c.Parent;
                  if (TabCtrl.SelectedTab != c)
                     continue; // Skip items in non-selected TabPage
               }
               foreach (Control c1 in c.Controls)
                  s.Push(c1);
            }
            // On a match, true is returned even if nothing receives focus, so the key is treated
            // as handled.
            if (IsActivated)
            {
               // if we got a label, its associated control will be below it in the
               // tabbing order
               if (c is Label)
                  c = that.GetNextControl(c, true);
               // if we found a label, check that it really is one, and not something else with the UseMnemonic property
               if (!(c is Label) && c.CanFocus)
               {
                  c.Focus();
                  // Focus comes first so the click or toggle happens on the control that now holds
                  // focus.
                  if (c is Button)
                     ((Button)c).PerformClick();
                  else if (c is CheckBox)
                     ((CheckBox)c).Checked = !((CheckBox)c).Checked;
                  else if (c is RadioButton)
                     ((RadioButton)c).PerformClick();
               }
               return true;
            }
         } catch (Exception ex)
         {
            // Any exception is logged and the mnemonic is reported as unhandled.
            OracleSVCDbg.WriteLine(ex);
         }
         return false;
      }

      #region component initialization

      public OracleUIVControlBase()
      {
         // This call is required by the Windows.Forms Designer.
         InitializeComponent();
      }

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
         this.Name = "OracleUIVControlBase";
      }

      #endregion
   }
}
