/*
 * Builds the table design view. It gives the designer's controls their captions from resource
 * strings, then wires each editable control to a controller bound to a column of the document
 * data's DataSet. Table-level editors go into m_genControllers. Column, constraint and index
 * editors are added with AddDetails to a grid controller (m_cColMaster, m_cConMaster,
 * m_cIdxMaster), and that grid shows a sorted DataView. DependsOn calls link editors to the
 * controls they rely on, for example precision to data type. Once every controller exists, the
 * constructor walks the control tree to collect controls, grids and tagged controllers, hooks the
 * view's Closing and Activated events, refreshes, lays out, prefetches data and registers grid
 * tooltips; a new relational table also gets its first column.
 */
#region Using Directives

using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Package;
using Microsoft.VisualStudio.Debugger.Interop;
using Oracle.VsDevTools;
using Oracle.Management.Omo;

#endregion


namespace Oracle.VsDevTools
{
    /// <summary>
    /// Table design view definition.
    /// </summary>
    public partial class OracleUIVTabDesDocView : OracleUIVDesDocViewBase
    {
        #region Construction

        /// <summary>
        /// Constructor...
        /// </summary>
        /// <param name="tdDocData"> Associated table design document data. </param>
        /// <param name="tabPageToSelect"> Tab page to select. </param>
        /// <param name="objNameToSelect"> Name of the object to select. </param>
        public OracleUIVTabDesDocView(OracleUILTabDesDocData tdDocData,
                                      OracleUILTabDesDocData.DisplayTabPage tabPageToSelect,
                                      string objNameToSelect)
            : base(tdDocData)
        {
            // Layout is suspended for the whole caption pass, so the many Text and Image
            // assignments below do not each start a layout. The matching ResumeLayout comes right
            // after the last caption and before any controller or data view is created.
            this.SuspendLayout();

            // InitializeComponent, the Windows Forms designer method, runs before any control
            // field is used, because every statement below reads or sets properties on those
            // fields.
            InitializeComponent();
            // Tooltip timings are in milliseconds. A tip shows after 1 second of hovering and
            // stays for up to 5 seconds, and a neighbouring tip shows again after 0.5 seconds.
            m_toolTip = new ToolTip();
            m_toolTip.AutoPopDelay = 5000;
            m_toolTip.InitialDelay = 1000;
            m_toolTip.ReshowDelay = 500;
            // The last tooltip row and column start at -1, below any grid row or column index
            // (those start at 0), so no real cell can equal them before one has been stored.
            m_nLastToolTipRow = -1;
            m_nLastToolTipCol = -1;

            // Columns tab captions follow. Each label, group box, check box and button takes its
            // text from OracleSVCRes by resource key.
            m_tpCols.Text = OracleSVCRes.GetString(OracleRESStr.CaptionColumns);
            m_gbCol.Text = OracleSVCRes.GetString(OracleRESStr.CaptionColumnProperties);
            m_lColSem.Text = OracleSVCRes.GetString(OracleRESStr.CaptionLengthSemantic);
            m_lColSize2.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSize2);
            m_lColPrec.Text = OracleSVCRes.GetString(OracleRESStr.CaptionPrecision);
            m_lColScale.Text = OracleSVCRes.GetString(OracleRESStr.CaptionScale);
            // Precision, size, object type and seconds captions appear on more than one label
            // (m_lColPrec and m_lColPrec2, m_lColSize and m_lColSize2, and so on). The matching
            // editors further down are separate text boxes bound to one shared data column.
            m_lColPrec2.Text = OracleSVCRes.GetString(OracleRESStr.CaptionPrecision);
            m_lColSub.Text = OracleSVCRes.GetString(OracleRESStr.CaptionObjectType2);
            m_lColYear.Text = OracleSVCRes.GetString(OracleRESStr.CaptionYearPrecision);
            m_gbColDaySecPrec.Text = OracleSVCRes.GetString(OracleRESStr.CaptionPrecision2);
            m_lColSec.Text = OracleSVCRes.GetString(OracleRESStr.CaptionFracSec);
            m_lColDay.Text = OracleSVCRes.GetString(OracleRESStr.CaptionDay);
            m_lColSize.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSize2);
            m_lColSub2.Text = OracleSVCRes.GetString(OracleRESStr.CaptionObjectType2);
            m_lColSec2.Text = OracleSVCRes.GetString(OracleRESStr.CaptionPrecision);
            m_cColNotNull.Text = OracleSVCRes.GetString(OracleRESStr.CaptionNotNull);
            m_lColDefault.Text = OracleSVCRes.GetString(OracleRESStr.CaptionDefault);
            m_lColType.Text = OracleSVCRes.GetString(OracleRESStr.CaptionDataType);
            m_lColName.Text = OracleSVCRes.GetString(OracleRESStr.CaptionNameLabel2);
            m_lCols.Text = OracleSVCRes.GetString(OracleRESStr.CaptionColumns2);
            // The move up and move down buttons show arrow bitmaps centred on the button instead
            // of text; the remove and add buttons get text captions.
            m_bColMoveUp.Image = OracleSVCRes.GetBitmap(OracleRESBmp.UpArrow);
            m_bColMoveUp.ImageAlign = ContentAlignment.MiddleCenter;
            m_bColMoveDown.Image = OracleSVCRes.GetBitmap(OracleRESBmp.DownArrow);
            m_bColMoveDown.ImageAlign = ContentAlignment.MiddleCenter;
            m_bColRemove.Text = OracleSVCRes.GetString(OracleRESStr.CaptionRemove);
            m_bColAdd.Text = OracleSVCRes.GetString(OracleRESStr.CaptionAdd);

