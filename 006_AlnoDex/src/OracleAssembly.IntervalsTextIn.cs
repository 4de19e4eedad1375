/*
 * Converts one parameter record (OracleMethodParameter) holding an Oracle TIMESTAMP WITH LOCAL
 * TIME ZONE, INTERVAL DAY TO SECOND, INTERVAL YEAR TO MONTH, character or raw value into the
 * object that a .NET method parameter of type methodParamType expects, with one private converter
 * per Oracle source kind. Each converter reads the record's direction and null flag, then walks an
 * if/else chain of CLRType entries, tested in pairs, until one equals the target type. If no entry
 * matches, it raises InvalidCastException carrying the type's full name. The chains share one set
 * of rules: value-type targets get a zero or minimum placeholder for OUT and throw
 * ArgumentNullException for a null input, while nullable, array and string targets are left null,
 * and ODP.NET struct targets get a null-like struct value. The converters share no state beyond
 * the trace level read from OraClrTrace, and each brackets its work with ENTRY and EXIT trace
 * lines that are written only when tracing is on.
 */
using System;
using System.Runtime.InteropServices;

using OraClr = Oracle.DataAccess.Client;
using DDTypes = Oracle.DataAccess.Types;
using DateTime = System.DateTime;
using Exception = System.Exception;
using TimeSpan = System.TimeSpan;

namespace AlnoDex
{
    internal partial class OracleAssembly:MarshalByRefObject
    {
        #region INTERNAL NON-SCALAR

        /// <summary>
        /// ConvertTimestampLTZ() - this method converts the TimestampLTZ param to the 
        /// method param type and returns the converted value
        /// </summary>
        private object ConvertTimestampLTZ(OracleMethodParameter oracleParam, Type methodParamType)
        {
            // Testing the trace level before building the message array means the ENTRY and EXIT
            // traces allocate nothing when tracing is off. An exception thrown further down skips
            // the EXIT trace, so an ENTRY line with no matching EXIT line marks a conversion that
            // threw.
            if (OraClrTrace.m_TraceLevel != 0)
            {
                OraClrTrace.Trace(1u, new String[] { " (ENTRY) OracleAssembly::ConvertTimestampLTZ()\n" });
            }

            // Variable to store converted value
            object convertedValue = null;

            // The record stores the direction as a raw number. It is cast once here so every
            // branch below compares it against the named enum values.
            OracleMethodParamDirection paramDirection = (OracleMethodParamDirection)oracleParam.paramDirection;

            // Targets are tested in a fixed order and the first match wins. Each test accepts two
            // CLRType entries, so both forms of a parameter type share one branch. A type with no
            // branch in this chain, such as Int32, falls through to the InvalidCastException at
            // the end.
            if (methodParamType.Equals(CLRType.SysArrChar) || methodParamType.Equals(CLRType.SysRefArrChar))
            {
                // For char-array targets nothing is built for OUT or for a null input, so the
                // method receives the initial null.
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    // Every branch builds its OracleTimeStampLTZ from the record's
                    // timestampltzParam field only after the direction and null checks pass, so
                    // the field is never read for an OUT parameter or a null input.
                    DDTypes.OracleTimeStampLTZ timestampLTZ =
                        new DDTypes.OracleTimeStampLTZ(oracleParam.timestampltzParam);
                    // The characters are the same text the string branch returns from ToString(),
                    // split into a char array.
                    convertedValue = timestampLTZ.ToString().ToCharArray();
                }
            }

            else if (methodParamType.Equals(CLRType.SysArrByte) || methodParamType.Equals(CLRType.SysRefArrByte))
            {
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    DDTypes.OracleTimeStampLTZ timestampLTZ =
                        new DDTypes.OracleTimeStampLTZ(oracleParam.timestampltzParam);
                    // BinData is the byte form ODP.NET exposes for the timestamp, not its text, so
                    // a byte[] target receives the encoded value rather than characters.
                    convertedValue = timestampLTZ.BinData;
                }
            }

