// Start of AlnoDex. It stands in for the database's external-procedure agent, which can't be had
// here: it describes the call's arguments as the agent does (types, directions, value contexts),
// has AlnoDex run the .NET stored procedures below, and prints what comes back.
using System;
using AlnoDex;
using Oracle.DataAccess.Types;

namespace AlnoDexExample
{
    /// <summary>
    /// The user's .NET stored procedures.
    /// </summary>
    public static class Procedures
    {
        /// <summary>
        /// Main calls Describe once with an INT argument and once with a DATE argument, one for
        /// each of these overloads.
        /// </summary>
        public static string Describe(int value) { return "int " + value; }
        public static string Describe(DateTime value) { return "date " + value.ToString("yyyy-MM-dd"); }

        /// <summary>
        /// Has no return value, so Main passes null for it and reads the two results from args[1]
        /// and args[2]. With total 7.5 this gives half 3.75 and text 'half of 7.5'.
        /// </summary>
        public static void Split(decimal total, out decimal half, out string text)
        {
            half = total / 2;
            text = "half of " + total;
        }

        /// <summary>
        /// Always throws. Main treats that exception as the expected outcome.
        /// </summary>
        public static int Fail(int value) { throw new InvalidOperationException("no value " + value); }
    }

    internal static class Program
    {
        private static int Main()
        {
            // Loads this program's own assembly, so the Procedures class above is the code that
            // runs.
            OracleAssembly assembly = new OracleAssembly();
            assembly.AssemblyFileName = typeof(Procedures).Assembly.Location;
            assembly.Load();

            Console.WriteLine(Call(assembly, "Describe", Ret(OracleMethodParamType.VARCHAR),
                In(OracleMethodParamType.INT, p => p.intParam = 42)).varcharParam);
            Console.WriteLine(Call(assembly, "Describe", Ret(OracleMethodParamType.VARCHAR),
                In(OracleMethodParamType.DATE, p => p.dateParam = new OracleDate(new DateTime(2026, 12, 14)).AllocValCtxFromCtx())).varcharParam);

            OracleMethodParameter[] args = {
                In(OracleMethodParamType.NUMBER, p => p.numberParam = OracleDecimal.AllocValCtx(7.5m)),
                Out(OracleMethodParamType.NUMBER),
                Out(OracleMethodParamType.VARCHAR) };
            Call(assembly, "Split", null, args);
            Console.WriteLine("Split: " + new OracleDecimal(args[1].numberParam) + ", " + args[2].varcharParam);

            try
            {
                // If this call does not throw, Main falls through to return 1, marking the run as
                // failed.
                Call(assembly, "Fail", Ret(OracleMethodParamType.INT), In(OracleMethodParamType.INT, p => p.intParam = 1));
            }
            catch (Exception)
            {
                // Reads the message and error number that the last Call stored in the static
                // fields, and prints the first two lines of the message.
                Console.WriteLine("Fail: error " + s_errorNumber + ": " + s_exceptionMessage.Split('\n')[0] + ": " + s_exceptionMessage.Split('\n')[1]);
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Overwritten by every Call, so these hold the outcome of the most recent call only.
        /// </summary>
        private static string s_exceptionMessage;
        private static int s_errorNumber;

        private static OracleMethodParameter Call(OracleAssembly assembly, string method, OracleMethodParameter retValue, params OracleMethodParameter[] args)
        {
            // The first argument is IntPtr.Zero. The return parameter comes back through ref, and
            // Call hands it to the caller, which reads its value field.
            assembly.OracleExecAssembly(IntPtr.Zero, typeof(Procedures).FullName, method, ref args, ref retValue,
                                        out s_exceptionMessage, out s_errorNumber);
            return retValue;
        }

        private static OracleMethodParameter In(OracleMethodParamType type, Action<OracleMethodParameter> setValue)
        {
            OracleMethodParameter p = new OracleMethodParameter();
            p.paramType = (int)type;
            p.paramDirection = (int)OracleMethodParamDirection.IN;
            // The caller's lambda sets the one value field that matches the type, e.g. intParam
            // for INT or numberParam for NUMBER.
            setValue(p);
            return p;
        }

        private static OracleMethodParameter Out(OracleMethodParamType type)
        {
            // OUT and return-value parameters carry only a type and a direction; their value
            // fields are left for the call to fill.
            OracleMethodParameter p = new OracleMethodParameter();
            p.paramType = (int)type;
            p.paramDirection = (int)OracleMethodParamDirection.OUT;
            return p;
        }

        private static OracleMethodParameter Ret(OracleMethodParamType type)
        {
            OracleMethodParameter p = new OracleMethodParameter();
            p.paramType = (int)type;
            p.paramDirection = (int)OracleMethodParamDirection.RETURNVALUE;
            return p;
        }
    }
}
