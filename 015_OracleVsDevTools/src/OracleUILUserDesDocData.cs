using System ;
using System.Data ;
using Microsoft.Win32 ;
using System.Text ;
using System.Collections ;

using Oracle.Management.Omo ;
using Oracle.VsDevTools.DDEX_Interface ;

namespace Oracle.VsDevTools {
    /// <summary>
    /// User Designer Doc Data
    /// </summary>
    internal class OracleUILUserDesDocData : OracleUILDocDataBase {
        // 1st DataTable
        public const string DTBASICPROPS            = "BasicProps" ;
        // 2nd DataTable
        public const string DTTABLESPACES           = "Tablespaces" ;

        public const string USERCREATE              = "Create" ;
        public const string USERNAME                = "UserName" ;
        public const string USERPROFILE             = "UserProfile" ;
        public const string USERAUTHENTICATION      = "AuthType" ;
        public const string USERPWD                 = "UserPwd" ;
        public const string USERPWDCONFIRM          = "ConfirmPwd" ;
        public const string USERPWDEXPIRE           = "ExpirePwd" ;
        public const string USERLOCKAC              = "LockAccount" ;
        public const string USERGLOBALNAME          = "GlobalName" ;

        public const string TBSPNAME                = "Tablespace" ;
        public const string TBSPDEFAULT             = "Default" ;
        public const string TBSPTEMP                = "Temporary" ;
        public const string TBSPQUOTA               = "Quota" ;
        public const string TBSPUNIT                = "Unit" ;

        public const string s_strNone               = "NONE" ;
        public const string s_strUnlimited          = "UNLIMITED" ;
        public const string s_strKBytes             = "KB" ;
        public const string s_strMBytes             = "MB" ;
        public const string s_strDefault            = "\"DEFAULT\"" ;

        public const int s_tablespaceColIndex = 0 ;
        public const int s_defaultColIndex = 1 ;
        public const int s_tempColIndex = 2 ;
        public const int s_quotaColIndex = 3 ;
        public const int s_unitColIndex = 4 ;

        private const string m_strBaseName = "USER" ;
        internal const string TypeIDForDoc = "User" ;
        // Private Members
        // Where all the attributes will be stored.
        private DataSet m_dsUserProps ;

        // Constructor.
        internal OracleUILUserDesDocData ( OracleUILConnCtx connCtx,
                                                string userName,
                                                bool bCreateNew )
            : base ( connCtx ) {
            // The designer state is held in this DataSet: one row in BasicProps and one row per
            // tablespace in Tablespaces. All other code reads and writes Rows[0] of BasicProps, so
            // that single row must always exist.
            m_dsUserProps = new DataSet ();

            // Prepare BasicProps Datable.
            System.Data.DataTable dt = m_dsUserProps.Tables.Add ( DTBASICPROPS ) ;
            // Add columns.
            dt.Columns.Add ( USERCREATE, typeof(bool) ) ;
            dt.Columns.Add ( USERNAME, typeof(string) ) ;
            dt.Columns.Add ( USERPROFILE, typeof(string) ) ;
            dt.Columns.Add ( USERAUTHENTICATION, typeof(Oracle.Management.Omo.AuthenticationType) ) ;
            dt.Columns.Add ( USERPWD, typeof(string) ) ;
            dt.Columns.Add ( USERPWDCONFIRM, typeof(string) ) ;
            dt.Columns.Add ( USERPWDEXPIRE, typeof(bool) ) ;
            dt.Columns.Add ( USERLOCKAC, typeof(bool) ) ;
            dt.Columns.Add ( USERGLOBALNAME, typeof(string) ) ;
            // Tablespaces DataTable
            System.Data.DataTable dtTs = m_dsUserProps.Tables.Add ( DTTABLESPACES ) ;
            DataColumn dc = dtTs.Columns.Add ( TBSPNAME, typeof(string) ) ;
            // Tablespace rows are rebuilt from the database list on every load, so the name is the
            // row's identity and the grid must not change it.
            dc.ReadOnly = true ;        // Do not allow Tablespace name to be edited
            // Tablespaces Default
            dc = dtTs.Columns.Add ( TBSPDEFAULT, typeof(bool) ) ;
            dc.DefaultValue = false ;
            // Tablespaces Temporary
            dc = dtTs.Columns.Add ( TBSPTEMP, typeof(bool) ) ;
            dc.DefaultValue = false ;
            // Tablespaces Quota
            dc = dtTs.Columns.Add ( TBSPQUOTA, typeof(string) ) ;
            // NONE and an empty string both mean no quota. On save, either one removes any
            // existing quota entry for the tablespace.
            dc.DefaultValue = s_strNone ;
            // Tablespaces Unit
            dc = dtTs.Columns.Add ( TBSPUNIT, typeof(string) ) ;
            // The unit is never read back from the database, so loaded rows always show KB. A
            // quota loaded in MB therefore appears as KB until the user changes the unit.
            dc.DefaultValue = s_strKBytes ;

            // Create property record.
            DataRow dr = dt.Rows.Add ();
            // This flag is what IsNew reads. OnSave clears it only after Create succeeds, so later
            // saves alter the user instead of creating it again.
            dr[USERCREATE] = bCreateNew ;
            // Create empty Tablespace records
            dtTs.Rows.Add () ;

            // Edit
            User omoUser ;
            if ( !bCreateNew ) {
                // The user collection is keyed by the quoted name. An unquoted lookup of an
                // existing user would not find the cached object.
                omoUser = m_connCtx.GetUsers(false)[Utils.AddQuotes(userName)] ;
            } else {
                omoUser = new Oracle.Management.Omo.User ( connCtx.UILConn.OmoConn) ;
                omoUser.Name = userName;
            }
            // This fills BasicProps and clears and rebuilds the tablespace rows, so the
            // placeholder row added above does not survive. It also accepts changes, so the loaded
            // values become the Original row version that later lookups by name rely on.
            CopyPropertiesFromOmoObjToDataTable ( omoUser ) ;
            // Update Id and Caption
            UpdateId () ;
            // The caption uses the same name as the id, so it must be set after UpdateId.
            UpdateCaption () ;
            HelpKeywords = new string[] { "Oracle.ODT.VSDevTools.User_Designer" };
        }

