/*
 * Represents one XML schema as a leaf node in the connection's tree, identified by owner and name.
 * The node keeps only that owner and name. Each operation looks the schema up again through the
 * connection context and initializes it before use. Dropping can either delete the schema in the
 * database or only clean up local state. Both paths remove the schema from the cached collection
 * and remove the node from its parent. The properties add URLs, scope and timestamps to the common
 * ones.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
  internal class OracleUILXMLSchemaNode : OracleUILConnChildNodeBase
  {
    // static
    internal const string TypeId = "XMLSchema@";
    /// <summary>
    /// Appends this schema's id to the XML schema category path of its owner.
    /// </summary>
    internal static ArrayList GetPath( string xmlSchemaName, string xmlOwnerSchemaName, OracleUILConnCtx connCtx )
    {
      ArrayList path = OracleUILXMLSchemaCatNode.GetPath( connCtx, xmlOwnerSchemaName );
      path.Add( OracleUILXMLSchemaNode.GetId( xmlSchemaName, xmlOwnerSchemaName ) );
      return path;
    }
    internal static string GetId( string xmlSchemaName, string xmlOwnerSchemaName )
    {
      return OracleUILXMLSchemaNode.TypeId + xmlOwnerSchemaName + "." + xmlSchemaName;
    }
    
    // ctors/dtors
    internal OracleUILXMLSchemaNode( OracleUILConnCtx connCtx, XMLSchema xmlschema ) : base( connCtx )
    {
      // Only name and owner are stored; the XMLSchema object itself is not kept by the node.
      m_dbObjectName = xmlschema.Name;
      m_dbObjectOwnerSchema = xmlschema.OwnerSchemaName;
      
      m_nodeType = OracleUILPrivilegesDialog.NodeType.ObjectNode;
      m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.XmlSchema;

      string strFullDBObjName = m_dbObjectOwnerSchema + "." + m_dbObjectName;
      m_id = OracleUILXMLSchemaNode.TypeId + strFullDBObjName;
      // Rank 0 marks schemas owned by the connection's own schema, and 1 marks all others.
      m_rank = ( ( m_dbObjectOwnerSchema == connCtx.OwnerSchemaName ) ? 0 : 1 );
      m_icon = OracleRESOENodeIcon.XMLSchema;
      // The caption is the fully qualified URL rather than the schema name.
      m_caption = xmlschema.FullQualifiedURL;
      m_ctxMenuGuid = OracleRESSat.guidCmdSet;
      m_ctxMenuId = 4160;
      m_leaf = true;
      m_typeName = OracleUILXMLSchemaNode.g_strTypeName;
    }
    
    // virtuals
    protected override void OnInitCmdTarget( )
    {
      base.OnInitCmdTarget( );
      // The standard Delete command is routed to OnCmdDrop.
      OracleVSGCmd vsgCmd = m_cmdTarget.CreateCmd( OracleEXTVs.guidVSStd97, ( uint ) Microsoft.VisualStudio.VSConstants.VSStd97CmdID.Delete );
      vsgCmd.Execed += new OracleVSGCmdExecHandler(OnCmdDrop);
    }
    protected override void OnRefreshData( ref bool recurse )
    {
      XMLSchema xmlschema = this.ConnCtx.GetXMLSchema( m_dbObjectName, m_dbObjectOwnerSchema );
      // Initialize is called before Refresh, as in the other methods that read the schema.
      xmlschema.Initialize();     
      xmlschema.Refresh();
    }
    protected override bool OnPreDropData()
    {     
      XMLSchema xmlschema = this.ConnCtx.GetXMLSchema(m_dbObjectName, m_dbObjectOwnerSchema);
      // OnPreDropData and OnPreRefresh make the same call and differ only in the final flag passed
      // to OnObjectDeletedPromptUser.
      return this.OnObjectDeletedPromptUser(xmlschema, SchemaObjectType.XmlSchema, false);
    }
    protected override bool OnPreRefresh()
    {
      XMLSchema xmlschema = this.ConnCtx.GetXMLSchema(m_dbObjectName, m_dbObjectOwnerSchema);
      return this.OnObjectDeletedPromptUser(xmlschema, SchemaObjectType.XmlSchema, true);
    }
    protected override void OnRefreshNode( out OracleUILNodeBase node )
    {
      node = new OracleUILXMLSchemaNode( this.ConnCtx, this.ConnCtx.GetXMLSchema(m_dbObjectName, m_dbObjectOwnerSchema) );
    }

    //internal
    internal string XMLSchemaName
    {
      get { return m_dbObjectName; }
    }
    
    // protected
    protected override void OnPopChildren()
    {
      // no child
      this.PopChildren();
    }
    protected override void OnDropData( bool justDoTheCleanUp )
    {
      XMLSchema xmlschema = this.ConnCtx.GetXMLSchema( m_dbObjectName, m_dbObjectOwnerSchema );
      // When justDoTheCleanUp is true, the database delete is skipped and only local state is
      // cleaned up.
      if( ! justDoTheCleanUp )
      {
        xmlschema.Initialize();
        // The drop statement is written to the output pane before the cascading delete runs.
        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage( xmlschema.GetDropSQL( OracleUILConn.AppendSchemaName ) );
        xmlschema.Delete( XMLSchemaDeleteOption.XMLSchemaDeleteOptionCascade );
      }
      XMLSchemaCollection xmlschemas = this.ConnCtx.GetXMLSchemas();
      // The collection is checked first, so a schema that is already absent from it is not removed
      // again.
      if( xmlschemas.Contains( xmlschema ) )
      {
        xmlschemas.Remove( xmlschema );
      }
      // refresh
      if( justDoTheCleanUp )
      {
        // In cleanup mode any error from Refresh is ignored, so the node is still removed.
        try
        {
          xmlschema.Refresh();
        }
        catch
        {
        }
      }
      // After this step the node removes itself from its parent's children.
      xmlschema = null;
      
      // remove node from parent's child
      m_parent.RemChild( this );
    }
    protected override void OnPopProperties()
    {
      XMLSchema xmlschema = this.ConnCtx.GetXMLSchema( m_dbObjectName, m_dbObjectOwnerSchema );
      // Initialized before base.OnPopProperties reads the common properties from the schema.
      xmlschema.Initialize();
      base.OnPopProperties( xmlschema );

      Properties.AddProperty( new OracleUILProperty( 
                               OracleRESStr.PropNameFullyQualifiedSchemaURL,
                               xmlschema.FullQualifiedURL,
                               OracleRESStr.PropDescFullyQualifiedSchemaURL,
                               OracleRESStr.PropCatMisc ) );
      Properties.AddProperty( new OracleUILProperty( 
                               OracleRESStr.PropNameURL, 
                               xmlschema.URL, 
                               OracleRESStr.PropDescURL, 
                               OracleRESStr.PropCatMisc ) );
      string strScope;
      // IsLocal maps to LOCAL; otherwise the scope is GLOBAL.
      if( xmlschema.IsLocal )
        strScope = "LOCAL";
      else
        strScope = "GLOBAL";
      Properties.AddProperty( new OracleUILProperty( 
                               OracleRESStr.PropNameScope,
                               strScope, 
                               OracleRESStr.PropDescScope,  
                               OracleRESStr.PropCatMisc ) );
      
      string strOracleCreateDate = string.Empty;
      string strOracleModifyDate = string.Empty;
      // Dates are read only for an existing schema; otherwise both date properties show empty
      // text.
      if( xmlschema.State == ObjectState.Existing )
      {
        strOracleCreateDate = xmlschema.OracleCreateDateTime;
        strOracleModifyDate = xmlschema.OracleModifyDateTime;
      }
      Properties.AddProperty( new OracleUILProperty( 
                               OracleRESStr.PropNameTimeCreated, 
                               strOracleCreateDate, 
                               OracleRESStr.PropDescTimeCreated, 
                               OracleRESStr.PropCatMisc ) );
      Properties.AddProperty( new OracleUILProperty( 
                               OracleRESStr.PropNameTimeEdited, 
                               strOracleModifyDate, 
                               OracleRESStr.PropDescTimeEdited, 
                               OracleRESStr.PropCatMisc ) );
    }
    protected internal override void GetHelpKeywords(ArrayList helpKeywords)
    {
      base.GetHelpKeywords(helpKeywords);
      helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.XML_Schema_Node");
    }

    //private/static
    private static string g_strTypeName = OracleSVCRes.GetString( OracleRESStr.NodeTypeXmlSchema );
  }
}
