/*
 * Expression objects handed to the Visual Studio debugger. Only synchronous evaluation works: it
 * asks the subclass for a debug property and reports success when one is produced. Abort and
 * asynchronous evaluation return E_NOTIMPL. The PL/SQL subclass builds a PL/SQL property from the
 * stored expression text and value.
 */
namespace Oracle.VsDevTools
{
    #region Imports

    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Debugger.Interop;

    #endregion Imports

    internal abstract class OracleDebugExpression : IDebugExpression2
    {
        #region Member Variables

        protected string m_strExpression;
        protected OracleDebugStackFrame m_stackFrame;
        /// <summary>
        /// Passed in at construction. The PL/SQL subclass builds its result from this value and the
        /// expression text, not from the stack frame.
        /// </summary>
        protected JDWPValue m_jdwpValue;

        #endregion Member Variables

        #region Constructors

        protected OracleDebugExpression(string strExpr, OracleDebugStackFrame stackFrame, JDWPValue jdwpValue)
        {
            m_strExpression = strExpr;
            m_stackFrame = stackFrame;
            m_jdwpValue = jdwpValue;
        }

        #endregion Constructors

        #region IDebugExpression2 Members

        // Cancels asynchronous expression evaluation
        int IDebugExpression2.Abort()
        {
            return VSConstants.E_NOTIMPL;
        }

        // This is how the IDE asks the debug engine to asynchronously evaluate an expression, which we don't intend to.
        int IDebugExpression2.EvaluateAsync(enum_EVALFLAGS dwFlags, IDebugEventCallback2 pExprCallback)
        {
            return VSConstants.E_NOTIMPL;
        }

        // This is how the IDE asks the debug engine to evaluate an expression synchronously.
        int IDebugExpression2.EvaluateSync(enum_EVALFLAGS dwFlags, uint dwTimeout, IDebugEventCallback2 pExprCallback, out IDebugProperty2 ppResult)
        {
            // Flags, timeout and callback are ignored, and the result is E_FAIL unless
            // GetDebugPropertyObject returns a non-null property.
            int hr = VSConstants.E_FAIL;
            ppResult = ((OracleDebugExpression)this).GetDebugPropertyObject();

            if (ppResult != null)
            {
                hr = VSConstants.S_OK;
            }

            return hr;
        }

        #endregion IDebugExpression2 Members

        #region Member Methods

        internal abstract OracleDebugProperty GetDebugPropertyObject();

        #endregion Member Methods
    }

    internal class OracleDebugPlsqlExpression : OracleDebugExpression
    {
        #region Constructors

        internal OracleDebugPlsqlExpression(string strExpr, OracleDebugStackFrame stackFrame, JDWPValue jdwpValue)
            : base(strExpr, stackFrame, jdwpValue)
        {
        }

        #endregion Constructors

        #region Overrides
        /// <summary>
        /// A new property object is created on each call.
        /// </summary>
        internal override OracleDebugProperty GetDebugPropertyObject()
        {
            return new OracleDebugPlsqlProperty(m_strExpression, m_jdwpValue);
        }
        #endregion Overrides
    }
}
