namespace Oracle.VsDevTools
{
    using System.Data.Common;
    using Microsoft.VisualStudio.Data.Framework;
    using Microsoft.VisualStudio.Data.Services;

    #region Enum:OracleUILAccessModifier

    /// <summary>   Enumeration for the Access Modifiers  </summary>
    public enum OracleUILAccessModifier
    {
        /// <summary>
        /// Public is 0 and so is the value of an unassigned field.
        /// </summary>
        Public = 0,
        Private,
        Protected,
        Internal,
    }

    #endregion Enum:OracleUILAccessModifier


    #region Enum:OracleUILConnCollectionType

    /// <summary> Flags for the collection types known to a connection. </summary>
    [System.Flags]
    internal enum OracleUILConnCollectionType : uint
    {
        None = 0,
        /// <summary>
        /// All is ~None, which is 0xFFFFFFFF, so it also sets bits that no member names, such as
        /// 0x00002000 and every bit above 0x02000000. Test a single flag with a bitwise AND. A
        /// combination of all named flags never equals All. The uint base keeps ~0 a positive
        /// value.
        /// </summary>
        All = ~None,
        CollectionType = 0x00000001,
        Function = 0x00000002,
        JavaClass = 0x00000004,
        ObjectType = 0x00000008,
        Package = 0x00000010,
        Sequence = 0x00000020,
        StoredProcedure = 0x00000040,
        Synonym = 0x00000080,
        Table = 0x00000100,
        View = 0x00000200,
        XmlSchema = 0x00000400,
        TableSpace = 0x00000800,
        Schema = 0x00001000,
        /// <summary>
        /// Bit 0x00002000 is skipped, so these flags do not run as an unbroken sequence. A new
        /// member may take that bit or one above 0x02000000, but each must stay a single bit held
        /// by no other member.
        /// </summary>
        DbNativeType = 0x00004000,
        UserDefinedType = 0x00008000,
        CLRAssembly = 0x00010000,
        ObjectTypeBody = 0x00020000,
        ObjectNamesListHash = 0x00040000,
        ADDMTask = 0x00080000,
        Queue = 0x00100000,
        QueueTable = 0x00200000,
        Transformation = 0x00400000,
        DatabaseLink = 0x00800000,
        AWRSnapshot = 0x01000000,
        SQLTuningAdvisorTask = 0x02000000,
    }

    #endregion Enum:OracleUILConnCollectionType


    #region Delegate:OracleUILConnEventHandler

    /// <summary>   Delegate to handle Connection (ie Entitiy Controller) events.  </summary>
    /// <param name="source">The entity controller instance sending the event</param>
    /// <param name="args">The arguments for the event.</param>
    public delegate void OracleUILConnEventHandler(object source, OracleUILConnEventArgs args);

    #endregion Delegate:OracleUILConnEventHandler


    #region Enum:OracleUILConnProp

    /// <summary> Enumeration of the connection properties. </summary>
    /// <remarks>
    /// Used by the OracleUILConnection PropChanged event to avoid string comparisions when
    /// a property is changed.
    /// </remarks>
    public enum OracleUILConnProp
    {
        /// <summary>
        /// Values are implicit from Id 0; for example, Password is 3. Inserting a member renumbers
        /// every one after it.
        /// </summary>
        Id = 0,
        Name,
        UserId,
        Password,
        SavePw,
        Role,
        TnsAlias,
        IncludeSchemaNames,   
        ExcludeSchemaNames,   
    }

    #endregion Enum:OracleUILConnProp


    #region Delegate:OracleUILConnPropsChangedEventHandler

    /// <summary> Delegate to handle Connection (ie Entitiy Controller) events. </summary>
    /// <param name="source">The entity controller instance sending the event</param>
    /// <param name="args">The arguments for the event.</param>
    public delegate void OracleUILConnPropsChangedEventHandler(object source, OracleUILConnPropsChangedEventArgs args);

    #endregion Delegate:OracleUILConnPropsChangedEventHandler


    #region Enum:OracleUILConnState

    /// <summary> Enumeration for connection states. </summary>
    /// <remarks>
    /// Using an enum allows for bit manipulation when state is changing.
    /// </remarks>
    [System.Flags]
    public enum OracleUILConnState
    {
        /// <summary>
        /// States combine as bits; for example, Opened | Reopening is 9. Test each state with a
        /// bitwise AND. HasFlag(None) is always true. The next free bit is 16.
        /// </summary>
        None = 0,
        Opened = 1,
        Opening = 2,
        Closing = 4,
        Reopening = 8
    }

