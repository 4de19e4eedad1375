/*
 * Resolves which public static .NET method to call for a named routine and a list of Oracle
 * parameter descriptors, and fills a descriptor from a .NET value. FindMatchingMethod filters a
 * class's public static methods by name and parameter count, then IsMatchingMethodInfo rates each
 * candidate. It does so through CheckReturnValueTypeMapping for the return type and
 * CheckParameterTypeMapping for each parameter's type and direction, the type being checked
 * through a user-specified mapping in CheckSpecifiedTypeMapping or the default tables in
 * IsValidTypeMapping and CheckTypeMapping. The rating is stored in each candidate's m_flag, and
 * FindMatchingMethod returns the single candidate in the best-rated tier, throwing
 * AmbiguousMatchException when that tier holds two. SetOracleParam goes the other way, marking a
 * descriptor null or passing the value to a converter chosen by the descriptor's paramType.
 */
namespace AlnoDex
{
  #region using

  using System;

  using System.Reflection;
  using System.Reflection.Emit;

  #endregion

  partial class OracleAssembly : MarshalByRefObject
  {
    #region internal methods
    
    /// <summary>
    /// Fills an Oracle parameter descriptor from a .NET value. paramNull is set first in both
    /// branches, so it is defined even when no converter runs; the conversion itself is left to the
    /// ConvertTo* helper picked by paramType.
    /// </summary>
    internal void SetOracleParam(
      object            methodParam,
      OracleMethodParameter oracleParam
      )
    {
      // Tracing is checked against m_TraceLevel before each call, so at level zero no trace string
      // is passed; the same guard wraps every ENTRY and EXIT line in this file, and each return
      // path traces EXIT before leaving.
      if (OraClrTrace.m_TraceLevel != 0)
        OraClrTrace.Trace(OraClrTrace.TraceLevel1,
          " (ENTRY) OracleAssembly::SetOracleParam()\n");

      /* If methodParam is null, then handle the null case */
      if (methodParam == null)
      {
        // A null value is recorded only through paramNull; the method returns before the type
        // switch, so no converter ever sees a null methodParam.
        oracleParam.paramNull = (int)OracleKeywords.TRUE;

        if (OraClrTrace.m_TraceLevel != 0)
          OraClrTrace.Trace(OraClrTrace.TraceLevel1,
            " (EXIT) OracleAssembly::SetOracleParam()\n");

        return;
      }
      else
      {
        // Setting FALSE explicitly means a TRUE already held by the descriptor does not survive a
        // non-null value.
        oracleParam.paramNull = (int)OracleKeywords.FALSE;
      }

      // paramType is stored as an integer and cast to the enum here. The character family (CHAR,
      // VARCHAR, LONG, NCHAR, NVARCHAR) and ROWID all go through ConvertToString, and RAW and
      // LONGRAW share ConvertToRaw. A type with no case here, such as BOOLEAN, or any unlisted
      // value, leaves the descriptor changed only in paramNull.
      switch ((OracleMethodParamType)oracleParam.paramType)
      {
        case OracleMethodParamType.INT:
          ConvertToInt(methodParam, oracleParam);
          break;
        case OracleMethodParamType.FLOAT:
          ConvertToFloat(methodParam, oracleParam);
          break;
        case OracleMethodParamType.DOUBLE:
          ConvertToDouble(methodParam, oracleParam);
          break;
        case OracleMethodParamType.NUMBER:
          ConvertToNumber(methodParam, oracleParam);
          break;
        case OracleMethodParamType.DATE:
          ConvertToDate(methodParam, oracleParam);
          break;
        case OracleMethodParamType.TIMESTAMP:
          ConvertToTimestamp(methodParam, oracleParam);
          break;
        case OracleMethodParamType.TIMESTAMPTZ:
          ConvertToTimestampTZ(methodParam, oracleParam);
          break;
        case OracleMethodParamType.TIMESTAMPLTZ:
          ConvertToTimestampLTZ(methodParam, oracleParam);
          break;
        case OracleMethodParamType.INTERVALDS:
          ConvertToIntervalDS(methodParam, oracleParam);
          break;
        case OracleMethodParamType.INTERVALYM:
          ConvertToIntervalYM(methodParam, oracleParam);
          break;
        case OracleMethodParamType.CHAR:
          ConvertToString(methodParam, oracleParam);
          break;
        case OracleMethodParamType.VARCHAR:
          ConvertToString(methodParam, oracleParam);
          break;
        case OracleMethodParamType.LONG:
          ConvertToString(methodParam, oracleParam);
          break;
        case OracleMethodParamType.NCHAR:
          ConvertToString(methodParam, oracleParam);
          break;
        case OracleMethodParamType.NVARCHAR:
          ConvertToString(methodParam, oracleParam);
          break;
        case OracleMethodParamType.ROWID:
          ConvertToString(methodParam, oracleParam);
          break;
        case OracleMethodParamType.RAW:
          ConvertToRaw(methodParam, oracleParam);
          break;
        case OracleMethodParamType.LONGRAW:
          ConvertToRaw(methodParam, oracleParam);
          break;
        case OracleMethodParamType.CLOB:
          ConvertToClob(methodParam, oracleParam);
          break;
        case OracleMethodParamType.NCLOB:
          ConvertToNClob(methodParam, oracleParam);
          break;
        case OracleMethodParamType.BLOB:
          ConvertToBlob(methodParam, oracleParam);
          break;
        case OracleMethodParamType.BFILE:
          ConvertToBFile(methodParam, oracleParam);
          break;
        case OracleMethodParamType.XMLTYPE:
          ConvertToXmltype(methodParam, oracleParam);
          break;
        case OracleMethodParamType.REFCURSOR:
          ConvertToRefcursor(methodParam, oracleParam);
          break;
      }

      if (OraClrTrace.m_TraceLevel != 0)
        OraClrTrace.Trace(OraClrTrace.TraceLevel1,
          " (EXIT) OracleAssembly::SetOracleParam()\n");
    }

