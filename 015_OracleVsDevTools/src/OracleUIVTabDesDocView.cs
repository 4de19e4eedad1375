namespace Oracle.VsDevTools {
  using System;
  using System.Collections;
  using System.Data;
  using System.Windows.Forms;
  using Oracle.Management.Omo;

  /// <summary>
  /// Implements a View for a table
  /// </summary>
  public partial class OracleUIVTabDesDocView : OracleUIVDesDocViewBase {
    /// <summary>
    /// Width given to the row header of the data grids in this view. It is kept narrow because the
    /// header only marks the current row and holds no data.
    /// </summary>
    private const int GRID_ROW_HEADER_WIDTH = 22;

    /// <summary>
    /// Lower bound of the height range this view works within. It must stay at or below MaxHeight,
    /// so the range is never empty.
    /// </summary>
    private const int MinHeight = 400;
    /// <summary>
    /// Upper bound of the height range. With MinHeight this gives a span of 200, from 400 to 600.
    /// </summary>
    private const int MaxHeight = 600;

    /// <summary>
    /// The value is a colon, whatever the name says. Code that uses this constant gets ":" as its
    /// separator.
    /// </summary>
    private const string SEMICOLON = ":";
    /// <summary>
    /// Literal "XML" used when comparing type names. A change here changes every match made against
    /// it, so keep the exact case.
    /// </summary>
    private const string XML = "XML";

    #region Designer Controls

    /// <summary>
    /// Grid of the columns in a unique constraint. It sits apart from m_dgConPkeyUniqCols, so the
    /// two grids must be bound to the data separately.
    /// </summary>
    private DataGrid m_dgConUniqCols;
    /// <summary>
    /// Index picker for the unique constraint, paired with m_lConUniqIndex.
    /// </summary>
    private ComboBox m_cbConUniqIndex;
    private Label m_lConUniqIndex;
    private Button m_bConUniqRem;
    private Button m_bConUniqAdd;
    /// <summary>
    /// Root panel that hosts m_tcMain. Every tab page below is laid out inside it.
    /// </summary>
    private Panel m_pMain;
    private TabControl m_tcMain;
    /// <summary>
    /// Columns tab. The grid m_dgCols on the left lists the columns, and m_gbCol on the right edits
    /// the selected one.
    /// </summary>
    private TabPage m_tpCols;
    private Panel m_pColRight;
    private GroupBox m_gbCol;
    private Panel m_pColScroll;
    /// <summary>
    /// Holds one dynamic panel for each family of column types. Only the panel that fits the
    /// selected type is meant to be shown, so each m_dpColType* below maps to one set of type
    /// parameters.
    /// </summary>
    private OracleUIVDynamicPanelContainer m_dpcColType;
    private OracleUIVDynamicPanel m_dpColTypePrec;
    /// <summary>
    /// Precision box for types that take only a precision.
    /// </summary>
    private TextBox m_tbColPrec;
    private Label m_lColPrec;
    /// <summary>
    /// Panel for types that take both a precision and a scale. Its precision box is m_tbColPrec2,
    /// not m_tbColPrec.
    /// </summary>
    private OracleUIVDynamicPanel m_dpColTypePrecScale;
    private TextBox m_tbColScale;
    private Label m_lColScale;
    private Panel m_pColPrecision;
    private TextBox m_tbColPrec2;
    private Label m_lColPrec2;
    /// <summary>
    /// Panel whose subtype combo is m_cbColSub. m_dpColTypeSub has its own combo, m_cbColSub2, so
    /// the two must not share data.
    /// </summary>
    private OracleUIVDynamicPanel m_dpColTypeNT;
    private ComboBox m_cbColSub;
    private Label m_lColSub;
    private OracleUIVDynamicPanel m_dpColTypeYear;
    private TextBox m_tbColYear;
    private Label m_lColYear;
    /// <summary>
    /// Panel for interval types that need both a day precision and a seconds precision.
    /// m_dpColTypeSec covers the case with a seconds precision alone, through m_tbColSec2.
    /// </summary>
    private OracleUIVDynamicPanel m_dpColTypeDaySec;
    private GroupBox m_gbColDaySecPrec;
    /// <summary>
    /// Layout panel with a generic name that holds the seconds precision inside m_gbColDaySecPrec.
    /// </summary>
    private Panel panel3;
    private TextBox m_tbColSec;
    private Label m_lColSec;
    private Panel m_pColDayPrec;
    private TextBox m_tbColDay;
    private Label m_lColDay;
    private OracleUIVDynamicPanel m_dpColTypeSize;
    private TextBox m_tbColSize;
    private Label m_lColSize;
    private OracleUIVDynamicPanel m_dpColTypeSub;
    private Label m_lColSub2;
    private ComboBox m_cbColSub2;
    private OracleUIVDynamicPanel m_dpColTypeSec;
    private TextBox m_tbColSec2;
    private Label m_lColSec2;
    /// <summary>
    /// Empty panel shown for types that take no parameters, so the editor area can still switch to
    /// a defined panel.
    /// </summary>
    private OracleUIVDynamicPanel m_dpColTypeNone;
    /// <summary>
    /// Panel for a size plus the choice of length semantics in m_cbColSem. Its size box is
    /// m_tbColSize2, separate from m_tbColSize on m_dpColTypeSize.
    /// </summary>
    private OracleUIVDynamicPanel m_dpColTypeSizeSem;
    private ComboBox m_cbColSem;
    private Label m_lColSem;
    private Panel m_pColSize;
    private TextBox m_tbColSize2;
    private Label m_lColSize2;
    /// <summary>
    /// Panel shown for XML-typed columns. Its content switches further through m_dpColXmlTabContnr.
    /// </summary>
    private OracleUIVDynamicPanel m_dpColTypXml;
    private Panel m_pColTop;
    private CheckBox m_cColNotNull;
    private Panel m_pColDefault;
    private TextBox m_tbColDefault;
    private Label m_lColDefault;
    /// <summary>
    /// Layout panel with a generic name that holds the column type combo and its label.
    /// </summary>
    private Panel panel2;
    private ComboBox m_cbColType;
    private Label m_lColType;
    private Panel m_pColName;
    private TextBox m_tbColName;
    private Label m_lColName;
    private Panel m_pColSpacer1;
    private Panel m_pColMaster;
    /// <summary>
    /// Master grid of the columns. Selecting a row here decides which column the editors in m_gbCol
    /// show.
    /// </summary>
    private OracleUIVTableDesDataGrid m_dgCols;
    private Label m_lCols;
    /// <summary>
    /// The move buttons reorder the columns, and that order is the order the columns end up in the
    /// table.
    /// </summary>
    private Panel m_pColMoveParent;
    private Panel m_pColMove;
    private Button m_bColMoveUp;
    private Button m_bColMoveDown;
    private Panel m_pColAddRem;
    private Button m_bColRemove;
    private Button m_bColAdd;
    /// <summary>
    /// Indexes tab. m_dgIdxs lists the indexes, and m_dgIdxKeys lists the key columns of the
    /// selected index.
    /// </summary>
    private TabPage m_tpIdxs;
    private Panel m_pIdxRight;
    private GroupBox m_gbIdx;
    private Panel m_pIdxScroll;
    private Panel m_pIdxKeysAddRem;
    private Button m_bIdxKeyAdd;
    private Panel m_pIdxSpacer4;
    private Button m_bIdxKeyRem;
    private Panel m_pIdxSpacer1;
    /// <summary>
    /// Key columns of the current index. The tooltip state fields at the end of the class follow
    /// the mouse over this grid.
    /// </summary>
    private DataGrid m_dgIdxKeys;
    private Panel m_pIdxTop;
    private Panel m_pIdxType;
    private ComboBox m_cbIdxType;
    private Label m_lIdxType;
    private Panel m_pIdxName;
    private TextBox m_tbIdxName;
    private Label m_lIdxName;
    private Panel m_pIdxSpacer2;
    private Panel m_pIdxUniqRev;
    private CheckBox m_cIdxReverse;
    private CheckBox m_cIdxUnique;
    private Label m_lIdxKeys;
    private Panel m_pIdxLeft;
    private DataGrid m_dgIdxs;
    private Panel m_pIdxAddRem;
    private Button m_bIdxRem;
    private Button m_bIdxAdd;
    private Label m_lIdxs;
    /// <summary>
    /// Constraints tab. Which constraint-type panel shows in m_dpcConType depends on the selected
    /// constraint type.
    /// </summary>
    private TabPage m_tpCons;
    private Panel m_pConRight;
    private GroupBox m_gbCon;
    private Panel m_pConScroll;
    private OracleUIVDynamicPanelContainer m_dpcConType;
    private OracleUIVDynamicPanel m_dpConTypeCheck;
    private TextBox m_tbConCheck;
    private Label m_lConCheck;
    /// <summary>
    /// Panel for primary key and unique constraints. It holds the column grid and the optional
    /// index that backs the constraint.
    /// </summary>
    private OracleUIVDynamicPanel m_dpConTypePkeyUniq;
    private Panel m_pConPkeyUniqUsingIdx;
    private ComboBox m_cbConPkeyUniqIndex;
    private Label m_lConPkeyUniqIndex;
    private Panel m_pConPkeyUniqSpacer3;
    private Panel m_pConPkeyUniqAddRem;
    private Button m_bConPkeyUniqAdd;
    private Panel m_pConPkeyUniqSpacer2;
    private Button m_bConPkeyUniqRem;
    private Panel m_pConPkeyUniqSpacer1;
    private DataGrid m_dgConPkeyUniqCols;
    private Label m_lConPkeyUniq;
    /// <summary>
    /// Panel for REF column constraints. m_rbConRefIsScoped and m_rbConRefWithRowid choose between
    /// a scoped ref and a ref with rowid.
    /// </summary>
    private OracleUIVDynamicPanel m_dpConTypeRef;
    /// <summary>
    /// Foreign key panel. The user picks the referenced table, then one of its constraints, then
    /// pairs local columns in m_dgConFkeyAssoc.
    /// </summary>
    private OracleUIVDynamicPanel m_dpConTypeFkey;
    private Panel m_pConFkeyOnDelete;
    private ComboBox m_cbConFkeyDel;
    private Label m_lConFkeyDel;
    /// <summary>
    /// Layout panel with a generic name that holds the foreign key column pairing grid.
    /// </summary>
    private Panel panel1;
    private DataGrid m_dgConFkeyAssoc;
    private Label m_lConFkeyAssoc;
    private Panel m_pConFkeyCon;
    private ComboBox m_cbConFkeyCon;
    private Label m_lConFkeyCon;
    private Panel m_pConFkeyTab;
    private ComboBox m_cbConFkeyTab;
    private Label m_lConFkeyTab;
    private Panel m_pConFkeySpacer1;
    private Label m_lConFkey;
    /// <summary>
    /// Holds the initially-immediate or initially-deferred choice. It only has effect together with
    /// the deferrable flag in m_pConDefEnb.
    /// </summary>
    private Panel m_pConExec;
    private ComboBox m_cbConInitially;
    private Label m_lConInitially;
    private Panel m_pConDefEnb;
    private CheckBox m_cConDeferrable;
    private CheckBox m_cConEnabled;
    private Panel m_pConTop;
    private Panel m_pConType;
    private ComboBox m_cbConType;
    private Label m_lConType;
    private Panel m_pConName;
    private TextBox m_tbConName;
    private Label m_lConName;
    private Panel m_pConSpacer1;
    private Panel m_pConLeft;
    private DataGrid m_dgCons;
    private Panel m_pConAddRem;
    private Button m_bConRem;
    private Button m_bConAdd;
    private Label m_lCons;
    /// <summary>
    /// Object table tab, holding the object type, substitutability and how OIDs are made.
    /// </summary>
    private TabPage m_tpObj;
    /// <summary>
    /// XMLType table tab. The use-schema choice switches m_dpXmlTabContnr between the schema-based
    /// and non-schema panels.
    /// </summary>
    private TabPage m_tpXml;
    private Label m_lXmlStoreAs;
    private ComboBox m_cbXmlStoreAs;
    /// <summary>
    /// Physical storage tab, covering tablespace, block parameters, extents, free lists, buffer
    /// pool and logging.
    /// </summary>
    private TabPage m_tpStorage;
    private TextBox m_tbTabType;
    private Label m_lTabName;
    private TextBox m_tbTabName;
    /// <summary>
    /// The schema owner of the table is picked from a list instead of being typed.
    /// </summary>
    private ComboBox m_cbTabSchName;
    private Label m_lTabType;
    private Label m_lTabSchName;
    private TextBox m_tbMaxTrans;
    private TextBox m_tbPctUsed;
    private TextBox m_tbIniTrans;
    private TextBox m_tbPctFree;
    private Label m_lMaxTrans;
    private Label m_lIniTrans;
    private Label m_lPctUsed;
    private Label m_lPctFree;
    private ComboBox m_cbTablespace;
    /// <summary>
    /// Combo instead of a text box, so that the maximum extent count can also take a non-numeric
    /// choice.
    /// </summary>
    private ComboBox m_cbMaxExt;
    private ComboBox m_cbNextExtUnits;
    private ComboBox m_cbInitialExtUnits;
    private TextBox m_tbPctIncrease;
    private TextBox m_tbMinExt;
    private TextBox m_tbNextExt;
    private Label m_lPctIncrease;
    private Label m_lMaxExt;
    private Label m_lMinExt;
    private Label m_lNextExt;
    private Label m_lInitialExt;
    private TextBox m_tbInitialExt;
    private Panel m_pTop;
    private ComboBox m_cbLogging;
    private Label m_lLogging;
    private Label m_lBufferPool;
    private Label m_lTablespace;
    private ComboBox m_cbBufferPool;
    /// <summary>
    /// Free lists and free list groups are grouped together because they are set side by side in
    /// the storage clause.
    /// </summary>
    private GroupBox m_gbFreeLists;
    private TextBox m_tbList;
    private Label m_lList;
    private Label m_lListGroups;
    private TextBox m_tbListGroups;
    private GroupBox m_gbExt;
    /// <summary>
    /// Group box with a generic name on the constraints tab.
    /// </summary>
    private GroupBox groupBox1;
    private CheckBox m_cConValidate;
    /// <summary>
    /// Panel shown for REF column types, offering to create the ref through m_cColCreateRef.
    /// </summary>
    private OracleUIVDynamicPanel m_dpColTypeIsRef;
    private CheckBox m_cColCreateRef;
    /// <summary>
    /// Panel for nested table columns, giving the name of their storage table.
    /// </summary>
    private OracleUIVDynamicPanel m_dpColTypeNestedStoreAs;
    private TextBox m_tbColTypeNestedStoreAs;
    private Label m_lColTypeNestedStoreAs;
    private Label m_lConUniq;
    private ComboBox m_cbConScopeTabName;
    private RadioButton m_rbConRefIsScoped;
    private RadioButton m_rbConRefWithRowid;
    private Label m_lConRefColName;
    private Label m_lConScopeTabName;
    private ComboBox m_cbObjectTabObjectType;
    private Label m_lObjectTabObjectType;
    private CheckBox m_cObjectSubstitutable;
    private CheckBox m_cConOIDPKBased;
    /// <summary>
    /// OID choice for object tables. The two radio buttons are exclusive, so only one way of making
    /// OIDs is recorded.
    /// </summary>
    private GroupBox m_gbOID;
    private RadioButton m_rbIsOIDSystemGenerated;
    private RadioButton m_rbIsOIDPrimaryKey;
    private ComboBox m_cbConRefColName;
    /// <summary>
    /// Identity column panel. m_dgvIdentityColDataGridView holds the identity properties shown
    /// under m_cColIdentity.
    /// </summary>
    private Panel m_pColIdentity;
    private CheckBox m_cColIdentity;
    private IdentityColDataGridview m_dgvIdentityColDataGridView;
    private Label m_lIdentityColProperties;
    private Label m_lColXmlStoreAs;
    private ComboBox m_cbColXmlSchemaOwner;
    private Label m_lColXmlSchemaOwner;
    private Panel m_pColXmlSchemaOwner;
    private Panel m_pColXmlStoreAs;
    private ComboBox m_cbColXmlStoreAs;
    private Panel m_pColXmlUseSchemaStoreAs;
    /// <summary>
    /// Tooltip for the XML schema combo boxes, separate from m_toolTip, which serves the index key
    /// grid.
    /// </summary>
    private System.Windows.Forms.ToolTip m_XmlSchemaCbToolTip;
    private CheckBox m_cbXmlUseSchema;
    /// <summary>
    /// Switches the XML column editor between its schema-based and non-schema panels. It mirrors
    /// m_dpXmlTabContnr on the XML tab.
    /// </summary>
    private OracleUIVDynamicPanelContainer m_dpColXmlTabContnr;
    private OracleUIVDynamicPanel m_dpColXmlTabUseSchema;
    private CheckBox m_cbColXmlUseSchema;
    private OracleUIVDynamicPanel m_dpColXmlTabNonSchema;
    private Label m_lColXmlBinStorageNonSchema;
    private OracleUIVDynamicPanelContainer m_dpXmlTabContnr;
    private OracleUIVDynamicPanel m_dpXmlTabUseSchema;
    /// <summary>
    /// Nested container inside the schema-based XML panel that shows or hides the binary storage
    /// options.
    /// </summary>
    private OracleUIVDynamicPanelContainer m_dpXmlTabUseSchBinContnr;
    private ComboBox m_cbXmlSchemaOwner;
    /// <summary>
    /// Hosts the XML schema list. The column tab uses a second instance, m_cbColXmlSchema, with its
    /// own data.
    /// </summary>
    private OracleUIVHComboBox m_cbXmlSchema;
    private Label m_lXmlBinStorageUseSchema;
    private ComboBox m_cbXmlBinStorageUseSchema;
    private Label m_lXmlRootElm;
    private Label m_lXmlSchemaOwner;
    private Label m_lXmlSchema;
    private ComboBox m_cbXmlRootElm;
    private OracleUIVDynamicPanel m_dpXmlTabNonSchema;
    private Label m_lXmlBinStorageNonSchema;
    private OracleUIVDynamicPanel m_dpXmlTabUseSchBinPanel;
    private ComboBox m_cbXmlBinStorageNonSchema;
    private Panel m_pColXmlBinStorageNonSchema;
    private Panel m_pColXmlSchema;
    private OracleUIVHComboBox m_cbColXmlSchema;
    private Label m_lColXmlSchema;
    private Panel m_pColXmlRootElm;
    private ComboBox m_cbColXmlRootElm;
    private Label m_lColXmlRootElm;
    /// <summary>
    /// Column-level twin of m_dpXmlTabUseSchBinContnr. Keep the two in step when the XML storage
    /// options change.
    /// </summary>
    private OracleUIVDynamicPanelContainer m_dpColXmlTabUseSchBinContnr;
    private OracleUIVDynamicPanel m_dpColXmlTabUseSchBinPanel;
    private Label m_lColXmlBinStorageUseSchema;
    private Panel m_pColXmlBinStorageUseSchema;
    private ComboBox m_cbColXmlBinStorageUseSchema;
    /// <summary>
    /// Binary storage choice used when an XML column is not schema-based. The schema-based case
    /// uses m_cbColXmlBinStorageUseSchema instead.
    /// </summary>
    private ComboBox m_cbColXmlBinStorageNonSchema;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    #endregion

    /// <summary>
    /// This holds the document data for the table designer
    /// </summary>
    private OracleUILTabDesDocData m_tdDocData;

    /// <summary>
    /// The DataView to the Gen table
    /// </summary>
    private DataView m_dvGen;

    /// <summary>
    /// This is the DataView to the Cols table
    /// </summary>
    private DataView m_dvCols;

    /// <summary>
    /// This is the DataView to the Cons table
    /// </summary>
    private DataView m_dvCons;

    /// <summary>
    /// This is the DataView to the ConCols table
    /// </summary>
    private DataView m_dvConCols;

    /// <summary>
    /// Holds the DataView for the table Idxs.
    /// Idxs is a single datarow in the base table.
    /// </summary>
    private DataView m_dvIdxs;

    /// <summary>
    /// Holds the DataView for the table IdxKeys.
    /// </summary>
    private DataView m_dvIdxKeys;

    /// <summary>
    /// Holds all of the controller for the General Tab
    /// </summary>
    private ArrayList m_genControllers;

    /// <summary>
    /// Holds the schema name.  The schema name is on the General Tab.
    /// </summary>
    private OracleUIVConComboBox m_cbcTabSchName;

    /// <summary>
    /// Holds the table name.  The table name is on the General Tab.
    /// </summary>
    private OracleUIVConTextBox m_tbcTabName;

    /// <summary>
    /// Holds the table type.  The table type is on the General Tab.
    /// </summary>
    private OracleUIVConTextBox m_tbcTabType;

    /// <summary>
    /// Handles the transfer of the Type from DataRow control
    /// </summary>
    private OracleUIVController m_cTabMain;

    /// <summary>
    /// This handles the transfer of Column information from the
    /// control to the doc data
    /// </summary>
    private OracleUIVConDataGrid m_cColMaster;

    /// <summary>
    /// This control handles moving a column down
    /// </summary>
    private OracleUIVController m_cColMoveDown;

    /// <summary>
    /// This control handles moving a column up
    /// </summary>
    private OracleUIVController m_cColMoveUp;

    /// <summary>
    /// This control handles the removal of a column
    /// </summary>
    private OracleUIVController m_cColRem;

    /// <summary>
    /// This control handles the transfer of the
    /// Column Name.
    /// </summary>
    private OracleUIVConTextBox m_tbcColName;

    /// <summary>
    /// This control handles the transfer of the
    /// Column Type.
    /// </summary>
    private OracleUIVConComboBox m_cbcColType;

    /// <summary>
    /// This control handles the transfer of the
    /// Column Default.
    /// </summary>
    private OracleUIVConTextBox m_tbcColDefault;

    /// <summary>
    /// This control handles the transfer of the
    /// Create Ref flag.
    /// </summary>
    private OracleUIVConCheckBox m_cbcColCreateRef;

    /// <summary>
    /// This control handles the transfer of the
    /// Not Null flag.
    /// </summary>
    private OracleUIVConCheckBox m_cbcColNotNull;

    /// <summary>
    /// This controls handles the state of the Column Panel
    /// </summary>
    private OracleUIVController m_cColPanel;

    /// <summary>
    /// This controls handles the state of the XMLType Panel
    /// </summary>
    private OracleUIVController m_cColXmlTabPanel;

    /// <summary>
    /// This controls handles the state of the XMLType use schema panel
    /// </summary>
    private OracleUIVController m_dpcColXmlTabUseSchBinPanel;

    /// <summary>
    /// This handles the transfer of the LOB_SCALE
    /// </summary>
    private OracleUIVConTextBox m_tbcColScale;

    /// <summary>
    /// This handles the transfer of the LOBST_PREC
    /// </summary>
    private OracleUIVConTextBox m_tbcColPrec;

    /// <summary>
    /// This handles the transfer of the NUM_PREC2, TIME_PREC2
    /// </summary>
    private OracleUIVConTextBox m_tbcColPrec2;

    /// <summary>
    /// This handles the transfer of the TIME_SEC_PREC.
    /// </summary>
    private OracleUIVConTextBox m_tbcColSec;

    /// <summary>
    /// This handles the transfer of the TIME_SEC_PREC2.
    /// </summary>
    private OracleUIVConTextBox m_tbcColSec2;

    /// <summary>
    /// This handles the transfer of the DAY_PREC.
    /// </summary>
    private OracleUIVConTextBox m_tbcColDay;

    /// <summary>
    /// This handles the transfer of the YEAR_PREC.
    /// </summary>
    private OracleUIVConTextBox m_tbcColYear;

    /// <summary>
    /// This handles the transfer of the CHAR_PREC.
    /// </summary>
    private OracleUIVConTextBox m_tbcColSize;

    /// <summary>
    /// This handles the transfer of the CHAR_PREC2.
    /// </summary>
    private OracleUIVConTextBox m_tbcColSize2;

    /// <summary>
    /// This handles the transfer of the CHAR_USED.
    /// </summary>
    private OracleUIVConComboBox m_cbcColSem;

    /// <summary>
    /// dropdown for xmlschema
    /// </summary>
    private OracleUIVConComboBox m_cbcColXmlSchema;

    /// <summary>
    /// dropdown for xmlschema rootelement
    /// </summary>
    private OracleUIVConComboBox m_cbcColXmlRootElm;

    ///<summary>
    ///dropdown for xmlschema Owner
    ///</summary>
    private OracleUIVConComboBox m_cbcColXmlSchemaOwner;

    /// <summary>
    /// This handles styles for the col Tab
    /// </summary>
    private DataGridTableStyle m_tsCols;

    /// <summary>
    /// This is the style that supports the display of the
    /// Name Column
    /// </summary>
    private OracleUIVDataGridReadOnlyColumnStyle m_csColName;

    /// <summary>
    /// This is the style that supports the display of the
    /// Type Column
    /// </summary>
    private OracleUIVDataGridReadOnlyColumnStyle m_csColType;

    /// <summary>
    /// This is the style that supports the display of the
    /// NotNull Column
    /// </summary>
    private OracleUIVDataGridBoolColumnStyle m_csColNotNull;

    /// <summary>
    /// This handles layout for the col Tab
    /// </summary>
    private OracleUIVDataGridLayoutMgr m_lmDgCols;

    /// <summary>
    /// This handles the transfer of StoreType information from the
    /// control to the doc data
    /// </summary>
    private OracleUIVConComboBox m_cbcColXmlStoreAs;

    /// <summary>
    /// This handles the transfer of UseSchema information from the
    /// control to the doc data
    /// </summary>
    private OracleUIVConCheckBox m_cbcColXmlUseSchema;

    /// <summary>
    /// This handles the transfer of Storage Element information from the
    /// control to the doc data
    /// </summary>
    private OracleUIVConComboBox m_cbcColXmlBinStorageUseSchema;

    /// <summary>
    /// This handles the transfer of Storage Element information from the
    /// control to the doc data
    /// </summary>
    private OracleUIVConComboBox m_cbcColXmlBinStorageNonSchema;

    /// <summary>
    /// This handles the transfer of the Identity flag.
    /// </summary>
    private OracleUIVConCheckBox m_cbcColIdentity;

    /// <summary>
    /// This handles the transfer of Constraint information from the
    /// control to the doc data
    /// </summary>
    private OracleUIVConDataGrid m_cConMaster;

    /// <summary>
    /// This control handles the removal of a constraint
    /// </summary>
    private OracleUIVController m_cConRem;

    /// <summary>
    /// This control handles the transfer of the Constraint Name.
    /// </summary>
    private OracleUIVConTextBox m_tbcConName;

    /// <summary>
    /// This control handles the transfer of the Constraint Type.
    /// </summary>
    private OracleUIVConComboBox m_cbcConType;

    /// <summary>
    /// This control handles the transfer of the Constraint Enabled flag.
    /// </summary>
    private OracleUIVConCheckBox m_cbcConEnabled;

    /// <summary>
    /// This control handles the transfer of the Constraint Validate/Novalidate flag.
    /// </summary>
    private OracleUIVConCheckBox m_cbcConValidate;

    /// <summary>
    /// This control handles the transfer of the Constraint Deferrable flag.
    /// </summary>
    private OracleUIVConCheckBox m_cbcConDeferrable;

    /// <summary>
    /// This control handles the transfer of the
    /// Constraint Initially.
    /// </summary>
    private OracleUIVConComboBox m_cbcConInitially;

    /// <summary>
    /// This controls handles the state of the Constraint Panel
    /// </summary>
    private OracleUIVController m_cConPanel;

    /// <summary>
    /// This handles the transfer of the three primary key / unique
    /// constraint items.  These three usually appear at the same
    /// time, even though in the doc data there is no relationship
    /// between them.
    /// </summary>
    private OracleUIVController m_cConPkeyUniqText;

    /// <summary>
    /// This handles the transfer of the columns of the primary key /
    /// unique constraint to the doc data
    /// </summary>
    private OracleUIVConDataGrid m_cConPkeyUniqCols;

    /// <summary>
    /// This handles the transfer of column names of the primary key /
    /// unique constraint to the doc data
    /// </summary>
    private OracleUIVDataGridComboBoxColumnStyle m_csConColPkeyUniqName;

    /// <summary>
    /// This handles the transfer of the ConCol name.
    /// </summary>
    private OracleUIVConComboBox m_cbcConColPkeyUniqName;

    /// <summary>
    /// This handles the transfer of the scope table name.
    /// </summary>
    private OracleUIVConComboBox m_cbcConScopeTabName;

    /// <summary>
    /// This handles the transfer of the ConCol RefCol name.
    /// </summary>
    private OracleUIVConComboBox m_cbcConRefColName;

    /// <summary>
    /// This control handles the adding of a pKeyUnique Column.
    /// </summary>
    private OracleUIVController m_cConPkeyUniqColAdd;

    /// <summary>
    /// This control handles the removal of a pKeyUnique Column.
    /// </summary>
    private OracleUIVController m_cConPkeyUniqColRem;

    /// <summary>
    /// This handles the transfer of the PK using index name.
    /// </summary>
    private OracleUIVConComboBox m_cbcConPkeyUniqIndex;

    /// <summary>
    /// This handles the transfer of the Foreign Key Table name.
    /// </summary>
    private OracleUIVConComboBox m_cbcConFkeyTab;

    /// <summary>
    /// This handles the transfer of the Foreign Key Constraint name.
    /// </summary>
    private OracleUIVConComboBox m_cbcConFkeyCon;

    /// <summary>
    /// This handles the transfer of the Foreign Key Columns and Local Columns
    /// to the doc data
    /// </summary>
    private OracleUIVConDataGrid m_cConFkeyAssoc;

    /// <summary>
    /// This handles the transfer of local Key Local Column names.
    /// </summary>
    private OracleUIVDataGridComboBoxColumnStyle m_csConColFkeyLocalCol;

    /// <summary>
    /// This handles the transfer of the ConCol name.
    /// </summary>
    private OracleUIVConComboBox m_cbcConColFkeyLocalCol;

    /// <summary>
    /// This handles the transfer of Foreign Key Delete Actions.
    /// </summary>
    private OracleUIVConComboBox m_cbcConFkeyDel;

    /// <summary>
    /// This handles the transfer of the check constraint condition.
    /// </summary>
    private OracleUIVConTextBox m_tbcConCheck;

    /// <summary>
    /// This handles styles for the con Tab
    /// </summary>
    private DataGridTableStyle m_tsCons;

    /// <summary>
    /// This is the style that supports the display of the
    /// Name Column
    /// </summary>
    private OracleUIVDataGridReadOnlyColumnStyle m_csConName;

    /// <summary>
    /// This is the style that supports the display of the
    /// Type Column
    /// </summary>
    private OracleUIVDataGridReadOnlyColumnStyle m_csConType;

    /// <summary>
    /// This handles layout for the con Tab
    /// </summary>
    private OracleUIVDataGridLayoutMgr m_lmDgCon;

    /// <summary>
    /// This handles styles for the pKeyUnique Tab
    /// </summary>
    private DataGridTableStyle m_tsConPkeyUniqCols;

    /// <summary>
    /// This handles layout for the pKeyUniqueCol Tab
    /// </summary>
    private OracleUIVDataGridLayoutMgr m_lmDgConPkeyUniqCols;

    /// <summary>
    /// This handles styles for the fKeyCol Tab
    /// </summary>
    private DataGridTableStyle m_tsConFkeyAssoc;

    /// <summary>
    /// This is the pkey column name
    /// </summary>
    private OracleUIVDataGridReadOnlyColumnStyle m_csConFkeyAssoc;

    /// <summary>
    /// This handles layout for the fKeyCol Tab
    /// </summary>
    private OracleUIVDataGridLayoutMgr m_lmDgConFkeyAssoc;

    /// <summary>
    /// This handles the transfer of Index information from the
    /// control to the doc data
    /// </summary>
    private OracleUIVConDataGrid m_cIdxMaster;

    /// <summary>
    /// This control handles the removal of an Index
    /// </summary>
    private OracleUIVController m_cIdxRem;

    /// <summary>
    /// This control handles the transfer of the Index Name.
    /// </summary>
    private OracleUIVConTextBox m_tbcIdxName;

    /// <summary>
    /// This control handles the transfer of the Index Type.
    /// </summary>
    private OracleUIVConComboBox m_cbcIdxType;

    /// <summary>
    /// This control handles the transfer of the Index Unique flag.
    /// </summary>
    private OracleUIVConCheckBox m_cbcIdxUnique;

    /// <summary>
    /// This control handles the transfer of the Index Reverse flag.
    /// </summary>
    private OracleUIVConCheckBox m_cbcIdxReverse;

    /// <summary>
    /// This handles the transfer of Index Key information from the
    /// control to the doc data
    /// </summary>
    private OracleUIVConDataGrid m_cIdxKeys;

    /// <summary>
    /// This handles the transfer of column names of the key in the index to
    /// the doc data
    /// </summary>
    private OracleUIVDataGridComboBoxColumnStyle m_csIdxKey;

    /// <summary>
    /// This handles the transfer of column ascending flag of the key in the index to
    /// the doc data
    /// </summary>
    private OracleUIVDataGridComboBoxColumnStyle m_csIdxKeyAsc;

    /// <summary>
    /// This handles the transfer of the col name.
    /// </summary>
    private OracleUIVConComboBox m_cbcIdxKey;

    /// <summary>
    /// This handles the transfer of the col ascending state.
    /// </summary>
    private OracleUIVConComboBox m_cbcIdxKeyAsc;

    /// <summary>
    /// This handles layout for the Keys portion of the Idxs Tab
    /// </summary>
    private OracleUIVDataGridLayoutMgr m_lmDgIdxKeys;

    /// <summary>
    /// This control handles the adding of a idxKey
    /// </summary>
    private OracleUIVController m_cIdxKeyAdd;

    /// <summary>
    /// This control handles the removal of a idxKey
    /// </summary>
    private OracleUIVController m_cIdxKeyRem;

    /// <summary>
    /// This handles styles for the Idxs data grid
    /// </summary>
    private DataGridTableStyle m_tsIdxs;

    /// <summary>
    /// This is the style that supports the display of the
    /// Name Column
    /// </summary>
    private OracleUIVDataGridReadOnlyColumnStyle m_csIdxName;

    /// <summary>
    /// This is the style that supports the display of the
    /// Type Column
    /// </summary>
    private OracleUIVDataGridReadOnlyColumnStyle m_csIdxType;

    /// <summary>
    /// This handles layout for the Idxs data grid
    /// </summary>
    private OracleUIVDataGridLayoutMgr m_lmDgIdxs;

    /// <summary>
    /// This handles styles for the key Tab
    /// </summary>
    private DataGridTableStyle m_tsIdxKey;

    /// <summary>
    /// This handles the transfer of the use schema state.
    /// </summary>
    private OracleUIVConCheckBox m_cbcXmlUseSchema;

    /// <summary>
    /// dropdown for tbcXmlSchemaOwner
    /// </summary>
    private OracleUIVConComboBox m_cbcXmlSchemaOwner;

    /// <summary>
    /// dropdown for tbcXmlSchema
    /// </summary>
    private OracleUIVConComboBox m_cbcXmlSchema;

    /// <summary>
    /// dropdown for tbcXmlrootelement
    /// </summary>
    private OracleUIVConComboBox m_cbcXmlRootElm;

    /// <summary>
    /// This handles the transfer of the default storage.
    /// Stored as StoreAs
    /// </summary>
    private OracleUIVConComboBox m_cbcXmlStoreAs;

    /// <summary>
    /// This handles the transfer of the nonschemabased storage element
    /// </summary>
    private OracleUIVConComboBox m_cbcXmlBinStorageNonSchema;

    /// <summary>
    /// This handles the transfer of the useschemabased storage element
    /// </summary>
    private OracleUIVConComboBox m_cbcXmlBinStorageUseSchema;

    /// <summary>
    /// This controls handles the state of the XMLType Panel
    /// </summary>
    private OracleUIVController m_cXmlTabPanel;

    /// <summary>
    /// This controls handles the state of the XmlType useschema panel
    /// </summary>
    private OracleUIVController m_dpcXmlTabUseSchBinPanel;

    /// <summary>
    /// This handles the transfer of the storage.TabSpace
    /// </summary>
    private OracleUIVConComboBox m_cbcStoTablespaces;

    /// <summary>
    /// This handles the transfer of the storage.PctFree
    /// </summary>
    private OracleUIVConTextBox m_tbcStoPctFree;

    /// <summary>
    /// This handles the transfer of the storage.PctUsed
    /// </summary>
    private OracleUIVConTextBox m_tbcStoPctUsed;

    /// <summary>
    /// This handles the transfer of the storage.IniTrans
    /// </summary>
    private OracleUIVConTextBox m_tbcStoIniTrans;

    /// <summary>
    /// This handles the transfer of the storage.MaxTrans
    /// </summary>
    private OracleUIVConTextBox m_tbcStoMaxTrans;

    /// <summary>
    /// This handles the transfer of the storage.IniExtSize
    /// </summary>
    private OracleUIVConTextBox m_tbcStoIniExt;

    /// <summary>
    /// This handles the transfer of the storage.IniExtUnits
    /// </summary>
    private OracleUIVConComboBox m_cbcStoIniExtUnits;

    /// <summary>
    /// This handles the transfer of the storage.NextExtSize
    /// </summary>
    private OracleUIVConTextBox m_tbcStoNextExt;

    /// <summary>
    /// This handles the transfer of the storage.NextExtUnits
    /// </summary>
    private OracleUIVConComboBox m_cbcStoNextExtUnits;

    /// <summary>
    /// This handles the transfer of the storage.MinExt
    /// </summary>
    private OracleUIVConTextBox m_tbcStoMinExt;

    /// <summary>
    /// This handles the transfer of the storage.MaxExt
    /// </summary>
    private OracleUIVConComboBox m_cbcStoMaxExt;

    /// <summary>
    /// This handles the transfer of the storage.PctInc
    /// </summary>
    private OracleUIVConTextBox m_tbcStoPctInc;

    /// <summary>
    /// This handles the transfer of the storage.Freelists
    /// </summary>
    private OracleUIVConTextBox m_tbcStoFreelists;

    /// <summary>
    /// This handles the transfer of the storage.FreelistGroups
    /// </summary>
    private OracleUIVConTextBox m_tbcStoFreelistGroups;

    /// <summary>
    /// This handles the transfer of the storage.BufferPool
    /// </summary>
    private OracleUIVConComboBox m_cbcStoBufferPool;

    /// <summary>
    /// This handles the transfer of the storage.LoggingCombo
    /// </summary>
    private OracleUIVConComboBox m_cbcStoLogging;

    /// <summary>
    /// This control handles the transfer of the Rbslection
    /// for the ConRef
    /// </summary>
    private OracleUIVConRadioButton m_rbcConRefWithRowid;

    /// <summary>
    /// This control handles the transfer of the RbSection
    /// for the COnRef
    /// </summary>
    private OracleUIVConRadioButton m_rbcConRefIsScoped;

    /// <summary>
    /// This combo box holds the ObjectType for the OnjectTable
    /// </summary>
    private OracleUIVConComboBox m_cbcObjectTabObjectType;

    /// <summary>
    /// This holds the selection about whether row object OIDs are system generated
    /// </summary>
    private OracleUIVConRadioButton m_rbcIsOIDSystemGenerated;

    /// <summary>
    /// This holds the selection about whether row object OIDs are PrimaryKey
    /// based.
    /// </summary>
    private OracleUIVConRadioButton m_rbcIsOIDPrimaryKey;

    /// <summary>
    /// This holds the selection about whether ObjectTable is substitutable
    /// </summary>
    private OracleUIVConCheckBox m_ccObjectSubstitutable;

    /// <summary>
    /// This holds the selection about whether row object OIDs are PrimaryKey
    /// based.
    /// </summary>
    private OracleUIVConCheckBox m_ccIsOIDPrimaryKey;

    /// <summary>
    /// Holds all of the controls that are part of this view.
    /// Every control added to this view should be added
    /// to this list.
    /// </summary>
    private ArrayList m_allControls;

    /// <summary>
    /// This holds all of the data grids on this table.
    /// Every Data Grid in the view should be added to this
    /// list.  It is necessary to add the data grid even if
    /// its parent tab is invisible
    /// </summary>
    private ArrayList m_allDataGrids;

    /// <summary>
    /// This holds all of the controllers in this view.  Every
    /// controller in the View should be added to this list
    /// </summary>
    private ArrayList m_allControllers;

    /// <summary>
    /// This is the general state for suspending data bindings
    /// </summary>
    private int m_suspendBindings;

    /// <summary>
    /// This holds a list of data grids that have been suspended
    /// </summary>
    private ArrayList m_suspendedDataGrids;

    /// <summary>
    /// This holds a list of data grid datasources from the data grids
    /// that have been suspended
    /// </summary>
    private ArrayList m_suspendedDataGridDataSources;

    /// <summary>
    /// This holds a list of data grid data source positions from the
    /// data grids that have been suspended
    /// </summary>
    private ArrayList m_suspendedDataGridPositions;

    /// <summary>
    /// This holds a list of controllers that have been suspended
    /// </summary>
    private ArrayList m_suspendedControllers;

    /// <summary>
    /// This holds the ToolTip that is shown in the Index Key data grid
    /// </summary>
    private System.Windows.Forms.ToolTip m_toolTip;

    /// <summary>
    /// This holds the version of the database this is connected to
    /// </summary>
    private DatabaseVersion m_databaseVersion;

    /// <summary>
    /// This holds the number of the row last moused over
    /// </summary>
    private int m_nLastToolTipRow;

    /// <summary>
    /// This holds the number of the last column of the control last
    /// moused over
    /// </summary>
    private int m_nLastToolTipCol;

    /// <summary>
    /// This records which page should be active when the designer frame is showing
    /// </summary>
    private OracleUILTabDesDocData.DisplayTabPage m_tabPage;

    /// <summary>
    /// This holds the columns name that we'll need to select after a full
    /// refresh
    /// </summary>
    private string m_objNameToSelect;
  }
}
