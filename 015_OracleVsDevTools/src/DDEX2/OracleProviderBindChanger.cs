using System;
using System.Reflection;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Binds every serialized type name to the currently executing assembly, whatever assembly name
  /// was stored.
  /// </summary>
  internal class OracleProviderBindChanger : System.Runtime.Serialization.SerializationBinder
  {
    public override Type BindToType(string assemblyName, string typeName)
    {
      Type typeToDeserialize = null;

      string currentAssemblyVersion = Assembly.GetExecutingAssembly().FullName;

      // The stored assembly name is ignored, so data written by another build of this assembly
      // still loads; a type missing from this assembly yields null.
      typeToDeserialize = Type.GetType(string.Format("{0}, {1}", typeName, currentAssemblyVersion));

      return typeToDeserialize;
    }
  }
}
