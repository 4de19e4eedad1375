using System.Windows;
using System.Xml.Serialization;

// Implements deserializer of the metalanguage used for 
// describing the PL/SQL BNF.
namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
    #region IDs of selected parsing rules
    public enum PLSQLRuleIds
    {
        /// <summary>
        /// 1217 is a rule index in the serialized grammar and goes stale if that grammar is
        /// regenerated.
        /// </summary>
        BeginEndRule = 1217,	// {plsql_statement:57} -> plsql_block -> base_begin_rule
        // set to -1 of when the corresponding parser is removed 
        SelectRule = -1,        // {plsql_statement:66} -> query_block
        CreateRule = -1,        // {plsql_statement:47} -> data_manipulation_language_statements
    }
    #endregion
}
