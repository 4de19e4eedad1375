/*
 * Field attribute that records an OracleFilterConditionOperatorType. The parameterless constructor
 * leaves Type at that enum's zero value until a named argument sets it.
 */
using System;

namespace Oracle.VsDevTools.DDEX2
{
    //Class: OracleFilterConditionOperatorTypeAttribute
    //Description: OracleFilterConditionOperatorTypeAttribute
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class OracleFilterConditionOperatorTypeAttribute : Attribute
    {
        private OracleFilterConditionOperatorType m_vOperatorType;

        public OracleFilterConditionOperatorType Type 
        {    
            get
            {
                return m_vOperatorType;
            }
            set
            {
                m_vOperatorType = value;
            }
        }

        // Create the default custom attribute ctor.
        public OracleFilterConditionOperatorTypeAttribute() { }
    }
    
}
