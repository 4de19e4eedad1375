/*
 * Turns a managed method argument into the native field of an OracleMethodParameter that matches
 * its SQL type: timestamps, intervals, character data, raw bytes, CLOB, NCLOB, BLOB, BFILE,
 * XMLType and REF CURSOR. Each ConvertTo method tests the runtime type of the value in a fixed
 * order. It builds an Oracle.DataAccess.Types value where one is needed, then stores a handle from
 * AllocValCtxFromCtx, a string or a native buffer in the one field for that type. A null Oracle
 * value only sets paramNull to TRUE, using IsOracleNull where that covers the type.
 * FreeConnectedObject and FreeConnectedObjects are a separate cleanup pass that disposes
 * session-bound argument objects.
 */
using System;
using System.Runtime.InteropServices;

using Oracle.DataAccess.Types;
using Oracle.DataAccess.Client;

namespace AlnoDex
{
  internal partial class OracleAssembly:MarshalByRefObject
  {
    /// <summary>
    /// Writes a native timestamp handle into timestampParam, or sets paramNull for null Oracle
    /// types, the same way ConvertToDate does for dates.
    /// </summary>
    internal void ConvertToTimestamp(Object methodParam, OracleMethodParameter oracleParam)
    {
      // Every method here wraps its work in entry and exit trace lines. These are written only
      // when OraClrTrace.m_TraceLevel is above zero, so tracing costs one comparison when it is
      // off.
      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (ENTRY) OracleAssembly::ConvertToTimestamp()\n");

      // Stays IntPtr.Zero for a null Oracle value and for a type that no branch matches. This
      // converter, like the TZ and LTZ ones, throws nothing for an unmatched type.
      IntPtr timestampParam = IntPtr.Zero;

      // Plain CLR types are tested first, then IsOracleNull, then the Oracle types. So a null
      // OracleTimeStamp or OracleDate stops at the null branch and is never converted. A char[] is
      // turned into a string so that it is parsed the same way as a string.
      if(methodParam is char[])
        timestampParam = new OracleTimeStamp(new string((char[])methodParam)).AllocValCtxFromCtx();
      else if(methodParam is byte[])
        timestampParam = new OracleTimeStamp((byte[])methodParam).AllocValCtxFromCtx();
      else if(methodParam is string)
        timestampParam = new OracleTimeStamp((string)methodParam).AllocValCtxFromCtx();
      else if(methodParam is DateTime)
        timestampParam = new OracleTimeStamp((DateTime)methodParam).AllocValCtxFromCtx();
      else if(IsOracleNull(methodParam))
        oracleParam.paramNull = (int)OracleKeywords.TRUE;
      else if(methodParam is OracleString)
        timestampParam = new OracleTimeStamp(((OracleString)methodParam).Value).AllocValCtxFromCtx();
      else if(methodParam is OracleDate)
        timestampParam = ((OracleDate)methodParam).ToOracleTimeStamp().AllocValCtxFromCtx();
      else if(methodParam is OracleTimeStamp)
        timestampParam = ((OracleTimeStamp)methodParam).AllocValCtxFromCtx();
      else if(methodParam is OracleTimeStampTZ)
        timestampParam = ((OracleTimeStampTZ)methodParam).ToOracleTimeStamp().AllocValCtxFromCtx();
      else if(methodParam is OracleTimeStampLTZ)
        timestampParam = ((OracleTimeStampLTZ)methodParam).ToOracleTimeStamp().AllocValCtxFromCtx();

      // Written on every path, so after a null or unmatched value timestampParam holds
      // IntPtr.Zero, never a handle from an earlier call.
      oracleParam.timestampParam = timestampParam;

      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (EXIT) OracleAssembly::ConvertToTimestamp()\n");
    }

