/*
 * Converts one argument from the external host into an object of the CLR type that the target
 * method's parameter declares. The argument is carried in an OracleMethodParameter as a native
 * NUMBER, DATE, TIMESTAMP or TIMESTAMP WITH TIME ZONE value. Each of the four converters reads its
 * own pointer field of the parameter, compares methodParamType against pairs of CLRType constants,
 * and builds the result with the matching Oracle.DataAccess.Types structure. With OUT direction no
 * branch reads the native value: non-nullable value types get their zero value, nullable and
 * reference types stay null, and Oracle structures get their Null. A paramNull of 1 gives null or
 * Null, except for non-nullable value types, which throw ArgumentNullException; an unmatched type
 * throws InvalidCastException.
 */
using System;
using System.Runtime.CompilerServices;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;

namespace AlnoDex
{
    internal partial class OracleAssembly:MarshalByRefObject
     {

        /*
         * Convert the value thrown by the external host to number that is the same as the CLR method 
         * parameter type.
         */
        private Object ConvertNumber(OracleMethodParameter oracleParam, Type methodParamType)
        {
            // Maps a NUMBER argument onto the CLR parameter type. Every branch that reads the
            // value first wraps numberPtr in an OracleDecimal and calls KeepValCtx before any
            // read. Char, byte, short, unsigned and decimal targets go through the decimal's text
            // and Convert, so Convert's parsing rules and the thread's current culture apply. The
            // entry trace is written only when the trace level is nonzero. The exit trace sits
            // after the type dispatch, so a thrown exception leaves an entry line with no matching
            // exit line.
            if (OraClrTrace.m_TraceLevel != 0u)
                OraClrTrace.Trace(1u, new string[] { " (ENTRY) OracleAssembly::ConvertNumber()\n"});

            // Stays null in every branch that skips the value, which is how OUT, null-flagged
            // nullable and reference-type targets come back empty.
            object retObj = null;
            // paramDirection is a raw field cast to the enum. Only OUT is tested below, so every
            // other direction is treated alike and the native number is read.
            OracleMethodParamDirection dir = (OracleMethodParamDirection)(oracleParam.paramDirection);
            // Only this pointer is read in this method; the date and timestamp fields of the
            // parameter are read by the other converters.
            IntPtr numberPtr = oracleParam.numberParam;

            //
            // Char CLR Type
            // 
            if (methodParamType.Equals(CLRType.SysChar) || methodParamType.Equals(CLRType.SysRefChar))                               // char
            {
                // Each branch accepts two CLRType constants, the plain one and its Ref-named
                // counterpart, and treats both the same way. Here OUT gives '\0', so the char slot
                // holds a char instead of null, and the native number is not touched.
                if (dir == OracleMethodParamDirection.OUT)
                    retObj = (Char)'\0';
                else
                {
                    // A non-nullable char cannot hold a database null, so a paramNull of 1 throws.
                    // Any other paramNull value falls through to conversion, which differs from
                    // the nullable branch below, where only exactly 0 converts.
                    if (oracleParam.paramNull == 1)
                        throw new ArgumentNullException();

                    OracleDecimal orclNum = new OracleDecimal(numberPtr);
                    // KeepValCtx follows construction and comes before ToString in every branch of
                    // this method; keep that order when adding a branch.
                    orclNum.KeepValCtx();
                    // Convert.ToChar on a string requires exactly one character. Text "7" becomes
                    // '7', but text "65" throws FormatException instead of yielding 'A', so only
                    // single-character texts convert.
                    retObj = Convert.ToChar(orclNum.ToString());
                }
            }

            // 
            // Nullable Char CLR Type
            // 
            else if (methodParamType.Equals(CLRType.SysNullableChar) || methodParamType.Equals(CLRType.SysRefNullableChar))  // char?
            {
                // The nullable form converts only when paramNull is exactly 0. OUT or a set null
                // flag leaves retObj null, which reaches the method as an empty char? with no
                // exception.
                if (dir != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    OracleDecimal orclNum = new OracleDecimal(numberPtr);
                    orclNum.KeepValCtx();
                    retObj = Convert.ToChar(orclNum.ToString());
                }
            }

            //
            // Byte CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysByte) || methodParamType.Equals(CLRType.SysRefByte))                         // byte
            {
                // OUT gives a boxed Byte 0, so the boxed type matches the parameter type and not
                // Int32.
                if (dir == OracleMethodParamDirection.OUT)
                    retObj = (Byte)0;
                else
                {
                    // Null input is refused for the same reason as in the char branch: byte has no
                    // null.
                    if (oracleParam.paramNull == 1)
                        throw new ArgumentNullException();

                    OracleDecimal orclNum = new OracleDecimal(numberPtr);
                    orclNum.KeepValCtx();
                    // Convert.ToByte parses the text as an integer: "200" gives 200, "300" and
                    // "-1" throw OverflowException, and "1.5" throws FormatException instead of
                    // being rounded.
                    retObj = Convert.ToByte(orclNum.ToString());
                }
            }

            //
            // Nullable Byte CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysNullableByte) || methodParamType.Equals(CLRType.SysRefNullableByte))         // byte?
            {
                // No default value and no exception for null here, but out-of-range or fractional
                // text still throws from Convert.ToByte.
                if (dir != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    OracleDecimal orclNum = new OracleDecimal(numberPtr);
                    orclNum.KeepValCtx();
                    retObj = Convert.ToByte(orclNum.ToString());
                }
            }

            //
            // Signed Byte CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysSByte) || methodParamType.Equals(CLRType.SysRefSByte))                           //sbyte
            {
                // OUT gives a boxed SByte 0.
                if (dir == OracleMethodParamDirection.OUT)
                    retObj = (SByte)0;
                else
                {
                    if (oracleParam.paramNull == 1)
                        throw new ArgumentNullException();

                    OracleDecimal orclNum = new OracleDecimal(numberPtr);
                    orclNum.KeepValCtx();
                    // SByte holds -128 to 127, so "-5" converts and "128" throws
                    // OverflowException.
                    retObj = Convert.ToSByte(orclNum.ToString());
                }
            }

            //
            // Nullable Signed Byte CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysNullableSByte) || methodParamType.Equals(CLRType.SysRefNullableSByte))           //sbyte?
            {
                // Same rules as the sbyte branch, except that a null flag or OUT leaves the result
                // null.
                if (dir != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    OracleDecimal orclNum = new OracleDecimal(numberPtr);
                    orclNum.KeepValCtx();
                    retObj = Convert.ToSByte(orclNum.ToString());
                }
            }

            //
            // Byte Array CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysArrByte) || methodParamType.Equals(CLRType.SysRefArrByte))                   // byte[]
            {
                // byte[] is a reference type, so there is no OUT default and no null exception;
                // null is a valid result in both cases.
                if (dir != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    OracleDecimal orclNum = new OracleDecimal(numberPtr);
                    orclNum.KeepValCtx();
                    // BinData is the OracleDecimal's own binary form, not the number's digits as
                    // text and not a CLR integer layout.
                    retObj = orclNum.BinData;
                }
            }

            //
            // Short CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysInt16) || methodParamType.Equals(CLRType.SysRefInt16))                           // short
            {
                // OUT gives a boxed Int16 0.
                if (dir == OracleMethodParamDirection.OUT)
                    retObj = (Int16)0;
                else
                {
                    if (oracleParam.paramNull == 1)
                        throw new ArgumentNullException();

                    OracleDecimal orclNum = new OracleDecimal(numberPtr);
                    orclNum.KeepValCtx();
                    // Int16 holds -32768 to 32767: "40000" throws OverflowException, and
                    // fractional text throws FormatException.
                    retObj = Convert.ToInt16(orclNum.ToString());
                }
            }

            //
            // Nullable Short CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysNullableInt16) || methodParamType.Equals(CLRType.SysRefNullableInt16))         // short?
            {
                // Converts only when paramNull is 0; otherwise the short? stays null.
                if (dir != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    OracleDecimal orclNum = new OracleDecimal(numberPtr);
                    orclNum.KeepValCtx();
                    retObj = Convert.ToInt16(orclNum.ToString());
                }
            }

            //
            // Unsigned Short CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysUInt16) || methodParamType.Equals(CLRType.SysRefUInt16))                       // ushort
            {
                // OUT gives a boxed UInt16 0.
                if (dir == OracleMethodParamDirection.OUT)
                    retObj = (UInt16)0;
                else
                {
                    if (oracleParam.paramNull == 1)
                        throw new ArgumentNullException();

                    OracleDecimal orclNum = new OracleDecimal(numberPtr);
                    orclNum.KeepValCtx();
                    // UInt16 holds 0 to 65535. Negative text such as "-1" throws OverflowException
                    // rather than wrapping to 65535.
                    retObj = Convert.ToUInt16(orclNum.ToString());
                }
            }

            //
            // Nullable Unsigned Short CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysNullableUInt16) || methodParamType.Equals(CLRType.SysRefNullableUInt16))     // ushort?
            {
                // Same limits as ushort; a null flag or OUT leaves null.
                if (dir != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    OracleDecimal orclNum = new OracleDecimal(numberPtr);
                    orclNum.KeepValCtx();
                    retObj = Convert.ToUInt16(orclNum.ToString());
                }
            }

            //
            // Integer CLR Type
            // 
            else if (methodParamType.Equals(CLRType.SysInt32) || methodParamType.Equals(CLRType.SysRefInt32))                           // int
            {
                // OUT gives a boxed Int32 0.
                if (dir == OracleMethodParamDirection.OUT)
                    retObj = (Int32)0;
                else
                {
                    if (oracleParam.paramNull == 1)
                        throw new ArgumentNullException();

                    OracleDecimal orclNum = new OracleDecimal(numberPtr);
                    orclNum.KeepValCtx();
                    // Unlike the narrower types, Int32 uses OracleDecimal's own ToInt32 instead of
                    // the text and Convert, so range and fraction handling follow that library.
                    retObj = orclNum.ToInt32();
                }
            }

            //
            // Nullable Integer CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysNullableInt32) || methodParamType.Equals(CLRType.SysRefNullableInt32))     // int?
            {
                // Uses the same ToInt32 call as the int branch, reached only when paramNull is 0
                // and the direction is not OUT.
                if (dir != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    OracleDecimal orclNum = new OracleDecimal(numberPtr);
                    orclNum.KeepValCtx();
                    retObj = orclNum.ToInt32();
                }
            }

            //
            // Unsigned Integer CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysUInt32) | methodParamType.Equals(CLRType.SysRefUInt32))                     // uint
            {
                // OUT gives a boxed UInt32 0.
                if (dir == OracleMethodParamDirection.OUT)
                    retObj = (UInt32)0;
                else
                {
                    if (oracleParam.paramNull == 1)
                        throw new ArgumentNullException();

                    OracleDecimal orclNum = new OracleDecimal(numberPtr);
                    orclNum.KeepValCtx();
                    // UInt32 goes back to the text and Convert: "4294967295" converts, while
                    // "4294967296" and any negative text throw OverflowException.
                    retObj = Convert.ToUInt32(orclNum.ToString());
                }
            }

            //
            // Nullable Unsigned Integer CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysNullableUInt32) || methodParamType.Equals(CLRType.SysRefNullableUInt32))   // uint?
            {
                // Same parsing as uint; a null flag or OUT leaves null.
                if (dir != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    OracleDecimal orclNum = new OracleDecimal(numberPtr);
                    orclNum.KeepValCtx();
                    retObj = Convert.ToUInt32(orclNum.ToString());
                }
            }

            //
            // Long CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysInt64) || methodParamType.Equals(CLRType.SysRefInt64))                           // long
            {
                // OUT gives a boxed Int64 0.
                if (dir == OracleMethodParamDirection.OUT)
                    retObj = (Int64)0L;
                else
                {
                    if (oracleParam.paramNull == 1)
                        throw new ArgumentNullException();

                    OracleDecimal orclNum = new OracleDecimal(numberPtr);
                    orclNum.KeepValCtx();
                    // ToInt64 reads the value directly, like the Int32 branch; the DateTime
                    // branches below use the same call to get their tick count.
                    retObj = orclNum.ToInt64();
                }
            }

            //
            // Nullable Long CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysNullableInt64) || methodParamType.Equals(CLRType.SysRefNullableInt64))       // long?
            {
                // Reads through ToInt64 only for a non-null, non-OUT argument.
                if (dir != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    OracleDecimal orclNum = new OracleDecimal(numberPtr);
                    orclNum.KeepValCtx();
                    retObj = orclNum.ToInt64();
                }
            }

            //
            // Unsigned Long CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysUInt64) || methodParamType.Equals(CLRType.SysRefUInt64))                   // ulong
            {
                // OUT gives a boxed UInt64 0.
                if (dir == OracleMethodParamDirection.OUT)
                    retObj = (UInt64)0uL;
                else
                {
                    if (oracleParam.paramNull == 1)
                        throw new ArgumentNullException();

                    OracleDecimal orclNum = new OracleDecimal(numberPtr);
                    orclNum.KeepValCtx();
                    // The text is parsed as ulong, so values above Int64.MaxValue, such as
                    // 9223372036854775808, still convert here up to 18446744073709551615.
                    retObj = Convert.ToUInt64(orclNum.ToString());
                }
            }

            //
            // Nullable Unsigned Long CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysNullableUInt64) || methodParamType.Equals(CLRType.SysRefNullableUInt64))                 // ulong ?
            {
                // Same parsing as ulong; a null flag or OUT leaves null.
                if (dir != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    OracleDecimal orclNum = new OracleDecimal(numberPtr);
                    orclNum.KeepValCtx();
                    retObj = Convert.ToUInt64(orclNum.ToString());
                }
            }

            //
            // Float CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysSingle) || methodParamType.Equals(CLRType.SysRefSingle))                         // float
            {
                // OUT gives a boxed Single 0.
                if (dir == OracleMethodParamDirection.OUT)
                    retObj = (Single)0f;
                else
                {
                    if (oracleParam.paramNull == 1)
                        throw new ArgumentNullException();

                    OracleDecimal orclNum = new OracleDecimal(numberPtr);
                    orclNum.KeepValCtx();
                    // float keeps about seven significant digits, so a NUMBER such as 123456789
                    // cannot be held exactly in the result.
                    retObj = orclNum.ToSingle();
                }
            }

            //
            // Nullable Float CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysNullableSingle) || methodParamType.Equals(CLRType.SysRefNullableSingle))       // float?
            {
                // Same conversion as float, only for non-null, non-OUT input.
                if (dir != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    OracleDecimal orclNum = new OracleDecimal(numberPtr);
                    orclNum.KeepValCtx();
                    retObj = orclNum.ToSingle();
                }
            }

            //
            // Double CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysDouble) || methodParamType.Equals(CLRType.SysRefDouble))                   // double
            {
                // OUT gives a boxed Double 0.
                if (dir == OracleMethodParamDirection.OUT)
                    retObj = (Double)0d;
                else
                {
                    if (oracleParam.paramNull == 1)
                        throw new ArgumentNullException();

                    OracleDecimal orclNum = new OracleDecimal(numberPtr);
                    orclNum.KeepValCtx();
                    // double keeps about 15 to 17 significant digits, fewer than the 38 a NUMBER
                    // can carry, so long values cannot all be held exactly.
                    retObj = orclNum.ToDouble();
                }
            }

            //
            // Nullable Double CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysNullableDouble) || methodParamType.Equals(CLRType.SysRefNullableDouble)) // double?
            {
                // Same conversion as double, only for non-null, non-OUT input.
                if (dir != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    OracleDecimal orclNum = new OracleDecimal(numberPtr);
                    orclNum.KeepValCtx();
                    retObj = orclNum.ToDouble();
                }
            }

            //
            // Decimal CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysDecimal) || methodParamType.Equals(CLRType.SysRefDecimal))                   // decimal
            {
                // Decimal.Zero is the OUT default, matching the zero given by the other numeric
                // branches.
                if (dir == OracleMethodParamDirection.OUT)
                    retObj = Decimal.Zero;
                else
                {
                    if (oracleParam.paramNull == 1)
                        throw new ArgumentNullException();

                    OracleDecimal orclNum = new OracleDecimal(numberPtr);
                    orclNum.KeepValCtx();
                    // Convert.ToDecimal parses the text with the current culture. decimal holds 28
                    // to 29 significant digits, fewer than a NUMBER's 38.
                    retObj = Convert.ToDecimal(orclNum.ToString());
                }
            }

            //
            // Nullable Decimal CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysNullableDecimal) || methodParamType.Equals(CLRType.SysRefNullableDecimal))                 // decimal?
            {
                // Same parsing as decimal; a null flag or OUT leaves null.
                if (dir != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    OracleDecimal orclNum = new OracleDecimal(numberPtr);
                    orclNum.KeepValCtx();
                    retObj = Convert.ToDecimal(orclNum.ToString());
                }
            }

            //
            // String CLR type param
            //
            else if (methodParamType.Equals(CLRType.SysString) || methodParamType.Equals(CLRType.SysRefString))
            {
                // A string target is a reference type: OUT or a null flag gives null, not an empty
                // string.
                if (dir != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    OracleDecimal orclNum = new OracleDecimal(numberPtr);
                    orclNum.KeepValCtx();
                    // Returns the decimal's text unchanged, with no parsing or culture step.
                    retObj = orclNum.ToString();
                }
            }

            //
            // DateTime CLR type
            //
            else if (methodParamType.Equals(CLRType.SysDateTime) || methodParamType.Equals(CLRType.SysRefDateTime))
            {
                // OUT gives default(DateTime), whose tick count is zero.
                if (dir == OracleMethodParamDirection.OUT)
                    retObj = (System.DateTime)new System.DateTime();
                else
                {
                    // DateTime has no null, so a null flag throws as in the other non-nullable
                    // branches.
                    if (oracleParam.paramNull == 1)
                        throw new ArgumentNullException();

                    OracleDecimal orclNum = new OracleDecimal(numberPtr);
                    orclNum.KeepValCtx();
                    // The number is read as a tick count of 100-nanosecond intervals, not days or
                    // seconds: 864000000000 is exactly one day past DateTime.MinValue. A negative
                    // count, or one above DateTime.MaxValue.Ticks, makes the DateTime constructor
                    // throw ArgumentOutOfRangeException.
                    retObj = new System.DateTime(orclNum.ToInt64());
                }
            }
            //
            // Nullable DateTime CLR type
            //
            else if (methodParamType.Equals(CLRType.SysNullableDateTime) || methodParamType.Equals(CLRType.SysRefNullableDateTime))
            {
                if (dir != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    OracleDecimal orclNum = new OracleDecimal(numberPtr);
                    orclNum.KeepValCtx();
                    // The same tick reading as the DateTime branch, done only when paramNull is 0.
                    retObj = new System.DateTime(orclNum.ToInt64());
                }
            }

            //
            // OracleString CLR type
            //
            else if (methodParamType.Equals(CLRType.OraString) || methodParamType.Equals(CLRType.OraRefString))                     // OracleString
            {
                // Oracle structure targets treat OUT and a null flag the same way and return the
                // type's Null instead of throwing. The test is paramNull == 1, so any other flag
                // value is converted.
                if (dir == OracleMethodParamDirection.OUT || oracleParam.paramNull == 1)
                    retObj = OracleString.Null;
                else
                {
                    OracleDecimal orclNum = new OracleDecimal(numberPtr);
                    orclNum.KeepValCtx();
                    // Wraps the same text that the plain string branch returns.
                    retObj = new OracleString(orclNum.ToString());
                }

            }

            //
            // OracleDecimal CLR type
            //
            else if (methodParamType.Equals(CLRType.OraDecimal) || methodParamType.Equals(CLRType.OraRefDecimal))                  // OracleDecimal
            {
                // OUT or a null flag gives OracleDecimal.Null instead of a boxed default.
                if (dir == OracleMethodParamDirection.OUT || oracleParam.paramNull == 1)
                    retObj = OracleDecimal.Null;
                else
                {
                    // The OracleDecimal built over numberPtr is returned with no text or CLR
                    // numeric step, so none of the range limits of the CLR numeric branches apply.
                    retObj = new OracleDecimal(numberPtr);
                    ((OracleDecimal)retObj).KeepValCtx();
                }
            }
            else
            {
                // Any type not listed above, such as object, char[] or an array other than byte[],
                // ends here, and the message carries the type's full name.
                throw new InvalidCastException(methodParamType.FullName);
            }

            // Reached only when a branch finished without throwing.
            if (OraClrTrace.m_TraceLevel != 0u)
                OraClrTrace.Trace(1u, new string[] { " (EXIT) OracleAssembly::ConvertNumber()\n" });

            // May be null for OUT, null-flagged nullable and reference-type targets.
            return retObj;
        }


