using System.Collections.Generic;
using Oracle.VsDevTools.SchemaCompare.UserInterface;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// OracleScDropSXMLObject used in Schema Comapre post Processing. This object has the 
    /// ability to iolate between the DiffObj and a SXMLNode for quries and regenerating the
    /// normalized serialized node.
    /// </summary>
    internal class OracleScDropSXMLObject : OracleScSXMLObject
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the OracleScDropSXMLObject class.
        /// </summary>
        /// <param name="objType"></param>
        /// <param name="srcSchemaName"></param>
        /// <param name="tgtSchemaName"></param>
        public OracleScDropSXMLObject(OracleScObjectType objType, string srcSchemaName, string tgtSchemaName)
            : base(objType, srcSchemaName, tgtSchemaName)
        {
            // Both fields stay null until LoadFromObj runs. GetSXMLNodeValue for the name would
            // throw before then.
            this.target = null;

            this.schemaName = null;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Load the SXMLObj from an OracleScObject.
        /// </summary>
        /// <param name="scObj">OracleScObject to be used for data source.</param>
        /// <param name="rhsSchemaName">Name of RHS schema.</param>
        /// <param name="excludeObjects">Objects to be excluded when creating DDL.</param>
        /// <param name="appendSchemaName">Indicates if the SchemaName should be appended.</param>
        /// <returns>bool indicating success/failure.</returns>
        public override bool LoadFromObj(IOracleScObject scObj, string rhsSchemaName, List<SchemaCompareObjectTypes> excludeObjects, 
            bool appendSchemaName)
        {
            // Only a reference to the object is kept, and its Name is read later, at lookup time.
            this.target = scObj;

            if (appendSchemaName)
            {
                this.schemaName = rhsSchemaName;
            }
            else
            {
                // An empty schema name makes the DROP generator write an unqualified object name.
                this.schemaName = string.Empty;
            }

            return (true);
        }

        /// <summary>
        /// Loading from an OracleScBaseDifference is not supported for drop objects.
        /// </summary>
        /// <param name="diffObj">OracleScBaseDifference to be used for data source.</param>
        /// <param name="diffDirection">The comparison direction to use.</param>
        /// <param name="excludeObjects">Objects to be excluded when creating DDL.</param>
        /// <param name="appendSchemaName">Indicates if the SchemaName should be appended.</param>
        /// <returns>Always false.</returns>
        public override bool LoadFromDiff(OracleScBaseDifference diffObj, OracleScComparisonDirectionDisplay diffDirection, 
            List<SchemaCompareObjectTypes> excludeObjects, bool appendSchemaName)
        {
            return (false);
        }

        /// <summary>
        /// Gets object specified node value
        /// </summary>
        /// <param name="nodePath">node path</param>
        /// <returns>node value</returns>
        public override string GetSXMLNodeValue(string nodePath)
        {
            string retVal = string.Empty;
            // Any other node path yields an empty string.
            switch (nodePath)
            {
                case OracleScSXMLObject.s_strName:
                    retVal = target.Name;
                    break;
                case OracleScSXMLObject.s_strSchemaName:
                    retVal = this.schemaName;
                    break;
            }

            return (retVal);
        }
        #endregion

        #region Private fields
        private IOracleScObject target = null;
        private string schemaName = null;
        #endregion

    }
}
