namespace Oracle.VsDevTools
{
	using System;
	using System.Diagnostics;
	using System.Collections;
	using System.Text;
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;
	using Oracle.Management.Omo;
	using Microsoft.Win32;
	using Microsoft.VisualStudio.Shell.Interop;
	using Microsoft.VisualStudio.Shell;


	#region Class OracleUIVUDTDialogBase

	/// <summary>
	/// OracleUIVUDTDialogBase is the base class for all sommon dialog boxes.
	/// This class is responsible for  setting up the common dialog box 
	/// and doing validations on the input.
	/// </summary>
	internal class OracleUIVUDTDialogBase : OracleUIVDialogBase
	{
		protected System.Windows.Forms.ToolTip			                    m_gCellToolTip;

		protected System.Windows.Forms.Label m_schemaNameLabel;
		protected System.Windows.Forms.ComboBox m_cbSchemaName;
		protected System.Windows.Forms.Label m_typeNameLabel;
		protected System.Windows.Forms.TextBox m_tbTypeName;
		protected System.Windows.Forms.Panel m_pCommonUDT1;
		protected System.Windows.Forms.Button m_helpButton;
		protected System.Windows.Forms.Button m_cancelButton;
		protected System.Windows.Forms.Button m_okButton;
		protected System.Windows.Forms.Panel m_pAttributeDataGrid;
		protected OracleUIVFixColumnAndVerticalScrollDataGrid m_dgAttributeElement;
		protected System.Windows.Forms.GroupBox m_gbElementAttribDetails;
		protected OracleUIVDynamicPanelContainer m_dpAttribElemDetaisl;
		protected OracleUIVDynamicPanel m_dpDayPrecision;
		protected OracleUIVDynamicPanel m_dpNumericPrecisionOnly;
		protected System.Windows.Forms.GroupBox m_gbDayPrecision;
		protected System.Windows.Forms.Label m_lDayPrecision;
		protected System.Windows.Forms.Label m_lFractionalSecondPrecision;
		protected OracleUIVDynamicPanel m_dpSizeOnly;
		protected OracleUIVDynamicPanel m_dpYearPrecision;
		protected OracleUIVDynamicPanel m_dpnumericPrecisionScale;
		protected OracleUIVDynamicPanel m_dpsizeAndLengthSem;
		protected System.Windows.Forms.Button m_bPreviewSql;
		protected System.Windows.Forms.TextBox m_txtSizeAndSemantic;
		protected System.Windows.Forms.Label m_lSizeAndSemantic;
		protected System.Windows.Forms.Label m_lLengthSemantics;
		protected System.Windows.Forms.TextBox m_txtFractionalSecondPrecision;
		protected System.Windows.Forms.TextBox m_txtDayPrecision;
		protected System.Windows.Forms.TextBox m_txtNumPrecisionOnly;
		protected System.Windows.Forms.Label m_lNumPrecisionOnly;
		protected System.Windows.Forms.TextBox m_txtSize;
		protected System.Windows.Forms.Label m_lSize;
		protected System.Windows.Forms.TextBox m_txtYearPrecision;
		protected System.Windows.Forms.Label m_lYearPrecision;
		protected System.Windows.Forms.TextBox m_txtNumericPrecision;
		protected System.Windows.Forms.Label m_lNumericPrecision;
		protected System.Windows.Forms.TextBox m_txtNumericScale;
		protected System.Windows.Forms.Label m_lNumericScale;
		protected System.Windows.Forms.Label m_lElemAttribName;
		protected System.Windows.Forms.Label m_lElemAttribType;
		protected System.Windows.Forms.TextBox m_txtElemAttribName;
		protected System.Windows.Forms.ComboBox m_cbElemAttribType;
		protected System.Windows.Forms.ComboBox m_cbLengthSemantics;
		protected OracleUIVDynamicPanel m_dpEmptyPanel;
        protected OracleUIVDynamicPanel m_dpscaleForTimeStampType;
        protected System.Windows.Forms.TextBox m_txttimeStampScale;
        protected System.Windows.Forms.Label m_ltimeStampScale;

		// display name for system.xmltype depends on the default schema.
		// if the default schema for the user is SYS, then display name is SYS.XMLTYPE,
		// else, just XMLTYPE.
		protected OracleUILUDTDialogBase						m_uilDialog;
		protected DataView					m_elemAttribDataView;
		protected DataView					m_generalDataView;

		// the attribute element table
		private System.Windows.Forms.DataGridTableStyle			m_tsElemAttrib;
		private OracleUIVDataGridReadOnlyColumnStyle			m_csElemAttribName;
		private OracleUIVDataGridReadOnlyColumnStyle			m_csElemAttribType;

		// the new staff to replace built-in data grid functionality
		private OracleUIVDataGridLayoutMgr						m_lmDgElemAttrib;

		// the controller that knows about the attribute element table
		protected OracleUIVConDataGrid							m_cElemAttribMaster;
		private OracleUIVConTextBox								m_tbcElemAttribName;
		protected OracleUIVConComboBox							m_cbcElemAttribType;

		// the controller that knows about the attribute element panel
		private OracleUIVController								m_cElemAttribPanel;

		// the controllers for the attribute panels
		private OracleUIVConTextBox								m_tbcNumericScale;
		private OracleUIVConTextBox								m_tbcNumPrecisionOnly;		
		private OracleUIVConTextBox								m_tbcNumericPrecision;
		private OracleUIVConTextBox								m_tbcFractionalSecondPrecision;
		private OracleUIVConTextBox								m_tbcDayPrecision;
		private OracleUIVConTextBox								m_tbcYearPrecision;
		private OracleUIVConTextBox								m_tbcSize;
		private OracleUIVConTextBox								m_tbcSizeAndSemantic;
		private OracleUIVConComboBox							m_cbcLengthSemantics;

        // the controller for schema name
        private OracleUIVConComboBox                            m_cbcSchemaName;

        // the controller for tablename
        private OracleUIVConTextBox                             m_tbcTabName;

        // controller for timestamp scale
        protected OracleUIVConTextBox                           m_tbctimeStampScale;

        protected ArrayList                                     m_genControllers;

		/// <summary>
		/// -1 in both fields means no cell currently owns the tooltip.
		/// </summary>
		private int m_preToolTipHitRow = -1;
		private int m_preToolTipHitCol = -1;

		/// <summary>
		/// Constructor for the common dialog base class.
		/// </summary>
		internal OracleUIVUDTDialogBase():base()
		{
			// The constructor without a dialog leaves m_uilDialog null and hooks no controllers,
			// so the handlers that use m_uilDialog must not run on an instance built this way.
			InitializeComponent();
		}

		/// <summary>
		/// Constructor for the common dialog base class.
		/// </summary>
		internal OracleUIVUDTDialogBase(OracleUILUDTDialogBase uilDialog)
		{
			m_uilDialog = uilDialog;

			// set up tool tip
			m_gCellToolTip = new ToolTip();
			// The tooltip appears 100 ms after the pointer settles on a grid cell.
			m_gCellToolTip.InitialDelay = 100;

			InitializeComponent();
            // Resource strings replace the captions set in InitializeComponent, so the controls
            // must already exist.
            InitializeFromResourceFile();
            // Controllers read m_uilDialog's tables here, so m_uilDialog must be set before this
            // call.
            HookCustomControls();
            SetDefaultValues();

		}

