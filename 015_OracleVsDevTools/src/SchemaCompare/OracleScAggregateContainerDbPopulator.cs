using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Data.Common;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// This is the database-backed aggregate populator. Derived classes supply the query, and the
    /// results are read from m_vDataReader; used as it is for the containers without a query of their own.
    /// </summary>
    [SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling" )]
    class OracleScAggregateContainerDbPopulator : OracleScAggregateContainerPopulator
    {
#region Protected Member Variables

          protected OracleScAggregateType m_vAggregateContainerType;
          /// <summary>
          /// This field holds the reader currently in use. It is valid only between a
          /// RetrieveObjectsData call and the point where the reader is closed.
          /// </summary>
          protected DbDataReader m_vDataReader;

#endregion

          [SuppressMessage( "Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors" )]
            public OracleScAggregateContainerDbPopulator( OracleScAggregateType aggregateContainerType, OracleScObjectDbPopulatorBuilder parentBuilder ) 
                : base( parentBuilder )
          {
              m_vAggregateContainerType = aggregateContainerType;
          }



          /// <summary>
          /// Implementations must return an open reader whose column layout matches their
          /// PopulateObjectData.
          /// </summary>
          public virtual DbDataReader RetrieveObjectsData( IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType )
          {
              // The generic container (tables, views) reads nothing itself: its members are
              // populated through the child populators.
              return null;
          }

          public override IEnumerable<IOracleScObject> PopulateObjects( IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType )
          {
              return setOfParentObjects;
          }
    } // OracleScAggregateContainerDbPopulator
}
