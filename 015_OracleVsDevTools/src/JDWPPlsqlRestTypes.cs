/*
 * Describes built-in PL/SQL types as the debugger sees them: the LOB types (CLOB, NCLOB), LONG and
 * FLOAT. Each concrete type fixes its signature and type enum in a private constructor. It is
 * built only through a static Create, which runs Initialize and returns that result, handing back
 * the new object even when initialization fails. After the base type has loaded its field list,
 * InitializeType finds helper fields by case-insensitive name and keeps them in properties.
 */
namespace Oracle.VsDevTools
{
    #region Imports

    using System;

    #endregion Imports

    /// <summary>
    /// Shared base for the LOB types, holding five named fields of a LOB object.
    /// </summary>
    internal abstract class JDWPPlsqlLobType : JDWPPlsqlType
    {
        #region Member Variables

        private JDWPField m_isOpenField;
        private JDWPField m_isTempField;
        private JDWPField m_lengthField;
        private JDWPField m_chunkSizeField;
        private JDWPField m_existsField;

        #endregion Member Variables

        #region Properties

        internal JDWPField IsOpenField
        {
            get { return m_isOpenField; }
        }

        internal JDWPField IsTempField
        {
            get { return m_isTempField; }
        }

        internal JDWPField LengthField
        {
            get { return m_lengthField; }
        }

        internal JDWPField ChunkSizeField
        {
            get { return m_chunkSizeField; }
        }