        /*
         * Convert the value thrown by the external host to date that is the same as the CLR method 
         * parameter type.
         */
        private Object ConvertDate(OracleMethodParameter oracleParam, Type methodParamType)
        {
            // Maps a DATE argument, read from dateParam through OracleDate, onto the CLR parameter
            // type. It accepts char[] but not char, and no numeric targets at all: those types
            // fall to InvalidCastException. OUT and null handling follow the same pattern as
            // ConvertNumber.
            if (OraClrTrace.m_TraceLevel != 0u)
                OraClrTrace.Trace(1u, new string[] { " (ENTRY) OracleAssembly::ConvertDate()\n" });

            // Stays null for OUT and null-flagged nullable or reference-type targets.
            object retObj = null;
            // Only OUT is tested; every other direction reads the native date.
            OracleMethodParamDirection dir = (OracleMethodParamDirection)(oracleParam.paramDirection);

            //
            // Char Array CLR Type
            //
            if (methodParamType.Equals(CLRType.SysArrChar) || methodParamType.Equals(CLRType.SysRefArrChar))     // char[]
            {
                // char[] is a reference type, so OUT or a null flag leaves null instead of an
                // empty array.
                if (dir != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    OracleDate orclDate = new OracleDate(oracleParam.dateParam);
                    // The characters are exactly OracleDate's ToString text, the same text the
                    // string branch returns, so both follow that method's format.
                    retObj = orclDate.ToString().ToCharArray();
                }
            }

            //
            // Byte Array CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysArrByte) || methodParamType.Equals(CLRType.SysRefArrByte))   // byte[]
            {
                if (dir != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    OracleDate orclDate = new OracleDate(oracleParam.dateParam);
                    // BinData is OracleDate's own binary form of the date, not its text.
                    retObj = orclDate.BinData;
                }
            }

            //
            // String CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysString) || methodParamType.Equals(CLRType.SysRefString))     //String
            {
                if (dir != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    // Reads the date only for non-null, non-OUT input and returns its text.
                    OracleDate orclDate = new OracleDate(oracleParam.dateParam);
                    retObj = orclDate.ToString();
                }
            }

            //
            // DateTime CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysDateTime) || methodParamType.Equals(CLRType.SysRefDateTime))
            {
                // OUT gives default(DateTime), tick count zero.
                if (dir == OracleMethodParamDirection.OUT)
                    retObj = new DateTime();
                else
                {
                    // A non-nullable DateTime cannot take a database null, so a paramNull of 1
                    // throws; other flag values fall through.
                    if (oracleParam.paramNull == 1)
                        throw new ArgumentNullException();

                    OracleDate orclDate = new OracleDate(oracleParam.dateParam);
                    // Value gives the date as a CLR DateTime.
                    retObj = orclDate.Value;
                }
            }

            //
            // Nullable DateTime CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysNullableDateTime) || methodParamType.Equals(CLRType.SysRefNullableDateTime))
            {
                // Converts only when paramNull is exactly 0; otherwise the DateTime? stays null.
                if (dir != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    OracleDate orclDate = new OracleDate(oracleParam.dateParam);
                    retObj = orclDate.Value;
                }
            }

            //
            // OracleString CLR type
            //
            else if (methodParamType.Equals(CLRType.OraString) || methodParamType.Equals(CLRType.OraRefString))     // OracleString
            {
                // Oracle structure targets return Null for OUT or a set null flag instead of
                // throwing.
                if (dir == OracleMethodParamDirection.OUT ||
                    oracleParam.paramNull == 1)
                    retObj = OracleString.Null;
                else
                {
                    OracleDate orclDate = new OracleDate(oracleParam.dateParam);
                    // Wraps the same ToString text as the string branch.
                    retObj = new OracleString(orclDate.ToString());
                }
            }

            //
            // OracleDate CLR type
            //
            else if (methodParamType.Equals(CLRType.OraDate) || methodParamType.Equals(CLRType.OraRefDate))         // OracleDate
            {
                // For an OracleDate target, the result is a new OracleDate over the same native
                // date, with no conversion.
                if (dir == OracleMethodParamDirection.OUT ||
                     oracleParam.paramNull == 1)
                    retObj = OracleDate.Null;
                else
                    retObj = new OracleDate(oracleParam.dateParam);
            }

            //
            // OracleTimeStamp CLR type
            //
            else if (methodParamType.Equals(CLRType.OraTimeStamp) || methodParamType.Equals(CLRType.OraRefTimeStamp))      // OracleTimeStamp
            {
                // OUT or a null flag gives OracleTimeStamp.Null.
                if (dir == OracleMethodParamDirection.OUT ||
                    oracleParam.paramNull == 1)
                    retObj = OracleTimeStamp.Null;
                else
                {
                    OracleDate orclDate = new OracleDate(oracleParam.dateParam);
                    // A DATE holds whole seconds, so the timestamp from ToOracleTimeStamp has no
                    // fractional part beyond what the date carried.
                    retObj = orclDate.ToOracleTimeStamp();
                }
            }

            //
            // OracleTimeStampTZ CLR type
            //
            else if (methodParamType.Equals(CLRType.OraTimeStampTZ) || methodParamType.Equals(CLRType.OraRefTimeStampTZ))    // OracleTimeStampTZ
            {
                // OUT or a null flag gives OracleTimeStampTZ.Null.
                if (dir == OracleMethodParamDirection.OUT ||
                    oracleParam.paramNull == 1)
                    retObj = OracleTimeStampTZ.Null;
                else
                {
                    OracleDate orclDate = new OracleDate(oracleParam.dateParam);
                    // TZ is reached through an intermediate OracleTimeStamp, two library
                    // conversions in a row. The zone in the result comes from those calls, not
                    // from this code.
                    retObj = orclDate.ToOracleTimeStamp().ToOracleTimeStampTZ();
                }
            }

            //
            // OracleTimeStampLTZ CLR type
            //
            else if (methodParamType.Equals(CLRType.OraTimeStampLTZ) || methodParamType.Equals(CLRType.OraRefTimeStampLTZ))           // OracleTimeStampLTZ
            {
                // OUT or a null flag gives OracleTimeStampLTZ.Null.
                if (dir == OracleMethodParamDirection.OUT ||
                    oracleParam.paramNull == 1)
                    retObj = OracleTimeStampLTZ.Null;
                else
                {
                    OracleDate orclDate = new OracleDate(oracleParam.dateParam);
                    // Also chained through OracleTimeStamp, as in the TZ branch.
                    retObj = orclDate.ToOracleTimeStamp().ToOracleTimeStampLTZ();
                }
            }

            else
            {
                // Numeric types, char and any other unlisted type end here with the type's full
                // name.
                throw new InvalidCastException(methodParamType.FullName);
            }

            // Written only when no branch threw.
            if (OraClrTrace.m_TraceLevel != 0u)
                OraClrTrace.Trace(1u, new string[] { " (EXIT) OracleAssembly::ConvertDate()\n" });

            // May be null for OUT and null-flagged nullable or reference-type targets.
            return retObj;
        }


