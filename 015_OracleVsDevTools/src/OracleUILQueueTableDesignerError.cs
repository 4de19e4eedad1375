/*
 * Describes an error raised by the queue table designer, adding an optional DataColumnName to the
 * base OracleUILDocDataError. The short overloads fill in null continue text, no continuation, no
 * silence, and a null exception where none is passed. Overloads without a column name end at the
 * seven-argument constructor, which forwards everything to the base and leaves DataColumnName
 * null. Overloads with a column name pass through the eight-argument constructor, which asserts
 * that the name is not null.
 */
using System;
using System.Resources;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
  public class OracleUILQueueTableDesignerError : OracleUILDocDataError
  {
    /// <summary>
    /// Error id value for a queue table that no longer exists, passed as the id argument.
    /// </summary>
    public const int IdQueueTableNoLongerExists = 2;

    /// <summary>
    /// Null when the error was built through an overload without a column name.
    /// </summary>
    public readonly string DataColumnName;

    public OracleUILQueueTableDesignerError(OracleUILQueueTableDesigner docData, int id, string text) : this(docData, id, text, null, false, null, false) { }
    public OracleUILQueueTableDesignerError(OracleUILQueueTableDesigner docData, int id, string text, Exception ex) : this(docData, id, text, null, false, ex, false) { }
    public OracleUILQueueTableDesignerError(OracleUILQueueTableDesigner docData, int id, string text, string dataColumnName) : this(docData, id, text, null, false, null, false, dataColumnName) { }
    public OracleUILQueueTableDesignerError(OracleUILQueueTableDesigner docData, int id, string text, Exception ex, string dataColumnName) : this(docData, id, text, null, false, ex, false, dataColumnName) { }

    public OracleUILQueueTableDesignerError(OracleUILQueueTableDesigner docData, int id, string text, string continueText, bool canContinue, Exception ex, bool silent, string dataColumnName) : this(docData, id, text, continueText, canContinue, ex, silent)
    {
      OracleSVCDbg.Assert(dataColumnName != null, "dataColumnName cannot be null");
      DataColumnName = dataColumnName;
    }

    public OracleUILQueueTableDesignerError(OracleUILQueueTableDesigner docData, int id, string text, string continueText, bool canContinue, Exception ex, bool silent) : base(docData, id, text, continueText, canContinue, ex, silent) { }
  }
}
