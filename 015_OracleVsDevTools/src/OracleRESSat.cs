/*
 * Holds the fixed identifiers the rest of the package shares. It has GUIDs for packages, services,
 * interfaces, editors, option pages and a project type, then integer IDs for menus, bitmaps,
 * icons, controls and commands. No logic runs here except the static initializer, which parses
 * each GUID string into a Guid before any Guid field is first read. Most GUIDs come in pairs, a
 * const string plus a static readonly Guid built from it, so the same value works both where a
 * compile-time constant is required and where a Guid object is needed. All numeric IDs are consts,
 * so their values are compiled into each caller.
 */
using System;
namespace Oracle.VsDevTools
{
    /// <summary>
    /// Has only const and static readonly members, and its static fields are initialized in
    /// declaration order. A malformed GUID string would not fail at compile time; it would surface
    /// as a TypeInitializationException on the first read of a Guid field. Reading a const never
    /// triggers that initialization, because the value is inlined.
    /// </summary>
    public class OracleRESSat
    {
        /// <summary>
        /// The string forms use the hyphenated 32-digit format that the Guid(string) constructor
        /// accepts without braces. Keeping them const lets attribute arguments, which must be
        /// compile-time constants, reuse the exact text that the matching Guid field parses.
        /// </summary>
        public const string guidStrPkg = "D601BB95-E404-4a8e-9F24-5C1A462426CE";
        /// <summary>
        /// Parsed from the const just above, so the string and the Guid always hold the same value.
        /// Guid equality ignores the letter case of the source text, while an ordinal comparison of
        /// the const strings themselves would not.
        /// </summary>
        public static readonly Guid guidPkg = new Guid(guidStrPkg);

        /// <summary>
        /// These two, like the output pane and service GUIDs a few lines down, exist only as Guid
        /// values with no const string, so none of them can be used where a compile-time constant
        /// is required.
        /// </summary>
        public static readonly Guid guidOraExp = new Guid("DEABCF2C-F0CB-4c86-85C4-280730581402");
        public static readonly Guid guidCmdSet = new Guid("c25f9cfd-6af5-452d-99b0-17313c07cac0");

        public const string guidStrPLSQLLanguageService = "3BA15C97-1752-43C5-A78A-B56473514DCD";
        public static readonly Guid guidPLSQLLanguageService = new Guid(guidStrPLSQLLanguageService);

        public const string guidStrSqlLangService = "D2903F25-77A6-4D1B-B7DA-EBFDBDB05368";
        public static readonly Guid guidSqlLangService = new Guid(guidStrSqlLangService);

        public static readonly Guid guidOracleOutputWindowPane = new Guid("425C237D-E1A5-4ba9-82C2-B0319B50F635");
        public static readonly Guid guidBabelService = new Guid("58645F93-4EC7-4aa4-92FB-09625D04FC77");

        public const string guidStrOracleDevToolsSvc = "22F8B2B1-8228-4330-8A03-BE47B8E53F81";
        public static readonly Guid guidOracleDevToolsSvc = new Guid(guidStrOracleDevToolsSvc);

        public const string guidStrOraclePlsqlLangSvcHost = "4C95F7AD-D886-453f-AC6E-6A04E4F0032C";
        public static readonly Guid guidOraclePlsqlLangSvcHost = new Guid(guidStrOraclePlsqlLangSvcHost);

        public const string guidStrCLRService = "A6DFCAEB-057B-425e-AB56-6B1FD8ED3F6C";
        public static readonly Guid guidCLRService = new Guid(guidStrCLRService);

        public const string guidStrCLRInterface = "E892D119-B85D-475a-B783-BD739DEC3E6D";
        public static readonly Guid guidCLRInterface = new Guid(guidStrCLRInterface);

        public const string guidStrDBProjectService = "7AB94B5C-4A4F-4a84-8FE1-AE42FCB575DA";
        public static readonly Guid guidDBProjectService = new Guid(guidStrDBProjectService);

        public const string guidStrDBProjectInterface = "23E3EE0B-E94C-4852-B1C8-600F002A567F";
        public static readonly Guid guidDBProjectInterface = new Guid(guidStrDBProjectInterface);

        public const string guidStrDBProjectHierarchy = "770E43D8-9AED-4ABD-B93A-D19FE0F13792";
        public static readonly Guid guidDBProjectHierarchy = new Guid(guidStrDBProjectHierarchy);

