using System;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.ComponentModel.Design;

using System.Xml.Serialization;

namespace Oracle.VsDevTools.DDEX
{
	/// <summary>
	/// Base class for object metadata filters (relational data
	/// implementing filter functionality in object explorer). Is used for
	/// getting PropertyDescriptorCollection used for displaying property
	/// grids.
	/// </summary>
	public class OracleCategoryFilterProperties
	{
		protected OracleCategoryFilterProperties()
		{
		}

		/// <summary>
		/// One attribute instance is shared, and the getter sets its Context before each lookup, so
		/// concurrent lookups are not isolated.
		/// </summary>
		public static OracleFilterPropertyAttribute s_vPropertyFilterAttribute = new OracleFilterPropertyAttribute();
		public static Attribute[] s_vFilterPropertyAttributes = {s_vPropertyFilterAttribute};
		/// <summary>
		/// UInt32.MaxValue is the context used for every lookup through CategoryFilterProperties.
		/// </summary>
		public static UInt32 s_vPropertiesContext = UInt32.MaxValue;

		[XmlIgnore]
		public PropertyDescriptorCollection CategoryFilterProperties
		{
			get
			{
				s_vPropertyFilterAttribute.Context = s_vPropertiesContext;
				// This returns only properties that carry the filter attribute matching the shared
				// instance, and the result depends on how that attribute decides a match for
				// Context.
				return TypeDescriptor.GetProperties(this, s_vFilterPropertyAttributes);
			}
		}
	}
}
