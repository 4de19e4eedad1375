/*
 * Attaches a handler to document data for an integer object type and reports success as bool.
 */
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX_Interface
    {
    internal interface IOracleProviderDocumentDataEventConnector
        {
        bool AttachEventHandler(OracleUILDocDataBase dd, int objectType);
        }
    }
