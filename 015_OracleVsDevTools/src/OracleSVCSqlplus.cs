using System;
using System.Runtime.InteropServices;

namespace Oracle.VsDevTools
{
    public class OracleSVCSqlplus
    {
        /// <summary>
        /// The native library uses the cdecl convention, so the declared convention must match it
        /// or the stack is left unbalanced after each call. Credentials and the script text are
        /// passed as UTF-16 strings.
        /// </summary>
        [DllImport(OracleVSCommon.ORAVS_DLL, EntryPoint = "ExecuteSqlplusScript", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ExecuteScript(
            IntPtr provider,	// IVsDataProvider pointer as an IntPtr
            string uname,
            string passwd,
            string dbAlias,
            int role,
            string scriptText,
            string scriptDir,
            string connInfo,
            int inputCallback,
            int outputCallback,
            int executeType); // string execute vs file execute vs describe execute

        /// <summary>
        /// Takes a context made by CreateCtx, not the provider pointer that ExecuteScript takes.
        /// </summary>
        [DllImport(OracleVSCommon.ORAVS_DLL, EntryPoint = "CancelSqlplusScript", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CancelScript(IntPtr ctx);	// OracleSqlplusCtx pointer as an IntPtr

        /// <summary>
        /// On return, ctx holds a native context that the caller owns and must hand back to
        /// ReleaseCtx.
        /// </summary>
        [DllImport(OracleVSCommon.ORAVS_DLL, EntryPoint = "CreateSqlplusCtx", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CreateCtx(
            IntPtr provider,	// IVsDataProvider pointer as an IntPtr
            out IntPtr ctx);		// new OracleSqlplusCtx pointer as an IntPtr

        /// <summary>
        /// Releases a context from CreateCtx; it should not be used afterwards.
        /// </summary>
        [DllImport(OracleVSCommon.ORAVS_DLL, EntryPoint = "ReleaseSqlplusCtx", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ReleaseCtx(IntPtr ctx);	// OracleSqlplusCtx pointer as an IntPtr


        [DllImport(OracleVSCommon.ORAVS_DLL, EntryPoint = "TerminateSqlPlusService", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int Terminate();

        /// <summary>
        /// Like the other entry points, this one names the cdecl calling convention that the
        /// native library uses.
        /// </summary>
        [DllImport(OracleVSCommon.ORAVS_DLL, EntryPoint = "ExecuteSqlplusDesc", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int ExecuteDesc(
                IntPtr provider,	// IVsDataProvider pointer as an IntPtr
                string uname,
                string passwd,
                string dbAlias,
                int role,
                string scriptText,
                string connInfo,
                int inputCallback,
                int outputCallback,
                int descDepth,		// How deep to go in the describe depth
                int descIndent,	// How many spaces to indent the 2ndary output
                int descLineNum);	// Whether to print the output with Line numbers or not
    }
}
