using System;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// What the data designer provider of the tools (015 DDEX, DDEX2) asks of a DbProvider beside
    /// its own members: the provider's type enum value for a type name, as the type-name checks
    /// and converters call it.
    /// </summary>
    public abstract partial class DbProvider
    {
        /// <summary>
        /// The value of the provider's db type enum (the element type of GetProviderDbTypes) whose
        /// name is typeName, case-insensitive. An unknown name throws ArgumentException.
        /// </summary>
        public Object GetProviderDbType(string typeName)
        {
            System.Type dbTypeEnum = GetProviderDbTypes().GetType().GetElementType();
            return Enum.Parse(dbTypeEnum, typeName, true);
        }
    }
}
