using System.Collections.Generic;
using System.Data.Common;

namespace Oracle.VsDevTools.SchemaCompare
{
    #region OracleScDbPopulationProcessingContextGCS class
    /// <summary>
    /// this class is a shared global state across all its db populators based on group code strings
    /// </summary>
    internal class OracleScDbPopulationProcessingContextGCS : OracleScDbPopulationProcessingContext
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="conn">Db Connection</param>
        /// <param name="activeSchema">Active Schema</param>
        public
        OracleScDbPopulationProcessingContextGCS (DbConnection conn, string activeSchema)
        : base(conn, activeSchema) {
            // Both members start non-null so populators can read and fill them without null
            // checks; the default pair has a null key and a null dictionary.
            CategoryFilters = new Dictionary<OracleScObjectType, string>();
            ObjectsToPopulate = new KeyValuePair<string, Dictionary<OracleScObjectType, List<string>>>();
        }

        #endregion

        #region Internal Properties

        internal Dictionary<OracleScObjectType, string> CategoryFilters { get; set; }
        /// <summary>
        /// The key is one string and the value maps each object type to a list of names; a default
        /// pair holds neither.
        /// </summary>
        internal KeyValuePair<string, Dictionary<OracleScObjectType, List<string>>> ObjectsToPopulate { get; set; }
        /// <summary>
        /// Nothing in the constructor sets this, so it stays null until a caller assigns it.
        /// </summary>
        internal OracleScObjectModel SourceModel { get; set; }

        #endregion
    }
    #endregion
}
