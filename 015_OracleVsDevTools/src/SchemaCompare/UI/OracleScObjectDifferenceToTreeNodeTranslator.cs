/*
 * Turns a schema-compare difference tree into a WinForms TreeNode tree, recursing through child
 * differences. Each node's Tag holds a node-data object chosen by the difference kind, its text is
 * that object's first column, and its image keys name the object type, "Property" or the property
 * descriptor. The depth counter is kept on the instance across calls and rises only for Object
 * differences, limiting how deep nested objects expand; ResetTranslationLevel sets it back to
 * zero.
 */
using System;
using System.Windows.Forms;

namespace Oracle.VsDevTools.SchemaCompare.UI
{
  internal class OracleScObjectDifferenceToTreeNodeTranslator
  {
    protected uint m_vCurrentTranslationLevels;

    /// <summary>
    /// The constructor always replaces this initial value.
    /// </summary>
    protected uint m_vMaxTranslationLevels = UInt32.MaxValue;

    public OracleScObjectDifferenceToTreeNodeTranslator(uint maxTranslationLevels)
    {
      m_vMaxTranslationLevels = maxTranslationLevels;
    }

    public void ResetTranslationLevel()
    {
      m_vCurrentTranslationLevels = 0;
    }

    public TreeNode TranslateDifference(IOracleScBaseDifference difference)
    {
      TreeNode treeNode = new TreeNode();
      // The left operand is used unless it is null, so an object present on only the right side
      // still supplies its type.
      IOracleScObject objectLeft = (difference.LeftOperand == null) ? difference.RightOperand : difference.LeftOperand;

      IOracleScTreeGridControlNodeData oracleScTreeGridControlNodeData = null;
      switch (difference.ObjectDifferenceType)
      {
        case OracleScObjectDifferenceType.Object:
          oracleScTreeGridControlNodeData = new OracleScObjectDifferenceTreeGridControlNodeData(difference);
          treeNode.ImageKey = treeNode.SelectedImageKey = treeNode.StateImageKey = objectLeft.ObjectType.ToString();
          // With a maximum of 2, a top object reaches level 1 and its children are added, but a
          // nested object reaches level 2 and its children are skipped; a maximum of 1 shows top
          // objects without children.
          m_vCurrentTranslationLevels++;
          if (m_vCurrentTranslationLevels < m_vMaxTranslationLevels && difference.Children != null)
          {
            foreach (IOracleScBaseDifference child in difference.Children)
            {
              treeNode.Nodes.Add(TranslateDifference(child));
            }
          }
          // Restores the level so sibling objects start from the same depth; an exception thrown
          // mid-recursion leaves it raised until ResetTranslationLevel.
          m_vCurrentTranslationLevels--;
          break;

        case OracleScObjectDifferenceType.Value:
          oracleScTreeGridControlNodeData = new OracleScObjectPropertyDifferenceTreeGridControlNodeData(difference);
          treeNode.ImageKey = treeNode.SelectedImageKey = treeNode.StateImageKey = "Property";
          break;

        case OracleScObjectDifferenceType.Aggregate:
          oracleScTreeGridControlNodeData = new OracleScObjectAggregateContainerDifferenceTreeGridControlNodeData(difference);
          treeNode.ImageKey = treeNode.SelectedImageKey = treeNode.StateImageKey = difference.PropertyDescriptor.Name;
          // Aggregate and collection containers recurse without counting a level, so only object
          // nesting uses up the limit.
          if (difference.Children != null)
          {
            foreach (IOracleScBaseDifference child in difference.Children)
            {
              treeNode.Nodes.Add(TranslateDifference(child));
            }
          }
          break;

        case OracleScObjectDifferenceType.Collection:
          oracleScTreeGridControlNodeData = new OracleScObjectCollectionDifferenceTreeGridControlNodeData(difference);
          treeNode.ImageKey = treeNode.SelectedImageKey = treeNode.StateImageKey = difference.PropertyDescriptor.Name;
          if (difference.Children != null)
          {
            // Collection children are cast to OracleScObjectDifference, so a child of another
            // IOracleScBaseDifference type throws InvalidCastException.
            foreach (OracleScObjectDifference child in difference.Children)
            {
              treeNode.Nodes.Add(TranslateDifference(child));
            }
          }
          break;

        case OracleScObjectDifferenceType.Field:
          oracleScTreeGridControlNodeData = new OracleScObjectFieldDifferenceTreeGridControlNodeData(difference);
          treeNode.ImageKey = treeNode.SelectedImageKey = treeNode.StateImageKey = difference.PropertyDescriptor.Name;
          //Per the API spec, the only valid combination of objects at this level is to have a single
          //child object difference.

          if (difference.Children != null && difference.Children[0].Children != null)
          {
            // The single child difference is skipped and its children are attached directly under
            // the field node.
            foreach (IOracleScBaseDifference child in difference.Children[0].Children)
            {
              treeNode.Nodes.Add(TranslateDifference(child));
            }
          }
          break;

        default:
          oracleScTreeGridControlNodeData = null;
          break;
      }

      // The node text comes from column 0 of the node data, and the same object goes in Tag for
      // the grid columns.
      treeNode.Text = oracleScTreeGridControlNodeData.GetColumnNodeDataDisplayName(0);
      treeNode.Tag = oracleScTreeGridControlNodeData;

      return treeNode;
    }
  }
}
