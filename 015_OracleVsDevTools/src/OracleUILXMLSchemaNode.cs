/*
 * Models one XML schema in a connection's tree as a leaf node keyed by owner schema and schema
 * name. No reference to the XMLSchema object is kept. Each operation fetches it again from the
 * connection context by name and owner, then initializes or refreshes it as needed. Before a drop
 * or a refresh, OnObjectDeletedPromptUser decides whether to go on. A drop writes the drop SQL to
 * the output pane, deletes the schema with cascade, and takes it out of the collection and the
 * parent node.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.VSHelp;
using Oracle.Management.Omo;


namespace Oracle.VsDevTools
{
  internal class OracleUILXMLSchemaNode : OracleUILConnChildNodeBase
  {
    // TypeId in OOE
    internal const string TypeId = "XMLSchema@";
    private static string g_strTypeName = OracleSVCRes.GetString(OracleRESStr.NodeTypeXmlSchema);

    internal static ArrayList GetPath(string xmlSchemaName, string xmlOwnerSchemaName, OracleUILConnCtx connCtx)
    {
      ArrayList path = OracleUILXMLSchemaCatNode.GetPath(connCtx, xmlOwnerSchemaName);

      path.Add(GetId(xmlSchemaName, xmlOwnerSchemaName));

      return path;
    }

    internal static string GetId(string xmlSchemaName, string xmlOwnerSchemaName)
    {
      return TypeId + xmlOwnerSchemaName + "." + xmlSchemaName;
    }

    internal OracleUILXMLSchemaNode( OracleUILConnCtx connCtx, Oracle.Management.Omo.XMLSchema xmlschema )
      : base( connCtx )
    {
        m_dbObjectName = xmlschema.Name;
        m_dbObjectOwnerSchema = xmlschema.OwnerSchemaName;
        m_nodeType = OracleUILPrivilegesDialog.NodeType.ObjectNode;
        m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.XmlSchema;

        string strObjectFullyQualifiedName = m_dbObjectOwnerSchema + "." + m_dbObjectName;
        m_id = TypeId + strObjectFullyQualifiedName;
        // Schemas owned by the connection's own schema get rank 0, and schemas from any other
        // owner get rank 1.
        m_rank = ( ( m_dbObjectOwnerSchema == connCtx.OwnerSchemaName ) ? 0 : 1 );
        m_icon = OracleRESOENodeIcon.XMLSchema;
        // The caption shows the fully qualified URL rather than the object name that the id is
        // built from.
        m_caption = xmlschema.FullQualifiedURL;
        m_ctxMenuGuid = OracleRESSat.guidCmdSet;
        m_ctxMenuId   = 4160;

        // A leaf node has no children to expand, which is why OnPopChildren only defers to
        // PopChildren.
        m_leaf = true;
        m_typeName = g_strTypeName;
    }

    protected override void OnInitCmdTarget()
    {
        base.OnInitCmdTarget();

      OracleVSGCmd cmd;
       // The node is bound to the shell's standard Delete command, so pressing Delete on the node
       // runs OnCmdDrop.
       cmd = m_cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97, (uint)OracleEXTVs.cmdidDelete);
       cmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdDrop);
    }

    protected override void OnRefreshData(ref bool recurse)
    {
      Management.Omo.XMLSchema xmlschema = ConnCtx.GetXMLSchema(m_dbObjectName, m_dbObjectOwnerSchema);
      // Initialize runs before Refresh on the freshly fetched object.
      xmlschema.Initialize();
      xmlschema.Refresh();
    }

    protected override bool OnPreDropData()
    {
      Management.Omo.XMLSchema xmlschema = ConnCtx.GetXMLSchema(m_dbObjectName, m_dbObjectOwnerSchema);
      // The false flag marks a drop rather than a refresh, and the answer returned decides whether
      // the drop goes on.
      return OnObjectDeletedPromptUser(xmlschema, SchemaObjectType.XmlSchema, false );
    }

    protected override bool OnPreRefresh()
    {
      Management.Omo.XMLSchema xmlschema = ConnCtx.GetXMLSchema(m_dbObjectName, m_dbObjectOwnerSchema);
      // The same check as before a drop, with the flag set to true for the refresh case.
      return OnObjectDeletedPromptUser(xmlschema, SchemaObjectType.XmlSchema, true);
    }

    protected override void OnRefreshNode( out OracleUILNodeBase node )
    {
      node = new OracleUILXMLSchemaNode(ConnCtx, ConnCtx.GetXMLSchema(m_dbObjectName, m_dbObjectOwnerSchema));
    }

    internal string XMLSchemaName
    {
      get { return m_dbObjectName; }
    }


    protected override void OnPopChildren()
    {
      PopChildren();
    }

    protected override void OnDropData(bool justDoTheCleanUp)
    {   
      Management.Omo.XMLSchema xmlSchema = ConnCtx.GetXMLSchema(m_dbObjectName, m_dbObjectOwnerSchema);
      // With justDoTheCleanUp true, nothing is deleted on the server, and only the local
      // collection and tree are brought up to date.
      if (!justDoTheCleanUp)
      {
        xmlSchema.Initialize();

        // The drop SQL is written to the output pane before Delete runs, so the statement is shown
        // even if the delete then fails.
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(xmlSchema.GetDropSQL(OracleUILConn.AppendSchemaName));
        xmlSchema.Delete(XMLSchemaDeleteOption.DeleteCascade);
      }

      XMLSchemaCollection xmlSchemas = ConnCtx.GetXMLSchemas();
      // The Contains check makes removal harmless when the schema is no longer in the collection.
      if(xmlSchemas.Contains(xmlSchema))
      {
        xmlSchemas.Remove(xmlSchema);
      }
      if(justDoTheCleanUp)
      {
        try
        {
          // In the cleanup case a failing Refresh is swallowed so that the node is still removed
          // below.
          xmlSchema.Refresh();
        }
        catch
        {}
      }

      xmlSchema = null;

      // Removing this node from its parent comes last, after the server and collection work.
      m_parent.RemChild(this);
    }

    protected override void OnPopProperties()
    {
      Management.Omo.XMLSchema xmlSchema = ConnCtx.GetXMLSchema(m_dbObjectName, m_dbObjectOwnerSchema);
      // The object must be initialized before its URL and scope are read below.
      xmlSchema.Initialize();

      base.OnPopProperties(xmlSchema);

      Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameFullyQualifiedSchemaURL, xmlSchema.FullQualifiedURL, OracleRESStr.PropDescFullyQualifiedSchemaURL, OracleRESStr.PropCatMisc));
      Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameURL, xmlSchema.URL, OracleRESStr.PropDescURL, OracleRESStr.PropCatMisc));

      string strScope;
      // IsLocal is shown as the text LOCAL, and anything else as GLOBAL.
      if(xmlSchema.IsLocal)
      {
        strScope = "LOCAL";
      }
      else
      {
        strScope = "GLOBAL";
      }
      Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameScope, strScope, OracleRESStr.PropDescScope, OracleRESStr.PropCatMisc));
     
      string strDateCreated = string.Empty;
      string strDateModified = string.Empty;

      Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameTimeCreated, strDateCreated, OracleRESStr.PropDescTimeCreated, OracleRESStr.PropCatMisc));
      Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameTimeEdited, strDateModified, OracleRESStr.PropDescTimeEdited, OracleRESStr.PropCatMisc));
    }

    protected internal override void GetHelpKeywords(ArrayList helpKeywords)
    {
      base.GetHelpKeywords( helpKeywords );
      helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.XML_Schema_Node" );
    }
  }
}
