/*
 * Tracks the fetch state of an object names list and holds the data passed around while names are
 * fetched or changed. ObjectNamesListStatus keeps its state behind a lock. When the state moves
 * from Fetching to any other value, it runs the subscribed ProcessQueue handlers before it stores
 * the new value. Its event accessors update the handler list with a compare-and-swap loop instead
 * of that lock. UpdateObjectNamesListThreadParameter bundles the inputs for one fetch,
 * ObjectNamesListObject describes one names-list operation, and DataFetchedInfo records which
 * kinds of data have been fetched.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;

using System.Threading;

using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
    internal class ObjectNamesListStatus
    {
        public delegate void ProcessObjectNamesQueue();
        /// <summary>
        /// Null until the first handler is added, so the state setter checks for null before
        /// invoking it.
        /// </summary>
        private ProcessObjectNamesQueue   m_QueueProcessMethod;
        private StatusForObjectNamesList  m_objectListCurrentState;
        /// <summary>
        /// Lock object for the state setter; it is internal, so other code in the assembly can lock
        /// on the same object.
        /// </summary>
        internal object                   m_syncNamesListStateUpd;

        public ObjectNamesListStatus()
        {
            // Starting at NotFetched means no handler can fire until some caller has first set the
            // state to Fetching.
            m_objectListCurrentState    = StatusForObjectNamesList.NotFetched;
            m_syncNamesListStateUpd     = new Object();
        }

        public event ProcessObjectNamesQueue ProcessQueue
        {
            add
            {
                // Lock-free add: read the current delegate, build a combined one, and publish it
                // only if the field still holds what was read. CompareExchange returns the field's
                // actual value, so if another thread added a handler in between, the loop retries
                // from that newer delegate. This way neither addition is lost.
                ProcessObjectNamesQueue handler = m_QueueProcessMethod;
                ProcessObjectNamesQueue currHandler;
                do
                {
                    currHandler                 = handler;
                    ProcessObjectNamesQueue temp  = (ProcessObjectNamesQueue)System.Delegate.Combine(currHandler, value);
                    handler                     = System.Threading.Interlocked.CompareExchange<ProcessObjectNamesQueue>(ref m_QueueProcessMethod, temp, currHandler);
                } while (handler != currHandler);
            }
            remove
            {
                // Same retry loop as add. Delegate.Remove drops the last matching entry, leaves
                // the list unchanged if the value is absent, and yields null once the final
                // handler is removed.
                ProcessObjectNamesQueue handler = m_QueueProcessMethod;
                ProcessObjectNamesQueue currHandler;
                do
                {
                    currHandler                 = handler;
                    ProcessObjectNamesQueue temp  = (ProcessObjectNamesQueue)System.Delegate.Remove(currHandler, value);
                    handler                     = System.Threading.Interlocked.CompareExchange<ProcessObjectNamesQueue>(ref m_QueueProcessMethod, temp, currHandler);
                } while (handler != currHandler);
            }
        }

        public StatusForObjectNamesList ObjectListState
        {
            get
            {
                return (m_objectListCurrentState);
            }
            set
            {
                // Set by Monitor.Enter only when the lock is really taken, so the finally block
                // exits only a lock this call holds.
                bool fStateLocked = false;
                try
                {
                    // Protect access to this public method so that is is not necessary
                    // to also make the state variables volatile.
                    System.Threading.Monitor.Enter(m_syncNamesListStateUpd, ref fStateLocked);

                    // Check for the transition from "NAMESLISTSTATUS_FETCHING" to any other state.
                    if (m_objectListCurrentState == StatusForObjectNamesList.Fetching)
                    {
                        // Process the names list queue, if there is any.
                        if (value != StatusForObjectNamesList.Fetching && m_QueueProcessMethod != null)
                            m_QueueProcessMethod();
                    }// End of if.
                    
                    // Now, change the state since it has been processed.
                    m_objectListCurrentState    = value;
                }
                finally
                {
                    if (fStateLocked)
                        System.Threading.Monitor.Exit(m_syncNamesListStateUpd);
                }
            }
        }//End of public StatusForObjectNamesList ObjectListState
    }//End of internal class ObjectNamesListStatus

    /// <summary>
    /// Carries the schemas to fetch, the object type and the Oracle connection as a single object
    /// for the code that fetches the names.
    /// </summary>
    internal class UpdateObjectNamesListThreadParameter
    {
        public SchemaObjectType               m_objType;
        public System.Collections.ArrayList   m_arrSchemasToFetch;
        public OracleConnection               m_connection;
            
        public UpdateObjectNamesListThreadParameter(System.Collections.ArrayList arrSchemasToFetch,
                                                    SchemaObjectType objType,
                                                    OracleConnection connection) 
        {
            m_arrSchemasToFetch         = arrSchemasToFetch;
            m_objType                   = objType;
            m_connection                = connection;
        }      
    };//End of internal UpdateObjectNamesListThreadParameter

    /// <summary>
    /// Describes one change to a names list: the operation, the owner schema, the object type, the
    /// name and a second name value.
    /// </summary>
    internal class ObjectNamesListObject
    {
        public  ObjectNamesListOperation m_operation;
        public  String                   m_objOwnerSchemaName;
        public  SchemaObjectType         m_objType;
        public  String                   m_objName;
        public  String                   m_newObjName;
        public ObjectNamesListObject(ObjectNamesListOperation poperation,
                                     String                            pobjOwnerSchemaName, 
                                     SchemaObjectType                  pobjType,
                                     String                            pobjName,
                                     String                            pnewObjName)
        {
            m_operation          = poperation;
            m_objOwnerSchemaName = pobjOwnerSchemaName;
            m_objType            = pobjType;
            m_objName            = pobjName;
            m_newObjName         = pnewObjName;
        }
    }//End of internal class ObjectNamesListObject

    /// <summary>
    /// Keeps a separate fetched flag for each kind of data, set through plain properties with no
    /// locking.
    /// </summary>
    internal class DataFetchedInfo
    {
        private bool m_bObjectsFetched;             // bool : Indicates whether m_objects has been fetched.
        private bool m_bObjectNamesFetched;         // bool : Indicates whether m_objectNamesList has been fetched.
        private bool m_bDependenciesFetched;        // bool : Indicates whether m_dependencies has been fetched.
        private bool m_bDebugFlagsFetched;          // bool : Indicates whether m_debugFlags has been fetched.

        internal bool Objects
        {
            get
            {
                return m_bObjectsFetched;
            }
            set
            {
                m_bObjectsFetched = value;
            }
        }

        internal bool ObjectNames
        {
            get
            {
                return m_bObjectNamesFetched;
            }
            set
            {
                m_bObjectNamesFetched = value;
            }
        }

        internal bool Dependencies
        {
            get
            {
                return m_bDependenciesFetched;
            }
            set
            {
                m_bDependenciesFetched = value;
            }
        }

        internal bool DebugFlags
        {
            get
            {
                return m_bDebugFlagsFetched;
            }
            set
            {
                m_bDebugFlagsFetched = value;
            }
        }

        /// <summary>
        /// Maps a DataToFetch value to its flag. Any value without a case here returns false, so it
        /// is reported as not fetched.
        /// </summary>
        internal bool IsFetched(DataToFetch dataToFetch)
        {
            bool bIsFetched = false;
            switch (dataToFetch)
            {
                case DataToFetch.Objects:
                    bIsFetched = m_bObjectsFetched;
                    break;
                case DataToFetch.ObjectNames:
                    bIsFetched = m_bObjectNamesFetched;
                    break;
                case DataToFetch.Dependencies:
                    bIsFetched = m_bDependenciesFetched;
                    break;
                case DataToFetch.DebugFlags:
                    bIsFetched = m_bDebugFlagsFetched;
                    break;
            }
            return bIsFetched;
        }
    };//End of internal class DataFetchedInfo
}
