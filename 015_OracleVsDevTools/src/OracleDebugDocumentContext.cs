/*
 * Gives the debugger a document position for PL/SQL code: it keeps a moniker and a begin/end text
 * range set at construction, answers name, language and range queries from them, and returns
 * E_NOTIMPL for comparison, code-context enumeration, document lookup and seeking.
 */
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Debugger.Interop;
using System;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
    internal class OracleDebugDocumentContext : IDebugDocumentContext2
    {
        /// <summary>
        /// Returned as the file name for every name type requested in GetName.
        /// </summary>
        private string m_strMonikerName;
        /// <summary>
        /// Start and end of the range, copied out by both GetStatementRange and GetSourceRange.
        /// </summary>
        private TEXT_POSITION m_begPosition;
        private TEXT_POSITION m_endPosition;

        // constructor
        internal OracleDebugDocumentContext(string strMonikerName, TEXT_POSITION begPosition, TEXT_POSITION endPosition)
        {
            m_strMonikerName = strMonikerName;
            m_begPosition = begPosition;
            m_endPosition = endPosition;
        }

        #region IDebugDocumentContext2 Members

        int IDebugDocumentContext2.Compare(enum_DOCCONTEXT_COMPARE Compare, IDebugDocumentContext2[] rgpDocContextSet, uint dwDocContextSetLen, out uint pdwDocContext)
        {
            // There is no code to execute here.
            pdwDocContext = 0;
            return VSConstants.E_NOTIMPL;
        }

        int IDebugDocumentContext2.EnumCodeContexts(out IEnumDebugCodeContexts2 ppEnumCodeCxts)
        {
            // There is no code to execute here.
            ppEnumCodeCxts = null;
            return VSConstants.E_NOTIMPL;
        }

        int IDebugDocumentContext2.GetDocument(out IDebugDocument2 ppDocument)
        {
            // There is no code to execute here.
            ppDocument = null;
            return VSConstants.E_NOTIMPL;
        }

        int IDebugDocumentContext2.GetLanguageInfo(ref string pbstrLanguage, ref Guid pguidLanguage)
        {
            pbstrLanguage = "Oracle PL/SQL";
            // Language is reported as PL/SQL with the language service GUID from the resource
            // table, whatever document this context points at.
            pguidLanguage = OracleRESSat.guidPLSQLLanguageService;
            return VSConstants.S_OK;
        }

        int IDebugDocumentContext2.GetName(enum_GETNAME_TYPE gnType, out string pbstrFileName)
        {
            pbstrFileName = m_strMonikerName;
            return VSConstants.S_OK;
        }

        int IDebugDocumentContext2.GetSourceRange(TEXT_POSITION[] pBegPosition, TEXT_POSITION[] pEndPosition)
        {
            // Source range and statement range are the same here, so this forwards through the
            // interface to GetStatementRange.
            return ((IDebugDocumentContext2)this).GetStatementRange(pBegPosition, pEndPosition);
        }

        int IDebugDocumentContext2.GetStatementRange(TEXT_POSITION[] pBegPosition, TEXT_POSITION[] pEndPosition)
        {
            int hr = VSConstants.S_OK;

            // The caller supplies one-element arrays; a null or empty array makes the write throw,
            // which becomes E_FAIL instead of an exception crossing the COM boundary.
            try
            {
                pBegPosition[0] = m_begPosition;
                pEndPosition[0] = m_endPosition;
             }
            catch (Exception)
            {
                hr = VSConstants.E_FAIL;
            }
            return hr;
        }

        int IDebugDocumentContext2.Seek(int nCount, out IDebugDocumentContext2 ppDocContext)
        {
            // There is no code to execute here.
            ppDocContext = null;
            return VSConstants.E_NOTIMPL;
        }

        #endregion
    }
}