    /// <summary>
    /// Picks the public static method of classType named methodName whose signature fits the
    /// supplied Oracle parameters and return value, or returns null if none fits. Matches are
    /// ranked in three tiers: EXACT_MATCH, then EXACT_MATCH_SUPPORTED_TYPEMAPPING, then
    /// MATCH_WITH_MORE_SPECIFIED_PARAMETERS. The first tier holding a candidate wins, and two
    /// candidates in that tier raise AmbiguousMatchException.
    /// </summary>
    internal MethodInfo FindMatchingMethod(
      Type                      classType,
      String                    methodName,
      ref OracleMethodParameter[]   oraParameters,
      ref OracleMethodParameter     oraRetValue
      )
    {
      if (OraClrTrace.m_TraceLevel != 0)
        OraClrTrace.Trace( OraClrTrace.TraceLevel1, 
            " (ENTRY) OracleAssembly::FindMatchingMethod()\n" );

      OracleMatchingMethodInfo[] matchingMethodInfo = null;

      Int32 indexMethodInfo = 0;
      Int32 numMethodInfo = 0;

      // A null oraParameters array counts as zero supplied values, so only parameterless overloads
      // can pass the count filter below.
      Int32 numOraParam = 0;
      if (oraParameters != null)
        numOraParam = oraParameters.Length;

      /* Compile the list of matching methods by comparing the method name
       * and the number of parameters.  The order of the matching methods is
       * in the order being returned by reflection API.
       */
      MethodInfo[] methodInfo = classType.GetMethods(BindingFlags.Public | BindingFlags.Static);

      // With no public static methods there is nothing to rank, so null is returned at once.
      if (methodInfo == null || methodInfo.Length == 0)
      {
        if (OraClrTrace.m_TraceLevel != 0)
          OraClrTrace.Trace( OraClrTrace.TraceLevel1, 
              " (EXIT) OracleAssembly::FindMatchingMethod()\n" );

        return null;
      }

      // This array runs parallel to methodInfo: slot i holds the candidate record for
      // methodInfo[i] or null. The later passes rely on that index alignment and on null meaning
      // the method was rejected.
      matchingMethodInfo = new OracleMatchingMethodInfo[methodInfo.Length];

      for (indexMethodInfo = 0; indexMethodInfo < methodInfo.Length; indexMethodInfo++)
      {
        OracleMatchingMethodInfo omMethodInfo = null;

        // The name test is String.Equals, an ordinal, case-sensitive comparison. A method may
        // declare fewer parameters than the values supplied, but not more. For example, with three
        // values, Foo(int) and Foo(int,int,int) become candidates while Foo(int,int,int,int) is
        // skipped.
        if (methodInfo[indexMethodInfo].Name.Equals(methodName) &&
             methodInfo[indexMethodInfo].GetParameters().Length <= numOraParam)
        {
          /* Add the selected method in the list of matching method info */
          omMethodInfo = new OracleMatchingMethodInfo();

          omMethodInfo.m_methodInfo = methodInfo[indexMethodInfo];
          omMethodInfo.m_parameterInfo = methodInfo[indexMethodInfo].GetParameters();
          omMethodInfo.m_numParameterInfo = omMethodInfo.m_parameterInfo.Length;

          // This starting flag is a placeholder: IsMatchingMethodInfo overwrites m_flag for every
          // candidate before any tier reads it.
          omMethodInfo.m_flag = OracleMethodParamMatch.EXACT_MATCH;

          matchingMethodInfo[indexMethodInfo] = omMethodInfo;

          omMethodInfo = null;
        }
        else
        {
          matchingMethodInfo[indexMethodInfo] = null;
        }
      }

      // -1 means no method has been chosen yet. Each tier below checks it before returning, and a
      // later tier only runs when all earlier tiers left it at -1.
      Int32 matchingMethodInfoIndex = -1;

      /* Determine the best matching method info.  This routine checks for parameter
       * directional matching.  The first matching method (an exact match) will
       * be returned.  Any ambiguity will result into AmbiguousMatchException being
       * thrown.
       */
      for (indexMethodInfo = 0; indexMethodInfo < matchingMethodInfo.Length; indexMethodInfo++)
      {
        // This pass both rates every candidate and selects from the EXACT_MATCH tier. Rated
        // candidates keep their m_flag for the two later passes, and rejected ones are set to null
        // so those passes skip them. An AmbiguousMatchException can therefore be thrown here
        // before lower-tier candidates are considered.
        if (matchingMethodInfo[indexMethodInfo] != null)
        {
          if (IsMatchingMethodInfo(matchingMethodInfo[indexMethodInfo], 
                ref oraParameters, ref oraRetValue, methodName))
          {
            // CheckParameterTypeMapping returns EXACT_MATCH only when both the method and the call
            // have no parameters, or when the last parameter checked used a user-specified
            // typeMapping and the counts are equal. The default tables in IsValidTypeMapping give
            // only EXACT_MATCH_SUPPORTED_TYPEMAPPING.
            if (matchingMethodInfo[indexMethodInfo].m_flag == OracleMethodParamMatch.EXACT_MATCH)
            {
              if (matchingMethodInfoIndex != -1)
              {
                // The exception carries only the method name, which every candidate shares, so it
                // does not say which overloads collided.
                throw new AmbiguousMatchException(matchingMethodInfo[indexMethodInfo].m_methodInfo.Name);
              }

              matchingMethodInfoIndex = indexMethodInfo;
            }
          }
          else
          {
            matchingMethodInfo[indexMethodInfo] = null;
          }
        }
      }

      /* At this point if we have found matching method return with it */
      if (matchingMethodInfoIndex != -1)
      {
        if (OraClrTrace.m_TraceLevel != 0)
          OraClrTrace.Trace( OraClrTrace.TraceLevel1, 
              " (EXIT) OracleAssembly::FindMatchingMethod()\n" );

        return matchingMethodInfo[matchingMethodInfoIndex].m_methodInfo;
      }

      /* Try to see if the there is an exact match with some typemapping problems.  This
       * routine checks for parameter directional matching.  The first matching method will
       * be returned.  Any ambiguity will result into AmbiguousMatchException being
       * thrown.
       */
      for (indexMethodInfo = 0; indexMethodInfo < matchingMethodInfo.Length; indexMethodInfo++)
      {
        // Second tier: candidates whose parameters matched through the default type tables with
        // equal counts. Ambiguity in the first tier throws, and a single first-tier match returns,
        // so this loop only runs when no candidate was rated EXACT_MATCH.
        if (matchingMethodInfo[indexMethodInfo] != null &&
            matchingMethodInfo[indexMethodInfo].m_flag == OracleMethodParamMatch.EXACT_MATCH_SUPPORTED_TYPEMAPPING)
        {
          if (matchingMethodInfoIndex != -1)
          {
            throw new AmbiguousMatchException(
              matchingMethodInfo[indexMethodInfo].m_methodInfo.Name);
          }
          matchingMethodInfoIndex = indexMethodInfo;
        }
      }

      if (matchingMethodInfoIndex != -1)
      {
        if (OraClrTrace.m_TraceLevel != 0)
          OraClrTrace.Trace( OraClrTrace.TraceLevel1, 
              " (EXIT) OracleAssembly::FindMatchingMethod()\n" );

        return matchingMethodInfo[matchingMethodInfoIndex].m_methodInfo;
      }

      /* Try to see if the there is a match with more specified .NET method parameters.
       * This routine checks for parameter directional matching.  The first matching method will
       * be returned.  Any ambiguity will result into AmbiguousMatchException being
       * thrown.
       */
      for (indexMethodInfo = 0; indexMethodInfo < matchingMethodInfo.Length; indexMethodInfo++)
      {
        // Third tier: candidates whose parameters matched but that declare fewer parameters than
        // values supplied, so the trailing values are not bound to any .NET parameter. For
        // example, Foo(int) called with two int-compatible values lands here, while Foo(int,int)
        // with the same types would have won in the second tier.
        if (matchingMethodInfo[indexMethodInfo] != null &&
            matchingMethodInfo[indexMethodInfo].m_flag == OracleMethodParamMatch.MATCH_WITH_MORE_SPECIFIED_PARAMETERS)
        {
          if (matchingMethodInfoIndex != -1)
          {
            throw new AmbiguousMatchException(
              matchingMethodInfo[indexMethodInfo].m_methodInfo.Name);
          }
          matchingMethodInfoIndex = indexMethodInfo;
        }
      }

      if (matchingMethodInfoIndex != -1)
      {
        if (OraClrTrace.m_TraceLevel != 0)
          OraClrTrace.Trace( OraClrTrace.TraceLevel1, 
              " (EXIT) OracleAssembly::FindMatchingMethod()\n" );

        return matchingMethodInfo[matchingMethodInfoIndex].m_methodInfo;
      }

      if (OraClrTrace.m_TraceLevel != 0)
        OraClrTrace.Trace( OraClrTrace.TraceLevel1, 
            " (EXIT) OracleAssembly::FindMatchingMethod()\n" );

      // Reached when every candidate was rejected by name, count, type or direction; the caller
      // gets null rather than an exception.
      return null;
    }

