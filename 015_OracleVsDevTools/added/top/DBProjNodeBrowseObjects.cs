// Browse objects (Properties window) of the database project's file, folder and database-reference
// nodes, beside DBProjNodeProperties of the project node; the nodes create them and the project
// reads a reference's connection string through them. Also the icon indices of the database project's
// image strip (OracleVsDBProjNodeIcons.bmp) as the nodes use them: 0 project, 1 folder,
// 2 script file, 3 missing file, 4 default reference, 5 reference.
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Project;
using Oracle.VsDevTools.DDEX;

namespace Oracle.VsDevTools
{
    internal enum OracleDBImageIIndex
    {
        IMG_PROJECT = 0,
        IMG_FOLDER = 1,
        IMG_FILE = 2,
        IMG_FILEM = 3,
        IMG_DEFDBREF = 4,
        IMG_DBREF = 5
    }

    /// <summary>
    /// Property-grid object for a script file of the database project.
    /// </summary>
    [ComVisible(true)]
    public class DBFileNodeProperties : NodeProperties
    {
        public DBFileNodeProperties(HierarchyNode node)
            : base(node)
        {
        }

        [SRCategory("Misc")]
        [OracleDisplayName("DbProjPropNameFileName")]
        [OracleDescription("DbProjPropDescFileFileName")]
        [ReadOnly(true)]
        public string FileName
        {
            get { return this.Node.Caption; }
        }

        [Browsable(false)]
        [AutomationBrowsable(true)]
        public string FullPath
        {
            get { return this.Node.Url; }
        }

        [SRCategory("Misc")]
        [OracleDisplayName("DbProjPropNameLastModified")]
        [OracleDescription("DbProjPropDescLastModified")]
        [ReadOnly(true)]
        public string LastModified
        {
            get { return File.Exists(this.Node.Url) ? File.GetLastWriteTime(this.Node.Url).ToString() : String.Empty; }
        }

        public override string GetClassName()
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Property-grid object for a folder of the database project.
    /// </summary>
    [ComVisible(true)]
    public class DBFolderNodeProperties : NodeProperties
    {
        public DBFolderNodeProperties(HierarchyNode node)
            : base(node)
        {
        }

        [SRCategory("Misc")]
        [OracleDisplayName("DbProjPropNameName")]
        [OracleDescription("DbProjPropDescFolderName")]
        [ReadOnly(true)]
        public string FolderName
        {
            get { return this.Node.Caption; }
        }

        public override string GetClassName()
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Property-grid object for a database reference: its name and the connection string the
    /// reference keeps in its project item.
    /// </summary>
    [ComVisible(true)]
    public class DBRefNodeProperties : NodeProperties
    {
        public DBRefNodeProperties(HierarchyNode node)
            : base(node)
        {
        }

        [SRCategory("Misc")]
        [OracleDisplayName("DbProjPropNameDbRef")]
        [OracleDescription("DbProjPropDescDbRefName")]
        [ReadOnly(true)]
        public string Name
        {
            get { return this.Node.Caption; }
        }

        [SRCategory("Misc")]
        [OracleDisplayName("DbProjPropNameConnstr")]
        [OracleDescription("DbProjPropDescConnstr")]
        [ReadOnly(true)]
        public string ConnectionString
        {
            get { return this.Node.ItemNode != null ? this.Node.ItemNode.GetMetadata("ConnectionString") : String.Empty; }
        }

        public override string GetClassName()
        {
            return string.Empty;
        }
    }

    /// <summary>How the SQL*Plus service runs a script: the selected text, or the named files.</summary>
    internal enum SqlplusScriptType
    {
        SCRIPT_IS_SELECTION = 0,
        SCRIPT_IS_MULTIPLE_FILES = 1
    }

    /// <summary>Where the SQL*Plus service sends a script's output.</summary>
    internal enum SqlplusOutputMethod
    {
        REQUEST_STANDARD_OUTPUT = 0
    }

    /// <summary>The form of the SQL*Plus service's output.</summary>
    internal enum SqlplusOutputType
    {
        OUTPUT_NOT_HTML = 0
    }
}
