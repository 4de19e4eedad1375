using System;
using System.Collections;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Helper class that compares two OmoObjects for sorting.
	/// </summary>
	public class OmoObjectComparer : IComparer
	{
		private string m_loggedOnUser = string.Empty;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="loggedInUser">The user object display will be based on.</param>
		public OmoObjectComparer(string loggedInUser)
		{
			this.m_loggedOnUser = loggedInUser;
		}

		/// <summary>
		/// Sorting function.
		/// </summary>
		/// <returns>0 if equal -1 if x less than y and 1 if x is bigger than y.</returns>
		public int Compare(object x, object y)
		{
			OmoObject temp1 = x as OmoObject;
			OmoObject temp2 = y as OmoObject;
			// Null arguments, or arguments that are not OmoObjects, throw ArgumentException.
			if (temp1 == null || temp2 == null)
				throw new ArgumentException();
			// Objects with the same owner sort by name. Otherwise the logged-on user's schema
			// comes first, then schemas in invariant-culture order. Example: with user SCOTT,
			// comparing HR against SCOTT returns 1.
			int ret = string.Compare(temp1.m_ownerSchema, temp2.m_ownerSchema, StringComparison.InvariantCulture);
			if (ret == 0)
			{
				return string.Compare(temp1.m_name, temp2.m_name, StringComparison.InvariantCulture);
			}
			else
			{
				if (string.Compare(temp1.m_ownerSchema, this.m_loggedOnUser, StringComparison.InvariantCulture) == 0)	
				{
					return -1;
				}
				if (string.Compare(temp2.m_ownerSchema, this.m_loggedOnUser, StringComparison.InvariantCulture) == 0)	
				{
					return 1;
				}

				return ret;
			}
		}
	}
}
