using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Represents an Index By Table
    /// </summary>
    internal class OracleDebugIndexTableProperty : OracleDebugCollectionProperty
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="strExpr">The expression to display the property</param>
        /// <param name="objRef">Details of object and corresponding session</param>
        internal OracleDebugIndexTableProperty(string strExpr, JDWPRefValue objRef)
            : base(strExpr, objRef, PROPERTY_TYPE.PROPTYP_INDEXTABLE)
        {
        }

        /// <summary>
        /// Get the value of an element
        /// </summary>
        /// <param name="strElementName">the element to get the value of</param>
        /// <returns>
        /// true on success
        /// false on error
        /// </returns>
        internal override bool GetElementValue(string strElementName, out JDWPValue elementValue)
        {
            bool bRetVal = false;

            elementValue = null;

            List<KeyValuePair<JDWPValue, JDWPValue>> lstElements;

            // Elements are fetched again on every call and searched in order. The first matching
            // key wins.
            if (GetCollectionElements(out lstElements))
            {
                string strKeyValue;
                foreach (KeyValuePair<JDWPValue, JDWPValue> element in lstElements)
                {
                    // Keys whose value cannot be read as a string are skipped.
                    if (element.Key.GetValue(out strKeyValue))
                    {
                        // Only VARCHAR2 keys are unquoted. For example, the name 'abc' loses its
                        // single quotes, the key text "abc" loses its double quotes, and the two
                        // then match. Other key types are compared as text, so a key 5 matches the
                        // name 5.
                        if (element.Key.TypeEnum == JDWPTypeEnum.VARCHAR2)
                        {
                            // trim the quotes on the the passed in value

                            if (strElementName.StartsWith("'") && strElementName.EndsWith("'") && strElementName.Length > 1)
                            {
                                strElementName = strElementName.Substring(1, strElementName.Length - 2);
                            }

                            // trim the quotes on the the key value

                            if (strKeyValue.StartsWith("\"") && strKeyValue.EndsWith("\"") && strKeyValue.Length > 1)
                            {
                                strKeyValue = strKeyValue.Substring(1, strKeyValue.Length - 2);
                            }

                        }
                        // The comparison is ordinal and case-sensitive.
                        if (strKeyValue.Equals(strElementName))
                        {
                            elementValue = element.Value;
                            bRetVal = true;
                            break;
                        }

                    }
                }

            }

            return bRetVal;
        }


    }
}
