using System;
using System.Reflection;

namespace OracleInternal.Common
{
  /// <summary>
  /// Error texts by number. The product's message resources are not part of this program, so a
  /// message is the number's name in ResourceStringConstants (or the number) followed by its arguments.
  /// </summary>
  internal static class OracleStringResourceManager
  {
    internal static string GetErrorMesg(int errCode, params string[] args)
    {
      string name = null;
      foreach (FieldInfo f in typeof(ResourceStringConstants).GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
      {
        if (f.IsLiteral && f.FieldType == typeof(int) && (int)f.GetRawConstantValue() == errCode)
        {
          name = f.Name;
          break;
        }
      }
      string mesg = name ?? errCode.ToString();
      if (args != null && args.Length > 0)
        mesg += ": " + string.Join(", ", args);
      return mesg;
    }

    internal static string GetErrorMesgWithErrCode(int errCode, params string[] args)
    {
      return (errCode < 50000 ? "ORA-" : "MELTALIN-") + errCode.ToString("D5") + ": " + GetErrorMesg(errCode, args);
    }
  }
}
