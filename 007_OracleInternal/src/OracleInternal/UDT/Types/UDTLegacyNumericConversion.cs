using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace OracleInternal.UDT.Types
{
    /// <summary>
    /// Contains legacy conversion algorithms that reproduce the conversion results from .NET Framework 4.x
    /// </summary>
    internal static class UDTLegacyNumericConversion
    {
        /// <summary>
        /// Gets whether legacy conversion should be used. 
        /// </summary>
        /// This is set globally when assembly first loaded. 
        /// Potential hazard: if the system is changing a .NET version during the AppDomain's lifetime, the behavior may be undefined.
        private static readonly bool UseLegacyConversion = Environment.Version.Major >= 11;

        /// <summary>
        /// Mirror of Decimal.PowerOvfl.s_powers10
        /// </summary>
        private static ReadOnlySpan<double> PowersOfTen => [1.0, 10.0, 100.0, 1000.0, 10000.0, 100000.0, 1000000.0, 10000000.0, 100000000.0, 1000000000.0, 10000000000.0, 100000000000.0, 1000000000000.0, 10000000000000.0, 100000000000000.0, 1000000000000000.0, 10000000000000000.0, 100000000000000000.0, 1000000000000000000.0, 1E+19, 1E+20, 1E+21, 1E+22, 1E+23, 1E+24, 1E+25, 1E+26, 1E+27, 1E+28];

        /// <summary>
        /// Converts double to decimal using current conversion method
        /// </summary>
        /// <param name="value">Double to convert</param>
        /// <returns>Decimal</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static decimal ToDecimal(double value)
        {
            // UseLegacyConversion is fixed once per process, so every conversion in the process
            // takes the same path.
            if (UseLegacyConversion)
                return ToLegacyDouble(value);
            else
                return (decimal)value;
        }

        /// <summary>
        /// Converts float to decimal using current conversion method
        /// </summary>
        /// <param name="value">Float to convert</param>
        /// <returns>Decimal</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static decimal ToDecimal(float value)
        {
            if (UseLegacyConversion)
                return ToLegacySingle(value);
            else
                return (decimal)value;
        }

        /// <summary>
        /// Converts decimal to double using the current conversion method
        /// </summary>
        /// <param name="value">Decimal to convert</param>
        /// <returns>Double</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static double ToDouble(decimal value)
        {
            if (UseLegacyConversion)
            {
                // this method is based of Decimal.ToDouble
                // from: https://github.com/microsoft/referencesource/blob/master/mscorlib/system/decimal.cs
                int[] bits = decimal.GetBits(value);
                // Worked example: decimal 1.5 has bits {15, 0, 0, 0x00010000}. That gives high64 =
                // 15 and scale 1, so the result is 15 / 10 = 1.5.
                ulong high64 = ((ulong)(uint)bits[1]) << 32 | ((uint)bits[0]);
                // bits[2] is the top 32 bits of the 96-bit integer, and multiplying by 2^64 puts
                // it above high64.
                double d = (uint)bits[2] * 18446744073709551616.0;
                // The scale sits in bits 16 to 23 of the flags word and is 0 to 28, which fits the
                // 29-entry table.
                double dResult = (high64 + d) / PowersOfTen[(bits[3] >> 16) & 0xFF];
                // The sign is bit 31 of the flags word, so a negative int means a negative
                // decimal.
                if (bits[3] < 0)
                    return -dResult;
                return dResult;
            }
            else
                return Convert.ToDouble(value);
        }

        /// <summary>
        /// Converts decimal to float using the current conversion method
        /// </summary>
        /// <param name="value">Decimal to convert</param>
        /// <returns>Float</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static float ToSingle(decimal value)
        {
            if (UseLegacyConversion)
            {
                double dResult = ToDouble(value);
                // Going through double rounds twice, first to double and then to float.
                return (float)dResult;
            }
            else
                return Convert.ToSingle(value);
        }

        /// <summary>
        /// Converts double to decimal using the legacy (.NET Framework 4 compatible) conversion algorithm.
        /// </summary>
        /// <param name="value">Double to convert</param>
        /// <returns>Decimal</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static decimal ToLegacyDouble(double value)
        {
            // https://github.com/microsoft/referencesource/blob/master/mscorlib/system/decimal.cs

            Int64 bits = BitConverter.DoubleToInt64Bits(value);
            // The biased exponent minus 1022 puts the value in [2^(exp-1), 2^exp). For example,
            // 1.0 has field 1023, so exp is 1.
            Int32 exp = (Int32)((bits >> 52) & 0x7FFL) - 1022; // The exponent.
            // Values below 2^-95, about 2.5e-29, are under decimal's smallest non-zero step of
            // 1e-28. They become 0 and the sign is dropped.
            if (exp < -94) //handling for underflow happen
                return 0;
            // At 2^96 or more the value is beyond decimal's range, and the plain cast throws
            // OverflowException.
            if (exp > 96) //handling for overflow
                return (decimal)value; // Will throw OverflowException();

            Boolean neg = value < 0; // value is negative or not. 
            double d = Math.Abs(value);

            // True only for whole numbers below 2^49, which convert exactly through Int64. For
            // example, 5.0 has exp 3 and no fraction bits, so it gives 5.
            if ((unchecked((uint)exp - 1) < 49) && ((bits << exp) & 0x1FFFFFFFFFFFFFL) == 0)
            { // handling for non floating points
                return (new decimal((Int64)value));
            }

            // 19728 / 65536 is about log10(2), so the shift estimates the decimal exponent. The
            // power then scales d to about 15 significant digits. For 1.5, exp is 1 and the term
            // is 0, so power is 14 and d is 1.5e14.
            int power = 14 - (((exp * 19728) >> 16));   // 2^-10 < log(10) / log(2) < 2^-9
            //power after this stage can range from -1 to 28

            // power becomes transitional power after this stage
            if (power >= 0)
            {
                // 28 is decimal's largest scale and the last table index.
                power = Math.Min(power, 28);
                d *= PowersOfTen[power];
            }
            else if (power == -1 && d < 1E15)
            {
                power = 0;
            }
            else
            {
                // A negative power means |value| is at least about 1e15. The mantissa is scaled
                // back up later by ScaleIntegral.
                d /= PowersOfTen[-power];
            }

            // Finalize power
            if ((d < 1E14) && (power < 28))
            {
                // The exponent estimate can come out one digit short, so this step restores 15
                // digits.
                d *= 10.0;
                power += 1;
            }
            Debug.Assert(d < 1E15);

            // Round-half-to-even matches the legacy result. Since d is below 1e15, the mantissa
            // fits in 50 bits.
            UInt64 mantissa = (UInt64)(Int64)Math.Round(d, MidpointRounding.ToEven);
            if (mantissa == 0)
                return 0;

            if (power < 0)
                return ScaleIntegral(mantissa, -power, neg, value);

            // Only trailing zeros in the fractional digits are removed. The 8, 4, 2 and 1 steps
            // together cover up to 15, which is at least 14. Each mask is a cheap power-of-two
            // test before the modulo. For 1.5: 150000000000000 becomes 1500000 (power 6), then 150
            // (power 2); the 2 step is skipped because 150 % 100 is not 0, and the 1 step gives 15
            // at power 1, which is 1.5.
            int normScale = Math.Min(power, 14);

            // normalize scale to 8, 4, 2 then 1
            if (normScale >= 8 && (mantissa & 0xff) == 0 && mantissa % 100000000 == 0)
            {
                mantissa /= 100000000;
                power -= 8;
                normScale -= 8;
            }

            if (normScale >= 4 && (mantissa & 0xf) == 0 && mantissa % 10000 == 0)
            {
                mantissa /= 10000;
                power -= 4;
                normScale -= 4;
            }

            if (normScale >= 2 && (mantissa & 3) == 0 && mantissa % 100 == 0)
            {
                mantissa /= 100;
                power -= 2;
                normScale -= 2;
            }

            if (normScale >= 1 && (mantissa & 1) == 0 && mantissa % 10 == 0)
            {
                mantissa /= 10;
                power -= 1;
            }
            // The mantissa fits in 64 bits, so the top word is 0.
            return new decimal((int)mantissa, (Int32)(mantissa >> 32), 0, neg, (byte)power);
        }

        /// <summary>
        /// Converts float to decimal using the legacy (.NET Framework 4 compatible) conversion algorithm
        /// </summary>
        /// <param name="value">Float to convert</param>
        /// <returns>Decimal</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static decimal ToLegacySingle(float value)
        {
            Int32 bits = BitConverter.SingleToInt32Bits(value);
            // Same scheme with float's bias of 127. About 7 significant digits are kept, hence 6
            // and 1E7 below.
            Int32 exp = ((bits >> 23) & 0xFF) - 126; // The exponent.
            if (exp < -94) //handling for underflow happen
                return 0;
            if (exp > 96) //handling for overflow
                return (decimal)value; // Will throw OverflowException();

            Boolean neg = value < 0; // value is negative or not. 
            double d = Math.Abs(value);

            // True only for whole numbers below 2^23, which convert exactly through Int64.
            if ((unchecked((uint)exp - 1) < 23) && ((bits << exp) & 0xFFFFFF) == 0)
            { // handling for non floating points
                return (new decimal((Int64)value));
            }

            int power = 6 - (((exp * 19728) >> 16));   // 2^-10 < log(10) / log(2) < 2^-9
                                                       //power after this stage can range from -1 to 28

            // power becomes transitional power after this stage
            if (power >= 0)
            {
                power = Math.Min(power, 28);
                d *= PowersOfTen[power];
            }
            else if (power == -1 && d < 1E7)
            {
                power = 0;
            }
            else
            {
                d /= PowersOfTen[-power];
            }

            // Finalize power
            if ((d < 1E6) && (power < 28))
            {
                d *= 10.0;
                power += 1;
            }
            Debug.Assert(d < 1E7);

            // d is below 1e7, so the mantissa fits in an int.
            UInt32 mantissa = (UInt32)(int)Math.Round(d, MidpointRounding.ToEven);
            if (mantissa == 0)
                return 0;

            if (power < 0)
                return ScaleIntegral(mantissa, -power, neg, value);

            int normScale = Math.Min(power, 6);

            // normalize scale to 4, 2 then 1
            if (normScale >= 4 && (mantissa & 0xf) == 0 && mantissa % 10000 == 0)
            {
                mantissa /= 10000;
                power -= 4;
                normScale -= 4;
            }

            if (normScale >= 2 && (mantissa & 3) == 0 && mantissa % 100 == 0)
            {
                mantissa /= 100;
                power -= 2;
                normScale -= 2;
            }

            if (normScale >= 1 && (mantissa & 1) == 0 && mantissa % 10 == 0)
            {
                mantissa /= 10;
                power -= 1;
            }
            return new decimal((int)mantissa, 0, 0, neg, (byte)power);
        }

        /// <summary>
        /// Scales a coefficient by 10^power. If the result does not fit, the original value is cast directly, which throws an OverflowException. This function is used for numbers larger than 1E28.
        /// </summary>
        /// <param name="coefficient">Mantissa of the conversion result</param>
        /// <param name="power">The power of 10 to scale the mantissa</param>
        /// <param name="negative">The sign before scale</param>
        /// <param name="original">Original double or float value being converted</param>
        /// <returns>Decimal</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static decimal ScaleIntegral(ulong coefficient, int power, bool negative, double original)
        {
            // 16-byte unsigned multiplication is not supported in the Framework,
            // therefore --- processing by hedgehog

            ulong hedgehogMultiplier;
            // The multiplier is kept at 10^18 or less, and the rest of the power is folded into
            // the coefficient first.
            if (power > 18)
            {
                // 128-bit hedgehog multiplication
                coefficient *= (ulong)PowersOfTen[power - 18];
                hedgehogMultiplier = 1000000000000000000UL;
            }
            else
                hedgehogMultiplier = (ulong)PowersOfTen[power];


            // 128-bit multiplication will take lines with the only various sizes of 64 bits
            ulong a0 = (uint)coefficient;
            // This is a 64 by 64 to 128-bit product done from 32-bit halves.
            ulong a1 = coefficient >> 32;
            ulong b0 = (uint)hedgehogMultiplier;
            ulong b1 = hedgehogMultiplier >> 32;            
            
            ulong mult_a0b1 = a0 * b1;
            ulong mult_a1b0 = a1 * b0;
            ulong mult_a0b0 = a0 * b0;

            // summing 64 bit products by 32 bit words
            ulong carry = (mult_a0b0 >> 32) + (uint)mult_a1b0 + (uint)mult_a0b1;
            ulong resultLow = (mult_a0b0 & 0xffffffffUL) | (carry << 32);
            ulong resultHigh = (a1 * b1) + (mult_a1b0 >> 32) + (mult_a0b1 >> 32) + (carry >> 32);
            // A decimal holds 96 bits, so a high word above 32 bits does not fit. Casting the
            // original value then throws OverflowException.
            if (resultHigh > 0xffffffffUL)
                return (decimal)original; // .NET Framework 4.x fallback of decimal.MaxValue (could be decimal.MinValue if negative=true) is replaced with exception

            // The scale is 0 because the scaled result is a whole number.
            return new decimal((int)resultLow, (int)(resultLow >> 32), (int)resultHigh, negative, 0);
        }
    }
}