        //
        // Public properties
        //
        #region

        /// <summary>
        /// Implements IVsPersistDocData.IsNew Property.
        /// Returns whether a file should be saved under a new name or not.
        /// </summary>
        public override bool IsNew {
            get {
                // This is an unboxing cast, so USERCREATE must never be DBNull. The constructor
                // always sets it.
                bool bNew = (bool)m_dsUserProps.Tables[DTBASICPROPS].Rows[0][USERCREATE] ;
                return bNew;
            }
        }

        /// <summary>
        /// Returns the DataSet filled with all the properties fields.
        /// </summary>
        internal DataSet DataSet {
            get {
                return m_dsUserProps ;
            }
        }

        public override OracleUILObjectType ObjectType
        {
            get { return OracleUILObjectType.User; }
        }

        #endregion

        //
        // User designer specific properties (for programming ease)
        //
        #region

        /// <summary>
        /// Wrapper for UserName as stored in the DataSet
        /// </summary>
        internal string UserName
        {
            get {
                // The stored name may be quoted for display. This returns the bare name, which is
                // what the document id and caption use.
                return OracleUILHelper.RemoveQuotes((string)DataSet.Tables[DTBASICPROPS].Rows[0][USERNAME]) ;
            }

            set {
                DataSet.Tables[DTBASICPROPS].Rows[0][USERNAME] = value ;
            }
        }

        #endregion

        //
        // Private Methods
        //

