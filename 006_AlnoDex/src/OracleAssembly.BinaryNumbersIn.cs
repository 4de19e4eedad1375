/*
 * Converts a numeric value carried in an OracleMethodParameter, held in its int, float or double
 * field, into the CLR object that a method parameter of a given Type expects. Each of the three
 * methods walks an if/else chain that compares the target Type with pairs of CLRType entries, a
 * plain one and its Ref counterpart, handles both alike, and returns the result boxed as object.
 * All three follow one pattern: for OUT direction the incoming number is not used and a default or
 * null placeholder is returned. A paramNull of 1 throws for non-nullable value types and gives
 * null or an Oracle Null for the other targets. A Type that matches no branch ends in
 * InvalidCastException, and entry and exit are traced when OraClrTrace.m_TraceLevel is positive.
 */
using System;
using System.Runtime.Remoting;
using System.Security;
using System.Security.Policy;
using System.Security.Permissions;
using System.Diagnostics;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;

namespace AlnoDex
{
  partial class OracleAssembly : MarshalByRefObject
  {
      /// <summary>
      /// Maps oracleParam.intParam onto methodParamType. It supports Char, the signed and unsigned
      /// integer types, Single, Double, Decimal, their nullable forms, byte arrays, String,
      /// OracleString and OracleDecimal. Narrowing targets go through System.Convert, which throws
      /// OverflowException instead of truncating. Any other type throws InvalidCastException.
      /// </summary>
      private object ConvertInt(OracleMethodParameter oracleParam, Type methodParamType)
      {
          // Tracing costs a string concatenation and array allocation, so it only happens when the
          // shared trace level is above zero.
          if (OraClrTrace.m_TraceLevel > 0)
          {
              OraClrTrace.Trace(1U, new string[] {
                                " (ENTRY) OracleAssembly::" +
                                "ConvertInt()\n" });
          }

          // Stays null for nullable, byte array and String targets when the direction is OUT or
          // the value is flagged null, so null is a normal return value rather than a failure.
          object clrValue = null;
          // The raw direction field is cast to the enum, and only the OUT member is compared
          // below, so every other direction is treated as carrying an input value.
          OracleMethodParamDirection paramDirection =
              (OracleMethodParamDirection)oracleParam.paramDirection;
          // Read unconditionally, but ignored in every branch that takes the OUT or null path.
          int intData = oracleParam.intParam;