    #endregion Enum:OracleUILConnState


    #region Delegate:OracleUILConnStateChangedEventHandler

    /// <summary>  Delegate to handle Connection (ie Entitiy Controller) events.  </summary>
    /// <param name="source">The entity controller instance sending the event</param>
    /// <param name="args">The arguments for the event.</param>
    public delegate void OracleUILConnStateChangedEventHandler(object source, OracleUILConnStateChangedEventArgs args);

    #endregion Delegate:OracleUILConnStateChangedEventHandler


    #region Delegates:OracleUILDataEventHandlers
   
    /// <summary> Delegate to handle DocDataUIL events. </summary>
    /// <param name="source">The object initiating the event</param>
    /// <param name="args">The arguments for the event</param>
    public delegate void OracleUILDocDataEventHandler(object source, OracleUILDocDataEventArgs args);

    #endregion Delegates:OracleUILDataEventHandlers


    #region Enum:OracleUILDocDataProp

    /// <summary> Enumeration for the DocDataUIL Properties. </summary>
    /// <remarks>
    /// Using an enumeration allows the event handler for property changes to handle the
    /// data based on change type (via a switch statement) rather than calculating a 
    /// string each time a change is made.
    /// </remarks>
    public enum OracleUILDocDataProp
    {
        Id = 0,
        Caption,
        NodePath,
    }

    #endregion Enum:OracleUILDocDataProp


    #region Delegate:OracleUILDocDataPropsChangedEventHandler

    /// <summary> Delegate to handle DocDataUIL events. </summary>
    /// <param name="source">The object initiating the event</param>
    /// <param name="args">The arguments for the event.</param>
    public delegate void OracleUILDocDataPropsChangedEventHandler(object source, OracleUILDocDataPropsChangedEventArgs args);

    #endregion Delegate:OracleUILDocDataPropsChangedEventHandler


    #region Enum:OracleUILDocDataSaveType

    /// <summary>   Enumeration of the types of saving documents  </summary>
    public enum OracleUILDocDataSaveType
    {
        Save = 0,
        SaveAs,
        SaveCopyAs,
        SilentSave,
    }

    #endregion Enum:OracleUILDocDataSaveType

    #region Delegate:OracleUILDocViewEventHandler

    /// <summary> Delegate to handle OracleUILDocData (ie Entitiy Controller) events. </summary>
    /// <param name="source">The entity controller instance sending the event</param>
    /// <param name="args">The arguments for the event.</param>
    public delegate void OracleUILDocViewEventHandler(object source, OracleUILDocViewEventArgs args);

    #endregion Delegate:OracleUILDocViewEventHandler


    #region Enum:OracleUILDragDropDataRefObjectType

    /// <summary> Enumeration of the object types referenced by drag and drop data. </summary>
    internal enum OracleUILDragDropDataRefObjectType
    {
        Connection = 0,
        Table,
        TableColumn,
        View,
        ViewColumn,
        Procedure,
        Function,
        Package,
        PackageProcedure,
        PackageFunction,
    }

    #endregion Enum:OracleUILDragDropDataRefObjectType


    #region Delegates:OracleUILDataEventHandlers
   
    #region Delegate:OracleUILNodeEventHandler

    /// <summary> Delegate to handle OracleUILNode events. </summary>
    /// <param name="source">The entity controller instance sending the event.</param>
    /// <param name="args">The arguments for the event.</param>
    public delegate void OracleUILNodeEventHandler(object source, OracleUILNodeEventArgs args);

    #endregion Delegate:OracleUILNodeEventHandler


    #region Delegate:OracleUILNodeChildEventHandler

    /// <summary> Delegate to handle OracleUILNode child events. </summary>
    /// <param name="source">The entity controller instance sending the event.</param>
    /// <param name="args">The arguments for the event.</param>
    public delegate void OracleUILNodeChildEventHandler(object source, OracleUILNodeChildEventArgs args);

    #endregion Delegate:OracleUILNodeChildEventHandler


    #region Delegate:OracleUILNodeChildrenAddedEventHandler

