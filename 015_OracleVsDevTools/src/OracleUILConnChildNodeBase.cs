using System;
using System.Diagnostics;
using System.Text;
using System.ComponentModel.Design;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.TextManager.Interop;
using DDEX=Microsoft.VisualStudio.Data.Services;
using DDEXFw=Microsoft.VisualStudio.Data.Framework;
using Microsoft.Data.ConnectionUI;
using System.Drawing.Imaging;
using Oracle.Management.Omo;
using VsShellInterop=Microsoft.VisualStudio.Shell.Interop;
using VsTextMgrInterop=Microsoft.VisualStudio.TextManager.Interop;

namespace Oracle.VsDevTools
{
    #region OracleUILConnChildNodeBase Class
    /// <summary>
    /// This virtual class is for the following Oracle explorer node types.
    /// 1. owned synonyms
    /// 2. packages
    /// 3. procedures
    /// 4. functions
    /// 5. sequences
    /// 6. tables
    /// 7. views
    ///    for these node types, the data could be fetched with only one connection, so it doesn't have to
    ///    reconnect.
    /// </summary>
    public abstract class OracleUILConnChildNodeBase : OracleUILNodeBase
    {
        #region Fields
        /// <summary>
        /// Connection Info about the Connection this schema node belongs to
        /// </summary>
        public readonly OracleUILConnCtx ConnCtx; // our privately held copy of this value
        /// <summary>
        /// Set once at construction and never changed afterwards; true only when the node was built
        /// through the two-argument constructor with true.
        /// </summary>
        public readonly bool IsSynonymChildNode;
        private OracleUILProperty m_propertyConnection;
        private OracleUILProperty m_propertySchema;

        // for drop data support
        protected bool m_canForceDrop;
        protected string m_dbObjectOwnerSchema;
        protected string m_dbObjectName;
        protected OracleUILPrivilegesDialog.NodeType m_nodeType;
        protected OracleUILPrivilegesDialog.ObjectTypeOfNode m_objectTypeOfNode;
        #endregion

        #region Constructors
        /// <summary>
        /// Both constructors store the connection context without checking it for null, so every
        /// later call through ConnCtx.UILConn relies on the caller passing a non-null value.
        /// </summary>
        public OracleUILConnChildNodeBase(OracleUILConnCtx connCtx, bool isSynonymChildNode)
            : base()
        {
            ConnCtx = connCtx;
            IsSynonymChildNode = isSynonymChildNode;
        }

        public OracleUILConnChildNodeBase(OracleUILConnCtx connCtx)
            : base()
        {
            ConnCtx = connCtx;
            // The single-argument form always marks the node as not being a synonym child.
            IsSynonymChildNode = false;
        }
        #endregion

        #region Override virtual functions
        protected override void OnUIVNodeExpanding( object source, OracleUIVNodeEventArgs args )
        {
            // The connection is opened before the base class expands the node, so that children
            // fetched during the expansion have a live connection to use.
            ConnCtx.UILConn.Open();

            base.OnUIVNodeExpanding( source, args );
        }

        protected override bool OnPreRefresh()
        {
            // The connection is opened before the base refresh runs for the same reason as on
            // expansion; this method returns true no matter what the base call returns.
            ConnCtx.UILConn.Open();
            
            base.OnPreRefresh();
            
            return true;
        }
        #endregion

