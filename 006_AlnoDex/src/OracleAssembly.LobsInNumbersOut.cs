/*
 * Carries values between database arguments and the CLR method being called, in both directions.
 * ConvertClob, ConvertBlob, ConvertBFile, ConvertRowid, ConvertXmltype and ConvertRefcursor read
 * an incoming OracleMethodParameter and build the object for a method parameter whose Type matches
 * a CLRType constant, plain or by-ref; any other Type throws InvalidCastException. OUT arguments
 * get a default or null, and a LOB or XMLType wrapper is made only for a non-null value, read,
 * then disposed unless the wrapper itself is the result. ConvertToInt, ConvertToFloat,
 * ConvertToDouble, ConvertToNumber and ConvertToDate go the other way, storing a method value in a
 * native field.
 */
using System;

using Oracle.DataAccess.Types;
using Oracle.DataAccess.Client;

namespace AlnoDex
{
  internal partial class OracleAssembly:MarshalByRefObject
  {
    // convert all the Oracle clr db types into Oracle.DataAccess.Types
    private Object ConvertClob(OracleMethodParameter oracleParam, Type methodParamType)
    {
      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (ENTRY) OracleAssembly::ConvertClob()\n");

      // methodParam stays null for OUT or null arguments unless a branch sets a default. clobParam
      // stays null unless the argument is IN or IN OUT and has a value.
      object methodParam = null;
      OracleClob clobParam = null;

      // Direction and type are held as ints on the parameter and cast to the enums once; paramDir
      // decides every branch below.
      OracleMethodParamDirection paramDir = (OracleMethodParamDirection)oracleParam.paramDirection;
      OracleMethodParamType paramType = (OracleMethodParamType)oracleParam.paramType;

      // in and in/out param
      if (paramDir != OracleMethodParamDirection.OUT && oracleParam.paramNull == (int)OracleKeywords.FALSE)
      {
        // The locator field is picked by the declared SQL type. Any type other than CLOB is
        // treated as NCLOB, and that is what the third constructor argument flags.
        IntPtr clobLoc = 
          paramType == OracleMethodParamType.CLOB ? oracleParam.clobParam : oracleParam.nclobParam;
        // The OracleClob is created only when there is a value to read. Every branch below that
        // dereferences clobParam is guarded by the same direction and null test, otherwise it
        // would throw NullReferenceException.
        clobParam = (new OracleClob(clobLoc, false, paramType != OracleMethodParamType.CLOB, false));
      }

      // Branches are tried in a fixed order, each matching a type and its by-ref form. Plain value
      // targets give a default for OUT and throw ArgumentNullException for a null value. Nullable,
      // array and string targets give null in both cases.
      if (methodParamType.Equals(CLRType.SysChar) ||
          methodParamType.Equals(CLRType.SysRefChar))
      {
        // A char cannot be null, so OUT gets '\0' as a placeholder and the CLOB is not read.
        if (paramDir == OracleMethodParamDirection.OUT)
          methodParam = '\0';
        else
        {
          if (oracleParam.paramNull == (int)OracleKeywords.TRUE)
            throw new ArgumentNullException();
          // Convert.ToChar on a string needs exactly one character. Anything longer or empty
          // throws FormatException, and the CLOB is not disposed on that path.
          methodParam = Convert.ToChar(clobParam.Value);
          // The value has been copied out, so the locator wrapper is released at once. Only the
          // OracleClob target keeps it alive.
          clobParam.Dispose();
          clobParam = null;
        }
      }
      else if (methodParamType.Equals(CLRType.SysNullableChar) ||
               methodParamType.Equals(CLRType.SysRefNullableChar))
      {
        // A nullable target takes null for OUT or for a null value instead of throwing, so
        // methodParam is left null. The same pattern repeats for every nullable type below.
        if (paramDir != OracleMethodParamDirection.OUT && 
            oracleParam.paramNull == (int)OracleKeywords.FALSE)
        {
          methodParam = Convert.ToChar(clobParam.Value);
          clobParam.Dispose();
          clobParam = null;
        }
      }
      else if (methodParamType.Equals(CLRType.SysByte) ||
               methodParamType.Equals(CLRType.SysRefByte))
      {
        // byte.MinValue is 0, the OUT default.
        if (paramDir == OracleMethodParamDirection.OUT)
          methodParam = byte.MinValue;
        else
        {
          if (oracleParam.paramNull == (int)OracleKeywords.TRUE)
            throw new ArgumentNullException();
          // Convert.ToByte parses the CLOB text: "200" gives 200, "256" throws OverflowException
          // and "x" throws FormatException. The other numeric branches behave the same way within
          // their own ranges.
          methodParam = Convert.ToByte(clobParam.Value);
          clobParam.Dispose();
          clobParam = null;
        }
      }
      else if (methodParamType.Equals(CLRType.SysNullableByte) ||
               methodParamType.Equals(CLRType.SysRefNullableByte))
      {
        if (paramDir != OracleMethodParamDirection.OUT &&
            oracleParam.paramNull == (int)OracleKeywords.FALSE)
        {
          methodParam = Convert.ToByte(clobParam.Value);
          clobParam.Dispose();
          clobParam = null;
        }
      }
      else if (methodParamType.Equals(CLRType.SysSByte) ||
               methodParamType.Equals(CLRType.SysRefSByte))
      {
        if (paramDir == OracleMethodParamDirection.OUT)
          methodParam = (sbyte)0;
        else
        {
          if (oracleParam.paramNull == (int)OracleKeywords.TRUE)
            throw new ArgumentNullException();
          // The range is -128 to 127, so "-5" is accepted and "200" throws OverflowException.
          methodParam = Convert.ToSByte(clobParam.Value);
          clobParam.Dispose();
          clobParam = null;
        }
      }
      else if (methodParamType.Equals(CLRType.SysNullableSByte) ||
               methodParamType.Equals(CLRType.SysRefNullableSByte))
      {
        if (paramDir != OracleMethodParamDirection.OUT &&
            oracleParam.paramNull == (int)OracleKeywords.FALSE)
        {
          methodParam = Convert.ToSByte(clobParam.Value);
          clobParam.Dispose();
          clobParam = null;
        }
      }
      else if (methodParamType.Equals(CLRType.SysArrChar) ||
               methodParamType.Equals(CLRType.SysRefArrChar))
      {
        if (paramDir != OracleMethodParamDirection.OUT &&
            oracleParam.paramNull == (int)OracleKeywords.FALSE)
        {
          // The whole CLOB text is copied into a new char array. A char[] target has no OUT
          // default and stays null.
          methodParam = clobParam.Value.ToCharArray();
          clobParam.Dispose();
          clobParam = null;
        }
      }
      else if (methodParamType.Equals(CLRType.SysInt16) ||
               methodParamType.Equals(CLRType.SysRefInt16))
      {
        if (paramDir == OracleMethodParamDirection.OUT)
          methodParam = (Int16)0;
        else
        {
          if (oracleParam.paramNull == (int)OracleKeywords.TRUE)
            throw new ArgumentNullException();
          // Int16 holds -32768 to 32767, so text such as "40000" throws OverflowException.
          methodParam = Convert.ToInt16(clobParam.Value);
          clobParam.Dispose();
          clobParam = null;
        }
      }
      else if (methodParamType.Equals(CLRType.SysNullableInt16) ||
               methodParamType.Equals(CLRType.SysRefNullableInt16))
      {
        if (paramDir != OracleMethodParamDirection.OUT &&
            oracleParam.paramNull == (int)OracleKeywords.FALSE)
        {
          methodParam = Convert.ToInt16(clobParam.Value);
          clobParam.Dispose();
          clobParam = null;
        }
      }
      else if (methodParamType.Equals(CLRType.SysUInt16) ||
               methodParamType.Equals(CLRType.SysRefUInt16))
      {
        if (paramDir == OracleMethodParamDirection.OUT)
          methodParam = UInt16.MinValue;
        else
        {
          if (oracleParam.paramNull == (int)OracleKeywords.TRUE)
            throw new ArgumentNullException();
          // An unsigned target rejects negative text such as "-1" with OverflowException.
          methodParam = Convert.ToUInt16(clobParam.Value);
          clobParam.Dispose();
          clobParam = null;
        }
      }
      else if (methodParamType.Equals(CLRType.SysNullableUInt16) ||
               methodParamType.Equals(CLRType.SysRefNullableUInt16))
      {
        if (paramDir != OracleMethodParamDirection.OUT &&
            oracleParam.paramNull == (int)OracleKeywords.FALSE)
        {
          methodParam = Convert.ToUInt16(clobParam.Value);
          clobParam.Dispose();
          clobParam = null;
        }
      }
      else if (methodParamType.Equals(CLRType.SysInt32) ||
               methodParamType.Equals(CLRType.SysRefInt32))
      {
        if (paramDir == OracleMethodParamDirection.OUT)
          methodParam = 0;
        else
        {
          if (oracleParam.paramNull == (int)OracleKeywords.TRUE)
            throw new ArgumentNullException();
          // Convert.ToInt32 accepts surrounding spaces and a sign, so " -42 " gives -42, while
          // "4.2" throws FormatException.
          methodParam = Convert.ToInt32(clobParam.Value);
          clobParam.Dispose();
          clobParam = null;
        }
      }
      else if (methodParamType.Equals(CLRType.SysNullableInt32) ||
               methodParamType.Equals(CLRType.SysRefNullableInt32))
      {
        if (paramDir != OracleMethodParamDirection.OUT &&
            oracleParam.paramNull == (int)OracleKeywords.FALSE)
        {
          methodParam = Convert.ToInt32(clobParam.Value);
          clobParam.Dispose();
          clobParam = null;
        }
      }
      else if (methodParamType.Equals(CLRType.SysUInt32) ||
               methodParamType.Equals(CLRType.SysRefUInt32))
      {
        if (paramDir == OracleMethodParamDirection.OUT)
          methodParam = UInt32.MinValue;
        else
        {
          if (oracleParam.paramNull == (int)OracleKeywords.TRUE)
            throw new ArgumentNullException();
          // UInt32 holds 0 to 4294967295; text outside that range throws OverflowException.
          methodParam = Convert.ToUInt32(clobParam.Value);
          clobParam.Dispose();
          clobParam = null;
        }
      }
      else if (methodParamType.Equals(CLRType.SysNullableUInt32) ||
               methodParamType.Equals(CLRType.SysRefNullableUInt32))
      {
        if (paramDir != OracleMethodParamDirection.OUT &&
            oracleParam.paramNull == (int)OracleKeywords.FALSE)
        {
          methodParam = Convert.ToUInt32(clobParam.Value);
          clobParam.Dispose();
          clobParam = null;
        }
      }
      else if (methodParamType.Equals(CLRType.SysInt64) ||
               methodParamType.Equals(CLRType.SysRefInt64))
      {
        if (paramDir == OracleMethodParamDirection.OUT)
          methodParam = 0L;
        else
        {
          if (oracleParam.paramNull == (int)OracleKeywords.TRUE)
            throw new ArgumentNullException();
          // Int64 parsing follows the same rules as Int32, over the 64-bit range.
          methodParam = Convert.ToInt64(clobParam.Value);
          clobParam.Dispose();
          clobParam = null;
        }
      }
      else if (methodParamType.Equals(CLRType.SysNullableInt64) ||
               methodParamType.Equals(CLRType.SysRefNullableInt64))
      {
        if (paramDir != OracleMethodParamDirection.OUT &&
            oracleParam.paramNull == (int)OracleKeywords.FALSE)
        {
          methodParam = Convert.ToInt64(clobParam.Value);
          clobParam.Dispose();
          clobParam = null;
        }
      }
      else if (methodParamType.Equals(CLRType.SysUInt64) ||
               methodParamType.Equals(CLRType.SysRefUInt64))
      {
        if (paramDir == OracleMethodParamDirection.OUT)
          methodParam = UInt64.MinValue;
        else
        {
          if (oracleParam.paramNull == (int)OracleKeywords.TRUE)
            throw new ArgumentNullException();
          methodParam = Convert.ToUInt64(clobParam.Value);
          clobParam.Dispose();
          clobParam = null;
        }
      }
      else if (methodParamType.Equals(CLRType.SysNullableUInt64) ||
               methodParamType.Equals(CLRType.SysRefNullableUInt64))
      {
        if (paramDir != OracleMethodParamDirection.OUT &&
            oracleParam.paramNull == (int)OracleKeywords.FALSE)
        {
          methodParam = Convert.ToUInt64(clobParam.Value);
          clobParam.Dispose();
          clobParam = null;
        }
      }
      else if (methodParamType.Equals(CLRType.SysSingle) ||
               methodParamType.Equals(CLRType.SysRefSingle))
      {
        if (paramDir == OracleMethodParamDirection.OUT)
          methodParam = 0f;
        else
        {
          if (oracleParam.paramNull == (int)OracleKeywords.TRUE)
            throw new ArgumentNullException();
          // Parsed with the current culture, so whether "1.5" reads as one and a half depends on
          // that culture's decimal separator.
          methodParam = Convert.ToSingle(clobParam.Value);
          clobParam.Dispose();
          clobParam = null;
        }
      }
      else if (methodParamType.Equals(CLRType.SysNullableSingle) ||
               methodParamType.Equals(CLRType.SysRefNullableSingle))
      {
        if (paramDir != OracleMethodParamDirection.OUT &&
            oracleParam.paramNull == (int)OracleKeywords.FALSE)
        {
          methodParam = Convert.ToSingle(clobParam.Value);
          clobParam.Dispose();
          clobParam = null;
        }
      }
      else if (methodParamType.Equals(CLRType.SysDouble) ||
               methodParamType.Equals(CLRType.SysRefDouble))
      {
        if (paramDir == OracleMethodParamDirection.OUT)
          methodParam = 0d;
        else
        {
          if (oracleParam.paramNull == (int)OracleKeywords.TRUE)
            throw new ArgumentNullException();
          // Same culture rule as the Single branch. Longer numeric text is rounded to the roughly
          // 15 to 17 significant digits a double keeps.
          methodParam = Convert.ToDouble(clobParam.Value);
          clobParam.Dispose();
          clobParam = null;
        }
      }
      else if (methodParamType.Equals(CLRType.SysNullableDouble) ||
               methodParamType.Equals(CLRType.SysRefNullableDouble))
      {
        if (paramDir != OracleMethodParamDirection.OUT &&
            oracleParam.paramNull == (int)OracleKeywords.FALSE)
        {
          methodParam = Convert.ToDouble(clobParam.Value);
          clobParam.Dispose();
          clobParam = null;
        }
      }
      else if (methodParamType.Equals(CLRType.SysDecimal) ||
               methodParamType.Equals(CLRType.SysRefDecimal))
      {
        if (paramDir == OracleMethodParamDirection.OUT)
          methodParam = Decimal.Zero;
        else
        {
          if (oracleParam.paramNull == (int)OracleKeywords.TRUE)
            throw new ArgumentNullException();
          // Decimal keeps 28 to 29 significant digits, and the text is parsed with the current
          // culture as well.
          methodParam = Convert.ToDecimal(clobParam.Value);
          clobParam.Dispose();
          clobParam = null;
        }
      }
      else if (methodParamType.Equals(CLRType.SysNullableDecimal) ||
               methodParamType.Equals(CLRType.SysRefNullableDecimal))
      {
        if (paramDir != OracleMethodParamDirection.OUT &&
            oracleParam.paramNull == (int)OracleKeywords.FALSE)
        {
          methodParam = Convert.ToDecimal(clobParam.Value);
          clobParam.Dispose();
          clobParam = null;
        }
      }
      else if (methodParamType.Equals(CLRType.SysString) ||
               methodParamType.Equals(CLRType.SysRefString))
      {
        if (paramDir != OracleMethodParamDirection.OUT &&
            oracleParam.paramNull == (int)OracleKeywords.FALSE)
        {
          // The entire CLOB is read into one string before the wrapper is released.
          methodParam = clobParam.Value;
          clobParam.Dispose();
          clobParam = null;
        }
      }
      else if (methodParamType.Equals(CLRType.SysDateTime) ||
               methodParamType.Equals(CLRType.SysRefDateTime))
      {
        if (paramDir == OracleMethodParamDirection.OUT)
          methodParam = DateTime.MinValue;
        else
        {
          if (oracleParam.paramNull == (int)OracleKeywords.TRUE)
            throw new ArgumentNullException();
          // Convert.ToDateTime parses the text with the current culture, so the same text can give
          // different dates under different cultures.
          methodParam = Convert.ToDateTime(clobParam.Value);
          clobParam.Dispose();
          clobParam = null;
        }
      }
      else if (methodParamType.Equals(CLRType.SysNullableDateTime) ||
               methodParamType.Equals(CLRType.SysRefNullableDateTime))
      {
        if (paramDir != OracleMethodParamDirection.OUT &&
            oracleParam.paramNull == (int)OracleKeywords.FALSE)
        {
          methodParam = Convert.ToDateTime(clobParam.Value);
          clobParam.Dispose();
          clobParam = null;
        }
      }
      else if (methodParamType.Equals(CLRType.OraString) ||
               methodParamType.Equals(CLRType.OraRefString))
      {
        // The OracleString target is never a null reference: OUT or a null value gives
        // OracleString.Null, whatever m_providerNull holds.
        if (paramDir != OracleMethodParamDirection.OUT && 
            oracleParam.paramNull == (int)OracleKeywords.FALSE)
        {
          // The CLOB text is copied into the OracleString, so the wrapper can be disposed straight
          // after.
          methodParam = new OracleString(clobParam.Value);
          clobParam.Dispose();
          clobParam = null;
        }
        else
          methodParam = OracleString.Null;
      }
      else if (methodParamType.Equals(CLRType.OraClob) ||
               methodParamType.Equals(CLRType.OraRefClob))
      {
        // The locator wrapper itself is handed to the method and is not disposed here. A null IN
        // value becomes OracleClob.Null only when m_providerNull is set, and stays a plain null
        // otherwise.
        if (paramDir != OracleMethodParamDirection.OUT)
        {
          if (oracleParam.paramNull == (int)OracleKeywords.FALSE)
            methodParam = clobParam;
          else if (OraClrTrace.m_providerNull == (uint)OracleKeywords.TRUE)
            methodParam = OracleClob.Null;
        }
      }
      else
      {
        // This is the only throwing path that can hold an open wrapper, so the wrapper is disposed
        // before the exception leaves the method.
        if (clobParam != null)
        {
          clobParam.Dispose();
          clobParam = null;
        }
        throw new InvalidCastException(methodParamType.FullName);
      }

      if(OraClrTrace.m_TraceLevel > 0)
          OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (EXIT) OracleAssembly::ConvertClob()\n");
      // For the OracleClob target this is the live wrapper; every other branch has already
      // disposed its own.
      return methodParam;
    }

