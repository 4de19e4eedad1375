/*
 * Builds the end-user security context part of a call and writes it onto the wire as a TTC
 * function. WriteEndUserSecurityContext picks one of two encodings. It sends a full payload when
 * the context hash is missing, the database has no connection UUID, or the hash is not yet
 * recorded for that database. Otherwise it sends a small payload. EncodeEndUserSecurityContext
 * produces the payload as binary JSON, and TTCKeyValueElement marshals each key/value pair. A
 * process-wide table maps each context hash to the databases it was sent to, with a FIFO queue for
 * evicting the oldest hash. A new entry is only flagged on the marshalling engine here and
 * recorded later through AddEucsHashForDb.
 */
using System;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Json.Sql;
using OracleInternal.Json.Binary;
using System.IO;
using System.Collections.Concurrent;
using System.Collections.Immutable;
using OracleInternal.Common;
using System.Collections.Generic;

//  This is Extensible Security Context Marshaller

namespace OracleInternal.TTC
{
    internal class TTCExtensibleSecurityCtx : TTCFunction
    {
        /// <summary>
        /// Payloads longer than 65536 bytes are rejected before the function header is written. For
        /// example, a 70000-byte payload throws EUSC_EXCEEDS_MAX_SIZE.
        /// </summary>
        static int SECURITY_CTX_MAX_SIZE = 65536; /*1024*64 = 65536*/
        /// <summary>
        /// Flag value that AttachEndUserSecurityContext passes on; it becomes the first UB4 after
        /// the function header.
        /// </summary>
        static int KZXSSM_PROCESS_FLAG_INIT = 1;
        internal static int KZXSSM_EUSC_HASH_SUPPORTED = 1;

        //variables to hold Json string
        static string XS_AUTHZ_CONTEXT_ATTR_NAME = "ORCL_XS_AUTHZ_CONTEXT";
        /// <summary>
        /// Attribute names for the two key/value elements: the authorization context goes out as a
        /// binary value and the hash as a text value.
        /// </summary>
        static string XS_AUTH_HASH_ATTR_NAME = "ORCL_XS_AUTH_HASH";

        /// <summary>
        /// Last context written by this function; it is assigned even when encoding returned null.
        /// </summary>
        internal OracleEndUserSecurityContext m_appSecurityCtx = null;
        /// <summary>
        /// Flag from the most recent write call, marshalled right after the function header.
        /// </summary>
        internal int m_xsFlag;

        // MAX ENTRIES = Number of max unique context hashes kept in the global table,
        //               and number of max databases recorded per hash
        internal static int MAX_EUCS_HASH_ENTRIES = 1024;

        // This table has hash of contexts sent to each DB.
        internal static ConcurrentDictionary<OracleOpaqueString, ConcurrentDictionary<string, byte>>
            s_globalEUCSHashTable = new ConcurrentDictionary<OracleOpaqueString, ConcurrentDictionary<string, byte>>();
        /// <summary>
        /// Hash keys in the order they were added, so the oldest can be evicted once the table
        /// holds MAX_EUCS_HASH_ENTRIES hashes; it is changed only while s_globalEUCSHashTableLock
        /// is held.
        /// </summary>
        private static readonly Queue<OracleOpaqueString> s_globalEUCSHashOrder = new Queue<OracleOpaqueString>();
        /// <summary>
        /// Serializes additions and evictions so the queue and the table stay in step;
        /// IsEucsHashKnownForDb reads the table without taking it.
        /// </summary>
        private static readonly object s_globalEUCSHashTableLock = new object();

        /// <summary>
        /// Holds one element (context only) when there is no hash, or two (hash, then context) when
        /// there is; when it is null, a null pointer and a zero count are written instead.
        /// </summary>
        TTCKeyValueElement[] m_ttcKeyValElement;

        /// <summary>
        /// Binds the function to the connection's marshalling engine under the OXSCTX function
        /// code.
        /// </summary>
        internal TTCExtensibleSecurityCtx(MarshallingEngine mEngine)
            : base(mEngine, TTCFunction.OXSCTX, 0)
        {
            m_ttcCode = 17;
        }

        /// <summary>
        /// Writes a context using the init process flag.
        /// </summary>
        internal void AttachEndUserSecurityContext(OracleEndUserSecurityContext appSecurityCtx)
        {
            WriteEndUserSecurityContext(appSecurityCtx, KZXSSM_PROCESS_FLAG_INIT);
        }

