/*
 * Holds a DataSet for a preview-results dialog. The constructor stores the DataSet in a public
 * read-only field first. It then builds the matching view object, passes itself as owner, and sets
 * that object as the dialog's view.
 */
using EnvDTE80;
using EnvDTE;

using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Data.Common;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.CodeDom.Compiler;

using Microsoft.Win32;
using Oracle.Management.Omo;
using System.Data;

namespace Oracle.VsDevTools
{
	internal class OracleUILDataAdapterPreviewResultsDialog : OracleUILDialogBase 
    {
        private OracleUIVDataAdapterPreviewResultsDialog m_uiv;

        public readonly DataSet DataSet;

        public OracleUILDataAdapterPreviewResultsDialog(DataSet dataSet) 
        {
            
            this.DataSet = dataSet;
            
            m_uiv = new OracleUIVDataAdapterPreviewResultsDialog(this);
            this.UIVDialog = m_uiv;            
		}		
	}
}
