/*
 * Lists a subclass's filter-tagged properties through CategoryFilterProperties. One filter
 * attribute and one context value are static, so every subclass and every instance shares them.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX
{
	public class OracleCategoryFilterProperties
	{
		public static OracleFilterPropertyAttribute s_vPropertyFilterAttribute = new OracleFilterPropertyAttribute();
		public static Attribute[] s_vFilterPropertyAttributes = new Attribute[]{ s_vPropertyFilterAttribute };
		public static uint s_vPropertiesContext = uint.MaxValue;

		// Constructors
		protected OracleCategoryFilterProperties()
		{
		}

		[XmlIgnore()]
		public PropertyDescriptorCollection CategoryFilterProperties 
		{ 
			get
			{ 
				// TypeDescriptor compares each property's attributes with this array through
				// Attribute.Match, so the shared attribute is set just before the query and its
				// state at call time decides which properties come back.
				s_vPropertyFilterAttribute.Context = s_vPropertiesContext;
				return TypeDescriptor.GetProperties(this, s_vFilterPropertyAttributes);
			}
		}
	}
}