    /// <summary> Delegate to handle OracleUILNode child added event. </summary>
    /// <param name="source">The entity controller instance sending the event.</param>
    /// <param name="args">The arguments for the event.</param>
    public delegate void OracleUILNodeChildrenAddedEventHandler(object source, OracleUILNodeChildrenAddedEventArgs args);

    #endregion Delegate:OracleUILNodeChildrenAddedEventHandler


    #region Delegate:OracleUILNodeIdChangedEventHandler

    /// <summary> Delegate to handle OracleUILNodeIdChanged - ie Entitiy Controller - events.. </summary>
    /// <param name="source">The entity controller instance sending the event</param>
    /// <param name="args">The arguments for the event.</param>
    public delegate void OracleUILNodeIdChangedEventHandler(object source, OracleUILNodeIdChangedEventArgs args);

    #endregion Delegate:OracleUILNodeIdChangedEventHandler
   
    #endregion Delegates:OracleUILDataEventHandlers

    #region Enum:OracleUILObjectType
    /// <summary> Enumeration for the UI Object Types. </summary>
    /// <remarks>
    /// These are the UIL-specific equivalent of the System.Data.SchemaObjectType
    /// enumeration.
    /// </remarks>
    public enum OracleUILObjectType
    {
        /// <summary>
        /// Values are implicit: Table is 1, View 2, Function 3, Synonym 4, and so on. Inserting or
        /// reordering a member renumbers every member after it.
        /// </summary>
        Unknown = 0,
        Table,
        View,
        Function,
        Synonym,
        StoredProcedure,
        /// <summary>
        /// Procedure is an alias with the same value as StoredProcedure (5). Package continues from
        /// it at 6, so no later value shifts. Both names cannot be separate case labels in one
        /// switch, and ToString of 5 may return either name.
        /// </summary>
        Procedure = StoredProcedure,
        Package,
        PackageBody,
        Sequence,
        XMLSchema,
        TableTrigger,
        ViewTrigger,
        NestedTable,
        OBJECT,
        Varray,
        UDTTypeBody,
        Privilege,
        Tables,
        Views,
        Procedures,
        Functions,
        Packages,
        Synonyms,
        Sequences,
        UserDataTypes,
        TableTriggers,
        ViewTriggers,
        Role,
        Roles,
        User,
        Users,
        Queue,
        QueueTable,
    }
    #endregion Enum:OracleUILObjectType


	#region Enum: OracleUILQueryCommandType

	/// <summary> Enumeration for Oracle Query Analyzer Command Types. </summary>
	public enum OracleUILQueryCommandType
	{
		/// <summary>
		/// Select is 0 and so is the default. The trailing comments give the statement form each
		/// type stands for.
		/// </summary>
		Select = 0,		// SELECT
		At,				// At host_name[:port_number] SQLStatement
		PlsqlBlock,		// PL/SQL block
		Comment,		// Commnet block
		Desc,			// <Desc Object_name>
		Other			// Other statements
	}

	#endregion Enum:OracleUILQueryCommandType


    #region Enum:OracleUILRunOnDlgConnType

    /// <summary>Specifies the type of connection to use when connecting to the database.</summary>
    /// <remarks>
    /// OracleUILRunOnDlgConnTypeDatabaseReference specifies to directly load the database
    /// reference for the file being executed (ie a database reference associated with the
    /// project).
    /// OracleUILRunOnDlgConnTypeDefaultDatabaseReference attempts to load the default
    /// database reference for the project or if that doesn't exist the first database
    /// refererence in the DBReferenceCollection.
    /// OracleUILRunOnDlgConnTypeTemporaryRerference specifies to create a temporary,
    /// ie temporary database reference by using the IOracleUILExplorerConn to
    /// keep the reference information.
    /// OracleUILRunOnDlgConnTypeExplorerConnection specifies to use the IOracleUILExplorerConn
    /// connection information to connect to the database.
    /// </remarks>
    public enum OracleUILRunOnDlgConnType
    {
        /// <summary>
        /// InvalidConnectionType is 0, so an unassigned field of this type reads as invalid. A
        /// usable connection type must be set explicitly.
        /// </summary>
        InvalidConnectionType = 0,
        ExplorerConnection,
        DatabaseReference,
        DefaultDatabaseReference,
        TemporaryReference,
    }
    #endregion Enum:OracleUILRunOnDlgConnType

