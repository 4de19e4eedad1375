using System;
using System.Runtime.InteropServices;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Contains static methods to find valid 
  /// TNS net service names from registry.
  /// </summary>
  public class OracleSVCTNSNames
  {
    /// <summary>
    /// An enumeration of the results when parsing the tnsnames files. 
    /// </summary>
    private enum ETNSNS
    {
      ETNSNS_NOERROR = 0,
      ETNSNS_FAILURE = 1,
      ETNSNS_NOTENABLED = 2,
      ETNSNS_FILENOTFOUND = 3
    }

    /// <summary>
    /// This method returns a string array containing 
    /// names of available net services on the sytem.
    /// Gets the names from oravs12w.dll
    /// </summary>
    /// <param name="localhost">
    /// True if the tnsnames.ora defines ANY net service
    /// that can be monitored. False if the service cannot 
    /// be monitored.
    /// </param>
    /// <returns>
    /// Array of string containing all the alliases defined 
    /// in the tnsnames.ora
    /// </returns>
    public static string[] GetTNSAliasesArray(out bool localhost)
    {
      ETNSNS ret = OracleSVCTNSNames.ETNSNS.ETNSNS_NOERROR;
      string tnsAliases = null;
      localhost = false;
      int pfLocalHost;
      ret = (ETNSNS) OracleSVCTNSNames.ParseTnsnamesFile(out tnsAliases, out pfLocalHost);
      if (ETNSNS.ETNSNS_FAILURE != ret)
      {
        if(pfLocalHost == 0)
        {
          //localhost is false
          localhost = false;
        }
        else 
        {
          //localhost is true
          localhost = true;
        }
      }
      if (ETNSNS.ETNSNS_NOERROR == ret &&
        tnsAliases != null && tnsAliases.Length > 0)
      {
        // The native call returns the aliases as one space-separated string.
        string[] aliasesArray = tnsAliases.Split(' ');
        return aliasesArray;
      }

      return null;
    }

    [DllImport("oravs12w.dll", CharSet = CharSet.Unicode)]
    private static extern int ParseTnsnamesFile(out string tnsAliases, out int localhost);

    [DllImport("oravs12w.dll", CharSet = CharSet.Unicode)]
    internal static extern int GetDefaultTnsNamesFileLocation(out string defTnsNamesDotOra, out int isTnsEnabled);
  }
}
