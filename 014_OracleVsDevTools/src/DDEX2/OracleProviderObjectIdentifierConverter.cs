using System;
using System.Text;
using System.Text.RegularExpressions;

using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;

using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{

  /// <summary>
  /// Converts the string representation of object identifiers and object
  /// identifier fragments to and from their actual form.
  /// </summary>
  internal class OracleProviderObjectIdentifierConverter : DataObjectIdentifierConverter
  {
    // =========================================================================
    // Fields
    // =========================================================================
    protected static Regex s_vSplitIdentifierPattern =
        new Regex("(?<=^(?:[^\"]*\"[^\"]*\")*[^\"]*)\\.",
          (RegexOptions.Compiled | RegexOptions.Singleline));

    uint m_vPackageMethodOverload;

    // =========================================================================
    // Constructors
    // =========================================================================

    /// <summary>
    /// The default constructor.
    /// </summary>
    public OracleProviderObjectIdentifierConverter()
    {
    }

    public OracleProviderObjectIdentifierConverter(
      IVsDataConnection connection)
      : base(connection)
    {
    }

    // =========================================================================
    // Methods
    // =========================================================================

    /// <summary>
    /// Builds a fully formed identifier from the specified object identifier
    /// fragments using the specified type and visual style.
    /// </summary>
    /// <param name="typeName">The name of the identifier type.</param>
    /// <param name="identifierParts">The object identifier fragments.</param>
    /// <param name="format">One of the 
    /// <see cref="Microsoft.VisualStudio.Data.Services.DataObjectIdentifierFormat"/>
    /// values that specifies the visual state of the identifier.</param>
    /// <returns></returns>
    protected override string BuildString(string typeName,
      string[] identifierParts, DataObjectIdentifierFormat format)
    {
      int i, count = identifierParts.Length;
      string[] localIdentifierParts = identifierParts;
      StringBuilder result = new StringBuilder(128);
      // ForDisplay puts the owner in trailing parentheses instead of a dotted prefix.
      bool appendOwner = ((format & DataObjectIdentifierFormat.ForDisplay) != 0);

      // Package methods expect 2 parts (owner, name) or 5 parts, where indices 3 and 4 hold the
      // owner or synonym object and the method name. Any other count yields an empty string.
      if (String.Compare(typeName, "PackageMethod",
        StringComparison.InvariantCultureIgnoreCase) == 0)
      {
        if (appendOwner)
        {
          switch (identifierParts.Length)
          {
            // For display, parts {HR, GET_X} give "GET_X (HR)".
            case 2:
              // Function outside of package
              // Append only the function name, and then the schema name or if
              // synonym the data object, wrapped in ().
              result.Append(localIdentifierParts[1]);
              result.Append(" (");
              result.Append(localIdentifierParts[0]);
              result.Append(")");
              break;

            case 5:
              // Function within package
              // Append only the function name, and then the schema name or if
              // synonym the data object, wrapped in ().
              result.Append(localIdentifierParts[4]);
              result.Append(" (");
              result.Append(localIdentifierParts[3]);
              result.Append(")");
              break;
          }
        }
        else
        {
          switch (identifierParts.Length)
          {
            case 2:
              // Function outside of package
              // Append the schema name or if synonym the data object and the
              // function name.
              result.Append(localIdentifierParts[0]);
              result.Append('.');
              result.Append(localIdentifierParts[1]);
              break;

            // Without ForDisplay, HR at index 3 and GET_X at index 4 give "HR.GET_X". Indices 0 to
            // 2 are not used.
            case 5:
              // Function within package
              // Append the schema name or if synonym the data object and the
              // function name.
              //  The overload index is not included in the formatted string
              result.Append(localIdentifierParts[3]);
              result.Append('.');
              result.Append(localIdentifierParts[4]);
              break;
          }
        }
      }
      else
      {
        // For display, the last part leads and the loop stops one short: {HR, EMP} gives "EMP
        // (HR)". At least one part is required here.
        if (appendOwner)
        {
          // Note: The owner is appended to the end wrapped in ().
          result.Append(localIdentifierParts[count = count - 1]);
          result.Append(" (");
        }

        for (i = 0; i < count; i++)
        {
          result.Append(localIdentifierParts[i]);
          result.Append('.');
        }

        if (result.Length > 0)
        {
          // Removes the dot left after the final part: {HR, EMP} becomes "HR.EMP".
          result.Length -= 1;
        }

        if (appendOwner)
        {
          result.Append(')');
        }
      }

      return result.ToString();
    } //BuildString

    /// <summary>
    /// Returns the string representation of the specified object
    /// identifier fragment using the spcified type, visual style, and additional
    /// identifier fragment information.
    /// </summary>
    /// <param name="typeName">The name of the identifier type.</param>
    /// <param name="identifierPart">The object identifier fragment.</param>
    /// <param name="format">One of the
    /// <see cref="Microsoft.VisualStudio.Data.Services.DataObjectIdentifierFormat"/>
    /// values that specifies the visual state of the identifier.</param>
    /// <returns>
    /// Returns the string representation of <paramref name="identifierPart"/>
    /// using <paramref name="typeName"/>, <paramref name="format"/>, and
    /// additional identifier fragment information.
    /// </returns>
    protected override string FormatPart(
      string typeName, object identifierPart, DataObjectIdentifierFormat format)
    {
      // Null and DBNull parts both format to null.
      if (identifierPart == null ||
        Object.ReferenceEquals(DBNull.Value, identifierPart))
      {
        return null;
      }
      string identifier = identifierPart as string;

      if (identifier == null)
      {
        // Non-string parts, such as numbers, use ToString and are never quoted.
        return identifierPart.ToString();
      }

      // Quotes are added only when WithQuotes is requested and the name needs them. UnformatPart
      // strips the same pair again.
      if (((format & DataObjectIdentifierFormat.WithQuotes) != 0) &&
        OracleProviderInterfaceObjectIdentifierUtilities.IdentifierNeedsQuotes(identifier))
      {
        StringBuilder result = new StringBuilder(identifier.Length + 2);
        result.Append('"');
        result.Append(identifier);
        result.Append('"');
        return result.ToString();
      }

      return identifier;
    } //FormatPart

    /// <summary>
    /// Splits the specified identifier into object identifier fragments
    /// using the specified type.
    /// </summary>
    /// <param name="typeName">The name of the identifier type.</param>
    /// <param name="identifier">The identifier to split.</param>
    /// <returns></returns>
    protected override string[] SplitIntoParts(string typeName, string identifier)
    {
      // Splits on each dot preceded by an even number of quote characters, so dots inside quoted
      // parts are kept. SCOTT."A.B".T splits into SCOTT, "A.B" and T, and the quotes stay on the
      // parts.
      string[] parts = s_vSplitIdentifierPattern.Split(identifier);
      return parts;
    }


    /// <summary>
    /// Returns the object representation of the specified string representation
    /// of an object identifier fragment.
    /// </summary>
    /// <param name="typeName">The name of the identifier type.</param>
    /// <param name="identifierPart">The string representation of
    /// an object identifier fragment.</param>
    /// <returns></returns>
    protected override object UnformatPart(string typeName, string identifierPart)
    {
      // A null part unformats to null.
      if (identifierPart == null)
      {
        return null;
      }

      int length = identifierPart.Length;

      // Strips exactly one pair of enclosing quotes: "A.B" becomes A.B. A lone quote or text
      // quoted on one side only is returned as is.
      if ((length >= 2) && (identifierPart[0] == '\"') &&
          (identifierPart[length - 1] == '\"'))
        return identifierPart.Substring(1, length - 2);

      return identifierPart;
    }
  }
}
