/*
 * A composite difference that only overrides the reported difference type, returning Collection.
 */
using Oracle.VsDevTools.Xsl;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Represents a difference in a collection property descriptor.
    /// </summary>
    internal class OracleScObjectCollectionDifference : OracleScCompositeDifference
    {
        #region Constructors
        public OracleScObjectCollectionDifference()
        {
        }
        #endregion

        #region Overriden properties
         /// <summary>
         /// Constant for every instance; all other behaviour comes from
         /// OracleScCompositeDifference.
         /// </summary>
         public override OracleScObjectDifferenceType ObjectDifferenceType
        {
            get
            {
                return OracleScObjectDifferenceType.Collection;
            }
        }

        #endregion
    }
}