        #region Public functions
        /// <summary>
        /// Returns true if the object still exists in the database. Otherwise, user is prompted
        /// to whether the node in Object Explorer should be removed (Yes), remains in Object
        /// Explorer (No), or cancels the refresh operation (Cancel).
        /// Any other OmoException is rethrown.
        /// </summary>
        protected bool OnObjectDeletedPromptUser( OmoObject omoObj, SchemaObjectType objType, bool bCallFromRefresh )
        {
            // Object may have been dropped outside of VS. Find out and possibly remove
            // the node from Object Explorer.
            DateTime createDate, lastDdlDate;
            // Filled by GetBasicProperties only to prove that the object can still be read; the
            // value is not used afterwards.
            Status status;
            // Starts as Cancel, so a path that never shows the dialog is treated like a cancel:
            // the node is neither removed nor marked.
            OracleVSGMsgBoxBtn msgBoxBtn = OracleVSGMsgBoxBtn.Cancel;

            // Do nothing if user doesn't want to be prompted (e.g. auto refresh)
            if ( !OracleUILGlobal.UILContext.CanPrompt )
            {
                // always return true so child nodes WILL have a chance to be refreshed
                return true;
            }

            // The name shown in the messages. XML schemas use their full URL, other objects use
            // owner.name, and with no object the connection's schema name is joined to the node
            // caption.
            string objName = string.Empty;
            if( SchemaObjectType.XmlSchema == objType && null != omoObj )
            {
                // This cast assumes that an object reported as an XMLSchema type really is an
                // XMLSchema; any other class would make the cast null and throw here.
                objName = ( omoObj as XMLSchema ).FullQualifiedURL;
            }
            else if( null != omoObj )
            {
                objName = omoObj.OwnerSchemaName + "." + omoObj.Name;
            }
            else
            {
                // With a null object the node caption stands in for the object name, under the
                // schema of the connection context.
                objName = ConnCtx.OmoSchema.Name + "." + this.Caption;
            }
            string connectionAndObjType = string.Empty;
            // These defaults cover only the procedure case; every other known type overwrites them
            // in the switch below.
            OracleRESStr objDispName = OracleRESStr.NodeTypeProc;
            OracleRESOENodeIcon errorIcon = OracleRESOENodeIcon.ProcError;
            try
            {
                switch( objType )
                {
                    case SchemaObjectType.StoredProcedure:
                        objDispName = OracleRESStr.NodeTypeProc; errorIcon = OracleRESOENodeIcon.ProcError;
                        break;
                    case SchemaObjectType.Function:
                        objDispName = OracleRESStr.NodeTypeFunc; errorIcon = OracleRESOENodeIcon.FuncError;
                        break;
                    case SchemaObjectType.Package:
                        objDispName = OracleRESStr.NodeTypePkg; errorIcon = OracleRESOENodeIcon.PkgError;
                        break;
                    case SchemaObjectType.PackageBody:
                        objDispName = OracleRESStr.NodeTypePkgBody; errorIcon = OracleRESOENodeIcon.PkgError;
                        break;
                    case SchemaObjectType.Table:
                        objDispName = OracleRESStr.NodeTypeTab;
                        // A null object falls back to the relational icon. A table of any other
                        // class keeps the procedure error icon set before the switch.
                        if( omoObj is RelationalTable || null == omoObj )
                        {
                            errorIcon = OracleRESOENodeIcon.TabRelError;
                        }
                        else if( omoObj is XMLTable )
                        {
                            errorIcon = OracleRESOENodeIcon.TabXMLError;
                        }
                        else if( omoObj is ObjectTable )
                        {
                            errorIcon = OracleRESOENodeIcon.TabObjError;
                        }
                        break;
                    case SchemaObjectType.View:
                        objDispName = OracleRESStr.NodeTypeView;
                        // Same fallback as for tables: a null object gets the relational view
                        // icon.
                        if( omoObj is RelationalView || null == omoObj )
                        {
                            errorIcon = OracleRESOENodeIcon.ViewRelError;
                        }
                        else if( omoObj is XMLView )
                        {
                            errorIcon = OracleRESOENodeIcon.ViewXMLError;
                        }
                        else if( omoObj is ObjectView )
                        {
                            errorIcon = OracleRESOENodeIcon.ViewObjError;
                        }
                        break;
                    case SchemaObjectType.Sequence:
                        objDispName = OracleRESStr.NodeTypeSeq; errorIcon = OracleRESOENodeIcon.SequenceError;
                        break;
                    case SchemaObjectType.Synonym:
                        objDispName = OracleRESStr.NodeTypeSyn;
                        // Without an object, a synonym is treated as owned rather than public.
                        if( null != omoObj && ( omoObj as Synonym ).IsPublic )
                        {
                            errorIcon = OracleRESOENodeIcon.PublicSynError;
                        }
                        else
                        {
                            errorIcon = OracleRESOENodeIcon.OwnedSynError;
                        }
                        break;
                    case SchemaObjectType.JavaClass:
                        // Java classes, XML schemas and CLR assemblies have no separate error
                        // icon, so "No" leaves their normal icon in place.
                        objDispName = OracleRESStr.NodeTypeJavaClass; errorIcon = OracleRESOENodeIcon.JavaClass;
                        break;
                    case SchemaObjectType.XmlSchema:
                        objDispName = OracleRESStr.NodeTypeXmlSchema; errorIcon = OracleRESOENodeIcon.XMLSchema;
                        break;
                    case SchemaObjectType.Assembly:
                        objDispName = OracleRESStr.NodeTypeCLRAssembly; errorIcon = OracleRESOENodeIcon.CLRAsm;
                        break;
                        // OUD objects
                    case SchemaObjectType.ObjectType:
                        objDispName = OracleRESStr.NodeTypeObjectType; errorIcon = OracleRESOENodeIcon.ObjectTypeError;
                        break;
                    case SchemaObjectType.ObjectTypeBody:
                        objDispName = OracleRESStr.NodeTypeObjectTypeBody; errorIcon = OracleRESOENodeIcon.ObjectTypeBodyError;
                        break;
                    case SchemaObjectType.CollectionType:
                        objDispName = OracleRESStr.NodeTypeCollectionType; errorIcon = OracleRESOENodeIcon.CollectionTypeError;
                        break;
                    default:
                        // An unknown type asserts in debug builds and returns true, so the caller
                        // goes on as though the object still exists.
                        Debug.Assert( false, "Unexpected SchemaObjectType." );
                        return true;
                }
                // For example, with a procedure on a connection named X, this becomes the
                // procedure type name followed by "@X".
                connectionAndObjType = OracleSVCRes.GetString( objDispName ) + "@" + ConnCtx.UILConn.Name;

                // A null object means the caller already found that the object is gone, so no
                // database lookup is made.
                if( null == omoObj )
                {
                    // Only a refresh offers Yes/No/Cancel. Other callers, such as child nodes
                    // checking their parent, get a plain notice and false instead.
                    if( bCallFromRefresh )
                    {
                        msgBoxBtn = OracleUILGlobal.VSGPkg.ShowMessageBox( OracleSVCRes.GetString( OracleRESStr.ExplorerWindow ),
                            string.Format( OracleSVCRes.GetString( OracleRESStr.MsgDisplayObjectDeleted ), objName, connectionAndObjType ),
                            (uint)0, OracleVSGMsgBoxBtns.YesNoCancel, OracleVSGMsgBoxBtn.Cancel, OracleVSGMsgBoxIcon.Query );
                    }
                    else
                    {
                        // There is no point showing the user the same message at every child node
                        // This call is merely to make sure that object still exists. Not meant for prompt user.
                        DisplayObjecNotExistsMsg( connectionAndObjType, objName );
                        // False tells the caller to stop processing this node.
                        return false;
                    }
                    // Yes calls OnDropData(true), which only cleans up the node and sends no drop
                    // to the database. No keeps the node but shows the error icon.
                    if( msgBoxBtn.DialogResult == DialogResult.Yes )
                    {
                        // remove node from the tree
                        OnDropData( true );
                    }
                    else if( msgBoxBtn.DialogResult == DialogResult.No )
                    {
                        // Change icon to error icon. User wants to keep the node in Object Explorer
                        Icon = errorIcon;
                    }
                    // do nothing if DialogBox.Cancel -- When this method is called from a child node BeforeExpand,
                    // we don't want the node to go after further processing. Keep node in same state.
                    return false;
                }

                // this is cheap (meaning the NameRuleCollection doesn't get popped)
                omoObj.Initialize();
                // This only checks that the object is there. If it was dropped, the call raises an
                // OmoException with OBJECT_DELETED, which the catch below handles in the same way
                // as a null object.
                omoObj.GetBasicProperties( out createDate, out lastDdlDate, out status );
            }
            catch( OmoException e )
            {
                // Only the "object deleted" error is handled here; every other OmoException goes
                // back to the caller.
                if( OracleOmoErrors.OBJECT_DELETED == e.ErrorCode )
                {
                    msgBoxBtn = OracleVSGMsgBoxBtn.Cancel;
                    if( bCallFromRefresh )
                    {
                        msgBoxBtn = OracleUILGlobal.VSGPkg.ShowMessageBox( OracleSVCRes.GetString( OracleRESStr.ExplorerWindow ),
                            string.Format( OracleSVCRes.GetString( OracleRESStr.MsgDisplayObjectDeleted ), objName, connectionAndObjType ),
                            (uint)0, OracleVSGMsgBoxBtns.YesNoCancel, OracleVSGMsgBoxBtn.Cancel, OracleVSGMsgBoxIcon.Query );
                    }
                    else
                    {
                        // There is no point showing the user the same message at every child node
                        // This call is merely to make sure that object still exists. Not meant for prompt user.
                        DisplayObjecNotExistsMsg( connectionAndObjType, objName );
                        return false;
                    }
                    if( msgBoxBtn.DialogResult == DialogResult.Yes )
                    {
                        // remove node from the tree
                        OnDropData( true );
                    }
                    else if( msgBoxBtn.DialogResult == DialogResult.No )
                    {
                        // Change icon to error icon. User wants to keep the node in Object Explorer
                        Icon = errorIcon;
                    }
                    // do nothing if DialogBox.Cancel -- When this method is called from a child node BeforeExpand,
                    // we don't want the node to go after further processing. Keep node in same state.
                    return false;
                }
                else
                {
                    // Writing "throw e" instead of a bare "throw" resets the stack trace of the
                    // exception.
                    throw e;
                }
            }

            // True means the object still exists, or that prompting is turned off.
            return true;
        }
        #endregion

