/*
 * Static debugging helpers that format messages with string.Format and pass them to
 * System.Diagnostics.Debug, whose calls are compiled only when DEBUG is defined. ThrowIf traces a
 * message, calls the stack-trace and break hooks, then throws OracleIntEx whenever its condition
 * is true, in every build. Hooks such as Init, EnterFxn, Indent, WriteStackTrace and OnException
 * have empty bodies.
 */
using System;
using System.Diagnostics;


namespace Oracle.VsDevTools
{
    public class OracleSVCDbg
    {
        public static void Init()
        {
        }

        public static void Assert(bool condition)
        {
            Debug.Assert(condition);
        }

        public static void Assert(bool condition, String text, params Object[] args)
        {
            // text is a composite format string filled from args, so literal braces in it must be
            // written doubled.
            Debug.Assert(condition, string.Format(text, args));
        }

        public static void Dispose()      
        {                      
        }

        /// <summary>
        /// Throw if condition fails
        /// </summary>
        /// <param name="condition">condition to fail on</param>
        public static void ThrowIf(bool condition)
        {
            // Delegates with OracleIntExType.GenericErr as the exception kind.
            ThrowIf(condition, OracleIntExType.GenericErr);
        }

        /// <summary>
        /// Throw if condition fails
        /// </summary>
        /// <param name="condition">condition to fail on</param>
        /// <param name="exType">which exception to throw</param>
        public static void ThrowIf(bool condition, OracleIntExType exType)
        {
            // A true condition is the failure case, as in ThrowIf(FAILED(hr)), where a failing
            // HRESULT leads to the throw below.
            if (condition == true)
            {
                WriteLineIf(true,"ThrowIf failed.");
                WriteStackTrace();
                Break();
                throw new OracleIntEx(exType);
            }
        }

        //
        // Stub method to break into the debugger. (For future use)
        //
        public static void Break()
        {
        }

        public static void EnterFxn()
        {
        }

        public static void ExitFxn()
        {
        }

        public static void Indent()
        {
        }

        public static void Unindent()
        {
        }

        public static void WriteLineIf(bool condition, String s, params Object[] args)
        {
            Debug.WriteLineIf(condition, string.Format(s, args));
        }

        public static void WriteLine()
        {
        }

        public static void WriteLine(String s, params Object[] args)
        {
            Debug.WriteLine(string.Format(s, args));
        }

        public static void WriteLine(Exception ex)
        {
            Debug.WriteLine(ex.ToString());
        }

        public static void WriteLine(Object o)
        {
            // o must not be null, since ToString is called on it directly.
            Debug.WriteLine(o.ToString());
        }

        public static void WriteLineIf(bool condition, System.Exception ex)
        {
            Debug.WriteLineIf(condition, ex.ToString());
        }

        public static void OnException(Exception ex)
        {
        }

        private static void WriteStackTrace(StackTrace stackTrace)
        {
        }

        public static void WriteStackTrace()
        {
        }
    } // OracleSVCDbg
} // Oracle.VsDevTools