    #region Delegates:OracleUIVAutoCompleteEventHandler

    /// <summary> Delegate to handle AutoComplete (ie View) events. </summary>
    /// <param name="sender">The autocomplete service instance sending the event</param>
    /// <param name="args">The arguments for the event.</param>
    internal delegate void OracleUIVAutoCompleteEventHandler(object sender, OracleUIVAutoCompleteEventArgs args);

    #endregion Delegates:OracleUIVAutoCompleteEventHandler

    #region Delegate:OracleUIVConRefreshEventHandler

    /// <summary> Delegate to handle Connection refresh events. </summary>
    /// <param name="sender">The entity controller instance sending the event</param>
    /// <param name="args">The arguments for the event.</param>
    public delegate void OracleUIVConRefreshEventHandler(object sender, OracleUIVConRefreshEventArgs args);

    #endregion Delegate:OracleUIVConRefreshEventHandler

    #region Enum:OracleUIVConOptions

    /// <summary> The options that can be set in an Oracle connection control. </summary>
    /// <remarks>
    /// This is a flag-type enumeration, and sevearl options can be specified at one time.
    /// </remarks>
    public enum OracleUIVConOptions : uint
    {
        None = 0,
        /// <summary>
        /// All is 0xFFFFFFFF and includes the unnamed bits 0x0010 and 0x0100. This type has no
        /// Flags attribute, so ToString of a combination such as NullValueOk | DontCommit gives
        /// "3", not the names. Bitwise OR still combines the values.
        /// </summary>
        All = ~None,
        NullValueOk = 0x0001,
        DontCommit = 0x0002,
        DontSetCommitDefaults = 0x0004,
        Complete = 0x0008,
        /// <summary>
        /// 0x0010 is unused before this member and 0x0100 after CbSortItems. A new option must take
        /// a bit that no other member holds.
        /// </summary>
        CbPopulateItemsOncePerEdit = 0x0020,
        CbPopulateItemsDelayed = 0x0040,
        CbSortItems = 0x0080,
        DontBeginEdit = 0x0200,
        CbPopulateItemsOnComplete = 0x0400,
    }

    #endregion Enum:OracleUIVConOptions

    #region Delegates:OracleUIVConEventHandlers

    /// <summary> Delegate to handle connection (i.e. View) events. </summary>
    /// <param name="sender">The connection view instance sending the event</param>
    /// <param name="args">The arguments for the event.</param>
    public delegate void OracleUIVConCommitEventHandler(object sender, OracleUIVConCommitEventArgs args);

    /// <summary> Delegate to handle ComboBox populating events. </summary>
    /// <param name="sender">The connection view instance sending the event</param>
    /// <param name="args">The arguments for the event.</param>
    public delegate void OracleUIVConComboBoxPopulatingEventHandler(object sender, OracleUIVConComboBoxPopulatingEventArgs args);

    #endregion Delegates:OracleUIVConEventHandlers

    #region Enum:OracleUIVDataGridComboBoxColumnStyleCommitBehavior
    /// <summary>This enumeration is used by the OracleUIVDataGridComboBoxColumnStyle's DataGridDropDown.
    /// It determines which value is commited to the DataSource if the DropDown's selected
    /// item is later set to a different item.
    /// </summary>
    public enum OracleUIVDataGridComboBoxColumnStyleCommitBehavior
    {
        /// <summary>
        /// The commit list will not be changed if the DropDown's selected
        /// item is later set to a different item.
        /// </summary>
        Manual = 0,
        /// <summary>
        /// The ComboBox's DisplayTextMember value will be
        /// commited to the DataSource if the DropDown's selected
        /// item is later set to a different item.
        /// This enumeration value is ignored if the ComboBox's
        /// DisplayTextMember property is unset.
        /// </summary>
        Text = 1,
        /// <summary>
        /// The ComboBox's ValueMember value will be
        /// commited to the DataSource if the DropDown's selected
        /// item is later set to a different item.
        /// If no ValueMember property is set, this enumeration
        /// behaves just like DataGridComboBoxColumnStyleCommitBehavior.Text.
        /// </summary>
        Value = 2
    }
    #endregion Enum:OracleUIVDataGridComboBoxColumnStyleCommitBehavior

