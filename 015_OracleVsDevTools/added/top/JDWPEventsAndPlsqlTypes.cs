using System;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Event raised when a method is entered.
    /// </summary>
    internal class JDWPMethodEntryEvent : JDWPLocatableEvent
    {
        internal JDWPMethodEntryEvent(JDWPVirtualMachine virtualMachine)
            : base(virtualMachine, JDWPEventKind.METHOD_ENTRY)
        {
        }
    }

    /// <summary>
    /// Event raised when a method is left.
    /// </summary>
    internal class JDWPMethodExitEvent : JDWPLocatableEvent
    {
        internal JDWPMethodExitEvent(JDWPVirtualMachine virtualMachine)
            : base(virtualMachine, JDWPEventKind.METHOD_EXIT)
        {
        }
    }

    /// <summary>
    /// VM disconnection carries only the request ID, so the base parsing is enough.
    /// </summary>
    internal class JDWPVMDisconnectedEvent : JDWPEvent
    {
        internal JDWPVMDisconnectedEvent(JDWPVirtualMachine virtualMachine)
            : base(virtualMachine, JDWPEventKind.VM_DISCONNECTED) { }
    }

    /// <summary>
    /// This class represents a RAW type in the target VM; its values carry their maximum length in
    /// the "_maxLength" field.
    /// </summary>
    internal class JDWPPlsqlRawType : JDWPPlsqlType
    {
        private JDWPField m_maxLengthField;

        internal JDWPField MaxLengthField
        {
            get { return m_maxLengthField; }
        }

        private JDWPPlsqlRawType(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status)
            : base(virtualMachine, typeTag, id, "L$Oracle/Builtin/RAW;", status, JDWPTypeEnum.RAW)
        {
        }

        internal static bool Create(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status, out JDWPPlsqlRawType type)
        {
            type = new JDWPPlsqlRawType(virtualMachine, typeTag, id, status);
            return type.Initialize();
        }

        protected override bool InitializeType()
        {
            bool bRetVal = false;

            if (base.InitializeType())
            {
                foreach (JDWPField field in m_lstFields)
                {
                    if (field.Name.Equals("_maxLength", StringComparison.OrdinalIgnoreCase))
                    {
                        m_maxLengthField = field;
                        bRetVal = true;
                        break;
                    }
                }
            }

            return bRetVal;
        }
    }

    /// <summary>
    /// This class represents a BFILE type in the target VM.
    /// </summary>
    internal class JDWPPlsqlBFileType : JDWPPlsqlLobType
    {
        private JDWPPlsqlBFileType(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status) :
            base(virtualMachine, typeTag, id, "L$Oracle/Builtin/BFILE;", status, JDWPTypeEnum.BFILE)
        {}

        internal static bool Create(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status, out JDWPPlsqlBFileType type)
        {
            type = new JDWPPlsqlBFileType(virtualMachine, typeTag, id, status);
            return type.Initialize();
        }
    }
}
