#region Using directives

using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Microsoft.VisualStudio.Data;
using Oracle.Management.Omo;

#endregion

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Dialog for a new object type. It extends the base type and attribute tables with object-only
    /// columns, fills an ObjectType from them, and can also create a type body holding a generated
    /// default method.
    /// </summary>
    internal class OracleUILObjectTypeDialog : OracleUILUDTDialogBase
    {
        #region Constants
        private const string m_baseName = "OBJECTTYPE";
        private const string m_methodName = "METHOD1";
        private const string m_paramName = "PARAM1";

        // column names for UDT form
        public const string TypeInstantiableCol = "INSTANTIABLE";
        public const string TypeFinalCol = "FINAL";
        public const string TypeGenerateTypeBodyCol = "GENTYPEBODY";
        
        public const string TypeSuperTypeNameCol = "SUPERTYPENAME";
        public const string TypeSuperTypeOwnerCol = "SUPERTYPEOWNER";
        public const string TypeAuthIDCol = "AUTHID";

        // column for ATTRIBUTE table on form for type
        public const string ElemAttributeCreateAsRef = "CREATEASREF";

        // prefix for ATTRIBUTE name
        public const string PrefixForAttributeName = "ATTRIBUTE";
        #endregion Constants

        #region Private member fields
        /// <summary>
        /// Sort key given to each new attribute row. Rows are read back in this order, so it sets
        /// the attribute order in the generated type.
        /// </summary>
        private int m_nextOrder;
        /// <summary>
        /// Typed view of the same object held in m_omoObjectToOperate. Both fields must always
        /// point to one instance, which is why the constructor and SetOmoObjectReference assign
        /// them together.
        /// </summary>
        private ObjectType m_omoObjectReference;
        private ObjectTypeBody m_objectTypeBody; //storing OmoObjectType Body here after successfully creating Object Type Body
        #endregion Private member fields

        #region Constructors

        /// <summary>
        /// Constructor to drive the object type dialog form
        /// </summary>
        /// <param name="uilConnCtx">UIL connection context</param>
        public OracleUILObjectTypeDialog(OracleUILConnCtx uilConnCtx)
            : base(uilConnCtx)
        {
            // extend the default type data table to allow additional columns for object type dialog form
            m_typeDataTable.Columns.Add(TypeInstantiableCol, typeof(bool)).DefaultValue = true;
            // New types default to instantiable, final and with a generated body. The first two
            // are written to the object only for databases newer than 8i.
            m_typeDataTable.Columns.Add(TypeFinalCol, typeof(bool)).DefaultValue = true;
            m_typeDataTable.Columns.Add(TypeGenerateTypeBodyCol, typeof(bool)).DefaultValue = true;
           
            m_typeDataTable.Columns.Add(TypeSuperTypeNameCol, typeof(string)).DefaultValue = string.Empty;
            m_typeDataTable.Columns.Add(TypeSuperTypeOwnerCol, typeof(string)).DefaultValue = string.Empty;

            // Typed as AuthID so that WritePropertiesToOmoObject can unbox the cell straight to
            // the enum. A value of any other type in this column would throw InvalidCastException
            // there.
            m_typeDataTable.Columns.Add(TypeAuthIDCol, typeof(AuthID)).DefaultValue = AuthID.CurrentUser;

            // Added to the attribute table for the form. FillDataTypeProperties reads it, so a
            // user-defined type attribute with it set is created as a REF to that type.
            m_elemAttributeDataTable.Columns.Add(ElemAttributeCreateAsRef, typeof(bool)).DefaultValue = false;
            ObjectType objOmoRef = new ObjectType(m_connCtx.OmoSchema);
            m_omoObjectReference = objOmoRef;
            m_omoObjectToOperate = objOmoRef;

            UIVDialog = new OracleUIVObjectTypeDialog(this);
        }
        #endregion Constructors

        #region Overrides
        /// <summary>
        /// Get a unique name for the udt
        /// </summary>
        /// <returns>string representing the unique name to be used</returns>
        protected override String GetUniqueName()
        {
            int nextNumber = 1;
            // Numbering starts at 1, so the first candidate name is built from OBJECTTYPE and 1.
            // The out value returned by the helper is ignored here.
            return OracleUILHelper.GetUniqueObjectName(m_baseName, SchemaToUseForObjectCreation , m_connCtx.UILConn, nextNumber, out nextNumber);
        }

        internal override string GetDialogCaption()
        {
            return OracleSVCRes.GetString(OracleRESStr.DialogCaptionNewObjectType);
        }

        /// <summary>
        /// Get node type - Object type
        /// </summary>
        /// <returns>string representing type</returns>
        protected override string GetNodeType()
        {
            return OracleSVCRes.GetString(OracleRESStr.NodeTypeObjectType);
        }

        /// <summary>
        /// Create a new Object Type in the database.
        /// </summary>
        protected override bool CreateObjectInDB()
        {
            return m_omoObjectToOperate.Create(true, OracleUILConn.AppendSchemaName);
        }

        /// <summary>
        /// Replace the Object Type in the database if it already exists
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

            // The name and owner are wrapped in double quotes so the generated SQL keeps them
            // exactly as typed, with case preserved. For example, MyType becomes "MyType".
            m_omoObjectReference.Name = string.Format ("\"{0}\"", (string)m_typeDataTable.Rows[0]["NAME"]);
            m_omoObjectReference.OwnerSchemaName = string.Format ("\"{0}\"", (string) m_typeDataTable.Rows[0][TypeSchemaCol]);

            // AUTHID, INSTANTIABLE and FINAL are skipped on 8i and older. The type is then created
            // without those clauses, whatever the user ticked.
            if ((int)DBVersionEnum > (int)DatabaseVersion.Ora8i) //this attribute is supported >= 9i only
            {
                m_omoObjectReference.AuthenticationID = (AuthID)m_typeDataTable.Rows[0][TypeAuthIDCol];
                m_omoObjectReference.IsInstantiable = (bool)m_typeDataTable.Rows[0][TypeInstantiableCol];
                m_omoObjectReference.IsFinal = (bool)m_typeDataTable.Rows[0][TypeFinalCol];
            }

            // The supertype name and owner go through ConvertSchemaName with the connection's case
            // setting instead of being quoted. This is unlike the type's own name above.
            m_omoObjectReference.SuperTypeName = 
                OracleUILHelper.ConvertSchemaName((string)m_typeDataTable.Rows[0][TypeSuperTypeNameCol], OracleUILHelper.PreserveCase(m_connCtx));

            m_omoObjectReference.SuperTypeSchema =
                OracleUILHelper.ConvertSchemaName((string)m_typeDataTable.Rows[0][TypeSuperTypeOwnerCol], OracleUILHelper.PreserveCase(m_connCtx));

            // create attributes collection for this Object type after refreshing current list
            (m_omoObjectReference.Attributes).Clear();
            (m_omoObjectReference.Methods).Clear();

            // Only rows flagged CREATE are used, sorted by the order column. The Attributes and
            // Methods collections are cleared just before, so repeated calls, such as one per
            // preview, rebuild them rather than append duplicates.
            DataRow[] drAttributesCreateLevel = m_elemAttributeDataTable.Select("CREATE", ElemAttributeOrderCol);
            if (drAttributesCreateLevel != null)
            {
                foreach (DataRow dr in drAttributesCreateLevel)
                {
                    ObjectAttribute attribute = new ObjectAttribute(m_omoObjectReference);
                    attribute.Name = OracleUILHelper.ConvertSchemaName((string)dr["NAME"], OracleUILHelper.PreserveCase(m_connCtx));
                    FillDataTypeProperties(attribute.DataType, dr);
                    m_omoObjectReference.Attributes.Add(attribute);
                }
            }

            // When a body is requested, exactly one stub method is generated: a MEMBER FUNCTION
            // with a single VARCHAR2 parameter. Without at least one method the body has nothing
            // to implement.
            if (((bool)m_typeDataTable.Rows[0][TypeGenerateTypeBodyCol]))
            {
                //no methods specified through UI, default method is created with default parameter
                ObjectMethod method = new ObjectMethod(m_omoObjectReference);
                
                //new member methods of a derived type should have a name differences with methods available in super type
                //update method name here if this object type is a derived one.
                if((m_omoObjectReference.SuperTypeName != null) && (m_omoObjectReference.SuperTypeName.Length > 0))
                {
                   // A derived type gets a name that does not clash with any supertype method. For
                   // example, if the supertype already has METHOD1 and METHOD2, this returns
                   // METHOD3.
                   method.Name = GetUniqueMethodNameForDerivedType(m_omoObjectReference);
                }
                else
                {
                    method.Name = m_methodName;
                }
                method.MethodType = MethodType.Procedure;
                method.Type = ObjectMethodType.Public;
                Parameter parameter = new Parameter(method);
                parameter.Name = m_paramName;
                parameter.DataType.PLSQLType = PLSQLType.VARCHAR2;
                method.Parameters.Add(parameter);
                m_omoObjectReference.Methods.Add(method);
            }
        }

        /// <summary>
        /// This method retrieves the super type related to the parameter objectType and if there are methods with default names (method1, method2, etc.) then creates a unique method name for the derived type which does not collide with any of super type methods
        /// </summary>
        /// <param name="objType"></param>
        /// <returns></returns>
        private String GetUniqueMethodNameForDerivedType(ObjectType objType)
        {          
            // The loop tries METHOD1, METHOD2 and so on. It stops at the first name that no
            // supertype method matches exactly, using a case-sensitive ordinal comparison.
            int i = 0;
            string sTempMethodName = string.Empty;
            string sMethodPrefix = "METHOD";
            string sSuperTypeName = objType.SuperTypeName;
            string sSuperTypeOwner = objType.SuperTypeSchema;
            //get the omo object for super type
            ObjectType omoSuperType = m_connCtx.GetObjectType(sSuperTypeName, sSuperTypeOwner);
            if(omoSuperType != null)
            {
                // The supertype's methods are loaded on demand. Before Initialize, the Methods
                // collection may not reflect the database.
                if (!omoSuperType.IsInitialized)
                    omoSuperType.Initialize();
               
                bool iMethodNameAlreadyExists = false;
                do
                {
                    iMethodNameAlreadyExists = false;
                    i++;
                    sTempMethodName = sMethodPrefix + i.ToString();
                
                    foreach (ObjectMethod omoMethod in omoSuperType.Methods)
                    {
                        if (string.Compare(omoMethod.Name, sTempMethodName) == 0)
                        {
                            iMethodNameAlreadyExists = true;
                            break;
                        }
                    }
                } while (iMethodNameAlreadyExists == true);
                
            }
            else //super type does not exist
            {
                // If the supertype cannot be fetched, this falls back to METHOD1 without checking
                // for a clash.
                return m_methodName;
            }
             return sTempMethodName;
        }
        
        /// <summary>
        /// Get unique name to use for the attribute for this Object type
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="dcName"></param>
        /// <param name="prefix"></param>
        /// <returns></returns>
        protected override String GetUniqueName(DataTable dt, String dcName, String prefix)
        {
            // Starts at 1 and jumps past the highest numbered name with this prefix. For example,
            // ATTRIBUTE1 and ATTRIBUTE4 give ATTRIBUTE5, and names whose suffix is not a number
            // are ignored.
            int iNextNumber = 0;
            do
            {
                iNextNumber++;
                // Only current rows are scanned, so names from deleted rows can be reused.
                foreach (DataRow row in dt.Select(null, null, DataViewRowState.CurrentRows))
                {
                    object objName = row[dcName, DataRowVersion.Current];
                    if (objName != null && objName != DBNull.Value)
                    {
                        string sName = (string)objName;
                        if (sName.StartsWith(prefix))
                        {
                            string sNumber = sName.Substring(prefix.Length);
                            try
                            {
                                // int.Parse throws on a suffix that is not a number, such as
                                // ATTRIBUTE_X, or on one too large for an int. The catch skips
                                // that row.
                                int num = int.Parse(sNumber);
                                if (num >= iNextNumber)
                                {
                                    iNextNumber = num + 1;
                                }
                            }
                            catch (Exception)
                            {
                                //possibly not able to cast the string to an int
                            }
                        }
                    }
                }
                //IsAttributeExistInSuperType method will always return false if there is no super type
            } while (IsAttributeExistInSuperType(prefix + iNextNumber));

            // The do-while condition moves past any candidate that the supertype already defines
            // as an attribute. The result is unique both in the table and in the supertype chain
            // that was fetched.
            return prefix + iNextNumber;
        }
        /// <summary>
        /// This method will check if the attribute exists in any of the super type
        /// </summary>
        /// <param name="attrName">attribute Name</param>
        /// <returns></returns>
        private bool IsAttributeExistInSuperType(string attrName)
        {
            string sSuperTypeName = string.Empty;
            string sSuperTypeOwner = string.Empty;

            // A supertype is searched only when both its name and its owner are non-empty. If
            // either is missing, the answer is false.
            if(m_typeDataTable.Rows[0][TypeSuperTypeNameCol]!=null && m_typeDataTable.Rows[0][TypeSuperTypeNameCol] != DBNull.Value)
            {
                sSuperTypeName = (string)m_typeDataTable.Rows[0][TypeSuperTypeNameCol];
            }
            if (string.IsNullOrEmpty(sSuperTypeName) == false) //if this Object Ttpe has a super type
            {
                if (m_typeDataTable.Rows[0][TypeSuperTypeOwnerCol] != null && m_typeDataTable.Rows[0][TypeSuperTypeOwnerCol] != DBNull.Value)
                {
                    sSuperTypeOwner = (string)m_typeDataTable.Rows[0][TypeSuperTypeOwnerCol];
                }
                if (string.IsNullOrEmpty(sSuperTypeOwner) == false) //if this Object Ttpe has a super type
                {
                    //get the omo object for super type
                    ObjectType omoSuperType = m_connCtx.GetObjectType(sSuperTypeName, sSuperTypeOwner);
                    if (omoSuperType != null)
                    {
                        if (!omoSuperType.IsInitialized)
                        {
                            omoSuperType.Initialize();
                        }
                        foreach (ObjectAttribute omoAttr in omoSuperType.Attributes)
                        {
                            if (string.Compare(omoAttr.Name, attrName) == 0)
                            {
                                return true;
                            }
                        }
                    }
                   
                }
            }
            return false;
        }
        /// <summary>
        /// Get the SQL statement to be executed to create our type in the database
        /// </summary>
        /// <returns>string representing the SQL statement (create OR REPLACE ... )</returns>
        protected override string GetCreateSQLForType()
        {
            // Properties are written to the object first, so the SQL reflects the current form
            // contents.
            WritePropertiesToOmoObject();
            return m_omoObjectReference.GetCreateSQL(true, OracleUILConn.AppendSchemaName);
        }

        /// <summary>
        /// Get UIL object type enumeration value for this instance.
        /// </summary>
        /// <returns>OracleUILObjectType enumeration value</returns>
        protected override OracleUILObjectType GetUILObjectType()
        {
            return OracleUILObjectType.OBJECT;
        }

        /// <summary>
        /// Runs after the type itself has been created. The body is attempted only when "generate
        /// body" is set and at least one method exists. Otherwise the user is told why the body was
        /// skipped, with a message chosen by whether the type had errors.
        /// </summary>
        protected override void CreateAdditionalObjects(bool typeCreatedWithErrors)
        {
            //CREATE OBJECT TYPE BODY HERE - IF COMPILED WITHOUT ERRORS CONTINUE. IF SUCCESSFUL ADD A REFRESH
            Boolean bGenTypeBody = ((Boolean) m_typeDataTable.Rows[0][TypeGenerateTypeBodyCol]);
            if (bGenTypeBody)
            {
                if (m_omoObjectReference.Methods.Count > 0)
                {
                    CreateObjectTypeBodyInDB();
                }
                else
                {
                    OracleRESStr res;
                    if (typeCreatedWithErrors == false)
                    {
                        res = OracleRESStr.MsgObjectBodyNotCreated;
                    }
                    else
                    {
                        res = OracleRESStr.MsgObjectBodyNotCreatedDueToErrors;
                    }
                    //body not created because no methods specified.
                    string sMsg = string.Format(OracleSVCRes.GetString(res), OracleSVCRes.GetString(OracleRESStr.NodeTypeObjectTypeBody),
                        m_omoObjectReference.OwnerSchemaName + "." +  m_omoObjectReference.Name + "@" + m_connCtx.UILConn.Name);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUILUDTDialogBase.CreateAdditionalObjects", sMsg, 0, null);
                    OracleUILGlobal.VSGPkg.ShowMessageBox(GetDialogCaption(), sMsg, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                }

            }
        }

        /// <summary>
        /// Show the preview SQL dialog before executing the execute SQL statement.
        /// </summary>
        internal override void DisplayPreviewSQLDialog()
        {
            //display source of both the Object Type & the Object Type Body
            StringBuilder sql = null;
            try
            {
                sql = new StringBuilder(1024);
                // The SQL is normalized to CRLF line breaks, and each statement ends with a slash
                // line, so the preview can be run as a script. When requested, the type body
                // follows the type.
                sql.Append(GetCreateSQLForType().Replace("\n", "\r\n"));
                sql.Append("\r\n/\r\n");

                if (((Boolean)m_typeDataTable.Rows[0][TypeGenerateTypeBodyCol]))
                {
                    // Passes false because GetCreateSQLForType above has already written the
                    // properties.
                    sql.Append(GetCreateSQLForTypeBody(false).Replace("\n", "\r\n"));
                    sql.Append("\r\n/\r\n");
                }
                OracleUILPreviewSqlDialog dlgPreviewSql =
                    new OracleUILPreviewSqlDialog(sql, m_omoObjectToOperate.Name, m_omoObjectToOperate.OwnerSchemaName, GetUILObjectType(), m_connCtx);

                dlgPreviewSql.Run();
            }
            catch (Exception ex)
            {
                // Any failure while building or showing the preview goes only to debug output. The
                // user sees nothing.
                OracleSVCDbg.WriteLine(ex.Message);
            }
        }

        #endregion Overrides

        #region User defined functions
        /// <summary>
        /// Initialize a new attribute row added to the attributes table by the user
        /// </summary>
        /// <param name="dr"></param>
        public void InitNewAttributesRow(DataRow dr)
        {
            DataTable dt = m_dataSetComplete.Tables[ElemAttributeTypeTableName];
            //Set default values of the new row
            dr["NAME"] = GetUniqueName(dt, "NAME", PrefixForAttributeName);

            // Order values increase per dialog instance and are never reused, even after a row is
            // deleted.
            dr[ElemAttributeOrderCol] = m_nextOrder++;
            dr["CREATE"] = true;
        }

        /// <summary>
        /// Initialize new object type row added by the user
        /// </summary>
        public void InitNewTypeRow()
        {
            DataTable dt = m_dataSetComplete.Tables[TypeTableName];
            DataRow dr = dt.NewRow();
            dr["NAME"] = GetUniqueName();
            dr["CREATE"] = true;
            dr[TypeSchemaCol] = SchemaToUseForObjectCreation ;
            dt.Rows.Add(dr);
            // AcceptChanges marks the seeded type row as unchanged, so it does not count as a user
            // edit.
            m_dataSetComplete.AcceptChanges();
        }

        /// <summary>
        /// Local variable hold the object type
        /// </summary>
        internal ObjectTypeBody EnclosedOmoObjectTypeBody
        {
            get
            {
                return m_objectTypeBody;
            }
        }

        /// <summary>
        /// Write-only. It replaces both typed references together to keep them the same instance.
        /// </summary>
        internal ObjectType SetOmoObjectReference
        {
            set
            {
                m_omoObjectReference = value;
                m_omoObjectToOperate = value;
            }
        }

        /// <summary>
        /// Create the Object Type Body
        /// </summary>
        /// <returns>true if the body was created or replaced, false otherwise.</returns>
        internal bool CreateObjectTypeBodyInDB()
        {
            string sMethodName = "OracleUILObjectTypeDialog.CreateObjectTypeBodyInDB";
            bool retVal = false;
            bool fResult = false;
            string[] ErrorMessages = null;
            ObjectTypeBody bodyType = new ObjectTypeBody(m_connCtx.OmoSchema);
            bodyType.Name = OracleUILHelper.ConvertSchemaName(m_omoObjectReference.Name, OracleUILHelper.PreserveCase(m_connCtx));
            bodyType.OwnerSchemaName = OracleUILHelper.ConvertSchemaName(m_omoObjectReference.OwnerSchemaName, OracleUILHelper.PreserveCase(m_connCtx));

            string typeName = bodyType.OwnerSchemaName + "." + bodyType.Name;
            
            try
            {
                OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(string.Format(
                    OracleSVCRes.GetString(OracleRESStr.MsgCreating), OracleSVCRes.GetString(OracleRESStr.NodeTypeObjectTypeBody), typeName));

                // A false result means the body was created but compiled with errors. It is still
                // stored and refreshed so the tree can show it.
                fResult = bodyType.Create(m_omoObjectReference, OracleUILConn.AppendSchemaName);
                if (fResult == true)
                {

                    m_objectTypeBody = bodyType;//local omo reference so it can be retrieved by the Element Factory to update the Node tree.
                    bodyType.Initialize();
                    bodyType.Refresh();
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
                        OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
                    OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                    return true;
                }
                else
                {
                    ErrorMessages = OracleUILHelper.GetCompileErrors(bodyType.Errors);


                    // GetCompileErrors is assumed to return at least two entries. Both are shown
                    // and joined in the log and the message box.
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(ErrorMessages[0]);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(ErrorMessages[1]);

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, sMethodName,
                        string.Format("User Defined Type Body {0} created in database with errors {1}", typeName + "@" + m_connCtx.UILConn.Name, (ErrorMessages[0] + "\n" + ErrorMessages[1])), 0, null);

                    OracleUILGlobal.VSGPkg.ShowMessageBox(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreatedWithErrors),
                        OracleSVCRes.GetString(OracleRESStr.NodeTypeObjectTypeBody), typeName + "@" + m_connCtx.UILConn.Name), (ErrorMessages[0] + "\n" + ErrorMessages[1]), 0,
                        OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);

                    //save object ref
                    m_objectTypeBody = bodyType;//local omo reference so it can be retrieved by the Element Factory to update the Node tree.
                    bodyType.Initialize();
                    bodyType.Refresh();
                    
                    return true;
                }
            }
            catch (OmoException ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
                    OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(ex.Message);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, sMethodName,
                string.Format("User Defined Type Body cannot be created in database::{0}", ex.Message), 0, null);

                // Replacement is offered only when a type body with this name actually exists.
                // Another object kind holding the name is reported as an error.
                if (955 == ex.ErrorCode) // name is already used by an existing object
                {
                    //Check if object exists in database, if so ask user permission to replace the object in the database
                    if (m_connCtx.UILConn.OmoConn.CheckObjectExistanceInDB(bodyType.OwnerSchemaName, bodyType.Name, SchemaObjectType.ObjectTypeBody))
                    {
                        OracleVSGMsgBoxBtn vsgMsgBtn =
                            OracleUILGlobal.VSGPkg.ShowMessageBox(GetDialogCaption(), string.Format(OracleSVCRes.GetString(OracleRESStr.MsgPromptForReplacing),
                            OracleSVCRes.GetString(OracleRESStr.NodeTypeObjectTypeBody), typeName),
                            0, OracleVSGMsgBoxBtns.YesNo, OracleVSGMsgBoxBtn.No, OracleVSGMsgBoxIcon.NoIcon);
                        if (vsgMsgBtn.DialogResult == DialogResult.Yes)
                        {
                            retVal = true;
                        }
                    }
                    else
                    {
                        // unable to create object in database because of missing privileges or null server response.
                        OracleUILGlobal.VSGPkg.ShowMessageBox(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreatingError),
                            typeName, OracleSVCRes.GetString(OracleRESStr.NodeTypeObjectTypeBody) + "@" + m_connCtx.UILConn.Name),
                            ex.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                        retVal = false;
                    }
                }
                else
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreatingError), typeName, OracleSVCRes.GetString(OracleRESStr.NodeTypeObjectTypeBody) + "@" + m_connCtx.UILConn.Name),
                        ex.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                }
            }

            // Reached only from the 955 path. Any answer other than Yes ends the attempt here.
            if (retVal == false)
            {
                OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                return false;
            }

            //'REPLACE OBJECT TYPE BODY HERE - IF COMPILED WITHOUT ERRORS CONTINUE. IF SUCCESSFUL ADD A REFRESH

            try
            {
                OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(string.Format(
                    OracleSVCRes.GetString(OracleRESStr.MsgReplacing), OracleSVCRes.GetString(OracleRESStr.NodeTypeObjectTypeBody), typeName));

                fResult = bodyType.CreateOrReplace(m_omoObjectReference, OracleUILConn.AppendSchemaName);

                if (fResult == true)
                {
                    m_objectTypeBody = bodyType;
                    bodyType.Initialize();
                    bodyType.Refresh();

                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
                        OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
                    OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                    return true;
                }
                else
                {
                    ErrorMessages = OracleUILHelper.GetCompileErrors(bodyType.Errors);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(ErrorMessages[0]);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(ErrorMessages[1]);

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, sMethodName,
                        string.Format("User Defined Type Body {0} replaced in database with errors {1}", typeName + "@" + m_connCtx.UILConn.Name, (ErrorMessages[0] + "\n" + ErrorMessages[1])), 0, null);

                    OracleUILGlobal.VSGPkg.ShowMessageBox(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgReplacingError), typeName,
                        OracleSVCRes.GetString(OracleRESStr.NodeTypeObjectTypeBody) + "@" + m_connCtx.UILConn.Name), (ErrorMessages[0] + "\n" + ErrorMessages[1]), 0,
                        OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);

                    m_objectTypeBody = bodyType;
                    bodyType.Initialize();
                    bodyType.Refresh();
                    
                    return false;
                }
            }
            catch (OmoException ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
                    OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(ex.Message);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, sMethodName, string.Format("User Defined Type Body {0} cannot be replaced in {0}", ex.Message), 0, null);

                //unable to replace and create object in database because of missing privileges or null server response.
                OracleUILGlobal.VSGPkg.ShowMessageBox(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgReplacingError),
                    typeName, OracleSVCRes.GetString(OracleRESStr.NodeTypeObjectTypeBody) + "@" + m_connCtx.UILConn.Name), ex.Message,
                    0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
            return false;
        }

        /// <summary>
        /// Gets the create object SQL for the Object Types - CREATE|REPLACE METHOD ...
        /// </summary>
        /// <param name="fWritePropertiesToOmoObject">Used in WritePropertiesToOmoObject for preview SQL button</param>
        /// <returns>
        /// Create SQL for Object Type
        /// </returns>
        private string GetCreateSQLForTypeBody(bool fWritePropertiesToOmoObject)
        {
            if (fWritePropertiesToOmoObject)
            {
                WritePropertiesToOmoObject();
            }
            // Builds a temporary body object just to produce SQL. It is not stored, so
            // m_objectTypeBody is unaffected.
            ObjectTypeBody bodyType = new ObjectTypeBody(m_connCtx.OmoSchema);
            bodyType.Name = OracleUILHelper.ConvertSchemaName(m_omoObjectReference.Name , OracleUILHelper.PreserveCase(m_connCtx));
            bodyType.OwnerSchemaName = OracleUILHelper.ConvertSchemaName(m_omoObjectReference.OwnerSchemaName, OracleUILHelper.PreserveCase(m_connCtx));
            string sCreateRet = bodyType.GetCreateSQL(m_omoObjectReference, OracleUILConn.AppendSchemaName);
            return sCreateRet;
        }
        #endregion User defined functions
    }

}
