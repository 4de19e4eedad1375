/*
 * Value type grouping a user-defined type's name, kind and owner, all set together by its
 * constructor.
 */
using System;

namespace Oracle.Management.Omo
{
    public struct UserDefinedTypes
    {
        public string Name;
        public string Type;
        public string Owner;

        public UserDefinedTypes(string pName, string pType, string pOwner)
        {
            Name = pName;
            Type = pType;
            Owner = pOwner;
        }
    }
}
