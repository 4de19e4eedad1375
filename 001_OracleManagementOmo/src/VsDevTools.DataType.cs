using System;

namespace Oracle.Management.Omo
{
    public abstract partial class DataTypeBase
    {
        /// <summary>The schema of the user defined type as stored, read and set without the
        /// mutability check and formatting of TypeSchema.</summary>
        internal string StoredTypeSchema
        {
            get { return m_typeSchema; }
            set { m_typeSchema = value; }
        }
    }

    /// <summary>
    /// The data type text for a given schema rather than a connection, as the tools' query window
    /// describes objects: a user defined type keeps its schema unless dropSchema is set and the
    /// schema is schemaName.
    /// </summary>
    internal abstract partial class DataTypeSQLGenerator
    {
        internal static string GetDataTypeStatement(OracleDataType obj, TypeUtilsBase pTypeUtilsInst,
            bool pThrowException, DatabaseVersion dbVersion, string schemaName, bool isDDLStatement, bool dropSchema)
        {
            string typeSchema = obj.StoredTypeSchema;
            if (DropsSchema(typeSchema, schemaName, dropSchema))
                obj.StoredTypeSchema = String.Empty;
            try
            {
                return GetDataTypeStatement(obj, pTypeUtilsInst, pThrowException, dbVersion, null, true);
            }
            finally
            {
                obj.StoredTypeSchema = typeSchema;
            }
        }

        internal static string GetDataTypeStatement(PLSQLDataType obj, TypeUtilsBase pTypeUtilsInst,
            bool pThrowException, bool pGenParamType, DatabaseVersion dbVersion, string schemaName,
            bool isDDLStatement, bool dropSchema)
        {
            string typeSchema = obj.StoredTypeSchema;
            if (DropsSchema(typeSchema, schemaName, dropSchema))
                obj.StoredTypeSchema = String.Empty;
            try
            {
                return GetDataTypeStatement(obj, pTypeUtilsInst, pThrowException, pGenParamType, dbVersion, null, true);
            }
            finally
            {
                obj.StoredTypeSchema = typeSchema;
            }
        }

        private static bool DropsSchema(string typeSchema, string schemaName, bool dropSchema)
        {
            return dropSchema && !String.IsNullOrEmpty(typeSchema) && schemaName != null
                && String.Equals(Utils.RemoveQuotes(typeSchema), Utils.RemoveQuotes(schemaName), StringComparison.Ordinal);
        }
    }
}