        #region Properties
        public OracleUILProperty PropertyConnection
        {
            get
            {
                if( null == m_propertyConnection )
                {
                    // Created lazily once and then reused, so repeated property population adds
                    // the same instance each time.
                    m_propertyConnection = new OracleUILProperty( OracleRESStr.PropNameConnection, null, OracleRESStr.PropDescConnection, OracleRESStr.PropCatMisc );
                }
                return m_propertyConnection;
            }
        }

        public OracleUILProperty PropertySchema
        {
            get
            {
                if( null == m_propertySchema )
                {
                    m_propertySchema = new OracleUILProperty( OracleRESStr.PropNameSchema, null, OracleRESStr.PropDescSchema, OracleRESStr.PropCatMisc );
                }
                return m_propertySchema;
            }
        }
        #endregion

        #region Protected functions

        // for subnode types whose parent is also of OracleUILConnChildNodeBase type
        protected virtual void OnPopProperties( OmoObject omoObj )
        {
            // This overload shows the owner schema taken from the object, so omoObj must not be
            // null.
            base.OnPopProperties();
            // m_propertyType should've been set to its correct value by now
            // FullName gets popped in the derived class
            Properties.AddProperty( PropertyConnection );
            PropertyConnection.Value = ConnCtx.UILConn.Name;
            Properties.AddProperty( PropertySchema );
            PropertySchema.Value = omoObj.OwnerSchemaName;
            PropertySchema.Visible = true;
            // derived classes deal with other properties
        }

