namespace Oracle.VsDevTools.DDEX2
{
    using System;
    using System.Reflection;
    using System.Runtime.Serialization;

    /// <summary>
    /// Serialization binder that resolves type names in the executing assembly, to the types the
    /// connection persistent data is written with only
    /// </summary>
    internal class OracleProviderBindChanger : SerializationBinder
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
            // assembly; a type not in s_vStoredTypes is refused, as a null type would make the
            // formatter load the stored type itself.
            t = Type.GetType(string.Format("{0}, {1}", typeName, s));
            if (Array.IndexOf(s_vStoredTypes, t) < 0)
                throw new SerializationException("Unexpected type in the connection persistent data: " + typeName);
            return t;
        }
    }
}
