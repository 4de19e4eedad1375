/*
 * Argument checks for a personalization provider: the scope must lie between User and Shared, the
 * paging values must stay in range, and every element of a string array must be non-empty once
 * trimmed and within a length limit. Each check throws an argument exception, with message text
 * from MsgManager, at its first failing rule. No state is shared, so the calls can run in any
 * order.
 */
using System;
using System.Web.Configuration;
using System.Web.UI.WebControls.WebParts;

namespace Oracle.Web.Personalization
{
  internal class OraclePersonalizationProviderHelper
  {
    internal static void ValidatePersonalizationScope(PersonalizationScope personalizationScope)
    {
      // perform basic input validation on the personalizationScope parameter
      if(personalizationScope < PersonalizationScope.User ||
        personalizationScope > PersonalizationScope.Shared)
      {
        throw new ArgumentOutOfRangeException("personalizationScope");
      }
    }


    internal static void ValidatePagingParameters(Int32 pageIndex,
      Int32 pageSize)
    {
      // perform basic input validation for paging parameters
      if(pageIndex < 0)
      {
        throw new ArgumentException(
          MsgManager.GetMsg(ErrRes.PROVIDER_PAGEINDEX_CANNOT_BE_LESS_THAN_ZERO));
      }

      if(pageSize < 1)
      {
        throw new ArgumentException(
          MsgManager.GetMsg(ErrRes.PROVIDER_PAGESIZE_CANNOT_BE_LESS_THAN_ONE));
      }

      // prevent integer overflow in SQL paging queries
      if(((Int64) pageIndex * pageSize +
        (pageSize - 1)) > Int32.MaxValue)
      {
        // The Int64 cast keeps the product from wrapping before the comparison; the sum is the
        // zero-based index of the page's last row, e.g. pageIndex 2 and pageSize 10 give 29.
        throw new ArgumentException(
          MsgManager.GetMsg(ErrRes.PROVIDER_PAGE_UPPER_BOUND_EXCEED_INT_MAX));
      }
    }


    /// <summary>
    /// Returns the caller's own array when no element changes on trimming, so an empty array comes
    /// back as is; a null array fails on its Length.
    /// </summary>
    internal static String[] ValidateAndTrimStrings(String[] stringArray,
      String stringArrayName,
      Int32 maxPathLength)
    {
      String[] stringArrayWithTrimmedStrings = null;
      String stringArrayElement;
      String trimmedStringArrayElement;
      Int32 i;

      for(i = 0; i < stringArray.Length; i++)
      {
        stringArrayElement = stringArray[i];
        trimmedStringArrayElement = (stringArrayElement == null)
          ? null
          : stringArrayElement.Trim();

        if(String.IsNullOrEmpty(trimmedStringArrayElement))
        {
          throw new ArgumentException(
            String.Format(
            MsgManager.GetMsg(
            ErrRes.PROVIDER_PARAMETER_ARRAY_CONTAIN_NULLOREMPTY_ELEMENT),
            stringArrayName));
        }

        // The comma rule uses an exact, case-sensitive match on the name "usernames".
        if(String.Equals(stringArrayName, "usernames") &&
          (trimmedStringArrayElement.IndexOf(',') != -1))
        {
          throw new ArgumentException(
            String.Format(MsgManager.GetMsg(
            ErrRes.PROVIDER_PARAMETER_CANNOT_CONTAIN_COMMA),
            trimmedStringArrayElement));
        }

        // The length is measured after trimming, so surrounding whitespace never counts toward
        // maxPathLength.
        if(trimmedStringArrayElement.Length > maxPathLength)
        {
          throw new ArgumentException(
            String.Format(
            MsgManager.GetMsg(
            ErrRes.PROVIDER_PARAMETER_ARRAY_ELEMENT_EXCEED_SIZE),
            stringArrayName,
            maxPathLength));
        }

        if(stringArrayElement.Length != trimmedStringArrayElement.Length)
        {
          // The copy is made only at the first element that trimming changes; earlier elements are
          // unchanged, so Array.Copy takes those i of them. For {"a"," b","c"}, the copy starts at
          // i = 1 with "a", and then gets "b" and "c".
          if(stringArrayWithTrimmedStrings == null)
          {
            stringArrayWithTrimmedStrings = new String[stringArray.Length];
            Array.Copy(stringArray,
              stringArrayWithTrimmedStrings,
              i);
          }
        }

        if(stringArrayWithTrimmedStrings != null)
        {
          stringArrayWithTrimmedStrings[i] = trimmedStringArrayElement;
        }
      }

      return (stringArrayWithTrimmedStrings == null)
        ? stringArray
        : stringArrayWithTrimmedStrings;
    }
  }
}