        // this is for owneddatabaselinks, owneddirectories, and types
        protected override void OnPopProperties()
        {
            base.OnPopProperties();
            // m_propertyType should've been set to its correct value by now
            // FullName gets popped in the derived class
            Properties.AddProperty( PropertyConnection );
            PropertyConnection.Value = ConnCtx.UILConn.Name;
            Properties.AddProperty( PropertySchema );
            // These node types keep no schema information, so the schema property is added but
            // hidden.
            PropertySchema.Visible = false;
            // derived classes deal with other properties
        }

        protected void OnCmdDrop( object source, OracleVSGCmdExecArgs args )
        {
            // Dropping objects is refused while the debugger is running.
            if( OracleUILGlobal.VSGPkg.IsDebuggerRunning )
            {
                OracleUILGlobal.VSGPkg.ShowMessageBox( OracleSVCRes.GetString( OracleRESStr.ExplorerWindow ),
                    OracleSVCRes.GetString( OracleRESStr.MsgCmdNotSupportedDebugging ),
                    (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning );

                return;
            }

            Exception dropEx = null;

            bool retryForseDrop = false;

            // A new UI context is pushed so that prompting can be switched on for this command
            // alone. It has to be popped on every path; the finally below pops it when an
            // exception comes before the pops.
            bool contextPopped = false;
            OracleUILGlobal.PushUILContext();
            OracleUILGlobal.UILContext.CanPrompt = true;

            try
            {
                // If the pre-drop check declines, the node is only cleaned up, with no
                // confirmation and no database drop.
                if( false == OnPreDropData() )
                {
                    OnDropData( true );
                    OracleUILGlobal.PopUILContext();
                    contextPopped = true;
                    return;
                }
                // Popped before the confirmation, so the later messages use the outer context's
                // title and CanPrompt setting.
                OracleUILGlobal.PopUILContext();
                contextPopped = true;

                // confirmation to continue
                OracleVSGMsgBoxBtn msgBoxBtn = OracleUILGlobal.VSGPkg.ShowMessageBox(
                    OracleUILGlobal.UILContext.MessageBoxTitle,
                    String.Format( OracleSVCRes.GetString( OracleRESStr.MsgDropSchemaObject ), ConnCtx.UILConn.Name + "." + Caption ),
                    (uint)0, OracleVSGMsgBoxBtns.YesNo, OracleVSGMsgBoxBtn.No, OracleVSGMsgBoxIcon.Warning );

                if( msgBoxBtn != OracleVSGMsgBoxBtn.Yes )
                    return;

                // do the drop
                try
                {
                    OracleUILGlobal.VSGOutputWindowPane.DisplayHeader( string.Format( OracleSVCRes.GetString( OracleRESStr.MsgDeleting ), Caption ) );

                    // False asks the override to carry out the real database drop.
                    OnDropData( false );

                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage( string.Format( OracleSVCRes.GetString( OracleRESStr.MsgSuccess ), 0, 0 ) );
                }
                catch( Exception ex )
                {
                    // Any failure makes a forced drop possible by default; the checks below rule
                    // it out when forcing cannot help.
                    retryForseDrop = true;
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage( string.Format( OracleSVCRes.GetString( OracleRESStr.MsgFailed ), 1, 0 ) );
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage( ex.Message );
                    OracleSVCDbg.WriteLine( ex );
                    if( ex is OmoException )
                    {
                        // If the object already does not exist, the drop has nothing left to do,
                        // so the node is just removed.
                        if( OracleDatabaseErrors.IsObjectNotExistsError( ((OmoException)ex).ErrorCode ) )
                        {
                            retryForseDrop = false;
                            //removes the node since this not exist...
                            OnDropData( true );
                        }

                        //ORA-01031: insufficient privileges	This command affects objects only in your schema. Users with sufficient privileges can use this command to drop any incomplete schema object. Optionally specify schema.
                        if( ((OmoException)ex).ErrorCode == 1031 )
                        {
                            // Error 1031 means insufficient privileges, which a forced drop would
                            // not get past, so no retry is offered.
                            retryForseDrop = false;
                        }
                        // Only OmoExceptions are kept for the error dialog below; other exceptions
                        // are reported only in the output pane.
                        dropEx = ex;
                    }
                }

                // A forced retry is offered only when the derived node supports it and the failure
                // was not ruled out above.
                if( retryForseDrop && m_canForceDrop )
                {
                    // confirmation to continue
                    msgBoxBtn = OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                        string.Format( OracleSVCRes.GetString( OracleRESStr.MsgForceDropSchemaObject ), this.Caption ),
                        (uint)0, OracleVSGMsgBoxBtns.YesNo, OracleVSGMsgBoxBtn.No, OracleVSGMsgBoxIcon.Warning );
                    try
                    {
                        // The check sits inside the try so that returning here skips the done
                        // footer.
                        if( msgBoxBtn != OracleVSGMsgBoxBtn.Yes )
                            return;

                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage( string.Format( OracleSVCRes.GetString( OracleRESStr.MsgForceDeleting ), ConnCtx.UILConn.Name, this.Caption ) );

                        OnForceDropData( );
                    }
                    catch( Exception ex )
                    {
                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage( string.Format( OracleSVCRes.GetString( OracleRESStr.MsgFailed ), 1, 0 ) );
                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage( ex.Message );
                        OracleSVCDbg.WriteLine( ex );
                        if( OracleUILGlobal.UILContext.CanPrompt )
                        {
                            OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                                String.Format( OracleSVCRes.GetString( OracleRESStr.MsgErrorWhileDropping ), m_typeName, ex.Message ),
                                (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon );
                        }
                    }

                }
                else if( dropEx != null )
                {
                    if( OracleUILGlobal.UILContext.CanPrompt )
                    {
                        OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                            String.Format( OracleSVCRes.GetString( OracleRESStr.MsgErrorWhileDropping ), m_typeName, dropEx.Message ),
                            (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon );
                    }
                }

                // The footer is written after the drop outcome is known, except on paths that
                // returned early.
                OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
            }
            catch( Exception ex )
            {
                // The outer catch reports failures from the pre-drop check, the confirmation and
                // the output pane; the drop errors themselves are caught above.
                if( null != ex )
                {
                    if( OracleUILGlobal.UILContext.CanPrompt )
                    {
                        OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                            String.Format( OracleSVCRes.GetString( OracleRESStr.MsgErrorWhileDropping ), m_typeName, ex.Message ),
                            (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon );
                    }
                }
            }
            finally
            {
                if( !contextPopped )
                {
                    OracleUILGlobal.PopUILContext();
                }
            }
        }

