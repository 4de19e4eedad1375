using System;
using System.Reflection;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Binds every serialized type name to the currently executing assembly, whatever assembly name
  /// was stored, and only to the types the connection persistent data is written with.
  /// </summary>
  internal class OracleProviderBindChanger : System.Runtime.Serialization.SerializationBinder
  {
    /// <summary>
    /// The types of the graph that OracleProviderConnectionSupport.SerializePersistentData writes.
    /// </summary>
    private static readonly Type[] s_vStoredTypes = new Type[] {
      typeof(OracleConnectionPersistentData.SerializeableRepresentation), typeof(OracleConnectionDataProperties),
      typeof(OracleProviderConnectionNodesVisibility), typeof(OracleCategoryFilter.SerializeableRepresentation),
      typeof(OracleCategoryFilter.SerializeableRepresentation[]), typeof(OracleCategoryFilterCondition.SerializeableRepresentation),
      typeof(OracleCategoryFilterCondition.SerializeableRepresentation[]), typeof(OracleCategoryFilterConditionsMatchMode),
      typeof(OracleFilterCategoryType) };

    public override Type BindToType(string assemblyName, string typeName)
    {
      Type typeToDeserialize = null;

      string currentAssemblyVersion = Assembly.GetExecutingAssembly().FullName;

      // The stored assembly name is ignored, so data written by another build of this assembly
      // still loads. Any other type is refused: a null type would make the formatter load the
      // stored type itself.
      typeToDeserialize = Type.GetType(string.Format("{0}, {1}", typeName, currentAssemblyVersion));
      if (Array.IndexOf(s_vStoredTypes, typeToDeserialize) < 0)
        throw new System.Runtime.Serialization.SerializationException("Unexpected type in the connection persistent data: " + typeName);

      return typeToDeserialize;
    }
  }
}
