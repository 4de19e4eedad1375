/*
 * Groups a schema's indexes into three collections (table, view and cluster indexes), each linked
 * back to this container when it is built. A static constructor builds one descriptor per
 * collection once for the type, puts all three in one category, sorts them and stores them
 * read-only. Every instance answers descriptor queries from that shared set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Oracle.VsDevTools.SchemaCompare {
  internal class OracleScIndexesAggregateContainer : OracleScAggregateContainer {
    public override OracleScAggregateType AggregateType { get { return OracleScAggregateType.Indexes; } }

    protected OracleScTableIndexCollection m_vTableIndexes = new OracleScTableIndexCollection();
    public OracleScTableIndexCollection TableIndexes { get { return m_vTableIndexes; } }

    protected OracleScViewIndexCollection m_vViewIndexes = new OracleScViewIndexCollection();
    public OracleScViewIndexCollection ViewIndexes { get { return m_vViewIndexes; } }

    protected OracleScClusterIndexCollection m_vClusterIndexes = new OracleScClusterIndexCollection();
    public OracleScClusterIndexCollection ClusterIndexes { get { return m_vClusterIndexes; } }

    /// <summary>
    /// Setting Parent here makes all three collections point back to this same container once
    /// construction finishes.
    /// </summary>
    public OracleScIndexesAggregateContainer() {
      m_vTableIndexes.Parent = this;
      m_vViewIndexes.Parent = this;
      m_vClusterIndexes.Parent = this;
    }

    /// <summary>
    /// Shared by all instances and filled once by the static constructor before any instance is
    /// used.
    /// </summary>
    static OracleScAggregateContainer.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;
    static OracleScIndexesAggregateContainer() {
      s_vPropertyDescriptorCollections = new OracleScAggregateContainer.OracleScPropertyDescriptorCollections();
      OracleScPropertyDescriptorCategory vCategory = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.IndexesAggregateContainerBasic);
      vCategory.StateFlags = 4u;
      List<IOracleScObjectGenericPropertyDescriptor> vPropertyDescriptors = new List<IOracleScObjectGenericPropertyDescriptor>();
      IOracleScObjectGenericPropertyDescriptor vPD;

      // The getter reaches the collection through a schema's Indexes property, so vO must be an
      // OracleScSchema. Any other object makes the as-cast yield null, and the member access then
      // throws.
      vPD = new OracleScCollectionPropertyDescriptor("Table Indexes", OracleScPropertyDescriptorKind.IndexesAggregateContainerTableIndexes, OracleScObjectType.TableIndex, delegate(IOracleScObject vO) { return (vO as OracleScSchema).Indexes.TableIndexes; }, 5u, 0u, 5000);
      vPD.Category = vCategory;
      vPropertyDescriptors.Add(vPD);
      vPD = new OracleScCollectionPropertyDescriptor("View Indexes", OracleScPropertyDescriptorKind.IndexesAggregateContainerViewIndexes, OracleScObjectType.ViewIndex, delegate(IOracleScObject vO) { return (vO as OracleScSchema).Indexes.ViewIndexes; }, 5u, 0u, 4900);
      vPD.Category = vCategory;
      vPropertyDescriptors.Add(vPD);
      vPD = new OracleScCollectionPropertyDescriptor("Cluster Indexes", OracleScPropertyDescriptorKind.IndexesAggregateContainerClusterIndexes, OracleScObjectType.ClusterIndex, delegate(IOracleScObject vO) { return (vO as OracleScSchema).Indexes.ClusterIndexes; }, 5u, 0u, 4800);
      vPD.Category = vCategory;
      vPropertyDescriptors.Add(vPD);

      // Sorting before the collection is wrapped fixes the order once, and the read-only wrapper
      // below keeps callers from changing the shared list.
      vPropertyDescriptors.Sort((IComparer<IOracleScObjectGenericPropertyDescriptor>)OracleScPropertyDescriptorPriorityComparer.s_vInstance);

      s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(vPropertyDescriptors);
    }
    /// <summary>
    /// Ignores instance state and forwards type and flags to the shared collections, so every
    /// container of this type gives the same descriptors.
    /// </summary>
    public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags) {
      return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
    }
  }
}