        public const string guidStrDBProjectType = "218574D1-FF94-4b95-8577-A6D58C11C315";
        public static readonly Guid guidDBProjectType = new Guid(guidStrDBProjectType);

        public const string guidStrQueryEditor = "169BCAD7-9CFF-4e15-9ECC-DA35041B7ABD";
        public static readonly Guid guidQueryEditor = new Guid(guidStrQueryEditor);

        public const string guidStrSqlEdtrFactory = "FC936438-BE38-4EAE-BC66-B1E5CD6272B6";
        public static readonly Guid guidSqlEdtrFactory = new Guid(guidStrSqlEdtrFactory);

        public const string guidStrOracleInputOutputService = "6FE0008B-E09E-4853-BA81-FAEAAA2399D8";
        public static readonly Guid guidOracleInputOutputSvc = new Guid(guidStrOracleInputOutputService);

        public const string guidStrOracleInputOutputInterface = "6185E487-F65A-4724-8A97-8CF3BAFFAC90";
        public static readonly Guid guidOracleInputOutputInterface = new Guid(guidStrOracleInputOutputInterface);

        public const string guidStrMessageBoxService = "FE0C324C-38F0-4824-A0C8-5F9F15DDC5FA";
        public static readonly Guid guidMessageBoxService = new Guid(guidStrMessageBoxService);

        public const string guidStrMessageBoxInterface = "4B186CBE-8C9C-4dea-B826-70D1D5C7FCEB";
        public static readonly Guid guidMessageBoxInterface = new Guid(guidStrMessageBoxInterface);

        public const string guidStrPLSQLToolsOptionPage = "60BF0332-AC39-444d-A6D4-C4BA93A41256";
        public static readonly Guid guidPLSQLToolsOptionPage = new Guid(guidStrPLSQLToolsOptionPage);
        public const string guidStrExplainPlanToolsOptionPage = "946532CD-721E-41bb-BAA4-54749A61E344";
        public static readonly Guid guidExplainPlanToolsOptionPage = new Guid(guidStrExplainPlanToolsOptionPage);
        public const string guidStrDataWindowToolsOptionPage = "E785486A-BF39-4229-8804-0A418A235B41";
        public static readonly Guid guidDataWindowToolsOptionPage = new Guid(guidStrDataWindowToolsOptionPage);
        public const string guidStrPLSQLCompilerToolsOptionPage = "ADB25AF7-294C-4187-A3FE-BF7E3706CA1E";
        public static readonly Guid guidPLSQLCompilerToolsOptionPage = new Guid(guidStrPLSQLCompilerToolsOptionPage);

        public const string guidStrNodesOptionsPage = "4AD85BDE-9F7F-4702-A368-0F456A171CE1";
        public static readonly Guid guidNodesOptionsPage = new Guid(guidStrNodesOptionsPage);

        public const string guidStrEntityDesignerOptionsPage = "5E5BB08F-E035-4A1C-896C-5CAF3C941FD7";
        public static readonly Guid guidEntityDesignerOptionsPage = new Guid(guidStrEntityDesignerOptionsPage);

        public const string guidStrOracleDSRefPropertyConnectionId = "AF2F4990-378A-4b4f-8B24-9B29603CB860";
        public static readonly Guid guidOracleDSRefPropertyConnectionId = new Guid(guidStrOracleDSRefPropertyConnectionId);

        /// <summary>
        /// Internal, so visible only inside this assembly, unlike the public GUIDs above; the
        /// project type still follows the const-plus-Guid pairing.
        /// </summary>
        internal const string guidOracleProjectTypeString = "4421DF55-0B3F-457c-9E90-9A5F1C2E0476";
        internal static readonly Guid guidOracleProjectType = new Guid(guidOracleProjectTypeString);
        /// <summary>
        /// These two grid identifiers exist only as const strings with no Guid field, so code that
        /// needs a Guid must construct one from the string itself.
        /// </summary>
        internal const string guidOracleVsProjDOptGridString = "70B50EB6-E3A0-4906-AB81-4EB6ABE52174";
        internal const string guidOracleVsProjDMapGridString = "BC05BA78-BBD1-4920-BDD5-E80201793367";
    
        public const string guidStrOracleDbSchemaDiffOptionPage = "4816FB33-F2A2-4848-A30C-8C8BA4D0C4EC";
        public static readonly Guid guidOracleDbSchemaDiffOptionPage = new Guid(guidStrOracleDbSchemaDiffOptionPage);

