/*
 * Base class for the category filter property bags. Its descriptor property returns only those
 * properties of the runtime object that the shared filter attribute selects, after loading the
 * static context value into that attribute.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Oracle.VsDevTools.DDEX2
{
    //Class: OracleCategoryFilterProperties
    //Description: OracleCategoryFilterProperties
    internal class OracleCategoryFilterProperties
    {
        internal static OracleFilterPropertyAttribute s_vPropertyFilterAttribute = new OracleFilterPropertyAttribute();
        public static Attribute[]                     s_vFilterPropertyAttributes={s_vPropertyFilterAttribute};
        public static uint                            s_vPropertiesContext =uint.MaxValue;
        //Properties
        [XmlIgnore]
        public PropertyDescriptorCollection     CategoryFilterPropertyDescriptors
        {
            get
            {  
                // The attribute object is static and shared by every bag, so its Context is
                // reassigned on every call. It takes whatever s_vPropertiesContext holds at that
                // moment, which is uint.MaxValue unless some caller changed it.
                OracleCategoryFilterProperties.s_vPropertyFilterAttribute.Context   =  OracleCategoryFilterProperties.s_vPropertiesContext;
                return TypeDescriptor.GetProperties(this, OracleCategoryFilterProperties.s_vFilterPropertyAttributes);
            }
        }        
        /// <summary>
        /// Protected, so only subclasses create bags.
        /// </summary>
        protected OracleCategoryFilterProperties() {}
    }

}
