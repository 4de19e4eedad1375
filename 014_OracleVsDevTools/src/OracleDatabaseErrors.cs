/*
 * Holds named database error numbers as constants and answers whether an error number means that a
 * referenced object does not exist. The lookup table is built on the first call and kept in a
 * static field; only its keys are checked, and the text values serve as notes.
 */
using System;
using System.Collections;

namespace Oracle.VsDevTools
{
	internal struct OracleDatabaseErrors
	{
		/// Insufficient Privileges
		public const int INSUFFICIENT_PRIVILEGES = 1031;

		/// Drop Failed due dependent Constraints
		public const int DROPFAILED_HAVEDEPENDENTCONSTRAINTS = 2449;
    
		/// Drop Failed due due to User dependencies.
		public const int USER_DEFINED_TYPE_HAS_DEPENDENCIES = 2303;

		/// Synonym has dependencies
		public const int SYNONYMHASDEPENDENCIES = 22933;

		/// Queue Table has dependent Queues.
		public const int QUEUETABLEHASDEPENDENTQUEUES = 24012;

		private static Hashtable ObjectNotExists;

		public static bool IsObjectNotExistsError(int errorNumber)
		{
			if (ObjectNotExists == null)
			{
				ObjectNotExists = new Hashtable();
				ObjectNotExists.Add(942,   "Table//View Does not Exist");
				ObjectNotExists.Add(4043,  "func/Proc/Object/Package/Body etc Does not Exist");
				ObjectNotExists.Add(2024,  "Database Link Does not Exist");
				ObjectNotExists.Add(943,   "Cluster Does not Exist");
				ObjectNotExists.Add(30333, "Dimension Does not Exist");
				ObjectNotExists.Add(1418,  "Index Does not Exist");
				ObjectNotExists.Add(29833, "IndexType Does not Exist");
				ObjectNotExists.Add(12003, "Materialized View Does not Exist");
				ObjectNotExists.Add(29807, "Operator Does not Exist");
				ObjectNotExists.Add(18002, "Outline Does not Exist");
				ObjectNotExists.Add(2380,  "Profile Does not Exist");
				ObjectNotExists.Add(1919,  "Role Does not Exist");
				ObjectNotExists.Add(2289,  "sequence Does not Exist");
				ObjectNotExists.Add(1432,  "Synonym Does not Exist");
				ObjectNotExists.Add(1434,  "Public Synonym Does not Exist");
				ObjectNotExists.Add(4080,  "Trigger Does not Exist");
				ObjectNotExists.Add(1918,  "User Does not Exist");
				ObjectNotExists.Add(959,   "TableSpace Does not Exist");
			}
			// Keys are boxed ints, so matching is by value: 942 returns true, while 1031, the
			// insufficient-privileges constant, and a negated form such as -942 return false.
			if (ObjectNotExists.ContainsKey(errorNumber)) return true;
			return false;
		}
	}
}