        /// <summary>
        /// Sets editing values in a User object.
        /// </summary>
        /// <param name="userObj"></param>
        private void CopyPropertiesFromDataTableToOmoObject ( User userObj ) {
            // BasicProps DataTable
            DataTable dtBasicProps = m_dsUserProps.Tables[DTBASICPROPS] ;

            // Set name
            if ( userObj.State != ObjectState.InDatabase )    // Cannot rename in Alter statement
                userObj.Name = (string)dtBasicProps.Rows[0][USERNAME] ;

            // An empty profile leaves the object's current profile unchanged instead of clearing
            // it.
            if ( !string.IsNullOrEmpty ( (string)dtBasicProps.Rows[0][USERPROFILE] ) ) {
                userObj.Profile = (string)dtBasicProps.Rows[0][USERPROFILE] ;
            }
            userObj.AuthenticationType =
                (Oracle.Management.Omo.AuthenticationType)dtBasicProps.Rows[0][USERAUTHENTICATION] ;
            // Local user password ?
            if ( userObj.AuthenticationType
                        == Oracle.Management.Omo.AuthenticationType.Password ) {
                // The password and expiry are copied only for local authentication. For any other
                // type they stay at whatever the object already holds.
                userObj.Password = (string)dtBasicProps.Rows[0][USERPWD] ;
                // After a load the password fields are always empty, so this copies the empty
                // value that the load put in USERPWD.
                userObj.PasswordExpire = (bool)dtBasicProps.Rows[0][USERPWDEXPIRE] ;
            } else if ( userObj.AuthenticationType
                            == Oracle.Management.Omo.AuthenticationType.Global ) {
                userObj.GlobalName = (string)dtBasicProps.Rows[0][USERGLOBALNAME] ;
            }
            // Lock account
            userObj.LockAccount = ( bool ) ( dtBasicProps.Rows[0][USERLOCKAC] )
                                            ? LockAccount.Yes 
                                            : LockAccount.No ;

            // Tablespaces DataTable
            DataTable dtTs = m_dsUserProps.Tables[DTTABLESPACES] ;
            string tsName ;
            string tsQuota ;
            string tsUnit ;
            TableSpaceQuotaDetails tsQuotaDetails = null ;
            // If several rows are flagged Default or Temporary, the last flagged row in table
            // order wins.
            foreach ( DataRow dr in dtTs.Rows ) {
                tsName = dr[s_tablespaceColIndex] as string ;
                // Default
                if ( (bool)dr[s_defaultColIndex] ) {
                    userObj.DefaultTableSpace = tsName ;
                }
                // Temp
                if ( (bool)dr[s_tempColIndex] ) {
                    userObj.TemporaryTableSpace = tsName ;
                }
                // Quota
                tsQuota = dr[s_quotaColIndex] as string ;
                tsQuotaDetails = userObj.TableSpaceQuotaDetailsColl[tsName] ;
                // Any quota other than NONE, an empty string or UNLIMITED must parse as a decimal.
                // Text such as "10M" makes Convert throw, and callers report that as a save or SQL
                // error.
                if ( tsQuota.Length > 0 && !tsQuota.Equals ( s_strNone ) ) {
                    if ( tsQuotaDetails == null ) {
                        tsQuotaDetails =
                            new TableSpaceQuotaDetails ( tsName ) ;
                        // A quota entry is created only when a row first gets a real quota. Rows
                        // without one add nothing to the statement.
                        userObj.TableSpaceQuotaDetailsColl.Add ( tsQuotaDetails ) ;
                    }
                    if ( tsQuota.Equals ( s_strUnlimited ) ) {
                        tsQuotaDetails.Unlimited = true ;
                    } else {
                        tsQuotaDetails.MaxBytes =
                            System.Convert.ToDecimal ( tsQuota ) ;
                        tsUnit = dr[s_unitColIndex] as string ;
                        // Any unit other than exactly "KB" is treated as MB. For example, "kb"
                        // gives MB.
                        tsQuotaDetails.MemoryUnit =
                            tsUnit.Equals ( s_strKBytes ) ? MemoryUnit.KiloBytes
                                                          : MemoryUnit.MegaBytes ;
                    }
                } else if ( tsQuotaDetails != null ) {
                    // Setting the quota back to NONE or empty drops an existing entry, so the
                    // generated SQL no longer grants a quota on that tablespace.
                    userObj.TableSpaceQuotaDetailsColl.Remove ( tsQuotaDetails ) ;
                }
            }
        }

