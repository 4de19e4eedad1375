namespace Oracle.VsDevTools
{
    // The JDWP constants the debugger code uses. Their values are the ones the Java Debug Wire
    // Protocol fixes; JDWPTypeEnum is this debugger's own kind of a PL/SQL or reference type.

    /// <summary>Kind of a reference type (JDWP TypeTag).</summary>
    internal enum JDWPTypeTag : byte
    {
        CLASS = 1,
        INTERFACE = 2,
        ARRAY = 3
    }

    /// <summary>Status bits of a reference type (JDWP ClassStatus).</summary>
    internal enum JDWPClassStatus : int
    {
        VERIFIED = 1,
        PREPARED = 2,
        INITIALIZED = 4,
        CLASS_STATUS_ERROR = 8
    }

    /// <summary>Event kinds (JDWP EventKind).</summary>
    internal enum JDWPEventKind : byte
    {
        SINGLE_STEP = 1,
        BREAKPOINT = 2,
        FRMAE_POP = 3,
        EXCEPTION = 4,
        USER_DEFINED = 5,
        THREAD_START = 6,
        THREAD_END = 7,
        CLASS_PREPARE = 8,
        CLASS_UNLOAD = 9,
        CLASS_LOAD = 10,
        FIELD_ACCESS = 20,
        FIELD_MODIFICATION = 21,
        EXCEPTION_CATCH = 30,
        METHOD_ENTRY = 40,
        METHOD_EXIT = 41,
        VM_INIT = 90,
        VM_DEATH = 99,
        VM_DISCONNECTED = 100
    }

    /// <summary>Which threads an event suspends (JDWP SuspendPolicy).</summary>
    internal enum JDWPSuspendPolicy : byte
    {
        NONE = 0,
        EVENT_THREAD = 1,
        ALL = 2
    }

    /// <summary>Tag byte in front of a value (JDWP Tag).</summary>
    internal enum JDWPTag : byte
    {
        ARRAY = 91,         // '['
        BYTE = 66,          // 'B'
        CHAR = 67,          // 'C'
        OBJECT = 76,        // 'L'
        FLOAT = 70,         // 'F'
        DOUBLE = 68,        // 'D'
        INT = 73,           // 'I'
        LONG = 74,          // 'J'
        SHORT = 83,         // 'S'
        VOID = 86,          // 'V'
        BOOLEAN = 90,       // 'Z'
        STRING = 115,       // 's'
        THREAD = 116,       // 't'
        THREAD_GROUP = 103, // 'g'
        CLASS_LOADER = 108, // 'l'
        CLASS_OBJECT = 99   // 'c'
    }

    /// <summary>Thread status (JDWP ThreadStatus).</summary>
    internal enum JDWPThreadStatus : int
    {
        ZOMBIE = 0,
        RUNNING = 1,
        SLEEPING = 2,
        MONITOR = 3,
        WAIT = 4
    }

    /// <summary>
    /// The kind of a type as the debugger handles it: the built-in PL/SQL types (from their
    /// "L$Oracle/Builtin/..." signatures), user-defined types and plain references. None is 0,
    /// so default(JDWPTypeEnum) means no kind.
    /// </summary>
    internal enum JDWPTypeEnum
    {
        NONE = 0,
        REFERENCE,
        INSTANCE,
        OBJREFTYPE,
        INTEGERTYPE,
        OPAQUETYPE,
        USERDEFINEDTYPE,
        NUMBER,
        PLSINTEGER,
        BINARY_FLOAT,
        BINARY_DOUBLE,
        BOOLEAN,
        FLOAT,
        DATE,
        CHAR,
        NCHAR,
        VARCHAR2,
        NVARCHAR2,
        MLSLABEL,
        RAW,
        ROWID,
        UROWID,
        LONG,
        LONGRAW,
        BLOB,
        CLOB,
        NCLOB,
        BFILE,
        TIMESTAMP,
        TIMESTAMPTZ,
        TIMESTAMPLTZ,
        INTERVALYM,
        INTERVALDS
    }

    /// <summary>
    /// Sizes and capabilities the target reports (VirtualMachine IDSizes, Version, Capabilities).
    /// </summary>
    internal class JDWPVirtualMachineProps
    {
        internal int FieldIDSize;
        internal int MethodIDSize;
        internal int ObjectIDSize;
        internal int RefTypIDSize;
        internal int FrameIDSize;

        internal string Description;
        internal string Version;
        internal string Name;

        internal bool CanWatchFieldModification;
        internal bool CanWatchFieldAccess;
        internal bool CanGetBytecodes;
        internal bool CanGetSyntheticAttribute;
        internal bool CanGetOwnedMonitorInfo;
        internal bool CanGetCurrentContendedMonitor;
        internal bool CanGetMonitorInfo;
    }

    internal partial class JDWPCommand
    {
        /// <summary>
        /// Command set numbers (JDWP). ORACLEEXTENSION is the database's own set, in the range JDWP
        /// leaves to vendors; its commands are in PLSExtensionCmdSet.
        /// </summary>
        internal static class CommandSet
        {
            internal const byte VIRTUALMACHINE = 1;
            internal const byte REFERENCETYPE = 2;
            internal const byte METHOD = 6;
            internal const byte OBJECTREFERENCE = 9;
            internal const byte STRINGREFERENCE = 10;
            internal const byte THREADREFERENCE = 11;
            internal const byte ARRAYREFERENCE = 13;
            internal const byte EVENTREQUEST = 15;
            internal const byte STACKFRAME = 16;
            internal const byte ORACLEEXTENSION = 128;
        }
    }

    // Command numbers of the sets neither OracleCommonTypes nor the other command-set files has a class for, in the same form.

    internal static class ObjRefCmdSet {
        internal const byte REFERENCETYPE = 1;
        internal const byte GETVALUES = 2;
        internal const byte SETVALUES = 3;
    }

    internal static class MethodCmdSet {
        internal const byte LINETABLE = 1;
        internal const byte VARIABLETABLE = 2;
    }


}
