namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Class used to generate DROP DDL.
    /// </summary>
    internal class OracleScDropDDLGenerator : OracleScBaseDDLGenerator
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the OracleScDropDDLGenerator class.
        /// </summary>
        /// <param name="objType">The OracleScObjectType.</param>
        internal OracleScDropDDLGenerator(OracleScObjectType objType)
            : base(objType)
        {
        }
        #endregion Constructor

        #region Internal Methods
        /// <summary>
        /// Method to generate DDL from the serialized diff.
        /// </summary>
        /// <param name="sxmlObj">OracleScSXMLObject object to build from.</param>
        /// <returns>string.</returns>
        internal override string GenerateDDL(OracleScSXMLObject sxmlObj)
        {
            // A null or empty schema gives DROP TYPE "NAME"; otherwise it gives DROP TYPE
            // "SCHEMA"."NAME". Names are quoted, so they are case-sensitive in the SQL.
            string strSchemaName = sxmlObj.GetSXMLNodeValue("SCHEMA_NAME");

            if (string.IsNullOrEmpty(strSchemaName))
            {
                return (string.Format("{0} {1} \"{2}\"{3}", s_drop, GetDBObjectTypeName(this.ObjectType),
                    sxmlObj.GetSXMLNodeValue(s_name), ";"));
            }
            else
            {
                return (string.Format("{0} {1} \"{2}\".\"{3}\"{4}", s_drop, GetDBObjectTypeName(this.ObjectType), strSchemaName,
                    sxmlObj.GetSXMLNodeValue(s_name), ";"));
            }
        }
        #endregion

        #region Protected Properties
        /// <summary>
        /// Indicates the type of OracleScDifference that 
        /// must be passed to GenerateDDL.
        /// </summary>
        protected override OracleScDifferenceType DifferenceType
        {
            get
            {
                // A drop applies when the object exists only on the right side.
                return (OracleScDifferenceType.LeftOperandMissing);
            }
        }

        #endregion
    }
}
