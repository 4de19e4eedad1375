/*
 * Describes an object property whose value is a collection of child schema objects, recording the
 * element type and reporting its descriptor type as Collection. Reads go through the supplied get
 * delegate; writes go to SetCollectionValue, whose body is empty, so setting the value through the
 * descriptor leaves the object unchanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Data.Common;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// A collection property descriptor.
    /// </summary>
    internal class OracleScCollectionPropertyDescriptor
        :
            OracleScObjectTypedPropertyDescriptor<IOracleScObjectsCollection>,
            IOracleScObjectCollectionPropertyDescriptor
    {
        #region Constructors
        /// <summary>
        /// Passes null as the default value and takes the priority as the last argument; the
        /// element type is kept for ElementObjectType.
        /// </summary>
        public OracleScCollectionPropertyDescriptor(string name, OracleScPropertyDescriptorKind kind, OracleScObjectType elementObjectType, GetTypedPropertyValueDelegate<IOracleScObjectsCollection> getDel, uint flags, uint stateFlags, int priority)
            : base(name, kind, getDel, new SetTypedPropertyValueDelegate<IOracleScObjectsCollection>(SetCollectionValue),  null, flags, stateFlags, priority)
        {
            m_vElementObjectType = elementObjectType;
        }

        /// <summary>
        /// Same as the full constructor with priority 0.
        /// </summary>
        public OracleScCollectionPropertyDescriptor(string name, OracleScPropertyDescriptorKind kind, OracleScObjectType elementObjectType, GetTypedPropertyValueDelegate<IOracleScObjectsCollection> getDel, uint flags, uint stateFlags) 
            : this(name, kind, elementObjectType, getDel, flags, stateFlags, 0)
        {
        }
        #endregion

        #region Overriden public properties

        public override OracleScPropertyDescriptorType Type
        {
            get { return (OracleScPropertyDescriptorType.Collection); }
        }
        #endregion

        #region Protected static methods

        protected static void SetCollectionValue(IOracleScObject o, IOracleScObjectsCollection value)
        {
        }
        #endregion

        #region Public properties

        public OracleScObjectType ElementObjectType
        {
            get { return (m_vElementObjectType); }   
        }
        #endregion

        #region Static

        /// <summary>
        /// One shared empty read-only collection, so callers cannot add to it.
        /// </summary>
        public static ReadOnlyCollection<IOracleScObject> s_vDefaultObjectCollectionValue = new ReadOnlyCollection<IOracleScObject>(new List<IOracleScObject>());

        #endregion

        #region Data members

        protected OracleScObjectType m_vElementObjectType;

        #endregion
    }
}
