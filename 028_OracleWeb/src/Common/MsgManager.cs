// The provider messages by id.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Oracle.Web
{
  internal static class MsgManager
  {
    /// <summary>
    /// Keyed by ErrRes. Texts with {0} or {1} placeholders are meant for the params overload of
    /// GetMsg, which fills them in. An ErrRes value with no entry here makes either GetMsg throw
    /// KeyNotFoundException, so a new id needs its own line.
    /// </summary>
    static readonly Dictionary<ErrRes, string> m_messages = new Dictionary<ErrRes, string>
    {
      { ErrRes.PROFILE_PROVIDER_DESCRIPTION, "Oracle profile provider" },
      { ErrRes.SITEMAP_PROVIDER_DESCRIPTION, "Oracle site map provider" },
      { ErrRes.PERSONALIZATION_PROVIDER_DESCRIPTION, "Oracle personalization provider" },
      { ErrRes.PROVIDER_APPLICATION_NAME_TOO_LONG, "The application name is too long." },
      { ErrRes.PROVIDER_INVALID_COMMANDTIMEOUT_VALUE, "The commandTimeout must be a non-negative integer." },
      { ErrRes.PROVIDER_PAGEINDEX_CANNOT_BE_LESS_THAN_ZERO, "The pageIndex must be greater than or equal to zero." },
      { ErrRes.PROVIDER_PAGESIZE_CANNOT_BE_LESS_THAN_ONE, "The pageSize must be greater than zero." },
      { ErrRes.PROVIDER_PAGE_UPPER_BOUND_EXCEED_INT_MAX, "The combination of pageIndex and pageSize cannot exceed the maximum value of System.Int32." },
      { ErrRes.PROVIDER_PARAMETER_ARRAY_CONTAIN_NULLOREMPTY_ELEMENT, "The array parameter '{0}' should not contain null or empty elements." },
      { ErrRes.PROVIDER_PARAMETER_ARRAY_ELEMENT_EXCEED_SIZE, "Each element of the array parameter '{0}' must not exceed {1} characters." },
      { ErrRes.PROVIDER_PARAMETER_CANNOT_CONTAIN_COMMA, "The parameter '{0}' must not contain commas." },
      { ErrRes.PROVIDER_PARAMETER_COLLECTION_EMPTY, "The collection parameter '{0}' should not be empty." },
      { ErrRes.PROVIDER_PARAMETER_CANNOT_BE_EMPTY, "The parameter '{0}' must not be empty." },
      { ErrRes.PROVIDER_PARAMETER_TOO_LONG, "The parameter '{0}' is too long: it must not exceed {1} characters." },
      { ErrRes.PROVIDER_PARAMETER_ARRAY_CONTAIN_DUPLICATE_ELEMENT, "The array '{0}' should not contain duplicate values." },
      { ErrRes.PROVIDER_CONNECTION_STRING_NOT_FOUND, "The connection string specified by connectionStringName '{0}' could not be found." },
      { ErrRes.PROVIDER_UNRECOGNIZED_ATTRIBUTE, "Attribute not recognized: '{0}'." },
      { ErrRes.MULTIPLE_ROOT_NODES_FOUND, "Multiple root nodes were found in the site map table." },
      { ErrRes.ROOT_NODE_NOT_FOUND, "No root node was found in the site map table." },
      { ErrRes.PARENT_NODE_NOT_FOUND, "The parent node of a site map node was not found." }
    };

    /// <summary>
    /// Returns the stored template unchanged, with any placeholders left as they are. Util uses it
    /// for the argument-free texts, such as the default descriptions and the application-name
    /// error.
    /// </summary>
    internal static string GetMsg(ErrRes id)
    {
      return m_messages[id];
    }

    /// <summary>
    /// Formats with the current culture, so a numeric argument such as maxSize 256 follows that
    /// culture's number rules. Extra arguments beyond the template's placeholders are ignored, and
    /// too few make String.Format throw FormatException.
    /// </summary>
    internal static string GetMsg(ErrRes id, params object[] args)
    {
      return String.Format(CultureInfo.CurrentCulture, m_messages[id], args);
    }
  }
}