        /// <summary>
        /// Reads database values into a User Object.
        /// </summary>
        /// <param name="userObj"></param>
        private void CopyPropertiesFromOmoObjToDataTable ( User userObj ) {
            // BasicProps Datatable
            DataTable dtBasicProps = m_dsUserProps.Tables[DTBASICPROPS];
            // Set it up.
            DataRow row = dtBasicProps.Rows[0];
            // The formatted identifier is stored as the name. Its Original version is later used
            // directly as the key into the user collection.
            row[USERNAME] = OracleUIVHelper.FormatIdentifier ( userObj.Name ) ;
            row[USERPROFILE] = string.IsNullOrEmpty ( userObj.Profile )
                            ? string.Empty
                            : OracleUIVHelper.FormatIdentifier ( userObj.Profile ) ;
            row[USERAUTHENTICATION] = userObj.AuthenticationType ;
            // Passwords are never read back from the database. Both fields start empty after every
            // load or refresh.
            row[USERPWD] = string.Empty ;
            row[USERPWDCONFIRM] = string.Empty ;
            row[USERPWDEXPIRE] = userObj.PasswordExpire ;
            row[USERLOCKAC] = ( userObj.LockAccount == LockAccount.Yes ) ;
            row[USERGLOBALNAME] = userObj.GlobalName;

            // Accepts all the changes made to this table since it was loaded, 
            // or since the last time AcceptChanges was called.
            dtBasicProps.AcceptChanges();   // Force any edits to become non-dirty            

            // Tablespaces Datatable
            TableSpaceCollection tsColl = m_connCtx.UILConn.OmoConn.GetTableSpaces ( false ) ;
            string tsName ;
            TableSpaceQuotaDetails tsqdTemp ;
            DataTable dtTablespaces = m_dsUserProps.Tables[DTTABLESPACES];
            DataRow drTemp;
            // This suspends notifications and constraint checks while the whole table is cleared
            // and refilled. The table is only consistent again after EndLoadData.
            dtTablespaces.BeginLoadData () ;
            dtTablespaces.Clear () ;
            foreach ( TableSpace ts in tsColl ) {
                tsName = ts.Name ;
                drTemp = dtTablespaces.NewRow () ;
                drTemp[0] = tsName ;

                // For a new user every row keeps its column defaults: not default, not temporary,
                // quota NONE, unit KB.
                if ( !IsNew ) {
                    // Tablespace default
                    if ( userObj.DefaultTableSpace.Equals ( tsName ) ) {
                        drTemp[1] = true ;
                    }
                    // Tablespace temp
                    if ( userObj.TemporaryTableSpace.Equals ( tsName ) ) {
                        drTemp[2] = true ;
                    }
                    // Quota
                    // Set the value only if the current ts has quota details
                    tsqdTemp = userObj.TableSpaceQuotaDetailsColl[tsName] ;
                    if ( tsqdTemp != null ) {
                        // MaxBytes is written as a plain number. Because the unit column keeps KB,
                        // that number is later read back as KB on save.
                        drTemp[3] = tsqdTemp.Unlimited
                                    ? s_strUnlimited
                                    : tsqdTemp.MaxBytes.ToString () ;
                    }
                }

                dtTablespaces.Rows.Add ( drTemp ) ;
            }
            dtTablespaces.EndLoadData () ;

            // Accepts all the changes made to this table since it was loaded, 
            // or since the last time AcceptChanges was called.
            dtTablespaces.AcceptChanges();   // Force any edits to become non-dirty
            // After both tables are accepted, edits made in the grid are the only changes pending
            // against the loaded values.
            row.AcceptChanges () ;
        }

        /// <summary>
        /// Updates the id property.
        /// </summary>
        private void UpdateId ( ) {
            string userName = UserName ;
            // Users are not owned by a schema, so the owner part of the id is always empty.
            string ownerSchemaName = string.Empty ;
            // The id combines the name, the type and the connection. A rename therefore changes
            // the id, which is why OnSave calls this again after a successful save.
            this.Id = GetDocId ( userName,
                                 ownerSchemaName,
                                 TypeIDForDoc,
                                 m_connCtx.UILConn.Id ) ;
            // Update internal fields.
            m_objectNameUsedInIDCaption = userName ;
            m_ownerSchemaNameUsedInIDCaption = ownerSchemaName ;
        }

        /// <summary>
        /// updates the Caption property, which is the title bar text of the document.
        /// </summary>
        private void UpdateCaption ( ) {
            string userName = UserName ;
            this.Caption =
                string.Format ( "ORACLE://{0}/{1}/{2}",
                                m_connCtx.UILConn.Name,
                                OracleSVCRes.GetString(OracleRESStr.NodeTypeUser),
                                userName ) ;
        }