    #endregion

    #region private methods

    /// <summary>
    /// Rates one candidate and stores the rating in oraMethodInfo.m_flag, which FindMatchingMethod
    /// reads afterwards. The bool result is true for any rating other than NO_MATCH.
    /// </summary>
    internal bool IsMatchingMethodInfo(
       OracleMatchingMethodInfo           oraMethodInfo, 
       ref OracleMethodParameter[]        oraParameters,
       ref OracleMethodParameter          oraRetValue,
       String                             methodName
      )
    {
      if (OraClrTrace.m_TraceLevel != 0)
        OraClrTrace.Trace( OraClrTrace.TraceLevel1, 
          " (ENTRY) OracleAssembly::IsMatchingMethodInfo()\n" );

      bool boMatchingMethodInfo = false;

      /* Check return value matching first */
      
      oraMethodInfo.m_flag = CheckReturnValueTypeMapping(oraMethodInfo.m_methodInfo.ReturnType,
           ref oraRetValue);

      /* Check parameters next */
      if (oraMethodInfo.m_flag !=  OracleMethodParamMatch.NO_MATCH)
      {
        // Parameters are checked only when the return value matched, and their rating replaces the
        // return value's. Once the return type is acceptable, a candidate's tier therefore comes
        // from its parameters alone. For example, a method whose return type is accepted by a
        // default table, which rates SUPPORTED_TYPEMAPPING, still ends up EXACT_MATCH if it has no
        // parameters and none were supplied.
        oraMethodInfo.m_flag = CheckParameterTypeMapping(
          oraMethodInfo, ref oraParameters, methodName);
      }

      if (oraMethodInfo.m_flag != OracleMethodParamMatch.NO_MATCH)
      {
        boMatchingMethodInfo = true;
      }


      if (OraClrTrace.m_TraceLevel != 0)
        OraClrTrace.Trace( OraClrTrace.TraceLevel1, 
          " (EXIT) OracleAssembly::IsMatchingMethodInfo()\n" );

      return boMatchingMethodInfo;
    }

