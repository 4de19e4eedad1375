/*
 * Immutable carriers for event request modifiers: JDWPEventModifier pairs a modifier kind with an
 * untyped value, and the three info classes are typed payloads for exception, field and step
 * filters. Every field is set once in a constructor and is exposed only through getters.
 * JDWPEventRequestManager builds these payloads and attaches them to requests under the matching
 * kind.
 */
namespace Oracle.VsDevTools
{
    internal class JDWPEventModifier
    {
        private EvtModifierKind m_modifierKind;
        /// <summary>
        /// Its runtime type follows the kind. The manager stores a JDWPStepModifierInfo for Step, a
        /// JDWPLocation for LocationOnly, a JDWPExceptionModifierInfo for ExceptionOnly and a
        /// JDWPFieldModifierInfo for FieldOnly, and HasClassPrepareRequestForBP casts ClassMatch
        /// values to string, so readers must cast by kind.
        /// </summary>
        private object m_modifierValue;

        internal EvtModifierKind ModifierKind
        {
            get { return m_modifierKind; }
        }

        internal object ModifierValue
        {
            get { return m_modifierValue; }
        }

        internal JDWPEventModifier(EvtModifierKind modifierKind, object modifierValue)
        {
            m_modifierKind = modifierKind;
            m_modifierValue = modifierValue;
        }
    }

    internal class JDWPExceptionModifierInfo
    {
        /// <summary>
        /// Arrays are kept by reference and not copied, so a caller that later changes its array
        /// changes this ID too.
        /// </summary>
        private byte[] m_exceptionTypeID;
        private bool m_notifyCaught;
        private bool m_notifyUncaught;

        internal byte[] ExceptionTypeID
        {
            get { return m_exceptionTypeID; }
        }

        internal bool NotifyCaught
        {
            get { return m_notifyCaught; }
        }

        internal bool NotifyUncaught
        {
            get { return m_notifyUncaught; }
        }

        internal JDWPExceptionModifierInfo(byte[] exceptionTypeID, bool notifyCaught, bool notifyUncaught)
        {
            m_exceptionTypeID = exceptionTypeID;
            m_notifyCaught = notifyCaught;
            m_notifyUncaught = notifyUncaught;
        }
    }

    internal class JDWPFieldModifierInfo
    {
        private byte[] m_fieldID;
        private byte[] m_refTypeID;

        internal byte[] FieldID
        {
            get { return m_fieldID; }
        }

        internal byte[] RefTypeID
        {
            get { return m_refTypeID; }
        }

        internal JDWPFieldModifierInfo(byte[] fieldID, byte[] refTypeID)
        {
            m_fieldID = fieldID;
            m_refTypeID = refTypeID;
        }
    }

    internal class JDWPStepModifierInfo
    {
        private byte[] m_threadID;
        private int m_size;
        private int m_depth;

        internal byte[] ThreadID
        {
            get { return m_threadID; }
        }

        internal int Size
        {
            get { return m_size; }
        }

        internal int Depth
        {
            get { return m_depth; }
        }

        internal JDWPStepModifierInfo(byte[] threadID, int size, int depth)
        {
            m_threadID = threadID;
            m_size = size;
            m_depth = depth;
        }
    }
}