        internal JDWPField ExistsField
        {
            get { return m_existsField; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Protected, so only the concrete LOB types supply the signature and type enum.
        /// </summary>
        protected JDWPPlsqlLobType(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, string plsqlSignature, JDWPClassStatus status, JDWPTypeEnum typeEnum) :
            base(virtualMachine, typeTag, id, plsqlSignature, status, typeEnum)
        {
        }

        #endregion Constructors

        #region Member Functions

        /// <summary>
        /// Scans m_lstFields matching names case-insensitively, so "_ISOPEN" also matches. A field
        /// that is absent leaves its property null, and the method reports success whatever is
        /// found, so readers of these properties must expect null. With duplicate names the last
        /// one wins, because the loop never stops early.
        /// </summary>
        protected override bool InitializeType()
        {
            if (base.InitializeType())
            {
                foreach (JDWPField jdwpField in m_lstFields)
                {
                    if (jdwpField.Name.Equals("_isOpen", StringComparison.OrdinalIgnoreCase))
                    {
                        m_isOpenField = jdwpField;
                    }
                    else if (jdwpField.Name.Equals("_isTemp", StringComparison.OrdinalIgnoreCase))
                    {
                        m_isTempField = jdwpField;
                    }
                    else if (jdwpField.Name.Equals("_length", StringComparison.OrdinalIgnoreCase))
                    {
                        m_lengthField = jdwpField;
                    }
                    else if(jdwpField.Name.Equals("_chunkSize", StringComparison.OrdinalIgnoreCase))
                    { 
                        m_chunkSizeField = jdwpField;
                    }
                    else if (jdwpField.Name.Equals("_exists", StringComparison.OrdinalIgnoreCase))
                    {
                        m_existsField = jdwpField;
                    }
                }
            }

            return true;
        }

        #endregion Member Functions
    }

    /// <summary>
    /// NCLOB variant; only its signature and type enum differ from the CLOB type.
    /// </summary>
    internal class JDWPPlsqlNClobType : JDWPPlsqlLobType
    {
        #region Constructors

        private JDWPPlsqlNClobType(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status) :
            base(virtualMachine, typeTag, id, "L$Oracle/Builtin/NCLOB;", status, JDWPTypeEnum.NCLOB)
        {
        }

        #endregion Constructors

        #region Member Functions

        internal static bool Create(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status, out JDWPPlsqlNClobType type)
        {
            // type is assigned before Initialize runs, so the caller receives the object even when
            // false is returned.
            type = new JDWPPlsqlNClobType(virtualMachine, typeTag, id, status);
            return type.Initialize();
        }

        #endregion Member Functions
    }
    /// <summary>
    /// LONG type. Unlike the LOB types, it fails to initialize unless its _maxLength field is
    /// found.
    /// </summary>
    internal class JDWPPlsqlLongType : JDWPPlsqlType
    {
        #region Member Variables

        private JDWPField m_maxLengthField;

        #endregion Member Variables

        #region Properties

        internal JDWPField MaxLengthField
        {
            get { return m_maxLengthField; }
        }

        #endregion Properties

        #region Constructors

        private JDWPPlsqlLongType(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status) :
            base(virtualMachine, typeTag, id, "L$Oracle/Builtin/LONG;", status, JDWPTypeEnum.LONG)
        {
        }

        #endregion Constructors

        #region Member Functions

        internal static bool Create(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status, out JDWPPlsqlLongType type)
        {
            type = new JDWPPlsqlLongType(virtualMachine, typeTag, id, status);
            return type.Initialize();
        }

        /// <summary>
        /// Succeeds only if base initialization succeeds and a field named _maxLength (any case)
        /// exists. The loop stops at the first match, and a false here flows out through Initialize
        /// to Create.
        /// </summary>
        protected override bool InitializeType()
        {
            bool bIsSuccessful = false;

            if (base.InitializeType())
            {
                foreach (JDWPField jdwpField in m_lstFields)
                {
                    if (jdwpField.Name.Equals("_maxLength", StringComparison.OrdinalIgnoreCase))
                    {
                        m_maxLengthField = jdwpField;
                        bIsSuccessful = true;
                        break;
                    }
                }
            }

            return bIsSuccessful;
        }
        #endregion Member Functions
    }

    /// <summary>
    /// FLOAT type, whose initialization requires a _binaryPrecision field.
    /// </summary>
    internal class JDWPPlsqlFloatType : JDWPPlsqlType
    {
        #region Member Variables

        private JDWPField m_binaryPrecisionField;

        #endregion Member Variables

        #region Properties

        internal JDWPField BinaryPrecisionField
        {
            get { return m_binaryPrecisionField; }
        }

        #endregion Properties

        #region Constructors

        private JDWPPlsqlFloatType(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status) :
            base(virtualMachine, typeTag, id, "L$Oracle/Builtin/FLOAT;", status, JDWPTypeEnum.FLOAT)
        {
        }

        #endregion Constructors

        #region Member Functions

        internal static bool Create(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status, out JDWPPlsqlFloatType type)
        {
            type = new JDWPPlsqlFloatType(virtualMachine, typeTag, id, status);
            return type.Initialize();
        }

        /// <summary>
        /// Same rule as the LONG type: false unless the base succeeds and _binaryPrecision is
        /// found, with the first match kept.
        /// </summary>
        protected override bool InitializeType()
        {
            bool bIsSuccessful = false;

            if (base.InitializeType())
            {
                foreach (JDWPField jdwpField in m_lstFields)
                {
                    if (jdwpField.Name.Equals("_binaryPrecision", StringComparison.OrdinalIgnoreCase))
                    {
                        m_binaryPrecisionField = jdwpField;
                        bIsSuccessful = true;
                        break;
                    }
                }
            }

            return bIsSuccessful;
        }

        #endregion Member Functions
    }

    /// <summary>
    /// CLOB variant of the shared LOB base.
    /// </summary>
    internal class JDWPPlsqlClobType : JDWPPlsqlLobType
    {
        #region Constructors

        private JDWPPlsqlClobType(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status) :
            base(virtualMachine, typeTag, id, "L$Oracle/Builtin/CLOB;", status, JDWPTypeEnum.CLOB)
        {
        }

        #endregion Constructors

        #region Member Functions

        internal static bool Create(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status, out JDWPPlsqlClobType type)
        {
            type = new JDWPPlsqlClobType(virtualMachine, typeTag, id, status);
            return type.Initialize();
        }

        #endregion Member Functions
    }
}
