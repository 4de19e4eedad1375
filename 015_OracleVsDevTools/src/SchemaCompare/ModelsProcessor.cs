/*
 * Builds a schema comparison between two database connections and returns the difference tree it
 * produces. The constructor creates one shared processing context holding a left and a right
 * population context (connection plus active schema) and the comparison options. It then wires a
 * population algorithm and a recursive comparison algorithm to builders that receive that context.
 * Process fills a fresh left model and then a fresh right model from their connections, setting
 * the context's current operation before each phase. It then compares the two models. Progress and
 * cancellation calls are only forwarded to the context.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using Microsoft.VisualStudio.Data.Core;
namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Contract for a processor: expose its context, pass on progress and cancellation requests,
    /// and produce the root difference from Process.
    /// </summary>
    internal abstract class OracleScModelsProcessor : IOracleScBasicProcessor
    {
        #region IOracleScBasicProcessor Members

        public abstract OracleScProcessingContext ProcessingContext { get; }
        public abstract void NotifyProgressChanged(uint itemsProcessed, object userInfo);
        public abstract void RequestCancellation();
        public abstract void ClearCancellationRequest();
        #endregion

        public abstract IOracleScBaseDifference Process();
    }

    internal class OracleScDbModelsProcessor : OracleScModelsProcessor
    {
        #region IOracleScProcessor Members

        /// <summary>
        /// One context is shared by both builders created in the constructor, so population and
        /// comparison see the same connections, options and cancellation state.
        /// </summary>
        protected OracleScDbProcessingContext m_vProcessingContext;
        public override OracleScProcessingContext ProcessingContext
        {
            get
            {
                return m_vProcessingContext;
            }
        }

        #endregion

        protected OracleScGenericPopulationAlgorithm m_vPopulationAlgorithm;
        protected OracleScGenericRecursiveComparisonAlgorithm m_vComparisonAlgorithm;

        /// <summary>
        /// Each side keeps its own connection and schema, so the two models may come from different
        /// databases or from two schemas of one database. The options stored in the context come
        /// from Clone of CurrentOptions, not from CurrentOptions itself.
        /// </summary>
        public OracleScDbModelsProcessor(DbConnection leftModelConnection, string leftModelActiveSchema, DbConnection rightModelConnection, string rightModelActiveSchema)
        {
            // db, object and xml processing contexts are explicitly needed, 
            //because other methods return derived data types of processing context (they will be polimorphing the object returned when this constructor finishes)
            m_vProcessingContext = new OracleScDbProcessingContext();

            // create left population context
            m_vProcessingContext.LeftModelPopulationContext = new OracleScDbPopulationProcessingContext(leftModelConnection, leftModelActiveSchema);

            // create right population context
            m_vProcessingContext.RightModelPopulationContext = new OracleScDbPopulationProcessingContext(rightModelConnection, rightModelActiveSchema);

            // get current comparison options (inside processing context, because this object will be bound to the processing context)
            m_vProcessingContext.ComparisonOptions = (OracleScComparisonOptions)OracleScComparisonOptions.CurrentOptions.Clone();

            // instantiate population algorithm
            m_vPopulationAlgorithm = new OracleScGenericPopulationAlgorithm();
            // The builder gets both the shared context and the algorithm it serves, which ties the
            // populators it makes to this processor's connections and schemas.
            m_vPopulationAlgorithm.PopulatorBuilder = new OracleScObjectDbPopulatorBuilder(m_vProcessingContext, m_vPopulationAlgorithm);

            // instantiate comparison algorithm
            m_vComparisonAlgorithm = new OracleScObjectTypeBasedRecursiveComparisonAlgorithm();
            // The comparer builder is given the same context, so comparison reads the options
            // stored there.
            m_vComparisonAlgorithm.ObjectComparerBuilder = new OracleScObjectGenericRecursiveComparerBuilder(m_vProcessingContext, m_vComparisonAlgorithm);
        }


        /// <summary>
        /// The order is fixed: the left model is populated, then the right, then CompareModels runs
        /// on both. The result is whatever the comparison algorithm returns.
        /// </summary>
        public override IOracleScBaseDifference Process()
        {
            // initialize our work variables
            OracleScObjectEntityState vObjectModelState = m_vProcessingContext.ComparisonOptions.ObjectModelState;
            // One list is reused as the parent set for both population passes; each time it holds
            // only the model root being filled.
            List<IOracleScObject> vSetOfParentObjects = new List<IOracleScObject>();
            DbConnection vDbConnection = null;
            // Records whether this method opened the connection itself, so that a connection the
            // caller had already opened is left open afterwards.
            bool bConnectionNotOpen = false;

            // populate source model
            OracleScObjectModel vLeftModel = new OracleScObjectModel();
            vSetOfParentObjects.Add(vLeftModel);

            // The phase is stored in the shared context before any populator runs, so code holding
            // the context can tell which model is being filled.
            m_vProcessingContext.CurrentProcessingOperation = OracleScProcessingOperation.PopulateLeftModel;
            vDbConnection = m_vProcessingContext.LeftModelPopulationContext.Connection;

            if (vDbConnection.State != System.Data.ConnectionState.Open)
            {
                vDbConnection.Open();
                bConnectionNotOpen = true;
            }

            // AllData asks for the full content of every object type under the model root,
            // filtered by the ObjectModelState from the options.
            m_vPopulationAlgorithm.PopulateSubObjects(vSetOfParentObjects, OracleScPopulationAlgorithmRequestType.AllData, vObjectModelState);
            if (bConnectionNotOpen)
                vDbConnection.Close();

            // reset our collection
            vSetOfParentObjects.Clear();

            // populate destination model
            m_vProcessingContext.CurrentProcessingOperation = OracleScProcessingOperation.PopulateRightModel;
            // This reset is required. If the left connection was opened here, the flag would still
            // be true and a right connection already opened by the caller would be closed after
            // population.
            bConnectionNotOpen = false;

            OracleScObjectModel vRightModel = new OracleScObjectModel();
            vSetOfParentObjects.Add(vRightModel);

            // The same open-if-closed handling is applied to the right connection, which may be a
            // different object from the left one.
            vDbConnection = m_vProcessingContext.RightModelPopulationContext.Connection;
            if (vDbConnection.State != System.Data.ConnectionState.Open)
            {
                vDbConnection.Open();
                bConnectionNotOpen = true;
            }

            m_vPopulationAlgorithm.PopulateSubObjects(vSetOfParentObjects, OracleScPopulationAlgorithmRequestType.AllData, vObjectModelState);

            if (bConnectionNotOpen)
                vDbConnection.Close();

            // deallocate our collection
            vSetOfParentObjects.Clear();

            // compare both models
            return CompareModels(vLeftModel, vRightModel);
        }

        /// <summary>
        /// Marks the Compare phase and runs the algorithm with the left model as source and the
        /// right as target. Being internal and separate from Process, it can also compare models
        /// that were populated elsewhere.
        /// </summary>
        internal IOracleScBaseDifference CompareModels(OracleScObjectModel sourceModel, OracleScObjectModel targetModel)
        {
            m_vProcessingContext.CurrentProcessingOperation = OracleScProcessingOperation.Compare;
            return m_vComparisonAlgorithm.CompareObjects(sourceModel, targetModel, m_vProcessingContext.ComparisonOptions.ObjectModelState);
        }

        #region IOracleScBasicProcessor Members

        /// <summary>
        /// Pure forwarding; the context handles progress reporting.
        /// </summary>
        public override void NotifyProgressChanged(uint itemsProcessed, object userInfo)
        {
            m_vProcessingContext.NotifyProgressChanged(itemsProcessed, userInfo);
        }

        /// <summary>
        /// Cancellation state lives in the context, so populators and comparers that share it see
        /// the request.
        /// </summary>
        public override void RequestCancellation()
        {
            m_vProcessingContext.RequestCancellation();
        }

        /// <summary>
        /// Clears the flag set by RequestCancellation so that a later run is not stopped at once.
        /// </summary>
        public override void ClearCancellationRequest()
        {
            m_vProcessingContext.ClearCancellationRequest();
        }

        #endregion
    }
}