        /// <summary>
        /// Chooses full or small encoding, checks the size, then marshals header, flag, element
        /// pointer, count and elements in that order. A null context leaves m_xsFlag set but writes
        /// nothing at all.
        /// </summary>
        internal void WriteEndUserSecurityContext(OracleEndUserSecurityContext appSecurityCtx, int xsFlag)
        {
            if (ProviderConfig.m_bTraceLevelPublic) {
                Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Entry, OracleTraceClassName.TTCExtensibleSecurityCtx, OracleTraceFuncName.WriteEndUserSecurityContext);
            }

            m_xsFlag = xsFlag;
            // Trace text builds up across the branches and is written once in the finally block,
            // including when an exception propagates.
            string message = string.Empty;
            byte[] secCtxPayload = null;

            try
            {
                if (appSecurityCtx != null)
                {
                    if (ProviderConfig.m_bTraceLevelPublic) {
                        message += string.Format("Using security ctx <HashCode:{0}>, encode and write on wire\n", appSecurityCtx.GetHashCode());
                    }

                    // Get EUCS object hash AKA Deep-Security hash
                    OracleOpaqueString hashValue = m_marshallingEngine.m_connImplReference.GetEucsHashValue(appSecurityCtx);

                    // Without a hash the database cannot match a previous send, so only the full
                    // context element is sent, with no hash element.
                    if (hashValue == null)
                    {
                        if (ProviderConfig.m_bTraceLevelPublic) {
                            message += "null == hashValue => Encode and send FULL Payload\n";
                        }

                        // if EUCS hash is null
                        //    Send whole payload
                        secCtxPayload = EncodeEndUserSecurityContext(m_marshallingEngine, appSecurityCtx, true);

                        if (secCtxPayload != null)
                        {
                            TTCKeyValueElement authContextKeyVal = new TTCKeyValueElement(XS_AUTHZ_CONTEXT_ATTR_NAME, null, secCtxPayload, 0);
                            m_ttcKeyValElement = new TTCKeyValueElement[] { authContextKeyVal };
                        }
                        else if (ProviderConfig.m_bTraceLevelPublic)
                        {
                            message += "EncodeEndUserSecurityContext FAILED, returned NULL\n";
                        }
                    }
                    else
                    {
                        if (ProviderConfig.m_bTraceLevelPublic) {
                            message += "Hash Generated => Send HashValue to DB\n";
                        }

                        // The hash element carries the hash as text and has no binary value.
                        TTCKeyValueElement authHashKeyVal = new TTCKeyValueElement(XS_AUTH_HASH_ATTR_NAME, hashValue.GetString(), null, 0);

                        // Without a connection UUID there is no key to track the database by, so
                        // the full payload is sent and no table entry is flagged.
                        if (m_marshallingEngine.m_connImplReference.ConectionUUID == null)
                        {
                            if (ProviderConfig.m_bTraceLevelPublic) {
                                message += "ConectionUUID not supported by DB, Encode FULL Payload\n";
                            }
                            // if connected database does not have UUID
                            //    Encode full payload   
                            secCtxPayload = EncodeEndUserSecurityContext(m_marshallingEngine, appSecurityCtx, true);
                            // Do not add Hash to globalTable
                        }
                        else
                        {
                            // The Base64 text of the UUID bytes is the per-database key in the
                            // hash table.
                            string dbUUId = System.Convert.ToBase64String(m_marshallingEngine.m_connImplReference.ConectionUUID);
                            // A hash already recorded for this database allows the small payload,
                            // which holds only the version and attributes, without tokens or
                            // roles.
                            if (IsEucsHashKnownForDb(hashValue, dbUUId))
                            {
                                if (ProviderConfig.m_bTraceLevelPublic) {
                                    message += "Hash already sent to DB, Send SMALL payload\n";
                                }

                                //    if Object hash was already sent to DB, Encode small payload
                                secCtxPayload = EncodeEndUserSecurityContext(m_marshallingEngine, appSecurityCtx, false);
                            }
                            else
                            {
                                if (ProviderConfig.m_bTraceLevelPublic) {
                                    message += "Hash not yet sent to DB, Send FULL payload\n";
                                }

                                // if Object not sent to DB yet
                                //    Encode full payload
                                secCtxPayload = EncodeEndUserSecurityContext(m_marshallingEngine, appSecurityCtx, true);

                                // Add to global hash table
                                m_marshallingEngine.m_bAddEucsHashToGlobalTable = true; // sucess will be known after execution of call;
                                // Marks a pending table addition on the engine; the catch block
                                // below clears both fields if this write fails.
                                m_marshallingEngine.m_hashValue = hashValue; // sucess will be known after execution of call;
                            }
                        }

                        if (secCtxPayload != null)
                        {
                            TTCKeyValueElement authContextKeyVal = new TTCKeyValueElement(XS_AUTHZ_CONTEXT_ATTR_NAME, null, secCtxPayload, 0);
                            // The hash element goes before the context element.
                            m_ttcKeyValElement = new TTCKeyValueElement[] { authHashKeyVal, authContextKeyVal };
                        }
                        else if (ProviderConfig.m_bTraceLevelPublic)
                        {
                            message += "EncodeEndUserSecurityContext FAILED, returned NULL\n";
                        }
                    }

                    // Update last used context
                    m_appSecurityCtx = appSecurityCtx;

                    // The check runs before anything is marshalled, so an oversized payload leaves
                    // no partial function on the wire.
                    if (secCtxPayload != null && secCtxPayload.Length > SECURITY_CTX_MAX_SIZE)
                    {
                        throw new OracleException(
                            ResourceStringConstants.EUSC_EXCEEDS_MAX_SIZE,
                            string.Empty,
                            string.Empty,
                            OracleStringResourceManager.GetErrorMesg(
                                ResourceStringConstants.EUSC_EXCEEDS_MAX_SIZE
                            ),
                            -1);
                    }

                    // Write Payload
                    WriteFunctionHeader();
                    // The process flag comes first after the header, before the element pointer.
                    m_marshallingEngine.MarshalUB4(m_xsFlag);
                    if (m_ttcKeyValElement == null)
                    {
                        // Empty case: a null pointer followed by a count of 0.
                        m_marshallingEngine.MarshalNullPointer();
                        m_marshallingEngine.MarshalUB4(0);
                    }
                    else
                    {
                        // Start marshalling the KeyValue pairs.
                        m_marshallingEngine.MarshalPointer();
                        // The count is written before the elements; `?.` skips any null entry.
                        m_marshallingEngine.MarshalUB4(m_ttcKeyValElement.Length);
                        for (int i = 0; i < m_ttcKeyValElement.Length; i++)
                            m_ttcKeyValElement[i]?.MarshalKeyValueElement(m_marshallingEngine);
                    }
                }

                return;
            } catch (Exception) {
                // Clears the pending table addition so a failed write never records the hash as
                // sent; `throw;` rethrows the original exception unchanged.
                m_marshallingEngine.m_bAddEucsHashToGlobalTable = false;
                m_marshallingEngine.m_hashValue = null;
                throw;
            } finally {
                if (ProviderConfig.m_bTraceLevelPublic) {
                    Trace.Write(OracleTraceLevel.Private,
                                OracleTraceTag.Exit,
                                OracleTraceClassName.TTCExtensibleSecurityCtx,
                                OracleTraceFuncName.WriteEndUserSecurityContext,
                                message);
                }
            }
        }