		/// <summary>
		/// Called when the dialog is about to close.
		/// </summary>
		/// <param name="e">Event object.</param>
		private void Dialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(DialogResult == System.Windows.Forms.DialogResult.OK)
			{
				// The dialog only closes on OK once the type is created in the database; if
				// creation fails, the close is cancelled so the user can correct the input and try
				// again.
				e.Cancel = !m_uilDialog.CreateTypeInDB();
			}
			else
				e.Cancel = false;
		}
 
	
		/// <summary>
		/// This event handler translates a DataType enum (displayed as an int) to it's English name and displays it in the grid
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="args">Event arg object.</param>
		private void OnElemAttribTypeFormatDisplay(object sender, OracleUIVDataGridColumnStyleConvertEventArgs args)
		{
			try
			{
				// convert the int into teh english name
				DataRowView dr = m_elemAttribDataView[args.RowNum];

				// get the types
				DataBaseType	dataType = (DataBaseType)dr["DATATYPE"];
				// These columns are cast to string directly, so a DBNull in them throws and the
				// cell shows the "not available" caption instead.
				string udtName = (string)dr["USERDEFINEDTYPE"];
				string udtSchema = (string)dr["USERDEFINEDTYPEOWNER"];

                string s = GetDisplayNameForType(dataType, udtName, udtSchema);

				args.Value = s;
			}catch(Exception e)
			{
				OracleSVCDbg.WriteLine(e);
				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.EXCEPTION,
					"OracleUIVUDTDialogBase.OnElemAttribTypeFormatDisplay",
					"Exception when formatting the display of Element attribute type to be displayed in the attribute element datagrid",
                    (int)0,
					e);

				// On any failure the cell shows a placeholder caption rather than throwing out of
				// the paint path.
				args.Value = OracleSVCRes.GetString(OracleRESStr.CaptionNotAvailable);
			}
		}


		/// <summary>
		/// Called when datagrid of attribute element is about to refresh.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="args">Event arg object.</param>
		private void OnElemAttribMasterRefreshing(object sender, OracleUIVConRefreshEventArgs args)
		{
			args.Enabled = true;
		}

		private void OnElemAttribMasterRefreshingDetails(object sender, System.EventArgs e)
		{
			// Paired with the ResumeLayout in OnElemAttribMasterRefreshedDetails, so the detail
			// controls are re-laid out once and not after each refresh.
			this.SuspendLayout();
		}

		private void OnElemAttribMasterRefreshedDetails(object sender, System.EventArgs e)
		{
			this.ResumeLayout();
		}


		/// <summary>
		/// Called when attribute element name is about to refresh.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="args">Event arg object.</param>
		private void OnElemAttribNameRefreshing(object sender, OracleUIVConRefreshEventArgs args)
		{
			OnIdentifierRefreshing(sender, args);
		}

		/// <summary>
		/// Called when attribute element name is about to commit.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="args">Event arg object.</param>
		private void OnElemAttribNameCommitting(object sender, OracleUIVConCommitEventArgs args)
		{
			// for attribute element, do an extra check to see if there are duplicate
			// attribute names

			// compare with every row
			OracleUIVController controller = (OracleUIVController)sender;
			Control ctl = controller.Control;
			string str = ctl.Text;
			string newName = String.Empty;


			if(str != String.Empty)
			{
				try
				{
					// A parse failure is swallowed here; a null result triggers the quoted retry
					// below.
					OracleUIVHelper.ParseIdentifier(str, out newName);
				}catch
				{
				}

				if(newName == null)
				{
					try
					{
						// As a fallback, the text is upper-cased and quoted, so a name the plain
						// parse rejects is taken literally. For example, my attr is tried as "MY
						// ATTR".
						OracleUIVHelper.ParseIdentifier(String.Format("\"{0}\"", str.ToUpper()), out newName);
					}catch(Exception)
					{
						//ignore the exception
					}
				}
			}

			// The name compared below is the parsed form, so both spellings of one identifier
			// count as duplicates.
			str = newName;

			// An empty or unparsable name skips the duplicate check and is rejected by
			// OnIdentifierCommitting.
			if(str!=null && str.Length >0)
			{
				// get the list matching name
				for(int i=0, l=m_elemAttribDataView.Table.Rows.Count;i<l;i++)
				{
					string str2 = m_dgAttributeElement[i,0].ToString();
					// The row being edited is skipped, so re-committing an unchanged name is not
					// reported as its own duplicate.
					if(str2 == str && i != m_dgAttributeElement.CurrentRowIndex)
					{
						OracleUILGlobal.WriteToVsActivityLog(
							OracleVSTraceMsgType.ERROR,
							"OracleUIVUDTDialogBase.OnElemAttribNameCommitting",
							String.Format("An attribute with the name {0} already exists.", str), (int)0, null);  

						ShowErrorDialog(OracleSVCRes.GetString(OracleRESStr.MsgErrorAttributesDuplicate), str);
						args.CommitOk = false;
						return;
					}
				}

			}

			// Only after the duplicate check passes does the common identifier check run and write
			// the parsed name back.
			OnIdentifierCommitting(sender, args, OracleSVCRes.GetString(OracleRESStr.MsgInvalidAttributeName));
		}

		/// <summary>
		///	Called when identifier is about to refresh.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="args">Event arg object.</param>
		private void OnIdentifierRefreshing(object sender, OracleUIVConRefreshEventArgs args)
		{
			OracleUIVController controller = (OracleUIVController)sender;

			// so long as NULL value is not allowed in constructBy(), this shouldn't happen
			if (args.Value == null)
				return;

			// the client can prepopulate the combo box with the proper display string
			// for the name, we should not override it
			OracleUIVConComboBoxRefreshEventArgs comboBoxArgs = args as OracleUIVConComboBoxRefreshEventArgs;
			OracleUIVConTextBoxRefreshEventArgs textBoxArgs = args as OracleUIVConTextBoxRefreshEventArgs;

			// A value the user picked from the combo list keeps its prepared display text.
			if (comboBoxArgs != null && comboBoxArgs.SelectedIndex >= 0)
				return;

			string identifier		= (string) (args.Value[0]);

			// The raw stored identifier is formatted for display, so the user edits the display
			// form.
			string formattedIdentifier = OracleUIVHelper.FormatIdentifier(identifier);

			if (comboBoxArgs != null)
			{
				((OracleUIVConComboBoxRefreshEventArgs)args).SelectedIndex = -1;
				((OracleUIVConComboBoxRefreshEventArgs)args).Text = formattedIdentifier;
			}
			else if (textBoxArgs != null)
				((OracleUIVConTextBoxRefreshEventArgs)args).Text = formattedIdentifier;
		}

		/// <summary>
		///	Called when identifier is about to commit.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="args">Event arg object.</param>
		private void OnIdentifierCommitting(object sender, OracleUIVConCommitEventArgs args, 
			OracleRESStr resStr)
		{
			OnIdentifierCommitting(sender, args, OracleSVCRes.GetString(resStr));
		}

		/// <summary>
		///	Called when identifier is about to commit.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="args">Event arg object.</param>
		private void OnIdentifierCommitting(object sender, OracleUIVConCommitEventArgs args, 
			string errorMessage)
		{
			OracleUIVController controller = (OracleUIVController)sender;

			Control ctl = controller.Control;

			
			// if the value is in the combo box, we are done
			if(ctl is ComboBox && ((ComboBox)ctl).SelectedIndex != -1)
				return;

			// else we must try parse the identifier
			string str = ctl.Text;
			string newName = null;
			if(str != String.Empty)
			{
				try
				{
					OracleUIVHelper.ParseIdentifier(str, out newName);
				}catch
				{
				}


				// Same two-step parse as for attribute names: first as typed, then upper-cased and
				// quoted.
				if(newName == null)
				{
					try
					{
						OracleUIVHelper.ParseIdentifier(String.Format("\"{0}\"", str.ToUpper()), out newName);
					}catch(Exception)
					{
						//ignore the exception
					}
				}
			}

			// Both parses failed, or the text was empty; the commit is refused and the old value
			// stays.
			if(newName == null)
			{
				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.ERROR,
					"OracleUIVUDTDialogBase.OnIdentifierCommitting",
					String.Format(String.Format("Error:: {0}", errorMessage), controller.Control.Text), (int)0, null);  

				ShowErrorDialog(errorMessage, controller.Control.Text);
				args.CommitOk = false;
				return;
			}

			// set the actual value back
			args.Value[0] = newName;
		}

		/// <summary>
		/// Called when data type combo box for attribute element needs to be populated.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="args">Event arg object.</param>
		private void OnElemAttribTypePopulating(object sender, OracleUIVConComboBoxPopulatingEventArgs args)
		{
			Cursor oldCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			// Loading can query the database for user-defined types, hence the wait cursor.
			PopulateDataTypes(args.OracleUIVConComboBox, args.OracleUIVConComboBox.AutoCompleteImpl);
			Cursor.Current = oldCursor;

		}

		/// <summary>
		/// Called when data type combo box for attribute element needs to refresh.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="args">Event arg object.</param>
		private void OnElemAttribTypeRefreshing(object sender, OracleUIVConRefreshEventArgs args)
		{
			OracleUIVConComboBoxRefreshEventArgs comboBoxArgs = (OracleUIVConComboBoxRefreshEventArgs)args;

			if (comboBoxArgs.SelectedIndex != -1)
				return;

			DataBaseType dataType	= (DataBaseType)args.Value[0];
			string udtName			= (string)args.Value[1];
			string udtOwner			= (string)args.Value[2];

			// format this data type
			comboBoxArgs.Text = GetDisplayNameForType(dataType, udtName, udtOwner);

		}

		/// <summary>
		/// Called when data type combo box for attribute element needs to commit.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="args">Event arg object.</param>
		private void OnElemAttribTypeCommitting(object sender, OracleUIVConCommitEventArgs args)
		{
			// it is possible that a data type may not be in our list if the user enters it in here
			// we need to be able to
			// parse the string and depending on the pattern, check whether it is a built-in type or a user-defined
			// type
			// 1. the string matches built-in types: e.g., arrayid raw(1)
			// 2. the string matches user-defined types.
			//      display as <<schemaname>.<typename>, if 
			//         1> the specified schemaname is the default schemaname of the current user, then
			//            <shemaname> can be omitted. 
			//         2> the system.xmltype is a special case, because it is a builtin type, but will be
			//            treated as a user-defined type. We should display it as SYS.XMLTYPE or just XMLTYPE, 
			//            instead of OBJECT TYPE SYS.XMLTYPE
			OracleUIVConComboBoxCommitEventArgs comboBoxArgs = (OracleUIVConComboBoxCommitEventArgs)args;

			// if it is a index, we are (almost) done.
			if (comboBoxArgs.SelectedIndex != -1)
				return;

			// Trimmed text is used both for matching built-in names and for parsing a user-defined
			// type name.
			string s = comboBoxArgs.Text.Trim();
            object[] value = null;

			if((s != String.Empty))
			{
				// convert to upper
				string upperCaseStrToMatch = s.ToUpper();

				// replace multiple spaces with a single space
				string[] strArray = upperCaseStrToMatch.Split(' ');
				StringBuilder sb = new StringBuilder();
				bool firstOneInelement = true;

				foreach(string str in strArray)
				{

					if(str.Length != 0)
					{
						// only seperate with space if the inclusion of it is not the first one
						if(firstOneInelement)
							firstOneInelement = false;
						else
							sb.Append(" ");
						sb.Append(str);
					}
				}
                upperCaseStrToMatch = sb.ToString();

                // first, figure out whether it is a data type
                foreach (Oracle.Management.Omo.DataBaseType type in Enum.GetValues(typeof(Oracle.Management.Omo.DataBaseType)))
                {
                    // upper case for calling equals
                    string normalizedType = Oracle.Management.Omo.Utils.GetDatabaseType(type);

                    // Built-in names are matched against the normalized upper-case text, so case
                    // and extra spaces in the input do not matter.
                    if (upperCaseStrToMatch == normalizedType)
                    {
                        // it is a builtin type, just find the enum which map to the string
                        if (m_uilDialog.GetSupportedDBTypes().IndexOf(type) < 0)
				        {
					        OracleUILGlobal.WriteToVsActivityLog(
						        OracleVSTraceMsgType.ERROR,
						        "OracleUIVUDTDialogBase.OnElemAttribTypeCommitting",
						        String.Format( "Error when checking if type is supported in database. {0} is not supported by the current database version." , normalizedType), 
                                (int)0, null);  
					        ShowErrorDialog(OracleSVCRes.GetString(OracleRESStr.MsgTypeNotSupported), normalizedType);
					        args.CommitOk = false;
						    return;
				        }

                        // e.g., CHAR
                        // Note: xmltype is identical with the rule governing udt-name.
                        value = new object[]{type, String.Empty, String.Empty};

					    break;
                    }
                }

                // The text is not a built-in type name, so it is next tried as [owner.]typename.
                if (value == null)
				{
                    string defaultOwner = this.m_uilDialog.GetDefaultOwnerSchemaName();
					string typeOwner = null;
					string typeName = null;
					// now, figure out whether it is a udt
					// first 
					try
					{
						OracleUIVHelper.ParseIdentifier(
							s,
							out typeOwner,
							out typeName);

					}catch (Exception)
					{
						// this will be thrown for any builtin type whose name contains spaces and doesn't need quotes,
                        // e.g.  INTERVAL DAY TO SECOND, etc.
						// e.g., MDSYS.SDO_LRS
						typeOwner = null;
						typeName = null;
					}

					if(typeName==null)
					{
						// try quoting
						try
						{
							OracleUIVHelper.ParseIdentifier(
								String.Format("\"{0}\"", s),
								out typeOwner,
								out typeName);

						}catch (Exception)
						{
							typeOwner = null;
							typeName = null;
                        }
					}

					if(typeName != null)
					{
						if(typeOwner == null)
						{
							// A type name without an owner belongs to the user's default schema.
							typeOwner = defaultOwner;
						}

						// special case: system.xmltype (not available for pre 10i)
						 if(m_uilDialog.DBVersionEnum == DatabaseVersion.Ora9iR1 &&
							typeOwner == "SYS" && typeName =="XMLTYPE")
                        {
                            value = new object[] { DataBaseType.XMLTYPE, string.Empty, string.Empty};
						}
						else
						{
							value = new object[]{DataBaseType.USERDEFINEDTYPE, typeName, typeOwner};
						}
					}
				}
            }

            if (value == null)
            {
                // An empty entry is refused without a message box; only non-empty unparsable text
                // is reported.
                if (s!= string.Empty)
                {
                    OracleUILGlobal.WriteToVsActivityLog(
                            OracleVSTraceMsgType.ERROR,
                            "OracleUIVUDTDialogBase.OnElemAttribTypeCommitting",
                        string.Format("Error when parsing attribute/element type. \"{0}\" is not a valid attribute/element data type", s), 
                                (int)0, null);

				    ShowErrorDialog(OracleSVCRes.GetString(OracleRESStr.MsgInvalidTypeUDTdes), s);
                }

                args.CommitOk = false;
				return;
            }

			// The value has three parts, [type, udt name, udt owner], in the order of the
			// DATATYPE, USERDEFINEDTYPE and USERDEFINEDTYPEOWNER columns.
			args.Value = value;
        }

		/// <summary>
		/// Called when data type combo box for attribute element needs to commit.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="args">Event arg object.</param>
		private void OnElemAttribTypeCommitted(object sender, OracleUIVConCommitEventArgs args)
		{
			// Defaults are reset only when the type really changed, so re-committing the same type
			// keeps the user's size and precision.
			if (!args.ValueChanged)
				return;

			OracleUIVConComboBoxCommitEventArgs comboBoxArgs = (OracleUIVConComboBoxCommitEventArgs)args;

			object[] val = args.Value;

			// A value that is not a defined DataBaseType leaves the row's detail columns
			// untouched.
			if (!Enum.IsDefined(typeof(DataBaseType), val[0]))
				return;
				
			DataBaseType  dataType = (DataBaseType)val[0];

			switch (dataType)
			{
				case DataBaseType.NUMBER:
				case DataBaseType.DECIMAL:
				case DataBaseType.NUMERIC:
				case DataBaseType.FLOAT:
					// int.MinValue marks "unspecified". The precision and scale boxes show it as
					// empty text, and a Number starts without a precision.
					comboBoxArgs.Row["PRECISION"] = int.MinValue;
					break;

				case DataBaseType.INTERVAL_DAY_TO_SECOND:
				case DataBaseType.INTERVAL_YEAR_TO_MONTH:
					// Interval types start with a leading precision of 2.
					comboBoxArgs.Row["PRECISION"] = 2;
					break;

				default:
					comboBoxArgs.Row["PRECISION"] = 0;
					break;
			}

			switch (dataType)
			{
				case DataBaseType.NUMBER:
				case DataBaseType.DECIMAL:
				case DataBaseType.NUMERIC:
				case DataBaseType.FLOAT:
					comboBoxArgs.Row["SCALE"] = int.MinValue;
					break;

				case DataBaseType.TIMESTAMP:
				case DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE:
				case DataBaseType.TIMESTAMP_WITH_TIME_ZONE:
				case DataBaseType.INTERVAL_DAY_TO_SECOND:
					// Timestamp types and INTERVAL DAY TO SECOND start with a fractional-seconds
					// scale of 6.
					comboBoxArgs.Row["SCALE"] = 6;
					break;

				default:
					comboBoxArgs.Row["SCALE"] = 0;
					break;
			}
            // Any type change resets length semantics to the default.
            comboBoxArgs.Row["LENGTHSEMANTICS"] = LengthSemantics.Default;

			switch (dataType)
			{
				// types that take a size
				case DataBaseType.VARCHAR:
				case DataBaseType.NVARCHAR2:
				case DataBaseType.CHAR:
				case DataBaseType.NCHAR:
				case DataBaseType.RAW:
				case DataBaseType.UROWID:
				case DataBaseType.CHARACTER:
				case DataBaseType.CHAR_VARYING:
				case DataBaseType.CHARACTER_VARYING:
				case DataBaseType.NATIONAL_CHAR:
				case DataBaseType.NATIONAL_CHARACTER:
				case DataBaseType.NCHAR_VARYING:
				case DataBaseType.NATIONAL_CHAR_VARYING:
				case DataBaseType.NATIONAL_CHARACTER_VARYING:
					// Character and raw types start with a length of 20; all other types get 0.
					comboBoxArgs.Row["LENGTH"] = 20;
					break;

				default:
					comboBoxArgs.Row["LENGTH"] = 0;
					break;
			}
		}

		/// <summary>
		/// Called when element attribute controllers panel needs to refresh.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="args">Event arg object.</param>
		private void OnElemAttribPanelRefreshing(object sender, OracleUIVConRefreshEventArgs args)
		{
			args.Enabled = true;

			// select the right panel
			OracleUIVDynamicPanel panel = null;

			DataRow row = args.Row;
			// A null row, for example when no attribute is selected, leaves ActivePanel null.
			if(row != null)
			{
				DataBaseType dataType = (DataBaseType)row["DATATYPE"];
                switch (dataType)
				{
					case DataBaseType.VARCHAR:
					case DataBaseType.CHAR:
					case DataBaseType.CHARACTER:
					case DataBaseType.CHAR_VARYING:
					case DataBaseType.CHARACTER_VARYING:
						panel = m_dpsizeAndLengthSem;
						break;

					case DataBaseType.DECIMAL:
					case DataBaseType.NUMERIC:
					case DataBaseType.NUMBER:
						panel = m_dpnumericPrecisionScale;
						break;

					case DataBaseType.INTERVAL_DAY_TO_SECOND:
						panel = m_dpDayPrecision;
						break;

					case DataBaseType.INTERVAL_YEAR_TO_MONTH:
						panel = m_dpYearPrecision;
						break;

					case DataBaseType.NVARCHAR2:
					case DataBaseType.NCHAR:
					case DataBaseType.RAW:
					case DataBaseType.UROWID:
					case DataBaseType.NATIONAL_CHAR:
					case DataBaseType.NATIONAL_CHARACTER:
					case DataBaseType.NCHAR_VARYING:
					case DataBaseType.NATIONAL_CHAR_VARYING:
					case DataBaseType.NATIONAL_CHARACTER_VARYING:
						panel = m_dpSizeOnly;
						break;

					case DataBaseType.TIMESTAMP:
					case DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE:
					case DataBaseType.TIMESTAMP_WITH_TIME_ZONE:
						panel = m_dpscaleForTimeStampType;
						break;

                    // xmltype has no attribute
					case DataBaseType.XMLTYPE:
                        panel = m_dpEmptyPanel;
						break;

					case DataBaseType.FLOAT:
						panel = m_dpNumericPrecisionOnly;
						break;

                    // in our UI, the user-defined type exists as a separate type.
					case DataBaseType.USERDEFINEDTYPE:
						string udtName = row["USERDEFINEDTYPE"] as string;
						string udtOwner = row["USERDEFINEDTYPEOWNER"] as string;
						// Derived dialogs may supply a panel for a given user-defined type; the
						// base returns the empty panel.
						panel = GetPanelForUserDefinedType(udtOwner, udtName);
						break;

					default:
						// Types with no case here leave ActivePanel null after the debug
						// assertion.
						Debug.Fail("Unsupported data type.");
						break;
				}
			}
			m_dpAttribElemDetaisl.ActivePanel = panel;
		}

		/// <summary>
		/// Called when scale for element attribute is about to refresh.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="args">Event arg object.</param>
		private void OnElemAttribScaleRefreshing(object sender, OracleUIVConRefreshEventArgs args)
		{
			// An int.MinValue scale is shown as an empty box.
			OnInt32Refreshing(sender, args, true, int.MinValue);
		}
		
		/// <summary>
		/// Called when scale for element attribute is about to commit.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="args">Event arg object.</param>
		private void OnElemAttribScaleCommitting(object sender, OracleUIVConCommitEventArgs args)
		{
			int emptyValue;

			int prec = (int)(args.Row["PRECISION"]);
			// With no precision, an empty scale stays "unspecified". Once a precision exists, an
			// empty scale means 0.
			if(prec == int.MinValue)
				emptyValue = int.MinValue;
			else
				emptyValue = 0; 
			
			// int.MinValue is listed as illegal so a typed value can never collide with the
			// "unspecified" marker.
			OnInt32Committing(sender, args, true, emptyValue, int.MinValue, int.MaxValue, 
				new int[]{int.MinValue}, OracleSVCRes.GetString(OracleRESStr.MsgInvalidScale));
		}

		/// <summary>
		/// Called when scale for element attribute is committed.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="args">Event arg object.</param>
		private void OnElemAttribScaleCommitted(object sender, OracleUIVConCommitEventArgs args)
		{
			if (!args.ValueChanged)
				return;

			// This keeps precision and scale consistent. Clearing the scale clears the precision;
			// giving a scale with no precision sets the precision to 38.
			int scale = (int)args.Value[0];
			if(scale == int.MinValue)
			{
				args.Row["PRECISION"] = int.MinValue;
			}else
			{
				if(((int)args.Row["PRECISION"])==int.MinValue)
					args.Row["PRECISION"] = 38;
			}

		}

		/// <summary>
		/// Called when scale for element attribute is about to refresh.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="args">Event arg object.</param>
		private void OnElemAttribPrecRefreshing(object sender, OracleUIVConRefreshEventArgs args)
		{
			OnInt32Refreshing(sender, args, true, int.MinValue);
		}

		/// <summary>
		/// Called when scale for element attribute is about to commit.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="args">Event arg object.</param>
		private void OnElemAttribPrecCommitting(object sender, OracleUIVConCommitEventArgs args)
		{
			// Precision must be at least 1 when given; an empty box stores int.MinValue.
			OnInt32Committing(sender, args, true, int.MinValue, 1, int.MaxValue, 
				null, OracleSVCRes.GetString(OracleRESStr.MsgInvalidPrecision));
		}

		/// <summary>
		/// Called when prec for element attribute is committed.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="args">Event arg object.</param>
		private void OnElemAttribPrecCommitted(object sender, OracleUIVConCommitEventArgs args)
		{
			if (!args.ValueChanged)
				return;

			OracleUIVConTextBoxCommitEventArgs textBoxArgs = (OracleUIVConTextBoxCommitEventArgs)args;

			int prec = (int)args.Value[0];
			// Clearing the precision clears the scale too, so no scale remains without a
			// precision.
			if(prec == int.MinValue)
			{
                // scale refreshing depends on precision, not the other way round
				textBoxArgs.Row["SCALE"] = int.MinValue;
			}else
			{
                // scale refreshing depends on precision, not the other way round
			    int scale = (int)textBoxArgs.Row["SCALE"];
				// A new precision turns an unspecified scale into 0, except for Float, which has
				// no scale box.
				if(scale == int.MinValue && (DataBaseType)textBoxArgs.Row["DATATYPE"] != DataBaseType.FLOAT)
					textBoxArgs.Row["SCALE"] = 0;
			}

		}

		/// <summary>
		/// Called when frac sec precesion for element attribute is about to commit.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="args">Event arg object.</param>
		private void OnElemAttribSecCommitting(object sender, OracleUIVConCommitEventArgs args)
		{
			// These interval and fractional-seconds fields accept no empty box; 0 is the lowest
			// value allowed.
			OnInt32Committing(sender, args, false, (int)0, (int)0, int.MaxValue, 
				null, OracleSVCRes.GetString(OracleRESStr.MsgInvalidSecPrecision));
		}

		/// <summary>
		/// Called when day precesion for element attribute is about to commit.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="args">Event arg object.</param>
		private void OnElemAttribDayCommitting(object sender, OracleUIVConCommitEventArgs args)
		{
			OnInt32Committing(sender, args, false, (int)0, (int)0, int.MaxValue, 
				null, OracleSVCRes.GetString(OracleRESStr.MsgInvalidDayPrecision));
		}

		/// <summary>
		/// Called when year precesion for element attribute is about to commit.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="args">Event arg object.</param>
		private void OnElemAttribYearCommitting(object sender, OracleUIVConCommitEventArgs args)
		{
			OnInt32Committing(sender, args, false, (int)0, (int)0, int.MaxValue, 
				null, OracleSVCRes.GetString(OracleRESStr.MsgInvalidYearPrecision));
		}

		/// <summary>
		/// Called when size for element attribute is about to commit.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="args">Event arg object.</param>
		private void OnElemAttribSizeCommitting(object sender, OracleUIVConCommitEventArgs args)
		{
			// A size must be at least 1 and cannot be left empty.
			OnInt32Committing(sender, args, false, (int)0, (int)1, int.MaxValue, 
				null, OracleSVCRes.GetString(OracleRESStr.MsgInvalidSize));

		}

		/// <summary>
		/// Called when length semantic for element attribute is refreshing.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="args">Event arg object.</param>
		private void OnLengthSemanticRefreshing(object sender, OracleUIVConRefreshEventArgs args)
		{
			// Length semantics can be chosen only on database versions above Version80; older
			// versions get a disabled combo.
			if(m_uilDialog.DBVersionEnum > DatabaseVersion.Ora8i)
			{
				args.Enabled = true;
			}else
			{
				args.Enabled = false;

			}

		}



		/// <summary>
		/// Called when an int value has to be refreshed.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="args">Event arg object.</param>
		/// <param name="hasEmptyValue">Whether emptyValue is beign used as a way to identifty empty text. 
		/// Sometimes we use int.MinValue to identifty that a TextBox shold be display empry.</param>
		/// <param name="emptyValue">The value that indicates TextBox should be empty.</param>
		protected void OnInt32Refreshing(object sender, OracleUIVConRefreshEventArgs args,
			bool hasEmptyValue, int emptyValue)
		{
			// Value[0] must be boxed as an int, or the cast throws.
			int val = (int)(args.Value[0]);
			string str;

			// With hasEmptyValue, the marker value shows as an empty box. For example,
			// int.MinValue gives "" and 5 gives "5".
			if(hasEmptyValue && val == emptyValue)
			{
				str = String.Empty;
			}else
			{
				str = val.ToString();
			}
			if(args is OracleUIVConTextBoxRefreshEventArgs)
			{
				OracleUIVConTextBoxRefreshEventArgs textBoxArgs = (OracleUIVConTextBoxRefreshEventArgs)args;
				textBoxArgs.Text = str;
			}else if(args is OracleUIVConComboBoxRefreshEventArgs)
			{
					OracleUIVConComboBoxRefreshEventArgs comboBoxArgs = (OracleUIVConComboBoxRefreshEventArgs)args;
					comboBoxArgs.Text = str;
			}else
			{
				OracleSVCDbg.WriteLine("Unsupported args type: {0}", args.GetType().ToString());
				OracleSVCDbg.Assert(false);
			}
		}

		/// <summary>
		/// Called when an int value is about to be committed.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="args">Event arg object.</param>
		/// <param name="allowEmpty">Whether to allow the TextBox to be empty.</param>
		/// <param name="emptyValue">Value to use when the TextBox is empty.</param>
		/// <param name="minValue">Minimum allowed value for the TextBox.</param>
		/// <param name="maxValue">Maximum allowed value for the TextBox.</param>
		/// <param name="illegalValues">Array containing values that are illegal for the TextBox.</param>
		/// <param name="errorMessage">Error message to show when there is a problem with the value of the TextBox.</param>
		protected void OnInt32Committing(object sender, OracleUIVConCommitEventArgs args, bool allowEmpty, 
			int emptyValue, int minValue, int maxValue, int[] illegalValues, string errorMessage)
		{
			OracleUIVController controller = (OracleUIVController)sender;

			// kind of a hack - if the control is invisible it must be disabled
			if(!(controller.Control.Visible))
			{
				args.Value[0] = 0;
				args.CommitOk = true;
				return;
			}

			string str = controller.Control.Text.Trim();

			// An empty box stores emptyValue only when allowEmpty is set. Otherwise the empty
			// string fails Int32.Parse and the error dialog is shown.
			if(allowEmpty && str == String.Empty)
			{
				args.Value[0] = emptyValue;
				args.CommitOk = true;
				return;
			}

			int val;

			try
			{
				// Text that is not an integer, or is beyond the Int32 range, lands in the catch
				// below and is reported with the same errorMessage.
				val = Int32.Parse(str);
			}catch(Exception e)
			{
				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.EXCEPTION,
					"OracleUIVUDTDialogBase.OnInt32Committing",
					String.Format("Error when parsing text: {0}", controller.Control.Text), (int)0, e);    

				ShowErrorDialog(errorMessage, controller.Control.Text);
				args.CommitOk = false;
				return;
			}



			if(val < minValue)
			{
				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.ERROR,
					"OracleUIVUDTDialogBase.OnInt32Committing",
					string.Format("Value {0} is less than the minimum value {1}", val, minValue), (int)0, null);    

				ShowErrorDialog(errorMessage, controller.Control.Text);
				args.CommitOk = false;
				return ;
			}

			if(val > maxValue)
			{
				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.ERROR,
					"OracleUIVUDTDialogBase.OnInt32Committing",
					String.Format( "Value {0} is greater than the maximum value {1}" , val, maxValue), (int)0, null);      

				ShowErrorDialog(errorMessage, controller.Control.Text);
				args.CommitOk = false;
				return;
			}

			if(illegalValues != null)
			{
				// Values are checked against the range first, then against each illegal value; the
				// first failure stops the commit.
				foreach(int i in illegalValues)
				{
					if(val == i)
					{
						OracleUILGlobal.WriteToVsActivityLog(
							OracleVSTraceMsgType.ERROR,
							"OracleUIVUDTDialogBase.OnInt32Committing",
							String.Format( "Invalid Value {0} specified" , val), (int)0, null);        

						ShowErrorDialog(errorMessage, controller.Control.Text);
						args.CommitOk = false;
						return;
					}
				}
			}

			// Reached only by a parsed value within range and not listed as illegal.
			args.Value[0] = val;
			args.CommitOk = true;
		}


        /// <summary>
        /// Called when the schema name combo box needs to populate.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="args">Event arg object.</param>
        private void OnTypeSchemaNamePopulating(object sender, OracleUIVConComboBoxPopulatingEventArgs args)
        {
            OracleUIVConComboBox comboBox = args.OracleUIVConComboBox;

            // The list is rebuilt from scratch on each populate, so entries are not repeated.
            comboBox.ClearItems();

            Cursor oldCursor = Cursor.Current;

            string[] ss;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                OracleSVCDbg.WriteLine("Populating schemas");
                ss = m_uilDialog.UserSchemaNames;
            }
            catch (Exception e)
            {
                OracleSVCDbg.Assert(false, "Exception while populating schemas.");
                OracleSVCDbg.WriteLine(e);

				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.EXCEPTION,
					"OracleUIVUDTDialogBase.OnTypeSchemaNamePopulating",
					"Exception while populating schemas", (int)0, e); 

                // When loading schemas fails the combo stays empty; the finally block still
                // restores the cursor.
                return;
            }
            finally
            {
                Cursor.Current = oldCursor;
            }


            foreach (string str in ss)
            {
                string formattedSchemaName = OracleUIVHelper.FormatIdentifier(str);

                // The raw schema name is the sort key and item value; the formatted name is only
                // displayed.
                comboBox.AddSortedItem(str, formattedSchemaName, new object[] { str });
            }
        }

        private void OnTypeSchemaNameRefreshing(object sender, OracleUIVConRefreshEventArgs args)
        {
            OracleUIVConComboBoxRefreshEventArgs comboBoxArgs = (OracleUIVConComboBoxRefreshEventArgs)args;

			// no need to refresh it if we are dealing with an   existing table object.
			DisableIfEqual(sender, args, "CREATE", false);
			
			if (comboBoxArgs.SelectedIndex >= 0)
                return;

			string schemaName	= (string)args.Value[0];

            string formattedSchemaName = OracleUIVHelper.FormatIdentifier(schemaName);

			// we use the unformatted schemaName as itemValue , should be unique.
			int index = comboBoxArgs.OracleUIVConComboBox.AddSortedItem(schemaName, 
				formattedSchemaName,
				new object[]{schemaName});

            comboBoxArgs.SelectedIndex = index;

        }

        private void OnTypeNameRefreshing(object sender, OracleUIVConRefreshEventArgs args)
        {
            OnIdentifierRefreshing(sender, args);
        }

        private void OnTypeNameCommitting(object sender, OracleUIVConCommitEventArgs args)
        {

            OnIdentifierCommitting(sender, args, OracleRESStr.MsgErrorInvalidTypeName);

        }


		private void OnElemAttribDataGridMouseMove(object sender, MouseEventArgs e)
		{
			DataGrid.HitTestInfo hitInfo = m_dgAttributeElement.HitTest(e.X, e.Y);

			string currentToolTip = String.Empty;

			// No rows, a miss, or a header hit clears the tooltip and forgets the last cell.
			if ( (m_uilDialog.m_elemAttributeDataTable.Rows.Count <= 0) ||
				(hitInfo.Row == -1 && hitInfo.Column == -1) ||
				(hitInfo.Type == DataGrid.HitTestType.ColumnHeader ||
				 hitInfo.Type == DataGrid.HitTestType.RowHeader )
				)
			{
      			m_gCellToolTip.RemoveAll();
				m_preToolTipHitRow = -1;
				m_preToolTipHitCol = -1;
				
				return;
			}

			// A new tooltip is built only when both the row and the column differ from the cell
			// last shown.
			if(hitInfo.Type == DataGrid.HitTestType.Cell &&
				hitInfo.Row != m_preToolTipHitRow && hitInfo.Column != m_preToolTipHitCol)
			{

				if(m_gCellToolTip != null && m_gCellToolTip.Active)
				{
					m_gCellToolTip.Active = false;
				}

				// for the datatype column, we need to check other fields to determine what
				// the actual data type is. not merely the FormatDisplay conversion
				if (hitInfo.Column == 1)
				{
					DataRowView dataRow = m_elemAttribDataView[hitInfo.Row];
					DataBaseType  dataType = (DataBaseType)dataRow["DATATYPE"];
                    string       typeName	= (string)dataRow["USERDEFINEDTYPE"];
					string       typeOwner  = (string)dataRow["USERDEFINEDTYPEOWNER"];
					currentToolTip = GetDisplayNameForType(dataType, typeName, typeOwner);
				}
				else
					currentToolTip = OracleUIVHelper.FormatIdentifier(m_dgAttributeElement[hitInfo.Row, hitInfo.Column].ToString());
			  
				if(currentToolTip != null)
				{
					m_preToolTipHitRow = hitInfo.Row;
					m_preToolTipHitCol = hitInfo.Column;
					m_gCellToolTip.SetToolTip(m_dgAttributeElement, currentToolTip);
					m_gCellToolTip.Active = true;
				}else
				{
					m_preToolTipHitRow = -1;
					m_preToolTipHitCol = -1;
				}
			}else
			{
				m_preToolTipHitRow = -1;
				m_preToolTipHitCol = -1;
			}
		}      


		/// <summary>
		/// Preview sql statement for DB object creation.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arg object.</param>
		private void PreviewSqlClick(object sender, System.EventArgs e)
		{       
			m_uilDialog.DisplayPreviewSQLDialog();
		
		}

		/// <summary>
		/// Populates a data type combo box with data types and formats their display,
		/// omitting types specified in DBtypesNotSupportedInUDT.
		/// </summary>
		/// <param name="cb">The comb box that needs to be populated with data types.</param>
		/// <param name="autoComplImpl">AutoComplete implementation</param>
		private void PopulateDataTypes(OracleUIVConComboBox cb, OracleUIVAutoCompleteImpl autoComplImpl)
		{
			// Both the combo list and the autocomplete list are rebuilt from scratch, so each type
			// appears once.
			cb.ClearItems();

			if (autoComplImpl != null)
				autoComplImpl.Items.Clear();

			/////////////////////////////////////////////////////////
			// Iterate through regular types outlined in enum
			/////////////////////////////////////////////////////////
			foreach (DataBaseType type in Enum.GetValues(typeof(DataBaseType)))
			{
				// Array.BinarySearch needs DBtypesNotSupportedInUDT sorted in ascending enum
				// order, or excluded types may slip through.
				if (Array.BinarySearch(m_uilDialog.DBtypesNotSupportedInUDT, type) >= 0)
				{
					continue;
				}

                string    displayName   = Oracle.Management.Omo.Utils.GetDatabaseType(type);
                                            
				// Only types supported by the connected database version are listed.
				if (m_uilDialog.GetSupportedDBTypes().IndexOf(type) >= 0)
				{
					OracleSVCDbg.Assert(displayName != null, "Supported type {0} has display name of null.", type);
					if (autoComplImpl != null)
						autoComplImpl.Items.Add(new OracleUIVAutoCompleteItem(displayName, true, true));

					if (type.Equals(DataBaseType.XMLTYPE) && 
						m_uilDialog.DBVersionEnum == DatabaseVersion.Ora9iR1)
					{
						// On Version90, XMLTYPE is listed under its schema display name with the
						// "2_" prefix, among the other-schema types.
						string sysXmlTypeName = this.GetDisplayNameForType(type, String.Empty, String.Empty);

						cb.AddSortedItem(string.Concat("2_",sysXmlTypeName), sysXmlTypeName, 
							new object[]{DataBaseType.XMLTYPE, String.Empty, String.Empty});
					}
					else
					{
						// e.g., CHAR
						// Note: xmltype is identical with the rule
						// governing udt-name.
                        cb.AddSortedItem(string.Concat("0_", displayName), displayName, new object[] { type, string.Empty, string.Empty });
					}
				}
			}


			///////////////////////////////////////////////////
			//	Iterate through UDTs
			////////////////////////////////////////////////////
			string defaultSchemaName = m_uilDialog.GetDefaultOwnerSchemaName();

            foreach (DataRowView dv in m_uilDialog.ConnCtx.GetUserDefinedTypes().GetDataRows(null))
            {                string udtName = (string)dv[Oracle.Management.Omo.DataColumnMapping.ObjectTypeNAME];
                string udtOwner = (string)dv[Oracle.Management.Omo.DataColumnMapping.ObjectTypeOWNER];

				string displayName =  OracleUIVHelper.FormatIdentifier(udtOwner,udtName,null,null,defaultSchemaName);
				string sortname = string.Concat((udtOwner == defaultSchemaName) ? "1" : "2", "_", udtOwner, ".", udtName);
					
				if (autoComplImpl != null)
				{
					// Names that need quotes are added to autocomplete with the second flag false,
					// as the shown call passes it.
					bool needSpecialChar = OracleUIVHelper.IdentifierNeedsQuotes(udtOwner) ||
						OracleUIVHelper.IdentifierNeedsQuotes(udtName);
 					autoComplImpl.Items.Add(new OracleUIVAutoCompleteItem(displayName, !needSpecialChar, true));

				}
		
				// The item value has the same three-part shape [type, name, owner] as a typed-in
				// user-defined type.
				cb.AddSortedItem(sortname, displayName, new object[]{DataBaseType.USERDEFINEDTYPE, udtName, udtOwner});
			}
		}


		/// <summary>
		/// Format the strings in a datagrid column 
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arg object.</param>
		private void FormatIdentifier(object sender, OracleUIVDataGridColumnStyleConvertEventArgs args)
		{
			try
			{
				// The cast expects a string cell; any failure is logged and the cell keeps its
				// unformatted value.
				args.Value = OracleUIVHelper.FormatIdentifier((string)args.Value);
			}
			catch(Exception e)
			{
				OracleSVCDbg.WriteLine(e);
				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.EXCEPTION,
					"OracleUIVUDTDialogBase.FormatIdentifier",
					String.Format("Error when formatting identifier: {0}", (string)args.Value), (int)0, e);    
	
			}
		}

		/// <summary>
		/// Disable the control for the row only if value specified by colName is equal* to given value
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arg object.</param>
		/// <param name="colName">The column to consider</param>
		/// <param name="value">The value to compare to</param>
		private void DisableIfEqual(object sender, OracleUIVConRefreshEventArgs args, string colName, object value)
		{
			object objValue = args.Row[colName];
			// The == test catches reference-equal values. The Equals test compares boxed values,
			// for example false against a stored false, and throws if the column is null.
			if (objValue == value || objValue.Equals(value))
				args.Enabled = false;
		}

		#region Set up controls

		/// <summary>
		/// Initialize all of our user interface components.
		/// </summary>
		private void InitializeComponent()
		{
            this.m_schemaNameLabel = new System.Windows.Forms.Label();
            this.m_cbSchemaName = new System.Windows.Forms.ComboBox();
            this.m_typeNameLabel = new System.Windows.Forms.Label();
            this.m_tbTypeName = new System.Windows.Forms.TextBox();
            this.m_pCommonUDT1 = new System.Windows.Forms.Panel();
            this.m_helpButton = new System.Windows.Forms.Button();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.m_okButton = new System.Windows.Forms.Button();
            this.m_pAttributeDataGrid = new System.Windows.Forms.Panel();
            this.m_dgAttributeElement = new Oracle.VsDevTools.OracleUIVFixColumnAndVerticalScrollDataGrid();
            this.m_bPreviewSql = new System.Windows.Forms.Button();
            this.m_gbElementAttribDetails = new System.Windows.Forms.GroupBox();
            this.m_cbElemAttribType = new System.Windows.Forms.ComboBox();
            this.m_txtElemAttribName = new System.Windows.Forms.TextBox();
            this.m_lElemAttribType = new System.Windows.Forms.Label();
            this.m_lElemAttribName = new System.Windows.Forms.Label();
            this.m_dpAttribElemDetaisl = new Oracle.VsDevTools.OracleUIVDynamicPanelContainer();
            this.m_dpDayPrecision = new Oracle.VsDevTools.OracleUIVDynamicPanel();
            this.m_gbDayPrecision = new System.Windows.Forms.GroupBox();
            this.m_txtFractionalSecondPrecision = new System.Windows.Forms.TextBox();
            this.m_txtDayPrecision = new System.Windows.Forms.TextBox();
            this.m_lFractionalSecondPrecision = new System.Windows.Forms.Label();
            this.m_lDayPrecision = new System.Windows.Forms.Label();
            this.m_dpNumericPrecisionOnly = new Oracle.VsDevTools.OracleUIVDynamicPanel();
            this.m_txtNumPrecisionOnly = new System.Windows.Forms.TextBox();
            this.m_lNumPrecisionOnly = new System.Windows.Forms.Label();
            this.m_dpSizeOnly = new Oracle.VsDevTools.OracleUIVDynamicPanel();
            this.m_txtSize = new System.Windows.Forms.TextBox();
            this.m_lSize = new System.Windows.Forms.Label();
            this.m_dpYearPrecision = new Oracle.VsDevTools.OracleUIVDynamicPanel();
            this.m_txtYearPrecision = new System.Windows.Forms.TextBox();
            this.m_lYearPrecision = new System.Windows.Forms.Label();
            this.m_dpsizeAndLengthSem = new Oracle.VsDevTools.OracleUIVDynamicPanel();
            this.m_cbLengthSemantics = new System.Windows.Forms.ComboBox();
            this.m_txtSizeAndSemantic = new System.Windows.Forms.TextBox();
            this.m_lSizeAndSemantic = new System.Windows.Forms.Label();
            this.m_lLengthSemantics = new System.Windows.Forms.Label();
            this.m_dpEmptyPanel = new Oracle.VsDevTools.OracleUIVDynamicPanel();
            this.m_dpscaleForTimeStampType = new Oracle.VsDevTools.OracleUIVDynamicPanel();
            this.m_txttimeStampScale = new System.Windows.Forms.TextBox();
            this.m_ltimeStampScale = new System.Windows.Forms.Label();
            this.m_dpnumericPrecisionScale = new Oracle.VsDevTools.OracleUIVDynamicPanel();
            this.m_lNumericPrecision = new System.Windows.Forms.Label();
            this.m_txtNumericPrecision = new System.Windows.Forms.TextBox();
            this.m_lNumericScale = new System.Windows.Forms.Label();
            this.m_txtNumericScale = new System.Windows.Forms.TextBox();
            this.m_pCommonUDT1.SuspendLayout();
            this.m_pAttributeDataGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgAttributeElement)).BeginInit();
            this.m_gbElementAttribDetails.SuspendLayout();
            this.m_dpAttribElemDetaisl.SuspendLayout();
            this.m_dpDayPrecision.SuspendLayout();
            this.m_gbDayPrecision.SuspendLayout();
            this.m_dpNumericPrecisionOnly.SuspendLayout();
            this.m_dpSizeOnly.SuspendLayout();
            this.m_dpYearPrecision.SuspendLayout();
            this.m_dpsizeAndLengthSem.SuspendLayout();
            this.m_dpscaleForTimeStampType.SuspendLayout();
            this.m_dpnumericPrecisionScale.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_schemaNameLabel
            // 
            this.m_schemaNameLabel.Location = new System.Drawing.Point(12, 13);
            this.m_schemaNameLabel.Name = "m_schemaNameLabel";
            this.m_schemaNameLabel.Size = new System.Drawing.Size(130, 17);
            this.m_schemaNameLabel.TabIndex = 0;
            this.m_schemaNameLabel.Text = "&Schema name:";
            // 
            // m_cbSchemaName
            // 
            this.m_cbSchemaName.Location = new System.Drawing.Point(209, 13);
            this.m_cbSchemaName.Name = "m_cbSchemaName";
            this.m_cbSchemaName.Size = new System.Drawing.Size(205, 21);
            this.m_cbSchemaName.Sorted = false;
            this.m_cbSchemaName.TabIndex = 1;
            // 
            // m_typeNameLabel
            // 
            this.m_typeNameLabel.Location = new System.Drawing.Point(12, 39);
            this.m_typeNameLabel.Name = "m_typeNameLabel";
            this.m_typeNameLabel.Size = new System.Drawing.Size(130, 17);
            this.m_typeNameLabel.TabIndex = 2;
            this.m_typeNameLabel.Text = "Type &name:";
            // 
            // m_tbTypeName
            // 
            this.m_tbTypeName.Location = new System.Drawing.Point(209, 39);
            this.m_tbTypeName.Name = "m_tbTypeName";
            this.m_tbTypeName.Size = new System.Drawing.Size(205, 21);
            this.m_tbTypeName.TabIndex = 3;
            this.m_tbTypeName.Text = "";
            // 
            // m_pCommonUDT1
            // 
            this.m_pCommonUDT1.Controls.Add(this.m_schemaNameLabel);
            this.m_pCommonUDT1.Controls.Add(this.m_cbSchemaName);
            this.m_pCommonUDT1.Controls.Add(this.m_typeNameLabel);
            this.m_pCommonUDT1.Controls.Add(this.m_tbTypeName);
            this.m_pCommonUDT1.Location = new System.Drawing.Point(0, 0);
            this.m_pCommonUDT1.Name = "m_pCommonUDT1";
            this.m_pCommonUDT1.Size = new System.Drawing.Size(448, 64);
            this.m_pCommonUDT1.TabIndex = 0;
            // 
            // m_helpButton
            // 
            this.m_helpButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.m_helpButton.Location = new System.Drawing.Point(537, 445);
            this.m_helpButton.Name = "m_helpButton";
            this.m_helpButton.Size = new System.Drawing.Size(75, 25);
            this.m_helpButton.TabIndex = 7;
            this.m_helpButton.Text = "&Help";
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancelButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.m_cancelButton.Location = new System.Drawing.Point(453, 445);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new System.Drawing.Size(75, 25);
            this.m_cancelButton.TabIndex = 6;
            this.m_cancelButton.Text = "&Cancel";
            // 
            // m_okButton
            // 
            this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_okButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.m_okButton.Location = new System.Drawing.Point(369, 445);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new System.Drawing.Size(75, 25);
            this.m_okButton.TabIndex = 5;
            this.m_okButton.Text = "&Ok";
            // 
            // m_pAttributeDataGrid
            // 
            this.m_pAttributeDataGrid.Controls.Add(this.m_dgAttributeElement);
            this.m_pAttributeDataGrid.Location = new System.Drawing.Point(12, 190);
            this.m_pAttributeDataGrid.Name = "m_pAttributeDataGrid";
            this.m_pAttributeDataGrid.Size = new System.Drawing.Size(262, 215);
            this.m_pAttributeDataGrid.TabIndex = 2;
            // 
            // m_dgAttributeElement
            // 
            this.m_dgAttributeElement.CaptionVisible = false;
            this.m_dgAttributeElement.DataMember = "";
            this.m_dgAttributeElement.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.m_dgAttributeElement.Location = new System.Drawing.Point(0, 25);
            this.m_dgAttributeElement.Name = "m_dgAttributeElement";
            this.m_dgAttributeElement.Size = new System.Drawing.Size(216, 142);
            this.m_dgAttributeElement.TabIndex = 0;
            // 
            // m_bPreviewSql
            // 
            this.m_bPreviewSql.Location = new System.Drawing.Point(12, 419);
            this.m_bPreviewSql.Name = "m_bPreviewSql";
            this.m_bPreviewSql.Size = new System.Drawing.Size(168, 25);
            this.m_bPreviewSql.TabIndex = 4;
            this.m_bPreviewSql.Text = "Preview &Sql>>";
            // 
            // m_gbElementAttribDetails
            // 
            this.m_gbElementAttribDetails.Controls.Add(this.m_cbElemAttribType);
            this.m_gbElementAttribDetails.Controls.Add(this.m_txtElemAttribName);
            this.m_gbElementAttribDetails.Controls.Add(this.m_lElemAttribType);
            this.m_gbElementAttribDetails.Controls.Add(this.m_lElemAttribName);
            this.m_gbElementAttribDetails.Controls.Add(this.m_dpAttribElemDetaisl);
            this.m_gbElementAttribDetails.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.m_gbElementAttribDetails.Location = new System.Drawing.Point(296, 195);
            this.m_gbElementAttribDetails.Name = "m_gbElementAttribDetails";
            this.m_gbElementAttribDetails.Size = new System.Drawing.Size(324, 205);
            this.m_gbElementAttribDetails.TabIndex = 3;
            this.m_gbElementAttribDetails.TabStop = false;
            this.m_gbElementAttribDetails.Text = "Attribute Properties";
            // 
            // m_cbElemAttribType
            // 
            this.m_cbElemAttribType.Location = new System.Drawing.Point(116, 52);
            this.m_cbElemAttribType.Name = "m_cbElemAttribType";
            this.m_cbElemAttribType.Size = new System.Drawing.Size(196, 21);
            this.m_cbElemAttribType.TabIndex = 3;
            // 
            // m_txtElemAttribName
            // 
            this.m_txtElemAttribName.Location = new System.Drawing.Point(116, 26);
            this.m_txtElemAttribName.Name = "m_txtElemAttribName";
            this.m_txtElemAttribName.Size = new System.Drawing.Size(196, 21);
            this.m_txtElemAttribName.TabIndex = 1;
            this.m_txtElemAttribName.Text = "";
            // 
            // m_lElemAttribType
            // 
            this.m_lElemAttribType.Location = new System.Drawing.Point(12, 52);
            this.m_lElemAttribType.Name = "m_lElemAttribType";
            this.m_lElemAttribType.Size = new System.Drawing.Size(53, 17);
            this.m_lElemAttribType.TabIndex = 2;
            this.m_lElemAttribType.Text = "&Type:";
            this.m_lElemAttribType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_lElemAttribName
            // 
            this.m_lElemAttribName.Location = new System.Drawing.Point(12, 26);
            this.m_lElemAttribName.Name = "m_lElemAttribName";
            this.m_lElemAttribName.Size = new System.Drawing.Size(53, 17);
            this.m_lElemAttribName.TabIndex = 0;
            this.m_lElemAttribName.Text = "Na&me:";
            this.m_lElemAttribName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_dpAttribElemDetaisl
            // 
            this.m_dpAttribElemDetaisl.ActivePanel = null;
            this.m_dpAttribElemDetaisl.Controls.Add(this.m_dpDayPrecision);
            this.m_dpAttribElemDetaisl.Controls.Add(this.m_dpNumericPrecisionOnly);
            this.m_dpAttribElemDetaisl.Controls.Add(this.m_dpSizeOnly);
            this.m_dpAttribElemDetaisl.Controls.Add(this.m_dpYearPrecision);
            this.m_dpAttribElemDetaisl.Controls.Add(this.m_dpsizeAndLengthSem);
            this.m_dpAttribElemDetaisl.Controls.Add(this.m_dpEmptyPanel);
            this.m_dpAttribElemDetaisl.Controls.Add(this.m_dpscaleForTimeStampType);
            this.m_dpAttribElemDetaisl.Controls.Add(this.m_dpnumericPrecisionScale);
            this.m_dpAttribElemDetaisl.Location = new System.Drawing.Point(8, 80);
            this.m_dpAttribElemDetaisl.Name = "m_dpAttribElemDetaisl";
            this.m_dpAttribElemDetaisl.NoActivePanelSize = new System.Drawing.Size(150, 150);
            this.m_dpAttribElemDetaisl.Size = new System.Drawing.Size(312, 120);
            this.m_dpAttribElemDetaisl.TabIndex = 4;
            this.m_dpAttribElemDetaisl.UsePanelSize = false;
            // 
            // m_dpDayPrecision
            // 
            this.m_dpDayPrecision.Controls.Add(this.m_gbDayPrecision);
            this.m_dpDayPrecision.Name = "m_dpDayPrecision";
            this.m_dpDayPrecision.Size = new System.Drawing.Size(312, 120);
            this.m_dpDayPrecision.TabIndex = 6;
            // 
            // m_gbDayPrecision
            // 
            this.m_gbDayPrecision.Controls.Add(this.m_txtFractionalSecondPrecision);
            this.m_gbDayPrecision.Controls.Add(this.m_txtDayPrecision);
            this.m_gbDayPrecision.Controls.Add(this.m_lFractionalSecondPrecision);
            this.m_gbDayPrecision.Controls.Add(this.m_lDayPrecision);
            this.m_gbDayPrecision.Location = new System.Drawing.Point(4, 0);
            this.m_gbDayPrecision.Name = "m_gbDayPrecision";
            this.m_gbDayPrecision.Size = new System.Drawing.Size(305, 87);
            this.m_gbDayPrecision.TabIndex = 0;
            this.m_gbDayPrecision.TabStop = false;
            this.m_gbDayPrecision.Text = "Precision";
            // 
            // m_txtFractionalSecondPrecision
            // 
            this.m_txtFractionalSecondPrecision.Location = new System.Drawing.Point(129, 55);
            this.m_txtFractionalSecondPrecision.Name = "m_txtFractionalSecondPrecision";
            this.m_txtFractionalSecondPrecision.Size = new System.Drawing.Size(147, 21);
            this.m_txtFractionalSecondPrecision.TabIndex = 3;
            this.m_txtFractionalSecondPrecision.Text = "";
            // 
            // m_txtDayPrecision
            // 
            this.m_txtDayPrecision.Location = new System.Drawing.Point(129, 30);
            this.m_txtDayPrecision.Name = "m_txtDayPrecision";
            this.m_txtDayPrecision.Size = new System.Drawing.Size(147, 21);
            this.m_txtDayPrecision.TabIndex = 1;
            this.m_txtDayPrecision.Text = "";
            // 
            // m_lFractionalSecondPrecision
            // 
            this.m_lFractionalSecondPrecision.Location = new System.Drawing.Point(12, 52);
            this.m_lFractionalSecondPrecision.Name = "m_lFractionalSecondPrecision";
            this.m_lFractionalSecondPrecision.Size = new System.Drawing.Size(117, 26);
            this.m_lFractionalSecondPrecision.TabIndex = 2;
            this.m_lFractionalSecondPrecision.Text = "Fracti&onal second:";
            this.m_lFractionalSecondPrecision.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_lDayPrecision
            // 
            this.m_lDayPrecision.Location = new System.Drawing.Point(12, 26);
            this.m_lDayPrecision.Name = "m_lDayPrecision";
            this.m_lDayPrecision.Size = new System.Drawing.Size(117, 26);
            this.m_lDayPrecision.TabIndex = 0;
            this.m_lDayPrecision.Text = "&Day:";
            this.m_lDayPrecision.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_dpNumericPrecisionOnly
            // 
            this.m_dpNumericPrecisionOnly.Controls.Add(this.m_txtNumPrecisionOnly);
            this.m_dpNumericPrecisionOnly.Controls.Add(this.m_lNumPrecisionOnly);
            this.m_dpNumericPrecisionOnly.Name = "m_dpNumericPrecisionOnly";
            this.m_dpNumericPrecisionOnly.Size = new System.Drawing.Size(312, 120);
            this.m_dpNumericPrecisionOnly.TabIndex = 3;
            // 
            // m_txtNumPrecisionOnly
            // 
            this.m_txtNumPrecisionOnly.Location = new System.Drawing.Point(108, 0);
            this.m_txtNumPrecisionOnly.Name = "m_txtNumPrecisionOnly";
            this.m_txtNumPrecisionOnly.Size = new System.Drawing.Size(196, 21);
            this.m_txtNumPrecisionOnly.TabIndex = 1;
            this.m_txtNumPrecisionOnly.Text = "";
            // 
            // m_lNumPrecisionOnly
            // 
            this.m_lNumPrecisionOnly.Location = new System.Drawing.Point(4, 0);
            this.m_lNumPrecisionOnly.Name = "m_lNumPrecisionOnly";
            this.m_lNumPrecisionOnly.Size = new System.Drawing.Size(100, 17);
            this.m_lNumPrecisionOnly.TabIndex = 0;
            this.m_lNumPrecisionOnly.Text = "Prec&ision:";
            this.m_lNumPrecisionOnly.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_dpSizeOnly
            // 
            this.m_dpSizeOnly.Controls.Add(this.m_txtSize);
            this.m_dpSizeOnly.Controls.Add(this.m_lSize);

            this.m_dpSizeOnly.Name = "m_dpSizeOnly";
            this.m_dpSizeOnly.Size = new System.Drawing.Size(312, 120);
            this.m_dpSizeOnly.TabIndex = 0;
            // 
            // m_txtSize
            // 
            this.m_txtSize.Location = new System.Drawing.Point(108, 0);
            this.m_txtSize.Name = "m_txtSize";
            this.m_txtSize.Size = new System.Drawing.Size(196, 21);
            this.m_txtSize.TabIndex = 1;
            this.m_txtSize.Text = "";
            // 
            // m_lSize
            // 
            this.m_lSize.Location = new System.Drawing.Point(4, 0);
            this.m_lSize.Name = "m_lSize";
            this.m_lSize.Size = new System.Drawing.Size(100, 17);
            this.m_lSize.TabIndex = 0;
            this.m_lSize.Text = "Si&ze";
            this.m_lSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_dpYearPrecision
            // 
            this.m_dpYearPrecision.Controls.Add(this.m_txtYearPrecision);
            this.m_dpYearPrecision.Controls.Add(this.m_lYearPrecision);
            this.m_dpYearPrecision.Name = "m_dpYearPrecision";
            this.m_dpYearPrecision.Size = new System.Drawing.Size(312, 120);
            this.m_dpYearPrecision.TabIndex = 5;
            // 
            // m_txtYearPrecision
            // 
            this.m_txtYearPrecision.Location = new System.Drawing.Point(108, 0);
            this.m_txtYearPrecision.Name = "m_txtYearPrecision";
            this.m_txtYearPrecision.Size = new System.Drawing.Size(196, 21);
            this.m_txtYearPrecision.TabIndex = 1;
            this.m_txtYearPrecision.Text = "";
            // 
            // m_lYearPrecision
            // 
            this.m_lYearPrecision.Location = new System.Drawing.Point(4, 0);
            this.m_lYearPrecision.Name = "m_lYearPrecision";
            this.m_lYearPrecision.Size = new System.Drawing.Size(100, 17);
            this.m_lYearPrecision.TabIndex = 0;
            this.m_lYearPrecision.Text = "Year Prec&ision";
            this.m_lYearPrecision.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_dpsizeAndLengthSem
            // 
            this.m_dpsizeAndLengthSem.Controls.Add(this.m_cbLengthSemantics);
            this.m_dpsizeAndLengthSem.Controls.Add(this.m_txtSizeAndSemantic);
            this.m_dpsizeAndLengthSem.Controls.Add(this.m_lSizeAndSemantic);
            this.m_dpsizeAndLengthSem.Controls.Add(this.m_lLengthSemantics);
            this.m_dpsizeAndLengthSem.Name = "m_dpsizeAndLengthSem";
            this.m_dpsizeAndLengthSem.Size = new System.Drawing.Size(312, 120);
            this.m_dpsizeAndLengthSem.TabIndex = 0;
            // 
            // m_cbLengthSemantics
            // 
            this.m_cbLengthSemantics.Location = new System.Drawing.Point(108, 26);
            this.m_cbLengthSemantics.Name = "m_cbLengthSemantics";
            this.m_cbLengthSemantics.Size = new System.Drawing.Size(196, 21);
            this.m_cbLengthSemantics.TabIndex = 3;
            this.m_cbLengthSemantics.Text = "comboBox1";
            // 
            // m_txtSizeAndSemantic
            // 
            this.m_txtSizeAndSemantic.Location = new System.Drawing.Point(108, 0);
            this.m_txtSizeAndSemantic.Name = "m_txtSizeAndSemantic";
            this.m_txtSizeAndSemantic.Size = new System.Drawing.Size(196, 21);
            this.m_txtSizeAndSemantic.TabIndex = 1;
            this.m_txtSizeAndSemantic.Text = "";
            // 
            // m_lSizeAndSemantic
            // 
            this.m_lSizeAndSemantic.Location = new System.Drawing.Point(4, 0);
            this.m_lSizeAndSemantic.Name = "m_lSizeAndSemantic";
            this.m_lSizeAndSemantic.Size = new System.Drawing.Size(100, 17);
            this.m_lSizeAndSemantic.TabIndex = 0;
            this.m_lSizeAndSemantic.Text = "S&ize:";
            this.m_lSizeAndSemantic.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_lLengthSemantics
            // 
            this.m_lLengthSemantics.Location = new System.Drawing.Point(4, 26);
            this.m_lLengthSemantics.Name = "m_lLengthSemantics";
            this.m_lLengthSemantics.Size = new System.Drawing.Size(100, 17);
            this.m_lLengthSemantics.TabIndex = 2;
            this.m_lLengthSemantics.Text = "Len&gth semantic:";
            this.m_lLengthSemantics.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_dpEmptyPanel
            // 
            this.m_dpEmptyPanel.Name = "m_dpEmptyPanel";
            this.m_dpEmptyPanel.Size = new System.Drawing.Size(312, 120);
            this.m_dpEmptyPanel.TabIndex = 8;
            // 
            // m_dpscaleForTimeStampType
            // 
            this.m_dpscaleForTimeStampType.Controls.Add(this.m_txttimeStampScale);
            this.m_dpscaleForTimeStampType.Controls.Add(this.m_ltimeStampScale);
            this.m_dpscaleForTimeStampType.Name = "m_dpscaleForTimeStampType";
            this.m_dpscaleForTimeStampType.Size = new System.Drawing.Size(312, 120);
            this.m_dpscaleForTimeStampType.TabIndex = 2;
            // 
            // m_txttimeStampScale
            // 
            this.m_txttimeStampScale.Location = new System.Drawing.Point(108, 0);
            this.m_txttimeStampScale.Name = "m_txttimeStampScale";
            this.m_txttimeStampScale.Size = new System.Drawing.Size(196, 21);
            this.m_txttimeStampScale.TabIndex = 1;
            this.m_txttimeStampScale.Text = "";
            // 
            // m_ltimeStampScale
            // 
            this.m_ltimeStampScale.Location = new System.Drawing.Point(4, 0);
            this.m_ltimeStampScale.Name = "m_ltimeStampScale";
            this.m_ltimeStampScale.Size = new System.Drawing.Size(100, 17);
            this.m_ltimeStampScale.TabIndex = 0;
            this.m_ltimeStampScale.Text = "Prec&ision:";
            this.m_ltimeStampScale.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_dpnumericPrecisionScale
            // 
            this.m_dpnumericPrecisionScale.Controls.Add(this.m_lNumericPrecision);
            this.m_dpnumericPrecisionScale.Controls.Add(this.m_txtNumericPrecision);
            this.m_dpnumericPrecisionScale.Controls.Add(this.m_lNumericScale);
            this.m_dpnumericPrecisionScale.Controls.Add(this.m_txtNumericScale);
            this.m_dpnumericPrecisionScale.Name = "m_dpnumericPrecisionScale";
            this.m_dpnumericPrecisionScale.TabIndex = 7;
            // 
            // m_lNumericPrecision
            // 
            this.m_lNumericPrecision.Location = new System.Drawing.Point(4, 0);
            this.m_lNumericPrecision.Name = "m_lNumericPrecision";
            this.m_lNumericPrecision.Size = new System.Drawing.Size(100, 17);
            this.m_lNumericPrecision.TabIndex = 0;
            this.m_lNumericPrecision.Text = "Prec&ision:";
            this.m_lNumericPrecision.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_txtNumericPrecision
            // 
            this.m_txtNumericPrecision.Location = new System.Drawing.Point(108, 0);
            this.m_txtNumericPrecision.Name = "m_txtNumericPrecision";
            this.m_txtNumericPrecision.Size = new System.Drawing.Size(196, 21);
            this.m_txtNumericPrecision.TabIndex = 1;
            this.m_txtNumericPrecision.Text = "";
            // 
            // m_lNumericScale
            // 
            this.m_lNumericScale.Location = new System.Drawing.Point(4, 26);
            this.m_lNumericScale.Name = "m_lNumericScale";
            this.m_lNumericScale.Size = new System.Drawing.Size(100, 17);
            this.m_lNumericScale.TabIndex = 2;
            this.m_lNumericScale.Text = "S&cale:";
            this.m_lNumericScale.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_txtNumericScale
            // 
            this.m_txtNumericScale.Location = new System.Drawing.Point(108, 26);
            this.m_txtNumericScale.Name = "m_txtNumericScale";
            this.m_txtNumericScale.Size = new System.Drawing.Size(196, 21);
            this.m_txtNumericScale.TabIndex = 3;
            this.m_txtNumericScale.Text = "";
            // 
            // OracleUIVUDTDialogBase
            // 
            this.AcceptButton = this.m_okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = new System.Drawing.Size(627, 492);
            this.Controls.Add(this.m_bPreviewSql);
            this.Controls.Add(this.m_pAttributeDataGrid);
            this.Controls.Add(this.m_pCommonUDT1);
            this.Controls.Add(this.m_cancelButton);
            this.Controls.Add(this.m_okButton);
            this.Controls.Add(this.m_helpButton);
            this.Controls.Add(this.m_gbElementAttribDetails);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "OracleUIVUDTDialogBase";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "New Object Type";
            this.Closing += new System.ComponentModel.CancelEventHandler(Dialog_Closing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(OnHelpRequested);
            this.m_pCommonUDT1.ResumeLayout(false);
            this.m_pAttributeDataGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_dgAttributeElement)).EndInit();
            this.m_gbElementAttribDetails.ResumeLayout(false);
            this.m_dpAttribElemDetaisl.ResumeLayout(false);
            this.m_dpDayPrecision.ResumeLayout(false);
            this.m_gbDayPrecision.ResumeLayout(false);
            this.m_dpNumericPrecisionOnly.ResumeLayout(false);
            this.m_dpSizeOnly.ResumeLayout(false);
            this.m_dpYearPrecision.ResumeLayout(false);
            this.m_dpsizeAndLengthSem.ResumeLayout(false);
            this.m_dpscaleForTimeStampType.ResumeLayout(false);
            this.m_dpnumericPrecisionScale.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		/// <summary>
		/// Set control from the resource file.
		/// </summary>
		private void InitializeFromResourceFile()
		{
			m_cancelButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
			m_helpButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionHelp);
			m_okButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);

			m_schemaNameLabel.Text =  OracleSVCRes.GetString(OracleRESStr.LblCaptionSchemaNameType);
			m_typeNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionTypeNameInUDTDialog);

			m_gbElementAttribDetails.Text = String.Empty;
			m_gbDayPrecision.Text = OracleSVCRes.GetString(OracleRESStr.CaptionPrecision2);
			m_lDayPrecision.Text = OracleSVCRes.GetString(OracleRESStr.CaptionDay);
			m_lFractionalSecondPrecision.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionFractionalSecondInUDTDialog);

			m_bPreviewSql.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionPreviewSql) + ">>";

			m_lSizeAndSemantic.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSize2);
			m_lLengthSemantics.Text = OracleSVCRes.GetString(OracleRESStr.CaptionLengthSemantic);
			m_lNumPrecisionOnly.Text = OracleSVCRes.GetString(OracleRESStr.CaptionPrecision);
			m_lSize.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSize2);
			m_lYearPrecision.Text = OracleSVCRes.GetString(OracleRESStr.CaptionYearPrecision);
			m_lNumericPrecision.Text = OracleSVCRes.GetString(OracleRESStr.CaptionPrecision);
			m_lNumericScale.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionScaleInUDTDialog);

			m_lElemAttribName.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionParamName);
			m_lElemAttribType.Text = OracleSVCRes.GetString(OracleRESStr.CaptionType);
			m_ltimeStampScale.Text = OracleSVCRes.GetString(OracleRESStr.CaptionPrecision);

		}

        /// <summary>
        /// Set default control values.
        /// </summary>
        private void SetDefaultValues()
        {
            m_helpButton.Click += new EventHandler(OnHelpButton_Click);
            m_bPreviewSql.Click += new EventHandler(this.PreviewSqlClick);
        }
        private void HookCustomControls()
        {
            m_genControllers = new ArrayList();
            // The general view shows the current rows of the type table that back the schema and
            // name controls.
            m_generalDataView = new DataView(m_uilDialog.m_typeDataTable, null, null, DataViewRowState.CurrentRows);

            /////////// Controllers for Schema //////////////
            m_cbSchemaName.DropDownStyle = ComboBoxStyle.DropDownList;

            // The schema combo is a drop-down list, so only listed schemas can be chosen.
            m_cbcSchemaName = new OracleUIVConComboBox(m_cbSchemaName, new string[] { "SCHEMA" });

            m_cbcSchemaName.Options = OracleUIVConOptions.None |
                OracleUIVConOptions.None |
                OracleUIVConOptions.None |
                OracleUIVConOptions.None;



            m_cbcSchemaName.Populating += new OracleUIVConComboBoxPopulatingEventHandler(this.OnTypeSchemaNamePopulating);
            m_cbcSchemaName.Refreshing += new OracleUIVConRefreshEventHandler(this.OnTypeSchemaNameRefreshing);

            m_genControllers.Add(m_cbcSchemaName);

            /////////// Controllers for TypeName //////////////
            m_tbcTabName = new OracleUIVConTextBox(m_tbTypeName, new string[] { "NAME" });
            m_tbcTabName.Refreshing += new OracleUIVConRefreshEventHandler(this.OnTypeNameRefreshing);
            m_tbcTabName.Committing += new OracleUIVConCommitEventHandler(this.OnTypeNameCommitting);

            m_genControllers.Add(m_tbcTabName);

            /////////////////////////////////////////////////////////////////
            /// Controllers for attribute elements
            ////////////////////////////////////////////////////////////////
            ////////////// The data view ///////////////////
            m_elemAttribDataView = new DataView(m_uilDialog.m_elemAttributeDataTable, null, "ORDER", DataViewRowState.CurrentRows);
            // clunky old data grid still allows users to add new rows in move mode if allow new is true.
            // set it to false, ensure not displaying newrow in there, or the combo will be blank.
            m_elemAttribDataView.AllowNew = false;


            /////////////////// The table styles //////////////////
            m_tsElemAttrib = new DataGridTableStyle();
            m_tsElemAttrib.RowHeadersVisible = false;
            m_tsElemAttrib.MappingName = "ELEMATTRIB";
            m_tsElemAttrib.AllowSorting = false;
            // The grid is read-only; all edits go through the detail controls below it.
            m_tsElemAttrib.ReadOnly = true;	// For now disable user grid modifications and nav. so we don't need to refresh the contrnals
            m_tsElemAttrib.BackColor = SystemColors.Window; // read-only items appear gray

            ////////// The new name column //////////////////
            m_csElemAttribName = new OracleUIVDataGridReadOnlyColumnStyle();
            m_csElemAttribName.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionName);
            m_csElemAttribName.MappingName = "NAME";
            m_csElemAttribName.FullRowSelect = true;
            m_csElemAttribName.FormatDisplay += new OracleUIVDataGridColumnStyleConvertEventHandler(this.FormatIdentifier);

            m_tsElemAttrib.GridColumnStyles.Add(m_csElemAttribName);
            ///////////////// The new type column /////////////
            m_csElemAttribType = new OracleUIVDataGridReadOnlyColumnStyle();
            m_csElemAttribType.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionDataType2);
            m_csElemAttribType.MappingName = "DATATYPE";
            m_csElemAttribType.FullRowSelect = true;
            m_csElemAttribType.FormatDisplay += new OracleUIVDataGridColumnStyleConvertEventHandler(this.OnElemAttribTypeFormatDisplay);

            m_tsElemAttrib.GridColumnStyles.Add(m_csElemAttribType);
            //////////// Tie the table styles back to the datagrid ///////////
            m_dgAttributeElement.TableStyles.Add(m_tsElemAttrib);


            // bind to data view
            m_dgAttributeElement.DataSource = m_elemAttribDataView;

            // Don't know what caption is, turn it off
            m_dgAttributeElement.CaptionVisible = false;

            // Kill navigation for now
            m_dgAttributeElement.AllowNavigation = false;

            m_dgAttributeElement.MouseMove += new MouseEventHandler(OnElemAttribDataGridMouseMove);
            ///////////////////////////
            // Init the data grid layout manger
            ///////////////////////////
            m_lmDgElemAttrib = new OracleUIVDataGridLayoutMgr();
            m_lmDgElemAttrib.AutosizeColumns = true;
            m_lmDgElemAttrib.DataGrid = m_dgAttributeElement;

            /// Init the master controller for the data grid and have it manage the details.
            /// The details are a panel and 2 comboboxes, and a textbox
            m_cElemAttribMaster = new OracleUIVConDataGrid(m_dgAttributeElement);
            m_cElemAttribMaster.Options = OracleUIVConOptions.None |
                OracleUIVConOptions.None;

            m_cElemAttribMaster.Refreshing += new OracleUIVConRefreshEventHandler(OnElemAttribMasterRefreshing);
            m_cElemAttribMaster.RefreshingDetails += new EventHandler(OnElemAttribMasterRefreshingDetails);
            m_cElemAttribMaster.RefreshedDetails += new EventHandler(OnElemAttribMasterRefreshedDetails);

            ////////////// The TextBox ///////////////////
            m_tbcElemAttribName = new OracleUIVConTextBox(m_txtElemAttribName, new string[] { "NAME" });
            m_tbcElemAttribName.Refreshing += new OracleUIVConRefreshEventHandler(this.OnElemAttribNameRefreshing);
            m_tbcElemAttribName.Committing += new OracleUIVConCommitEventHandler(this.OnElemAttribNameCommitting);

            OracleUIVController[] depends;
            depends = new OracleUIVController[] { m_cElemAttribMaster };
            m_tbcElemAttribName.DependsOn(depends);
            // Each detail controller is registered with the grid master so that it refreshes from
            // the selected row.
            m_cElemAttribMaster.AddDetails(m_tbcElemAttribName);

            /////// the comboBox for types /////// 
            m_cbElemAttribType.DropDownStyle = ComboBoxStyle.DropDown;

            m_cbcElemAttribType = new OracleUIVConComboBox(m_cbElemAttribType, new string[] { "DATATYPE",
																						  "USERDEFINEDTYPE",
																						  "USERDEFINEDTYPEOWNER"});
            m_cbcElemAttribType.Options = OracleUIVConOptions.None |
                                          OracleUIVConOptions.None |
                                          OracleUIVConOptions.None |
                                          OracleUIVConOptions.None |
                                          OracleUIVConOptions.Complete |
                                          OracleUIVConOptions.None;


            m_cbcElemAttribType.Populating += new OracleUIVConComboBoxPopulatingEventHandler(this.OnElemAttribTypePopulating);
            m_cbcElemAttribType.Refreshing += new OracleUIVConRefreshEventHandler(this.OnElemAttribTypeRefreshing);
            m_cbcElemAttribType.Committing += new OracleUIVConCommitEventHandler(this.OnElemAttribTypeCommitting);
            m_cbcElemAttribType.Committed += new OracleUIVConCommitEventHandler(this.OnElemAttribTypeCommitted);
            depends = new OracleUIVController[] { m_cElemAttribMaster };
            m_cbcElemAttribType.DependsOn(depends);
            m_cElemAttribMaster.AddDetails(m_cbcElemAttribType);


            /////////////// Controller for panel ////////////////
            m_cElemAttribPanel = new OracleUIVController(m_dpAttribElemDetaisl, new string[] { "DATATYPE",
                                                                                              "USERDEFINEDTYPE",
                                                                                              "USERDEFINEDTYPEOWNER"});
            m_cElemAttribPanel.Options = OracleUIVConOptions.None |
                                         OracleUIVConOptions.None;

            m_cElemAttribPanel.Refreshing += new OracleUIVConRefreshEventHandler(OnElemAttribPanelRefreshing);
            m_cElemAttribMaster.AddDetails(m_cElemAttribPanel);
            depends = new OracleUIVController[] { m_cbcElemAttribType };
            // The panel follows the type combo, so a type change switches the visible detail
            // panel.
            m_cElemAttribPanel.DependsOn(depends);


            //////// scale  and precision. ////////////
            m_tbcNumericScale = new OracleUIVConTextBox(m_txtNumericScale, new string[] { "SCALE" });
            m_tbcNumericScale.Refreshing += new OracleUIVConRefreshEventHandler(this.OnElemAttribScaleRefreshing);
            m_tbcNumericScale.Committing += new OracleUIVConCommitEventHandler(this.OnElemAttribScaleCommitting);
            m_tbcNumericScale.Committed += new OracleUIVConCommitEventHandler(this.OnElemAttribScaleCommitted);
            m_cElemAttribMaster.AddDetails(m_tbcNumericScale);
            depends = new OracleUIVController[] { m_cbcElemAttribType };
            m_tbcNumericScale.DependsOn(depends);

            m_tbcNumericPrecision = new OracleUIVConTextBox(m_txtNumericPrecision, new string[] { "PRECISION" });
            m_tbcNumericPrecision.Refreshing += new OracleUIVConRefreshEventHandler(this.OnElemAttribPrecRefreshing);
            m_tbcNumericPrecision.Committing += new OracleUIVConCommitEventHandler(this.OnElemAttribPrecCommitting);
            m_tbcNumericPrecision.Committed += new OracleUIVConCommitEventHandler(this.OnElemAttribPrecCommitted);
            m_cElemAttribMaster.AddDetails(m_tbcNumericPrecision);
            // Precision and scale depend on each other, matching the Committed handlers, which
            // each adjust the other column.
            depends = new OracleUIVController[] { m_cbcElemAttribType, m_tbcNumericScale};
            m_tbcNumericPrecision.DependsOn(depends);

            // When the precision changes it can effect the scale
            depends = new OracleUIVController[] { m_tbcNumericPrecision };
            m_tbcNumericScale.DependsOn(depends);

            m_tbcNumPrecisionOnly = new OracleUIVConTextBox(m_txtNumPrecisionOnly, new string[] { "PRECISION" });
            m_tbcNumPrecisionOnly.Refreshing += new OracleUIVConRefreshEventHandler(this.OnElemAttribPrecRefreshing);
            m_tbcNumPrecisionOnly.Committing += new OracleUIVConCommitEventHandler(this.OnElemAttribPrecCommitting);
            m_tbcNumPrecisionOnly.Committed += new OracleUIVConCommitEventHandler(this.OnElemAttribPrecCommitted);
            m_cElemAttribMaster.AddDetails(m_tbcNumPrecisionOnly);
            depends = new OracleUIVController[] { m_cbcElemAttribType };
            m_tbcNumPrecisionOnly.DependsOn(depends);

            /////// fractional seconds precision //////////
            m_tbcFractionalSecondPrecision = new OracleUIVConTextBox(m_txtFractionalSecondPrecision, new string[] { "SCALE" });
            m_tbcFractionalSecondPrecision.Committing += new OracleUIVConCommitEventHandler(this.OnElemAttribSecCommitting);
            m_cElemAttribMaster.AddDetails(m_tbcFractionalSecondPrecision);
            depends = new OracleUIVController[] { m_cbcElemAttribType };
            m_tbcFractionalSecondPrecision.DependsOn(depends);

            //////// day precision ////////////
            m_tbcDayPrecision = new OracleUIVConTextBox(m_txtDayPrecision, new string[] { "PRECISION" });
            m_tbcDayPrecision.Committing += new OracleUIVConCommitEventHandler(this.OnElemAttribDayCommitting);
            m_cElemAttribMaster.AddDetails(m_tbcDayPrecision);
            depends = new OracleUIVController[] { m_cbcElemAttribType };
            m_tbcDayPrecision.DependsOn(depends);

            //////// year precidion //////////////
            m_tbcYearPrecision = new OracleUIVConTextBox(m_txtYearPrecision, new string[] { "PRECISION" });
            m_tbcYearPrecision.Committing += new OracleUIVConCommitEventHandler(this.OnElemAttribYearCommitting);
            m_cElemAttribMaster.AddDetails(m_tbcYearPrecision);
            depends = new OracleUIVController[] { m_cbcElemAttribType };
            m_tbcYearPrecision.DependsOn(depends);
			
            //////// size ////////////////
            m_tbcSize = new OracleUIVConTextBox(m_txtSize, new string[] { "LENGTH" });
            m_tbcSize.Committing += new OracleUIVConCommitEventHandler(this.OnElemAttribSizeCommitting);
            m_cElemAttribMaster.AddDetails(m_tbcSize);
            depends = new OracleUIVController[] { m_cbcElemAttribType };
            m_tbcSize.DependsOn(depends);

            // Both size boxes write LENGTH, with the same rule that the size must be at least 1.
            m_tbcSizeAndSemantic = new OracleUIVConTextBox(m_txtSizeAndSemantic, new string[] { "LENGTH" });
            m_tbcSizeAndSemantic.Committing += new OracleUIVConCommitEventHandler(this.OnElemAttribSizeCommitting);
            m_cElemAttribMaster.AddDetails(m_tbcSizeAndSemantic);
            depends = new OracleUIVController[] { m_cbcElemAttribType };
            m_tbcSizeAndSemantic.DependsOn(depends);

            //////////// lengthsemantic ////////////////
            m_cbLengthSemantics.DropDownStyle = ComboBoxStyle.DropDownList;

            m_cbcLengthSemantics = new OracleUIVConComboBox(m_cbLengthSemantics, new string[] { "LENGTHSEMANTICS"});
            // Item values are LengthSemantics members, matching the default stored by
            // OnElemAttribTypeCommitted.
            m_cbcLengthSemantics.AddItem(OracleSVCRes.GetString(OracleRESStr.EnumLengthSemanticsDefault), LengthSemantics.Default);

            m_cbcLengthSemantics.AddItem("Byte", LengthSemantics.Byte);
            m_cbcLengthSemantics.AddItem("Char", LengthSemantics.Char);
            
            m_cElemAttribMaster.AddDetails(m_cbcLengthSemantics);
            depends = new OracleUIVController[] { m_cbcElemAttribType};
            m_cbcLengthSemantics.DependsOn(depends);

            m_cbcLengthSemantics.Refreshing += new OracleUIVConRefreshEventHandler(this.OnLengthSemanticRefreshing);


            //////// fractional seconds precision for timestamp types//////////
            m_tbctimeStampScale = new OracleUIVConTextBox(m_txttimeStampScale, new string[] { "SCALE" });
            m_tbctimeStampScale.Committing += new OracleUIVConCommitEventHandler(this.OnElemAttribSecCommitting);
            m_cElemAttribMaster.AddDetails(m_tbctimeStampScale);
            depends = new OracleUIVController[] { m_cbcElemAttribType };
            m_tbctimeStampScale.DependsOn(depends);
        }
        #endregion
		#region	common
		/// <summary>
		/// Show up a error dialog with the given error message.
		/// Format the database object name with text if the message includes it.
		/// </summary>
		/// <param name="str">The enum value of the error message.</param>
		/// <param name="args">Arguments used to format the error message string.</param>
		protected void ShowErrorDialog(OracleRESStr str, params object[] args)
		{
			ShowErrorDialog(OracleSVCRes.GetString(str), args);
		}

		/// <summary>
		/// Show up a error dialog with the given error message.
		/// Format the database object name with text if the message includes it.
		/// </summary>
		/// <param name="str">The string to be formatted.</param>
		/// <param name="args">Arguments used to format the string.</param>
		protected void ShowErrorDialog(string text, params object[] args)
		{
			// the text must not be null
			OracleSVCDbg.Assert(text != null, "text cannot be null");
			try
			{
				// The text is formatted only when arguments are given, so a message containing
				// braces shown with no arguments is not run through string.Format.
				if(args.Length > 0)
				{
					text = string.Format(text, args);
				}
				OracleUILGlobal.VSGPkg.ShowMessageBox(string.Empty, text,(uint)0, OracleVSGMsgBoxBtns.Ok, 
					OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
			}
			catch(Exception e)
			{
				OracleSVCDbg.Assert(false, "Unexpected exception.");
				OracleSVCDbg.WriteLine(e);
				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.EXCEPTION,
					"OracleUIVUDTDialogBase.ShowErrorDialog",
					"Exception when showing error dialog", (int)0, e);    
	
			}

		}

		protected virtual OracleUIVDynamicPanel GetPanelForUserDefinedType(string typeOwner, string typeName)
		{
			// Override this to show a detail panel for a given user-defined type; the base shows
			// nothing.
			return m_dpEmptyPanel;
		}
		#endregion
		
		#region F1 help

		/// <summary>
		///		Default F1 help handler.
		/// </summary>
		protected virtual void OnHelpRequested(object sender, HelpEventArgs e)
		{
			try
			{
				DisplayF1Help(GetHelpKeyWord());
			}
			catch(Exception ec)
			{
				OracleSVCDbg.WriteLine(ec);
				// When help fails, the event is left unhandled so the default handling can still
				// run.
				e.Handled = false;
				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.EXCEPTION,
					"OracleUIVUDTDialogBase.OnHelpRequested",
					"Exception when displaying F1 help for the dialog", (int)0, ec);    
	
				return;
			}
			// mark as handled and avoid further handling by dialog
			e.Handled = true;
		}

		/// <summary>
		///		Handles the Click event of the Help button.
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event arg object</param>
		protected virtual void OnHelpButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				DisplayF1Help(GetHelpKeyWord());
			}
			catch(Exception ec)
			{
				OracleSVCDbg.WriteLine(ec);
				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.EXCEPTION,
					"OracleUIVUDTDialogBase.OnHelpButton_Click",
					"Exception when displaying help for the dialog by clicking Help button", (int)0, ec);    
	
			}
		}

		/// <summary>
		///		Used by inherited classes to provide a specific help keyword
		/// </summary>
		protected virtual string GetHelpKeyWord()
		{
			// An empty keyword is passed to DisplayF1Help unless a derived dialog overrides this.
			return String.Empty;
		}

		#endregion


		#region Misc.	

		/////////////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Produce a display name for a type
		/// </summary>

		protected string GetDisplayNameForType(DataBaseType dataType,	// the datatype
			string udtName,													// the name of the udt
			string udtSchema)												// the owner of the udt
		{
            // On Version90 the XMLType name depends on the default schema: plain XMLTYPE when it
            // is SYS, otherwise SYS.XMLTYPE.
            if (dataType == DataBaseType.XMLTYPE && m_uilDialog.DBVersionEnum == DatabaseVersion.Ora9iR1)
            {
                string typeName;
                if (m_uilDialog.GetDefaultOwnerSchemaName() == "SYS")
                    typeName = "XMLTYPE";
                else
                    typeName = "SYS.XMLTYPE";
                return typeName;
            }

			string result;

			// objecttype: udt;
			// otherwise, this is not a user-defined type in database terminogoly.
			switch(dataType)
			{
				case DataBaseType.USERDEFINEDTYPE:
				case DataBaseType.REF:
				{
					string defaultOwner = m_uilDialog.GetDefaultOwnerSchemaName();
					// The owner is passed with the default schema so the display can leave out the
					// owner when they are the same.
					result = OracleUIVHelper.FormatIdentifier(udtSchema, udtName, null, null, defaultOwner);

					break;
				}
				default:
				{
					result = Oracle.Management.Omo.Utils.GetDatabaseType(dataType);
					// A type the library names "UNKNOWN" is shown with the localized "unsupported"
					// caption.
					if (result != "UNKNOWN")
						return result;
					return OracleSVCRes.GetString(OracleRESStr.CaptionUnsupported);
				}
			}
			return result;
		}

		/// <summary>
		/// Init AutoComplete Implementation
		/// </summary>
		/// <param name="impl">AutoComplete Implementation</param>
		/// <param name="cb">ComboBox to which output is attached</param>
		protected void InitializeAutoCompleteImpl(ref OracleUIVAutoCompleteImpl impl,
												  ComboBox cb)
		{
			impl = new OracleUIVAutoCompleteImpl();
			impl.Control = cb;
			impl.Initialize();
		}

        protected virtual string GetCreateSQLForType()
        {
            return string.Empty;
        }

        #endregion
    }
	#endregion
}