        public const string guidStrSchemaCompareFiltersOptionsPage = "F3B987FF-F9CD-48cb-B1C0-5F392D6C4813";
        public static readonly Guid guidSchemaCompareFiltersOptionsPage = new Guid(guidStrSchemaCompareFiltersOptionsPage);

        public const string guidStrSchemaCompareObjectTypesOptionsPage = "073CE6A4-7A89-4138-9703-6EC6A48419C3";
        public static readonly Guid guidSchemaCompareObjectTypesOptionsPage = new Guid(guidStrSchemaCompareObjectTypesOptionsPage);

        #region Commanding_Ids

        // Menu constants...
        public const int IDM_OracleToolbar = 0x1001;
        /// <summary>
        /// Menu IDs are ints written in hex inside the 0x1000 range. Because they are const, each
        /// value is copied into every assembly that compiles against it, so changing one means
        /// rebuilding those callers as well.
        /// </summary>
        public const int IDM_OEDefCtx = 0x1002;
        public const int IDM_ConnCatCtx = 0x1003;
        public const int IDM_ConnCtx = 0x1004;
        public const int IDM_TabCatCtx = 0x1005;
        public const int IDM_TabCtx = 0x1006;
        public const int IDM_TabColCtx = 0x1007;
        public const int IDM_ConstCatCtx = 0x1008;
        public const int IDM_ConstCtx = 0x1009;
        /// <summary>
        /// The literals are hexadecimal, so 0x1009 (4105) is followed by 0x1010 (4112), leaving
        /// 0x100A through 0x100F unassigned in this class.
        /// </summary>
        public const int IDM_IdxCatCtx = 0x1010;
        public const int IDM_IdxCtx = 0x1011;
        public const int IDM_TrigCatCtx = 0x1012;
        public const int IDM_TrigCtx = 0x1013;
        public const int IDM_TabObjTypeCtx = 0x1014;
        public const int IDM_ViewCatCtx = 0x1015;
        public const int IDM_ViewCtx = 0x1016;
        public const int IDM_ViewColCtx = 0x1017;
        /// <summary>
        /// Likewise 0x1017 is followed by 0x1020, so 0x1018 to 0x101F are not assigned here.
        /// </summary>
        public const int IDM_ViewObjTypeCtx = 0x1020;
        public const int IDM_SeqCatCtx = 0x1021;
        public const int IDM_SynCatCtx = 0x1022;
        public const int IDM_XMLDBCtx = 0x1023;
        public const int IDM_XMLSchemaCatCtx = 0x1024;
        public const int IDM_SProcCatCtx = 0x1025;
        public const int IDM_SProcCtx = 0x1026;
        public const int IDM_SFuncCatCtx = 0x1027;
        public const int IDM_SFuncCtx = 0x1028;
        public const int IDM_PkgCatCtx = 0x1029;
        public const int IDM_PkgCtx1 = 0x1030;
        public const int IDM_PkgCtx2 = 0x1031;
        public const int IDM_PkgCtx3 = 0x1032;
        public const int IDM_PkgBodyCtx = 0x1033;
        public const int IDM_PkgMethodCtx = 0x1034;
        public const int IDM_JavaClassCatCtx = 0x1035;
        public const int IDM_JavaClassCtx = 0x1036;
        public const int IDM_ParameterCtx = 0x1037;
        public const int IDM_SeqCtx = 0x1038;
        public const int IDM_SynCtx = 0x1039;
        public const int IDM_XMLSchemaCtx = 0x1040;
        public const int IDM_DBLinkCtx = 0x1041;
        public const int IDM_DataWinCtx = 0x1042;
        public const int IDM_CLRAsmCatCtx = 0x1043;
        public const int IDM_CLRAsmCtx = 0x1044;
        public const int IDM_SProcCatClrCtx = 0x1045;
        public const int IDM_SFuncCatClrCtx = 0x1046;
        public const int IDM_QueryToolbar = 0x1047;
        public const int IDM_CodeWinCtx = 0x1048;
        public const int IDM_InsertBreakPt = 0x1049;
        /// <summary>
        /// Source order is not numeric order: this 0x1056 sits before the 0x1050–0x1055 block, and
        /// 0x1057 and 0x105F are not assigned. Check the whole list for an existing value before
        /// adding a new one.
        /// </summary>
        public const int IDM_SQLEdtrCtx = 0x1056;
        public const int IDM_DBProjScriptCtx = 0x1050;
        public const int IDM_DBProjFolderCtx = 0x1051;
        public const int IDM_DBProjDBRefsCtx = 0x1052;
        public const int IDM_DBProjDBRefCtx = 0x1053;
        public const int IDM_DBProjProjectCtx = 0x1054;
        public const int IDM_DBProjFileCtx = 0x1055;
        public const int IDM_DBProjMultiSelCtx = 0x105E;
        /// <summary>
        /// The only IDG_ value and the only one outside the 0x1000 range. It is a separate literal,
        /// not derived from IDM_QueryToolbar, so changing either leaves the other as it is.
        /// </summary>
        public const int IDG_QueryToolbar = 0x2048;
        public const int IDM_ObjTypeBodyCtx = 0x1058;
        public const int IDM_ObjTypeAttrCtx = 0x1059;
        public const int IDM_ObjTypeMethCtx = 0x105A;
        public const int IDM_ObjTypeSpecCtx = 0x105B;
        public const int IDM_UDTCatCtx = 0x105C;
        public const int IDM_CollTypeCtx = 0x105D;
        public const int IDM_SchemasCatCtx = 0x1060;
        public const int IDM_SchemaCtx = 0x1061;
        public const int IDM_ReportCtx = 0x1062;
        /// <summary>
        /// The second-variant IDs take 0x1065–0x106A after IDM_ReportCtx at 0x1062, leaving 0x1063
        /// and 0x1064 unassigned.
        /// </summary>
        public const int IDM_DBProjScriptCtx2 = 0x1065;
        public const int IDM_DBProjFolderCtx2 = 0x1066;
        public const int IDM_DBProjDBRefsCtx2 = 0x1067;
        public const int IDM_DBProjDBRefCtx2 = 0x1068;
        public const int IDM_DBProjProjectCtx2 = 0x1069;
        public const int IDM_SQLEdtrCtx2 = 0x106A;
        // Bitmaps...
        public const int IDB_COMMANDS = 0x191;
        /// <summary>
        /// Bitmap IDs 0x191 and 0x193 are decimal 401 and 403, so 0x192 is unassigned here, and
        /// IDB_CMDS_ORACLEEXPLORER is zero.
        /// </summary>
        public const int IDB_SPLASHSCREEN = 0x193;
        public const int IDB_CMDS_ORACLEEXPLORER = 0x0;
        // Icons...
        public const int IDI_ABOUTBOX = 501;
        // Controls...
        public const int IDC_CTMENU = 1000;
        // Command constants...
        public const uint cmdidOraExp = 0x00000001;
        /// <summary>
        /// Command IDs are uint, unlike the int menu IDs, so assigning one to an int needs an
        /// explicit cast. The main run starts at cmdidOraExp (0x01) and climbs in hex.
        /// </summary>
        public const uint cmdidCreateConn = 0x00000002;
        public const uint cmdidEdit = 0x00000003;
        public const uint cmdidCloseConn = 0x00000004;
        public const uint cmdidRetrieveData = 0x00000005;
        public const uint cmdidDesign = 0x00000006;
        public const uint cmdidCreateRelTab = 0x00000007;
        /// <summary>
        /// 0x08 is skipped between cmdidCreateRelTab (0x07) and this 0x09.
        /// </summary>
        public const uint cmdidCreateXMLTab = 0x00000009;
        /// <summary>
        /// Again hex: 0x09 is followed by 0x10 (16), so 0x0A–0x0F are not assigned. The same jump
        /// recurs at 0x19 to 0x20 and at 0x29 to 0x31, which leaves 0x2A–0x30 open.
        /// </summary>
        public const uint cmdidAddTrig = 0x00000010;
        public const uint cmdidDrop = 0x00000011;
        public const uint cmdidDesignTab = 0x00000012;
        public const uint cmdidCreateRelView = 0x00000013;
        public const uint cmdidCreateSequence = 0x00000014;
        public const uint cmdidCreateSynonym = 0x00000015;
        public const uint cmdidCreateXMLSchema = 0x00000016;
        public const uint cmdidCreatePlsProc = 0x00000017;
        public const uint cmdidCreateClrProc = 0x00000018;
        public const uint cmdidCreatePlsFunc = 0x00000019;
        public const uint cmdidCreateClrFunc = 0x00000020;
        public const uint cmdidRun = 0x00000021;
        public const uint cmdidCreatePkg = 0x00000022;
        public const uint cmdidCompile = 0x00000023;
        public const uint cmdidAddPkgFunction = 0x00000024;
        public const uint cmdidAddPkgProcedure = 0x00000025;
        public const uint cmdidEditPkgMethodSpec = 0x00000026;
        public const uint cmdidEditPkgMethodBody = 0x00000027;
        public const uint cmdidEditPkgBody = 0x00000028;
        public const uint cmdidAddPkgBody = 0x00000029;
        public const uint cmdidCreateXMLView = 0x00000031;
        public const uint cmdidApplyFilters = 0x00000032;
        public const uint cmdidConnectToOracleDb = 0x00000033;
        public const uint cmdidEditPkgSpec = 0x00000034;
        public const uint cmdidDeployCLRAssembly = 0x00000035;
        public const uint cmdidLaunchQuery = 0x00000036;
        public const uint cmdidExecuteQuery = 0x00000037;
        public const uint cmdidToggleQueryOutput = 0x00000038;
        public const uint cmdidCancelQuery = 0x00000039;
        public const uint cmdidQueryOutputMode = 0x0000003A;
        public const uint cmdidOpenConn = 0x0000003B;
        public const uint cmdidOracleStepInto = 0x0000003C;
        public const uint cmdidCompileDebug = 0x0000003D;
        public const uint cmdidCreateScript = 0x0000003E;
        public const uint cmdidOraAppDbg = 0x0000003F;
        public const uint cmdidOraAppDbgExt = 0x00000040;
        public const uint cmdidStopOraAppDbgExt = 0x00000041;
        public const uint cmdidInsertBreakPoint = 0x00000042;
        public const uint cmdidRunDebug = 0x00000043;
        /// <summary>
        /// IDs 0x44 to 0x46 lie between cmdidRunDebug (0x43) and this 0x47 and are not assigned in
        /// this class. 0x4D is likewise skipped between cmdidPrivileges and cmdidGenCustomClass.
        /// </summary>
        public const uint cmdidRunSqlplusScript = 0x00000047;
        public const uint cmdidCommit = 0x00000048;
        public const uint cmdidRollback = 0x00000049;
        public const uint cmdidSetAutoCommitMode = 0x0000004A;
        public const uint cmdidExplainPlan = 0x0000004B;
        public const uint cmdidPrivileges = 0x0000004C;
        public const uint cmdidGenCustomClass = 0x0000004E;
        public const uint cmdidEditObjBody = 0x0000004F;
        public const uint cmdidAddObjBody = 0x00000050;
        public const uint cmdidEditObjSpec = 0x00000051;
        public const uint cmdidNewVarray = 0x00000052;
        public const uint cmdidNewNestedTable = 0x00000053;
        public const uint cmdidNewObjectType = 0x00000054;
        public const uint cmdidCreateObjTab = 0x00000055;
        public const uint cmdidCreateObjView = 0x00000056;
        public const uint cmdidCreateScript2Project = 0x00000057;
        public const uint cmdidCancelRun = 0x00000058;
        public const uint cmdidImportTables = 0x00000059;
        public const uint cmdidOraAppDbgCmd = 0x0000005A;
        public const uint cmdidSQLParamInputDlgCmd = 0x0000005B;
        public const uint cmdidNavigationPrevious = 0x0000005C;
        public const uint cmdidNavigationNext = 0x0000005D;
        public const uint cmdidNavigationFirst = 0x0000005E;
        public const uint cmdidNavigationLast = 0x0000005F;
        public const uint cmdidNewRole = 0x00000060;
        public const uint cmdidNewUser = 0x00000061;
        public const uint cmdidLaunchADDMDesigner = 0x00000062;
        public const uint cmdidCreateQueueTable = 0x00000063;
        public const uint cmdidCreateQueue = 0x00000064;
        /// <summary>
        /// The 0x65 between cmdidCreateQueue (0x64) and this 0x66 is not free: it belongs to
        /// cmdidCategoryFilter, which is declared separately below.
        /// </summary>
        public const uint cmdidDesignQueueTable = 0x00000066;
        public const uint cmdidPurgeMessages = 0x00000067;
        public const uint cmdidShowMessages = 0x00000068;
        public const uint cmdidEnable = 0x00000069;
        public const uint cmdidDisable = 0x0000006A;
        public const uint cmdidEnableEnqueue = 0x0000006B;
        public const uint cmdidDisableEnqueue = 0x0000006C;
        public const uint cmdidEnableDequeue = 0x0000006D;
        public const uint cmdidDisableDequeue = 0x0000006E;
        public const uint cmdidDesignQueue = 0x0000006F;
        public const uint cmdidManageSubscribers = 0x00000070;
        public const uint cmdidManagePropagations = 0x00000071;
        public const uint cmdidCreateADDMTask = 0x00000072;
        public const uint cmdidCreateAWRSnapshot = 0x00000073;
        public const uint cmdidViewADDMTask = 0x00000074;

