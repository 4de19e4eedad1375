/*
 * Base for the filter property sets. CategoryFilterProperties lists an instance's properties
 * filtered by one shared OracleFilterPropertyAttribute, whose Context comes from the static
 * s_vPropertiesContext.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Oracle.VsDevTools.DDEX
{
	public class OracleCategoryFilterProperties
	{
		public static OracleFilterPropertyAttribute s_vPropertyFilterAttribute = new OracleFilterPropertyAttribute();
		public static Attribute[] s_vFilterPropertyAttributes = new Attribute[] { s_vPropertyFilterAttribute };
		public static uint s_vPropertiesContext = 0xFFFFFFFF;

		[XmlIgnore()]
		public PropertyDescriptorCollection CategoryFilterProperties
		{
			get
			{
				// The context is written into the shared attribute just before each query, so any
				// change to s_vPropertiesContext takes effect on the next read.
				s_vPropertyFilterAttribute.Context = s_vPropertiesContext;
				return TypeDescriptor.GetProperties(this, s_vFilterPropertyAttributes);
			}
		}

		protected OracleCategoryFilterProperties()
		{
		}
	}
}
