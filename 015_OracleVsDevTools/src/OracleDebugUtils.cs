/*
 * Gathers helpers for the PL/SQL debugger. They launch Visual Studio's debugger on the custom
 * engine, build signatures from program types or debug monikers, and convert those signatures to a
 * dotted form. Signatures have the shape L$Oracle/<Kind>/<schema>/<name>; and built-ins omit the
 * schema, which is the same shape that JDWP types such as the INTERVAL YEAR TO MONTH type pass as
 * their own signature. A small struct bundles the debug mode, connection, procedure name and node
 * path of a program to debug.
 */
using System;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools
{
    internal static class OracleDebugUtils
    {
        /// <summary>
        /// Holds the same value as s_engineGuidString, so the two must be changed together.
        /// </summary>
        internal static Guid s_engineGuid = new Guid("0E0ADA73-9ECF-4133-8DC0-155E0051F2F6");
        internal const string s_engineGuidString = "0E0ADA73-9ECF-4133-8DC0-155E0051F2F6";
        public   const String s_strOracleDebugEngineName = @"Oracle PL/SQL Debugging Engine";

        internal const string PLSBLKNAME  = "ANONYMOUS_BLOCK";
        internal const string PLSQLLANGNAME = "Oracle PL/SQL";
        internal const string PKGBODY = "BODY";
        internal const string PKGSPEC = "SPECIFICATION";
        internal const string NEWLINE = "\r\n";
        internal const String DebugProgramName = "PLSQLProgram.pls";

        internal const int MAX_ARG_STR_LEN = 30;

        /// <summary>
        /// Opens the virtual project first, then asks the shell debugger to create a process for
        /// DebugProgramName on the engine given in clsidCustom. If the debugger service is
        /// unavailable, nothing is launched and no error is raised. A failing HRESULT from the
        /// launch is thrown as an exception.
        /// </summary>
        public static void LaunchDebugger()
        {
            OracleUILGlobal.UILOE.VSGOE.EnsureIsVirtualProject();

            VsDebugTargetInfo info = new VsDebugTargetInfo();

            // cbSize must be the marshaled size of the struct, which is also the size allocated
            // below.
            info.cbSize = (uint)Marshal.SizeOf(typeof(VsDebugTargetInfo));
            info.dlo = DEBUG_LAUNCH_OPERATION.DLO_CreateProcess;
            info.bstrExe = DebugProgramName;
            info.bstrCurDir = String.Empty;
            info.bstrArg = null;
            info.bstrRemoteMachine = null;
            info.fSendStdoutToOutputWindow = 0;
            // Setting clsidCustom routes the launch to the debug engine identified by
            // s_engineGuid.
            info.clsidCustom = s_engineGuid;
            info.grfLaunch = 0;

            // Allocate unmanaged memory for the native function...
            IntPtr infoPtr = Marshal.AllocCoTaskMem((int)info.cbSize);

            // ...then copy the struct into it
            Marshal.StructureToPtr(info, infoPtr, false);

            try
            {
                // Need try, to ensure that we free unmanaged memory even if exception
                IVsDebugger dbg = OracleUILGlobal.VSGPkg.ServiceProvider.GetService(
                    typeof(SVsShellDebugger),
                    typeof(IVsDebugger)) as IVsDebugger;

                if (dbg != null)
                {
                    // The count 1 tells the debugger that infoPtr points at a single
                    // VsDebugTargetInfo.
                    Marshal.ThrowExceptionForHR(dbg.LaunchDebugTargets(1, infoPtr));
                }
            }
            finally
            {
                if (infoPtr != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(infoPtr);
                }
            }
        }

        /// <summary>
        /// Greedy groups split at the last opening parenthesis that is followed by a closing one.
        /// For example, "ARR(3)" gives "ARR" and "3", while "A(1)(2)" gives "A(1)" and "2".
        /// Singleline lets the dots span line breaks.
        /// </summary>
        internal static Regex s_ArrayPattern = new Regex(@"(.*)\((.*)\)", RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// monikerName starts as programName and is replaced by the debug host only for the eight
        /// listed program types; any other type returns the bare name.
        /// </summary>
        internal static void GetMonikerName(String strConnectionID, PLSQL_PROGRAM_TYPE programType, String schemaName, String programName, out String monikerName)
        {
            monikerName = programName;

            switch (programType)
            {
                case PLSQL_PROGRAM_TYPE.PLTYP_PROC:
                case PLSQL_PROGRAM_TYPE.PLTYP_FUNC:
                case PLSQL_PROGRAM_TYPE.PLTYP_PACK:
                case PLSQL_PROGRAM_TYPE.PLTYP_PACKBODY:
                case PLSQL_PROGRAM_TYPE.PLTYP_TRIG:
                case PLSQL_PROGRAM_TYPE.PLTYP_BLK:
                case PLSQL_PROGRAM_TYPE.PLTYP_TYPE:
                case PLSQL_PROGRAM_TYPE.PLTYP_TYPEBODY:

                    OracleUILGlobal.VSGPkg.VSGDebugHost.GetMonikerName(strConnectionID, (int)programType, schemaName, programName, out monikerName);
                    break;
            }
        }

        /// <summary>
        /// True only when the variable's type resolves and is not a PL/SQL type; a type that cannot
        /// be resolved gives false.
        /// </summary>
        internal static bool IsUDTType(JDWPLocalVariable variable)
        {
            bool bRet = false;
            JDWPType type;

            if (variable.GetJDWPType(out type))
            {
                if (!type.IsPlsqlType)
                {
                    bRet = true;
                }
            }

            return bRet;
        }

        /// <summary>
        /// True for database versions below 11: 10 gives true, while 11 and later give false.
        /// </summary>
        internal static bool IsBug5231890(int dbVersion)
        {
            return (dbVersion < 11);
        }

        /// <summary>
        /// programType is compared against OracleVSGDebugType values cast to int. Built-ins yield
        /// "L$Oracle/Builtin/NAME;" and ignore schemaName, while the other kinds yield, for
        /// example, "L$Oracle/Procedure/HR/P;" for schema HR and program P. NonPLType or any
        /// unknown value sets signature to null and returns false.
        /// </summary>
        internal static bool CreatePLSQLSignature(int programType,
            string schemaName,
            string programName,
            out string signature)
        {
            bool bSuccess = true;
            // This two-slot template is used only by the BuiltinType case; the three-slot template
            // serves every other kind.
            string anonymousBlockSignature = "{0}{1};";
            string userDefinedTypesSignature = "{0}{1}/{2};";

            switch (programType)
            {
                case (int)OracleVSGDebugType.BuiltinType:
                    signature = string.Format(
                        anonymousBlockSignature,
                        "L$Oracle/Builtin/",
                        programName);
                    break;

                case (int)OracleVSGDebugType.BlockType:
                    signature = string.Format(
                        userDefinedTypesSignature,
                        "L$Oracle/Block/",
                        schemaName,
                        programName);
                    break;

                case (int)OracleVSGDebugType.FunctionType:
                    signature = string.Format(
                        userDefinedTypesSignature,
                        "L$Oracle/Function/",
                        schemaName,
                        programName);
                    break;

                case (int)OracleVSGDebugType.PackageBodyType:
                    signature = string.Format(
                        userDefinedTypesSignature,
                        "L$Oracle/PackageBody/",
                        schemaName,
                        programName);
                    break;

                case (int)OracleVSGDebugType.PackageType:
                    signature = string.Format(
                        userDefinedTypesSignature,
                        "L$Oracle/Package/",
                        schemaName,
                        programName);
                    break;

                case (int)OracleVSGDebugType.ProcedureType:
                    signature = string.Format(
                        userDefinedTypesSignature,
                        "L$Oracle/Procedure/",
                        schemaName,
                        programName);
                    break;

                case (int)OracleVSGDebugType.TriggerType:
                    signature = string.Format(
                        userDefinedTypesSignature,
                        "L$Oracle/Trigger/",
                        schemaName,
                        programName);
                    break;

                case (int)OracleVSGDebugType.TypeBodyType:
                    signature = string.Format(
                        userDefinedTypesSignature,
                        "L$Oracle/TypeBody/",
                        schemaName,
                        programName);
                    break;

                case (int)OracleVSGDebugType.TypeType:
                    signature = string.Format(
                        userDefinedTypesSignature,
                        "L$Oracle/Type/",
                        schemaName,
                        programName);
                    break;

                case (int)OracleVSGDebugType.NonPLType:
                default:
                    signature = null;
                    bSuccess = false;
                    break;
            } // switch

            return bSuccess;
        } // CreatePLSQLSignature

        /// <summary>
        /// Parses the moniker with the debug host and passes its debug mode as the program type to
        /// the overload above. A parse result other than S_OK leaves signature null and returns
        /// false.
        /// </summary>
        internal static bool CreatePLSQLSignature(string monikerName, out string signature)
        {
            bool bSuccess = false;
            signature = null;

            string strConnStr;
            int dbgmode;
            string schemaName;
            string programName;

            if (OracleUILGlobal.VSGPkg.VSGDebugHost.ParseMonikerName(monikerName,
            out strConnStr,
            out dbgmode,
            out schemaName,
            out programName) == VSConstants.S_OK)
            {
                bSuccess = CreatePLSQLSignature(dbgmode, schemaName, programName, out signature);
            }

            return bSuccess;
        } // CreatePLSQLSignature

        /// <summary>
        /// Removes the first and last characters without checking what they are, splits the rest
        /// with JDWPUtils.s_SplitIdentifierPatternForwardSlash and joins the pieces with dots. If
        /// that pattern splits at slashes, "L$Oracle/Procedure/HR/P;" becomes
        /// "$Oracle.Procedure.HR.P". Input shorter than two characters makes Substring throw.
        /// </summary>
        internal static string ConvertToInputSignatureFormat(string outputSignature)
        {
            //strip out "L" and ";"
            string signString = outputSignature.Substring(1, outputSignature.Length - 2);

            string[] ids = JDWPUtils.s_SplitIdentifierPatternForwardSlash.Split(signString);

            signString = string.Join(".", ids);

            return signString;
        } // ConvertToInputSignatureFormat
    } // Class OracleDebugUtils

    /// <summary>
    /// A plain value carrier whose constructor copies all four arguments into the fields without
    /// validating them.
    /// </summary>
    internal struct OracleDebugProgramInfo
    {
        internal OracleVSGDebugMode DebugMode;
        internal string ConnectionId;
        internal string ProcedureName;
        internal string NodePath;

        /// <summary>
        /// Constructor of OracleDebugProgramInfo to initialize its members.
        /// </summary>
        /// <param name="debugMode">debug mode</param>
        /// <param name="strConnectionId">connection id</param>
        /// <param name="strProcedureName">(schema.ProcedureName)</param>
        /// <param name="strNodePath">database server hierarchial node path</param>
        internal OracleDebugProgramInfo(OracleVSGDebugMode debugMode,
            string strConnectionId,
            string strProcedureName,
            string strNodePath)
        {
            this.DebugMode = debugMode;
            this.ConnectionId = strConnectionId;
            this.ProcedureName = strProcedureName;
            this.NodePath = strNodePath;
        } // OracleDebugProgramInfo
    } // Struct OracleDebugProgramInfo
} // Namespace Oracle.VsDevTools
