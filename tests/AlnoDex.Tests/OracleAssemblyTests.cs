/*
 * Drives OracleAssembly against the static methods of Procs. Each test builds
 * OracleMethodParameter records tagged with a type and a direction. Exec loads the test assembly
 * from disk and calls OracleExecAssembly with the class and method name. The test then reads the
 * converted values back from those same records. The tests cover choosing an overload by argument
 * type, converting IN, INOUT and OUT values, reporting an exception through the message and number
 * outputs, mapping intervals and null BFILEs, and the MissingMethodException thrown when no
 * overload fits.
 */
using System;
using System.Runtime.InteropServices;
using AlnoDex;
using Oracle.DataAccess.Types;
using Xunit;

namespace AlnoDex.Tests
{
    /// <summary>
    /// The .NET stored procedures the tests have AlnoDex call.
    /// </summary>
    public static class Procs
    {
        /// <summary>
        /// The two overloads take one parameter each, so only the type tag of the argument record
        /// can decide which one runs.
        /// </summary>
        public static string Describe(int value) { return "int " + value; }
        public static string Describe(DateTime value) { return "date " + value.ToString("yyyy-MM-dd"); }

        /// <summary>
        /// Takes one value of each direction. total is only read, note is read and written back,
        /// and half and when are only written. With a total of 7.5, the caller expects half to come
        /// back as 3.75 and note to gain a trailing "!".
        /// </summary>
        public static void Split(decimal total, ref string note, out decimal half, out DateTime when)
        {
            half = total / 2;
            note = note + "!";
            when = new DateTime(2026, 1, 2, 3, 4, 5);
        }

        /// <summary>
        /// Always throws, so the caller can check how the exception type and text reach the message
        /// and number outputs.
        /// </summary>
        public static int Fail(int value) { throw new InvalidOperationException("bad " + value); }

        public static string Months(byte months) { return "months " + months; }

        public static string Length(byte[] data) { return data == null ? "none" : "bytes " + data.Length; }
    }

    public class OracleAssemblyTests
    {
        /// <summary>
        /// Sets only the type and direction codes. Each test then fills the value field that
        /// matches the type itself.
        /// </summary>
        private static OracleMethodParameter Param(OracleMethodParamType type, OracleMethodParamDirection dir)
        {
            OracleMethodParameter p = new OracleMethodParameter();
            p.paramType = (int)type;
            p.paramDirection = (int)dir;
            return p;
        }

        private static OracleMethodParameter Exec(string method, OracleMethodParameter ret, OracleMethodParameter[] args,
                                                  out string message, out int number)
        {
            // Each call uses a fresh OracleAssembly loaded from the file that holds Procs, so no
            // state carries over between tests. args and ret are the same record objects the test
            // holds, which is how OUT values appear in the test's own variables. message and
            // number are the caller's out variables, so anything written before an exception stays
            // visible to the caller.
            OracleAssembly assembly = new OracleAssembly();
            assembly.AssemblyFileName = typeof(Procs).Assembly.Location;
            assembly.Load();
            assembly.OracleExecAssembly(IntPtr.Zero, typeof(Procs).FullName, method, ref args, ref ret, out message, out number);
            return ret;
        }

        [Fact]
        public void PicksTheOverloadThatFitsTheArgumentType()
        {
            string message; int number;
            OracleMethodParameter intArg = Param(OracleMethodParamType.INT, OracleMethodParamDirection.IN);
            intArg.intParam = 42;
            OracleMethodParameter dateArg = Param(OracleMethodParamType.DATE, OracleMethodParamDirection.IN);
            // The date travels as a value context allocated from an OracleDate, not as a DateTime,
            // and the DATE tag must still select Describe(DateTime).
            dateArg.dateParam = new OracleDate(new DateTime(2026, 12, 14)).AllocValCtxFromCtx();

            Assert.Equal("int 42", Exec("Describe", Param(OracleMethodParamType.VARCHAR, OracleMethodParamDirection.RETURNVALUE),
                                        new[] { intArg }, out message, out number).varcharParam);
            Assert.Equal("date 2026-12-14", Exec("Describe", Param(OracleMethodParamType.VARCHAR, OracleMethodParamDirection.RETURNVALUE),
                                                 new[] { dateArg }, out message, out number).varcharParam);
        }

