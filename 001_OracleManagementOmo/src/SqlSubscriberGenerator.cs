/*
 * Builds the anonymous PL/SQL blocks that add, alter and remove a queue subscriber through
 * DBMS_AQADM. Each Get method first resets the instance buffers through InitStatement. It then
 * writes a DECLARE header that builds a SYS.AQ$_AGENT value into expression1 and collects the
 * named arguments in paramList. Finally it fills the operation, the joined arguments and an
 * optional ENABLE_DB_ACCESS call into the template held in expression2. Because the buffers are
 * fields, one generator serves one call at a time, and every call must begin with InitStatement.
 * SubscriberCollection, the typed collection of Subscriber objects, follows the same pattern as
 * PropagationCollection.
 */
using System;
using System.Text;
using System.Collections;
using System.Diagnostics;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// The argument list text comes from the inherited GetParameters, which receives the filled
    /// paramList.
    /// </summary>
    internal class SubscriberSqlGenerator : OmoSQLGenerator
    {
        #region Strings
        /// <summary>
        /// These procedure names are also the values InitStatement compares to decide whether the
        /// db access marker is kept.
        /// </summary>
        private const string CREATE = "ADD_SUBSCRIBER";
        private const string ALTER = "ALTER_SUBSCRIBER";
        private const string DROP = "REMOVE_SUBSCRIBER";

        private const string QUEUE_NAME_PRM = "queue_name => '{0}'";
        /// <summary>
        /// SUBSCRIBER names the PL/SQL variable declared in SUBSCRIBERCMDSTART, not a string
        /// literal, so this parameter needs no format argument.
        /// </summary>
        private const string SUBSCRIBER_PRM = "subscriber => SUBSCRIBER";
        private const string RULE_PRM = "rule => '{0}'";
        private const string TRANSFORMATION_PRM = "transformation => '{0}'";
        private const string QUEUE_TO_QUEUE_PRM = "queue_to_queue => {0}";
        private const string DELIVERY_MODE_PRM = "delivery_mode => {0}";
        private const string AGENT_NAME_PRM = "agent_name => {0}";
        private const string DB_USER_NAME_PRM = "db_username => {1}";

        /// <summary>
        /// The three placeholders take the already formatted consumer name, address and protocol
        /// text, each either a quoted literal or the bare word NULL.
        /// </summary>
        private const string SUBSCRIBERCMDSTART = "DECLARE\n" +
                                                   "\tSUBSCRIBER          SYS.AQ$_AGENT;\n" +
                                                   "BEGIN\n" +
                                                   "\tSUBSCRIBER := SYS.AQ$_AGENT({0}, {1}, {2});\n";

        private const string ENABLEDBACCESS = "<ENABLEDBACCESS>";

        /// <summary>
        /// The three markers are replaced later: the operation name in InitStatement, the parameter
        /// list at the end of each Get method, and the db access marker by either the
        /// ENABLE_DB_ACCESS call or nothing.
        /// </summary>
        private const string SUBSCRIBERCMDEND = "\tDBMS_AQADM.<OPERATION>(\n" +
                                                 "<PARAMSLIST>\n\t);" +
                                                 "<ENABLEDBACCESS>" +
                                                 "\nEND;";

        private const string OPERATION = "<OPERATION>";
        private const string PARAMSLIST = "<PARAMSLIST>";

        /// <summary>
        /// {0} receives the same agent-name text that was passed to the AQ$_AGENT constructor, and
        /// {1} receives the owner schema as a quoted literal.
        /// </summary>
        private const string SUBSCRIBER_ENABLE_DB_ACCESS = "\n" +
                                                           "\tDBMS_AQADM.ENABLE_DB_ACCESS(\n" +
                                                           "\t\tagent_name => {0},\n" +
                                                           "\t\tdb_username => {1}\n" +
                                                           "\t);";

        /// <summary>
        /// expression1 holds the DECLARE header and expression2 holds the DBMS_AQADM call. Both are
        /// reused across calls; 200 is only the starting capacity.
        /// </summary>
        private StringBuilder expression1 = new StringBuilder(string.Empty, 200);
        private StringBuilder expression2 = new StringBuilder(string.Empty, 200);
        private ArrayList paramList = new ArrayList(6);
        #endregion

        internal SubscriberSqlGenerator()
        {
        }

        /// <summary>
        /// Clears both buffers and paramList, then reloads the end template for the given
        /// operation. For ALTER_SUBSCRIBER and REMOVE_SUBSCRIBER the db access marker is removed at
        /// once. For ADD_SUBSCRIBER it is kept so GetCreateSQLs can decide later whether to fill
        /// it.
        /// </summary>
        internal void InitStatement(string operation)
        {
            expression1.Length = 0; expression2.Length = 0;
            expression2.Append(SUBSCRIBERCMDEND);
            expression2.Replace(OPERATION, operation);

            if (string.Compare(operation, ALTER) == 0 || string.Compare(operation, DROP) == 0)
                expression2.Replace(ENABLEDBACCESS, string.Empty);

            paramList.Clear();
        }

        internal string GetCreateSQLs(Oracle.Management.Omo.OmoObject obj, bool checkRequired, bool appendSchemaName)
        {
            Subscriber subscriber = obj as Subscriber;

            // The check is a Debug.Assert, so it takes effect only in debug builds.
            Debug.Assert(subscriber != null,
                        string.Format("SubscriberSqlCommandGenerator::GetCreateSQLs, subscriber is null, "));

            InitStatement(CREATE);

            // The following three variable are used to print the values of conusmer name, address and protocol
            // NULL is printed when the value of them are empty
            string consumerNameVal = string.Empty;
            string addressVal = string.Empty;
            string protocolVal = string.Empty;

            // An empty or null name becomes the bare word NULL. A name longer than two characters
            // that is wrapped in double quotes is kept as written, inside single quotes. Anything
            // else, including a bare pair of double quotes, is escaped and then passed to
            // AddQuotes.
            if (subscriber.ConsumerName == null || subscriber.ConsumerName.Length == 0)
                // if consumer name is null or empty, print NULL
                consumerNameVal = "NULL";    // unquoted
            else if(subscriber.ConsumerName.Length > 2 && subscriber.ConsumerName.StartsWith("\"") && subscriber.ConsumerName.EndsWith("\""))
                // if consumer name is already quoted, pass it as it is
                consumerNameVal = "'" + Utils.EscapeSpecialStringLiteralCharacters(subscriber.ConsumerName) + "'";
            else
                // if consumer name is unquoted, quote it
                consumerNameVal = "'" + Utils.AddQuotes(Utils.EscapeSpecialStringLiteralCharacters(subscriber.ConsumerName)) + "'";

            if (subscriber.Addrress == null || subscriber.Addrress.Length == 0)
                addressVal = "NULL";
            else
                addressVal = "'" + Utils.EscapeSpecialStringLiteralCharacters(subscriber.Addrress) + "'";

            // Subscriber defaults Protocol to -1, so an unset protocol prints NULL, while 0 and
            // above print as numbers.
            if (subscriber.Protocol < 0)
                protocolVal = "NULL";
            else
                protocolVal = subscriber.Protocol.ToString();

            expression1.Append(string.Format(SUBSCRIBERCMDSTART, consumerNameVal, addressVal, protocolVal));

            // The queue name comes from the parent queue. Owner and name are escaped for use
            // inside a string literal before GetQualifiedName combines them.
            paramList.Add(string.Format(QUEUE_NAME_PRM,
                                        Utils.GetQualifiedName(obj.m_parent.m_conn,
                                                               Utils.EscapeSpecialStringLiteralCharacters(obj.m_parent.InternalOwnerSchemaName),
                                                               Utils.EscapeSpecialStringLiteralCharacters(obj.m_parent.InternalName),
                                                               checkRequired,
                                                               appendSchemaName
                                        )));

            paramList.Add(SUBSCRIBER_PRM);

            // Rule and transformation are passed only when set; when they are null the arguments
            // are left out.
            if (subscriber.Rule != null)
                paramList.Add(string.Format(RULE_PRM, PrepareRuleParameter(subscriber.Rule)));

            if(subscriber.Transformation != null)
                paramList.Add(string.Format(TRANSFORMATION_PRM, Utils.EscapeSpecialStringLiteralCharacters(subscriber.Transformation)));

            // On 10g R2 and later, queue_to_queue is always sent, and delivery_mode is added only
            // when it differs from DeliveryMode.Default. Older versions get neither argument.
            if ( obj.m_conn.DBVersion >= DatabaseVersion.Ora10gR2)
            {
                paramList.Add(string.Format(QUEUE_TO_QUEUE_PRM, subscriber.IsQueueToQueue ? "TRUE" : "FALSE"));
                
                if (subscriber.DeliveryMode != DeliveryMode.Default)
                    paramList.Add(string.Format(DELIVERY_MODE_PRM, Utils.GetDeliveryMode(subscriber.DeliveryMode)));
            }


            bool secureQueue;

            // A new subscriber gets db access only when EnableDBAccess is set. For a subscriber
            // already in the database, the queue table's security setting decides, through
            // SubcriberQTIsSecure.
            if (subscriber.State == ObjectState.NotInDatabase)
            {
                // new object
                if (subscriber.EnableDBAccess)
                {
                    // allow db access to agent
                    secureQueue = true;
                }
                else
                {
                    // default
                    secureQueue = false;
                }
            }
            else
            {
                // existing queue
                if (this.SubcriberQTIsSecure(subscriber))
                    secureQueue = true;
                else
                    secureQueue = false;
            }

            // The ENABLE_DB_ACCESS call reuses consumerNameVal as the agent name, so an empty
            // consumer name passes NULL there as well.
            if (secureQueue)
            {
                // enable db access
                expression2.Replace(ENABLEDBACCESS,
                                    string.Format(SUBSCRIBER_ENABLE_DB_ACCESS, 
                                                  consumerNameVal,
                                                  "'" + Utils.AddQuotes(Utils.EscapeSpecialStringLiteralCharacters(subscriber.OwnerSchemaName)) + "'"));
            }
            else
            {
                // no db access needed
                expression2.Replace(ENABLEDBACCESS, string.Empty);
            }

            // Fills the parameters into the DBMS_AQADM call and appends it to the header. The
            // result has the shape DECLARE, BEGIN, SUBSCRIBER := SYS.AQ$_AGENT(...),
            // DBMS_AQADM.ADD_SUBSCRIBER(...), an optional ENABLE_DB_ACCESS(...), then END.
            return expression1.Append(expression2.Replace(PARAMSLIST, GetParameters(paramList)).ToString()).ToString();
        }

        /// <summary>
        /// Looks up the parent queue through the connection, then that queue's queue table, and
        /// returns the table's IsSecure flag. If either lookup yields nothing or throws, it returns
        /// true, so the ENABLE_DB_ACCESS call is emitted.
        /// </summary>
        bool SubcriberQTIsSecure(Subscriber s)
        {
            try
            {
                Connection conn = s.Parent.m_conn;
                Queue qObj = conn.FindDBObject(s.Parent.OwnerSchemaName, s.Parent.Name, SchemaObjectType.Queue) as Queue;
                QueueTable qtObj = null;

                if (qObj != null)
                    qtObj = conn.FindDBObject(qObj.OwnerSchemaName, qObj.QueueTableName, SchemaObjectType.QueueTable) as QueueTable;

                if (qtObj != null)
                    return qtObj.IsSecure;
            }
            catch (Exception)
            {
                // if the queue table can't be looked up; default to secure
                return true;
            }

            return true;
        }

        /// <summary>
        /// Throws OmoException when both Rule and Transformation are null. The statement is built
        /// only when the internal state is Modified; otherwise an empty string is returned after
        /// the buffers are reset.
        /// </summary>
        internal string GetAlterSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName)
        {
            Subscriber transform = obj as Subscriber;
            string consumerNameVal, addressVal, protocolVal;

            if (transform.Rule == null &&
                transform.Transformation == null)
                throw new OmoException(ErrRes.QRY_PARAM_NULL_EMPTY, "Rule", "Transformation");

            InitStatement(ALTER);
            
            if (obj.m_internalState == InternalObjectState.Modified)
            {
                consumerNameVal = string.Empty;
                addressVal = string.Empty;
                protocolVal = string.Empty;

                if (transform.ConsumerName == null || transform.ConsumerName.Length == 0)
                    // if consumer name is null or empty, print NULL
                    consumerNameVal = "NULL";   // unquoted
                else if (transform.ConsumerName.Length > 2 && 
                         transform.ConsumerName.StartsWith("\"") &&
                         transform.ConsumerName.EndsWith("\""))
                    // if consumer name is already quoted, pass it as it is
                    consumerNameVal = "'" + Utils.EscapeSpecialStringLiteralCharacters(transform.ConsumerName) + "'";
                else
                    // if consumer name is unquoted, quote it
                    consumerNameVal = "'" + Utils.AddQuotes(Utils.EscapeSpecialStringLiteralCharacters(transform.ConsumerName)) + "'";

                if (transform.Addrress == null || transform.Addrress.Length == 0)
                    addressVal = "NULL";
                else
                    addressVal = "'" + Utils.EscapeSpecialStringLiteralCharacters(transform.Addrress) + "'";

                if (transform.Protocol < 0)
                    protocolVal = "NULL";
                else
                    protocolVal = transform.Protocol.ToString();

                expression1.Append(string.Format(SUBSCRIBERCMDSTART, consumerNameVal, addressVal, protocolVal));

                paramList.Add(string.Format(QUEUE_NAME_PRM, 
                                            Utils.GetQualifiedName(obj.m_parent.m_conn,
                                            Utils.EscapeSpecialStringLiteralCharacters(obj.m_parent.InternalOwnerSchemaName),
                                            Utils.EscapeSpecialStringLiteralCharacters(obj.m_parent.InternalName),
                                            checkRequired,
                                            appendSchemaName)));
                paramList.Add(SUBSCRIBER_PRM);
                // Unlike the create path, a null rule or transformation is sent as an empty string
                // literal, as in rule => '', instead of being left out.
                paramList.Add(string.Format(RULE_PRM, transform.Rule == null ? string.Empty : PrepareRuleParameter(transform.Rule)));
                paramList.Add(string.Format(TRANSFORMATION_PRM, transform.Transformation == null ? string.Empty : Utils.EscapeSpecialStringLiteralCharacters(transform.Transformation)));

                return expression1.Append(expression2.Replace(PARAMSLIST, GetParameters(paramList)).ToString()).ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// The drop statement carries only the agent and the queue name. Rule, transformation and
        /// delivery settings are not used.
        /// </summary>
        internal string GetDropSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName)
        {
            InitStatement(DROP);
            
            Subscriber subscriber = obj as Subscriber;

            // The following three variables are used to print the value of consumer name, address and protocol
            // NULL is printed when the value of them are empty
            string consumerNameVal = string.Empty;
            string addressVal = string.Empty;
            string protocolVal = string.Empty;

            if (subscriber.ConsumerName == null || subscriber.ConsumerName.Length == 0)
                // if consumer name is null or empty, print NULL
                consumerNameVal = "NULL";   // unquoted
            else if (subscriber.ConsumerName.Length > 2 && 
                     subscriber.ConsumerName.StartsWith("\"") && 
                     subscriber.ConsumerName.EndsWith("\""))
                // if consumer name is already quoted, pass it as it is
                consumerNameVal = "'" + Utils.EscapeSpecialStringLiteralCharacters(subscriber.ConsumerName) + "'";
            else
                // if consumer name is unquoted, quote it
                consumerNameVal = "'" + Utils.AddQuotes(Utils.EscapeSpecialStringLiteralCharacters(subscriber.ConsumerName)) + "'";

            if (subscriber.Addrress == null || subscriber.Addrress.Length == 0)
                addressVal = "NULL";
            else
                addressVal = "'" + Utils.EscapeSpecialStringLiteralCharacters(subscriber.Addrress) + "'";

            if (subscriber.Protocol < 0)
                protocolVal = "NULL";
            else
                protocolVal = subscriber.Protocol.ToString();

            expression1.Append(string.Format(SUBSCRIBERCMDSTART, consumerNameVal, addressVal, protocolVal));

            paramList.Add(string.Format(QUEUE_NAME_PRM, 
                                        Utils.GetQualifiedName(obj.m_parent.m_conn, 
                                                               Utils.EscapeSpecialStringLiteralCharacters(obj.m_parent.InternalOwnerSchemaName), 
                                                               Utils.EscapeSpecialStringLiteralCharacters(obj.m_parent.InternalName),
                                                               checkRequired,
                                                               appendSchemaName)));
            paramList.Add(SUBSCRIBER_PRM);

            return expression1.Append(expression2.Replace(PARAMSLIST, GetParameters(paramList)).ToString()).ToString();                        
        }

        /// <summary>
        /// Trims the rule and doubles lone single quotes while keeping existing pairs. For example,
        /// a'b becomes a''b and a''b stays a''b. A run of three quotes becomes four, since pairs
        /// are kept and the quote left over is doubled.
        /// </summary>
        private string PrepareRuleParameter(string rule)
        {
            /* 
             * Any string used as a parameter value in the type_method calls in PL/SQL must be
             * quoted, and any single quotes within the string must be escaped
             * by adding an additional single quote.
             * For example, the string 'Hi, I'd like to call mom' 
             * would be passed as ''Hi, I''d like to call mom''.
             */

            StringBuilder stb = new System.Text.StringBuilder(300);

            char quote = '\'';
            // Trimming happens before the scan, so leading and trailing blanks never reach the
            // quote handling.
            char[] ruleChars = rule.Trim().ToCharArray();

            for (int index = 0; index < ruleChars.Length; index++)
            {
                if (!ruleChars[index].Equals(quote))
                {
                    //Append non-quote character
                    stb.Append(ruleChars[index].ToString());
                }
                else if (index < (ruleChars.Length - 1) && ruleChars[index + 1].Equals(quote))
                {
                    //Append escaped quote.
                    //Don't escape already escaped quotes.
                    stb.Append(ruleChars[index].ToString()).Append(ruleChars[++index].ToString());
                }
                else if (index > 0 && ruleChars[index - 1].Equals(quote))
                {
                    //Append escaping quote for a quote left over after the pairs of its run.
                    stb.Append("'").Append(ruleChars[index].ToString());
                }
                else
                {
                    //Append escaping quote when quote has not been already escaped.
                    stb.Append("'").Append(ruleChars[index].ToString());
                }
            }

            return stb.ToString();
        }

    }

    /// <summary>
    /// Typed collection of Subscriber objects, keyed by name alone. Typed members forward to
    /// CollectionBase, and the object-typed overrides cast and then call the typed members.
    /// </summary>
    public class SubscriberCollection : CollectionBase {
        internal SubscriberCollection(bool preserveCase) : base(preserveCase) {
            m_hashedObjects = null;
            m_keyIsNameOnly = true; // the key of subscriber collection is name only (no owner schema included).
            m_checkName = false;
        }

        internal override CollectionBase CreateNewCollection(bool preserveCase) {
            return new SubscriberCollection(preserveCase);
        }

        public SubscriberCollection CreateCollectionView(OmoCollectionObjectPredicate predicate)
        {
            return CollectionsViewFactory.CreateCollectionView<SubscriberCollection>(this, predicate);
        }

        #region Properties

        public Subscriber this[int index] {
            get { return (Subscriber) (base[index]); }
            set { base[index] = value; }
        }


        public Subscriber this[string name] {
            get {
                // The as cast gives null when the result is missing or not a Subscriber.
                // Subscriber.DoRefresh looks itself up here by its quoted name.
                return GetByName(name) as Subscriber;
            }
        }
        #endregion


        #region Collection Methods

        public void Insert(int index, Subscriber value) {
            // Calling base.Insert avoids dispatching back to the object-typed override.
            base.Insert(index, value);
        }
        public void Remove(Subscriber value) {
            base.Remove(value);
        }

        public bool Contains(Subscriber value) {
            // If value is not of type Subscriber, this will return false.
            return (base.Contains(value));
        }


        public int IndexOf(Subscriber value) {
            return (base.IndexOf(value));
        }

        public int Add(Subscriber value) {
            return (base.Add(value));
        }
        #endregion


        internal override void AddOrReplace(OmoObject obj)
        {
            // The is test is false for null, so a null obj also throws InvalidCastException.
            if (obj is Subscriber)
                base.AddOrReplaceInColl(obj);
            else
                throw new InvalidCastException();
        }

        //
        // DynamicCast to Subscriber Class
        //

        public override void Insert(int index, Object value) {
            // The cast selects the typed overload; a non-null value of another type throws
            // InvalidCastException.
            Insert(index, (Subscriber) value);
        }

        public override void Remove(Object value) {
            Remove((Subscriber) value);
        }

        public override bool Contains(Object value) {
            return Contains((Subscriber) value);
        }

        public override int IndexOf(Object value) {
            return IndexOf((Subscriber) value);
        }

        public override int Add(Object value) {
            return Add((Subscriber) value);
        }
    }
}