    /// <summary>
    /// A void method, or a null return type, fits only when the caller supplied no return
    /// descriptor. A method with a return type fits only when a descriptor was supplied. In that
    /// case the descriptor's paramType is checked against the default tables, never against a user
    /// typeMapping.
    /// </summary>
    private OracleMethodParamMatch CheckReturnValueTypeMapping(
      Type                          methodReturnValueType,
      ref OracleMethodParameter     oraRetValue
      )
    {
      // The void test compares FullName with the string "System.Void" rather than comparing Type
      // objects.
      if (methodReturnValueType == null || 
          methodReturnValueType.FullName.Equals("System.Void"))
      {
        if (oraRetValue == null)
        {
          return OracleMethodParamMatch.EXACT_MATCH;
        }
        else
        {
          return OracleMethodParamMatch.NO_MATCH;
        }
      }

      if (oraRetValue == null)
        return OracleMethodParamMatch.NO_MATCH;

      /* Validate type mapping */
      return IsValidTypeMapping(oraRetValue.paramType, methodReturnValueType);
    }

    /// <summary>
    /// Checks the method's parameters in order against the first m_numParameterInfo supplied
    /// descriptors, each on type and then direction, and stops at the first failure. The flag is
    /// reassigned for each parameter, so the value returned on success is that of the last
    /// parameter checked, adjusted for extra supplied values.
    /// </summary>
    private OracleMethodParamMatch CheckParameterTypeMapping(
      OracleMatchingMethodInfo           oraMethodInfo, 
      ref OracleMethodParameter[]        oraParameters,
      String                             methodName
      )
    {
      int numOraParam = 0;

      if (oraParameters != null)
        numOraParam = oraParameters.Length;

      OracleMethodParamMatch oraMethodParamMatch = OracleMethodParamMatch.NO_MATCH;

      // Both conditions reduce to the method declaring more parameters than supplied values.
      // FindMatchingMethod already filters those out, so on that path this check does not throw.
      if ((oraMethodInfo.m_numParameterInfo > 0 && numOraParam == 0) ||
           oraMethodInfo.m_numParameterInfo > numOraParam)
      {
        throw new TargetParameterCountException(methodName);
      }
       
      // Zero declared and zero supplied parameters is an exact match with nothing to compare.
      // Returning here also keeps the loop from indexing a null oraParameters.
      if (oraMethodInfo.m_numParameterInfo == 0 && 
          oraMethodInfo.m_numParameterInfo == numOraParam)
      {
        return OracleMethodParamMatch.EXACT_MATCH;
      }

      OracleMethodParameter oraParam = null;
      ParameterInfo methodParamInfo = null;

      for (int i = 0; i < oraMethodInfo.m_numParameterInfo; i++)
      {
        // Reset for each parameter so a failure is not masked by the previous parameter's result.
        oraMethodParamMatch = OracleMethodParamMatch.NO_MATCH;

        // Descriptors are paired with .NET parameters by position; supplied descriptors beyond
        // m_numParameterInfo are never examined.
        oraParam = oraParameters[i];
        methodParamInfo = oraMethodInfo.m_parameterInfo[i];

        /* If method parameter has a user specified typemapping,
         * use that
         */
        if (oraParam.typeMapping != (Int32)OracleTypeMapping.DEFAULT_MAPPING)
        {
          // A user-specified typeMapping takes the place of paramType: the .NET type must equal
          // the mapped type or its Ref pair. Success rates EXACT_MATCH, one tier above a
          // default-table match.
          if (CheckSpecifiedTypeMapping(
               oraParam.typeMapping, methodParamInfo.ParameterType))
          {
            oraMethodParamMatch = OracleMethodParamMatch.EXACT_MATCH;
          }
        }
        else
        {
          // Without a specified mapping, paramType selects an allowed-type list, and a hit rates
          // EXACT_MATCH_SUPPORTED_TYPEMAPPING.
          oraMethodParamMatch = IsValidTypeMapping(
            oraParam.paramType, methodParamInfo.ParameterType);
        }

        if (oraMethodParamMatch != OracleMethodParamMatch.NO_MATCH)
        {
          // Direction is checked only after the type matched. paramDirection is an integer cast to
          // the enum, and any value outside the four handled directions rejects the candidate.
          switch ((OracleMethodParamDirection)oraParam.paramDirection)
          {
            case OracleMethodParamDirection.IN:
              // Attributes.Equals compares the whole flag set, so only a parameter whose
              // attributes are exactly In is rejected here. A plain parameter with no attributes,
              // or one marked Out, passes.
              if (methodParamInfo.Attributes.Equals(ParameterAttributes.In))
              {
                oraMethodParamMatch = OracleMethodParamMatch.NO_MATCH;
              }
              // break successfully
              break;

            case OracleMethodParamDirection.INOUT:
              if (methodParamInfo.Attributes.Equals(ParameterAttributes.In))
              {
                oraMethodParamMatch = OracleMethodParamMatch.NO_MATCH;
              }
              // break successfully
              break;

            case OracleMethodParamDirection.OUT:
              // OUT requires a parameter that reflection reports as out through IsOut, for example
              // one declared with the C# out keyword.
              if (methodParamInfo.IsOut)
              {
                // break successfully
              }
              else
              {
                oraMethodParamMatch = OracleMethodParamMatch.NO_MATCH;
              }
              break;

            case OracleMethodParamDirection.RETURNVALUE:
              // RETURNVALUE requires a parameter flagged Retval in its metadata.
              if (methodParamInfo.IsRetval)
              {
                // break successfully
              }
              else
              {
                oraMethodParamMatch = OracleMethodParamMatch.NO_MATCH;
              }
              break;

            default:
              oraMethodParamMatch = OracleMethodParamMatch.NO_MATCH;
              break;
          }
        }

        // The first failing parameter ends the loop, and NO_MATCH is returned for the whole
        // method.
        if (oraMethodParamMatch == OracleMethodParamMatch.NO_MATCH)
        {
          break;
        }
      }

      // Only the two exact ratings are downgraded when the method declares fewer parameters than
      // values supplied. For example, two int parameters against three supplied values with
      // default mappings turn EXACT_MATCH_SUPPORTED_TYPEMAPPING into
      // MATCH_WITH_MORE_SPECIFIED_PARAMETERS. A parameterless method given values never enters the
      // loop and returns the initial NO_MATCH.
      if (oraMethodParamMatch == OracleMethodParamMatch.EXACT_MATCH ||
          oraMethodParamMatch == OracleMethodParamMatch.EXACT_MATCH_SUPPORTED_TYPEMAPPING)
      {
        if (oraMethodInfo.m_numParameterInfo != numOraParam)
        { 
          oraMethodParamMatch = OracleMethodParamMatch.MATCH_WITH_MORE_SPECIFIED_PARAMETERS;
        }
      }
      return oraMethodParamMatch;
    }

