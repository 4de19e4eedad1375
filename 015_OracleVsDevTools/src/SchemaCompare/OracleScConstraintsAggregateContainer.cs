/*
 * Describes the constraints that belong to a table or view so that the schema-compare engine can
 * read, compare and set them through generic property descriptors. A static constructor builds the
 * descriptor list once for the whole type. The list has one descriptor for the single primary key
 * and one for each of six constraint collections, all in a "Basic" category that is flagged as
 * comparable by default. Each instance creates its own primary-key field and six collections and
 * makes itself their parent. GetPropertyDescriptorsEnumerator serves the shared static list,
 * filtered by descriptor type and flags.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.ComponentModel;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Abstract base for the constraints aggregate of a parent object. Its descriptors never read
    /// these fields directly: each accessor casts the owner to
    /// IOracleScConstraintsAggregateContainerParent and goes through that owner's Constraints
    /// property, so only owners that implement that interface can be used with these descriptors.
    /// </summary>
    internal abstract class OracleScConstraintsAggregateContainer : OracleScAggregateContainer
    {
        /// <summary>
        /// The `new` modifier hides the base class's static descriptor collections. The override of
        /// GetPropertyDescriptorsEnumerator below therefore serves this constraint-specific list
        /// rather than the inherited one. The list is built once per AppDomain and shared by every
        /// instance.
        /// </summary>
        new static OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;

        /// <summary>
        /// Runs once, before the first use of the type. It fills m_vAllPropertyDescriptors, which
        /// GetPropertyDescriptorsEnumerator depends on.
        /// </summary>
        static OracleScConstraintsAggregateContainer()
        {
            s_vPropertyDescriptorCollections = new OracleScPropertyDescriptorCollections();

            // Every descriptor added below is given this same category, so they all carry the
            // DefaultComparable state flag.
            OracleScPropertyDescriptorCategory vBasicCategory = new OracleScPropertyDescriptorCategory(
                "Basic", OracleScPropertyDescriptorCategoryKind.TableConstraintsAggregateContainerBasic);
            vBasicCategory.StateFlags = (UInt32)OracleScPropertyDescriptorFlags.DefaultComparable;

            List<IOracleScObjectGenericPropertyDescriptor> lstPropertyDescriptors =
                new List<IOracleScObjectGenericPropertyDescriptor>();

            // The primary key is a single object, so it gets a field descriptor with both a getter
            // and a setter, and both read and write the field's Data. The remaining constraint
            // kinds are collections and are given only a getter.
            IOracleScObjectGenericPropertyDescriptor propertyDescriptor = new
                OracleScFieldPropertyDescriptor("Primary Key",
                OracleScPropertyDescriptorKind.TableConstraintsAggregateContainerPrimaryKey,
                OracleScObjectType.PrimaryKeyConstraint,
                delegate(IOracleScObject vOwner)
                {
                    return ((IOracleScConstraintsAggregateContainerParent)vOwner).
                                            Constraints.PrimaryKey.Data;
                },
                delegate(IOracleScObject vOwner, IOracleScObject vValue)
                {
                    ((IOracleScConstraintsAggregateContainerParent)vOwner).
                        Constraints.PrimaryKey.Data = vValue;
                }, 5, 0, 7000);
            propertyDescriptor.Category = vBasicCategory;
            lstPropertyDescriptors.Add(propertyDescriptor);

            // Each collection descriptor returns the live collection object owned by the owner's
            // Constraints, not a copy. Compare code working through the descriptor therefore sees
            // the same items as the container itself.
            propertyDescriptor = new OracleScCollectionPropertyDescriptor("Check Constraints",
            OracleScPropertyDescriptorKind.TableConstraintsAggregateContainerCheckConstraints,
            OracleScObjectType.CheckConstraint,
            delegate(IOracleScObject vOwner)
            {
                return ((IOracleScConstraintsAggregateContainerParent)vOwner).
                                                Constraints.CheckConstraints;
            }, 5, 0, 5000);
            propertyDescriptor.Category = vBasicCategory;
            lstPropertyDescriptors.Add(propertyDescriptor);

            propertyDescriptor = new OracleScCollectionPropertyDescriptor("Unique Keys",
            OracleScPropertyDescriptorKind.TableConstraintsAggregateContainerUniqueKeys,
            OracleScObjectType.UniqueKeyConstraint,
            delegate(IOracleScObject vOwner)
            {
                return ((IOracleScConstraintsAggregateContainerParent)vOwner).
                                                Constraints.UniqueKeys;
            }, 5, 0, 4900);
            propertyDescriptor.Category = vBasicCategory;
            lstPropertyDescriptors.Add(propertyDescriptor);

            propertyDescriptor = new OracleScCollectionPropertyDescriptor("Foreign Keys",
            OracleScPropertyDescriptorKind.TableConstraintsAggregateContainerForeignKeys,
            OracleScObjectType.ForeignKeyConstraint,
            delegate(IOracleScObject vOwner)
            {
                return ((IOracleScConstraintsAggregateContainerParent)vOwner).
                                                Constraints.ForeignKeys;
            }, 5, 4800);
            propertyDescriptor.Category = vBasicCategory;
            lstPropertyDescriptors.Add(propertyDescriptor);

            propertyDescriptor = new OracleScCollectionPropertyDescriptor("REF Column Constraints",
            OracleScPropertyDescriptorKind.TableConstraintsAggregateContainerREFColumnConstraints,
            OracleScObjectType.RefColumnConstraint,
            delegate(IOracleScObject vOwner)
            {
                return ((IOracleScConstraintsAggregateContainerParent)vOwner).
                                                Constraints.REFColumnConstraints;
            }, 5, 4700);
            propertyDescriptor.Category = vBasicCategory;
            lstPropertyDescriptors.Add(propertyDescriptor);

            propertyDescriptor = new OracleScCollectionPropertyDescriptor("With Check Option Constraints",
            OracleScPropertyDescriptorKind.TableConstraintsAggregateContainerWithCheckOptionConstraints,
            OracleScObjectType.WithCheckOptionConstraint,
            delegate(IOracleScObject vOwner)
            {
                return ((IOracleScConstraintsAggregateContainerParent)vOwner).
                                                Constraints.WithCheckOptionConstraints;
            }, 5, 4600);
            propertyDescriptor.Category = vBasicCategory;
            lstPropertyDescriptors.Add(propertyDescriptor);

            propertyDescriptor = new OracleScCollectionPropertyDescriptor("With Read Only Constraints",
            OracleScPropertyDescriptorKind.TableConstraintsAggregateContainerWithReadOnlyConstraints,
            OracleScObjectType.WithReadOnlyConstraint,
            delegate(IOracleScObject vOwner)
            {
                return ((IOracleScConstraintsAggregateContainerParent)vOwner).
                                                Constraints.WithReadOnlyConstraints;
            }, 5, 4500);
            propertyDescriptor.Category = vBasicCategory;
            lstPropertyDescriptors.Add(propertyDescriptor);

            // The descriptors are added in a fixed order, but the order that is stored and served
            // is the one given by the priority comparer. Reordering the Add calls therefore does
            // not change the order callers see.
            lstPropertyDescriptors.Sort(OracleScPropertyDescriptorPriorityComparer.s_vInstance);
            // Wrapping the list as read-only keeps callers from changing the shared list that
            // every instance of this type returns.
            s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors =
                new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(lstPropertyDescriptors);
        }

        /// <summary>
        /// These field initializers run before the constructor body, so the constructor can set
        /// Parent on each of them. Each instance owns its own collections, and the getters below
        /// hand out those same objects.
        /// </summary>
        protected OracleScPrimaryKeyConstraintField m_vPrimaryKey = new OracleScPrimaryKeyConstraintField();
        protected OracleScCheckConstraintCollection m_vCheckConstraints = new OracleScCheckConstraintCollection();
        protected OracleScForeignKeyConstraintCollection m_vForeignKeys = new OracleScForeignKeyConstraintCollection();
        protected OracleScRefColumnConstraintCollection m_vREFColumnConstraints = new OracleScRefColumnConstraintCollection();
        protected OracleScWithCheckOptionConstraintCollection m_vWithCheckOptionConstraints = new OracleScWithCheckOptionConstraintCollection();
        protected OracleScWithReadOnlyConstraintCollection m_vWithReadOnlyConstraints = new OracleScWithReadOnlyConstraintCollection();
        protected OracleScUniqueKeyConstraintCollection m_vUniqueKeys = new OracleScUniqueKeyConstraintCollection();

        /// <summary>
        /// Links every constraint collection and the primary-key field back to this container
        /// through Parent. This gives each child a route to its container.
        /// </summary>
        public OracleScConstraintsAggregateContainer()
            : base()
        {
            this.m_vForeignKeys.Parent = this;
            this.m_vUniqueKeys.Parent = this;
            this.m_vWithReadOnlyConstraints.Parent = this;
            this.m_vWithCheckOptionConstraints.Parent = this;
            this.m_vREFColumnConstraints.Parent = this;
            this.m_vCheckConstraints.Parent = this;
            this.m_vPrimaryKey.Parent = this;
        }

        public OracleScPrimaryKeyConstraintField PrimaryKey
        {
            get { return m_vPrimaryKey; }
        }

        public OracleScCheckConstraintCollection CheckConstraints
        {
            get { return m_vCheckConstraints; }
        }

        public OracleScForeignKeyConstraintCollection ForeignKeys
        {
            get { return m_vForeignKeys; }
        }

        public OracleScRefColumnConstraintCollection REFColumnConstraints
        {
            get { return m_vREFColumnConstraints; }
        }

        public OracleScWithCheckOptionConstraintCollection WithCheckOptionConstraints
        {
            get { return m_vWithCheckOptionConstraints; }
        }

        public OracleScWithReadOnlyConstraintCollection WithReadOnlyConstraints
        {
            get { return m_vWithReadOnlyConstraints; }
        }

        public OracleScUniqueKeyConstraintCollection UniqueKeys
        {
            get { return m_vUniqueKeys; }
        }

        /// <summary>
        /// Delegates to the static collection built in the type constructor. All instances
        /// therefore return the same descriptors for a given type and flags.
        /// </summary>
        public override System.Collections.Generic.IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
        {
            return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
        }
    }
}
