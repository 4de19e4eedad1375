/*
 * Base for populators of aggregate containers. It keeps the builder given at construction and, for
 * a child object type, asks that builder for the matching populator and forwards the parent
 * objects and request type to it, on either the regular path or the GCS path.
 */
using System.Data.Common;
using System.Collections.Generic;

namespace Oracle.VsDevTools.SchemaCompare
{
    abstract class OracleScAggregateContainerPopulator : OracleScObjectPopulator
    {
#region Protected Member Variables

          protected OracleScObjectPopulatorBuilder m_vPopulatorBuilder;

#endregion

          public OracleScAggregateContainerPopulator( OracleScObjectPopulatorBuilder parentBuilder )
          {
              m_vPopulatorBuilder = parentBuilder;
          }


        /// <summary>
        /// Both forwarding methods are virtual, so a derived populator can answer from its own
        /// loaded results instead of delegating to the builder.
        /// </summary>
        public virtual IEnumerable<IOracleScObject> PopulateObjects( IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType, OracleScObjectType childObjectType )
        {
            OracleScObjectPopulator populator = m_vPopulatorBuilder.GetPopulator( childObjectType );

            return populator.PopulateObjects( setOfParentObjects, requestType );
        }


        public virtual IEnumerable<IOracleScObject> PopulateObjectsGCS( IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType, OracleScObjectType childObjectType )
        {
            OracleScObjectPopulator populator = m_vPopulatorBuilder.GetPopulator( childObjectType );

            return populator.PopulateObjectsGCS( setOfParentObjects, requestType );
        }
    } // OracleScAggregateContainerPopulator
}
