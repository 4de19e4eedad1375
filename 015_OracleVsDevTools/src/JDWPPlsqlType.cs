using System;
using System.Diagnostics.CodeAnalysis;
using Oracle.VsDevTools.DDEX;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// This class represent an abstract plsql type
    /// </summary>
    internal abstract class JDWPPlsqlType : JDWPType
    {
        /// <summary>
        /// Both fields stay null until InitializeType finds them.
        /// </summary>
        JDWPField m_valueField;
        JDWPField m_canBeNullField;

        internal JDWPField ValueField
        {
            get { return m_valueField; }
        }

        internal JDWPField CanBeNullField
        {
            get { return m_canBeNullField; }
        }

        protected JDWPPlsqlType(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, string signature, JDWPClassStatus status, JDWPTypeEnum typeEnum)
            : base(virtualMachine, typeTag, id, signature, status, typeEnum, true)
        {
        }

        /// <summary>
        /// Initialize this class. Sets the _value and _canBeNull field information.
        /// </summary>
        protected override bool InitializeType()
        {
            bool boRet = false;

            string typeName;
            // Besides loading the fields, the signature must also yield a type name.
            if (base.InitializeType() && JDWPUtils.GetTypeNameFromSignature(m_signature, out typeName))
            {
                foreach (JDWPField fld in m_lstFields)
                {
                    // Names match ignoring case, and the first field of each name wins. Because of
                    // the else-if, one field can never fill both slots.
                    if (m_valueField == null && string.Compare(fld.Name, "_value", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        m_valueField = fld;
                    }
                    else if (m_canBeNullField == null && string.Compare(fld.Name, "_canBeNull", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        m_canBeNullField = fld;
                    }

                    // Succeeds only once both fields are found. If either is missing, false is
                    // returned and Initialize retries on its next call.
                    if (m_valueField != null && m_canBeNullField != null)
                    {
                        boRet = true;
                        break;
                    }
                }
            }

            return boRet;
        }
    }

    /// <summary>
    /// This class represent a plsq VARCHAR2 type.
    /// Sample name L$Oracle/Builtin/VARCHAR2;
    /// </summary>
    internal class JDWPPlsqlVarchar2Type : JDWPPlsqlType
    {
        JDWPField m_maxLengthField;
        internal JDWPField MaxLengthField { get { return m_maxLengthField; } }

        private JDWPPlsqlVarchar2Type(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status)
            : base(virtualMachine, typeTag, id, "L$Oracle/Builtin/VARCHAR2;", status, JDWPTypeEnum.VARCHAR2)
        {
        }

        /// <summary>
        /// Factory method for this class creation.
        /// </summary>
        /// <param name="virtualMachine">The underlying virtual Machine</param>
        /// <param name="typeTag">Indicates whether this JDWP type is class/interface type.</param>
        /// <param name="id">The ID for this class type.</param>
        /// <param name="status">Indicates whether the given class type is a default PL/SQL type.</param>
        /// <param name="type">An output parameter to return the JDWPPlsqlVarchar2Type instance.</param>
        /// <returns>True if the instance is returned, false otherwise</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "virtualMachine",
            Justification = "virtualMachine object is created outside this method and is disposed outside this method.")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "id",
            Justification = "id object is created outside this method and is disposed outside this method.")]
        internal static bool Create(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status, out JDWPPlsqlVarchar2Type type)
        {
            // type is assigned even when initialization fails, so callers must check the result.
            type = new JDWPPlsqlVarchar2Type(virtualMachine, typeTag, id, status);
            return type.Initialize();
        }

        protected override bool InitializeType()
        {
            bool boRet = false;

            // The base runs first, so _value and _canBeNull are required as well; all three fields
            // must exist.
            if (base.InitializeType())
            {
                foreach (JDWPField fld in m_lstFields)
                {
                    if (fld.Name.Equals("_maxLength", StringComparison.OrdinalIgnoreCase))
                    {
                        m_maxLengthField = fld;
                        boRet = true;
                        break;
                    }
                }
            }

            return boRet;
        }
    }

    /// <summary>
    /// This class represent a plsq BOOLEAN type.
    /// Sample name L$Oracle/Builtin/BOOLEAN;
    /// </summary>
    internal class JDWPPlsqlBooleanType : JDWPPlsqlType
    {
        private JDWPPlsqlBooleanType(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status)
            : base(virtualMachine, typeTag, id, "L$Oracle/Builtin/BOOLEAN;", status, JDWPTypeEnum.BOOLEAN)
        {
        }

        /// <summary>
        /// Factory method for this class creation.
        /// </summary>
        /// <param name="virtualMachine">The underlying virtual Machine</param>
        /// <param name="typeTag">Indicates whether this JDWP type is class/interface type.</param>
        /// <param name="id">The ID for this class type.</param>
        /// <param name="status">Indicates whether the given class type is a default PL/SQL type.</param>
        /// <param name="type">An output parameter to return the JDWPPlsqlBooleanType instance.</param>
        /// <returns>True if the instance is returned, false otherwise</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "virtualMachine",
            Justification = "virtualMachine object is created outside this method and is disposed outside this method.")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "id",
            Justification = "id object is created outside this method and is disposed outside this method.")]
        internal static bool Create(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status, out JDWPPlsqlBooleanType type)
        {
            type = new JDWPPlsqlBooleanType(virtualMachine, typeTag, id, status);
            // Needs only the _value and _canBeNull fields checked by the base.
            return type.Initialize();
        }
    }
}