    /// <summary>
    /// Maps a BLOB argument onto OracleBlob, OracleBinary or byte[]. Only OracleBlob hands the
    /// locator itself to the method; the other targets copy the bytes and dispose it.
    /// </summary>
    private Object ConvertBlob(OracleMethodParameter oracleParam, Type methodParamType)
    {
      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (ENTRY) OracleAssembly::ConvertBlob()\n");

      object methodParam = null;

      OracleMethodParamDirection paramDir = (OracleMethodParamDirection)oracleParam.paramDirection;
      if (methodParamType.Equals(CLRType.OraBlob) ||
          methodParamType.Equals(CLRType.OraRefBlob))
      {
        // For OUT nothing is created and null is returned. A null value gives OracleBlob.Null only
        // when m_providerNull is TRUE, and a plain null otherwise.
        if (paramDir != OracleMethodParamDirection.OUT)
        {
          if (oracleParam.paramNull == (int)OracleKeywords.FALSE)
          {
            IntPtr blobLoc = oracleParam.blobParam;
            // The wrapper is returned undisposed, so it stays open after this method returns.
            methodParam = (new OracleBlob(blobLoc, false, false));
          }
          else if (OraClrTrace.m_providerNull == (uint)OracleKeywords.TRUE)
            methodParam = OracleBlob.Null;
        }
      }
      else if (methodParamType.Equals(CLRType.OraBinary) ||
               methodParamType.Equals(CLRType.OraRefBinary))
      {
        // OracleBinary.Null is returned for OUT or a null value, regardless of m_providerNull.
        if (paramDir != OracleMethodParamDirection.OUT && 
            oracleParam.paramNull == (int)OracleKeywords.FALSE)
        {
          IntPtr blobLoc = oracleParam.blobParam;
          OracleBlob blobParam = (new OracleBlob(blobLoc, false, false));
          // Value is read before Dispose, so the bytes are already in managed memory when the
          // wrapper is released.
          methodParam = new OracleBinary(blobParam.Value);
          blobParam.Dispose();
          blobParam = null;
        }
        else
          methodParam = OracleBinary.Null;
      }
      else if (methodParamType.Equals(CLRType.SysArrByte) ||
               methodParamType.Equals(CLRType.SysRefArrByte))
      {
        // The byte[] target gives null for OUT or for a null value.
        if (paramDir != OracleMethodParamDirection.OUT && 
            oracleParam.paramNull == (int)OracleKeywords.FALSE)
        {
          IntPtr blobLoc = oracleParam.blobParam;
          OracleBlob blobParam = (new OracleBlob(blobLoc, false, false));
          methodParam = blobParam.Value;
          blobParam.Dispose();
          blobParam = null;
        }
      }
      else
      {
        // No wrapper exists at this point, so nothing needs disposing before the throw.
        throw new InvalidCastException(methodParamType.FullName);
      }

      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (EXIT) OracleAssembly::ConvertBlob()\n");
      return methodParam;
    }