    /// <summary>
    /// Tests a user-specified mapping code against a parameter type. Each System mapping accepts
    /// exactly two CLRType entries, the plain type and its Ref counterpart, compared with
    /// Type.Equals, so no conversion, widening or base-class match is allowed. For example,
    /// SYSTEM_INT accepts only SysInt32 or SysRefInt32, not SysInt64.
    /// </summary>
    private bool CheckSpecifiedTypeMapping(
      Int32      typeMapping, 
      Type       methodParamType)
    {
      switch ((OracleDotNetTypeMapping)typeMapping)
      {
        case OracleDotNetTypeMapping.SYSTEM_BOOLEAN:
            return (methodParamType.Equals(CLRType.SysBool) || 
                     methodParamType.Equals(CLRType.SysRefBool));
            
        case OracleDotNetTypeMapping.SYSTEM_CHAR:
          return (methodParamType.Equals(CLRType.SysChar) || 
                   methodParamType.Equals(CLRType.SysRefChar));

        // Nullable mappings are separate codes: SYSTEM_NULLABLE_CHAR does not accept SysChar, and
        // SYSTEM_CHAR does not accept SysNullableChar.
        case OracleDotNetTypeMapping.SYSTEM_NULLABLE_CHAR:
          return (methodParamType.Equals(CLRType.SysNullableChar) || 
                   methodParamType.Equals(CLRType.SysRefNullableChar));

        case OracleDotNetTypeMapping.SYSTEM_CHARARRAY:
          return (methodParamType.Equals(CLRType.SysArrChar) || 
                   methodParamType.Equals(CLRType.SysRefArrChar));

        case OracleDotNetTypeMapping.SYSTEM_BYTE:
          return (methodParamType.Equals(CLRType.SysByte) || 
                   methodParamType.Equals(CLRType.SysRefByte));

        case OracleDotNetTypeMapping.SYSTEM_NULLABLE_BYTE:
           return (methodParamType.Equals(CLRType.SysNullableByte) || 
                    methodParamType.Equals(CLRType.SysRefNullableByte));

        case OracleDotNetTypeMapping.SYSTEM_SBYTE:
          return (methodParamType.Equals(CLRType.SysSByte) || 
                   methodParamType.Equals(CLRType.SysRefSByte));

        case OracleDotNetTypeMapping.SYSTEM_NULLABLE_SBYTE:
          return (methodParamType.Equals(CLRType.SysNullableSByte) || 
                   methodParamType.Equals(CLRType.SysRefNullableSByte));

        case OracleDotNetTypeMapping.SYSTEM_BYTEARRAY:
          return (methodParamType.Equals(CLRType.SysArrByte) || 
                   methodParamType.Equals(CLRType.SysRefArrByte));

        case OracleDotNetTypeMapping.SYSTEM_SHORT:
          return (methodParamType.Equals(CLRType.SysInt16) || 
                   methodParamType.Equals(CLRType.SysRefInt16));

        case OracleDotNetTypeMapping.SYSTEM_NULLABLE_SHORT:
          return (methodParamType.Equals(CLRType.SysNullableInt16) || 
                   methodParamType.Equals(CLRType.SysRefNullableInt16));

        case OracleDotNetTypeMapping.SYSTEM_USHORT:
          return (methodParamType.Equals(CLRType.SysUInt16) || 
                   methodParamType.Equals(CLRType.SysRefUInt16));

        case OracleDotNetTypeMapping.SYSTEM_NULLABLE_USHORT:
          return (methodParamType.Equals(CLRType.SysNullableUInt16) || 
                   methodParamType.Equals(CLRType.SysRefNullableUInt16));

        case OracleDotNetTypeMapping.SYSTEM_INT:
          return (methodParamType.Equals(CLRType.SysInt32) || 
                   methodParamType.Equals(CLRType.SysRefInt32));

        case OracleDotNetTypeMapping.SYSTEM_NULLABLE_INT:
          return (methodParamType.Equals(CLRType.SysNullableInt32) || 
                   methodParamType.Equals(CLRType.SysRefNullableInt32));

        case OracleDotNetTypeMapping.SYSTEM_UINT:
          return (methodParamType.Equals(CLRType.SysUInt32) || 
                   methodParamType.Equals(CLRType.SysRefUInt32));

        case OracleDotNetTypeMapping.SYSTEM_NULLABLE_UINT:
          return (methodParamType.Equals(CLRType.SysNullableUInt32) || 
                   methodParamType.Equals(CLRType.SysRefNullableUInt32));

        case OracleDotNetTypeMapping.SYSTEM_LONG:
          return (methodParamType.Equals(CLRType.SysInt64) || 
                   methodParamType.Equals(CLRType.SysRefInt64));

        case OracleDotNetTypeMapping.SYSTEM_NULLABLE_LONG:
          return (methodParamType.Equals(CLRType.SysNullableInt64) || 
                   methodParamType.Equals(CLRType.SysRefNullableInt64));

        case OracleDotNetTypeMapping.SYSTEM_ULONG:
          return (methodParamType.Equals(CLRType.SysUInt64) || 
                   methodParamType.Equals(CLRType.SysRefUInt64));

        case OracleDotNetTypeMapping.SYSTEM_NULLABLE_ULONG:
          return (methodParamType.Equals(CLRType.SysNullableUInt64) || 
                   methodParamType.Equals(CLRType.SysRefNullableUInt64));

        case OracleDotNetTypeMapping.SYSTEM_FLOAT:
          return (methodParamType.Equals(CLRType.SysSingle) || 
                   methodParamType.Equals(CLRType.SysRefSingle));

        case OracleDotNetTypeMapping.SYSTEM_NULLABLE_FLOAT:
          return (methodParamType.Equals(CLRType.SysNullableSingle) || 
                   methodParamType.Equals(CLRType.SysRefNullableSingle));

        case OracleDotNetTypeMapping.SYSTEM_DOUBLE:
          return (methodParamType.Equals(CLRType.SysDouble) || 
                   methodParamType.Equals(CLRType.SysRefDouble));

        case OracleDotNetTypeMapping.SYSTEM_NULLABLE_DOUBLE:
          return (methodParamType.Equals(CLRType.SysNullableDouble) || 
                   methodParamType.Equals(CLRType.SysRefNullableDouble));   

        case OracleDotNetTypeMapping.SYSTEM_DECIMAL:
          return (methodParamType.Equals(CLRType.SysDecimal) || 
                   methodParamType.Equals(CLRType.SysRefDecimal));            

        case OracleDotNetTypeMapping.SYSTEM_NULLABLE_DECIMAL:
          return (methodParamType.Equals(CLRType.SysNullableDecimal) || 
                   methodParamType.Equals(CLRType.SysRefNullableDecimal));        

        case OracleDotNetTypeMapping.SYSTEM_STRING:
          return (methodParamType.Equals(CLRType.SysString) || 
                   methodParamType.Equals(CLRType.SysRefString));   

        case OracleDotNetTypeMapping.SYSTEM_DATETIME:
          return (methodParamType.Equals(CLRType.SysDateTime) || 
                   methodParamType.Equals(CLRType.SysRefDateTime));

        case OracleDotNetTypeMapping.SYSTEM_NULLABLE_DATETIME:
          return (methodParamType.Equals(CLRType.SysNullableDateTime) || 
                   methodParamType.Equals(CLRType.SysRefNullableDateTime)); 

        case OracleDotNetTypeMapping.SYSTEM_TIMESPAN:
          return (methodParamType.Equals(CLRType.SysTimeSpan) || 
                   methodParamType.Equals(CLRType.SysRefTimeSpan));

        case OracleDotNetTypeMapping.SYSTEM_NULLABLE_TIMESPAN:
          return (methodParamType.Equals(CLRType.SysNullableTimeSpan) || 
                   methodParamType.Equals(CLRType.SysRefNullableTimeSpan));    
     
        // Next set are MELTALIN.NET type mappings
        default:
          // The same integer is read again as an MELTALIN.NET mapping when it is not a System mapping.
          // The two enums' values must therefore not overlap for these cases.
          switch ((OracleMELTALINNetTypeMapping) typeMapping)
          {
            // These mappings follow the same plain-or-Ref pattern as the System mappings above,
            // against the Ora entries of CLRType.
            case OracleMELTALINNetTypeMapping.ORACLE_BINARY:
              return (methodParamType.Equals(CLRType.OraBinary) || 
                       methodParamType.Equals(CLRType.OraRefBinary));

	      case OracleMELTALINNetTypeMapping.ORACLE_STRING:
              return (methodParamType.Equals(CLRType.OraString) ||
		       methodParamType.Equals(CLRType.OraRefString));

	      case OracleMELTALINNetTypeMapping.ORACLE_BFILE:
              return (methodParamType.Equals(CLRType.OraBFile ) || 
                       methodParamType.Equals(CLRType.OraRefBFile));

	      case OracleMELTALINNetTypeMapping.ORACLE_BLOB:
              return (methodParamType.Equals(CLRType.OraBlob ) || 
                       methodParamType.Equals(CLRType.OraRefBlob));

		
	      case OracleMELTALINNetTypeMapping.ORACLE_CLOB:
              return (methodParamType.Equals(CLRType.OraClob ) || 
                       methodParamType.Equals(CLRType.OraRefClob));

	      case OracleMELTALINNetTypeMapping.ORACLE_DECIMAL:
              return (methodParamType.Equals(CLRType.OraDecimal ) || 
                       methodParamType.Equals(CLRType.OraRefDecimal));

	      case OracleMELTALINNetTypeMapping.ORACLE_DATE:
              return (methodParamType.Equals(CLRType.OraDate ) || 
                       methodParamType.Equals(CLRType.OraRefDate));

	      case OracleMELTALINNetTypeMapping.ORACLE_TIMESTAMP:
              return (methodParamType.Equals(CLRType.OraTimeStamp ) || 
                       methodParamType.Equals(CLRType.OraRefTimeStamp));

	      case OracleMELTALINNetTypeMapping.ORACLE_TIMESTAMPTZ:
              return (methodParamType.Equals(CLRType.OraTimeStampTZ ) || 
                       methodParamType.Equals(CLRType.OraRefTimeStampTZ));

	      case OracleMELTALINNetTypeMapping.ORACLE_TIMESTAMPLTZ:
	        return (methodParamType.Equals(CLRType.OraTimeStampLTZ ) || 
                     methodParamType.Equals(CLRType.OraRefTimeStampLTZ));

	      case OracleMELTALINNetTypeMapping.ORACLE_XMLTYPE:
              return (methodParamType.Equals(CLRType.OraXmlType ) ||
                       methodParamType.Equals(CLRType.OraRefXmlType));

	      case OracleMELTALINNetTypeMapping.ORACLE_INTERVALDS:
              return (methodParamType.Equals(CLRType.OraIntervalDS ) || 
                       methodParamType.Equals(CLRType.OraRefIntervalDS));

	      case OracleMELTALINNetTypeMapping.ORACLE_INTERVALYM:
              return (methodParamType.Equals(CLRType.OraIntervalYM ) || 
                       methodParamType.Equals(CLRType.OraRefIntervalYM));

	      case OracleMELTALINNetTypeMapping.ORACLE_REFCURSOR:
              return (methodParamType.Equals(CLRType.OraRefCursor ) || 
                       methodParamType.Equals(CLRType.OraRefRefCursor));

	      case OracleMELTALINNetTypeMapping.ORACLE_DATAREADER:
              return (methodParamType.Equals(CLRType.OraDataReader ) || 
                       methodParamType.Equals(CLRType.OraRefDataReader));	

            // An integer valid in neither enum falls out of both switches, and the mapping is
            // rejected with false.
            default: 
              break;
          }

          return false;
      }
    }

