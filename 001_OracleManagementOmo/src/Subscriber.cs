/*
 * Models one subscriber of a queue. It holds the agent identity (consumer name, address and
 * protocol), the delivery settings, and the rule and transformation that can be altered later. The
 * identity and delivery setters refuse changes once the subscriber is in the database. Rule and
 * transformation sit in a current attribute set with a separate database copy. Rows from the
 * subscriber queries are loaded through FillSubscribersData, rules are fetched lazily through the
 * parent Queue, and SQL text comes from one SubscriberSqlGenerator shared by all instances.
 */
using System;
using System.Collections;
using Oracle.DataAccess.Client;
using System.Data.SqlTypes;


namespace Oracle.Management.Omo {
    public class Subscriber : OmoObject {
        /// <summary>
        /// Holds the two attributes that can be altered after creation, so a clone can keep the
        /// database values while the current ones are edited.
        /// </summary>
        internal class SubscriberAttributes
        {
            internal string m_rule;
            internal string m_transformation;
            
            internal SubscriberAttributes()
            {
                InitAttributes();
            }

            internal SubscriberAttributes Clone()
            {
                SubscriberAttributes dbAttributes = new SubscriberAttributes();

                dbAttributes.m_rule = m_rule;
                dbAttributes.m_transformation = m_transformation;

                return dbAttributes;
            }

            protected internal void InitAttributes()
            {
                m_rule  = null;
                m_transformation  = null;
            }
        }

        internal SubscriberAttributes m_currAttributes;
        internal SubscriberAttributes m_dbAttributes;

        /// <summary>
        /// These defaults map into the generated SQL: Default delivery mode leaves the argument
        /// out, and empty strings and protocol -1 print as NULL.
        /// </summary>
        private DeliveryMode m_deliveryMode = DeliveryMode.Default;
        private string m_address = string.Empty;
        private string m_consumerName = string.Empty;
        private int m_protocol = -1;
        private bool m_queueToQueue = false;
        private bool m_enableDBAccess = false;
        /// <summary>
        /// Created on the first constructor call and then shared by every Subscriber, so all SQL
        /// generation goes through one set of buffers.
        /// </summary>
        internal static SubscriberSqlGenerator m_subscriberSqlGenerator = null;

        #region Properties
        public string Addrress {
            get { return m_address; }
            set {
                // Address, consumer name, protocol, delivery mode and queue-to-queue all throw
                // InvalidOperationException on assignment once the state is InDatabase.
                if (m_state == ObjectState.InDatabase)
                   throw new InvalidOperationException();

                m_address = value;
            }
        }

        public string ConsumerName {
            get { return m_consumerName; }
            set {
                if (m_state == ObjectState.InDatabase)
                    throw new InvalidOperationException();

                m_consumerName = value;
            }
        }

        public int Protocol {
            get { return m_protocol; }
            set {
                if (m_state == ObjectState.InDatabase)
                    throw new InvalidOperationException();

                m_protocol = value;
            }
        }

        public DeliveryMode DeliveryMode {
            get { return m_deliveryMode; }
            set {
                if (m_state == ObjectState.InDatabase)
                    throw new InvalidOperationException();

                m_deliveryMode = value;
            }
        }

        public bool IsQueueToQueue {
            get { return m_queueToQueue; }
            set {
                if (m_state == ObjectState.InDatabase)
                    throw new InvalidOperationException();

                m_queueToQueue = value;
            }
        }


        public string Rule
        {
            get 
            {
                // Rules are not loaded with the other columns. The first read on an InDatabase
                // subscriber asks the parent Queue to fetch them, and the flag stops later reads
                // from fetching again.
                if (m_state == ObjectState.InDatabase && !((Queue)m_parent).m_bSubscriberRulesFetched)
                    ((Queue)m_parent).FetchSubscriberRules();

                return m_currAttributes.m_rule; 
            }
            set
            {
                CheckInitializedIfInDB();
                // An equal assignment does nothing and never reaches SaveDBAttributes. A real
                // change calls SaveDBAttributes with Modified before the new value is written.
                if(m_currAttributes.m_rule != value)
                {
                    SaveDBAttributes(InternalObjectState.Modified);
                    m_currAttributes.m_rule = value;
                }
            }
        }

        public string Transformation
        {
            get { return m_currAttributes.m_transformation; }
            set
            {
                CheckInitializedIfInDB();
                if(m_currAttributes.m_transformation != value)
                {
                    SaveDBAttributes(InternalObjectState.Modified);
                    m_currAttributes.m_transformation = value;
                }
            }

        }

        /// <summary>
        /// This setter has no state check. The generator reads the flag only when creating a
        /// subscriber whose state is NotInDatabase.
        /// </summary>
        public bool EnableDBAccess {
            get { return m_enableDBAccess; }
            set { 
                    m_enableDBAccess = value; 
                }
        }
        #endregion

        internal override void ReInitialize() {
            base.ReInitialize();
            m_dbAttributes = null;
        }

