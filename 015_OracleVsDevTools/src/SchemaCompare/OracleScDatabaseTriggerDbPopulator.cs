using System.Linq;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// A class to represent one of the database populators.
    /// The populator purpose is to populate the specific properties and collection fields for the database object
    /// by using database metadata from given connection and add them to the given new database object.
    /// </summary>
    internal class OracleScDatabaseTriggerDbPopulator : OracleScTriggerDbPopulator
    {
        /// <summary>
        /// Instance method.
        /// Constructor.
        /// </summary>
        /// <param name="builder">OracleScObjectDbPopulatorBuilder</param>
        /// Database populator builder which will work off the "Left" resources to populate the object undercurrent (passed populated object.)
        public OracleScDatabaseTriggerDbPopulator(OracleScObjectDbPopulatorBuilder builder) : base(OracleScObjectType.DatabaseTrigger, builder) 
        { 
        }
    }
}