          // Char is accepted only from the int source; ConvertFloat and ConvertDouble have no Char
          // branch and reject it with InvalidCastException.
          if (methodParamType.Equals(CLRType.SysChar) ||
              methodParamType.Equals(CLRType.SysRefChar))
          {
              // An OUT argument carries no input, so a placeholder of the target type is supplied
              // instead of reading intData.
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(Char);
              else
              {
                  // A non-nullable value type cannot represent a database null, so the null flag
                  // becomes an ArgumentNullException; only the exact value 1 triggers it, and any
                  // other non-zero flag falls through to conversion.
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Treats the int as a UTF-16 code unit, so 65 gives 'A'; values below 0 or above
                  // 65535 throw OverflowException.
                  clrValue = Convert.ToChar(intData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableChar) ||
              methodParamType.Equals(CLRType.SysRefNullableChar))
          {
              // Nullable targets convert only when the flag is exactly 0; OUT or any other flag
              // leaves clrValue null, which boxes as an empty Nullable.
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToChar(intData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysByte) ||
              methodParamType.Equals(CLRType.SysRefByte))
          {
              // Same OUT, null and convert order as the Char branch, reused by every non-nullable
              // branch below.
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(Byte);
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Accepts 0 through 255; for example 300 or -1 throws OverflowException rather
                  // than wrapping.
                  clrValue = Convert.ToByte(intData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableByte) ||
                  methodParamType.Equals(CLRType.SysRefNullableByte))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToByte(intData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysSByte) ||
                  methodParamType.Equals(CLRType.SysRefSByte))
          {
              // Signed byte target follows the same three-way rule as Byte.
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(SByte);
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Accepts -128 through 127, so 200 throws OverflowException.
                  clrValue = Convert.ToSByte(intData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableSByte) ||
                  methodParamType.Equals(CLRType.SysRefNullableSByte))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToSByte(intData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysArrByte) ||
              methodParamType.Equals(CLRType.SysRefArrByte))
          {
              // A byte array is a reference type, so OUT and null both yield a null array rather
              // than an exception.
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  oracleParam.paramNull == 0)
              {
                  // The number is not stored as raw little-endian int bytes; it is first turned
                  // into an OracleDecimal, and its BinData byte form is returned.
                  OracleDecimal Temp = new OracleDecimal(intData);
                  clrValue = Temp.BinData;
              }
          }
          else if (methodParamType.Equals(CLRType.SysInt16) ||
                  methodParamType.Equals(CLRType.SysRefInt16))
          {
              // Int16 follows the shared non-nullable rule.
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(short);
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Range is -32768 through 32767; 40000 throws OverflowException.
                  clrValue = Convert.ToInt16(intData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableInt16) ||
                  methodParamType.Equals(CLRType.SysRefNullableInt16))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToInt16(intData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysUInt16) ||
                  methodParamType.Equals(CLRType.SysRefUInt16))
          {
              // UInt16 follows the shared non-nullable rule.
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(ushort);
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Range is 0 through 65535, so any negative int throws OverflowException.
                  clrValue = Convert.ToUInt16(intData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableUInt16) ||
                  methodParamType.Equals(CLRType.SysRefNullableUInt16))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToUInt16(intData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysInt32) ||
              methodParamType.Equals(CLRType.SysRefInt32))
          {
              // Int32 follows the shared non-nullable rule.
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(int);
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Source and target are both Int32, so this conversion cannot fail.
                  clrValue = Convert.ToInt32(intData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableInt32) ||
                  methodParamType.Equals(CLRType.SysRefNullableInt32))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToInt32(intData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysUInt32) |
                  methodParamType.Equals(CLRType.SysRefUInt32))
          {
              // UInt32 follows the shared non-nullable rule.
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(uint);
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Positive ints always fit, but any negative value, such as -1, throws
                  // OverflowException instead of becoming 4294967295.
                  clrValue = Convert.ToUInt32(intData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableUInt32) ||
                  methodParamType.Equals(CLRType.SysRefNullableUInt32))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToUInt32(intData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysInt64) ||
              methodParamType.Equals(CLRType.SysRefInt64))
          {
              // Int64 follows the shared non-nullable rule.
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(Int64);
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Widening from Int32, so every input fits.
                  clrValue = Convert.ToInt64(intData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableInt64) ||
                  methodParamType.Equals(CLRType.SysRefNullableInt64))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToInt64(intData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysUInt64) ||
              methodParamType.Equals(CLRType.SysRefUInt64))
          {
              // UInt64 follows the shared non-nullable rule.
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(UInt64);
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Only negative inputs fail, throwing OverflowException.
                  clrValue = Convert.ToUInt64(intData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableUInt64) ||
                  methodParamType.Equals(CLRType.SysRefNullableUInt64))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToUInt64(intData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysSingle) ||
                  methodParamType.Equals(CLRType.SysRefSingle))
          {
              // Single follows the shared non-nullable rule.
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(Single);
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Single keeps 24 bits of mantissa, so ints beyond 16777216 may round; 16777217
                  // becomes 16777216.
                  clrValue = Convert.ToSingle(intData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableSingle) ||
                  methodParamType.Equals(CLRType.SysRefNullableSingle))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToSingle(intData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysDouble) ||
                  methodParamType.Equals(CLRType.SysRefDouble))
          {
              // Double follows the shared non-nullable rule.
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(Double);
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Double represents every Int32 exactly, so no precision is lost here.
                  clrValue = Convert.ToDouble(intData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableDouble) ||
                  methodParamType.Equals(CLRType.SysRefNullableDouble))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToDouble(intData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysDecimal) ||
              methodParamType.Equals(CLRType.SysRefDecimal))
          {
              // Decimal.Zero is the same value as default(decimal), so OUT Decimal behaves like
              // the other placeholders.
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = Decimal.Zero;
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Exact for every Int32.
                  clrValue = Convert.ToDecimal(intData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableDecimal) ||
                  methodParamType.Equals(CLRType.SysRefNullableDecimal))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToDecimal(intData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysString) ||
              methodParamType.Equals(CLRType.SysRefString))
          {
              // String is a reference type, so OUT or a null flag returns a null reference rather
              // than an empty string.
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  // Formats with the current culture; 42 gives "42", and a negative number uses
                  // that culture's negative sign.
                  clrValue = Convert.ToString(intData);
              }
          }
          else if (methodParamType.Equals(CLRType.OraString) ||
              methodParamType.Equals(CLRType.OraRefString))
          {
              // OracleString and OracleDecimal targets never get a plain null; OUT and null both
              // map to the type's own Null value, so the callee always receives an instance it can
              // test with IsNull.
              if ((paramDirection == OracleMethodParamDirection.OUT) ||
                  (oracleParam.paramNull == 1))
              {
                  clrValue = OracleString.Null;
              }
              else
              {
                  // The text is built with the same culture-dependent formatting as the String
                  // branch before wrapping.
                  clrValue = new OracleString(Convert.ToString(intData));
              }
          }
          else if (methodParamType.Equals(CLRType.OraDecimal) ||
              methodParamType.Equals(CLRType.OraRefDecimal))
          {
              // OracleDecimal target uses the same OUT or null rule as OracleString.
              if ((paramDirection == OracleMethodParamDirection.OUT) ||
                  (oracleParam.paramNull == 1))
              {
                  clrValue = OracleDecimal.Null;
              }
              else
              {
                  // Wraps the int directly, without going through a string.
                  clrValue = new OracleDecimal(intData);
              }
          }
          else
              throw new InvalidCastException(methodParamType.FullName);

          // Reached only on success, so a thrown conversion leaves an entry trace with no matching
          // exit trace.
          if (OraClrTrace.m_TraceLevel > 0)
          {
              OraClrTrace.Trace(1U, new string[] {
                                " (EXIT) OracleAssembly::" +
                                "ConvertInt()\n" });
          }
          // Value types come back boxed; the caller must unbox to the exact target type.
          return clrValue;

      }

      /// <summary>
      /// Float counterpart of ConvertInt, reading oracleParam.floatParam. It supports the same
      /// target types except Char, so a Char parameter ends in InvalidCastException. Conversions to
      /// integer types round instead of truncating, and the wider floating and decimal targets
      /// expose float's limited precision.
      /// </summary>
      private object ConvertFloat(OracleMethodParameter oracleParam, Type methodParamType)
      {
          // Tracing here follows the same level check as in ConvertInt.
          if (OraClrTrace.m_TraceLevel > 0)
          {
              OraClrTrace.Trace(1U, new string[] {
                                " (ENTRY) OracleAssembly::" +
                                "ConvertFloat()\n" });
          }

          // Left null for the nullable, byte array and String targets on OUT or a null flag, as in
          // ConvertInt.
          object clrValue = null;
          OracleMethodParamDirection paramDirection =
              (OracleMethodParamDirection)oracleParam.paramDirection;
          // Read before the direction and null checks and then ignored on those paths.
          float floatdata = oracleParam.floatParam;

          // The chain starts at Byte; there is no Char branch for floating sources.
          if (methodParamType.Equals(CLRType.SysByte) ||
              methodParamType.Equals(CLRType.SysRefByte))
          {
              // OUT direction returns the placeholder without reading floatdata.
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(Byte);
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Convert rounds to the nearest integer with ties to even, so 2.5f gives 2 and
                  // 3.5f gives 4; results outside 0..255, and NaN, throw OverflowException.
                  clrValue = Convert.ToByte(floatdata);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableByte) ||
                  methodParamType.Equals(CLRType.SysRefNullableByte))
          {
              // Only a flag of exactly 0 produces a value; otherwise the result stays null.
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToByte(floatdata);
              }
          }
          else if (methodParamType.Equals(CLRType.SysSByte) ||
                  methodParamType.Equals(CLRType.SysRefSByte))
          {
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(SByte);
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Same rounding as Byte, with a valid range of -128 through 127.
                  clrValue = Convert.ToSByte(floatdata);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableSByte) ||
                  methodParamType.Equals(CLRType.SysRefNullableSByte))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToSByte(floatdata);
              }
          }
          else if (methodParamType.Equals(CLRType.SysArrByte) ||
              methodParamType.Equals(CLRType.SysRefArrByte))
          {
              // OUT or a null flag leaves a null array.
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  oracleParam.paramNull == 0)
              {
                  // The float is turned into an OracleDecimal and its BinData byte form is
                  // returned, not the IEEE bytes of the float.
                  OracleDecimal Temp = new OracleDecimal(floatdata);
                  clrValue = Temp.BinData;
              }
          }
          else if (methodParamType.Equals(CLRType.SysInt16) ||
                  methodParamType.Equals(CLRType.SysRefInt16))
          {
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(short);
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Rounds half to even and throws OverflowException outside -32768..32767.
                  clrValue = Convert.ToInt16(floatdata);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableInt16) ||
                  methodParamType.Equals(CLRType.SysRefNullableInt16))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToInt16(floatdata);
              }
          }
          else if (methodParamType.Equals(CLRType.SysUInt16) ||
                  methodParamType.Equals(CLRType.SysRefUInt16))
          {
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(ushort);
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // -0.4f rounds to 0 and succeeds, while -0.6f rounds to -1 and throws
                  // OverflowException.
                  clrValue = Convert.ToUInt16(floatdata);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableUInt16) ||
                  methodParamType.Equals(CLRType.SysRefNullableUInt16))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToUInt16(floatdata);
              }
          }
          else if (methodParamType.Equals(CLRType.SysInt32) ||
              methodParamType.Equals(CLRType.SysRefInt32))
          {
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(Int32);
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Large floats are already approximate, since float holds 24 mantissa bits;
                  // 16777217 arrives as 16777216 before rounding.
                  clrValue = Convert.ToInt32(floatdata);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableInt32) ||
                  methodParamType.Equals(CLRType.SysRefNullableInt32))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToInt32(floatdata);
              }
          }
          else if (methodParamType.Equals(CLRType.SysUInt32) |
                  methodParamType.Equals(CLRType.SysRefUInt32))
          {
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(UInt32);
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Negative values that round below zero, and values that round beyond
                  // 4294967295, throw OverflowException.
                  clrValue = Convert.ToUInt32(floatdata);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableUInt32) ||
                  methodParamType.Equals(CLRType.SysRefNullableUInt32))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToUInt32(floatdata);
              }
          }
          else if (methodParamType.Equals(CLRType.SysInt64) ||
              methodParamType.Equals(CLRType.SysRefInt64))
          {
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(Int64);
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Magnitudes that round beyond the Int64 range, along with NaN and infinities,
                  // throw OverflowException.
                  clrValue = Convert.ToInt64(floatdata);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableInt64) ||
                  methodParamType.Equals(CLRType.SysRefNullableInt64))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToInt64(floatdata);
              }
          }
          else if (methodParamType.Equals(CLRType.SysUInt64) ||
              methodParamType.Equals(CLRType.SysRefUInt64))
          {
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(UInt64);
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Same rounding rule; negative results throw OverflowException.
                  clrValue = Convert.ToUInt64(floatdata);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableUInt64) ||
                  methodParamType.Equals(CLRType.SysRefNullableUInt64))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToUInt64(floatdata);
              }
          }
          else if (methodParamType.Equals(CLRType.SysSingle) ||
                  methodParamType.Equals(CLRType.SysRefSingle))
          {
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(Single);
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Identity conversion, so NaN and infinities pass through unchanged.
                  clrValue = Convert.ToSingle(floatdata);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableSingle) ||
                  methodParamType.Equals(CLRType.SysRefNullableSingle))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToSingle(floatdata);
              }
          }
          else if (methodParamType.Equals(CLRType.SysDouble) ||
                  methodParamType.Equals(CLRType.SysRefDouble))
          {
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(Double);
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Widening keeps the float's binary value exactly, so 0.1f becomes
                  // 0.10000000149011612 rather than 0.1.
                  clrValue = Convert.ToDouble(floatdata);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableDouble) ||
                  methodParamType.Equals(CLRType.SysRefNullableDouble))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToDouble(floatdata);
              }
          }
          else if (methodParamType.Equals(CLRType.SysDecimal) ||
              methodParamType.Equals(CLRType.SysRefDecimal))
          {
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = Decimal.Zero;
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // The float is rounded to about 7 significant digits, so 0.1f gives 0.1m; NaN,
                  // infinities and values beyond the Decimal range throw OverflowException.
                  clrValue = Convert.ToDecimal(floatdata);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableDecimal) ||
                  methodParamType.Equals(CLRType.SysRefNullableDecimal))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToDecimal(floatdata);
              }
          }
          else if (methodParamType.Equals(CLRType.SysString) ||
              methodParamType.Equals(CLRType.SysRefString))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  // Text uses the current culture's decimal separator, so 1.5f can become "1,5"
                  // under a culture that uses a comma.
                  clrValue = Convert.ToString(floatdata);
              }
          }
          else if (methodParamType.Equals(CLRType.OraString) ||
              methodParamType.Equals(CLRType.OraRefString))
          {
              // OracleString target gives OracleString.Null on OUT or a null flag.
              if ((paramDirection == OracleMethodParamDirection.OUT) ||
                  (oracleParam.paramNull == 1))
              {
                  clrValue = OracleString.Null;
              }
              else
              {
                  // Goes through the same culture-dependent text as the String branch.
                  clrValue = new OracleString(Convert.ToString(floatdata));
              }
          }
          else if (methodParamType.Equals(CLRType.OraDecimal) ||
              methodParamType.Equals(CLRType.OraRefDecimal))
          {
              // OracleDecimal target gives OracleDecimal.Null on OUT or a null flag.
              if ((paramDirection == OracleMethodParamDirection.OUT) ||
                  (oracleParam.paramNull == 1))
              {
                  clrValue = OracleDecimal.Null;
              }
              else
              {
                  // Built directly from the float value.
                  clrValue = new OracleDecimal(floatdata);
              }
          }
          else
              throw new InvalidCastException(methodParamType.FullName);

          // Skipped when a conversion above throws.
          if (OraClrTrace.m_TraceLevel > 0)
          {
              OraClrTrace.Trace(1U, new string[] {
                                " (EXIT) OracleAssembly::" +
                                "ConvertFloat()\n" });
          }

          // Returned boxed.
          return clrValue;
      }

      /// <summary>
      /// Double counterpart of ConvertFloat, reading oracleParam.doubleParam, with the same targets
      /// and no Char branch. Integer targets round half to even and throw OverflowException when
      /// out of range. Single narrows without range checking, and Decimal keeps about 15
      /// significant digits.
      /// </summary>
      private object ConvertDouble(OracleMethodParameter oracleParam, Type methodParamType)
      {
          // Tracing here follows the same level check as in the other two methods.
          if (OraClrTrace.m_TraceLevel > 0)
          {
              OraClrTrace.Trace(1U, new string[] {
                                " (ENTRY) OracleAssembly::" +
                                "ConvertDouble()\n" });
          }

          // Null is the intended result for nullable, byte array and String targets on OUT or a
          // null flag.
          object clrValue = null;
          OracleMethodParamDirection paramDirection =
              (OracleMethodParamDirection)oracleParam.paramDirection;
          // Ignored on the OUT and null paths.
          double doubleData = oracleParam.doubleParam;

          // There is no Char branch, so a Char target ends in InvalidCastException.
          if (methodParamType.Equals(CLRType.SysByte) ||
              methodParamType.Equals(CLRType.SysRefByte))
          {
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(Byte);
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // 254.5 rounds to 254 (ties to even); anything rounding outside 0..255, and NaN,
                  // throws OverflowException.
                  clrValue = Convert.ToByte(doubleData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableByte) ||
                  methodParamType.Equals(CLRType.SysRefNullableByte))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToByte(doubleData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysSByte) ||
                  methodParamType.Equals(CLRType.SysRefSByte))
          {
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(SByte);
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Valid range after rounding is -128 through 127.
                  clrValue = Convert.ToSByte(doubleData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableSByte) ||
                  methodParamType.Equals(CLRType.SysRefNullableSByte))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToSByte(doubleData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysArrByte) ||
              methodParamType.Equals(CLRType.SysRefArrByte))
          {
              // Unlike the int and float versions, this branch assigns null explicitly; the
              // outcome is the same null array.
              if ((paramDirection == OracleMethodParamDirection.OUT) ||
                  oracleParam.paramNull == 1)
                  clrValue = null;
              else
              {
                  // The double goes through OracleDecimal, and its BinData byte form is returned,
                  // not the eight IEEE bytes.
                  OracleDecimal Temp = new OracleDecimal(doubleData);
                  clrValue = Temp.BinData;
              }
          }
          else if (methodParamType.Equals(CLRType.SysInt16) ||
                  methodParamType.Equals(CLRType.SysRefInt16))
          {
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(short);
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Rounds half to even, then checks the Int16 range.
                  clrValue = Convert.ToInt16(doubleData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableInt16) ||
                  methodParamType.Equals(CLRType.SysRefNullableInt16))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToInt16(doubleData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysUInt16) ||
                  methodParamType.Equals(CLRType.SysRefUInt16))
          {
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(ushort);
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Negative values rounding below zero throw OverflowException.
                  clrValue = Convert.ToUInt16(doubleData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableUInt16) ||
                  methodParamType.Equals(CLRType.SysRefNullableUInt16))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToUInt16(doubleData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysInt32) ||
              methodParamType.Equals(CLRType.SysRefInt32))
          {
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(int);
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Ties go to the even neighbour, so -1.5 gives -2 and 2.5 gives 2.
                  clrValue = Convert.ToInt32(doubleData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableInt32) ||
                  methodParamType.Equals(CLRType.SysRefNullableInt32))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToInt32(doubleData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysUInt32) |
                  methodParamType.Equals(CLRType.SysRefUInt32))
          {
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(uint);
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Valid range after rounding is 0 through 4294967295.
                  clrValue = Convert.ToUInt32(doubleData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableUInt32) ||
                  methodParamType.Equals(CLRType.SysRefNullableUInt32))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToUInt32(doubleData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysInt64) ||
              methodParamType.Equals(CLRType.SysRefInt64))
          {
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(Int64);
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Doubles at or beyond about 9.22e18 in magnitude, and NaN, throw
                  // OverflowException.
                  clrValue = Convert.ToInt64(doubleData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableInt64) ||
                  methodParamType.Equals(CLRType.SysRefNullableInt64))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToInt64(doubleData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysUInt64) ||
              methodParamType.Equals(CLRType.SysRefUInt64))
          {
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(UInt64);
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Negative values rounding below zero, and very large values, throw
                  // OverflowException.
                  clrValue = Convert.ToUInt64(doubleData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableUInt64) ||
                  methodParamType.Equals(CLRType.SysRefNullableUInt64))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToUInt64(doubleData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysSingle) ||
                  methodParamType.Equals(CLRType.SysRefSingle))
          {
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(Single);
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Narrowing takes the nearest float without a range check, so 1e39 becomes
                  // positive infinity instead of throwing.
                  clrValue = Convert.ToSingle(doubleData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableSingle) ||
                  methodParamType.Equals(CLRType.SysRefNullableSingle))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToSingle(doubleData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysDouble) ||
                  methodParamType.Equals(CLRType.SysRefDouble))
          {
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = default(Double);
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Identity conversion; NaN and infinities are kept.
                  clrValue = Convert.ToDouble(doubleData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableDouble) ||
                  methodParamType.Equals(CLRType.SysRefNullableDouble))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToDouble(doubleData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysDecimal) ||
              methodParamType.Equals(CLRType.SysRefDecimal))
          {
              if (paramDirection == OracleMethodParamDirection.OUT)
                  clrValue = Decimal.Zero;
              else
              {
                  if (oracleParam.paramNull == 1)
                    throw new System.ArgumentNullException();
                  // Rounds to about 15 significant digits, so 0.1 gives 0.1m; NaN, infinities and
                  // magnitudes of 1e29 or more throw OverflowException.
                  clrValue = Convert.ToDecimal(doubleData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysNullableDecimal) ||
                  methodParamType.Equals(CLRType.SysRefNullableDecimal))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  clrValue = Convert.ToDecimal(doubleData);
              }
          }
          else if (methodParamType.Equals(CLRType.SysString) ||
              methodParamType.Equals(CLRType.SysRefString))
          {
              if ((paramDirection != OracleMethodParamDirection.OUT) &&
                  (oracleParam.paramNull == 0))
              {
                  // Formatting follows the current culture, including its decimal separator.
                  clrValue = Convert.ToString(doubleData);
              }
          }
          else if (methodParamType.Equals(CLRType.OraString) ||
              methodParamType.Equals(CLRType.OraRefString))
          {
              // OracleString target gives OracleString.Null on OUT or a null flag.
              if ((paramDirection == OracleMethodParamDirection.OUT) ||
                  (oracleParam.paramNull == 1))
              {
                  clrValue = OracleString.Null;
              }
              else
              {
                  // Uses the same culture-dependent text as the String branch.
                  clrValue = new OracleString(Convert.ToString(doubleData));
              }
          }
          else if (methodParamType.Equals(CLRType.OraDecimal) ||
              methodParamType.Equals(CLRType.OraRefDecimal))
          {
              // OracleDecimal target gives OracleDecimal.Null on OUT or a null flag.
              if ((paramDirection == OracleMethodParamDirection.OUT) ||
                  (oracleParam.paramNull == 1))
              {
                  clrValue = OracleDecimal.Null;
              }
              else
              {
                  // Built directly from the double value.
                  clrValue = new OracleDecimal(doubleData);
              }
          }
          else
              throw new InvalidCastException(methodParamType.FullName);

          // Reached only when a branch completed without throwing.
          if (OraClrTrace.m_TraceLevel > 0)
          {
              OraClrTrace.Trace(1U, new string[] {
                                " (EXIT) OracleAssembly::" +
                                "ConvertDouble()\n" });
          }

          // Returned boxed, for the caller to unbox to the exact parameter type.
          return clrValue;
      }
  }
}
