using System;
using System.Collections.Generic;

using Microsoft.VisualStudio.Debugger.Interop;

namespace Oracle.VsDevTools
{
    // This is an internal node that is expandable under the expandable 'Packages' node.
    // It represents the name of a package, which can be further expanded into two nodes: Spec and Body
    internal class OracleDebugPackageProperty : OracleDebugProperty
    {
        private JDWPRefType       m_pkgSpec;              // reference to package spec
        private JDWPRefType       m_pkgBody;              // reference to package body
        /// <summary>
        /// Both means the package-name node; PackageSpec or PackageBody means one of its two
        /// section nodes.
        /// </summary>
        private PackageComponent  m_packSection;          // indicates if this node represents Package or Body


        //
        // Class constructor
        //
        internal OracleDebugPackageProperty(String strExpr, JDWPRefType pkgSpec, JDWPRefType pkgBody, PackageComponent packSection)
            : base(strExpr, null, PROPERTY_TYPE.PROPTPY_PACKAGE)

        {
            m_pkgSpec        = pkgSpec;
            m_pkgBody        = pkgBody;
            m_packSection    = packSection;
        }


        //
        // Get propertyInfo
        //
        internal override DEBUG_PROPERTY_INFO GetPropertyInfo(enum_DEBUGPROP_INFO_FLAGS dwFields)
        {
            DEBUG_PROPERTY_INFO  propInfo = new DEBUG_PROPERTY_INFO();

            propInfo.dwFields = 0;

            // property name (package name)
            if (( dwFields & enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_NAME ) != 0)
            {
                propInfo.bstrName = m_strExpr;    // package name 
                propInfo.dwFields |= enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_NAME;
            }

            // property type
            if (( dwFields & enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_TYPE ) != 0)
            {
                string strBuf = String.Empty;
                // Only the package-name node shows the spec's type name; section nodes leave type
                // and value empty.
                if (m_packSection == PackageComponent.Package)
                {
                    m_pkgSpec.GetTypeName(out strBuf);

                }
                propInfo.bstrType = strBuf;
                propInfo.dwFields |= enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_TYPE;
            }

            // property value
            if (( dwFields & enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_VALUE ) != 0)
            {
                string strBuf = String.Empty;
                if (m_packSection == PackageComponent.Package)
                {
                    m_pkgSpec.GetTypeName(out strBuf);
                }
                propInfo.bstrValue = strBuf;
                propInfo.dwFields |= enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_VALUE;
            }

            // property attributes
            if (( dwFields & enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_ATTRIB ) != 0)
            {
                // Always expandable: the name node expands into its two sections, and each section
                // into its fields.
                propInfo.dwAttrib |= enum_DBG_ATTRIB_FLAGS.DBG_ATTRIB_OBJ_IS_EXPANDABLE;
                propInfo.dwFields |= enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_ATTRIB;
            }

            // property
            propInfo.pProperty = this;
            // Filled whatever dwFields asks for, so the caller always gets the property back.
            propInfo.dwFields |= enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_PROP;

            return propInfo;
        }

        //
        // Get the child properties of the package.
        //
        public override bool GetChildProperties(out List<OracleDebugProperty> lstProperties)
        {
            lstProperties = new List<OracleDebugProperty>();

            bool bValue = false;

            if (m_packSection == PackageComponent.Package)
            {
                bValue = AddChildProperties(lstProperties);
            }
            else
            {
                bValue = AddPackageAttributeProperties(lstProperties);
            }

            return bValue;

        }
       
        private bool AddChildProperties(List<OracleDebugProperty> lstProperties)
        {
            // add package specification
            String strName = String.Format("{0} {1}", m_strExpr, "SPECIFICATION");
            // Both children keep both references, since the section is chosen later from
            // m_packSection.
            lstProperties.Add(new OracleDebugPackageProperty(strName, m_pkgSpec, m_pkgBody, PackageComponent.PackageSpec));
          
            // add package body
            strName = String.Format("{0} {1}", m_strExpr, "BODY");
            lstProperties.Add(new OracleDebugPackageProperty(strName, m_pkgSpec, m_pkgBody, PackageComponent.PackageBody));

            return true;
        }


        //
        // Get the child properties of the package section by creating an property
        // for each variable in the package section
        //

        private bool AddPackageAttributeProperties(List<OracleDebugProperty> lstProperties)
        {
            bool bRet = false;

            JDWPRefType refType = (m_packSection == PackageComponent.PackageSpec) ? m_pkgSpec : m_pkgBody;

            List<JDWPField> lstFields;
            List<JDWPValue> lstValues;

            if (refType.GetFields(out lstFields) &&
                refType.GetValues(lstFields, out lstValues))
            {
                JDWPField curField;
                JDWPValue curValue;

                // Relies on GetValues returning one value per field, in the same order as
                // lstFields.
                for(int i = 0; i < lstFields.Count; i++)
                {
                    curField = lstFields[i];
                    curValue = lstValues[i];

                    // user-defined objects need to be retrieved differently from the other values
                    if (curValue.TypeEnum == default(JDWPTypeEnum) ||
                        curValue.TypeEnum == JDWPTypeEnum.OPAQUETYPE)
                    {
                        OracleDebugProperty property = OracleDebugUDTProperty.CreateProperty(curField.Name, curValue);
                        if (property != null)
                        {
                            lstProperties.Add(property);
                        }
                    }
                    else // add the regular property
                    {
                        lstProperties.Add(new OracleDebugPlsqlProperty(curField.Name, curValue));
                    }
                }

                bRet = true;
            }

            return bRet;
        }

    }
}
