/*
 * Represents one attribute of an object type as a leaf node in the explorer tree, showing
 * read-only properties and opening the document window of the parent type through an edit command.
 * The constructor derives the owner, name, id, rank, icon and context menu from the
 * ObjectAttribute. OnRefreshNode rebuilds the node from the same attribute. OnPopProperties
 * initializes the attribute before reading its ordinal, inherited flag and parent type name.
 */
using System.Collections;
using EnvDTE;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;
using Omo = Oracle.Management.Omo;

namespace Oracle.VsDevTools {
  // has no child, exposed read-only properties
  internal sealed class OracleUILObjectTypeAttributeNode : OracleUILTypedNodeBase {
    private ObjectAttribute m_omoAttrObj;
    private int m_attributeOridinal;
    private bool m_isInlineUDT;
    /// <summary>
    /// Loaded from resources once for the type and shared by every instance as the node type name.
    /// </summary>
    private static string g_strTypeNameObjAttr = OracleSVCRes.GetString(OracleRESStr.NodeTypeObjectTypeAttribute);

    internal const string TypeId = "ObjAttr@";

    internal OracleUILObjectTypeAttributeNode(OracleUILConnCtx connCtx, ObjectAttribute objAttr, int attributeOrdinal, bool isSynonymChildNode, bool isInlineUDT)
      : base(connCtx, isSynonymChildNode) {
      m_isInlineUDT = isInlineUDT;
      m_omoAttrObj = objAttr;
      m_dbObjectOwnerSchema = m_omoAttrObj.OwnerSchemaName;
      m_dbObjectName = m_omoAttrObj.Name;
      m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.ObjectAttribute;
      m_nodeType = OracleUILPrivilegesDialog.NodeType.ObjectNode;
      // The id joins TypeId and the attribute name, so an attribute ADDR gets ObjAttr@ADDR.
      m_id = TypeId + m_dbObjectName;
      m_ctxMenuGuid = OracleRESSat.guidCmdSet;
      
      m_attributeOridinal = attributeOrdinal;
      m_caption = m_dbObjectName;
      // Rank combines the given ordinal with the attribute's own ordinal: with attributeOrdinal 2
      // and Ordinal 3 the rank is 23.
      m_rank = attributeOrdinal * (int)10 + (int)m_omoAttrObj.Ordinal;
      m_typeName = g_strTypeNameObjAttr;
      // Nodes under a synonym or an inline UDT get a different context menu id from standalone
      // attribute nodes.
      if (IsSynonymChildNode || m_isInlineUDT) {
        m_ctxMenuId = 4098;
      }
      else {
        m_ctxMenuId = 4185;
      }
      m_icon = OracleRESOENodeIcon.ObjectTypeAttribute;
      // Inherited attributes get their own icon here, but a successful UpdateNodeInfo later resets
      // the icon to the plain attribute icon.
      if (m_omoAttrObj.IsInherited) {
        m_icon = OracleRESOENodeIcon.ObjectTypeInheritedAttribute;
      }
      this.RefreshParent = true;
      IsLeaf = true;
    }

    public override bool DoActionOnDoubleClick {
      get { return true; }
    }

    protected override void OnInitCmdTarget() {
      OracleVSGCmd cmd = null;
      base.OnInitCmdTarget();
      // Registers the edit command as always enabled. OnCmdEditType opens the document window for
      // the parent object type and then sets Cancel on the arguments.
      cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 81u);
      cmd.Enabled = true;
      cmd.Execed += new OracleVSGCmdExecHandler(OnCmdEditType);
    }

    private void OnCmdEditType(object sender, OracleVSGCmdExecArgs args) {
      LaunchDocWindow(false);
      args.Cancel = true;
    }

    protected override void OnPopChildren() {}
    protected override void OnRefreshNode(out OracleUILNodeBase node) {
      // Rebuilding with ordinal 0 makes the rank equal to the attribute's own Ordinal, for example
      // 3 instead of 23.
      int currentAttributeOrdinal = 0; // the ordinal is always zero for attribute
      if (m_omoAttrObj == null) {
        node = null;
        return;
      }
      node = new OracleUILObjectTypeAttributeNode(ConnCtx, m_omoAttrObj, currentAttributeOrdinal, IsSynonymChildNode, m_isInlineUDT);
    }

    /// <summary>
    /// On success, the icon is reset to the plain attribute icon through the Icon setter, which
    /// also calls FireIconChangedEvent. This happens even for inherited attributes.
    /// </summary>
    internal override void UpdateNodeInfo(bool bResult) {
      if (!bResult)
        return;
      Icon = OracleRESOENodeIcon.ObjectTypeAttribute;
    }

    internal void LaunchDocWindow(bool bTryUsingPkgBody) {
      OracleUILMethodDoc.LaunchDocWindow(m_omoAttrObj.Parent
              , ConnCtx, this, bTryUsingPkgBody, false);
    }

    /// <summary>
    /// A double click calls PopChildren, but OnPopChildren adds nothing, in line with the IsLeaf
    /// flag set in the constructor.
    /// </summary>
    protected override void OnUIVNodeDoubleClicked(object source, OracleUIVNodeEventArgs args) {
      PopChildren();
    }

    protected override void OnPopProperties() {
      base.OnPopProperties(m_omoAttrObj);
      // Initialize runs after the base properties are added and before the ordinal, inherited flag
      // and parent type name are read from the attribute.
      m_omoAttrObj.Initialize();
      Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameAttributesOrdinal
        , m_omoAttrObj.Ordinal, OracleRESStr.PropDescAttributesNum
        , OracleRESStr.PropCatMisc));
      Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameInherited
        , m_omoAttrObj.IsInherited, OracleRESStr.PropDescInherited, OracleRESStr.PropCatMisc));
      Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameObjectType
        , (m_omoAttrObj.Parent as Omo.ObjectType).Name,
        OracleRESStr.PropDescObjectType, OracleRESStr.PropCatMisc));
    }

    public override OracleRESOENodeIcon Icon {
      get {
        if (m_omoAttrObj != null)
        {
          ObjectType objectTypeObj = m_omoAttrObj.Parent as Omo.ObjectType;
          bool isDebug = false;
          if (ConnCtx.UILConn.OmoConn.DBVersion >= Omo.DatabaseVersion.Ora9iR1)
          {
            isDebug = (objectTypeObj != null) ? objectTypeObj.IsCompiledWithDebug : false;
          }
          if (isDebug)
          {
            return m_icon;
          }
        }
        return m_icon;
      }
      set {
        m_icon = value;
        FireIconChangedEvent();
      }
    }
    
    /// <summary>
    /// Adds the help keyword for this node after the base keywords.
    /// </summary>
    protected internal override void GetHelpKeywords(ArrayList helpKeywords) {
      base.GetHelpKeywords(helpKeywords);
      helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.Object_Attribute_Node");
    }
  }
}
