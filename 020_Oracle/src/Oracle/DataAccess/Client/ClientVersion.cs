using System;

namespace Oracle.DataAccess.Client
{
    internal static class ClientVersion
    {
        static ClientVersion() 
        {
            // Only the part before the first '-' is parsed, so "23.26.100-Beta" would still give
            // Version 23.26.100; a suffix is never part of ClientVersionInfo.
            string[] strClientVersionInfoArr = VersionString.Split(new Char[] { '-' });
            // This runs once, before any member of this class is first used, so ClientVersionInfo
            // is always set when read. A VersionString without a valid numeric prefix makes this
            // throw, which surfaces as a TypeInitializationException.
            ClientVersionInfo = new System.Version(strClientVersionInfoArr[0]);
        }

        /// <summary>
        /// Current version of client
        /// </summary>
        internal readonly static string VersionString = "23.26.100";                                       

        /// <summary>
        /// Name of client
        /// </summary>
        internal readonly static string Name = "ODPU.NET";                               

        /// <summary>
        /// Legacy member variable which represents version of client.  However, this does not take into account
        /// the alpha or beta identifier ("-Alpha" or "-Beta").
        /// </summary>
        internal readonly static System.Version ClientVersionInfo;
    }
}