    #region Delegates:OracleUIVDataGridColumnStyleConvertEventHandlers
    
    /// <summary> Delegate to convert a DataGridColumnStyle edit value. </summary>
    /// <param name="sender">The DataGridColumnStyle instance sending the event</param>
    /// <param name="args">The arguments of the event.</param>
    public delegate void OracleUIVDataGridColumnStyleConvertEventHandler(object sender, OracleUIVDataGridColumnStyleConvertEventArgs args);
    
    #endregion Delegates:OracleUIVDataGridColumnStyleConvertEventHandlers

    #region Delegates:OracleUIVNodeEventHandlers

    /// <summary> Definition of a delegate to handle node refresh events. </summary>
    /// <param name="source">The tree node sending the event</param>
    /// <param name="args">The arguments for the event.</param>
    public delegate void OracleUIVNodeEventHandler(object source, OracleUIVNodeEventArgs args);

    /// <summary> Definition of a delegate to handle node renaming events. </summary>
    /// <param name="source">The tree node sending the event</param>
    /// <param name="args">The arguments for the event.</param>
    public delegate void OracleUIVNodeRenamedEventHandler(object source, OracleUIVNodeRenamedEventArgs args);

    #endregion Delegates:OracleUIVNodeEventHandlers

    #region Delegate:OracleVSGCmdEventHandler

    /// <summary> Definition of a delegate to handle vs Gui command EVENTS. </summary>
    /// <param name="sender">The vs Gui command instance sending the event</param>
    /// <param name="args">The argument for the event.</param>
    public delegate void OracleVSGCmdEventHandler(object sender, OracleVSGCmdEventArgs args);

    #endregion Delegate:OracleVSGCmdEventHandler

    #region Enum:OracleVSGCmdExecBehavior

    /// <summary> Enumeration for Gui command execution behavior. </summary>
    /// <remarks>
    /// Used to specify the exact behavior of Execute() method.
    /// </remarks>
    public enum OracleVSGCmdExecBehavior
    {
        /// <summary>
        /// Default is 0, which is what an unassigned behavior field holds. Prompt and DontPrompt
        /// must be chosen explicitly.
        /// </summary>
        Default = 0,
        Prompt = 1,
        DontPrompt = 2
    }

    #endregion
   
    #region Delegate:OracleVSGCmdExecHandler

    /// <summary> Definition of a delegate to handle gui command execution events. </summary>
    /// <remarks> 
    /// Implemented to combine the functionality of pre-execution and
    /// post-execution event EVENTS.
    /// 
    ///		Pre-eecution events are fired when gui comand instance is about to 
    ///		call internal procs for execution and 
    ///		
    ///		Post-execution events are fired after the execution of internal
    ///		procedures has returned.
    /// </remarks>
    /// <param name="sender">The vs Gui command instance sending the event</param>
    /// <param name="args">The arguments for the event.</param>
    public delegate void OracleVSGCmdExecHandler(object sender, OracleVSGCmdExecArgs args);

    #endregion Delegate:OracleVSGCmdExecHandler

    #region Delegate:OracleVSGStatusBarEventHandler

    /// <summary> Definition of a delegate to handle VSGStatusBar events. </summary>
    /// <param name="o">The status bar instance sending the event.</param>
    /// <param name="args">The argument for the events (currently not used).</param>
    public delegate void OracleVSGStatusBarEventHandler(object o, System.EventArgs args);

    #endregion Delegate:OracleVSGStatusBarEventHandler

    #region Enum:OracleVSPLSCompileType
    ///<summary>Represents the types of compilation. Used by the compile methods in VSIDEConnection.</summary>
    public enum OracleVSPLSCompileType : byte { Compile, CompileDebug }; 
    #endregion

    #region Enum:QueryExecuteMode
    /// <summary>Represents the mode of execution of the query.</summary>
    /// <remarks>According to the mode the execution is handled differently.
    /// Default - Just executes the query and returns.
    /// ExplainPlan - Gets the query plan from the server and shows it in the result window.
    /// TuneSQL - Executes tuning advisor on the query and shows the result in the advisor window.
    /// </remarks>
    internal enum QueryExecuteMode : int
    {
        /// <summary>
        /// None is 0 and is the value of an unassigned field. The execution modes start at Query,
        /// which is 1.
        /// </summary>
        None = 0,
        Query,
        ExplainPlan,
        TuneSQL,
    };
    #endregion