    /// <summary>
    /// Same order and null handling as ConvertToTimestamp, with OracleTimeStampTZ as the target;
    /// the result lands in timestamptzParam.
    /// </summary>
    internal void ConvertToTimestampTZ(Object methodParam, OracleMethodParameter oracleParam)
    {
      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (ENTRY) OracleAssembly::ConvertToTimestampTZ()\n");

      IntPtr timestamptzParam = IntPtr.Zero;

      // An OracleTimeStampTZ is passed on unchanged, and the other Oracle timestamps go through
      // ToOracleTimeStampTZ. An OracleDate is first turned into an OracleTimeStamp, and the TZ
      // conversion is chained onto that.
      if(methodParam is char[])
        timestamptzParam = new OracleTimeStampTZ(new string((char[])methodParam)).AllocValCtxFromCtx();
      else if(methodParam is byte[])
        timestamptzParam = new OracleTimeStampTZ((byte[])methodParam).AllocValCtxFromCtx();
      else if(methodParam is string)
        timestamptzParam = new OracleTimeStampTZ((string)methodParam).AllocValCtxFromCtx();
      else if(methodParam is DateTime)
        timestamptzParam = new OracleTimeStampTZ((DateTime)methodParam).AllocValCtxFromCtx();
      else if(IsOracleNull(methodParam))
        oracleParam.paramNull = (int)OracleKeywords.TRUE;
      else if(methodParam is OracleString)
        timestamptzParam = new OracleTimeStampTZ(((OracleString)methodParam).Value).AllocValCtxFromCtx();
      else if(methodParam is OracleDate)
        timestamptzParam = ((OracleDate)methodParam).ToOracleTimeStamp().ToOracleTimeStampTZ().AllocValCtxFromCtx();
      else if(methodParam is OracleTimeStamp)
        timestamptzParam = ((OracleTimeStamp)methodParam).ToOracleTimeStampTZ().AllocValCtxFromCtx();
      else if(methodParam is OracleTimeStampTZ)
        timestamptzParam = ((OracleTimeStampTZ)methodParam).AllocValCtxFromCtx();
      else if(methodParam is OracleTimeStampLTZ)
        timestamptzParam = ((OracleTimeStampLTZ)methodParam).ToOracleTimeStampTZ().AllocValCtxFromCtx();

      oracleParam.timestamptzParam = timestamptzParam;

      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (EXIT) OracleAssembly::ConvertToTimestampTZ()\n");
    }

    /// <summary>
    /// Same order and null handling again, with OracleTimeStampLTZ as the target and
    /// timestampltzParam as the field. An OracleDate is likewise converted through OracleTimeStamp
    /// first.
    /// </summary>
    internal void ConvertToTimestampLTZ(Object methodParam, OracleMethodParameter oracleParam)
    {
      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (ENTRY) OracleAssembly::ConvertToTimestampLTZ()\n");

      IntPtr timestampltzParam = IntPtr.Zero;

      if(methodParam is char[])
        timestampltzParam = new OracleTimeStampLTZ(new string((char[])methodParam)).AllocValCtxFromCtx();
      else if(methodParam is byte[])
        timestampltzParam = new OracleTimeStampLTZ((byte[])methodParam).AllocValCtxFromCtx();
      else if(methodParam is string)
        timestampltzParam = new OracleTimeStampLTZ((string)methodParam).AllocValCtxFromCtx();
      else if(methodParam is DateTime)
        timestampltzParam = new OracleTimeStampLTZ((DateTime)methodParam).AllocValCtxFromCtx();
      else if(IsOracleNull(methodParam))
        oracleParam.paramNull = (int)OracleKeywords.TRUE;
      else if(methodParam is OracleString)
        timestampltzParam = new OracleTimeStampLTZ(((OracleString)methodParam).Value).AllocValCtxFromCtx();
      else if(methodParam is OracleDate)
        timestampltzParam = ((OracleDate)methodParam).ToOracleTimeStamp().ToOracleTimeStampLTZ().AllocValCtxFromCtx();
      else if(methodParam is OracleTimeStamp)
        timestampltzParam = ((OracleTimeStamp)methodParam).ToOracleTimeStampLTZ().AllocValCtxFromCtx();
      else if(methodParam is OracleTimeStampTZ)
        timestampltzParam = ((OracleTimeStampTZ)methodParam).ToOracleTimeStampLTZ().AllocValCtxFromCtx();
      else if(methodParam is OracleTimeStampLTZ)
        timestampltzParam = ((OracleTimeStampLTZ)methodParam).AllocValCtxFromCtx();

      oracleParam.timestampltzParam = timestampltzParam;

      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (EXIT) OracleAssembly::ConvertToTimestampLTZ()\n");
    }

