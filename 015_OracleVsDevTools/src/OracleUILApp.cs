/*
 * Gives WPF dialog controls tooltips that show their own text, formatted by
 * OracleUIVToolTip.FormatTextForToolTip. OracleUIVWPFToolTip takes the dialog's child enumerator,
 * looks only at the first child, and if that is a Grid binds the ToolTip of each TextBox and
 * ComboBox directly in it, and of the cells of each bound DataGrid column, to the element's own
 * Text through OracleUIVWPFToolTipConverter. Because the bindings track Text, the tooltip follows
 * later edits without further calls.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Collections;
using System.Collections.Generic;

namespace Oracle.VsDevTools
{
    //------------------------------------------------------------------
    //Class OracleUIVWPFToolTip
    //------------------------------------------------------------------
    internal class OracleUIVWPFToolTip
    {
        #region INITIALIZATION
        /// <summary>
        /// Only one MoveNext call is made: an empty enumerator, or a first child that is not a
        /// Grid, leaves every control without a tooltip, and later children are never examined.
        /// </summary>
        public OracleUIVWPFToolTip(IEnumerator windowChildren)
        {
            if (windowChildren.MoveNext())
            {
                //------------------------------------------------------
                //The first child will be a grid control
                //------------------------------------------------------
                Grid gridControls = windowChildren.Current as Grid;
                if (gridControls != null)
                {
                    //--------------------------------------------------
                    //Children of gridControls are the controls we
                    //expected in the dialog box
                    //--------------------------------------------------
                    UIElementCollection children = gridControls.Children;
                    AttachEventHandlers(children);
                }
            }
        }
        #endregion

        //==============================================================
        //Private Fucntions
        //==============================================================

        //--------------------------------------------------------------
        //AttachEventHandlers
        //--------------------------------------------------------------
        private void AttachEventHandlers(UIElementCollection controls)
        {
            // Only direct children of the grid are visited; controls inside nested panels are not
            // reached, and element types other than TextBox, ComboBox and DataGrid are ignored.
            foreach (UIElement element in controls)
            {
                if (element is System.Windows.Controls.TextBox)
                {
                    System.Windows.Controls.TextBox textBox = element as System.Windows.Controls.TextBox;
                    // RelativeSource.Self makes the binding read Text from the same control whose
                    // ToolTip it sets, and each control gets its own converter instance.
                    Binding binding = new Binding("Text");
                    binding.RelativeSource = System.Windows.Data.RelativeSource.Self;
                    binding.Converter = new OracleUIVWPFToolTipConverter();
                    textBox.SetBinding(TextBox.ToolTipProperty, binding);
                }
                else if (element is System.Windows.Controls.ComboBox)
                {
                    System.Windows.Controls.ComboBox comboBox = element as System.Windows.Controls.ComboBox;
                    Binding binding = new Binding("Text");
                    binding.RelativeSource = System.Windows.Data.RelativeSource.Self;
                    binding.Converter = new OracleUIVWPFToolTipConverter();
                    comboBox.SetBinding(ComboBox.ToolTipProperty, binding);
                }
                else if (element is System.Windows.Controls.DataGrid)
                {
                    System.Windows.Controls.DataGrid dataGrid = element as System.Windows.Controls.DataGrid;
                    // Each column's cell TextBlock gets its own tooltip style. Only columns that
                    // are a DataGridBoundColumn get the style; a template column is skipped.
                    foreach (System.Windows.Controls.DataGridColumn column in dataGrid.Columns)
                    {
                        Style textStyle = new Style(typeof(TextBlock));
                        Binding binding = new Binding("Text");
                        binding.RelativeSource = System.Windows.Data.RelativeSource.Self;
                        binding.Converter = new OracleUIVWPFToolTipConverter();
                        // The setter puts the tooltip binding on every TextBlock the column
                        // styles, so each cell's tooltip shows that cell's own text.
                        Setter setter = new Setter(TextBlock.ToolTipProperty, binding);
                        textStyle.Setters.Add(setter);
                        DataGridBoundColumn boundColumn = column as DataGridBoundColumn;
                        // Assigning ElementStyle replaces any element style the column already
                        // had.
                        if (boundColumn != null)
                            boundColumn.ElementStyle = textStyle;
                    }
                }

            }

        }
    }

    //------------------------------------------------------------------
    //OracleUIVWPFToolTipConverter
    //------------------------------------------------------------------
    [ValueConversion(typeof(string), typeof(object))]
    internal class OracleUIVWPFToolTipConverter : IValueConverter
    {
        #region INTERFACE METHODS

        #region IValueConverter members
        //-------------------------------------------------------------
        //IValueConverter.Convert
        //-------------------------------------------------------------
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast accepts null, which is passed on to FormatTextForToolTip; any non-string
            // value makes the cast throw InvalidCastException.
            String val = (String)value;
            String formattedStr = OracleUIVToolTip.FormatTextForToolTip(val);
            return formattedStr;
        }
        //-------------------------------------------------------------
        //IValueConverter.ConvertBack
        //-------------------------------------------------------------
        public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            // Any input converts back to an empty string.
            return string.Empty;
        }
        #endregion
        #endregion
    }
}