        [Fact]
        public void ConvertsInAndOutValues()
        {
            string message; int number;
            OracleMethodParameter total = Param(OracleMethodParamType.NUMBER, OracleMethodParamDirection.IN);
            total.numberParam = OracleDecimal.AllocValCtx(7.5m);
            OracleMethodParameter note = Param(OracleMethodParamType.VARCHAR, OracleMethodParamDirection.INOUT);
            note.varcharParam = "hi";
            OracleMethodParameter half = Param(OracleMethodParamType.NUMBER, OracleMethodParamDirection.OUT);
            OracleMethodParameter when = Param(OracleMethodParamType.DATE, OracleMethodParamDirection.OUT);
            OracleMethodParameter[] args = { total, note, half, when };

            // A null return record is passed because Split returns nothing.
            Exec("Split", null, args, out message, out number);

            Assert.Equal(3.75m, new OracleDecimal(half.numberParam).Value);
            Assert.Equal("hi!", note.varcharParam);
            Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5), new OracleDate(when.dateParam).Value);
            // A paramNull of 0 marks the OUT number as holding a value rather than null.
            Assert.Equal(0, half.paramNull);
        }

        [Fact]
        public void ReturnsAThrownExceptionAsAnError()
        {
            // These are initialised because the lambda's out use does not count as definite
            // assignment for the asserts after it. The callee still writes these captured
            // variables before the exception escapes.
            string message = null; int number = 0;
            OracleMethodParameter arg = Param(OracleMethodParamType.INT, OracleMethodParamDirection.IN);
            arg.intParam = 3;

            Assert.ThrowsAny<Exception>(() =>
                Exec("Fail", Param(OracleMethodParamType.INT, OracleMethodParamDirection.RETURNVALUE), new[] { arg }, out message, out number));

            // The message begins with the exception type name, a newline, the exception text and
            // another newline. number must be the HRESULT that the runtime gives that exception
            // type.
            Assert.StartsWith("System.InvalidOperationException\nbad 3\n", message);
            Assert.Equal(Marshal.GetHRForException(new InvalidOperationException()), number);
        }

        [Fact]
        public void YearMonthIntervalGoesToAByteAsItsMonthCount()
        {
            string message; int number;
            OracleMethodParameter arg = Param(OracleMethodParamType.INTERVALYM, OracleMethodParamDirection.IN);
            // An INTERVALYM of 14 months must reach the byte parameter as the plain month count
            // 14.
            arg.intervalymParam = new OracleIntervalYM(14).AllocValCtxFromCtx();

            Assert.Equal("months 14", Exec("Months", Param(OracleMethodParamType.VARCHAR, OracleMethodParamDirection.RETURNVALUE),
                                           new[] { arg }, out message, out number).varcharParam);
        }

        [Fact]
        public void NullBFileGoesToAByteArrayAsNull()
        {
            string message; int number;
            OracleMethodParameter arg = Param(OracleMethodParamType.BFILE, OracleMethodParamDirection.IN);
            // Only the null flag is set, with no BFILE value. It must arrive as a null byte array,
            // which Length reports as "none".
            arg.paramNull = 1;

            Assert.Equal("none", Exec("Length", Param(OracleMethodParamType.VARCHAR, OracleMethodParamDirection.RETURNVALUE),
                                      new[] { arg }, out message, out number).varcharParam);
        }

        [Fact]
        public void NoFittingOverloadIsAMissingMethod()
        {
            string message; int number;
            // Neither Describe overload takes a BLOB, so the lookup must fail instead of falling
            // back to one of them.
            OracleMethodParameter arg = Param(OracleMethodParamType.BLOB, OracleMethodParamDirection.IN);

            Assert.Throws<MissingMethodException>(() =>
                Exec("Describe", Param(OracleMethodParamType.VARCHAR, OracleMethodParamDirection.RETURNVALUE), new[] { arg }, out message, out number));
        }
    }
}
