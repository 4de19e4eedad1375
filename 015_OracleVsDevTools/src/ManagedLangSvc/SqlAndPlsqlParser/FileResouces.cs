using System.Windows;
using System.Xml.Serialization;


// Implements deserializer of the meta-language used for 
// describing the PLSQL BNF.
namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
    #region Serialized Bnf Files
    /// <summary>
    /// Each member names a serialized grammar resource.
    /// </summary>
    public enum FileResouces
    {
        SerializedPlsqlBNF,
        SerializedSqlBNF,
    };
    #endregion
}