        /// <summary>
        /// Gets the list of profiles from db
        /// </summary>
        /// <returns></returns>
        internal ProfileCollection GetProfiles () {
            return m_connCtx.UILConn.OmoConn.GetProfiles ( false ) ;
        }

        //
        // Core process for OnSave, OnRefresh
        // User-level customization ends here
        //

        #region CoreProcess

        /// <summary>
        /// Main method to Save Doc Changes.
        /// </summary>
        /// <param name="eventArgs"></param>
        protected override void OnSave ( OracleUILDocDataSaveEventArgs eventArgs ) {
            if ( eventArgs.Cancel ) {
                return ;                        // User Cancelled.
            }

            // Log Entry
            string strHeader = "OracleUILUserDesDocData.OnSave" ;
            OracleUILGlobal.WriteToVsActivityLog (
                OracleVSTraceMsgType.METHOD_ENTRY,
                strHeader,
                string.Format ( "Begin saving changes for user designer: {0}", this.Caption ),
                0,
                null ) ;

            // Verify that this Doc Window is not
            // already open in another document window.
            string hwndRetval = string.Empty ;

            string userName = UserName ;
            string ownerSchemaName = string.Empty ;
            // The id is built from the current, possibly renamed, name. Saving is refused when
            // another open designer already holds that id, so two windows cannot share one
            // document id.
            if ( OracleUILHelper.IsDesignerOpen ( GetDocId ( userName, ownerSchemaName, TypeIDForDoc, this.ConnCtx.UILConn.Id ),
                                                  out hwndRetval,
                                                  this ) ) {
                OnSaveError ( eventArgs,
                              new OracleUILDocDataError ( this,
                                                          OracleUILDocDataError.IdGenericError,  // duplicate window
                                                          hwndRetval, null, false, null, false ) ) ;
                return ;                                               // Duplicated window.
            }

            // Connect, if necessary
            try {
                // A failed open ends the save here. It is reported as a fatal connection error and
                // nothing is sent to the database.
                this.ConnCtx.UILConn.Open () ;
            } catch (Exception x) {
                // Logging
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    strHeader,
                    string.Format("Exception Connection Error for user designer: {0}", this.Caption),
                    0,
                    x ) ;

                OnSaveError (
                    eventArgs,
                    new OracleUILDocDataError ( this,
                                                OracleUILDocDataError.IdConnectionError,
                                                string.Format (
                                                    OracleSVCRes.GetString (
                                                        OracleRESStr.MsgErrorSaving ),
                                                    OracleSVCRes.GetString (
                                                        OracleRESStr.MsgConnErrReopenWindow ) ),
                                                null,
                                                false,
                                                x,
                                                false ) ) ;
                return ;
            }
            User userObj;

            //
            // Update database
            //
            try {
                try {              
                    userObj = null;
                    //
                    // Get the managed object from the connection context.
                    // If it does exist, do changes over the object.
                    // If it does not exist, create a new one.
                    //
                    if (!IsNew) {
                        // For a user that already exists, the lookup uses the name as last loaded.
                        // A pending rename is ignored for existing users, because the name is only
                        // copied to new objects.
                        userObj = m_connCtx.GetUsers(false)[(string)m_dsUserProps.Tables[DTBASICPROPS].Rows[0][USERNAME, DataRowVersion.Original]];
                    }
                    if (userObj == null) {
                        userObj = new User(this.ConnCtx.UILConn.OmoConn);
                    } else {
                        // Changes go onto a clone, so a failed Create or Alter leaves the cached
                        // collection object untouched.
                        userObj = (User)userObj.Clone();
                    }
                    // Fill Omos Object with values stored in the DataSet
                    CopyPropertiesFromDataTableToOmoObject(userObj);
                    // Creates or alters the database, depending on the status of the object.
                    if (userObj.State == ObjectState.NotInDatabase) {
                        OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreating),
                                          OracleSVCRes.GetString(OracleRESStr.NodeTypeUser),
                                          userObj.Name));
                        WriteToOutputWindow(userObj.GetCreateSQL());
                        // Finally
                        userObj.Create();

