/*
 * Holds a view's attributes as plain strings, all null until a populator assigns them, and reports
 * every view as a composite structure. Display and file names are both formed as schema name, a
 * dot and view name. They are computed lazily on first read and cached in inherited fields, and
 * the schema name itself is resolved once through OracleScSqlGeneratorUtils.GetSchemaName. Loading
 * goes through the populator's overload for the base object type rather than a view-specific one.
 */
using System;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// This class models an Oracle view.
    /// </summary>
    abstract class OracleScView : OracleScObject
    {
        public override OracleScObjectStructuralType StructuralType
        {
            get
            {
                return OracleScObjectStructuralType.Composite;
            }
        }


        public string Owner
        {
            get
            {
                return (this.m_vOwner);
            }
            set
            {
                this.m_vOwner = value;
            }
        }


        public string Text
        {
            get
            {
                return (this.m_vText);
            }
            set
            {
                this.m_vText = value;
            }
        }


        public string TypeText
        {
            get
            {
                return (this.m_vTypeText);
            }
            set
            {
                this.m_vTypeText = value;
            }
        }


        public string OIDText
        {
            get
            {
                return (this.m_vOIDText);
            }
            set
            {
                this.m_vOIDText = value;
            }
        }


        public string ViewTypeOwner
        {
            get
            {
                return (this.m_vViewTypeOwner);
            }
            set
            {
                this.m_vViewTypeOwner = value;
            }
        }


        public string ViewType
        {
            get
            {
                return (this.m_vViewType);
            }
            set
            {
                this.m_vViewType = value;
            }
        }


        public string SuperviewName
        {
            get
            {
                return (this.m_vSuperviewName);
            }
            set
            {
                this.m_vSuperviewName = value;
            }
        }


        public string ReadOnly
        {
            get
            {
                return (this.m_vReadOnly);
            }
            set
            {
                this.m_vReadOnly = value;
            }
        }


        /// <summary>
        /// Caches the resource string in the inherited objectDisplayType field on first read.
        /// Because the test is IsNullOrEmpty, an empty resource string would be fetched again on
        /// every read.
        /// </summary>
        public override string ObjectDisplayType
        {
            get
            {
                if (string.IsNullOrEmpty(this.objectDisplayType))
                {
                    this.objectDisplayType = OracleSVCRes.GetString(OracleRESStr.MsgView);
                }

                return this.objectDisplayType;
            }
        }

        public override string FolderName
        {
            get
            {                
                return "Views";
            }
        }


        /// <summary>
        /// Built once as schema, dot, name; for example, schema HR and view EMP_V give "HR.EMP_V".
        /// After that the cached value is returned even if Name changes, and SchemaName is read
        /// through its own cache.
        /// </summary>
        public override string FileName
        {
            get
            {
                if (string.IsNullOrEmpty(this.fileName))
                {
                    this.fileName = string.Format("{0}.{1}", this.SchemaName, this.Name);
                }

                return (this.fileName);
            }
        }

        /// <summary>
        /// Uses the same format as FileName but caches separately in objectDisplayName, so each is
        /// fixed by the SchemaName and Name seen at its own first read.
        /// </summary>
        public override string ObjectDisplayName
        {
            get
            {
                if (string.IsNullOrEmpty(this.objectDisplayName))
                {
                    string format = "{0}.{1}";
                    this.objectDisplayName = string.Format(format, this.SchemaName, this.Name);
                }

                return this.objectDisplayName;
            }
        }


        /// <summary>
        /// Resolved through GetSchemaName on first read and cached. FileName and ObjectDisplayName
        /// both read this property, so the lookup runs once for as long as it yields a non-empty
        /// result.
        /// </summary>
        public override string SchemaName
        {
            get
            {
                if (string.IsNullOrEmpty(this.schemaName))
                {
                    this.schemaName = OracleScSqlGeneratorUtils.GetSchemaName(this);
                }

                return this.schemaName;
            }
        }


        public OracleScView()
        {
        }

        /// <summary>
        /// The cast makes overload resolution pick the populator method that best matches
        /// OracleScObject, so views go through the base-object path instead of a view-specific
        /// overload.
        /// </summary>
        public override void PopulateObjectData(OracleScObjectPopulator populator)
        {
            populator.PopulateObjectData((OracleScObject)this);
        }


        /// <summary>
        /// Every attribute starts as null and holds whatever string the populator assigns; none is
        /// parsed or checked here.
        /// </summary>
        protected string m_vOwner = null;
        protected string m_vText = null;
        protected string m_vTypeText = null;
        protected string m_vOIDText = null;
        protected String m_vViewTypeOwner = null;
        protected string m_vViewType = null;
        protected string m_vSuperviewName = null;
        protected string m_vReadOnly = null;
    }
}