    /// <summary>
    /// Maps a BFILE argument onto OracleBFile or byte[].
    /// </summary>
    private Object ConvertBFile(OracleMethodParameter oracleParam, Type methodParamType)
    {
      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (ENTRY) OracleAssembly::ConvertBFile()\n");

      object methodParam = null;

      OracleMethodParamDirection paramDir = (OracleMethodParamDirection)oracleParam.paramDirection;
      if (methodParamType.Equals(CLRType.OraBFile) ||
          methodParamType.Equals(CLRType.OraRefBFile))
      {
        if (paramDir != OracleMethodParamDirection.OUT)
        {
          // The OracleBFile wrapper is returned undisposed. A null value gives OracleBFile.Null
          // only when m_providerNull is TRUE.
          if (oracleParam.paramNull == (int)OracleKeywords.FALSE)
            methodParam = (new OracleBFile(oracleParam.bfileParam));
          else if (OraClrTrace.m_providerNull == (uint)OracleKeywords.TRUE)
            methodParam = OracleBFile.Null;
        }
      }
      else if (methodParamType.Equals(CLRType.SysArrByte))
      {
        // Only the plain byte[] type is matched here, not its by-ref form, and only IN is allowed.
        // IN OUT or OUT throws InvalidCastException, and a ref byte[] throws through the final
        // else.
        if (paramDir == OracleMethodParamDirection.IN)
        {
          if (oracleParam.paramNull == (int)OracleKeywords.FALSE)
          {
            OracleBFile bfileParam = (new OracleBFile(oracleParam.bfileParam));
            // Value reads the whole file into a byte array before the wrapper is disposed.
            methodParam = bfileParam.Value;
            bfileParam.Dispose();
            bfileParam = null;
          }
        }
        else
          throw new InvalidCastException(methodParamType.FullName);
      }
      else
      {
        throw new InvalidCastException(methodParamType.FullName);
      }

      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (EXIT) OracleAssembly::ConvertBFile()\n");
      return methodParam;
    }

