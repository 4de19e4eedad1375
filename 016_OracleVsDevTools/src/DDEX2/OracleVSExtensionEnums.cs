/*
 * Declares an All/Any match mode and a product list starting at None.
 */
using System;

namespace Oracle.VsDevTools.DDEX2
{
    [Serializable]
    internal enum OracleCategoryFilterConditionsMatchMode
    {
        All, Any
    }

    internal enum CfgProducts { None, ODPU, ODPM, ODPUEF6, ODPMEF6 };
}
