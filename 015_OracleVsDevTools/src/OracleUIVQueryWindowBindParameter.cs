/*
 * Shows the parameter dialog used to bind variables in query windows, building on the shared
 * parameter dialog and a UIL query-window bind parameter object. The constructor hands that object
 * to the base dialog and also keeps a typed reference, then sets the help key, the caption taken
 * from the object and the parameter label text. GetTypeNamesForDisplay starts from the object's
 * PL/SQL type list for the given direction and removes entries. It drops TABLE and REF_CURSOR for
 * Input and InputOutput, and drops CLOB, BLOB, NVARCHAR2 and NCLOB for every direction.
 * GetParamTypeFromString turns a displayed type name back into its numeric type through
 * OracleUILPLSQLParameter.
 */
#region Using Directives

using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Oracle.Management.Omo;
using Oracle.VsDevTools;
using Oracle.VsDevTools.DDEX;

#endregion

namespace Oracle.VsDevTools
{
    /// <summary>
    ///  Main dialog for binding parameters in the query windows.
    /// </summary>
    internal class OracleUIVQueryWindowBindParameter : OracleUIVParamDialog
    {       
        #region Private Services
        #region IDE Services
        
        private System.ComponentModel.IContainer components;
        
        #endregion
        #endregion

        #region Private Members
        /// <summary>
        /// Typed reference to the same object passed to the base constructor, kept so
        /// GetTypeNamesForDisplay can call GetPLSQLTypesForDisplay.
        /// </summary>
        private readonly OracleUILQueryWindowBindParameter m_uilQWBindParamDialog;
        #endregion
        #region Windows Forms Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "OracleUIVQueryWindowBindParameter";
        }
        #endregion

        #region Public Constructor

        /// <summary>
        /// Constructor sets the title, the help key and the parameters label.
        /// </summary>
        /// <param name="uilparamDialog"></param>
        public OracleUIVQueryWindowBindParameter(OracleUILQueryWindowBindParameter uilparamDialog)
            : base(uilparamDialog)
        {
            // Runs before the caption is set, so the designer's placeholder title is overwritten
            // by uilparamDialog.Caption.
            InitializeComponent();

            m_uilQWBindParamDialog = uilparamDialog;

            // Key passed on when the dialog's help is requested.
            this.RunDialogHelpKey = "Oracle.ODT.VSDevTools.QueryParameter_Dialog";

            Text = uilparamDialog.Caption;
            // The localized label text gets a trailing colon appended.
            m_parametersLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionPMapParameters) + ":";
        }
        #endregion 
        #region PL/SQL types not supported in boundvariables


        /// <summary>
        /// We are going to override this function, so that we do not offer cursors as a drop down column...
        /// </summary>
        protected override System.Collections.ArrayList GetTypeNamesForDisplay(System.Data.ParameterDirection paramDir)
        {
            // Copies the list into a new ArrayList, so the removals below don't change the
            // collection the UIL object returned.
            ArrayList enums = new ArrayList(m_uilQWBindParamDialog.GetPLSQLTypesForDisplay(paramDir));

            // ArrayList.Remove drops only the first matching entry and does nothing when none is
            // left, so each call removes at most one display name.
            if (paramDir == System.Data.ParameterDirection.Input ||
                paramDir == System.Data.ParameterDirection.InputOutput)
            {
                enums.Remove(OracleUILPLSQLParameter.GetParamTypeForDisplay(PLSQLType.TABLE));
                enums.Remove(OracleUILPLSQLParameter.GetParamTypeForDisplay(PLSQLType.TABLE));
                enums.Remove(OracleUILPLSQLParameter.GetParamTypeForDisplay(PLSQLType.REF_CURSOR));
                enums.Remove(OracleUILPLSQLParameter.GetParamTypeForDisplay(PLSQLType.TABLE));
            }

            // These removals apply to every direction, including Output and ReturnValue.
            enums.Remove(OracleUILPLSQLParameter.GetParamTypeForDisplay(PLSQLType.CLOB));
            enums.Remove(OracleUILPLSQLParameter.GetParamTypeForDisplay(PLSQLType.BLOB));
            enums.Remove(OracleUILPLSQLParameter.GetParamTypeForDisplay(PLSQLType.NVARCHAR2));
            enums.Remove(OracleUILPLSQLParameter.GetParamTypeForDisplay(PLSQLType.NCLOB));
            return enums;
        }

        /// <summary>
        /// Gets parameter type from string.
        /// </summary>
        /// <param name="typeName">input custom string.</param>
        /// <returns>PL/SQL type in int.</returns>
        protected override int GetParamTypeFromString(string typeName)
        {
            // Delegates to OracleUILPLSQLParameter, the same class whose display names
            // GetTypeNamesForDisplay filters.
            return OracleUILPLSQLParameter.GetParameterTypefromString(typeName);
        }
        #endregion
    }
}
