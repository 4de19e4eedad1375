/*
 * Base for debugger properties that show a JDWP value under an expression name. Most
 * IDebugProperty2 members return E_NOTIMPL. EnumChildren and the interface's GetPropertyInfo both
 * build DEBUG_PROPERTY_INFO through the virtual GetPropertyInfo. Subclasses add children and
 * editing by overriding GetChildProperties and SetValueAsString, which fail by default.
 */
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Debugger.Interop;
using Oracle.VsDevTools.DDEX;
using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Simple base class to que true property info class.
    /// </summary>
    internal abstract class OracleDebugProperty : IDebugProperty2
    {
        /// <summary>
        /// Expression text that is shown as the property name.
        /// </summary>
        protected string m_strExpr;
        /// <summary>
        /// Source of the type and value text; it is dereferenced whenever type or value info is
        /// requested.
        /// </summary>
        protected JDWPValue m_jdwpValue;
        /// <summary>
        /// Decides whether the property can be expanded and whether the property object itself is
        /// handed back.
        /// </summary>
        protected PROPERTY_TYPE m_propType;

        protected OracleDebugProperty(string strExpr, JDWPValue jdwpValue, PROPERTY_TYPE propType)
        {
            m_strExpr = strExpr;
            m_jdwpValue = jdwpValue;
            m_propType = propType;
        }

        int IDebugProperty2.EnumChildren(enum_DEBUGPROP_INFO_FLAGS dwFields, uint dwRadix, ref Guid guidFilter, enum_DBG_ATTRIB_FLAGS dwAttribFilter, string pszNameFilter, uint dwTimeout, out IEnumDebugPropertyInfo2 ppEnum)
        {
            ppEnum = null;
            int nRet = VSConstants.E_NOTIMPL;
            List<OracleDebugProperty> lstProperties;

            // With no child list the call returns E_NOTIMPL and ppEnum stays null, rather than
            // giving an empty enumerator.
            if (GetChildProperties(out lstProperties))
            {
                int size = lstProperties.Count;
                DEBUG_PROPERTY_INFO[] prtyInfo;

                // An empty child list still succeeds, with an enumerator over a zero-length array.
                if (size > 0)
                {
                    prtyInfo = new DEBUG_PROPERTY_INFO[size];

                    for (int i = 0; i < size; i++)
                    {
                        // Each child is described with the same requested fields; dwRadix,
                        // dwTimeout and the filters are not used.
                        prtyInfo[i] = lstProperties[i].GetPropertyInfo(dwFields);
                    }
                }
                else
                {
                    prtyInfo = new DEBUG_PROPERTY_INFO[0];
                }

                ppEnum = new OracleDebugPropertyInfoEnum(prtyInfo);
                nRet = VSConstants.S_OK;
            }

            return nRet;
        }

        int IDebugProperty2.GetDerivedMostProperty(out IDebugProperty2 ppDerivedMost)
        {
            ppDerivedMost = null;
            return VSConstants.E_NOTIMPL;
        }

        int IDebugProperty2.GetExtendedInfo(ref Guid guidExtendedInfo, out object pExtendedInfo)
        {
            pExtendedInfo = null;
            return VSConstants.E_NOTIMPL;
        }

        int IDebugProperty2.GetMemoryBytes(out IDebugMemoryBytes2 ppMemoryBytes)
        {
            ppMemoryBytes = null;
            return VSConstants.E_NOTIMPL;
        }

        int IDebugProperty2.GetMemoryContext(out IDebugMemoryContext2 ppMemory)
        {
            ppMemory = null;
            return VSConstants.E_NOTIMPL;
        }

        int IDebugProperty2.GetParent(out IDebugProperty2 ppParent)
        {
            ppParent = null;
            return VSConstants.E_NOTIMPL;
        }

        int IDebugProperty2.GetPropertyInfo(enum_DEBUGPROP_INFO_FLAGS dwFields, uint dwRadix, uint dwTimeout, IDebugReference2[] rgpArgs, uint dwArgCount, DEBUG_PROPERTY_INFO[] pPropertyInfo)
        {
            // Fills only the first slot of the caller's array, which must hold at least one
            // element, and always returns 0; radix, timeout and arguments are ignored.
            pPropertyInfo[0] = GetPropertyInfo(dwFields);
            return 0;
        }

        int IDebugProperty2.GetReference(out IDebugReference2 ppReference)
        {
            ppReference = null;
            return VSConstants.E_NOTIMPL;
        }

        int IDebugProperty2.GetSize(out uint pdwSize)
        {
            pdwSize = 0;
            return VSConstants.E_NOTIMPL;
        }

        int IDebugProperty2.SetValueAsReference(IDebugReference2[] rgpArgs, uint dwArgCount, IDebugReference2 pValue, uint dwTimeout)
        {
            return VSConstants.E_NOTIMPL;
        }

        int IDebugProperty2.SetValueAsString(string pszValue, uint dwRadix, uint dwTimeout)
        {
            int nRet = VSConstants.E_NOTIMPL;

            // A false result from the virtual SetValueAsString is reported as E_NOTIMPL, not as a
            // separate failure code.
            if (SetValueAsString(pszValue))
            {
                nRet = VSConstants.S_OK;
            }

            return nRet;
        }

        internal virtual DEBUG_PROPERTY_INFO GetPropertyInfo(enum_DEBUGPROP_INFO_FLAGS dwFields)
        {
            DEBUG_PROPERTY_INFO propInfo = new DEBUG_PROPERTY_INFO();

            // dwFields records only the parts actually filled, so a requested type or value whose
            // lookup fails is left out rather than sent empty.
            propInfo.dwFields = 0;

            if ((dwFields & enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_NAME) > 0)
            {
                propInfo.bstrName = this.m_strExpr;
                propInfo.dwFields |= enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_NAME;
            }

            string strTypeName;

            if ((dwFields & enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_TYPE) > 0 &&
                m_jdwpValue.GetTypeName(out strTypeName))
            {
                propInfo.bstrType = strTypeName;
                propInfo.dwFields |= enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_TYPE;
            }

            string strValue;

            if ((dwFields & enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_VALUE) > 0 &&
                m_jdwpValue.GetValue(out strValue))
            {
                propInfo.bstrValue = strValue;
                propInfo.dwFields |= enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_VALUE;
            }

            if ((dwFields & enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_ATTRIB) > 0)
            {
                // PL/SQL and opaque properties are leaves; every other type is marked expandable
                // so the debugger can ask for its children through EnumChildren.
                if (m_propType == PROPERTY_TYPE.PROPTYP_PLSQL ||
                    m_propType == PROPERTY_TYPE.PROPTPY_OPAQUE)
                {
                    propInfo.dwAttrib = enum_DBG_ATTRIB_FLAGS.DBG_ATTRIB_NONE;
                }
                else
                {
                    // dwAttrib starts at zero in the new struct, so the OR sets just the
                    // expandable flag.
                    propInfo.dwAttrib |= enum_DBG_ATTRIB_FLAGS.DBG_ATTRIB_OBJ_IS_EXPANDABLE;
                }

                propInfo.dwFields |= enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_ATTRIB;
            }

            // Opaque properties do not hand out this object, so the debugger has no property
            // object to query further for them.
            if (m_propType != PROPERTY_TYPE.PROPTPY_OPAQUE)
            {
                propInfo.pProperty = this;
                propInfo.dwFields |= enum_DEBUGPROP_INFO_FLAGS.DEBUGPROP_INFO_PROP;
            }

            return propInfo;
        }

        /// <summary>
        /// By default every edit is refused; subclasses override this to write values.
        /// </summary>
        public virtual bool SetValueAsString(string pszValue)
        {
            return false;
        }

        /// <summary>
        /// By default there are no children, which makes EnumChildren return E_NOTIMPL.
        /// </summary>
        public virtual bool GetChildProperties(out List<OracleDebugProperty> lstProperties)
        {
            lstProperties = null;
            return false;
        }
    }
}
