namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// OracleScObjectAggregateContainerDifference is a specialized OracleScCompositeDifference
    /// used in the comparison process. This difference is used when we are going to be splitting
    /// the target and comparing the results. Thus we use the container difference to compare the
    /// target vs the source.
    /// </summary>
    internal class OracleScObjectAggregateContainerDifference : OracleScCompositeDifference
    {
        #region Public Properties
        /// <summary>
        /// Indicates the difference type.
        /// </summary>
        public override OracleScObjectDifferenceType ObjectDifferenceType
        {
            get
            {
                return (OracleScObjectDifferenceType.Aggregate);
            }
        }
        #endregion
    }
}
