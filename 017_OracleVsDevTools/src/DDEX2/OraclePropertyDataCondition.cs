using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX2
{
    //this serializable condition class is used in an array as part of the serializeable representation
    //of OracleConnectionData

    //Class: OraclePropertyDataCondition
    //Description: OraclePropertyDataCondition
    internal class OraclePropertyDataCondition: OracleCategoryFilterCondition
    {
        /// <summary>
        /// When set, the condition reads and writes through this object instead of keeping its own
        /// copy of the value.
        /// </summary>
        protected object m_vComponent   =   null;

        //property: Value
        //Description: The value which is either assigned by designer or parsed from Xml.
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override object Value
        {
            get 
            {
                // Reading refreshes the cached value from the bound object each time, so outside
                // changes to that object show up here.
                if (m_vComponent != null)
                {
                    m_vValue = m_vProperty.GetValue(m_vComponent);
                }
                return m_vValue;
            }
            set 
            {
                // This is a reference comparison on object, so boxed value types are always
                // treated as changed.
                if (m_vValue != value)
                {
                    m_vValue = value;
                    if (m_vComponent != null)
                    {
                        m_vProperty.SetValue(m_vComponent, value);
                    }
                    // Clearing the cached text forces the displayed condition to be rebuilt from
                    // the new value.
                    m_vConditionString = null;
                }
            }
        }

        //Constructor: OraclePropertyDataCondition
        //Description: OraclePropertyDataCondition
        public OraclePropertyDataCondition()
        {
        }

        //Constructor: OraclePropertyDataCondition
        //Description: OraclePropertyDataCondition
        public OraclePropertyDataCondition(PropertyDescriptor property, int condition, object component)
            : base(property, condition, null)
        {
            m_vComponent = component;
        }

        //Function: GetConditionOperatorType
        //Description: Return OracleOperatorType
        public override Type GetConditionOperatorType()
        {
            // Bound data conditions offer their own operator set instead of the general filter
            // operators.
            return typeof(OraclePropertyDataConditionOperators);
        }
    }
}
