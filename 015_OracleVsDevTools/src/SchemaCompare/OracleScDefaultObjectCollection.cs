/*
 * Defines a collection of IOracleScObject that reports None for both its collection type and its
 * element object type. Its only constructor is private, so instances can be created only inside
 * this class.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.VisualStudio.Data.AdoDotNet;
using Microsoft.VisualStudio.Data.Core;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SchemaObjectSearch;
using Microsoft.VisualStudio.Data.Tools.Design;
using OracleInternal.ServiceObjects;
using System.Data.Common;
using System.Data.OleDb;
using System.Runtime.Versioning;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScDefaultObjectCollection : OracleScObjectCollection<IOracleScObject>
    {
        private OracleScDefaultObjectCollection()
        {
        }

        /// <summary>
        /// Both overrides return constants, so every instance reports the same pair of None values.
        /// </summary>
        public override OracleScObjectsCollectionType CollectionType { get { return OracleScObjectsCollectionType.None; } }
        public override OracleScObjectType ElementObjectType { get { return OracleScObjectType.None; } }
    }
}
