/*
 * Authentication object for local config files; adds nothing beyond UrlAuth.
 */
using OracleInternal.Common;
using System.Runtime.CompilerServices;

namespace Oracle.ManagedDataAccess.MELTALINConfigFile
{
    // No File Authenticaion
    internal class FileAuth : UrlAuth
    {
        public FileAuth()
        {
        }

    }
}
