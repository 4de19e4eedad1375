/*
 * Base for the dialogs that build an Oracle user-defined type. It keeps the type and its
 * attributes in a case-sensitive DataSet with two tables, and FillDataTypeProperties turns one
 * attribute row into an OracleDataType. Subclasses set m_omoObjectToOperate and override the
 * virtual hooks. CreateTypeInDB calls WritePropertiesToOmoObject first, then tries a plain create.
 * Only when that create fails with error 955 on an existing object type, and the user agrees, does
 * it call the create-or-replace hook. DisplayPreviewSQLDialog shows the text from
 * GetCreateSQLForType without touching the database.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using System.Globalization;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Oracle.Management.Omo;
using System.Text;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Holds the connection context, the dialog's DataSet and the OMO object being built, and gives
    /// subclasses the create, replace and preview flow.
    /// </summary>
    internal class OracleUILUDTDialogBase : OracleUILDialogBase
    {
        /// <summary>
        /// Names of the two tables in m_dataSetComplete: one for the type itself and one for its
        /// elements or attributes.
        /// </summary>
        internal const string TypeTableName = "TYPEINFO";
        internal const string ElemAttributeTypeTableName = "ELEMATTRIB";

        /// <summary>
        /// Columns of the type table; CREATE defaults to true for every new row.
        /// </summary>
        internal const string TypeNameCol = "NAME";
        internal const string TypeSchemaCol = "SCHEMA";
        internal const string TypeCreateCol = "CREATE";

        /// <summary>
        /// Auto-increment key of the type table; with the DataColumn defaults it counts 0, 1, 2 and
        /// so on as rows are added.
        /// </summary>
        internal const string TypeIdCol = "ID";

        /// <summary>
        /// Same "ID" name as TypeIdCol, with no clash because it sits in the other table.
        /// </summary>
        internal const string ElemAttributeIdCol = "ID";
        internal const string ElemAttributeOrderCol = "ORDER";
        internal const string ElemAttributeNameCol = "NAME";
        internal const string ElemAttributeDataTypeCol = "DATATYPE";
        internal const string ElemAttributeUserDefinedTypeCol = "USERDEFINEDTYPE";
        internal const string ElemAttributeUserDefinedTypeOwnerCol = "USERDEFINEDTYPEOWNER";
        internal const string ElemAttributeLengthCol = "LENGTH";
        internal const string ElemAttributePrecisionCol = "PRECISION";
        internal const string ElemAttributeScaleCol = "SCALE";
        /// <summary>
        /// Holds a LengthSemantics value, Byte by default, copied as-is into
        /// OracleDataType.LengthSemantics.
        /// </summary>
        internal const string ElemAttributeLengthSemanticsCol = "LENGTHSEMANTICS";
        /// <summary>
        /// Row filter used by FillDataTypeProperties: a row whose CREATE is false leaves the data
        /// type object untouched.
        /// </summary>
        internal const string ElemAttributeCreateCol = "CREATE";

        /// <summary>
        /// Null until a subclass assigns it. CreateTypeInDB and DisplayPreviewSQLDialog dereference
        /// it, so it must be set before either runs.
        /// </summary>
        protected SourceTypeBase m_omoObjectToOperate = null;
        protected OracleUILConnCtx m_connCtx;
        /// <summary>
        /// Owns both tables, so rows of the type table and of the attribute table live in one
        /// case-sensitive DataSet.
        /// </summary>
        internal DataSet m_dataSetComplete;
        internal DataTable m_typeDataTable;
        internal DataTable m_elemAttributeDataTable;
        /// <summary>
        /// Sorted in place by the constructor, so callers can run Array.BinarySearch on it; the
        /// order follows the enum's underlying values.
        /// </summary>
        public DataBaseType[] DBtypesNotSupportedInUDT = new DataBaseType[] { DataBaseType.BFILE, 
            DataBaseType.BINARY_FLOAT, DataBaseType.BFILE, DataBaseType.INTERVAL_DAY_TO_SECOND,
            DataBaseType.INTERVAL_YEAR_TO_MONTH, DataBaseType.PLS_INTEGER, DataBaseType.ROWID, DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE };

        internal OracleUILUDTDialogBase(OracleUILConnCtx connCtx)
        {
            OracleSVCDbg.EnterFxn();
            // The array is sorted here, before any caller can search it, because a binary search
            // over an unsorted array gives wrong answers.
            Array.Sort(DBtypesNotSupportedInUDT);

            m_dataSetComplete = new DataSet();
            // With CaseSensitive set, Select, Find and sorting on these tables tell "Emp" and
            // "EMP" apart, matching the quoted names that FillDataTypeProperties writes.
            m_dataSetComplete.CaseSensitive = true;

            m_typeDataTable = m_dataSetComplete.Tables.Add(TypeTableName);
            m_typeDataTable.Columns.Add(TypeIdCol, typeof(int)).AutoIncrement = true;
            m_typeDataTable.Columns.Add(TypeNameCol, typeof(string)).DefaultValue = "";
            m_typeDataTable.Columns.Add(TypeSchemaCol, typeof(string)).DefaultValue = "";
            m_typeDataTable.Columns.Add(TypeCreateCol, typeof(bool)).DefaultValue = true;
                
            // Each attribute row describes one element or attribute. Its defaults give a new row
            // the type INTEGER, length 0, no precision or scale, byte semantics, and CREATE set to
            // true.
            m_elemAttributeDataTable = m_dataSetComplete.Tables.Add(ElemAttributeTypeTableName);           
            m_elemAttributeDataTable.Columns.Add(ElemAttributeIdCol, typeof(int)).AutoIncrement = true;
            m_elemAttributeDataTable.Columns.Add(ElemAttributeOrderCol, typeof(int)).DefaultValue = 0;
            m_elemAttributeDataTable.Columns.Add(ElemAttributeNameCol, typeof(string)).DefaultValue = "";
            m_elemAttributeDataTable.Columns.Add(ElemAttributeDataTypeCol, typeof(DataBaseType)).DefaultValue = DataBaseType.INTEGER;
            m_elemAttributeDataTable.Columns.Add(ElemAttributeUserDefinedTypeCol, typeof(string)).DefaultValue = "";
            m_elemAttributeDataTable.Columns.Add(ElemAttributeUserDefinedTypeOwnerCol, typeof(string)).DefaultValue = "";
            m_elemAttributeDataTable.Columns.Add(ElemAttributeLengthCol, typeof(int)).DefaultValue = 0;
            // int.MinValue is the "not given" marker for precision (and for scale below).
            // FillDataTypeProperties turns it into IsDefaultPrecision or IsDefaultScale set to
            // true.
            m_elemAttributeDataTable.Columns.Add(ElemAttributePrecisionCol, typeof(int)).DefaultValue = int.MinValue;
            m_elemAttributeDataTable.Columns.Add(ElemAttributeScaleCol, typeof(int)).DefaultValue = int.MinValue;
            m_elemAttributeDataTable.Columns.Add(ElemAttributeLengthSemanticsCol, typeof(LengthSemantics)).DefaultValue = LengthSemantics.Byte;
            m_elemAttributeDataTable.Columns.Add(ElemAttributeCreateCol, typeof(bool)).DefaultValue = true;
            
            // Every property below reads through m_connCtx, so none of them can be used before
            // this assignment.
            m_connCtx = connCtx;

            OracleSVCDbg.ExitFxn();
        }

        internal string OwnerSchemaName
        {
            get
            {
                return m_connCtx.OwnerSchemaName;
            }
        }

        internal SourceTypeBase EnclosedOmoObject
        {
            get
            {
                return m_omoObjectToOperate;
            }
        }

        /// <summary>
        /// Returns the owner schema when the display list is empty or contains it; otherwise it
        /// returns the first display schema in sorted order. Example: schemas {"SCOTT", "HR"} with
        /// owner "APP" sort to {"HR", "SCOTT"}, the search misses, and "HR" is returned.
        /// </summary>
        internal string SchemaToUseForObjectCreation
        {
            get
            {
                string[] userschemas = UserSchemaNames;
                // Sorting in place puts the array in the order that BinarySearch needs; both use
                // the default string comparer.
                Array.Sort(userschemas);
                if (userschemas.Length > 0 && Array.BinarySearch(userschemas, this.OwnerSchemaName) < 0 )
                {
                    return userschemas[0];
                }
                return this.OwnerSchemaName;
            }

        }

        internal DatabaseVersion DBVersionEnum {
            get
            {
                return m_connCtx.UILConn.OmoConn.DBVersion;
            }
        }

        internal string[] UserSchemaNames
        {
            get
            {
                 return m_connCtx.GetSchemasForDisplay();
            }
        }

        internal bool PreserveCase
        {
            get
            {
                return OracleUILHelper.PreserveCase(m_connCtx);
            }
        }

        /// <summary>
        /// Virtual hooks with empty defaults; the subclass for each kind of type supplies the real
        /// name, node type and caption used in messages.
        /// </summary>
        protected virtual string GetUniqueName()
        {
            return (string.Empty);
        }
        protected virtual string GetNodeType()
        {
            return string.Empty;
        }

        /// <summary>
        /// CreateTypeInDB reads false as "created, but with compile errors" and then reads the
        /// object's Errors. A real failure has to be signalled by throwing OmoException.
        /// </summary>
        protected virtual bool CreateObjectInDB()
        {
            return false;
        }

        internal virtual string GetDialogCaption()
        {
            return string.Empty;
        }
        /// <summary>
        /// Same contract as CreateObjectInDB, but CreateTypeInDB calls this one only after the user
        /// has agreed to replace an existing type.
        /// </summary>
        protected virtual bool CreateOrReplaceObjectInDB()
        {
            return false;
        }

        /// <summary>
        /// Checks the dialog's own DialogResult rather than the result argument; anything other
        /// than OK marks the run as cancelled.
        /// </summary>
        protected override void PostRun(DialogResult result)
        {
            if (UIVDialog.DialogResult != DialogResult.OK)
            {
                SetCancelled(true);
            }
        }

        protected virtual string GetUniqueName(DataTable dt, string dcName, string prefix)
        {
            return (string.Empty);
        }

        /// <summary>
        /// Called first in CreateTypeInDB, so m_omoObjectToOperate holds the dialog's values before
        /// its name and schema are read for messages.
        /// </summary>
        protected virtual void WritePropertiesToOmoObject()
        {
        }

        /// <summary>
        /// dr must be a row of m_elemAttributeDataTable, because it is indexed with that table's
        /// DataColumn objects. The row's type is set first, then each matching column is copied;
        /// ID, ORDER, NAME, DATATYPE and CREATE match no case and are skipped.
        /// </summary>
        protected virtual void FillDataTypeProperties(OracleDataType dataTypeObj, DataRow dr)
        {
            if (!(bool)dr[ElemAttributeCreateCol])
            {
                return;
            }

            // Set before the loop so that the CREATEASREF case sees the row's type whatever
            // position that column has.
            dataTypeObj.OracleType = (DataBaseType)dr[ElemAttributeDataTypeCol];

            object colValue;
            string colName;
            foreach (DataColumn dc in m_dataSetComplete.Tables[ElemAttributeTypeTableName].Columns)
            {
                colValue = dr[dc];
                colName = dc.ColumnName;

                switch (colName)
                {
                    case ElemAttributeUserDefinedTypeCol:
                        string udTypeName = (string)colValue;
                        // A non-empty name is wrapped in double quotes, for example ADDRESS_T
                        // becomes "ADDRESS_T"; an empty one clears the property.
                        if (udTypeName.Length > 0)
                        {
                            dataTypeObj.UserDefinedType = String.Format(
                                CultureInfo.InvariantCulture,
                                "\"{0}\"",
                                udTypeName);
                        }
                        else
                        {
                            dataTypeObj.UserDefinedType = String.Empty;
                        }

                        break;

                    case ElemAttributeUserDefinedTypeOwnerCol:
                        string schemaName = (string)colValue;
                        // Handled like the type name: a non-empty owner is quoted, an empty one
                        // clears TypeSchema.
                        if (schemaName.Length > 0)
                        {
                            dataTypeObj.TypeSchema = String.Format(
                                CultureInfo.InvariantCulture,
                                "\"{0}\"",
                                schemaName);
                        }
                        else
                        {
                            dataTypeObj.TypeSchema = String.Empty;
                        }

                        break;

                    case ElemAttributeLengthCol:
                        // Copied without any check, so the default 0 reaches Size unchanged.
                        dataTypeObj.Size = (int)colValue;
                        break;

                    case ElemAttributePrecisionCol:
                        // Example: a stored 10 sets IsDefaultPrecision to false and Precision to
                        // 10. The int.MinValue marker only sets IsDefaultPrecision to true and
                        // leaves Precision as it was.
                        if ((int)colValue != int.MinValue)
                        {
                            dataTypeObj.IsDefaultPrecision = false;
                            dataTypeObj.Precision = (int)colValue;
                        }
                        else
                        {
                            dataTypeObj.IsDefaultPrecision = true;
                        }

                        break;

                    case ElemAttributeScaleCol:
                        // Scale follows the same int.MinValue rule as precision.
                        if ((int)colValue != int.MinValue)
                        {
                            dataTypeObj.IsDefaultScale = false;
                            dataTypeObj.Scale = (int)colValue;
                        }
                        else
                        {
                            dataTypeObj.IsDefaultScale = true;
                        }

                        break;

                    case ElemAttributeLengthSemanticsCol:
                        dataTypeObj.LengthSemantics = (LengthSemantics)colValue;
                        break;

                    // This column is not defined by this class, so a subclass that adds a bool
                    // "CREATEASREF" column gets this case. Only a user-defined type attribute with
                    // the flag set becomes a REF to that type; the flag is ignored for other types.
                    case "CREATEASREF":
                        bool pointerValue = (bool)colValue;

                        if (dataTypeObj.OracleType == DataBaseType.USERDEFINEDTYPE)
                        {
                            if (pointerValue == true)
                            {
                                dataTypeObj.OracleType = DataBaseType.REF;
                            }
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Text shown by DisplayPreviewSQLDialog; the empty default gives an empty preview.
        /// </summary>
        protected virtual string GetCreateSQLForType()
        {
            return (string.Empty);
        }

        /// <summary>
        /// Object kind passed to the preview dialog; a subclass that keeps this default passes
        /// StoredProcedure.
        /// </summary>
        protected virtual OracleUILObjectType GetUILObjectType()
        {
            return OracleUILObjectType.StoredProcedure;
        }

        /// <summary>
        /// Runs after the type exists and the OMO object has been re-initialized. The argument is
        /// true when the type was created or replaced with compile errors.
        /// </summary>
        protected virtual void CreateAdditionalObjects(bool typeCreatedWithErrors)
        {
        }

        internal ArrayList GetSupportedDBTypes()
        {
            return m_connCtx.UILConn.GetSupportedDBTypes();
        }

        internal string GetDefaultOwnerSchemaName() {
            return m_connCtx.UILConn.DefaultSchemaName;
        }

        internal OracleUILConnCtx ConnCtx {
            get {
                return m_connCtx;
            }
        }

        /// <summary>
        /// Returns true when the type was created or replaced, even with compile errors. Returns
        /// false when the plain create threw and replacing was not offered, was declined, or threw
        /// as well. Every path that reaches the database writes a header and a done footer to the
        /// output pane.
        /// </summary>
        internal virtual bool CreateTypeInDB()
        {
            bool createType = false;
            bool objCreated = false;
            string[] compileErrors = null;

            WritePropertiesToOmoObject();

            // Used only for messages and log text; it is built after WritePropertiesToOmoObject so
            // it carries the dialog's schema and name.
            string objName = m_omoObjectToOperate.OwnerSchemaName + "." + m_omoObjectToOperate.Name;

            OracleVSGMsgBoxBtn userDialogResult;

            //try creating without replacing
            try
            {
                OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(string.Format(CultureInfo.InvariantCulture, OracleSVCRes.GetString(OracleRESStr.MsgCreating), this.GetNodeType(), objName));
                objCreated = this.CreateObjectInDB();
                // Clean create: the object is re-initialized and refreshed, additional objects are
                // made, success is reported, and the replace step is never reached.
                if (objCreated == true)
                {
                    m_omoObjectToOperate.Initialize();
                    m_omoObjectToOperate.Refresh();

                    this.CreateAdditionalObjects(false);

                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(CultureInfo.InvariantCulture, OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
                    OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                    return true;
                }
                else
                {
                    // Both index 0 and index 1 are read, so GetCompileErrors is expected to return
                    // at least two strings. They are shown in the pane, logged, and joined with a
                    // newline in the message box.
                    compileErrors = OracleUILHelper.GetCompileErrors(m_omoObjectToOperate.Errors);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(compileErrors[0]);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(compileErrors[1]);

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                        "OracleUILUDTDialogBase.CreateTypeInDB",
                        String.Format(CultureInfo.CurrentUICulture,
                            "User Defined Type {0} created in database with errors {1}",
                            objName + "@" + m_connCtx.UILConn.Name,
                            compileErrors[0] + "\n" + compileErrors[1]));

                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                         string.Format(CultureInfo.InvariantCulture, OracleSVCRes.GetString(OracleRESStr.MsgCreatedWithErrors),
                        this.GetNodeType(), objName + "@" + m_connCtx.UILConn.Name),
                        compileErrors[0] + "\n" + compileErrors[1],
                        0,
                        OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.NoIcon);

                    // Its result is not used here; the call runs before Initialize and Refresh, so
                    // any work an override does happens first.
                    IsTypeStillACollectionType();

                    m_omoObjectToOperate.Initialize();
                    m_omoObjectToOperate.Refresh();

                    this.CreateAdditionalObjects(true);

                    // True because the type now exists in the database, even though it did not
                    // compile cleanly.
                    return true;
                }
            }
            catch (OmoException omoEx)
            {
                OracleSVCDbg.WriteLine(omoEx);

                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(CultureInfo.InvariantCulture, OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(omoEx.Message);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                    "OracleUILUDTDialogBase.CreateTypeInDB",
                    String.Format(CultureInfo.CurrentUICulture,
                        "User Defined Type cannot be created in database::{0}",
                        omoEx.Message));

                // Only for error code 955 does the code check whether an object type with this
                // schema and name is already in the database and offer to replace it.
                if (omoEx.ErrorCode == 955)
                {
                    //check if user type actually exist in the database or not
                    if (m_connCtx.UILConn.OmoConn.CheckObjectExistanceInDB(m_omoObjectToOperate.OwnerSchemaName, m_omoObjectToOperate.Name,
                        SchemaObjectType.ObjectType))
                    {
                        // The default button is No, so replacing happens only when the user picks
                        // Yes, which sets createType.
                        userDialogResult = OracleUILGlobal.VSGPkg.ShowMessageBox(this.GetDialogCaption(),
                            string.Format(CultureInfo.InvariantCulture, OracleSVCRes.GetString(OracleRESStr.MsgPromptForReplacing),
                            this.GetNodeType(), objName),
                            0,
                            OracleVSGMsgBoxBtns.YesNo,
                            OracleVSGMsgBoxBtn.No,
                            OracleVSGMsgBoxIcon.NoIcon);

                        if (userDialogResult.DialogResult == DialogResult.Yes)
                        {
                            createType = true;
                        }
                    }
                    else
                    {
                        // The error fits, but no object type with this name exists, so the error
                        // is shown and no replace is offered.
                        OracleUILGlobal.VSGPkg.ShowMessageBox(string.Format(CultureInfo.InvariantCulture, OracleSVCRes.GetString(OracleRESStr.MsgCreatingError),
                            objName, this.GetNodeType() + "@" + m_connCtx.UILConn.Name),
                           omoEx.Message,
                           0,
                           OracleVSGMsgBoxBtns.Ok,
                           OracleVSGMsgBoxBtn.Ok,
                           OracleVSGMsgBoxIcon.NoIcon);

                        createType = false;
                    }
                  
                }
                else
                {
                    // Any other error code is reported and createType stays false, so the method
                    // ends below with false.
                    OracleUILGlobal.VSGPkg.ShowMessageBox(string.Format(CultureInfo.InvariantCulture, OracleSVCRes.GetString(OracleRESStr.MsgCreatingError),
                        objName, this.GetNodeType() + "@" + m_connCtx.UILConn.Name),
                       omoEx.Message,
                       0,
                       OracleVSGMsgBoxBtns.Ok,
                       OracleVSGMsgBoxBtn.Ok,
                       OracleVSGMsgBoxIcon.NoIcon);

                }
            }

            // Reached only from the catch block, since both branches of the first try return;
            // false here means no replace will be tried.
            if (createType == false)
            {
                OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                return false;
            }

            //Try creating with replacing
            try
            {
                // Second attempt through the create-or-replace hook; its outcomes mirror the first
                // try, with "replaced" wording in the messages.
                OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(string.Format(CultureInfo.InvariantCulture, OracleSVCRes.GetString(OracleRESStr.MsgReplacing), this.GetNodeType(), objName));
                objCreated = this.CreateOrReplaceObjectInDB();
                if (objCreated == true)
                {
                    m_omoObjectToOperate.Initialize();
                    m_omoObjectToOperate.Refresh();

                    this.CreateAdditionalObjects(false);

                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(CultureInfo.InvariantCulture, OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
                    OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                    return true;
                }
                else
                {
                    compileErrors = OracleUILHelper.GetCompileErrors(m_omoObjectToOperate.Errors);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(compileErrors[0]);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(compileErrors[1]);

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                        "OracleUILUDTDialogBase.CreateTypeInDB",
                        String.Format(CultureInfo.CurrentUICulture,
                            "User Defined Type {0} replaced in database with errors {1}",
                            objName + "@" + m_connCtx.UILConn.Name,
                            compileErrors[0] + "\n" + compileErrors[1]));

                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        string.Format(CultureInfo.InvariantCulture, OracleSVCRes.GetString(OracleRESStr.MsgReplacedWithErrors),
                       this.GetNodeType(), objName + "@" + m_connCtx.UILConn.Name),
                       compileErrors[0] + "\n" + compileErrors[1],
                       0,
                       OracleVSGMsgBoxBtns.Ok,
                       OracleVSGMsgBoxBtn.Ok,
                       OracleVSGMsgBoxIcon.NoIcon);

                    // Called before re-initialization here too, with its result again unused.
                    IsTypeStillACollectionType();

                    m_omoObjectToOperate.Initialize();
                    m_omoObjectToOperate.Refresh();

                    this.CreateAdditionalObjects(true);

                    return true;
                }
            }
            catch (OmoException omoEx)
            {
                // Replace failed: the error is logged and shown, then control falls through to the
                // footer and false.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                    "OracleUILUDTDialogBase.CreateTypeInDB",
                    String.Format(CultureInfo.CurrentUICulture,
                        "User Defined Type cannot be created in database::{0}",
                        omoEx.Message));

                OracleSVCDbg.WriteLine(omoEx);

                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(CultureInfo.InvariantCulture, OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(omoEx.Message);

                OracleUILGlobal.VSGPkg.ShowMessageBox(string.Format(CultureInfo.InvariantCulture, OracleSVCRes.GetString(OracleRESStr.MsgReplacingError),
                    objName, this.GetNodeType() + "@" + m_connCtx.UILConn.Name),
                   omoEx.Message,
                   0,
                   OracleVSGMsgBoxBtns.Ok,
                   OracleVSGMsgBoxBtn.Ok,
                   OracleVSGMsgBoxIcon.NoIcon);
            }

            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
            return false;
        }


        /// <summary>
        /// Default hook; subclasses for collection types can override it, and CreateTypeInDB calls
        /// it after a build with errors.
        /// </summary>
        protected virtual bool IsTypeStillACollectionType()
        {
            return true;
        }

        /// <summary>
        /// Shows the SQL the subclass would run. Every exception, including one from a null
        /// m_omoObjectToOperate, goes only to debug output, so the user sees no message.
        /// </summary>
        internal virtual void DisplayPreviewSQLDialog()
        {
            StringBuilder createSQL = null;

            try
            {
                // 1024 is only the starting capacity; the StringBuilder grows for longer SQL.
                createSQL = new StringBuilder(1024);
                // Bare "\n" line breaks become "\r\n" so the preview shows separate lines on
                // Windows.
                createSQL.Append(GetCreateSQLForType().Replace("\n", "\r\n"));

                OracleUILPreviewSqlDialog dialog = new OracleUILPreviewSqlDialog(createSQL,
                    this.m_omoObjectToOperate.Name, this.m_omoObjectToOperate.OwnerSchemaName,
                    this.GetUILObjectType(), m_connCtx);

                dialog.Run();
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Returns null when the connection context has no OMO connection. When asked to sort, it
        /// sorts the returned list in place with the default comparer.
        /// </summary>
        internal ArrayList GetDataBaseTypesArray(bool bSortResult)
        {
            Connection omoConn = m_connCtx.UILConn.OmoConn;

            if (null != omoConn)
            {
                ArrayList dbTypesArray = omoConn.GetDbNativeTypes();
                if (bSortResult)
                {
                    dbTypesArray.Sort();
                }
                return dbTypesArray;
            }
            return null;
        }

        /// <summary>
        /// Note the order: name and schema come in as (name, schema) but are passed on as (schema,
        /// name).
        /// </summary>
        private bool IsUserDefinedType(string name, string schema)
        {
            return m_connCtx.CheckForUserDefinedType(schema, name);
        }
    }
}
