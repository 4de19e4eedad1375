using System;
using System.Windows.Forms;

using Microsoft.Win32;

using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.TextManager.Interop;
using OLE = Microsoft.VisualStudio.OLE.Interop;

using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// GUID definitions, ported from Ext.h classes.
    /// All variables are public and read only
    /// </summary>
    public class OracleEXTVs
    {
        /// <summary>VSITEMID_NIL</summary>
        public const uint VSITEMID_NIL = unchecked((uint)(-1));

        /// <summary>VSITEMID_ROOT</summary>
        public const uint VSITEMID_ROOT = unchecked((uint)(-2));

        /// <summary>VSITEMID_SELECTION</summary>
        public const uint VSITEMID_SELECTION = unchecked((uint)(-3));

        /// <summary>GETOBJS_ALL</summary>
        public const uint GETOBJS_ALL = 1;

        /// <summary>GETOBJS_SELECTED</summary>
        public const uint GETOBJS_SELECTED = 2;

        /// <summary>SEVERITY_SUCCESS</summary>
        public const uint SEVERITY_SUCCESS = 0;

        /// <summary>SEVERITY_ERROR</summary>
        public const uint SEVERITY_ERROR = 1;

        /// <summary>FACILITY_ITF</summary>
        public const uint FACILITY_ITF = 4;

        /// <summary>VS_E_PROJECTALREADYEXISTS</summary>
        public const Int32 VS_E_PROJECTALREADYEXISTS = unchecked((Int32)0x8004FC60);

        /// <summary>VS_E_PACKAGENOTLOADED</summary>
        public const Int32 VS_E_PACKAGENOTLOADED = unchecked((Int32)0x8004FC61);

        /// <summary>VS_E_PROJECTNOTLOADED</summary>
        public const Int32 VS_E_PROJECTNOTLOADED = unchecked((Int32)0x8004FC62);

        /// <summary>VS_E_SOLUTIONNOTOPEN</summary>
        public const Int32 VS_E_SOLUTIONNOTOPEN = unchecked((Int32)0x8004FC63);

        /// <summary>VS_E_SOLUTIONALREADYOPEN</summary>
        public const Int32 VS_E_SOLUTIONALREADYOPEN = unchecked((Int32)0x8004FC64);

        /// <summary>VS_E_PROJECTMIGRATIONFAILED</summary>
        public const Int32 VS_E_PROJECTMIGRATIONFAILED = unchecked((Int32)0x8004FC65);

        /// <summary>VS_E_INCOMPATIBLEDOCDATA</summary>
        public const Int32 VS_E_INCOMPATIBLEDOCDATA = unchecked((Int32)0x8004FC6A);

        /// <summary>VS_E_UNSUPPORTEDFORMAT</summary>
        public const Int32 VS_E_UNSUPPORTEDFORMAT = unchecked((Int32)0x8004FC6B);

        /// <summary>VS_E_WIZARDBACKBUTTONPRESS</summary>
        public const Int32 VS_E_WIZARDBACKBUTTONPRESS = unchecked((Int32)0x8004FC81);

        /// <summary>VS_S_PROJECTFORWARDED</summary>
        public const Int32 VS_S_PROJECTFORWARDED = unchecked((Int32)0x00042110);

        /// <summary>VS_S_TBXMARKER</summary>
        public const Int32 VS_S_TBXMARKER = unchecked((Int32)0x00042111);

        /// <summary>OLECMDERR_E_==VSError</summary>
        public const Int32 OLECMDERR_E_FIRST = unchecked((Int32)0x80040100);

        /// <summary>OLECMDERR_E_==NOTSUPPORTED</summary>
        public const Int32 OLECMDERR_E_NOTSUPPORTED = unchecked((Int32)0x80040100);

        /// <summary>OLECMDERR_E_==DISABLED</summary>
        public const Int32 OLECMDERR_E_DISABLED = unchecked((Int32)0x80040101);

        /// <summary>OLECMDERR_E_==NOHELP</summary>
        public const Int32 OLECMDERR_E_NOHELP = unchecked((Int32)0x80040102);

        /// <summary>OLECMDERR_E_==CANCELED</summary>
        public const Int32 OLECMDERR_E_CANCELED = unchecked((Int32)0x80040103);

        /// <summary>OLECMDERR_E_==UNKNOWNGROUP</summary>
        public const Int32 OLECMDERR_E_UNKNOWNGROUP = unchecked((Int32)0x80040104);

        ///<summary>OVERLAYICON_NONE</summary>
        public const int OVERLAYICON_NONE = 0;

        ///<summary>OVERLAYICON_SHORTCUT</summary>
        public const int OVERLAYICON_SHORTCUT = 1;

        ///<summary>OVERLAYICON_POLICY</summary>
        public const int OVERLAYICON_POLICY = 2;

        ///<summary>OVERLAYICON_CONNECTED</summary>
        public const int OVERLAYICON_CONNECTED = 3;

        ///<summary>OVERLAYICON_DISCONNECTED</summary>
        public const int OVERLAYICON_DISCONNECTED = 4;

        ///<summary>OVERLAYICON_MAXINDEX</summary>
        public const int OVERLAYICON_MAXINDEX = 4;

        ///<summary>UIHWCMDID_RightClick</summary>
        public const int UIHWCMDID_RightClick = 0x00000001;

        ///<summary>UIHWCMDID_DoubleClick</summary>
        public const int UIHWCMDID_DoubleClick = 0x00000002;

        ///<summary>UIHWCMDID_EnterKey</summary>
        public const int UIHWCMDID_EnterKey = 0x00000003;

        ///<summary>UIHWCMDID_StartLabelEdit</summary>
        public const int UIHWCMDID_StartLabelEdit = 0x00000004;

        ///<summary>UIHWCMDID_CommitLabelEdit</summary>
        public const int UIHWCMDID_CommitLabelEdit = 0x00000005;

        ///<summary>UIHWCMDID_CancelLabelEdit</summary>
        public const int UIHWCMDID_CancelLabelEdit = 0x00000006;

        /// <summary>cmdidCopy</summary>
        public const int cmdidCopy = 15;

        /// <summary>cmdidCut</summary>
        public const int cmdidCut = 16;

        /// <summary>cmdidDelete</summary>
        public const int cmdidDelete = 17;

        /// <summary>cmdidPaste</summary>
        public const int cmdidPaste = 26;

        /// <summary>cmdidRedo</summary>
        public const int cmdidRedo = 29;

        /// <summary>cmdidSelectAll</summary>
        public const int cmdidSelectAll = 31;

        /// <summary>cmdidUndo</summary>
        public const int cmdidUndo = 43;

        /// <summary>cmdidGoto</summary>
        public const int cmdidGoto = 231;

        /// <summary>cmdidRemove</summary>
        public const int cmdidRemove = 168;

        /// <summary>cmdidRename</summary>
        public const int cmdidRename = 150;

        /// <summary>cmdidEditLabel</summary>
        public const int cmdidEditLabel = 338;

        /// <summary>cmdidSaveProjectItem</summary>
        public const int cmdidSaveProjectItem = 331;

        /// <summary>cmdidFileOpen</summary>
        public const int cmdidFileOpen = 222;

        /// <summary>cmdidRefresh</summary>
        public const uint cmdidRefresh = 189;

        /// <summary>cmdidPropSheetOrProperties</summary>
        public const uint cmdidPropSheetOrProperties = 397;

        /// <summary>cmdidFind</summary>
        public const uint cmdidFind = 97;

        /// <summary>cmdidReplace</summary>
        public const uint cmdidReplace = 230;

        /// <summary>cmdidFindInFiles</summary>
        public const uint cmdidFindInFiles = 277;

        /// <summary>cmdidReplaceInFiles</summary>
        public const uint cmdidReplaceInFiles = 278;

        /// <summary>cmdidRecordFirst</summary>
        public const uint cmdidRecordFirst = 203;

        /// <summary>cmdidRecordLast</summary>
        public const uint cmdidRecordLast = 204;

        /// <summary>cmdidRecordGoto</summary>
        public const uint cmdidRecordGoto = 207;

        /// <summary>cmdidCreateScript</summary>
        public const uint cmdidCreateScript = 12346;

        /// <summary>cmdidWinNew</summary>
        public const uint cmdidWinNew = 265;

        /// <summary>cmdidRunToCursor</summary>
        public const uint cmdidRunToCursor = 251;

        /// <summary>cmdidSetNextStatement</summary>
        public const uint cmdidSetNextStatement = 258;

        /// <summary>cmdidShowNextStatement</summary>
        public const uint cmdidShowNextStatement = 259;

        /// <summary>cmdidGoToDisassembly</summary>
        public const uint cmdidGoToDisassembly = 263;

        /// <summary>cmdidFileClose</summary>
        public const uint cmdidFileClose = 223;

        /// <summary>cmdidDebug</summary>
        public const uint cmdidDebug = 12306;

        /// <summary>cmdidSave</summary>
        public const uint cmdidSave = 110;

        /// <summary>cmdidSaveAs</summary>
        public const uint cmdidSaveAs = 111;

        /// <summary>cmdidSaveSelection</summary>
        public const uint cmdidSaveSelection = 174;

        /// <summary>cmdidSaveProjectItemAs</summary>
        public const uint cmdidSaveProjectItemAs = 226;

        /// <summary>cmdidSaveSolution</summary>
        public const uint cmdidSaveSolution = 224;

        /// <summary>icmdRunCmd</summary>
        public const uint icmdRunCmd = 12313;

        /// <summary>icmdRunSelection</summary>
        public const uint icmdRunSelection = 12344;

        /// <summary>icmdCancel</summary>
        public const uint icmdCancel = 12318;

        /// <summary>cmdidLaunchMSQueryDesigner</summary>
        public const uint cmdidLaunchMSQueryDesigner = 13608;

        /// <summary>cmdidBrowseToFileInExplorer</summary>
        public const uint cmdidBrowseToFileInExplorer = 1642;

        /// <summary>ECMD_SHOWCONTEXTMENU</summary>
        public const int ECMD_SHOWCONTEXTMENU = 102;

        /// <summary>IDM_VS_CTXT_CODEWIN</summary>
        public const int IDM_VS_CTXT_CODEWIN = 1037;

        /// <summary>cmdidSaveOptions</summary>
        public const uint cmdidSaveOptions = 959;

        /// <summary>cmdidToggleBreakpoint</summary>
        public const uint cmdidToggleBreakpoint = 255;

        /// <summary>cmdidInsertBreakpoint</summary>
        public const uint cmdidInsertBreakpoint = 375;

        /// <summary>ECMD_WIDGETMARGIN_LBTNDOWN</summary>
        public const uint ECMD_WIDGETMARGIN_LBTNDOWN = 101;

        /// <summary>CEF_CLONEFILE</summary>
        public const uint CEF_CLONEFILE = 0x00000001;

        /// <summary>CEF_OPENFILE</summary>
        public const uint CEF_OPENFILE = 0x00000002;

        /// <summary>CEF_SILENT</summary>
        public const uint CEF_SILENT = 0x00000004;

        /// <summary>CEF_OPENASNEW</summary>
        public const uint CEF_OPENASNEW = 0x00000008;

        /// <summary>VSUIHierarchyWindow</summary>
        public static readonly Guid CLSID_VSUIHierarchyWindow = new Guid("{7D960B07-7AF8-11D0-8E5E-00A0C911005A}");

        /// <summary>VsUIHierarchyWindowCmds</summary>
        public static readonly Guid GUID_VsUIHierarchyWindowCmds = new Guid("{60481700-078B-11d1-AAF8-00A0C9055A90}");

        /// <summary>VsOutputWindowPane</summary>
        public static readonly Guid GUID_VsOutputWindow = new Guid("{34E76E81-EE4A-11D0-AE2E-00A0C90FFFC3}");

        /// <summary>VsTextEditor</summary>
        public static readonly Guid GUID_VsTextEditor = new Guid("{8B382828-6202-11d1-8870-0000F87579D2}");

        /// <summary>VsTaskListWindow</summary>
        public static readonly Guid GUID_VsTaskListWindow = new Guid("4a9b7e51-aa16-11d0-a8c5-00a0c921a4d2");

        /// <summary>VsErrorListWindow</summary>
        public static readonly Guid GUID_VsErrorListWindow = new Guid("D78612C7-9962-4B83-95D9-268046DAD23A");

        /// <summary>Group {5efc7975-14bc-11cf-9b2b-00aa00573819} for VSStd97</summary>
        public static readonly Guid guidVSStd97 = new Guid("{ 0x5efc7975, 0x14bc, 0x11cf, { 0x9b, 0x2b, 0x00, 0xaa, 0x00, 0x57, 0x38, 0x19 } }");

        /// <summary>Group {c9dd4a59-47fb-11d2-83e7-00c04f9902c1} for VSGoToAssembly</summary>
        public static readonly Guid guidVSGoToAssembly = new Guid("{c9dd4a59-47fb-11d2-83e7-00c04f9902c1}");

        /// <summary>CMD_GUID_SHLMAINMENU</summary>        
        public static readonly Guid guidSHLMainMenu = new Guid(0xD309F791, 0x903F, 0x11D0, 0x9E, 0xFC, 0x00, 0xA0, 0xC9, 0x11, 0x00, 0x4F);

        /// <summary>CMD_GUID_SERVEREXPLORER</summary>        
        public static readonly Guid guidServerExplorerToolWin = new Guid("{74946827-37a0-11d2-a273-00c04f8ef4ff}");

        /// <summary>CMD_GUID_DataCmdId</summary>
        public static readonly Guid guidDataCmdId = new Guid("501822e1-b5af-11d0-b4dc-00a0c91506ef");

        /// <summary>CMD_GUID_LaunchMSQueryDesignerHandler</summary>
        public static readonly Guid guidLaunchMSQueryDesignerHandler = new Guid("884DD964-5327-461f-9F06-6484DD540F8F");

        /// <summary>Any log view</summary>
        public static readonly Guid LOGVIEWID_Any = new Guid(unchecked((int)0xFFFFFFFF), unchecked((short)0xFFFF), unchecked((short)0xFFFF), 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF);

        /// <summary>The primary view</summary>
        public static readonly Guid LOGVIEWID_Primary = Guid.Empty;

        /// <summary>The secondary view that locates the document window (as a fallback to the primary one)</summary>
        public static readonly Guid LOGVIEWID_Debugging = new Guid("{7651a700-06e5-11d1-8ebd-00a0c90f26ea}");

        /// <summary>The secondary view that shows the source code</summary>
        public static readonly Guid LOGVIEWID_Code = new Guid("{7651a701-06e5-11d1-8ebd-00a0c90f26ea}");

        /// <summary>The secondary view that shows the designer</summary>
        public static readonly Guid LOGVIEWID_Designer = new Guid("{7651a702-06e5-11d1-8ebd-00a0c90f26ea}");

        /// <summary>The secondary view that shows text representation of the object (such as HTML or XML)</summary>
        public static readonly Guid LOGVIEWID_TextView = new Guid("{7651a703-06e5-11d1-8ebd-00a0c90f26ea}");

        /// <summary>The secondary view launched from "Open With"</summary>
        public static readonly Guid LOGVIEWID_UserChooseView = new Guid("{7651a704-06e5-11d1-8ebd-00a0c90f26ea}");

        /// <summary>ProjectSpecificX</summary>
        public static readonly Guid LOGVIEWID_ProjectSpecificEditor = new Guid("{80a3471a-6b87-433e-a75a-9d461de0645f}");

        /// <summary>Guid VCProject Kind</summary>
        public static readonly string GuidVCProjKindStr = "{8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942}";

        /// <summary>CMDSETID_StandardCommandSet2K</summary>
        public static readonly Guid CMDSETID_StandardCommandSet2K = new Guid(0x1496A755, unchecked((short)0x94DE), unchecked((short)0x11D0), 0x8C, 0x3F, 0x00, 0xC0, 0x4F, 0xC2, 0xAA, 0xE2);        // 1496a755-94de-11d0-8c3f-00c04fc2aae2

        /// <summary>CLSID_StandardCommandSet2K define 
        /// </summary>
        public static readonly Guid CLSID_StandardCommandSet2K = CMDSETID_StandardCommandSet2K;

        /// <summary>CLSID_CTextViewCommandGroup define
        /// </summary>
        public static readonly Guid CLSID_CTextViewCommandGroup = CMDSETID_StandardCommandSet2K;

        /// <summary>CLSID_DSRef define
        /// </summary>
        public static readonly Guid CLSID_DSRef = new Guid("13d9babf-d9f0-4f1f-8f9f-ac933c57fcd0");

        /// <summary>VSES.DROPDOWN.GUID_DSRefProperty_PreciseType define
        /// </summary>
        public static readonly Guid GUID_DSRefProperty_PreciseType = new Guid("{39A5A7E7-513F-44a4-B79D-7652CD8962D9}");

        /// <summary>VSES.DROPDOWN.GUID_DSRefProperty_Provider define
        /// </summary>
        public static readonly Guid GUID_DSRefProperty_Provider = new Guid("{B30985D6-6BBB-45f2-9AB8-371664F03270}");
    }

}
