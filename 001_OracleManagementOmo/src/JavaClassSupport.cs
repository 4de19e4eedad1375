using System;

namespace Oracle.Management.Support
{
    /// <summary>
    /// Names shared with the Java class support: the column of the Java class query that holds the owner.
    /// </summary>
    internal class JavaClassSupport
    {
        // The JAVACLASSSQL query of ConnectionSQLContainer returns the owner in its OWNER column.
        internal const string OWNERINDICATOR = "OWNER";

        private JavaClassSupport()
        {
        }
    }
}
