/*
 * Builds debugger property nodes for PL/SQL user-defined and opaque values, and expands
 * collections into child nodes. CreateProperty picks the property class from the value's type enum
 * and, for user-defined types, from the UDT kind that JDWPUtils.FindUDTType reports. Collection
 * properties read the object's _values array and turn each entry into a key/value pair through its
 * _key and _value fields. Those pairs are then either listed as children or picked by position.
 * Child values that are not PL/SQL values go back through CreateProperty, so nested objects and
 * collections expand the same way.
 */
using System.Collections.Generic;
namespace Oracle.VsDevTools
{
    #region Imports
    #endregion Imports

    internal abstract class OracleDebugUDTProperty : OracleDebugProperty
    {
        #region Constructors

        internal OracleDebugUDTProperty(string strExpr, JDWPRefValue objRef, PROPERTY_TYPE propType) : base(strExpr, objRef, propType)
        {
        }

        #endregion Constructors

        #region Member Functions

        internal static OracleDebugProperty CreateProperty(string strExpr, JDWPValue jdwpValue)
        {
            OracleDebugProperty property = null;
            // The value must be a JDWPRefValue, since the cast throws for any other type before
            // the type enum is even checked.
            JDWPRefValue objRef = (JDWPRefValue)jdwpValue;

            if (jdwpValue.TypeEnum == JDWPTypeEnum.OPAQUETYPE)
            {
                property = new OracleDebugOpaqueProperty(strExpr, objRef);
            }
            else if (jdwpValue.TypeEnum == JDWPTypeEnum.USERDEFINEDTYPE)
            {
                UDT_TYPE udttype;

                if (JDWPUtils.FindUDTType(objRef, out udttype))
                {
                    switch (udttype)
                    {
                        case UDT_TYPE.UDTTYP_OBJECT:
                            property = new OracleDebugObjectProperty(strExpr, objRef);
                            break;
                        case UDT_TYPE.UDTTYP_RECORD:
                            property = new OracleDebugRecordProperty(strExpr, objRef);
                            break;
                        case UDT_TYPE.UDTTYP_VARRAY:
                            property = new OracleDebugVArrayProperty(strExpr, objRef);
                            break;
                        case UDT_TYPE.UDTTYP_NESTEDTABLE:
                            property = new OracleDebugNestedTableProperty(strExpr, objRef);
                            break;
                        case UDT_TYPE.UDTTYP_INDEXTABLE:
                            property = new OracleDebugIndexTableProperty(strExpr, objRef);
                            break;
                        default:
                            break;
                    }
                }
            }

            // Stays null for a type enum other than opaque or user-defined, for a failed
            // FindUDTType lookup, or for a UDT kind with no case above.
            return property;
        }

        #endregion Member Functions
    }

    internal class OracleDebugVArrayProperty : OracleDebugCollectionProperty
    {
        #region Constructors

        /// <summary>
        /// Fixes the property type to PROPTYP_VARRAY, which GetCollectionElements checks for the
        /// pre-11 case.
        /// </summary>
        internal OracleDebugVArrayProperty(string strExpr, JDWPRefValue objRef) :
            base(strExpr, objRef, PROPERTY_TYPE.PROPTYP_VARRAY)
        {
        }

        #endregion Constructors
    }
    internal abstract class OracleDebugCollectionProperty : OracleDebugUDTProperty
    {
        internal OracleDebugCollectionProperty(string strExpr, JDWPRefValue objRef, PROPERTY_TYPE propType) : base(strExpr, objRef, propType)
        {
        }

        #region Member Functions

        /// <summary>
        /// Success depends only on GetCollectionElements. Entries whose key cannot be read as a
        /// string, or whose property comes back null, are dropped, so the list can be shorter than
        /// the collection.
        /// </summary>
        public override bool GetChildProperties(out List<OracleDebugProperty> lstProperties)
        {
            lstProperties = new List<OracleDebugProperty>();
            bool bIsSuccessful = false;
            List<KeyValuePair<JDWPValue, JDWPValue>> lstElements;

            if (GetCollectionElements(out lstElements))
            {
                string strKey;
                OracleDebugProperty property;

                foreach (KeyValuePair<JDWPValue, JDWPValue> element in lstElements)
                {
                    if (element.Key.GetValue(out strKey))
                    {
                        // Child names are the key in parentheses, so key 3 is shown as "(3)".
                        strKey = string.Format("({0})", strKey);
                        if (element.Value.IsPlsqlValue)
                        {
                            property = new OracleDebugPlsqlProperty(strKey, element.Value);
                        }
                        else
                        {
                            // Other values go through CreateProperty, so a nested object or
                            // collection gets its own expandable node, or is dropped if no kind
                            // matches.
                            property = CreateProperty(strKey, element.Value);
                        }

                        if (property != null)
                        {
                            lstProperties.Add(property);
                        }
                    }
                }

                bIsSuccessful = true;
            }

            return bIsSuccessful;
        }