    /// <summary>
    /// Row ids arrive already as a string, so no locator needs releasing here. OUT or null gives
    /// null, or OracleString.Null for the Oracle string target.
    /// </summary>
    private Object ConvertRowid(OracleMethodParameter oracleParam, Type methodParamType)
    {
      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (ENTRY) OracleAssembly::ConvertRowid()\n");

      object methodParam = null;

      OracleMethodParamDirection paramDir = (OracleMethodParamDirection)oracleParam.paramDirection;
      // The text is read once up front. It is used only for IN or IN OUT arguments that are not
      // null.
      string rowidValue = oracleParam.rowidParam;
      if (methodParamType.Equals(CLRType.SysArrChar) ||
          methodParamType.Equals(CLRType.SysRefArrChar))
      {
        if (paramDir != OracleMethodParamDirection.OUT && 
            oracleParam.paramNull == (int)OracleKeywords.FALSE)
        {
          methodParam = rowidValue.ToCharArray();
        }
      }
      else if (methodParamType.Equals(CLRType.SysString) ||
               methodParamType.Equals(CLRType.SysRefString))
      {
        if (paramDir != OracleMethodParamDirection.OUT && 
            oracleParam.paramNull == (int)OracleKeywords.FALSE)
        {
          // The row id string itself is returned, not a copy.
          methodParam = rowidValue;
        }
      }
      else if (methodParamType.Equals(CLRType.OraString) ||
               methodParamType.Equals(CLRType.OraRefString))
      {
        if (paramDir == OracleMethodParamDirection.OUT || 
            oracleParam.paramNull == (int)OracleKeywords.TRUE)
          methodParam = OracleString.Null;
        else
          methodParam = new OracleString(rowidValue);
      }
      else
      {
        // Only char[], string and OracleString, each with its by-ref form, are accepted for a row
        // id.
        throw new InvalidCastException(methodParamType.FullName);
      }

      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (EXIT) OracleAssembly::ConvertRowid()\n");

      return methodParam;
    }