    /// <summary>
    /// A TimeSpan, interval text or OracleIntervalDS goes into intervaldsParam.
    /// </summary>
    internal void ConvertToIntervalDS(Object methodParam, OracleMethodParameter oracleParam)
    {
      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (ENTRY) OracleAssembly::ConvertToIntervalDS()\n");

      IntPtr intervaldsParam = IntPtr.Zero;

      // There is no DateTime branch here; TimeSpan is the only CLR value type accepted. Any other
      // type, for example an int, reaches the last else and throws InvalidCastException carrying
      // the runtime type name, so intervaldsParam is not written.
      if(methodParam is char[])
        intervaldsParam = new OracleIntervalDS(new string((char[])methodParam)).AllocValCtxFromCtx();
      else if(methodParam is byte[])
        intervaldsParam = new OracleIntervalDS((byte[])methodParam).AllocValCtxFromCtx();
      else if(methodParam is string)
        intervaldsParam = new OracleIntervalDS((string)methodParam).AllocValCtxFromCtx();
      else if(methodParam is TimeSpan)
        intervaldsParam = new OracleIntervalDS((TimeSpan)methodParam).AllocValCtxFromCtx();
      else if(IsOracleNull(methodParam))
        oracleParam.paramNull = (int)OracleKeywords.TRUE;
      else if(methodParam is OracleString)
        intervaldsParam = new OracleIntervalDS(((OracleString)methodParam).Value).AllocValCtxFromCtx();
      else if(methodParam is OracleIntervalDS)
        intervaldsParam = ((OracleIntervalDS)methodParam).AllocValCtxFromCtx();
      else
        throw new InvalidCastException(methodParam.GetType().FullName);

      oracleParam.intervaldsParam = intervaldsParam;

      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (EXIT) OracleAssembly::ConvertToIntervalDS()\n");
    }

    /// <summary>
    /// A whole number (the total months), interval text or OracleIntervalYM goes into
    /// intervalymParam.
    /// </summary>
    internal void ConvertToIntervalYM(Object methodParam, OracleMethodParameter oracleParam)
    {
      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (ENTRY) OracleAssembly::ConvertToIntervalYM()\n");

      IntPtr intervalymParam = IntPtr.Zero;

      // There is no TimeSpan branch. IsOracleNull catches a null OracleDecimal before its ToInt64
      // call. The final else sends any other value to Convert.ToInt64, so an int 14 becomes a
      // 14-month interval, and a value Convert cannot handle throws from there.
      if(methodParam is char[])
        intervalymParam = new OracleIntervalYM(new string((char[])methodParam)).AllocValCtxFromCtx();
      else if(methodParam is byte[])
        intervalymParam = new OracleIntervalYM((byte[])methodParam).AllocValCtxFromCtx();
      else if(methodParam is string)
        intervalymParam = new OracleIntervalYM((string)methodParam).AllocValCtxFromCtx();
      else if(IsOracleNull(methodParam))
        oracleParam.paramNull = (int)OracleKeywords.TRUE;
      else if(methodParam is OracleString)
        intervalymParam = new OracleIntervalYM(((OracleString)methodParam).Value).AllocValCtxFromCtx();
      else if(methodParam is OracleIntervalYM)
        intervalymParam = ((OracleIntervalYM)methodParam).AllocValCtxFromCtx();
      else if(methodParam is OracleDecimal)
        intervalymParam = new OracleIntervalYM(((OracleDecimal)methodParam).ToInt64()).AllocValCtxFromCtx();
      else
        intervalymParam = new OracleIntervalYM(Convert.ToInt64(methodParam)).AllocValCtxFromCtx();

      oracleParam.intervalymParam = intervalymParam;

      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (EXIT) OracleAssembly::ConvertToIntervalYM()\n");
    }

    /// <summary>
    /// Puts the value's text into the string field of the parameter's type (CHAR, NCHAR, VARCHAR,
    /// NVARCHAR, LONG or ROWID). A null Oracle value only sets paramNull.
    /// </summary>
    internal void ConvertToString(Object methodParam, OracleMethodParameter oracleParam)
    {
      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (ENTRY) OracleAssembly::ConvertToString()\n");

      // Stays null for a null Oracle value, and that null is still written into the string field
      // chosen below, replacing whatever it held.
      string strParam = null;

      // The null test comes first because OracleString, OracleClob and OracleXmlType are read
      // through Value. A plain string falls through to Convert.ToString and comes back unchanged.
      // Other values use their ToString form, so an int 5 becomes "5" and a double is formatted by
      // the current culture.
      if(IsOracleNull(methodParam))
        oracleParam.paramNull = (int)OracleKeywords.TRUE;
      else if(methodParam is char[])
        strParam = new string((char[])methodParam);
      else if(methodParam is OracleString)
        strParam = ((OracleString)methodParam).Value;
      else if(methodParam is OracleClob)
        strParam = ((OracleClob)methodParam).Value;
      else if(methodParam is OracleXmlType)
        strParam = ((OracleXmlType)methodParam).Value;
      else
        strParam = Convert.ToString(methodParam);

      // The field is picked by paramType, not by the type of the value. A paramType outside these
      // six cases stores the text nowhere.
      switch ((OracleMethodParamType)oracleParam.paramType)
      {
        case OracleMethodParamType.CHAR:
          oracleParam.charParam = strParam;
          break;
        case OracleMethodParamType.NCHAR:
          oracleParam.ncharParam = strParam;
          break;
        case OracleMethodParamType.VARCHAR:
          oracleParam.varcharParam = strParam;
          break;
        case OracleMethodParamType.NVARCHAR:
          oracleParam.nvarcharParam = strParam;
          break;
        case OracleMethodParamType.LONG:
          oracleParam.longParam = strParam;
          break;
        case OracleMethodParamType.ROWID:
          oracleParam.rowidParam = strParam;
          break;
      }

      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (EXIT) OracleAssembly::ConvertToString()\n");
    }