    #region Enum:QueryOutputMode
    /// <summary>Enumeration of the available output modes.</summary>
    /// <remarks>When the output mode is changed, the OutputWindow output is
    /// formatted according to the specified mode.</remarks>
    internal enum QueryOutputMode : int
    {
        /// <summary>
        /// Values are explicit, so these three keep their numbers even if the members are
        /// reordered.
        /// </summary>
        Text = 0,
        Grid = 1,
        File = 2,
    };
    #endregion

    #region Enum:QueryStates
    /// <summary>Enumeration of the available states of the `Server Response` window.</summary>
    /// <remarks>Each state change is accompanied by a UIUpdate of the toolbar and menus.</remarks>
    internal enum QueryStates : int
    {
        /// <summary>
        /// Ready is 0, so a new state field reads as Ready.
        /// </summary>
        Ready = 0,
        Executing = 1,
        Cancelling = 2,
        Retrieving = 3,
    };
    #endregion
    #region Delegate:QueryExecutionCompletedEventHandler
    /// <summary>
    /// Handlers receive no sender and no arguments. A handler attached to several sources cannot
    /// tell which one raised the event.
    /// </summary>
    internal delegate void QueryExecutionCompletedEventHandler();
    #endregion

    #region Delegates:QueryOutputProviderEventHandlers

    #region Delegate:OracleUILQueryStateEventHandler

    /// <summary> Definition of a delegate to handle query output state events. </summary>
    /// <param name="sender">The QueryOutputProvider instance sending the event.</param>
    /// <param name="args">The arguments for the event.</param>
    internal delegate void OracleUILQueryStateEventHandler(object sender, OracleUILQueryStateEventArgs args);

    #endregion Delegate:OracleUILQueryStateEventHandler

    #region Delegate:OracleUILQueryResultEventHandler

    /// <summary> Definition of a delegate to handle query resultset events. </summary>
    /// <param name="sender">The QueryOutputProvider instance sending the event.</param>
    /// <param name="args">The arguments for the event.</param>
    internal delegate void OracleUILQueryResultEventHandler(object sender, OracleUILQueryResultEventArgs args);

    #endregion Delegate:OracleUILQueryResultEventHandler

    #endregion Delegates:QueryOutputProviderEventHandlers

    #region Enum:QueueDesignerTabPage

    /// <summary> Enumeration of the tab pages of the queue designer. </summary>
    public enum QueueDesignerTabPage
    {
        QueueOptionTabPage = 0,
        QueueTableTabPage,
        QueueSubscriberTabPage,
        QueuePropagationTabPage,
    }

    #endregion Enum:QueueDesignerTabPage
   
	#region Enum:UpgradeType

	/// <summary>Provides definitions of the available upgrade types.<para />
	/// VERSIONUPGRADE			- if solution require upgrade because 
	///							the Project requires an upgrade because it is an older version and is only using managed client code.
	///							it means that project file(csproj) requires upgrade.
	/// UNMANAGEDTOMANAGEDUPGRADE	- if solution requires upgrade beacuse it uses an unmanaged codecode. In this case we need
	///							to change the unmanaged code that changes the setup.
	/// VERSIONANDMANAGEDCODE		- if solution requires upgrade beacuse it is a version 2007 or 2008 with Managed code.
	///							the Project requires an upgrade because it is an older version 
	///							and is only using managed client code.
	/// NONE					- if solution does not require any upgrade.
	/// </summary>
	internal enum UpgradeType
	{
		/// <summary>Project version upgrade only,no code changes needed - managed code.</summary>
		VERSIONUPGRADE,
		/// <summary>Project version upgrade not possible because of unmanaged code changes.</summary>
		UNMANAGEDTOMANAGEDUPGRADE,
		/// <summary>Old project version upgrade possible with managed client code changes.</summary>
		VERSIONANDMANAGEDCODE,
		/// <summary>No code changes required.</summary>
		NONE
	}
	#endregion Enum:UpgradeType

    #region Enum:OracleVSTraceMsgType

