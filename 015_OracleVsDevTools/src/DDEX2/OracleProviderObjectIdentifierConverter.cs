/*
 * Converts Oracle object identifiers between their string form and their part arrays for the data
 * framework. SplitIntoParts cuts a string at dots outside double quotes and, for procedures and
 * scalar functions, merges a three-part owner.package.method name into two parts, stripping quotes
 * from package and method through UnformatPart. BuildString works the other way, joining parts
 * with dots or, for display, putting the last part first and the rest in parentheses;
 * PackageMethod identifiers get their own layouts and resolve package and method names through the
 * package method mapper. FormatPart adds double quotes only when asked for and when the name needs
 * them.
 */
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Framework;
using Oracle.VsDevTools.DDEX_Interface;
using System.Text.RegularExpressions;
using System.Text;
using System;

namespace Oracle.VsDevTools.DDEX2
{
  internal class OracleProviderObjectIdentifierConverter : DataObjectIdentifierConverter
  {
    /// <summary>
    /// Splits only on a dot preceded by an even number of double quotes, so dots inside quoted
    /// names survive: SCOTT."A.B".C splits into SCOTT, "A.B" and C.
    /// </summary>
    protected static Regex s_vSplitIdentifierPattern =
      new Regex(@"(?<=^(?:[^""]*""[^""]*"")*[^""]*)\.", RegexOptions.Singleline | RegexOptions.Compiled);

    public OracleProviderObjectIdentifierConverter() : base()
    {
    }

    public OracleProviderObjectIdentifierConverter(IVsDataConnection connection) : base(connection)
    {
    }

    protected override string BuildString(string typeName, string[] identifierParts, DataObjectIdentifierFormat format)
    {
      int iPartsLength = identifierParts.Length;
      string[] vstrIdentifierParts = identifierParts;

      StringBuilder builder = new StringBuilder(128);

      // ForDisplay chooses the human-readable layouts; otherwise the parts are joined as a dotted
      // name.
      bool formatted = ((format & DataObjectIdentifierFormat.ForDisplay) != 0);

      string strfirstPartIdentifier;
      string strsecondPartIdentifier;
      string strsourceLocationOwnerName;

      // The type name test is case-insensitive.
      if (string.Compare(typeName, "PackageMethod", StringComparison.InvariantCultureIgnoreCase) == 0)
      {
        if (formatted)
        {
          switch (identifierParts.Length)
          {
            case 2:
              {
                // The quoted second part is passed to the mapper, which returns the package name
                // for index 0 and the method name for index 2.
                OracleProviderPackageMethodMappedConverter packageMapper = new OracleProviderPackageMethodMappedConverter();
                object[] identifierNames = { vstrIdentifierParts[1].Trim('\"') };
                strfirstPartIdentifier = packageMapper.ConvertToUnderlyingRestriction("StoredProcedure",
                  0, identifierNames) as string;
                // The mapper's dummy package name counts as no package at all.
                if (strfirstPartIdentifier != null && strfirstPartIdentifier.Equals("_DDEX_PROVIDER_DUMMY_PACKAGE_"))
                {
                  strfirstPartIdentifier = null;
                }
                uint originalId = (uint)packageMapper.ConvertToUnderlyingRestriction("StoredProcedure",
                  1, identifierNames);
                strsecondPartIdentifier = packageMapper.ConvertToUnderlyingRestriction("StoredProcedure",
                  2, identifierNames) as string;
                if (strsecondPartIdentifier != null && strsecondPartIdentifier.Equals("_DDEX_PROVIDER_DUMMY_METHOD_"))
                {
                  strsecondPartIdentifier = null;
                }
                // With both names resolved the display reads PKG.METHOD (owner); otherwise the raw
                // second part is shown with the owner in parentheses.
                if (strfirstPartIdentifier != null && strsecondPartIdentifier != null)
                {
                  builder.Append(
                    FormatPart(typeName, strfirstPartIdentifier, format));
                  builder.Append('.');
                  builder.Append(
                    FormatPart(typeName, strsecondPartIdentifier, format));
                  builder.Append(" (");
                  builder.Append(vstrIdentifierParts[0]);
                  builder.Append(")");
                }
                else
                {
                  builder.Append(vstrIdentifierParts[1]);
                  builder.Append(" (");
                  builder.Append(vstrIdentifierParts[0]);
                  builder.Append(")");
                }
                break;
              }
            case 5:
              {
                // For five parts the display is part0.part2 (part3).
                builder.Append(vstrIdentifierParts[0]);
                builder.Append('.');
                builder.Append(vstrIdentifierParts[2]);
                builder.Append(" (");
                builder.Append(vstrIdentifierParts[3]);
                builder.Append(")");
                break;
              }
            default:
              {
                // Any other part count yields an empty string.
                break;
              }
          }
        }
        else
        {
          switch (identifierParts.Length)
          {
            case 2:
              {
                // The plain form always starts with the owner part followed by a dot, and the
                // package and method names are added only when both resolve.
                builder.Append(vstrIdentifierParts[0]);
                builder.Append('.');
                OracleProviderPackageMethodMappedConverter packageMapper = new OracleProviderPackageMethodMappedConverter();
                object[] identifierNames = { vstrIdentifierParts[1].Trim('\"') };
                strfirstPartIdentifier = packageMapper.ConvertToUnderlyingRestriction("StoredProcedure",
                  0, identifierNames) as string;
                if (strfirstPartIdentifier != null && strfirstPartIdentifier.Equals("_DDEX_PROVIDER_DUMMY_PACKAGE_"))
                {
                  strfirstPartIdentifier = null;
                }
                strsecondPartIdentifier = packageMapper.ConvertToUnderlyingRestriction("StoredProcedure",
                  2, identifierNames) as string;
                if (strsecondPartIdentifier != null && strsecondPartIdentifier.Equals("_DDEX_PROVIDER_DUMMY_METHOD_"))
                {
                  strsecondPartIdentifier = null;
                }
                if (strfirstPartIdentifier != null && strsecondPartIdentifier != null)
                {
                  builder.Append(
                    FormatPart(typeName, strfirstPartIdentifier, format));
                  builder.Append('.');
                  builder.Append(
                    FormatPart(typeName, strsecondPartIdentifier, format));
                }
                break;
              }
            case 5:
              {
                // For five parts the plain form is part3 followed by part4 with its surrounding
                // quotes removed.
                builder.Append(vstrIdentifierParts[3]);
                builder.Append('.');
                strsourceLocationOwnerName = OracleProviderInterfaceObjectIdentifierUtilities.UnquoteIdentifierPart(vstrIdentifierParts[4]);
                builder.Append(strsourceLocationOwnerName);
                break;
              }
            default:
              {
                break;
              }
          }
        }
      }
      else
      {
        if (formatted)
        {
          // Drops the last part from the loop so it can lead the display text: ["SCOTT","EMP"]
          // becomes "EMP (SCOTT)" formatted and "SCOTT.EMP" plain.
          iPartsLength--;
          strsourceLocationOwnerName = vstrIdentifierParts[iPartsLength];
          builder.Append(strsourceLocationOwnerName);
          builder.Append(" (");
        }

        // Parts are appended as given, without passing through FormatPart, so no quotes are added
        // or removed here.
        for (int iLoop = 0; iLoop < iPartsLength; iLoop++)
        {
          builder.Append(vstrIdentifierParts[iLoop]);
          builder.Append('.');
        }

        if (iPartsLength > 0)
        {
          // Removes the dot after the final part; when there were no parts nothing was appended,
          // so nothing is trimmed.
          builder.Length--;
        }

        if (formatted)
        {
          builder.Append(')');
        }
      }

      return builder.ToString();
    }

