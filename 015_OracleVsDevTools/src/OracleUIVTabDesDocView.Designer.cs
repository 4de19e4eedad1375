namespace Oracle.VsDevTools
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	public partial class OracleUIVTabDesDocView : OracleUIVDesDocViewBase
	{
		/// <summary>
		/// Builds every tab's controls; all layout is suspended until construction finishes.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.m_dgConUniqCols = new System.Windows.Forms.DataGrid();
			this.m_cbConUniqIndex = new System.Windows.Forms.ComboBox();
			this.m_lConUniqIndex = new System.Windows.Forms.Label();
			this.m_bConUniqRem = new System.Windows.Forms.Button();
			this.m_bConUniqAdd = new System.Windows.Forms.Button();
			this.m_lConUniq = new System.Windows.Forms.Label();
			this.m_pMain = new System.Windows.Forms.Panel();
			this.m_tcMain = new System.Windows.Forms.TabControl();
			this.m_tpCols = new System.Windows.Forms.TabPage();
			this.m_pColRight = new System.Windows.Forms.Panel();
			this.m_gbCol = new System.Windows.Forms.GroupBox();
			this.m_pColScroll = new System.Windows.Forms.Panel();
			this.m_pColIdentity = new System.Windows.Forms.Panel();
			this.m_dgvIdentityColDataGridView = new IdentityColDataGridview();
			this.m_lIdentityColProperties = new System.Windows.Forms.Label();
			this.m_cColIdentity = new System.Windows.Forms.CheckBox();
			this.m_dpcColType = new OracleUIVDynamicPanelContainer();
			this.m_dpColTypXml = new OracleUIVDynamicPanel();
			this.m_dpColXmlTabContnr = new OracleUIVDynamicPanelContainer();

			this.m_dpColXmlTabNonSchema = new OracleUIVDynamicPanel();
			this.m_pColXmlBinStorageNonSchema = new System.Windows.Forms.Panel();
			this.m_cbColXmlBinStorageNonSchema = new System.Windows.Forms.ComboBox();
			this.m_lColXmlBinStorageNonSchema = new System.Windows.Forms.Label();
			this.m_dpColXmlTabUseSchema = new OracleUIVDynamicPanel();
			this.m_dpColXmlTabUseSchBinContnr = new OracleUIVDynamicPanelContainer();
			this.m_dpColXmlTabUseSchBinPanel = new OracleUIVDynamicPanel();
			this.m_pColXmlBinStorageUseSchema = new System.Windows.Forms.Panel();
			this.m_cbColXmlBinStorageUseSchema = new System.Windows.Forms.ComboBox();
			this.m_lColXmlBinStorageUseSchema = new System.Windows.Forms.Label();

			this.m_pColXmlRootElm = new System.Windows.Forms.Panel();
			this.m_cbColXmlRootElm = new System.Windows.Forms.ComboBox();
			this.m_lColXmlRootElm = new System.Windows.Forms.Label();
			this.m_pColXmlSchema = new System.Windows.Forms.Panel();
			this.m_cbColXmlSchema = new OracleUIVHComboBox();
			this.m_lColXmlSchema = new System.Windows.Forms.Label();
			this.m_pColXmlSchemaOwner = new System.Windows.Forms.Panel();
			this.m_cbColXmlSchemaOwner = new System.Windows.Forms.ComboBox();
			this.m_lColXmlSchemaOwner = new System.Windows.Forms.Label();

			this.m_pColXmlUseSchemaStoreAs = new System.Windows.Forms.Panel();
			this.m_cbColXmlUseSchema = new System.Windows.Forms.CheckBox();
			this.m_pColXmlStoreAs = new System.Windows.Forms.Panel();
			this.m_cbColXmlStoreAs = new System.Windows.Forms.ComboBox();
			this.m_lColXmlStoreAs = new System.Windows.Forms.Label();
			
			this.m_dpColTypePrecScale = new OracleUIVDynamicPanel();
			this.m_tbColScale = new System.Windows.Forms.TextBox();
			this.m_lColScale = new System.Windows.Forms.Label();
			this.m_pColPrecision = new System.Windows.Forms.Panel();
			this.m_tbColPrec2 = new System.Windows.Forms.TextBox();
			this.m_lColPrec2 = new System.Windows.Forms.Label();
			this.m_dpColTypePrec = new OracleUIVDynamicPanel();
			this.m_tbColPrec = new System.Windows.Forms.TextBox();
			this.m_lColPrec = new System.Windows.Forms.Label();
			this.m_dpColTypeNT = new OracleUIVDynamicPanel();
			this.m_cbColSub = new System.Windows.Forms.ComboBox();
			this.m_lColSub = new System.Windows.Forms.Label();
			this.m_dpColTypeYear = new OracleUIVDynamicPanel();
			this.m_tbColYear = new System.Windows.Forms.TextBox();
			this.m_lColYear = new System.Windows.Forms.Label();
			this.m_dpColTypeDaySec = new OracleUIVDynamicPanel();
			this.m_gbColDaySecPrec = new System.Windows.Forms.GroupBox();
			this.panel3 = new System.Windows.Forms.Panel();
			this.m_tbColSec = new System.Windows.Forms.TextBox();
			this.m_lColSec = new System.Windows.Forms.Label();
			this.m_pColDayPrec = new System.Windows.Forms.Panel();
			this.m_tbColDay = new System.Windows.Forms.TextBox();
			this.m_lColDay = new System.Windows.Forms.Label();
			this.m_dpColTypeSize = new OracleUIVDynamicPanel();
			this.m_tbColSize = new System.Windows.Forms.TextBox();
			this.m_lColSize = new System.Windows.Forms.Label();
			this.m_dpColTypeSub = new OracleUIVDynamicPanel();
			this.m_lColSub2 = new System.Windows.Forms.Label();
			this.m_cbColSub2 = new System.Windows.Forms.ComboBox();
			this.m_dpColTypeSec = new OracleUIVDynamicPanel();
			this.m_tbColSec2 = new System.Windows.Forms.TextBox();
			this.m_lColSec2 = new System.Windows.Forms.Label();
			this.m_dpColTypeNone = new OracleUIVDynamicPanel();
			this.m_dpColTypeSizeSem = new OracleUIVDynamicPanel();
			this.m_cbColSem = new System.Windows.Forms.ComboBox();
			this.m_lColSem = new System.Windows.Forms.Label();
			this.m_pColSize = new System.Windows.Forms.Panel();
			this.m_tbColSize2 = new System.Windows.Forms.TextBox();
			this.m_lColSize2 = new System.Windows.Forms.Label();
			this.m_dpColTypeIsRef = new OracleUIVDynamicPanel();
			this.m_cColCreateRef = new System.Windows.Forms.CheckBox();
			this.m_dpColTypeNestedStoreAs = new OracleUIVDynamicPanel();
			this.m_lColTypeNestedStoreAs = new System.Windows.Forms.Label();
			this.m_tbColTypeNestedStoreAs = new System.Windows.Forms.TextBox();
			this.m_pColTop = new System.Windows.Forms.Panel();
			this.m_cColNotNull = new System.Windows.Forms.CheckBox();
			this.m_pColDefault = new System.Windows.Forms.Panel();
			this.m_tbColDefault = new System.Windows.Forms.TextBox();
			this.m_lColDefault = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.m_cbColType = new System.Windows.Forms.ComboBox();
			this.m_lColType = new System.Windows.Forms.Label();
			this.m_pColName = new System.Windows.Forms.Panel();
			this.m_tbColName = new System.Windows.Forms.TextBox();
			this.m_lColName = new System.Windows.Forms.Label();
			this.m_pColSpacer1 = new System.Windows.Forms.Panel();
			this.m_pColMaster = new System.Windows.Forms.Panel();
			this.m_dgCols = new OracleUIVTableDesDataGrid();
			this.m_lCols = new System.Windows.Forms.Label();
			this.m_pColMoveParent = new System.Windows.Forms.Panel();
			this.m_pColMove = new System.Windows.Forms.Panel();
			this.m_bColMoveUp = new System.Windows.Forms.Button();
			this.m_bColMoveDown = new System.Windows.Forms.Button();
			this.m_pColAddRem = new System.Windows.Forms.Panel();
			this.m_bColRemove = new System.Windows.Forms.Button();
			this.m_bColAdd = new System.Windows.Forms.Button();
			this.m_tpObj = new System.Windows.Forms.TabPage();
			this.m_cObjectSubstitutable = new System.Windows.Forms.CheckBox();
			this.m_lObjectTabObjectType = new System.Windows.Forms.Label();
			this.m_cbObjectTabObjectType = new System.Windows.Forms.ComboBox();
			this.m_gbOID = new System.Windows.Forms.GroupBox();
			this.m_rbIsOIDSystemGenerated = new System.Windows.Forms.RadioButton();
			this.m_rbIsOIDPrimaryKey = new System.Windows.Forms.RadioButton();
			this.m_tpIdxs = new System.Windows.Forms.TabPage();
			this.m_pIdxRight = new System.Windows.Forms.Panel();
			this.m_gbIdx = new System.Windows.Forms.GroupBox();
			this.m_pIdxScroll = new System.Windows.Forms.Panel();
			this.m_pIdxKeysAddRem = new System.Windows.Forms.Panel();
			this.m_bIdxKeyAdd = new System.Windows.Forms.Button();
			this.m_pIdxSpacer4 = new System.Windows.Forms.Panel();
			this.m_bIdxKeyRem = new System.Windows.Forms.Button();
			this.m_pIdxSpacer1 = new System.Windows.Forms.Panel();
			this.m_dgIdxKeys = new System.Windows.Forms.DataGrid();
			this.m_pIdxTop = new System.Windows.Forms.Panel();
			this.m_pIdxType = new System.Windows.Forms.Panel();
			this.m_cbIdxType = new System.Windows.Forms.ComboBox();
			this.m_lIdxType = new System.Windows.Forms.Label();
			this.m_pIdxName = new System.Windows.Forms.Panel();
			this.m_tbIdxName = new System.Windows.Forms.TextBox();
			this.m_lIdxName = new System.Windows.Forms.Label();
			this.m_pIdxSpacer2 = new System.Windows.Forms.Panel();
			this.m_pIdxUniqRev = new System.Windows.Forms.Panel();
			this.m_cIdxReverse = new System.Windows.Forms.CheckBox();
			this.m_cIdxUnique = new System.Windows.Forms.CheckBox();
			this.m_lIdxKeys = new System.Windows.Forms.Label();
			this.m_pIdxLeft = new System.Windows.Forms.Panel();
			this.m_dgIdxs = new System.Windows.Forms.DataGrid();
			this.m_pIdxAddRem = new System.Windows.Forms.Panel();
			this.m_bIdxRem = new System.Windows.Forms.Button();
			this.m_bIdxAdd = new System.Windows.Forms.Button();
			this.m_lIdxs = new System.Windows.Forms.Label();
			this.m_tpCons = new System.Windows.Forms.TabPage();
			this.m_pConRight = new System.Windows.Forms.Panel();
			this.m_gbCon = new System.Windows.Forms.GroupBox();
			this.m_pConScroll = new System.Windows.Forms.Panel();
			this.m_dpcConType = new OracleUIVDynamicPanelContainer();
			this.m_dpConTypeRef = new OracleUIVDynamicPanel();
			this.m_lConRefColName = new System.Windows.Forms.Label();
			this.m_rbConRefWithRowid = new System.Windows.Forms.RadioButton();
			this.m_rbConRefIsScoped = new System.Windows.Forms.RadioButton();
			this.m_cbConScopeTabName = new System.Windows.Forms.ComboBox();
			this.m_cbConRefColName = new System.Windows.Forms.ComboBox();
			this.m_dpConTypeCheck = new OracleUIVDynamicPanel();
			this.m_tbConCheck = new System.Windows.Forms.TextBox();
			this.m_lConCheck = new System.Windows.Forms.Label();
			this.m_dpConTypePkeyUniq = new OracleUIVDynamicPanel();
			this.m_cConOIDPKBased = new System.Windows.Forms.CheckBox();
			this.m_pConPkeyUniqUsingIdx = new System.Windows.Forms.Panel();
			this.m_cbConPkeyUniqIndex = new System.Windows.Forms.ComboBox();
			this.m_lConPkeyUniqIndex = new System.Windows.Forms.Label();
			this.m_pConPkeyUniqSpacer3 = new System.Windows.Forms.Panel();
			this.m_pConPkeyUniqAddRem = new System.Windows.Forms.Panel();
			this.m_bConPkeyUniqAdd = new System.Windows.Forms.Button();
			this.m_pConPkeyUniqSpacer2 = new System.Windows.Forms.Panel();
			this.m_bConPkeyUniqRem = new System.Windows.Forms.Button();
			this.m_pConPkeyUniqSpacer1 = new System.Windows.Forms.Panel();
			this.m_dgConPkeyUniqCols = new System.Windows.Forms.DataGrid();
			this.m_lConPkeyUniq = new System.Windows.Forms.Label();
			this.m_dpConTypeFkey = new OracleUIVDynamicPanel();
			this.m_pConFkeyOnDelete = new System.Windows.Forms.Panel();
			this.m_cbConFkeyDel = new System.Windows.Forms.ComboBox();
			this.m_lConFkeyDel = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.m_dgConFkeyAssoc = new System.Windows.Forms.DataGrid();
			this.m_lConFkeyAssoc = new System.Windows.Forms.Label();
			this.m_pConFkeyCon = new System.Windows.Forms.Panel();
			this.m_cbConFkeyCon = new System.Windows.Forms.ComboBox();
			this.m_lConFkeyCon = new System.Windows.Forms.Label();
			this.m_pConFkeyTab = new System.Windows.Forms.Panel();
			this.m_cbConFkeyTab = new System.Windows.Forms.ComboBox();
			this.m_lConFkeyTab = new System.Windows.Forms.Label();
			this.m_pConFkeySpacer1 = new System.Windows.Forms.Panel();
			this.m_lConFkey = new System.Windows.Forms.Label();
			this.m_pConExec = new System.Windows.Forms.Panel();
			this.m_cbConInitially = new System.Windows.Forms.ComboBox();
			this.m_lConInitially = new System.Windows.Forms.Label();
			this.m_pConDefEnb = new System.Windows.Forms.Panel();
			this.m_cConValidate = new System.Windows.Forms.CheckBox();
			this.m_cConDeferrable = new System.Windows.Forms.CheckBox();
			this.m_cConEnabled = new System.Windows.Forms.CheckBox();
			this.m_pConTop = new System.Windows.Forms.Panel();
			this.m_pConType = new System.Windows.Forms.Panel();
			this.m_cbConType = new System.Windows.Forms.ComboBox();
			this.m_lConType = new System.Windows.Forms.Label();
			this.m_pConName = new System.Windows.Forms.Panel();
			this.m_tbConName = new System.Windows.Forms.TextBox();
			this.m_lConName = new System.Windows.Forms.Label();
			this.m_pConSpacer1 = new System.Windows.Forms.Panel();
			this.m_pConLeft = new System.Windows.Forms.Panel();
			this.m_dgCons = new System.Windows.Forms.DataGrid();
			this.m_pConAddRem = new System.Windows.Forms.Panel();
			this.m_bConRem = new System.Windows.Forms.Button();
			this.m_bConAdd = new System.Windows.Forms.Button();
			this.m_lCons = new System.Windows.Forms.Label();
			this.m_tpStorage = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_cbLogging = new System.Windows.Forms.ComboBox();
			this.m_lLogging = new System.Windows.Forms.Label();
			this.m_cbBufferPool = new System.Windows.Forms.ComboBox();
			this.m_lBufferPool = new System.Windows.Forms.Label();
			this.m_tbMaxTrans = new System.Windows.Forms.TextBox();
			this.m_tbPctUsed = new System.Windows.Forms.TextBox();
			this.m_tbIniTrans = new System.Windows.Forms.TextBox();
			this.m_tbPctFree = new System.Windows.Forms.TextBox();
			this.m_lMaxTrans = new System.Windows.Forms.Label();
			this.m_lIniTrans = new System.Windows.Forms.Label();
			this.m_lPctUsed = new System.Windows.Forms.Label();
			this.m_lPctFree = new System.Windows.Forms.Label();
			this.m_lTablespace = new System.Windows.Forms.Label();
			this.m_gbFreeLists = new System.Windows.Forms.GroupBox();
			this.m_tbList = new System.Windows.Forms.TextBox();
			this.m_lList = new System.Windows.Forms.Label();
			this.m_lListGroups = new System.Windows.Forms.Label();
			this.m_tbListGroups = new System.Windows.Forms.TextBox();
			this.m_cbTablespace = new System.Windows.Forms.ComboBox();
			this.m_gbExt = new System.Windows.Forms.GroupBox();
			this.m_cbMaxExt = new System.Windows.Forms.ComboBox();
			this.m_cbNextExtUnits = new System.Windows.Forms.ComboBox();
			this.m_cbInitialExtUnits = new System.Windows.Forms.ComboBox();
			this.m_tbPctIncrease = new System.Windows.Forms.TextBox();
			this.m_tbMinExt = new System.Windows.Forms.TextBox();
			this.m_tbNextExt = new System.Windows.Forms.TextBox();
			this.m_lPctIncrease = new System.Windows.Forms.Label();
			this.m_lMaxExt = new System.Windows.Forms.Label();
			this.m_lMinExt = new System.Windows.Forms.Label();
			this.m_lNextExt = new System.Windows.Forms.Label();
			this.m_lInitialExt = new System.Windows.Forms.Label();
			this.m_tbInitialExt = new System.Windows.Forms.TextBox();
			this.m_tpXml = new System.Windows.Forms.TabPage();
			this.m_dpXmlTabContnr = new OracleUIVDynamicPanelContainer();
			this.m_dpXmlTabUseSchema = new OracleUIVDynamicPanel();
			this.m_dpXmlTabUseSchBinContnr = new OracleUIVDynamicPanelContainer();
			this.m_dpXmlTabUseSchBinPanel = new OracleUIVDynamicPanel();
			this.m_lXmlBinStorageUseSchema = new System.Windows.Forms.Label();
			this.m_cbXmlBinStorageUseSchema = new System.Windows.Forms.ComboBox();
			this.m_cbXmlSchemaOwner = new System.Windows.Forms.ComboBox();
			this.m_cbXmlSchema = new OracleUIVHComboBox();
			this.m_lXmlRootElm = new System.Windows.Forms.Label();
			this.m_lXmlSchemaOwner = new System.Windows.Forms.Label();
			this.m_lXmlSchema = new System.Windows.Forms.Label();
			this.m_cbXmlRootElm = new System.Windows.Forms.ComboBox();
			this.m_dpXmlTabNonSchema = new OracleUIVDynamicPanel();
			this.m_lXmlBinStorageNonSchema = new System.Windows.Forms.Label();
			this.m_cbXmlBinStorageNonSchema = new System.Windows.Forms.ComboBox();
			this.m_cbXmlUseSchema = new System.Windows.Forms.CheckBox();
			this.m_lXmlStoreAs = new System.Windows.Forms.Label();
			this.m_cbXmlStoreAs = new System.Windows.Forms.ComboBox();
			this.m_pTop = new System.Windows.Forms.Panel();
			this.m_tbTabType = new System.Windows.Forms.TextBox();
			this.m_lTabName = new System.Windows.Forms.Label();
			this.m_tbTabName = new System.Windows.Forms.TextBox();
			this.m_cbTabSchName = new System.Windows.Forms.ComboBox();
			this.m_lTabType = new System.Windows.Forms.Label();
			this.m_lTabSchName = new System.Windows.Forms.Label();
			this.m_lConScopeTabName = new System.Windows.Forms.Label();
			this.m_XmlSchemaCbToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_pContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_dgConUniqCols)).BeginInit();
			this.m_pMain.SuspendLayout();
			this.m_tcMain.SuspendLayout();
			this.m_tpCols.SuspendLayout();
			this.m_pColRight.SuspendLayout();
			this.m_gbCol.SuspendLayout();
			this.m_pColScroll.SuspendLayout();
			this.m_pColIdentity.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_dgvIdentityColDataGridView)).BeginInit();
			this.m_dpcColType.SuspendLayout();
			this.m_dpColTypXml.SuspendLayout();			
			this.m_dpColXmlTabContnr.SuspendLayout();

			this.m_dpColXmlTabNonSchema.SuspendLayout();

			this.m_pColXmlBinStorageNonSchema.SuspendLayout();
			this.m_dpColXmlTabUseSchema.SuspendLayout();
			this.m_dpColXmlTabUseSchBinContnr.SuspendLayout();
			this.m_dpColXmlTabUseSchBinPanel.SuspendLayout();
			this.m_pColXmlBinStorageUseSchema.SuspendLayout();
			this.m_pColXmlRootElm.SuspendLayout();	
			this.m_pColXmlSchema.SuspendLayout();
			this.m_pColXmlSchemaOwner.SuspendLayout();
			this.m_pColXmlUseSchemaStoreAs.SuspendLayout();
			this.m_pColXmlStoreAs.SuspendLayout();
			this.m_dpColTypePrecScale.SuspendLayout();
			this.m_pColPrecision.SuspendLayout();
			this.m_dpColTypePrec.SuspendLayout();
			this.m_dpColTypeNT.SuspendLayout();
			this.m_dpColTypeYear.SuspendLayout();
			this.m_dpColTypeDaySec.SuspendLayout();
			this.m_gbColDaySecPrec.SuspendLayout();
			this.panel3.SuspendLayout();
			this.m_pColDayPrec.SuspendLayout();
			this.m_dpColTypeSize.SuspendLayout();
			this.m_dpColTypeSub.SuspendLayout();
			this.m_dpColTypeSec.SuspendLayout();
			this.m_dpColTypeSizeSem.SuspendLayout();
			this.m_pColSize.SuspendLayout();
			this.m_dpColTypeIsRef.SuspendLayout();
			this.m_dpColTypeNestedStoreAs.SuspendLayout();
			this.m_pColTop.SuspendLayout();
			this.m_pColDefault.SuspendLayout();
			this.panel2.SuspendLayout();
			this.m_pColName.SuspendLayout();
			this.m_pColMaster.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_dgCols)).BeginInit();
			this.m_pColMoveParent.SuspendLayout();
			this.m_pColMove.SuspendLayout();
			this.m_pColAddRem.SuspendLayout();
			this.m_tpObj.SuspendLayout();
			this.m_gbOID.SuspendLayout();
			this.m_tpIdxs.SuspendLayout();
			this.m_pIdxRight.SuspendLayout();
			this.m_gbIdx.SuspendLayout();
			this.m_pIdxScroll.SuspendLayout();
			this.m_pIdxKeysAddRem.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_dgIdxKeys)).BeginInit();
			this.m_pIdxTop.SuspendLayout();
			this.m_pIdxType.SuspendLayout();
			this.m_pIdxName.SuspendLayout();
			this.m_pIdxUniqRev.SuspendLayout();
			this.m_pIdxLeft.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_dgIdxs)).BeginInit();
			this.m_pIdxAddRem.SuspendLayout();
			this.m_tpCons.SuspendLayout();
			this.m_pConRight.SuspendLayout();
			this.m_gbCon.SuspendLayout();
			this.m_pConScroll.SuspendLayout();
			this.m_dpcConType.SuspendLayout();
			this.m_dpConTypeRef.SuspendLayout();
			this.m_dpConTypeCheck.SuspendLayout();
			this.m_dpConTypePkeyUniq.SuspendLayout();
			this.m_pConPkeyUniqUsingIdx.SuspendLayout();
			this.m_pConPkeyUniqAddRem.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_dgConPkeyUniqCols)).BeginInit();
			this.m_dpConTypeFkey.SuspendLayout();
			this.m_pConFkeyOnDelete.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_dgConFkeyAssoc)).BeginInit();
			this.m_pConFkeyCon.SuspendLayout();
			this.m_pConFkeyTab.SuspendLayout();
			this.m_pConExec.SuspendLayout();
			this.m_pConDefEnb.SuspendLayout();
			this.m_pConTop.SuspendLayout();
			this.m_pConType.SuspendLayout();
			this.m_pConName.SuspendLayout();
			this.m_pConLeft.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_dgCons)).BeginInit();
			this.m_pConAddRem.SuspendLayout();
			this.m_tpStorage.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.m_gbFreeLists.SuspendLayout();
			this.m_gbExt.SuspendLayout();
			this.m_tpXml.SuspendLayout();
			this.m_dpXmlTabContnr.SuspendLayout();
			this.m_dpXmlTabUseSchema.SuspendLayout();
			this.m_dpXmlTabUseSchBinContnr.SuspendLayout();
			this.m_dpXmlTabUseSchBinPanel.SuspendLayout();
			this.m_dpXmlTabNonSchema.SuspendLayout();
			this.m_pTop.SuspendLayout();
			// 
			// m_pContent
			// 
			this.m_pContent.Controls.Add(this.m_pMain);
			this.m_pContent.Name = "m_pContent";
			this.m_pContent.Size = new System.Drawing.Size(995, 794);
			// 
			// m_pSave
			// 
			this.m_pSave.Location = new System.Drawing.Point(0, 798);
			this.m_pSave.Name = "m_pSave";
			this.m_pSave.Size = new System.Drawing.Size(999, 58);
			// 
			// m_dgConUniqCols
			// 
			this.m_dgConUniqCols.DataMember = "";
			this.m_dgConUniqCols.HeaderForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.m_dgConUniqCols.Location = new System.Drawing.Point(0, 24);
			this.m_dgConUniqCols.Name = "m_dgConUniqCols";
			this.m_dgConUniqCols.Size = new System.Drawing.Size(324, 204);
			this.m_dgConUniqCols.TabIndex = 28;
			// 
			// m_cbConUniqIndex
			// 
			this.m_cbConUniqIndex.Location = new System.Drawing.Point(108, 276);
			this.m_cbConUniqIndex.Name = "m_cbConUniqIndex";
			this.m_cbConUniqIndex.Size = new System.Drawing.Size(216, 21);
			this.m_cbConUniqIndex.TabIndex = 27;
			// 
			// m_lConUniqIndex
			// 
			this.m_lConUniqIndex.Location = new System.Drawing.Point(0, 276);
			this.m_lConUniqIndex.Name = "m_lConUniqIndex";
			this.m_lConUniqIndex.Size = new System.Drawing.Size(84, 21);
			this.m_lConUniqIndex.TabIndex = 26;
			this.m_lConUniqIndex.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_bConUniqRem
			// 
			this.m_bConUniqRem.Location = new System.Drawing.Point(216, 240);
			this.m_bConUniqRem.Name = "m_bConUniqRem";
			this.m_bConUniqRem.Size = new System.Drawing.Size(108, 25);
			this.m_bConUniqRem.TabIndex = 25;
			this.m_bConUniqRem.Text = "Re&move";
			// 
			// m_bConUniqAdd
			// 
			this.m_bConUniqAdd.Location = new System.Drawing.Point(96, 240);
			this.m_bConUniqAdd.Name = "m_bConUniqAdd";
			this.m_bConUniqAdd.Size = new System.Drawing.Size(108, 25);
			this.m_bConUniqAdd.TabIndex = 24;
			this.m_bConUniqAdd.Text = "A&dd";
			// 
			// m_lConUniq
			// 
			this.m_lConUniq.AutoSize = true;
			this.m_lConUniq.Location = new System.Drawing.Point(0, 0);
			this.m_lConUniq.Name = "m_lConUniq";
			this.m_lConUniq.Size = new System.Drawing.Size(0, 16);
			this.m_lConUniq.TabIndex = 23;
			this.m_lConUniq.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_pMain
			// 
			this.m_pMain.AutoScroll = true;
			this.m_pMain.Controls.Add(this.m_tcMain);
			this.m_pMain.Controls.Add(this.m_pTop);
			this.m_pMain.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_pMain.Location = new System.Drawing.Point(0, 0);
			this.m_pMain.Name = "m_pMain";
			this.m_pMain.Size = new System.Drawing.Size(672, 794);
			this.m_pMain.TabIndex = 2;
			// 
			// m_tcMain
			// 
			this.m_tcMain.Controls.Add(this.m_tpCols);
			this.m_tcMain.Controls.Add(this.m_tpObj);
			this.m_tcMain.Controls.Add(this.m_tpIdxs);
			this.m_tcMain.Controls.Add(this.m_tpXml);
			this.m_tcMain.Controls.Add(this.m_tpCons);
			this.m_tcMain.Controls.Add(this.m_tpStorage);
			this.m_tcMain.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_tcMain.Location = new System.Drawing.Point(0, 72);
			this.m_tcMain.Name = "m_tcMain";
			this.m_tcMain.SelectedIndex = 0;
			this.m_tcMain.Size = new System.Drawing.Size(672, 722);
			this.m_tcMain.TabIndex = 1;
			// 
			// m_tpCols
			// 
			this.m_tpCols.Controls.Add(this.m_pColRight);
			this.m_tpCols.Controls.Add(this.m_pColMaster);
			this.m_tpCols.DockPadding.Left = 12;
			this.m_tpCols.Location = new System.Drawing.Point(4, 25);
			this.m_tpCols.Name = "m_tpCols";
			this.m_tpCols.Size = new System.Drawing.Size(664, 696);
			this.m_tpCols.TabIndex = 0;
			this.m_tpCols.Text = "Columns";
			// 
			// m_pColRight
			// 
			this.m_pColRight.Controls.Add(this.m_gbCol);
			this.m_pColRight.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_pColRight.DockPadding.Bottom = 12;
			this.m_pColRight.DockPadding.Top = 24;
			this.m_pColRight.Location = new System.Drawing.Point(324, 0);
			this.m_pColRight.Name = "m_pColRight";
			this.m_pColRight.Size = new System.Drawing.Size(336, 696);
			this.m_pColRight.TabIndex = 1;
			// 
			// m_gbCol
			// 
			this.m_gbCol.Controls.Add(this.m_pColScroll);
			this.m_gbCol.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_gbCol.Location = new System.Drawing.Point(0, 24);
			this.m_gbCol.Name = "m_gbCol";
			this.m_gbCol.Size = new System.Drawing.Size(328, 660);
			this.m_gbCol.TabIndex = 6;
			this.m_gbCol.TabStop = false;
			this.m_gbCol.Text = "Column Properties";
			// 
			// m_pColScroll
			// 
			this.m_pColScroll.AutoScroll = true;
			this.m_pColScroll.Controls.Add(this.m_pColIdentity);
			this.m_pColScroll.Controls.Add(this.m_dpcColType);
			this.m_pColScroll.Controls.Add(this.m_pColTop);
			this.m_pColScroll.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_pColScroll.DockPadding.Right = 12;
			this.m_pColScroll.Location = new System.Drawing.Point(3, 17);
			this.m_pColScroll.Name = "m_pColScroll";
			this.m_pColScroll.Size = new System.Drawing.Size(322, 640);
			this.m_pColScroll.TabIndex = 0;
			// 
			// m_pColIdentity
			// 
			this.m_pColIdentity.Controls.Add(this.m_dgvIdentityColDataGridView);
			this.m_pColIdentity.Controls.Add(this.m_lIdentityColProperties);
			this.m_pColIdentity.Controls.Add(this.m_cColIdentity);
			this.m_pColIdentity.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_pColIdentity.Location = new System.Drawing.Point(0, 111);
			this.m_pColIdentity.Name = "m_pColIdentity";
			this.m_pColIdentity.Padding = new System.Windows.Forms.Padding(12, 6, 0, 19);
			this.m_pColIdentity.Size = new System.Drawing.Size(310, 320);
			this.m_pColIdentity.TabIndex = 2;
			// 
			// m_dgvIdentityColDataGridView
			// 
			this.m_dgvIdentityColDataGridView.AllowUserToAddRows = false;
			this.m_dgvIdentityColDataGridView.AllowUserToDeleteRows = false;
			this.m_dgvIdentityColDataGridView.AllowUserToResizeRows = false;
			this.m_dgvIdentityColDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.m_dgvIdentityColDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_dgvIdentityColDataGridView.ColumnHeadersHeight = 25;
			this.m_dgvIdentityColDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.m_dgvIdentityColDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_dgvIdentityColDataGridView.GridColor = System.Drawing.SystemColors.Control;
			this.m_dgvIdentityColDataGridView.Location = new System.Drawing.Point(12, 45);
			this.m_dgvIdentityColDataGridView.Margin = new System.Windows.Forms.Padding(3, 3, 3, 12);
			this.m_dgvIdentityColDataGridView.MinimumSize = new System.Drawing.Size(298, 100);
			this.m_dgvIdentityColDataGridView.MultiSelect = false;
			this.m_dgvIdentityColDataGridView.Name = "m_dgvIdentityColDataGridView";
			this.m_dgvIdentityColDataGridView.RowHeadersWidth = 25;
			this.m_dgvIdentityColDataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.m_dgvIdentityColDataGridView.ShowEditingIcon = false;
			this.m_dgvIdentityColDataGridView.Size = new System.Drawing.Size(298, 256);
			this.m_dgvIdentityColDataGridView.TabIndex = 2;
			this.m_dgvIdentityColDataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.IdentityColDataGridView_CellClick);
			this.m_dgvIdentityColDataGridView.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.IdentityColDataGridView_CellMouseEnter);
			this.m_dgvIdentityColDataGridView.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.IdentityColDataGridView_CellValidating);
			this.m_dgvIdentityColDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.IdentityColDataGridView_CellValueChanged);
			this.m_dgvIdentityColDataGridView.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.IdentityColDataGridView_EditingControlShowing);
			// 
			// m_lIdentityColProperties
			// 
			this.m_lIdentityColProperties.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_lIdentityColProperties.Location = new System.Drawing.Point(12, 23);
			this.m_lIdentityColProperties.Name = "m_lIdentityColProperties";
			this.m_lIdentityColProperties.Padding = new System.Windows.Forms.Padding(0, 9, 0, 0);
			this.m_lIdentityColProperties.Size = new System.Drawing.Size(298, 25);
			this.m_lIdentityColProperties.TabIndex = 3;
			this.m_lIdentityColProperties.Text = "Identity column properties:";
			this.m_lIdentityColProperties.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// m_cColIdentity
			// 
			this.m_cColIdentity.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_cColIdentity.Location = new System.Drawing.Point(12, 6);
			this.m_cColIdentity.Name = "m_cColIdentity";
			this.m_cColIdentity.Size = new System.Drawing.Size(298, 17);
			this.m_cColIdentity.TabIndex = 0;
			this.m_cColIdentity.Text = "Identity column";
			this.m_cColIdentity.UseVisualStyleBackColor = true;
			this.m_cColIdentity.CheckedChanged += new System.EventHandler(this.ColIdentity_CheckedChanged);
			//
			// m_dpcColType
			// 
			this.m_dpcColType.ActivePanel = null;
			this.m_dpcColType.Controls.Add(this.m_dpColTypePrecScale);
			this.m_dpcColType.Controls.Add(this.m_dpColTypePrec);
			this.m_dpcColType.Controls.Add(this.m_dpColTypeNT);
			this.m_dpcColType.Controls.Add(this.m_dpColTypeYear);
			this.m_dpcColType.Controls.Add(this.m_dpColTypeDaySec);
			this.m_dpcColType.Controls.Add(this.m_dpColTypeSize);
			this.m_dpcColType.Controls.Add(this.m_dpColTypeSub);
			this.m_dpcColType.Controls.Add(this.m_dpColTypeSec);
			this.m_dpcColType.Controls.Add(this.m_dpColTypeNone);
			this.m_dpcColType.Controls.Add(this.m_dpColTypeSizeSem);
			this.m_dpcColType.Controls.Add(this.m_dpColTypXml);
			this.m_dpcColType.Controls.Add(this.m_dpColTypeIsRef);
			this.m_dpcColType.Controls.Add(this.m_dpColTypeNestedStoreAs);
			this.m_dpcColType.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_dpcColType.Location = new System.Drawing.Point(0, 120);
			this.m_dpcColType.Name = "m_dpcColType";
			this.m_dpcColType.NoActivePanelSize = new System.Drawing.Size(310, 0);
			this.m_dpcColType.Size = new System.Drawing.Size(310, 0);
			this.m_dpcColType.TabIndex = 1;
			this.m_dpcColType.UsePanelSize = true;
			// 
			// m_dpColTypXml
			// 
			this.m_dpColTypXml.Controls.Add(this.m_dpColXmlTabContnr);
			this.m_dpColTypXml.Controls.Add(this.m_pColXmlUseSchemaStoreAs);
			this.m_dpColTypXml.Name = "m_dpColTypXml";
			this.m_dpColTypXml.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
			this.m_dpColTypXml.Size = new System.Drawing.Size(293, 160);
			this.m_dpColTypXml.TabIndex = 1;
			// 
			// m_dpColXmlTabContnr
			// 
			this.m_dpColXmlTabContnr.ActivePanel = null;
			this.m_dpColXmlTabContnr.Controls.Add(this.m_dpColXmlTabNonSchema);
			this.m_dpColXmlTabContnr.Controls.Add(this.m_dpColXmlTabUseSchema);
			this.m_dpColXmlTabContnr.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_dpColXmlTabContnr.Location = new System.Drawing.Point(12, 58);
			this.m_dpColXmlTabContnr.Name = "m_dpColXmlTabContnr";
			this.m_dpColXmlTabContnr.NoActivePanelSize = new System.Drawing.Size(150, 150);
			this.m_dpColXmlTabContnr.Size = new System.Drawing.Size(281, 102);
			this.m_dpColXmlTabContnr.TabIndex = 51;
			this.m_dpColXmlTabContnr.UsePanelSize = false;
			// 
			// m_dpColXmlTabNonSchema
			// 
			this.m_dpColXmlTabNonSchema.Controls.Add(this.m_pColXmlBinStorageNonSchema);
			this.m_dpColXmlTabNonSchema.Name = "m_dpColXmlTabNonSchema";
			this.m_dpColXmlTabNonSchema.Size = new System.Drawing.Size(281, 102);
			this.m_dpColXmlTabNonSchema.TabIndex = 1;
			// 
			// m_pColXmlBinStorageNonSchema
			// 			
			this.m_pColXmlBinStorageNonSchema.Controls.Add(this.m_cbColXmlBinStorageNonSchema);
			this.m_pColXmlBinStorageNonSchema.Controls.Add(this.m_lColXmlBinStorageNonSchema);
			this.m_pColXmlBinStorageNonSchema.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pColXmlBinStorageNonSchema.Location = new System.Drawing.Point(0, 0);
			this.m_pColXmlBinStorageNonSchema.Name = "panel4";
			this.m_pColXmlBinStorageNonSchema.Size = new System.Drawing.Size(281, 24);
			this.m_pColXmlBinStorageNonSchema.TabIndex = 4;
			// 
			// m_cbColXmlBinStorageNonSchema
			// 
			this.m_cbColXmlBinStorageNonSchema.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_cbColXmlBinStorageNonSchema.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbColXmlBinStorageNonSchema.FormattingEnabled = true;
			this.m_cbColXmlBinStorageNonSchema.Location = new System.Drawing.Point(132, 0);
			this.m_cbColXmlBinStorageNonSchema.Name = "m_cbColXmlBinStorageNonSchema";
			this.m_cbColXmlBinStorageNonSchema.Size = new System.Drawing.Size(149, 21);
			this.m_cbColXmlBinStorageNonSchema.TabIndex = 4;
			// 
			// m_lColXmlBinStorageNonSchema
			// 
			this.m_lColXmlBinStorageNonSchema.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_lColXmlBinStorageNonSchema.Location = new System.Drawing.Point(0, 0);
			this.m_lColXmlBinStorageNonSchema.Name = "m_lColXmlBinStorageNonSchema";
			this.m_lColXmlBinStorageNonSchema.Size = new System.Drawing.Size(132, 24);
			this.m_lColXmlBinStorageNonSchema.TabIndex = 3;
			this.m_lColXmlBinStorageNonSchema.Text = "&Binary Storage Options:";
			this.m_lColXmlBinStorageNonSchema.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_dpColXmlTabUseSchema
			// 
			this.m_dpColXmlTabUseSchema.Controls.Add(this.m_dpColXmlTabUseSchBinContnr);
			this.m_dpColXmlTabUseSchema.Controls.Add(this.m_pColXmlRootElm);
			this.m_dpColXmlTabUseSchema.Controls.Add(this.m_pColXmlSchema);
			this.m_dpColXmlTabUseSchema.Controls.Add(this.m_pColXmlSchemaOwner);
			this.m_dpColXmlTabUseSchema.Name = "m_dpColXmlTabUseSchema";
			this.m_dpColXmlTabUseSchema.Size = new System.Drawing.Size(281, 102);
			this.m_dpColXmlTabUseSchema.TabIndex = 0;
			// 
			// m_dpColXmlTabUseSchBinContnr
			// 
			this.m_dpColXmlTabUseSchBinContnr.ActivePanel = null;
			this.m_dpColXmlTabUseSchBinContnr.Controls.Add(this.m_dpColXmlTabUseSchBinPanel);
			this.m_dpColXmlTabUseSchBinContnr.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_dpColXmlTabUseSchBinContnr.Location = new System.Drawing.Point(0, 72);
			this.m_dpColXmlTabUseSchBinContnr.Name = "m_dpColXmlTabUseSchBinContnr";
			this.m_dpColXmlTabUseSchBinContnr.NoActivePanelSize = new System.Drawing.Size(281, 24);
			this.m_dpColXmlTabUseSchBinContnr.Size = new System.Drawing.Size(281, 24);
			this.m_dpColXmlTabUseSchBinContnr.TabIndex = 60;
			this.m_dpColXmlTabUseSchBinContnr.UsePanelSize = false;
			// 
			// m_dpColXmlTabUseSchBinPanel
			// 
			this.m_dpColXmlTabUseSchBinPanel.Controls.Add(this.m_pColXmlBinStorageUseSchema);
			this.m_dpColXmlTabUseSchBinPanel.Name = "m_dpColXmlTabUseSchBinPanel";
			this.m_dpColXmlTabUseSchBinPanel.Size = new System.Drawing.Size(281, 24);
			this.m_dpColXmlTabUseSchBinPanel.TabIndex = 0;
			// 
			// m_pColXmlBinStorageUseSchema
			// 			
			this.m_pColXmlBinStorageUseSchema.Controls.Add(this.m_cbColXmlBinStorageUseSchema);
			this.m_pColXmlBinStorageUseSchema.Controls.Add(this.m_lColXmlBinStorageUseSchema);
			this.m_pColXmlBinStorageUseSchema.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pColXmlBinStorageUseSchema.Location = new System.Drawing.Point(0, 0);
			this.m_pColXmlBinStorageUseSchema.Name = "panel9";
			this.m_pColXmlBinStorageUseSchema.Size = new System.Drawing.Size(281, 24);
			this.m_pColXmlBinStorageUseSchema.TabIndex = 57;
			// 
			// m_cbColXmlBinStorageUseSchema
			// 
			this.m_cbColXmlBinStorageUseSchema.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_cbColXmlBinStorageUseSchema.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbColXmlBinStorageUseSchema.Location = new System.Drawing.Point(132, 0);
			this.m_cbColXmlBinStorageUseSchema.MaxDropDownItems = 3;
			this.m_cbColXmlBinStorageUseSchema.Name = "m_cbColXmlBinStorageUseSchema";
			this.m_cbColXmlBinStorageUseSchema.Size = new System.Drawing.Size(149, 21);
			this.m_cbColXmlBinStorageUseSchema.TabIndex = 59;
			// 
			// m_lColXmlBinStorageUseSchema
			// 
			this.m_lColXmlBinStorageUseSchema.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_lColXmlBinStorageUseSchema.Location = new System.Drawing.Point(0, 0);
			this.m_lColXmlBinStorageUseSchema.Name = "m_lColXmlBinStorageUseSchema";
			this.m_lColXmlBinStorageUseSchema.Size = new System.Drawing.Size(132, 24);
			this.m_lColXmlBinStorageUseSchema.TabIndex = 58;
			this.m_lColXmlBinStorageUseSchema.Text = "&Binary Storage Options:";
			this.m_lColXmlBinStorageUseSchema.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_pColXmlRootElm
			// 			
			this.m_pColXmlRootElm.Controls.Add(this.m_cbColXmlRootElm);
			this.m_pColXmlRootElm.Controls.Add(this.m_lColXmlRootElm);
			this.m_pColXmlRootElm.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pColXmlRootElm.Location = new System.Drawing.Point(0, 48);
			this.m_pColXmlRootElm.Name = "m_pColXmlRootElm";
			this.m_pColXmlRootElm.Size = new System.Drawing.Size(281, 24);
			this.m_pColXmlRootElm.TabIndex = 54;
			// 
			// m_cbColXmlRootElm
			// 
			this.m_cbColXmlRootElm.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_cbColXmlRootElm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbColXmlRootElm.Location = new System.Drawing.Point(132, 0);
			this.m_cbColXmlRootElm.MaxDropDownItems = 10;
			this.m_cbColXmlRootElm.Name = "m_tbColXmlRootElm";
			this.m_cbColXmlRootElm.Size = new System.Drawing.Size(149, 21);
			this.m_cbColXmlRootElm.TabIndex = 56;
			// 
			// m_lColXmlRootElm
			// 
			this.m_lColXmlRootElm.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_lColXmlRootElm.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_lColXmlRootElm.Location = new System.Drawing.Point(0, 0);
			this.m_lColXmlRootElm.Name = "m_lColXmlRootElm";
			this.m_lColXmlRootElm.Size = new System.Drawing.Size(132, 24);
			this.m_lColXmlRootElm.TabIndex = 55;
			this.m_lColXmlRootElm.Text = "X&ML root element:";
			this.m_lColXmlRootElm.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_pColXmlSchema
			// 			
			this.m_pColXmlSchema.Controls.Add(this.m_cbColXmlSchema);
			this.m_pColXmlSchema.Controls.Add(this.m_lColXmlSchema);
			this.m_pColXmlSchema.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pColXmlSchema.Location = new System.Drawing.Point(0, 24);
			this.m_pColXmlSchema.Name = "panel7";
			this.m_pColXmlSchema.Size = new System.Drawing.Size(281, 24);
			this.m_pColXmlSchema.TabIndex = 43;
			// 
			// m_cbColXmlSchema
			// 
			this.m_cbColXmlSchema.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_cbColXmlSchema.DrawMode = System.Windows.Forms.DrawMode.Normal;
			this.m_cbColXmlSchema.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbColXmlSchema.IntegralHeight = false;
			this.m_cbColXmlSchema.ItemHeight = 13;
			this.m_cbColXmlSchema.Location = new System.Drawing.Point(132, 0);
			this.m_cbColXmlSchema.MaxDropDownItems = 10;
			this.m_cbColXmlSchema.Name = "m_cbColXmlSchema";
			this.m_cbColXmlSchema.Size = new System.Drawing.Size(149, 19);
			this.m_cbColXmlSchema.TabIndex = 38;
			// 
			// m_lColXmlSchema
			// 
			this.m_lColXmlSchema.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_lColXmlSchema.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_lColXmlSchema.Location = new System.Drawing.Point(0, 0);
			this.m_lColXmlSchema.Name = "m_lColXmlSchema";
			this.m_lColXmlSchema.Size = new System.Drawing.Size(132, 24);
			this.m_lColXmlSchema.TabIndex = 37;
			this.m_lColXmlSchema.Text = "&XML schema name:";
			this.m_lColXmlSchema.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_pColXmlSchemaOwner
			// 			
			this.m_pColXmlSchemaOwner.Controls.Add(this.m_cbColXmlSchemaOwner);
			this.m_pColXmlSchemaOwner.Controls.Add(this.m_lColXmlSchemaOwner);
			this.m_pColXmlSchemaOwner.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pColXmlSchemaOwner.Location = new System.Drawing.Point(0, 0);
			this.m_pColXmlSchemaOwner.Name = "m_pColXmlSchemaOwner";
			this.m_pColXmlSchemaOwner.Size = new System.Drawing.Size(281, 24);
			this.m_pColXmlSchemaOwner.TabIndex = 42;
			// 
			// m_cbColXmlSchemaOwner
			// 
			this.m_cbColXmlSchemaOwner.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_cbColXmlSchemaOwner.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbColXmlSchemaOwner.DropDownWidth = 149;
			this.m_cbColXmlSchemaOwner.FormattingEnabled = true;
			this.m_cbColXmlSchemaOwner.IntegralHeight = false;
			this.m_cbColXmlSchemaOwner.Location = new System.Drawing.Point(132, 0);
			this.m_cbColXmlSchemaOwner.MaxDropDownItems = 10;
			this.m_cbColXmlSchemaOwner.Name = "m_cbColXmlSchemaOwner";
			this.m_cbColXmlSchemaOwner.Size = new System.Drawing.Size(149, 21);
			this.m_cbColXmlSchemaOwner.TabIndex = 36;
			// 
			// m_lColXmlSchemaOwner
			// 
			this.m_lColXmlSchemaOwner.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_lColXmlSchemaOwner.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_lColXmlSchemaOwner.Location = new System.Drawing.Point(0, 0);
			this.m_lColXmlSchemaOwner.Name = "m_lColXmlSchemaOwner";
			this.m_lColXmlSchemaOwner.Size = new System.Drawing.Size(132, 24);
			this.m_lColXmlSchemaOwner.TabIndex = 35;
			this.m_lColXmlSchemaOwner.Text = "XML schema &owner:";
			this.m_lColXmlSchemaOwner.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_pColXmlUseSchemaStoreAs
			// 			
			this.m_pColXmlUseSchemaStoreAs.Controls.Add(this.m_cbColXmlUseSchema);
			this.m_pColXmlUseSchemaStoreAs.Controls.Add(this.m_pColXmlStoreAs);
			this.m_pColXmlUseSchemaStoreAs.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pColXmlUseSchemaStoreAs.Location = new System.Drawing.Point(12, 0);
			this.m_pColXmlUseSchemaStoreAs.Name = "panel8";
			this.m_pColXmlUseSchemaStoreAs.Size = new System.Drawing.Size(281, 58);
			this.m_pColXmlUseSchemaStoreAs.TabIndex = 42;
			// 
			// m_cbColXmlUseSchema
			// 
			this.m_cbColXmlUseSchema.AutoSize = true;
			this.m_cbColXmlUseSchema.Location = new System.Drawing.Point(0, 28);
			this.m_cbColXmlUseSchema.Name = "m_ColXmlUseSchema";
			this.m_cbColXmlUseSchema.Size = new System.Drawing.Size(112, 17);
			this.m_cbColXmlUseSchema.TabIndex = 43;
			this.m_cbColXmlUseSchema.Text = "Use XML Schema";
			this.m_cbColXmlUseSchema.UseVisualStyleBackColor = true;
			// 
			// m_pColXmlStoreAs
			// 
			this.m_pColXmlStoreAs.Controls.Add(this.m_cbColXmlStoreAs);
			this.m_pColXmlStoreAs.Controls.Add(this.m_lColXmlStoreAs);
			this.m_pColXmlStoreAs.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pColXmlStoreAs.Location = new System.Drawing.Point(0, 0);
			this.m_pColXmlStoreAs.Name = "m_pColXmlStoreAs";
			this.m_pColXmlStoreAs.Size = new System.Drawing.Size(281, 24);
			this.m_pColXmlStoreAs.TabIndex = 41;
			// 
			// m_cbColXmlStoreAs
			// 
			this.m_cbColXmlStoreAs.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_cbColXmlStoreAs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbColXmlStoreAs.DropDownWidth = 149;
			this.m_cbColXmlStoreAs.Location = new System.Drawing.Point(132, 0);
			this.m_cbColXmlStoreAs.Name = "m_cbColXmlStoreAs";
			this.m_cbColXmlStoreAs.Size = new System.Drawing.Size(149, 21);
			this.m_cbColXmlStoreAs.TabIndex = 34;
			// 
			// m_lColXmlStoreAs
			// 
			this.m_lColXmlStoreAs.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_lColXmlStoreAs.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_lColXmlStoreAs.Location = new System.Drawing.Point(0, 0);
			this.m_lColXmlStoreAs.Name = "m_lColXmlStoreAs";
			this.m_lColXmlStoreAs.Size = new System.Drawing.Size(132, 24);
			this.m_lColXmlStoreAs.TabIndex = 33;
			this.m_lColXmlStoreAs.Text = "Sto&re As:";
			this.m_lColXmlStoreAs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_dpColTypePrecScale
			// 
			this.m_dpColTypePrecScale.Controls.Add(this.m_tbColScale);
			this.m_dpColTypePrecScale.Controls.Add(this.m_lColScale);
			this.m_dpColTypePrecScale.Controls.Add(this.m_pColPrecision);
			this.m_dpColTypePrecScale.DockPadding.Left = 12;
			this.m_dpColTypePrecScale.Name = "m_dpColTypePrecScale";
			this.m_dpColTypePrecScale.Size = new System.Drawing.Size(306, 48);
			this.m_dpColTypePrecScale.TabIndex = 0;
			// 
			// m_tbColScale
			// 
			this.m_tbColScale.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_tbColScale.Location = new System.Drawing.Point(144, 24);
			this.m_tbColScale.Name = "m_tbColScale";
			this.m_tbColScale.Size = new System.Drawing.Size(162, 21);
			this.m_tbColScale.TabIndex = 28;
			this.m_tbColScale.Text = "";
			// 
			// m_lColScale
			// 
			this.m_lColScale.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_lColScale.Location = new System.Drawing.Point(12, 24);
			this.m_lColScale.Name = "m_lColScale";
			this.m_lColScale.Size = new System.Drawing.Size(132, 24);
			this.m_lColScale.TabIndex = 27;
			this.m_lColScale.Text = "&Scale:";
			this.m_lColScale.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_pColPrecision
			// 
			this.m_pColPrecision.Controls.Add(this.m_tbColPrec2);
			this.m_pColPrecision.Controls.Add(this.m_lColPrec2);
			this.m_pColPrecision.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pColPrecision.Location = new System.Drawing.Point(12, 0);
			this.m_pColPrecision.Name = "m_pColPrecision";
			this.m_pColPrecision.Size = new System.Drawing.Size(294, 24);
			this.m_pColPrecision.TabIndex = 1;
			// 
			// m_tbColPrec2
			// 
			this.m_tbColPrec2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_tbColPrec2.Location = new System.Drawing.Point(132, 0);
			this.m_tbColPrec2.Name = "m_tbColPrec2";
			this.m_tbColPrec2.Size = new System.Drawing.Size(162, 21);
			this.m_tbColPrec2.TabIndex = 26;
			this.m_tbColPrec2.Text = "";
			// 
			// m_lColPrec2
			// 
			this.m_lColPrec2.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_lColPrec2.Location = new System.Drawing.Point(0, 0);
			this.m_lColPrec2.Name = "m_lColPrec2";
			this.m_lColPrec2.Size = new System.Drawing.Size(132, 24);
			this.m_lColPrec2.TabIndex = 25;
			this.m_lColPrec2.Text = "Prec&ision:";
			this.m_lColPrec2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_dpColTypePrec
			// 
			this.m_dpColTypePrec.Controls.Add(this.m_tbColPrec);
			this.m_dpColTypePrec.Controls.Add(this.m_lColPrec);
			this.m_dpColTypePrec.DockPadding.Left = 12;
			this.m_dpColTypePrec.Name = "m_dpColTypePrec";
			this.m_dpColTypePrec.Size = new System.Drawing.Size(306, 24);
			this.m_dpColTypePrec.TabIndex = 0;
			// 
			// m_tbColPrec
			// 
			this.m_tbColPrec.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_tbColPrec.Location = new System.Drawing.Point(144, 0);
			this.m_tbColPrec.Name = "m_tbColPrec";
			this.m_tbColPrec.Size = new System.Drawing.Size(162, 21);
			this.m_tbColPrec.TabIndex = 1;
			this.m_tbColPrec.Text = "";
			// 
			// m_lColPrec
			// 
			this.m_lColPrec.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_lColPrec.Location = new System.Drawing.Point(12, 0);
			this.m_lColPrec.Name = "m_lColPrec";
			this.m_lColPrec.Size = new System.Drawing.Size(132, 24);
			this.m_lColPrec.TabIndex = 0;
			this.m_lColPrec.Text = "Prec&ision:";
			this.m_lColPrec.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_dpColTypeNT
			// 
			this.m_dpColTypeNT.Controls.Add(this.m_cbColSub);
			this.m_dpColTypeNT.Controls.Add(this.m_lColSub);
			this.m_dpColTypeNT.DockPadding.Left = 12;
			this.m_dpColTypeNT.Name = "m_dpColTypeNT";
			this.m_dpColTypeNT.Size = new System.Drawing.Size(306, 23);
			this.m_dpColTypeNT.TabIndex = 0;
			// 
			// m_cbColSub
			// 
			this.m_cbColSub.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_cbColSub.ItemHeight = 13;
			this.m_cbColSub.Location = new System.Drawing.Point(144, 0);
			this.m_cbColSub.Name = "m_cbColSub";
			this.m_cbColSub.Size = new System.Drawing.Size(162, 20);
			this.m_cbColSub.TabIndex = 1;
			this.m_cbColSub.Text = "comboBox5";
			// 
			// m_lColSub
			// 
			this.m_lColSub.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_lColSub.Location = new System.Drawing.Point(12, 0);
			this.m_lColSub.Name = "m_lColSub";
			this.m_lColSub.Size = new System.Drawing.Size(132, 23);
			this.m_lColSub.TabIndex = 2;
			this.m_lColSub.Text = "&Object type:";
			this.m_lColSub.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_dpColTypeYear
			// 
			this.m_dpColTypeYear.Controls.Add(this.m_tbColYear);
			this.m_dpColTypeYear.Controls.Add(this.m_lColYear);
			this.m_dpColTypeYear.DockPadding.Left = 12;
			this.m_dpColTypeYear.Name = "m_dpColTypeYear";
			this.m_dpColTypeYear.Size = new System.Drawing.Size(306, 24);
			this.m_dpColTypeYear.TabIndex = 0;
			// 
			// m_tbColYear
			// 
			this.m_tbColYear.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_tbColYear.Location = new System.Drawing.Point(144, 0);
			this.m_tbColYear.Name = "m_tbColYear";
			this.m_tbColYear.Size = new System.Drawing.Size(162, 21);
			this.m_tbColYear.TabIndex = 26;
			this.m_tbColYear.Text = "";

			// 
			// m_lColYear
			// 
			this.m_lColYear.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_lColYear.Location = new System.Drawing.Point(12, 0);
			this.m_lColYear.Name = "m_lColYear";
			this.m_lColYear.Size = new System.Drawing.Size(132, 24);
			this.m_lColYear.TabIndex = 25;
			this.m_lColYear.Text = "Year prec&ision:";
			this.m_lColYear.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_dpColTypeDaySec
			// 
			this.m_dpColTypeDaySec.Controls.Add(this.m_gbColDaySecPrec);
			this.m_dpColTypeDaySec.DockPadding.Left = 12;
			this.m_dpColTypeDaySec.Name = "m_dpColTypeDaySec";
			this.m_dpColTypeDaySec.Size = new System.Drawing.Size(306, 84);
			this.m_dpColTypeDaySec.TabIndex = 0;
			// 
			// m_gbColDaySecPrec
			// 
			this.m_gbColDaySecPrec.Controls.Add(this.panel3);
			this.m_gbColDaySecPrec.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_gbColDaySecPrec.Location = new System.Drawing.Point(12, 0);
			this.m_gbColDaySecPrec.Name = "m_gbColDaySecPrec";
			this.m_gbColDaySecPrec.Size = new System.Drawing.Size(294, 84);
			this.m_gbColDaySecPrec.TabIndex = 29;
			this.m_gbColDaySecPrec.TabStop = false;
			this.m_gbColDaySecPrec.Text = "Precision";
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.m_tbColSec);
			this.panel3.Controls.Add(this.m_lColSec);
			this.panel3.Controls.Add(this.m_pColDayPrec);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel3.DockPadding.Bottom = 6;
			this.panel3.DockPadding.Left = 12;
			this.panel3.DockPadding.Right = 12;
			this.panel3.DockPadding.Top = 6;
			this.panel3.Location = new System.Drawing.Point(3, 17);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(288, 64);
			this.panel3.TabIndex = 2;
			// 
			// m_tbColSec
			// 
			this.m_tbColSec.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_tbColSec.Location = new System.Drawing.Point(129, 30);
			this.m_tbColSec.Name = "m_tbColSec";
			this.m_tbColSec.Size = new System.Drawing.Size(147, 21);
			this.m_tbColSec.TabIndex = 29;
			this.m_tbColSec.Text = "";
			// 
			// m_lColSec
			// 
			this.m_lColSec.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_lColSec.Location = new System.Drawing.Point(12, 30);
			this.m_lColSec.Name = "m_lColSec";
			this.m_lColSec.Size = new System.Drawing.Size(117, 28);
			this.m_lColSec.TabIndex = 28;
			this.m_lColSec.Text = "Fracti&onal second:";
			this.m_lColSec.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_pColDayPrec
			// 
			this.m_pColDayPrec.Controls.Add(this.m_tbColDay);
			this.m_pColDayPrec.Controls.Add(this.m_lColDay);
			this.m_pColDayPrec.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pColDayPrec.Location = new System.Drawing.Point(12, 6);
			this.m_pColDayPrec.Name = "m_pColDayPrec";
			this.m_pColDayPrec.Size = new System.Drawing.Size(264, 24);
			this.m_pColDayPrec.TabIndex = 0;
			// 
			// m_tbColDay
			// 
			this.m_tbColDay.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_tbColDay.Location = new System.Drawing.Point(117, 0);
			this.m_tbColDay.Name = "m_tbColDay";
			this.m_tbColDay.Size = new System.Drawing.Size(147, 21);
			this.m_tbColDay.TabIndex = 27;
			this.m_tbColDay.Text = "";
		
			// 
			// m_lColDay
			// 
			this.m_lColDay.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_lColDay.Location = new System.Drawing.Point(0, 0);
			this.m_lColDay.Name = "m_lColDay";
			this.m_lColDay.Size = new System.Drawing.Size(117, 24);
			this.m_lColDay.TabIndex = 25;
			this.m_lColDay.Text = "&Day:";
			this.m_lColDay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_dpColTypeSize
			// 
			this.m_dpColTypeSize.Controls.Add(this.m_tbColSize);
			this.m_dpColTypeSize.Controls.Add(this.m_lColSize);
			this.m_dpColTypeSize.DockPadding.Left = 12;
			this.m_dpColTypeSize.Name = "m_dpColTypeSize";
			this.m_dpColTypeSize.Size = new System.Drawing.Size(306, 24);
			this.m_dpColTypeSize.TabIndex = 0;
			// 
			// m_tbColSize
			// 
			this.m_tbColSize.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_tbColSize.Location = new System.Drawing.Point(144, 0);
			this.m_tbColSize.Name = "m_tbColSize";
			this.m_tbColSize.Size = new System.Drawing.Size(162, 21);
			this.m_tbColSize.TabIndex = 26;
			this.m_tbColSize.Text = "";
	
			// 
			// m_lColSize
			// 
			this.m_lColSize.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_lColSize.Location = new System.Drawing.Point(12, 0);
			this.m_lColSize.Name = "m_lColSize";
			this.m_lColSize.Size = new System.Drawing.Size(132, 24);
			this.m_lColSize.TabIndex = 25;
			this.m_lColSize.Text = "S&ize:";
			this.m_lColSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_dpColTypeSub
			// 
			this.m_dpColTypeSub.Controls.Add(this.m_lColSub2);
			this.m_dpColTypeSub.Controls.Add(this.m_cbColSub2);
			this.m_dpColTypeSub.Name = "m_dpColTypeSub";
			this.m_dpColTypeSub.Size = new System.Drawing.Size(306, 0);
			this.m_dpColTypeSub.TabIndex = 0;
			// 
			// m_lColSub2
			// 
			this.m_lColSub2.Location = new System.Drawing.Point(12, 0);
			this.m_lColSub2.Name = "m_lColSub2";
			this.m_lColSub2.Size = new System.Drawing.Size(96, 24);
			this.m_lColSub2.TabIndex = 25;
			this.m_lColSub2.Text = "&Object type:";
			// 
			// m_cbColSub2
			// 
			this.m_cbColSub2.ItemHeight = 13;
			this.m_cbColSub2.Location = new System.Drawing.Point(120, 0);
			this.m_cbColSub2.Name = "m_cbColSub2";
			this.m_cbColSub2.Size = new System.Drawing.Size(168, 21);
			this.m_cbColSub2.TabIndex = 26;
			
			// 
			// m_dpColTypeSec
			// 
			this.m_dpColTypeSec.Controls.Add(this.m_tbColSec2);
			this.m_dpColTypeSec.Controls.Add(this.m_lColSec2);
			this.m_dpColTypeSec.DockPadding.Left = 12;
			this.m_dpColTypeSec.Name = "m_dpColTypeSec";
			this.m_dpColTypeSec.Size = new System.Drawing.Size(306, 24);
			this.m_dpColTypeSec.TabIndex = 0;
			// 
			// m_tbColSec2
			// 
			this.m_tbColSec2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_tbColSec2.Location = new System.Drawing.Point(144, 0);
			this.m_tbColSec2.Name = "m_tbColSec2";
			this.m_tbColSec2.Size = new System.Drawing.Size(162, 21);
			this.m_tbColSec2.TabIndex = 26;
			this.m_tbColSec2.Text = "";
		
			// 
			// m_lColSec2
			// 
			this.m_lColSec2.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_lColSec2.Location = new System.Drawing.Point(12, 0);
			this.m_lColSec2.Name = "m_lColSec2";
			this.m_lColSec2.Size = new System.Drawing.Size(132, 24);
			this.m_lColSec2.TabIndex = 25;
			this.m_lColSec2.Text = "Prec&ision:";
			this.m_lColSec2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_dpColTypeNone
			// 
			this.m_dpColTypeNone.Name = "m_dpColTypeNone";
			this.m_dpColTypeNone.Size = new System.Drawing.Size(306, 0);
			this.m_dpColTypeNone.TabIndex = 0;
			// 
			// m_dpColTypeSizeSem
			// 
			this.m_dpColTypeSizeSem.Controls.Add(this.m_cbColSem);
			this.m_dpColTypeSizeSem.Controls.Add(this.m_lColSem);
			this.m_dpColTypeSizeSem.Controls.Add(this.m_pColSize);
			this.m_dpColTypeSizeSem.DockPadding.Left = 12;
			this.m_dpColTypeSizeSem.Name = "m_dpColTypeSizeSem";
			this.m_dpColTypeSizeSem.Size = new System.Drawing.Size(306, 48);
			this.m_dpColTypeSizeSem.TabIndex = 0;
			// 
			// m_cbColSem
			// 
			this.m_cbColSem.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_cbColSem.ItemHeight = 13;
			this.m_cbColSem.Location = new System.Drawing.Point(144, 24);
			this.m_cbColSem.Name = "m_cbColSem";
			this.m_cbColSem.Size = new System.Drawing.Size(162, 20);
			this.m_cbColSem.TabIndex = 3;
			// 
			// m_lColSem
			// 
			this.m_lColSem.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_lColSem.Location = new System.Drawing.Point(12, 24);
			this.m_lColSem.Name = "m_lColSem";
			this.m_lColSem.Size = new System.Drawing.Size(132, 24);
			this.m_lColSem.TabIndex = 2;
			this.m_lColSem.Text = "Len&gth semantic:";
			this.m_lColSem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_pColSize
			// 
			this.m_pColSize.Controls.Add(this.m_tbColSize2);
			this.m_pColSize.Controls.Add(this.m_lColSize2);
			this.m_pColSize.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pColSize.Location = new System.Drawing.Point(12, 0);
			this.m_pColSize.Name = "m_pColSize";
			this.m_pColSize.Size = new System.Drawing.Size(294, 24);
			this.m_pColSize.TabIndex = 0;
			// 
			// m_tbColSize2
			// 
			this.m_tbColSize2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_tbColSize2.Location = new System.Drawing.Point(132, 0);
			this.m_tbColSize2.Name = "m_tbColSize2";
			this.m_tbColSize2.Size = new System.Drawing.Size(162, 21);
			this.m_tbColSize2.TabIndex = 1;
			this.m_tbColSize2.Text = "";

			// 
			// m_lColSize2
			// 
			this.m_lColSize2.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_lColSize2.Location = new System.Drawing.Point(0, 0);
			this.m_lColSize2.Name = "m_lColSize2";
			this.m_lColSize2.Size = new System.Drawing.Size(132, 24);
			this.m_lColSize2.TabIndex = 0;
			this.m_lColSize2.Text = "S&ize:";
			this.m_lColSize2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_dpColTypeIsRef
			// 
			this.m_dpColTypeIsRef.Controls.Add(this.m_cColCreateRef);
			this.m_dpColTypeIsRef.Name = "m_dpColTypeIsRef";
			this.m_dpColTypeIsRef.Size = new System.Drawing.Size(306, 144);
			this.m_dpColTypeIsRef.TabIndex = 2;
			//             
			// m_cColCreateRef
			// 
			this.m_cColCreateRef.Location = new System.Drawing.Point(12, 0);
			this.m_cColCreateRef.Name = "m_cColCreateRef";
			this.m_cColCreateRef.Size = new System.Drawing.Size(150, 27);
			this.m_cColCreateRef.TabIndex = 0;
			this.m_cColCreateRef.Text = "Create As &Ref";
			// 
			// m_dpColTypeNestedStoreAs
			// 
			this.m_dpColTypeNestedStoreAs.Controls.Add(this.m_lColTypeNestedStoreAs);
			this.m_dpColTypeNestedStoreAs.Controls.Add(this.m_tbColTypeNestedStoreAs);
			this.m_dpColTypeNestedStoreAs.Name = "m_dpColTypeNestedStoreAs";
			this.m_dpColTypeNestedStoreAs.Size = new System.Drawing.Size(306, 150);
			this.m_dpColTypeNestedStoreAs.TabIndex = 3;
			// 
			// m_lColTypeNestedStoreAs
			// 
			this.m_lColTypeNestedStoreAs.Location = new System.Drawing.Point(0, 0);
			this.m_lColTypeNestedStoreAs.Name = "m_lColTypeNestedStoreAs";
			this.m_lColTypeNestedStoreAs.Size = new System.Drawing.Size(132, 24);
			this.m_lColTypeNestedStoreAs.TabIndex = 1;
			this.m_lColTypeNestedStoreAs.Text = "&Nested table store as:";
			this.m_lColTypeNestedStoreAs.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// m_tbColTypeNestedStoreAs
			// 
			this.m_tbColTypeNestedStoreAs.Location = new System.Drawing.Point(143, 0);
			this.m_tbColTypeNestedStoreAs.Name = "m_tbColTypeNestedStoreAs";
			this.m_tbColTypeNestedStoreAs.Size = new System.Drawing.Size(162, 21);
			this.m_tbColTypeNestedStoreAs.TabIndex = 0;
			this.m_tbColTypeNestedStoreAs.Text = "";
			// 
			// m_pColTop
			// 
			this.m_pColTop.Controls.Add(this.m_cColNotNull);
			this.m_pColTop.Controls.Add(this.m_pColDefault);
			this.m_pColTop.Controls.Add(this.panel2);
			this.m_pColTop.Controls.Add(this.m_pColName);
			this.m_pColTop.Controls.Add(this.m_pColSpacer1);
			this.m_pColTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pColTop.DockPadding.Left = 12;
			this.m_pColTop.Location = new System.Drawing.Point(0, 0);
			this.m_pColTop.Name = "m_pColTop";
			this.m_pColTop.Size = new System.Drawing.Size(310, 111);
			this.m_pColTop.TabIndex = 0;
			// 
			// m_cColNotNull
			// 
			this.m_cColNotNull.Checked = true;
			this.m_cColNotNull.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_cColNotNull.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_cColNotNull.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_cColNotNull.Location = new System.Drawing.Point(12, 84);
			this.m_cColNotNull.Name = "m_cColNotNull";
			this.m_cColNotNull.Size = new System.Drawing.Size(298, 27);
			this.m_cColNotNull.TabIndex = 25;
			this.m_cColNotNull.Text = "Not Nu&ll";
			// 
			// m_pColDefault
			// 
			this.m_pColDefault.Controls.Add(this.m_tbColDefault);
			this.m_pColDefault.Controls.Add(this.m_lColDefault);
			this.m_pColDefault.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pColDefault.Location = new System.Drawing.Point(12, 60);
			this.m_pColDefault.Name = "m_pColDefault";
			this.m_pColDefault.Size = new System.Drawing.Size(298, 24);
			this.m_pColDefault.TabIndex = 21;
			// 
			// m_tbColDefault
			// 
			this.m_tbColDefault.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_tbColDefault.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_tbColDefault.Location = new System.Drawing.Point(132, 0);
			this.m_tbColDefault.Name = "m_tbColDefault";
			this.m_tbColDefault.Size = new System.Drawing.Size(166, 21);
			this.m_tbColDefault.TabIndex = 6;
			this.m_tbColDefault.Text = "";

			// 
			// m_lColDefault
			// 
			this.m_lColDefault.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_lColDefault.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_lColDefault.Location = new System.Drawing.Point(0, 0);
			this.m_lColDefault.Name = "m_lColDefault";
			this.m_lColDefault.Size = new System.Drawing.Size(132, 24);
			this.m_lColDefault.TabIndex = 4;
			this.m_lColDefault.Text = "Defa&ult:";
			this.m_lColDefault.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.m_cbColType);
			this.panel2.Controls.Add(this.m_lColType);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(12, 36);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(298, 24);
			this.panel2.TabIndex = 19;
			// 
			// m_cbColType
			// 
			this.m_cbColType.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_cbColType.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_cbColType.Location = new System.Drawing.Point(132, 0);
			this.m_cbColType.Name = "m_cbColType";
			this.m_cbColType.Size = new System.Drawing.Size(166, 21);
			this.m_cbColType.TabIndex = 18;
			// 
			// m_lColType
			// 
			this.m_lColType.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_lColType.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_lColType.Location = new System.Drawing.Point(0, 0);
			this.m_lColType.Name = "m_lColType";
			this.m_lColType.Size = new System.Drawing.Size(132, 24);
			this.m_lColType.TabIndex = 2;
			this.m_lColType.Text = "Data ty&pe:";
			this.m_lColType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_pColName
			// 
			this.m_pColName.Controls.Add(this.m_tbColName);
			this.m_pColName.Controls.Add(this.m_lColName);
			this.m_pColName.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pColName.Location = new System.Drawing.Point(12, 12);
			this.m_pColName.Name = "m_pColName";
			this.m_pColName.Size = new System.Drawing.Size(298, 24);
			this.m_pColName.TabIndex = 17;
			// 
			// m_tbColName
			// 
			this.m_tbColName.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_tbColName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_tbColName.Location = new System.Drawing.Point(132, 0);
			this.m_tbColName.Name = "m_tbColName";
			this.m_tbColName.Size = new System.Drawing.Size(166, 21);
			this.m_tbColName.TabIndex = 6;
			this.m_tbColName.Text = "";

			// 
			// m_lColName
			// 
			this.m_lColName.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_lColName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_lColName.Location = new System.Drawing.Point(0, 0);
			this.m_lColName.Name = "m_lColName";
			this.m_lColName.Size = new System.Drawing.Size(132, 24);
			this.m_lColName.TabIndex = 5;
			this.m_lColName.Text = "Na&me:";
			this.m_lColName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_pColSpacer1
			// 
			this.m_pColSpacer1.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pColSpacer1.Location = new System.Drawing.Point(12, 0);
			this.m_pColSpacer1.Name = "m_pColSpacer1";
			this.m_pColSpacer1.Size = new System.Drawing.Size(298, 12);
			this.m_pColSpacer1.TabIndex = 8;
			// 
			// m_pColMaster
			// 
			this.m_pColMaster.Controls.Add(this.m_dgCols);
			this.m_pColMaster.Controls.Add(this.m_lCols);
			this.m_pColMaster.Controls.Add(this.m_pColMoveParent);
			this.m_pColMaster.Controls.Add(this.m_pColAddRem);
			this.m_pColMaster.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_pColMaster.Location = new System.Drawing.Point(12, 0);
			this.m_pColMaster.Name = "m_pColMaster";
			this.m_pColMaster.Size = new System.Drawing.Size(312, 696);
			this.m_pColMaster.TabIndex = 0;
			// 
			// m_dgCols
			// 
			this.m_dgCols.CaptionVisible = false;
			this.m_dgCols.DataMember = "";
			this.m_dgCols.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_dgCols.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_dgCols.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.m_dgCols.Location = new System.Drawing.Point(0, 36);
			this.m_dgCols.Name = "m_dgCols";
			this.m_dgCols.PreferredColumnWidth = 118;
			this.m_dgCols.RowHeaderWidth = 25;
			this.m_dgCols.Size = new System.Drawing.Size(264, 616);
			this.m_dgCols.TabIndex = 1;
			this.m_dgCols.AllowRowResizing = false;
			this.m_dgCols.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnColumnsDataGridMouseMove);
			this.m_dgCols.Paint += new System.Windows.Forms.PaintEventHandler(this.OnColumnsDataGridPaint);
			// 
			// m_lCols
			// 
			this.m_lCols.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_lCols.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_lCols.Location = new System.Drawing.Point(0, 0);
			this.m_lCols.Name = "m_lCols";
			this.m_lCols.Size = new System.Drawing.Size(264, 36);
			this.m_lCols.TabIndex = 0;
			this.m_lCols.Text = "Columns:";
			this.m_lCols.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// m_pColMoveParent
			// 
			this.m_pColMoveParent.Controls.Add(this.m_pColMove);
			this.m_pColMoveParent.Dock = System.Windows.Forms.DockStyle.Right;
			this.m_pColMoveParent.Location = new System.Drawing.Point(264, 0);
			this.m_pColMoveParent.Name = "m_pColMoveParent";
			this.m_pColMoveParent.Size = new System.Drawing.Size(48, 652);
			this.m_pColMoveParent.TabIndex = 3;
			// 
			// m_pColMove
			// 
			this.m_pColMove.Controls.Add(this.m_bColMoveUp);
			this.m_pColMove.Controls.Add(this.m_bColMoveDown);
			this.m_pColMove.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_pColMove.Location = new System.Drawing.Point(0, 156);
			this.m_pColMove.Name = "m_pColMove";
			this.m_pColMove.Size = new System.Drawing.Size(48, 56);
			this.m_pColMove.TabIndex = 0;
			// 
			// m_bColMoveUp
			// 
			this.m_bColMoveUp.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_bColMoveUp.Location = new System.Drawing.Point(12, 0);
			this.m_bColMoveUp.Name = "m_bColMoveUp";
			this.m_bColMoveUp.Size = new System.Drawing.Size(24, 25);
			this.m_bColMoveUp.TabIndex = 4;
			// 
			// m_bColMoveDown
			// 
			this.m_bColMoveDown.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_bColMoveDown.Location = new System.Drawing.Point(12, 30);
			this.m_bColMoveDown.Name = "m_bColMoveDown";
			this.m_bColMoveDown.Size = new System.Drawing.Size(24, 25);
			this.m_bColMoveDown.TabIndex = 5;
			// 
			// m_pColAddRem
			// 
			this.m_pColAddRem.Controls.Add(this.m_bColRemove);
			this.m_pColAddRem.Controls.Add(this.m_bColAdd);
			this.m_pColAddRem.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_pColAddRem.Location = new System.Drawing.Point(0, 652);
			this.m_pColAddRem.Name = "m_pColAddRem";
			this.m_pColAddRem.Size = new System.Drawing.Size(312, 44);
			this.m_pColAddRem.TabIndex = 2;
			// 
			// m_bColRemove
			// 
			this.m_bColRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_bColRemove.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_bColRemove.Location = new System.Drawing.Point(156, 12);
			this.m_bColRemove.Name = "m_bColRemove";
			this.m_bColRemove.Size = new System.Drawing.Size(108, 25);
			this.m_bColRemove.TabIndex = 3;
			this.m_bColRemove.Text = "&Remove";
			// 
			// m_bColAdd
			// 
			this.m_bColAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_bColAdd.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_bColAdd.Location = new System.Drawing.Point(42, 12);
			this.m_bColAdd.Name = "m_bColAdd";
			this.m_bColAdd.Size = new System.Drawing.Size(108, 25);
			this.m_bColAdd.TabIndex = 2;
			this.m_bColAdd.Text = "&Add";
			// 
			// m_tpObj
			// 
			this.m_tpObj.Controls.Add(this.m_cObjectSubstitutable);
			this.m_tpObj.Controls.Add(this.m_lObjectTabObjectType);
			this.m_tpObj.Controls.Add(this.m_cbObjectTabObjectType);
			this.m_tpObj.Controls.Add(this.m_gbOID);
			this.m_tpObj.Location = new System.Drawing.Point(4, 25);
			this.m_tpObj.Name = "m_tpObj";
			this.m_tpObj.Size = new System.Drawing.Size(664, 696);
			this.m_tpObj.TabIndex = 1;
			this.m_tpObj.Text = "Object";
			this.m_tpObj.Visible = false;
			// 
			// m_cObjectSubstitutable
			// 
			this.m_cObjectSubstitutable.Location = new System.Drawing.Point(16, 48);
			this.m_cObjectSubstitutable.Name = "m_cObjectSubstitutable";
			this.m_cObjectSubstitutable.Size = new System.Drawing.Size(220, 32);
			this.m_cObjectSubstitutable.TabIndex = 5;
			this.m_cObjectSubstitutable.Text = "Substitutable at all &levels";
			// 
			// m_lObjectTabObjectType
			// 
			this.m_lObjectTabObjectType.Location = new System.Drawing.Point(16, 16);
			this.m_lObjectTabObjectType.Name = "m_lObjectTabObjectType";
			this.m_lObjectTabObjectType.Size = new System.Drawing.Size(120, 23);
			this.m_lObjectTabObjectType.TabIndex = 0;
			this.m_lObjectTabObjectType.Text = "&Object type:";
			this.m_lObjectTabObjectType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_cbObjectTabObjectType
			// 
			this.m_cbObjectTabObjectType.Location = new System.Drawing.Point(139, 16);
			this.m_cbObjectTabObjectType.Name = "m_cbObjectTabObjectType";
			this.m_cbObjectTabObjectType.Size = new System.Drawing.Size(208, 21);
			this.m_cbObjectTabObjectType.TabIndex = 1;
		
			// 
			// m_gbOID
			// 
			this.m_gbOID.Controls.Add(this.m_rbIsOIDSystemGenerated);
			this.m_gbOID.Controls.Add(this.m_rbIsOIDPrimaryKey);
			this.m_gbOID.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_gbOID.Location = new System.Drawing.Point(184, 88);
			this.m_gbOID.Name = "m_gbOID";
			this.m_gbOID.Size = new System.Drawing.Size(256, 105);
			this.m_gbOID.TabIndex = 4;
			this.m_gbOID.TabStop = false;
			this.m_gbOID.Text = "OID";
			this.m_gbOID.Visible = false;
			// 
			// m_rbIsOIDSystemGenerated
			// 
			this.m_rbIsOIDSystemGenerated.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_rbIsOIDSystemGenerated.Location = new System.Drawing.Point(16, 16);
			this.m_rbIsOIDSystemGenerated.Name = "m_rbIsOIDSystemGenerated";
			this.m_rbIsOIDSystemGenerated.Size = new System.Drawing.Size(200, 24);
			this.m_rbIsOIDSystemGenerated.TabIndex = 2;
			this.m_rbIsOIDSystemGenerated.Text = "System &generated";
			// 
			// m_rbIsOIDPrimaryKey
			// 
			this.m_rbIsOIDPrimaryKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_rbIsOIDPrimaryKey.Location = new System.Drawing.Point(16, 72);
			this.m_rbIsOIDPrimaryKey.Name = "m_rbIsOIDPrimaryKey";
			this.m_rbIsOIDPrimaryKey.Size = new System.Drawing.Size(200, 24);
			this.m_rbIsOIDPrimaryKey.TabIndex = 3;
			this.m_rbIsOIDPrimaryKey.Text = "Based on &primary key";
			// 
			// m_tpIdxs
			// 
			this.m_tpIdxs.Controls.Add(this.m_pIdxRight);
			this.m_tpIdxs.Controls.Add(this.m_pIdxLeft);
			this.m_tpIdxs.Location = new System.Drawing.Point(4, 25);
			this.m_tpIdxs.Name = "m_tpIdxs";
			this.m_tpIdxs.Size = new System.Drawing.Size(664, 696);
			this.m_tpIdxs.TabIndex = 4;
			this.m_tpIdxs.Text = "Indexes";
			this.m_tpIdxs.Visible = false;
			// 
			// m_pIdxRight
			// 
			this.m_pIdxRight.Controls.Add(this.m_gbIdx);
			this.m_pIdxRight.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_pIdxRight.DockPadding.Bottom = 12;
			this.m_pIdxRight.DockPadding.Left = 24;
			this.m_pIdxRight.DockPadding.Top = 24;
			this.m_pIdxRight.Location = new System.Drawing.Point(276, 0);
			this.m_pIdxRight.Name = "m_pIdxRight";
			this.m_pIdxRight.Size = new System.Drawing.Size(388, 696);
			this.m_pIdxRight.TabIndex = 1;
			// 
			// m_gbIdx
			// 
			this.m_gbIdx.Controls.Add(this.m_pIdxScroll);
			this.m_gbIdx.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_gbIdx.Location = new System.Drawing.Point(24, 24);
			this.m_gbIdx.Name = "m_gbIdx";
			this.m_gbIdx.Size = new System.Drawing.Size(352, 660);
			this.m_gbIdx.TabIndex = 0;
			this.m_gbIdx.TabStop = false;
			this.m_gbIdx.Text = "Index properties";
			// 
			// m_pIdxScroll
			// 
			this.m_pIdxScroll.AutoScroll = true;
			this.m_pIdxScroll.Controls.Add(this.m_pIdxKeysAddRem);
			this.m_pIdxScroll.Controls.Add(this.m_dgIdxKeys);
			this.m_pIdxScroll.Controls.Add(this.m_pIdxTop);
			this.m_pIdxScroll.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_pIdxScroll.DockPadding.Left = 12;
			this.m_pIdxScroll.DockPadding.Right = 12;
			this.m_pIdxScroll.Location = new System.Drawing.Point(3, 17);
			this.m_pIdxScroll.Name = "m_pIdxScroll";
			this.m_pIdxScroll.Size = new System.Drawing.Size(346, 640);
			this.m_pIdxScroll.TabIndex = 0;
			// 
			// m_pIdxKeysAddRem
			// 
			this.m_pIdxKeysAddRem.Controls.Add(this.m_bIdxKeyAdd);
			this.m_pIdxKeysAddRem.Controls.Add(this.m_pIdxSpacer4);
			this.m_pIdxKeysAddRem.Controls.Add(this.m_bIdxKeyRem);
			this.m_pIdxKeysAddRem.Controls.Add(this.m_pIdxSpacer1);
			this.m_pIdxKeysAddRem.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pIdxKeysAddRem.Location = new System.Drawing.Point(12, 239);
			this.m_pIdxKeysAddRem.Name = "m_pIdxKeysAddRem";
			this.m_pIdxKeysAddRem.Size = new System.Drawing.Size(322, 37);
			this.m_pIdxKeysAddRem.TabIndex = 5;
			// 
			// m_bIdxKeyAdd
			// 
			this.m_bIdxKeyAdd.Dock = System.Windows.Forms.DockStyle.Right;
			this.m_bIdxKeyAdd.Location = new System.Drawing.Point(100, 12);
			this.m_bIdxKeyAdd.Name = "m_bIdxKeyAdd";
			this.m_bIdxKeyAdd.Size = new System.Drawing.Size(108, 25);
			this.m_bIdxKeyAdd.TabIndex = 0;
			this.m_bIdxKeyAdd.Text = "A&dd";
			// 
			// m_pIdxSpacer4
			// 
			this.m_pIdxSpacer4.Dock = System.Windows.Forms.DockStyle.Right;
			this.m_pIdxSpacer4.Location = new System.Drawing.Point(208, 12);
			this.m_pIdxSpacer4.Name = "m_pIdxSpacer4";
			this.m_pIdxSpacer4.Size = new System.Drawing.Size(6, 25);
			this.m_pIdxSpacer4.TabIndex = 2;
			// 
			// m_bIdxKeyRem
			// 
			this.m_bIdxKeyRem.Dock = System.Windows.Forms.DockStyle.Right;
			this.m_bIdxKeyRem.Location = new System.Drawing.Point(214, 12);
			this.m_bIdxKeyRem.Name = "m_bIdxKeyRem";
			this.m_bIdxKeyRem.Size = new System.Drawing.Size(108, 25);
			this.m_bIdxKeyRem.TabIndex = 1;
			this.m_bIdxKeyRem.Text = "Rem&ove";
			// 
			// m_pIdxSpacer1
			// 
			this.m_pIdxSpacer1.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pIdxSpacer1.Location = new System.Drawing.Point(0, 0);
			this.m_pIdxSpacer1.Name = "m_pIdxSpacer1";
			this.m_pIdxSpacer1.Size = new System.Drawing.Size(322, 12);
			this.m_pIdxSpacer1.TabIndex = 0;
			// 
			// m_dgIdxKeys
			// 
			this.m_dgIdxKeys.CaptionVisible = false;
			this.m_dgIdxKeys.DataMember = "";
			this.m_dgIdxKeys.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_dgIdxKeys.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.m_dgIdxKeys.Location = new System.Drawing.Point(12, 132);
			this.m_dgIdxKeys.Name = "m_dgIdxKeys";
			this.m_dgIdxKeys.Size = new System.Drawing.Size(322, 107);
			this.m_dgIdxKeys.TabIndex = 4;
			this.m_dgIdxKeys.RowHeaderWidth = 25;
			this.m_dgIdxKeys.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnIdxKeysDataGridMouseMove);
			// 
			// m_pIdxTop
			// 
			this.m_pIdxTop.Controls.Add(this.m_pIdxType);
			this.m_pIdxTop.Controls.Add(this.m_pIdxName);
			this.m_pIdxTop.Controls.Add(this.m_pIdxSpacer2);
			this.m_pIdxTop.Controls.Add(this.m_pIdxUniqRev);
			this.m_pIdxTop.Controls.Add(this.m_lIdxKeys);
			this.m_pIdxTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pIdxTop.Location = new System.Drawing.Point(12, 0);
			this.m_pIdxTop.Name = "m_pIdxTop";
			this.m_pIdxTop.Size = new System.Drawing.Size(322, 132);
			this.m_pIdxTop.TabIndex = 0;
			// 
			// m_pIdxType
			// 
			this.m_pIdxType.Controls.Add(this.m_cbIdxType);
			this.m_pIdxType.Controls.Add(this.m_lIdxType);
			this.m_pIdxType.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pIdxType.Location = new System.Drawing.Point(0, 36);
			this.m_pIdxType.Name = "m_pIdxType";
			this.m_pIdxType.Size = new System.Drawing.Size(322, 24);
			this.m_pIdxType.TabIndex = 1;
			// 
			// m_cbIdxType
			// 
			this.m_cbIdxType.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_cbIdxType.Items.AddRange(new object[] {
            "Foreign key",
            "Primary key",
            "Unique key",
            "Check"});
			this.m_cbIdxType.Location = new System.Drawing.Point(102, 0);
			this.m_cbIdxType.Name = "m_cbIdxType";
			this.m_cbIdxType.Size = new System.Drawing.Size(220, 21);
			this.m_cbIdxType.TabIndex = 1;
			// 
			// m_lIdxType
			// 
			this.m_lIdxType.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_lIdxType.Location = new System.Drawing.Point(0, 0);
			this.m_lIdxType.Name = "m_lIdxType";
			this.m_lIdxType.Size = new System.Drawing.Size(72, 24);
			this.m_lIdxType.TabIndex = 0;
			this.m_lIdxType.Text = "Ty&pe:";
			this.m_lIdxType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_pIdxName
			// 
			this.m_pIdxName.Controls.Add(this.m_tbIdxName);
			this.m_pIdxName.Controls.Add(this.m_lIdxName);
			this.m_pIdxName.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pIdxName.Location = new System.Drawing.Point(0, 12);
			this.m_pIdxName.Name = "m_pIdxName";
			this.m_pIdxName.Size = new System.Drawing.Size(322, 24);
			this.m_pIdxName.TabIndex = 0;
			// 
			// m_tbIdxName
			// 
			this.m_tbIdxName.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_tbIdxName.Location = new System.Drawing.Point(102, 0);
			this.m_tbIdxName.Name = "m_tbIdxName";
			this.m_tbIdxName.Size = new System.Drawing.Size(220, 21);
			this.m_tbIdxName.TabIndex = 1;
			this.m_tbIdxName.Text = "";
			// 
			// m_lIdxName
			// 
			this.m_lIdxName.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_lIdxName.Location = new System.Drawing.Point(0, 0);
			this.m_lIdxName.Name = "m_lIdxName";
			this.m_lIdxName.Size = new System.Drawing.Size(72, 24);
			this.m_lIdxName.TabIndex = 0;
			this.m_lIdxName.Text = "Na&me:";
			this.m_lIdxName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_pIdxSpacer2
			// 
			this.m_pIdxSpacer2.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pIdxSpacer2.Location = new System.Drawing.Point(0, 0);
			this.m_pIdxSpacer2.Name = "m_pIdxSpacer2";
			this.m_pIdxSpacer2.Size = new System.Drawing.Size(322, 12);
			this.m_pIdxSpacer2.TabIndex = 0;
			// 
			// m_pIdxUniqRev
			// 
			this.m_pIdxUniqRev.Controls.Add(this.m_cIdxReverse);
			this.m_pIdxUniqRev.Controls.Add(this.m_cIdxUnique);
			this.m_pIdxUniqRev.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_pIdxUniqRev.Location = new System.Drawing.Point(0, 61);
			this.m_pIdxUniqRev.Name = "m_pIdxUniqRev";
			this.m_pIdxUniqRev.Size = new System.Drawing.Size(322, 48);
			this.m_pIdxUniqRev.TabIndex = 2;
			// 
			// m_cIdxReverse
			// 
			this.m_cIdxReverse.Location = new System.Drawing.Point(156, 1);
			this.m_cIdxReverse.Name = "m_cIdxReverse";
			this.m_cIdxReverse.Size = new System.Drawing.Size(104, 21);
			this.m_cIdxReverse.TabIndex = 1;
			this.m_cIdxReverse.Text = "Rever&se";
			// 
			// m_cIdxUnique
			// 
			this.m_cIdxUnique.Location = new System.Drawing.Point(0, 1);
			this.m_cIdxUnique.Name = "m_cIdxUnique";
			this.m_cIdxUnique.Size = new System.Drawing.Size(104, 21);
			this.m_cIdxUnique.TabIndex = 0;
			this.m_cIdxUnique.Text = "&Unique";
			// 
			// m_lIdxKeys
			// 
			this.m_lIdxKeys.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_lIdxKeys.Location = new System.Drawing.Point(0, 109);
			this.m_lIdxKeys.Name = "m_lIdxKeys";
			this.m_lIdxKeys.Size = new System.Drawing.Size(322, 23);
			this.m_lIdxKeys.TabIndex = 3;
			this.m_lIdxKeys.Text = "Index &keys:";
			this.m_lIdxKeys.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// m_pIdxLeft
			// 
			this.m_pIdxLeft.Controls.Add(this.m_dgIdxs);
			this.m_pIdxLeft.Controls.Add(this.m_pIdxAddRem);
			this.m_pIdxLeft.Controls.Add(this.m_lIdxs);
			this.m_pIdxLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_pIdxLeft.DockPadding.Left = 12;
			this.m_pIdxLeft.Location = new System.Drawing.Point(0, 0);
			this.m_pIdxLeft.Name = "m_pIdxLeft";
			this.m_pIdxLeft.Size = new System.Drawing.Size(276, 696);
			this.m_pIdxLeft.TabIndex = 0;
			// 
			// m_dgIdxs
			// 
			this.m_dgIdxs.DataMember = "";
			this.m_dgIdxs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_dgIdxs.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.m_dgIdxs.Location = new System.Drawing.Point(12, 36);
			this.m_dgIdxs.Name = "m_dgIdxs";
			this.m_dgIdxs.Size = new System.Drawing.Size(264, 616);
			this.m_dgIdxs.TabIndex = 1;
			this.m_dgIdxs.RowHeaderWidth = 25;
			this.m_dgIdxs.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnIdxsDataGridMouseMove);
			// 
			// m_pIdxAddRem
			// 
			this.m_pIdxAddRem.Controls.Add(this.m_bIdxRem);
			this.m_pIdxAddRem.Controls.Add(this.m_bIdxAdd);
			this.m_pIdxAddRem.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_pIdxAddRem.Location = new System.Drawing.Point(12, 652);
			this.m_pIdxAddRem.Name = "m_pIdxAddRem";
			this.m_pIdxAddRem.Size = new System.Drawing.Size(264, 44);
			this.m_pIdxAddRem.TabIndex = 2;
			// 
			// m_bIdxRem
			// 
			this.m_bIdxRem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_bIdxRem.Location = new System.Drawing.Point(156, 12);
			this.m_bIdxRem.Name = "m_bIdxRem";
			this.m_bIdxRem.Size = new System.Drawing.Size(108, 25);
			this.m_bIdxRem.TabIndex = 1;
			this.m_bIdxRem.Text = "&Remove";
			// 
			// m_bIdxAdd
			// 
			this.m_bIdxAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_bIdxAdd.Location = new System.Drawing.Point(42, 12);
			this.m_bIdxAdd.Name = "m_bIdxAdd";
			this.m_bIdxAdd.Size = new System.Drawing.Size(108, 25);
			this.m_bIdxAdd.TabIndex = 0;
			this.m_bIdxAdd.Text = "&Add";
			// 
			// m_lIdxs
			// 
			this.m_lIdxs.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_lIdxs.Location = new System.Drawing.Point(12, 0);
			this.m_lIdxs.Name = "m_lIdxs";
			this.m_lIdxs.Size = new System.Drawing.Size(264, 36);
			this.m_lIdxs.TabIndex = 0;
			this.m_lIdxs.Text = "&Indexes:";
			this.m_lIdxs.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// m_tpCons
			// 
			this.m_tpCons.Controls.Add(this.m_pConRight);
			this.m_tpCons.Controls.Add(this.m_pConLeft);
			this.m_tpCons.Location = new System.Drawing.Point(4, 25);
			this.m_tpCons.Name = "m_tpCons";
			this.m_tpCons.Size = new System.Drawing.Size(664, 696);
			this.m_tpCons.TabIndex = 3;
			this.m_tpCons.Text = "Constraints";
			this.m_tpCons.Visible = false;
			// 
			// m_pConRight
			// 
			this.m_pConRight.Controls.Add(this.m_gbCon);
			this.m_pConRight.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_pConRight.DockPadding.Bottom = 12;
			this.m_pConRight.DockPadding.Left = 24;
			this.m_pConRight.DockPadding.Right = 12;
			this.m_pConRight.DockPadding.Top = 24;
			this.m_pConRight.Location = new System.Drawing.Point(276, 0);
			this.m_pConRight.Name = "m_pConRight";
			this.m_pConRight.Size = new System.Drawing.Size(388, 696);
			this.m_pConRight.TabIndex = 1;
			// 
			// m_gbCon
			// 
			this.m_gbCon.Controls.Add(this.m_pConScroll);
			this.m_gbCon.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_gbCon.Location = new System.Drawing.Point(24, 24);
			this.m_gbCon.Name = "m_gbCon";
			this.m_gbCon.Size = new System.Drawing.Size(352, 660);
			this.m_gbCon.TabIndex = 0;
			this.m_gbCon.TabStop = false;
			this.m_gbCon.Text = "Constraint Properties";
			// 
			// m_pConScroll
			// 
			this.m_pConScroll.AutoScroll = true;
			this.m_pConScroll.Controls.Add(this.m_dpcConType);
			this.m_pConScroll.Controls.Add(this.m_pConExec);
			this.m_pConScroll.Controls.Add(this.m_pConDefEnb);
			this.m_pConScroll.Controls.Add(this.m_pConTop);
			this.m_pConScroll.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_pConScroll.DockPadding.Left = 12;
			this.m_pConScroll.DockPadding.Right = 12;
			this.m_pConScroll.Location = new System.Drawing.Point(3, 17);
			this.m_pConScroll.Name = "m_pConScroll";
			this.m_pConScroll.Size = new System.Drawing.Size(346, 640);
			this.m_pConScroll.TabIndex = 0;
			// 
			// m_dpcConType
			// 
			this.m_dpcConType.ActivePanel = this.m_dpConTypeRef;
			this.m_dpcConType.Controls.Add(this.m_dpConTypeRef);
			this.m_dpcConType.Controls.Add(this.m_dpConTypeCheck);
			this.m_dpcConType.Controls.Add(this.m_dpConTypePkeyUniq);
			this.m_dpcConType.Controls.Add(this.m_dpConTypeFkey);
			this.m_dpcConType.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_dpcConType.Location = new System.Drawing.Point(12, 107);
			this.m_dpcConType.Name = "m_dpcConType";
			this.m_dpcConType.NoActivePanelSize = new System.Drawing.Size(322, 0);
			this.m_dpcConType.Size = new System.Drawing.Size(322, 150);
			this.m_dpcConType.TabIndex = 4;
			this.m_dpcConType.UsePanelSize = true;
			// 
			// m_dpConTypePkeyUniq
			// 
			this.m_dpConTypePkeyUniq.Controls.Add(this.m_cConOIDPKBased);
			this.m_dpConTypePkeyUniq.Controls.Add(this.m_pConPkeyUniqUsingIdx);
			this.m_dpConTypePkeyUniq.Controls.Add(this.m_pConPkeyUniqSpacer3);
			this.m_dpConTypePkeyUniq.Controls.Add(this.m_pConPkeyUniqAddRem);
			this.m_dpConTypePkeyUniq.Controls.Add(this.m_pConPkeyUniqSpacer1);
			this.m_dpConTypePkeyUniq.Controls.Add(this.m_dgConPkeyUniqCols);
			this.m_dpConTypePkeyUniq.Controls.Add(this.m_lConPkeyUniq);
			this.m_dpConTypePkeyUniq.Name = "m_dpConTypePkeyUniq";
			this.m_dpConTypePkeyUniq.Size = new System.Drawing.Size(322, 235);
			this.m_dpConTypePkeyUniq.TabIndex = 0;
			// 
			// m_cConOIDPKBased
			// 
			this.m_cConOIDPKBased.Location = new System.Drawing.Point(0, 206);
			this.m_cConOIDPKBased.Name = "m_cConOIDPKBased";
			this.m_cConOIDPKBased.Size = new System.Drawing.Size(168, 24);
			this.m_cConOIDPKBased.TabIndex = 6;
			this.m_cConOIDPKBased.Text = "O&ID based on Primary Key";
			this.m_cConOIDPKBased.Visible = false;
			// 
			// m_pConPkeyUniqUsingIdx
			// 
			this.m_pConPkeyUniqUsingIdx.Controls.Add(this.m_cbConPkeyUniqIndex);
			this.m_pConPkeyUniqUsingIdx.Controls.Add(this.m_lConPkeyUniqIndex);
			this.m_pConPkeyUniqUsingIdx.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pConPkeyUniqUsingIdx.Location = new System.Drawing.Point(0, 181);
			this.m_pConPkeyUniqUsingIdx.Name = "m_pConPkeyUniqUsingIdx";
			this.m_pConPkeyUniqUsingIdx.Size = new System.Drawing.Size(322, 21);
			this.m_pConPkeyUniqUsingIdx.TabIndex = 4;
			// 
			// m_cbConPkeyUniqIndex
			// 
			this.m_cbConPkeyUniqIndex.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_cbConPkeyUniqIndex.Location = new System.Drawing.Point(102, 0);
			this.m_cbConPkeyUniqIndex.Name = "m_cbConPkeyUniqIndex";
			this.m_cbConPkeyUniqIndex.Size = new System.Drawing.Size(220, 21);
			this.m_cbConPkeyUniqIndex.TabIndex = 1;
			// 
			// m_lConPkeyUniqIndex
			// 
			this.m_lConPkeyUniqIndex.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_lConPkeyUniqIndex.Location = new System.Drawing.Point(0, 0);
			this.m_lConPkeyUniqIndex.Name = "m_lConPkeyUniqIndex";
			this.m_lConPkeyUniqIndex.Size = new System.Drawing.Size(72, 21);
			this.m_lConPkeyUniqIndex.TabIndex = 0;
			this.m_lConPkeyUniqIndex.Text = "&Using index:";
			this.m_lConPkeyUniqIndex.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_pConPkeyUniqSpacer3
			// 
			this.m_pConPkeyUniqSpacer3.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pConPkeyUniqSpacer3.Location = new System.Drawing.Point(0, 169);
			this.m_pConPkeyUniqSpacer3.Name = "m_pConPkeyUniqSpacer3";
			this.m_pConPkeyUniqSpacer3.Size = new System.Drawing.Size(322, 12);
			this.m_pConPkeyUniqSpacer3.TabIndex = 4;
			// 
			// m_pConPkeyUniqAddRem
			// 
			this.m_pConPkeyUniqAddRem.Controls.Add(this.m_bConPkeyUniqAdd);
			this.m_pConPkeyUniqAddRem.Controls.Add(this.m_pConPkeyUniqSpacer2);
			this.m_pConPkeyUniqAddRem.Controls.Add(this.m_bConPkeyUniqRem);
			this.m_pConPkeyUniqAddRem.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pConPkeyUniqAddRem.Location = new System.Drawing.Point(0, 144);
			this.m_pConPkeyUniqAddRem.Name = "m_pConPkeyUniqAddRem";
			this.m_pConPkeyUniqAddRem.Size = new System.Drawing.Size(322, 25);
			this.m_pConPkeyUniqAddRem.TabIndex = 2;
			// 
			// m_bConPkeyUniqAdd
			// 
			this.m_bConPkeyUniqAdd.Dock = System.Windows.Forms.DockStyle.Right;
			this.m_bConPkeyUniqAdd.Location = new System.Drawing.Point(100, 0);
			this.m_bConPkeyUniqAdd.Name = "m_bConPkeyUniqAdd";
			this.m_bConPkeyUniqAdd.Size = new System.Drawing.Size(108, 25);
			this.m_bConPkeyUniqAdd.TabIndex = 0;
			this.m_bConPkeyUniqAdd.Text = "A&dd";
			// 
			// m_pConPkeyUniqSpacer2
			// 
			this.m_pConPkeyUniqSpacer2.Dock = System.Windows.Forms.DockStyle.Right;
			this.m_pConPkeyUniqSpacer2.Location = new System.Drawing.Point(208, 0);
			this.m_pConPkeyUniqSpacer2.Name = "m_pConPkeyUniqSpacer2";
			this.m_pConPkeyUniqSpacer2.Size = new System.Drawing.Size(6, 25);
			this.m_pConPkeyUniqSpacer2.TabIndex = 1;
			// 
			// m_bConPkeyUniqRem
			// 
			this.m_bConPkeyUniqRem.Dock = System.Windows.Forms.DockStyle.Right;
			this.m_bConPkeyUniqRem.Location = new System.Drawing.Point(214, 0);
			this.m_bConPkeyUniqRem.Name = "m_bConPkeyUniqRem";
			this.m_bConPkeyUniqRem.Size = new System.Drawing.Size(108, 25);
			this.m_bConPkeyUniqRem.TabIndex = 1;
			this.m_bConPkeyUniqRem.Text = "Rem&ove";
			// 
			// m_pConPkeyUniqSpacer1
			// 
			this.m_pConPkeyUniqSpacer1.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pConPkeyUniqSpacer1.Location = new System.Drawing.Point(0, 132);
			this.m_pConPkeyUniqSpacer1.Name = "m_pConPkeyUniqSpacer1";
			this.m_pConPkeyUniqSpacer1.Size = new System.Drawing.Size(322, 12);
			this.m_pConPkeyUniqSpacer1.TabIndex = 2;
			// 
			// m_dgConPkeyUniqCols
			// 
			this.m_dgConPkeyUniqCols.DataMember = "";
			this.m_dgConPkeyUniqCols.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_dgConPkeyUniqCols.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.m_dgConPkeyUniqCols.Location = new System.Drawing.Point(0, 24);
			this.m_dgConPkeyUniqCols.Name = "m_dgConPkeyUniqCols";
			this.m_dgConPkeyUniqCols.Size = new System.Drawing.Size(322, 108);
			this.m_dgConPkeyUniqCols.TabIndex = 1;
			this.m_dgConPkeyUniqCols.RowHeaderWidth = 25;
			this.m_dgConPkeyUniqCols.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnConPkeyUniqColsDataGridMouseMove);
			// 
			// m_lConPkeyUniq
			// 
			this.m_lConPkeyUniq.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_lConPkeyUniq.Location = new System.Drawing.Point(0, 0);
			this.m_lConPkeyUniq.Name = "m_lConPkeyUniq";
			this.m_lConPkeyUniq.Size = new System.Drawing.Size(322, 24);
			this.m_lConPkeyUniq.TabIndex = 0;
			this.m_lConPkeyUniq.Text = "&Primary key columns:";
			this.m_lConPkeyUniq.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// m_dpConTypeRef
			// 
			this.m_dpConTypeRef.Controls.Add(this.m_lConRefColName);
			this.m_dpConTypeRef.Controls.Add(this.m_rbConRefWithRowid);
			this.m_dpConTypeRef.Controls.Add(this.m_rbConRefIsScoped);
			this.m_dpConTypeRef.Controls.Add(this.m_cbConScopeTabName);
			this.m_dpConTypeRef.Controls.Add(this.m_cbConRefColName);
			this.m_dpConTypeRef.Name = "m_dpConTypeRef";
			this.m_dpConTypeRef.Size = new System.Drawing.Size(322, 150);
			this.m_dpConTypeRef.TabIndex = 4;
			// 
			// m_lConScopeTabName
			// 
			this.m_lConScopeTabName.Location = new System.Drawing.Point(0, 70);
			this.m_lConScopeTabName.Name = "m_lConScopeTabName";
			this.m_lConScopeTabName.Size = new System.Drawing.Size(100, 24);
			this.m_lConScopeTabName.TabIndex = 4;
			this.m_lConScopeTabName.Text = "Scoped T&able:";
			this.m_lConScopeTabName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lConRefColName
			// 
			this.m_lConRefColName.Location = new System.Drawing.Point(0, 16);
			this.m_lConRefColName.Name = "m_lConRefColName";
			this.m_lConRefColName.Size = new System.Drawing.Size(100, 24);
			this.m_lConRefColName.TabIndex = 3;
			this.m_lConRefColName.Text = "Column/Attrib&ute:";
			this.m_lConRefColName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_rbConRefWithRowid
			// 
			this.m_rbConRefWithRowid.Location = new System.Drawing.Point(0, 94);
			this.m_rbConRefWithRowid.Name = "m_rbConRefWithRowid";
			this.m_rbConRefWithRowid.Size = new System.Drawing.Size(120, 21);
			this.m_rbConRefWithRowid.TabIndex = 2;
			this.m_rbConRefWithRowid.Text = "&With Rowid";
			// 
			// m_rbConRefIsScoped
			// 
			this.m_rbConRefIsScoped.Location = new System.Drawing.Point(0, 55);
			this.m_rbConRefIsScoped.Name = "m_rbConRefIsScoped";
			this.m_rbConRefIsScoped.Size = new System.Drawing.Size(100, 21);
			this.m_rbConRefIsScoped.TabIndex = 1;
			this.m_rbConRefIsScoped.Text = "S&coped";
			// 
			// m_cbConScopeTabName
			// 
			this.m_cbConScopeTabName.Location = new System.Drawing.Point(102, 55);
			this.m_cbConScopeTabName.Name = "m_cbConScopeTabName";
			this.m_cbConScopeTabName.Size = new System.Drawing.Size(220, 21);
			this.m_cbConScopeTabName.TabIndex = 0;
			this.m_cbConScopeTabName.Text = "Scoped Table";
			// 
			// m_cbConRefColName
			// 
			this.m_cbConRefColName.Location = new System.Drawing.Point(102, 16);
			this.m_cbConRefColName.Name = "m_cbConRefColName";
			this.m_cbConRefColName.Size = new System.Drawing.Size(220, 21);
			this.m_cbConRefColName.TabIndex = 0;
			this.m_cbConRefColName.Text = "Column/Attrib&ute";
			// 
			// m_dpConTypeCheck
			// 
			this.m_dpConTypeCheck.Controls.Add(this.m_tbConCheck);
			this.m_dpConTypeCheck.Controls.Add(this.m_lConCheck);
			this.m_dpConTypeCheck.Name = "m_dpConTypeCheck";
			this.m_dpConTypeCheck.Size = new System.Drawing.Size(322, 85);
			this.m_dpConTypeCheck.TabIndex = 0;
			// 
			// m_tbConCheck
			// 
			this.m_tbConCheck.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_tbConCheck.Location = new System.Drawing.Point(0, 24);
			this.m_tbConCheck.Multiline = true;
			this.m_tbConCheck.Name = "m_tbConCheck";
			this.m_tbConCheck.Size = new System.Drawing.Size(322, 61);
			this.m_tbConCheck.TabIndex = 5;
			this.m_tbConCheck.Text = "";
			// 
			// m_lConCheck
			// 
			this.m_lConCheck.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_lConCheck.Location = new System.Drawing.Point(0, 0);
			this.m_lConCheck.Name = "m_lConCheck";
			this.m_lConCheck.Size = new System.Drawing.Size(322, 24);
			this.m_lConCheck.TabIndex = 4;
			this.m_lConCheck.Text = "C&ondition:";
			this.m_lConCheck.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// m_dpConTypePkeyUniq
			// 
			this.m_dpConTypePkeyUniq.Controls.Add(this.m_cConOIDPKBased);
			this.m_dpConTypePkeyUniq.Controls.Add(this.m_pConPkeyUniqUsingIdx);
			this.m_dpConTypePkeyUniq.Controls.Add(this.m_pConPkeyUniqSpacer3);
			this.m_dpConTypePkeyUniq.Controls.Add(this.m_pConPkeyUniqAddRem);
			this.m_dpConTypePkeyUniq.Controls.Add(this.m_pConPkeyUniqSpacer1);
			this.m_dpConTypePkeyUniq.Controls.Add(this.m_dgConPkeyUniqCols);
			this.m_dpConTypePkeyUniq.Controls.Add(this.m_lConPkeyUniq);
			this.m_dpConTypePkeyUniq.Name = "m_dpConTypePkeyUniq";
			this.m_dpConTypePkeyUniq.Size = new System.Drawing.Size(322, 235);
			this.m_dpConTypePkeyUniq.TabIndex = 0;
			// 
			// m_cConOIDPKBased
			// 
			this.m_cConOIDPKBased.Location = new System.Drawing.Point(0, 206);
			this.m_cConOIDPKBased.Name = "m_cConOIDPKBased";
			this.m_cConOIDPKBased.Size = new System.Drawing.Size(168, 24);
			this.m_cConOIDPKBased.TabIndex = 6;
			this.m_cConOIDPKBased.Text = "O&ID based on Primary Key";
			this.m_cConOIDPKBased.Visible = false;
			// 
			// m_pConPkeyUniqUsingIdx
			// 
			this.m_pConPkeyUniqUsingIdx.Controls.Add(this.m_cbConPkeyUniqIndex);
			this.m_pConPkeyUniqUsingIdx.Controls.Add(this.m_lConPkeyUniqIndex);
			this.m_pConPkeyUniqUsingIdx.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pConPkeyUniqUsingIdx.Location = new System.Drawing.Point(0, 181);
			this.m_pConPkeyUniqUsingIdx.Name = "m_pConPkeyUniqUsingIdx";
			this.m_pConPkeyUniqUsingIdx.Size = new System.Drawing.Size(322, 21);
			this.m_pConPkeyUniqUsingIdx.TabIndex = 4;
			// 
			// m_cbConPkeyUniqIndex
			// 
			this.m_cbConPkeyUniqIndex.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_cbConPkeyUniqIndex.Location = new System.Drawing.Point(72, 0);
			this.m_cbConPkeyUniqIndex.Name = "m_cbConPkeyUniqIndex";
			this.m_cbConPkeyUniqIndex.Size = new System.Drawing.Size(250, 21);
			this.m_cbConPkeyUniqIndex.TabIndex = 1;
			// 
			// m_lConPkeyUniqIndex
			// 
			this.m_lConPkeyUniqIndex.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_lConPkeyUniqIndex.Location = new System.Drawing.Point(0, 0);
			this.m_lConPkeyUniqIndex.Name = "m_lConPkeyUniqIndex";
			this.m_lConPkeyUniqIndex.Size = new System.Drawing.Size(72, 21);
			this.m_lConPkeyUniqIndex.TabIndex = 0;
			this.m_lConPkeyUniqIndex.Text = "&Using index:";
			this.m_lConPkeyUniqIndex.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_pConPkeyUniqSpacer3
			// 
			this.m_pConPkeyUniqSpacer3.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pConPkeyUniqSpacer3.Location = new System.Drawing.Point(0, 169);
			this.m_pConPkeyUniqSpacer3.Name = "m_pConPkeyUniqSpacer3";
			this.m_pConPkeyUniqSpacer3.Size = new System.Drawing.Size(322, 12);
			this.m_pConPkeyUniqSpacer3.TabIndex = 4;
			// 
			// m_pConPkeyUniqAddRem
			// 
			this.m_pConPkeyUniqAddRem.Controls.Add(this.m_bConPkeyUniqAdd);
			this.m_pConPkeyUniqAddRem.Controls.Add(this.m_pConPkeyUniqSpacer2);
			this.m_pConPkeyUniqAddRem.Controls.Add(this.m_bConPkeyUniqRem);
			this.m_pConPkeyUniqAddRem.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pConPkeyUniqAddRem.Location = new System.Drawing.Point(0, 144);
			this.m_pConPkeyUniqAddRem.Name = "m_pConPkeyUniqAddRem";
			this.m_pConPkeyUniqAddRem.Size = new System.Drawing.Size(322, 25);
			this.m_pConPkeyUniqAddRem.TabIndex = 2;
			// 
			// m_bConPkeyUniqAdd
			// 
			this.m_bConPkeyUniqAdd.Dock = System.Windows.Forms.DockStyle.Right;
			this.m_bConPkeyUniqAdd.Location = new System.Drawing.Point(100, 0);
			this.m_bConPkeyUniqAdd.Name = "m_bConPkeyUniqAdd";
			this.m_bConPkeyUniqAdd.Size = new System.Drawing.Size(108, 25);
			this.m_bConPkeyUniqAdd.TabIndex = 0;
			this.m_bConPkeyUniqAdd.Text = "A&dd";
			// 
			// m_pConPkeyUniqSpacer2
			// 
			this.m_pConPkeyUniqSpacer2.Dock = System.Windows.Forms.DockStyle.Right;
			this.m_pConPkeyUniqSpacer2.Location = new System.Drawing.Point(208, 0);
			this.m_pConPkeyUniqSpacer2.Name = "m_pConPkeyUniqSpacer2";
			this.m_pConPkeyUniqSpacer2.Size = new System.Drawing.Size(6, 25);
			this.m_pConPkeyUniqSpacer2.TabIndex = 1;
			// 
			// m_bConPkeyUniqRem
			// 
			this.m_bConPkeyUniqRem.Dock = System.Windows.Forms.DockStyle.Right;
			this.m_bConPkeyUniqRem.Location = new System.Drawing.Point(214, 0);
			this.m_bConPkeyUniqRem.Name = "m_bConPkeyUniqRem";
			this.m_bConPkeyUniqRem.Size = new System.Drawing.Size(108, 25);
			this.m_bConPkeyUniqRem.TabIndex = 1;
			this.m_bConPkeyUniqRem.Text = "Rem&ove";
			// 
			// m_pConPkeyUniqSpacer1
			// 
			this.m_pConPkeyUniqSpacer1.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pConPkeyUniqSpacer1.Location = new System.Drawing.Point(0, 132);
			this.m_pConPkeyUniqSpacer1.Name = "m_pConPkeyUniqSpacer1";
			this.m_pConPkeyUniqSpacer1.Size = new System.Drawing.Size(322, 12);
			this.m_pConPkeyUniqSpacer1.TabIndex = 2;
			// 
			// m_dgConPkeyUniqCols
			// 
			this.m_dgConPkeyUniqCols.DataMember = "";
			this.m_dgConPkeyUniqCols.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_dgConPkeyUniqCols.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.m_dgConPkeyUniqCols.Location = new System.Drawing.Point(0, 24);
			this.m_dgConPkeyUniqCols.Name = "m_dgConPkeyUniqCols";
			this.m_dgConPkeyUniqCols.Size = new System.Drawing.Size(322, 108);
			this.m_dgConPkeyUniqCols.TabIndex = 1;
			this.m_dgConPkeyUniqCols.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnConPkeyUniqColsDataGridMouseMove);
			// 
			// m_lConPkeyUniq
			// 
			this.m_lConPkeyUniq.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_lConPkeyUniq.Location = new System.Drawing.Point(0, 0);
			this.m_lConPkeyUniq.Name = "m_lConPkeyUniq";
			this.m_lConPkeyUniq.Size = new System.Drawing.Size(322, 24);
			this.m_lConPkeyUniq.TabIndex = 0;
			this.m_lConPkeyUniq.Text = "&Primary key columns:";
			this.m_lConPkeyUniq.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// m_dpConTypeFkey
			// 
			this.m_dpConTypeFkey.Controls.Add(this.m_pConFkeyOnDelete);
			this.m_dpConTypeFkey.Controls.Add(this.panel1);
			this.m_dpConTypeFkey.Controls.Add(this.m_dgConFkeyAssoc);
			this.m_dpConTypeFkey.Controls.Add(this.m_lConFkeyAssoc);
			this.m_dpConTypeFkey.Controls.Add(this.m_pConFkeyCon);

			this.m_dpConTypeFkey.Controls.Add(this.m_pConFkeyTab);
			this.m_dpConTypeFkey.Controls.Add(this.m_pConFkeySpacer1);
			this.m_dpConTypeFkey.Controls.Add(this.m_lConFkey);
			this.m_dpConTypeFkey.Name = "m_dpConTypeFkey";
			this.m_dpConTypeFkey.Size = new System.Drawing.Size(322, 253);
			this.m_dpConTypeFkey.TabIndex = 3;
			// 
			// m_pConFkeyOnDelete
			// 
			this.m_pConFkeyOnDelete.Controls.Add(this.m_cbConFkeyDel);
			this.m_pConFkeyOnDelete.Controls.Add(this.m_lConFkeyDel);
			this.m_pConFkeyOnDelete.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pConFkeyOnDelete.Location = new System.Drawing.Point(0, 227);
			this.m_pConFkeyOnDelete.Name = "m_pConFkeyOnDelete";
			this.m_pConFkeyOnDelete.Size = new System.Drawing.Size(322, 24);
			this.m_pConFkeyOnDelete.TabIndex = 4;
			// 
			// m_cbConFkeyDel
			// 
			this.m_cbConFkeyDel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_cbConFkeyDel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_cbConFkeyDel.ItemHeight = 13;
			this.m_cbConFkeyDel.Location = new System.Drawing.Point(72, 0);
			this.m_cbConFkeyDel.Name = "m_cbConFkeyDel";
			this.m_cbConFkeyDel.Size = new System.Drawing.Size(250, 21);
			this.m_cbConFkeyDel.TabIndex = 47;
			this.m_cbConFkeyDel.Text = "Set null";
			// 
			// m_lConFkeyDel
			// 
			this.m_lConFkeyDel.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_lConFkeyDel.Location = new System.Drawing.Point(0, 0);
			this.m_lConFkeyDel.Name = "m_lConFkeyDel";
			this.m_lConFkeyDel.Size = new System.Drawing.Size(72, 24);
			this.m_lConFkeyDel.TabIndex = 46;
			this.m_lConFkeyDel.Text = "&On delete:";
			this.m_lConFkeyDel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panel1
			// 
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 215);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(322, 12);
			this.panel1.TabIndex = 51;
			// 
			// m_dgConFkeyAssoc
			// 
			this.m_dgConFkeyAssoc.CaptionVisible = false;
			this.m_dgConFkeyAssoc.DataMember = "";
			this.m_dgConFkeyAssoc.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_dgConFkeyAssoc.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_dgConFkeyAssoc.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.m_dgConFkeyAssoc.Location = new System.Drawing.Point(0, 107);
			this.m_dgConFkeyAssoc.Name = "m_dgConFkeyAssoc";
			this.m_dgConFkeyAssoc.PreferredColumnWidth = 160;
			this.m_dgConFkeyAssoc.Size = new System.Drawing.Size(322, 108);
			this.m_dgConFkeyAssoc.TabIndex = 3;
			this.m_dgConFkeyAssoc.RowHeaderWidth = 25;
			this.m_dgConFkeyAssoc.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnConFkeyAssocDataGridMouseMove);
			// 
			// m_lConFkeyAssoc
			// 
			this.m_lConFkeyAssoc.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_lConFkeyAssoc.Location = new System.Drawing.Point(0, 84);
			this.m_lConFkeyAssoc.Name = "m_lConFkeyAssoc";
			this.m_lConFkeyAssoc.Size = new System.Drawing.Size(322, 23);
			this.m_lConFkeyAssoc.TabIndex = 2;
			this.m_lConFkeyAssoc.Text = "A&ssociation:";
			this.m_lConFkeyAssoc.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// m_pConFkeyCon
			// 
			this.m_pConFkeyCon.Controls.Add(this.m_cbConFkeyCon);
			this.m_pConFkeyCon.Controls.Add(this.m_lConFkeyCon);
			this.m_pConFkeyCon.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pConFkeyCon.Location = new System.Drawing.Point(0, 60);
			this.m_pConFkeyCon.Name = "m_pConFkeyCon";
			this.m_pConFkeyCon.Size = new System.Drawing.Size(322, 24);
			this.m_pConFkeyCon.TabIndex = 1;
			// 
			// m_cbConFkeyCon
			// 
			this.m_cbConFkeyCon.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_cbConFkeyCon.Location = new System.Drawing.Point(72, 0);
			this.m_cbConFkeyCon.Name = "m_cbConFkeyCon";
			this.m_cbConFkeyCon.Size = new System.Drawing.Size(250, 21);
			this.m_cbConFkeyCon.TabIndex = 45;
			// 
			// m_lConFkeyCon
			// 
			this.m_lConFkeyCon.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_lConFkeyCon.Location = new System.Drawing.Point(0, 0);
			this.m_lConFkeyCon.Name = "m_lConFkeyCon";
			this.m_lConFkeyCon.Size = new System.Drawing.Size(72, 24);
			this.m_lConFkeyCon.TabIndex = 44;
			this.m_lConFkeyCon.Text = "Constra&int:";
			this.m_lConFkeyCon.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_pConFkeyTab
			// 
			this.m_pConFkeyTab.Controls.Add(this.m_cbConFkeyTab);
			this.m_pConFkeyTab.Controls.Add(this.m_lConFkeyTab);
			this.m_pConFkeyTab.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pConFkeyTab.Location = new System.Drawing.Point(0, 36);
			this.m_pConFkeyTab.Name = "m_pConFkeyTab";
			this.m_pConFkeyTab.Size = new System.Drawing.Size(322, 24);
			this.m_pConFkeyTab.TabIndex = 0;
			// 
			// m_cbConFkeyTab
			// 
			this.m_cbConFkeyTab.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_cbConFkeyTab.Location = new System.Drawing.Point(72, 0);
			this.m_cbConFkeyTab.Name = "m_cbConFkeyTab";
			this.m_cbConFkeyTab.Size = new System.Drawing.Size(250, 21);
			this.m_cbConFkeyTab.TabIndex = 43;
			// 
			// m_lConFkeyTab
			// 
			this.m_lConFkeyTab.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_lConFkeyTab.Location = new System.Drawing.Point(0, 0);
			this.m_lConFkeyTab.Name = "m_lConFkeyTab";
			this.m_lConFkeyTab.Size = new System.Drawing.Size(72, 24);
			this.m_lConFkeyTab.TabIndex = 41;
			this.m_lConFkeyTab.Text = "Tab&le:";
			this.m_lConFkeyTab.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_pConFkeySpacer1
			// 
			this.m_pConFkeySpacer1.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pConFkeySpacer1.Location = new System.Drawing.Point(0, 24);
			this.m_pConFkeySpacer1.Name = "m_pConFkeySpacer1";
			this.m_pConFkeySpacer1.Size = new System.Drawing.Size(322, 12);
			this.m_pConFkeySpacer1.TabIndex = 0;
			// 
			// m_lConFkey
			// 
			this.m_lConFkey.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_lConFkey.Location = new System.Drawing.Point(0, 0);
			this.m_lConFkey.Name = "m_lConFkey";
			this.m_lConFkey.Size = new System.Drawing.Size(322, 24);
			this.m_lConFkey.TabIndex = 0;
			this.m_lConFkey.Text = "Select the foreign key constraint";
			this.m_lConFkey.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_pConExec
			// 
			this.m_pConExec.Controls.Add(this.m_cbConInitially);
			this.m_pConExec.Controls.Add(this.m_lConInitially);
			this.m_pConExec.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pConExec.Location = new System.Drawing.Point(12, 84);
			this.m_pConExec.Name = "m_pConExec";
			this.m_pConExec.Size = new System.Drawing.Size(322, 23);
			this.m_pConExec.TabIndex = 3;
			// 
			// m_cbConInitially
			// 
			this.m_cbConInitially.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_cbConInitially.Enabled = false;
			this.m_cbConInitially.Items.AddRange(new object[] {
            "Immediate",
            "Deferred"});
			this.m_cbConInitially.Location = new System.Drawing.Point(102, 0);
			this.m_cbConInitially.Name = "m_cbConInitially";
			this.m_cbConInitially.Size = new System.Drawing.Size(220, 21);
			this.m_cbConInitially.TabIndex = 1;
			this.m_cbConInitially.Text = "Immediate";
			// 
			// m_lConInitially
			// 
			this.m_lConInitially.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_lConInitially.Location = new System.Drawing.Point(0, 0);
			this.m_lConInitially.Name = "m_lConInitially";
			this.m_lConInitially.Size = new System.Drawing.Size(72, 23);
			this.m_lConInitially.TabIndex = 0;
			this.m_lConInitially.Text = "E&xecution:";
			this.m_lConInitially.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_pConDefEnb
			// 
			this.m_pConDefEnb.Controls.Add(this.m_cConValidate);
			this.m_pConDefEnb.Controls.Add(this.m_cConDeferrable);
			this.m_pConDefEnb.Controls.Add(this.m_cConEnabled);
			this.m_pConDefEnb.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pConDefEnb.Location = new System.Drawing.Point(12, 60);
			this.m_pConDefEnb.Name = "m_pConDefEnb";
			this.m_pConDefEnb.Size = new System.Drawing.Size(322, 24);
			this.m_pConDefEnb.TabIndex = 2;
			// 
			// m_cConValidate
			// 
			this.m_cConValidate.Location = new System.Drawing.Point(216, 0);
			this.m_cConValidate.Name = "m_cConValidate";
			this.m_cConValidate.Size = new System.Drawing.Size(96, 24);
			this.m_cConValidate.TabIndex = 2;
			this.m_cConValidate.Text = "Validate";
			// 
			// m_cConDeferrable
			// 
			this.m_cConDeferrable.Location = new System.Drawing.Point(0, 0);
			this.m_cConDeferrable.Name = "m_cConDeferrable";
			this.m_cConDeferrable.Size = new System.Drawing.Size(108, 24);
			this.m_cConDeferrable.TabIndex = 0;
			this.m_cConDeferrable.Text = "Deferrable";
			// 
			// m_cConEnabled
			// 
			this.m_cConEnabled.Location = new System.Drawing.Point(108, 0);
			this.m_cConEnabled.Name = "m_cConEnabled";
			this.m_cConEnabled.Size = new System.Drawing.Size(96, 24);
			this.m_cConEnabled.TabIndex = 1;
			this.m_cConEnabled.Text = "Ena&bled";
			// 
			// m_pConTop
			// 
			this.m_pConTop.Controls.Add(this.m_pConType);
			this.m_pConTop.Controls.Add(this.m_pConName);
			this.m_pConTop.Controls.Add(this.m_pConSpacer1);
			this.m_pConTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pConTop.Location = new System.Drawing.Point(12, 0);
			this.m_pConTop.Name = "m_pConTop";
			this.m_pConTop.Size = new System.Drawing.Size(322, 60);
			this.m_pConTop.TabIndex = 0;
			// 
			// m_pConType
			// 
			this.m_pConType.Controls.Add(this.m_cbConType);
			this.m_pConType.Controls.Add(this.m_lConType);
			this.m_pConType.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pConType.Location = new System.Drawing.Point(0, 36);
			this.m_pConType.Name = "m_pConType";
			this.m_pConType.Size = new System.Drawing.Size(322, 24);
			this.m_pConType.TabIndex = 1;
			// 
			// m_cbConType
			// 
			this.m_cbConType.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_cbConType.Items.AddRange(new object[] {
            "Primary key",
            "Foreign key",
            "Unique key",
            "Check"});
			this.m_cbConType.Location = new System.Drawing.Point(102, 0);
			this.m_cbConType.Name = "m_cbConType";
			this.m_cbConType.Size = new System.Drawing.Size(220, 21);
			this.m_cbConType.TabIndex = 1;
			this.m_cbConType.Text = "Primary key";
			// 
			// m_lConType
			// 
			this.m_lConType.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_lConType.Location = new System.Drawing.Point(0, 0);
			this.m_lConType.Name = "m_lConType";
			this.m_lConType.Size = new System.Drawing.Size(72, 24);
			this.m_lConType.TabIndex = 0;
			this.m_lConType.Text = "Ty&pe:";
			this.m_lConType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_pConName
			// 
			this.m_pConName.Controls.Add(this.m_tbConName);
			this.m_pConName.Controls.Add(this.m_lConName);
			this.m_pConName.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pConName.Location = new System.Drawing.Point(0, 12);
			this.m_pConName.Name = "m_pConName";
			this.m_pConName.Size = new System.Drawing.Size(322, 24);
			this.m_pConName.TabIndex = 0;
			// 
			// m_tbConName
			// 
			this.m_tbConName.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_tbConName.Location = new System.Drawing.Point(102, 0);
			this.m_tbConName.Name = "m_tbConName";
			this.m_tbConName.Size = new System.Drawing.Size(220, 21);
			this.m_tbConName.TabIndex = 1;
			this.m_tbConName.Text = "";
			// 
			// m_lConName
			// 
			this.m_lConName.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_lConName.Location = new System.Drawing.Point(0, 0);
			this.m_lConName.Name = "m_lConName";
			this.m_lConName.Size = new System.Drawing.Size(72, 24);
			this.m_lConName.TabIndex = 0;
			this.m_lConName.Text = "Na&me:";
			this.m_lConName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_pConSpacer1
			// 
			this.m_pConSpacer1.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pConSpacer1.Location = new System.Drawing.Point(0, 0);
			this.m_pConSpacer1.Name = "m_pConSpacer1";
			this.m_pConSpacer1.Size = new System.Drawing.Size(322, 12);
			this.m_pConSpacer1.TabIndex = 0;
			// 
			// m_pConLeft
			// 
			this.m_pConLeft.Controls.Add(this.m_dgCons);
			this.m_pConLeft.Controls.Add(this.m_pConAddRem);
			this.m_pConLeft.Controls.Add(this.m_lCons);
			this.m_pConLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_pConLeft.DockPadding.Left = 12;
			this.m_pConLeft.Location = new System.Drawing.Point(0, 0);
			this.m_pConLeft.Name = "m_pConLeft";
			this.m_pConLeft.Size = new System.Drawing.Size(276, 696);
			this.m_pConLeft.TabIndex = 0;
			// 
			// m_dgCons
			// 
			this.m_dgCons.CaptionVisible = false;
			this.m_dgCons.DataMember = "";
			this.m_dgCons.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_dgCons.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.m_dgCons.Location = new System.Drawing.Point(12, 36);
			this.m_dgCons.Name = "m_dgCons";
			this.m_dgCons.PreferredColumnWidth = 130;
			this.m_dgCons.Size = new System.Drawing.Size(264, 616);
			this.m_dgCons.TabIndex = 1;
			this.m_dgCons.RowHeaderWidth = 25;
			this.m_dgCons.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnConsDataGridMouseMove);
			// 
			// m_pConAddRem
			// 
			this.m_pConAddRem.Controls.Add(this.m_bConRem);
			this.m_pConAddRem.Controls.Add(this.m_bConAdd);
			this.m_pConAddRem.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_pConAddRem.Location = new System.Drawing.Point(12, 652);
			this.m_pConAddRem.Name = "m_pConAddRem";
			this.m_pConAddRem.Size = new System.Drawing.Size(264, 44);
			this.m_pConAddRem.TabIndex = 2;
			// 
			// m_bConRem
			// 
			this.m_bConRem.Location = new System.Drawing.Point(156, 12);
			this.m_bConRem.Name = "m_bConRem";
			this.m_bConRem.Size = new System.Drawing.Size(108, 25);
			this.m_bConRem.TabIndex = 3;
			this.m_bConRem.Text = "&Remove";
			// 
			// m_bConAdd
			// 
			this.m_bConAdd.Location = new System.Drawing.Point(42, 12);
			this.m_bConAdd.Name = "m_bConAdd";
			this.m_bConAdd.Size = new System.Drawing.Size(108, 25);
			this.m_bConAdd.TabIndex = 2;
			this.m_bConAdd.Text = "&Add";
			// 
			// m_lCons
			// 
			this.m_lCons.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_lCons.Location = new System.Drawing.Point(12, 0);
			this.m_lCons.Name = "m_lCons";
			this.m_lCons.Size = new System.Drawing.Size(264, 36);
			this.m_lCons.TabIndex = 0;
			this.m_lCons.Text = "Constraints:";
			this.m_lCons.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// m_tpStorage
			// 
			this.m_tpStorage.AutoScroll = true;
			this.m_tpStorage.BackColor = System.Drawing.SystemColors.Control;
			this.m_tpStorage.Controls.Add(this.groupBox1);
			this.m_tpStorage.Controls.Add(this.m_tbMaxTrans);
			this.m_tpStorage.Controls.Add(this.m_tbPctUsed);
			this.m_tpStorage.Controls.Add(this.m_tbIniTrans);
			this.m_tpStorage.Controls.Add(this.m_tbPctFree);
			this.m_tpStorage.Controls.Add(this.m_lMaxTrans);
			this.m_tpStorage.Controls.Add(this.m_lIniTrans);
			this.m_tpStorage.Controls.Add(this.m_lPctUsed);
			this.m_tpStorage.Controls.Add(this.m_lPctFree);
			this.m_tpStorage.Controls.Add(this.m_lTablespace);
			this.m_tpStorage.Controls.Add(this.m_gbFreeLists);
			this.m_tpStorage.Controls.Add(this.m_cbTablespace);
			this.m_tpStorage.Controls.Add(this.m_gbExt);
			this.m_tpStorage.Location = new System.Drawing.Point(4, 25);
			this.m_tpStorage.Name = "m_tpStorage";
			this.m_tpStorage.Size = new System.Drawing.Size(664, 696);
			this.m_tpStorage.TabIndex = 6;
			this.m_tpStorage.Text = "Storage";
			this.m_tpStorage.Visible = false;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.m_cbLogging);
			this.groupBox1.Controls.Add(this.m_lLogging);
			this.groupBox1.Controls.Add(this.m_cbBufferPool);
			this.groupBox1.Controls.Add(this.m_lBufferPool);
			this.groupBox1.Location = new System.Drawing.Point(204, 246);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(180, 72);
			this.groupBox1.TabIndex = 16;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Options";
			// 
			// m_cbLogging
			// 
			this.m_cbLogging.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbLogging.Location = new System.Drawing.Point(78, 42);
			this.m_cbLogging.Name = "m_cbLogging";
			this.m_cbLogging.Size = new System.Drawing.Size(96, 21);
			this.m_cbLogging.TabIndex = 15;
			// 
			// m_lLogging
			// 
			this.m_lLogging.Location = new System.Drawing.Point(6, 42);
			this.m_lLogging.Name = "m_lLogging";
			this.m_lLogging.Size = new System.Drawing.Size(67, 23);
			this.m_lLogging.TabIndex = 14;
			this.m_lLogging.Text = "Lo&gging:";
			this.m_lLogging.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_cbBufferPool
			// 
			this.m_cbBufferPool.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbBufferPool.Location = new System.Drawing.Point(78, 18);
			this.m_cbBufferPool.Name = "m_cbBufferPool";
			this.m_cbBufferPool.Size = new System.Drawing.Size(96, 21);
			this.m_cbBufferPool.TabIndex = 13;
			// 
			// m_lBufferPool
			// 
			this.m_lBufferPool.Location = new System.Drawing.Point(6, 18);
			this.m_lBufferPool.Name = "m_lBufferPool";
			this.m_lBufferPool.Size = new System.Drawing.Size(67, 23);
			this.m_lBufferPool.TabIndex = 12;
			this.m_lBufferPool.Text = "Buffer p&ool:";
			this.m_lBufferPool.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_tbMaxTrans
			// 
			this.m_tbMaxTrans.Location = new System.Drawing.Point(306, 66);
			this.m_tbMaxTrans.Name = "m_tbMaxTrans";
			this.m_tbMaxTrans.Size = new System.Drawing.Size(78, 21);
			this.m_tbMaxTrans.TabIndex = 9;
			this.m_tbMaxTrans.Text = "";
			// 
			// m_tbPctUsed
			// 
			this.m_tbPctUsed.Location = new System.Drawing.Point(306, 42);
			this.m_tbPctUsed.Name = "m_tbPctUsed";
			this.m_tbPctUsed.Size = new System.Drawing.Size(78, 21);
			this.m_tbPctUsed.TabIndex = 7;
			this.m_tbPctUsed.Text = "";
			// 
			// m_tbIniTrans
			// 
			this.m_tbIniTrans.Location = new System.Drawing.Point(96, 66);
			this.m_tbIniTrans.Name = "m_tbIniTrans";
			this.m_tbIniTrans.Size = new System.Drawing.Size(84, 21);
			this.m_tbIniTrans.TabIndex = 5;
			this.m_tbIniTrans.Text = "";
		
			// 
			// m_tbPctFree
			// 
			this.m_tbPctFree.Location = new System.Drawing.Point(96, 42);
			this.m_tbPctFree.Name = "m_tbPctFree";
			this.m_tbPctFree.Size = new System.Drawing.Size(84, 21);
			this.m_tbPctFree.TabIndex = 3;
			this.m_tbPctFree.Text = "";
		
			// 
			// m_lMaxTrans
			// 
			this.m_lMaxTrans.Location = new System.Drawing.Point(246, 66);
			this.m_lMaxTrans.Name = "m_lMaxTrans";
			this.m_lMaxTrans.Size = new System.Drawing.Size(96, 24);
			this.m_lMaxTrans.TabIndex = 8;
			this.m_lMaxTrans.Text = "Max&Trans:";
			this.m_lMaxTrans.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lIniTrans
			// 
			this.m_lIniTrans.Location = new System.Drawing.Point(12, 66);
			this.m_lIniTrans.Name = "m_lIniTrans";
			this.m_lIniTrans.Size = new System.Drawing.Size(67, 24);
			this.m_lIniTrans.TabIndex = 4;
			this.m_lIniTrans.Text = "IniTr&ans:";
			this.m_lIniTrans.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lPctUsed
			// 
			this.m_lPctUsed.Location = new System.Drawing.Point(246, 42);
			this.m_lPctUsed.Name = "m_lPctUsed";
			this.m_lPctUsed.Size = new System.Drawing.Size(96, 24);
			this.m_lPctUsed.TabIndex = 6;
			this.m_lPctUsed.Text = "Pct&Used:";
			this.m_lPctUsed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lPctFree
			// 
			this.m_lPctFree.Location = new System.Drawing.Point(12, 42);
			this.m_lPctFree.Name = "m_lPctFree";
			this.m_lPctFree.Size = new System.Drawing.Size(67, 24);
			this.m_lPctFree.TabIndex = 2;
			this.m_lPctFree.Text = "Pct&Free:";
			this.m_lPctFree.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lTablespace
			// 
			this.m_lTablespace.Location = new System.Drawing.Point(12, 18);
			this.m_lTablespace.Name = "m_lTablespace";
			this.m_lTablespace.Size = new System.Drawing.Size(67, 24);
			this.m_lTablespace.TabIndex = 0;
			this.m_lTablespace.Text = "Ta&blespace:";
			this.m_lTablespace.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_gbFreeLists
			// 
			this.m_gbFreeLists.Controls.Add(this.m_tbList);
			this.m_gbFreeLists.Controls.Add(this.m_lList);
			this.m_gbFreeLists.Controls.Add(this.m_lListGroups);
			this.m_gbFreeLists.Controls.Add(this.m_tbListGroups);
			this.m_gbFreeLists.Location = new System.Drawing.Point(12, 246);
			this.m_gbFreeLists.Name = "m_gbFreeLists";
			this.m_gbFreeLists.Size = new System.Drawing.Size(180, 72);
			this.m_gbFreeLists.TabIndex = 11;
			this.m_gbFreeLists.TabStop = false;
			this.m_gbFreeLists.Text = "FreeLists";
			// 
			// m_tbList
			// 
			this.m_tbList.Location = new System.Drawing.Point(84, 42);
			this.m_tbList.Name = "m_tbList";
			this.m_tbList.Size = new System.Drawing.Size(84, 21);
			this.m_tbList.TabIndex = 3;
			this.m_tbList.Text = "";
		
			// 
			// m_lList
			// 
			this.m_lList.Location = new System.Drawing.Point(8, 42);
			this.m_lList.Name = "m_lList";
			this.m_lList.Size = new System.Drawing.Size(67, 24);
			this.m_lList.TabIndex = 2;
			this.m_lList.Text = "&Lists:";
			this.m_lList.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lListGroups
			// 
			this.m_lListGroups.Location = new System.Drawing.Point(8, 18);
			this.m_lListGroups.Name = "m_lListGroups";
			this.m_lListGroups.Size = new System.Drawing.Size(67, 24);
			this.m_lListGroups.TabIndex = 0;
			this.m_lListGroups.Text = "List g&roups:";
			this.m_lListGroups.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_tbListGroups
			// 
			this.m_tbListGroups.Location = new System.Drawing.Point(84, 18);
			this.m_tbListGroups.Name = "m_tbListGroups";
			this.m_tbListGroups.Size = new System.Drawing.Size(84, 21);
			this.m_tbListGroups.TabIndex = 1;
			this.m_tbListGroups.Text = "";
			// 
			// m_cbTablespace
			// 
			this.m_cbTablespace.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbTablespace.Location = new System.Drawing.Point(96, 18);
			this.m_cbTablespace.Name = "m_cbTablespace";
			this.m_cbTablespace.Size = new System.Drawing.Size(288, 21);
			this.m_cbTablespace.TabIndex = 1;
			// 
			// m_gbExt
			// 
			this.m_gbExt.Controls.Add(this.m_cbMaxExt);
			this.m_gbExt.Controls.Add(this.m_cbNextExtUnits);
			this.m_gbExt.Controls.Add(this.m_cbInitialExtUnits);
			this.m_gbExt.Controls.Add(this.m_tbPctIncrease);
			this.m_gbExt.Controls.Add(this.m_tbMinExt);
			this.m_gbExt.Controls.Add(this.m_tbNextExt);
			this.m_gbExt.Controls.Add(this.m_lPctIncrease);
			this.m_gbExt.Controls.Add(this.m_lMaxExt);
			this.m_gbExt.Controls.Add(this.m_lMinExt);
			this.m_gbExt.Controls.Add(this.m_lNextExt);
			this.m_gbExt.Controls.Add(this.m_lInitialExt);
			this.m_gbExt.Controls.Add(this.m_tbInitialExt);
			this.m_gbExt.Location = new System.Drawing.Point(12, 96);
			this.m_gbExt.Name = "m_gbExt";
			this.m_gbExt.Size = new System.Drawing.Size(372, 144);
			this.m_gbExt.TabIndex = 10;
			this.m_gbExt.TabStop = false;
			this.m_gbExt.Text = "Extents";
			// 
			// m_cbMaxExt
			// 
			this.m_cbMaxExt.Location = new System.Drawing.Point(84, 90);
			this.m_cbMaxExt.Name = "m_cbMaxExt";
			this.m_cbMaxExt.Size = new System.Drawing.Size(84, 21);
			this.m_cbMaxExt.TabIndex = 9;
			this.m_cbMaxExt.Text = "UNLIMITED";
			// 
			// m_cbNextExtUnits
			// 
			this.m_cbNextExtUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbNextExtUnits.Items.AddRange(new object[] {
            "Bytes",
            "Kilobytes",
            "Megabytes"});
			this.m_cbNextExtUnits.Location = new System.Drawing.Point(174, 42);
			this.m_cbNextExtUnits.Name = "m_cbNextExtUnits";
			this.m_cbNextExtUnits.Size = new System.Drawing.Size(72, 21);
			this.m_cbNextExtUnits.TabIndex = 5;
			// 
			// m_cbInitialExtUnits
			// 
			this.m_cbInitialExtUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbInitialExtUnits.Items.AddRange(new object[] {
            "Bytes",
            "Kilobytes",
            "Megabytes"});
			this.m_cbInitialExtUnits.Location = new System.Drawing.Point(174, 18);
			this.m_cbInitialExtUnits.Name = "m_cbInitialExtUnits";
			this.m_cbInitialExtUnits.Size = new System.Drawing.Size(72, 21);
			this.m_cbInitialExtUnits.TabIndex = 2;
			// 
			// m_tbPctIncrease
			// 
			this.m_tbPctIncrease.Location = new System.Drawing.Point(84, 114);
			this.m_tbPctIncrease.Name = "m_tbPctIncrease";
			this.m_tbPctIncrease.Size = new System.Drawing.Size(84, 21);
			this.m_tbPctIncrease.TabIndex = 11;
			this.m_tbPctIncrease.Text = "";
			// 
			// m_tbMinExt
			// 
			this.m_tbMinExt.Location = new System.Drawing.Point(84, 66);
			this.m_tbMinExt.Name = "m_tbMinExt";
			this.m_tbMinExt.Size = new System.Drawing.Size(84, 21);
			this.m_tbMinExt.TabIndex = 7;
			this.m_tbMinExt.Text = "";
			// 
			// m_tbNextExt
			// 
			this.m_tbNextExt.Location = new System.Drawing.Point(84, 42);
			this.m_tbNextExt.Name = "m_tbNextExt";
			this.m_tbNextExt.Size = new System.Drawing.Size(84, 21);
			this.m_tbNextExt.TabIndex = 4;
			this.m_tbNextExt.Text = "";
			
			// 
			// m_lPctIncrease
			// 
			this.m_lPctIncrease.Location = new System.Drawing.Point(12, 114);
			this.m_lPctIncrease.Name = "m_lPctIncrease";
			this.m_lPctIncrease.Size = new System.Drawing.Size(67, 24);
			this.m_lPctIncrease.TabIndex = 10;
			this.m_lPctIncrease.Text = "P&ctIncrease:";
			this.m_lPctIncrease.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lMaxExt
			// 
			this.m_lMaxExt.Location = new System.Drawing.Point(12, 90);
			this.m_lMaxExt.Name = "m_lMaxExt";
			this.m_lMaxExt.Size = new System.Drawing.Size(67, 24);
			this.m_lMaxExt.TabIndex = 8;
			this.m_lMaxExt.Text = "Ma&x:";
			this.m_lMaxExt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lMinExt
			// 
			this.m_lMinExt.Location = new System.Drawing.Point(12, 66);
			this.m_lMinExt.Name = "m_lMinExt";
			this.m_lMinExt.Size = new System.Drawing.Size(67, 24);
			this.m_lMinExt.TabIndex = 6;
			this.m_lMinExt.Text = "&Min:";
			this.m_lMinExt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lNextExt
			// 
			this.m_lNextExt.Location = new System.Drawing.Point(12, 42);
			this.m_lNextExt.Name = "m_lNextExt";
			this.m_lNextExt.Size = new System.Drawing.Size(67, 24);
			this.m_lNextExt.TabIndex = 3;
			this.m_lNextExt.Text = "N&ext:";
			this.m_lNextExt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lInitialExt
			// 
			this.m_lInitialExt.Location = new System.Drawing.Point(12, 18);
			this.m_lInitialExt.Name = "m_lInitialExt";
			this.m_lInitialExt.Size = new System.Drawing.Size(67, 24);
			this.m_lInitialExt.TabIndex = 0;
			this.m_lInitialExt.Text = "&Intial:";
			this.m_lInitialExt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_tbInitialExt
			// 
			this.m_tbInitialExt.Location = new System.Drawing.Point(84, 18);
			this.m_tbInitialExt.Name = "m_tbInitialExt";
			this.m_tbInitialExt.Size = new System.Drawing.Size(84, 21);
			this.m_tbInitialExt.TabIndex = 1;
			this.m_tbInitialExt.Text = "";
		
			// 
			// m_tpXml
			// 
			this.m_tpXml.Controls.Add(this.m_dpXmlTabContnr);
			this.m_tpXml.Controls.Add(this.m_cbXmlUseSchema);
			this.m_tpXml.Controls.Add(this.m_lXmlStoreAs);
			this.m_tpXml.Controls.Add(this.m_cbXmlStoreAs);
			this.m_tpXml.Location = new System.Drawing.Point(4, 25);
			this.m_tpXml.Name = "m_tpXml";
			this.m_tpXml.Size = new System.Drawing.Size(664, 304);
			this.m_tpXml.TabIndex = 2;
			this.m_tpXml.Text = "XML";
			this.m_tpXml.Visible = false;
			// 
			// m_dpXmlTabContnr
			// 
			this.m_dpXmlTabContnr.ActivePanel = null;
			this.m_dpXmlTabContnr.Controls.Add(this.m_dpXmlTabUseSchema);
			this.m_dpXmlTabContnr.Controls.Add(this.m_dpXmlTabNonSchema);
			this.m_dpXmlTabContnr.Location = new System.Drawing.Point(12, 78);
			this.m_dpXmlTabContnr.Name = "m_dpXmlTabContnr";
			this.m_dpXmlTabContnr.NoActivePanelSize = new System.Drawing.Size(150, 150);
			this.m_dpXmlTabContnr.Size = new System.Drawing.Size(555, 187);
			this.m_dpXmlTabContnr.TabIndex = 14;
			this.m_dpXmlTabContnr.UsePanelSize = false;
			// 
			// m_dpXmlTabUseSchema
			// 
			this.m_dpXmlTabUseSchema.Controls.Add(this.m_dpXmlTabUseSchBinContnr);
			this.m_dpXmlTabUseSchema.Controls.Add(this.m_cbXmlSchemaOwner);
			this.m_dpXmlTabUseSchema.Controls.Add(this.m_cbXmlSchema);
			this.m_dpXmlTabUseSchema.Controls.Add(this.m_lXmlRootElm);
			this.m_dpXmlTabUseSchema.Controls.Add(this.m_lXmlSchemaOwner);
			this.m_dpXmlTabUseSchema.Controls.Add(this.m_lXmlSchema);
			this.m_dpXmlTabUseSchema.Controls.Add(this.m_cbXmlRootElm);
			this.m_dpXmlTabUseSchema.Name = "m_dpXmlTabUseSchema";
			this.m_dpXmlTabUseSchema.Size = new System.Drawing.Size(555, 187);
			this.m_dpXmlTabUseSchema.Location = new System.Drawing.Point(0, 0);
			this.m_dpXmlTabUseSchema.TabIndex = 0;
			// 
			// m_dpXmlTabUseSchBinContnr
			// 
			this.m_dpXmlTabUseSchBinContnr.ActivePanel = null;
			this.m_dpXmlTabUseSchBinContnr.Controls.Add(this.m_dpXmlTabUseSchBinPanel);
			this.m_dpXmlTabUseSchBinContnr.Location = new System.Drawing.Point(0, 88);
			this.m_dpXmlTabUseSchBinContnr.Name = "m_dpXmlTabUseSchBinContnr";
			this.m_dpXmlTabUseSchBinContnr.NoActivePanelSize = new System.Drawing.Size(150, 150);
			this.m_dpXmlTabUseSchBinContnr.Size = new System.Drawing.Size(345, 37);
			this.m_dpXmlTabUseSchBinContnr.TabIndex = 12;
			this.m_dpXmlTabUseSchBinContnr.UsePanelSize = false;
			// 
			// m_dpXmlTabUseSchBinPanel
			// 
			this.m_dpXmlTabUseSchBinPanel.Controls.Add(this.m_lXmlBinStorageUseSchema);
			this.m_dpXmlTabUseSchBinPanel.Controls.Add(this.m_cbXmlBinStorageUseSchema);
			this.m_dpXmlTabUseSchBinPanel.Name = "m_dpXmlTabUseSchBinPanel";
			this.m_dpXmlTabUseSchBinPanel.Size = new System.Drawing.Size(345, 37);
			this.m_dpXmlTabUseSchBinPanel.Location = new System.Drawing.Point(0, 0);
			this.m_dpXmlTabUseSchBinPanel.TabIndex = 15;
			// 
			// m_lXmlBinStorageUseSchema
			// 
			this.m_lXmlBinStorageUseSchema.AutoSize = true;
			this.m_lXmlBinStorageUseSchema.Location = new System.Drawing.Point(0, 2);
			this.m_lXmlBinStorageUseSchema.Name = "m_lXmlBinStorageUseSchema";
			this.m_lXmlBinStorageUseSchema.Size = new System.Drawing.Size(122, 13);
			this.m_lXmlBinStorageUseSchema.TabIndex = 9;
			this.m_lXmlBinStorageUseSchema.Text = "&Binary Storage Options:";
			// 
			// m_cbXmlBinStorageUseSchema
			// 
			this.m_cbXmlBinStorageUseSchema.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbXmlBinStorageUseSchema.FormattingEnabled = true;
			this.m_cbXmlBinStorageUseSchema.Location = new System.Drawing.Point(140, 0);
			this.m_cbXmlBinStorageUseSchema.Name = "m_cbXmlBinStorageUseSchema";
			this.m_cbXmlBinStorageUseSchema.Size = new System.Drawing.Size(193, 21);
			this.m_cbXmlBinStorageUseSchema.TabIndex = 11;
			// 
			// m_cbXmlSchemaOwner
			// 
			this.m_cbXmlSchemaOwner.DropDownHeight = 132;
			this.m_cbXmlSchemaOwner.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbXmlSchemaOwner.FormattingEnabled = true;
			this.m_cbXmlSchemaOwner.IntegralHeight = false;
			this.m_cbXmlSchemaOwner.Location = new System.Drawing.Point(140, 0);
			this.m_cbXmlSchemaOwner.MaxDropDownItems = 10;
			this.m_cbXmlSchemaOwner.Name = "m_cbXmlSchemaOwner";
			this.m_cbXmlSchemaOwner.Size = new System.Drawing.Size(191, 21);
			this.m_cbXmlSchemaOwner.TabIndex = 4;
	
			// 
			// m_cbXmlSchema
			// 
			this.m_cbXmlSchema.DrawMode = System.Windows.Forms.DrawMode.Normal;
			this.m_cbXmlSchema.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbXmlSchema.DropDownWidth = 191;
			this.m_cbXmlSchema.IntegralHeight = false;
			this.m_cbXmlSchema.ItemHeight = 13;
			this.m_cbXmlSchema.Location = new System.Drawing.Point(140, 30);
			this.m_cbXmlSchema.MaxDropDownItems = 10;
			this.m_cbXmlSchema.Name = "m_cbXmlSchema";
			this.m_cbXmlSchema.Size = new System.Drawing.Size(192, 19);
			this.m_cbXmlSchema.TabIndex = 6;
			// 
			// m_lXmlRootElm
			// 
			this.m_lXmlRootElm.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_lXmlRootElm.Location = new System.Drawing.Point(0, 57);
			this.m_lXmlRootElm.Name = "m_lXmlRootElm";
			this.m_lXmlRootElm.Size = new System.Drawing.Size(132, 23);
			this.m_lXmlRootElm.TabIndex = 7;
			this.m_lXmlRootElm.Text = "XML root &element:";
			this.m_lXmlRootElm.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lXmlSchemaOwner
			// 
			this.m_lXmlSchemaOwner.AutoSize = true;
			this.m_lXmlSchemaOwner.Location = new System.Drawing.Point(0, 4);
			this.m_lXmlSchemaOwner.Name = "m_lXmlSchemaOwner";
			this.m_lXmlSchemaOwner.Size = new System.Drawing.Size(102, 13);
			this.m_lXmlSchemaOwner.TabIndex = 3;
			this.m_lXmlSchemaOwner.Text = "XML schema &owner:";
			// 
			// m_lXmlSchema
			// 
			this.m_lXmlSchema.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_lXmlSchema.Location = new System.Drawing.Point(0, 27);
			this.m_lXmlSchema.Name = "m_lXmlSchema";
			this.m_lXmlSchema.Size = new System.Drawing.Size(128, 23);
			this.m_lXmlSchema.TabIndex = 5;
			this.m_lXmlSchema.Text = "&XML schema name:";
			this.m_lXmlSchema.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_cbXmlRootElm
			// 
			this.m_cbXmlRootElm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbXmlRootElm.Location = new System.Drawing.Point(140, 58);
			this.m_cbXmlRootElm.MaxDropDownItems = 10;
			this.m_cbXmlRootElm.Name = "m_cbXmlRootElm";
			this.m_cbXmlRootElm.Size = new System.Drawing.Size(192, 21);
			this.m_cbXmlRootElm.TabIndex = 8;
		
			// 
			// m_dpXmlTabNonSchema
			// 
			this.m_dpXmlTabNonSchema.Controls.Add(this.m_lXmlBinStorageNonSchema);
			this.m_dpXmlTabNonSchema.Controls.Add(this.m_cbXmlBinStorageNonSchema);
			this.m_dpXmlTabNonSchema.Name = "m_dpXmlTabNonSchema";
			this.m_dpXmlTabNonSchema.Size = new System.Drawing.Size(555, 147);
			this.m_dpXmlTabNonSchema.Location = new System.Drawing.Point(0, 0);
			this.m_dpXmlTabNonSchema.TabIndex = 15;
			// 
			// m_lXmlBinStorageNonSchema
			// 
			this.m_lXmlBinStorageNonSchema.AutoSize = true;
			this.m_lXmlBinStorageNonSchema.Location = new System.Drawing.Point(0, 2);
			this.m_lXmlBinStorageNonSchema.Name = "m_lXmlBinStorageNonSchema";
			this.m_lXmlBinStorageNonSchema.Size = new System.Drawing.Size(122, 13);
			this.m_lXmlBinStorageNonSchema.TabIndex = 13;
			this.m_lXmlBinStorageNonSchema.Text = "&Binary Storage Options:";
			// 
			// m_cbXmlBinStorageNonSchema
			// 
			this.m_cbXmlBinStorageNonSchema.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbXmlBinStorageNonSchema.FormattingEnabled = true;
			this.m_cbXmlBinStorageNonSchema.Location = new System.Drawing.Point(140, 0);
			this.m_cbXmlBinStorageNonSchema.Name = "m_cbXmlBinStorageNonSchema";
			this.m_cbXmlBinStorageNonSchema.Size = new System.Drawing.Size(193, 21);
			this.m_cbXmlBinStorageNonSchema.TabIndex = 12;
			// 
			// m_cbXmlUseSchema
			// 
			this.m_cbXmlUseSchema.AutoSize = true;
			this.m_cbXmlUseSchema.Location = new System.Drawing.Point(15, 50);
			this.m_cbXmlUseSchema.Name = "m_XmlUseSchema";
			this.m_cbXmlUseSchema.Size = new System.Drawing.Size(112, 17);
			this.m_cbXmlUseSchema.TabIndex = 2;
			this.m_cbXmlUseSchema.Text = "&Use XML Schema";
			this.m_cbXmlUseSchema.UseVisualStyleBackColor = true;
			// 
			// m_lXmlStoreAs
			// 
			this.m_lXmlStoreAs.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_lXmlStoreAs.Location = new System.Drawing.Point(12, 17);
			this.m_lXmlStoreAs.Name = "m_lXmlStoreAs";
			this.m_lXmlStoreAs.Size = new System.Drawing.Size(120, 23);
			this.m_lXmlStoreAs.TabIndex = 0;
			this.m_lXmlStoreAs.Text = "S&tore As:";
			this.m_lXmlStoreAs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_cbXmlStoreAs
			// 
			this.m_cbXmlStoreAs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbXmlStoreAs.Location = new System.Drawing.Point(152, 18);
			this.m_cbXmlStoreAs.Name = "m_cbXmlStoreAs";
			this.m_cbXmlStoreAs.Size = new System.Drawing.Size(192, 21);
			this.m_cbXmlStoreAs.TabIndex = 1;
			// 
			// m_pTop
			// 
			this.m_pTop.BackColor = System.Drawing.SystemColors.Control;
			this.m_pTop.Controls.Add(this.m_tbTabType);
			this.m_pTop.Controls.Add(this.m_lTabName);
			this.m_pTop.Controls.Add(this.m_tbTabName);
			this.m_pTop.Controls.Add(this.m_cbTabSchName);
			this.m_pTop.Controls.Add(this.m_lTabType);
			this.m_pTop.Controls.Add(this.m_lTabSchName);
			this.m_pTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pTop.Location = new System.Drawing.Point(0, 0);
			this.m_pTop.Name = "m_pTop";
			this.m_pTop.Size = new System.Drawing.Size(672, 72);
			this.m_pTop.TabIndex = 0;
			// 
			// m_tbTabType
			// 
			this.m_tbTabType.Location = new System.Drawing.Point(456, 12);
			this.m_tbTabType.Name = "m_tbTabType";
			this.m_tbTabType.ReadOnly = true;
			this.m_tbTabType.Size = new System.Drawing.Size(216, 21);
			this.m_tbTabType.TabIndex = 5;
			this.m_tbTabType.TabStop = false;
			this.m_tbTabType.Text = "";
			// 
			// m_lTabName
			// 
			this.m_lTabName.AutoSize = true;
			this.m_lTabName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_lTabName.Location = new System.Drawing.Point(12, 36);
			this.m_lTabName.Name = "m_lTabName";
			this.m_lTabName.Size = new System.Drawing.Size(67, 17);
			this.m_lTabName.TabIndex = 2;
			this.m_lTabName.Text = "Table &name:";
			this.m_lTabName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_tbTabName
			// 
			this.m_tbTabName.Location = new System.Drawing.Point(144, 36);
			this.m_tbTabName.Name = "m_tbTabName";
			this.m_tbTabName.Size = new System.Drawing.Size(192, 21);
			this.m_tbTabName.TabIndex = 3;
			this.m_tbTabName.Text = "";
		
			// 
			// m_cbTabSchName
			// 
			this.m_cbTabSchName.Location = new System.Drawing.Point(144, 12);
			this.m_cbTabSchName.Name = "m_cbTabSchName";
			this.m_cbTabSchName.Size = new System.Drawing.Size(192, 21);
			this.m_cbTabSchName.TabIndex = 1;
			// 
			// m_lTabType
			// 
			this.m_lTabType.AutoSize = true;
			this.m_lTabType.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_lTabType.Location = new System.Drawing.Point(360, 12);
			this.m_lTabType.Name = "m_lTabType";
			this.m_lTabType.Size = new System.Drawing.Size(61, 17);
			this.m_lTabType.TabIndex = 4;
			this.m_lTabType.Text = "Table type:";
			this.m_lTabType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lTabSchName
			// 
			this.m_lTabSchName.AutoSize = true;
			this.m_lTabSchName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_lTabSchName.Location = new System.Drawing.Point(12, 12);
			this.m_lTabSchName.Name = "m_lTabSchName";
			this.m_lTabSchName.Size = new System.Drawing.Size(79, 17);
			this.m_lTabSchName.TabIndex = 0;
			this.m_lTabSchName.Text = "Sc&hema name:";
			this.m_lTabSchName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// OracleUIVTabDesDocView
			// 
			this.Name = "OracleUIVTabDesDocView";
			this.Size = new System.Drawing.Size(999, 856);
			this.m_pContent.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_dgConUniqCols)).EndInit();
			this.m_pMain.ResumeLayout(false);
			this.m_tcMain.ResumeLayout(false);
			this.m_tpCols.ResumeLayout(false);
			this.m_pColRight.ResumeLayout(false);
			this.m_gbCol.ResumeLayout(false);
			this.m_pColScroll.ResumeLayout(false);
			this.m_pColIdentity.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_dgvIdentityColDataGridView)).EndInit();
			this.m_dpcColType.ResumeLayout(false);
			this.m_dpColTypXml.ResumeLayout(false);
			this.m_dpColXmlTabContnr.ResumeLayout(false);
			this.m_dpColXmlTabNonSchema.ResumeLayout(false);
			this.m_pColXmlBinStorageNonSchema.ResumeLayout(false);
			this.m_dpColXmlTabUseSchema.ResumeLayout(false);
			this.m_dpColXmlTabUseSchBinContnr.ResumeLayout(false);
			this.m_dpColXmlTabUseSchBinPanel.ResumeLayout(false);
			this.m_pColXmlBinStorageUseSchema.ResumeLayout(false);
			this.m_pColXmlRootElm.ResumeLayout(false);		
			this.m_pColXmlSchema.ResumeLayout(false);
			this.m_pColXmlSchemaOwner.ResumeLayout(false);
			this.m_pColXmlUseSchemaStoreAs.ResumeLayout(false);
			this.m_pColXmlUseSchemaStoreAs.PerformLayout();
			this.m_pColXmlStoreAs.ResumeLayout(false);
			this.m_dpColTypePrecScale.ResumeLayout(false);
			this.m_pColPrecision.ResumeLayout(false);
			this.m_dpColTypePrec.ResumeLayout(false);
			this.m_dpColTypeNT.ResumeLayout(false);
			this.m_dpColTypeYear.ResumeLayout(false);
			this.m_dpColTypeDaySec.ResumeLayout(false);
			this.m_gbColDaySecPrec.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.m_pColDayPrec.ResumeLayout(false);
			this.m_dpColTypeSize.ResumeLayout(false);
			this.m_dpColTypeSub.ResumeLayout(false);
			this.m_dpColTypeSec.ResumeLayout(false);
			this.m_dpColTypeSizeSem.ResumeLayout(false);
			this.m_pColSize.ResumeLayout(false);
			this.m_pColSize.PerformLayout();
			this.m_dpColTypeIsRef.ResumeLayout(false);
			this.m_dpColTypeNestedStoreAs.ResumeLayout(false);
			this.m_pColTop.ResumeLayout(false);
			this.m_pColDefault.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.m_pColName.ResumeLayout(false);
			this.m_pColMaster.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_dgCols)).EndInit();
			this.m_pColMoveParent.ResumeLayout(false);
			this.m_pColMove.ResumeLayout(false);
			this.m_pColAddRem.ResumeLayout(false);
			this.m_tpObj.ResumeLayout(false);
			this.m_gbOID.ResumeLayout(false);
			this.m_tpIdxs.ResumeLayout(false);
			this.m_pIdxRight.ResumeLayout(false);
			this.m_gbIdx.ResumeLayout(false);
			this.m_pIdxScroll.ResumeLayout(false);
			this.m_pIdxKeysAddRem.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_dgIdxKeys)).EndInit();
			this.m_pIdxTop.ResumeLayout(false);
			this.m_pIdxType.ResumeLayout(false);
			this.m_pIdxName.ResumeLayout(false);
			this.m_pIdxUniqRev.ResumeLayout(false);
			this.m_pIdxLeft.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_dgIdxs)).EndInit();
			this.m_pIdxAddRem.ResumeLayout(false);
			this.m_tpXml.ResumeLayout(false);
			this.m_tpCons.ResumeLayout(false);
			this.m_pConRight.ResumeLayout(false);
			this.m_gbCon.ResumeLayout(false);
			this.m_pConScroll.ResumeLayout(false);
			this.m_dpcConType.ResumeLayout(false);
			this.m_dpConTypePkeyUniq.ResumeLayout(false);
			this.m_pConPkeyUniqUsingIdx.ResumeLayout(false);
			this.m_pConPkeyUniqAddRem.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_dgConPkeyUniqCols)).EndInit();
			this.m_dpConTypeRef.ResumeLayout(false);
			this.m_dpConTypeCheck.ResumeLayout(false);
			this.m_dpConTypeFkey.ResumeLayout(false);
			this.m_pConFkeyOnDelete.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_dgConFkeyAssoc)).EndInit();
			this.m_pConFkeyCon.ResumeLayout(false);
			this.m_pConFkeyTab.ResumeLayout(false);
			this.m_pConExec.ResumeLayout(false);
			this.m_pConDefEnb.ResumeLayout(false);
			this.m_pConTop.ResumeLayout(false);
			this.m_pConType.ResumeLayout(false);
			this.m_pConName.ResumeLayout(false);
			this.m_pConLeft.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_dgCons)).EndInit();
			this.m_pConAddRem.ResumeLayout(false);
			this.m_tpStorage.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.m_gbFreeLists.ResumeLayout(false);
			this.m_gbExt.ResumeLayout(false);
			this.m_gbExt.PerformLayout();
			this.m_tpXml.ResumeLayout(false);
			this.m_tpXml.PerformLayout();
			this.m_dpXmlTabContnr.ResumeLayout(false);
			this.m_dpXmlTabUseSchema.ResumeLayout(false);
			this.m_dpXmlTabUseSchema.PerformLayout();
			this.m_dpXmlTabUseSchBinContnr.ResumeLayout(false);
			this.m_dpXmlTabUseSchBinPanel.ResumeLayout(false);
			this.m_dpXmlTabUseSchBinPanel.PerformLayout();
			this.m_dpXmlTabNonSchema.ResumeLayout(false);
			this.m_dpXmlTabNonSchema.PerformLayout();
			this.m_pTop.ResumeLayout(false);
			
		}
	}
}
