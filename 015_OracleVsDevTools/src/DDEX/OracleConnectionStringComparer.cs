/*
 * Decides whether two Oracle connection strings name the same connection by parsing each into
 * OracleConnectionProperties, and hands out one shared comparer instance that is created the first
 * time StaticInstance is read.
 */
using System.Collections.Generic;

namespace Oracle.VsDevTools.DDEX
{
	// NOTE: E2E = Managed Data Access = MDA.
	internal class OracleConnectionStringComparer : IEqualityComparer<string>
	{
		private static OracleConnectionStringComparer s_vStaticInstance;
		public static OracleConnectionStringComparer StaticInstance
		{
			get
			{
				if (s_vStaticInstance == null)
				{
					s_vStaticInstance = new OracleConnectionStringComparer();
				}
				return s_vStaticInstance;
			}
		}
		

		#region IEqualityComparer<string> Members

		// Use the Identifier to identifiy uniqueness.
		public bool Equals(string x, string y)
		{
			OracleConnectionProperties vX = new OracleConnectionProperties(x);
			OracleConnectionProperties vY = new OracleConnectionProperties(y);
			return vX.EquivalentTo(vY);
		}

		public int GetHashCode(string x)
		{
			// Both methods parse the string again on every call, and the hash comes from the
			// parsed Identifier rather than from the raw text.
			OracleConnectionProperties vX = new OracleConnectionProperties(x);
			return vX.Identifier.GetHashCode();
		}

		#endregion
	}



}
