using System.Xml.Serialization;

// Implements deserializer of the metalanguage used for 
// describing the PL/SQL BNF.
namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{    
    #region Serialized Bnf File
    /// <summary>
    /// Both methods return an int status or count.
    /// </summary>
    public interface Streamable
    {
        int WriteToStream( OutputStream ostrm );
        int ReadFromStream( InputStream istrm );
    }
    #endregion
}