    protected override string FormatPart(string typeName, object identifierPart, DataObjectIdentifierFormat format)
    {
      // Null and DBNull both come back as null.
      if (identifierPart == null || object.ReferenceEquals(DBNull.Value, identifierPart))
      {
        return null;
      }

      string s = identifierPart as string;
      if (s == null)
      {
        // Non-string parts, such as numeric ids, use their ToString form and are never quoted.
        return identifierPart.ToString();
      }

      if ((format & DataObjectIdentifierFormat.WithQuotes) != 0)
      {
        // Quotes are added only when WithQuotes is set and IdentifierNeedsQuotes reports the name
        // needs them.
        if (OracleProviderInterfaceObjectIdentifierUtilities.IdentifierNeedsQuotes(s)) 
          {
        StringBuilder builder = new StringBuilder(s.Length + 2);
        builder.Append('"');
        builder.Append(s);
        builder.Append('"');
        return builder.ToString();
          }
        }
      return s;
    }

    protected override string[] SplitIntoParts(string typeName, string identifier)
    {
      string[] vstrSourceParts;

      // Regex.Split throws ArgumentNullException for a null identifier.
      vstrSourceParts = s_vSplitIdentifierPattern.Split(identifier);

      if (string.Compare(typeName, "Procedure", StringComparison.InvariantCultureIgnoreCase) == 0 ||
        string.Compare(typeName, "ScalarFunction", StringComparison.InvariantCultureIgnoreCase) == 0)
      {
        // SCOTT.PKG.PROC becomes ["SCOTT", "PKG.PROC"], and "Scott"."Pkg"."Proc" becomes
        // ["\"Scott\"", "Pkg.Proc"]: the schema keeps its quotes while package and method lose
        // theirs.
        if (vstrSourceParts != null && vstrSourceParts.Length == 3)
        {
          // Assemble up to deal with package identifiers
          // Need to convert from new format [owner].[package].[sp name] to the old format [owner].[package.spname]
          string schemaName = vstrSourceParts[0];
          string packageName = (string)UnformatPart(typeName, vstrSourceParts[1]);
          string methodName = (string)UnformatPart(typeName, vstrSourceParts[2]);
          vstrSourceParts = new string[2];
          vstrSourceParts[0] = schemaName;
          vstrSourceParts[1] = string.Format("{0}.{1}", packageName, methodName);
        }
      }

      return vstrSourceParts;
    }

    protected override object UnformatPart(string typeName, string identifierPart)
    {
      if (identifierPart == null)
      {
        return null;
      }

      int len = identifierPart.Length;
      // Strips exactly one surrounding pair of quotes: "A.B" gives A.B, while a lone quote
      // character or a half-quoted part is returned unchanged.
      if (len >= 2 && identifierPart[0] == '"' && identifierPart[len - 1] == '"')
      {
        return identifierPart.Substring(1, len - 2);
      }
      return identifierPart;
    }
  }
}
