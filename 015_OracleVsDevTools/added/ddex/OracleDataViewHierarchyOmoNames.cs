// The data view object type names and object property names that the first DDEX provider's
// command handlers name through these classes (the names its data view XML and the other
// handlers use as literals, e.g. "ADDMTasks", "Owner").
namespace Oracle.VsDevTools.DDEX
{
    internal static class OracleDataViewHierarchyOmoTypes
    {
        public const string c_ADDMTasks = "ADDMTasks";
        public const string c_ADDMTask = "ADDMTask";
        public const string c_AWRSnapshots = "AWRSnapshots";
        public const string c_AWRSnapshot = "AWRSnapshot";
    }

    internal static class OracleDataViewHierarchyOmoProperties
    {
        public const string Owner = "Owner";
        public const string Name = "Name";
    }
}
