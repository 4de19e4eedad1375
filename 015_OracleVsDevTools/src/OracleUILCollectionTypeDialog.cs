#region Using directives

using System;
using System.Data;
using System.Windows.Forms;

using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;

#endregion

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Dialog for a new varray or nested table type. The collection kind is fixed at construction
    /// and chooses the default name, caption, node type and varray-limit column.
    /// </summary>
    internal class OracleUILCollectionTypeDialog : OracleUILUDTDialogBase
    {
        #region Constants
        private const string m_varrayBaseName = "VARRAY";
        private const string m_nestedTableBaseName = "NESTEDTABLE";
        internal const string TypeVarrayLimitCol = "VARRAYLIMIT";
        #endregion Constants
        #region Private member fields
        private CollType m_typeOfCollection;
        private CollectionType m_omoCollectionTypeReference;
        private int m_nextOrder;
        private bool m_collTypeConverted= false;
        /// <summary>
        /// Default upper bound for new varrays. The limit column exists only for varrays, so nested
        /// tables never read it.
        /// </summary>
        private int m_varrayLimitDefault = 80; //default varray limit
        /// <summary>
        /// Element rows need a name only to satisfy the shared table, which is why they get
        /// placeholder names from this prefix. A collection has one unnamed element type.
        /// </summary>
        private string m_dummyNamePrefix = "DUMMYNAME";
        #endregion

        /// <summary>
        /// Constructor for collection types
        /// </summary>
        /// <param name="uilConnCtx">UIL connection context</param>
        /// <param name="collTypeToCreate">enumeration value signifying whether to create a varray or nested table</param>
        public OracleUILCollectionTypeDialog(OracleUILConnCtx uilConnCtx, CollType collTypeToCreate)
            : base(uilConnCtx)
        {
            // extend the default type data table to allow additional columns for Collection type dialog form
            if (collTypeToCreate == (CollType.Varray))
            {
                // Added only for VARRAY. WritePropertiesToOmoObject reads this column only under
                // the same condition, so a nested table never touches it.
                m_typeDataTable.Columns.Add(TypeVarrayLimitCol, typeof(int)).DefaultValue = m_varrayLimitDefault;
            }
            m_typeOfCollection = collTypeToCreate;


            CollectionType objOmoRef = new CollectionType(m_connCtx.OmoSchema);
            objOmoRef.CollectionsType = collTypeToCreate;
            // m_omoObjectToOperate and the typed reference start as the same instance.
            // IsTypeStillACollectionType may later point m_omoObjectToOperate at a fetched
            // ObjectType instead.
            m_omoObjectToOperate = objOmoRef;
            m_omoCollectionTypeReference = objOmoRef;

            m_typeOfCollection = collTypeToCreate;


            UIVDialog = new OracleUIVCollectionTypeDialog(this);
        }
        #region User defined functions
        /// <summary>
        /// Initialize a new rows added by the user to result/element types table
        /// </summary>
        /// <param name="dr"></param>
        internal void InitNewElementRow(DataRow dr)
        {
            DataTable dt = m_dataSetComplete.Tables[ElemAttributeTypeTableName];
            //Set default values of the new row
            dr["NAME"] = GetUniqueName(dt, "NAME", m_dummyNamePrefix);

            // Order values increase per dialog instance and are never reused.
            dr[ElemAttributeOrderCol] = m_nextOrder++;
            dr["CREATE"] = true;
        }

        /// <summary>
        /// Initialize new collection type row added by the user
        /// </summary>
        public void InitNewTypeRow()
        {
            DataTable dt = m_dataSetComplete.Tables[TypeTableName];
            DataRow dr = dt.NewRow();
            dr["NAME"] = GetUniqueName();
            dr["CREATE"] = true;
            dr[TypeSchemaCol] = SchemaToUseForObjectCreation ;
            dt.Rows.Add(dr);
            m_dataSetComplete.AcceptChanges();
        }

        /// <summary>
        /// Readonly var to tell what type of collection is being dealt with
        /// </summary>
        internal CollType TypeOfCollection
        {
            get
            {
                return m_typeOfCollection;
            }
        }


        /// <summary>
        /// Really only applies to nested table type which was being created as TABLE
        /// at the time that GetType is called, the type is converted to NESTED TABLE but
        /// the CollectionType information has not kept up with it.
        /// </summary>
        internal bool CollTypeConverted
        {
            get
            {
                return m_collTypeConverted;
            }
            
        }

        /// <summary>
        /// Check to see if the type is a collection or has it been converted to something else
        /// </summary>
        /// <returns></returns>
        protected override bool IsTypeStillACollectionType()
        {
            //The database may have selected that the user supplied does not actually describe a Collection Type, 
            //if this is true then we need to tell the caller and let it redo our object retrieval
            //from the database.
            ObjectType ret = m_connCtx.OmoSchema.CheckIfObjectExistsInDBAndFetch(m_omoCollectionTypeReference);
            // A non-null result means the database holds this name as an object type. That object
            // then becomes the one operated on, and the flag tells the caller to handle the
            // change.
            if (ret != null)
            {
                m_omoObjectToOperate = ret;
                m_collTypeConverted = true; // since what was being defined as TABLE now has been completed as a TABLE, we set to true so our VSPackage can handle conversion
                return false;
            }
            return true;
            
        }

        /// <summary>
        /// Get a unique name for the udt
        /// </summary>
        /// <returns>string representing the unique name to be used</returns>
        protected override String GetUniqueName()
        {
            string strBaseName;

            // set unique name prefix before the sequence number based on type selected
            if (m_typeOfCollection == CollType.Varray)
            {
                strBaseName = m_varrayBaseName;
            }
            else
            {
                strBaseName = m_nestedTableBaseName;
            }

            int nextNumber = 1;
            // The base name follows the collection kind. For example, a varray gets its name from
            // the VARRAY prefix and 1 upward.
            return OracleUILHelper.GetUniqueObjectName(strBaseName, SchemaToUseForObjectCreation, m_connCtx.UILConn, nextNumber, out nextNumber);
        }

        /// <summary>
        /// Get node type that applies to the dialog information
        /// </summary>
        /// <returns>string representing Collection Type</returns>
        protected override string GetNodeType()
        {
            return OracleSVCRes.GetString(OracleRESStr.NodeTypeCollectionType);
        }

        /// <summary>
        /// Create a new relevent Collection Type in the database.
        /// </summary>
        protected override bool CreateObjectInDB()
        {
            return m_omoObjectToOperate.Create(true, OracleUILConn.AppendSchemaName);
        }
        
        /// <summary>
        /// Method to get the dialog caption
        /// </summary>
        /// <returns></returns>
        internal override string GetDialogCaption()
        {
            if (m_typeOfCollection == CollType.Varray)
            {
                return OracleSVCRes.GetString(OracleRESStr.DialogCaptionNewVarray);
            }
            else
            {
                return OracleSVCRes.GetString(OracleRESStr.DialogCaptionNewNestedTable);
            }
        }

        /// <summary>
        /// Create or replace the Collection Type in the database.
        /// </summary>
        protected override bool CreateOrReplaceObjectInDB()
        {
            return m_omoObjectToOperate.CreateOrReplace(true, OracleUILConn.AppendSchemaName);
        }

        /// <summary>
        /// keeps the dialog form up to date when making modifications
        /// </summary>
        protected override void WritePropertiesToOmoObject()
        {
            base.WritePropertiesToOmoObject();

            // Quoted so the name and owner keep their exact case in the generated SQL.
            m_omoCollectionTypeReference.Name = string.Format ("\"{0}\"", (string)m_typeDataTable.Rows[0]["NAME"]);
            m_omoCollectionTypeReference.OwnerSchemaName = string.Format ("\"{0}\"", (string) m_typeDataTable.Rows[0][TypeSchemaCol]);
 

            //depending on type of collection to create set ELEMENT type
            if (m_typeOfCollection == CollType.Varray)
            {
                m_omoCollectionTypeReference.VArrayBound = (int)m_typeDataTable.Rows[0][TypeVarrayLimitCol];
            }

            // update element type here as the type dialog can have looks-ups on element type specified in new type dialog itself
            DataRow[] drAttributesCreateLevel = m_elemAttributeDataTable.Select("CREATE", ElemAttributeOrderCol);
            if (drAttributesCreateLevel != null)
            {
                foreach (DataRow dr in drAttributesCreateLevel)
                {
                    FillDataTypeProperties(m_omoCollectionTypeReference.ElementType, dr);
                }
            }
        }

        /// <summary>
        /// Get the SQL statement to be executed to create our type in the database
        /// </summary>
        /// <returns>string representing the SQL statement (create OR REPLACE ... )</returns>
        protected override string GetCreateSQLForType()
        {
            WritePropertiesToOmoObject();
            return m_omoCollectionTypeReference.GetCreateSQL(true, OracleUILConn.AppendSchemaName);
        }

        /// <summary>
        /// Get UIL object type enumeration value for this instance.
        /// </summary>
        /// <returns>OracleUILObjectType enumeration value</returns>
        protected override OracleUILObjectType GetUILObjectType()
        {
            if (m_typeOfCollection == CollType.Varray)
            {
                return OracleUILObjectType.Varray;
            }
            else
            {
                return OracleUILObjectType.NestedTable;
            }

        }
        #region Properties to check data inserted

        /// <summary>
        /// Just ElementType as String for use in Collection Types - if element has schema use if not only type
        /// This function is different from CreateDataTypeStringWithSchemaAt becuase it does not take into account
        /// Any types higher than 2, must have a size.
        /// </summary>
        private string ElementTypeAsString
        {
            get
            {
                // Assumes EnclosedOmoObject is a CollectionType. After a conversion to ObjectType
                // the as-cast gives null, and the next line throws.
                CollectionType theCollectType = this.EnclosedOmoObject as CollectionType;
  
                string sElementType;
                if (theCollectType.ElementType.OracleType == DataBaseType.USERDEFINEDTYPE)
                {
                    // A user-defined element with a schema becomes a qualified name with each
                    // part quoted, "SCHEMA"."TYPE". Without a schema, the bare type name is used unquoted.
                    if ((theCollectType.ElementType.TypeSchema != null) &&
                          (theCollectType.ElementType.TypeSchema.Length >0))
                    {
                        // Surround by double quotes since ANSI specific.
                        sElementType = string.Format("\"{0}\".\"{1}\"",
                            theCollectType.ElementType.TypeSchema,
                            theCollectType.ElementType.UserDefinedType);
                    }
                    else
                    {
                        sElementType = theCollectType.ElementType.UserDefinedType;
                    }
                }
                else
                {
                    sElementType = Connection.DatabaseTypeEnumValue(theCollectType.ElementType.OracleType);
                }
                
                return sElementType;
            }
        }

        #endregion Properties to check data inserted

        #endregion
    }
}