    /// <summary>
    /// Maps an XMLType argument onto text, OracleClob or OracleXmlType. As with CLOBs, the wrapper
    /// is created only for a non-null IN value.
    /// </summary>
    private Object ConvertXmltype(OracleMethodParameter oracleParam, Type methodParamType)
    {
      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (ENTRY) OracleAssembly::ConvertXmltype()\n");

      object methodParam = null;

      OracleMethodParamDirection paramDir = (OracleMethodParamDirection)oracleParam.paramDirection;
      OracleXmlType xmlParam = null;

      // Every branch that dereferences xmlParam repeats this same direction and null test.
      if (paramDir != OracleMethodParamDirection.OUT && oracleParam.paramNull == (int)OracleKeywords.FALSE)
      {
        IntPtr xmltypeLoc = oracleParam.xmltypeParam;
        xmlParam = (new OracleXmlType(xmltypeLoc, false));
      }

      // The accepted targets are text, char[], OracleString, OracleClob and OracleXmlType, each
      // with a by-ref form.
      if (methodParamType.Equals(CLRType.SysArrChar) ||
          methodParamType.Equals(CLRType.SysRefArrChar))
      {
        if (paramDir != OracleMethodParamDirection.OUT &&
            oracleParam.paramNull == (int)OracleKeywords.FALSE)
        {
          // Value gives the XML as text, which is copied into a char array before the wrapper is
          // disposed.
          methodParam = xmlParam.Value.ToCharArray();
          xmlParam.Dispose();
          xmlParam = null;
        }
      }
      else if (methodParamType.Equals(CLRType.SysString) ||
               methodParamType.Equals(CLRType.SysRefString))
      {
        if (paramDir != OracleMethodParamDirection.OUT &&
            oracleParam.paramNull == (int)OracleKeywords.FALSE)
        {
          // The XML text string is returned directly, and the wrapper is released.
          methodParam = xmlParam.Value;
          xmlParam.Dispose();
          xmlParam = null;
        }
      }
      else if (methodParamType.Equals(CLRType.OraString) ||
               methodParamType.Equals(CLRType.OraRefString))
      {
        if (paramDir != OracleMethodParamDirection.OUT &&
            oracleParam.paramNull == (int)OracleKeywords.FALSE)
        {
          // As with the CLOB source, OUT or null gives OracleString.Null regardless of
          // m_providerNull.
          methodParam = new OracleString(xmlParam.Value);
          xmlParam.Dispose();
          xmlParam = null;
        }
        else
          methodParam = OracleString.Null;
      }
      else if (methodParamType.Equals(CLRType.OraClob) || 
               methodParamType.Equals(CLRType.OraRefClob))
      {
        if (paramDir != OracleMethodParamDirection.OUT)
        {
          if (oracleParam.paramNull == (int)OracleKeywords.FALSE)
          {
            // A new temporary CLOB is filled with the XML text because the XMLType cannot be
            // handed over as a CLOB directly. The method then owns the new CLOB, and the XMLType
            // wrapper is released.
            OracleClob myclob = new OracleClob(false, false);
            string mystr = xmlParam.Value;
            // All mystr.Length characters are written from offset 0, so "<a/>" puts four
            // characters into the temporary CLOB.
            myclob.Write(mystr.ToCharArray(), 0, mystr.Length);
            // The new CLOB is not disposed here; the method receives it.
            methodParam = myclob;
            xmlParam.Dispose();
            xmlParam = null;
          }
          else if (OraClrTrace.m_providerNull == (uint)OracleKeywords.TRUE)
            methodParam = OracleClob.Null;
        }
      }
      else if (methodParamType.Equals(CLRType.OraXmlType) || 
               methodParamType.Equals(CLRType.OraRefXmlType))
      {
        if (paramDir != OracleMethodParamDirection.OUT)
        {
          // The XMLType wrapper itself goes to the method and is not disposed.
          if (oracleParam.paramNull == (int)OracleKeywords.FALSE)
            methodParam = xmlParam;
          else if (OraClrTrace.m_providerNull == (uint)OracleKeywords.TRUE)
            methodParam = OracleXmlType.Null;
        }
      }
      else
      {
        // Disposed before the throw, since this is the only failing path that can hold an open
        // XMLType wrapper.
        if (xmlParam != null)
        {
          xmlParam.Dispose();
          xmlParam = null;
        }
        throw new InvalidCastException(methodParamType.FullName);
      }

      if(OraClrTrace.m_TraceLevel > 0)
          OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (EXIT) OracleAssembly::ConvertXmltype()\n");

      return methodParam;
    }

