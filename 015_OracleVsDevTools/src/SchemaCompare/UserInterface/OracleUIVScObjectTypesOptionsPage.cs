/*
 * Hosts the Schema Compare object-type options page: a checked list of object types with Select
 * All and Clear All buttons, loaded from and saved to the registry. The list box adds one item per
 * entry of ObjectTypesStringsDictionary.ObjectTypesToDisplay and remembers each key's item index.
 * It then applies the stored checked state, and WriteValuesToRegistry later turns the checked
 * state back into one byte per SchemaCompareObjectTypes value. The list box refuses to uncheck its
 * last checked item. The page disables Select All once every item is checked and re-enables it
 * when one is unchecked, so two ItemCheck handlers act on each change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Oracle.VsDevTools.SchemaCompare.UserInterface;
using System.Windows.Forms.VisualStyles;


namespace Oracle.VsDevTools.SchemaCompare.UserInterface
{
    internal partial class OracleUIVScObjectTypesOptionsPage : UserControl
    {
        /// <summary>
        /// Used only for F1 help. It stays null with the parameterless constructor, which also does
        /// not hook HelpRequested.
        /// </summary>
        private OracleVSGPkg m_vsgPkg;
   
        // construct default page
        public OracleUIVScObjectTypesOptionsPage()
        {
            // InitializeComponent creates the list box, whose constructor already fills the items
            // and applies registry values before CustomInitializeComponent attaches the page's
            // handlers. That initial load therefore never changes the Select All button.
            InitializeComponent();
            CustomInitializeComponent();
        }

        internal OracleUIVScObjectTypesOptionsPage(OracleVSGPkg vsgpkg)
        {
            m_vsgPkg = vsgpkg;
            InitializeComponent();
            CustomInitializeComponent();

            // To support F1 help in Tools/Options page 
            this.HelpRequested += new HelpEventHandler(OnHelpRequested);
        }

        /// <summary>
        /// called only when user clicks F1 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="helpevent"></param>
        private void OnHelpRequested(object sender, HelpEventArgs helpevent)
        {
            try
            {
                // If the help service is unavailable the event stays unhandled and default
                // processing continues. An exception is logged and likewise leaves it unhandled.
                Microsoft.VisualStudio.VSHelp.Help vsHelp = m_vsgPkg.ServiceProvider.GetHelp();
                if (vsHelp != null)
                {
                    vsHelp.DisplayTopicFromF1Keyword("VS.ToolsOptionsPages.Oracle_Developer_Tools.Schema_Compare.Object_Types");
                    helpevent.Handled = true;
                }
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                helpevent.Handled = false;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVScObjectTypesOptionsPage.OnHelpRequested",
                    "Exception when launching F1 help for Object Types in Schema Compare Tools/Options page",0, e);
              
            }
        }


        /// <summary>
        /// Reloads the stored selection into the list, discarding checks the user has changed but
        /// not saved.
        /// </summary>
        internal void ReadValuesFromRegistry()
        {
            m_clbObjectTypes.ReadValuesFromRegistry();
        }

        internal void WriteValuesToRegistry()
        {
            try
            {
                // The list box yields a 0 or 1 entry for every object type. Any exception while
                // reading or writing is logged and swallowed, so the caller is not told of a
                // failed save.
                Dictionary<SchemaCompareObjectTypes, byte> allNodesValues = m_clbObjectTypes.ReadValuesFromTreeView();
                if (allNodesValues != null)
                {
                    OracleSVCCfg.WriteSCToolsOptionsObjectTypesValues(allNodesValues);
                }
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVScObjectTypesOptionsPage.ReadValusFromRegistry",
                    "Exception in constructor", 0, e);
            }
        }


        #region "Private methods"

        /// <summary>
        /// The page's ItemCheck handler is added after the list box's own, so it sees NewValue
        /// after the last-item guard may have set it back to Checked. Resource strings replace the
        /// designer texts.
        /// </summary>
        private void CustomInitializeComponent()
        {
            m_clbObjectTypes.ItemCheck += new ItemCheckEventHandler(ObjectTypes_ItemCheck);
            OracleUIVHelper.RegisterControlsForTooTip(Controls, null);
            m_btnClearAll.Click += new EventHandler(ClearAll_Click);
            m_btnSelectAll.Click += new EventHandler(SelectAll_Click);

            // read strings from resource
            m_lblScOT.Text = OracleSVCRes.GetString(OracleRESStr.MsgToolsOptiosPageSelObjectTypes);
            m_parentGrpBox.Text =  OracleSVCRes.GetString(OracleRESStr.TitleToolsOptiosPageSelObjectTypes);
            m_btnSelectAll.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionSelectAll);
            m_btnClearAll.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionClearAll) ;

        }

        /// <summary>
        /// SetItemChecked raises ItemCheck only for items that change. The explicit disable covers
        /// the case where everything was already checked and no event fired.
        /// </summary>
        private void SelectAll_Click(object sender, EventArgs e)
        {
            m_clbObjectTypes.SetUnsetAllNodes(true);
            m_btnSelectAll.Enabled = false;

        }

        /// <summary>
        /// The message is shown before clearing because clearing keeps one item checked, as
        /// SetUnsetAllNodes arranges.
        /// </summary>
        private void ClearAll_Click(object sender, EventArgs e)
        {
            // show messagebox
            OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.OracleSchemaCompare), OracleSVCRes.GetString(OracleRESStr.MessageSelectOneObjectType),
                                                  MessageBoxIcon.Asterisk, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);

            m_clbObjectTypes.SetUnsetAllNodes(false);
        }

        /// <summary>
        /// ItemCheck fires before the change is applied, so CheckedIndices does not yet include the
        /// item being checked; hence the +1. For example, with 12 items and 11 checked, checking
        /// the twelfth gives 11 + 1 = 12 and disables Select All.
        /// </summary>
        private void ObjectTypes_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if ((e.NewValue == CheckState.Unchecked) && (m_btnSelectAll.Enabled == false))
            {
                m_btnSelectAll.Enabled = true;
            }
            else
            {
                if (e.NewValue == CheckState.Checked)
                {
                    int nSelectedItems = m_clbObjectTypes.CheckedIndices.Count + 1;
                    if (nSelectedItems == m_clbObjectTypes.Items.Count)
                    {
                        m_btnSelectAll.Enabled = false;
                    }
                }
            }
        }

        #endregion
    }



    #region "CheckedListBox for Object types"

    /// <summary>
    ///  All Object Types in CheckListBox
    /// </summary>
    internal class OracleUIVScObjectTypesCheckedListBox : CheckedListBox
    {
        /// <summary>
        /// Maps each ObjectTypesToDisplay key to the index Items.Add returned. The enum-based
        /// methods look items up by SchemaCompareObjectTypes.ToString(), so a key that does not
        /// equal an enum name makes those lookups throw KeyNotFoundException.
        /// </summary>
        Dictionary<string, int> m_allObjectTypesIndexValues;

        public OracleUIVScObjectTypesCheckedListBox()
        {
            ItemCheck += new ItemCheckEventHandler(OracleUIVScObjectTypesCheckedListBox_ItemCheck);

            m_allObjectTypesIndexValues = new Dictionary<string, int>();
            // Items and the index map must exist before registry values can be applied, which is
            // why these two calls run in this order.
            CreateTreeViewNodes();
            ReadValuesFromRegistry();
       
        }

        /// <summary>
        /// Because ItemCheck precedes the change, a count of one with this item currently checked
        /// means it is the only checked item. Setting NewValue back to Checked cancels the uncheck,
        /// whether it comes from a click or from SetItemChecked.
        /// </summary>
        private void OracleUIVScObjectTypesCheckedListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // prevents the user from unselecting the last checked item.
            if ((CheckedItems.Count == 1) && (e.CurrentValue == CheckState.Checked) &&
                (e.NewValue == CheckState.Unchecked))
            {
                e.NewValue = CheckState.Checked;
                // show messagebox
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.OracleSchemaCompare), OracleSVCRes.GetString(OracleRESStr.MessageSelectOneObjectType),
                                                      MessageBoxIcon.Asterisk, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
            }
        }

        internal void SetUnsetAllNodes(bool checkVal)
        {
            // Select All or Deselect All
            int tempItemInd = -1;

            // Keeps the first checked item, or checks item 0 if none is checked, so the last-item
            // guard never fires while the loop clears the rest.
            if ((checkVal == false) && (Items.Count > 0))
            {
                // set the first item checked
                tempItemInd = (CheckedIndices.Count > 0) ? CheckedIndices[0] : 0;
                SetItemChecked(tempItemInd, true);
            }

            // Example: with 5 items and items 1 and 3 checked, clearing keeps item 1 and unchecks
            // 0, 2, 3 and 4, so the guard never sees a lone item being removed. Selecting all
            // skips items already checked, so only unchecked items raise ItemCheck.
            for (int ii = 0; ii < Items.Count; ii++)
            {
                if (checkVal && CheckedIndices.Contains(ii))
                {
                    continue;
                }

                if (!checkVal)
                {
                    if (tempItemInd == ii)
                    {
                        continue;
                    }
                }

                SetItemChecked(ii, checkVal);
            }

        }


        /// <summary>
        /// Create tree view with Object Types
        /// </summary>
        internal void CreateTreeViewNodes()
        {
            // Exceptions here are shown to the user in a message box rather than written to the
            // activity log.
            try
            {
                CheckOnClick = true;
                Items.Clear();

                ObjectTypesStringsDictionary objectCatalogDictionary = new ObjectTypesStringsDictionary();
                int indVal;
                foreach (string key in objectCatalogDictionary.ObjectTypesToDisplay.Keys)
                {
                    indVal = Items.Add(objectCatalogDictionary.ObjectTypesToDisplay[key]);
                    m_allObjectTypesIndexValues.Add(key, indVal);
                }
                
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Set the values in view , read from registry
        /// </summary>
        internal void ReadValuesFromRegistry()
        {
            // All checks are applied before any uncheck, so the last-item guard cannot stop an
            // uncheck while a wanted item is still waiting to be checked. If the stored set has
            // nothing checked, the guard leaves one item checked. A missing key in the stored
            // values or the index map throws, and the catch logs it, keeping the changes made so
            // far.
            try
            {
                Dictionary<SchemaCompareObjectTypes, byte> allObjectTypeValues = OracleSVCCfg.ReadSCToolsOptionsObjectTypesValues();

                List<SchemaCompareObjectTypes> itemsToUnCheck = new List<SchemaCompareObjectTypes>();

                foreach (SchemaCompareObjectTypes singleObjCatType in Enum.GetValues(typeof(SchemaCompareObjectTypes)))
                {
                    if (allObjectTypeValues[singleObjCatType] == 1)
                    {
                        SetItemChecked(m_allObjectTypesIndexValues[singleObjCatType.ToString()], true);
                    }
                    else
                    {
                        itemsToUnCheck.Add(singleObjCatType);
                    }
                }

                foreach (SchemaCompareObjectTypes singleObjCatType in itemsToUnCheck)
                {
                    SetItemChecked(m_allObjectTypesIndexValues[singleObjCatType.ToString()], false);
                }
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVScObjectTypesOptionsPage.ReadValusFromRegistry", 
                    "Exception in constructor",0, e);
            }
        }

        /// <summary>
        /// Reads all the selected object types name 
        /// </summary>
        /// <returns>List with all selected object type names</returns>
        internal Dictionary<SchemaCompareObjectTypes, string> GetSelectedObjectTypes()
        {
            // Only the keys carry meaning; every value is null. A null index map yields an empty
            // dictionary.
            Dictionary<SchemaCompareObjectTypes, string> returnDic = new Dictionary<SchemaCompareObjectTypes, string>();
            if (m_allObjectTypesIndexValues == null)
            {
                return returnDic;
            }
            foreach (SchemaCompareObjectTypes singleObjCatType in Enum.GetValues(typeof(SchemaCompareObjectTypes)))
            {
                if (CheckedIndices.Contains(m_allObjectTypesIndexValues[singleObjCatType.ToString()]))
                {
                    returnDic.Add(singleObjCatType, null);
                }
            }
            return returnDic;
        }

        /// <summary>
        /// Sets the tree view node values
        /// </summary>
        internal void SetTreeviewNodeValues(Dictionary<SchemaCompareObjectTypes, string> allTvNodes)
        {
            // A null argument leaves the list unchanged. Otherwise a type counts as selected if it
            // is present as a key, and checks are applied before unchecks for the same reason as
            // in ReadValuesFromRegistry.
            if (allTvNodes == null)
            {
                return;
            }

            List<SchemaCompareObjectTypes> itemsToUnCheck = new List<SchemaCompareObjectTypes>();

            foreach (SchemaCompareObjectTypes singleObjCatType in Enum.GetValues(typeof(SchemaCompareObjectTypes)))
            {
                if (allTvNodes.ContainsKey(singleObjCatType))
                {
                    SetItemChecked(m_allObjectTypesIndexValues[singleObjCatType.ToString()], true);
                }
                else
                {
                    itemsToUnCheck.Add(singleObjCatType);
                }
            }

            foreach (SchemaCompareObjectTypes singleObjCatType in itemsToUnCheck)
            {
                SetItemChecked(m_allObjectTypesIndexValues[singleObjCatType.ToString()], false);
            }
  
        }

        /// <summary>
        /// Reads the values from tree view
        /// </summary>
        internal Dictionary<SchemaCompareObjectTypes, byte> ReadValuesFromTreeView()
        {

            // Fills an entry for every enum value, 1 for checked and 0 otherwise. This is the
            // shape ReadValuesFromRegistry expects when it indexes the stored values by each enum
            // value.
            Dictionary<SchemaCompareObjectTypes, byte> returnDic = new Dictionary<SchemaCompareObjectTypes, byte>();
            foreach (SchemaCompareObjectTypes singleObjCatType in Enum.GetValues(typeof(SchemaCompareObjectTypes)))
            {
                returnDic[singleObjCatType] = CheckedIndices.Contains(m_allObjectTypesIndexValues[singleObjCatType.ToString()]) ? (byte)1 : (byte)0;
            }
          
            return returnDic;
        }

    }
    
    #endregion
}
