/*
 * A typed collection of index expression objects that identifies itself through fixed values:
 * IndexExpressions as its collection type and IndexExpression as its element type.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Represents a key expression collection.
    /// </summary>
    internal class OracleScIndexExpressionCollection : OracleScObjectCollection<OracleScIndexExpression>
    {
        #region public properties

        /// <summary>
        /// Both properties return constants, so every instance reports the same pair.
        /// </summary>
        public override OracleScObjectsCollectionType CollectionType
        {
            get { return OracleScObjectsCollectionType.IndexExpressions; }
        }

        public override OracleScObjectType ElementObjectType
        {
            get { return OracleScObjectType.IndexExpression; }
        }

        #endregion public properties

        /// <summary>
        /// Constructor.
        /// </summary>
        public OracleScIndexExpressionCollection()
        {

        }
    } // OracleScIndexExpressionCollection
} // Oracle.VsDevTools.SchemaCompare
