/*
 * Holds the fields of a password prompt in a one-row "Connection" table and creates an
 * OracleUIVPasswordDialog for this object. PreRun fills the row from Conn, or blanks it when Conn
 * is null. PostRun, on an OK result from the view, copies the password and save flag back into
 * Conn and otherwise marks the dialog cancelled.
 */
using System;
using System.Data;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// Dialog logic for prompting the password of a connection.
	/// </summary>
	public sealed class OracleUILPasswordDialog : OracleUILDialogBase
	{
		// Data.
		public readonly OracleUILConn Conn; // Set to an object to edit, null otherwise.
		public readonly System.Data.DataSet DataSet;

		public OracleUILPasswordDialog()
		{
			DataSet = new System.Data.DataSet();

			DataSet.CaseSensitive = true;

			System.Data.DataTable dt = DataSet.Tables.Add("Connection");
			dt.Columns.Add("Name", typeof(string));
			dt.Columns.Add("UserId", typeof(string));
			dt.Columns.Add("Password", typeof(string));
			dt.Columns.Add("SavePassword", typeof(bool));
			dt.Columns.Add("OEConn", typeof(bool));

			// This single row is the one PreRun, Reset, Password and PostRun all read as Rows[0],
			// so it must exist before any of them runs.
			DataRow row = dt.NewRow();
			row["Name"] = string.Empty;
			row["UserId"] = string.Empty;
			row["Password"] = string.Empty;
			row["SavePassword"] = false;
			row["OEConn"] = false;
			dt.Rows.Add(row);

			this.UIVDialog = new OracleUIVPasswordDialog(this);
		}

		public OracleUILPasswordDialog(OracleUILConn conn)
			: this()
		{
			Conn = conn;
		}

		protected override void PreRun()
		{
			DataRow row = DataSet.Tables["Connection"].Rows[0];

			if (Conn != null)
			{
				row["Name"] = Conn.Name;
				row["UserId"] = Conn.UserId;
				row["Password"] = Conn.Password;
				row["SavePassword"] = Conn.SavePw;
				// OEConn is true only when an existing connection is being edited.
				row["OEConn"] = true;
			}
			else
			{
				row["Name"] = string.Empty;
				row["UserId"] = string.Empty;
				row["Password"] = string.Empty;
				row["SavePassword"] = false;
				row["OEConn"] = false;
			}
		}
		
		public void Reset()
		{
			DataRow row = DataSet.Tables["Connection"].Rows[0];
			row["Name"] = string.Empty;
			row["UserId"] = string.Empty;
			row["Password"] = string.Empty;
			row["SavePassword"] = false;
			row["OEConn"] = false;
		}
		
		public string Password
		{
			get
			{
				return (string)DataSet.Tables["Connection"].Rows[0]["Password"];
			}
		}

		protected override void PostRun(System.Windows.Forms.DialogResult result)
		{
			// The outcome is taken from the view's own DialogResult, not from the result argument.
			OracleUIVPasswordDialog dlg = (OracleUIVPasswordDialog)this.UIVDialog;

			if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
			{
				SetCancelled(false);

				if (Conn != null)
				{
					Conn.BeginUpdate();
					// EndUpdate sits in finally, so the update is closed even if a cast below
					// throws.
					try
					{
						DataRow row = DataSet.Tables["Connection"].Rows[0];
						// A DBNull field leaves Conn's current password unchanged, while the save
						// flag is still copied.
						if ((row["Password"] is System.DBNull) == false)
						{
							Conn.Password = (string)row["Password"];
						}
						Conn.SavePw = (bool)row["SavePassword"];
					}
					finally
					{
						Conn.EndUpdate();
					}
				}
			}
			else
			{
				SetCancelled(true);
			}
		}
	}
}