            else if (methodParamType.Equals(CLRType.SysString) || methodParamType.Equals(CLRType.SysRefString))
            {
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    DDTypes.OracleTimeStampLTZ timestampLTZ =
                        new DDTypes.OracleTimeStampLTZ(oracleParam.timestampltzParam);
                    convertedValue = timestampLTZ.ToString();
                }
            }

            else if (methodParamType.Equals(CLRType.SysDateTime) || methodParamType.Equals(CLRType.SysRefDateTime))
            {

                // DateTime is a value type and cannot hold null, so an OUT parameter is seeded
                // with DateTime.MinValue as a placeholder.
                if (paramDirection == OracleMethodParamDirection.OUT)
                {
                    convertedValue = DateTime.MinValue;
                }
                else
                {
                    // A null IN or INOUT value has no DateTime form and is rejected instead of
                    // being mapped to MinValue. Only a flag of exactly 1 throws here, whereas the
                    // guarded branches convert only when the flag is 0.
                    if (oracleParam.paramNull == 1)
                    {
                        throw new ArgumentNullException();
                    }
                    DDTypes.OracleTimeStampLTZ timestampLTZ =
                        new DDTypes.OracleTimeStampLTZ(oracleParam.timestampltzParam);
                    // Value gives the timestamp as a System.DateTime, which is boxed into the
                    // returned object.
                    convertedValue = timestampLTZ.Value;
                }
            }

            else if (methodParamType.Equals(CLRType.SysNullableDateTime) ||
                     methodParamType.Equals(CLRType.SysRefNullableDateTime))
            {
                // DateTime? targets take the null route instead of throwing. For OUT or a null
                // input the method receives null; otherwise it receives the same DateTime as the
                // plain branch.
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    DDTypes.OracleTimeStampLTZ timestampLTZ =
                        new DDTypes.OracleTimeStampLTZ(oracleParam.timestampltzParam);
                    convertedValue = timestampLTZ.Value;
                }
            }

            else if (methodParamType.Equals(CLRType.OraString) || methodParamType.Equals(CLRType.OraRefString))
            {
                // ODP.NET struct targets never receive a CLR null. OUT and null inputs both map to
                // the struct's own Null value, which the method can test with IsNull.
                if (paramDirection == OracleMethodParamDirection.OUT || oracleParam.paramNull == 1)
                {
                    convertedValue = DDTypes.OracleString.Null;
                }
                else
                {
                    DDTypes.OracleTimeStampLTZ timestampLTZ =
                                   new DDTypes.OracleTimeStampLTZ(oracleParam.timestampltzParam);
                    // The OracleString wraps the ToString() text, so it carries the same
                    // characters that the System.String branch returns.
                    convertedValue = new DDTypes.OracleString(timestampLTZ.ToString());
                }
            }

            else if (methodParamType.Equals(CLRType.OraDate) || methodParamType.Equals(CLRType.OraRefDate))
            {
                if (paramDirection == OracleMethodParamDirection.OUT || oracleParam.paramNull == 1)
                {
                    convertedValue = DDTypes.OracleDate.Null;
                }
                else
                {
                    DDTypes.OracleTimeStampLTZ timestampLTZ =
                                   new DDTypes.OracleTimeStampLTZ(oracleParam.timestampltzParam);
                    // Conversion to the other Oracle date-time structs is delegated to
                    // OracleTimeStampLTZ's own methods, so precision and time-zone handling are
                    // those of ODP.NET.
                    convertedValue = timestampLTZ.ToOracleDate();
                }
            }

            else if (methodParamType.Equals(CLRType.OraTimeStamp) || methodParamType.Equals(CLRType.OraRefTimeStamp))
            {
                if (paramDirection == OracleMethodParamDirection.OUT || oracleParam.paramNull == 1)
                {
                    convertedValue = DDTypes.OracleTimeStamp.Null;
                }
                else
                {
                    DDTypes.OracleTimeStampLTZ timestampLTZ =
                                   new DDTypes.OracleTimeStampLTZ(oracleParam.timestampltzParam);
                    convertedValue = timestampLTZ.ToOracleTimeStamp();
                }
            }

            else if (methodParamType.Equals(CLRType.OraTimeStampTZ) || methodParamType.Equals(CLRType.OraRefTimeStampTZ))
            {
                if (paramDirection == OracleMethodParamDirection.OUT || oracleParam.paramNull == 1)
                {
                    convertedValue = DDTypes.OracleTimeStampTZ.Null;
                }
                else
                {
                    DDTypes.OracleTimeStampLTZ timestampLTZ =
                                   new DDTypes.OracleTimeStampLTZ(oracleParam.timestampltzParam);
                    convertedValue = timestampLTZ.ToOracleTimeStampTZ();
                }
            }

            else if (methodParamType.Equals(CLRType.OraTimeStampLTZ) ||
                     methodParamType.Equals(CLRType.OraRefTimeStampLTZ))
            {
                if (paramDirection == OracleMethodParamDirection.OUT || oracleParam.paramNull == 1)
                {
                    convertedValue = DDTypes.OracleTimeStampLTZ.Null;
                }
                else
                {
                    // When the target is OracleTimeStampLTZ itself, the record's value is wrapped
                    // with no further conversion.
                    convertedValue = new DDTypes.OracleTimeStampLTZ(oracleParam.timestampltzParam);
                }
            }
            else
            {
                // FullName puts the unmatched target type into the exception message. Because this
                // throw comes before the EXIT trace, nothing is returned.
                throw new InvalidCastException(methodParamType.FullName);
            }

            if (OraClrTrace.m_TraceLevel != 0)
            {
                OraClrTrace.Trace(1u, new String[] { " (EXIT) OracleAssembly::ConvertTimestampLTZ()\n" });
            }

            // For nullable, array and string targets, OUT and null input both produce null, so the
            // returned value alone does not tell those two cases apart.
            return convertedValue;
        }

        /// <summary>
        /// ConvertIntervalDS() - this method converts the IntervalDS param to the
        /// method param type and returns the converted value
        /// </summary>
        private object ConvertIntervalDS(OracleMethodParameter oracleParam, Type methodParamType)
        {
            // Follows the same shape as ConvertTimestampLTZ, reading the record's intervaldsParam
            // field. TimeSpan takes the place of DateTime as the plain CLR target, and char
            // targets are added.
            if (OraClrTrace.m_TraceLevel != 0)
            {
                OraClrTrace.Trace(1u, new String[] { " (ENTRY) OracleAssembly::ConvertIntervalDS()\n" });
            }

            // Variable to store converted value
            object convertedValue = null;

            OracleMethodParamDirection paramDirection = (OracleMethodParamDirection)oracleParam.paramDirection;

            if (methodParamType.Equals(CLRType.SysChar) || methodParamType.Equals(CLRType.SysRefChar))
            {

                // char cannot be null, so an OUT char parameter is seeded with '\0'.
                if (paramDirection == OracleMethodParamDirection.OUT)
                {
                    convertedValue = '\0';
                }
                else
                {
                    // A null IN or INOUT value throws here instead of producing '\0', which would
                    // look the same as the OUT placeholder.
                    if (oracleParam.paramNull == 1)
                    {
                        throw new ArgumentNullException();
                    }
                    DDTypes.OracleIntervalDS intervalDS =
                                   new DDTypes.OracleIntervalDS(oracleParam.intervaldsParam);
                    // Convert.ToChar(string) accepts only a string of exactly one character and
                    // throws FormatException for any other length. The interval's text must
                    // therefore be a single character for this branch to return.
                    convertedValue = Convert.ToChar(intervalDS.ToString());
                }
            }

            else if (methodParamType.Equals(CLRType.SysNullableChar) ||
                     methodParamType.Equals(CLRType.SysRefNullableChar))
            {
                // char? targets stay null for OUT or a null input. Otherwise they go through the
                // same one-character rule as the plain char branch.
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    DDTypes.OracleIntervalDS intervalDS =
                                   new DDTypes.OracleIntervalDS(oracleParam.intervaldsParam);
                    convertedValue = Convert.ToChar(intervalDS.ToString());
                }
            }

            else if (methodParamType.Equals(CLRType.SysArrChar) || methodParamType.Equals(CLRType.SysRefArrChar))
            {
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    DDTypes.OracleIntervalDS intervalDS =
                                   new DDTypes.OracleIntervalDS(oracleParam.intervaldsParam);
                    // The char array holds every character of the interval's text, so unlike the
                    // char branches its length is not limited to one.
                    convertedValue = intervalDS.ToString().ToCharArray();
                }
            }

            else if (methodParamType.Equals(CLRType.SysArrByte) || methodParamType.Equals(CLRType.SysRefArrByte))
            {
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    DDTypes.OracleIntervalDS intervalDS =
                                   new DDTypes.OracleIntervalDS(oracleParam.intervaldsParam);
                    // BinData is the byte form ODP.NET exposes for the interval, not its text.
                    convertedValue = intervalDS.BinData;
                }
            }

            else if (methodParamType.Equals(CLRType.SysString) || methodParamType.Equals(CLRType.SysRefString))
            {
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    DDTypes.OracleIntervalDS intervalDS =
                                   new DDTypes.OracleIntervalDS(oracleParam.intervaldsParam);
                    convertedValue = intervalDS.ToString();
                }
            }

            else if (methodParamType.Equals(CLRType.SysTimeSpan) || methodParamType.Equals(CLRType.SysRefTimeSpan))
            {

                if (paramDirection == OracleMethodParamDirection.OUT)
                {
                    // TimeSpan.Zero is the OUT placeholder because TimeSpan, like DateTime, cannot
                    // be null.
                    convertedValue = TimeSpan.Zero;
                }
                else
                {
                    if (oracleParam.paramNull == 1)
                    {
                        throw new ArgumentNullException();
                    }
                    DDTypes.OracleIntervalDS intervalDS = new DDTypes.OracleIntervalDS(oracleParam.intervaldsParam);
                    // Value gives the interval as a TimeSpan. For example, an interval of 1 day 2
                    // hours becomes a TimeSpan whose TotalHours is 26.
                    convertedValue = intervalDS.Value;
                }
            }

            else if (methodParamType.Equals(CLRType.SysNullableTimeSpan) ||
                     methodParamType.Equals(CLRType.SysRefNullableTimeSpan))
            {
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    DDTypes.OracleIntervalDS intervalDS = new DDTypes.OracleIntervalDS(oracleParam.intervaldsParam);
                    // A TimeSpan? target receives the same value as the plain branch, or stays
                    // null for OUT or a null input.
                    convertedValue = intervalDS.Value;
                }
            }

            else if (methodParamType.Equals(CLRType.OraString) || methodParamType.Equals(CLRType.OraRefString))
            {
                // Unlike the other chains, the null test here applies only to IN and INOUT. OUT
                // always yields OracleString.Null, and a null flag paired with any other direction
                // value falls to the else branch and converts the field.
                if (paramDirection == OracleMethodParamDirection.OUT ||
                    ((paramDirection == OracleMethodParamDirection.IN ||
                     paramDirection == OracleMethodParamDirection.INOUT) &&
                     oracleParam.paramNull == 1))
                {
                    convertedValue = DDTypes.OracleString.Null;
                }
                else
                {
                    DDTypes.OracleIntervalDS intervalDS = new DDTypes.OracleIntervalDS(oracleParam.intervaldsParam);
                    // The OracleString wraps the interval's ToString() text, the same characters
                    // the System.String branch returns.
                    convertedValue = new DDTypes.OracleString(intervalDS.ToString());
                }
            }

            else if (methodParamType.Equals(CLRType.OraIntervalDS) || methodParamType.Equals(CLRType.OraRefIntervalDS))
            {
                // The null test follows the same IN/INOUT-only rule as the OracleString branch
                // above.
                if (paramDirection == OracleMethodParamDirection.OUT ||
                    ((paramDirection == OracleMethodParamDirection.IN ||
                     paramDirection == OracleMethodParamDirection.INOUT) &&
                     oracleParam.paramNull == 1))
                {
                    convertedValue = DDTypes.OracleIntervalDS.Null;
                }
                else
                {
                    // An OracleIntervalDS target receives the record's value wrapped directly,
                    // with no conversion.
                    convertedValue = new DDTypes.OracleIntervalDS(oracleParam.intervaldsParam);
                }
            }
            else
            {
                // Only the target types listed in this chain are accepted for a day-to-second
                // interval; Int32 or DateTime, for example, end here.
                throw new InvalidCastException(methodParamType.FullName);
            }

            if (OraClrTrace.m_TraceLevel != 0)
            {
                OraClrTrace.Trace(1u, new String[] { " (EXIT) OracleAssembly::ConvertIntervalDS()\n" });
            }

            return convertedValue;
        }

        /// <summary>
        /// ConvertIntervalYM() - this method converts the IntervalYM param to the
        /// method param type and returns the converted value
        /// </summary>
        private object ConvertIntervalYM(OracleMethodParameter oracleParam, Type methodParamType)
        {
            // Maps the record's intervalymParam field. Besides text, bytes and the ODP.NET types,
            // this chain also offers integer and byte targets, because the interval's Value is a
            // whole count of months.
            if (OraClrTrace.m_TraceLevel != 0)
            {
                OraClrTrace.Trace(1u, new String[] { " (ENTRY) OracleAssembly::ConvertIntervalYM()\n" });
            }

            // Variable to store converted value
            object convertedValue = null;

            OracleMethodParamDirection paramDirection = (OracleMethodParamDirection)oracleParam.paramDirection;

            if (methodParamType.Equals(CLRType.SysInt16) || methodParamType.Equals(CLRType.SysRefInt16))
            {

                if (paramDirection == OracleMethodParamDirection.OUT)
                {
                    // The cast boxes a short, so the object matches an Int16 target; an uncast 0
                    // would box as Int32.
                    convertedValue = (Int16)0;
                }
                else
                {
                    if (oracleParam.paramNull == 1)
                    {
                        throw new ArgumentNullException();
                    }
                    DDTypes.OracleIntervalYM intervalYM =
                                   new DDTypes.OracleIntervalYM(oracleParam.intervalymParam);
                    // Convert.ToInt16 narrows the month count. For example, 2 years 3 months gives
                    // Value 27 and the short 27, while a count above 32767 or below -32768 throws
                    // OverflowException.
                    convertedValue = Convert.ToInt16(intervalYM.Value);
                }
            }

            else if (methodParamType.Equals(CLRType.SysNullableInt16) ||
                     methodParamType.Equals(CLRType.SysRefNullableInt16))
            {
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    DDTypes.OracleIntervalYM intervalYM =
                                   new DDTypes.OracleIntervalYM(oracleParam.intervalymParam);
                    // A null or OUT parameter leaves the Int16? target null; otherwise it gets the
                    // same narrowed count as the plain Int16 branch.
                    convertedValue = Convert.ToInt16(intervalYM.Value);
                }
            }

            else if (methodParamType.Equals(CLRType.SysInt32) || methodParamType.Equals(CLRType.SysRefInt32))
            {

                if (paramDirection == OracleMethodParamDirection.OUT)
                {
                    // The literal 0 already boxes as Int32, matching the target without a cast.
                    convertedValue = 0;
                }
                else
                {
                    if (oracleParam.paramNull == 1)
                    {
                        throw new ArgumentNullException();
                    }
                    DDTypes.OracleIntervalYM intervalYM =
                                   new DDTypes.OracleIntervalYM(oracleParam.intervalymParam);
                    // Convert.ToInt32 narrows the Int64 month count and throws OverflowException
                    // only for counts beyond the Int32 range.
                    convertedValue = Convert.ToInt32(intervalYM.Value);
                }
            }

            else if (methodParamType.Equals(CLRType.SysNullableInt32) ||
                     methodParamType.Equals(CLRType.SysRefNullableInt32))
            {
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    DDTypes.OracleIntervalYM intervalYM =
                                   new DDTypes.OracleIntervalYM(oracleParam.intervalymParam);
                    convertedValue = Convert.ToInt32(intervalYM.Value);
                }
            }

            else if (methodParamType.Equals(CLRType.SysInt64) || methodParamType.Equals(CLRType.SysRefInt64))
            {
                if (paramDirection == OracleMethodParamDirection.OUT)
                {
                    // The cast makes the placeholder box as a long rather than an int.
                    convertedValue = (Int64)0;
                }
                else
                {
                    if (oracleParam.paramNull == 1)
                    {
                        throw new ArgumentNullException();
                    }
                    DDTypes.OracleIntervalYM intervalYM =
                                   new DDTypes.OracleIntervalYM(oracleParam.intervalymParam);
                    // Value is already Int64, so it is returned unconverted. For example, 1 year 6
                    // months gives 18.
                    convertedValue = intervalYM.Value;
                }
            }

            else if (methodParamType.Equals(CLRType.SysNullableInt64) ||
                     methodParamType.Equals(CLRType.SysRefNullableInt64))
            {
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    DDTypes.OracleIntervalYM intervalYM =
                                   new DDTypes.OracleIntervalYM(oracleParam.intervalymParam);
                    convertedValue = intervalYM.Value;
                }
            }

            else if (methodParamType.Equals(CLRType.SysChar) || methodParamType.Equals(CLRType.SysRefChar))
            {

                // char cannot be null, so an OUT char parameter is seeded with '\0'.
                if (paramDirection == OracleMethodParamDirection.OUT)
                {
                    convertedValue = '\0';
                }
                else
                {
                    if (oracleParam.paramNull == 1)
                    {
                        throw new ArgumentNullException();
                    }
                    DDTypes.OracleIntervalYM intervalYM =
                                   new DDTypes.OracleIntervalYM(oracleParam.intervalymParam);
                    // Convert.ToChar(string) succeeds only when the interval's text is exactly one
                    // character and throws FormatException otherwise.
                    convertedValue = Convert.ToChar(intervalYM.ToString());
                }
            }

            else if (methodParamType.Equals(CLRType.SysNullableChar) ||
                     methodParamType.Equals(CLRType.SysRefNullableChar))
            {
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    DDTypes.OracleIntervalYM intervalYM =
                                   new DDTypes.OracleIntervalYM(oracleParam.intervalymParam);
                    convertedValue = Convert.ToChar(intervalYM.ToString());
                }
            }

            else if (methodParamType.Equals(CLRType.SysArrChar) || methodParamType.Equals(CLRType.SysRefArrChar))
            {
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    DDTypes.OracleIntervalYM intervalYM =
                                   new DDTypes.OracleIntervalYM(oracleParam.intervalymParam);
                    // The char array carries every character of the interval's ToString() text.
                    convertedValue = intervalYM.ToString().ToCharArray();
                }
            }

            else if (methodParamType.Equals(CLRType.SysByte) || methodParamType.Equals(CLRType.SysRefByte))
            {
                if (paramDirection == OracleMethodParamDirection.OUT)
                {
                    // The cast boxes a byte so the placeholder matches the Byte target.
                    convertedValue = (byte)0;
                }
                else
                {
                    if (oracleParam.paramNull == 1)
                    {
                        throw new ArgumentNullException();
                    }
                    DDTypes.OracleIntervalYM intervalYM =
                                   new DDTypes.OracleIntervalYM(oracleParam.intervalymParam);
                    // Value is the interval expressed as a count of months. A count outside the
                    // 0..255 range makes Convert.ToByte throw OverflowException.
                    convertedValue = Convert.ToByte(intervalYM.Value);
                }
            }

            else if (methodParamType.Equals(CLRType.SysNullableByte) ||
                     methodParamType.Equals(CLRType.SysRefNullableByte))
            {
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    DDTypes.OracleIntervalYM intervalYM =
                                   new DDTypes.OracleIntervalYM(oracleParam.intervalymParam);
                    // This applies the same month-count narrowing and overflow rule as the plain
                    // Byte branch, but leaves the Byte? null for OUT or a null input instead of
                    // throwing.
                    convertedValue = Convert.ToByte(intervalYM.Value);
                }
            }

            else if (methodParamType.Equals(CLRType.SysArrByte) || methodParamType.Equals(CLRType.SysRefArrByte))
            {
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    DDTypes.OracleIntervalYM intervalYM =
                                   new DDTypes.OracleIntervalYM(oracleParam.intervalymParam);
                    // BinData is the byte form ODP.NET exposes for the interval, not its month
                    // count or its text.
                    convertedValue = intervalYM.BinData;
                }
            }

            else if (methodParamType.Equals(CLRType.SysString) || methodParamType.Equals(CLRType.SysRefString))
            {
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    DDTypes.OracleIntervalYM intervalYM =
                                   new DDTypes.OracleIntervalYM(oracleParam.intervalymParam);
                    convertedValue = intervalYM.ToString();
                }
            }

            else if (methodParamType.Equals(CLRType.OraString) || methodParamType.Equals(CLRType.OraRefString))
            {
                // OUT and null inputs map to OracleString.Null, using the plain OUT-or-null test
                // rather than the IN/INOUT form in ConvertIntervalDS.
                if (paramDirection == OracleMethodParamDirection.OUT || oracleParam.paramNull == 1)
                {
                    convertedValue = DDTypes.OracleString.Null;
                }
                else
                {
                    DDTypes.OracleIntervalYM intervalYM =
                                   new DDTypes.OracleIntervalYM(oracleParam.intervalymParam);
                    // The OracleString wraps the same text the System.String branch returns.
                    convertedValue = new DDTypes.OracleString(intervalYM.ToString());
                }
            }

            else if (methodParamType.Equals(CLRType.OraIntervalYM) || methodParamType.Equals(CLRType.OraRefIntervalYM))
            {
                if (paramDirection == OracleMethodParamDirection.OUT || oracleParam.paramNull == 1)
                {
                    convertedValue = DDTypes.OracleIntervalYM.Null;
                }
                else
                {
                    // An OracleIntervalYM target receives the record's value wrapped directly.
                    convertedValue = new DDTypes.OracleIntervalYM(oracleParam.intervalymParam);
                }
            }
            else
            {
                // Targets outside this chain, such as TimeSpan or the unsigned integers, are
                // rejected with the type's full name.
                throw new InvalidCastException(methodParamType.FullName);
            }

            if (OraClrTrace.m_TraceLevel != 0)
            {
                OraClrTrace.Trace(1u, new String[] { " (EXIT) OracleAssembly::ConvertIntervalYM()\n" });
            }
            return convertedValue;
        }
        #endregion

        #region INTERNAL SCALAR

        /// <summary>
        /// ConvertString() - this method converts the input param to appropriate 
        /// C# scalar type and returns the converted value
        /// </summary>
        private object ConvertString(OracleMethodParameter oracleParam, Type methodParamType)
        {
            // Reads the text from whichever field matches the record's Oracle character type, then
            // parses it into the requested CLR type with System.Convert. Convert's numeric and
            // date parsing use the current culture.
            if (OraClrTrace.m_TraceLevel != 0)
            {
                OraClrTrace.Trace(1u, new String[] { " (ENTRY) OracleAssembly::ConvertString()\n" });
            }

            // Variable to store converted value
            object convertedValue = null;

            OracleMethodParamDirection paramDirection = (OracleMethodParamDirection)oracleParam.paramDirection;
            // Get the input string based on the input param type
            String strOracleParam = null;
            // The source field is chosen before the target is examined. A record whose type is not
            // one of the five character kinds therefore fails with NotSupportedException, even
            // when the target type would be accepted.
            switch ((OracleMethodParamType)oracleParam.paramType)
            {
                case OracleMethodParamType.CHAR:
                    strOracleParam = oracleParam.charParam;
                    break;

                case OracleMethodParamType.NCHAR:
                    strOracleParam = oracleParam.ncharParam;
                    break;

                case OracleMethodParamType.VARCHAR:
                    strOracleParam = oracleParam.varcharParam;
                    break;

                case OracleMethodParamType.NVARCHAR:
                    strOracleParam = oracleParam.nvarcharParam;
                    break;

                case OracleMethodParamType.LONG:
                    strOracleParam = oracleParam.longParam;
                    break;

                default:
                    throw new NotSupportedException();
            }

            // Perform method arg type conversion as needed 
            if (methodParamType.Equals(CLRType.SysChar) || methodParamType.Equals(CLRType.SysRefChar))
            {
                if (paramDirection == OracleMethodParamDirection.OUT)
                {
                    // char cannot be null, so '\0' seeds an OUT char parameter.
                    convertedValue = '\0';
                }
                else
                {
                    if (oracleParam.paramNull == 1)
                    {
                        throw new ArgumentNullException();
                    }
                    // Convert.ToChar(string) needs exactly one character. For example, "A" gives
                    // 'A', while "AB" or an empty string throws FormatException.
                    convertedValue = Convert.ToChar(strOracleParam);
                }
            }
            else if (methodParamType.Equals(CLRType.SysNullableChar) ||
                     methodParamType.Equals(CLRType.SysRefNullableChar))
            {
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    // A char? target is left null for OUT or a null input; otherwise the same
                    // one-character rule applies.
                    convertedValue = Convert.ToChar(strOracleParam);
                }
            }

            else if (methodParamType.Equals(CLRType.SysByte) || methodParamType.Equals(CLRType.SysRefByte))
            {
                if (paramDirection == OracleMethodParamDirection.OUT)
                {
                    convertedValue = (byte)0;
                }
                else
                {
                    if (oracleParam.paramNull == 1)
                    {
                        throw new ArgumentNullException();
                    }
                    // Convert.ToByte parses decimal text. For example, "200" gives 200, "300"
                    // throws OverflowException and "x" throws FormatException.
                    convertedValue = Convert.ToByte(strOracleParam);
                }
            }

            else if (methodParamType.Equals(CLRType.SysNullableByte) ||
                     methodParamType.Equals(CLRType.SysRefNullableByte))
            {
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    convertedValue = Convert.ToByte(strOracleParam);
                }
            }

            else if (methodParamType.Equals(CLRType.SysSByte) || methodParamType.Equals(CLRType.SysRefSByte))
            {
                if (paramDirection == OracleMethodParamDirection.OUT)
                {
                    // The cast boxes an sbyte. Parsing below accepts only -128 to 127, so "-5"
                    // gives -5 and "200" overflows.
                    convertedValue = (sbyte)0;
                }
                else
                {
                    if (oracleParam.paramNull == 1)
                    {
                        throw new ArgumentNullException();
                    }
                    convertedValue = Convert.ToSByte(strOracleParam);
                }
            }

            else if (methodParamType.Equals(CLRType.SysNullableSByte) ||
                     methodParamType.Equals(CLRType.SysRefNullableSByte))
            {
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    convertedValue = Convert.ToSByte(strOracleParam);
                }
            }

            else if (methodParamType.Equals(CLRType.SysArrChar) || methodParamType.Equals(CLRType.SysRefArrChar))
            {
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    // The whole string becomes the array. For example, "abc" yields three chars,
                    // with no length limit as in the char branch.
                    convertedValue = strOracleParam.ToCharArray();
                }
            }

            else if (methodParamType.Equals(CLRType.SysInt16) || methodParamType.Equals(CLRType.SysRefInt16))
            {
                if (paramDirection == OracleMethodParamDirection.OUT)
                {
                    // The cast boxes a short so the placeholder matches Int16. For example,
                    // "32767" parses and "32768" overflows.
                    convertedValue = (Int16)0;
                }
                else
                {
                    if (oracleParam.paramNull == 1)
                    {
                        throw new ArgumentNullException();
                    }
                    convertedValue = Convert.ToInt16(strOracleParam);
                }
            }

            else if (methodParamType.Equals(CLRType.SysNullableInt16) ||
                     methodParamType.Equals(CLRType.SysRefNullableInt16))
            {
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    convertedValue = Convert.ToInt16(strOracleParam);
                }
            }

            else if (methodParamType.Equals(CLRType.SysUInt16) || methodParamType.Equals(CLRType.SysRefUInt16))
            {
                if (paramDirection == OracleMethodParamDirection.OUT)
                {
                    // The cast boxes a ushort. Parsing below rejects negative text such as "-1"
                    // with OverflowException.
                    convertedValue = (ushort)0;
                }
                else
                {
                    if (oracleParam.paramNull == 1)
                    {
                        throw new ArgumentNullException();
                    }
                    convertedValue = Convert.ToUInt16(strOracleParam);
                }
            }

            else if (methodParamType.Equals(CLRType.SysNullableUInt16) ||
                     methodParamType.Equals(CLRType.SysRefNullableUInt16))
            {
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    convertedValue = Convert.ToUInt16(strOracleParam);
                }
            }

            else if (methodParamType.Equals(CLRType.SysInt32) || methodParamType.Equals(CLRType.SysRefInt32))
            {
                if (paramDirection == OracleMethodParamDirection.OUT)
                {
                    convertedValue = 0;
                }
                else
                {
                    if (oracleParam.paramNull == 1)
                    {
                        throw new ArgumentNullException();
                    }
                    // Convert.ToInt32 parses the text with the current culture. For example, " 42
                    // " gives 42 because surrounding white space is allowed, while "4.2" throws
                    // FormatException.
                    convertedValue = Convert.ToInt32(strOracleParam);
                }
            }

            else if (methodParamType.Equals(CLRType.SysNullableInt32) ||
                     methodParamType.Equals(CLRType.SysRefNullableInt32))
            {
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    convertedValue = Convert.ToInt32(strOracleParam);
                }
            }

            else if (methodParamType.Equals(CLRType.SysUInt32) || methodParamType.Equals(CLRType.SysRefUInt32))
            {
                if (paramDirection == OracleMethodParamDirection.OUT)
                {
                    // The cast boxes a uint so the placeholder matches UInt32.
                    convertedValue = (UInt32)0;
                }
                else
                {
                    if (oracleParam.paramNull == 1)
                    {
                        throw new ArgumentNullException();
                    }
                    convertedValue = Convert.ToUInt32(strOracleParam);
                }
            }

            else if (methodParamType.Equals(CLRType.SysNullableUInt32) ||
                     methodParamType.Equals(CLRType.SysRefNullableUInt32))
            {
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    convertedValue = Convert.ToUInt32(strOracleParam);
                }
            }

            else if (methodParamType.Equals(CLRType.SysInt64) || methodParamType.Equals(CLRType.SysRefInt64))
            {
                if (paramDirection == OracleMethodParamDirection.OUT)
                {
                    // The cast boxes a long so the placeholder matches Int64.
                    convertedValue = (Int64)0;
                }
                else
                {
                    if (oracleParam.paramNull == 1)
                    {
                        throw new ArgumentNullException();
                    }
                    convertedValue = Convert.ToInt64(strOracleParam);
                }
            }

            else if (methodParamType.Equals(CLRType.SysNullableInt64) ||
                     methodParamType.Equals(CLRType.SysRefNullableInt64))
            {
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    convertedValue = Convert.ToInt64(strOracleParam);
                }
            }

            else if (methodParamType.Equals(CLRType.SysUInt64) || methodParamType.Equals(CLRType.SysRefUInt64))
            {
                if (paramDirection == OracleMethodParamDirection.OUT)
                {
                    // The cast boxes a ulong. Parsing below accepts 0 to 18446744073709551615 and
                    // rejects negative text.
                    convertedValue = (UInt64)0;
                }
                else
                {
                    if (oracleParam.paramNull == 1)
                    {
                        throw new ArgumentNullException();
                    }
                    convertedValue = Convert.ToUInt64(strOracleParam);
                }
            }

            else if (methodParamType.Equals(CLRType.SysNullableUInt64) ||
                     methodParamType.Equals(CLRType.SysRefNullableUInt64))
            {
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    convertedValue = Convert.ToUInt64(strOracleParam);
                }
            }

            else if (methodParamType.Equals(CLRType.SysSingle) || methodParamType.Equals(CLRType.SysRefSingle))
            {
                if (paramDirection == OracleMethodParamDirection.OUT)
                {
                    convertedValue = (Single)0;
                }
                else
                {
                    if (oracleParam.paramNull == 1)
                    {
                        throw new ArgumentNullException();
                    }
                    // Convert.ToSingle follows the current culture's decimal separator. "1.5"
                    // gives 1.5 under a culture that uses a period, but is read differently or
                    // rejected under one that uses a comma.
                    convertedValue = Convert.ToSingle(strOracleParam);
                }
            }

            else if (methodParamType.Equals(CLRType.SysNullableSingle) ||
                     methodParamType.Equals(CLRType.SysRefNullableSingle))
            {
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    convertedValue = Convert.ToSingle(strOracleParam);
                }
            }

            else if (methodParamType.Equals(CLRType.SysDouble) || methodParamType.Equals(CLRType.SysRefDouble))
            {
                if (paramDirection == OracleMethodParamDirection.OUT)
                {
                    convertedValue = (Double)0;
                }
                else
                {
                    if (oracleParam.paramNull == 1)
                    {
                        throw new ArgumentNullException();
                    }
                    convertedValue = Convert.ToDouble(strOracleParam);
                }
            }

            else if (methodParamType.Equals(CLRType.SysNullableDouble) ||
                     methodParamType.Equals(CLRType.SysRefNullableDouble))
            {
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    convertedValue = Convert.ToDouble(strOracleParam);
                }
            }

            else if (methodParamType.Equals(CLRType.SysDecimal) || methodParamType.Equals(CLRType.SysRefDecimal))
            {
                if (paramDirection == OracleMethodParamDirection.OUT)
                {
                    convertedValue = (decimal)0;
                }
                else
                {
                    if (oracleParam.paramNull == 1)
                    {
                        throw new ArgumentNullException();
                    }
                    // Convert.ToDecimal keeps the decimal digits of the text exactly. For example,
                    // "0.1" gives exactly 0.1m, subject to the same culture rule as the other
                    // numeric branches.
                    convertedValue = Convert.ToDecimal(strOracleParam);
                }
            }

            else if (methodParamType.Equals(CLRType.SysNullableDecimal) ||
                     methodParamType.Equals(CLRType.SysRefNullableDecimal))
            {
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    convertedValue = Convert.ToDecimal(strOracleParam);
                }
            }

            else if (methodParamType.Equals(CLRType.SysString) || methodParamType.Equals(CLRType.SysRefString))
            {
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    // A string target receives the source text unchanged; for OUT or a null input
                    // it stays null.
                    convertedValue = strOracleParam;
                }
            }

            else if (methodParamType.Equals(CLRType.SysDateTime) || methodParamType.Equals(CLRType.SysRefDateTime))
            {
                if (paramDirection == OracleMethodParamDirection.OUT)
                {
                    // DateTime cannot be null, so DateTime.MinValue seeds an OUT parameter.
                    convertedValue = DateTime.MinValue;
                }
                else
                {
                    if (oracleParam.paramNull == 1)
                    {
                        throw new ArgumentNullException();
                    }
                    // Convert.ToDateTime parses with the current culture, so the same text can
                    // give different dates under different cultures, or throw FormatException.
                    convertedValue = Convert.ToDateTime(strOracleParam);
                }
            }

            else if (methodParamType.Equals(CLRType.SysNullableDateTime) ||
                     methodParamType.Equals(CLRType.SysRefNullableDateTime))
            {
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    convertedValue = Convert.ToDateTime(strOracleParam);
                }
            }

            else if (methodParamType.Equals(CLRType.OraString) || methodParamType.Equals(CLRType.OraRefString))
            {
                // OUT and null inputs map to OracleString.Null rather than a CLR null.
                if (paramDirection == OracleMethodParamDirection.OUT || oracleParam.paramNull == 1)
                {
                    convertedValue = DDTypes.OracleString.Null;
                }
                else
                {
                    // The OracleString wraps the source text as read, with no parsing.
                    convertedValue = new DDTypes.OracleString(strOracleParam);
                }
            }
            else
            {
                // Targets with no branch here, such as TimeSpan or byte[], are rejected with the
                // type's full name.
                throw new InvalidCastException(methodParamType.FullName);
            }

            if (OraClrTrace.m_TraceLevel != 0)
            {
                OraClrTrace.Trace(1u, new String[] { " (EXIT) OracleAssembly::ConvertString()\n" });
            }
            return convertedValue;
        }

        /// <summary>
        /// ConvertRaw() - this method converts the raw param to appropriate 
        /// C# scalar type and returns the converted value
        /// </summary>
        private object ConvertRaw(OracleMethodParameter oracleParam, Type methodParamType)
        {
            // Copies RAW or LONG RAW bytes from the unmanaged buffer the record points to into a
            // managed array, for a byte[] or OracleBinary target.
            if (OraClrTrace.m_TraceLevel != 0)
            {
                OraClrTrace.Trace(1u, new String[] { " (ENTRY) OracleAssembly::ConvertRaw()\n" });
            }

            // Variable to store converted value
            object convertedValue = null;

            OracleMethodParamDirection paramDirection = (OracleMethodParamDirection)oracleParam.paramDirection;

            // Get the raw pointer based on the input param type
            IntPtr rawPointer = IntPtr.Zero;
            // rawLen is taken from rawSize for both raw kinds. Because the switch has no default
            // case, any other record type leaves the pointer at IntPtr.Zero and the length at 0.
            int rawLen = 0;
            switch ((OracleMethodParamType)oracleParam.paramType)
            {
                case OracleMethodParamType.RAW:
                    rawPointer = oracleParam.rawParam;
                    rawLen = oracleParam.rawSize;
                    break;

                case OracleMethodParamType.LONGRAW:
                    rawPointer = oracleParam.longrawParam;
                    rawLen = oracleParam.rawSize;
                    break;
            }

            // Perform method arg type conversion as needed 
            if (methodParamType.Equals(CLRType.SysArrByte) || methodParamType.Equals(CLRType.SysRefArrByte))
            {
                // Nothing is copied for OUT or a null input, so a byte[] target stays null in
                // those cases.
                if (paramDirection != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    // The array is sized to exactly rawLen bytes and Marshal.Copy reads that many
                    // from the pointer, so the buffer must hold at least that many bytes. For
                    // example, with rawSize 16 the method receives a 16-byte array.
                    byte[] byteArr = new byte[rawLen];
                    Marshal.Copy(rawPointer, byteArr, 0, rawLen);
                    convertedValue = byteArr;
                }
            }
            else if (methodParamType.Equals(CLRType.OraBinary) || methodParamType.Equals(CLRType.OraRefBinary))
            {
                // OUT and null inputs yield a default-constructed OracleBinary here, not a Null
                // field as in the other converters.
                if (paramDirection == OracleMethodParamDirection.OUT || oracleParam.paramNull == 1)
                {
                    convertedValue = new DDTypes.OracleBinary();
                }
                else
                {
                    // The array length comes from oracleParam.rawSize and the copy count from
                    // rawLen; for RAW and LONG RAW records both hold the same rawSize value.
                    byte[] byteArr = new byte[oracleParam.rawSize];
                    Marshal.Copy(rawPointer, byteArr, 0, rawLen);
                    // OracleBinary receives the managed copy, so nothing returned refers to the
                    // unmanaged buffer.
                    convertedValue = new DDTypes.OracleBinary(byteArr);
                }
            }
            else
            {
                // Only byte[] and OracleBinary targets are accepted for raw data; any other type
                // is named in the exception.
                throw new InvalidCastException(methodParamType.FullName);
            }

            if (OraClrTrace.m_TraceLevel != 0)
            {
                OraClrTrace.Trace(1u, new String[] { " (EXIT) OracleAssembly::ConvertRaw()\n" });
            }

            return convertedValue;
        }
        #endregion
    }
}
