/*
 * Represents one database table as a node in a connection's object tree, and provides a dialog
 * helper that builds a list of connection choices. The node identifies its table only by owner
 * schema and name. Its handlers look the table object up again from the connection context by
 * those two strings instead of holding a reference to it. OnInitCmdTarget registers the commands,
 * and their handlers open data, design, script and trigger windows. Children, properties, drop
 * handling and drag-and-drop payloads are built on demand. The run-on dialog classes merge a
 * default reference, existing references, explorer connections and a temporary entry into one
 * list, and match entries by name and connection string.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Resources;

using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;

using Microsoft.Data.ConnectionUI;

using Oracle.Management.Omo;

using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Tree node for a single table. Its identity (m_dbObjectOwnerSchema, m_dbObjectName) is set once
  /// in the constructor, and every lookup through ConnCtx uses that pair.
  /// </summary>
  public sealed class OracleUILTabNode : OracleUILConnChildNodeBase
  {
    public const string TypeId = "Tab@";
    /// <summary>
    /// Resolved once from resources and shared by all table nodes as their type name.
    /// </summary>
    private static string g_strTypeName = OracleSVCRes.GetString(OracleRESStr.NodeTypeTab);

    /// <summary>
    /// Kept in a field because it is created with CreateCmd and has its Execed event wired
    /// separately, unlike the commands added through AddCmd.
    /// </summary>
    private OracleVSGCmd m_vsgCreateScript2ProjCmd;

    /// <summary>
    /// Builds the tree path to this table node: the table category path for the connection and
    /// schema, followed by this node's id.
    /// </summary>
    public static ArrayList GetPath(string tabName, string tabOwnSchName, OracleUILConnCtx connCtx)
    {
      ArrayList path = OracleUILTabCatNode.GetPath(connCtx, tabOwnSchName);
      path.Add(GetId(tabName, tabOwnSchName));
      return path;
    }

    public static string GetId(string tabName, string tabOwnSchName)
    {
      return TypeId + tabOwnSchName + "." + tabName;
    }

    /// <summary>
    /// Derives the id, caption, sort rank, icon and context menu from the table. The table object
    /// itself is not stored.
    /// </summary>
    public OracleUILTabNode(OracleUILConnCtx connCtx, TableBase table,
                            bool isSynonymChildNode):base(connCtx, isSynonymChildNode)
    {
      m_dbObjectOwnerSchema = table.OwnerSchemaName;
      m_dbObjectName = table.Name;
      m_nodeType = OracleUILPrivilegesDialog.NodeType.ObjectNode;
      m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.Table;

      m_id = GetId(m_dbObjectName, m_dbObjectOwnerSchema);
      // Stays false until OnDropData sees one specific error code from the server.
      m_canForceDrop = false;
      m_typeName = g_strTypeName;

      // Icon follows the table subtype. Any other TableBase subtype gets the unknown-table icon.
      if (table is RelationalTable)
      {
        m_icon = OracleRESOENodeIcon.TabRel;
      }
      else if (table is ObjectTable)
      {
        m_icon = OracleRESOENodeIcon.TabObj;
      }
      else if (table is XMLTable)
      {
        m_icon = OracleRESOENodeIcon.TabXml;
      }
      else
      {
        m_icon = OracleRESOENodeIcon.TabUnk;
      }

      // Tables in the connection's own schema show just their name and rank 0. For a connection
      // schema HR, HR.EMP shows "EMP" with rank 0, while SALES.ORDERS shows "SALES.ORDERS" with
      // rank 1.
      string caption = m_dbObjectOwnerSchema + "." + m_dbObjectName;
      if (m_dbObjectOwnerSchema == connCtx.OwnerSchemaName)
      {
        m_caption = m_dbObjectName;
        m_rank = 0;
      }
      else
      {
        m_caption = caption;
        m_rank = 1;
      }

      m_ctxMenuGuid = OracleRESSat.guidCmdSet;
      // A table reached under a synonym uses a different context menu from one listed directly in
      // its schema.
      if (IsSynonymChildNode)
      {
        m_ctxMenuId = 4098;
      }
      else
      {
        m_ctxMenuId = 4102;
      }
    }

    public override bool DoActionOnDoubleClick
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// If the table can no longer be fetched, shows the not-exists message and stops. If
    /// UpdateNodeIfObjectDeleted reports the object as deleted, nothing opens. Otherwise the
    /// table's data window is launched.
    /// </summary>
    protected override void OnUIVNodeDoubleClicked(object source, OracleUIVNodeEventArgs args)
    {
      TableBase table = ConnCtx.GetTable(m_dbObjectName, m_dbObjectOwnerSchema);
      if (table == null)
      {
        DisplayObjecNotExistsMsg(OracleSVCRes.GetString(OracleRESStr.NodeTypeTab) + "@" + ConnCtx.UILConn.Name, m_dbObjectOwnerSchema + "." + m_dbObjectName);
        return;
      }
      bool objectDeleted =  OracleUILHelper.UpdateNodeIfObjectDeleted(ConnCtx, table, this);
      if (!(objectDeleted)) OracleUILTableViewDataDocData.Launch(m_dbObjectName, m_dbObjectOwnerSchema, true, ConnCtx);
    }

    /// <summary>
    /// Registers commands after the base class has set up m_cmdTarget. When GetTable returns null
    /// or an unrecognised subtype, the `is` tests fail and none of the five table commands are
    /// added.
    /// </summary>
    protected override void OnInitCmdTarget()
    {
      base.OnInitCmdTarget();

      TableBase table = ConnCtx.GetTable(m_dbObjectName, m_dbObjectOwnerSchema);
      if ((table is RelationalTable) || (table is XMLTable) || (table is ObjectTable))
      {
        // Design is left out for tables that IsNestedTableTypeTable flags. The other four commands
        // are still added.
        if (!OracleUILHelper.IsNestedTableTypeTable(table, ConnCtx))
        {
          m_cmdTarget.AddCmd(new OracleVSGCmd(OracleRESSat.guidCmdSet, 6, new OracleVSGCmdExecHandler(OnCmdDesign)));
        }
        m_cmdTarget.AddCmd(new OracleVSGCmd(OracleRESSat.guidCmdSet, 62, new OracleVSGCmdExecHandler(OnCmdCreateScript)));
        m_cmdTarget.AddCmd(new OracleVSGCmd(OracleRESSat.guidCmdSet, 16, new OracleVSGCmdExecHandler(OnCmdAddTrig)));
        m_cmdTarget.AddCmd(new OracleVSGCmd(OracleRESSat.guidCmdSet, 5, new OracleVSGCmdExecHandler(OnCmdRetrieveData)));
        m_cmdTarget.AddCmd(new OracleVSGCmd(OracleRESSat.guidCmdSet, 76, new OracleVSGCmdExecHandler(OnCmdPrivileges)));
      }

      // Drop is offered only on nodes listed directly in a schema, not on synonym children.
      if (!IsSynonymChildNode)
      {
        m_cmdTarget.AddCmd(new OracleVSGCmd(OracleEXTVs.guidVSStd97, 17, new OracleVSGCmdExecHandler(OnCmdDrop)));
      }
    
      // The script-to-project command is created whatever the table type, including when the table
      // lookup failed.
      m_vsgCreateScript2ProjCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 87);
      m_vsgCreateScript2ProjCmd.Execed += new OracleVSGCmdExecHandler(OnCmdCreateScript2Project);
    }

    /// <summary>
    /// Both pre-checks ask OnObjectDeletedPromptUser about the current table, and its answer is
    /// returned to the base class. They differ only in the final flag: false here for drop, true
    /// for refresh.
    /// </summary>
    protected override bool OnPreDropData()
    {
      OmoObject table = ConnCtx.GetTable(m_dbObjectName, m_dbObjectOwnerSchema);
      return OnObjectDeletedPromptUser(table, SchemaObjectType.Table, false);
    }

    protected override bool OnPreRefresh()
    {
      OmoObject table = ConnCtx.GetTable(m_dbObjectName, m_dbObjectOwnerSchema);
      return OnObjectDeletedPromptUser(table, SchemaObjectType.Table, true);
    }

    /// <summary>
    /// Opens the connection before fetching the table. A missing or deleted table collapses the
    /// node, removes its children and switches to an error icon. A null or unknown-type table falls
    /// back to the relational error icon. Any exception is only written to debug output, so the
    /// command fails silently.
    /// </summary>
    private void OnCmdCreateScript(object source, OracleVSGCmdExecArgs args)
    {
      try
      {
        ConnCtx.UILConn.Open();

        OmoObject table = ConnCtx.GetTable(m_dbObjectName, m_dbObjectOwnerSchema);
        if ((table == null) || OracleUILHelper.IsObjectDeleted(table))
        {
          string fullName = m_dbObjectOwnerSchema + "." + m_dbObjectName;
          string displayName = OracleSVCRes.GetString(OracleRESStr.NodeTypeTab) + "@" + ConnCtx.UILConn.Name;
          DisplayObjecNotExistsMsg(displayName, fullName);
          UIVNode.IsExpanded = false;
          DepopChildren();

          if (table != null)
          {
            if (table is RelationalTable)
            {
              Icon = OracleRESOENodeIcon.TabRelError;
            }
            else if (table is ObjectTable)
            {
              Icon = OracleRESOENodeIcon.TabObjError;
            }
            else if (table is XMLTable)
            {
              Icon = OracleRESOENodeIcon.TabXMLError;
            }
            else
            {
              Icon = OracleRESOENodeIcon.TabRelError;
            }
          }
          else
          {
            Icon = OracleRESOENodeIcon.TabRelError;
          }
        }
        else
        {
          // The generate-SQL dialog receives a one-element array holding just this table.
          new OracleUILGenerateSqlDialog(ConnCtx.UILConn, new OmoObject[] { table }).Run();
        }
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
      }
    }

    /// <summary>
    /// Requires an open database project and shows a critical message box otherwise. An empty
    /// project name quietly does nothing. Errors from generating or adding the script are shown to
    /// the user with their message and also logged.
    /// </summary>
    private void OnCmdCreateScript2Project(object source, OracleVSGCmdExecArgs args)
    {
      OracleVSGPkg vsgPkg = OracleUILGlobal.VSGPkg;
      OracleUILDBProjectServices projService = vsgPkg.DBProjectServices;

      if (!projService.IsDBProjectOpen())
      {
        vsgPkg.ShowMessageBox(
                                OracleSVCRes.GetString(OracleRESStr.LblCaptionGenerateCreateScript),
                                OracleSVCRes.GetString(OracleRESStr.MsgNoDBProjectOpen),
                                0,
                                OracleVSGMsgBoxBtns.Ok,
                                OracleVSGMsgBoxBtn.Ok,
                                OracleVSGMsgBoxIcon.Critical
                             );
        return;
      }

      try
      {				
        string strDBProjName = projService.GetDBProjectName();
        if (strDBProjName != string.Empty)
        {
          string[] ObjsToScript = new string[] { m_dbObjectName };

          // Scripts only this table, in its owner schema. The result is then added to the project
          // together with the connection's TNS alias.
          ICollection scriptRes = projService.GenerateCreateScriptAsync(ConnCtx, ObjsToScript, m_dbObjectOwnerSchema, OracleUILObjectType.Table);
          projService.AddScriptToProject(strDBProjName, scriptRes, m_dbObjectName, m_dbObjectOwnerSchema, ConnCtx.UILConn.TnsAlias, OracleUILObjectType.Table);	
        }
      }
      catch (Exception e)
      { 
        vsgPkg.ShowMessageBox(
                                OracleUILGlobal.UILContext.MessageBoxTitle,
                                string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorCodeGen), e.Message),
                                0,
                                OracleVSGMsgBoxBtns.Ok,
                                OracleVSGMsgBoxBtn.Ok,
                                OracleVSGMsgBoxIcon.Critical
                             );
        OracleSVCDbg.WriteLine(e);
      }
    }

    /// <summary>
    /// Creates a trigger on this table through a dialog, then makes sure a node for the new trigger
    /// exists under the trigger category, selects it and opens its document window. A deleted table
    /// is handled like in OnCmdCreateScript, except that an unknown subtype gets the unknown-table
    /// icon.
    /// </summary>
    private void OnCmdAddTrig(object source, OracleVSGCmdExecArgs args)
    {
      TableViewBase omoTabOrView = ConnCtx.GetTable(m_dbObjectName, m_dbObjectOwnerSchema);
      
      // check to see if the table does not exist
      // i.e. object has been deleted by another user       
      if (OracleUILHelper.IsObjectDeleted(omoTabOrView))
      {
        string fullName = m_dbObjectOwnerSchema + "." + m_dbObjectName;
        string displayName = OracleSVCRes.GetString(OracleRESStr.NodeTypeTab) + "@" + ConnCtx.UILConn.Name;
        DisplayObjecNotExistsMsg(displayName, fullName);
        UIVNode.IsExpanded = false;
        DepopChildren();
        if (omoTabOrView is RelationalTable)
        {
          Icon = OracleRESOENodeIcon.TabRelError;
        }
        else if (omoTabOrView is ObjectTable)
        {
          Icon = OracleRESOENodeIcon.TabObjError;
        }
        else if (omoTabOrView is XMLTable)
        {
          Icon = OracleRESOENodeIcon.TabXMLError;
        }
        else
        {
          Icon = OracleRESOENodeIcon.TabUnk;
        }
        return;
      }

      OracleUILTriggerDialog dialog = new OracleUILTriggerDialog(ConnCtx, omoTabOrView, 
                                                                 true);

      try
      {
        dialog.Run();

        TriggerBase newTrigger = (TriggerBase) dialog.Trigger;
        if (newTrigger != null)
        {
          // Expanding this node first populates its children when they are not populated yet. That
          // is what creates the trigger category node that PathToNode searches for next.
          if (!ChildPopped) UIVNode.IsExpanded = true;

          string[] path = 
            (string[]) 
            OracleUILTrigCatNode.GetPath(omoTabOrView, ConnCtx).ToArray(typeof(string));
          OracleUILNodeBase trigCatNode = 
            PathToNode( (OracleUILNodeBase) OracleUILGlobal.UILOE.RootNode,
                        path);
          OracleUILTrigNode newUILTrigNode = null;
          if (trigCatNode != null)
          {
            // If the category already holds children, any node already at the new trigger's path
            // is removed and a fresh node is added, so the tree never shows that trigger twice.
            if (trigCatNode.ChildPopped)
            {
              string[] newPath = 
                (string[]) 
                OracleUILTrigNode.GetPath(omoTabOrView, newTrigger.Name,  
                                          newTrigger.OwnerSchemaName, ConnCtx).ToArray(typeof(string));
              OracleUILNodeBase curTrigNode = 
                PathToNode( (OracleUILNodeBase) OracleUILGlobal.UILOE.RootNode,
                            newPath);
              if (curTrigNode != null)
              {
                trigCatNode.RemChild(curTrigNode);
              }

              newUILTrigNode = new OracleUILTrigNode(ConnCtx, 
                                                     newTrigger, IsSynonymChildNode);
              if (newUILTrigNode != null) trigCatNode.AddChild(newUILTrigNode);
            }
            else
            {
              // If the category is not populated, expanding it loads its children, so the new
              // trigger's node is looked up by path instead of being created here.
              trigCatNode.UIVNode.IsExpanded = true;

              string[] newPath = 
                (string[]) 
                OracleUILTrigNode.GetPath(omoTabOrView, newTrigger.Name,  
                                          newTrigger.OwnerSchemaName, ConnCtx).ToArray(typeof(string));
              OracleUILNodeBase uilTrigNode = 
                PathToNode( (OracleUILNodeBase) OracleUILGlobal.UILOE.RootNode, 
                            newPath);
              if (uilTrigNode != null) 
                newUILTrigNode = (OracleUILTrigNode) uilTrigNode;
            }

            if (newUILTrigNode != null)
            {
              OracleUILGlobal.UILOE.UIVOE.SelectedUILNode = newUILTrigNode;
              OracleUILTrigNode.LaunchDocWindow(dialog.Trigger, ConnCtx, 
                                                newUILTrigNode);
            }
          }
        }
      }
      catch (OracleIntEx e)
      {
        // A user cancel in the dialog is reported by setting args.Cancel. Every other OracleIntEx
        // is rethrown to the caller.
        if (e.ExType == OracleIntExType.UserCancel)
        {
          args.Cancel = true;
        }
        else
        {
          throw e;
        }
      }
    }

    /// <summary>
    /// Re-initializes and refreshes the table object held by the context. This relies on GetTable
    /// still returning the table. The recurse flag is left as passed in.
    /// </summary>
    protected override void OnRefreshData(ref bool recurse)
    {
      TableBase table = ConnCtx.GetTable(m_dbObjectName, m_dbObjectOwnerSchema);
      table.Initialize();
      table.Refresh();
    }

    /// <summary>
    /// Builds a replacement node from a freshly fetched table with the same synonym flag, so
    /// caption, icon and menu are all recomputed.
    /// </summary>
    protected override void OnRefreshNode(out OracleUILNodeBase node)
    {
      node = 
        new OracleUILTabNode(ConnCtx, 
                             ConnCtx.GetTable(m_dbObjectName, m_dbObjectOwnerSchema), 
                             IsSynonymChildNode);
    }

    /// <summary>
    /// Both this handler and OnCmdDesign pass names rather than the table object, so the launched
    /// window resolves the table itself.
    /// </summary>
    private void OnCmdRetrieveData(object sender, OracleVSGCmdExecArgs args)
    {
      OracleUILTableViewDataDocData.Launch(m_dbObjectName, m_dbObjectOwnerSchema, true, ConnCtx);
    }

    private void OnCmdDesign(object sender, OracleVSGCmdExecArgs args)
    {
      OracleUILTabDesDocData.Launch(m_dbObjectName, m_dbObjectOwnerSchema, ConnCtx);
    }

    /// <summary>
    /// Fills the children only after Initialize, because the deleted check and the column, type and
    /// category lookups depend on loaded metadata. A null table shows the not-exists message. A
    /// deleted table also gets an error icon, and no children are added in either case.
    /// </summary>
    protected override void OnPopChildren()
    {
      TableBase table = ConnCtx.GetTable(m_dbObjectName, m_dbObjectOwnerSchema);
      if (table == null)
      {
        DisplayObjecNotExistsMsg(OracleSVCRes.GetString(OracleRESStr.NodeTypeTab) + "@" + ConnCtx.UILConn.Name, m_dbObjectOwnerSchema + "." + m_dbObjectName);
        return;
      }
      table.Initialize();

      // check to see if the table does not exist
      // i.e. object has been deleted by another user       
      if (OracleUILHelper.IsObjectDeleted(table))
      {
        DisplayObjecNotExistsMsg(OracleSVCRes.GetString(OracleRESStr.NodeTypeTab) + "@" + ConnCtx.UILConn.Name, m_dbObjectOwnerSchema + "." + m_dbObjectName);

        if (table is RelationalTable)
        {
          Icon = OracleRESOENodeIcon.TabRelError;
        }
        else if (table is ObjectTable)
        {
          Icon = OracleRESOENodeIcon.TabObjError;
        }
        else if (table is XMLTable)
        {
          Icon = OracleRESOENodeIcon.TabXMLError;
        }
        else
        {
          Icon = OracleRESOENodeIcon.TabUnk;
        }
        return;
      }

      ArrayList childNodes = new ArrayList();

      // Relational tables get one node per column. Object tables get a node for their object type
      // when it resolves. XML tables get no children of their own. All three then get constraint,
      // trigger and index category nodes. Any other subtype becomes a leaf.
      if ((table is RelationalTable)|| (table is ObjectTable) || (table is XMLTable))
      {
        if (table is RelationalTable)
        {
          RelationalTable relTable = (RelationalTable) table;
          foreach (Column column in relTable.Columns)
          {
            // Each column has its own try, so a column whose node fails to build is logged and
            // skipped while the rest still appear.
            try
            {
              childNodes.Add(new OracleUILColNode(ConnCtx, column, IsSynonymChildNode));
            }
            catch (Exception ex)
            {
              OracleSVCDbg.WriteLine(ex);
            }
          }
        } 
        else if (table is ObjectTable)
        {
          try
          {
            ObjectTable objTable = (ObjectTable) table;
            ObjectType   objType = ConnCtx.GetObjectType(objTable.ObjectType,
                                                         objTable.DataTypeOwner);
            if (objType != null)
            {
              childNodes.Add(new OracleUILObjectTypeNode(ConnCtx, objType,
                                                         IsSynonymChildNode, true));
            }
          }
          catch(Exception ex)
          {
            OracleSVCDbg.WriteLine(ex);
          }
        } 
        else if (table is XMLTable)
        {
        }
        else
        {
          return;	// should never be here
        }
          
        // Each category node has its own try, so one failing category does not stop the others
        // from being added.
        try
        {
          childNodes.Add(new OracleUILConstCatNode(ConnCtx, table, IsSynonymChildNode));
        }
        catch (Exception ex)
        {
          OracleSVCDbg.WriteLine(ex);
        }
        try
        {
          childNodes.Add(new OracleUILTrigCatNode(ConnCtx, table, IsSynonymChildNode));
        }
        catch (Exception ex)
        {
          OracleSVCDbg.WriteLine(ex);
        }
        try
        {
          childNodes.Add(new OracleUILIdxCatNode(ConnCtx, table, IsSynonymChildNode));
        }
        catch (Exception ex)
        {
          OracleSVCDbg.WriteLine(ex);
        }
        AddChildren(childNodes);
      }
      else
      {
        IsLeaf = true;
      }
    }

    /// <summary>
    /// Adds the tablespace for every table, then subtype-specific properties. Relational tables
    /// show their primary key columns, object tables their type, identifier and substitutability,
    /// and XML tables their root element and schema.
    /// </summary>
    protected override void OnPopProperties()
    {
      TableBase table = ConnCtx.GetTable(m_dbObjectName, m_dbObjectOwnerSchema);
      base.OnPopProperties(table);
    
      Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameTablespace,
                                                   table.TableSpace, 
                                                   OracleRESStr.PropDescTablespace,
                                                   OracleRESStr.PropCatMisc));
               
      if (table is RelationalTable)
      {
        RelationalTable relTab = (RelationalTable) table;
        string strPKCols = "";
        // fFirst becomes true after the first column is appended, so ", " comes before every later
        // column. Values ID and CODE give "ID, CODE", and a table with no primary key columns
        // gives an empty string.
        bool fFirst = false;
        foreach (string pkCol in relTab.PrimaryKeyColumns.Values)
        {
          if (fFirst) strPKCols += ", ";
          strPKCols += pkCol;
          fFirst = true;
        }
        Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNamePrimaryKey, 
                                                     strPKCols,
                                                     OracleRESStr.PropDescPrimaryKey,
                                                     OracleRESStr.PropCatMisc));
      } 
      else if (table is ObjectTable)
      {
        ObjectTable objTab = (ObjectTable) table;
        Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameObjectType, 
                                                     objTab.ObjectType,
                                                     OracleRESStr.PropDescObjectType,
                                                     OracleRESStr.PropCatMisc));
        Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameObjectIdentifier, 
                                                     objTab.ObjectIdentifier,
                                                     OracleRESStr.PropDescObjectIdentifier,
                                                     OracleRESStr.PropCatMisc));
        Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameSubstitutableAtAllLevels, 
                                                     objTab.SubstituteAtAllLevels.ToString(),
                                                     OracleRESStr.PropDescSubstitutableAtAllLevels,
                                                     OracleRESStr.PropCatMisc));
      } 
      else if (table is XMLTable)
      {
        XMLTable xmlTab = (XMLTable) table;
        Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameXmlRootElement, 
                                                     xmlTab.XMLRootElement,
                                                     OracleRESStr.PropDescXmlRootElement,
                                                     OracleRESStr.PropCatMisc));
        Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameXmlSchema, 
                                                     xmlTab.XMLSchema,
                                                     OracleRESStr.PropDescXmlSchema,
                                                     OracleRESStr.PropCatMisc));
      }
    }

    /// <summary>
    /// With justDoTheCleanUp set, only the bookkeeping runs: the table leaves the context's
    /// collection and this node leaves its parent. Otherwise the drop SQL is echoed to the output
    /// window before the drop executes. Every exception is rethrown.
    /// </summary>
    protected override void OnDropData(bool justDoTheCleanUp)
    {
      try
      {
        TableBase omoTable = ConnCtx.GetTable(m_dbObjectName, m_dbObjectOwnerSchema);
        if (omoTable != null)
        {
          omoTable.Initialize();

          if (!justDoTheCleanUp)
          {
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(omoTable.GetDropSQL(OracleUILConn.AppendSchemaName));
            omoTable.Drop(OracleUILConn.AppendSchemaName);
          }
        }
        TableCollection omoTabCol = ConnCtx.GetTables();
        if ((omoTabCol != null) && (omoTable != null)) omoTabCol.Remove(omoTable);
        omoTable = null;
        m_parent.RemChild(this);
      }
      catch (Exception ex)
      {
        // This one server error code marks the node as eligible for a forced drop before the error
        // is passed on.
        if ((ex is OmoException) && ((OmoException) ex).ErrorCode == 2449)
        {
          m_canForceDrop = true;
        }
        throw ex;
      }
    }

    /// <summary>
    /// Same sequence as OnDropData, but with the force variants of the SQL and the drop. It ends
    /// with Refresh rather than removing the node from its parent.
    /// </summary>
    protected override void OnForceDropData()
    {
      TableBase omoTable = ConnCtx.GetTable(m_dbObjectName, m_dbObjectOwnerSchema);
      omoTable.Initialize();
      OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(omoTable.GetDropForceSQL(OracleUILConn.AppendSchemaName));
      omoTable.DropForce(OracleUILConn.AppendSchemaName);
      TableCollection omoTabCol = ConnCtx.GetTables();
      if (omoTabCol != null) omoTabCol.Remove(omoTable);
      omoTable = null;
      Refresh();
    }

    /// <summary>
    /// Fills a drag-and-drop container with three forms of the table: SELECT text, a data reference
    /// and a data-service query. When both synonym parts are null, the table's own name is used for
    /// them.
    /// </summary>
    internal static void PopDragAndDrop(OracleUILDragDropContainer dragDropContainer,
                                        OracleUILConnCtx connCtx,
                                        string tabName, string tabOwnSchName,
                                        string synName, string synOwnSchName)
    {
      if ((synName == null) && (synOwnSchName == null))
      {
        synName = tabName;
        synOwnSchName = tabOwnSchName;
      }

      TableBase omoTable = null;

      // The wait cursor is set only after GetTable returns, and the finally block restores the
      // previous cursor. If GetTable returns null, the resulting exception is logged and omoTable
      // stays null, so the text falls back to "*".
      Cursor cursor = Cursor.Current;
      try
      {
        omoTable = connCtx.GetTable(tabName, tabOwnSchName);
        Cursor.Current = Cursors.WaitCursor;

        omoTable.Initialize();
        foreach (Column column in omoTable.Columns)
        {
          column.Initialize();
        }
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine("Exception while fetching table.");
        OracleSVCDbg.WriteStackTrace();
        OracleSVCDbg.WriteLine(ex);
      }
      finally
      {
        Cursor.Current = cursor;
      }

      // Add 'Text'
      {
        System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();

        strBuilder.Append("SELECT\n");

        if (omoTable == null)
        {
          strBuilder.Append("\t*\n");
        }
        else
        {
          // Each column goes on its own tab-indented line, with a comma after every column but the
          // last. Columns A and B give "\tA,\n\tB\n". A loaded table with zero columns puts FROM
          // straight after SELECT.
          int nCurCol = 0;
          int nTotalCols = omoTable.Columns.Count;
          foreach (Column column in omoTable.Columns)
          {
            string colName = OracleUIVHelper.FormatIdentifier(column.Name);
            if (nCurCol < (nTotalCols - 1))
            {
              strBuilder.AppendFormat("\t{0},\n", colName);
            }
            else
            {
              strBuilder.AppendFormat("\t{0}\n", colName);
            }
            nCurCol++;
          }
        }

        strBuilder.Append("FROM\n");
        // The FROM clause names the synonym, or the table when no synonym was given, and ends the
        // statement with a semicolon.
        strBuilder.AppendFormat("\t{0}", OracleUIVHelper.FormatIdentifier(synOwnSchName, synName));
        strBuilder.Append(";\n");

        string dragDropText = strBuilder.ToString();        

        dragDropContainer.AddObject(new OracleUILDragDropText(dragDropText));
      }

      // Add 'Data Ref'
      {      
        // The data reference always points at the underlying table's name and schema, even when a
        // synonym name is used in the text.
        dragDropContainer.AddObject(new OracleUILDragDropDataRef(new object[]{new  OracleUILDragDropDataRefObject(OracleUILDragDropDataRefObjectType.Table,
                                                                                                                  connCtx.UILConn.Id, tabName, tabOwnSchName)}));     
      }

      // Add 'Data Service'
      {
        // The data-service query formats the synonym name relative to the connection's default
        // schema.
        string queryString = string.Format("SELECT * FROM {0}", OracleUIVHelper.FormatIdentifier(synOwnSchName, synName,
                                                                                                 null, null,
                                                                                                 connCtx.UILConn.DefaultSchemaName));
        dragDropContainer.AddObject(new OracleUILDragDropDataWizComp(connCtx.UILConn.Id, 0, 
                                                                     queryString, synName));
      }
    }

    /// <summary>
    /// A node dragged directly passes null synonym parts, so all three payloads use the table's own
    /// name.
    /// </summary>
    internal override void PopDragAndDrop(OracleUILDragDropContainer dragDropContainer)
    {
      PopDragAndDrop(dragDropContainer, ConnCtx, m_dbObjectName, m_dbObjectOwnerSchema,
                     null, null);
    }
    /// <summary>
    /// Adds this node's keyword after the keywords from the base class.
    /// </summary>
    protected internal override void GetHelpKeywords(ArrayList helpKeywords)
    {
      base.GetHelpKeywords(helpKeywords);
      helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.Table_Node");
    }
  }

  /// <summary>
  /// One entry in the run-on list: a display name, a connection string and the kind of source it
  /// came from.
  /// </summary>
  public class OracleUILRunOnDlgConnInfo
  {
    public string                   m_connName;
    public string                   m_connString;
    public OracleUILRunOnDlgConnType m_connType;

    public OracleUILRunOnDlgConnInfo(string connName, string connString,
                                     OracleUILRunOnDlgConnType connType)
    {
      m_connName = connName;
      m_connString = connString;
      m_connType = connType;
    }
  }

  /// <summary>
  /// Backs the run-on dialog. It gathers connection choices into m_connList and maps the UI
  /// selection back to one of those entries.
  /// </summary>
  public class OracleUILRunOnDlg : OracleUILDialogBase
  {
    /// <summary>
    /// Name of the final list entry, which is added with an empty connection string.
    /// </summary>
    private const string m_tempRef = "<temporary reference>";

    public  OracleUIVRunOnDlg m_uivRunOnDlg;

    /// <summary>
    /// These two strings are newline-separated lists, matched by position: the nth reference name
    /// pairs with the nth connection string.
    /// </summary>
    private string    m_existingDBRefs;
    private string    m_existingDBRefsConnStrs;
    private string    m_defDBRef;
    private string    m_defDBRefConnStr;
    private ArrayList m_connList;

    public OracleUILRunOnDlg(OracleVSGPkg vsgPkg, string existingDBRefs, 
                             string existingDBRefsConnStrs, string defDBRef, 
                             string defDBRefConnStr)
    {
      m_existingDBRefs = existingDBRefs;
      m_existingDBRefsConnStrs = existingDBRefsConnStrs;
      m_defDBRef = defDBRef;
      m_defDBRefConnStr = defDBRefConnStr;

      m_connList = new ArrayList();

      m_uivRunOnDlg = new OracleUIVRunOnDlg(this);
      UIVDialog = m_uivRunOnDlg;
    }

    /// <summary>
    /// Each call appends to the same m_connList without clearing it. Order is: the default
    /// reference if its name is non-empty, then the existing references, then explorer connections
    /// not already present, and last the temporary reference.
    /// </summary>
    public ArrayList GetConnectionList()
    {
      if (m_defDBRef != null && m_defDBRef != String.Empty)
      {
        m_connList.Add(new OracleUILRunOnDlgConnInfo(m_defDBRef, m_defDBRefConnStr,
                                                     OracleUILRunOnDlgConnType.DefaultDatabaseReference));
      }

      // With existing refs "A\nB\n" and default "B", the split yields A, B and an empty string.
      // Only A is added, because the empty name and the default's name are skipped.
      string[] arrExistingDBRefs = m_existingDBRefs.Split(new char[] {'\n'});
      string[] arrExistingDBRefsConnStrs = m_existingDBRefsConnStrs.Split(new char[] {'\n'});

      OracleSVCDbg.Assert(arrExistingDBRefs.Length == arrExistingDBRefsConnStrs.Length);

      for (int inx = 0; inx < arrExistingDBRefs.Length; inx++)
      {
        string dbRef = arrExistingDBRefs[inx];
        string dbRefConnStr = arrExistingDBRefsConnStrs[inx];

        if (dbRef != String.Empty && dbRef != m_defDBRef)
        {
          m_connList.Add(new OracleUILRunOnDlgConnInfo(dbRef, dbRefConnStr,
                                                       OracleUILRunOnDlgConnType.DatabaseReference));
        }
      }

      List<OracleProviderInterfaceConnectionInformation> explorerConnectionList =
        OracleProviderInterfaceConnectionInformation.GetExplorerOracleConnections();

      foreach(OracleProviderInterfaceConnectionInformation connectionInformation in explorerConnectionList)
      {
        // Explorer connections are deduplicated against entries added so far by name plus
        // connection string, using the connection's display string.
        if (FindConnection(connectionInformation.ConnectionName, 
                           connectionInformation.ConnectionDisplayString) == null)
        {
          m_connList.Add(new OracleUILRunOnDlgConnInfo(connectionInformation.ConnectionName,
                                                       connectionInformation.ConnectionString,
                                                       OracleUILRunOnDlgConnType.ExplorerConnection));
        }
      }

      m_connList.Add(new OracleUILRunOnDlgConnInfo(m_tempRef, String.Empty,
                                                   OracleUILRunOnDlgConnType.TemporaryReference));

      return m_connList;
    }

    /// <summary>
    /// Maps the current UI selection back to a list entry. When nothing matches, it returns
    /// InvalidConnectionType.
    /// </summary>
    public OracleUILRunOnDlgConnType GetSelConnectionType()
    {
      object connInfo = FindConnection(m_uivRunOnDlg.SelectedConnection, m_uivRunOnDlg.SelectedConnStr);

      if (connInfo != null)
      {
        return ((OracleUILRunOnDlgConnInfo) connInfo).m_connType;
      }
      else
      {
        return OracleUILRunOnDlgConnType.InvalidConnectionType;
      }
    }

    public string GetSelConnectionString()
    {
      return m_uivRunOnDlg.SelectedConnStr;
    }

    public string GetSelConnection()
    {
      return m_uivRunOnDlg.SelectedConnection;
    }

    /// <summary>
    /// Appends without checking for duplicates, so FindConnection will return the earliest matching
    /// entry.
    /// </summary>
    public void AddConnectionString(string connName, string connStr, 
                                    OracleUILRunOnDlgConnType connType)
    {
      m_connList.Add(new OracleUILRunOnDlgConnInfo(connName, connStr, connType));
    }

    /// <summary>
    /// Returns the first entry whose name is equal and whose connection string
    /// CompareConnectionStrings reports as matching through isNullDBRef. Returns null when no entry
    /// matches.
    /// </summary>
    public OracleUILRunOnDlgConnInfo FindConnection(string connName, string connStr)
    {
      OracleUILRunOnDlgConnInfo connInfo = null;

      foreach (OracleUILRunOnDlgConnInfo val in m_connList)
      {
        if (connName == val.m_connName)
        {
          bool isNullDBRef = true;
          OracleUILGlobal.VSGPkg.DBProjectServices.CompareConnectionStrings(out isNullDBRef, connStr, val.m_connString);
          if (isNullDBRef == true)
          {
            connInfo = val;
            break;
          }
        }
      }

      return connInfo;
    }
    
    /// <summary>
    /// Any dialog result other than OK, taken from UIVDialog rather than the parameter, marks the
    /// dialog as cancelled.
    /// </summary>
    protected override void PostRun(DialogResult result)
    {
      if (UIVDialog.DialogResult != DialogResult.OK)
      {
        SetCancelled(true);
      }
    }
  }
}