        /*
         * Convert the value thrown by the external host to timestamp that is the same as the CLR method 
         * parameter type.
         */
        private Object ConvertTimestamp(OracleMethodParameter oracleParam, Type methodParamType)
        {
            // Maps a TIMESTAMP argument, read from timestampParam through OracleTimeStamp, onto
            // the CLR parameter type. It accepts the same target types as ConvertDate. Each Oracle
            // datetime target is made with a single To… call on the timestamp, and the
            // OracleTimeStamp target is returned without conversion.
            if (OraClrTrace.m_TraceLevel != 0u)
                OraClrTrace.Trace(1u, new string[] { " (ENTRY) OracleAssembly::ConvertTimestamp()\n" });

            // Stays null when a branch skips the value.
            object retObj = null;
            // Only OUT is tested; every other direction reads timestampParam.
            OracleMethodParamDirection dir = (OracleMethodParamDirection)(oracleParam.paramDirection);

            //
            // Char Array CLR Type
            //
            if (methodParamType.Equals(CLRType.SysArrChar) || methodParamType.Equals(CLRType.SysRefArrChar))    // char[]
            {
                // OUT or a null flag leaves the char[] null.
                if (dir != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    OracleTimeStamp orclTimeStamp = new OracleTimeStamp(oracleParam.timestampParam);
                    // The characters are the OracleTimeStamp ToString text, identical to the
                    // string branch's result.
                    retObj = orclTimeStamp.ToString().ToCharArray();
                }
            }

            //
            // Byte Array CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysArrByte) || methodParamType.Equals(CLRType.SysRefArrByte))   // byte[]
            {
                if (dir != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    OracleTimeStamp orclTimeStamp = new OracleTimeStamp(oracleParam.timestampParam);
                    // BinData is the timestamp's own binary form, not its text.
                    retObj = orclTimeStamp.BinData;
                }
            }

            //
            // String CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysString) || methodParamType.Equals(CLRType.SysRefString))     // String
            {
                if (dir != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    OracleTimeStamp orclTimeStamp = new OracleTimeStamp(oracleParam.timestampParam);
                    // Gives the timestamp's text for non-null, non-OUT input.
                    retObj = orclTimeStamp.ToString();
                }
            }

            //
            // DateTime CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysDateTime) || methodParamType.Equals(CLRType.SysRefDateTime))
            {
                // OUT gives default(DateTime), tick count zero.
                if (dir == OracleMethodParamDirection.OUT)
                    retObj = new DateTime();
                else
                {
                    // A paramNull of 1 throws, because DateTime cannot be null.
                    if (oracleParam.paramNull == 1)
                        throw new ArgumentNullException();

                    OracleTimeStamp orclTimeStamp = new OracleTimeStamp(oracleParam.timestampParam);
                    // Value gives the timestamp as a CLR DateTime.
                    retObj = orclTimeStamp.Value;
                }
            }

            //
            // Nullable DateTime CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysNullableDateTime) || methodParamType.Equals(CLRType.SysRefNullableDateTime))
            {
                // Converts only when paramNull is exactly 0; otherwise null.
                if (dir != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    OracleTimeStamp orclTimeStamp = new OracleTimeStamp(oracleParam.timestampParam);
                    retObj = orclTimeStamp.Value;
                }
            }

            //
            // OracleString CLR type
            //
            else if (methodParamType.Equals(CLRType.OraString) || methodParamType.Equals(CLRType.OraRefString))         // OracleString
            {
                // OUT or a null flag gives OracleString.Null.
                if (dir == OracleMethodParamDirection.OUT ||
                    oracleParam.paramNull == 1)
                    retObj = OracleString.Null;
                else
                {
                    OracleTimeStamp orclTimeStamp = new OracleTimeStamp(oracleParam.timestampParam);
                    // Wraps the same text as the string branch.
                    retObj = new OracleString(orclTimeStamp.ToString());
                }
            }

            //
            // OracleDate CLR type
            //
            else if (methodParamType.Equals(CLRType.OraDate) || methodParamType.Equals(CLRType.OraRefDate))         // OracleDate
            {
                // OUT or a null flag gives OracleDate.Null.
                if (dir == OracleMethodParamDirection.OUT ||
                    oracleParam.paramNull == 1)
                    retObj = OracleDate.Null;
                else
                {
                    OracleTimeStamp orclTimeStamp = new OracleTimeStamp(oracleParam.timestampParam);
                    // ToOracleDate yields a DATE, which holds whole seconds, so any fractional
                    // seconds of the timestamp do not reach the result.
                    retObj = orclTimeStamp.ToOracleDate();
                }
            }

            //
            // OracleTimeStamp CLR type
            //
            else if (methodParamType.Equals(CLRType.OraTimeStamp) || methodParamType.Equals(CLRType.OraRefTimeStamp))        // OracleTimeStamp
            {
                // For an OracleTimeStamp target, the result is a new OracleTimeStamp over the same
                // native value, with no conversion.
                if (dir == OracleMethodParamDirection.OUT ||
                    oracleParam.paramNull == 1)
                    retObj = OracleTimeStamp.Null;
                else
                    retObj = new OracleTimeStamp(oracleParam.timestampParam);
            }

            //
            // OracleTimeStampTZ CLR type
            //
            else if (methodParamType.Equals(CLRType.OraTimeStampTZ) || methodParamType.Equals(CLRType.OraRefTimeStampTZ))   // OracleTimeStampTZ
            {
                // OUT or a null flag gives OracleTimeStampTZ.Null.
                if (dir == OracleMethodParamDirection.OUT ||
                    oracleParam.paramNull == 1)
                    retObj = OracleTimeStampTZ.Null;
                else
                {
                    
                    OracleTimeStamp orclTimeStamp = new OracleTimeStamp(oracleParam.timestampParam);
                    // A single library call supplies the zone for the TZ result.
                    retObj = orclTimeStamp.ToOracleTimeStampTZ();
                }
            }

            //
            // OracleTimeStampLTZ CLR type
            //
            else if (methodParamType.Equals(CLRType.OraTimeStampLTZ) || methodParamType.Equals(CLRType.OraRefTimeStampLTZ))          // OracleTimeStampLTZ
            {
                // OUT or a null flag gives OracleTimeStampLTZ.Null.
                if (dir == OracleMethodParamDirection.OUT ||
                    oracleParam.paramNull == 1)
                    retObj = OracleTimeStampLTZ.Null;
                else
                {
                    OracleTimeStamp orclTimeStamp = new OracleTimeStamp(oracleParam.timestampParam);
                    // A single library call gives the LTZ form.
                    retObj = orclTimeStamp.ToOracleTimeStampLTZ();
                }
            }

            else
            {
                // Any unlisted type, including numeric ones, ends here with its full name.
                throw new InvalidCastException(methodParamType.FullName);
            }

            // Written only when no branch threw.
            if (OraClrTrace.m_TraceLevel != 0u)
                OraClrTrace.Trace(1u, new string[] { " (EXIT) OracleAssembly::ConvertTimestamp()\n" });

            // May be null for OUT and null-flagged nullable or reference-type targets.
            return retObj;
        }