    /// <summary>
    /// Only checks that the target is a ref cursor or data reader type. It always returns null, and
    /// rcParam and paramDir are read but unused.
    /// </summary>
    private Object ConvertRefcursor(OracleMethodParameter oracleParam, Type methodParamType)
    {
      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (ENTRY) OracleAssembly::ConvertRefcursor()\n");

      object methodParam = null;

      OracleMethodParamDirection paramDir = (OracleMethodParamDirection)oracleParam.paramDirection;
      IntPtr rcParam = oracleParam.refcursorParam;

      if (!methodParamType.Equals(CLRType.OraRefCursor) &&
          !methodParamType.Equals(CLRType.OraRefRefCursor) &&
          !methodParamType.Equals(CLRType.OraDataReader) && 
          !methodParamType.Equals(CLRType.OraRefDataReader))
      {
        throw new InvalidCastException(methodParamType.FullName);
      }

      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (EXIT) OracleAssembly::ConvertRefcursor()\n");

      return methodParam;
    }


    /// <summary>
    /// Before any conversion, a null OracleDecimal or OracleString only sets paramNull and leaves
    /// intParam untouched. Any other value, including a byte array or a plain CLR number, goes
    /// straight to OracleDecimal.ConvertToInt.
    /// </summary>
    internal void ConvertToInt(Object methodParam, OracleMethodParameter oracleParam)
    {
      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (ENTRY) OracleAssembly::ConvertToInt()\n");

      bool skipConversion = false;

      // Only OracleDecimal and OracleString are tested for null. A null reference is not caught
      // here and is passed to OracleDecimal.ConvertToInt like any other value.
      if(methodParam is OracleDecimal)
      {
        if(((OracleDecimal)methodParam).IsNull)
        {
          oracleParam.paramNull = (int)OracleKeywords.TRUE;
          skipConversion = true;
        }
      }
      else if(methodParam is OracleString)
      {
        if(((OracleString)methodParam).IsNull)
        {
          oracleParam.paramNull = (int)OracleKeywords.TRUE;
          skipConversion = true;
        }
      }

      if(!skipConversion)
        oracleParam.intParam = OracleDecimal.ConvertToInt(methodParam);

      if(OraClrTrace.m_TraceLevel > 0)
         OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (EXIT) OracleAssembly::ConvertToInt()\n");
    }

