/*
 * Acts as the manager behind the package view dialog. It holds the OMO package specification and
 * optional package body being built, exposes their name, owner schema and invoker-rights setting
 * to the view, edits the method list, renders CREATE SQL for preview, and writes both objects to
 * the database. CreateNewPackage must run before the setters that dereference m_package;
 * CreateNewPackageBody must run before CreatePackageBodyInDB. CreatePackageInDB clones the
 * specification with double-quoted names and tries a plain create. On ORA-00955 it offers to
 * replace the object, and between initializing and refreshing the new specification it chains into
 * CreatePackageBodyInDB, which follows the same create-then-replace flow. After each database
 * attempt, m_package and m_packageBody are replaced by the clones that were sent.
 */
using System;
using System.Text;
using System.Windows.Forms;

using Oracle.Management.Omo;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Manager class for the Oracle package dialog.
    /// </summary>
    internal sealed class OracleUILPackageDialog : OracleUILDialogBase
    {
        #region Fields

        /// <summary>
        /// View-side dialog built in the constructor and registered as UIVDialog; PostRun reads its
        /// DialogResult to decide whether the operation was cancelled.
        /// </summary>
        private OracleUIVPackageDialog m_uivPackageDlg;
        /// <summary>
        /// Connection context that supplies the OMO schema, default owner schema, connection and
        /// case-preservation setting used throughout.
        /// </summary>
        private OracleUILConnCtx m_connCtx;

        // OMO package and package body associated with the object being created/altered
        private Package m_package;
        /// <summary>
        /// May stay null: it is set only by CreateNewPackageBody or a body database call, and it is
        /// cleared when CreatePackageInDB runs without body creation.
        /// </summary>
        private PackageBody m_packageBody;

        #endregion // #regionFields

        #region Constructors

        /// <summary>
        /// No OMO objects exist yet after construction; the package is created later by
        /// CreateNewPackage.
        /// </summary>
        internal OracleUILPackageDialog(OracleUILConnCtx connCtx)
        {
            m_connCtx = connCtx;
            m_uivPackageDlg = new OracleUIVPackageDialog(this, connCtx);
            UIVDialog = m_uivPackageDlg;
        }

        #endregion // #regionConstructors

        #region Properties

        /// <summary>
        /// Reading gives an empty string before a package exists. Writing copies the same name to
        /// the body so both objects stay under one name.
        /// </summary>
        internal string PackageName
        {
            get { return (m_package == null) ? string.Empty : m_package.Name; }
            set
            {
                // Writing assumes CreateNewPackage has already produced m_package; the body is
                // optional.
                m_package.Name = value;
                if (m_packageBody != null)
                    m_packageBody.Name = value;
            }
        }

        /// <summary>
        /// Converts the OMO AuthID enum to the SQL keyword text the view shows, and parses that
        /// text back.
        /// </summary>
        internal string AuthenticationID
        {
            get 
            {
                string sAuthenticationID = string.Empty;
                if (m_package != null)
                {
                    switch (m_package.AuthenticationID)
                    {
                        case AuthID.CurrentUser:
                            sAuthenticationID = "CURRENT_USER";
                            break;
                        case AuthID.Definer:
                            sAuthenticationID = "DEFINER";
                            break;
                        // Any AuthID value other than the two handled ones reads as an empty
                        // string.
                        default:
                            break;
                    }
                }
                return sAuthenticationID;
            }
            set
            {
                // Matching is exact and case-sensitive, so "definer" or an empty string leaves the
                // package's setting unchanged; a package must exist.
                if (value.Equals("DEFINER"))
                    m_package.AuthenticationID = AuthID.Definer;
                else if (value.Equals("CURRENT_USER"))
                    m_package.AuthenticationID = AuthID.CurrentUser;
            }
        }

        /// <summary>
        /// Schema list for the owner picker comes directly from the connection context on each
        /// read.
        /// </summary>
        internal string[] UserSchemaNames
        {
            get { return m_connCtx.GetSchemasForDisplay(); }
        }

        /// <summary>
        /// Before a package exists, this falls back to the connection's owner schema, so the view
        /// has a default to show.
        /// </summary>
        internal string OwnerSchemaName
        {
            get
            {
                if (m_package != null)
                    return m_package.OwnerSchemaName; // both package and package body should have the same ownerschemaname

                return m_connCtx.OwnerSchemaName;
            }
            // Writes go to whichever of the package and body exist, keeping both under one owner.
            set
            {
                if (m_package != null)
                    m_package.OwnerSchemaName = value;
                if (m_packageBody != null)
                    m_packageBody.OwnerSchemaName = value;
            }
        }

        /// <summary>
        /// Computed from the connection context on every read, so it tracks the current connection
        /// setting rather than a cached value.
        /// </summary>
        internal bool PreserveCase
        {
            get { return OracleUILHelper.PreserveCase(m_connCtx); }
        }

        /// <summary>
        /// Package object.
        /// </summary>
        internal Package OmoPackage
        {
            get { return m_package; }
        }

        /// <summary>
        /// Package body object.
        /// </summary>
        internal PackageBody OmoPackageBody
        {
            get { return m_packageBody; }
        }

        #endregion // #regionProperties

        #region Internal Methods

        /// <summary>
        /// Method edits are index-based and silently do nothing until a package has been created.
        /// </summary>
        internal void AddPackageMethod(PackageMethod pkgMethod)
        {
            if (m_package != null)
                m_package.Methods.Add(pkgMethod);
        }

        /// <summary>
        /// Removes by position in the package's Methods collection; no-op without a package.
        /// </summary>
        internal void RemovePackageMethod(int index)
        {
            if (m_package != null)
                m_package.Methods.RemoveAt(index);
        }

        /// <summary>
        /// Inserts at a position in the package's Methods collection; no-op without a package.
        /// </summary>
        internal void InsertPackageMethod(int index, PackageMethod pkgMethod)
        {
            if (m_package != null)
                m_package.Methods.Insert(index, pkgMethod);
        }

        /// <summary>
        /// Returns null when there is no package, so callers must check before use.
        /// </summary>
        internal PackageMethod GetPackageMethod(int index)
        {
            if (m_package != null)
                return m_package.Methods[index];
            return null;
        }

        /// <summary>
        /// Generates specification DDL using the connection-wide AppendSchemaName choice; empty
        /// string when no package exists.
        /// </summary>
        internal string GetPackageCreateSQL()
        {
            if (m_package != null)
                return m_package.GetCreateSQL(true, OracleUILConn.AppendSchemaName);
            return string.Empty;
        }

        /// <summary>
        /// Body DDL is generated against the specification object, so both must exist; otherwise
        /// the result is an empty string.
        /// </summary>
        internal string GetPackageBodyCreateSQL()
        {
            if (m_package != null && m_packageBody != null)
                return m_packageBody.GetCreateSQL(m_package, OracleUILConn.AppendSchemaName);
            return string.Empty;
        }

        /// <summary>
        /// Clone a package.
        /// </summary>
        /// <param name="original">Original package.</param>
        internal Package ClonePackage(Package original)
        {
            // Copy the package header
            Package clonedPkg = new Package(m_connCtx.OmoSchema);
            // Owner schema is copied verbatim when case is preserved and wrapped in double quotes
            // otherwise; for example, owner HR becomes "HR" with the quotes included.
            if (OracleUILHelper.PreserveCase(m_connCtx))
                clonedPkg.OwnerSchemaName = original.OwnerSchemaName;
            else
                clonedPkg.OwnerSchemaName = "\"" + original.OwnerSchemaName + "\"";
            // The name is always double-quoted, so MYPKG is sent as "MYPKG" and Oracle keeps its
            // exact case. Each method is then cloned with the new package as its parent.
            clonedPkg.Name = "\"" + original.Name + "\"";
            clonedPkg.AuthenticationID = original.AuthenticationID;
            foreach (PackageMethod method in original.Methods)
                clonedPkg.Methods.Add(OracleUILHelper.CloneMethod(m_connCtx, clonedPkg, method));
            return clonedPkg;
        }

        /// <summary>
        /// Clone a package body.
        /// </summary>
        /// <param name="original">Original package body.</param>
        internal PackageBody ClonePackageBody(PackageBody original)
        {
            // Copy the package body header
            PackageBody clonedPkgBody = new PackageBody(m_connCtx.OmoSchema);
            // Mirrors ClonePackage's quoting rules for the body; only owner and name are copied,
            // since a body carries no method list here.
            if (OracleUILHelper.PreserveCase(m_connCtx))
                clonedPkgBody.OwnerSchemaName = original.OwnerSchemaName;
            else
                clonedPkgBody.OwnerSchemaName = "\"" + original.OwnerSchemaName + "\"";
            clonedPkgBody.Name = "\"" + original.Name + "\"";
            // Fields of the original body not copied above do not reach the clone.
            return clonedPkgBody;
        }

        /// <summary>
        /// Help to create new Oracle package.
        /// </summary>
        internal void CreateNewPackage()
        {
            // Any exception is logged to the activity log and swallowed, so afterwards m_package
            // may be null or only partly initialized.
            try
            {
                m_package = new Package(m_connCtx.OmoSchema);
                // A name not yet used for a PACKAGE in the owner schema on this connection, so a
                // new package does not clash by default.
                m_package.Name = GetUniquePackageName();
                // Owner schema is stored already double-quoted, unlike the bare value
                // OwnerSchemaName falls back to before a package exists.
                m_package.OwnerSchemaName = "\"" + m_connCtx.OwnerSchemaName + "\"";
            }
            catch (Exception exCreateNewPkg)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILPackageDialog.CreateNewPackage", "Exception when creating a new package",
                    0, exCreateNewPkg);
            }
        }
        
        /// <summary>
        /// Help to create new Oracle package body.
        /// </summary>
        internal void CreateNewPackageBody(string pkgBodyName)
        {
            // As in CreateNewPackage, failures are only logged, and the name is used exactly as
            // the caller passes it.
            try
            {
                m_packageBody = new PackageBody(m_connCtx.OmoSchema);
                m_packageBody.Name = pkgBodyName;
                m_packageBody.OwnerSchemaName = "\"" + m_connCtx.OwnerSchemaName + "\"";
            }
            catch (Exception exCreateNewPkgBody)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILPackageDialog.CreateNewPackageBody", 
                    string.Format("Exception when creating a new package body for package: {0}", pkgBodyName), 
                    0, exCreateNewPkgBody);
            }
        }

        /// <summary>
        /// Create a new method dialog.
        /// </summary>
        /// <param name="pkgMethod">OMO Package Method. If null is specified, a new method dialog is being created (for a new package method);
        /// otherwise method dialog will be created for editing an existing method in the package. </param>
        /// <returns>A new method dialog.</returns>
        internal OracleUILMethodDialog CreateNewOracleUILMethodDialog(PackageMethod pkgMethod)
        {
            // A null method opens the dialog in add mode for the current package; otherwise the
            // given method is opened for editing.
            if(pkgMethod == null)
                return new OracleUILMethodDialog(m_connCtx, m_package);
            return new OracleUILMethodDialog(m_connCtx, m_package, pkgMethod);
        }

        #endregion // #regionInternal Methods

        #region Private Methods

        private string GetUniquePackageName()
        {
            // Search position starts at 1; the helper's updated position comes back through pos
            // but is not used after the call.
            int pos = 1;
            return OracleUILHelper.GetUniqueObjectName("PACKAGE", m_connCtx.OwnerSchemaName, m_connCtx.UILConn, pos, out pos);
        }

        #endregion // #regionPrivate methods

        /// <summary>
        /// Create a Package object in the database.
        /// In case it already exists, the user is asked whether to replace it.
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        internal bool CreatePackageInDB(bool bCreatePackageBody)
        {
            // Requires m_package to be set, because it is dereferenced at once. Returns true when
            // the specification is created or replaced, even with compile errors, and false on
            // cancel or when an OmoException ends the attempt.
            bool bForReplacing = false;
            bool bResult = false;
            string[] errorStrs = null;

            string pkgName = m_package.OwnerSchemaName + OracleUIConstants.DOT + m_package.Name;
            // A specification with no methods needs explicit confirmation; choosing Cancel returns
            // false before anything is sent or written to the output pane.
            if (m_package.Methods == null || m_package.Methods.Count <= 0)
            {   // prompt the user and confirm if they really want to create a package that has not methods
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, "OracleUILMethodDialog.CreatePackageInDB", 
                    string.Format("Package {0} has no methods. Press OK to continue with creating the package in the database.", pkgName + OracleUIConstants.AT + m_connCtx.UILConn.Name), 0x0);
                OracleVSGMsgBoxBtn pressed = OracleUILGlobal.VSGPkg.ShowMessageBox(
                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgConfirmPkgWithNoMethods), OracleSVCRes.GetString(OracleRESStr.NodeTypePkg), pkgName),
                    string.Empty, 0, OracleVSGMsgBoxBtns.OkCancel, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                if (pressed.DialogResult == DialogResult.Cancel)
                    return false;
            }

            // The quoted clone is what gets sent, and the display name is rebuilt from it so
            // messages match the submitted object.
            Package pkg = ClonePackage(m_package);            
            pkgName = pkg.OwnerSchemaName + OracleUIConstants.DOT + pkg.Name;
            try
            {
                OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(
                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreating), OracleSVCRes.GetString(OracleRESStr.NodeTypePkg), pkgName));
                // A false result here means the statement ran but the package compiled with
                // errors, handled in the else branch; a failed statement raises OmoException
                // instead.
                bResult = pkg.Create(true, OracleUILConn.AppendSchemaName);
                if (bResult)
                {
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string
                        .Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));

                    // Order matters: initialize, optionally create the body, then refresh, so the
                    // Errors collection survives. Body creation still sees the pre-clone
                    // m_package, because the clone is stored only afterwards.
                    pkg.Initialize();

                    // try to create package body (and do not display OmoException in the output window)
                    if (bCreatePackageBody)
                        CreatePackageBodyInDB();
                    else
                        m_packageBody = null;

                    // must refresh the package after all otherwise the Errors collection will be lost
                    pkg.Refresh();
                    m_package = pkg;
                    OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                }
                else
                {   // display compilation error message in the output window plus in Error List
                    // GetCompileErrors yields two strings; both are echoed to the output pane and
                    // joined with a newline for the log and message box.
                    errorStrs = OracleUILHelper.GetCompileErrors(pkg.Errors);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(errorStrs[0]);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(errorStrs[1]);

                    // "schema.name@connection" text identifying the object in messages.
                    string info1 = (new StringBuilder(256))
                        .Append(pkgName)
                        .Append(OracleUIConstants.AT)
                        .Append(m_connCtx.UILConn.Name)
                        .ToString();
                    string info2 = (new StringBuilder(256))
                        .Append(errorStrs[0])
                        .Append("\n")
                        .Append(errorStrs[1])
                        .ToString();
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUILMethodDialog.CreatePackageInDB", 
                        string.Format("Package {0} created in database with errors {1}", info1, info2), 0x0);
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreatedWithErrors), OracleSVCRes.GetString(OracleRESStr.NodeTypePkg), info1), 
                        info2, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);

                    // try to create package body (and do not display OmoException in the output window)
                    if (bCreatePackageBody)
                        CreatePackageBodyInDB();
                    else
                        m_packageBody = null;

                    // Even with compile errors the package exists in the database, so the clone is
                    // stored and the method reports success.
                    m_package = pkg;
                    pkg.Initialize();
                    pkg.Refresh();
                }
                // Reached for both a clean create and a create with compile errors.
                return true;
            }
            catch (OmoException omoEx)
            {
                // Only OmoException is caught; other exception types propagate to the caller with
                // the output pane header left open.
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(omoEx.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILPackageDialog.CreatePackageInDB", 
                    string.Format("Exception when creating package object {0} in the database", pkgName), 0x00, omoEx);

                // Check the error code
                // If ORA-00955, the name is already used by an existing object
                // Then ask the user if he really wants to replace it with the new package
                if (955 == omoEx.ErrorCode)
                {
                    if (m_connCtx.UILConn.OmoConn.CheckObjectExistanceInDB((pkg as OmoObject).OwnerSchemaName, (pkg as OmoObject).Name, SchemaObjectType.Package))
                    {
                        // Yes/No prompt that defaults to No, so replacing needs a deliberate
                        // choice.
                        OracleVSGMsgBoxBtn pressed = OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.DialogCaptionNewPackage),
                            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgPromptForReplacing), OracleSVCRes.GetString(OracleRESStr.NodeTypePkg), pkgName),
                            0, OracleVSGMsgBoxBtns.YesNo, OracleVSGMsgBoxBtn.No, OracleVSGMsgBoxIcon.NoIcon);
                        if (pressed.DialogResult == DialogResult.Yes)
                            bForReplacing = true;
                        else
                            bForReplacing = false;
                    }
                    else
                    {
                        OracleUILGlobal.VSGPkg.ShowMessageBox(
                            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreatingError), pkgName, OracleSVCRes.GetString(OracleRESStr.NodeTypePkg) + OracleUIConstants.AT + m_connCtx.UILConn.Name),
                            omoEx.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                        bForReplacing = false;
                    }
                }
                else
                {
                    // Every other Oracle error is shown once, and bForReplacing stays false.
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreatingError), pkgName, OracleSVCRes.GetString(OracleRESStr.NodeTypePkg) + OracleUIConstants.AT + m_connCtx.UILConn.Name),
                        omoEx.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                }
            }


            // Unless replacement was confirmed, the output section is closed and false is
            // returned.
            if (false == bForReplacing)
            {   // print footer if not
                OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                return false;
            }

            // else case:
            // replace the existing package
            try
            {
                OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(
                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgReplacing), OracleSVCRes.GetString(OracleRESStr.NodeTypePkg), pkgName));
                // Second attempt with CREATE OR REPLACE, using the same clone and schema-prefix
                // choice as the first attempt.
                bResult = pkg.CreateOrReplace(true, OracleUILConn.AppendSchemaName);
                if (bResult)
                {
                    // Same order as the create path: initialize, optional body, refresh, then
                    // store the clone.
                    pkg.Initialize();

                    // Try to create package body (and do not display OmoException in the output window)
                    if (bCreatePackageBody)
                        CreatePackageBodyInDB();
                    else
                        m_packageBody = null;

                    // must refresh the package after all otherwise the Errors collection will be lost
                    pkg.Refresh();
                    m_package = pkg;

                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                        string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));                        
                    OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                }
                else
                {   // display compilation errors
                    // Replacement ran but compiled with errors; the errors are reported, the clone
                    // is still stored, and true is returned below.
                    errorStrs = OracleUILHelper.GetCompileErrors(pkg.Errors);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(errorStrs[0]);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(errorStrs[1]);

                    string info = new StringBuilder(256)
                        .Append(errorStrs[0])
                        .Append("\n")
                        .Append(errorStrs[1])
                        .ToString();

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUILPackageDialog.CreatePackageInDB", 
                        string.Format("Errors when replacing package object {0} in the database, {1}", pkgName, info), 0x00);
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        string.Format(OracleSVCRes.GetString(OracleRESStr.MsgReplacingError), pkgName, OracleSVCRes.GetString(OracleRESStr.NodeTypePkg) + OracleUIConstants.AT + m_connCtx.UILConn.Name),
                        info, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);

                    // Try to create package body (and do not display OmoException in the output window)
                    if (bCreatePackageBody)
                        CreatePackageBodyInDB();
                    else
                        m_packageBody = null;

                    // Keeps the replaced package as current so later edits and previews work on
                    // what is now in the database.
                    m_package = pkg;
                    pkg.Initialize();
                    pkg.Refresh();
                }
                return true;
            }
            catch (OmoException omoEx)
            {
                // A replace that throws is reported, and execution falls through to close the
                // output section and return false.
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));                    
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(omoEx.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILPackageDialog.CreatePackageInDB", 
                    string.Format("Exception when replacing package object {0} in the database", pkgName), 
                    0, omoEx);
                OracleUILGlobal.VSGPkg.ShowMessageBox(
                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgReplacingError), pkgName, OracleSVCRes.GetString(OracleRESStr.NodeTypePkg) + OracleUIConstants.AT + m_connCtx.UILConn.Name),
                    omoEx.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }

            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
            return false;
        }

        /// <summary>
        /// Create a Package Body object in the database.
        /// Use this method after CreatePackageInDB().
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        internal bool CreatePackageBodyInDB()
        {
            // Requires m_packageBody, which is cloned at once, and uses m_package as the
            // specification for the body DDL. CreatePackageInDB ignores the return value.
            bool bForReplacing = false;
            bool bResult = false;
            string[] errorStrs = null;

            // The body is cloned with the same quoting rules as the package, and the display name
            // comes from the clone.
            PackageBody pkgBody = ClonePackageBody(m_packageBody);
            string pkgBodyName = pkgBody.OwnerSchemaName + OracleUIConstants.DOT + pkgBody.Name;
            try
            {
                OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(
                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreating), OracleSVCRes.GetString(OracleRESStr.NodeTypePkgBody), pkgBodyName));
                // As with the package, false means created with compile errors, while a failed
                // statement raises OmoException.
                bResult = pkgBody.Create(m_package, OracleUILConn.AppendSchemaName);
                if (bResult)
                {
                    // Initialize then Refresh before storing, so m_packageBody reflects the
                    // compiled database state.
                    pkgBody.Initialize();
                    pkgBody.Refresh();
                    m_packageBody = pkgBody;

                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string
                        .Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
                    OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                }
                else
                {   // display compilation error message in the output window plus in Error List
                    // Errors are formatted from the body's own Errors collection and shown in the
                    // output pane and a message box.
                    errorStrs = OracleUILHelper.GetCompileErrors(pkgBody.Errors);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(errorStrs[0]);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(errorStrs[1]);

                    string info1 = (new StringBuilder(256)).Append(pkgBodyName).Append(OracleUIConstants.AT).Append(m_connCtx.UILConn.Name).ToString();
                    string info2 = (new StringBuilder(256))
                        .Append(errorStrs[0])
                        .Append("\n")
                        .Append(errorStrs[1])
                        .ToString();
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUILMethodDialog.CreatePackageBodyInDB", 
                        string.Format("Package body {0} created in database with errors {1}", info1, info2), 0x0);
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreatedWithErrors), OracleSVCRes.GetString(OracleRESStr.NodeTypePkgBody), info1), 
                        info2, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                    // A body with compile errors still exists in the database, so it becomes
                    // current and the method returns true below.
                    m_packageBody = pkgBody;
                    pkgBody.Initialize();
                    pkgBody.Refresh();
                }
                return true;
            }
            catch (OmoException omoEx)
            {
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(omoEx.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILPackageDialog.CreatePackageBodyInDB",
                    string.Format("Exception when creating package body for package object {0} in the database", pkgBodyName), 0x00, omoEx);

                // Check the error code
                // If ORA-00955, the name is already used by an existing object
                // Then ask the user if he really wants to replace it with the new package/package body
                if (955 == omoEx.ErrorCode)
                {
                    if (m_connCtx.UILConn.OmoConn.CheckObjectExistanceInDB((pkgBody as OmoObject).OwnerSchemaName, (pkgBody as OmoObject).Name, SchemaObjectType.PackageBody))
                    {
                        OracleVSGMsgBoxBtn pressed = OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.DialogCaptionNewPackage),
                            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgPromptForReplacing), OracleSVCRes.GetString(OracleRESStr.NodeTypePkgBody), pkgBodyName),
                            0, OracleVSGMsgBoxBtns.YesNo, OracleVSGMsgBoxBtn.No, OracleVSGMsgBoxIcon.NoIcon);
                        if (pressed.DialogResult == DialogResult.Yes)
                            bForReplacing = true;
                        else
                            bForReplacing = false;
                    }
                    else
                    {
                        OracleUILGlobal.VSGPkg.ShowMessageBox(
                            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreatingError), pkgBodyName, OracleSVCRes.GetString(OracleRESStr.NodeTypePkgBody) + OracleUIConstants.AT + m_connCtx.UILConn.Name),
                            omoEx.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                        bForReplacing = false;
                    }
                }
                else
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreatingError), pkgBodyName, OracleSVCRes.GetString(OracleRESStr.NodeTypePkgBody) + OracleUIConstants.AT + m_connCtx.UILConn.Name),
                        omoEx.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                }
            }

            // Without confirmed replacement, the method closes the output section and returns
            // false.
            if (false == bForReplacing)
            {   // print footer if not
                OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                return false;
            }

            // else case:
            // replace the existing package body
            try
            {
                OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(
                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgReplacing), OracleSVCRes.GetString(OracleRESStr.NodeTypePkgBody), pkgBodyName));
                // Replaces the body, again built against the current m_package specification.
                bResult = pkgBody.CreateOrReplace(m_package, OracleUILConn.AppendSchemaName);
                if (bResult)
                {
                    pkgBody.Initialize();
                    pkgBody.Refresh();
                    m_packageBody = pkgBody;

                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string
                        .Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
                    OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                }
                else
                {   // display compilation error message in the output window 
                    errorStrs = OracleUILHelper.GetCompileErrors(pkgBody.Errors);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(errorStrs[0]);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(errorStrs[1]);

                    string info = new StringBuilder(256)
                        .Append(errorStrs[0])
                        .Append("\n")
                        .Append(errorStrs[1])
                        .ToString();

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUILPackageDialog.CreatePackageBodyInDB", 
                        string.Format("Error when replacing package body for package object {0} in the database: {1}", pkgBodyName, info), 0x00);
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        string.Format(OracleSVCRes.GetString(OracleRESStr.MsgReplacingError), pkgBodyName, OracleSVCRes.GetString(OracleRESStr.NodeTypePkgBody) + OracleUIConstants.AT + m_connCtx.UILConn.Name),
                        info, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                    m_packageBody = pkgBody;
                    pkgBody.Initialize();
                    pkgBody.Refresh();
                    // Unlike the package replace path, a body replaced with compile errors returns
                    // false, although the body is stored.
                    return false;
                }
                return true;
            }
            catch (OmoException omoEx)
            {
                // An exception during replacement is reported, then execution falls through to the
                // closing footer and false.
                OracleSVCDbg.WriteLine(omoEx);
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));                    
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(omoEx.Message);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILPackageDialog.CreatePackageBodyInDB", 
                    string.Format("Exception when replacing package body for package object {0} in the database", pkgBodyName), 
                    0, omoEx);
                OracleUILGlobal.VSGPkg.ShowMessageBox(
                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgReplacingError), pkgBodyName, OracleSVCRes.GetString(OracleRESStr.NodeTypePkgBody) + OracleUIConstants.AT + m_connCtx.UILConn.Name), 
                    omoEx.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
            
            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
            return false;
        }

        /// <summary>
        /// Overridden to be able to cancel the database operation.
        /// </summary>
        /// <param name="result"></param>
        protected override void PostRun(DialogResult result)
        {
            // Indicate if the creation of the package has been cancelled or not
            if (m_uivPackageDlg.DialogResult != System.Windows.Forms.DialogResult.OK)
                SetCancelled(true);
        }

        /// <summary>
        /// Display sql in preview sql dialog.
        /// </summary>
        internal void DisplayPreviewSqlDialog(bool bIncludePkgBody)
        {
            // Builds a script of the specification and, if requested, the body, then shows it in
            // the preview dialog.
            StringBuilder strBldr = null;
            try
            {
                strBldr = new StringBuilder(1024);
                // Newlines become CRLF for display, and each statement ends with a "/" line, the
                // SQL*Plus terminator for PL/SQL units.
                strBldr.Append(GetPackageCreateSQL().Replace("\n", "\r\n")); 
                strBldr.Append("\r\n/\r\n");
                if (bIncludePkgBody)
                {
                    // Without a body, GetPackageBodyCreateSQL returns an empty string, but a "/"
                    // separator is still appended.
                    strBldr.Append(GetPackageBodyCreateSQL().Replace("\n", "\r\n")); 
                    strBldr.Append("\r\n/\r\n");
                }

                // The preview is labelled with the current package name and owner schema and
                // opened modally through Run.
                OracleUILPreviewSqlDialog previewDlg = new OracleUILPreviewSqlDialog(strBldr, this.PackageName, this.OwnerSchemaName, OracleUILObjectType.Package, m_connCtx);
                previewDlg.Run();
            }
            catch(Exception exDisplayPreviewSql)
            {
                // Exceptions are only logged; the preview simply does not appear, and nothing is
                // reported to the caller.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILPackageDialog.DisplayPreviewSqlDialog", 
                    string.Format("Exception when displaying preview sql dialog from package dialog for package object {0}.{1}", this.OmoPackage.OwnerSchemaName,
                    this.OmoPackage.Name), 0, exDisplayPreviewSql);
            }
        }
    }
}
