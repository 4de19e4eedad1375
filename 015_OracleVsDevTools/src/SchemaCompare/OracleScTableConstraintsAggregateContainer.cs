/*
 * Groups all constraints of one table into a single container: one primary key field and six typed
 * collections for check, unique, foreign key, REF column, with check option and with read only
 * constraints. A static constructor builds, once for the whole type, the property descriptors that
 * let comparison code reach each of these members from a table object. Every instance answers
 * descriptor queries from that shared set, so no instance holds descriptors of its own. The
 * instance constructor links each member back to the container through its Parent property.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Derives from the aggregate container base, which supplies the
    /// OracleScPropertyDescriptorCollections type used for the shared descriptor set.
    /// </summary>
    internal class OracleScTableConstraintsAggregateContainer : OracleScAggregateContainer
    {
        #region properties

        /// <summary>
        /// Fixed for every instance, identifying this container as the table constraints aggregate.
        /// </summary>
        public override OracleScAggregateType AggregateType
        {
            get
            {
                return OracleScAggregateType.TableConstraints;
            }
        }

        /// <summary>
        /// A table has at most one primary key, so it is held as a single field object instead of a
        /// collection.
        /// </summary>
        public OracleScPrimaryKeyConstraintField PrimaryKey 
        {
            get { return m_vPrimaryKey; }
        }
        /// <summary>
        /// Getter-only; the collection object comes from the field initializer and is modified in
        /// place rather than replaced.
        /// </summary>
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

        #endregion properties

        #region fields

        /// <summary>
        /// Static, so the one descriptor set built in the static constructor serves all instances.
        /// </summary>
        private static OracleScAggregateContainer.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;

        /// <summary>
        /// Field initializers run before the constructor body, so these members exist by the time
        /// the constructor assigns their Parent.
        /// </summary>
        protected OracleScPrimaryKeyConstraintField m_vPrimaryKey = new OracleScPrimaryKeyConstraintField();
        protected OracleScCheckConstraintCollection m_vCheckConstraints = new OracleScCheckConstraintCollection();
        protected OracleScForeignKeyConstraintCollection m_vForeignKeys = new OracleScForeignKeyConstraintCollection();
        protected OracleScRefColumnConstraintCollection m_vREFColumnConstraints = new OracleScRefColumnConstraintCollection();
        protected OracleScWithCheckOptionConstraintCollection m_vWithCheckOptionConstraints = new OracleScWithCheckOptionConstraintCollection();
        protected OracleScWithReadOnlyConstraintCollection m_vWithReadOnlyConstraints = new OracleScWithReadOnlyConstraintCollection();
        protected OracleScUniqueKeyConstraintCollection m_vUniqueKeys = new OracleScUniqueKeyConstraintCollection();

        #endregion fields

        /// <summary>
        /// Runs once, before the type is first used, so the descriptor set is complete before any
        /// instance can query it.
        /// </summary>
        static OracleScTableConstraintsAggregateContainer()
        {
            ///
            /// Basic 
            /// 
            s_vPropertyDescriptorCollections = new OracleScAggregateContainer.OracleScPropertyDescriptorCollections();

            // Every descriptor below shares this one Basic category, whose state flags mark it as
            // default comparable.
            OracleScPropertyDescriptorCategory pCategory = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.TableConstraintsAggregateContainerBasic);
            // Cast to uint because the flag enum is stored as a raw bit mask.
            pCategory.StateFlags = (uint)OracleScPropertyDescriptorFlags.DefaultComparable;

            List<IOracleScObjectGenericPropertyDescriptor> propertyDescriptorsBasic = new List<IOracleScObjectGenericPropertyDescriptor>();
            
            // Reused for each descriptor in turn; each one is given the shared category and added
            // to the list before the variable is reassigned.
            IOracleScObjectGenericPropertyDescriptor pPropertyDescriptor;

            /// "Primary Key"
            pPropertyDescriptor = new OracleScFieldPropertyDescriptor("Primary Key",
                                                        OracleScPropertyDescriptorKind.TableConstraintsAggregateContainerPrimaryKey,
                                                        OracleScObjectType.PrimaryKeyConstraint,
                                                        delegate(IOracleScObject pObj)
                                                        {
                                                            // The getter expects the passed object to be an
                                                            // OracleScTable and reads through its Constraints
                                                            // container, so these descriptors describe table
                                                            // objects rather than the container itself. As a
                                                            // field descriptor it also has a setter, which
                                                            // replaces the primary key's Data.
                                                            return (pObj as OracleScTable).Constraints.PrimaryKey.Data;
                                                        },
                                                        delegate(IOracleScObject pObj, IOracleScObject pFieldData)
                                                        {
                                                            (pObj as OracleScTable).Constraints.PrimaryKey.Data = pFieldData;
                                                        },
                                                        (uint)(OracleScPropertyDescriptorFlags.Comparable |
                                                               OracleScPropertyDescriptorFlags.DefaultComparable |
                                                               OracleScPropertyDescriptorFlags.DefaultComparable),
                                                        0,
                                                        (int)OracleScPropertyDescriptorPriority.EntityNumberOfItems
                                                        );

            // The field descriptor constructor takes no category, so the category is assigned
            // afterwards.
            pPropertyDescriptor.Category = pCategory;

            propertyDescriptorsBasic.Add(pPropertyDescriptor);

            /// "Check Constraints"
            pPropertyDescriptor = new OracleScCollectionPropertyDescriptor("Check Constraints",
                                                        OracleScPropertyDescriptorKind.TableConstraintsAggregateContainerCheckConstraints,
                                                        OracleScObjectType.CheckConstraint,
                                                        delegate(IOracleScObject pObj)
                                                        {
                                                            // Collection descriptors get only a getter, which
                                                            // returns the table's live collection; no setter
                                                            // delegate is supplied.
                                                            return (pObj as OracleScTable).Constraints.CheckConstraints;
                                                        },
                                                        (uint)(OracleScPropertyDescriptorFlags.Comparable |
                                                               OracleScPropertyDescriptorFlags.DefaultComparable |
                                                               OracleScPropertyDescriptorFlags.DefaultComparable),
                                                        0,
                                                        (int) OracleScPropertyDescriptorPriority.CollectionOfPlsqlUnits
                                                        );

            pPropertyDescriptor.Category = pCategory;

            propertyDescriptorsBasic.Add(pPropertyDescriptor);

            /// "Unique Keys"
            pPropertyDescriptor = new OracleScCollectionPropertyDescriptor("Unique Keys",
                                                        OracleScPropertyDescriptorKind.TableConstraintsAggregateContainerUniqueKeys,
                                                        OracleScObjectType.UniqueKeyConstraint,
                                                        delegate(IOracleScObject pObj)
                                                        {
                                                            return (pObj as OracleScTable).Constraints.UniqueKeys;
                                                        },
                                                        (uint)(OracleScPropertyDescriptorFlags.Comparable |
                                                               OracleScPropertyDescriptorFlags.DefaultComparable |
                                                               OracleScPropertyDescriptorFlags.DefaultComparable),
                                                        0,
                                                        (int)OracleScPropertyDescriptorPriority.CollectionOfOtherObjects
                                                        );

            pPropertyDescriptor.Category = pCategory;

            propertyDescriptorsBasic.Add(pPropertyDescriptor);

            /// "Foreign Keys"
            pPropertyDescriptor = new OracleScCollectionPropertyDescriptor("Foreign Keys",
                                                        OracleScPropertyDescriptorKind.TableConstraintsAggregateContainerForeignKeys,
                                                        OracleScObjectType.ForeignKeyConstraint,
                                                        delegate(IOracleScObject pObj)
                                                        {
                                                            // Foreign keys, REF column, with check option and
                                                            // with read only constraints follow the same
                                                            // getter-only collection pattern, each naming its
                                                            // matching constraint object type.
                                                            return (pObj as OracleScTable).Constraints.ForeignKeys;
                                                        },
                                                        (uint)(OracleScPropertyDescriptorFlags.Comparable |
                                                               OracleScPropertyDescriptorFlags.DefaultComparable |
                                                               OracleScPropertyDescriptorFlags.DefaultComparable),
                                                        4800
                                                        );

            pPropertyDescriptor.Category = pCategory;

            propertyDescriptorsBasic.Add(pPropertyDescriptor);

            /// "REF Column Constraints"
            pPropertyDescriptor = new OracleScCollectionPropertyDescriptor("REF Column Constraints",
                                                        OracleScPropertyDescriptorKind.TableConstraintsAggregateContainerREFColumnConstraints,
                                                        OracleScObjectType.RefColumnConstraint,
                                                        delegate(IOracleScObject pObj)
                                                        {
                                                            return (pObj as OracleScTable).Constraints.REFColumnConstraints;
                                                        },
                                                        (uint)(OracleScPropertyDescriptorFlags.Comparable |
                                                               OracleScPropertyDescriptorFlags.DefaultComparable |
                                                               OracleScPropertyDescriptorFlags.DefaultComparable),
                                                        4700
                                                        );

            pPropertyDescriptor.Category = pCategory;

            propertyDescriptorsBasic.Add(pPropertyDescriptor);

            /// "With Check Option Constraints"
            pPropertyDescriptor = new OracleScCollectionPropertyDescriptor("With Check Option Constraints",
                                                        OracleScPropertyDescriptorKind.TableConstraintsAggregateContainerWithCheckOptionConstraints,
                                                        OracleScObjectType.WithCheckOptionConstraint,
                                                        delegate(IOracleScObject pObj)
                                                        {
                                                            // With check option and with read only constraints
                                                            // are view constraint kinds in Oracle, yet here they
                                                            // are still reached through the table's Constraints
                                                            // container.
                                                            return (pObj as OracleScTable).Constraints.WithCheckOptionConstraints;
                                                        },
                                                        (uint)(OracleScPropertyDescriptorFlags.Comparable |
                                                               OracleScPropertyDescriptorFlags.DefaultComparable |
                                                               OracleScPropertyDescriptorFlags.DefaultComparable),
                                                        4600
                                                        );

            pPropertyDescriptor.Category = pCategory;

            propertyDescriptorsBasic.Add(pPropertyDescriptor);

            /// "With Read Only Constraints"
            pPropertyDescriptor = new OracleScCollectionPropertyDescriptor("With Read Only Constraints",
                                                        OracleScPropertyDescriptorKind.TableConstraintsAggregateContainerWithReadOnlyConstraints,
                                                        OracleScObjectType.WithReadOnlyConstraint,
                                                        delegate(IOracleScObject pObj)
                                                        {
                                                            return (pObj as OracleScTable).Constraints.WithReadOnlyConstraints;
                                                        },
                                                        (uint)(OracleScPropertyDescriptorFlags.Comparable |
                                                               OracleScPropertyDescriptorFlags.DefaultComparable |
                                                               OracleScPropertyDescriptorFlags.DefaultComparable),
                                                        4500
                                                        );

            pPropertyDescriptor.Category = pCategory;

            propertyDescriptorsBasic.Add(pPropertyDescriptor);

            // The list is ordered by the priority comparer after all adds, so the order of the Add
            // calls above does not decide the enumeration order.
            propertyDescriptorsBasic.Sort(OracleScPropertyDescriptorPriorityComparer.s_vInstance);

            
            // Wrapping the list in a ReadOnlyCollection keeps enumerating callers from adding or
            // removing descriptors through it.
            s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(propertyDescriptorsBasic);
        }

        /// <summary>
        /// Gives every member a back-reference to this container as its parent.
        /// </summary>
        public OracleScTableConstraintsAggregateContainer()
            : base()
        {
            m_vCheckConstraints.Parent = this;
            m_vForeignKeys.Parent = this;
            m_vPrimaryKey.Parent = this;
            m_vREFColumnConstraints.Parent = this;
            m_vUniqueKeys.Parent = this;
            m_vWithCheckOptionConstraints.Parent = this;
            m_vWithReadOnlyConstraints.Parent = this;
        }

        /// <summary>
        /// Hands the request to the shared static descriptor set, so every instance consults the
        /// same descriptors, filtered there by type and flags.
        /// </summary>
        public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
        {
            return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
        }
    }
} // Oracle.VsDevTools.SchemaCompare
