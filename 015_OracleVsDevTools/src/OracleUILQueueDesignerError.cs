/*
 * Describes an error raised by the queue designer. It passes the message text, continue options,
 * exception and silent flag to OracleUILDocDataError, and can also name the data column involved.
 * Every overload funnels into the seven-argument constructor. The shorter overloads supply no
 * continue text, no continuation, no exception and a non-silent flag.
 */
using System;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools {
  public class OracleUILQueueDesignerError : OracleUILDocDataError {
    public readonly string DataColumnName;
    public const int IdQueueNoLongerExists = 2;
    public const int IdQueueSubscriberAddError = 3;
    public const int IdQueueSubscriberAlterError = 4;
    public const int IdQueueSubscriberRemoveError = 5;
    public const int IdQueuePropagationAddError = 3;
    public const int IdQueuePropagationAlterError = 4;
    public const int IdQueuePropagationRemoveError = 5;
    
    public OracleUILQueueDesignerError(
      OracleUILQueueDesigner docData, int id, string text
    ) : this(docData, id, text, null, false, null, false) {
    }
    
    public OracleUILQueueDesignerError(
      OracleUILQueueDesigner docData, int id, string text, Exception ex
    ) : this(docData, id, text, null, false, ex, false) {
    }

    public OracleUILQueueDesignerError(
      OracleUILQueueDesigner docData, int id, string text, 
      string dataColumnName
    ) : this(docData, id, text, null, false, null, false, dataColumnName) {
    }

    public OracleUILQueueDesignerError(
      OracleUILQueueDesigner docData, int id, string text, Exception ex,
      string dataColumnName
    ) : this(docData, id, text, null, false, ex, false, dataColumnName) {
    }

    /// <summary>
    /// Runs the seven-argument constructor first, then asserts that dataColumnName is present.
    /// Overloads without a column name leave DataColumnName null.
    /// </summary>
    public OracleUILQueueDesignerError(
      OracleUILQueueDesigner docData, int id, string text,
      string continueText, bool canContinue, Exception ex, bool silent,
      string dataColumnName
    ) : this(docData, id, text, continueText, canContinue, ex, silent) {
      OracleSVCDbg.Assert(dataColumnName != null, 
        "dataColumnName cannot be null");
      
      DataColumnName = dataColumnName;
    }
    
    public OracleUILQueueDesignerError(
      OracleUILQueueDesigner docData, int id, string text,
      string continueText, bool canContinue, Exception ex, bool silent
    ) : base(docData, id, text, continueText, canContinue, ex, silent) {
    }
  }
}