            // Indexes tab captions. The key-level buttons get the Add2/Remove2 captions and the
            // index-level buttons get plain Add/Remove, the same split the constraint key buttons
            // use.
            m_tpIdxs.Text = OracleSVCRes.GetString(OracleRESStr.CaptionIndexes);
            m_gbIdx.Text = OracleSVCRes.GetString(OracleRESStr.CaptionIndexProperties);
            m_bIdxKeyAdd.Text = OracleSVCRes.GetString(OracleRESStr.CaptionAdd2);
            m_bIdxKeyRem.Text = OracleSVCRes.GetString(OracleRESStr.CaptionRemove2);
            m_lIdxType.Text = OracleSVCRes.GetString(OracleRESStr.CaptionType);
            m_lIdxName.Text = OracleSVCRes.GetString(OracleRESStr.CaptionNameLabel2);
            m_cIdxReverse.Text = OracleSVCRes.GetString(OracleRESStr.CaptionReverse);
            m_cIdxUnique.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionUnique);
            m_lIdxKeys.Text = OracleSVCRes.GetString(OracleRESStr.CaptionIndexKeys);
            m_bIdxRem.Text = OracleSVCRes.GetString(OracleRESStr.CaptionRemove);
            m_bIdxAdd.Text = OracleSVCRes.GetString(OracleRESStr.CaptionAdd);
            m_lIdxs.Text = OracleSVCRes.GetString(OracleRESStr.CaptionIndexes2);

            m_tpCons.Text = OracleSVCRes.GetString(OracleRESStr.CaptionConstraints);
            m_gbCon.Text = OracleSVCRes.GetString(OracleRESStr.CaptionConstraintProperties);
            // Some labels append a colon to the resource text, so that text carries none of its
            // own: a resource text T is shown as "T:". Labels without the appended colon show the
            // resource text unchanged.
            m_lConPkeyUniqIndex.Text
                = OracleSVCRes.GetString(OracleRESStr.LblCaptionUsingIndex) + ":";
            m_bConPkeyUniqAdd.Text = OracleSVCRes.GetString(OracleRESStr.CaptionAdd2);
            m_bConPkeyUniqRem.Text = OracleSVCRes.GetString(OracleRESStr.CaptionRemove2);
            m_lConPkeyUniq.Text
                = OracleSVCRes.GetString(OracleRESStr.CaptionPrimaryKeyColumns);
            m_lConCheck.Text = OracleSVCRes.GetString(OracleRESStr.CaptionCondition);
            m_lConFkeyDel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionOnDelete) + ":";
            m_lConFkeyAssoc.Text = OracleSVCRes.GetString(OracleRESStr.CaptionAssociation);
            m_lConFkeyCon.Text = OracleSVCRes.GetString(OracleRESStr.CaptionConstraint);
            m_lConFkeyTab.Text = OracleSVCRes.GetString(OracleRESStr.CaptionTable);
            m_lConFkey.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSelectFkeyConstraint);
            m_lConInitially.Text = OracleSVCRes.GetString(OracleRESStr.CaptionExecution);
            m_cConDeferrable.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionDeferrable);
            m_cConEnabled.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionEnabled);
            m_cConValidate.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionValidate);
            // The constraint type combo box starts with fixed English text rather than a resource
            // string. Its controller, created in the Constraints region, has populating,
            // refreshing and committed handlers of its own.
            m_cbConType.Text = "Primary key";
            m_cConOIDPKBased.Text = OracleSVCRes.GetString(OracleRESStr.CaptionOIDPrimaryKey);
            m_lConType.Text = OracleSVCRes.GetString(OracleRESStr.CaptionType);
            m_lConName.Text = OracleSVCRes.GetString(OracleRESStr.CaptionNameLabel2);
            m_bConRem.Text = OracleSVCRes.GetString(OracleRESStr.CaptionRemove);
            m_bConAdd.Text = OracleSVCRes.GetString(OracleRESStr.CaptionAdd);
            m_lCons.Text = OracleSVCRes.GetString(OracleRESStr.CaptionConstraints2);

            // The Object tab caption comes from the resource table, but the XML tab caption comes
            // from the class's own XML member.
            m_tpObj.Text = OracleSVCRes.GetString(OracleRESStr.CaptionObject);

            m_tpXml.Text = OracleUIVTabDesDocView.XML;

            // These captions belong to the buttons of a separate unique-constraint key list; its
            // grid, m_dgConUniqCols, is among the grids registered for tooltips at the end.
            m_bConUniqRem.Text = OracleSVCRes.GetString(OracleRESStr.CaptionRemove2);
            m_bConUniqAdd.Text = OracleSVCRes.GetString(OracleRESStr.CaptionAdd);
            // General page captions: table type, schema name (with an appended colon) and table
            // name.
            m_lTabType.Text = OracleSVCRes.GetString(OracleRESStr.CaptionTableType);
            m_lTabSchName.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSchemaName2) + ":";
            m_lTabName.Text = OracleSVCRes.GetString(OracleRESStr.CaptionTableName);

            // The Storage tab page is taken out of the main tab control, so it is not shown, yet
            // its captions and controllers are still set up below. While it stays detached, the
            // control walk at the end of this constructor, which starts from this view and follows
            // Controls collections, cannot reach the storage controls. They are then missing from
            // m_allControls, m_allDataGrids and m_allControllers, though their controllers are
            // still in m_genControllers.
            m_tcMain.Controls.Remove(m_tpStorage);
            m_tpStorage.Text = OracleSVCRes.GetString(OracleRESStr.CaptionStorage);
            m_lColTypeNestedStoreAs.Text
                    = OracleSVCRes.GetString(OracleRESStr.LblCaptionNestedTabStoreAs);
            // Captions for object-related settings: nested table storage, create as REF, scope
            // table, column attribute, IS SCOPED, WITH ROWID, the two OID choices,
            // substitutability and the object type of an object table.
            m_cColCreateRef.Text = OracleSVCRes.GetString(OracleRESStr.CaptionCreateAsRef);
            m_cbConScopeTabName.Text = OracleSVCRes.GetString(OracleRESStr.CaptionColumnAttribute);
            m_lConRefColName.Text = OracleSVCRes.GetString(OracleRESStr.CaptionColumnAttribute);
            m_lConScopeTabName.Text = OracleSVCRes.GetString(OracleRESStr.CaptionScopeTable);
            m_rbConRefIsScoped.Text = OracleSVCRes.GetString(OracleRESStr.CaptionIsScoped);
            m_rbConRefWithRowid.Text = OracleSVCRes.GetString(OracleRESStr.CaptionWithRowid);
            m_rbIsOIDPrimaryKey.Text = OracleSVCRes.GetString(OracleRESStr.CaptionOIDPrimaryKey);
            m_rbIsOIDSystemGenerated.Text 
                    = OracleSVCRes.GetString(OracleRESStr.CaptionOIDSystemGenerated);
            m_cObjectSubstitutable.Text 
                    = OracleSVCRes.GetString(OracleRESStr.CaptionObjectSubstitutableAt);
            m_lObjectTabObjectType.Text
                    = OracleSVCRes.GetString(OracleRESStr.CaptionObjectTabObjectType);
            // Storage page captions. The value labels append a colon to the resource text, while
            // the group boxes and the two free list labels use it as it is.
            m_lList.Text = OracleSVCRes.GetString(OracleRESStr.CaptionStorageList);
            m_lListGroups.Text = OracleSVCRes.GetString(OracleRESStr.CaptionStorageListGroup);
            m_gbExt.Text = OracleSVCRes.GetString(OracleRESStr.CaptionStorageExtents);
            groupBox1.Text = OracleSVCRes.GetString(OracleRESStr.CaptionStorageOptions);
            m_lTablespace.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionTablespace) + ":";
            m_lPctFree.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionPctFree) + ":";
            m_lIniTrans.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionInitTrans) + ":";
            m_lPctUsed.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionPctUsed) + ":";
            m_lMaxTrans.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionMaxTrans) + ":";
            m_lInitialExt.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionInitial) + ":";
            m_lNextExt.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionNext) + ":";
            m_lMinExt.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionMin) + ":";
            m_lMaxExt.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionMax) + ":";
            m_lPctIncrease.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionPctIncrease) + ":";
            m_gbFreeLists.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionFreeLists);
            m_lBufferPool.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionBufferPool) + ":";
            m_lLogging.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionLogging) + ":";

            // Identity column captions for the check box and for the label of its property grid.
            m_cColIdentity.Text = OracleSVCRes.GetString(OracleRESStr.CaptionIdentityColumn);
            m_lIdentityColProperties.Text
                    = OracleSVCRes.GetString(OracleRESStr.CaptionIdentityColumnProperties);
            // XML captions come in two sets. The m_lXml/m_cbXml controls serve the table-level XML
            // tab and the m_lColXml/m_cbColXml controls serve an XMLType column. Each set has two
            // binary storage labels with the same caption, one for each storage panel.
            m_lXmlStoreAs.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionStoreAs);
            m_cbXmlUseSchema.Text = OracleSVCRes.GetString(OracleRESStr.CaptionUseXMLSchema);
            m_lXmlSchemaOwner.Text = OracleSVCRes.GetString(OracleRESStr.CaptionXMLSchemaOwner);
            m_lXmlSchema.Text = OracleSVCRes.GetString(OracleRESStr.CaptionXMLSchemaName);
            m_lXmlRootElm.Text = OracleSVCRes.GetString(OracleRESStr.CaptionXMLSchemaRootElement);
            m_lXmlBinStorageNonSchema.Text 
                    = OracleSVCRes.GetString(OracleRESStr.CaptionBinStorageOptions);
            m_lXmlBinStorageUseSchema.Text 
                    = OracleSVCRes.GetString(OracleRESStr.CaptionBinStorageOptions);
            m_lColXmlStoreAs.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionStoreAs);
            m_cbColXmlUseSchema.Text = OracleSVCRes.GetString(OracleRESStr.CaptionUseXMLSchema);
            m_lColXmlSchemaOwner.Text
                    = OracleSVCRes.GetString(OracleRESStr.CaptionXMLSchemaOwner);
            m_lColXmlSchema.Text = OracleSVCRes.GetString(OracleRESStr.CaptionXMLSchemaName);
            m_lColXmlRootElm.Text 
                    = OracleSVCRes.GetString(OracleRESStr.CaptionXMLSchemaRootElement);
            m_lColXmlBinStorageNonSchema.Text 
                    = OracleSVCRes.GetString(OracleRESStr.CaptionBinStorageOptions);
            m_lColXmlBinStorageUseSchema.Text 
                    = OracleSVCRes.GetString(OracleRESStr.CaptionBinStorageOptions);

            // ResumeLayout with no argument resumes the layout suspended at the top of the
            // constructor and lays out the captions set so far.
            this.ResumeLayout();

            // Set view caption...
            ViewCaption = OracleSVCRes.GetString(OracleRESStr.CaptionDesign);

            // The document data is kept in m_tdDocData, and its DataSet supplies every table the
            // data views below read. A DataView reads its table's rows in place rather than
            // copying them, so changes to those tables show in the grids.
            m_tdDocData = tdDocData;
            DataSet ds = m_tdDocData.DataSet;

            // Create controller array list...
            m_genControllers = new ArrayList();

            // Create data views...
            m_dvGen = new DataView(ds.Tables[OracleUILTabDesDocData.GeneralTable],
                null, null, DataViewRowState.CurrentRows);

            #region Generation

            // Setup controllers on main page...
            m_cTabMain = new OracleUIVController(m_tcMain);
            // The main tab control gets both a controller (marked DontCommit, with a Refreshing
            // handler) and a direct SelectedIndexChanged handler.
            m_tcMain.SelectedIndexChanged += new EventHandler(OnTabMainSelectedTabChanged);
            m_cTabMain.Options = OracleUIVConOptions.DontCommit;
            m_cTabMain.Refreshing += new OracleUIVConRefreshEventHandler(OnTabMainRefreshing);
            // The tab controller is the first entry of m_genControllers, the list that gathers the
            // table-level controllers, as opposed to those added as grid details.
            m_genControllers.Add(m_cTabMain);

            // Schema...
            m_cbTabSchName.DropDownStyle = ComboBoxStyle.DropDownList;
            // The schema combo box is a DropDownList, so only listed entries can be chosen. Its
            // items come from OnTabSchNamePopulating, and the CbPopulateItemsOncePerEdit option is
            // shared with the other lookup combo boxes in this view.
            m_cbcTabSchName = new OracleUIVConComboBox(m_cbTabSchName, OracleUILTabDesDocData.SchemaColumn);
            m_cbcTabSchName.Options = OracleUIVConOptions.None
                                    | OracleUIVConOptions.CbPopulateItemsOncePerEdit
                                    | OracleUIVConOptions.None;
            m_cbcTabSchName.Populating
                    += new OracleUIVConComboBoxPopulatingEventHandler(OnTabSchNamePopulating);
            m_cbcTabSchName.Refreshing
                    += new OracleUIVConRefreshEventHandler(OnTabSchNameRefreshing);
            // The schema has a Committing handler in addition to Refreshing; like the table name,
            // its controller goes into m_genControllers.
            m_cbcTabSchName.Committing
                    += new OracleUIVConCommitEventHandler(OnTabSchNameCommitting);
            m_genControllers.Add(m_cbcTabSchName);

            // Table name...
            m_tbcTabName = new OracleUIVConTextBox(m_tbTabName,
                OracleUILTabDesDocData.NameColumn);
            // The table name binds NameColumn. The same constant binds the column, constraint and
            // index name editors further down, and what separates them is the list or grid master
            // each controller is registered with.
            m_tbcTabName.Refreshing += new OracleUIVConRefreshEventHandler(OnTabNameRefreshing);
            m_tbcTabName.Committing += new OracleUIVConCommitEventHandler(OnTabNameCommitting);
            m_genControllers.Add(m_tbcTabName);

            // Table type...
            m_tbcTabType = new OracleUIVConTextBox(m_tbTabType,
                OracleUILTabDesDocData.TabTypeColumn);
            // Table type carries DontCommit and, unlike name and schema, has only a Refreshing
            // handler and no Committing handler.
            m_tbcTabType.Options = OracleUIVConOptions.DontCommit;
            m_tbcTabType.Refreshing += new OracleUIVConRefreshEventHandler(OnTabTypeRefreshing);
            m_genControllers.Add(m_tbcTabType);

            #endregion

            #region Columns

            // Table columns...
            m_dvCols = new DataView(ds.Tables[OracleUILTabDesDocData.ColTable], null,
                OracleUILTabDesDocData.OrderColumn, DataViewRowState.CurrentRows);
            // The column list is a DataView over the column table with no row filter, sorted by
            // OrderColumn and holding current rows only, so deleted rows drop out. AllowNew =
            // false keeps the bound grid from showing an empty new-row line, and columns are added
            // through the Add button's Click handler.
            m_dvCols.AllowNew = false;

            // Setup table style for data grid...
            m_tsCols = new DataGridTableStyle();
            // A DataGrid applies the table style whose MappingName equals the bound table's name,
            // so this style maps to the column table. ReadOnly with sorting off means the grid
            // keeps the OrderColumn order and its cells are not edited in place; the property
            // controls beside it do the editing.
            m_tsCols.RowHeadersVisible = true;
            m_tsCols.MappingName = OracleUILTabDesDocData.ColTable;
            m_tsCols.AllowSorting = false;
            m_tsCols.ReadOnly = true;

            // Name...
            m_csColName = new OracleUIVDataGridReadOnlyColumnStyle();
            // The name column shows NameColumn through FormatIdentifier, the formatter shared by
            // the constraint and index name columns.
            m_csColName.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionName);
            m_csColName.MappingName = OracleUILTabDesDocData.NameColumn;
            m_csColName.FullRowSelect = true;
            m_csColName.FormatDisplay +=
                new OracleUIVDataGridColumnStyleConvertEventHandler(FormatIdentifier);
            m_tsCols.GridColumnStyles.Add(m_csColName);

            // Type...
            m_csColType = new OracleUIVDataGridReadOnlyColumnStyle();
            // The type column maps to a column given as the literal "DataType" rather than a
            // constant; the type combo box and the type panel controller bind the same literal.
            // OnColTypeFormatDisplay supplies the text shown in each cell.
            m_csColType.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionDataType2);
            m_csColType.MappingName = "DataType";
            m_csColType.FullRowSelect = true;
            m_csColType.WidthAdjustmentFactor = 20;
            m_csColType.FormatDisplay += new OracleUIVDataGridColumnStyleConvertEventHandler(OnColTypeFormatDisplay);
            m_tsCols.GridColumnStyles.Add(m_csColType);

            // Not Null...
            m_csColNotNull = new OracleUIVDataGridBoolColumnStyle();
            // Not Null uses the boolean column style and is read-only, matching the read-only
            // table style. Its width factor is -20, where the type column uses 20.
            m_csColNotNull.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionNotNull);
            m_csColNotNull.MappingName = OracleUILTabDesDocData.NotNullColumn;
            m_csColNotNull.FullRowSelect = true;
            m_csColNotNull.ReadOnly = true;
            m_csColNotNull.WidthAdjustmentFactor = -20;
            m_tsCols.GridColumnStyles.Add(m_csColNotNull);

            // Bind table style to data grid...
            m_dgCols.TableStyles.Add(m_tsCols);
            // The table style is added before the data source is set, so the grid binds with the
            // style already in place. The caption bar and navigation links are turned off.
            m_dgCols.DataSource = m_dvCols;
            m_dgCols.CaptionVisible = false;
            m_dgCols.AllowNavigation = false;

            // Setup data grid layout manager...
            m_lmDgCols = new OracleUIVDataGridLayoutMgr();
            // A layout manager sizes the grid's columns. AutoSizeThegridOnlyOnce is set for the
            // columns, constraints, indexes and index keys grids, but not for the primary key and
            // foreign key association grids.
            m_lmDgCols.AutosizeColumns = true;
            m_lmDgCols.AutoSizeThegridOnlyOnce = true;
            m_lmDgCols.DataGrid = m_dgCols;

            // Controller for data grid...
            m_cColMaster = new OracleUIVConDataGrid(m_dgCols);
            // This grid controller is the master for the column editors: each column controller
            // created from here to the end of the XML type region is added to it with AddDetails.
            // The master itself is marked DontCommit.
            m_cColMaster.Options = OracleUIVConOptions.None
                                      | OracleUIVConOptions.DontCommit;
            m_cColMaster.Refreshing += new OracleUIVConRefreshEventHandler(OnColMasterRefreshing);
            // Selection changes come straight from the grid's CurrencyManager PositionChanged
            // event, which fires when the current row of the bound list moves, for example when
            // the user clicks another row.
            m_cColMaster.CurrencyManager.PositionChanged
                += new EventHandler(ColumnsDataGridSelectionChanged);

            // Move down...
            m_cColMoveDown = new OracleUIVController(m_bColMoveDown);
            // Move down, move up and remove each get a controller that has no data column, is
            // marked DontCommit and is added as a detail, so it is refreshed with the other column
            // details. The button's Click handler is attached separately and does the move or
            // removal.
            m_cColMoveDown.Options = OracleUIVConOptions.DontCommit;
            m_cColMoveDown.Refreshing += new OracleUIVConRefreshEventHandler(OnColMoveDownRefreshing);
            m_bColMoveDown.Click += new EventHandler(OnColMoveDownClick);
            m_cColMaster.AddDetails(m_cColMoveDown);

            // Move up...
            m_cColMoveUp = new OracleUIVController(m_bColMoveUp);
            m_cColMoveUp.Options = OracleUIVConOptions.DontCommit;
            m_cColMoveUp.Refreshing += new OracleUIVConRefreshEventHandler(OnColMoveUpRefreshing);
            m_bColMoveUp.Click += new EventHandler(OnColMoveUpClick);
            m_cColMaster.AddDetails(m_cColMoveUp);

            // Remove...
            m_cColRem = new OracleUIVController(m_bColRemove);
            m_cColRem.Options = OracleUIVConOptions.DontCommit;
            m_cColRem.Refreshing += new OracleUIVConRefreshEventHandler(OnColRemRefreshing);
            m_bColRemove.Click += new EventHandler(OnColRemClick);
            m_cColMaster.AddDetails(m_cColRem);

            // Refreshed/refreshing handlers for details...
            m_cColMaster.RefreshingDetails += new EventHandler(OnColMasterRefreshingDetails);
            // RefreshingDetails and RefreshedDetails come before and after the master refreshes
            // its details; the constraint and index masters hook the same pair of events.
            m_cColMaster.RefreshedDetails += new EventHandler(OnColMasterRefreshedDetails);

            // Add column...
            m_bColAdd.Click += new EventHandler(OnColAddClick);

            // Column name...
            m_tbcColName = new OracleUIVConTextBox(m_tbColName, OracleUILTabDesDocData.NameColumn);
            // The column name editor has both Refreshing and Committing handlers.
            m_tbcColName.Refreshing +=
                    new OracleUIVConRefreshEventHandler(OnColNameRefreshing);
            m_tbcColName.Committing +=
                    new OracleUIVConCommitEventHandler(OnColNameCommitting);
            // Besides being a detail, the name editor declares a dependency on the grid master, as
            // the type combo box does below. Most other column editors depend on the type combo
            // box instead, and the default value editor depends on nothing.
            m_tbcColName.DependsOn(m_cColMaster);
            m_cColMaster.AddDetails(m_tbcColName);

            // Column type...
            m_cbColType.DropDownStyle = ComboBoxStyle.DropDown;
            // The type combo box is editable (DropDown) and bound to three columns at once: the
            // literal "DataType" column plus the user-defined type name and owner columns. It has
            // populating, refreshing, committing and committed handlers.
            m_cbcColType = new OracleUIVConComboBox(
                m_cbColType,
                "DataType",
                OracleUILTabDesDocData.UDTypeColumn,
                OracleUILTabDesDocData.UDTypeOwnerColumn);
            m_cbcColType.Options = OracleUIVConOptions.CbPopulateItemsOncePerEdit
                                    | OracleUIVConOptions.None
                                    | OracleUIVConOptions.None
                                    | OracleUIVConOptions.None
                                    | OracleUIVConOptions.None;

            m_cbcColType.Populating
                    += new OracleUIVConComboBoxPopulatingEventHandler(OnColTypePopulating);
            m_cbcColType.Refreshing
                    += new OracleUIVConRefreshEventHandler(OnColTypeRefreshing);
            m_cbcColType.Committing
                    += new OracleUIVConCommitEventHandler(OnColTypeCommitting);
            m_cbcColType.Committed
                    += new OracleUIVConCommitEventHandler(OnColTypeCommitted);
            m_cbcColType.DependsOn(m_cColMaster);
            m_cColMaster.AddDetails(m_cbcColType);

            // Column default value...
            m_tbcColDefault = new OracleUIVConTextBox(m_tbColDefault,
                OracleUILTabDesDocData.DefaultValueColumn);
            m_tbcColDefault.Refreshing
                    += new OracleUIVConRefreshEventHandler(OnColDefaultRefreshing);
            m_tbcColDefault.Committing
                    += new OracleUIVConCommitEventHandler(OnColDefaultCommitting);
            m_cColMaster.AddDetails(m_tbcColDefault);
            // The default value text box is capped at OracleUIVHelper.MaxInputVarSize characters.
            // TextBox.MaxLength limits typed and pasted input, not text assigned in code.
            m_tbColDefault.MaxLength = OracleUIVHelper.MaxInputVarSize;

            // Column not null...
            m_cbcColNotNull = new OracleUIVConCheckBox(m_cColNotNull, OracleUILTabDesDocData.NotNullColumn);
            // Not Null depends on the type combo box and has no handler of its own; Create As REF
            // also depends on it and adds a Refreshing handler.
            m_cbcColNotNull.DependsOn(m_cbcColType);
            m_cColMaster.AddDetails(m_cbcColNotNull);

            // Column REF...
            m_cbcColCreateRef = new OracleUIVConCheckBox(m_cColCreateRef, OracleUILTabDesDocData.CreateAsRefColumn);
            m_cbcColCreateRef.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnColCreateAsRefRefreshing);
            m_cbcColCreateRef.DependsOn(m_cbcColType);
            m_cColMaster.AddDetails(m_cbcColCreateRef);

            // Column type-dependent property panel...
            m_cColPanel = new OracleUIVController(m_dpcColType,
                "DataType",
                OracleUILTabDesDocData.UDTypeColumn,
                OracleUILTabDesDocData.UDTypeOwnerColumn);
            // The type-dependent panel controller binds the same three columns as the type combo
            // box, is marked DontCommit and also sets NullValueOk, which no other column-page
            // controller sets. It depends on the type combo box.
            m_cColPanel.Options = OracleUIVConOptions.DontCommit
                                | OracleUIVConOptions.NullValueOk;
            m_cColPanel.Refreshing += new OracleUIVConRefreshEventHandler(OnColPanelRefreshing);
            m_cColMaster.AddDetails(m_cColPanel);
            m_cColPanel.DependsOn(m_cbcColType);

            // Column scale...
            m_tbcColScale = new OracleUIVConTextBox(m_tbColScale, OracleUILTabDesDocData.ScaleColumn);
            // Scale, precision and the second precision box each have Refreshing, Committing and
            // Committed handlers, and the two precision boxes share one handler of each kind.
            m_tbcColScale.Refreshing
                    += new OracleUIVConRefreshEventHandler(OnColScaleRefreshing);
            m_tbcColScale.Committing
                    += new OracleUIVConCommitEventHandler(OnColScaleCommitting);
            m_tbcColScale.Committed
                    += new OracleUIVConCommitEventHandler(OnColScaleCommitted);
            m_cColMaster.AddDetails(m_tbcColScale);
            m_tbcColScale.DependsOn(m_cbcColType);

            // Column precision...
            m_tbcColPrec = new OracleUIVConTextBox(m_tbColPrec, OracleUILTabDesDocData.PrecisionColumn);
            m_tbcColPrec.Refreshing += new OracleUIVConRefreshEventHandler(OnColPrecRefreshing);
            m_tbcColPrec.Committing += new OracleUIVConCommitEventHandler(OnColPrecCommitting);
            m_tbcColPrec.Committed += new OracleUIVConCommitEventHandler(OnColPrecCommitted);
            m_cColMaster.AddDetails(m_tbcColPrec);
            m_tbcColPrec.DependsOn(m_cbcColType);

            // Column precision2...
            m_tbcColPrec2 = new OracleUIVConTextBox(m_tbColPrec2, OracleUILTabDesDocData.PrecisionColumn);
            m_tbcColPrec2.Refreshing += new OracleUIVConRefreshEventHandler(OnColPrecRefreshing);
            m_tbcColPrec2.Committing += new OracleUIVConCommitEventHandler(OnColPrecCommitting);
            m_tbcColPrec2.Committed += new OracleUIVConCommitEventHandler(OnColPrecCommitted);
            m_cColMaster.AddDetails(m_tbcColPrec2);
            // The second precision box depends on both the type and the scale, and the next line
            // makes scale depend on it in turn, so these two controllers depend on each other.
            // Scale also depends on the type (set just above).
            m_tbcColPrec2.DependsOn(m_cbcColType, m_tbcColScale);
            m_tbcColScale.DependsOn(m_tbcColPrec2);

            // Fractional seconds...
            m_tbcColSec = new OracleUIVConTextBox(m_tbColSec, OracleUILTabDesDocData.ScaleColumn);
            // Several boxes share one stored column. Precision, second precision, day and year are
            // all bound to PrecisionColumn; scale and both fractional seconds boxes to
            // ScaleColumn; both size boxes to LengthColumn. A value committed through any one box
            // is the value the others of its set read. Seconds, day, year and the two size boxes
            // have only Committing handlers, and each depends on the type combo box.
            m_tbcColSec.Committing += new OracleUIVConCommitEventHandler(OnColSecCommitting);
            m_cColMaster.AddDetails(m_tbcColSec);
            m_tbcColSec.DependsOn(m_cbcColType);

            // Fractional seconds (INTERVAL DAY TO SECOND)...
            m_tbcColSec2 = new OracleUIVConTextBox(m_tbColSec2, OracleUILTabDesDocData.ScaleColumn);
            m_tbcColSec2.Committing += new OracleUIVConCommitEventHandler(OnColSecCommitting);
            m_cColMaster.AddDetails(m_tbcColSec2);
            m_tbcColSec2.DependsOn(m_cbcColType);

            // Day...
            m_tbcColDay = new OracleUIVConTextBox(m_tbColDay, OracleUILTabDesDocData.PrecisionColumn);
            m_tbcColDay.Committing += new OracleUIVConCommitEventHandler(OnColDayCommitting);
            m_cColMaster.AddDetails(m_tbcColDay);
            m_tbcColDay.DependsOn(m_cbcColType);

            // Year...
            m_tbcColYear = new OracleUIVConTextBox(m_tbColYear,
                OracleUILTabDesDocData.PrecisionColumn);
            m_tbcColYear.Committing += new OracleUIVConCommitEventHandler(OnColYearCommitting);
            m_cColMaster.AddDetails(m_tbcColYear);
            m_tbcColYear.DependsOn(m_cbcColType);

            // Column size...
            m_tbcColSize = new OracleUIVConTextBox(m_tbColSize, OracleUILTabDesDocData.LengthColumn);
            m_tbcColSize.Committing += new OracleUIVConCommitEventHandler(OnColSizeCommitting);
            m_cColMaster.AddDetails(m_tbcColSize);
            m_tbcColSize.DependsOn(m_cbcColType);

            // Column size 2...
            m_tbcColSize2 = new OracleUIVConTextBox(m_tbColSize2, OracleUILTabDesDocData.LengthColumn);
            m_tbcColSize2.Committing += new OracleUIVConCommitEventHandler(OnColSizeCommitting);
            m_cColMaster.AddDetails(m_tbcColSize2);
            m_tbcColSize2.DependsOn(m_cbcColType);

            // Column semantics...
            m_cbColSem.DropDownStyle = ComboBoxStyle.DropDownList;
            // Length semantics is a fixed three-item DropDownList. The default entry's text comes
            // from a resource string while "Byte" and "Char" are literal, and each maps to its
            // LengthSemantics value. It depends on the type combo box.
            m_cbcColSem = new OracleUIVConComboBox(m_cbColSem,
                OracleUILTabDesDocData.LengthSemanticsColumn);
            m_cbcColSem.AddItem(OracleSVCRes.GetString(OracleRESStr.EnumLengthSemanticsDefault),
                LengthSemantics.Default);
            m_cbcColSem.AddItem("Byte", LengthSemantics.Byte);
            m_cbcColSem.AddItem("Char", LengthSemantics.Char);
            m_cColMaster.AddDetails(m_cbcColSem);
            m_cbcColSem.DependsOn(m_cbcColType);
            m_cbcColSem.Refreshing += new OracleUIVConRefreshEventHandler(OnLengthSemanticRefreshing);

            #endregion

            #region Identity Column

            // PopulateIdentityColumnGrid runs before the identity check box controller is created.
            // That controller is a column detail with a Refreshing handler and no DependsOn link.
            PopulateIdentityColumnGrid();

            m_cbcColIdentity = new OracleUIVConCheckBox(m_cColIdentity, 
                                            OracleUILTabDesDocData.IdentityColColumn);
            m_cbcColIdentity.Refreshing += new OracleUIVConRefreshEventHandler(OnIdentityColRefreshing);
            m_cColMaster.AddDetails(m_cbcColIdentity);

            #endregion

            #region XML Type Attributes ...

            // The XMLType column editors form a dependency chain: store as, then use schema, then
            // schema owner, schema and root element. Both binary storage lists and the use-schema
            // binary panel depend on store as, and the table panel depends on both use schema and
            // store as.
            m_cbColXmlStoreAs.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cbcColXmlStoreAs = new OracleUIVConComboBox(m_cbColXmlStoreAs,
                                      OracleUILTabDesDocData.StoreAsColumn);
            m_cbcColXmlStoreAs.AddItem(OracleSVCRes.GetString(OracleRESStr.EnumSpecialTypeStoreAsCLOB), SpecialTypeStoreAs.CLOB);
            m_cbcColXmlStoreAs.AddItem(OracleSVCRes.GetString(OracleRESStr.EnumSpecialTypeStoreAsObjectRelational), SpecialTypeStoreAs.Objectrelational);
            // Binary storage is offered only when the connection's DBVersion is at least Ora11g;
            // on an older version this list holds two items, CLOB and object-relational.
            if ((m_tdDocData != null) &&
                (m_tdDocData.ConnCtx.UILConn.DBVersion >= DatabaseVersion.Ora11g))
            {
                m_cbcColXmlStoreAs.AddItem(OracleSVCRes.GetString(OracleRESStr.EnumSpecialTypeStoreAsBinary), SpecialTypeStoreAs.Binary);
            }
            m_cColMaster.AddDetails(m_cbcColXmlStoreAs);
            // OnXmlStoreAsRefreshing and OnXmlStoreAsCommitted also serve the table-level store-as
            // combo box in the XML Attribute region, so they are called for two different
            // controllers. The same sharing holds for the use-schema handlers, the schema owner
            // refresh and commit handlers, all schema handlers, the root element handlers and the
            // two binary storage refresh handlers.
            m_cbcColXmlStoreAs.Refreshing += new OracleUIVConRefreshEventHandler(OnXmlStoreAsRefreshing);
            m_cbcColXmlStoreAs.Committed += new OracleUIVConCommitEventHandler(OnXmlStoreAsCommitted);
            m_cbcColXmlStoreAs.DependsOn(m_cbcColType);

            m_cbcColXmlUseSchema = new OracleUIVConCheckBox(m_cbColXmlUseSchema,
                                        OracleUILTabDesDocData.XmlUseSchemaColumn);
            m_cbcColXmlUseSchema.Committed += new OracleUIVConCommitEventHandler(OnXmlUseSchemaCommitted);
            m_cbcColXmlUseSchema.Refreshing += new OracleUIVConRefreshEventHandler(OnXmlUseSchemaRefreshing);
            m_cbcColXmlUseSchema.DependsOn(m_cbcColXmlStoreAs);
            m_cColMaster.AddDetails(m_cbcColXmlUseSchema);

            m_cbColXmlSchemaOwner.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cbcColXmlSchemaOwner = new OracleUIVConComboBox(m_cbColXmlSchemaOwner,
                                               OracleUILTabDesDocData.XmlSchemaOwnerColumn);
            // Schema owner is a DropDownList filled per edit. It has a column-specific populating
            // handler, OnColXmlSchemaOwnerPopulating, where the table-level box uses
            // OnXmlSchemaOwnerPopulating.
            m_cbcColXmlSchemaOwner.Options = OracleUIVConOptions.None |
                                             OracleUIVConOptions.None |
                                             OracleUIVConOptions.CbPopulateItemsOncePerEdit;
            m_cbcColXmlSchemaOwner.Populating +=
                new OracleUIVConComboBoxPopulatingEventHandler(OnColXmlSchemaOwnerPopulating);
            m_cbcColXmlSchemaOwner.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnXmlSchemaOwnerRefreshing);
            m_cbcColXmlSchemaOwner.Committed +=
                new OracleUIVConCommitEventHandler(OnXmlSchemaOwnerCommitted);
            m_cbcColXmlSchemaOwner.DependsOn(m_cbcColXmlUseSchema);
            m_cColMaster.AddDetails(m_cbcColXmlSchemaOwner);

            // The schema combo box uses normal drawing and raises OracleUIVHComboBox's
            // DropdownItemSelected event; XmlSchemaComboBox_DropdownItemSelected handles that
            // event for this box and for the table-level schema box.
            m_cbColXmlSchema.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cbColXmlSchema.DrawMode = DrawMode.Normal;
            m_cbColXmlSchema.DropdownItemSelected += new OracleUIVHComboBox.DropdownItemSelectedEventHandler(
                XmlSchemaComboBox_DropdownItemSelected);

            m_cbcColXmlSchema = new OracleUIVConComboBox(m_cbColXmlSchema,
                                        OracleUILTabDesDocData.XmlSchemaColumn);
            m_cbcColXmlSchema.Options = OracleUIVConOptions.CbPopulateItemsOncePerEdit |
                                        OracleUIVConOptions.None         |
                                        OracleUIVConOptions.None    |
                                        OracleUIVConOptions.None |
                                        OracleUIVConOptions.None;
            m_cbcColXmlSchema.Populating +=
                new OracleUIVConComboBoxPopulatingEventHandler(OnXmlSchPopulating);
            m_cbcColXmlSchema.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnXmlSchRefreshing);
            m_cbcColXmlSchema.Committed +=
                new OracleUIVConCommitEventHandler(OnXmlSchCommitted);
            m_cColMaster.AddDetails(m_cbcColXmlSchema);
            m_cbcColXmlSchema.DependsOn(m_cbcColXmlSchemaOwner);

            // The root element combo box sets the Complete option instead of
            // CbPopulateItemsOncePerEdit. No DropDownStyle is assigned here, so it keeps the style
            // from InitializeComponent.
            m_cbcColXmlRootElm = new OracleUIVConComboBox(m_cbColXmlRootElm,
                                        OracleUILTabDesDocData.XmlRootElementColumn);
            m_cbcColXmlRootElm.Options = OracleUIVConOptions.None |
                                         OracleUIVConOptions.None |
                                         OracleUIVConOptions.Complete |
                                         OracleUIVConOptions.None |
                                         OracleUIVConOptions.None;
            m_cbcColXmlRootElm.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnXmlRootElmRefreshing);
            m_cbcColXmlRootElm.Populating +=
                new OracleUIVConComboBoxPopulatingEventHandler(OnXmlRootElmPopulating);
            m_cColMaster.AddDetails(m_cbcColXmlRootElm);
            m_cbcColXmlRootElm.DependsOn(m_cbcColXmlSchema);

            m_cbColXmlBinStorageNonSchema.DropDownStyle = ComboBoxStyle.DropDownList;
            // Two binary storage combo boxes bind the same BinaryStorageOptionsColumn. The
            // non-schema list offers four options (none, any schema, non-schema, all) and the
            // use-schema list only two (none, non-schema); each has its own Refreshing handler.
            m_cbcColXmlBinStorageNonSchema = new OracleUIVConComboBox(m_cbColXmlBinStorageNonSchema,
                                                       OracleUILTabDesDocData.BinaryStorageOptionsColumn);
            m_cbcColXmlBinStorageNonSchema.AddItem(OracleSVCRes.GetString(OracleRESStr.BinStoreOptionsNone), BinaryStorageOptions.None);
            m_cbcColXmlBinStorageNonSchema.AddItem(OracleSVCRes.GetString(OracleRESStr.BinStoreOptionsAllowAnySchema), BinaryStorageOptions.AllowAnySchema);
            m_cbcColXmlBinStorageNonSchema.AddItem(OracleSVCRes.GetString(OracleRESStr.BinStoreOptionsAllowNonSchema), BinaryStorageOptions.AllowNonSchema);
            m_cbcColXmlBinStorageNonSchema.AddItem(OracleSVCRes.GetString(OracleRESStr.BinStoreOptionsAllowAll), BinaryStorageOptions.AllowAll);
            m_cbcColXmlBinStorageNonSchema.Refreshing += new OracleUIVConRefreshEventHandler(
                                                                OnXmlBinStorageNonSchemaRefreshing);
            m_cbcColXmlBinStorageNonSchema.DependsOn(m_cbcColXmlStoreAs);
            m_cColMaster.AddDetails(m_cbcColXmlBinStorageNonSchema);

            m_cbColXmlBinStorageUseSchema.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cbcColXmlBinStorageUseSchema = new OracleUIVConComboBox(m_cbColXmlBinStorageUseSchema,
                                                       OracleUILTabDesDocData.BinaryStorageOptionsColumn);
            m_cbcColXmlBinStorageUseSchema.AddItem(OracleSVCRes.GetString(OracleRESStr.BinStoreOptionsNone), BinaryStorageOptions.None);
            m_cbcColXmlBinStorageUseSchema.AddItem(OracleSVCRes.GetString(OracleRESStr.BinStoreOptionsAllowNonSchema), BinaryStorageOptions.AllowNonSchema);
            m_cbcColXmlBinStorageUseSchema.Refreshing += new OracleUIVConRefreshEventHandler(
                                                                OnXmlBinStorageUseSchemaRefreshing);
            m_cbcColXmlBinStorageUseSchema.DependsOn(m_cbcColXmlStoreAs);
            m_cColMaster.AddDetails(m_cbcColXmlBinStorageUseSchema);

            // The XML table panel controller is bound to the use-schema column and has a
            // column-specific Refreshing handler. The use-schema binary panel below is bound to
            // store as and has no handler; both are column details.
            m_cColXmlTabPanel = new OracleUIVController(m_dpColXmlTabContnr,
                                         OracleUILTabDesDocData.XmlUseSchemaColumn);
            m_cColXmlTabPanel.Refreshing += new OracleUIVConRefreshEventHandler(
                                                OnColXmlTablePanelRefreshing);
            m_cColMaster.AddDetails(m_cColXmlTabPanel);
            m_cColXmlTabPanel.DependsOn(m_cbcColXmlUseSchema);
            m_cColXmlTabPanel.DependsOn(m_cbcColXmlStoreAs);

            m_dpcColXmlTabUseSchBinPanel = new OracleUIVController(m_dpColXmlTabUseSchBinContnr,
                                                    OracleUILTabDesDocData.StoreAsColumn);
            m_cColMaster.AddDetails(m_dpcColXmlTabUseSchBinPanel);
            m_dpcColXmlTabUseSchBinPanel.DependsOn(m_cbcColXmlStoreAs);

            #endregion

            #region Constraints

            // Table constraints...
            m_dvCons = new DataView(ds.Tables[OracleUILTabDesDocData.ConTable], null,
               OracleUILTabDesDocData.IdColumn, DataViewRowState.CurrentRows);
            // Constraints use a DataView over the constraint table sorted by IdColumn, holding
            // current rows only and with no new-row line.
            m_dvCons.AllowNew = false;

            // Setup table style for data grid...
            m_tsCons = new DataGridTableStyle();
            // Unlike the column and index table styles, the constraint table style does not set
            // ReadOnly.
            m_tsCons.RowHeadersVisible = true;
            m_tsCons.MappingName = OracleUILTabDesDocData.ConTable;
            m_tsCons.AllowSorting = false;

            // Name...
            m_csConName = new OracleUIVDataGridReadOnlyColumnStyle();
            m_csConName.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionName);
            m_csConName.MappingName = OracleUILTabDesDocData.NameColumn;
            m_csConName.FullRowSelect = true;
            m_csConName.FormatDisplay +=
                new OracleUIVDataGridColumnStyleConvertEventHandler(FormatIdentifier);
            m_tsCons.GridColumnStyles.Add(m_csConName);

            // Type...
            m_csConType = new OracleUIVDataGridReadOnlyColumnStyle();
            // The type column shows TypeColumn through OnConTypeFormatDisplay; the type combo box
            // and the constraint panel controller bind the same column.
            m_csConType.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionType2);
            m_csConType.MappingName = OracleUILTabDesDocData.TypeColumn;
            m_csConType.FullRowSelect = true;
            m_csConType.FormatDisplay += new OracleUIVDataGridColumnStyleConvertEventHandler(OnConTypeFormatDisplay);
            m_tsCons.GridColumnStyles.Add(m_csConType);

            // Bind table style to data grid...
            m_dgCons.TableStyles.Add(m_tsCons);
            // As with the columns grid, the style is added before binding. The caption and
            // navigation settings used on the columns grid are not repeated here.
            m_dgCons.DataSource = m_dvCons;

            // Setup data grid layout manager...
            m_lmDgCon = new OracleUIVDataGridLayoutMgr();
            m_lmDgCon.AutosizeColumns = true;
            m_lmDgCon.AutoSizeThegridOnlyOnce = true;
            m_lmDgCon.DataGrid = m_dgCons;

            // Controller for data grid...
            m_cConMaster = new OracleUIVConDataGrid(m_dgCons);
            // The constraint master is hooked through its own PositionChanged event, where the
            // column master used its CurrencyManager's event, and it gets Refreshing plus both
            // detail refresh events.
            m_cConMaster.Options = OracleUIVConOptions.None
                            | OracleUIVConOptions.DontCommit;
            m_cConMaster.PositionChanged += new EventHandler(OnConPositionChanged);
            m_cConMaster.Refreshing += new OracleUIVConRefreshEventHandler(OnConMasterRefreshing);
            m_cConMaster.RefreshingDetails += new EventHandler(OnConMasterRefreshingDetails);
            m_cConMaster.RefreshedDetails += new EventHandler(OnConMasterRefreshedDetails);

            // Remove...
            m_cConRem = new OracleUIVController(m_bConRem);
            // Remove gets a DontCommit detail controller with a Refreshing handler. Add below has
            // only a Click handler and no controller.
            m_cConRem.Options = OracleUIVConOptions.DontCommit;
            m_cConRem.Refreshing += new OracleUIVConRefreshEventHandler(OnConRemRefreshing);
            m_bConRem.Click += new EventHandler(OnConRemClick);
            m_cConMaster.AddDetails(m_cConRem);

            // Add...
            m_bConAdd.Click += new EventHandler(OnConAddClick);

            // Name...
            m_tbcConName = new OracleUIVConTextBox(m_tbConName,
                            OracleUILTabDesDocData.NameColumn);
            m_tbcConName.Refreshing
                    += new OracleUIVConRefreshEventHandler(OnConNameRefreshing);
            m_tbcConName.Committing
                    += new OracleUIVConCommitEventHandler(OnConNameCommitting);
            // Name and type both declare a dependency on the constraint master itself.
            m_tbcConName.DependsOn(m_cConMaster);
            m_cConMaster.AddDetails(m_tbcConName);

            // Type...
            m_cbConType.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cbcConType = new OracleUIVConComboBox(m_cbConType, OracleUILTabDesDocData.TypeColumn);
            // Constraint type is a DropDownList filled by OnConTypePopulating, with a Committed
            // handler. Most constraint-specific editors below depend on it: the panel, key text,
            // key add button, using index, foreign key fields, on delete and check condition.
            m_cbcConType.Options = OracleUIVConOptions.CbPopulateItemsOncePerEdit;
            m_cbcConType.Populating
                    += new OracleUIVConComboBoxPopulatingEventHandler(OnConTypePopulating);
            m_cbcConType.Refreshing
                    += new OracleUIVConRefreshEventHandler(OnConTypeRefreshing);
            m_cbcConType.Committed
                    += new OracleUIVConCommitEventHandler(OnConTypeCommitted);
            m_cbcConType.DependsOn(m_cConMaster);
            m_cConMaster.AddDetails(m_cbcConType);

            // Enabled...
            m_cbcConEnabled = new OracleUIVConCheckBox(m_cConEnabled,
                OracleUILTabDesDocData.EnabledColumn);
            // Enabled, deferrable and validate are check boxes. Validate depends on enabled,
            // initially depends on deferrable, and the using index combo box later depends on
            // enabled too.
            m_cbcConEnabled.Committed +=
                new OracleUIVConCommitEventHandler(OnConEnabledCommitted);
            m_cConMaster.AddDetails(m_cbcConEnabled);

            // Deferrable...
            m_cbcConDeferrable = new OracleUIVConCheckBox(m_cConDeferrable,
                OracleUILTabDesDocData.DeferrableColumn);
            m_cbcConDeferrable.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnConDeferrableRefreshing);
            m_cbcConDeferrable.Committed +=
                new OracleUIVConCommitEventHandler(OnConDeferrableCommitted);
            m_cConMaster.AddDetails(m_cbcConDeferrable);

            // Validated...
            m_cbcConValidate = new OracleUIVConCheckBox(m_cConValidate,
                OracleUILTabDesDocData.ValidatedColumn);
            m_cConMaster.AddDetails(m_cbcConValidate);
            m_cbcConValidate.DependsOn(m_cbcConEnabled);

            // Initially...
            m_cbConInitially.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cbcConInitially = new OracleUIVConComboBox(m_cbConInitially,
                OracleUILTabDesDocData.InitiallyColumn);
            // Initially offers immediate and deferred, both from resource strings, mapped to
            // ConstraintInitialState values.
            m_cbcConInitially.AddItem(OracleSVCRes.GetString(OracleRESStr.CaptionConstExecutionImmediate), ConstraintInitialState.Immediate);
            m_cbcConInitially.AddItem(OracleSVCRes.GetString(OracleRESStr.CaptionConstExecutionDeferred), ConstraintInitialState.Deferred);
            m_cbcConInitially.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnConInitiallyRefreshing);
            m_cConMaster.AddDetails(m_cbcConInitially);
            m_cbcConInitially.DependsOn(m_cbcConDeferrable);

            // Panel controller...
            m_cConPanel = new OracleUIVController(m_dpcConType, OracleUILTabDesDocData.TypeColumn);
            m_cConPanel.Options = OracleUIVConOptions.DontCommit;
            m_cConPanel.Options = OracleUIVConOptions.NullValueOk;
            // The constraint panel controller binds TypeColumn, has a Refreshing handler and
            // depends on the type combo box.
            m_cConPanel.Refreshing += new OracleUIVConRefreshEventHandler(OnConPanelRefreshing);
            m_cConMaster.AddDetails(m_cConPanel);
            m_cConPanel.DependsOn(m_cbcConType);

            #endregion

            #region Constraint.PK|Unique

            // Columns...
            m_dvConCols = new DataView(m_tdDocData.DataSet.Tables[OracleUILTabDesDocData.CnColTable], null,
                OracleUILTabDesDocData.OrderColumn, DataViewRowState.CurrentRows);
            // Primary key and unique key columns come from the constraint column table, sorted by
            // OrderColumn. This one DataView is the data source of both the key grid and the
            // foreign key association grid, so both grids show the same rows, and within one
            // binding context they share its current position.
            m_dvConCols.AllowNew = false;

            // Setup table style for data grid...
            m_tsConPkeyUniqCols = new DataGridTableStyle();
            m_tsConPkeyUniqCols.RowHeadersVisible = true;
            m_tsConPkeyUniqCols.MappingName = OracleUILTabDesDocData.CnColTable;
            m_tsConPkeyUniqCols.AllowSorting = false;
            // Column headers are hidden on this grid, so the Key header text set below does not
            // appear.
            m_tsConPkeyUniqCols.ColumnHeadersVisible = false;

            // Name...
            m_csConColPkeyUniqName = new OracleUIVDataGridComboBoxColumnStyle();
            m_csConColPkeyUniqName.FormatDisplay +=
                new OracleUIVDataGridColumnStyleConvertEventHandler(OnConColFormatDisplay);
            m_csConColPkeyUniqName.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionKey);
            m_csConColPkeyUniqName.MappingName = "ColumnId";
            m_csConColPkeyUniqName.FullRowSelect = true;
            m_tsConPkeyUniqCols.GridColumnStyles.Add(m_csConColPkeyUniqName);
            // The key cell is edited through an editable combo box hosted by the column style. Its
            // controller binds the literal "ColumnId" column and ExpressionColumn.
            m_csConColPkeyUniqName.CbEditControl.DropDownStyle = ComboBoxStyle.DropDown;
            m_csConColPkeyUniqName.CbEditControl.Name = "m_csConColPkeyUniqName.CbEditControl";
            m_cbcConColPkeyUniqName = new OracleUIVConComboBox(m_csConColPkeyUniqName, "ColumnId", OracleUILTabDesDocData.ExpressionColumn);
            m_cbcConColPkeyUniqName.Options = OracleUIVConOptions.CbPopulateItemsOncePerEdit
                                              | OracleUIVConOptions.None
                                              | OracleUIVConOptions.None
                                              | OracleUIVConOptions.None
                                              | OracleUIVConOptions.None;
            // The key combo box is not added to any master. It sits on the column style with its
            // own populating handler and shares OnConColRefreshing and OnConColCommitting with the
            // foreign key local column combo box; OnConColCommitted is used only here.
            m_cbcConColPkeyUniqName.Populating
                += new OracleUIVConComboBoxPopulatingEventHandler(OnConColPkeyUniqNamePopulating);
            m_cbcConColPkeyUniqName.Refreshing
                    += new OracleUIVConRefreshEventHandler(OnConColRefreshing);
            m_cbcConColPkeyUniqName.Committing
                    += new OracleUIVConCommitEventHandler(OnConColCommitting);
            m_cbcConColPkeyUniqName.Committed
                    += new OracleUIVConCommitEventHandler(OnConColCommitted);

            // Bind table style to data grid...
            m_dgConPkeyUniqCols.TableStyles.Add(m_tsConPkeyUniqCols);
            // SizeColumnsToFit is called after the style is added but before the data source is
            // set.
            OracleUIVHelper.SizeColumnsToFit(m_dgConPkeyUniqCols, m_tsConPkeyUniqCols);
            m_dgConPkeyUniqCols.DataSource = m_dvConCols;
            m_dgConPkeyUniqCols.CaptionVisible = false;
            m_dgConPkeyUniqCols.AllowNavigation = false;

            // Controller for data grid...
            m_cConPkeyUniqCols = new OracleUIVConDataGrid(m_dgConPkeyUniqCols);
            // The key grid controller is a detail of the constraint master. The key remove button
            // below is a detail of this grid controller instead, which nests it one level deeper,
            // under the selected key row of the selected constraint.
            m_cConPkeyUniqCols.Options = OracleUIVConOptions.DontCommit;
            m_cConPkeyUniqCols.Refreshing
                    += new OracleUIVConRefreshEventHandler(OnConPkeyUniqColsRefreshing);
            m_cConMaster.AddDetails(m_cConPkeyUniqCols);

            // Setup data grid layout manager...
            m_lmDgConPkeyUniqCols = new OracleUIVDataGridLayoutMgr();
            m_lmDgConPkeyUniqCols.AutosizeColumns = true;
            m_lmDgConPkeyUniqCols.DataGrid = m_dgConPkeyUniqCols;
            m_lmDgConPkeyUniqCols.SetRowHeight(4);

            // Text...
            m_cConPkeyUniqText = new OracleUIVController(m_lConPkeyUniq, OracleUILTabDesDocData.TypeColumn);
            // A controller on the key caption label, bound to TypeColumn and depending on the type
            // combo box, gives that label a Refreshing handler of its own.
            m_cConPkeyUniqText.Options = OracleUIVConOptions.DontCommit;
            m_cConPkeyUniqText.Refreshing
                    += new OracleUIVConRefreshEventHandler(OnConPkeyUniqTextRefreshing);
            m_cConMaster.AddDetails(m_cConPkeyUniqText);
            m_cConPkeyUniqText.DependsOn(m_cbcConType);

            // Add...
            m_cConPkeyUniqColAdd = new OracleUIVController(m_bConPkeyUniqAdd, OracleUILTabDesDocData.CreateColumn);
            // Add and remove are both bound to CreateColumn. Add is a detail of the constraint
            // master and depends on the type; remove is a detail of the key grid controller.
            m_cConPkeyUniqColAdd.Refreshing
                    += new OracleUIVConRefreshEventHandler(OnConPkeyUniqColAddRefreshing);
            m_cConMaster.AddDetails(m_cConPkeyUniqColAdd);
            m_cConPkeyUniqColAdd.Options = OracleUIVConOptions.DontCommit;
            m_bConPkeyUniqAdd.Click += new EventHandler(OnConPkeyUniqAddClick);
            m_cConPkeyUniqColAdd.DependsOn(m_cbcConType);

            // Remove...
            m_cConPkeyUniqColRem = new OracleUIVController(m_bConPkeyUniqRem, OracleUILTabDesDocData.CreateColumn);
            m_cConPkeyUniqColRem.Options = OracleUIVConOptions.DontCommit;
            m_cConPkeyUniqColRem.Refreshing
                    += new OracleUIVConRefreshEventHandler(OnConPkeyUniqColRemRefreshing);
            m_cConPkeyUniqCols.AddDetails(m_cConPkeyUniqColRem);
            m_bConPkeyUniqRem.Click += new EventHandler(OnConPkeyUniqColRemClick);

            // Using index...
            m_cbConPkeyUniqIndex.DropDownStyle = ComboBoxStyle.DropDownList;
            // Using index is a DropDownList bound to UsingIndexIdColumn, filled by
            // OnConPkeyUniqIndexPopulating, and it depends on both the type and the enabled check
            // box.
            m_cbcConPkeyUniqIndex = new OracleUIVConComboBox(m_cbConPkeyUniqIndex, OracleUILTabDesDocData.UsingIndexIdColumn);
            m_cbcConPkeyUniqIndex.Options = OracleUIVConOptions.CbPopulateItemsOncePerEdit;
            m_cbcConPkeyUniqIndex.Populating
                    += new OracleUIVConComboBoxPopulatingEventHandler(OnConPkeyUniqIndexPopulating);
            m_cbcConPkeyUniqIndex.Refreshing += new OracleUIVConRefreshEventHandler(OnConPkeyUniqIndexRefreshing);
            m_cConMaster.AddDetails(m_cbcConPkeyUniqIndex);
            m_cbcConPkeyUniqIndex.DependsOn(m_cbcConType, m_cbcConEnabled);

            #endregion

            #region Constraint.FK

            // Table combo box...
            m_cbConFkeyTab.DropDownStyle = ComboBoxStyle.DropDown;
            // The referenced table combo box is editable and bound to three columns: table, owner
            // and the self-reference flag. It depends on the constraint type and on the general
            // page's table name and schema controllers, the only constraint detail tied to
            // table-level controllers.
            m_cbcConFkeyTab = new OracleUIVConComboBox(m_cbConFkeyTab,
                OracleUILTabDesDocData.FkeyTableColumn,
                OracleUILTabDesDocData.FkeyTableOwnerColumn,
                OracleUILTabDesDocData.FkeyIsSelfRefColumn);
            m_cbcConFkeyTab.Options = OracleUIVConOptions.CbPopulateItemsOncePerEdit
                                    | OracleUIVConOptions.None
                                    | OracleUIVConOptions.None
                                    | OracleUIVConOptions.None
                                    | OracleUIVConOptions.None;

            m_cbcConFkeyTab.Populating
                    += new OracleUIVConComboBoxPopulatingEventHandler(OnConFkeyTabPopulating);
            m_cbcConFkeyTab.Refreshing
                    += new OracleUIVConRefreshEventHandler(OnConFkeyTabRefreshing);
            m_cbcConFkeyTab.Committing
                    += new OracleUIVConCommitEventHandler(OnConFkeyTabCommitting);
            m_cbcConFkeyTab.Committed
                    += new OracleUIVConCommitEventHandler(OnConFkeyTabCommitted);
            m_cConMaster.AddDetails(m_cbcConFkeyTab);
            m_cbcConFkeyTab.DependsOn(m_cbcConType, m_tbcTabName, m_cbcTabSchName);

            // Constraint combo box...
            m_cbConFkeyCon.DropDownStyle = ComboBoxStyle.DropDown;
            // The referenced constraint combo box binds constraint name and id, and it depends on
            // the type and on the referenced table.
            m_cbcConFkeyCon = new OracleUIVConComboBox(m_cbConFkeyCon,
                                     OracleUILTabDesDocData.FkeyConstraintNameColumn,
                                     OracleUILTabDesDocData.FkeyConstraintIdColumn);
            m_cbcConFkeyCon.Options = OracleUIVConOptions.CbPopulateItemsOncePerEdit
                                    | OracleUIVConOptions.None
                                    | OracleUIVConOptions.None
                                    | OracleUIVConOptions.None
                                    | OracleUIVConOptions.None;

            m_cbcConFkeyCon.Populating
                    += new OracleUIVConComboBoxPopulatingEventHandler(OnConFkeyConPopulating);
            m_cbcConFkeyCon.Refreshing
                    += new OracleUIVConRefreshEventHandler(OnConFkeyConRefreshing);
            m_cbcConFkeyCon.Committing
                    += new OracleUIVConCommitEventHandler(OnConFkeyConCommitting);
            m_cbcConFkeyCon.Committed
                    += new OracleUIVConCommitEventHandler(OnConFkeyConCommitted);
            m_cConMaster.AddDetails(m_cbcConFkeyCon);
            m_cbcConFkeyCon.DependsOn(m_cbcConType, m_cbcConFkeyTab);

            // Setup table style...
            m_tsConFkeyAssoc = new DataGridTableStyle();
            // The association grid uses a second table style mapped to the same constraint column
            // table, with headers hidden. It has a read-only referenced column (literal
            // "FkeyColumn") followed by a combo box local column ("ColumnId").
            m_tsConFkeyAssoc.RowHeadersVisible = true;
            m_tsConFkeyAssoc.MappingName = OracleUILTabDesDocData.CnColTable;
            m_tsConFkeyAssoc.AllowSorting = false;
            m_tsConFkeyAssoc.ColumnHeadersVisible = false;

            // Referenced column...
            m_csConFkeyAssoc = new OracleUIVDataGridReadOnlyColumnStyle();
            m_csConFkeyAssoc.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionReferencedColumn);
            m_csConFkeyAssoc.MappingName = "FkeyColumn";
            m_csConFkeyAssoc.FullRowSelect = true;
            m_csConFkeyAssoc.FormatDisplay +=
                new OracleUIVDataGridColumnStyleConvertEventHandler(OnConFkeyRefColFormatDisplay);
            m_tsConFkeyAssoc.GridColumnStyles.Add(m_csConFkeyAssoc);

            // Name...
            m_csConColFkeyLocalCol = new OracleUIVDataGridComboBoxColumnStyle();
            m_csConColFkeyLocalCol.FormatDisplay +=
                new OracleUIVDataGridColumnStyleConvertEventHandler(OnConColFormatDisplay);
            m_csConColFkeyLocalCol.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionLocalColumn);
            m_csConColFkeyLocalCol.MappingName = "ColumnId";
            m_csConColFkeyLocalCol.FullRowSelect = true;
            m_tsConFkeyAssoc.GridColumnStyles.Add(m_csConColFkeyLocalCol);
            m_csConColFkeyLocalCol.CbEditControl.DropDownStyle = ComboBoxStyle.DropDown;
            m_csConColFkeyLocalCol.CbEditControl.Name = "m_csConColFkeyLocalCol.CbEditControl";
            // The local column combo box shares its refresh and commit handlers with the key combo
            // box, has its own populating handler and no Committed handler.
            m_cbcConColFkeyLocalCol = new OracleUIVConComboBox(m_csConColFkeyLocalCol, "ColumnId", OracleUILTabDesDocData.ExpressionColumn);
            m_cbcConColFkeyLocalCol.Options = OracleUIVConOptions.CbPopulateItemsOncePerEdit
                                              | OracleUIVConOptions.None
                                              | OracleUIVConOptions.None
                                              | OracleUIVConOptions.None
                                              | OracleUIVConOptions.None;
            m_cbcConColFkeyLocalCol.Populating +=
                new OracleUIVConComboBoxPopulatingEventHandler(OnConColFkeyLocalColPopulating);
            m_cbcConColFkeyLocalCol.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnConColRefreshing);
            m_cbcConColFkeyLocalCol.Committing +=
                new OracleUIVConCommitEventHandler(OnConColCommitting);

            m_dgConFkeyAssoc.TableStyles.Add(m_tsConFkeyAssoc);
            // Bound to m_dvConCols, the same view as the primary key grid.
            m_dgConFkeyAssoc.DataSource = m_dvConCols;
            m_dgConFkeyAssoc.CaptionVisible = false;
            m_dgConFkeyAssoc.AllowNavigation = false;

            // Controller for data grid...
            m_cConFkeyAssoc = new OracleUIVConDataGrid(m_dgConFkeyAssoc);
            // The association grid controller is a DontCommit detail that depends on the type, the
            // referenced constraint and the referenced table.
            m_cConFkeyAssoc.Options = OracleUIVConOptions.DontCommit;
            m_cConFkeyAssoc.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnConFkeyAssocRefreshing);
            m_cConMaster.AddDetails(m_cConFkeyAssoc);
            m_cConFkeyAssoc.DependsOn(m_cbcConType, m_cbcConFkeyCon, m_cbcConFkeyTab);

            // Setup data grid layout manager...
            m_lmDgConFkeyAssoc = new OracleUIVDataGridLayoutMgr();
            m_lmDgConFkeyAssoc.AutosizeColumns = true;
            m_lmDgConFkeyAssoc.DataGrid = m_dgConFkeyAssoc;
            m_lmDgConFkeyAssoc.SetRowHeight(4);

            // On delete...
            m_cbConFkeyDel.DropDownStyle = ComboBoxStyle.DropDownList;
            // On delete offers no action (from a resource string) and the literal "Cascade" and
            // "Set null", mapped to OnForeignKeyDelete values.
            m_cbcConFkeyDel = new OracleUIVConComboBox(m_cbConFkeyDel,
                OracleUILTabDesDocData.OnDeleteColumn);
            m_cbcConFkeyDel.AddItem(OracleSVCRes.GetString(OracleRESStr.CaptionNoAction), OnForeignKeyDelete.NoAction);
            m_cbcConFkeyDel.AddItem("Cascade", OnForeignKeyDelete.Cascade);
            m_cbcConFkeyDel.AddItem("Set null", OnForeignKeyDelete.SetNull);
            m_cbcConFkeyDel.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnConFkeyDelRefreshing);
            m_cConMaster.AddDetails(m_cbcConFkeyDel);
            m_cbcConFkeyDel.DependsOn(m_cbcConType);

            #endregion

            #region Constraint.Check

            // Condition...
            m_tbcConCheck = new OracleUIVConTextBox(m_tbConCheck,
                OracleUILTabDesDocData.CheckConditionColumn);
            // The check condition is a text box bound to CheckConditionColumn with refresh and
            // commit handlers, and it depends on the type.
            m_tbcConCheck.Refreshing
                    += new OracleUIVConRefreshEventHandler(OnConCheckRefreshing);
            m_tbcConCheck.Committing
                    += new OracleUIVConCommitEventHandler(OnConCheckCommitting);
            m_cConMaster.AddDetails(m_tbcConCheck);
            m_tbcConCheck.DependsOn(m_cbcConType);

            #endregion

            #region Indexes

            // Table indexes...
            m_dvIdxs = new DataView(ds.Tables[OracleUILTabDesDocData.IdxTable], null,
                OracleUILTabDesDocData.IdColumn, DataViewRowState.CurrentRows);
            // Indexes come from the index table sorted by IdColumn, holding current rows only and
            // with no new-row line.
            m_dvIdxs.AllowNew = false;

            // Setup table style for data grid...
            m_tsIdxs = new DataGridTableStyle();
            // The index style is read-only with sorting off, and its background uses the system
            // window colour.
            m_tsIdxs.RowHeadersVisible = true;
            m_tsIdxs.MappingName = OracleUILTabDesDocData.IdxTable;
            m_tsIdxs.AllowSorting = false;
            m_tsIdxs.ReadOnly = true;
            m_tsIdxs.BackColor = SystemColors.Window;

            // Name...
            m_csIdxName = new OracleUIVDataGridReadOnlyColumnStyle();
            m_csIdxName.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionName);
            m_csIdxName.MappingName = OracleUILTabDesDocData.NameColumn;
            m_csIdxName.FullRowSelect = true;
            m_csIdxName.ReadOnly = true;
            m_csIdxName.FormatDisplay +=
                new OracleUIVDataGridColumnStyleConvertEventHandler(FormatIdentifier);
            m_tsIdxs.GridColumnStyles.Add(m_csIdxName);

            // Type...
            m_csIdxType = new OracleUIVDataGridReadOnlyColumnStyle();
            m_csIdxType.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionType2);
            // The type column shows BitmapColumn, which holds a boolean, as the type combo box
            // items below show.
            m_csIdxType.MappingName = OracleUILTabDesDocData.BitmapColumn;
            m_csIdxType.ReadOnly = true;
            m_csIdxType.FullRowSelect = true;
            m_csIdxType.FormatDisplay += new OracleUIVDataGridColumnStyleConvertEventHandler(OnIdxTypeFormatDisplay);
            m_tsIdxs.GridColumnStyles.Add(m_csIdxType);

            // Bind table style to data grid...
            m_dgIdxs.TableStyles.Add(m_tsIdxs);
            m_dgIdxs.DataSource = m_dvIdxs;
            m_dgIdxs.CaptionVisible = false;
            m_dgIdxs.AllowNavigation = false;

            // Setup data grid layout manager...
            m_lmDgIdxs = new OracleUIVDataGridLayoutMgr();
            m_lmDgIdxs.AutosizeColumns = true;
            m_lmDgIdxs.AutoSizeThegridOnlyOnce = true;
            m_lmDgIdxs.DataGrid = m_dgIdxs;

            // Controller for data grid...
            m_cIdxMaster = new OracleUIVConDataGrid(m_dgIdxs);
            // Like the constraint master, the index master uses its own PositionChanged event and
            // both detail refresh events.
            m_cIdxMaster.Options = OracleUIVConOptions.None
                                      | OracleUIVConOptions.DontCommit;
            m_cIdxMaster.PositionChanged += new EventHandler(OnIdxPositionChanged);
            m_cIdxMaster.Refreshing += new OracleUIVConRefreshEventHandler(OnIdxMasterRefreshing);
            m_cIdxMaster.RefreshingDetails += new EventHandler(OnIdxMasterRefreshingDetails);
            m_cIdxMaster.RefreshedDetails += new EventHandler(OnIdxMasterRefreshedDetails);

            // Remove...
            m_cIdxRem = new OracleUIVController(m_bIdxRem);
            m_cIdxRem.Options = OracleUIVConOptions.DontCommit;
            m_cIdxRem.Refreshing += new OracleUIVConRefreshEventHandler(OnIdxRemRefreshing);
            m_bIdxRem.Click += new EventHandler(OnIdxRemClick);
            m_cIdxMaster.AddDetails(m_cIdxRem);

            // Add...
            m_bIdxAdd.Click += new EventHandler(OnIdxAddClick);

            // Name...
            m_tbcIdxName = new OracleUIVConTextBox(m_tbIdxName,
                OracleUILTabDesDocData.NameColumn);
            m_tbcIdxName.Refreshing
                    += new OracleUIVConRefreshEventHandler(OnIdxNameRefreshing);
            m_tbcIdxName.Committing
                    += new OracleUIVConCommitEventHandler(OnIdxNameCommitting);
            m_cIdxMaster.AddDetails(m_tbcIdxName);
            // Here the index master, not the name editor, gets the DependsOn call: it is declared
            // dependent on the name editor, and below on the type combo box.
            m_cIdxMaster.DependsOn(m_tbcIdxName);

            // Type...
            m_cbIdxType.Dock = DockStyle.Fill;
            // Dock = Fill makes the type combo box fill its container.
            m_cbIdxType.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cbcIdxType = new OracleUIVConComboBox(m_cbIdxType, OracleUILTabDesDocData.BitmapColumn);
            // The type items map their text to the BitmapColumn boolean: "B-tree" stores false and
            // "Bitmap" stores true.
            m_cbcIdxType.AddItem("B-tree", false);
            m_cbcIdxType.AddItem("Bitmap", true);
            m_cbcIdxType.Refreshing
                    += new OracleUIVConRefreshEventHandler(OnIdxTypeRefreshing);
            m_cbcIdxType.Committed
                    += new OracleUIVConCommitEventHandler(OnIdxTypeCommitted);
            m_cIdxMaster.AddDetails(m_cbcIdxType);
            m_cIdxMaster.DependsOn(m_cbcIdxType);

            // Uniqueness...
            m_cbcIdxUnique = new OracleUIVConCheckBox(m_cIdxUnique,
                OracleUILTabDesDocData.UniqueColumn);
            // Unique and reverse depend on the type combo box, and reverse also has a Committed
            // handler.
            m_cbcIdxUnique.Refreshing
                    += new OracleUIVConRefreshEventHandler(OnIdxUniqueRefreshing);
            m_cIdxMaster.AddDetails(m_cbcIdxUnique);
            m_cbcIdxUnique.DependsOn(m_cbcIdxType);

            // Reverse...
            m_cbcIdxReverse = new OracleUIVConCheckBox(m_cIdxReverse,
                OracleUILTabDesDocData.ReverseColumn);
            m_cbcIdxReverse.Refreshing
                    += new OracleUIVConRefreshEventHandler(OnIdxReverseRefreshing);
            m_cbcIdxReverse.Committed += new OracleUIVConCommitEventHandler(OnIdxReverseCommitted);
            m_cIdxMaster.AddDetails(m_cbcIdxReverse);
            m_cbcIdxReverse.DependsOn(m_cbcIdxType);

            #endregion

            #region Index keys

            // Keys...
            m_dvIdxKeys = new DataView(m_tdDocData.DataSet.Tables[OracleUILTabDesDocData.IdxColTable], null,
                OracleUILTabDesDocData.OrderColumn, DataViewRowState.CurrentRows);
            // Index keys use a DataView over the index column table sorted by OrderColumn. The
            // grid is bound here before its table style exists, and it is detached and bound again
            // once the style has been added further down.
            m_dvIdxKeys.AllowNew = false;
            m_dgIdxKeys.DataSource = m_dvIdxKeys;
            m_dgIdxKeys.CaptionVisible = false;
            m_dgIdxKeys.AllowNavigation = false;

            // Controller for data grid...
            m_cIdxKeys = new OracleUIVConDataGrid(m_dgIdxKeys);
            m_cIdxKeys.Options = OracleUIVConOptions.DontCommit;
            m_cIdxKeys.Refreshing += new OracleUIVConRefreshEventHandler(OnIdxKeysRefreshing);
            // The key grid controller is a detail of the index master; the key remove button is
            // later made a detail of this grid controller.
            m_cIdxMaster.AddDetails(m_cIdxKeys);

            // Setup table style...
            m_tsIdxKey = new DataGridTableStyle();
            m_tsIdxKey.RowHeadersVisible = true;
            m_tsIdxKey.MappingName = OracleUILTabDesDocData.IdxColTable;
            m_tsIdxKey.AllowSorting = false;
            m_tsIdxKey.ReadOnly = true;
            m_tsIdxKey.BackColor = SystemColors.Window;

            // Name...
            m_csIdxKey = new OracleUIVDataGridComboBoxColumnStyle();
            // The key column style maps to IdColumn, while its combo box controller binds
            // "ColumnId" and ExpressionColumn.
            m_csIdxKey.FormatDisplay +=
                new OracleUIVDataGridColumnStyleConvertEventHandler(OnIdxKeyFormatDisplay);
            m_csIdxKey.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionKey);
            m_csIdxKey.MappingName = OracleUILTabDesDocData.IdColumn;
            m_csIdxKey.FullRowSelect = true;
            m_tsIdxKey.GridColumnStyles.Add(m_csIdxKey);
            m_csIdxKey.CbEditControl.DropDownStyle = ComboBoxStyle.DropDown;
            m_csIdxKey.CbEditControl.Name = "m_csIdxKey.CbEditControl";
            m_cbcIdxKey = new OracleUIVConComboBox(m_csIdxKey, "ColumnId", OracleUILTabDesDocData.ExpressionColumn);
            m_cbcIdxKey.Options = OracleUIVConOptions.CbPopulateItemsOncePerEdit
                                  | OracleUIVConOptions.None
                                  | OracleUIVConOptions.None
                                  | OracleUIVConOptions.None
                                  | OracleUIVConOptions.None;
            m_cbcIdxKey.Populating +=
                new OracleUIVConComboBoxPopulatingEventHandler(OnIdxKeyPopulating);
            m_cbcIdxKey.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnIdxKeyRefreshing);
            m_cbcIdxKey.Committing +=
                new OracleUIVConCommitEventHandler(OnIdxKeyCommitting);

            // Order...
            m_csIdxKeyAsc = new OracleUIVDataGridComboBoxColumnStyle();
            m_csIdxKeyAsc.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionOrder);
            m_csIdxKeyAsc.MappingName = OracleUILTabDesDocData.AscColumn;
            m_csIdxKeyAsc.FullRowSelect = true;
            m_csIdxKeyAsc.FormatDisplay +=
                new OracleUIVDataGridColumnStyleConvertEventHandler(OnIdxKeyAscFormatDisplay);
            m_tsIdxKey.GridColumnStyles.Add(m_csIdxKeyAsc);
            m_tsIdxKey.AllowSorting = false;
            // The order cell is a DropDownList combo box bound to AscColumn, filled by
            // OnIdxKeyAscPopulatingItems and marked DontCommit together with
            // CbPopulateItemsOncePerEdit.
            m_csIdxKeyAsc.CbEditControl.DropDownStyle = ComboBoxStyle.DropDownList;
            m_csIdxKeyAsc.CbEditControl.Name = "m_csIdxKeyAsc.CbEditControl";
            m_cbcIdxKeyAsc = new OracleUIVConComboBox(m_csIdxKeyAsc,
                OracleUILTabDesDocData.AscColumn);
            m_cbcIdxKeyAsc.Options = OracleUIVConOptions.CbPopulateItemsOncePerEdit
                                        | OracleUIVConOptions.DontCommit;
            m_cbcIdxKeyAsc.Populating +=
                new OracleUIVConComboBoxPopulatingEventHandler(OnIdxKeyAscPopulatingItems);
            m_cbcIdxKeyAsc.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnIdxKeyAscRefreshing);

            // Bind table style to data grid...
            m_dgIdxKeys.DataSource = null;
            m_dgIdxKeys.TableStyles.Add(m_tsIdxKey);
            m_dgIdxKeys.DataSource = m_dvIdxKeys;

            // Setup data grid layout manager...
            m_lmDgIdxKeys = new OracleUIVDataGridLayoutMgr();
            m_lmDgIdxKeys.AutosizeColumns = true;
            m_lmDgIdxKeys.AutoSizeThegridOnlyOnce = true;
            m_lmDgIdxKeys.DataGrid = m_dgIdxKeys;
            m_lmDgIdxKeys.SetRowHeight(4);

            // Add...
            m_cIdxKeyAdd = new OracleUIVController(m_bIdxKeyAdd, OracleUILTabDesDocData.CreateColumn);
            // Add is a detail of the index master and remove a detail of the key grid controller,
            // both bound to CreateColumn, the same split as the primary key buttons.
            m_cIdxKeyAdd.Refreshing += new OracleUIVConRefreshEventHandler(OnIdxKeyAddRefreshing);
            m_bIdxKeyAdd.Click += new EventHandler(OnIdxKeyAddClick);
            m_cIdxMaster.AddDetails(m_cIdxKeyAdd);

            // Remove...
            m_cIdxKeyRem = new OracleUIVController(m_bIdxKeyRem, OracleUILTabDesDocData.CreateColumn);
            m_cIdxKeyRem.Refreshing += new OracleUIVConRefreshEventHandler(OnIdxKeyRemRefreshing);
            m_bIdxKeyRem.Click += new EventHandler(OnIdxKeyRemClick);
            m_cIdxKeys.AddDetails(m_cIdxKeyRem);

            #endregion

            #region XML Attribute ...

            // The table-level XML editors repeat the XMLType column chain, but they go into
            // m_genControllers instead of becoming details of the column grid. Their binary
            // storage lists depend on use schema, where the column versions depend on store as.
            m_cbXmlStoreAs.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cbcXmlStoreAs = new OracleUIVConComboBox(m_cbXmlStoreAs,
                                      OracleUILTabDesDocData.StoreAsColumn);
            m_cbcXmlStoreAs.AddItem(OracleSVCRes.GetString(OracleRESStr.EnumSpecialTypeStoreAsCLOB), SpecialTypeStoreAs.CLOB);
            m_cbcXmlStoreAs.AddItem(OracleSVCRes.GetString(OracleRESStr.EnumSpecialTypeStoreAsObjectRelational), SpecialTypeStoreAs.Objectrelational);
            // As with the column combo box, Binary is added only for Ora11g or later.
            if ((m_tdDocData != null) &&
                (m_tdDocData.ConnCtx.UILConn.DBVersion >= DatabaseVersion.Ora11g))
            {
                m_cbcXmlStoreAs.AddItem(OracleSVCRes.GetString(OracleRESStr.EnumSpecialTypeStoreAsBinary), SpecialTypeStoreAs.Binary);
            }
            m_cbcXmlStoreAs.Refreshing += new OracleUIVConRefreshEventHandler(OnXmlStoreAsRefreshing);
            m_cbcXmlStoreAs.Committed += new OracleUIVConCommitEventHandler(OnXmlStoreAsCommitted);
            m_genControllers.Add(m_cbcXmlStoreAs);

            m_cbcXmlUseSchema = new OracleUIVConCheckBox(m_cbXmlUseSchema,
                                        OracleUILTabDesDocData.XmlUseSchemaColumn);
            m_cbcXmlUseSchema.Committed += new OracleUIVConCommitEventHandler(OnXmlUseSchemaCommitted);
            m_cbcXmlUseSchema.Refreshing += new OracleUIVConRefreshEventHandler(OnXmlUseSchemaRefreshing);
            m_cbcXmlUseSchema.DependsOn(m_cbcXmlStoreAs);
            m_genControllers.Add(m_cbcXmlUseSchema);

            m_cbXmlSchemaOwner.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cbcXmlSchemaOwner = new OracleUIVConComboBox(m_cbXmlSchemaOwner,
                                               OracleUILTabDesDocData.XmlSchemaOwnerColumn);
            m_cbcXmlSchemaOwner.Options = OracleUIVConOptions.None |
                                          OracleUIVConOptions.None |
                                          OracleUIVConOptions.CbPopulateItemsOncePerEdit;
            // The table-level owner list comes from OnXmlSchemaOwnerPopulating; refresh and commit
            // use the same handlers as the column version.
            m_cbcXmlSchemaOwner.Populating +=
                new OracleUIVConComboBoxPopulatingEventHandler(OnXmlSchemaOwnerPopulating);
            m_cbcXmlSchemaOwner.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnXmlSchemaOwnerRefreshing);
            m_cbcXmlSchemaOwner.Committed +=
                new OracleUIVConCommitEventHandler(OnXmlSchemaOwnerCommitted);
            m_cbcXmlSchemaOwner.DependsOn(m_cbcXmlUseSchema);
            m_genControllers.Add(m_cbcXmlSchemaOwner);

            m_cbXmlSchema.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cbXmlSchema.DrawMode = DrawMode.Normal;
            m_cbXmlSchema.DropdownItemSelected += new OracleUIVHComboBox.DropdownItemSelectedEventHandler(
                XmlSchemaComboBox_DropdownItemSelected);
            m_cbcXmlSchema = new OracleUIVConComboBox(m_cbXmlSchema,
                                        OracleUILTabDesDocData.XmlSchemaColumn);
            m_cbcXmlSchema.Options = OracleUIVConOptions.CbPopulateItemsOncePerEdit |
                                     OracleUIVConOptions.None         |
                                     OracleUIVConOptions.None    |
                                     OracleUIVConOptions.None |
                                     OracleUIVConOptions.None;
            m_cbcXmlSchema.Populating +=
                new OracleUIVConComboBoxPopulatingEventHandler(OnXmlSchPopulating);
            m_cbcXmlSchema.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnXmlSchRefreshing);
            m_cbcXmlSchema.Committed +=
                new OracleUIVConCommitEventHandler(OnXmlSchCommitted);
            m_cbcXmlSchema.DependsOn(m_cbcXmlSchemaOwner);
            m_genControllers.Add(m_cbcXmlSchema);

            m_cbcXmlRootElm = new OracleUIVConComboBox(m_cbXmlRootElm,
                                        OracleUILTabDesDocData.XmlRootElementColumn);
            m_cbcXmlRootElm.Options = OracleUIVConOptions.None |
                                      OracleUIVConOptions.None |
                                      OracleUIVConOptions.Complete |
                                      OracleUIVConOptions.None |
                                      OracleUIVConOptions.None;
            m_cbcXmlRootElm.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnXmlRootElmRefreshing);
            m_cbcXmlRootElm.Populating +=
                new OracleUIVConComboBoxPopulatingEventHandler(OnXmlRootElmPopulating);
            m_cbcXmlRootElm.DependsOn(m_cbcXmlSchema);
            m_genControllers.Add(m_cbcXmlRootElm);

            m_cbXmlBinStorageNonSchema.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cbcXmlBinStorageNonSchema = new OracleUIVConComboBox(m_cbXmlBinStorageNonSchema,
                                                       OracleUILTabDesDocData.BinaryStorageOptionsColumn);
            m_cbcXmlBinStorageNonSchema.AddItem(OracleSVCRes.GetString(OracleRESStr.BinStoreOptionsNone), BinaryStorageOptions.None);
            m_cbcXmlBinStorageNonSchema.AddItem(OracleSVCRes.GetString(OracleRESStr.BinStoreOptionsAllowAnySchema), BinaryStorageOptions.AllowAnySchema);
            m_cbcXmlBinStorageNonSchema.AddItem(OracleSVCRes.GetString(OracleRESStr.BinStoreOptionsAllowNonSchema), BinaryStorageOptions.AllowNonSchema);
            m_cbcXmlBinStorageNonSchema.AddItem(OracleSVCRes.GetString(OracleRESStr.BinStoreOptionsAllowAll), BinaryStorageOptions.AllowAll);
            m_cbcXmlBinStorageNonSchema.Refreshing += new OracleUIVConRefreshEventHandler(
                                                                OnXmlBinStorageNonSchemaRefreshing);
            m_cbcXmlBinStorageNonSchema.DependsOn(m_cbcXmlUseSchema);
            m_genControllers.Add(m_cbcXmlBinStorageNonSchema);

            m_cbXmlBinStorageUseSchema.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cbcXmlBinStorageUseSchema = new OracleUIVConComboBox(m_cbXmlBinStorageUseSchema,
                                                       OracleUILTabDesDocData.BinaryStorageOptionsColumn);
            m_cbcXmlBinStorageUseSchema.AddItem(OracleSVCRes.GetString(OracleRESStr.BinStoreOptionsNone), BinaryStorageOptions.None);
            m_cbcXmlBinStorageUseSchema.AddItem(OracleSVCRes.GetString(OracleRESStr.BinStoreOptionsAllowNonSchema), BinaryStorageOptions.AllowNonSchema);
            m_cbcXmlBinStorageUseSchema.Refreshing += new OracleUIVConRefreshEventHandler(
                                                                OnXmlBinStorageUseSchemaRefreshing);
            m_cbcXmlBinStorageUseSchema.DependsOn(m_cbcXmlUseSchema);
            m_genControllers.Add(m_cbcXmlBinStorageUseSchema);

            // The table-level panel uses OnXmlTablePanelRefreshing, not the column version; the
            // use-schema binary panel below has no Refreshing handler.
            m_cXmlTabPanel = new OracleUIVController(m_dpXmlTabContnr,
                                         OracleUILTabDesDocData.XmlUseSchemaColumn);
            m_cXmlTabPanel.Refreshing += new OracleUIVConRefreshEventHandler(
                                                OnXmlTablePanelRefreshing);
            m_genControllers.Add(m_cXmlTabPanel);
            m_cXmlTabPanel.DependsOn(m_cbcXmlUseSchema);
            m_cXmlTabPanel.DependsOn(m_cbcXmlStoreAs);

            m_dpcXmlTabUseSchBinPanel = new OracleUIVController(m_dpXmlTabUseSchBinContnr,
                                                    OracleUILTabDesDocData.StoreAsColumn);
            m_genControllers.Add(m_dpcXmlTabUseSchBinPanel);
            m_dpcXmlTabUseSchBinPanel.DependsOn(m_cbcXmlStoreAs);

            #endregion

            #region Storage

            // Tablespace...
            m_cbTablespace.DropDownStyle = ComboBoxStyle.DropDown;
            // Storage editors are table-level entries in m_genControllers. The tablespace combo
            // box is editable, filled by OnStoTablespacesPopulating, and has Refreshing and
            // Committing handlers.
            m_cbcStoTablespaces = new OracleUIVConComboBox(m_cbTablespace,
                OracleUILTabDesDocData.TablespaceColumn);
            m_cbcStoTablespaces.Options = OracleUIVConOptions.CbPopulateItemsOncePerEdit
                                    | OracleUIVConOptions.None
                                    | OracleUIVConOptions.None
                                    | OracleUIVConOptions.None
                                    | OracleUIVConOptions.None;
            m_cbcStoTablespaces.Populating +=
                new OracleUIVConComboBoxPopulatingEventHandler(OnStoTablespacesPopulating);
            m_cbcStoTablespaces.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnStoTablespacesRefreshing);
            m_cbcStoTablespaces.Committing +=
                new OracleUIVConCommitEventHandler(OnStoTablespacesCommitting);
            m_genControllers.Add(m_cbcStoTablespaces);

            // Pct free...
            m_tbcStoPctFree = new OracleUIVConTextBox(m_tbPctFree,
                OracleUILTabDesDocData.PctFreeColumn);
            // Percent free, percent used and the initial and maximum transaction counts are text
            // boxes, each with its own Committing and Refreshing handlers.
            m_tbcStoPctFree.Committing +=
                new OracleUIVConCommitEventHandler(OnStoPctFreeCommitting);
            m_tbcStoPctFree.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnStoPctFreeRefreshing);
            m_genControllers.Add(m_tbcStoPctFree);

            // Pct used...
            m_tbcStoPctUsed = new OracleUIVConTextBox(m_tbPctUsed,
                OracleUILTabDesDocData.PctUsedColumn);
            m_tbcStoPctUsed.Committing +=
                new OracleUIVConCommitEventHandler(OnStoPctUsedCommitting);
            m_tbcStoPctUsed.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnStoPctUsedRefreshing);
            m_genControllers.Add(m_tbcStoPctUsed);

            // Ini trans...
            m_tbcStoIniTrans = new OracleUIVConTextBox(m_tbIniTrans,
                OracleUILTabDesDocData.IniTransColumn);
            m_tbcStoIniTrans.Committing +=
                new OracleUIVConCommitEventHandler(OnStoIniTransCommitting);
            m_tbcStoIniTrans.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnStoIniTransRefreshing);
            m_genControllers.Add(m_tbcStoIniTrans);

            // Max trans...
            m_tbcStoMaxTrans = new OracleUIVConTextBox(m_tbMaxTrans,
                OracleUILTabDesDocData.MaxTransColumn);
            m_tbcStoMaxTrans.Committing +=
                new OracleUIVConCommitEventHandler(OnStoMaxTransCommitting);
            m_tbcStoMaxTrans.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnStoMaxTransRefreshing);
            m_genControllers.Add(m_tbcStoMaxTrans);

            // Initial extent...
            m_tbcStoIniExt = new OracleUIVConTextBox(m_tbInitialExt,
                OracleUILTabDesDocData.IniExtColumn);
            // The initial and next extents also have Committed handlers, and each extent unit
            // combo box depends on its extent text box.
            m_tbcStoIniExt.Committing +=
                new OracleUIVConCommitEventHandler(OnStoIniExtCommitting);
            m_tbcStoIniExt.Committed +=
                new OracleUIVConCommitEventHandler(OnStoIniExtCommitted);
            m_tbcStoIniExt.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnStoIniExtRefreshing);
            m_genControllers.Add(m_tbcStoIniExt);

            // Initial extent units...
            m_cbInitialExtUnits.DropDownStyle = ComboBoxStyle.DropDownList;
            // The unit combo boxes are DropDownLists whose items come from their populating
            // handlers.
            m_cbcStoIniExtUnits = new OracleUIVConComboBox(m_cbInitialExtUnits,
                OracleUILTabDesDocData.IniExtUnitColumn);
            m_cbcStoIniExtUnits.Options = OracleUIVConOptions.CbPopulateItemsOncePerEdit;
            m_cbcStoIniExtUnits.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnStoIniExtUnitsRefreshing);
            m_cbcStoIniExtUnits.Populating +=
                new OracleUIVConComboBoxPopulatingEventHandler(OnStoIniExtUnitsPopulating);
            m_cbcStoIniExtUnits.DependsOn(m_tbcStoIniExt);
            m_genControllers.Add(m_cbcStoIniExtUnits);

            // Next extent...
            m_tbcStoNextExt = new OracleUIVConTextBox(m_tbNextExt,
                OracleUILTabDesDocData.NextExtColumn);
            m_tbcStoNextExt.Committing += new OracleUIVConCommitEventHandler(OnStoNextExtCommitting);
            m_tbcStoNextExt.Committed +=
                new OracleUIVConCommitEventHandler(OnStoNextExtCommitted);
            m_tbcStoNextExt.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnStoNextExtRefreshing);
            m_genControllers.Add(m_tbcStoNextExt);

            // Next extent units...
            m_cbNextExtUnits.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cbcStoNextExtUnits = new OracleUIVConComboBox(m_cbNextExtUnits,
                OracleUILTabDesDocData.NextExtUnitColumn);
            m_cbcStoNextExtUnits.Options = OracleUIVConOptions.CbPopulateItemsOncePerEdit;
            m_cbcStoNextExtUnits.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnStoNextExtUnitsRefreshing);
            m_cbcStoNextExtUnits.Populating +=
                new OracleUIVConComboBoxPopulatingEventHandler(OnStoNextExtUnitsPopulating);
            m_cbcStoNextExtUnits.DependsOn(m_tbcStoNextExt);
            m_genControllers.Add(m_cbcStoNextExtUnits);

            // Min extent...
            m_tbcStoMinExt = new OracleUIVConTextBox(m_tbMinExt,
                OracleUILTabDesDocData.MinExtColumn);
            m_tbcStoMinExt.Committing +=
                new OracleUIVConCommitEventHandler(OnStoMinExtCommitting);
            m_tbcStoMinExt.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnStoMinExtRefreshing);
            m_genControllers.Add(m_tbcStoMinExt);

            // Max extent...
            m_cbMaxExt.DropDownStyle = ComboBoxStyle.DropDown;
            m_cbcStoMaxExt = new OracleUIVConComboBox(m_cbMaxExt,
                OracleUILTabDesDocData.MaxExtColumn);

            // Max extents is an editable combo box with the Complete option. The text "UNLIMITED"
            // is both an auto-complete entry and a list item whose stored value is
            // decimal.MaxValue, so picking it writes 79228162514264337593543950335 into
            // MaxExtColumn instead of an extent count.
            m_cbcStoMaxExt.Options = OracleUIVConOptions.Complete;
            m_cbcStoMaxExt.AutoCompleteImpl.Items.Add(new OracleUIVAutoCompleteItem("UNLIMITED", true, true));
            m_cbcStoMaxExt.AddItem("UNLIMITED", decimal.MaxValue);
            m_cbcStoMaxExt.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnStoMaxExtRefreshing);
            m_cbcStoMaxExt.Committing +=
                new OracleUIVConCommitEventHandler(OnStoMaxExtCommitting);
            m_genControllers.Add(m_cbcStoMaxExt);

            // Pct increase...
            m_tbcStoPctInc = new OracleUIVConTextBox(m_tbPctIncrease,
                OracleUILTabDesDocData.PctIncColumn);
            // Percent increase, free lists and free list groups follow the same text box pattern,
            // each with Committing and Refreshing handlers.
            m_tbcStoPctInc.Committing += new OracleUIVConCommitEventHandler(OnStoPctIncCommitting);
            m_tbcStoPctInc.Refreshing += new OracleUIVConRefreshEventHandler(OnStoPctIncRefreshing);
            m_genControllers.Add(m_tbcStoPctInc);

            // List...
            m_tbcStoFreelists = new OracleUIVConTextBox(m_tbList,
                OracleUILTabDesDocData.FreeListsColumn);
            m_tbcStoFreelists.Committing +=
                new OracleUIVConCommitEventHandler(OnStoFreelistsCommitting);
            m_tbcStoFreelists.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnStoFreelistsRefreshing);
            m_genControllers.Add(m_tbcStoFreelists);

            // List groups...
            m_tbcStoFreelistGroups = new OracleUIVConTextBox(m_tbListGroups,
                OracleUILTabDesDocData.FreeListGroupsColumn);
            m_tbcStoFreelistGroups.Committing +=
                new OracleUIVConCommitEventHandler(OnStoFreelistGroupsCommitting);
            m_tbcStoFreelistGroups.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnStoFreelistGroupsRefreshing);
            m_genControllers.Add(m_tbcStoFreelistGroups);

            // Buffer pool...
            m_cbBufferPool.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cbcStoBufferPool = new OracleUIVConComboBox(m_cbBufferPool,
                OracleUILTabDesDocData.BufferPoolColumn);
            // Buffer pool has three fixed items, DEFAULT, KEEP and RECYCLE, mapped to BufferPool,
            // and no handlers.
            m_cbcStoBufferPool.AddItem("DEFAULT", BufferPool.Default);
            m_cbcStoBufferPool.AddItem("KEEP", BufferPool.Keep);
            m_cbcStoBufferPool.AddItem("RECYCLE", BufferPool.Recycle);
            m_genControllers.Add(m_cbcStoBufferPool);

            // Logging...
            m_cbLogging.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cbcStoLogging = new OracleUIVConComboBox(m_cbLogging,
                OracleUILTabDesDocData.LoggingColumn);
            // Logging has only a populating handler.
            m_cbcStoLogging.Options = OracleUIVConOptions.CbPopulateItemsOncePerEdit;
            m_cbcStoLogging.Populating +=
                new OracleUIVConComboBoxPopulatingEventHandler(OnStoLoggingPopulating);
            m_genControllers.Add(m_cbcStoLogging);

            #endregion

            #region Object properties

            // Constraint Storage properties Scope table...
            m_cbConScopeTabName.DropDownStyle = ComboBoxStyle.DropDown;
            // The scope table combo box binds table and owner, is a constraint detail, and has
            // populating, committed, committing and refreshing handlers.
            m_cbcConScopeTabName = new OracleUIVConComboBox(m_cbConScopeTabName,
                OracleUILTabDesDocData.ScopeTableColumn,
                OracleUILTabDesDocData.ScopeTableOwnerColumn);
            m_cbcConScopeTabName.Options = OracleUIVConOptions.CbPopulateItemsOncePerEdit
                                    | OracleUIVConOptions.None
                                    | OracleUIVConOptions.None
                                    | OracleUIVConOptions.None
                                    | OracleUIVConOptions.None;
            m_cbcConScopeTabName.Populating +=
                new OracleUIVConComboBoxPopulatingEventHandler(OnScopeTablePopulating);
            m_cbcConScopeTabName.Committed +=
                new OracleUIVConCommitEventHandler(OnScopeTableCommitted);
            m_cbcConScopeTabName.Committing +=
                new OracleUIVConCommitEventHandler(OnScopeTableCommitting);
            m_cbcConScopeTabName.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnScopeTableRefreshing);
            m_cConMaster.AddDetails(m_cbcConScopeTabName);

            // Constraint Storage properties column attribute ...
            m_cbConRefColName.DropDownStyle = ComboBoxStyle.DropDown;
            // The REF column attribute combo box binds NewNameColumn and is also a constraint
            // detail with the same four kinds of handler.
            m_cbcConRefColName = new OracleUIVConComboBox(m_cbConRefColName,
                OracleUILTabDesDocData.NewNameColumn);
            m_cbcConRefColName.Options = OracleUIVConOptions.CbPopulateItemsOncePerEdit
                                    | OracleUIVConOptions.None
                                    | OracleUIVConOptions.None
                                    | OracleUIVConOptions.None
                                    | OracleUIVConOptions.None;
            m_cbcConRefColName.Populating +=
                new OracleUIVConComboBoxPopulatingEventHandler(OnConColRefPopulating);
            m_cbcConRefColName.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnConColRefRefreshing);
            m_cbcConRefColName.Committed +=
                new OracleUIVConCommitEventHandler(OnConColRefCommitted);
            m_cbcConRefColName.Committing +=
                new OracleUIVConCommitEventHandler(OnConColRefCommitting);
            m_cConMaster.AddDetails(m_cbcConRefColName);

            // Constraint Storage properties WITH ROWID and IS SCOPE
            m_rbConRefIsScoped.CheckedChanged += new EventHandler(OnIsScopedChanged);
            // The IS SCOPED radio button has a direct CheckedChanged handler in addition to its
            // controller. IS SCOPED and WITH ROWID bind separate columns, IsScopedColumn and
            // WithRowIdColumn, and both are constraint details with their own Refreshing handlers.
            m_rbcConRefIsScoped = new OracleUIVConRadioButton(m_rbConRefIsScoped,
                                                              OracleUILTabDesDocData.IsScopedColumn);
            m_rbcConRefIsScoped.Options = OracleUIVConOptions.None;
            m_rbcConRefIsScoped.Refreshing += new OracleUIVConRefreshEventHandler(
                                                    OnIsScopeRefreshing);
            m_cConMaster.AddDetails(m_rbcConRefIsScoped);

            m_rbcConRefWithRowid = new OracleUIVConRadioButton(m_rbConRefWithRowid,
                                                               OracleUILTabDesDocData.WithRowIdColumn);
            m_rbcConRefWithRowid.Options = OracleUIVConOptions.None;
            m_rbcConRefWithRowid.Refreshing += new OracleUIVConRefreshEventHandler(
                                                    OnIsScopedWithRowidRefresh);
            m_cConMaster.AddDetails(m_rbcConRefWithRowid);

            // Object Storage properties ...
            m_cbcConFkeyTab.DependsOn(m_cbcConType, m_tbcTabName, m_cbcTabSchName);
            m_cbObjectTabObjectType.DropDownStyle = ComboBoxStyle.DropDown;
            // The object table's object type combo box passes its owner column before its type
            // column, the reverse of the column type combo box's order. It is a table-level
            // controller.
            m_cbcObjectTabObjectType = new OracleUIVConComboBox(m_cbObjectTabObjectType,
                OracleUILTabDesDocData.ObjectTabObjectTypeOwnerColumn,
                OracleUILTabDesDocData.ObjectTabObjectTypeColumn);
            m_cbcObjectTabObjectType.Options = OracleUIVConOptions.CbPopulateItemsOncePerEdit
                                        | OracleUIVConOptions.None
                                        | OracleUIVConOptions.None
                                        | OracleUIVConOptions.None
                                        | OracleUIVConOptions.None;
            m_cbcObjectTabObjectType.Populating +=
                new OracleUIVConComboBoxPopulatingEventHandler(OnObjectTabObjectTypePopulating);
            m_cbcObjectTabObjectType.Committing +=
                new OracleUIVConCommitEventHandler(OnObjectTabObjectTypeCommitting);
            m_cbcObjectTabObjectType.Refreshing +=
                new OracleUIVConRefreshEventHandler(OnObjectTabObjectTypeRefreshing);

            m_genControllers.Add(m_cbcObjectTabObjectType);

            // The two OID radio buttons and the two check boxes that follow share one Refreshing
            // handler, OnIsOIDSystemGeneratedRefresh, and all four are table-level.
            m_rbcIsOIDSystemGenerated = new OracleUIVConRadioButton(m_rbIsOIDSystemGenerated,
                                            OracleUILTabDesDocData.IsOIDSystemGeneratedColumn);
            m_rbcIsOIDSystemGenerated.Options = OracleUIVConOptions.None;
            m_rbcIsOIDSystemGenerated.Refreshing += new OracleUIVConRefreshEventHandler(
                                                        OnIsOIDSystemGeneratedRefresh);
            m_genControllers.Add(m_rbcIsOIDSystemGenerated);

            m_rbcIsOIDPrimaryKey = new OracleUIVConRadioButton(m_rbIsOIDPrimaryKey,
                                         OracleUILTabDesDocData.IsOIDPrimaryKeyColumn);
            m_rbcIsOIDPrimaryKey.Options = OracleUIVConOptions.None;
            m_rbcIsOIDPrimaryKey.Refreshing += new OracleUIVConRefreshEventHandler(
                                                    OnIsOIDSystemGeneratedRefresh);
            m_genControllers.Add(m_rbcIsOIDPrimaryKey);

            m_ccObjectSubstitutable = new OracleUIVConCheckBox(m_cObjectSubstitutable,
                                          OracleUILTabDesDocData.ObjectSubstitutableColumn);
            m_ccObjectSubstitutable.Options = OracleUIVConOptions.None;
            m_ccObjectSubstitutable.Refreshing += new OracleUIVConRefreshEventHandler(
                                                    OnIsOIDSystemGeneratedRefresh);
            m_genControllers.Add(m_ccObjectSubstitutable);

            // This check box and the OID primary key radio button both bind IsOIDPrimaryKeyColumn,
            // so either control sets the same value.
            m_ccIsOIDPrimaryKey = new OracleUIVConCheckBox(m_cConOIDPKBased,
                                               OracleUILTabDesDocData.IsOIDPrimaryKeyColumn);
            m_ccIsOIDPrimaryKey.Options = OracleUIVConOptions.None;
            m_ccIsOIDPrimaryKey.Refreshing += new OracleUIVConRefreshEventHandler(
                                                    OnIsOIDSystemGeneratedRefresh);
            m_genControllers.Add(m_ccIsOIDPrimaryKey);

            #endregion

            // Compile list of all controls...
            m_allControls = new ArrayList();
            // The control tree is walked with an explicit stack starting from this view. Each
            // popped control is recorded and its children pushed, so each control reachable
            // through Controls is added once and siblings come out in reverse order. Example: with
            // children A then B, the order is this, B, B's subtree, A, A's subtree.
            Stack chkControls = new Stack(new Object[] { this });
            while (chkControls.Count > 0)
            {
                Control ctl = (Control)chkControls.Pop();
                m_allControls.Add(ctl);
                foreach (Control chkCtl in ctl.Controls)
                    chkControls.Push(chkCtl);
            }

            // Compile list of all data grids...
            m_allDataGrids = new ArrayList();
            // Data grids are picked out of that list by type, in the same walk order.
            foreach (Control ctl in m_allControls)
                if (ctl is DataGrid)
                    m_allDataGrids.Add(ctl);

            // Compile list of all controllers...
            m_allControllers = new ArrayList();
            foreach (Control ctl in m_allControls)
            {
                // Controllers are found through each control's Tag; a control whose Tag is not an
                // OracleUIVController is skipped.
                OracleUIVController ctr = ctl.Tag as OracleUIVController;
                if (ctr != null)
                    m_allControllers.Add(ctr);
            }

            // Clear suspension list...
            m_suspendedDataGrids = new ArrayList();
            // The four suspension lists start empty: grids, their data sources, their positions
            // and controllers.
            m_suspendedDataGridDataSources = new ArrayList();
            m_suspendedDataGridPositions = new ArrayList();
            m_suspendedControllers = new ArrayList();

            // Install view event handlers...
            VSGDocView.Closing += new EventHandler(OnClosing);
            // The hosting VSGDocView's Closing and Activated events are hooked before the first
            // refresh.
            VSGDocView.Activated += new EventHandler(OnActivated);

            // Refresh...
            RefreshAll();

            // Set parent autoscroll behavior...
            Panel contentParent = m_pContent;
            // Setting AutoScrollMinSize turns on auto-scrolling for m_pContent. A minimum of 1
            // pixel wide by MinHeight tall means a vertical scroll bar appears once the panel is
            // shorter than MinHeight, while the width of 1 does not force horizontal scrolling. If
            // MinHeight were 400, a 300-pixel-high panel would scroll through 400 pixels.
            contentParent.AutoScrollMinSize = new Size(1, MinHeight);

            // Update layout of main page...
            UpdateMainLayout();
            // Each layout is applied once now and again on later SizeChanged events of its panel;
            // each handler is attached after that first call.
            m_pContent.SizeChanged += new EventHandler(OnContentSizeChanged);

            // Update layout of columns page...
            UpdateColsMoveLayout();
            m_pColMoveParent.SizeChanged += new EventHandler(OnColMoveParentSizeChanged);

            // PerformLayout forces a layout with captions, bindings and sizes in place, before the
            // data is prefetched.
            this.PerformLayout();

            // Prefetch data for the views
            PrefetchData();

            // Register controls for tool tip text.
            ArrayList controlList = new ArrayList();
            // Seven data grids are passed, together with the view's Controls collection, for
            // tooltip registration.
            controlList.AddRange(new Control[] {
                    m_dgConUniqCols,
                    m_dgCols,
                    m_dgIdxKeys,
                    m_dgIdxs,
                    m_dgConPkeyUniqCols,
                    m_dgConFkeyAssoc,
                    m_dgCons });

            OracleUIVHelper.RegisterControlsForTooTip(Controls, controlList);

            // A new relational table starts with one column from AddANewColumn; new tables of
            // other types and existing tables get none here.
            if (tdDocData.IsNew && (tdDocData.TableTypeOfData == OracleUILTabDesDocData.OracleUILTableType.Relational))
            {
                AddANewColumn();
            }

            // The tab page and object name to select are only stored; the constructor itself
            // selects neither.
            m_tabPage = tabPageToSelect;
            m_objNameToSelect = objNameToSelect;
        }
        #endregion

    } // OracleUIVTabDesDocView
} // Oracle.VsDevTools
