using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Data.Common;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// This is the database-backed aggregate populator. Derived classes supply the query, and the
    /// results are read from m_vDataReader.
    /// </summary>
    [SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling" )]
    abstract class OracleScAggregateContainerDbPopulator : OracleScAggregateContainerPopulator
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
          public abstract DbDataReader RetrieveObjectsData( IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType );
    } // OracleScAggregateContainerDbPopulator
}
