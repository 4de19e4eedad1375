using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// This class represents a filter condition that is associated with any Property of a .NET class
    /// The condition operator used in this case is OraclePropertyDataConditionOperators
    /// </summary>
    internal class OraclePropertyDataCondition : OracleCategoryFilterCondition
    {
        #region Constructors
        public OraclePropertyDataCondition() :base()
        {
        }

        public OraclePropertyDataCondition(PropertyDescriptor property, Int32 condition, Object component)
            : base(property, condition, null)
        {
            m_vComponent = component;
        }
        #endregion // Constructors

        #region Properties

        protected Object m_vComponent = null;

        /// <summary>
        /// Returns/Sets a Condition to a Value that may represent the value of a single OraclePropertyDataProperty assigned to the current filter condition instance
        /// If the value represents more than one property then it should be cast to IEnumerable
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Object Value
        {
            get
            {
				if (m_vComponent != null)
				{
                    // With a component set, every read pulls the current property value and
                    // refreshes the stored copy.
                    m_vValue = m_vProperty.GetValue(m_vComponent);
				}
                return m_vValue;
            }
            set
            {
                // Compares by reference, so an equal but distinct boxed value still counts as a
                // change and is written to the component.
                if (m_vValue != value)
                {
                    m_vValue = value;
                    if (m_vComponent != null)
                    {
						m_vProperty.SetValue(m_vComponent, value);
                    }
                    // Clears the cached condition text so it is rebuilt from the new value.
                    m_vConditionString = null;
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns the type of the condition operator associated with this instance of OracleCategoryFilterCondition
        /// In this case its a OraclePropertyDataConditionOperators Type.
        /// </summary>
        /// <returns></returns>
        public override Type GetConditionOperatorType()
        {
            // Property-data conditions use their own operator set, unlike plain category
            // conditions.
            return typeof(OraclePropertyDataConditionOperators);
        }
        #endregion
    }
}
