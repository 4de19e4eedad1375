/*
 * Loads index definitions for the active schema and sorts them into three lists by the kind of
 * object each index is on: tables, views or clusters. PopulateObjects runs the basic index query
 * through a data reader and reports start and end progress. The GCS path takes a command from the
 * GCS SQL generator and reads rows either from a data reader or, when a message comes back with
 * the command, from a DataView. Both paths reset the shared lists, classify each row by column 4,
 * build and fill an index, then sort the lists and return them concatenated. The child-type
 * overloads load once on first use and afterwards return only the list for the requested kind.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;

namespace Oracle.VsDevTools.SchemaCompare
{
    [SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling" )]
    internal class OracleScIndexesAggregateContainerDbPopulator : OracleScAggregateContainerDbPopulator
    {

        #region Protected Members

        /// <summary>
        /// Per-kind results shared by both loading paths; they stay null until the first load, and
        /// a null m_vTableIndexes is what the child-type overloads take to mean nothing was loaded
        /// yet. Later loads clear and refill these same list objects, so lists handed out earlier
        /// change with them.
        /// </summary>
        protected List<IOracleScObject> m_vTableIndexes;
        protected List<IOracleScObject> m_vViewIndexes;
        protected List<IOracleScObject> m_vClusterIndexes;

        #endregion


        public OracleScIndexesAggregateContainerDbPopulator( OracleScObjectDbPopulatorBuilder parentBuilder ) 
            : base( OracleScAggregateType.Indexes, parentBuilder )
        {
        }


        /// <summary>
        /// Fills an index from the row m_vDataReader is currently on. Columns 0 and 1 are read
        /// without a null check and must hold values; columns 2 to 5, 9 and 10 map a database null
        /// to null, and columns 6 to 8 are not read.
        /// </summary>
        public override void PopulateObjectData( OracleScIndex index )
        {
            index.TableName = m_vDataReader.GetString( 0 );
            index.Name = m_vDataReader.GetString( 1 );

            index.Type = m_vDataReader.IsDBNull( 2 ) ? null : m_vDataReader.GetString( 2 );
            index.TableOwner = m_vDataReader.IsDBNull( 3 ) ? null : m_vDataReader.GetString( 3 );
            index.IndexedObject = m_vDataReader.IsDBNull( 4 ) ? null : m_vDataReader.GetString( 4 );
            index.Uniqueness = m_vDataReader.IsDBNull( 5 ) ? null : m_vDataReader.GetString( 5 );
            index.Owner = m_vDataReader.IsDBNull( 9 ) ? null : m_vDataReader.GetString( 9 );
            index.Generated = m_vDataReader.IsDBNull( 10 ) ? null : m_vDataReader.GetString( 10 );
        }


        /// <summary>
        /// Picks the basic index query for the connected database version and binds the owner
        /// parameter to the active schema, so only that schema's indexes come back; the returned
        /// reader is closed by the caller.
        /// </summary>
        public override DbDataReader RetrieveObjectsData( IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType )
        {
            OracleScObjectDbPopulatorBuilder builder = m_vPopulatorBuilder as OracleScObjectDbPopulatorBuilder;
            OracleScDbPopulationProcessingContext context = builder.PopulationContext;
            DbCommand command = context.DbProvider.CreateDbProviderCommand( OracleScObjectDbPopulatorSqlContainer.GetBasicSQL( context.DbVersion, OracleScAggregateType.Indexes ), context.Connection );
            command.Parameters.Add( context.DbProvider.CreateDbProviderParameter( "PARAMETER_OWNER", "Varchar2", context.ActiveSchema, ParameterDirection.Input ) );
            context.DbProvider.SetDbProviderCommandInitialLongFetchSize( command, -1 );

            return command.ExecuteReader();
        }


        [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes" )]
        public override IEnumerable<IOracleScObject> PopulateObjects( IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType )
        {
            // Progress is counted on the builder's shared processing context, and the whole index
            // load counts as one item: with ProcessedItems at 5, the start notice carries 5, the
            // end notice carries 6, and ProcessedItems is left at 6.
            OracleScDbProcessingContext populationContext = ( m_vPopulatorBuilder as OracleScObjectDbPopulatorBuilder ).ProcessingContext;
            uint iterationIndex = populationContext.ProcessedItems;
            populationContext.NotifyProgressChanged( iterationIndex, new OracleScPopulationNotificationData( OracleScProcessingNotificationType.StartProcessing, OracleScProcessingItem.None, OracleScObjectType.Index ) );

            List<IOracleScObject> loadedObjects = new List<IOracleScObject>();

            // Resetting first keeps a repeated load from appending to the previous results.
            InitializeCollections();

            m_vDataReader = RetrieveObjectsData( setOfParentObjects, requestType );

            while( m_vDataReader.Read() )
            {
                // Column 4 names the kind of object the index is on; it is trimmed first because
                // GetIndexTypeAndCollection compares exact strings.
                string tableType = m_vDataReader.IsDBNull( 4 ) ? null : m_vDataReader.GetString( 4 );
                
                if ( tableType != null )
                {
                    tableType = tableType.Trim();
                }

                OracleScObjectType indexType;
                List<IOracleScObject> objectList;
                // Rows whose column 4 is null or anything other than TABLE, VIEW or CLUSTER are
                // skipped without building an object.
                if ( GetIndexTypeAndCollection( tableType, out indexType, out objectList ) == true )
                {
                    OracleScObject index = OracleScObjectBuilder.BuildObject( indexType );
                    this.PopulateObjectData( index as OracleScIndex );
                    objectList.Add( index );
                }
            }


            // The reader is closed and disposed once its rows are consumed; the reader overload of
            // PopulateObjectData cannot be used after this.
            m_vDataReader.Close();
            m_vDataReader.Dispose();
            
            OracleScGenericObjectComparer objectListComparer = new OracleScGenericObjectComparer();
            // Each list is sorted separately with the generic object comparer, and the result
            // keeps the order table, view, cluster, so kinds are never interleaved.
            m_vTableIndexes.Sort( objectListComparer );
            m_vViewIndexes.Sort( objectListComparer );
            m_vClusterIndexes.Sort( objectListComparer );
            
            loadedObjects.AddRange( m_vTableIndexes );
            loadedObjects.AddRange( m_vViewIndexes );
            loadedObjects.AddRange( m_vClusterIndexes );
            iterationIndex++;
            populationContext.ProcessedItems = iterationIndex;
            populationContext.NotifyProgressChanged( iterationIndex, new OracleScPopulationNotificationData( OracleScProcessingNotificationType.EndProcessing, OracleScProcessingItem.None, OracleScObjectType.Index ) );

            return loadedObjects;
        }


        public override IEnumerable<IOracleScObject> PopulateObjects( IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType, OracleScObjectType childObjectType )
        {
            List<IOracleScObject> objectList = null;

            // The first call triggers one full load; later calls return the kept lists without
            // querying again, even if the parent objects or request type differ.
            if ( m_vTableIndexes == null ) // none of the collections were populated yet
            {
                this.PopulateObjects( setOfParentObjects, requestType );
            }

            // Only the three index kinds are served; any other child type throws
            // NotSupportedException rather than returning null.
            switch ( childObjectType )
            {
                case OracleScObjectType.TableIndex:
                    objectList = m_vTableIndexes;
                    break;

                case OracleScObjectType.ViewIndex:
                    objectList = m_vViewIndexes;
                    break;

                case OracleScObjectType.ClusterIndex:
                    objectList = m_vClusterIndexes;
                    break;

                default:
                    throw new System.NotSupportedException( string.Format( "The current populator does not support objects of type: {0}", childObjectType ) );
            }

            return objectList;
        }


        /// <summary>
        /// Creates each list on first use and clears it on later calls, keeping the same list
        /// objects for the life of the populator.
        /// </summary>
        private void InitializeCollections()
        {
            if ( m_vTableIndexes == null )
            {
                m_vTableIndexes = new List<IOracleScObject>();
            }
            else
            {
                m_vTableIndexes.Clear();
            }

            if ( m_vViewIndexes == null )
            {
                m_vViewIndexes = new List<IOracleScObject>();
            }
            else
            {
                m_vViewIndexes.Clear();
            }

            if ( m_vClusterIndexes == null )
            {
                m_vClusterIndexes = new List<IOracleScObject>();
            }
            else
            {
                m_vClusterIndexes.Clear();
            }
        }


        /// <summary>
        /// Maps a trimmed object kind to an index type and the list that receives it; for example,
        /// VIEW gives ViewIndex and m_vViewIndexes. When false is returned the outputs stay None
        /// and null, and a null input matches no case, so it also returns false.
        /// </summary>
        private bool GetIndexTypeAndCollection( string objectType, out OracleScObjectType indexType, out List<IOracleScObject> sl )
        {
            indexType = OracleScObjectType.None;
            sl = null;

            switch ( objectType )
            {
                case "TABLE":
                    {
                        indexType = OracleScObjectType.TableIndex;
                        sl = m_vTableIndexes;
                    }
                    break;

                case "VIEW":
                    {
                        indexType = OracleScObjectType.ViewIndex;
                        sl = m_vViewIndexes;
                    }
                    break;

                case "CLUSTER":
                    {
                        indexType = OracleScObjectType.ClusterIndex;
                        sl = m_vClusterIndexes;
                    }
                    break;

                default:
                    return false;
            }

            return true;
        }


        /// <summary>
        /// Settings for the GCS query: relational tables as parent, Indexes as the aggregate, no
        /// child type and no long fetch size. Returning true keeps PopulateObjectsGCS on the GCS
        /// path; a derived class returning false sends it to PopulateObjects instead.
        /// </summary>
        protected virtual bool UseGCSPopulator( out OracleScObjectType scParentObjType, out OracleScObjectType scChildObjType, out OracleScAggregateType scAggObjType, out bool bSetLongFetchSize )
        {
            scParentObjType = OracleScObjectType.RelationalTable;
            scChildObjType = OracleScObjectType.None;
            scAggObjType = OracleScAggregateType.Indexes;
            bSetLongFetchSize = false;

            return true;
        }


        public override IEnumerable<IOracleScObject> PopulateObjectsGCS( IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType, OracleScObjectType childObjectType )
        {
            List<IOracleScObject> objectList = null;

            // Same load-once rule as the regular overload; whichever path loads first, both
            // child-type overloads then share its results.
            if ( m_vTableIndexes == null ) // none of the collections were populated yet
            {
                this.PopulateObjectsGCS( setOfParentObjects, requestType );
            }

            switch ( childObjectType )
            {
                case OracleScObjectType.TableIndex:
                    objectList = m_vTableIndexes;
                    break;

                case OracleScObjectType.ViewIndex:
                    objectList = m_vViewIndexes;
                    break;

                case OracleScObjectType.ClusterIndex:
                    objectList = m_vClusterIndexes;
                    break;

                default:
                    throw new System.NotSupportedException( string.Format( "The current populator does not support objects of type: {0}", childObjectType ) );
            }

            return objectList;
        }


        [SuppressMessage( "Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope" )]
        [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes" )]
        internal override IEnumerable<IOracleScObject> PopulateObjectsGCS( IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType )
        {
            OracleScObjectType scParentObjType, scChildObjType;
            OracleScAggregateType scAggObjType;
            bool bSetLongFetchSize;

            if ( !UseGCSPopulator( out scParentObjType, out scChildObjType, out scAggObjType, out bSetLongFetchSize ) )
            {
                // This fallback also brings the progress notifications of PopulateObjects, which
                // the GCS path itself does not send.
                return this.PopulateObjects( setOfParentObjects, requestType );
            }

            List<IOracleScObject> loadedObjects = new List<IOracleScObject>();

            // Lists are reset before the command is created, so when no command comes back the
            // method returns an empty list, and the child-type overloads then treat the data as
            // loaded and do not retry.
            InitializeCollections();

            string exceptionMessage;
            DbCommand dbCommand = OracleScSqlGeneratorUtilsGCS.CreateCommandToExecute( m_vPopulatorBuilder, scParentObjType, scChildObjType, scAggObjType,
                                                                                       bSetLongFetchSize, setOfParentObjects, out exceptionMessage );

            if ( dbCommand != null )
            {
                // An empty or whitespace message means the command is run through a data reader;
                // otherwise the command and message go together to ExecuteCommandAndGetDataView
                // and rows are read from the view it returns.
                if ( string.IsNullOrWhiteSpace( exceptionMessage ) )
                {
                    m_vDataReader = OracleScSqlGeneratorUtilsGCS.ExecuteCommandAndGetDataReader( dbCommand );

                    while ( m_vDataReader.Read() )
                    {
                        string tableType = m_vDataReader.IsDBNull( 4 ) ? null : m_vDataReader.GetString( 4 );

                        if ( tableType != null )
                        {
                            tableType = tableType.Trim();
                        }

                        OracleScObjectType indexType;
                        List<IOracleScObject> objectList;
                        if ( GetIndexTypeAndCollection( tableType, out indexType, out objectList ) == true )
                        {
                            OracleScObject index = OracleScObjectBuilder.BuildObject( indexType );
                            this.PopulateObjectData( index as OracleScIndex );
                            objectList.Add( index );
                        }
                    }

                    m_vDataReader.Close();
                    m_vDataReader.Dispose();
                }
                else // Retrieve the information from the command object and exception message given
                {
                    OracleScDbPopulationProcessingContext dbPopulationContext = ( m_vPopulatorBuilder as OracleScObjectDbPopulatorBuilder ).PopulationContext;

                    DataView dataView = OracleScSqlGeneratorUtilsGCS.ExecuteCommandAndGetDataView( dbPopulationContext, dbCommand, exceptionMessage );

                    foreach ( DataRowView drv in dataView )
                    {
                        // Column 4 is classified as in the reader path, with DBNull turned into
                        // null before trimming.
                        object val = drv[4];
                        string tableType = ( val is DBNull ) ? null : ( string )val;

                        if ( tableType != null )
                        {
                            tableType = tableType.Trim();
                        }

                        OracleScObjectType indexType;
                        List<IOracleScObject> objectList;
                        if ( GetIndexTypeAndCollection( tableType, out indexType, out objectList ) == true )
                        {
                            OracleScObject index = OracleScObjectBuilder.BuildObject( indexType );
                            // Rows here are filled through the DataRowView overload, so
                            // m_vDataReader is not touched on this path.
                            this.PopulateObjectData( index, drv );
                            objectList.Add( index );
                        }
                    }
                }

                {
                    // Sorting and concatenation run after either branch, giving the same table,
                    // view, cluster order as PopulateObjects.
                    OracleScGenericObjectComparer objectListComparer = new OracleScGenericObjectComparer();
                    m_vTableIndexes.Sort( objectListComparer );
                    m_vViewIndexes.Sort( objectListComparer );
                    m_vClusterIndexes.Sort( objectListComparer );

                    loadedObjects.AddRange( m_vTableIndexes );
                    loadedObjects.AddRange( m_vViewIndexes );
                    loadedObjects.AddRange( m_vClusterIndexes );
                }
            }

            return loadedObjects;
        }


        /// <summary>
        /// Row-view counterpart of the reader overload with the same column positions; columns 0
        /// and 1 are cast straight to string, so a DBNull there raises InvalidCastException.
        /// </summary>
        protected override void PopulateObjectData( IOracleScObject scObject, DataRowView drv )
        {
            OracleScIndex index = scObject as OracleScIndex;

            index.TableName = (string)drv[0];
            index.Name = (string)drv[1];

            object val = drv[2];
            index.Type = ( val is DBNull ) ? null : (string)val;
            val = drv[3];
            index.TableOwner = ( val is DBNull ) ? null : (string)val;
            val = drv[4];
            index.IndexedObject = ( val is DBNull ) ? null : (string)val;
            val = drv[5];
            index.Uniqueness = ( val is DBNull ) ? null : (string)val;
            val = drv[9];
            index.Owner = ( val is DBNull ) ? null : (string)val;
            val = drv[10];
            index.Generated = ( val is DBNull ) ? null : (string)val;
        }
    } // OracleScIndexesAggregateContainerDbPopulator
}
