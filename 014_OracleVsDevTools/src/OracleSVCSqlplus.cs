/*
 * Declares entry points of a native library for running scripts and describe commands, cancelling
 * them, and managing their contexts and the service. Strings are marshalled as UTF-16 because
 * every declaration uses CharSet.Unicode, and each call returns an int status from the native
 * side.
 */
using System.Runtime.InteropServices;

namespace Oracle.VsDevTools
{
    public class OracleSVCSqlplus
    {
        /// <summary>
        /// The role and both callbacks are passed as plain Int32 values, not delegates, so no
        /// managed callback is marshalled here.
        /// </summary>
        [DllImportAttribute("oravs11w.dll", EntryPoint="ExecuteSqlplusScript", CharSet=CharSet.Unicode)]
        public static extern int ExecuteScript(System.IntPtr provider,
										   System.String uname,
										   System.String passwd,
										   System.String dbAlias,
										   System.Int32 role,
										   System.String scriptText,
										   System.String scriptDir,
                                           System.String connInfo,
										   System.Int32 inputCallback,
										   System.Int32 outputCallback,
										   System.Int32 executeType);

        [DllImportAttribute("oravs11w.dll", EntryPoint="CancelSqlplusScript", CharSet=CharSet.Unicode)]
        public static extern int CancelScript(System.IntPtr ctx);

        /// <summary>
        /// The new context handle comes back through the out parameter; CancelScript and ReleaseCtx
        /// each take a context handle.
        /// </summary>
        [DllImportAttribute("oravs11w.dll", EntryPoint="CreateSqlplusCtx", CharSet=CharSet.Unicode)]
        public static extern int CreateCtx(System.IntPtr provider,
									   out System.IntPtr ctx);
			
        [DllImportAttribute("oravs11w.dll", EntryPoint="ReleaseSqlplusCtx", CharSet=CharSet.Unicode)]
        public static extern int ReleaseCtx(System.IntPtr ctx);
	
        [DllImportAttribute("oravs11w.dll", EntryPoint="TerminateSqlPlusService", CharSet=CharSet.Unicode)]
        public static extern int Terminate();
	
        /// <summary>
        /// Shares the script call's credential and connection arguments, without scriptDir, and
        /// adds three integer settings for the describe output.
        /// </summary>
        [DllImportAttribute("oravs11w.dll", EntryPoint="ExecuteSqlplusDesc", CharSet=CharSet.Unicode)]
        public static extern int ExecuteDesc(System.IntPtr provider,
										   System.String uname,
										   System.String passwd,
										   System.String dbAlias,
										   System.Int32 role,
										   System.String scriptText,
                                           System.String connInfo,
										   System.Int32 inputCallback,
										   System.Int32 outputCallback,
                                           System.Int32 descDepth,
                                           System.Int32 descIndent,
                                           System.Int32 descLineNum);				
    }
}
