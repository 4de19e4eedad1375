/*
 * Shows a table column's properties in the property grid, built on the merged browse-object
 * descriptor from the base class. The class name shown is the hierarchy node's Name property. Five
 * listed properties are left out of the attribute-filtered set whenever their current value is
 * null or DBNull.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.VisualStudio.Data;

namespace Oracle.VsDevTools.DDEX
{
    class OracleColumnBrowseObject: OraclePropertiesTypeDescriptor
    {

        static List<string> s_vMaskableProperties;

        static OracleColumnBrowseObject()
        {
            // These are the names of the properties that GetProperties(Attribute[]) drops when
            // they have no value.
            s_vMaskableProperties = new List<string>(5);
            s_vMaskableProperties.Add("DataTypeModifier");
            s_vMaskableProperties.Add("DataTypeOwner");
            s_vMaskableProperties.Add("Precision");
            s_vMaskableProperties.Add("Scale");
            s_vMaskableProperties.Add("DataDefault");

            // The list must be sorted because GetProperties looks names up with BinarySearch,
            // which gives correct answers only on a sorted list.
            s_vMaskableProperties.Sort();
        }

        public OracleColumnBrowseObject(int itemId, DataViewHierarchyAccessor hierarchyAccessor, object[] browserObjects)
            : base(itemId, hierarchyAccessor, browserObjects)
        { }

        public override string GetClassName()
        {
            object name=m_vHierarchyAccessor.GetObjectProperty(m_vItemID, "Name");
            return name.ToString();
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection properties = GetProperties();
            PropertyDescriptorCollection pds = new PropertyDescriptorCollection(null);
            object pdVal;

            foreach (PropertyDescriptor pd in properties)
            {
                if (pd.Attributes.Contains(attributes))
                {
                    if (s_vMaskableProperties.BinarySearch(pd.Name) >= 0)
                    {
                        // The value is read from the object that owns the descriptor, which may be
                        // one of the browse objects rather than this wrapper.
                        pdVal = pd.GetValue(GetPropertyOwner(pd));
                        if (pdVal == null || pdVal == DBNull.Value)
                            continue;
                    }

                    pds.Add(pd);
                }
            }

            return pds;
        }
    }
}