        /// <summary>
        /// Returns the context as binary JSON bytes. If the context holds a prepared stream and
        /// generator, this call takes them over under the context lock; otherwise it starts a new
        /// object with "ver" and the attributes. A full payload then adds the principal, the
        /// database token and the data roles. Expired tokens throw before the object is closed.
        /// </summary>
        public byte[] EncodeEndUserSecurityContext(MarshallingEngine mEngine, OracleEndUserSecurityContext securityContext, bool bSendFullPayload)
        {
            string message = string.Empty;
            MemoryStream osonStream = null;
            OracleJsonGenerator jsonGen = null;

            bool writeAttributes = false;

            // Checked once without the lock and again inside it, so only one caller can take over
            // the prepared generator.
            if (securityContext.m_osonOutputStream != null && securityContext.m_jsonGenerator != null) {
                lock (securityContext.m_lock) {
                    // Re-check condition after obtaining the lock, it could be modified by other threads during the wait
                    if (securityContext.m_osonOutputStream != null && securityContext.m_jsonGenerator != null) {
                        writeAttributes = true;
                        if (ProviderConfig.m_bTraceLevelPublic) {
                            message += "attributes already written, partially prepared oson";
                        }
                        osonStream = securityContext.m_osonOutputStream;
                        jsonGen = securityContext.m_jsonGenerator;

                        // Detaching both objects means a later encode of this context builds a
                        // fresh object instead of reusing a consumed stream.
                        securityContext.m_osonOutputStream = null;
                        securityContext.m_jsonGenerator = null;
                    }
                }
            }

            try {
                OracleAccessToken dbAccessToken = securityContext.m_dbAccessToken;
                if (dbAccessToken != null)
                {
                    // Token expiry is checked on every encode, full or small, so an expired
                    // database token always fails the call.
                    if (OracleAccessToken.IsExpired(dbAccessToken.m_dbExpTimeInUTC))
                    {
                        throw new OracleException(
                        ResourceStringConstants.INVALID_DATABASE_ACCESS_TOKEN,
                        string.Empty,
                        string.Empty,
                        OracleStringResourceManager.GetErrorMesgWithErrCode(
                            ResourceStringConstants.INVALID_DATABASE_ACCESS_TOKEN,
                            "Token's expiry time has passed"
                        ),
                        -1);
                    }
                }

                OAuthPrincipal eouPrincipal = securityContext.m_userPrincipal;
                // Only a UserAccessToken principal carries an end-user token whose expiry is
                // checked; a UserName principal has none.
                if (eouPrincipal is UserAccessToken dbToken)
                {
                    if(OracleAccessToken.IsExpired(dbToken.m_userAccessToken.m_dbExpTimeInUTC))
                    {
                        throw new OracleException(
                        ResourceStringConstants.INVALID_END_USER_TOKEN,
                        string.Empty,
                        string.Empty,
                        OracleStringResourceManager.GetErrorMesgWithErrCode(
                            ResourceStringConstants.INVALID_END_USER_TOKEN,
                            "Token's expiry time has passed"
                        ),
                        -1);
                    }
                }

                // Fresh encoding: open the top-level object and write "ver" plus the attributes
                // array; a prepared generator is expected to already hold these, as the trace text
                // says.
                if (!writeAttributes) {
                    if (ProviderConfig.m_bTraceLevelPublic) {
                        message += "attributes not written, prepare full oson";
                    }

                    OracleJsonFactory jsonFactory = new OracleJsonFactory();

                    osonStream = new MemoryStream();
                    jsonGen = jsonFactory.createJsonBinaryGenerator(osonStream);
                
                    jsonGen.WriteStartObject();
                    jsonGen.Write("ver", "1.0");

                    ImmutableDictionary<string, string> attributes = securityContext.m_attributes;

                    // A null or empty attribute set writes no "attributes" array at all.
                    if (attributes != null && attributes.Count > 0)
                    {
                        jsonGen.WriteStartArray("attributes");
                        
                        foreach (KeyValuePair<string, string> attribute in attributes)
                        {
                            // An empty key throws ArgumentException, while an empty value throws
                            // an OracleException that names the key. Either one aborts the
                            // encoding with the object left unclosed.
                            if(string.IsNullOrEmpty(attribute.Key))
                            {
                                throw new ArgumentException("Invalid ContextName for attribute");
                            }
                            if(string.IsNullOrEmpty(attribute.Value))
                            {
                                throw new OracleException(
                                    ResourceStringConstants.INVALID_JSON_FOR_EUSC_ATTRIBUTES,
                                    string.Empty,
                                    string.Empty,
                                    OracleStringResourceManager.GetErrorMesgWithErrCode(
                                        ResourceStringConstants.INVALID_JSON_FOR_EUSC_ATTRIBUTES,
                                        attribute.Key
                                    ),
                                    -1);
                            }
                            OracleEndUserSecurityContext.WriteAttribute(jsonGen, attribute.Key, attribute.Value);
                        }

                        jsonGen.WriteEnd();
                    }
                }

                // Full payload only. A token principal writes "end_user_token", and a name
                // principal writes the name plus the context's LookUpKey. Any other principal type
                // writes neither.
                if (bSendFullPayload)
                {
                    if (eouPrincipal is UserAccessToken eut)
                    { 
                        if (ProviderConfig.m_bTraceLevelPublic) {
                            message += ", writing end-user token";
                        }

                        // write token
                        jsonGen.Write("end_user_token", eut.m_userAccessToken.m_opaqueDBToken.GetString());
                    }
                    else if (eouPrincipal is UserName eun)
                    {
                        if (ProviderConfig.m_bTraceLevelPublic) {
                            message += ", writing end-user name and contextid";
                        }

                        // write username and contextid
                        jsonGen.Write("end_user_name", eun.m_userName);
                        jsonGen.Write("end_user_contextid", securityContext.LookUpKey);
                    }

                    // The database token is written only on a full payload, after its expiry has
                    // passed the earlier check.
                    if (dbAccessToken != null)
                    {
                        if (ProviderConfig.m_bTraceLevelPublic) {
                            message += ", writing db token";
                        }

                        // write db token
                        jsonGen.Write("database_access_token", dbAccessToken.m_opaqueDBToken.GetString());
                    }

                    // Roles are read through the DataRoles property at encode time, after the
                    // attributes have been written.
                    IReadOnlyCollection<string> eouRoles = securityContext.DataRoles;

                    // A null or empty role collection writes no "data_roles" array.
                    if (eouRoles != null && eouRoles.Count > 0)
                    {
                        if (ProviderConfig.m_bTraceLevelPublic) {
                            message += ", writing " + eouRoles.Count.ToString() + " roles";
                        }

                        jsonGen.WriteStartArray("data_roles");
                        foreach (string role in eouRoles)
                        {
                            jsonGen.Write(role);
                        }
                        jsonGen.WriteEnd();
                    }
                }

                // write EUS context 
                jsonGen.WriteEnd();
                jsonGen.Close();
                // ToArray copies the bytes, so the returned array stays valid after the stream is
                // disposed in the finally block.
                return osonStream.ToArray();
            } finally {
                // Disposes the stream whether it was created here or taken from the context; a
                // taken stream has already been detached from the context.
                if (osonStream != null) {
                    osonStream.Dispose();
                }

                if (ProviderConfig.m_bTraceLevelPublic) {
                    Trace.Write(OracleTraceLevel.Private,
                                OracleTraceTag.TTC,
                                OracleTraceClassName.TTCExtensibleSecurityCtx,
                                OracleTraceFuncName.EncodeEndUserSecurityContext,
                                message);
                }
            }
        }

