using System;
using System.Xml.Serialization;

// Implements deserializer of the metalanguage used for 
// describing the PL/SQL BNF.
namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{    
    #region Serialized Bnf File Type Flags
    public enum BnfTypes
    {
        /// <summary>
        /// Unknown also covers terminals, which have no composite structure.
        /// </summary>
        Unknown,    // unknown or terminal
        UNION,      // one| two
        JOIN,       // |
        OPT,        // [ ]
        ITER0,      // { }*
        /// <summary>
        /// ITER0 allows zero repetitions and ITER1 needs at least one.
        /// </summary>
        ITER1,      // DIGIT+
        GRP         // ( )
    };
    #endregion
}
