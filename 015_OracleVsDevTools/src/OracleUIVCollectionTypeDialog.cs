/*
 * Editor for a collection user-defined type, built on the shared UDT dialog base. It adds a limit
 * field that is shown and bound only for varray collections. The constructor creates controls
 * first, then hooks the limit controller into the base's controller list, loads captions, and
 * prepares a type row and one element row. Finally, RefreshAll binds every controller to the first
 * TYPEINFO row and refreshes them. The collection kind also selects the help topic, and
 * user-defined element types get an empty detail panel.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Text;
using Oracle.VsDevTools;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// Derived dialog that reuses most of the base controls and only moves, resizes or hides them.
	/// </summary>
	internal class OracleUIVCollectionTypeDialog : OracleUIVUDTDialogBase
	{
        /// <summary>
        /// Contains the properties of the collection type
        /// </summary>
        private System.Windows.Forms.Panel m_pCollectionTypeProperties;

        /// <summary>
        /// Label for the limit of array type of the collection
        /// </summary>
        private Label m_lLimitOfVarray;

        /// <summary>
        /// The textbox for typing the limit for the varray type
        /// </summary>
        private TextBox m_txtLimitOfVarray;

        /// <summary>
        /// Instance of the controller for handling limitation of varray
        /// </summary>
        private OracleUIVConTextBox m_tbcLimitOfVarray;

        /// <summary>
        /// Exact UIL Dialog Reference
        /// </summary>
        private OracleUILCollectionTypeDialog m_exactUILDlgRef;

		/// <summary>
		/// Keeps the uilDialog reference as its own type, because TypeOfCollection is read from it
		/// later.
		/// </summary>
		internal OracleUIVCollectionTypeDialog( OracleUILCollectionTypeDialog uilDialog ) :
            base( uilDialog )
		{
            m_exactUILDlgRef = uilDialog;

			InitializeComponent();
            // Must follow InitializeComponent, since it needs the limit controls. It must also
            // precede RefreshAll, so the limit controller is in m_genControllers when rows are
            // assigned.
            HookCustomControls();
            InitializeFromResourceFile();

            // RefreshAll reads row 0 of the TYPEINFO table, so this row preparation has to happen
            // before it.
            uilDialog.InitNewTypeRow();

            DataRow newRow = m_cElemAttribMaster.AddNewRow( false );
            // AddNewRow may return null, in which case no element row is initialized.
            if (newRow != null)
            {
                uilDialog.InitNewElementRow( newRow );
            }
            
            RefreshAll();
            OracleUIVHelper.RegisterControlsForTooTip( this.Controls, null );
		}

        private void InitializeFromResourceFile()
        {
            // Propagate the captions to the controls
            this.Text = m_uilDialog.GetDialogCaption();
            // Reuses the base group box for element properties, with a caption specific to this
            // dialog.
            this.m_gbElementAttribDetails.Text =
                OracleSVCRes.GetString( OracleRESStr.LblCaptionElementPropertiesInUDTDialog );
            this.m_lLimitOfVarray.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionVarrayLimit );
        }

        /// <summary>
        /// Designer layout for the base controls plus the limit panel. The attribute grid and the
        /// element name controls are hidden, and the limit panel sits between the common panel and
        /// the element group box.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_pCollectionTypeProperties = new System.Windows.Forms.Panel();
            this.m_txtLimitOfVarray = new System.Windows.Forms.TextBox();
            this.m_lLimitOfVarray = new System.Windows.Forms.Label();
            this.m_pCommonUDT1.SuspendLayout();
            this.m_pAttributeDataGrid.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.m_dgAttributeElement ) ).BeginInit();
            this.m_gbElementAttribDetails.SuspendLayout();
            this.m_dpAttribElemDetaisl.SuspendLayout();
            this.m_dpDayPrecision.SuspendLayout();
            this.m_dpNumericPrecisionOnly.SuspendLayout();
            this.m_gbDayPrecision.SuspendLayout();
            this.m_dpSizeOnly.SuspendLayout();
            this.m_dpYearPrecision.SuspendLayout();
            this.m_dpnumericPrecisionScale.SuspendLayout();
            this.m_dpsizeAndLengthSem.SuspendLayout();
            this.m_dpscaleForTimeStampType.SuspendLayout();
            this.m_pCollectionTypeProperties.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_schemaNameLabel
            // 
            this.m_schemaNameLabel.Name = "m_schemaNameLabel";
            // 
            // m_cbSchemaName
            // 
            this.m_cbSchemaName.Name = "m_cbSchemaName";
            // 
            // m_typeNameLabel
            // 
            this.m_typeNameLabel.Name = "m_typeNameLabel";
            // 
            // m_tbTypeName
            // 
            this.m_tbTypeName.Name = "m_tbTypeName";
            // 
            // m_pCommonUDT1
            // 
            this.m_pCommonUDT1.Name = "m_pCommonUDT1";
            // 
            // m_helpButton
            // 
            this.m_helpButton.Location = new System.Drawing.Point( 385, 286 );
            this.m_helpButton.Name = "m_helpButton";
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.Location = new System.Drawing.Point( 301, 286 );
            this.m_cancelButton.Name = "m_cancelButton";
            // 
            // m_okButton
            // 
            this.m_okButton.Location = new System.Drawing.Point( 217, 286 );
            this.m_okButton.Name = "m_okButton";
            // 
            // m_pAttributeDataGrid
            // 
            this.m_pAttributeDataGrid.Location = new System.Drawing.Point( 32, 128 );
            this.m_pAttributeDataGrid.Name = "m_pAttributeDataGrid";
            this.m_pAttributeDataGrid.Size = new System.Drawing.Size( 224, 152 );
            this.m_pAttributeDataGrid.Visible = false;
            // 
            // m_dgAttributeElement
            // 
            this.m_dgAttributeElement.Name = "m_dgAttributeElement";
            // 
            // m_gbElementAttribDetails
            // 
            this.m_gbElementAttribDetails.Location = new System.Drawing.Point( 6, 96 );
            this.m_gbElementAttribDetails.Name = "m_gbElementAttribDetails";
            this.m_gbElementAttribDetails.Size = new System.Drawing.Size( 426, 150 );
            // 
            // m_dpAttribElemDetaisl
            // 
            this.m_dpAttribElemDetaisl.ActivePanel = this.m_dpnumericPrecisionScale;
            this.m_dpAttribElemDetaisl.Location = new System.Drawing.Point( 6, 52 );
            this.m_dpAttribElemDetaisl.Name = "m_dpAttribElemDetaisl";
            this.m_dpAttribElemDetaisl.Size = new System.Drawing.Size( 409, 90 );
            // 
            // m_dpDayPrecision
            // 
            this.m_dpDayPrecision.Name = "m_dpDayPrecision";
            this.m_dpDayPrecision.Size = new System.Drawing.Size( 409, 90 );
            // 
            // m_dpNumericPrecisionOnly
            // 
            this.m_dpNumericPrecisionOnly.Name = "m_dpNumericPrecisionOnly";
            this.m_dpNumericPrecisionOnly.Size = new System.Drawing.Size( 409, 90 );
            // 
            // m_gbDayPrecision
            // 
            this.m_gbDayPrecision.Location = new System.Drawing.Point( 2, 0 );
            this.m_gbDayPrecision.Name = "m_gbDayPrecision";
            this.m_gbDayPrecision.Size = new System.Drawing.Size( 408, 87 );
            // 
            // m_lDayPrecision
            // 
            this.m_lDayPrecision.Name = "m_lDayPrecision";
            // 
            // m_lFractionalSecondPrecision
            // 
            this.m_lFractionalSecondPrecision.Name = "m_lFractionalSecondPrecision";
            // 
            // m_dpSizeOnly
            // 
            this.m_dpSizeOnly.Name = "m_dpSizeOnly";
            this.m_dpSizeOnly.Size = new System.Drawing.Size( 400, 80 );
            // 
            // m_dpYearPrecision
            // 
            this.m_dpYearPrecision.Name = "m_dpYearPrecision";
            this.m_dpYearPrecision.Size = new System.Drawing.Size( 400, 80 );
            // 
            // m_dpnumericPrecisionScale
            // 
            this.m_dpnumericPrecisionScale.Name = "m_dpnumericPrecisionScale";
            this.m_dpnumericPrecisionScale.Size = new System.Drawing.Size( 409, 90 );
            // 
            // m_dpsizeAndLengthSem
            // 
            this.m_dpsizeAndLengthSem.Name = "m_dpsizeAndLengthSem";
            this.m_dpsizeAndLengthSem.Size = new System.Drawing.Size( 400, 80 );
            // 
            // m_bPreviewSql
            // 
            this.m_bPreviewSql.Location = new System.Drawing.Point( 12, 260 );
            this.m_bPreviewSql.Name = "m_bPreviewSql";
            this.m_bPreviewSql.Size = new System.Drawing.Size( 140, 25 );
            // 
            // m_txtSizeAndSemantic
            // 
            this.m_txtSizeAndSemantic.Location = new System.Drawing.Point( 197, 0 );
            this.m_txtSizeAndSemantic.Name = "m_txtSizeAndSemantic";
            this.m_txtSizeAndSemantic.Size = new System.Drawing.Size( 205, 21 );
            // 
            // m_lSizeAndSemantic
            // 
            this.m_lSizeAndSemantic.Location = new System.Drawing.Point( 0, 0 );
            this.m_lSizeAndSemantic.Name = "m_lSizeAndSemantic";
            // 
            // m_lLengthSemantics
            // 
            this.m_lLengthSemantics.Location = new System.Drawing.Point( 0, 26 );
            this.m_lLengthSemantics.Name = "m_lLengthSemantics";
            // 
            // m_txtFractionalSecondPrecision
            // 
            this.m_txtFractionalSecondPrecision.Location = new System.Drawing.Point( 195, 52 );
            this.m_txtFractionalSecondPrecision.Name = "m_txtFractionalSecondPrecision";
            this.m_txtFractionalSecondPrecision.Size = new System.Drawing.Size( 205, 21 );
            // 
            // m_txtDayPrecision
            // 
            this.m_txtDayPrecision.Location = new System.Drawing.Point( 195, 26 );
            this.m_txtDayPrecision.Name = "m_txtDayPrecision";
            this.m_txtDayPrecision.Size = new System.Drawing.Size( 205, 21 );
            // 
            // m_txtNumPrecisionOnly
            // 
            this.m_txtNumPrecisionOnly.Location = new System.Drawing.Point( 197, 0 );
            this.m_txtNumPrecisionOnly.Name = "m_txtNumPrecisionOnly";
            this.m_txtNumPrecisionOnly.Size = new System.Drawing.Size( 205, 21 );
            // 
            // m_lNumPrecisionOnly
            // 
            this.m_lNumPrecisionOnly.Location = new System.Drawing.Point( 0, 0 );
            this.m_lNumPrecisionOnly.Name = "m_lNumPrecisionOnly";
            // 
            // m_txtSize
            // 
            this.m_txtSize.Location = new System.Drawing.Point( 197, 0 );
            this.m_txtSize.Name = "m_txtSize";
            this.m_txtSize.Size = new System.Drawing.Size( 205, 21 );
            // 
            // m_lSize
            // 
            this.m_lSize.Location = new System.Drawing.Point( 0, 0 );
            this.m_lSize.Name = "m_lSize";
            // 
            // m_txtYearPrecision
            // 
            this.m_txtYearPrecision.Location = new System.Drawing.Point( 197, 0 );
            this.m_txtYearPrecision.Name = "m_txtYearPrecision";
            this.m_txtYearPrecision.Size = new System.Drawing.Size( 205, 21 );
            // 
            // m_lYearPrecision
            // 
            this.m_lYearPrecision.Location = new System.Drawing.Point( 0, 0 );
            this.m_lYearPrecision.Name = "m_lYearPrecision";
            // 
            // m_txtNumericPrecision
            // 
            this.m_txtNumericPrecision.Location = new System.Drawing.Point( 197, 0 );
            this.m_txtNumericPrecision.Name = "m_txtNumericPrecision";
            this.m_txtNumericPrecision.Size = new System.Drawing.Size( 205, 21 );
            // 
            // m_lNumericPrecision
            // 
            this.m_lNumericPrecision.Location = new System.Drawing.Point( 0, 0 );
            this.m_lNumericPrecision.Name = "m_lNumericPrecision";
            // 
            // m_txtNumericScale
            // 
            this.m_txtNumericScale.Location = new System.Drawing.Point( 197, 26 );
            this.m_txtNumericScale.Name = "m_txtNumericScale";
            this.m_txtNumericScale.Size = new System.Drawing.Size( 205, 21 );
            // 
            // m_lNumericScale
            // 
            this.m_lNumericScale.Location = new System.Drawing.Point( 0, 26 );
            this.m_lNumericScale.Name = "m_lNumericScale";
            // 
            // m_lElemAttribName
            // 
            this.m_lElemAttribName.Name = "m_lElemAttribName";
            this.m_lElemAttribName.Visible = false;
            // 
            // m_lElemAttribType
            // 
            this.m_lElemAttribType.Location = new System.Drawing.Point( 6, 26 );
            this.m_lElemAttribType.Name = "m_lElemAttribType";
            // 
            // m_txtElemAttribName
            // 
            this.m_txtElemAttribName.Name = "m_txtElemAttribName";
            this.m_txtElemAttribName.Visible = false;
            // 
            // m_cbElemAttribType
            // 
            this.m_cbElemAttribType.Location = new System.Drawing.Point( 203, 26 );
            this.m_cbElemAttribType.Name = "m_cboxElemAttribType";
            this.m_cbElemAttribType.Size = new System.Drawing.Size( 205, 21 );
            // 
            // m_cbLengthSemantics
            // 
            this.m_cbLengthSemantics.Location = new System.Drawing.Point( 197, 26 );
            this.m_cbLengthSemantics.Name = "m_cbLengthSemantics";
            this.m_cbLengthSemantics.Size = new System.Drawing.Size( 205, 21 );
            this.m_cbLengthSemantics.Text = "";
            // 
            // m_dpEmptyPanel
            // 
            this.m_dpEmptyPanel.Name = "m_dpEmptyPanel";
            // 
            // m_dpscaleForTimeStampType
            // 
            this.m_dpscaleForTimeStampType.Name = "m_dpscaleForTimeStampType";
            this.m_dpscaleForTimeStampType.Size = new System.Drawing.Size( 400, 80 );
            // 
            // m_txttimeStampScale
            // 
            this.m_txttimeStampScale.Location = new System.Drawing.Point( 197, 0 );
            this.m_txttimeStampScale.Name = "m_txttimeStampScale";
            this.m_txttimeStampScale.Size = new System.Drawing.Size( 205, 21 );
            // 
            // m_ltimeStampScale
            // 
            this.m_ltimeStampScale.Location = new System.Drawing.Point( 0, 0 );
            this.m_ltimeStampScale.Name = "m_ltimeStampScale";
            //
            // m_pCollectionTypeProperties
            //
            this.m_pCollectionTypeProperties.Controls.Add( this.m_txtLimitOfVarray );
            this.m_pCollectionTypeProperties.Controls.Add( this.m_lLimitOfVarray );
            this.m_pCollectionTypeProperties.Location = new System.Drawing.Point( 12, 65 );
            this.m_pCollectionTypeProperties.Name = "m_pCollectionTypeProperties";
            this.m_pCollectionTypeProperties.Size = new System.Drawing.Size( 432, 31 );
            this.m_pCollectionTypeProperties.TabIndex = 1;
            // 
            // m_txtLimitOfVarray
            // 
            this.m_txtLimitOfVarray.Location = new System.Drawing.Point( 197, 0 );
            this.m_txtLimitOfVarray.Name = "m_txtLimitOfVarray";
            this.m_txtLimitOfVarray.Size = new System.Drawing.Size( 205, 21 );
            this.m_txtLimitOfVarray.TabIndex = 1;
            this.m_txtLimitOfVarray.Text = "";
            // 
            // m_lLimitOfVarray
            // 
            this.m_lLimitOfVarray.Location = new System.Drawing.Point( 0, 0 );
            this.m_lLimitOfVarray.Name = "m_lLimitOfVarray";
            this.m_lLimitOfVarray.Size = new System.Drawing.Size( 130, 17 );
            this.m_lLimitOfVarray.TabIndex = 0;
            this.m_lLimitOfVarray.Text = "Li&mit:";
            this.m_lLimitOfVarray.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OracleUIVCollectionTypeDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size( 5, 14 );
            this.ClientSize = new System.Drawing.Size( 474, 325 );
            this.Controls.Add( this.m_pCollectionTypeProperties );
            this.Name = "OracleUIVCollectionTypeDialog";
            this.Controls.SetChildIndex( this.m_pAttributeDataGrid, 0 );
            this.Controls.SetChildIndex( this.m_pCollectionTypeProperties, 0 );
            this.Controls.SetChildIndex( this.m_gbElementAttribDetails, 0 );
            this.Controls.SetChildIndex( this.m_helpButton, 0 );
            this.Controls.SetChildIndex( this.m_okButton, 0 );
            this.Controls.SetChildIndex( this.m_cancelButton, 0 );
            this.Controls.SetChildIndex( this.m_pCommonUDT1, 0 );
            this.Controls.SetChildIndex( this.m_bPreviewSql, 0 );
            this.m_pCommonUDT1.ResumeLayout(false);
            this.m_pAttributeDataGrid.ResumeLayout(false);
            ( (System.ComponentModel.ISupportInitialize)( this.m_dgAttributeElement ) ).EndInit();
            this.m_gbElementAttribDetails.ResumeLayout(false);
            this.m_dpAttribElemDetaisl.ResumeLayout(false);
            this.m_dpDayPrecision.ResumeLayout(false);
            this.m_dpNumericPrecisionOnly.ResumeLayout(false);
            this.m_gbDayPrecision.ResumeLayout(false);
            this.m_dpSizeOnly.ResumeLayout(false);
            this.m_dpYearPrecision.ResumeLayout(false);
            this.m_dpnumericPrecisionScale.ResumeLayout(false);
            this.m_dpsizeAndLengthSem.ResumeLayout(false);
            this.m_dpscaleForTimeStampType.ResumeLayout(false);
            this.m_pCollectionTypeProperties.ResumeLayout(false);
            this.ResumeLayout(false);

        }// end of InitializeComponent()


        /// <summary>
        /// Refreshs all the components on this dialog
        /// </summary>
        private void RefreshAll()
        {
            // Every generic controller shares this single type row.
            DataRow typeInfoRow = m_uilDialog.m_dataSetComplete.Tables["TYPEINFO"].Rows[0];
            // All rows are assigned in one pass before any controller refreshes in the next, so no
            // refresh runs while some controllers still lack a row.
            foreach( OracleUIVController controller in m_genControllers )
            {
                controller.Row = typeInfoRow;
            }

            foreach( OracleUIVController controller in m_genControllers )
            {
                controller.Refresh();
            }

            // Element details are refreshed after the type-level controllers.
            m_cElemAttribMaster.RefreshDetails();

            this.PerformLayout();
        }// end of RefreshAll()


        /// <summary>
        /// Hook the custom controls from this dialog
        /// </summary>
        private void HookCustomControls()
        {
            // Only a varray gets a limit controller. For other collection kinds the controls are
            // hidden, and no limit is read or committed.
            if( m_exactUILDlgRef.TypeOfCollection == CollType.Varray )
            {
                m_txtLimitOfVarray.Visible = true;
                m_lLimitOfVarray.Visible = true;

                // Binds the textbox to the VARRAYLIMIT column. Adding it to m_genControllers lets
                // RefreshAll assign its row and refresh it with the rest.
                m_tbcLimitOfVarray = new OracleUIVConTextBox( m_txtLimitOfVarray, new string[] { "VARRAYLIMIT", } );
                m_tbcLimitOfVarray.Refreshing += new OracleUIVConRefreshEventHandler( this.OnVarrayLimitRefreshing );
                m_tbcLimitOfVarray.Committing += new OracleUIVConCommitEventHandler( this.OnVarrayLimitCommitting );
                m_genControllers.Add( m_tbcLimitOfVarray );
            }
            else
            {
                m_txtLimitOfVarray.Visible = false;
                m_lLimitOfVarray.Visible = false;
            }

        }// end of HookCustomControls()


        /// <summary>
        /// Handles the Refreshing event for the textbox which holds the 
        /// limit of the varray collection
        /// </summary>
        /// <param name="sender">the source of the event</param>
        /// <param name="args">the parameters of the event</param>
        private void OnVarrayLimitRefreshing( object sender, OracleUIVConRefreshEventArgs args )
        {
            // Delegates to the base class's shared integer refresh helper.
            OnInt32Refreshing( sender, args, false, 0 );
        }// end of OnVarrayLimitRefreshing()


        /// <summary>
        /// Handles the Committing event for the textbox which holds the 
        /// limit of the varray collection
        /// </summary>
        /// <param name="sender">the source of the event</param>
        /// <param name="args">the parameters of the event</param>
        private void OnVarrayLimitCommitting( object sender, OracleUIVConCommitEventArgs args )
        {
            // Passes 1 and Int32.MaxValue, with the invalid-limit message, to the shared integer
            // commit helper.
            OnInt32Committing( sender, args, false, 0, 1, Int32.MaxValue, 
                null, OracleSVCRes.GetString( OracleRESStr.MsgInvalidVarrayLimit ) );
        }// end of OnVarrayLimitCommitting()


        /// <summary>
        /// Gets the help topic for this dialog
        /// </summary>
        protected override string GetHelpKeyWord()
        {
            // Any collection kind other than Varray falls through to the nested-table topic.
            if( m_exactUILDlgRef.TypeOfCollection == CollType.Varray )
            {
                return "Oracle.ODT.VSDevTools.Udt.Varray_Dialog";
            }
            return "Oracle.ODT.VSDevTools.Udt.Nested_Table_Dialog";
        }


        /// <summary>
        /// Gets User Defined Type Info panel for the specified type
        /// </summary>
        /// <returns>
        /// User Defined Type Info to display in the UDT dialog
        /// </returns>
        protected override OracleUIVDynamicPanel GetPanelForUserDefinedType( string typeOwner, string typeName )
        {
            // Returns the same empty panel for every owner and type name, so a user-defined
            // element type shows no extra detail fields.
            return m_dpEmptyPanel;
        }

    }// end of class OracleUIVCollectionTypeDialog
}
