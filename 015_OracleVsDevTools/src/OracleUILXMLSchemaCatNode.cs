/*
 * Represents the XML schema category node under a schema's XML DB node, listing one child node for
 * each XML schema in the connection's schema collection. Refresh reloads that collection without
 * recursing into children. Its create command runs the XML schema dialog and, once the new schema
 * is in the database, makes sure the connection's collection and the tree both contain it, then
 * selects its node.
 */
using System;
using System.Collections;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.OLE.Interop;
using OL = Oracle.Management.Omo;
using OraBaseType = OracleInternal.ServiceObjects;
using System.Data;
using System.ComponentModel.Design;

namespace Oracle.VsDevTools
{
	#region OracleUILXMLSchemaNode classes
	internal class OracleUILXMLSchemaCatNode  : OracleUILConnChildNodeBase
	{
		#region Constants
		/// <summary>
		/// The category id has no name part, so it is only unique within its parent's path.
		/// </summary>
		internal const string TypeId = "XMLSchemaCat@";

        private static string g_strNodeCaption
        = OracleSVCRes.GetString(OracleRESStr.NodeCaptionXMLSchemaCat);			
		#endregion		
		#region Public interface

		/// <summary>
		/// The path is the XML DB node's path for the owner schema with this category's id
		/// appended.
		/// </summary>
		internal static ArrayList GetPath(
            OracleUILConnCtx connCtx,
            string ownerSchemaName
			)
		{
            ArrayList path = OracleUILXMLDBNode.GetPath(connCtx, ownerSchemaName);
			path.Add(GetId());
			return path;
		}

		internal static string GetId()
		{
			return TypeId;
		}

		internal OracleUILXMLSchemaCatNode(OracleUILConnCtx connCtx)
			 : base(connCtx)
		{
			m_id = TypeId;

			m_caption = g_strNodeCaption;
			m_icon = OracleRESOENodeIcon.XMLSchemaCat;
			// Fixed rank for the category among its sibling nodes.
			m_rank = 1000;
			m_ctxMenuGuid = OracleRESSat.guidCmdSet;
			m_ctxMenuId = 4132;

			m_nodeType = OracleUILPrivilegesDialog.NodeType.CategoryNode;
			m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.XmlSchema;
		}
		#endregion

		#region Overridden methods

		protected override void OnInitCmdTarget()
		{
			base.OnInitCmdTarget();

            OracleVSGCmd CreateXmlSchemaCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 22);
            CreateXmlSchemaCmd.Execed += new OracleVSGCmdExecHandler(OnCmdCreateXMLSchema);
        }

		protected override void OnRefreshData(ref bool recurse)
		{
			ConnCtx.RefreshCollection(OracleUILConnCollectionType.XmlSchema);
            // Only the schema collection is reloaded; recurse is set to false so the refresh does
            // not go on into the children.
            recurse = false;
		}

		protected override void OnRefreshNode(out OracleUILNodeBase node)
		{
			node = new OracleUILXMLSchemaCatNode(ConnCtx);
		}

		protected override void OnPopChildren()
		{
            OL.XMLSchemaCollection xmlSchemaCollection = ConnCtx.GetXMLSchemas();
            ArrayList children = new ArrayList();

            foreach (OL.XMLSchema xmlSchema in xmlSchemaCollection)
            {
                // A schema whose node cannot be built is logged and skipped, so the others are
                // still listed.
                try
                {
                    OracleUILXMLSchemaNode xmlschemaNode
                     = new OracleUILXMLSchemaNode(ConnCtx, xmlSchema);
                    children.Add(xmlschemaNode);
                }
                catch (Exception e)
                {
                    OracleSVCDbg.WriteLine(e);
                }
            }
			AddChildren(children);
		}

		#endregion

		#region Command handling
        /// <summary>
        /// Runs the create dialog; only a schema whose state is InDatabase is added to the tree,
        /// under the category node found by the owner schema's path.
        /// </summary>
        private void OnCmdCreateXMLSchema(object source, OracleVSGCmdExecArgs args)
        {
            try
            {                
                OracleUILXMLSchemaDialog xmlSchemaDlg = new OracleUILXMLSchemaDialog(ConnCtx);    
                xmlSchemaDlg.Run();
                if(xmlSchemaDlg.XMLSchema != null && xmlSchemaDlg.XMLSchema.State == OL.ObjectState.InDatabase)
                {
                    string[] ns = (string[])GetPath(ConnCtx,
                                        xmlSchemaDlg.XMLSchema.OwnerSchemaName).ToArray(typeof(string));

                    OracleUILXMLSchemaCatNode ucsNode = (OracleUILXMLSchemaCatNode)PathToNode(OracleUILGlobal.UILOE.RootNode, ns, true);
                    if (ucsNode != null)
                    {
                        // The connection context of the node found by path is used from here on in
                        // place of this node's context.
                        OracleUILConnCtx ncc = ConnCtx;
                        ncc = ucsNode.ConnCtx;
                        try
                        {
                            // Probes the context's cache for the new schema; an ObjNoLongerExists
                            // exception means it is not there, so the schema is added to the
                            // collection, and any other internal exception is rethrown.
                            ncc.GetXMLSchema(xmlSchemaDlg.XMLSchema.Name, xmlSchemaDlg.XMLSchema.OwnerSchemaName);
                        }
                        catch (OracleIntEx e)
                        {
                            // Just make sure it is the expected exception type
                            if (OracleIntExType.ObjNoLongerExists == e.ExType)
                            {
                                ncc.GetXMLSchemas().Add(xmlSchemaDlg.XMLSchema);
                            }
                            else
                            {
                                throw e;
                            }
                        }
                        if (!ucsNode.UIVNode.IsExpanded)
                        {
                            ucsNode.UIVNode.IsExpanded = true;
                        }
                        string[] ns2 = (string[])OracleUILXMLSchemaNode.GetPath(xmlSchemaDlg.XMLSchema.Name,
                                            xmlSchemaDlg.XMLSchema.OwnerSchemaName, ncc).ToArray(typeof(string));

                        OracleUILNodeBase n = PathToNode(OracleUILGlobal.UILOE.RootNode, ns2);
                        // An existing node that still has a parent is refreshed; otherwise a new
                        // node is added under the category.
                        if (null != n && n.Parent != null)
                        {
                            ((OracleUILXMLSchemaNode)n).Refresh();
                        }
                        else
                        {
                            ucsNode.AddChild(new OracleUILXMLSchemaNode(ncc, xmlSchemaDlg.XMLSchema));
                        }

                        // The node is looked up again after the add so that the node actually in
                        // the tree is selected.
                        n = PathToNode(OracleUILGlobal.UILOE.RootNode, ns2);
                        if (n != null)
                        {
                            OracleUILGlobal.UILOE.UIVOE.SelectedUILNode = n;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A user cancel sets args.Cancel; any other error is logged and its message shown
                // to the user.
                if (e is OracleIntEx && ((OracleIntEx)e).ExType == OracleIntExType.UserCancel)
                {
                    args.Cancel = true;
                }
                else
                {
                    OracleSVCDbg.WriteLine(e);
                    OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, e.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                }
            }
        }        
        #endregion

		#region Miscellaneous methods

		protected internal override void GetHelpKeywords(ArrayList helpKeywords)
		{
			base.GetHelpKeywords(helpKeywords);
			helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.XML_Schemas_Node");
		}
		#endregion
	}
	#endregion
}
