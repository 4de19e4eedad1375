namespace OracleInternal.ServiceObjects
{
  // The purpose of this layer is to parse all the selected columns, regardless
  // of the context. For example, if the user has in there subquery like
  // "SELECT a, (SELECT b, c, d FROM t2), e FROM t1;" we will get all b, c, d
  // a, and e, but we will not get from the parent's view: b, c, d, since they
  // are part of the subquery.
  internal enum SqlMacTokTyp
  {
    A_SELECT = 0,
    A_ALL = 1,
    A_UNIQUE = 2,
    A_DISTINCT = 3,
    A_AS = 4,
    A_FROM = 5,
    A_COLUMN = 6,
    A_COLALIAS = 7,
    A_TABLE = 8,
    A_TABALIAS = 9,
    A_COMMA = 10,
    A_AFTERFROM = 11,
    A_PSEUDOCOL = 12,
    A_OTHERS = 13,
    A_UNKNOWN = 14,
    /// <summary>
    /// A_CASE (15) comes after A_UNKNOWN (14), so a range check that stops at A_UNKNOWN misses
    /// A_CASE.
    /// </summary>
    A_CASE = 15
  }

  // This is the microlevel portion of the grammer. This is the part that
  // figures out what exactly the SQL token seen is.
  internal enum SqlMicTokTyp
  {
    I_UNKNOWN = 0,
    I_COMMA = 1,
    I_DOT = 2,
    I_AT = 3,
    I_BPAREN = 4,
    I_EPAREN = 5,
    I_COMMENT = 6,
    I_ASTERISK = 7,
    I_NUMLIT = 8,
    I_NCHARLIT = 9,
    I_CHARLIT = 10,
    I_VARCHAR = 11,
    I_OPER = 12,
    I_HINT = 13,
    I_ERROR = 14,
    /// <summary>
    /// I_FINITO has the highest value (15) among the micro tokens.
    /// </summary>
    I_FINITO = 15
  }

  // This is the main part of the grammer.  It uses mictokens to figure out
  // what exactly is going on at the time, that is, it sees if the sql statement
  // has a column alias in the SQL statement.  It comes up with a stream of
  // macrotokens.
  internal enum SqlState
  {
    S_BEGSQL  = 0,
    S_SELECT  = 1,
    S_INCOLUMN= 2,
    S_NEWCOLUMN=3,
    S_FROM    = 4,
    S_INTABLE = 5,
    S_NEWTABLE= 6,
    S_ENDSQL  = 7,
    S_UNKNOWN = 8,
    /// <summary>
    /// S_INJOIN (9) comes after S_UNKNOWN (8), so S_UNKNOWN is not the upper bound of the states.
    /// </summary>
    S_INJOIN  = 9
  }
}
