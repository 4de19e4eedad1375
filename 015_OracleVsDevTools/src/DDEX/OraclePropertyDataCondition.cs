using System;
using System.ComponentModel;
using Oracle.VsDevTools;

namespace Oracle.VsDevTools.DDEX
{
    // This class is modelled after OracleCategoryFilterCondition class. Its value is kept in a property
    // of the component provided in the constructor.
    public class OraclePropertyDataCondition : OracleCategoryFilterCondition
    {
        // This field keeps the reference to the component, provided in the constructor
        protected Object m_vComponent;
        // This overrides the base class to get/set the property of the component. This is to keep this condition
        // in sync with what is persisted in the component it is associated with
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override Object Value
        {
            // With a component, the value is always reread from it, so the component wins over the
            // cached field.
            get
            {
                if (m_vComponent != null)
                    m_vValue = m_vProperty.GetValue(m_vComponent);

                return m_vValue;
            }
            set
            {
                // Reference comparison, so an equal but distinct value still writes through and
                // clears the cached string.
                if (m_vValue != value)
                {
                    m_vValue = value;
                    if (m_vComponent != null)
                        m_vProperty.SetValue(m_vComponent, value);
                    // Clearing the cached condition text forces it to be rebuilt from the new
                    // value.
                    m_vConditionString = null;
                }
            }
        }

        //
        // Default constructor
        //
        public OraclePropertyDataCondition()
        {
        }
        //
        // Constructor taking a component as parameter
        //
        public OraclePropertyDataCondition(PropertyDescriptor property, int condition, Object component)
            : base(property, condition, null)
        {
            // The base gets a null value; the real value lives in the component's property.
            m_vComponent = component;
        }

        public override Type GetConditionOperatorType()
        {
            return typeof(OraclePropertyDataConditionOperators);
        }
    }
}
