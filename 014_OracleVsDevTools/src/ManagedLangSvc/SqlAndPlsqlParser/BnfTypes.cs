/*
 * Grammar node kinds; Unknown is 0 and therefore the default value.
 */
namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
    {
    public enum BnfTypes
        {
        Unknown, UNION, JOIN, OPT, ITER0, ITER1, GRP
        }
    }