        /// <summary>
        /// Reads one row from any of the subscriber queries. A DBNull in TRANSFORMATION,
        /// CONSUMER_NAME, ADDRESS, PROTOCOL or DELIVERY_MODE leaves the current value in place.
        /// </summary>
        internal void FillSubscribersData (OracleDataReader dataRead)
        {
            // Transformation
            object val = dataRead["TRANSFORMATION"];
            if (!(val is System.DBNull))
                m_currAttributes.m_transformation = (string)val;
            
            // Consumer Name
            val = dataRead["CONSUMER_NAME"];
            if (!(val is System.DBNull))
                m_consumerName = (string)val;

            // Address
            val = dataRead["ADDRESS"];
            if (!(val is System.DBNull))
                m_address = (string)val;

            // Protocol
            val = dataRead["PROTOCOL"];
            if (!(val is System.DBNull))
                m_protocol = Convert.ToInt32(val);

            // Delivery Mode
            val = dataRead["DELIVERY_MODE"];
            if (!(val is System.DBNull))
            {
                // Any other non-null text maps to PersistentOrBuffered, including the constant
                // PERSISTENT_OR_BUFFERED returned by the 10g R1 query.
                if (((string)val) == "PERSISTENT")
                    m_deliveryMode = DeliveryMode.Persistent;
                else if (((string)val) == "BUFFERED")
                    m_deliveryMode = DeliveryMode.Buffered;
                else
                    m_deliveryMode = DeliveryMode.PersistentOrBuffered;
            }

            // Queue To Queue
            val = dataRead["QUEUE_TO_QUEUE"];
            // Only the exact text TRUE sets the flag; the 10g R1 query always supplies FALSE.
            if (((string)val) == "TRUE")
                m_queueToQueue = true;
            else
                m_queueToQueue = false;

            // The name joins the agent identity with @. For example, consumer SUB1, an empty
            // address and protocol 0 give SUB1@@0.
            m_name = string.Format("{0}@{1}@{2}", 
                                   m_consumerName == null ? string.Empty : m_consumerName,
                                   m_address == null ? string.Empty : m_address,
                                   m_protocol.ToString() );

            // The 10g R1 query selects NULL as OWNER, so its rows take the parent queue's owner.
            val = dataRead["OWNER"];
            if (!(val is System.DBNull))
                m_ownerSchema = (string)val;
            else
                m_ownerSchema = m_parent.m_ownerSchema;

        }

        /// <summary>
        /// Resets the object and, when asked, throws OBJECT_DELETED with the subscriber's qualified
        /// name.
        /// </summary>
        protected internal void ObjectNotExists(bool throwException) {
            ReInitialize();

            if (throwException) {
                string[] Params = new string[1];
                Params[0] = Utils.GetQualifiedName(null, InternalOwnerSchemaName, InternalName, false, true);
                throw new OmoException (ErrRes.OBJECT_DELETED, Params);
            }
        }

        internal virtual void ObjectExists() {
            m_isInitialized = true;
            m_state = ObjectState.InDatabase;
            m_internalState = InternalObjectState.Database;
        }

        /// <summary>
        /// A null queue throws ArgumentNullException. Connection, schema and owner are copied from
        /// the queue.
        /// </summary>
        public Subscriber(Queue q) : base (TypeOfDatabaseObject.Subscriber) {
            if (q==null)
                throw new ArgumentNullException ();

            m_parent = q;
            m_conn = q.m_conn;
            m_schema = q.m_schema;
            m_ownerSchema = q.OwnerSchemaName;

            if (m_subscriberSqlGenerator == null)
                m_subscriberSqlGenerator = new SubscriberSqlGenerator();

            m_currAttributes = new SubscriberAttributes();
            
        }

        /// <summary>
        /// Nothing is loaded here; only a subscriber whose state is InDatabase is marked
        /// initialized.
        /// </summary>
        public override void Initialize() {
            if (m_state == ObjectState.InDatabase)
                m_isInitialized = true;

        }

        /// <summary>
        /// Clears the parent queue's subscriber and rule fetched flags, then looks itself up again
        /// by quoted name. If it is absent, it resets and throws OBJECT_DELETED.
        /// </summary>
        protected override void DoRefresh() {
            CheckInitializedOnly();

            ((Queue)m_parent).m_bSubscribersFetched = false;
            ((Queue)m_parent).m_bSubscriberRulesFetched = false;

            if (((Queue)m_parent).Subscribers[Utils.AddQuotes(m_name)] == null)
                ObjectNotExists(true);
        }

        public string GetCreateSQL(bool checkrequired, bool appendSchemaName)
        {
            CheckInitializedIfInDB();

            return m_subscriberSqlGenerator.GetCreateSQLs(this, checkrequired, appendSchemaName);
        }

        public string GetAlterSQL(bool checkrequired, bool appendSchemaName)
        {
            CheckInitializedIfInDB();

            return m_subscriberSqlGenerator.GetAlterSQLs(this, checkrequired, appendSchemaName);
        }

        public string GetDropSQL(bool checkrequired, bool appendSchemaName)
        {
            CheckInitializedIfInDB();

            return m_subscriberSqlGenerator.GetDropSQLs(this, checkrequired, appendSchemaName);
        }


        protected internal void InitAttributes()
        {
            m_currAttributes.InitAttributes();
        }

        protected override void CloneAttributes()
        {
            // Saves the current rule and transformation as the database copy.
            m_dbAttributes = m_currAttributes.Clone();
        }

        protected void SetStates()
        {
            m_isInitialized = true;
            m_state = ObjectState.InDatabase;
            m_internalState = InternalObjectState.Database;
        }

    }
}
