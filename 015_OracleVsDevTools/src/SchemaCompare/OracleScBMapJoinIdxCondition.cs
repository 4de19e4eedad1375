/*
 * Models one join condition of a bitmap join index for schema comparison: the index owner and name
 * plus the owner, table and column on each side of the join. The static constructor builds, once
 * for the type, a read-only list of property descriptors whose delegates read and write these
 * properties, and every instance hands out enumerators over that shared list. Values are filled
 * when PopulateObjectData passes the instance to a populator. JoinCondition derives a single text
 * from the table and column values and caches it until the setter clears it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace Oracle.VsDevTools.SchemaCompare
{
  internal class OracleScBMapJoinIdxCondition : OracleScObject
  {
    #region Private Instance Static Fields

    /// <summary>
    /// Shared by all instances and written only in the static constructor, so the descriptors are
    /// built once for the type rather than per object.
    /// </summary>
    private static OracleScObject.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;

    #endregion
    
    #region Constructors

    /// <summary>
    /// Runs before first use of the type. Each descriptor pairs a display name and kind with a
    /// getter and setter delegate, a string.Empty default, two flag words, the default string
    /// comparer and a number; the numbers descend by 100 from 11000 to 10200 in the order the
    /// descriptors are added.
    /// </summary>
    static OracleScBMapJoinIdxCondition()
    {
      s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();

      // Every descriptor below is assigned to this category, whose state flags are set to
      // STATE_DDL_FEATURE_SUPPORTED.
      OracleScPropertyDescriptorCategory attrCategory = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.XMLTableBasic);
      attrCategory.StateFlags = (uint)OracleStateFlags.STATE_DDL_FEATURE_SUPPORTED;
      OracleScPropertyDescriptorCategory storageCategory = new OracleScPropertyDescriptorCategory("Storage", OracleScPropertyDescriptorCategoryKind.RelationalTableStorage);

      storageCategory.StateFlags = 0;

      // Collects the descriptors in insertion order, which is the order they keep in the final
      // collection.
      List<IOracleScObjectGenericPropertyDescriptor> propertyDescriptorList = new List<IOracleScObjectGenericPropertyDescriptor>();
      IOracleScObjectGenericPropertyDescriptor propertyDescriptor;

      // The delegates cast the object with as, so applying a descriptor to any other object type
      // yields a null reference and throws; they must only be used on this class. Owner passes the
      // literal flag value 2u.
      propertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Owner",
                                                                             OracleScPropertyDescriptorKind.TableIndexOwner,
                                                                             new GetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x) { return (x as OracleScBMapJoinIdxCondition).IndexOwner; }),
                                                                             new SetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x, string s) { (x as OracleScBMapJoinIdxCondition).IndexOwner = s; }),
                                                                             string.Empty,
                                                                             2u,
                                                                             0u,
                                                                             OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                                                                             11000);
      propertyDescriptor.Category = attrCategory;
      propertyDescriptorList.Add(propertyDescriptor);

      // Name uses kind BitMapIdxName and flag value 24u; the populator also copies this value into
      // the object's Name.
      propertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Name",
                                                                             OracleScPropertyDescriptorKind.BitMapIdxName,
                                                                             new GetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x) { return (x as OracleScBMapJoinIdxCondition).IndexName; }),
                                                                             new SetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x, string s) { (x as OracleScBMapJoinIdxCondition).IndexName = s; }),
                                                                             string.Empty,
                                                                             24u,
                                                                             0u,
                                                                             OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                                                                             10900);
      propertyDescriptor.Category = attrCategory;
      propertyDescriptorList.Add(propertyDescriptor);

      // The inner table owner passes the literal 2u rather than a named flag.
      propertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Inner Table Owner",
                                                                             OracleScPropertyDescriptorKind.InnerTableOwner,
                                                                             new GetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x) { return (x as OracleScBMapJoinIdxCondition).InnerTblOwner; }),
                                                                             new SetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x, string s) { (x as OracleScBMapJoinIdxCondition).InnerTblOwner = s; }),
                                                                             string.Empty,
                                                                             2u,
                                                                             0u,
                                                                             OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                                                                             10800);
      propertyDescriptor.Category = attrCategory;
      propertyDescriptorList.Add(propertyDescriptor);

      // The inner table name and column feed JoinCondition, so setting them after the condition
      // has been read does not change the cached text.
      propertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Inner Table Name",
                                                                             OracleScPropertyDescriptorKind.InnerTableName,
                                                                             new GetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x) { return (x as OracleScBMapJoinIdxCondition).InnerTblName; }),
                                                                             new SetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x, string s) { (x as OracleScBMapJoinIdxCondition).InnerTblName = s; }),
                                                                             string.Empty,
                                                                             (uint)OracleStateFlags.STATE_DDL_FEATURE_SUPPORTED,
                                                                             0u,
                                                                             OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                                                                             10700);
      propertyDescriptor.Category = attrCategory;
      propertyDescriptorList.Add(propertyDescriptor);

      // The column pairs with the inner table name to form the first candidate expression, for
      // example EMP and DEPT_ID give EMP.DEPT_ID.
      propertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Inner Table Column",
                                                                             OracleScPropertyDescriptorKind.InnerTableColumn,
                                                                             new GetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x) { return (x as OracleScBMapJoinIdxCondition).InnerTblColumn; }),
                                                                             new SetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x, string s) { (x as OracleScBMapJoinIdxCondition).InnerTblColumn = s; }),
                                                                             string.Empty,
                                                                             (uint)OracleStateFlags.STATE_DDL_FEATURE_SUPPORTED,
                                                                             0u,
                                                                             OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                                                                             10600);
      propertyDescriptor.Category = attrCategory;
      propertyDescriptorList.Add(propertyDescriptor);

      // The outer owner is stored and compared but, like the inner owner, never appears in the
      // derived join text.
      propertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Outer Table Owner",
                                                                             OracleScPropertyDescriptorKind.OuterTableOwner,
                                                                             new GetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x) { return (x as OracleScBMapJoinIdxCondition).OuterTblOwner; }),
                                                                             new SetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x, string s) { (x as OracleScBMapJoinIdxCondition).OuterTblOwner = s; }),
                                                                             string.Empty,
                                                                             (uint)OracleStateFlags.STATE_DDL_FEATURE_SUPPORTED,
                                                                             0u,
                                                                             OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                                                                             10500);
      propertyDescriptor.Category = attrCategory;
      propertyDescriptorList.Add(propertyDescriptor);

      // The outer table name and column build the second expression, for example DEPT and ID give
      // DEPT.ID.
      propertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Outer Table Name",
                                                                             OracleScPropertyDescriptorKind.OuterTableName,
                                                                             new GetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x) { return (x as OracleScBMapJoinIdxCondition).OuterTblName; }),
                                                                             new SetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x, string s) { (x as OracleScBMapJoinIdxCondition).OuterTblName = s; }),
                                                                             string.Empty,
                                                                             (uint)OracleStateFlags.STATE_DDL_FEATURE_SUPPORTED,
                                                                             0u,
                                                                             OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                                                                             10400);
      propertyDescriptor.Category = attrCategory;
      propertyDescriptorList.Add(propertyDescriptor);

      propertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Outer Table Column",
                                                                             OracleScPropertyDescriptorKind.OuterTableColumn,
                                                                             new GetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x) { return (x as OracleScBMapJoinIdxCondition).OuterTblColumn; }),
                                                                             new SetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x, string s) { (x as OracleScBMapJoinIdxCondition).OuterTblColumn = s; }),
                                                                             string.Empty,
                                                                             (uint)OracleStateFlags.STATE_DDL_FEATURE_SUPPORTED,
                                                                             0u,
                                                                             OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                                                                             10300);
      propertyDescriptor.Category = attrCategory;
      propertyDescriptorList.Add(propertyDescriptor);

      // Combines STATE_DDL_FEATURE_SUPPORTED, STATE_USER_INFORMABLE and STATE_NON_EDITABLE; its
      // getter delegate goes through the lazy JoinCondition property, so reading it through the
      // descriptor builds and caches the text.
      propertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Join Condition",
                                                                             OracleScPropertyDescriptorKind.JoinCondition,
                                                                             new GetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x) { return (x as OracleScBMapJoinIdxCondition).JoinCondition; }),
                                                                             new SetTypedPropertyValueDelegate<string>(delegate(IOracleScObject x, string s) { (x as OracleScBMapJoinIdxCondition).JoinCondition = s; }),
                                                                             string.Empty,
                                                                             (uint)OracleStateFlags.STATE_DDL_FEATURE_SUPPORTED |
                                                                             (uint)OracleStateFlags.STATE_USER_INFORMABLE |
                                                                             (uint)OracleStateFlags.STATE_NON_EDITABLE,
                                                                             0u,
                                                                             OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                                                                             10200);
      propertyDescriptor.Category = attrCategory;
      propertyDescriptorList.Add(propertyDescriptor);

      // Wraps the local list read-only; since nothing else holds the list, the descriptor set is
      // fixed once the constructor ends.
      s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(propertyDescriptorList);
    }

    #endregion
    
    #region Implement Abstract Propeties

    /// <summary>
    /// The populator for this class is constructed with the same value, BitMapJoinIdxColumn.
    /// </summary>
    public override OracleScObjectType ObjectType
    {
      get
      {
        return OracleScObjectType.BitMapJoinIdxColumn;
      }
    }

    /// <summary>
    /// Reported as Composite even though every value held here is a plain string.
    /// </summary>
    public override OracleScObjectStructuralType StructuralType
    {
      get
      {
        return OracleScObjectStructuralType.Composite;
      }
    }

    #endregion

    #region Protected Instance Fields
    /// <summary>
    /// Cache for JoinCondition; null means the text has not been built yet or was cleared through
    /// the setter.
    /// </summary>
    protected string m_vJoinCondition = null;
    #endregion
    
    #region Public Instance Properties

    public string JoinCondition
    {
      get
      {
        // Builds the text only on the first read after construction or after a null assignment;
        // later changes to table or column values are not reflected until the cache is cleared.
        if (m_vJoinCondition == null)
        {
          StringBuilder sbTemp = new StringBuilder();
          // A null name or column appends nothing, so missing parts give text such as .ID or EMP.
          // rather than failing.
          string vExpr1 = sbTemp.Append(InnerTblName).Append(".").Append(InnerTblColumn).ToString();
          // The builder is cleared after each use so the next expression starts empty.
          sbTemp.Clear();
          string vExpr2 = sbTemp.Append(OuterTblName).Append(".").Append(OuterTblColumn).ToString();
          sbTemp.Clear();
          // Puts the expression the comparer ranks lower on the left, so swapping inner and outer
          // tables yields the same text and two such conditions compare equal whatever side each
          // table is on. For EMP.DEPT_ID and DEPT.ID, if DEPT.ID ranks first the result is DEPT.ID
          // = EMP.DEPT_ID.
          if (OracleScPropertyDescriptorComparers.s_vDefaultStringComparer.Compare(vExpr1, vExpr2) < 0)
          {
            this.m_vJoinCondition = sbTemp.Append(vExpr1).Append(" ").Append("=").Append(" ").Append(vExpr2).ToString();
          }
          else
          {
            // Also taken when the comparer returns zero; the text is then identical either way.
            this.m_vJoinCondition = sbTemp.Append(vExpr2).Append(" ").Append("=").Append(" ").Append(vExpr1).ToString();
          }
        }

        return m_vJoinCondition;
      }
      // Assigning a value replaces the derived text; assigning null makes the next read rebuild it
      // from the table and column properties.
      set
      {
        m_vJoinCondition = value;
      }
    }
    
    /// <summary>
    /// Plain auto-properties that start null; null table or column values flow into JoinCondition
    /// as empty parts.
    /// </summary>
    public string IndexName
    {
      get;
      set;
    }

    public string IndexOwner
    {
      get;
      set;
    }

    public string InnerTblOwner
    {
      get;
      set;
    }

    public string InnerTblName
    {
      get;
      set;
    }

    public string InnerTblColumn
    {
      get;
      set;
    }

    public string OuterTblOwner
    {
      get;
      set;
    }

    public string OuterTblName
    {
      get;
      set;
    }

    public string OuterTblColumn
    {
      get;
      set;
    }

    #endregion

    #region Implement Abstract Methods

    /// <summary>
    /// Every instance returns an enumerator over the same static collection; filtering by type and
    /// flags is done there.
    /// </summary>
    public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type,
                                                                                                           OracleScPropertyDescriptorFlags flags)
    {
      return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
    }

    /// <summary>
    /// Double dispatch: the call resolves to the populator overload taking
    /// OracleScBMapJoinIdxCondition, such as the database populator's, which copies the eight row
    /// columns into this object.
    /// </summary>
    public override void PopulateObjectData(OracleScObjectPopulator populator)
    {
      populator.PopulateObjectData(this);
    }
    #endregion
  }
}