    /// <summary> Enumeration for the MELTALIN.NET trace message types. </summary>
    internal enum OracleVSTraceMsgType
    {
        /// <summary> No type. </summary>
        NONE,
        /// <summary> Error Message. </summary>
        ERROR,
        /// <summary> Exception. </summary>
        EXCEPTION,
        /// <summary> Information Message. </summary>
        INFO,
        /// <summary> Method Entry message. </summary>
        METHOD_ENTRY,
        /// <summary> Method Exit message. </summary>
        METHOD_EXIT,
        /// <summary> Warning Message. </summary>
        WARNING
    };
    #endregion Enum:OracleVSTraceMsgType

    /// <summary> Enumeration of Db Project node types. </summary>
    internal enum OracleVsDBProjNodeIconIdx
    {
        /// <summary>
        /// Unknown is -1 so that Project stays 0. The rest follow implicitly, from Folder 1 to
        /// MissingFile 6. Check for -1 before using a value as a zero-based index.
        /// </summary>
        NODEICONIDX_UNKNOWN = -1,
        NODEICONIDX_PROJECT = 0,
        NODEICONIDX_FOLDER,
        NODEICONIDX_SCRIPT,
        NODEICONIDX_DBREFS,
        NODEICONIDX_DEFAULTDBREF,
        NODEICONIDX_DBREF,
        NODEICONIDX_MISSINGFILE
    }

    #region Enum: OracleVsExecuteType
    /// <summary> Enumeration of execute types. </summary>
    public enum OracleVsExecuteType
    {
        /// <summary>
        /// The undefined member is first and so 0, the value of an unassigned field.
        /// </summary>
        EXECUTE_TYPE_UNDEFINED,
        EXECUTE_TYPE_FILE,
        EXECUTE_TYPE_STMT
    }
    #endregion

    #region Enum: OracleVsInputSource
    /// <summary> Enumeration of input sources. </summary>
    internal enum OracleVsInputSource
    {
        INPUTSOURCE_UNDEFINED,
        RunSQLPlus_Dialog,
        Parameterprompt_Dialog,
    }
    #endregion

    #region Enum: OracleVsOutputTarget
    /// <summary> Enumeration of output targets. </summary>
    internal enum OracleVsOutputTarget
    {
        OUTPUTTARGET_UNDEFINED,
        OracleOutputPane_OutputWindow,
        OracleOutputPane_QueryWindow
    }
    #endregion

    /// <summary> Enumeration of project types. </summary>
    public enum OracleVsProjType
    {
        UNKNOWNPROJECT = 0,
        CSPROJECT,
        VBPROJECT,
        VCPROJECT
    }

    /// <summary> Enumeration of debug modes. </summary>
    internal enum OracleVSGDebugMode
    {
        /// <summary>
        /// Error is 0, so an unassigned debug mode reads as Error, not as a runnable mode.
        /// </summary>
        Error = 0, 
        Direct, 
        Application, 
        ExternalApplication,
        Direct_RunDebug
    }

    /// <summary> Enumeration of direct debug modes. </summary>
    internal enum OracleVSGDirectDebugMode
    {
        StepInto = 0,
        RunDebug
    }

    /// <summary> Enumeration of debug types. </summary>
    /// <remarks>Similar to OracleDebugType on the server.</remarks>
    internal enum OracleVSGDebugType : int
    {
        /// <summary>
        /// NonPLType is -1 so that BuiltinType stays 0. The rest follow implicitly, from
        /// ProcedureType 1 to TypeBodyType 8. Reordering members changes these integers.
        /// </summary>
        NonPLType = -1,
        BuiltinType = 0,
        ProcedureType,
        FunctionType,
        PackageType,
        PackageBodyType,
        TriggerType,
        BlockType,
        TypeType,
        TypeBodyType,
    }

    #region Struct: ParamListChars

    /// <summary> Characters used to delimit a parameter list. </summary>
    public struct ParamListChars
    {
        /// <summary>
        /// These are compile-time constants, and a public const is copied into every assembly that
        /// uses it. A changed value reaches those assemblies only after they are rebuilt. Joined as
        /// "(" + "a" + "," + "b" + ")", they give "(a,b)".
        /// </summary>
        public const string PARAMLIST_START = "(";
        public const string PARAMLIST_END = ")";
        public const string PARAMLIST_NEXT = ",";
    }
    #endregion Struct: ParamListChars

