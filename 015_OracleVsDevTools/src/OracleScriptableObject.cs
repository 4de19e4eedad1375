/*
 * Describes one database object to be scripted by its type name and object name, and takes its
 * folder from OracleDisplayedObjectTypeInfo. The file name and display name are computed on first
 * read and cached. For any type other than "PluggableDB", compared case-insensitively, they come
 * out empty and are recomputed on every read. Nothing here assigns the display type or schema
 * name, so both read as null.
 */
using Oracle.VsDevTools.SchemaCompare;
using System;

namespace Oracle.VsDevTools
{
    internal class OracleScriptableObject : IOracleScriptableObject, IOracleScNamedEntity
    {
        string m_FileName;
        string m_FolderName;
        string m_ObjectDisplayName;
        string m_ObjectDisplayType;
        string m_ObjectName;
        string m_OracleTypeName;
        string m_SchemaName;

        public OracleScriptableObject(string oracleTypeName, string objectName)
        {
            m_OracleTypeName = oracleTypeName;
            m_ObjectName = objectName;
            // The folder is looked up eagerly here; the FolderName getter repeats the lookup only
            // if this produced null or empty.
            OracleDisplayedObjectTypeInfo oracleDisplayedObject = OracleDisplayedObjectTypeInfo.GetTypeInfo(oracleTypeName);
            m_FolderName = oracleDisplayedObject.FolderName;

        }
        #region Members of IOracleScriptableObject
        /// <summary>
        /// A null or empty value set here is replaced by the computed name on the next read.
        /// </summary>
        public string FileName
        {
            get
            {
                if (string.IsNullOrEmpty(m_FileName))
                {
                    m_FileName = GetFileName();
                }
                return m_FileName;
            }
            set
            {
                m_FileName = value;
            }
        }
        public string FolderName
        {
            get
            {
                if (string.IsNullOrEmpty(m_FolderName))
                {
                    OracleDisplayedObjectTypeInfo oracleDisplayedObject = OracleDisplayedObjectTypeInfo.GetTypeInfo(ObjectTypeName);
                    m_FolderName = oracleDisplayedObject.FolderName;
                }
                return m_FolderName;
            }
        }
        /// <summary>
        /// Changing Name after the file or display name was cached does not refresh them.
        /// </summary>
        public string Name
        {
            get
            {
                return m_ObjectName;
            }
            set
            {
                m_ObjectName = value;
            }
        }
        public string ObjectDisplayName
        {
            get
            {
                if (string.IsNullOrEmpty(m_ObjectDisplayName))
                {
                    m_ObjectDisplayName = GetObjectDisplayName();
                }
                return m_ObjectDisplayName;
            }
        }
        public string ObjectDisplayType
        {
            get { return m_ObjectDisplayType; }
        }
        public string ObjectTypeName
        {
            get
            {
                return m_OracleTypeName;
            }
        }
        public string SchemaName
        {
            get
            {
                return m_SchemaName;
            }
        }
        #endregion
        #region Private methods
        private string GetFileName()
        {
            string fileName = string.Empty;
            // For example, type "pluggabledb" with name "PDB1" gives "PDB1", while type "TABLE"
            // gives an empty string.
            if (string.Equals(ObjectTypeName, "PluggableDB", StringComparison.InvariantCultureIgnoreCase))
            {
                fileName = Name;
            }

            return fileName;
        }
        private string GetObjectDisplayName()
        {
            string objectDisplayName = string.Empty;
            // Uses the same case-insensitive type test as GetFileName, so both names are filled or
            // both are empty.
            if (string.Equals(ObjectTypeName, "PluggableDB", StringComparison.InvariantCultureIgnoreCase))
            {
                objectDisplayName = Name;
            }
            return objectDisplayName;
        }
        #endregion
    }
 }
