/*
 * A property descriptor whose value is a single nested object rather than a collection. It passes
 * the name, kind, getter, setter, flags, state flags and priority to the typed base, always
 * reports its Type as Field, and records which object type the field holds so callers can read it
 * through FieldObjectType.
 */
using System;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Abstracts the generic property descriptor to a field object.
    /// </summary>
    internal class OracleScFieldPropertyDescriptor : OracleScObjectTypedPropertyDescriptor<IOracleScObject>, IOracleScObjectFieldPropertyDescriptor
    {
        #region fields

        // Type of the object this property descriptor describes.
        protected OracleScObjectType m_vFieldObjectType;

        #endregion fields

        #region public properties

        public OracleScObjectType FieldObjectType
        {
            get { return m_vFieldObjectType; }
        }

        public override OracleScPropertyDescriptorType Type
        {
            get { return OracleScPropertyDescriptorType.Field; }
        }

        #endregion public properties

        #region constructors

        public OracleScFieldPropertyDescriptor(
            string name,
            OracleScPropertyDescriptorKind kind,
            OracleScObjectType fieldObjectType,
            GetTypedPropertyValueDelegate<IOracleScObject> getDel,
            SetTypedPropertyValueDelegate<IOracleScObject> setDel,
            UInt32 flags,
            UInt32 stateFlags,
            Int32 priority)
            : base(
            name,
            kind,
            getDel,
            setDel,
            null,
            flags,
            stateFlags,
            priority)
        {
            // Stored only here; nothing in this class changes it after construction, though
            // subclasses can, since the field is protected.
            m_vFieldObjectType = fieldObjectType;
        }
        /// <summary>
        /// Shorter overload that forwards every argument and fixes the priority at 0.
        /// </summary>
        public OracleScFieldPropertyDescriptor(
            string name,
            OracleScPropertyDescriptorKind kind,
            OracleScObjectType fieldObjectType,
            GetTypedPropertyValueDelegate<IOracleScObject> getDel,
            SetTypedPropertyValueDelegate<IOracleScObject> setDel,
            UInt32 flags,
            UInt32 stateFlags)
            : this(name, kind, fieldObjectType, getDel, setDel, flags, stateFlags, 0)
        {
        }
        #endregion constructors
    } // class OracleScFieldPropertyDescriptor
} // Oracle.VsDevTools.SchemaCompare
