/*
 * Shows one index as a leaf node in the explorer tree for a connection. The constructor records
 * the names of the index and of its parent object from the Omo index. It also sets the node's id,
 * caption, icon, context menu and type name. Later calls never keep the index object: GetIdx finds
 * it again through GetParent, by its full name on the parent's Indexes, and throws
 * ObjNoLongerExists if it has gone. OnPopProperties fills the property grid from that fresh
 * lookup. OnInitCmdTarget wires a command that opens the table designer for the stored parent
 * names.
 */
using System;
using System.Collections;
using System.Windows.Forms.Design;
using System.Resources;
using Oracle.Management.Omo;

using OIdex=Oracle.Management.Omo.Index;

namespace Oracle.VsDevTools
{
  public sealed class OracleUILIdxNode : OracleUILConnChildNodeBase
  {
    public const string TypeId = "Idx@";
    /// <summary>
    /// Owner and name of idx.Parent, taken once in the constructor so GetParent and the design
    /// command can look that object up again by name.
    /// </summary>
    readonly private string ParOwnSchName;
    readonly private string ParName;

    private static string g_strTypeName =
    OracleSVCRes.GetString(OracleRESStr.NodeTypeIdx);

    public OracleUILIdxNode(OracleUILConnCtx connCtx, OIdex idx, bool isSynonymChildNode) : base(connCtx, isSynonymChildNode)
    {
      // *** Node ***
      OmoObject idxparentobj = idx.Parent; // It's not really parent but parent's parent.
      ParOwnSchName = idxparentobj.OwnerSchemaName;
      ParName = idxparentobj.Name;

      m_dbObjectOwnerSchema = idx.OwnerSchemaName;
      m_dbObjectName = idx.Name;

      m_nodeType = OracleUILPrivilegesDialog.NodeType.ObjectNode;
      m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.Index;

      // id
      string fullName = m_dbObjectOwnerSchema + "." + m_dbObjectName;
      m_id = TypeId + fullName;

      // caption
      if (m_dbObjectOwnerSchema == connCtx.OwnerSchemaName)
      {
        // An index in the connection's own schema shows its bare name with rank 0; for example an
        // index SCOTT.X seen from an HR connection shows "SCOTT.X" with rank 1.
        m_caption = m_dbObjectName;
        m_rank = 0;
      }
      else
      {
        m_caption = fullName;
        m_rank = 1;
      }

      // m_icon is in m_image in the base class which is obsoleted.
      m_icon = OracleRESOENodeIcon.Idx;

      m_ctxMenuGuid = OracleRESSat.guidCmdSet;
      // Synonym child nodes and ordinary index nodes get different context menu ids within the
      // same command set.
      if (IsSynonymChildNode)
      {
        m_ctxMenuId = 4098;
      }
      else
      {
        m_ctxMenuId = 4113;
      }

      m_typeName = g_strTypeName;
      SetTypeName(OracleRESStr.NodeTypeIdx);

      // An index node has no children in the tree.
      m_leaf = true;

      RefreshParent = true;

    } // OracleUILIdexNode()

    protected override void OnInitCmdTarget()
    {
      base.OnInitCmdTarget();

      // The design command is registered only when OracleUILHelper.IsNestedTableTypeTable says the
      // parent is not a nested-table type table, so such a parent gets no design command here.
      TableBase pObj = GetParent();

      // TypeTable cannot be modified.
      if (!OracleUILHelper.IsNestedTableTypeTable(pObj, ConnCtx))
      {
        OracleVSGCmd cmd =
          m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet,
          18u);
        cmd.Execed += OnCmdDesignTab;
      }
    } // OnInitCmdTarget()

    private void OnCmdDesignTab(object sender, OracleVSGCmdExecArgs args)
    {
      // Opens the designer by the parent names captured at construction, without fetching the
      // index.
      OracleUILTabDesDocData.Launch(ParName, ParOwnSchName, ConnCtx);
    }