    /// <summary>
    /// Null handling matches ConvertToInt for OracleDecimal and OracleString, but each input kind
    /// is converted here. OracleString text and any other value go through Convert.ToSingle with
    /// the current culture, so an int 3 gives 3.0f.
    /// </summary>
    internal void ConvertToFloat(Object methodParam, OracleMethodParameter oracleParam)
    {
      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (ENTRY) OracleAssembly::ConvertToFloat()\n");

      // A byte array is read as the native number bytes of an OracleDecimal, not converted byte by
      // byte. The byte array branch never marks a null.
      if(methodParam is byte[])
      {
        OracleDecimal decValue = new OracleDecimal((byte[])methodParam);
        // A float keeps about 7 significant digits, so a stored 123456789 comes back as 123456792.
        oracleParam.floatParam = decValue.ToSingle();
      }
      else if(methodParam is OracleDecimal)
      {
        if(((OracleDecimal)methodParam).IsNull)
          oracleParam.paramNull = (int)OracleKeywords.TRUE;
        else
          oracleParam.floatParam = ((OracleDecimal)methodParam).ToSingle();
      }
      else if(methodParam is OracleString)
      {
        if(((OracleString)methodParam).IsNull)
          oracleParam.paramNull = (int)OracleKeywords.TRUE;
        else
          oracleParam.floatParam = Convert.ToSingle(((OracleString)methodParam).Value);
      }
      else
        oracleParam.floatParam = Convert.ToSingle(methodParam);

      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (EXIT) OracleAssembly::ConvertToFloat()\n");
    }

    /// <summary>
    /// Mirrors ConvertToFloat, with double as the target and doubleParam as the field.
    /// </summary>
    internal void ConvertToDouble(Object methodParam, OracleMethodParameter oracleParam)
    {
      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (ENTRY) OracleAssembly::ConvertToDouble()\n");


      // A byte array is read as the native number bytes of an OracleDecimal, the same way
      // ConvertToFloat reads it.
      if(methodParam is byte[])
      {
        OracleDecimal decValue = new OracleDecimal((byte[])methodParam);
        // A double keeps about 15 to 17 significant digits, so an OracleDecimal with more digits
        // is rounded.
        oracleParam.doubleParam = decValue.ToDouble();
      }
      else if(methodParam is OracleDecimal)
      {
        if(((OracleDecimal)methodParam).IsNull)
          oracleParam.paramNull = (int)OracleKeywords.TRUE;
        else
          oracleParam.doubleParam = ((OracleDecimal)methodParam).ToDouble();
      }
      else if(methodParam is OracleString)
      {
        if(((OracleString)methodParam).IsNull)
          oracleParam.paramNull = (int)OracleKeywords.TRUE;
        else
          oracleParam.doubleParam = Convert.ToDouble(((OracleString)methodParam).Value);
      }
      else
        oracleParam.doubleParam = Convert.ToDouble(methodParam);

      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (EXIT) OracleAssembly::ConvertToDouble()\n");
    }

