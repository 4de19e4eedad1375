/*
 * Match mode for filter conditions: All is 0, Any is 1.
 */
using System;

namespace Oracle.VsDevTools.DDEX2
	{
    [Serializable]
    internal enum OracleCategoryFilterConditionsMatchMode
	{
		All = 0,
		Any = 1
	}
	}