        /// <summary>
        /// Lock-free lookup. It returns false for a null hash, a null or empty UUID, or an unknown
        /// hash, and true only when that hash's database set contains the UUID.
        /// </summary>
        internal static bool IsEucsHashKnownForDb(OracleOpaqueString hashValue, string dbUuid)
        {
            bool bEucsHashAlreadySentToDb = false;
            if (
                hashValue != null
                && !string.IsNullOrEmpty(dbUuid)
                && s_globalEUCSHashTable.TryGetValue(hashValue, out ConcurrentDictionary<string, byte> sentDbUuids)
            ) {
                // Contexts are sent to one of the Cached DB
                bEucsHashAlreadySentToDb = sentDbUuids.ContainsKey(dbUuid);
            }

            if (ProviderConfig.m_bTraceLevelPrivate) {
                Trace.Write(OracleTraceLevel.Private, 
                            OracleTraceTag.TTC,
                            OracleTraceClassName.TTCExtensibleSecurityCtx, 
                            OracleTraceFuncName.IsEucsHashKnownForDb,
                            string.Format("Look for DeepSec-Hash in global table for dbUuid: {0}, Found: {1}", dbUuid, bEucsHashAlreadySentToDb));
            }

            return bEucsHashAlreadySentToDb;
        }

        // Evicts oldest entry from the Global Data Security Context  hash table
        // caller already holds the table lock
        private static void EvictOldestEucsHashEntryLocked()
        {
            // Removes the hash at the front of the order queue from the table; an empty queue
            // makes this a no-op, and the trace reports whether removal succeeded.
            bool bResult = false;
            try {
                if (s_globalEUCSHashOrder.Count == 0) {
                    return;
                }

                OracleOpaqueString removedEuHash = s_globalEUCSHashOrder.Dequeue();
                if (removedEuHash != null) {
                    bResult = s_globalEUCSHashTable.TryRemove(removedEuHash, out _);
                }
            } finally {
                if (ProviderConfig.m_bTraceLevelPrivate) {
                    Trace.Write(OracleTraceLevel.Private, 
                                OracleTraceTag.TTC,
                                OracleTraceClassName.TTCExtensibleSecurityCtx, 
                                OracleTraceFuncName.EvictOldestEucsHashEntryLocked,
                                string.Format("Tried to remove DeepSec-Hash from global table, Removed={0}", bResult));
                }
            }
        }

