using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Omo = Oracle.Management.Omo;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Reflection;
using System.Collections;
using System.Configuration.Assemblies;
using System.Text;
using System.Data;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// This is the main class of the UIL SQL dialog.  This is responsible
    /// for handling user selections, as well as creation of the dialog window itself.
    /// In this version of the UIL SQL dialog, the code is sharing the same
    /// <see cref="OracleUILDialogBase"/> class.
    /// </summary>
    internal sealed class OracleUILMethodDialog : OracleUILDialogBase
    {
        #region Member variables

        //The Stored Procedure Dialog
        private OracleUIVProcedureDialog m_uivProcedureDlg = null;

        //The Function Dialog
        private OracleUIVFunctionDialog m_uivFunctionDlg = null;

        //The Connection Context
        private OracleUILConnCtx m_connCtx = null;

        //The method
        private Omo.OmoObject m_method = null;

        //The new package
        private Omo.Package m_package = null;

        //Is this a new procedure or an existing one?  This is to enable us to know when to use
        //the "Create" vs. "CreateOrReplace" method
        private bool m_bNewObject;
        #endregion

        //This constructor is used to create a new PackageMethod in this package
        internal OracleUILMethodDialog(OracleUILConnCtx connCtx, Omo.Package pkg)
        {
            OracleSVCDbg.EnterFxn();
            //the connection context.  This provides additional information used by the SQL dial
            m_connCtx = connCtx;

            //the new package method will be created under this package
            m_package = pkg;

            m_method = null;

            //this is a new package method
            m_bNewObject = true;

            m_uivProcedureDlg = null;
            m_uivFunctionDlg = null;
            //create a new package method
            m_method = CreateNewPackageMethod(m_package);
            OracleSVCDbg.ExitFxn();

            return;
        }

        //This constructor is used to create a dialog based on Package Method
        internal OracleUILMethodDialog(OracleUILConnCtx connCtx, Omo.Package pkg, Omo.PackageMethod pkgMethod)
        {
            OracleSVCDbg.EnterFxn();
            //the connection context.  This provides additional information used by the SQL dial
            m_connCtx = connCtx;

            //the new package method will be created under this package
            m_package = pkg;

            // Marked new even though an existing package method is passed in.
            m_bNewObject = true;

            m_uivProcedureDlg = null;
            m_uivFunctionDlg = null;
            // The supplied method is used directly, with no copy made.
            m_method = pkgMethod;
            OracleSVCDbg.ExitFxn();

            return;
        }

        //This constructor is used to create a new StoredProcedure or Function in this schema
        internal OracleUILMethodDialog(OracleUILConnCtx connCtx)
        {
            OracleSVCDbg.EnterFxn();
            //the connection context.  This provides additional information used by the SQL dial
            m_connCtx = connCtx;

            //the method is null when creating standalone proc or function
            m_package = null;

            //the object will be created later
            m_method = null;

            //this is a new package method
            m_bNewObject = true;

            m_uivProcedureDlg = null;
            m_uivFunctionDlg = null;
            OracleSVCDbg.ExitFxn();
            return;
        }

        //This constructor is used to create a new Function or StoredProcedure in this schema
        internal OracleUILMethodDialog(OracleUILConnCtx connCtx, bool isFunction)
        {
            OracleSVCDbg.EnterFxn();
            //the connection context.  This provides additional information used by the SQL dial
            m_connCtx = connCtx;

            //the method is null when creating standalone proc or function
            m_package = null;

            //the object will be created later
            m_method = null;

            //this is a new package method
            m_bNewObject = true;

            m_uivProcedureDlg = null;
            m_uivFunctionDlg = null;

            // The finally ensures ExitFxn pairs with EnterFxn even if building the object or the
            // dialog throws.
            try
            {
                //create function dialog
                if (isFunction)
                {
                    // The object is built before the dialog, so the dialog's constructor can
                    // already read m_method through this instance.
                    m_method = CreateNewFunction();
                    m_uivFunctionDlg = new OracleUIVFunctionDialog(this, connCtx);
                    // Exactly one of the two dialog fields is set. Pipelined relies on
                    // m_uivFunctionDlg being non-null to tell a function apart.
                    base.UIVDialog = m_uivFunctionDlg;
                }

                    //create sp dialog
                else
                {
                    m_method = CreateNewStoredProcedure();
                    m_uivProcedureDlg = new OracleUIVProcedureDialog(this, connCtx);
                    base.UIVDialog = m_uivProcedureDlg;

                }
            }
            finally
            {
                OracleSVCDbg.ExitFxn();
            }
            return;
        }

        //get and return the stored procedure
        internal Omo.StoredProcedure StoredProcedure
        {
            get
            {
                // An explicit cast, so reading this while m_method holds another kind of object
                // throws InvalidCastException.
                return (Omo.StoredProcedure)m_method;
            }
            set
            {
                // The setter uses 'as', so assigning null or an object of another type leaves
                // m_method null.
                m_method = value as Omo.StoredProcedure;
            }
        }

        //get and return the function
        internal Omo.Function Function
        {
            get
            {
                // Throws InvalidCastException when m_method is not a Function.
                return (Omo.Function)m_method;
            }
            set
            {
                // A value that is not a Function sets m_method to null.
                m_method = value as Omo.Function;
            }
        }

        //get and return the package method
        internal Omo.PackageMethod PackageMethod
        {
            get
            {
                // Throws InvalidCastException when m_method is not a PackageMethod.
                return (Omo.PackageMethod)m_method;
            }
            set
            {
                // A value that is not a PackageMethod sets m_method to null.
                m_method = value as Omo.PackageMethod;
            }
        }


        //get and return the new object boolean
        internal bool NewObject
        {
            get
            {
                return m_bNewObject;
            }
            set
            {
                m_bNewObject = value;
            }
        }

        //get and return the OwnerSchemaName
        internal string OwnerSchemaName
        {
            get
            {
                return m_connCtx.OwnerSchemaName;
            }
        }


        //get and return the method name
        internal string MethodName
        {
            get
            {
                if (m_method != null)
                    return m_method.Name;
                else
                    return string.Empty;
            }
        }


        //get and return an array of schema names to display in the combo box
        internal string[] UserSchemaNames
        {
            get
            {
                return m_connCtx.GetSchemasForDisplay();
            }
        }

        //check whether the preserve case is true
        internal bool PreserveCase
        {
            get
            {
                return OracleUILHelper.PreserveCase(m_connCtx);
            }
        }


        //get and return the db verson
        internal Omo.DatabaseVersion DBVersionEnum
        {
            get
            {
                return m_connCtx.UILConn.OmoConn.DBVersion;
            }
        }


        //get and return whether the function is pipelined
        internal bool Pipelined
        {
            get
            {
                // The branch is chosen by which dialog was built, not by the object's runtime
                // type. With the function dialog m_method must be a Function, with a package it
                // must be a PackageMethod, and otherwise the value is false.
                if (m_uivFunctionDlg != null)
                    return ((Oracle.Management.Omo.Function)m_method).Pipelined;
                else if (m_package != null)
                    return ((Oracle.Management.Omo.PackageMethod)m_method).Pipelined;
                else
                    return false;
            }
            set
            {
                // With neither a function dialog nor a package, the value is dropped and nothing
                // is stored.
                if (m_uivFunctionDlg != null)
                    ((Oracle.Management.Omo.Function)m_method).Pipelined = value;
                else if (m_package != null)
                    ((Oracle.Management.Omo.PackageMethod)m_method).Pipelined = value;
            }
        }


        //get and return the connection context
        internal OracleUILConnCtx ConnCtx
        {
            get
            {
                return m_connCtx;
            }
        }


        //This function will return the source code of the method
        internal string GetCreateSQLForMethod()
        {
            //if the method origin is defined
            if (m_method != null)
            {
                // Only standalone procedures and functions produce SQL. A package method, or a
                // null method, yields an empty string.
                if ((Omo.TypeOfDatabaseObject.Procedure ==
                     m_method.DatabaseObjectType) ||
                    (Omo.TypeOfDatabaseObject.Function ==
                     m_method.DatabaseObjectType))
                {
                    return ((Omo.SourceTypeBase)m_method).GetCreateSQL(true /*append create string*/,
                                    OracleUILConn.AppendSchemaName);
                }
            }

            return string.Empty;
        }

        //get the PLSQL types
        internal ArrayList GetPlsqlTypesArray(bool bSortResult)
        {
            ArrayList plsqlTysList;

            //connection from the connetion context
            Omo.Connection conn = this.m_connCtx.UILConn.OmoConn;
            // Returns null rather than an empty list when no Omo connection exists, so callers
            // must check for null.
            if (conn != null)
            {
                plsqlTysList = conn.GetPlsqlTypes();
                // Sorting is done in place on the list returned by the connection.
                if (bSortResult)
                    plsqlTysList.Sort();

                return plsqlTysList;
            }
            return null;
        }


        //get and return the default owner schema name
        internal string GetDefaultOwnerSchemaName()
        {
            return this.m_connCtx.UILConn.DefaultSchemaName;
        }


        //Is the parameter type an existing UDT
        internal bool IsUserDefinedType(string name, string schema)
        {
            return m_connCtx.CheckForUserDefinedType(schema, name);
        }

        //Get a working copy of this new procedure
        internal Omo.StoredProcedure CreateNewStoredProcedure()
        {
            Omo.StoredProcedure storedProc = null;

            try
            {
                //create a new procedure object
                storedProc = new Omo.StoredProcedure(m_connCtx.OmoSchema);

                //the owner schema name is the one from the connection context
                storedProc.OwnerSchemaName = m_connCtx.OwnerSchemaName;

                //generate a unique name 
                storedProc.Name = GetUniqueStoredProcedureName();
            }
            catch (Exception ex)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILMethodDialog.CreateNewStoredProcedure", "Exception when creating new procedure", 0, ex);
            }
            return storedProc;
        }

        //Gets a unique name for a new stored procedure
        private string GetUniqueStoredProcedureName()
        {
            int iSP = 1;
            // The search starts at index 1, and the out parameter reuses the same local; only the
            // returned name is used.
            return OracleUILHelper.GetUniqueObjectName("PROCEDURE", m_connCtx.OwnerSchemaName, m_connCtx.UILConn, iSP, out iSP);
        }



        //Create a new Omo function
        internal Omo.Function CreateNewFunction()
        {
            Omo.Function newFunc = null;
            try
            {
                //create new function object
                newFunc = new Omo.Function(m_connCtx.OmoSchema);

                //the owner schema name is the one from the connection context
                newFunc.OwnerSchemaName = m_connCtx.OwnerSchemaName;

                //generate a unique name, the same pattern as vs ip
                newFunc.Name = GetUniqueFunctionName();
            }
            catch (Exception ex)
            {

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILMethodDialog.CreateNewFunction", "Exception when creating new function", 0, ex);
            }

            return newFunc;
        }


        //get a unique function name
        private string GetUniqueFunctionName()
        {
            //functions ("FUNCTION") start a unique naming with the index 1
            int iFC;
            iFC = 1;
            // Starting index 1, as for procedures; the resulting index is discarded.
            return OracleUILHelper.GetUniqueObjectName("FUNCTION",
                                            m_connCtx.OwnerSchemaName, m_connCtx.UILConn, iFC, out iFC);
        }


        //Create a new Package Method
        internal Omo.PackageMethod CreateNewPackageMethod(Omo.Package pkg)
        {
            //generic v1 constructor
            Omo.PackageMethod pkgMethod = new Omo.PackageMethod(pkg);

            //by default the  new package method type is a procedure
            pkgMethod.MethodType = Omo.MethodType.Procedure;

            //generate a unique name, the same pattern as vs ip
            pkgMethod.Name = GetUniquePackageMethodName(pkg);

            return pkgMethod;
        }

        //get a unique package method name
        internal string GetUniquePackageMethodName(Omo.Package pkg)
        {
            //get the package methods collection, from which we can generate unquie name
            Omo.PackageMethodCollection pkgMethods = pkg.Methods;

            //recycled string
            string newPkgMethodName = string.Empty;

            //find the next index of unique name for where the "MEHOTD" as prefix in the whole 
            //package methods collection
            int i = 0;
            // Finds the largest numeric suffix among names of the form METHOD<n> and returns one
            // past it, so the default never collides with an existing default-style name. Example:
            // METHOD1, METHOD3 and OTHER give METHOD4; an empty collection gives METHOD1. Gaps are
            // not refilled: METHOD1 and METHOD3 never produce METHOD2.
            for (int j = 0; j < pkgMethods.Count; j++)
            {
                string tmpMethodName = pkgMethods[j].Name;
                // StartsWith is case-sensitive here, so "method5" does not count toward the next
                // index.
                if (tmpMethodName.StartsWith("METHOD"))
                {
                    try
                    {
                        // A name that starts with METHOD but has no integer suffix, such as
                        // "METHOD" alone or "METHODX", makes int.Parse throw. That exception is
                        // logged and the name is skipped, so it does not stop the scan.
                        int n = int.Parse(tmpMethodName.Substring("METHOD".Length));
                        if (n > i)
                            i = n;
                    }
                    catch (Exception ex)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILMethodDialog.GetUniquePackageMethodName", "Exception when generating unique name for package method", 0, ex);
                    }

                }
            }
            //found the next unique index
            i = i + 1;
            newPkgMethodName = "METHOD" + i;

            return newPkgMethodName;
        }

        //This function will attempt to create the procedure in the database 
        internal bool CreateProcedureInDB()
        {
            bool bYesReplace = false;

            //true if created in the database
            bool bCreated = false;

            //the original compile error string
            string[] errStrings = null;

            //clone original procedure for creating
            Omo.StoredProcedure newStoredProc = OracleUILHelper.CloneStoredProcedure(m_connCtx,
                                                            (Omo.StoredProcedure)m_method);

            // This is the schema-qualified name used in every header, log entry and message box
            // below. It is built from the clone, the object actually sent to the database.
            string procName_ = newStoredProc.OwnerSchemaName + "." + newStoredProc.Name;

            // First attempt uses a plain Create. Replacing happens only after ORA-00955, only when
            // the procedure really exists, and only when the user answers Yes, so an existing
            // object is never overwritten silently.
            try
            {
                //DisplayHeader
                OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(string.Format(
                                       OracleSVCRes.GetString(OracleRESStr.MsgCreating),
                                       OracleSVCRes.GetString(OracleRESStr.NodeTypeProc),
                                       procName_));
                // Create returning false means the statement ran but the procedure compiled with
                // errors. That path still returns true because the object now exists in the
                // database.
                bCreated = newStoredProc.Create(true, OracleUILConn.AppendSchemaName);
                if (bCreated)
                {
                    //initialize and refresh
                    newStoredProc.Initialize();
                    newStoredProc.Refresh();

                    //set the original procedure object as new procedure
                    m_method = newStoredProc;

                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
                        OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));

                    m_bNewObject = true;
                    OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                    return true;
                }
                else
                {
                    // Both this line and the lines below read errStrings[0] and errStrings[1], so
                    // GetCompileErrors must return at least two entries.
                    errStrings = OracleUILHelper.GetCompileErrors(newStoredProc.Errors);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(errStrings[0]);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(errStrings[1]);


                    StringBuilder sbLog = new StringBuilder(256);
                    sbLog.Append(procName_);
                    sbLog.Append("@");
                    sbLog.Append(m_connCtx.UILConn.Name);
                    string objectLog = sbLog.ToString();

                    StringBuilder sbLogDetail = new StringBuilder(256);
                    sbLogDetail.Append(errStrings[0]);
                    sbLogDetail.Append("\n");
                    sbLogDetail.Append(errStrings[1]);
                    string errorLogDetail = sbLogDetail.ToString();
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUILMethodDialog.CreateProcedureInDB", string.Format("Procedure {0} created in database with errors {1}", objectLog, errorLogDetail), 0, null);

                    //Procedure {0} created with errors.
                    OracleUILGlobal.VSGPkg.ShowMessageBox(string.Format(
                                            OracleSVCRes.GetString(OracleRESStr.MsgCreatedWithErrors),
                                            OracleSVCRes.GetString(OracleRESStr.NodeTypeProc),
                                            objectLog),
                                            errorLogDetail,
                                            0u,
                                            OracleVSGMsgBoxBtns.Ok,
                                            OracleVSGMsgBoxBtn.Ok,
                                            OracleVSGMsgBoxIcon.NoIcon);

                    //get the latest procedure object as new procedure
                    m_method = newStoredProc;

                    // Still marked as new because this path used Create, not CreateOrReplace.
                    m_bNewObject = true;

                    //initialize and refresh
                    newStoredProc.Initialize();
                    newStoredProc.Refresh();
                    return true;
                }

            }
            catch (Oracle.Management.Omo.OmoException omoEx)
            {
                OracleSVCDbg.WriteLine(omoEx);

                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
                    OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(omoEx.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILMethodDialog.CreateProcedureInDB", string.Format("Exception when creating new procedure {0} in database", procName_), 0, omoEx);

                //if ORA-00955 name is already used by an existing object
                if (955 == omoEx.ErrorCode)
                {
                    if (ConnCtx.UILConn.OmoConn.CheckObjectExistanceInDB(
                        newStoredProc.OwnerSchemaName, newStoredProc.Name, Omo.SchemaObjectType.StoredProcedure))
                    {
                        //Object {0} already exists.  Replace it?
                        var dr = OracleUILGlobal.VSGPkg.ShowMessageBox(
                            OracleSVCRes.GetString(OracleRESStr.DialogCaptionNewPlsqlProcedure),
                            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgPromptForReplacing),
                                            OracleSVCRes.GetString(OracleRESStr.NodeTypeProc),
                                            procName_),
                            0u,
                            OracleVSGMsgBoxBtns.YesNo,
                            OracleVSGMsgBoxBtn.No,
                            OracleVSGMsgBoxIcon.NoIcon);

                        if (dr.DialogResult == System.Windows.Forms.DialogResult.Yes)
                        {
                            //Replace procedure
                            bYesReplace = true;
                        }
                    }
                    else
                    {
                        //Generic error dialog(11024)
                        //Error creating procedure {0}.
                        OracleUILGlobal.VSGPkg.ShowMessageBox(
                            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreatingError),
                                procName_,
                                OracleSVCRes.GetString(OracleRESStr.NodeTypeProc) + "@" + m_connCtx.UILConn.Name),
                            omoEx.Message, 0u, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                        bYesReplace = false;
                    }

                }
                else
                {
                    //system error
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreatingError),
                            procName_,
                            OracleSVCRes.GetString(OracleRESStr.NodeTypeProc) + "@" + m_connCtx.UILConn.Name),
                        omoEx.Message,
                        0u,
                        OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.NoIcon);
                }
            }//catch
            // Every exit path writes the done footer, so each header in the output pane is closed.
            if (!bYesReplace)
            {
                OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                return false;
            }

            // A second header is written because this is a separate database operation from the
            // failed Create.
            try
            {
                //DisplayHeader
                OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(string.Format(
                                       OracleSVCRes.GetString(OracleRESStr.MsgReplacing),
                                       OracleSVCRes.GetString(OracleRESStr.NodeTypeProc),
                                       procName_));

                //YES - replace the procedure
                bCreated = newStoredProc.CreateOrReplace(true, OracleUILConn.AppendSchemaName);
                if (bCreated)
                {
                    //initialize and refresh
                    newStoredProc.Initialize();
                    newStoredProc.Refresh();

                    //set the original procedure object as new procedure
                    m_method = newStoredProc;

                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
                        OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
                    m_bNewObject = false;
                    OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                    return true;
                }
                else
                {
                    errStrings = OracleUILHelper.GetCompileErrors(newStoredProc.Errors);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(errStrings[0]);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(errStrings[1]);


                    StringBuilder sbLog = new StringBuilder(256);
                    sbLog.Append(procName_);
                    sbLog.Append("@");
                    sbLog.Append(m_connCtx.UILConn.Name);
                    string objectLog = sbLog.ToString();

                    StringBuilder sbLogDetail = new StringBuilder(256);
                    sbLogDetail.Append(errStrings[0]);
                    sbLogDetail.Append("\n");
                    sbLogDetail.Append(errStrings[1]);
                    string errorLogDetail = sbLogDetail.ToString();
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUILMethodDialog.CreateProcedureInDB", string.Format("Error when replacing procedure {0} in database: {1}", objectLog, errorLogDetail), 0, null);

                    //Procedure {0} replaced with errors.
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        string.Format(OracleSVCRes.GetString(OracleRESStr.MsgReplacedWithErrors),
                        OracleSVCRes.GetString(OracleRESStr.NodeTypeProc),
                        objectLog),
                        errorLogDetail,
                        0u,
                        OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.NoIcon);

                    //set the original procedure object as new procedure
                    m_method = newStoredProc;
                    m_bNewObject = false;

                    //initialize and refresh
                    newStoredProc.Initialize();
                    newStoredProc.Refresh();
                    return true;
                }

            }
            catch (Oracle.Management.Omo.OmoException omoEx)
            {
                OracleSVCDbg.WriteLine(omoEx);

                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
                    OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(omoEx.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILMethodDialog.CreateProcedureInDB", string.Format("Exception when replacing procedure {0} in database", procName_), 0, omoEx);

                //system error
                OracleUILGlobal.VSGPkg.ShowMessageBox(
                        string.Format(OracleSVCRes.GetString(OracleRESStr.MsgReplacingError),
                                procName_,
                                OracleSVCRes.GetString(OracleRESStr.NodeTypeProc) + "@" + m_connCtx.UILConn.Name),
                                omoEx.Message,
                                0u,
                                OracleVSGMsgBoxBtns.Ok,
                                OracleVSGMsgBoxBtn.Ok,
                                OracleVSGMsgBoxIcon.NoIcon);
            }

            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
            return false;
        }

        //This function will attempt to create the function in the database 
        internal bool CreateFunctionInDB()
        {
            //true if create and replace
            bool bYesReplace = false;

            //true if created in the database
            bool bCreated = false;

            //the original compile error string
            string[] errStrings = null;

            //clone new function
            Oracle.Management.Omo.Function newFunc = OracleUILHelper.CloneFunction(m_connCtx,
                                                        (Oracle.Management.Omo.Function)m_method);

            // Schema-qualified function name used in every header, log entry and message box
            // below.
            string tmpName = newFunc.OwnerSchemaName + "." + newFunc.Name;

            // Same two-step flow as CreateProcedureInDB. Create is tried first, and
            // CreateOrReplace runs only after ORA-00955, a confirmed existing function and a Yes
            // answer.
            try
            {

                //DisplayHeader
                OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(string.Format(
                                       OracleSVCRes.GetString(OracleRESStr.MsgCreating),
                                       OracleSVCRes.GetString(OracleRESStr.NodeTypeFunc),
                                       tmpName));
                // False here means the function was created but compiled with errors. That path
                // still returns true.
                bCreated = newFunc.Create(true, OracleUILConn.AppendSchemaName);
                if (bCreated)
                {
                    //set the original proc object as the new one if created succesfully
                    m_method = newFunc;

                    //initialize and refresh
                    newFunc.Initialize();
                    newFunc.Refresh();

                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
                        OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));

                    m_bNewObject = true;
                    OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                    return true;
                }
                else
                {
                    // errStrings must hold at least two entries, since indexes 0 and 1 are read.
                    errStrings = OracleUILHelper.GetCompileErrors(newFunc.Errors);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(errStrings[0]);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(errStrings[1]);

                    StringBuilder sbLog = new StringBuilder(256);
                    sbLog.Append(tmpName);
                    sbLog.Append("@");
                    sbLog.Append(m_connCtx.UILConn.Name);
                    string objectLog = sbLog.ToString();

                    StringBuilder sbLogDetail = new StringBuilder(256);
                    sbLogDetail.Append(errStrings[0]);
                    sbLogDetail.Append("\n");
                    sbLogDetail.Append(errStrings[1]);
                    string errorLogDetail = sbLogDetail.ToString();
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUILMethodDialog.CreateFunctionInDB", string.Format("Function {0} created in database with errors {1}", objectLog, errorLogDetail), 0, null);
                    //Function {0} created with errors.
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreatedWithErrors),
                                    OracleSVCRes.GetString(OracleRESStr.NodeTypeFunc),
                                    objectLog),
                                    errorLogDetail,
                                    0u,
                                    OracleVSGMsgBoxBtns.Ok,
                                    OracleVSGMsgBoxBtn.Ok,
                                    OracleVSGMsgBoxIcon.NoIcon);

                    //set the original proc object as the new one if created succesfully
                    m_method = newFunc;
                    m_bNewObject = true;

                    //initialize and refresh
                    newFunc.Initialize();
                    newFunc.Refresh();

                    return true;
                }

            }
            catch (Oracle.Management.Omo.OmoException omoEx)
            {
                OracleSVCDbg.WriteLine(omoEx);

                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
                    OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(omoEx.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILMethodDialog.CreateFunctionInDB", string.Format("Exception when creating new function {0} in database", tmpName), 0, omoEx);

                //if ORA-00955 name is already used by an existing object
                if (955 == omoEx.ErrorCode)
                {
                    if (ConnCtx.UILConn.OmoConn.CheckObjectExistanceInDB(
                                        newFunc.OwnerSchemaName, newFunc.Name, Omo.SchemaObjectType.Function))
                    {
                        //Object {0} already exists.  Replace it?
                        var dr = OracleUILGlobal.VSGPkg.ShowMessageBox(
                            OracleSVCRes.GetString(OracleRESStr.DialogCaptionNewPlsqlFunction),
                            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgPromptForReplacing),
                            OracleSVCRes.GetString(OracleRESStr.NodeTypeFunc),
                            tmpName),
                            0u,
                            OracleVSGMsgBoxBtns.YesNo,
                            OracleVSGMsgBoxBtn.No,
                            OracleVSGMsgBoxIcon.NoIcon);

                        if (dr.DialogResult == System.Windows.Forms.DialogResult.Yes)
                        {
                            //Replace function
                            bYesReplace = true;
                        }
                    }
                    else
                    {
                        //Generic error dialog(11027)
                        //Error creating function {0}.
                        OracleUILGlobal.VSGPkg.ShowMessageBox(
                           string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreatingError),
                            tmpName,
                            OracleSVCRes.GetString(OracleRESStr.NodeTypeFunc) + "@" + m_connCtx.UILConn.Name),
                            omoEx.Message,
                            0u,
                            OracleVSGMsgBoxBtns.Ok,
                            OracleVSGMsgBoxBtn.Ok,
                            OracleVSGMsgBoxIcon.NoIcon);
                        bYesReplace = false;
                    }

                }
                else
                {
                    //Generic error dialog(11027)
                    //Error creating function {0}.
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                       string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreatingError),
                        tmpName,
                        OracleSVCRes.GetString(OracleRESStr.NodeTypeFunc) + "@" + m_connCtx.UILConn.Name),
                        omoEx.Message,
                        0u,
                        OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.NoIcon);
                }


            }//catch
            // Reached after any exception from Create. Without a Yes to replace, the footer is
            // closed and false is returned.
            if (!bYesReplace)
            {
                OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                return false;
            }

            try
            {
                //DisplayHeader
                OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(string.Format(
                                       OracleSVCRes.GetString(OracleRESStr.MsgReplacing),
                                       OracleSVCRes.GetString(OracleRESStr.NodeTypeFunc),
                                       tmpName));
                // Replacing marks the object as existing: NewObject is set to false whether
                // compile errors occur or not.
                bCreated = newFunc.CreateOrReplace(true, OracleUILConn.AppendSchemaName);
                if (bCreated)
                {
                    //initialize and refresh
                    newFunc.Initialize();
                    newFunc.Refresh();

                    //set the original proc object as the new one if created succesfully
                    m_method = newFunc;

                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
                        OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));

                    m_bNewObject = false;
                    OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                    return true;
                }
                else
                {
                    errStrings = OracleUILHelper.GetCompileErrors(newFunc.Errors);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(errStrings[0]);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(errStrings[1]);

                    StringBuilder sbLog = new StringBuilder(256);
                    sbLog.Append(tmpName);
                    sbLog.Append("@");
                    sbLog.Append(m_connCtx.UILConn.Name);
                    string objectLog = sbLog.ToString();

                    StringBuilder sbLogDetail = new StringBuilder(256);
                    sbLogDetail.Append(errStrings[0]);
                    sbLogDetail.Append("\n");
                    sbLogDetail.Append(errStrings[1]);
                    string errorLogDetail = sbLogDetail.ToString();
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUILMethodDialog.CreateFunctionInDB", string.Format("Error when replacing function {0} in database. {1}", objectLog, errorLogDetail), 0, null);

                    //Function {0} replaced with errors.
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        string.Format(OracleSVCRes.GetString(OracleRESStr.MsgReplacedWithErrors),
                                    OracleSVCRes.GetString(OracleRESStr.NodeTypeFunc),
                                    objectLog),
                                    errorLogDetail,
                                    0u,
                                    OracleVSGMsgBoxBtns.Ok,
                                    OracleVSGMsgBoxBtn.Ok,
                                    OracleVSGMsgBoxIcon.NoIcon);

                    //set the original proc object as the new one if created succesfully
                    m_bNewObject = false;
                    m_method = newFunc;

                    //initialize and refresh
                    newFunc.Initialize();
                    newFunc.Refresh();

                    return true;
                }

            }
            catch (Oracle.Management.Omo.OmoException omoEx)
            {
                OracleSVCDbg.WriteLine(omoEx);

                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
                    OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(omoEx.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILMethodDialog.CreateFunctionInDB", string.Format("Exception when replacing function {0} in database", tmpName), 0, omoEx);

                //Error replacing function {0}.
                OracleUILGlobal.VSGPkg.ShowMessageBox(
                   string.Format(OracleSVCRes.GetString(OracleRESStr.MsgReplacingError),
                    tmpName,
                    OracleSVCRes.GetString(OracleRESStr.NodeTypeFunc) + "@" + m_connCtx.UILConn.Name),
                    omoEx.Message,
                    0u,
                    OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok,
                    OracleVSGMsgBoxIcon.NoIcon);
            }

            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
            return false;
        }


        //create a new Oracle parameter
        internal void AddNewOmoParameter(string paramName,
                                ParameterDirection paramDirection,
                                bool bNoCopy,
                                Omo.PLSQLType paramPLSQLType,
                                string paramDefaultValue,
                                Omo.ParameterCollection omoParams)
        {
            //newly created parameter
            Omo.Parameter newParam = null;

            //create parameter base on "Stored Procedure" || "Function" || "PackageMethod"
            if (m_method is Omo.StoredProcedure)
            {
                //generic constructor for stored procedure parameter
                newParam = new Omo.Parameter((Omo.FunctionProcedureBase)(Omo.StoredProcedure)m_method);
            }
            else if (m_method is Omo.Function)
            {
                //generic constructor for function parameter
                newParam = new Omo.Parameter((Omo.FunctionProcedureBase)(Omo.Function)m_method);
            }
            else if (m_method is Omo.PackageMethod)
            {
                //generic constructor for package method parameter
                newParam = new Omo.Parameter((Omo.MethodBase)(Omo.PackageMethod)m_method);
            }

            //set name
            newParam.Name = paramName;

            //set direction
            newParam.Direction = paramDirection;

            //set nocopy
            newParam.NoCopy = bNoCopy;

            //set type
            newParam.DataType.PLSQLType = paramPLSQLType;
            //set default value
            newParam.DefaultValue = paramDefaultValue;

            //add new parameter
            omoParams.Add(newParam);
        }
        //	This function is called automatically by the framework after the
        //	dialog returns.
        //
        protected override void PostRun(DialogResult result)
        {
            // Any result other than OK, including closing the window, counts as cancellation.
            if (UIVDialog.DialogResult != DialogResult.OK)
            {
                //user canceled dialog
                SetCancelled(true);
            }
        }

        internal void DisplayPreviewSqlDialog()
        {
            StringBuilder sbPreviewSql = null;

            try
            {
                sbPreviewSql = new StringBuilder(1024);
                // Lines are converted to CRLF so the preview shows separate lines in a Windows
                // text control.
                sbPreviewSql.Append(GetCreateSQLForMethod().Replace("\n", "\r\n"));
                // A package method maps to Unknown, since only Function and StoredProcedure are
                // recognized.
                OracleUILObjectType omoType = GetMethodType(m_method);
                OracleUILPreviewSqlDialog dlg = new OracleUILPreviewSqlDialog(sbPreviewSql, MethodName, OwnerSchemaName, omoType, m_connCtx);
                dlg.Run();
            }
            catch (Exception ex)
            {
                // m_method is dereferenced while logging, so a null method throws here from inside
                // the catch.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILMethodDialog.DisplayPreviewSqlDialog", string.Format("Exception when displaying preview sql dialog for method: {0}.{1}", m_method.OwnerSchemaName, m_method.Name), 0, ex);
            }
        }
        private OracleUILObjectType GetMethodType(Omo.OmoObject mo)
        {
            OracleUILObjectType returnType = OracleUILObjectType.Unknown;
            if (mo is Omo.Function)
            {
                returnType = OracleUILObjectType.Function;
            }
            else if (mo is Omo.StoredProcedure)
            {
                returnType = OracleUILObjectType.StoredProcedure;
            }
            else
            {
                returnType = OracleUILObjectType.Unknown;
            }
            return returnType;
        }
    }
}
