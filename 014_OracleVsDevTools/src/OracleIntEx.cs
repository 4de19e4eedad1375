/*
 * Internal exception that records an OracleIntExType and uses the type's enum name as its message;
 * every constructor funnels into the two-argument one, defaulting to GenericErr and no inner
 * exception.
 */
using System;

namespace Oracle.VsDevTools 
{
    /// <summary>
    /// Base class for internal exceptions.
    /// </summary>
    internal class OracleIntEx : Exception
    {
        public readonly OracleIntExType ExType;

        public OracleIntEx(Exception inner)
            : this(OracleIntExType.GenericErr, inner) 
        {
        }

        public OracleIntEx()
            : this(OracleIntExType.GenericErr, null)
        {
        }

        public OracleIntEx(OracleIntExType exType)
            : this(exType, null)
        {
        }

        public OracleIntEx(OracleIntExType exType, Exception inner)
            : 
            base(exType.ToString(), inner)
        {
            this.ExType = exType;
        }
    }
}
