/*
 * Models schema-compare differences as a tree. The base class carries the difference type
 * (initially NotCompared), the propagation setting (initially Propagate), left and right operands,
 * a property descriptor and a parent link. Property differences are leaves whose Children getter
 * returns null and whose setter throws. Composite differences, such as field differences, keep a
 * child list and point each child's Parent at themselves when the list is assigned.
 */
using System;
using System.Collections.Generic;


namespace Oracle.VsDevTools.SchemaCompare
{
    internal abstract class OracleScBaseDifference : IOracleScBaseDifference, IOracleScParentEntity, IOracleScChildEntity
    {
        #region Constructors

        // Constructors
        public OracleScBaseDifference()
        {
        }

        #endregion

        public abstract OracleScObjectDifferenceType ObjectDifferenceType { get; }


        #region Properties

        public OracleScDifferenceType Type
        {
            get { return m_vType; }
            set { m_vType = value; }
        }
        public OracleScDifferencePropagationType Propagation
        {
            get { return m_vPropagation; }
            set { m_vPropagation = value; }
        }

        public IOracleScObject LeftOperand
        {
            get { return m_vLeftOperand; }
            set { m_vLeftOperand = value; }
        }
        public IOracleScObject RightOperand
        {
            get { return m_vRightOperand; }
            set { m_vRightOperand = value; }
        }
        /// <summary>
        /// Leaf differences report null here, so callers must check for null before walking
        /// children. LoadFromDiff in the DB link builder does this.
        /// </summary>
        public virtual List<IOracleScBaseDifference> Children
        {
            get { return null; }
            set
            {
                throw new NotSupportedException("Setting Children property is not allowed on this type");
            }
        }
        public IOracleScObjectGenericPropertyDescriptor PropertyDescriptor
        {
            get { return m_vPropertyDescriptor; }
            set { m_vPropertyDescriptor = value; }
        }
        /// <summary>
        /// For children of a composite difference, this is filled in by the composite's Children
        /// setter.
        /// </summary>
        public IOracleScParentEntity Parent
        {
            get { return m_vParent; }
            set { m_vParent = value; }
        }

        #endregion

        #region Fields

        protected OracleScDifferenceType m_vType = OracleScDifferenceType.NotCompared;

        protected OracleScDifferencePropagationType m_vPropagation = OracleScDifferencePropagationType.Propagate;

        protected IOracleScObject m_vLeftOperand = null;
        protected IOracleScObject m_vRightOperand = null;
        protected IOracleScObjectGenericPropertyDescriptor m_vPropertyDescriptor = null;

        protected IOracleScParentEntity m_vParent = null;

        #endregion
    }

    internal class OracleScObjectPropertyDifference : OracleScBaseDifference
    {
        #region Public methods

        public override OracleScObjectDifferenceType ObjectDifferenceType
        {
            get
            {
                return OracleScObjectDifferenceType.Value;
            }
        }

        #endregion
    }

    internal abstract class OracleScCompositeDifference : OracleScBaseDifference
    {
        protected List<IOracleScBaseDifference> m_vChildren = null;

        #region Properties

        public override List<IOracleScBaseDifference> Children
        {
            get { return m_vChildren; }
            // Assigning the list that is already held does nothing. A new list must be non-null
            // because the loop walks it. Items added to the list afterwards do not get their
            // Parent set.
            set
            {
                if (m_vChildren != value)
                {
                    m_vChildren = value;
                    foreach (IOracleScBaseDifference difference in m_vChildren)
                    {
                        difference.Parent = this;
                    }
                }
            }
        }
        #endregion
    }
    internal class OracleScObjectFieldDifference : OracleScCompositeDifference
    {
        #region Public methods

        public override OracleScObjectDifferenceType ObjectDifferenceType
        {
            get
            {
                return OracleScObjectDifferenceType.Field;
            }
        }

        #endregion
    }
}