        //commands in the query window toolbar
        public const uint cmdidCategoryFilter = 0x00000065;

        //commands in Babel System Library NodePicker control
        public const uint cmdidNavigationPreviousNode = 0x00001000;
        /// <summary>
        /// The node-navigation commands use their own 0x1000 range, far above the 0x01–0x97 run of
        /// the other commands and apart from the cmdidNavigation IDs at 0x5C–0x5F.
        /// </summary>
        public const uint cmdidNavigationNextNode = 0x00001001;


        /// <summary>
        /// Resumes the main run at 0x75, directly after cmdidViewADDMTask (0x74).
        /// </summary>
        public const uint cmdidTuneSQL = 0x00000075;

        public const uint cmdidLaunchMSSQLQryWin = 0x00000076;

        //Needed for multi-select support within Query Window
        public const uint cmdidSelectAll = 0x00000077;
        public const uint cmdidClearAll = 0x00000078;
        public const uint cmdidAutoCommitModeOn = 0x00000079;
        /// <summary>
        /// The literal carries an extra leading zero, but its value is 0x80 (128). Hex 0x79 is
        /// followed by 0x7A, so 0x7A–0x7F are not assigned, and no other ID in this class equals
        /// 0x80.
        /// </summary>
        public const uint cmdidAutoCommitModeOff = 0x000000080;
        public const uint cmdidOutputModeText = 0x00000081;
        public const uint cmdidOutputModeGrid = 0x00000082;
        public const uint cmdidToggleOutputMode = 0x00000083;
        public const uint cmdidToggleAutoCommitMode = 0x00000084;
        public const uint cmdidRunScript = 0x00000085;
        public const uint cmdidRunSelection = 0x00000086;
        public const uint cmdidRunOn = 0x00000087;
        public const uint cmdidNewScript = 0x00000088;
        public const uint cmdidNewDBRef = 0x00000089;
        public const uint cmdidSetAsDef = 0x0000008A;