    private OIdex GetIdx()
    {
      TableBase table = GetParent();
      System.String fullName = m_dbObjectOwnerSchema + "."
        + m_dbObjectName;

      // Indexes is keyed by "owner.name", the same form the node id is built from.
      OIdex idx = table.Indexes[fullName];

      OracleSVCDbg.ThrowIf(idx == null, OracleIntExType.ObjNoLongerExists);

      return idx;
    } // GetIndex()

    // It's not really parent but parent's parent.
    private TableBase GetParent()
    {
      TableBase table
        = ConnCtx.GetTable(ParName, ParOwnSchName);

      if (table == null)
      {
        return null;
      }

      // The table is initialized before it is returned, since GetIdx reads its Indexes straight
      // away.
      table.Initialize();
      return table;
    }
    protected override void OnPopProperties()
    {
      OIdex idx = GetIdx();
      idx.Initialize(); // to get IsBitmap. (All other are loaded when being retrieved.)

      base.OnPopProperties(idx);

      // The Table property is shown as owner.name of the index's parent.
      Properties.AddProperty(new OracleUILProperty(
        OracleRESStr.PropNameTable,
        idx.Parent.OwnerSchemaName + "." + idx.Parent.Name,
        OracleRESStr.PropDescTable,
        OracleRESStr.PropCatMisc));

      Properties.AddProperty(new OracleUILProperty(
        OracleRESStr.PropNameIsBitmap,
        (idx.IndexType == IndexType.Bitmap ||
        idx.IndexType == IndexType.NormalRev),
        OracleRESStr.PropDescIsBitmap,
        OracleRESStr.PropCatMisc));

      Properties.AddProperty(new OracleUILProperty(
        OracleRESStr.PropNameIsUnique,
        idx.IsUnique,
        OracleRESStr.PropDescIsUnique,
        OracleRESStr.PropCatMisc));

      Properties.AddProperty(new OracleUILProperty(
        OracleRESStr.PropNameTablespace,
        idx.TableSpace,
        OracleRESStr.PropDescTablespace,
        OracleRESStr.PropCatMisc));

      // Builds one comma-separated Columns value; for example plain columns A and B give "A, B".
      string val = "";
      bool cont = true;
      string tmpStr;
      foreach (IndexedColumn col in idx.IndexedColumns)
      {
        // The cont flag suppresses the separator before the first column only.
        if (cont)
        {
          cont = false;
        }
        else
        {
          val += ", ";
        }
        // A column with a non-empty Expression shows the expression instead of its name; if
        // ParseIdentifier throws, tmpStr still holds the raw expression, so that text is shown.
        if (col.Expression.Length != 0)
        {
          tmpStr = col.Expression;
          // *** tmpStr will equal to col.Expression if exception occurs ***
          try
          {
            // The expression returned by the index is delimited.
            // should convert it to the normal form for display.
            OracleUIVHelper.ParseIdentifier(col.Expression, out tmpStr);
          }
          catch { }
                    
          val += tmpStr;
        }
        else
        {
          val += col.Name;
        }
      }
      Properties.AddProperty(new OracleUILProperty(
        OracleRESStr.PropNameColumns, val,
        OracleRESStr.PropDescColumns,
        OracleRESStr.PropCatMisc));

      Properties.AddProperty(new OracleUILProperty(
        OracleRESStr.PropNameIsReverse, idx.IsReverse,
        OracleRESStr.PropDescIsReverse,
        OracleRESStr.PropCatMisc));


    } // OnPopProperties()


    protected internal override void GetHelpKeywords(ArrayList helpKeywords)
    {
      base.GetHelpKeywords(helpKeywords);
      // The index-specific keyword is appended after the base class has added its own keywords.
      helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.Index_Node");
    } // GetHelpKeywords()

  } // class OracleUILIdexNode
} // namespace