    /// <summary>
    /// Copies a byte[] or OracleBinary into a new native buffer, into rawParam or longrawParam by
    /// type, with its length in rawSize.
    /// </summary>
    internal void ConvertToRaw(Object methodParam, OracleMethodParameter oracleParam)
    {
      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (ENTRY) OracleAssembly::ConvertToRaw()\n");

      // Stays null for a null OracleBinary, which leaves rawPointer at IntPtr.Zero below.
      byte[] rawData = null;

      // Only byte[] and OracleBinary are accepted, and the null test is OracleBinary's own IsNull
      // rather than IsOracleNull. Anything else throws InvalidCastException before any native
      // memory is requested.
      if(methodParam is byte[])
        rawData = (byte[])methodParam;
      else if(methodParam is OracleBinary)
      {
        if(((OracleBinary)methodParam).IsNull)
          oracleParam.paramNull = (int)OracleKeywords.TRUE;
        else
          rawData = ((OracleBinary)methodParam).Value;
      }
      else
        throw new InvalidCastException(methodParam.GetType().FullName);

      IntPtr rawPointer = IntPtr.Zero;
      // rawSize is reset first, so a null value reports length 0 together with a zero pointer.
      oracleParam.rawSize = 0;
      if(rawData != null)
      {
        // At least one byte is requested, so an empty array still gets a real buffer. A 3-byte
        // array allocates 3 bytes with rawSize 3; an empty one allocates 1 byte with rawSize 0.
        // The buffer is not freed in this method.
        rawPointer = Marshal.AllocHGlobal(Math.Max(rawData.Length, 1));
        Marshal.Copy(rawData, 0, rawPointer, rawData.Length);
        oracleParam.rawSize = rawData.Length;
      }

      // Only LONGRAW writes longrawParam. Every other paramType, including RAW, writes rawParam,
      // and the field not chosen is left as it was.
      if((OracleMethodParamType)oracleParam.paramType == OracleMethodParamType.LONGRAW)
        oracleParam.longrawParam = rawPointer;
      else
        oracleParam.rawParam = rawPointer;

      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (EXIT) OracleAssembly::ConvertToRaw()\n");
    }

    /// <summary>
    /// ConvertToClob and ConvertToNClob share ToClobLocator. They differ only in the bNCLOB flag
    /// and in the field that receives the locator.
    /// </summary>
    internal void ConvertToClob(Object methodParam, OracleMethodParameter oracleParam)
    {
      oracleParam.clobParam = ToClobLocator(methodParam, oracleParam, false);
    }

    internal void ConvertToNClob(Object methodParam, OracleMethodParameter oracleParam)
    {
      oracleParam.nclobParam = ToClobLocator(methodParam, oracleParam, true);
    }

