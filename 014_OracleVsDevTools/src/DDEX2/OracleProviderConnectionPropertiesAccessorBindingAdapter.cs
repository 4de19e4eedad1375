/*
 * Wraps a properties accessor and exposes only its ICustomTypeDescriptor surface, forwarding every
 * call unchanged. A binding target therefore sees the accessor's property descriptors and metadata
 * without its dictionary interfaces.
 */
using System;
using System.ComponentModel;

using ODT = Oracle.VsDevTools.DDEX2;

namespace Oracle.VsDevTools.DDEX2
{
	internal class OracleProviderConnectionPropertiesAccessorBindingAdapter : ICustomTypeDescriptor
	{
		private ODT.OracleProviderConnectionPropertiesAccessor m_vPropertiesAccessor;

		/// <summary>
		/// A null accessor throws ArgumentNullException. The adapter keeps a reference, so
		/// read-only changes made on the accessor later show through.
		/// </summary>
		public OracleProviderConnectionPropertiesAccessorBindingAdapter(ODT.OracleProviderConnectionPropertiesAccessor propertiesAccessor)
		{
			if (propertiesAccessor == null)
			{
				throw new ArgumentNullException("propertiesAccessor");
			}

			m_vPropertiesAccessor = propertiesAccessor;
		}

		public AttributeCollection GetAttributes()
		{
			return m_vPropertiesAccessor.GetAttributes();
		}

		public string GetClassName()
		{
			return m_vPropertiesAccessor.GetClassName();
		}

		public string GetComponentName()
		{
			return m_vPropertiesAccessor.GetComponentName();
		}

		public TypeConverter GetConverter()
		{
			return m_vPropertiesAccessor.GetConverter();
		}

		public EventDescriptor GetDefaultEvent()
		{
			return m_vPropertiesAccessor.GetDefaultEvent();
		}

		public PropertyDescriptor GetDefaultProperty()
		{
			return m_vPropertiesAccessor.GetDefaultProperty();
		}

		public object GetEditor(Type editorBaseType)
		{
			return m_vPropertiesAccessor.GetEditor(editorBaseType);
		}

		public EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return m_vPropertiesAccessor.GetEvents(attributes);
		}

		public EventDescriptorCollection GetEvents()
		{
			return m_vPropertiesAccessor.GetEvents();
		}

		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			// The accessor applies its own filter: a descriptor must match every attribute, and an
			// empty filter returns all of them.
			return m_vPropertiesAccessor.GetProperties(attributes);
		}

		public PropertyDescriptorCollection GetProperties()
		{
			return m_vPropertiesAccessor.GetProperties();
		}

		public object GetPropertyOwner(PropertyDescriptor pd)
		{
			return m_vPropertiesAccessor.GetPropertyOwner(pd);
		}
	}
}
