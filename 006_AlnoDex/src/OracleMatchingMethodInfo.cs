/*
 * Serializable holder that pairs a reflected method with its parameters, a parameter count and a
 * match flag.
 */
using System;
using System.Reflection;

using Oracle.DataAccess.Client;

namespace AlnoDex
{
    [Serializable]
    internal class OracleMatchingMethodInfo
    {
        internal MethodInfo m_methodInfo = null;
        internal ParameterInfo[] m_parameterInfo;
        internal int m_numParameterInfo;
        /// <summary>
        /// Starts as NO_MATCH, so a new instance reports no match until the flag is set.
        /// </summary>
        internal OracleMethodParamMatch m_flag = OracleMethodParamMatch.NO_MATCH;
    }
}
