/*
 * Provides the tree node that groups a table's indexes under a connection. The constructor keeps
 * only the parent table's name and owner schema, not the TableBase object. Each later use looks
 * the table up again through ConnCtx and initializes it. That lookup drives two things: the Design
 * Tab command, which is added unless the table is a nested table type, and child population, which
 * adds one OracleUILIdxNode per index.
 */
using System;
using System.Collections;

using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
public sealed class OracleUILIdxCatNode : OracleUILConnChildNodeBase
{
public const string TypeId = "IdxCat@";

/// <summary>
/// Table name captured at construction. Together with m_dbObjectOwnerSchema it is the key GetParent
/// uses to find the table again.
/// </summary>
private readonly string ParName;

//==============================================================================
// Constructs an instance.
//==============================================================================
public OracleUILIdxCatNode(OracleUILConnCtx connCtx, TableBase parent, bool isSynonymChildNode) : base(connCtx, isSynonymChildNode)
{
    m_id = TypeId;
    m_dbObjectOwnerSchema = parent.OwnerSchemaName;
    m_nodeType = OracleUILPrivilegesDialog.NodeType.CategoryNode;
    m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.Index;

    ParName = parent.Name;

    m_caption = g_strNodeCaption;
    m_icon = OracleRESOENodeIcon.IdxCat;

    m_rank = 10010;

    m_ctxMenuGuid = OracleRESSat.guidCmdSet;
    // Synonym children get the default context menu instead of the index-category menu.
    if (IsSynonymChildNode)
        m_ctxMenuId = OracleRESSat.IDM_OEDefCtx;
    else
        m_ctxMenuId = OracleRESSat.IDM_IdxCatCtx;

    RefreshParent = true;
}

//==============================================================================
// Gets the parent.
//==============================================================================
private TableBase GetParent()
{
    // Fetches a fresh TableBase on every call rather than keeping the one given to the
    // constructor, and returns null when ConnCtx no longer finds the table.
    TableBase parent = ConnCtx.GetTable(ParName, m_dbObjectOwnerSchema);
    if (parent == null)
        return null;
    parent.Initialize();
    return parent;
}

protected override void OnInitCmdTarget()
{
    base.OnInitCmdTarget();

    TableBase parent = GetParent();    
    //Condition added to avoid showing Design option when
    //1) Category node is for Nested Table
    //2) Nested table is Synonym Child.
    if(!OracleUILHelper.IsNestedTableTypeTable(parent, ConnCtx))
    {
        OracleVSGCmd cmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, OracleRESSat.cmdidDesignTab);
        cmd.Execed += new OracleVSGCmdExecHandler(this.OnCmdDesignTab);
    }
}

//==============================================================================
// OracleVSGCmd.Execed(DesignTab).
//==============================================================================
private void OnCmdDesignTab(object sender, OracleVSGCmdExecArgs args)
{
    // Opens the designer for the parent table, located by its name and schema, not for any single
    // index.
    OracleUILTabDesDocData.Launch(ParName, m_dbObjectOwnerSchema, ConnCtx);
}

//==============================================================================
// OracleVSGObject.OnPopChildren.
//==============================================================================
protected override void OnPopChildren()
{
    // A table that can no longer be found leaves the node with no children.
    TableBase parent = GetParent();
    if (parent == null)
        return;

    ArrayList arrChildren = new ArrayList();
    foreach (Index obj in parent.Indexes)
    {
        // Each index is wrapped on its own, so a node that fails to build is logged and skipped
        // while the remaining indexes are still added.
        try
        {
            { arrChildren.Add(new OracleUILIdxNode(ConnCtx, obj, IsSynonymChildNode)); }

        }
        catch (Exception ex)
        {
            OracleSVCDbg.WriteLine(ex);
        }
    }
    AddChildren(arrChildren);
}

protected internal override void GetHelpKeywords(ArrayList helpKeywords)
{
    base.GetHelpKeywords(helpKeywords);
    helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.Indexes_Node");
}

//==============================================================================
private static string g_strNodeCaption = OracleSVCRes.GetString(OracleRESStr.NodeCaptionIdxCat);
}

}
