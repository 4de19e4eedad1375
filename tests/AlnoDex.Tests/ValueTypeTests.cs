/*
 * Pins down the rules of the Oracle value types that the jobs depend on. For OracleDecimal these
 * are null propagation, ordering, truncation and string form. For dates, zoned time stamps and
 * intervals they are round trips through value contexts, binary forms and strings.
 */
using System;
using Oracle.DataAccess.Types;
using Xunit;

namespace AlnoDex.Tests
{
    /// <summary>
    /// The rules of the Oracle value types that the jobs rest on.
    /// </summary>
    public class ValueTypeTests
    {
        [Fact]
        public void OracleDecimalNullArithmeticAndCompare()
        {
            // 1536 bytes divided by 1024 gives exactly 1.5.
            OracleDecimal maxBytes = new OracleDecimal(1536);
            // TableSpaceQuotaDetails: -1 stays, anything else becomes kilobytes with its fraction.
            Assert.Equal(1.5m, (maxBytes == -1 ? maxBytes : maxBytes / 1024).Value);
            // Null absorbs arithmetic, throws when its Value is read, and compares below every
            // number, even -5.
            Assert.True((OracleDecimal.Null + 1).IsNull);
            Assert.Throws<OracleNullValueException>(() => OracleDecimal.Null.Value);
            Assert.True(OracleDecimal.Null < new OracleDecimal(-5));
            // ToInt32 truncates toward zero, so -3.9 gives -3, not -4.
            Assert.Equal(-3, new OracleDecimal(-3.9).ToInt32());
            Assert.Equal("1.5", new OracleDecimal(1.500m).ToString());
            // An unset OracleDecimal field therefore reads as null, not zero.
            Assert.True(default(OracleDecimal).IsNull);
        }

        [Fact]
        public void ValueContextsAndBinaryFormsRoundTrip()
        {
            Assert.Equal(-12.25m, new OracleDecimal(OracleDecimal.AllocValCtx("-12.25")).Value);
            DateTime dt = new DateTime(2026, 12, 14, 13, 5, 59);
            // The binary form of a date is a fixed seven-byte array, and the next line checks that
            // it rebuilds the same DateTime.
            Assert.Equal(new byte[] { 120, 126, 12, 14, 14, 6, 60 }, new OracleDate(dt).BinData);
            Assert.Equal(dt, new OracleDate(new OracleDate(dt).BinData).Value);
            OracleTimeStampTZ tz = new OracleTimeStampTZ(dt, TimeSpan.FromHours(2));
            Assert.Equal(tz, new OracleTimeStampTZ(tz.BinData));
            Assert.Equal(tz.Value, new OracleTimeStampTZ(tz.AllocValCtxFromCtx()).Value);
            // A negative day-to-second interval must survive ToString and parsing back unchanged.
            Assert.Equal(new OracleIntervalDS(new TimeSpan(-1, -2, -3, -4)), new OracleIntervalDS(new OracleIntervalDS(new TimeSpan(-1, -2, -3, -4)).ToString()));
            Assert.Equal(14L, new OracleIntervalYM(new OracleIntervalYM(14).AllocValCtxFromCtx()).Value);
        }
    }
}
