/*
 * Declares a single contract for attaching event handling to a document data object of a given
 * numeric object type, returning whether the attach worked.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Package;
using Microsoft.Win32;

namespace Oracle.VsDevTools.DDEX_Interface
{
    internal interface IOracleProviderDocumentDataEventConnector
    {
        bool AttachEventHandler(OracleUILDocDataBase dd, Int32 objectType);
    }

}
