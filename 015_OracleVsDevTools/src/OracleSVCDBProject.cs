/*
 * Declares entry points into a native library, one taking an IntPtr provider and one taking
 * nothing, each returning Int32, and two internal settings holders whose fields start at fixed
 * default values.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using EnvDTE;
using VSLangProj;
using VSLangProj80;

using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.OLE.Interop;

using System.Windows.Threading;
using Microsoft.Build.Framework;

namespace Oracle.VsDevTools
{
    public class OracleSVCDBProject
    {
        // native APIs
        [DllImport("oravsdbproject12w.dll", CharSet = CharSet.Unicode)]
        public static extern Int32 InitOracleDBProject(IntPtr provider);

        /// <summary>
        /// The Int32 result comes straight from the native call; nothing here checks it.
        /// </summary>
        [DllImport("oravsdbproject12w.dll", CharSet = CharSet.Unicode)]
        public static extern Int32 DoneOracleDBProject();

        #region constructor
        public OracleSVCDBProject()
        {
        }
        #endregion
    }

    internal class OracleGeneralSettingsCfg
    {
        internal bool RestrictNumRows;
        internal uint NumRows;
        internal bool ShowRowNo;
        internal bool AddConnForPDB;
        /// <summary>
        /// These three fields take their values from initializers, which run before the constructor
        /// body; the constructor assigns only the other four.
        /// </summary>
        internal bool Deprecated_Use32KMaxLenForEFDDLGen = false;
        internal bool IncludeSchemaNameInGCSForConnectedUser = false;
        internal bool IncludeSchemaNameInGCSForNonConnectedUsers = true;

        internal OracleGeneralSettingsCfg()
        {
            // Reasonable defaults
            RestrictNumRows = true;
            // NumRows is a uint, so it cannot go below zero.
            NumRows = 100;
            ShowRowNo = false;
            AddConnForPDB = true;
        }
    }

    internal class OracleEntityDesignerSettingsCfg
    {
        internal bool GenerateIdentityColumn;
        internal bool Use32KMaxLenForEFDDLGen = false;

        internal OracleEntityDesignerSettingsCfg()
        {
            // Reasonable defaults
            GenerateIdentityColumn = false;
            // This repeats the field initializer's false, so the default stays false either way.
            Use32KMaxLenForEFDDLGen = false;
        }
    }
}