    /// <summary>
    /// Before any conversion, a null OracleDecimal or OracleString only sets paramNull and leaves
    /// numberParam at IntPtr.Zero. So a zero handle together with paramNull TRUE is how a null
    /// number is handed back.
    /// </summary>
    internal void ConvertToNumber(Object methodParam, OracleMethodParameter oracleParam)
    {
      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (ENTRY) OracleAssembly::ConvertToNumber()\n");

      IntPtr numberParam = IntPtr.Zero;
      bool skipConversion = false;

      if(methodParam is OracleDecimal)
      {
        if (((OracleDecimal)methodParam).IsNull)
        {
          oracleParam.paramNull = (int)OracleKeywords.TRUE;
          skipConversion = true;
        }
      }
      else if(methodParam is OracleString)
      {
        if (((OracleString)methodParam).IsNull)
        {
          oracleParam.paramNull = (int)OracleKeywords.TRUE;
          skipConversion = true;
        }
      }

      // AllocValCtx receives the value as it came, plain CLR numbers, strings and other Oracle
      // types included. The handle it returns is what numberParam stores.
      if(!skipConversion)
        numberParam = OracleDecimal.AllocValCtx(methodParam);

      // This assignment runs on every path, so a null input always overwrites any earlier
      // numberParam with IntPtr.Zero.
      oracleParam.numberParam = numberParam;

      if(OraClrTrace.m_TraceLevel > 0)
          OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (EXIT) OracleAssembly::ConvertToNumber()\n");
    }

    /// <summary>
    /// Writes a native date handle into dateParam, or sets paramNull for null Oracle types. A type
    /// matched by none of the branches leaves paramNull alone and still stores IntPtr.Zero.
    /// </summary>
    internal void ConvertToDate(Object methodParam, OracleMethodParameter oracleParam)
    {
      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (ENTRY) OracleAssembly::ConvertToDate()\n");

      IntPtr dateParam = IntPtr.Zero;

      // A char array is turned into a string first so it goes through the same OracleDate string
      // parsing as a plain string.
      if(methodParam is char[])
      {
        OracleDate oraDate = new OracleDate(new string((char[])methodParam));
        dateParam = oraDate.AllocValCtxFromCtx();
      }
      else if(methodParam is byte[])
      {
        // A byte[] is taken as the bytes of an OracleDate, not parsed as text.
        OracleDate oraDate = new OracleDate((byte[])methodParam);
        dateParam = oraDate.AllocValCtxFromCtx();
      }
      else if(methodParam is string)
      {
        // A string is parsed by the OracleDate string constructor, the same path the char[] and
        // OracleString branches take.
        OracleDate oraDate = new OracleDate((string)methodParam);
        dateParam = oraDate.AllocValCtxFromCtx();
      }
      else if(methodParam is DateTime)
      {
        // OracleDate has no fractional seconds, so the milliseconds of the DateTime are not
        // carried over.
        OracleDate oraDate = new OracleDate((DateTime)methodParam);
        dateParam = oraDate.AllocValCtxFromCtx();
      }
      else if(methodParam is OracleString)
      {
        // Plain string, char[], byte[] and DateTime have no null case. The Oracle types each test
        // their own IsNull here, without IsOracleNull.
        if (((OracleString)methodParam).IsNull)
          oracleParam.paramNull = (int)OracleKeywords.TRUE;
        else
        {
          OracleDate oraDate = new OracleDate(((OracleString)methodParam).Value);
          dateParam = oraDate.AllocValCtxFromCtx();
        }
      }
      else if(methodParam is OracleDate)
      {
        // An OracleDate that is not null hands over its own handle, and no new OracleDate is
        // built.
        OracleDate oraDate = (OracleDate)methodParam;
        if (oraDate.IsNull)
          oracleParam.paramNull = (int)OracleKeywords.TRUE;
        else
          dateParam = oraDate.AllocValCtxFromCtx();
      }
      else if(methodParam is OracleTimeStamp)
      {
        if(((OracleTimeStamp)methodParam).IsNull)
          oracleParam.paramNull = (int)OracleKeywords.TRUE;
        else
        {
          // Converting a timestamp to OracleDate keeps only the date part down to whole seconds.
          // Fractional seconds are not carried into dateParam, and neither is the time zone in the
          // TZ and LTZ branches.
          OracleDate oraDate = ((OracleTimeStamp)methodParam).ToOracleDate();
          dateParam = oraDate.AllocValCtxFromCtx();
        }
      }
      else if (methodParam is OracleTimeStampTZ)
      {
        if (((OracleTimeStampTZ)methodParam).IsNull)
          oracleParam.paramNull = (int)OracleKeywords.TRUE;
        else
        {
          OracleDate oraDate = ((OracleTimeStampTZ)methodParam).ToOracleDate();
          dateParam = oraDate.AllocValCtxFromCtx();
        }
      }
      else if (methodParam is OracleTimeStampLTZ)
      {
        if (((OracleTimeStampLTZ)methodParam).IsNull)
          oracleParam.paramNull = (int)OracleKeywords.TRUE;
        else
        {
          OracleDate oraDate = ((OracleTimeStampLTZ)methodParam).ToOracleDate();
          dateParam = oraDate.AllocValCtxFromCtx();
        }
      }

      // The assignment happens even when no branch produced a handle, so dateParam is never left
      // holding a value from an earlier call.
      oracleParam.dateParam = dateParam;

      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (EXIT) OracleAssembly::ConvertToDate()\n");
    }
  }
}
