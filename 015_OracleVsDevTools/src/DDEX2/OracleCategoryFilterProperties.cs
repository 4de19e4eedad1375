/*
 * Base for the per-category filter classes. It returns only the subclass properties whose
 * attributes match a shared OracleFilterPropertyAttribute, after the context value from
 * s_vPropertiesContext has been copied onto that attribute.
 */
using System;
using System.Reflection;
using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleCategoryFilterProperties
    {
        internal static OracleFilterPropertyAttribute s_vPropertyFilterAttribute = new OracleFilterPropertyAttribute();
        /// <summary>
        /// A one-element filter array that wraps the shared attribute, so every lookup compares
        /// against the same object.
        /// </summary>
        public static Attribute[] s_vFilterPropertyAttributes = new Attribute[] { s_vPropertyFilterAttribute };
        /// <summary>
        /// Starts with every bit set. Changing it changes the context used by the next descriptor
        /// lookup in every subclass.
        /// </summary>
        public static uint s_vPropertiesContext = 0xFFFFFFFF;

        #region Properties

        /// <summary>
        /// XmlIgnore keeps this computed collection out of XML serialization.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public PropertyDescriptorCollection CategoryFilterPropertyDescriptors
        {
            get
            {
                // The context is written onto the shared static attribute just before each lookup.
                // Assigning s_vPropertiesContext takes effect on the next read, not right away.
                s_vPropertyFilterAttribute.Context = s_vPropertiesContext;
                // With an attribute array, TypeDescriptor.GetProperties returns only the
                // properties whose attributes match the filter.
                return TypeDescriptor.GetProperties(this, s_vFilterPropertyAttributes);
            }
        }

        #endregion

        protected OracleCategoryFilterProperties()
        {
        }
    }
}