    /// <summary>
    /// Hands back an OracleClob's locator, or fills a new temporary CLOB with text; a null Oracle
    /// value only sets paramNull.
    /// </summary>
    private IntPtr ToClobLocator(Object methodParam, OracleMethodParameter oracleParam, bool bNCLOB)
    {
      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (ENTRY) OracleAssembly::ToClobLocator()\n");

      IntPtr clobLoc = IntPtr.Zero;

      // An OracleClob that is not null hands over its own locator through AllocValCtxFromCtx. Only
      // values of other types cause a temporary LOB to be created.
      if(IsOracleNull(methodParam))
        oracleParam.paramNull = (int)OracleKeywords.TRUE;
      else if(methodParam is OracleClob)
        clobLoc = ((OracleClob)methodParam).AllocValCtxFromCtx();
      else
      {
        string text;
        // Text comes from the same sources as in ConvertToString, with Convert.ToString as the
        // fallback, so an int 7 is written as the one-character text 7.
        if(methodParam is char[])
          text = new string((char[])methodParam);
        else if(methodParam is OracleString)
          text = ((OracleString)methodParam).Value;
        else if(methodParam is OracleXmlType)
          text = ((OracleXmlType)methodParam).Value;
        else
          text = Convert.ToString(methodParam);

        // bNCLOB is passed to the constructor as its second argument, so ConvertToNClob gets an
        // NCLOB temporary and ConvertToClob a CLOB one.
        OracleClob tempClob = new OracleClob(false, bNCLOB);
        // The whole text is written from offset 0 for text.Length characters, so an empty string
        // gives an empty LOB.
        tempClob.Write(text.ToCharArray(), 0, text.Length);
        // The handle is taken while the temporary wrapper is still open, and the wrapper is
        // disposed only afterwards. The returned locator is what the caller stores.
        clobLoc = tempClob.AllocValCtxFromCtx();
        tempClob.Dispose();
      }

      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (EXIT) OracleAssembly::ToClobLocator()\n");
      // IntPtr.Zero for a null value; both callers store the result either way.
      return clobLoc;
    }

    /// <summary>
    /// Hands back an OracleBlob's locator, or fills a new temporary BLOB with a byte[] or
    /// OracleBinary.
    /// </summary>
    internal void ConvertToBlob(Object methodParam, OracleMethodParameter oracleParam)
    {
      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (ENTRY) OracleAssembly::ConvertToBlob()\n");

      IntPtr blobLoc = IntPtr.Zero;

      // IsOracleNull covers OracleBlob and OracleBinary, so a null one of either stops here and
      // its Value is never read.
      if(IsOracleNull(methodParam))
        oracleParam.paramNull = (int)OracleKeywords.TRUE;
      else if(methodParam is OracleBlob)
        blobLoc = ((OracleBlob)methodParam).AllocValCtxFromCtx();
      else if(methodParam is byte[] || methodParam is OracleBinary)
      {
        // A byte[] is written as is and an OracleBinary through its Value. Both go into a
        // temporary BLOB, filled from offset 0 for data.Length bytes.
        byte[] data = methodParam is byte[] ? (byte[])methodParam : ((OracleBinary)methodParam).Value;
        OracleBlob tempBlob = new OracleBlob(false);
        tempBlob.Write(data, 0, data.Length);
        // As in ToClobLocator, the handle is taken before the temporary wrapper is disposed.
        blobLoc = tempBlob.AllocValCtxFromCtx();
        tempBlob.Dispose();
      }
      else
        throw new InvalidCastException(methodParam.GetType().FullName);

      // Reached on every path that does not throw, so a null value stores IntPtr.Zero.
      oracleParam.blobParam = blobLoc;

      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (EXIT) OracleAssembly::ConvertToBlob()\n");
    }

    /// <summary>
    /// Only OracleBFile is accepted, and anything else throws before the null test. Its own IsNull
    /// is used because IsOracleNull has no BFILE case.
    /// </summary>
    internal void ConvertToBFile(Object methodParam, OracleMethodParameter oracleParam)
    {
      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (ENTRY) OracleAssembly::ConvertToBFile()\n");

      if(!(methodParam is OracleBFile))
        throw new InvalidCastException(methodParam.GetType().FullName);

      // On null, bfileParam is not written at all and keeps whatever it held before.
      if(((OracleBFile)methodParam).IsNull)
        oracleParam.paramNull = (int)OracleKeywords.TRUE;
      else
        oracleParam.bfileParam = ((OracleBFile)methodParam).AllocValCtxFromCtx();

      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (EXIT) OracleAssembly::ConvertToBFile()\n");
    }

