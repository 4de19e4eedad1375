/*
 * Holds shared string and character constants plus a small enum, and has no behavior of its own
 * beyond an empty constructor. Other code refers to these values by name, so key names, folder
 * names and separators are spelled in one place.
 */
using System;
using System.Collections;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data.Framework;
using EnvDTE80;
using EnvDTE;

namespace Oracle.VsDevTools
{
    internal class OracleVSDBHelper
    {
        #region Load

        #region constants
        /// <summary>
        /// Starts and ends with a backslash, so it can be appended between a base path and a file
        /// name without adding separators.
        /// </summary>
        internal const String DefaultBackupLocation = "\\backup\\";
        internal const String Folder = "Folder";
        internal const String DBRef = "DBRef";
        internal const String DBRefs = "DBRefs";
        /// <summary>
        /// The sc-prefixed values are the all-lowercase spellings of Folder, DBRef and DBRefs
        /// above, plus a lowercase file entry that has no capitalized twin here.
        /// </summary>
        internal const String scFolder = "folder";
        internal const String scDBRef = "dbref";
        internal const String scDBRefs = "dbrefs";
        internal const String scFile = "file";
        internal const String Name = "Name";
        internal const String Content = "Content";
        internal const String IsDefault = "IsDefault";
        internal const String ConnString = "ConnectionString";
        internal const String BackSlash = "\\";
        /// <summary>
        /// Char forms of the separators, for APIs such as String.Split and IndexOf that take a char
        /// rather than a string.
        /// </summary>
        internal const char charBackSlash = '\\';
        internal const char charFORWARDSLASH = '/';
        internal const char charDOT = '.';
        /// <summary>
        /// Boolean values kept as lowercase text, for places where a flag is stored or compared as
        /// a string.
        /// </summary>
        internal const String scTrue = "true";
        internal const String scFalse = "false";
        internal const String DatabaseReferences = "Database References";
        internal const String ProductVersion = "ProductVersion";
        internal const String SQL_FILE_EXT = ".sql";
        internal const String UseGlobalEditorByDefault = "UseGlobalEditorByDefault";
        // dbp file header constants
        internal const String ProjGuid = "ProjectGuid";
        internal const String SccProjName = "SccProjectName";
        internal const String SccLocalPath = "SccLocalPath";
        internal const String SccAuxPath = "SccAuxPath";
        internal const String SccProvider = "SccProvider";
        internal const String s_strAQFolder = "AQ";
        /// <summary>
        /// Nested folders are written as backslash-joined paths under their parent; the C# literal
        /// "AQ\\Queue Tables" is the text AQ\Queue Tables, placed under the AQ folder above.
        /// </summary>
        internal const String s_strAQQueTablesFolder = "AQ\\Queue Tables";
        internal const String s_strAQQueuesFolder = "AQ\\Queues";
        internal const String s_strFunctionsFolder = "Functions";
        internal const String s_strPackagesFolder = "Packages";
        internal const String s_strProceduresFolder = "Procedures";
        internal const String s_strScriptsFolder = "Scripts";
        internal const String s_strSecurityFolder = "Security";
        internal const String s_strSecurityPermissionsFolder = "Security\\Permissions";
        internal const String s_strSecurityRolesFolder = "Security\\Roles";
        internal const String s_strSecurityUsersFolder = "Security\\Users";
        internal const String s_strSequencesFolder = "Sequences";
        internal const String s_strSynonymsFolder = "Synonyms";
        internal const String s_strTablesFolder = "Tables";
        internal const String s_strTablesTriggersFolder = "Tables\\Triggers";
        internal const String s_strUdtsFolder = "User Defined Types";
        internal const String s_strUdtsNestedTabsFolder = "User Defined Types\\Nested Tables";
        internal const String s_strUdtsObjectsFolder = "User Defined Types\\Objects";
        internal const String s_strUdtsVarraysFolder = "User Defined Types\\VARRAYs";
        internal const String s_strViewsFolder = "Views";
        internal const String s_strViewsTriggersFolder = "Views\\Triggers";
        internal const String s_strXMLSchemasFolder = "XML Schemas";
        internal const String s_strPluggableDatabases = "Pluggable Databases";
        #endregion

        #endregion (Loading)

        /// <summary>
        /// Constructor.
        /// </summary>
        public OracleVSDBHelper()
        {
        }
        internal enum OracleDropDataType
        {
            /// <summary>
            /// None is 0, so it is also the value of an uninitialized field of this enum type; the
            /// other members carry explicit values 1 to 4.
            /// </summary>
            None = 0,
            Shell = 1,
            VsStg = 2,
            VsRef = 3,
            DsRef = 4,
        }
    }
}