        /// <summary>
        /// Requires, in order, a reference value, its reference type, a field named _values, an
        /// ARRAY type tag on that field and a JDWPRefArrayValue as its value. If any step fails,
        /// the result is false with an empty list.
        /// </summary>
        internal bool GetCollectionElements(out List<KeyValuePair<JDWPValue, JDWPValue>> lstElements)
        {
            bool bIsSuccessful = false;
            lstElements = new List<KeyValuePair<JDWPValue, JDWPValue>>();
            JDWPRefValue objRef = m_jdwpValue as JDWPRefValue;
            JDWPRefType objRefType;
            JDWPField valueField;
            JDWPType arrayFieldType;
            JDWPValue arrayValue;

            // Get the _values field.
            if (objRef != null && objRef.GetReferenceType(out objRefType) && objRefType.GetFieldFromName("_values", out valueField) &&
                    valueField.GetJDWPType(out arrayFieldType) && arrayFieldType.TypeTag == JDWPTypeTag.ARRAY &&
                    objRef.GetValueOfField(valueField, out arrayValue))
            {
                JDWPRefArrayValue arrValue = arrayValue as JDWPRefArrayValue;

                if (arrValue != null)
                {
                    List<JDWPValue> lstJDWPValues;
                    bool bForPlsqlArray = false;

                    // Below database version 11, the array of a varray, nested table or index
                    // table is read as a PL/SQL array through GetValues(true); otherwise false is
                    // passed.
                    if (arrValue.m_virtualMachine.DBVersion < 11)
                    {
                        if (m_propType == PROPERTY_TYPE.PROPTYP_VARRAY || m_propType == PROPERTY_TYPE.PROPTYP_NESTEDTABLE ||
                                m_propType == PROPERTY_TYPE.PROPTYP_INDEXTABLE)
                        {
                            // This means this code is in plsql parent class. We need to treat it as plsql array.
                            bForPlsqlArray = true;
                        }
                    }

                    if (arrValue.GetValues(bForPlsqlArray, out lstJDWPValues))
                    {
                        JDWPValue keyvalue, elementvalue;

                        // The foreach casts each element to JDWPRefValue, which throws for any
                        // other value type. Elements without a usable key and value are skipped.
                        foreach (JDWPRefValue element in lstJDWPValues)
                        {
                            if (GetKeyAndValue(element, out keyvalue, out elementvalue))
                            {
                                lstElements.Add(new KeyValuePair<JDWPValue,JDWPValue>(keyvalue, elementvalue));
                            }
                        }

                        // True once GetValues succeeds, even if no element produced a pair.
                        bIsSuccessful = true;
                    }
                }
            }

            return bIsSuccessful;
        }

        private bool GetKeyAndValue(JDWPValue jdwpValue, out JDWPValue elementKey, out JDWPValue elementValue)
        {
            bool bIsSuccessful = false;
            elementKey = null;
            elementValue = null;

            // Only object-tagged items are considered. The _key value must be present and be a
            // PL/SQL value before _value is looked up, and the result is whether reading _value
            // succeeded.
            if (jdwpValue.Tag == JDWPTag.OBJECT)
            {
                JDWPRefValue listItemValue = jdwpValue as JDWPRefValue;
                JDWPRefType itemRefType;
                JDWPField keyField;
                JDWPField valueField;

                if (listItemValue != null && listItemValue.GetReferenceType(out itemRefType) && itemRefType.GetFieldFromName("_key", out keyField) &&
                        listItemValue.GetValueOfField(keyField, out elementKey) && elementKey.IsPlsqlValue && itemRefType.GetFieldFromName("_value", out valueField))
                {
                    bIsSuccessful = listItemValue.GetValueOfField(valueField, out elementValue);
                }
            }

            return bIsSuccessful;
        }

        /// <summary>
        /// elementName is a 1-based position in the element list, not a key lookup: "2" returns
        /// lstElements[1].Value. "0", negative numbers, non-numbers and positions beyond Count all
        /// fail. The whole collection is fetched again on each call.
        /// </summary>
        internal virtual bool GetElementValue(string elementName, out JDWPValue elementValue)
        {
            bool bIsSuccessful = false;
            elementValue = null;
            List<KeyValuePair<JDWPValue, JDWPValue>> lstElements;
            int index;

            if (GetCollectionElements(out lstElements))
            {
                if (int.TryParse(elementName, out index))
                {
                    if (index > 0 && lstElements.Count >= index)
                    {
                        elementValue = lstElements[index - 1].Value;
                        bIsSuccessful = true;
                    }
                }
            }

            return bIsSuccessful;
        }

        #endregion Member Functions
    }
}