        public const uint cmdidToolsMenuSchemaCompare = 0x0000008B;
        public const uint cmdidSchemaCompare = 0x0000008C;

        #region  Plugabble DB related Commands
        /// <summary>
        /// The pluggable-database commands take the consecutive block 0x8D–0x92. The surrounding
        /// region only groups them in the editor and has no effect on the values.
        /// </summary>
        public const uint cmdidCreatePluggableDB = 0x0000008D;
        public const uint cmdidPlugPDB = 0x0000008E;
        public const uint cmdidClonePDB = 0x0000008F;
        public const uint cmdidOpenPDB = 0x00000090;
        public const uint cmdidClosePDB = 0x00000091;
        public const uint cmdidUnplugPDB = 0x00000092;
        #endregion
        
        /// <summary>
        /// Continues at 0x93 and 0x94 directly after cmdidUnplugPDB (0x92), so the object-type
        /// method commands that follow can start at 0x95.
        /// </summary>
        public const uint cmdidToolsMenuRefCursorWizard = 0x00000093;
        public const uint cmdidGrantDbgPrivilege = 0x00000094;
        /// <summary>
        /// Server Explorer (DDEX 2.0) commands on an object type's method nodes: the method's body,
        /// its spec, and the type body. The next free command ID after this block is 0x98.
        /// </summary>
        public const uint cmdidOMExplorerViewUdtMetBody = 0x00000095;
        public const uint cmdidOMExplorerViewUdtMetSpec = 0x00000096;
        public const uint cmdidOMExplorerViewUdtBody = 0x00000097;
        #endregion
    }
}