        /// <summary>
        /// Records that a hash was sent to a database, and ignores a null hash or an empty UUID.
        /// Example: with 1024 hashes stored, a new hash first evicts the oldest one and is then
        /// added, so the count stays 1024. An existing hash only gains the UUID.
        /// </summary>
        internal static void AddEucsHashForDb(OracleOpaqueString hashValue, string dbUuid)
        {
            if (hashValue == null || string.IsNullOrEmpty(dbUuid))
            {
                return;
            }

            lock (s_globalEUCSHashTableLock)
            {
                if (!s_globalEUCSHashTable.TryGetValue(hashValue, out ConcurrentDictionary<string, byte> dbHashSet))
                {
                    if (s_globalEUCSHashTable.Count >= MAX_EUCS_HASH_ENTRIES)
                    {
                        EvictOldestEucsHashEntryLocked();
                    }

                    dbHashSet = new ConcurrentDictionary<string, byte>();
                    // Freeze the key because we use it as a dictionary key
                    hashValue.MakeReadOnly();

                    if (s_globalEUCSHashTable.TryAdd(hashValue, dbHashSet))
                    {
                        // The hash is queued only when TryAdd created the entry, which keeps one
                        // queue slot per stored hash.
                        s_globalEUCSHashOrder.Enqueue(hashValue);

                        if (ProviderConfig.m_bTraceLevelPrivate)
                        {
                            Trace.Write(
                                OracleTraceLevel.Private,
                                OracleTraceTag.TTC,
                                OracleTraceClassName.TTCExtensibleSecurityCtx,
                                OracleTraceFuncName.AddEucsHashForDb,
                                "Added DeepSec-Hash to global table for dbUuid: " + dbUuid
                            );
                        }
                    }
                    // We were not able to create a new entry since the concurrent dictionary already has one with the same key, but we still need to add the db info to it
                    else if (!s_globalEUCSHashTable.TryGetValue(hashValue, out dbHashSet))
                    {
                        return;
                    }
                }

                // Each hash records at most MAX_EUCS_HASH_ENTRIES databases; further UUIDs are
                // dropped without notice, so those databases keep receiving full payloads.
                if (dbHashSet != null && dbHashSet.Count >= MAX_EUCS_HASH_ENTRIES)
                {
                    return;
                }

                // The dictionary serves as a set, since the byte value is never read; adding a
                // UUID that is already present changes nothing.
                dbHashSet.TryAdd(dbUuid, 0);
            }
        }
    }

    /// <summary>
    /// One key/value pair for the wire, with a text value, a binary value, or both, plus a flag.
    /// </summary>
    internal class TTCKeyValueElement
    {
        private string m_key;
        private string m_textValue;
        private byte[] m_binaryValue;
        private int m_flag;

        internal TTCKeyValueElement(string key,
                           string textValue,
                           byte[] binaryValue,
                           int flag)
        {
            m_flag = flag;
            m_binaryValue = binaryValue;
            m_key = key;
            m_textValue = textValue;
        }


        /// <summary>
        /// Writes the flag, then the key, the text value and the binary value, each as a DALC.
        /// Strings are converted with the database character set first, and a null member is passed
        /// to MarshalDALC as null.
        /// </summary>
        internal void MarshalKeyValueElement(MarshallingEngine mEngine)
        {
            // Flag
            mEngine.MarshalUB4(m_flag);

            // Marshal key
            byte[] bytKey = null;
            if (m_key != null)
                bytKey = mEngine.m_dbCharSetConv.ConvertStringToBytes(m_key, 0, m_key.Length, true, false, -1);
            mEngine.MarshalDALC(bytKey);

            // Marshal text value
            byte[] bytTextValue = null;
            if (m_textValue != null)
                bytTextValue = mEngine.m_dbCharSetConv.ConvertStringToBytes(m_textValue, 0, m_textValue.Length, true, false, -1);
            mEngine.MarshalDALC(bytTextValue);

            // Marshal binary value
            mEngine.MarshalDALC(m_binaryValue);
        }
    }

}
