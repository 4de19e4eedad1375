/*
 * Server-explorer category node that lists the stored procedures of a schema and offers commands
 * for creating them. The constructor sets the node's identity, icon, rank and privilege-dialog
 * types, and picks a context menu by database version. OnInitCmdTarget binds command ids to the
 * handlers. Creating a PL/SQL procedure runs the method dialog, then finds the target category
 * node by path. It registers the new procedure in that node's connection collection and either
 * updates or adds the child node. It then selects that node and opens a document window for it.
 * Children are built from the connection's stored procedure collection, and OnRefreshData reloads
 * that collection.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Oracle.Management.Omo;
using System.IO;

namespace Oracle.VsDevTools
{
  public sealed class OracleUILProcCatNode : OracleUILConnChildNodeBase
  {
    /// <summary>
    /// Node id, also used as the last element of the path that GetPath returns.
    /// </summary>
    public const string   TypeId = "ProcCat@";   // '@': arbitrary

    private static string g_strNodeCaption = OracleSVCRes.GetString( OracleRESStr.NodeCaptionSProcCat );

    /// <summary>
    /// The path is the owner schema's node path with TypeId appended. OnCmdCreatePlsProc passes it
    /// to PathToNode to find this node under the explorer root.
    /// </summary>
    public static ArrayList GetPath(
      OracleUILConnCtx  connCtx,
      string      ownerSchemaName)
    {
      ArrayList path = OracleUILSchNode.GetPath(
        connCtx,
        ownerSchemaName);
      path.Add(GetId());
      return path;
    }

    public static string GetId()
    {
      return TypeId;
    }

    public OracleUILProcCatNode( OracleUILConnCtx connCtx )
      : base( connCtx )
    {
      m_id = TypeId;
      m_caption = g_strNodeCaption;
      m_icon = OracleRESOENodeIcon.ProcCat;
      m_rank = 300;
      m_ctxMenuGuid = OracleRESSat.guidCmdSet;
      m_nodeType = OracleUILPrivilegesDialog.NodeType.CategoryNode;
      m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.Procedure;

      // Force a proper initialization.
      // This is required since some DBA views may have not been supported by some DBMS versions 
      // and may not have been inialized by the constructor of UILConn.
      ConnCtx.UILConn.OmoConn.Initialize();

      // Context menu choice: 4165 when the version value cast to int is 102 or more, otherwise
      // 4133.
      if ( ( int )ConnCtx.UILConn.DBVersion >= 102 )
        m_ctxMenuId = 4165; // 0x1045
      else
        m_ctxMenuId = 4133;
    }

    protected override void OnInitCmdTarget()
    {
      base.OnInitCmdTarget();

      // Create an instance of OracleVSGCmd
      OracleVSGCmd  cmd;
      // Command 23 is created on the command target and its Execed event runs OnCmdCreatePlsProc;
      // command 76 is added with OnCmdPrivileges as its handler.
      cmd = m_cmdTarget.CreateCmd( OracleRESSat.guidCmdSet, 23u );
      cmd.Execed += new OracleVSGCmdExecHandler( OnCmdCreatePlsProc );

      m_cmdTarget.AddCmd( new OracleVSGCmd( OracleRESSat.guidCmdSet,
                                            76u,
                                            new OracleVSGCmdExecHandler( OnCmdPrivileges ) ) );

      // The CLR-create command 24 is bound only when both the version test and the SysDBA role
      // hold; otherwise this node has no handler for it.
      if (( int )ConnCtx.UILConn.DBVersion >= 102
            && ConnCtx.UILConn.Role == DBAPrivilegeType.SysDBA )
      {
        cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 24u);
        cmd.Execed += new OracleVSGCmdExecHandler(OnCmdCreateClrProc);
      }
    }

    private void OnCmdCreatePlsProc( object source, OracleVSGCmdExecArgs args )
    {
      try
      {
        OracleUILMethodDialog a = new OracleUILMethodDialog( ConnCtx, false );
        a.Run();

        // Nothing more happens unless the dialog produced a procedure whose state is still
        // NotInDatabase.
        if ( a.StoredProcedure != null &&
             a.StoredProcedure.State == ObjectState.NotInDatabase )
        {
          // The path uses the new procedure's owner schema, which can differ from this node's
          // schema. So the category node, and its connection context, are looked up rather than
          // assumed to be this one.
          string[] path = ( string[] )OracleUILProcCatNode.GetPath(
            ConnCtx,
            a.StoredProcedure.OwnerSchemaName ).ToArray( typeof( string ) );
          OracleUILProcCatNode procCatNode = ( OracleUILProcCatNode )OracleUILNodeBase.PathToNode( OracleUILGlobal.UILOE.RootNode ,
                                                                                                 path ,
                                                                                                 true );
          if ( procCatNode != null )
          {
            // Get the connection context of the schema where the
            // new procedure is created
            OracleUILConnCtx connCtx = procCatNode.ConnCtx;
            StoredProcedure newSp = connCtx.GetStoredProcedure( a.StoredProcedure.Name,
                                                      a.StoredProcedure.OwnerSchemaName );

            // The procedure is added to the collection only when no procedure with the same name
            // and owner is already there, so no duplicate entry is made.
            if ( newSp == null )
            {
              // not in collection: add it
              connCtx.GetStoredProcedures().Add( a.StoredProcedure );
            }

            // expand New Category Node
            if ( !procCatNode.UIVNode.IsExpanded )
              procCatNode.UIVNode.IsExpanded = true;

            // Add or Updating New Procedure Node
            string[] procNodePath =
            ( string[] )OracleUILProcNode.GetPath( a.StoredProcedure.Name,
                                            a.StoredProcedure.OwnerSchemaName,
                                            connCtx ).ToArray( typeof( string ) );
            OracleUILNodeBase procNode =
              OracleUILNodeBase.PathToNode( OracleUILGlobal.UILOE.RootNode,
                                              procNodePath );

            // If an existing node is found, its procedure object is replaced and the node is
            // refreshed. Otherwise a new child is added with index 0.
            if ( procNode != null && procNode.Parent != null )
            {
              // update values in existing node
              ( ( OracleUILProcNode )procNode ).m_omoProcObj = a.StoredProcedure;

              // Update the node information in the tree
              ( ( OracleUILProcNode )procNode ).Refresh();

            }
            else
            {
              // add node to existing children
              // create new node object
              procCatNode.AddChild( new OracleUILProcNode(
                                            connCtx,
                                            a.StoredProcedure,
                                            0,
                                            false ) );
            }

            // The node is looked up again because the add branch creates a node that procNode does
            // not yet refer to.
            procNode =
              OracleUILNodeBase.PathToNode( OracleUILGlobal.UILOE.RootNode,
                                              procNodePath );

            // make newly created/updated node visible: select in server explorer
            if ( procNode != null )
            {
              OracleUILGlobal.UILOE.UIVOE.SelectedUILNode = procNode ;

              // Open the procedure in a document window
              OracleUILProcNode.LaunchDocWindow( a.StoredProcedure ,
                                                    connCtx ,
                                                    procNode as OracleUILProcNode ,
                                                    false );
            }
          }
        }
      }
      catch ( Exception e )
      {
        // A user cancel only sets args.Cancel and shows no message. Every other exception is
        // written to debug output and its message is shown in a box.
        if ( e is OracleIntEx && ( ( OracleIntEx )e ).ExType == OracleIntExType.UserCancel )
        {
          args.Cancel = true;
        }
        else
        {
          OracleSVCDbg.WriteLine( e );
          OracleUILGlobal.VSGPkg.ShowMessageBox(
            OracleUILGlobal.UILContext.MessageBoxTitle,
            e.Message,
            0,
            OracleVSGMsgBoxBtns.Ok,
            OracleVSGMsgBoxBtn.Ok,
            OracleVSGMsgBoxIcon.NoIcon );
        }
      }
    }
/// <summary>
/// Open a wizard to create a new CLR Method.
/// </summary>
    private void OnCmdCreateClrProc(object source, OracleVSGCmdExecArgs args)
    {
      try
      {
        OracleUILCLRWizard wizard = new OracleUILCLRWizard();
        // The wizard gets this node's connection, so its connection page is skipped.
        wizard.Conn = ConnCtx.UILConn;

        ((OracleUIVCLRWizard)wizard.UIVDialog).SkipConnectionPage = true;
        wizard.Run();
      }
      catch (Exception e)
      {
        if (e is OracleIntEx && ((OracleIntEx)e).ExType == OracleIntExType.UserCancel)
        {
          args.Cancel = true;
        }
        else
        {
          OracleSVCDbg.WriteLine(e);
          OracleUILGlobal.VSGPkg.ShowMessageBox(
            OracleUILGlobal.UILContext.MessageBoxTitle,
            e.Message,
            0,
            OracleVSGMsgBoxBtns.Ok,
            OracleVSGMsgBoxBtn.Ok,
            OracleVSGMsgBoxIcon.NoIcon);
        }
      }
    }

    protected override void OnRefreshData( ref bool recurse )
    {
      // Reloads the collection that OnPopChildren reads from.
      ConnCtx.RefreshCollection( OracleUILConnCollectionType.StoredProcedure );
      recurse = false;
    }

    protected override void OnRefreshNode( out OracleUILNodeBase node )
    {
      // A fresh node on the same context reruns the constructor, including OmoConn.Initialize and
      // the version-based menu choice.
      node = new OracleUILProcCatNode( ConnCtx );
    }

    protected override void OnPopChildren()
    {
      StoredProcedureCollection omoProcObjs = ConnCtx.GetStoredProcedures();
      ArrayList uiProcObjs = new ArrayList();

      // Child indexes run from 1 in collection order. For a collection of three procedures, the
      // nodes get 1, 2 and 3.
      int      i = 1;
      foreach ( StoredProcedure omoProcObj in omoProcObjs )
      {
        uiProcObjs.Add( new OracleUILProcNode( ConnCtx, omoProcObj, i, false ) );
        i++;
      }

      AddChildren( uiProcObjs );
    }

    protected internal override void GetHelpKeywords( ArrayList helpKeywords )
    {
      base.GetHelpKeywords( helpKeywords );
      helpKeywords.Add( "Oracle.ODT.VSDevTools.ServerExplorer.Stored_Procedures Node" );
    }
  };
}