        /*
         * Convert the value thrown by the external host to timestamptz that is the same as the CLR method 
         * parameter type.
         */
        private Object ConvertTimestampTZ(OracleMethodParameter oracleParam, Type methodParamType)
        {
            // Maps a TIMESTAMP WITH TIME ZONE argument, read from timestamptzParam through
            // OracleTimeStampTZ, onto the CLR parameter type. It accepts the same target list as
            // the other datetime converters. Each Oracle datetime target is made with one To… call
            // on the TZ value, and the OracleTimeStampTZ target is returned without conversion.
            if (OraClrTrace.m_TraceLevel != 0u)
                OraClrTrace.Trace(1u, new string[] { " (ENTRY) OracleAssembly::ConvertTimestampTZ()\n" });

            // Stays null when a branch skips the value.
            object retObj = null;
            // Only OUT is tested; every other direction reads timestamptzParam.
            OracleMethodParamDirection dir = (OracleMethodParamDirection)(oracleParam.paramDirection);

            //
            // Char Array CLR Type
            //
            if (methodParamType.Equals(CLRType.SysArrChar) || methodParamType.Equals(CLRType.SysRefArrChar))          // char[]
            {
                // OUT or a null flag leaves the char[] null.
                if (dir != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    OracleTimeStampTZ orclTimeStampTZ = new OracleTimeStampTZ(oracleParam.timestamptzParam);
                    // The characters are the OracleTimeStampTZ ToString text, matching the string
                    // branch.
                    retObj = orclTimeStampTZ.ToString().ToCharArray();
                }
            }

            //
            // Byte Array CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysArrByte) || methodParamType.Equals(CLRType.SysRefArrByte))       // byte[]
            {
                if (dir != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    OracleTimeStampTZ orclTimeStampTZ = new OracleTimeStampTZ(oracleParam.timestamptzParam);
                    // BinData is the structure's own binary form, not its text.
                    retObj = orclTimeStampTZ.BinData;
                }
            }

            //
            // String CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysString) || methodParamType.Equals(CLRType.SysRefString))     // String
            {
                if (dir != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    OracleTimeStampTZ orclTimeStampTZ = new OracleTimeStampTZ(oracleParam.timestamptzParam);
                    // Gives the text only for non-null, non-OUT input.
                    retObj = orclTimeStampTZ.ToString();
                }
            }

            //
            // DateTime CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysDateTime) || methodParamType.Equals(CLRType.SysRefDateTime))
            {
                // OUT gives default(DateTime), tick count zero.
                if (dir == OracleMethodParamDirection.OUT)
                    retObj = new DateTime();
                else
                {
                    // A paramNull of 1 throws, because DateTime cannot be null.
                    if (oracleParam.paramNull == 1)
                        throw new ArgumentNullException();

                    OracleTimeStampTZ orclTimeStampTZ = new OracleTimeStampTZ(oracleParam.timestamptzParam);
                    // A DateTime has no offset field, so the zone part of the value is not present
                    // in the result.
                    retObj = orclTimeStampTZ.Value;
                }
            }

            //
            // Nullable DateTime CLR Type
            //
            else if (methodParamType.Equals(CLRType.SysNullableDateTime) || methodParamType.Equals(CLRType.SysRefNullableDateTime))
            {
                // Converts only when paramNull is exactly 0; otherwise null.
                if (dir != OracleMethodParamDirection.OUT && oracleParam.paramNull == 0)
                {
                    OracleTimeStampTZ orclTimeStampTZ = new OracleTimeStampTZ(oracleParam.timestamptzParam);
                    retObj = orclTimeStampTZ.Value;
                }
            }

            //
            // OracleString CLR type
            //
            else if (methodParamType.Equals(CLRType.OraString) || methodParamType.Equals(CLRType.OraRefString))  // OracleString
            {
                // OUT or a null flag gives OracleString.Null.
                if (dir == OracleMethodParamDirection.OUT ||
                    oracleParam.paramNull == 1)
                    retObj = OracleString.Null;
                else
                {
                    OracleTimeStampTZ orclTimeStampTZ = new OracleTimeStampTZ(oracleParam.timestamptzParam);
                    // Wraps the same text as the string branch.
                    retObj = new OracleString(orclTimeStampTZ.ToString());
                }
            }

            //
            // OracleDate CLR type
            //
            else if (methodParamType.Equals(CLRType.OraDate) || methodParamType.Equals(CLRType.OraRefDate))         // OracleDate
            {
                // OUT or a null flag gives OracleDate.Null.
                if (dir == OracleMethodParamDirection.OUT ||
                    oracleParam.paramNull == 1)
                    retObj = OracleDate.Null;
                else
                {
                    OracleTimeStampTZ orclTimeStampTZ = new OracleTimeStampTZ(oracleParam.timestamptzParam);
                    // The DATE result holds whole seconds and has no zone field.
                    retObj = orclTimeStampTZ.ToOracleDate();
                }
            }

            //
            // OracleTimeStamp CLR type
            //
            else if (methodParamType.Equals(CLRType.OraTimeStamp) || methodParamType.Equals(CLRType.OraRefTimeStamp))        // OracleTimeStamp
            {
                // OUT or a null flag gives OracleTimeStamp.Null.
                if (dir == OracleMethodParamDirection.OUT ||
                    oracleParam.paramNull == 1)
                    retObj = OracleTimeStamp.Null;
                else
                {
                    OracleTimeStampTZ orclTimeStampTZ = new OracleTimeStampTZ(oracleParam.timestamptzParam);
                    // A plain TIMESTAMP has no zone field, so the zone part does not reach the
                    // result.
                    retObj = orclTimeStampTZ.ToOracleTimeStamp();
                }
            }

            //
            // OracleTimeStampTZ CLR type
            //
            else if (methodParamType.Equals(CLRType.OraTimeStampTZ) || methodParamType.Equals(CLRType.OraRefTimeStampTZ))    // OracleTimeStampTZ
            {
                // For an OracleTimeStampTZ target, the result is a new OracleTimeStampTZ over the
                // same native value, keeping its zone.
                if (dir == OracleMethodParamDirection.OUT ||
                     oracleParam.paramNull == 1)
                    retObj = OracleTimeStampTZ.Null;
                else
                    retObj = new OracleTimeStampTZ(oracleParam.timestamptzParam);
            }

            //
            // OracleTimeStampLTZ CLR type
            //
            else if (methodParamType.Equals(CLRType.OraTimeStampLTZ) || methodParamType.Equals(CLRType.OraRefTimeStampLTZ))           // OracleTimeStampLTZ
            {
                // OUT or a null flag gives OracleTimeStampLTZ.Null.
                if (dir == OracleMethodParamDirection.OUT ||
                    oracleParam.paramNull == 1)
                    retObj = OracleTimeStampLTZ.Null;
                else
                {
                    OracleTimeStampTZ orclTimeStampTZ = new OracleTimeStampTZ(oracleParam.timestamptzParam);
                    // Converted directly, not through OracleTimeStamp as ConvertDate does.
                    retObj = orclTimeStampTZ.ToOracleTimeStampLTZ();
                }
            }

            else
            {
                // Any unlisted type, including numeric ones, ends here with its full name.
                throw new InvalidCastException(methodParamType.FullName);
            }

            // Written only when no branch threw.
            if (OraClrTrace.m_TraceLevel != 0u)
                OraClrTrace.Trace(1u, new string[] { " (EXIT) OracleAssembly::ConvertTimestampTZ()\n" });

            // May be null for OUT and null-flagged nullable or reference-type targets.
            return retObj;
        }

    }
}
