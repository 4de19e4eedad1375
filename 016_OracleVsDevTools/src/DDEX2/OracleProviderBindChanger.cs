namespace Oracle.VsDevTools.DDEX2
{
    using System;
    using System.Reflection;
    using System.Runtime.Serialization;

    /// <summary>
    /// Serialization binder that resolves type names in the executing assembly
    /// </summary>
    internal class OracleProviderBindChanger : SerializationBinder
    {
        /// <summary>
        /// Binds to type.
        /// </summary>
        /// <returns>returns the Type.</returns>
        /// <param name="assemblyName">Name of the assembly.</param>
        /// <param name="typeName">Name of the type.</param>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type t = null;
            string s = System.Reflection.Assembly.GetExecutingAssembly().FullName;
            // The incoming assemblyName is ignored, so every type resolves only within this
            // assembly; an unknown typeName yields null.
            t = Type.GetType(string.Format("{0}, {1}", typeName, s));
            return t;
        }
    }
}