                        // This is cleared only after Create returns. IsNew then reports false, so
                        // the Refresh below reloads the new user from the database.
                        m_dsUserProps.Tables[DTBASICPROPS].Rows[0][USERCREATE] = false ;
                    } else {
                        OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgAltering),
                                          OracleSVCRes.GetString(OracleRESStr.NodeTypeUser),
                                          userObj.Name));
                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(userObj.GetAlterSQL());
                        // Finally
                        userObj.Alter();
                    }
                    OracleUILGlobal.VSGOutputWindowPane
                        .DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
                    // Accepts all changes
                    m_dsUserProps.AcceptChanges();
                    // Trigger refresh
                    this.Refresh(true);
                    //
                    // Only if the save succeeded, update Id and Caption.
                    //
                    UpdateId () ;
                    UpdateCaption () ;
                } catch ( Exception x ) {
                    //
                    // Handles exceptions.
                    //
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
                    // Any failure inside the database steps is shown and cancels the save. The
                    // outer handlers only see exceptions thrown from within this handler.
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(x.Message);

                    // Log an entry to the VSInstance log.
                    OracleUILGlobal.WriteToVsActivityLog(
                        OracleVSTraceMsgType.EXCEPTION,
                        strHeader,
                        string.Format("Exception when saving changes from user designer: {0}", this.Caption),
                        0,
                        x ) ;

                    // Set up message.
                    if ( OracleUILGlobal.UILContext.CanPrompt ) {
                        OracleUILGlobal.VSGPkg.ShowMessageBox(
                            OracleUILGlobal.UILContext.MessageBoxTitle,
                            string.Format ( x.Message ),
                            0,
                            OracleVSGMsgBoxBtns.Ok,
                            OracleVSGMsgBoxBtn.Ok,
                            OracleVSGMsgBoxIcon.Warning ) ;
                    }

                    // Canceling.
                    eventArgs.Cancel = true ;
                }
            } catch ( OracleIntEx x ) {
                OracleSVCDbg.WriteLine ( x ) ;
                //
                // Handles internal exceptions.
                //

                // Log an entry to the VSInstance log.
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    strHeader,
                    string.Format("Exception when saving changes from user designer: {0}", this.Caption),
                    0,
                    x ) ;
            } catch ( System.Exception x ) {
                // The footer is written before rethrowing because the normal footer call below is
                // skipped on this path.
                OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                //
                // Handles non-Vs related exceptions.
                //

                // Log an entry to the VSInstance log.
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    strHeader,
                    string.Format("Exception when saving changes from user designer: {0}", this.Caption),
                    0,
                    x ) ;
                // These are not expected, so rethrow them so
                // that the user can be aware of them.
                throw ;
            } 
            
            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();

            // Log Entry
            OracleUILGlobal.WriteToVsActivityLog(
                OracleVSTraceMsgType.METHOD_EXIT,
                strHeader,
                string.Format("End saving changes for user designer: {0}", this.Caption),
                0,
                null ) ;
        }

        /// <summary>
        /// Refreshes the document from the database object.
        /// </summary>
        /// <param name="eventArgs"></param>
        protected override void OnRefresh ( OracleUILDocDataRefreshEventArgs eventArgs ) {
            try {
                // If not new, refresh
                if (!this.IsNew) {
                    // Refresh database object
                    RefreshDBObject(eventArgs);

                    // The Original version is the name as last loaded, so an unsaved rename in the
                    // grid does not change which user is reloaded.
                    string name = (string)m_dsUserProps.Tables[DTBASICPROPS].Rows[0][USERNAME, DataRowVersion.Original];
                    // This key is the formatted identifier stored at load time, not a value passed
                    // through AddQuotes.
                    User userObj = m_connCtx.GetUsers(false)[name];
                    if (userObj != null) {
                        // Refresh all the properties.
                        CopyPropertiesFromOmoObjToDataTable(userObj);
                    }
                }
            } catch ( Exception x ) {
                OracleSVCDbg.WriteLine ( x ) ;

                string name = (string)m_dsUserProps.Tables[DTBASICPROPS].Rows[0][USERNAME, DataRowVersion.Original];
                //
                // Handles exceptions.
                //

                // Log an entry to the VSInstance log.
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    string.Format("OracleUILUserDesDocData.OnRefresh for user designer: {0}", this.Caption),
                    string.Format("Exception when refreshing user object: {0}", name),
                    0,
                    x ) ;

                // Every refresh failure is reported as a missing object, whatever the actual cause
                // was.
                OnRefreshError(eventArgs, new OracleUILDocDataError(this, OracleUILDocDataError.IdGenericError, x.Message, null, false, x, false)) ;
            }
        }

        #endregion

        //
        // Abstract methods and overrides
        //

        #region AbsMethods

        /// <summary>
        /// Render SQL Statement for save
        /// </summary>
        /// <returns></returns>
        public override StringBuilder OnCreateSqlStmt( out string errorMessage ) {
            errorMessage = string.Empty ;
            StringBuilder sbSql = new StringBuilder ( 1024 ) ;

            try {
                // Create user object with initial values
                string username = (string)m_dsUserProps.Tables[DTBASICPROPS].Rows[0][USERNAME, DataRowVersion.Original];
                User userObj = null;
                //
                // Get the managed object from the connection context.
                // If it does exist, do changes over the object.
                // If it does not exist, create a new one.
                //
                if (!IsNew) {
                    userObj = m_connCtx.GetUsers(false)[username];
                }
                if (userObj == null) {
                    userObj = new User(this.ConnCtx.UILConn.OmoConn);
                } else {
                    // This builds on a clone so that previewing SQL never changes the cached user
                    // object.
                    userObj = (User)userObj.Clone();
                }
                // Fill Omos Object with values stored in the DataSet
                CopyPropertiesFromDataTableToOmoObject(userObj);
                // Creates or alters the database, depending on the status of the object.
                if (userObj.State == ObjectState.InDatabase) {
                    sbSql.Append(userObj.GetAlterSQL());
                } else {
                    sbSql.Append(userObj.GetCreateSQL());
                }

                // Add Delimiter at end
                if ( sbSql.Length > 0 ) {
                    // The terminator is added only when some SQL was produced. An empty result
                    // stays empty.
                    sbSql.Append ( ";" + "\r\n" ) ;
                }
            } catch ( System.Exception x ) {
                // Errors are returned through errorMessage, not thrown. The builder may then be
                // empty.
                errorMessage = x.Message ;
            }

            // Return result
            return sbSql ;
        }

        /// <summary>
        /// Launch method for User Designer Data and View
        /// </summary>
        /// <param name="omoUserObj"></param>
        /// <param name="uilConn"></param>
        /// <param name="connCtx"></param>
        /// <returns></returns>
        internal static OracleUILUserDesDocData LaunchDocWindow ( User          omoUserObj,
                                                                        OracleUILConn
                                                                                  uilConn,
                                                                        OracleUILConnCtx 
                                                                                  connCtx ) {
            // This overload does not attach any event handler.
            return LaunchDocWindow ( omoUserObj,
                                     uilConn,
                                     connCtx,
                                     null ) ;
        }

        /// <summary>
        /// Launch method for User Designer Data & View by handling Event Handler.
        /// </summary>
        /// <param name="omoUserObj"></param>
        /// <param name="uilConn"></param>
        /// <param name="connCtx"></param>
        /// <returns>Successful Doc Data</returns>
        internal static OracleUILUserDesDocData LaunchDocWindow ( User          omoUserObj,
                                                                        OracleUILConn 
                                                                                  uilConn,
                                                                        OracleUILConnCtx
                                                                                  connCtx,
                                                                        object    eh ) {
            // Local properties
            string username = string.Empty ;
            string strDocId ;
            OracleUILUserDesDocData docData = null ;
            OracleUIVUserDesDocView docView = null ;

            try {
                // A null user means create mode. A unique name is generated from the USER base,
                // and the window is shown without a database refresh.
                if ( omoUserObj == null ) {
                    // Come up with a new name.
                    username = OracleUILHelper.GetUniqueUserOrRoleName ( connCtx,
                                                                         m_strBaseName,
                                                                         TypeIDForDoc) ;
                    docData = new OracleUILUserDesDocData ( connCtx,
                                                            username,
                                                            true ) ;
                    if ( eh != null ) {
                        ((IOracleProviderDocumentDataEventConnector)eh).AttachEventHandler ( docData, 54 ) ;
                    }
                    docView = new OracleUIVUserDesDocView ( docData ) ;
                    docView.VSGDocView.SetVisible ( true, true ) ;
                } else {
                    username = omoUserObj.Name ;

                    strDocId =
                        GetDocId (
                            username,
                            string.Empty,
                            TypeIDForDoc,
                            uilConn.Id ) ;

                    // Get existing document.
                    docData = (OracleUILUserDesDocData)OracleUILGlobal.GetDoc ( strDocId ) ;

                    bool bDocDataLoadedFirstTime = false ;
                    if ( docData == null ) {
                        // Create new Doc Data.
                        docData = new OracleUILUserDesDocData ( connCtx,
                                                                username,
                                                                false ) ;
                        bDocDataLoadedFirstTime = true ;
                    }

                    //
                    // Handling Doc View for the Data.
                    //
                    if ( !bDocDataLoadedFirstTime ) {
                        // Only documents that already existed can have views, so this lookup is
                        // skipped on first load.
                        IList objDocViews = docData.GetDocViews ( typeof (OracleUIVUserDesDocView) ) ;
                        if ( objDocViews.Count > 0 ) {
                            docView = (OracleUIVUserDesDocView)objDocViews[0] ;
                        }
                    }
                    // Develop docview
                    if ( docView == null ) {
                        docView = new OracleUIVUserDesDocView ( docData ) ;
                    }

                    // Refresh
                    if ( bDocDataLoadedFirstTime ) {
                        // Only a newly created document is refreshed. A reused document keeps its
                        // current, possibly unsaved, edits.
                        OracleUILDocDataRefreshEventArgs eventArgs = docData.Refresh ( true ) ;
                        // Handling of a fatal error of document on loading at first time.
                        if ( eventArgs.WasFatalError ) {
                            // Close Docview
                            docView.VSGDocView.Close(false, false);
                            // After a fatal first-load error the view is closed and the caller
                            // receives null.
                            docData = null ;
                        }
                        if ( eh != null ) {
                            ((IOracleProviderDocumentDataEventConnector)eh).AttachEventHandler ( docData, 54 ) ;
                        }
                    }

                    if ( docData != null) {
                        docView.VSGDocView.SetVisible(true, true);
                    }
                }
            } catch ( System.Exception x ) {
                // On any exception the caller receives null, even if a window was already made
                // visible.
                docData = null ;
                OracleSVCDbg.WriteLine ( x ) ;

                // Log an entry to the VSInstance log.
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILUserDesDocData.LaunchDocWindow",
                    string.Format("User designer cannot be launched. Exception when Launching User Designer for user: {0}", username),
                    0,
                    x );
            }
            return docData ;
        }

        ////////////////////////////////////////////////////
        //
        // START: OBJECT METADATA STANDARDIZATION IMPLEMENTATION
        //
        //

        /// <summary>
        /// Returns the UserName in the only place 
        /// eliminating the need for maintained variables copies
        /// </summary>
        /// <returns></returns>
        public override string GetObjectName() {
            return UserName;
        }

        // Refreshes the underlying database object and reloads its properties
        public override void OnRefreshDBObject( OracleUILDocDataRefreshEventArgs eventArgs ) {
            // Modify
            string username = (string) m_dsUserProps.Tables [DTBASICPROPS].Rows [0]
                                                                [USERNAME, 
                                                                DataRowVersion.Original ];

            try {
                if ( !IsNew ) {
                    // Get the object
                    User userObj = m_connCtx.GetUsers(false)[username];
                    if ( userObj != null ) {
                        // Refresh the object
                        if ( !userObj.IsInitialized ) {
                            // The object must be initialized before Refresh can reload its details
                            // from the database.
                            userObj.Initialize () ;
                        }
                        userObj.Refresh () ;

                        // Refresh all the properties.
                        CopyPropertiesFromOmoObjToDataTable ( userObj ) ;
                    }
                }
            } catch ( Exception x ) {
                OracleSVCDbg.WriteLine ( x ) ;
                // Log an entry to the VSInstance log.
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    string.Format("OracleUILUserDesDocData.OnRefreshDBObject for user designer: {0}", this.Caption),
                    string.Format("Exception when refreshing user object: {0}", username),
                    0,
                    x ) ;
                // After logging, the exception is rethrown so the caller can report the failed
                // refresh.
                throw ;
            }
        }

        //
        // END: OBJECT METADATA STANDARDIZATION IMPLEMENTATION
        //
        //
        /////////////////////////////////////////////////////
        #endregion
    }
}