        /// <summary>
        /// This method is called right before drop confirmation. Derived classes can do
        /// any dependency checking in this method about whether the drop should even continue
        /// to be presented to the user for confirmation.
        /// </summary>
        /// <returns>true or false. Returning true means the drop will be presented to
        /// the user for confirmation and upon 'Yes' answer, OnDropData() will be called
        /// with false.
        /// Returning false will prevent the drop confirmation dialog from coming up and
        /// OnDropData() will be called with 'true'
        /// </returns>
        protected virtual bool OnPreDropData()
        {
            // The default lets every drop go on to the confirmation dialog.
            return true;
        }
        /// <summary>
        /// Does nothing by default, so a retry on a node that does not override this only logs the
        /// message.
        /// </summary>
        protected virtual void OnForceDropData()
        { }
        /// <summary>
        /// With true, the override should only remove the node from the tree. With false, it should
        /// drop the object in the database.
        /// </summary>
        protected virtual void OnDropData( bool justDoTheCleanUp )
        { }
        public void DoDropDataCleanup()
        {
            // Lets other code remove this node without sending a drop to the database.
            OnDropData( true );
        }

        protected virtual void DisplayObjecNotExistsMsg( string connectionAndObjType, string objectName )
        {
            OracleUILGlobal.VSGPkg.ShowMessageBox( OracleSVCRes.GetString( OracleRESStr.ExplorerWindow ),
                string.Format( OracleSVCRes.GetString( OracleRESStr.MsgObjectNoLongerExists ), objectName, connectionAndObjType ),
                (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning );
        }
        #endregion

        #region Privileges Dialog
        public virtual OracleUILRunDialog RunDialog
        {
            get { return null; }
            // The setter deliberately throws away the value, so the getter always returns null.
            set { } // no-op -- derived classes currently don't need to keep record of it, so this is here to avoid deriving from IRunDialog
        }

        protected virtual void OnCmdPrivileges( object source, OracleVSGCmdExecArgs args )
        {
            OracleUILPrivilegesDialog.LaunchPrivilegesDialog( ConnCtx,
                this.m_dbObjectName, this.m_dbObjectOwnerSchema,
                this.m_objectTypeOfNode, this.m_nodeType, this );
        }
        #endregion

        #region Query Window
        /// <summary>
        /// Creates a command for launching a new query window
        /// enabling the DB object this node represents to be queried.
        /// </summary>
        protected override void OnInitCmdTarget()
        {
            base.OnInitCmdTarget();
            // Registers command 54 of the command set to open a query window for this node's
            // connection.
            m_cmdTarget.AddCmd(
                new OracleVSGCmd( OracleRESSat.guidCmdSet, 54u,
                new OracleVSGCmdExecHandler( OnCmdLaunchQuery ) ) );
        }

        /// <summary>
        /// The callback for the launch query command. Opens a new query editor window.
        /// </summary>
        /// <param name="source"> not important </param>
        /// <param name="args"> not important </param>
        protected virtual void OnCmdLaunchQuery( object source, OracleVSGCmdExecArgs args )
        {
            // The query window opens on the same connection as this node.
            LaunchQueryWindow( this.ConnCtx.UILConn );
        }
        #endregion
    }
    #endregion
}
