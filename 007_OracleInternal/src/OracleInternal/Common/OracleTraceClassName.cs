namespace OracleInternal.Common
{
  /// <summary>
  /// Mapping Class Name to ID
  /// </summary>
  enum OracleTraceClassName
  {
    /// <summary>
    /// AcceptPacket
    /// </summary>
    AcceptPacket,

    /// <summary>
    /// ManagedDTCImpl
    /// </summary>
    ManagedDTCImpl,

    /// <summary>
    /// OracleConnectionCCP
    /// </summary>
    OracleConnectionCCP,

    /// <summary>
    /// OCPMTSTxnRM
    /// </summary>
    OCPMTSTxnRM,

    /// <summary>
    /// MTSTransactionImpl
    /// </summary>
    MTSTransactionImpl,

    /// <summary>
    /// DTCImpl
    /// </summary>
    DTCImpl,

    /// <summary>
    /// OracleTimeStampTZ
    /// </summary>
    OracleTimeStampTZ,

    /// <summary>
    /// OracleTuner
    /// </summary>
    OracleTuner,

    /// <summary>
    /// PropertyElement
    /// </summary>
    PropertyElement,

    /// <summary>
    /// SEPS
    /// </summary>
    SEPS,

    /// <summary>
    /// MTSTxnRM
    /// </summary>
    MTSTxnRM,

    /// <summary>
    /// MTSProxyPool
    /// </summary>
    MTSProxyPool,

    /// <summary>
    /// ProviderConfig
    /// </summary>
    ProviderConfig,

    /// <summary>
    /// RegAndConfigRdr
    /// </summary>
    RegAndConfigRdr,

    /// <summary>
    /// ConfigBaseClass
    /// </summary>
    ConfigBaseClass,

    /// <summary>
    /// ObxmlDecoder
    /// </summary>
    ObxmlDecoder,

    /// <summary>
    /// ObxmlDTDInfo
    /// </summary>
    ObxmlDTDInfo,

    /// <summary>
    /// ObxmlDecodeState
    /// </summary>
    ObxmlDecodeState,

    /// <summary>
    /// ObxmlDecodeStream
    /// </summary>
    ObxmlDecodeStream,
            
    /// <summary>
    /// ObxmlInstruction
    /// </summary>
    ObxmlInstruction,

    /// <summary>
    /// ObxmlInstructionState
    /// </summary>
    ObxmlInstructionState,

    /// <summary>
    /// ObxmlMetaDataRepository
    /// </summary>
    ObxmlMetaDataRepository,

    /// <summary>
    /// BatchUpdateHelper
    /// </summary>
    BatchUpdateHelper,

    /// <summary>
    /// OracleClientFactory
    /// </summary>
    OracleClientFactory,

    /// <summary>
    /// OracleCommand
    /// </summary>
    OracleCommand,

    /// <summary>
    /// OracleCommandBuilder
    /// </summary>
    OracleCommandBuilder,

    /// <summary>
    /// OracleConnection
    /// </summary>
    OracleConnection,

    /// <summary>
    /// OracleConnectionOpenEventArgs
    /// </summary>
    OracleConnectionOpenEventArgs,

    /// <summary>
    /// OracleLogicalTransaction
    /// </summary>
    OracleLogicalTransaction,

    /// <summary>
    /// OracleConnectionStringBuilder
    /// </summary>
    OracleConnectionStringBuilder,

    /// <summary>
    /// OracleDataAdapter
    /// </summary>
    OracleDataAdapter,

    /// <summary>
    /// OracleDataReader
    /// </summary>
    OracleDataReader,

    /// <summary>
    /// OracleTypeMapper
    /// </summary>
    OracleTypeMapper,

    /// <summary>
    /// OracleDataSourceEnumerator
    /// </summary>
    OracleDataSourceEnumerator,

    /// <summary>
    /// OracleDependency
    /// </summary>
    OracleDependency,

    /// <summary>
    /// OracleError
    /// </summary>
    OracleError,

    /// <summary>
    /// OracleException
    /// </summary>
    OracleException,

    /// <summary>
    /// OracleGlobalization
    /// </summary>
    OracleGlobalization,

    /// <summary>
    /// OracleHAEventArgs
    /// </summary>
    OracleHAEventArgs,

    /// <summary>
    /// OracleInfoMessageEventArgs
    /// </summary>
    OracleInfoMessageEventArgs,

    /// <summary>
    /// OracleNotificationEventArgs
    /// </summary>
    OracleNotificationEventArgs,

    /// <summary>
    /// OracleNotificationRequest
    /// </summary>
    OracleNotificationRequest,

    /// <summary>
    /// OracleParameter
    /// </summary>
    OracleParameter,

    /// <summary>
    /// OracleParameterCollection
    /// </summary>
    OracleParameterCollection,

    /// <summary>
    /// OraclePermission
    /// </summary>
    OraclePermission,

    /// <summary>
    /// OraclePermissionAttribute
    /// </summary>
    OraclePermissionAttribute,

    /// <summary>
    /// OracleRowUpdatingEventArgs
    /// </summary>
    OracleRowUpdatingEventArgs,

    /// <summary>
    /// OracleTransaction
    /// </summary>
    OracleTransaction,

    /// <summary>
    /// StoredProcedureInfo
    /// </summary>
    StoredProcedureInfo,

    /// <summary>
    /// CustomConfigFileReader
    /// </summary>
    CustomConfigFileReader,

    /// <summary>
    /// RegistryUtility
    /// </summary>
    RegistryUtility,

    /// <summary>
    /// EntityFrameworkProviderSettings
    /// </summary>
    EntityFrameworkProviderSettings,

    /// <summary>
    /// OraBufPool
    /// </summary>
    OraBufPool,

    /// <summary>
    /// ConOraBufPool
    /// </summary>
    ConOraBufPool,
    /// <summary>
    /// MaxStatementCacheSize
    /// </summary>
    MaxStatementCacheSize,
    /// <summary>
    /// ODTConfigFileInfoForRefCursors
    /// </summary>
    ODTConfigFileInfoForRefCursors,
    /// <summary>
    /// SQLMetaData
    /// </summary>
    SQLMetaData,
    /// <summary>
    /// OracleMetadata
    /// </summary>
    OracleMetadata,
    /// <summary>
    /// OracleConnectionDispenser
    /// </summary>
    OracleConnectionDispenser,
    /// <summary>
    /// ServiceCtx
    /// </summary>
    ServiceCtx,

    /// <summary>
    /// ConnectionString
    /// </summary>
    ConnectionString,

    /// <summary>
    /// OraclePool
    /// </summary>
    OraclePool,

    /// <summary>
    /// OraclePoolManager
    /// </summary>
    OraclePoolManager,

    /// <summary>
    /// Pool
    /// </summary>
    Pool,

    /// <summary>
    /// PoolManager
    /// </summary>
    PoolManager,

    /// <summary>
    /// TransactionContext
    /// </summary>
    TransactionContext,

    /// <summary>
    /// PoolResource
    /// </summary>
    PoolResource,

    /// <summary>
    /// RLB
    /// </summary>
    RLB,

    /// <summary>
    /// OracleNumberCore
    /// </summary>
    OracleNumberCore,

    /// <summary>
    /// CCPMTSTxnBranch
    /// </summary>
    CCPMTSTxnBranch,

    /// <summary>
    /// CCPMTSTxnRM
    /// </summary>
    CCPMTSTxnRM,

    /// <summary>
    /// FWPSPEManager
    /// </summary>
    FWPSPEManager,

    /// <summary>
    /// DTCDebugConfig
    /// </summary>
    DTCDebugConfig,

    /// <summary>
    /// MTSRMManager
    /// </summary>
    MTSRMManager,

    /// <summary>
    /// MTSTxnBranch
    /// </summary>
    MTSTxnBranch,

    /// <summary>
    /// MTSTxnCtx
    /// </summary>
    MTSTxnCtx,

    /// <summary>
    /// TxnBranchesByUserAuth
    /// </summary>
    TxnBranchesByUserAuth,

    /// <summary>
    /// TxnBranch
    /// </summary>
    TxnBranch,

    /// <summary>
    /// SessionlessTxnBranch
    /// </summary>
    SessionlessTxnBranch,

    /// <summary>
    /// MTSProxies
    /// </summary>
    MTSProxies,

    /// <summary>
    /// MTSTxnRMWorker
    /// </summary>
    MTSTxnRMWorker,

    /// <summary>
    /// PSPEManager
    /// </summary>
    PSPEManager,

    /// <summary>
    /// Ano
    /// </summary>
    Ano,

    /// <summary>
    /// CRYPT_CONTENT_INFO_SEQUENCE_OF_ANY
    /// </summary>
    CRYPT_CONTENT_INFO_SEQUENCE_OF_ANY,

    /// <summary>
    /// LdapConfig
    /// </summary>
    LdapConfig,

    /// <summary>
    /// OraBuf
    /// </summary>
    OraBuf,

    /// <summary>
    /// TNSresolvedAddr
    /// </summary>
    TNSresolvedAddr,

    /// <summary>
    /// OracleCommunication
    /// </summary>
    OracleCommunication,

    /// <summary>
    /// ReaderStream
    /// </summary>
    ReaderStream,

    /// <summary>
    /// TcpsTransportAdapter
    /// </summary>
    TcpsTransportAdapter,

    /// <summary>
    /// TcpTransportAdapter
    /// </summary>
    TcpTransportAdapter,

    /// <summary>
    /// CallBackThread
    /// </summary>
    CallBackThread,

    /// <summary>
    /// Connection
    /// </summary>
    Connection,

    /// <summary>
    /// InputBuffer
    /// </summary>
    InputBuffer,

    /// <summary>
    /// Concurrency
    /// </summary>
    Concurrency,

    /// <summary>
    /// NodeList
    /// </summary>
    NodeList,

    /// <summary>
    /// Notification
    /// </summary>
    Notification,

    /// <summary>
    /// QueueElement
    /// </summary>
    QueueElement,

    /// <summary>
    /// NotificationQueue
    /// </summary>
    NotificationQueue,

    /// <summary>
    /// ONS
    /// </summary>
    ONS,

    /// <summary>
    /// ONSException
    /// </summary>
    ONSException,

    /// <summary>
    /// ONSTcpClient
    /// </summary>
    ONSTcpClient,

    /// <summary>
    /// OutputBuffer
    /// </summary>
    OutputBuffer,

    /// <summary>
    /// PropertyList
    /// </summary>
    PropertyList,

    /// <summary>
    /// Publisher
    /// </summary>
    Publisher,

    /// <summary>
    /// ReceiverThread
    /// </summary>
    ReceiverThread,

    /// <summary>
    /// SendElement
    /// </summary>
    SendElement,

    /// <summary>
    /// SenderThread
    /// </summary>
    SenderThread,

    /// <summary>
    /// Subscriber
    /// </summary>
    Subscriber,

    /// <summary>
    /// SubscriptionException
    /// </summary>
    SubscriptionException,

    /// <summary>
    /// SubscriptionNotification
    /// </summary>
    SubscriptionNotification,

    /// <summary>
    /// SupportClass
    /// </summary>
    SupportClass,

    /// <summary>
    /// CollectionsSupport
    /// </summary>
    CollectionsSupport,

    /// <summary>
    /// CompareCharValues
    /// </summary>
    CompareCharValues,

    /// <summary>
    /// EqualsSupport
    /// </summary>
    EqualsSupport,

    /// <summary>
    /// ThreadClass
    /// </summary>
    ThreadClass,

    /// <summary>
    /// CalendarHashTable
    /// </summary>
    CalendarHashTable,

    /// <summary>
    /// DateTimeFormatHashTable
    /// </summary>
    DateTimeFormatHashTable,

    /// <summary>
    /// DateTimeFormatProperties
    /// </summary>
    DateTimeFormatProperties,

    /// <summary>
    /// OracleTunerBase
    /// </summary>
    OracleTunerBase,

    /// <summary>
    /// MEMORYSTATUS
    /// </summary>
    MEMORYSTATUS,

    /// <summary>
    /// NotificationBufferManager
    /// </summary>
    NotificationBufferManager,

    /// <summary>
    /// NotificationDetails
    /// </summary>
    NotificationDetails,

    /// <summary>
    /// NotificationHandler
    /// </summary>
    NotificationHandler,

    /// <summary>
    /// NotificationListener
    /// </summary>
    NotificationListener,

    /// <summary>
    /// OracleBFileImpl
    /// </summary>
    OracleBFileImpl,

    /// <summary>
    /// OracleBlobImpl
    /// </summary>
    OracleBlobImpl,

    /// <summary>
    /// OracleClobImpl
    /// </summary>
    OracleClobImpl,

    /// <summary>
    /// OracleCommandImpl
    /// </summary>
    OracleCommandImpl,

    /// <summary>
    /// OracleConnectionImpl
    /// </summary>
    OracleConnectionImpl,

    /// <summary>
    /// OracleJsonImpl
    /// </summary>
    OracleJsonImpl,

    /// <summary>
    /// OracleVectorImpl
    /// </summary>
    OracleVectorImpl,

    /// <summary>
    /// HARLBCallbackRegisterData
    /// </summary>
    HARLBCallbackRegisterData,

    /// <summary>
    /// OracleDataReaderImpl
    /// </summary>
    OracleDataReaderImpl,

    /// <summary>
    /// OracleDependencyImpl
    /// </summary>
    OracleDependencyImpl,

    /// <summary>
    /// OracleBulkCopyImpl
    /// </summary>
    OracleBulkCopyImpl,

    /// <summary>
    /// OracleGlobalizationImpl
    /// </summary>
    OracleGlobalizationImpl,

    /// <summary>
    /// OracleHANotificationManager
    /// </summary>
    OracleHANotificationManager,

    /// <summary>
    /// OracleNotificationManager
    /// </summary>
    OracleNotificationManager,

    /// <summary>
    /// OracleONSNotificationManager
    /// </summary>
    OracleONSNotificationManager,

    /// <summary>
    /// OracleParameterImpl
    /// </summary>
    OracleParameterImpl,

    /// <summary>
    /// OracleRLBNotificationManager
    /// </summary>
    OracleRLBNotificationManager,

    /// <summary>
    /// OracleTransactionImpl
    /// </summary>
    OracleTransactionImpl,

    /// <summary>
    /// The member to has no summary, but it still takes a position in the sequence. Removing or
    /// renaming it away would lower the value of every member after it by one, so trace output
    /// written before and after such a change would name different components for the same number.
    /// </summary>
    to,

    /// <summary>
    /// SQLParser
    /// </summary>
    SQLParser,

    /// <summary>
    /// TTCAuthenticate
    /// </summary>
    TTCAuthenticate,

    /// <summary>
    /// TTCBFile
    /// </summary>
    TTCBFile,

    /// <summary>
    /// TTCBlob
    /// </summary>
    TTCBlob,

    /// <summary>
    /// TTCCancel
    /// </summary>
    TTCCancel,

    /// <summary>
    /// TTCClob
    /// </summary>
    TTCClob,

    /// <summary>
    /// TTCClose
    /// </summary>
    TTCClose,

    /// <summary>
    /// TTCColumnInfo
    /// </summary>
    TTCColumnInfo,

    /// <summary>
    /// TTCColumnMetaData
    /// </summary>
    TTCColumnMetaData,

    /// <summary>
    /// TTCDescribe
    /// </summary>
    TTCDescribe,

    /// <summary>
    /// TTCDataTypeNegotiation
    /// </summary>
    TTCDataTypeNegotiation,

    /// <summary>
    /// TTCSessionState
    /// </summary>
    TTCSessionState,

    /// <summary>
    /// TTCDescribeInfo
    /// </summary>
    TTCDescribeInfo,

    /// <summary>
    /// TTCEndToEndMetrics
    /// </summary>
    TTCEndToEndMetrics,

    /// <summary>
    /// TTCError
    /// </summary>
    TTCError,

    /// <summary>
    /// TTCExecuteSql
    /// </summary>
    TTCExecuteSql,

    /// <summary>
    /// TTCFetch
    /// </summary>
    TTCFetch,

    /// <summary>
    /// TTCFunction
    /// </summary>
    TTCFunction,

    /// <summary>
    /// TTCLob
    /// </summary>
    TTCLob,

    /// <summary>
    /// TTCLobData
    /// </summary>
    TTCLobData,

    /// <summary>
    /// TTCMessage
    /// </summary>
    TTCMessage,

    /// <summary>
    /// TTCNotification
    /// </summary>
    TTCNotification,

    /// <summary>
    /// TTCOPing
    /// </summary>
    TTCOPing,

    /// <summary>
    /// TTCProtocolNegotiation
    /// </summary>
    TTCProtocolNegotiation,

    /// <summary>
    /// TTCReExecuteSql
    /// </summary>
    TTCReExecuteSql,

    /// <summary>
    /// TTCRowData
    /// </summary>
    TTCRowData,

    /// <summary>
    /// TTCCookie
    /// </summary>
    TTCCookie,

    /// <summary>
    /// TTCRowHeader
    /// </summary>
    TTCRowHeader,

    /// <summary>
    /// TTCSessionGet
    /// </summary>
    TTCSessionGet,

    /// <summary>
    /// TTCSessionRelease
    /// </summary>
    TTCSessionRelease,

    /// <summary>
    /// TTCSessionReturnValues
    /// </summary>
    TTCSessionReturnValues,

    /// <summary>
    /// TTCSimpleOperations
    /// </summary>
    TTCSimpleOperations,

    /// <summary>
    /// TTCSwitchSession
    /// </summary>
    TTCSwitchSession,

    /// <summary>
    /// TTCTransactionEN
    /// </summary>
    TTCTransactionEN,

    /// <summary>
    /// TTCTransactionSE
    /// </summary>
    TTCTransactionSE,

    /// <summary>
    /// TTCVersion
    /// </summary>
    TTCVersion,

    /// <summary>
    /// DecimalConv
    /// </summary>
    DecimalConv,

    /// <summary>
    /// DateTimeConv
    /// </summary>
    DateTimeConv,

    /// <summary>
    /// OracleBFile
    /// </summary>
    OracleBFile,

    /// <summary>
    /// OracleBinary
    /// </summary>
    OracleBinary,

    /// <summary>
    /// OracleBlob
    /// </summary>
    OracleBlob,

    /// <summary>
    /// OracleBoolean
    /// </summary>
    OracleBoolean,

    /// <summary>
    /// OracleClob
    /// </summary>
    OracleClob,

    /// <summary>
    /// OracleDate
    /// </summary>
    OracleDate,

    /// <summary>
    /// OracleDecimal
    /// </summary>
    OracleDecimal,

    /// <summary>
    /// OracleIntervalDS
    /// </summary>
    OracleIntervalDS,

    /// <summary>
    /// OracleIntervalYM
    /// </summary>
    OracleIntervalYM,

    /// <summary>
    /// OracleRefCursor
    /// </summary>
    OracleRefCursor,

    /// <summary>
    /// OracleString
    /// </summary>
    OracleString,

    /// <summary>
    /// OracleTimeStamp
    /// </summary>
    OracleTimeStamp,

    /// <summary>
    /// OracleTimeStampLTZ
    /// </summary>
    OracleTimeStampLTZ,

    /// <summary>
    /// OracleXmlStream
    /// </summary>
    OracleXmlStream,

    /// <summary>
    /// OracleXmlType
    /// </summary>
    OracleXmlType,

    /// <summary>
    /// TimeStamp
    /// </summary>
    TimeStamp,

    /// <summary>
    /// EZConnect
    /// </summary>
    EZConnect,

    /// <summary>
    /// OracleConfiguration
    /// </summary>
    OracleConfiguration,

    /// <summary>
    /// OracleDataSourceCollection
    /// </summary>
    OracleDataSourceCollection,

    /// <summary>
    /// OracleOnsServerCollection
    /// </summary>
    OracleOnsServerCollection,

    /// <summary>
    /// TNSNames
    /// </summary>
    TNSNames,

    /// <summary>
    /// WssTransportAdapter
    /// </summary>
    WssTransportAdapter,

    /// <summary>
    /// WebSocketStream
    /// </summary>
    WebSocketStream,

    /// <summary>
    /// WebSocketDataFrame
    /// </summary>
    WebSocketDataFrame,
    /// <summary>
    /// No member in this enum has an explicit initializer, so each one takes the value of the
    /// member above it plus one, starting from 0 for AcceptPacket. The number a member stands for
    /// therefore depends only on its position in the list, not on its name or its summary.
    /// </summary>
    OracleChunkNotificationManager,
    /// <summary>
    /// Members without a summary are numbered the same way as documented ones. A missing comment
    /// has no effect on the value, so these entries must not be reordered or tidied into another
    /// place in the list.
    /// </summary>
    OracleChunkEventArgs,

    /// <summary>
    /// ShardRoutingCache
    /// </summary>
    ShardRoutingCache,
    /// <summary>
    /// ShardingRangeMap
    /// </summary>
    ShardingRangeMap,

    /// <summary>
    /// This run of members has no summaries and continues the sequence directly from
    /// ShardingRangeMap. Inserting a new member anywhere above here, instead of after the last
    /// member, would move every value from this point down.
    /// </summary>
    OracleAQQueue,
    /// <summary>
    /// The name repeats a configuration-related name used elsewhere in the list but is a separate
    /// member with its own number. Enum names must be unique within the type, so a second entry
    /// with the same spelling will not compile.
    /// </summary>
    JsonConfigFileSettings,
    TTCAQNotification,
    NotificationHeader,
    NotificationMessageProperties,
    NotificationMessagePayload,
    NotificationContext,
    /// <summary>
    /// This is the last member of this undocumented run. The documented TTCChunkInfo that follows
    /// gets this member's value plus one.
    /// </summary>
    ClientInitiatedConnection,

    /// <summary>
    /// TTCChunkInfo
    /// </summary>
    TTCChunkInfo,

    /// <summary>
    /// TTCTransactionPriority
    /// </summary>
    TTCTransactionPriority,

    /// <summary>
    /// OracleUdt
    /// </summary>
    OracleUdt,

    /// <summary>
    /// OracleRef
    /// </summary>
    OracleRef,

    /// <summary>
    /// UDTTypeCache
    /// </summary>
    UDTTypeCache,

    /// <summary>
    /// UDTTDSReader
    /// </summary>
    UDTTDSReader,

    /// <summary>
    /// UDTPickleContextReader
    /// </summary>
    UDTPickleContextReader,

    /// <summary>
    /// UDTBasedType
    /// </summary>
    UDTBasedType,

    /// <summary>
    /// UDTNamedType
    /// </summary>
    UDTNamedType,

    /// <summary>
    /// UDTObjectType
    /// </summary>
    UDTObjectType,

    /// <summary>
    /// UDTCharType
    /// </summary>
    UDTCharType,

    /// <summary>
    /// UDTCollectionType
    /// </summary>
    UDTCollectionType,

    /// <summary>
    /// UDTOpaqueType
    /// </summary>
    UDTOpaqueType,

    /// <summary>
    /// UDTXmlType
    /// </summary>
    UDTXmlType,

    /// <summary>
    /// UDTUPTType
    /// </summary>
    UDTUPTType,

    /// <summary>
    /// UDTBuiltInInst
    /// </summary>
    UDTBuiltInInst,

    /// <summary>
    /// UDTObjectInst
    /// </summary>
    UDTObjectInst,

    /// <summary>
    /// UDTCollectionInst
    /// </summary>
    UDTCollectionInst,

    /// <summary>
    /// UDTPickleBuiltInInst
    /// </summary>
    UDTPickleBuiltInInst,

    /// <summary>
    /// UDTPickleObjectInst
    /// </summary>
    UDTPickleObjectInst,

    /// <summary>
    /// UDTPickleCollectionInst
    /// </summary>
    UDTPickleCollectionInst,

    /// <summary>
    /// A second run of members without summaries starts here and runs to the end of the enum. Each
    /// still gets one more than the member before it, so the numbers stay packed with no gaps.
    /// </summary>
    TTCLobAccessor,
    TimeSpanConv,
    AddressResolution,
    OracleAccessToken,
    OracleFailoverMgrImpl,
    AnoKerberos,
    TTCPipeline,
    MarshallingEngine,
    DataUnmarshaller,
    Packet,
    DataPacket,
    WriterStream,
    /// <summary>
    /// The member named Trace is an ordinary component identifier like the rest. It has no special
    /// value and is numbered by its position like any other member.
    /// </summary>
    Trace,
    OraBufReader,
    OracleDatabase,
    TTCOkeyVal,
    OciTokenAuthenticationProvider,
    OciInteractiveAuthentication,
    AzureTokenAuthenticationConfiguration,
    ActiveDirectoryTokenAuthenticationProvider,
    OciTokenAuthentication,
    TokenAuthDependenciesFactory,
    AzureConfigProvider,
    AzureConfigUrl,
    OciConfigProvider,
    FileConfigProvider,
    UrlProviderCache,
    CommonConfigProvider,
    /// <summary>
    /// The secret and provider members below are listed one after another but carry no grouping in
    /// the enum itself. Any grouping is only in their order, and that order must not change once
    /// values have been written to traces.
    /// </summary>
    ConfigSecretProvider,
    CommonConfigSecret,
    OciSecret,
    AzureSecret,
    FileSecret,
    Base64Secret,
    TextSecret,
    TextJsonSecret,
    AwsSecret,
    GcpSecret,
    UrlProviderInfo,
    UrlConnInfo,
    ConfigConnInfo,
    SecretConnInfo,
    AbstractSecret,
    /// <summary>
    /// Adding a member in the middle of this block, for example before this one, would raise the
    /// value of this member and every later member by one. A trace reader that maps numbers back to
    /// names would then show the wrong component for all of them.
    /// </summary>
    OracleAQMessageAvailableEventArgs,
    EventWrapper,
    HelperClass,
    LDAP,
    AbstractUrlProvider,
    OraclePoolNameCollection,
    AzureWatcher,
    TTCAQNotificationDeq,
    TTCAQEnqueue,
    TTCAQDequeue,
    TTCAQArray,
    OracleRoleCollection,
    TTCDirectPathPrepare,
    /// <summary>
    /// Names that differ only by a suffix, such as an Impl form and a plain form elsewhere in the
    /// list, are separate members with separate numbers. One must not be removed in favour of the
    /// other, or every later value would shift.
    /// </summary>
    OracleSessionlessTxnImpl,
    DependencyLoader,
    OracleVector,
    OracleSparseVector,
    TTCExtensibleSecurityCtx,
    /// <summary>
    /// This is the final member and so has the highest value. New components go after it, with a
    /// trailing comma added here, so that every existing number keeps its meaning. The underlying
    /// type is the default int, so the count of members is far from any overflow.
    /// </summary>
    OracleEndUserSecurityContext,
    K5NET
  }
}
