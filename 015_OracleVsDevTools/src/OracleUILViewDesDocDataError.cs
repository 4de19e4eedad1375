/*
 * Describes errors raised by the view designer's document data, with numeric ids for view-specific
 * failures and an optional DataColumnName naming the column involved. The shorter constructors
 * fill in defaults and pass everything on to the seven-argument constructor, which hands it to the
 * base class. Only the eight-argument form sets DataColumnName, and it asserts that the name is
 * not null. Errors built without a column name leave DataColumnName null.
 */
namespace Oracle.VsDevTools
{
  using System;
  
  public class OracleUILViewDesDocDataError : OracleUILDocDataError
  {
    public const int IdViewNoLongerExists               =   2;
    public const int IdViewTypeNotSupported             =   3;
    public const int IdViewAlreadyExists                =   4;
    public const int IdErrorWhileDroppingExistingView   =   5;
    public const int IdErrorWhileRenamingView           =   6;
    public const int IdErrorWhileCreatingView           =   7;
    public const int IdXmlRootElementNotSpecified       =   8;

    /// <summary>
    /// Set only by the constructors that take a column name; it stays null in all others.
    /// </summary>
    public readonly string DataColumnName;

    /// <summary>
    /// Uses no continue text, no continue option, no exception and no silent flag.
    /// </summary>
    public OracleUILViewDesDocDataError(OracleUILViewDesDocData docData,
      int id, string text) : this(docData, id, text, null, false, null, false)
    {

    }

    public OracleUILViewDesDocDataError(OracleUILViewDesDocData docData,
      int id, string text, Exception ex) : this(docData, id, text, null, false, ex, false)
    {

    }

    public OracleUILViewDesDocDataError(OracleUILViewDesDocData docData,
      int id, string text, string dataColumnName) : this(docData, id, text, null, false, null, false, dataColumnName)
    {

    }

    public OracleUILViewDesDocDataError(OracleUILViewDesDocData docData,
      int id, string text, Exception ex, string dataColumnName) : this(docData, id, text, null, false, ex, false, dataColumnName)
    {

    }

    public OracleUILViewDesDocDataError(OracleUILViewDesDocData docData,
      int id, string text, string continueText, bool canContinue, Exception ex, bool silent, string dataColumnName) :
      this(docData, id, text, continueText, canContinue, ex, silent)
    {
      OracleSVCDbg.Assert(dataColumnName != null, "dataColumnName cannot be null");
      DataColumnName = dataColumnName;
    }

    public OracleUILViewDesDocDataError(OracleUILViewDesDocData docData,
      int id, string text, string continueText, bool canContinue, Exception ex, bool silent) : 
      base(docData, id, text, continueText, canContinue, ex, silent)
    {

    }
  }
}
