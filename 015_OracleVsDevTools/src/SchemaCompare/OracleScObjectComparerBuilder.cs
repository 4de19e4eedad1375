/*
 * Hands out comparers keyed by object type or by aggregate container type. Each comparer is
 * created on first request and cached in a per-builder dictionary, so later requests for the same
 * key return the same instance. The abstract base holds the processing context. The generic
 * recursive builder adds the comparison algorithm and the two caches. Top-level objects such as
 * tables, views, routines, synonyms, sequences, users, roles, links, indexes and triggers get a
 * primary-object recursive comparer, and every other object type gets the generic recursive
 * comparer. Every aggregate container type gets the generic aggregate container comparer. Each new
 * comparer is given the builder itself, so it can come back to the builder for the comparers of
 * its children.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Abstract class that implements the mechanism to get comparers
    /// (obviously once the comparers implementation suport them) for both
    /// simple and aggregate container objects for a given comparison algorithm.
    /// </summary>
    internal abstract class OracleScObjectComparerBuilder
    {
        #region Private protected attributes

        /// <summary>
        /// Context supplied at construction and only read afterwards, through ProcessingContext;
        /// derived builders share it with the comparers they create.
        /// </summary>
        protected OracleScProcessingContext m_vProcessingContext;

        #endregion

        #region Constructors

        /// <summary>
        /// The context is stored as given; a null value is not rejected here.
        /// </summary>
        public OracleScObjectComparerBuilder(OracleScProcessingContext processingContext)
        {
            m_vProcessingContext = processingContext;
		}

		#endregion

        #region Properties

        public OracleScProcessingContext ProcessingContext
        {
            get { return m_vProcessingContext; }
        }

        #endregion

        #region Abstract methods

        /// <summary>
        /// Returns the comparer for one kind of single object; derived builders decide which
        /// comparer class serves each type and whether instances are reused.
        /// </summary>
        public abstract OracleScObjectComparer GetComparer(OracleScObjectType objectType);

        /// <summary>
        /// Counterpart of GetComparer for aggregate containers, such as constraint, grant or
        /// comment groups, keyed by OracleScAggregateType.
        /// </summary>
        public abstract OracleScAggregateContainerComparer GetAggregateContainerComparer(OracleScAggregateType aggregateContainerType);

        #endregion
    }

    /// <summary>
    /// Class that implements the mechanism to get comparers (obviously once the comparers implementation suport them)
    /// for both simple and aggregate container objects for a given type of comparison algorithm.
    /// </summary>
    internal class OracleScObjectGenericRecursiveComparerBuilder : OracleScObjectComparerBuilder
    {
        #region Public properties

        /// <summary>
        /// Algorithm supplied at construction and only exposed through ComparisonAlgorithm; no
        /// method of this builder reads it.
        /// </summary>
        protected IOracleScComparisonAlgorithm m_vComparisonAlgorithm;

        public IOracleScComparisonAlgorithm ComparisonAlgorithm
        {
            get { return m_vComparisonAlgorithm; }
        }

        #endregion

        #region Private protected attributes

        /// <summary>
        /// Cache of one comparer per object type, filled lazily by GetComparer; entries live as
        /// long as the builder and are never removed.
        /// </summary>
        protected Dictionary<OracleScObjectType, OracleScObjectComparer> m_vComparerDictionary =
            new Dictionary<OracleScObjectType, OracleScObjectComparer>();

        // aggregate containers comparer dictionary
        protected
            Dictionary<OracleScAggregateType, OracleScAggregateContainerComparer> m_vAggregateContainerComparerDictionary =
                new Dictionary<OracleScAggregateType, OracleScAggregateContainerComparer>();

        #endregion

        #region Constructors

        /// <summary>
        /// Both arguments are stored unchecked: the context goes to the base class and the
        /// algorithm to m_vComparisonAlgorithm.
        /// </summary>
        public OracleScObjectGenericRecursiveComparerBuilder(
            OracleScProcessingContext processingContext,
            IOracleScComparisonAlgorithm comparisonAlgorithm) : base(processingContext)
        {
            m_vComparisonAlgorithm = comparisonAlgorithm;
        }
		
		#endregion
        #region Public methods

        /// <summary>
        /// A cache miss surfaces as KeyNotFoundException from the indexer, which triggers creation.
        /// For example, the first call with Synonym builds a primary-object comparer and stores it,
        /// and a second call with Synonym returns that same object without building a new one.
        /// </summary>
        public override OracleScObjectComparer GetComparer(OracleScObjectType objectType)
        {
            OracleScObjectComparer comparer;
            // first try to get the comparer from the dictionary
            // if it does not exist then create it, add it to the dictionary an
            // return the new comparer
            try
            {
                comparer = m_vComparerDictionary[objectType];
            }
            catch (KeyNotFoundException)
            {
                // The listed cases above the default label run the same block as any unlisted
                // type, so adding a type to that group changes nothing unless it gets its own
                // block.
                switch (objectType)
                {
                    case OracleScObjectType.RelationalTable:
                    case OracleScObjectType.IOTTable:
                    case OracleScObjectType.XMLTable:
                    case OracleScObjectType.ObjectTable:
                    case OracleScObjectType.RelationalView:
                    case OracleScObjectType.XMLView:
                    case OracleScObjectType.ObjectView:
                    case OracleScObjectType.Procedure:
                    case OracleScObjectType.Function:
                    case OracleScObjectType.Package:
                    case OracleScObjectType.Synonym:
                    case OracleScObjectType.Sequence:
                    case OracleScObjectType.User:
                    case OracleScObjectType.Role:
                    case OracleScObjectType.DbLink:
                    case OracleScObjectType.TableIndex:
                    case OracleScObjectType.ViewIndex:
                    case OracleScObjectType.BitMapJoinIdxColumn:
                    case OracleScObjectType.ClusterIndex:
                    case OracleScObjectType.TableTrigger:
                    case OracleScObjectType.ViewTrigger:
                    case OracleScObjectType.SchemaTrigger:
                    case OracleScObjectType.DatabaseTrigger:
                    {
                        // The builder passes itself so the new comparer can request child
                        // comparers from the same caches.
                        comparer = new OracleScPrimaryObjectRecursiveComparer(this);
                        break;
                    }

                    // Relationals and sub objects ..
                    case OracleScObjectType.PackageBody:
                    case OracleScObjectType.ProcedureArgument:
                    case OracleScObjectType.FunctionArgument:
                    case OracleScObjectType.PackageMethodArgument:
                    case OracleScObjectType.PackageMethod:
                    case OracleScObjectType.TableColumn:
                    case OracleScObjectType.XMLTableColumn:
                    case OracleScObjectType.ViewColumn:
                    case OracleScObjectType.XMLViewColumn:
                    case OracleScObjectType.Index:
                    case OracleScObjectType.IndexColumn:
                    case OracleScObjectType.IndexExpression:
                    case OracleScObjectType.Trigger:
                    default:
                    {
                        // PackageBody, arguments, columns, index parts and Trigger, like any type
                        // not matched above, are compared with the generic recursive comparer.
                        comparer = new OracleScObjectGenericRecursiveComparer(this);
                        break;
                    }
                }
                // The indexer assignment inserts the entry or overwrites an existing one, so a
                // repeated miss on the same key cannot throw a duplicate-key error.
                m_vComparerDictionary[objectType] = comparer;
            }

            return comparer;
        }

        #endregion

        /// <summary>
        /// Same lazy create-and-cache pattern as GetComparer. Every aggregate type, listed or not,
        /// yields the generic aggregate container comparer, but each key still gets its own
        /// instance, so TableConstraints and ViewConstraints receive separate objects.
        /// </summary>
        public override OracleScAggregateContainerComparer GetAggregateContainerComparer(
            OracleScAggregateType aggregateContainerType)
        {
            OracleScAggregateContainerComparer aggregateContainerComparer;
            // first try to get the comparer from the dictionary
            // if it does not exist then create it, add it to the dictionary an
            // return the new comparer
            try
            {
                aggregateContainerComparer = m_vAggregateContainerComparerDictionary[aggregateContainerType];
            }
            catch (KeyNotFoundException)
            {
                switch (aggregateContainerType)
                {
                    case OracleScAggregateType.AllAggregateContainers:
                    case OracleScAggregateType.TableConstraints:
                    case OracleScAggregateType.ViewConstraints:
                    case OracleScAggregateType.LogGroups:
                    case OracleScAggregateType.TypeAttributes:
                    case OracleScAggregateType.ReferredTypeAttributes:
                    case OracleScAggregateType.Dependencies:
                    case OracleScAggregateType.CoreGrants:
                    case OracleScAggregateType.ExtensionGrants:
                    case OracleScAggregateType.DependentGrants:
                    case OracleScAggregateType.ViewRead:
                    case OracleScAggregateType.TableComments:
                    case OracleScAggregateType.ColumnComments:
                    case OracleScAggregateType.ViewComments:
                    default:
                    {
                        aggregateContainerComparer = new OracleScAggregateContainerGenericRecursiveComparer(this);
                        break;
                    }
                }
                // The new comparer is cached under the requested key only, so later lookups for
                // this container type skip the switch.
                m_vAggregateContainerComparerDictionary[aggregateContainerType] = aggregateContainerComparer;
            }
            return aggregateContainerComparer;
        }
    }
}