    /// <summary>
    /// Hands back an OracleXmlType, or XML text (string, char[], OracleString, OracleClob) as a new
    /// XMLType.
    /// </summary>
    internal void ConvertToXmltype(Object methodParam, OracleMethodParameter oracleParam)
    {
      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (ENTRY) OracleAssembly::ConvertToXmltype()\n");

      IntPtr xmltypeLoc = IntPtr.Zero;

      // Besides OracleXmlType, only text sources are accepted. An OracleClob is read through Value
      // and a new XMLType is built from its text, so the CLOB itself is not handed on.
      if(IsOracleNull(methodParam))
        oracleParam.paramNull = (int)OracleKeywords.TRUE;
      else if(methodParam is OracleXmlType)
        xmltypeLoc = ((OracleXmlType)methodParam).AllocValCtxFromCtx();
      else if(methodParam is string)
        xmltypeLoc = new OracleXmlType((string)methodParam).AllocValCtxFromCtx();
      else if(methodParam is char[])
        xmltypeLoc = new OracleXmlType(new string((char[])methodParam)).AllocValCtxFromCtx();
      else if(methodParam is OracleString)
        xmltypeLoc = new OracleXmlType(((OracleString)methodParam).Value).AllocValCtxFromCtx();
      else if(methodParam is OracleClob)
        xmltypeLoc = new OracleXmlType(((OracleClob)methodParam).Value).AllocValCtxFromCtx();
      else
        throw new InvalidCastException(methodParam.GetType().FullName);

      oracleParam.xmltypeParam = xmltypeLoc;

      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (EXIT) OracleAssembly::ConvertToXmltype()\n");
    }

    /// <summary>
    /// Built like ConvertToBFile: only OracleRefCursor is accepted, and its own IsNull decides null
    /// because IsOracleNull has no REF CURSOR case. On null, refcursorParam is left untouched.
    /// </summary>
    internal void ConvertToRefcursor(Object methodParam, OracleMethodParameter oracleParam)
    {
      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (ENTRY) OracleAssembly::ConvertToRefcursor()\n");

      if(!(methodParam is OracleRefCursor))
        throw new InvalidCastException(methodParam.GetType().FullName);

      if(((OracleRefCursor)methodParam).IsNull)
        oracleParam.paramNull = (int)OracleKeywords.TRUE;
      else
        oracleParam.refcursorParam = ((OracleRefCursor)methodParam).AllocValCtxFromCtx();

      if(OraClrTrace.m_TraceLevel > 0)
        OraClrTrace.Trace(OraClrTrace.TRACE_LEVEL_FUNCTION_CALL, " (EXIT) OracleAssembly::ConvertToRefcursor()\n");
    }

    /// <summary>
    /// Releases a LOB, XMLType or REF CURSOR object (one tied to the session) once its value has
    /// been handed back.
    /// </summary>
    internal void FreeConnectedObject(Object methodParam)
    {
      // Matches the five session-bound types, including OracleBFile and OracleRefCursor. Any other
      // value, a null reference among them, is skipped. The cast relies on each of these types
      // implementing IDisposable.
      if(methodParam is OracleClob || methodParam is OracleBlob || methodParam is OracleBFile ||
         methodParam is OracleXmlType || methodParam is OracleRefCursor)
      {
        ((IDisposable)methodParam).Dispose();
      }
    }

    internal void FreeConnectedObjects(Object[] methodParameters, OracleMethodParameter[] oraParameters)
    {
      // Each argument is handed to FreeConnectedObject in order; values of other types pass
      // through untouched.
      for (int i = 0; i < methodParameters.Length; ++i)
      {
        FreeConnectedObject(methodParameters[i]);
      }
    }

    /// <summary>
    /// True for an Oracle.DataAccess.Types value that is Null.
    /// </summary>
    private static bool IsOracleNull(Object methodParam)
    {
      // Each clause tests the type before casting, so a null reference or a plain CLR value gives
      // false instead of throwing; for example, IsOracleNull("abc") is false. OracleBFile and
      // OracleRefCursor have no clause, which is why their converters call IsNull directly.
      return (methodParam is OracleString && ((OracleString)methodParam).IsNull) ||
             (methodParam is OracleDecimal && ((OracleDecimal)methodParam).IsNull) ||
             (methodParam is OracleDate && ((OracleDate)methodParam).IsNull) ||
             (methodParam is OracleTimeStamp && ((OracleTimeStamp)methodParam).IsNull) ||
             (methodParam is OracleTimeStampTZ && ((OracleTimeStampTZ)methodParam).IsNull) ||
             (methodParam is OracleTimeStampLTZ && ((OracleTimeStampLTZ)methodParam).IsNull) ||
             (methodParam is OracleIntervalDS && ((OracleIntervalDS)methodParam).IsNull) ||
             (methodParam is OracleIntervalYM && ((OracleIntervalYM)methodParam).IsNull) ||
             (methodParam is OracleBinary && ((OracleBinary)methodParam).IsNull) ||
             (methodParam is OracleClob && ((OracleClob)methodParam).IsNull) ||
             (methodParam is OracleBlob && ((OracleBlob)methodParam).IsNull) ||
             (methodParam is OracleXmlType && ((OracleXmlType)methodParam).IsNull);
    }
  }
}