    /// <summary>
    /// As a struct, Position is copied on assignment and when passed by value. Changing a field of
    /// a copy leaves the original unchanged. A default instance has all three fields at 0.
    /// </summary>
    internal struct Position
    {
        public int count;
        public int startId;
        public int endId;
    }

    #region Implement Enumeration: __DSREFTYPE

    /// <summary> Flags describing the kind of a data source reference. </summary>
    [System.Flags]
    public enum __DSREFTYPE : uint
    {
        /// <summary>
        /// Zero cannot be tested as a flag: value &amp; DSREFTYPE_NULL is always 0 and
        /// HasFlag(DSREFTYPE_NULL) is always true. Check for it with equality.
        /// </summary>
        DSREFTYPE_NULL = 0x00000000,
        DSREFTYPE_COLLECTION = 0x00000001,
        DSREFTYPE_MULTIPLE = 0x00000002,
        DSREFTYPE_MIXED = 0x00000004,
        DSREFTYPE_DATASOURCEROOT = 0x00000010,
        DSREFTYPE_FIELD = 0x00000100,
        DSREFTYPE_TABLE = 0x00000200,
        DSREFTYPE_QUERY = 0x00000400,
        DSREFTYPE_DATABASE = 0x00000800,
        DSREFTYPE_TRIGGER = 0x00001000,
        DSREFTYPE_STOREDPROCEDURE = 0x00002000,
        DSREFTYPE_EXTENDED = 0x00004000,
        DSREFTYPE_SCHEMADIAGRAM = 0x00008000,
        DSREFTYPE_VIEW = 0x00100000,
        DSREFTYPE_SYNONYM = 0x00800000,
        DSREFTYPE_FUNCTION = 0x01000000,
        DSREFTYPE_PACKAGE = 0x02000000,
        DSREFTYPE_PACKAGEBODY = 0x04000000,
        DSREFTYPE_RELATIONSHIP = 0x08000000,
        DSREFTYPE_INDEX = 0x10000000,
        DSREFTYPE_USERDEFINEDTYPE = 0x20000000,
        DSREFTYPE_VIEWTRIGGER = 0x40000000,
        /// <summary>
        /// 0x80000000 is above int.MaxValue, which is why the base type is uint. With an int base
        /// this member would not compile without an unchecked cast.
        /// </summary>
        DSREFTYPE_VIEWINDEX = 0x80000000,
        /// <summary>
        /// This bit is listed out of numeric order. Only 0x00000008, 0x00000040 and 0x00000080 are
        /// held by no member, so a new flag must take one of those.
        /// </summary>
        DSREFTYPE_ORACLE_SPECIFIC_OBJECTS = 0x00000020,
        /// <summary>
        /// The HAS* bits share the word with the kind bits, so one value may hold both. For
        /// example, DSREFTYPE_TABLE | DSREFTYPE_HASNAME is 0x00040200. Test a kind with a bitwise
        /// AND, not with equality.
        /// </summary>
        DSREFTYPE_HASFIRSTCHILD = 0x00010000,
        DSREFTYPE_HASNEXTSIBLING = 0x00020000,
        DSREFTYPE_HASNAME = 0x00040000,
        DSREFTYPE_HASMONIKER = 0x00080000,
        DSREFTYPE_HASOWNER = 0x00200000,
        DSREFTYPE_HASPROP = 0x00400000,
    }

    /// <summary>
    /// The constants are copied into each use at compile time. SQLFILEEXTENSION has no leading dot,
    /// so "script" + "." + SQLFILEEXTENSION gives "script.sql".
    /// </summary>
    internal static class StringConstants
	{
		/// <summary>Prefix for previous SQL</summary>
		public const string PREVSQLSYMBOL = ">>";
		/// <summary>package method node tooltip</summary>
		public const string PACKAGEMETHODTOOLTIP = "PACKAGE METHOD";
		/// <summary>Object attibute node tooltip</summary>
		public const string OBJECTATTRIBUTETOOLTIP = "OBJECT ATTRIBUTE";
		/// <summary>Object method node tooltip</summary>
		public const string OBJECTMETHODTOOLTIP = "OBJECT METHOD";
		/// <summary>The SQL file extension ( without th lead `.`)</summary>
		public const string SQLFILEEXTENSION = "sql";
	}
    #endregion

}//namespace Oracle.VsDevTools 
