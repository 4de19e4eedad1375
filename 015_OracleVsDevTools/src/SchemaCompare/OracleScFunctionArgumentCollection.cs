namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// OracleScFunctionArgumentCollection is an OracleScObjectCollection wrapper
    /// class that specifies the abstract implementation of the CollectionType and
    /// ObjectType for a OracleScObjectCollection of type OracleScFunctionArgument.
    /// </summary>
    internal class OracleScFunctionArgumentCollection : OracleScObjectCollection<OracleScFunctionArgument>
    {
        #region Public properties

        /// <summary>
        /// Indicates the OracleScObjectCollection type.
        /// </summary>
        public override OracleScObjectsCollectionType CollectionType
        {
            get
            {
                // Ties this collection to the function argument kind.
                return (OracleScObjectsCollectionType.FunctionArguments);
            }
        }

        /// <summary>
        /// Indicates the OracleScObject type.
        /// </summary>
        public override OracleScObjectType ElementObjectType
        {
            get
            {
                return (OracleScObjectType.FunctionArgument);
            }
        }
        #endregion
    }
}
