/*
 * Presents one Server Explorer node to the property grid as a single object. Its properties are
 * the union of those from a set of browse objects and the declared public properties of this class
 * or its subclasses. The merged collection is built on the first GetProperties call and then
 * reused, and the attribute-filtered overload filters that cached set. GetPropertyOwner maps each
 * descriptor back to the object that supplies its value, and the other members return standard
 * TypeDescriptor information for this instance.
 */
using System;
using System.ComponentModel;
using Microsoft.VisualStudio.Data;


namespace Oracle.VsDevTools.DDEX
{
    class OraclePropertiesTypeDescriptor : CustomTypeDescriptor
    {
        protected PropertyDescriptorCollection m_vPropertyDescriptors;
        protected object[] m_vBrowserObjects;
        /// <summary>
        /// The hierarchy accessor and item id are kept for subclasses, which use them to read the
        /// node's data.
        /// </summary>
        protected DataViewHierarchyAccessor m_vHierarchyAccessor;
        protected int m_vItemID = -2;

        public OraclePropertiesTypeDescriptor(int itemId, DataViewHierarchyAccessor hierarchyAccessor, object[] browserObjects)
        {
            m_vItemID = itemId;
            m_vHierarchyAccessor = hierarchyAccessor;
            m_vBrowserObjects = browserObjects;
        }

        public override PropertyDescriptorCollection GetProperties()
        {
            // The collection is built only once and never cleared, so later changes to the browse
            // objects are not reflected in it.
            if (m_vPropertyDescriptors == null)
            {
                m_vPropertyDescriptors = new PropertyDescriptorCollection(null);

                foreach (object browsableObject in m_vBrowserObjects)
                {
                    foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(browsableObject))
                    {
                        m_vPropertyDescriptors.Add(pd);
                    }
                }

                // Passing true makes TypeDescriptor ignore this object's custom descriptor, so it
                // reads the declared properties instead of calling back into this method and
                // recursing.
                foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(this, true))
                {
                    m_vPropertyDescriptors.Add(pd);
                }
            }

            return m_vPropertyDescriptors;
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection properties = GetProperties();
            PropertyDescriptorCollection pds = new PropertyDescriptorCollection(null);

            foreach (PropertyDescriptor pd in properties)
            {
                // A property passes only when its attributes contain every attribute in the
                // request.
                if (pd.Attributes.Contains(attributes))
                {
                    pds.Add(pd);
                }
            }

            return pds;
        }

        public override object GetPropertyOwner(PropertyDescriptor pd)
        {
            // A property taken from a browse object reports that browse object as its owner;
            // every other property reports this object.
            foreach (object browsableObject in m_vBrowserObjects)
            {
                if (TypeDescriptor.GetProperties(browsableObject).Contains(pd))
                {
                    return browsableObject;
                }
            }
            return this;
        }

        public override string GetClassName()
        {
            // These members also pass true, so they describe this instance's own type without
            // recursing through the custom descriptor.
            return TypeDescriptor.GetClassName(this, true);
        }

        public override string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public override AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public override TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public override EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public override PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public override object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public override EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public override EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }
    }
}
