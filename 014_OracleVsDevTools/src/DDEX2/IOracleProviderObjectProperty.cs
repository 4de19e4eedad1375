/*
 * Describes one property by name, maximum length and type, and reads its value from a proxy.
 */
using System;

namespace Oracle.VsDevTools.DDEX2
	{
    internal interface IOracleProviderObjectProperty
        {
        string PropertyName { get;}

        int PropertyMaxLength { get;}

        Type PropertyType { get;}

        object GetPropertyValue(IOracleProviderObjectProxy objectProxy);
        }
	}