    /// <summary>
    /// Turns the default allowed-type table for an Oracle type into a rating. A hit gives
    /// EXACT_MATCH_SUPPORTED_TYPEMAPPING, and a miss or an unknown type gives NO_MATCH, so this
    /// method never yields EXACT_MATCH.
    /// </summary>
    private OracleMethodParamMatch IsValidTypeMapping(Int32 oracleParamType, Type methodParamType)
    {
      if (OraClrTrace.m_TraceLevel != 0)
        OraClrTrace.Trace(OraClrTrace.TraceLevel1,
           " (ENTRY) OracleAssembly::IsValidTypeMapping()\n");

      bool boMatch = false;
      OracleMethodParamMatch paramMatch = OracleMethodParamMatch.NO_MATCH;

      switch ((OracleMethodParamType)oracleParamType)
      {


        case OracleMethodParamType.BOOLEAN:
          // BOOLEAN has a table here although SetOracleParam has no BOOLEAN case, so a BOOLEAN
          // parameter can be matched but is not converted there.
          boMatch = CheckTypeMapping(methodParamType, m_booleanTypeMapping);
          break;

        case OracleMethodParamType.INT:
          boMatch = CheckTypeMapping(methodParamType, m_intTypeMapping);
          break;

        case OracleMethodParamType.FLOAT:
          boMatch = CheckTypeMapping(methodParamType, m_floatTypeMapping);
          break;

        case OracleMethodParamType.DOUBLE:
          boMatch = CheckTypeMapping(methodParamType, m_doubleTypeMapping);
          break;

        case OracleMethodParamType.NUMBER:
          boMatch = CheckTypeMapping(methodParamType, m_numberTypeMapping);
          break;

        case OracleMethodParamType.DATE:
          boMatch = CheckTypeMapping(methodParamType, m_dateTypeMapping);
          break;

        // The three timestamp variants share one allowed-type list, so a method accepting one of
        // them accepts all three.
        case OracleMethodParamType.TIMESTAMP:
        case OracleMethodParamType.TIMESTAMPTZ:
        case OracleMethodParamType.TIMESTAMPLTZ: 
          boMatch = CheckTypeMapping(methodParamType, m_timestampTypeMapping);
          break;

        case OracleMethodParamType.INTERVALDS:
          boMatch = CheckTypeMapping(methodParamType, m_intervalDSTypeMapping);
          break;

        case OracleMethodParamType.INTERVALYM:
         boMatch = CheckTypeMapping(methodParamType, m_intervalYMTypeMapping);
         break;

        // Character types share the varchar list. ROWID uses its own list here, although
        // SetOracleParam converts it with ConvertToString like the character types.
        case OracleMethodParamType.CHAR:
        case OracleMethodParamType.VARCHAR:
        case OracleMethodParamType.LONG:
        case OracleMethodParamType.NCHAR:
        case OracleMethodParamType.NVARCHAR:
          boMatch = CheckTypeMapping(methodParamType, m_varcharTypeMapping);
          break;

        case OracleMethodParamType.RAW:
        case OracleMethodParamType.LONGRAW:
          boMatch = CheckTypeMapping(methodParamType, m_rawTypeMapping);
          break;

        // CLOB and NCLOB share one list here, while SetOracleParam converts them with different
        // helpers.
        case OracleMethodParamType.CLOB:
        case OracleMethodParamType.NCLOB:
          boMatch = CheckTypeMapping(methodParamType, m_clobTypeMapping);
          break;

        case OracleMethodParamType.BLOB:
          boMatch = CheckTypeMapping(methodParamType, m_blobTypeMapping);
          break;

        case OracleMethodParamType.BFILE:
          boMatch = CheckTypeMapping(methodParamType, m_bfileTypeMapping);
          break;

        case OracleMethodParamType.ROWID:
          boMatch = CheckTypeMapping(methodParamType, m_rowidTypeMapping);
          break;

        case OracleMethodParamType.XMLTYPE:
          boMatch = CheckTypeMapping(methodParamType, m_xmltypeTypeMapping);
          break;

        case OracleMethodParamType.REFCURSOR:
          boMatch = CheckTypeMapping(methodParamType, m_refcursorTypeMapping);
          break;

        default:
          boMatch = false;
          break;
      }

      if (boMatch)
        paramMatch = OracleMethodParamMatch.EXACT_MATCH_SUPPORTED_TYPEMAPPING;

      if (OraClrTrace.m_TraceLevel != 0) 
        OraClrTrace.Trace(OraClrTrace.TraceLevel1,
           " (EXIT) OracleAssembly::IsValidTypeMapping()\n");

      return paramMatch;
    }

    /// <summary>
    /// Linear search for an exact Type.Equals hit in validTypes. An empty list always returns
    /// false, and types related by inheritance or conversion do not count.
    /// </summary>
    private bool CheckTypeMapping(Type newType, Type[] validTypes)
    {
      foreach (Type type in validTypes)
      {
        if (newType.Equals(type))
        {
          return true;
        }
      }

      return false;
    }

    #endregion
  }
}
