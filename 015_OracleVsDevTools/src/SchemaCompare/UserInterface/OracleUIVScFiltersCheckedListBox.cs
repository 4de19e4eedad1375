/*
 * A checked list box offering four comparison result filters. Its initial checks are loaded from
 * the stored tool options, and its current checks are returned as a map from filter to byte. Items
 * are located by their localized text, so adding items and reading checks must use the same
 * resource strings. The ItemCheck handler keeps at least one filter checked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Oracle.VsDevTools.SchemaCompare;

namespace Oracle.VsDevTools.SchemaCompare.UserInterface
{
    /// <summary>
    /// Derived Class: Checked ListBox for Filtering Options
    /// </summary>
    /// <remarks>
    /// This list box displays the Filtering options to be applied. This is displayed in the operation Navigation page of the Schema Compare Dialog.
    /// </remarks>
    internal class OracleUIVScFiltersCheckedListBox : CheckedListBox
    {
        public OracleUIVScFiltersCheckedListBox()
        {
            // Items must exist before the stored values are applied, because
            // ReadValuesFromRegistry finds them by text. The handler is attached last so that
            // loading the values cannot trigger the one-filter guard.
            InitializeFiltersList();
            ReadValuesFromRegistry();
            ItemCheck += new ItemCheckEventHandler(OnCheckListFilters_ItemCheck);
        }

        internal void InitializeFiltersList()
        {
            CheckOnClick = true;
            Items.Add(OracleSVCRes.GetString(OracleRESStr.DifferentObjects));
            Items.Add(OracleSVCRes.GetString(OracleRESStr.IdenticalObjects));
            Items.Add(OracleSVCRes.GetString(OracleRESStr.LblOnlyInSource));
            Items.Add(OracleSVCRes.GetString(OracleRESStr.LblOnlyInTarget));
        }

        /// <summary>
        /// Getting the filtering options values from Registry
        /// </summary>
        /// <remarks>
        /// This method is used to set the entries in the CheckedListBox with the values found in registry
        /// </remarks>
        
        internal void ReadValuesFromRegistry()
        {
            // A stored value of 1 checks an item and any other value unchecks it. A null result
            // leaves the default unchecked state. Any exception, such as a missing key, is logged,
            // and items not yet set keep their current state.
            try
            {

                Dictionary<SchemaCompareFilters, byte> filters = OracleSVCCfg.ReadSCToolsOptionsFiltersValues();

                if (filters != null)
                {
                    SetItemChecked(Items.IndexOf(OracleSVCRes.GetString(OracleRESStr.DifferentObjects)),
                        filters[SchemaCompareFilters.DifferentObject] == 1);
                    SetItemChecked(Items.IndexOf(OracleSVCRes.GetString(OracleRESStr.LblOnlyInSource)),
                        filters[SchemaCompareFilters.OnlyInSource] == 1);
                    SetItemChecked(Items.IndexOf(OracleSVCRes.GetString(OracleRESStr.LblOnlyInTarget)),
                        filters[SchemaCompareFilters.OnlyInTarget] == 1);
                    SetItemChecked(Items.IndexOf(OracleSVCRes.GetString(OracleRESStr.IdenticalObjects)),
                        filters[SchemaCompareFilters.IdenticalObject] == 1);
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVScFiltersHelper.ReadValuesFromRegistry", "Exception in reading values from registry", 0, ex);
            }
        }

        /// <summary>
        /// The reverse of the read: each filter gets 1 when its item is checked and 0 otherwise, so
        /// all four keys are always present.
        /// </summary>
        internal Dictionary<SchemaCompareFilters, byte> GetValuesFromCheckedListBox()
        {
            Dictionary<SchemaCompareFilters, byte> filters = new Dictionary<SchemaCompareFilters, byte>();
            filters[SchemaCompareFilters.DifferentObject] = (CheckedIndices.Contains(Items.IndexOf(OracleSVCRes.GetString(OracleRESStr.DifferentObjects))))? (byte)1 : (byte)0;
            filters[SchemaCompareFilters.IdenticalObject] = (CheckedIndices.Contains(Items.IndexOf(OracleSVCRes.GetString(OracleRESStr.IdenticalObjects)))) ? (byte)1 : (byte)0;
            filters[SchemaCompareFilters.OnlyInTarget] = (CheckedIndices.Contains(Items.IndexOf(OracleSVCRes.GetString(OracleRESStr.LblOnlyInTarget)))) ? (byte)1 : (byte)0;
            filters[SchemaCompareFilters.OnlyInSource] = (CheckedIndices.Contains(Items.IndexOf(OracleSVCRes.GetString(OracleRESStr.LblOnlyInSource)))) ? (byte)1 : (byte)0;
            return filters;
        }

        private void OnCheckListFilters_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the change takes effect, so a count of 1 together with a
            // checked-to-unchecked transition means the last checked item is being cleared. For
            // example, with only Different Objects checked, unchecking it is reverted and a
            // message says a filter must stay selected.
            if ((CheckedItems.Count == 1) && (e.CurrentValue == CheckState.Checked) && (e.NewValue == CheckState.Unchecked))
            {
                e.NewValue = CheckState.Checked;
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.OracleSchemaCompare), OracleSVCRes.GetString(OracleRESStr.MessageSelectOneFilter), MessageBoxIcon.Asterisk, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
            }
        }
    }
}
