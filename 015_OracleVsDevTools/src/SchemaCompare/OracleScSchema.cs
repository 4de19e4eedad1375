/*
 * Models one database schema as a composite object for schema comparison. It owns ten child
 * containers: six typed collections (procedures, functions, packages, sequences, synonyms,
 * database links) and four aggregate containers (tables, views, indexes, triggers). The static
 * constructor builds, once for the type, eleven property descriptors shared by every instance: the
 * schema name plus one per child container. Each descriptor reaches its child through a delegate
 * that casts the object to OracleScSchema. The instance constructor sets each child's Parent to
 * the new schema, and PopulateObjectData hands the object back to a populator to be filled.
 */
using System;
using System.Collections.Generic;
using System.Collections;


namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScSchema : OracleScObject
    {
        public override OracleScObjectType ObjectType
        {
            get { return OracleScObjectType.Schema; }
        }

        public override OracleScObjectStructuralType StructuralType
        {
            get
            {
                return OracleScObjectStructuralType.Composite;
            }
        }

        /// <summary>
        /// Double dispatch: the call resolves to the populator's overload for OracleScSchema, so
        /// the populator decides how a schema's data and children are filled.
        /// </summary>
        public override void PopulateObjectData(OracleScObjectPopulator populator)
        {
            populator.PopulateObjectData(this);
        }

        public OracleScProcedureCollection Procedures
        {
            get { return m_vProcedures; }
        }

        public OracleScFunctionCollection Functions
        {
            get { return m_vFunctions; }
        }

        public OracleScPackageCollection Packages
        {
            get { return m_vPackages; }
        }

        public OracleScSequenceCollection Sequences
        {
            get { return m_vSequences; }
        }

        public OracleScSynonymCollection Synonyms
        {
            get { return m_vSynonyms; }
        }

        public OracleScDbLinkCollection DbLinks
        {
            get { return m_vDbLinks; }
        }

        public OracleScTriggersAggregateContainer Triggers
        {
            get { return m_vTriggers; }
        }

        public OracleScIndexesAggregateContainer Indexes
        {
            get { return m_vIndexes; }
        }

        public OracleScTablesAggregateContainer Tables
        {
            get { return m_vTables; }
        }

        public OracleScViewsAggregateContainer Views
        {
            get { return m_vViews; }
        }



        /// <summary>
        /// Every instance answers from the same static descriptor set built in the static
        /// constructor; filtering by descriptor type and flags is done by the collections object,
        /// not here.
        /// </summary>
        public override System.Collections.Generic.IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
        {
            return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
        }


        /// <summary>
        /// Runs once, before the type is first used, so the descriptor list is complete before any
        /// instance can enumerate it. Both categories are created here and shared by all
        /// descriptors they are assigned to.
        /// </summary>
        static OracleScSchema()
        {
            s_vPropertyDescriptorCollections = new OracleScPropertyDescriptorCollections();
            OracleScPropertyDescriptorCategory vBasicCategory =
                new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.SchemaBasic);
            vBasicCategory.StateFlags = 4u;

            OracleScPropertyDescriptorCategory vBasicCollectionsCategory =
                new OracleScPropertyDescriptorCategory("Basic Collections", OracleScPropertyDescriptorCategoryKind.SchemaBasicCollections);
            vBasicCollectionsCategory.StateFlags = 4u;

            List<IOracleScObjectGenericPropertyDescriptor> vPropertyDescriptorsList = new List<IOracleScObjectGenericPropertyDescriptor>();

            //Basic properties
            IOracleScObjectGenericPropertyDescriptor vCurrentDescriptor;

            // The get and set delegates assume the object passed in is an OracleScSchema; the `as`
            // cast gives null for any other object, and dereferencing it then throws. This is the
            // only descriptor here with a setter, and the only one in the "Basic" category.
            vCurrentDescriptor = new OracleScObjectValuePropertyDescriptor<string>(
                "Schema Name", OracleScPropertyDescriptorKind.SchemaSchemaName,
                delegate(IOracleScObject x)
                {
                    return (x as OracleScSchema).Name;
                },
                delegate(IOracleScObject x, string s)
                {
                    (x as OracleScSchema).Name = s;
                },
                string.Empty,
                35u,
                0,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10000);
            vCurrentDescriptor.Category = vBasicCategory;
            vPropertyDescriptorsList.Add(vCurrentDescriptor);

            //Basic collections
            vCurrentDescriptor = new OracleScCollectionPropertyDescriptor(
                "Procedures", OracleScPropertyDescriptorKind.SchemaProcedures,
                OracleScObjectType.Procedure,
                delegate(IOracleScObject x)
                {
                    return (x as OracleScSchema).Procedures;
                },
                5u,
                0,
                3900);
            vCurrentDescriptor.Category = vBasicCollectionsCategory;
            vPropertyDescriptorsList.Add(vCurrentDescriptor);


            vCurrentDescriptor = new OracleScCollectionPropertyDescriptor(
                "Functions", OracleScPropertyDescriptorKind.SchemaFunctions,
                OracleScObjectType.Function,
                delegate(IOracleScObject x)
                {
                    return (x as OracleScSchema).Functions;
                },
                5u,
                0,
                3800);
            vCurrentDescriptor.Category = vBasicCollectionsCategory;
            vPropertyDescriptorsList.Add(vCurrentDescriptor);


            vCurrentDescriptor = new OracleScCollectionPropertyDescriptor(
                "Packages", OracleScPropertyDescriptorKind.SchemaPackages,
                OracleScObjectType.Package,
                delegate(IOracleScObject x)
                {
                    return (x as OracleScSchema).Packages;
                },
                5u,
                0,
                3700);
            vCurrentDescriptor.Category = vBasicCollectionsCategory;
            vPropertyDescriptorsList.Add(vCurrentDescriptor);


            // Sequences, synonyms and database links follow the same pattern as the three
            // code-object collections: same flags, same category, and a distinct final argument.
            vCurrentDescriptor = new OracleScCollectionPropertyDescriptor(
                "Sequences", OracleScPropertyDescriptorKind.SchemaSequences,
                OracleScObjectType.Sequence,
                delegate(IOracleScObject x)
                {
                    return (x as OracleScSchema).Sequences;
                },
                5u,
                0,
                3600);
            vCurrentDescriptor.Category = vBasicCollectionsCategory;
            vPropertyDescriptorsList.Add(vCurrentDescriptor);


            vCurrentDescriptor = new OracleScCollectionPropertyDescriptor(
                "Synonyms", OracleScPropertyDescriptorKind.SchemaSynonyms,
                OracleScObjectType.Synonym,
                delegate(IOracleScObject x)
                {
                    return (x as OracleScSchema).Synonyms;
                },
                5u,
                0,
                3500);
            vCurrentDescriptor.Category = vBasicCollectionsCategory;
            vPropertyDescriptorsList.Add(vCurrentDescriptor);


            vCurrentDescriptor = new OracleScCollectionPropertyDescriptor(
                "Database Links", OracleScPropertyDescriptorKind.SchemaDatabaseLinks,
                OracleScObjectType.DbLink,
                delegate(IOracleScObject x)
                {
                    return (x as OracleScSchema).DbLinks;
                },
                5u,
                0,
                3300);
            vCurrentDescriptor.Category = vBasicCollectionsCategory;
            vPropertyDescriptorsList.Add(vCurrentDescriptor);


            //Container properties

            vCurrentDescriptor = new OracleScAggregateContainerPropertyDescriptor(
                "Tables", OracleScPropertyDescriptorKind.SchemaTables,
                OracleScAggregateType.Tables,
                delegate(IOracleScObject x)
                {
                    return (x as OracleScSchema).Tables;
                },
                5u,
                0,
                5000);
            vCurrentDescriptor.Category = vBasicCollectionsCategory;
            vPropertyDescriptorsList.Add(vCurrentDescriptor);



            vCurrentDescriptor = new OracleScAggregateContainerPropertyDescriptor(
                "Views", OracleScPropertyDescriptorKind.SchemaViews,
                OracleScAggregateType.Views,
                delegate(IOracleScObject x)
                {
                    return (x as OracleScSchema).Views;
                },
                5u,
                0,
                4000);
            vCurrentDescriptor.Category = vBasicCollectionsCategory;
            vPropertyDescriptorsList.Add(vCurrentDescriptor);


            vCurrentDescriptor = new OracleScAggregateContainerPropertyDescriptor(
                "Indexes", OracleScPropertyDescriptorKind.SchemaIndexes,
                OracleScAggregateType.Indexes,
                delegate(IOracleScObject x)
                {
                    return (x as OracleScSchema).Indexes;
                },
                5u,
                0,
                3650);
            vCurrentDescriptor.Category = vBasicCollectionsCategory;
            vPropertyDescriptorsList.Add(vCurrentDescriptor);


            vCurrentDescriptor = new OracleScAggregateContainerPropertyDescriptor(
                "Triggers", OracleScPropertyDescriptorKind.SchemaTriggers,
                OracleScAggregateType.Triggers,
                delegate(IOracleScObject x)
                {
                    return (x as OracleScSchema).Triggers;
                },
                5u,
                0,
                3640);
            vCurrentDescriptor.Category = vBasicCollectionsCategory;
            vPropertyDescriptorsList.Add(vCurrentDescriptor);


            // The list is sorted by OracleScPropertyDescriptorPriorityComparer, so the order of
            // the Add calls above does not decide the final order. Only the comparer's ordering
            // counts. The sorted list is then wrapped in a ReadOnlyCollection. Because no other
            // reference to the local list is kept, the published set cannot change afterwards.
            vPropertyDescriptorsList.Sort(OracleScPropertyDescriptorPriorityComparer.s_vInstance);
            s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors =
              new System.Collections.ObjectModel.ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(vPropertyDescriptorsList);
        }

        #region Member variables

        #region Child membes are collections

        /// <summary>
        /// Field initializers run before the constructor body, so every child container already
        /// exists when the constructor assigns its Parent.
        /// </summary>
        protected OracleScProcedureCollection m_vProcedures = new OracleScProcedureCollection();

        protected OracleScFunctionCollection m_vFunctions = new OracleScFunctionCollection();

        protected OracleScPackageCollection m_vPackages = new OracleScPackageCollection();

        protected OracleScSequenceCollection m_vSequences = new OracleScSequenceCollection();

        protected
          OracleScSynonymCollection m_vSynonyms = new OracleScSynonymCollection();

        protected
          OracleScDbLinkCollection m_vDbLinks = new OracleScDbLinkCollection();

        protected OracleScTriggersAggregateContainer m_vTriggers = new OracleScTriggersAggregateContainer();

        protected OracleScIndexesAggregateContainer m_vIndexes = new OracleScIndexesAggregateContainer();


        protected OracleScTablesAggregateContainer m_vTables = new OracleScTablesAggregateContainer();

        protected OracleScViewsAggregateContainer m_vViews = new OracleScViewsAggregateContainer();
        #endregion //Child membes are collections

        #region Setting Parents explicitly

        /// <summary>
        /// Gives each of the ten child containers a back-reference to this schema. A new child
        /// field needs its own assignment here, or its Parent stays unset.
        /// </summary>
        public OracleScSchema()
        {
            this.m_vDbLinks.Parent = this;

            this.m_vFunctions.Parent = this;
            this.m_vPackages.Parent = this;
            this.m_vProcedures.Parent = this;
            this.m_vSequences.Parent = this;
            this.m_vSynonyms.Parent = this;

            this.m_vTables.Parent = this;
            this.m_vTriggers.Parent = this;
            this.m_vViews.Parent = this;
            this.m_vIndexes.Parent = this;
        }
        #endregion //Setting Parents explicitly

        #region Static variables
        /// <summary>
        /// Shared by all instances. It is written only by the static constructor and read by
        /// GetPropertyDescriptorsEnumerator.
        /// </summary>
        static private OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;
        #endregion

        #endregion //Member variables
    }
}
