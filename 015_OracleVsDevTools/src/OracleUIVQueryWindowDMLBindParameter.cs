/*
 * Bind-parameter dialog for DML run from the query window, built on the shared parameter dialog.
 * It keeps its controller, hides the parameter direction column, and sets its help key, caption
 * and label. The data type list comes from the controller, with the types in DBtypesNotSupported
 * removed. Type names chosen in the grid are turned back into integer type codes by a static
 * parser.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Collections;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft;
using System.Data;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    internal class OracleUIVQueryWindowDMLBindParameter : OracleUIVParamDialog
    {
        /// <summary>
        /// Types left out of the type list: LOB, BFILE, LONG, binary floating point, DATE and the
        /// timestamp variants.
        /// </summary>
        public DataBaseType[] DBtypesNotSupported = new DataBaseType[]{ DataBaseType.CLOB, DataBaseType.NCLOB, DataBaseType.BLOB,
            DataBaseType.BFILE, DataBaseType.LONG, DataBaseType.LONG_RAW, DataBaseType.BINARY_DOUBLE, DataBaseType.BINARY_FLOAT, DataBaseType.DATE, DataBaseType.TIMESTAMP, DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE, DataBaseType.TIMESTAMP_WITH_TIME_ZONE
        };
        
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Kept with its concrete type so GetTypeNamesForDisplay can ask the controller for its
        /// type list.
        /// </summary>
        private readonly OracleUILQueryWindowDMLBindParameter m_uilQWDMLBindParamDialog;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( System.Boolean disposing )
        {
            if ( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "OracleUIVQueryWindowDMLBindParameter";
        }
        #endregion

        public OracleUIVQueryWindowDMLBindParameter(OracleUILQueryWindowDMLBindParameter uilparamDialog) : base(uilparamDialog)
        {
            InitializeComponent();
            m_uilQWDMLBindParamDialog = uilparamDialog;
            
            // Remove the "Parameter Direction" cell because it doesn't
            // apply to sqlplus parameters.
            m_parametersDataGrid.Columns[uilparamDialog.ParamDirColumn].Visible = false;
            
            RunDialogHelpKey = "Oracle.ODT.VSDevTools.QueryParameter_Dialog";
           
            // This has to come after InitializeComponent, which sets Text to the class name and
            // would otherwise overwrite the caption.
            this.Text = uilparamDialog.Caption;
            
            m_parametersLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionPMapParameters) + ":";
        }

        protected override ArrayList GetTypeNamesForDisplay(ParameterDirection paramDir)
        {
            // The controller's list is copied into a new ArrayList, so the removals below leave
            // the controller's data untouched. Each Remove drops only the first matching entry and
            // ignores types that are absent.
            ArrayList tempList = new ArrayList(m_uilQWDMLBindParamDialog.GetDBTypesForDisplay());
            
            foreach (DataBaseType dbtype in DBtypesNotSupported)
            {
                tempList.Remove(dbtype);
            }
            return tempList;
        }
    
        protected override int GetParamTypeFromString(string typeName)
        {
            // Delegates to OracleUILDatabaseParameter's static parser to get the integer type code
            // for the name.
            return OracleUILDatabaseParameter.GetParameterTypefromString(typeName);
        }

    }
}
