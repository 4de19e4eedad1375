/*
 * Event handlers for a table designer's foreign key, check constraint and index grids, each driven
 * by the grid controls through Populating (fill a combo box), Refreshing (set enabled state and
 * display text), Committing (turn typed text into a value or refuse it) and Committed (reset rows
 * that depend on the new value). A foreign key is edited through two dependent combo boxes: the
 * referenced table, whose value is {name, schema, isThisTable}, and the referenced constraint,
 * whose value is {name, local id}. Changing the first clears the second and the column pairs, and
 * changing the second resets the column pairs. All handlers share m_tdDocData, its connection
 * context and the designer's data views. GetTable is the common path for opening the connection
 * and fetching an initialized table.
 */
using System;
using System.Text;
using ShellInterop = Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio;
using System.Windows.Forms;
using System.Data;
using Microsoft.VisualStudio.Data.Core;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;

using DataView = System.Data.DataView;
using DataRow = System.Data.DataRow;

using System.ComponentModel.Design;

using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// Summary description for OracleUIVTabDesDocView.
	/// </summary>
	public partial class OracleUIVTabDesDocView : OracleUIVDesDocViewBase
	{
		// Foreign Key Tab Handlers
		private void OnConFkeyTabPopulating(Object sender, OracleUIVConComboBoxPopulatingEventArgs args)
		{
			OracleUIVConComboBox cb = args.OracleUIVConComboBox;

			// Both the visible items and the autocomplete list are cleared so that repeated
			// populating does not accumulate duplicate entries.
			cb.ClearItems();
			cb.AutoCompleteImpl.Items.Clear();

			DataRow       row = args.Row;
			String      ownerSchemaName = m_tdDocData.ConnCtx.OwnerSchemaName;

			// The general row describes the table being designed; its current name builds the
			// first item and its original name identifies the stored copy of this table.
			DataRow      rowGen = m_tdDocData.GetGeneralRow();
			String     curSchema = (String) rowGen["Schema"];
			String       curName = (String) rowGen["Name"];
			String   curOrigName = null;
			if (rowGen.HasVersion(DataRowVersion.Original))
				curOrigName = (String)rowGen["Name", DataRowVersion.Original];

			String thisItem = OracleUIVHelper.FormatIdentifier(
				curSchema, curName, null, null, ownerSchemaName);
			// The table itself always comes first, with key "0" and value {"", "", true}; this
			// marks a self-reference by flag rather than by name, so renaming the table does not
			// break it. Keys "1 name" and "2 owner name" below place tables of the connection
			// owner's schema before tables of other schemas.
			cb.AddSortedItem("0", thisItem, new object[] {String.Empty,	String.Empty, true});
			cb.AutoCompleteImpl.Items.Add(new OracleUIVAutoCompleteItem(
				thisItem, thisItem.IndexOf('\"') < 0, true));

			TableCollection tables = null;
			Cursor cu = Cursor.Current;

			try
			{
				// If opening the connection or fetching fails, the error is logged and the combo
				// keeps only the self entry; the finally block restores the cursor either way.
				m_tdDocData.ConnCtx.UILConn.Open();
				Cursor.Current = Cursors.WaitCursor;

				OracleSVCDbg.WriteLine("Populating fkey tables");
				tables = m_tdDocData.ConnCtx.GetTables();
			}
			catch (Exception e)
			{
				OracleSVCDbg.WriteLine(e);
				return;
			}
			finally
			{
				Cursor.Current = cu;
			}

			foreach (TableBase tab in tables)
			{
				String nameItem = tab.Name;
				String ownerItem = tab.OwnerSchemaName;
				// Skips the database copy of the table being edited, which the first entry already
				// stands for. For example, with SCOTT.EMP being renamed to EMP2, the fetched
				// SCOTT.EMP is left out.
				if (ownerItem == curSchema && nameItem == curOrigName)
					continue;

				String fullname;

				if (ownerItem == ownerSchemaName)
				{
					// Tables in the connection owner's schema are listed without a schema prefix.
					fullname = OracleUIVHelper.FormatIdentifier(nameItem);
					cb.AddSortedItem(String.Format("1 {0}", nameItem), fullname, new Object[]
						{nameItem, ownerItem, false});

					cb.AutoCompleteImpl.Items.Add(new OracleUIVAutoCompleteItem(
						fullname, !fullname.StartsWith("\""), true));
				}
				else
				{
					// Tables from other schemas are qualified with their owner; FormatIdentifier
					// also receives the owner schema name.
					fullname = OracleUIVHelper.FormatIdentifier(
						ownerItem, nameItem, null, null, ownerSchemaName);
					cb.AddSortedItem(String.Format("2 {0} {1}", ownerItem, nameItem), fullname, new Object[]
						{nameItem, ownerItem, false});

					cb.AutoCompleteImpl.Items.Add(new OracleUIVAutoCompleteItem(
						fullname, fullname.IndexOf('\"') < 0, true));
				}
			}
		}

		/// <summary>
		/// Sets what the referenced-table combo shows when no list item is selected; the value
		/// layout is the {name, schema, isThisTable} array built by populating and committing.
		/// </summary>
		private void OnConFkeyTabRefreshing(Object sender, OracleUIVConRefreshEventArgs args)
		{
			OracleUIVConComboBoxRefreshEventArgs cargs = (OracleUIVConComboBoxRefreshEventArgs)args;
			OracleUIVConComboBox cb = cargs.OracleUIVConComboBox;

			DataRow      row = cargs.Row;
			bool      create = (bool)row["Create"];

			// An existing constraint (Create false) keeps its referenced table, so the control is
			// disabled but its text is still filled in below.
			if (!create)
				args.Enabled = false;

			// When a list item is selected, the combo already shows that item's text.
			if (cargs.SelectedIndex != -1)
				return;

			String    tabName = (String) args.Value[0];
			String  tabSchema = (String) args.Value[1];
			bool   isThisTab  = (bool)   args.Value[2];

			String  ownerSchemaName = m_tdDocData.ConnCtx.OwnerSchemaName;

			if (tabName == String.Empty && tabSchema == String.Empty)
			{
				// Neither a table nor a self-reference is chosen: the select-table prompt is shown
				// only for new constraints and only when the combo is not focused, so it never
				// replaces what the user is typing.
				if (!isThisTab)
				{
					if (!create || cb.ComboBox.Focused)
						return;

					cargs.Text = OracleSVCRes.GetString(
						OracleRESStr.CaptionSelectTable);
					return;
				}

				// For a self-reference the text is rebuilt from the general row, so a rename of
				// this table shows up here at once.
				DataRow rowGen = m_tdDocData.GetGeneralRow();
				String    name = (String) rowGen["Name"];
				String  schema = (String) rowGen["Schema"];

				cargs.Text = OracleUIVHelper.FormatIdentifier(
					schema, name, null, null, ownerSchemaName);
				return;
			}

			cargs.Text = OracleUIVHelper.FormatIdentifier(
				tabSchema, tabName, null, null, ownerSchemaName);
		}

		/// <summary>
		/// Splits typed text into a table name and schema. It succeeds only for a one- or two-part
		/// name: a parse exception, a missing name, or either extra segment being filled yields a
		/// null name. A missing schema defaults to the connection owner, so "EMP" gives EMP in the
		/// owner's schema and "HR.EMP" gives EMP in HR.
		/// </summary>
		private void ParseExpressionIntoTable(
			String expression, out String tableName, out String tableSchema)
		{
			tableName   = null;
			tableSchema = null;

			String seg2, seg1;

			try
			{
				OracleUIVHelper.ParseIdentifier(expression, out tableSchema, out tableName, out seg2, out seg1);
			}
			catch(Exception)
			{
				// Only tableName is reset here; callers test tableName alone, so a schema left
				// over from a partial parse is not read.
				tableName = null;
				return;
			}

			if (tableName == null || seg2 != null || seg1 != null)
			{
				tableName   = null;
				tableSchema = null;
				return;
			}

			if (tableSchema == null)
				tableSchema = m_tdDocData.ConnCtx.OwnerSchemaName;
		}

		/// <summary>
		/// Validates text typed into the referenced-table combo. The value it sets has the same
		/// three-element layout that the refreshing handler reads back.
		/// </summary>
		private void  OnConFkeyTabCommitting(
			Object sender, OracleUIVConCommitEventArgs args)
		{
			OracleUIVConComboBoxCommitEventArgs cargs = (OracleUIVConComboBoxCommitEventArgs)args;

			// A selected list item already carries its value, so only free text is parsed.
			if (cargs.SelectedIndex != -1)
				return;

			DataRow row = args.Row;
			String expr   = cargs.Text.Trim();

			String ownerSchemaName = m_tdDocData.ConnCtx.OwnerSchemaName;

			// Empty text clears the referenced table: empty name and schema with the self flag
			// off.
			if (expr == String.Empty)
			{
				args.Value = new Object[] {String.Empty, String.Empty, false};
				return;
			}

			String tabName;
			String tabSchema;

			ParseExpressionIntoTable(expr, out tabName, out tabSchema);
			if (tabName == null)
			{
				// Second try with the whole text wrapped in double quotes, so a name that fails to
				// parse as an unquoted identifier can still be taken as one quoted name.
				ParseExpressionIntoTable(String.Format("\"{0}\"", expr), out tabName, out tabSchema);
			}

			if (tabName == null)
			{
				// Setting CommitOk to false refuses the edit after the error has been shown.
				ShowErrorDialog(OracleRESStr.MsgErrorInvalidTableName, expr);
				args.CommitOk = false;
				return;
			}

			DataRow      rowGen = m_tdDocData.GetGeneralRow();
			String     curSchema = (String) rowGen["Schema"];
			String       curName = (String) rowGen["Name"];

			// Naming the designed table by its current name and schema stores a self-reference
			// instead of a name, as the first combo item does.
			if (tabName == curName && tabSchema == curSchema)
			{
				args.Value = new Object[] {String.Empty, String.Empty, true};
				return;
			}

			TableBase dummyTable;
			// Checks that the table exists in the database, with error dialogs allowed; GetTable
			// shows its own message when it returns false.
			if (!GetTable(tabName, tabSchema, out dummyTable, true))
			{
				// We have already shown an error message at this point
				args.CommitOk = false;
			}
			else
			{
				OracleSVCDbg.Assert(dummyTable != null, "table == null");

				args.Value    = new Object[] {tabName, tabSchema, false};
			}
		}

		/// <summary>
		/// A new referenced table makes the existing column pairs and the chosen referenced
		/// constraint meaningless, so both are reset.
		/// </summary>
		void OnConFkeyTabCommitted(Object sender, OracleUIVConCommitEventArgs args)
		{
			if (!args.ValueChanged)
				return;

			DataRow      row = args.Row;
			int       conId = (int) row["Id"];
			m_tdDocData.RemoveConstraintColumns(conId);

			// Empty name and id -1 are the "no constraint chosen" values that the constraint
			// combo's refreshing handler tests for.
			row["FkeyConstraintName"] = String.Empty;
			row["FkeyConstraintId"]   = -1;
		}

		// Constraint drop-down
		void OnConFkeyConPopulating(Object sender, OracleUIVConComboBoxPopulatingEventArgs args)
		{
			OracleUIVConComboBox cb = args.OracleUIVConComboBox;

			cb.ClearItems();
			cb.AutoCompleteImpl.Items.Clear();

			String   tabName  = (String)args.Row["FkeyTable"];
			String   tabOwner = (String)args.Row["FkeyTableOwner"];
			bool     isSelf   = (bool)args.Row["FkeyIsSelfRef"];

			// For a self-reference the candidates come from the designer's own constraint rows,
			// which may not exist in the database yet; their value is {"", row Id}, so they are
			// identified by local id.
			if (isSelf)
			{
				foreach (DataRowView row in m_dvCons)
				{
					DataRow constraintRow = row.Row;
					OracleUILTabDesDocData.OracleUILConstraintType
						type = (OracleUILTabDesDocData.OracleUILConstraintType)constraintRow["Type"];
					if (type != OracleUILTabDesDocData.OracleUILConstraintType.PrimaryKey &&
						type != OracleUILTabDesDocData.OracleUILConstraintType.Unique)
						continue;


					int     id = (int)   row["Id"];
					String name = (String) row["Name"];

					String fullname = OracleUIVHelper.FormatIdentifier(name);
					cb.AddSortedItem(name, fullname, new Object[] {String.Empty,	id});

					cb.AutoCompleteImpl.Items.Add(new OracleUIVAutoCompleteItem(
						fullname, !fullname.StartsWith("\""), true));
				}
				return;
			}


			TableBase tab;

			// Errors are not shown while populating; if the referenced table cannot be fetched,
			// the list simply stays empty.
			if (!GetTable(tabName, tabOwner, out tab, false))
				return;

			OracleSVCDbg.Assert(tab != null, "table == null");

			foreach (ConstraintBase con in tab.Constraints)
			{
				if (!(con is PrimaryKeyConstraint || con is Oracle.Management.Omo.UniqueConstraint))
					continue;

				String nameCon = con.Name;
				String fullname = OracleUIVHelper.FormatIdentifier(nameCon);
				// Database constraints are identified by name, with -1 for the local id.
				cb.AddSortedItem(nameCon, fullname, new Object[] {nameCon,	-1});

				cb.AutoCompleteImpl.Items.Add(new OracleUIVAutoCompleteItem(
					fullname, !fullname.StartsWith("\""), true));
			}
		}

		/// <summary>
		/// Opens the connection, fetches the table and initializes it if needed, returning true
		/// only with a non-null table. When canShowErrors is false every failure is silent. A
		/// failure to open the connection returns false without any dialog even when errors may be
		/// shown.
		/// </summary>
		private bool GetTable(String tabName, String tabSchema, out TableBase table, bool canShowErrors)
		{
			table = null;

			try
			{
				m_tdDocData.ConnCtx.UILConn.Open();
			}
			catch (Exception)
			{
				return false;
			}

			// getCol is true only while the fetch or Initialize call runs, so the catch block can
			// tell a fetching failure, reported with the exception's message, from any other
			// exception, which is asserted and reported with a generic text.
			bool getCol  = true;
			// Preset to a quoted "schema"."name" form so that the error dialogs have a name to
			// show even if FormatIdentifier throws.
			String tabFull = String.Format("\"{0}\".\"{1}\"", tabSchema, tabName);

			Cursor cu = Cursor.Current;
			try
			{
				tabFull = OracleUIVHelper.FormatIdentifier(
					tabSchema, tabName, null, null, m_tdDocData.ConnCtx.OwnerSchemaName);

				Cursor.Current = Cursors.WaitCursor;

				getCol = true;
				table = m_tdDocData.ConnCtx.GetTable(tabName, tabSchema);
				getCol = false;

				if (table == null)
				{
					// A missing table is reported with the Server Explorer caption passed as a
					// message argument.
					if (canShowErrors)
						ShowErrorDialog(
							OracleSVCRes.GetString(OracleRESStr.MsgTableCannotBeFoundRefreshOE),
							tabFull, OracleSVCRes.GetString(OracleRESStr.ServerExplorer));
					return false;
				}

				if (!table.IsInitialized)
				{
					getCol = true;
					table.Initialize();
					getCol = false;
				}
			}
			catch (Exception e)
			{
				if (getCol)
				{
					OracleSVCDbg.WriteLine(e);
					if (canShowErrors)
						ShowErrorDialog(
							OracleSVCRes.GetString(OracleRESStr.MsgErrorFetching),
							tabFull, e.Message);
				}
				else
				{
					OracleSVCDbg.Assert(false, "Unexpected exception.");
					OracleSVCDbg.WriteLine(e);
					if (canShowErrors)
						ShowErrorDialog(
							OracleSVCRes.GetString(OracleRESStr.MsgErrorFetching),
							tabFull, OracleSVCRes.GetString(OracleRESStr.MsgUnexpectedError));
				}

				// Any exception leaves table null, so callers can rely on a true result meaning a
				// usable table.
				table = null;
				return false;
			}
			finally
			{
				Cursor.Current = cu;
			}

			return true;
		}

		/// <summary>
		/// Sets the enabled state and text of the referenced-constraint combo.
		/// </summary>
		void OnConFkeyConRefreshing(Object sender, OracleUIVConRefreshEventArgs args)
		{
			OracleUIVConComboBoxRefreshEventArgs cargs =
				(OracleUIVConComboBoxRefreshEventArgs)args;

			OracleUIVConComboBox cb = cargs.OracleUIVConComboBox;
			DataRow      row = args.Row;

			bool create = (bool)row["Create"];

			if (!create)
				args.Enabled = false;

			if (cargs.SelectedIndex != -1)
				return;

			String tabName = (String)row["FkeyTable"];
			String tabSchema = (String)row["FkeyTableOwner"];
			bool isSelfRef = (bool)row["FkeyIsSelfRef"];
			
			// Self-referencing constraints have no referenced table name.
			if (tabName == String.Empty && tabSchema == String.Empty && !isSelfRef)
			{
				args.Enabled = false;
				return;
			}

			String conName;
			// A self-reference stores only a local constraint id in FkeyConstraintId; -1 means
			// none is chosen yet.
			if (isSelfRef)
			{
				int conId = (int)row["FkeyConstraintId"];

				if (conId == -1)
				{
					if (!create)
						return;
					if (cb.ComboBox.Focused)
						return;
                    cargs.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSelectConstraint);
					return;
				}

				// A non-null id that no longer resolves, for example after that constraint row is
				// gone, shows the unknown-constraint caption.
				DataRow conRow = m_tdDocData.GetConstraint(conId);
				if (conRow == null)
				{
					if (cb.ComboBox.Focused)
						return;

                    cargs.Text = OracleSVCRes.GetString(OracleRESStr.CaptionUnknownConstraint);
					return;
				}

				conName = (String)conRow["Name"];
				cargs.Text = OracleUIVHelper.FormatIdentifier(conName);
				return;
			}

			// A database referenced constraint is stored by name, with an empty string meaning
			// none is chosen.
			conName = (String)row["FkeyConstraintName"];

			if (conName == String.Empty)
			{
				if (!create)
					return;
				if (cb.ComboBox.Focused)
					return;
                cargs.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSelectConstraint);
				return;
			}

			cargs.Text = OracleUIVHelper.FormatIdentifier(conName);
		}

		/// <summary>
		/// Validates text typed into the referenced-constraint combo and stores {name, -1} for a
		/// database constraint or {"", id} for a local one.
		/// </summary>
		void OnConFkeyConCommitting(Object sender, OracleUIVConCommitEventArgs args)
		{
			OracleUIVConComboBoxCommitEventArgs cargs =
				(OracleUIVConComboBoxCommitEventArgs)args;

			if (cargs.SelectedIndex != -1)
				return;

			String      expr = cargs.Text.Trim();

			// The select-constraint prompt, which the refreshing handler may have put into the
			// text box, is treated the same as empty text.
			if (expr == String.Empty || expr == OracleSVCRes.GetString(OracleRESStr.CaptionSelectConstraint))
			{
				args.Value = new Object[] {String.Empty, -1};
				return;
			}

			bool isSelfRef = (bool)args.Row["FkeyIsSelfRef"];

			if (isSelfRef)
			{
				int conId = -1;

				// Parse exceptions are swallowed, so they end up as id -1; the retry with quotes
				// works as for table names.
				try
				{
					conId = m_tdDocData.ParseExpressionIntoConstraintId(expr);
				}
				catch (Exception)
				{
				}
				if (conId == -1)
				{
					try
					{
						conId = m_tdDocData.ParseExpressionIntoConstraintId(
							String.Format("\"{0}\"", expr));
					}
					catch (Exception)
					{
					}
				}

				if (conId == -1)
				{
                    ShowErrorDialog(OracleSVCRes.GetString(OracleRESStr.MsgConstraintNotFound), expr);
					args.CommitOk = false;
					return;
				}

				args.Value = new Object[] {String.Empty, conId};
				return;
			}

			String tabName   = (String)args.Row["FkeyTable"];
			String tabOwner  = (String)args.Row["FkeyTableOwner"];
			String conFull = null;

			try
			{
				// Resolves the text against the referenced table, retrying once with the text
				// quoted; a null result after both tries means the name cannot be used.
				conFull = m_tdDocData.ParseTableObjectExpression(expr, tabName, tabOwner);
			}
			catch (Exception)
			{
			}
			if (conFull == null)
			{
				try
				{
					conFull = m_tdDocData.ParseTableObjectExpression(
						String.Format("\"{0}\"", expr), tabName, tabOwner);
				}
				catch (Exception)
				{
				}
			}

			if (conFull == null)
			{
				ShowErrorDialog(OracleRESStr.MsgErrorInvalidConstraintName, expr);
				args.CommitOk = false;
				return;
			}

			TableBase table;
			if (!GetTable(tabName, tabOwner, out table, true))
			{
				args.CommitOk = false;
				return;
			}

			OracleSVCDbg.Assert(table != null, "table == null");

			// The constraint collection is indexed here by the double-quoted name, so conFull is
			// wrapped before the lookup.
			ConstraintBase con = table.Constraints[
				String.Format("\"{0}\"", conFull)];

			if (con == null)
			{
				ShowErrorDialog(
					OracleSVCRes.GetString(OracleRESStr.MsgConstraintNotFoundRefreshOE),
					OracleUIVHelper.FormatIdentifier(tabOwner, conFull),
					OracleSVCRes.GetString(OracleRESStr.ServerExplorer));
				args.CommitOk = false;
				return;
			}

			// Only primary key and unique constraints can be referenced, which matches the filter
			// used when populating.
			if (!(con is Oracle.Management.Omo.PrimaryKeyConstraint) &&
				 !(con is Oracle.Management.Omo.UniqueConstraint))
			{
				ShowErrorDialog(
					OracleSVCRes.GetString(OracleRESStr.MsgConstraintNotPkeyUniq),
					OracleUIVHelper.FormatIdentifier(conFull));
				args.CommitOk = false;
				return;
			}

			args.Value = new Object[] {conFull, -1};
		}

		/// <summary>
		/// A changed referenced constraint resets the foreign key column mapping of this constraint
		/// and then rebuilds the constraint column view so the grid shows the reset rows.
		/// </summary>
		void OnConFkeyConCommitted(Object sender, OracleUIVConCommitEventArgs args)
		{
			OracleUIVConComboBoxCommitEventArgs cargs =
				(OracleUIVConComboBoxCommitEventArgs)args;

			if (!args.ValueChanged)
				return;

			int  contabId = (int)  args.Row["Id"];
			m_tdDocData.ResetFkeyConstraintColumns(contabId);

			RefreshConColsDataView(true, true);
		}


		// Constraint Columns

		void OnConColFkeyLocalColPopulating(
			Object sender, OracleUIVConComboBoxPopulatingEventArgs args)
		{
			OracleUIVConComboBox cb = args.OracleUIVConComboBox;
			cb.ClearItems();
			cb.AutoCompleteImpl.Items.Clear();

			int conId = (int)args.Row["ConstraintId"];

			DataRow row = m_tdDocData.GetConstraint(conId);
			if (row == null)
			{
				// A constraint column row whose constraint row is missing breaks an expected link,
				// so this asserts and leaves the list empty.
				OracleSVCDbg.Assert(false);
				return;
			}

			String     conName = (String)row["FkeyConstraintName"];
			bool       isSelfRef = (bool)row["FkeyIsSelfRef"];

			String        refColName = String.Empty;
			DataBaseType  refColDataType = DataBaseType.UNDEFINED;

			if (isSelfRef)
			{
				int colId = (int)args.Row["Id"];

				bool found;
				// For a self-reference the referenced column is one of the designer's own rows;
				// when it is not found the name stays empty and the type UNDEFINED, so no type
				// filter is applied.
				DataRow refRow =
					m_tdDocData.ResolveConstraintReferencedColumnToDataRow(colId, out found);
				if (refRow != null)
				{
					if (found)
					{
						refColName = (String)refRow["Name"];
						refColDataType = (DataBaseType)refRow["DataType"];
					}
				}
			}
			else
			{
				String refTableName  = (String)row["FkeyTable"];
				String refTableOwner = (String)row["FkeyTableOwner"];

				TableBase refTable;
				if (GetTable(refTableName, refTableOwner, out refTable, false))
				{
					OracleSVCDbg.Assert(refTable != null, "refTab == null");

					String refColCurName = (String)args.Row["FkeyColumn"];

					// The referenced column is looked up by the name stored in FkeyColumn; if it
					// is absent the type stays UNDEFINED.
					Column refCol = refTable.Columns[refColCurName];

					if (refCol != null)
					{
						// Initialize column to get data type
						Cursor cu = Cursor.Current;
						try
						{
							refCol.Initialize();
							refColDataType = refCol.DataType.OracleType;
						}
						catch(Exception e)
						{
							OracleSVCDbg.WriteLine(e);
							// We don't really mind, since the fkey column can
							//   just default to any column.
                        }
                        finally
                        {
                            Cursor.Current = cu;
                        }
					}
				}
			}

			// Relational tables list rows from the column view; object tables list the attributes
			// of their object type.
			if (m_tdDocData.TableTypeOfData ==
				OracleUILTabDesDocData.OracleUILTableType.Relational)
			{
				foreach (DataRowView rowView in m_dvCols)
				{
					DataRow colRow = rowView.Row;
					if (refColDataType != DataBaseType.UNDEFINED)
					{
						DataBaseType subjectTarget = (DataBaseType)colRow["DataType"];
						// User-defined type columns pass the type filter whatever their type. For
						// example, a NUMBER referenced column admits only NUMBER and user-defined
						// columns.
						if (subjectTarget != DataBaseType.USERDEFINEDTYPE &&
							subjectTarget != refColDataType)
							continue;
					}

					bool toCreateAsRef = (bool)colRow["CreateAsRef"];
					// Columns with CreateAsRef set are never offered as foreign key columns.
					if (toCreateAsRef)
						continue;

					String colCurName = (String)colRow["Name"];

					// For a self-reference the referenced column itself is left out, so a column
					// is not paired with itself.
					if (isSelfRef && refColName != null && refColName == colCurName)
					{
						continue;
					}

					int colId = (int)colRow["Id"];

					String fullname = OracleUIVHelper.FormatIdentifier(colCurName);
					// Relational items carry {column Id, ""}; object attributes below carry {-1,
					// formatted name}, since attributes have no column row id.
					cb.AddSortedItem(colCurName, fullname, new Object[] {colId, String.Empty});

					cb.AutoCompleteImpl.Items.Add(new OracleUIVAutoCompleteItem(
						fullname, !fullname.StartsWith("\""), true));
				}
			}
			else if (m_tdDocData.TableTypeOfData ==
				OracleUILTabDesDocData.OracleUILTableType.Object)
			{
				// The object type name and owner are read from the first general row.
				DataRowView objRowView = m_dvGen[0];

				ObjectType objType = m_tdDocData.ConnCtx.GetObjectType(
					(String)objRowView["ObjectType"],
					(String)objRowView["ObjectTypeOwner"]);

				if (objType != null)
				{
					objType.Initialize();
					foreach (ObjectAttribute attr in objType.Attributes)
					{
						attr.Initialize();

						DataBaseType dt = attr.DataType.OracleType;

						if (refColDataType == DataBaseType.UNDEFINED ||
							dt == refColDataType)
						{
							// XMLTYPE and user-defined attributes are never offered, whatever the
							// referenced type.
							if (dt != DataBaseType.XMLTYPE && dt != DataBaseType.USERDEFINEDTYPE)
							{
								if (!isSelfRef || refColName == null ||
									refColName != attr.Name)
								{
									String fullname = OracleUIVHelper.FormatIdentifier(attr.Name);
									cb.AddSortedItem(attr.Name, fullname,
										new Object[] {-1, fullname});

									cb.AutoCompleteImpl.Items.Add(new OracleUIVAutoCompleteItem(
										fullname, !fullname.StartsWith("\""), true));
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Chooses the text shown in the referenced column cell of the constraint column grid.
		/// </summary>
		void OnConFkeyRefColFormatDisplay(
			Object sender, OracleUIVDataGridColumnStyleConvertEventArgs args)
		{
			try
			{
				DataRowView rowView = m_dvConCols[args.RowNum];

				int conColId = (int)rowView["FkeyConstraintColumnId"];
				// A value other than -1 links to a local constraint column, as in a
				// self-reference, so the name is resolved through GetConstraintColumnDisplayName;
				// otherwise the stored FkeyColumn text is shown.
				if (conColId != -1)
				{
					args.Value = GetConstraintColumnDisplayName(conColId, true);
					return;
				}

				String refColName = (String)rowView["FkeyColumn"];

				args.Value = refColName;
			}
			catch (Exception e)
			{
				// On any exception it is logged and args.Value is left as it was.
				OracleSVCDbg.WriteLine(e);
			}
		}

		void OnConFkeyDelRefreshing(
			Object sender, OracleUIVConRefreshEventArgs args)
		{
			DisableIfEqual(sender, args, "Create", false);
		}



		// Check handlers
		void OnConCheckRefreshing(Object sender, OracleUIVConRefreshEventArgs args)
		{
			DisableIfEqual(sender, args, "Create", false);
		}

		void OnConCheckCommitting(Object sender, OracleUIVConCommitEventArgs args)
		{
			// The check condition is stored trimmed in slot 0 of the value.
			OracleUIVConTextBoxCommitEventArgs cargs = (OracleUIVConTextBoxCommitEventArgs)args;
			cargs.Value[0] = cargs.Text.Trim();
		}


		// Index handlers
		void OnIdxKeysRefreshing(Object sender, OracleUIVConRefreshEventArgs args)
		{
			DisableIfEqual(sender, args, "Create", false);

			// Each refresh of the index keys control also rebuilds the key data view.
			RefreshIdxKeyDataView(false, false);
		}

		void OnIdxTypeFormatDisplay(
			Object sender, OracleUIVDataGridColumnStyleConvertEventArgs args)
		{
			try
			{
				// Bitmap is stored as a bool; a value of another type makes the cast throw, and
				// the not-available caption is shown instead.
				bool bitmap = (bool)args.Value;
				if (bitmap)
				{
					args.Value = "Bitmap";
				}
				else
				{
					args.Value = "B-tree";
				}
			}
			catch (Exception e)
			{
				OracleSVCDbg.WriteLine(e);
				args.Value = OracleSVCRes.GetString(OracleRESStr.CaptionNotAvailable);
			}
		}

		void OnIdxNameRefreshing(Object sender, OracleUIVConRefreshEventArgs args)
		{
			OnIdentifierRefreshing(sender, args);
		}

		void OnIdxNameCommitting(Object sender, OracleUIVConCommitEventArgs args)
		{
			OnIdentifierCommitting(sender, args, OracleRESStr.MsgErrorInvalidIndexName);
		}

		void OnIdxTypeRefreshing(Object sender, OracleUIVConRefreshEventArgs args)
		{
			DisableIfEqual(sender, args, "Create", false);
		}

		/// <summary>
		/// Applies the rules that come with a bitmap index: Unique and Reverse are cleared and
		/// every key is forced to ascending. Switching back to B-tree changes nothing.
		/// </summary>
		void OnIdxTypeCommitted(Object sender, OracleUIVConCommitEventArgs args)
		{
			OracleUIVConComboBoxCommitEventArgs cargs =
				(OracleUIVConComboBoxCommitEventArgs)args;

			if (!args.ValueChanged)
				return;

			bool bitmap = (bool)args.Value[0];
			if (bitmap)
			{
				args.Row["Unique"] = false;
				args.Row["Reverse"] = false;

				int  idxId = (int)  args.Row["Id"];

				DataRow[] icRows =  m_tdDocData.GetIndexColumns(idxId);

				bool changedOne = false;
				foreach (DataRow icRow in icRows)
				{
					bool asc = (bool)icRow["Asc"];
					if (!asc)
					{
						changedOne = true;
						icRow["Asc"] = true;
					}
				}

				// RefreshView and Refresh make the key grid show the changed Asc values before the
				// dialog appears.
				m_cIdxKeys.RefreshView();
				m_cIdxKeys.Refresh();

				// The info dialog appears only if at least one key was descending.
				if (changedOne)
				{
					ShowInfoDialog(
						OracleSVCRes.GetString(OracleRESStr.MsgIndexCannotBeBitmapAndDesc));
				}
			}
		}

		void OnIdxUniqueRefreshing(Object sender, OracleUIVConRefreshEventArgs args)
		{
			DisableIfEqual(sender, args, "Create", false);
			// Unique is disabled for bitmap indexes, matching the clearing done when bitmap is
			// committed.
			DisableIfEqual(sender, args, "Bitmap", true);
		}

		void OnIdxReverseRefreshing(Object sender, OracleUIVConRefreshEventArgs args)
		{
			DisableIfEqual(sender, args, "Create", false);
			DisableIfEqual(sender, args, "Bitmap", true);
		}

		/// <summary>
		/// Turning Reverse on forces every key ascending and clears any key that resolves to a
		/// ROWID column; each kind of change has its own info dialog, shown only if it happened.
		/// </summary>
		void OnIdxReverseCommitted(Object sender, OracleUIVConCommitEventArgs args)
		{
			if (!args.ValueChanged)
				return;

			bool reverse = (bool)args.Value[0];
			if (reverse)
			{
				int      idxId = (int) args.Row["Id"];
				DataRow[] icRows = m_tdDocData.GetIndexColumns(idxId);

				bool colChanged    = false;
				bool expressionFlag  = false;
				foreach (DataRow icRow in icRows)
				{
					bool asc = (bool)icRow["Asc"];
					if (!asc)
					{
						colChanged  = true;
						icRow["Asc"] = true;
					}

					DataRow icColRow = m_tdDocData.ResolveIndexColumnToDataRow((int)icRow["Id"]);
					if (icColRow != null)
					{
						DataBaseType dataType = (DataBaseType)icColRow["DataType"];
						if (dataType == DataBaseType.ROWID)
						{
							expressionFlag = true;
							// A ColumnId of -1 with an empty expression leaves the key unset, so
							// the user must pick another column.
							icRow["ColumnId"]   = -1;
							icRow["Expression"] = String.Empty;
						}
					}
				}

				m_cIdxKeys.RefreshView();
				m_cIdxKeys.Refresh();

				if (colChanged)
				{
					ShowInfoDialog(
						OracleSVCRes.GetString(OracleRESStr.MsgIndexCannotBeReverseAndDesc));
				}
				if (expressionFlag)
				{
					ShowInfoDialog(
						OracleSVCRes.GetString(OracleRESStr.MsgIndexCannotBeUrowidAndDesc));
				}
			}
		}

		// Index Keys Handlers

		void OnIdxKeyFormatDisplay(
			Object sender, OracleUIVDataGridColumnStyleConvertEventArgs args)
		{
			try
			{
				// The cell value is a key row id, resolved to its display name.
				args.Value = GetIndexKeyDisplayName((int)args.Value, true);
			}
			catch (Exception e)
			{
				OracleSVCDbg.WriteLine(e);
			}
		}

		/// <summary>
		/// Fills the index key combo with columns or object attributes that can be indexed. Reverse
		/// comes from the master grid's current index row and is false when there is none, in which
		/// case ROWID keys are allowed.
		/// </summary>
		void OnIdxKeyPopulating(
			Object sender, OracleUIVConComboBoxPopulatingEventArgs args)
		{
			OracleUIVConComboBox cb = args.OracleUIVConComboBox;
			cb.ClearItems();
			cb.AutoCompleteImpl.Items.Clear();

			DataRow masterRow = m_cIdxMaster.DetailRow;

			bool reverse = false;
			if (masterRow != null)
			{
				reverse = (bool)masterRow["Reverse"];
			}

			if (m_tdDocData.TableTypeOfData ==
				OracleUILTabDesDocData.OracleUILTableType.Relational)
			{
				foreach (DataRowView rowView in m_dvCols)
				{
					DataRow row = rowView.Row;
					int    id = (int)rowView["Id"];

					DataBaseType dataType = (DataBaseType)row["DataType"];
					// Columns created as REF are never listed, because the whole listing below
					// runs only when CreateAsRef is false.
					bool useExpr = (bool)row["CreateAsRef"];

					if (!useExpr)
					{
						// A continue inside the switch moves on to the next column, so the listed
						// LOB, LONG, BFILE, XML, user-defined and undefined types are skipped;
						// CHAR, NUMBER and every type not named fall through and are added.
						switch (dataType)
						{
							case DataBaseType.BLOB:    continue;
							case DataBaseType.CHAR:    break;
							case DataBaseType.CLOB:    continue;
							case DataBaseType.LONG:    continue;
							case DataBaseType.NUMBER:  break;
							case DataBaseType.LONG_RAW: continue;
							case DataBaseType.NCLOB:   continue;
							case DataBaseType.BFILE:   continue;
							case DataBaseType.USERDEFINEDTYPE: continue;
							case DataBaseType.XMLTYPE: continue;
							case DataBaseType.UNDEFINED: continue;
						}

						// A reverse index cannot use ROWID keys, matching what
						// OnIdxReverseCommitted clears.
						if (reverse)
						{
							// Check if rowid
							switch (dataType)
							{
								case DataBaseType.ROWID:   continue;
							}
						}

						String   name = (String)row["Name"];
						String fullname = OracleUIVHelper.FormatIdentifier(name);
						// Relational keys carry {column Id, ""}; object attribute keys below carry
						// {-1, formatted name}.
						cb.AddSortedItem(name, fullname, new Object[] {id, String.Empty});

						cb.AutoCompleteImpl.Items.Add(new OracleUIVAutoCompleteItem(
							fullname, !fullname.StartsWith("\""), true));
					}
				}
			}
			else if (m_tdDocData.TableTypeOfData ==
				OracleUILTabDesDocData.OracleUILTableType.Object)
			{
				DataRowView objRowView = m_dvGen[0];

				ObjectType objType = m_tdDocData.ConnCtx.GetObjectType(
					(String)objRowView["ObjectType"],
					(String)objRowView["ObjectTypeOwner"]);

				if (objType != null)
				{
					objType.Initialize();
					foreach (ObjectAttribute attr in objType.Attributes)
					{
						attr.Initialize();

						DataBaseType dataType = attr.DataType.OracleType;
					
						// The same type filter as the relational branch, applied to each
						// initialized attribute's Oracle type.
						switch (dataType)
						{
							case DataBaseType.BLOB:     continue;
							case DataBaseType.CHAR:     break;
							case DataBaseType.CLOB:     continue;
							case DataBaseType.LONG:     continue;
							case DataBaseType.NUMBER:   break;
							case DataBaseType.LONG_RAW:  continue;
							case DataBaseType.NCLOB:    continue;
							case DataBaseType.BFILE:    continue;
							case DataBaseType.USERDEFINEDTYPE: continue;
							case DataBaseType.XMLTYPE:  continue;
							case DataBaseType.UNDEFINED: continue;
						}

						if (reverse)
						{
							// Check if rowid
							switch (dataType)
							{
								case DataBaseType.ROWID:   continue;
							}
						}

						String name = OracleUIVHelper.FormatIdentifier(attr.Name);
						cb.AddSortedItem(attr.Name, name, new Object[] {-1, name});

						cb.AutoCompleteImpl.Items.Add(new OracleUIVAutoCompleteItem(
							name, !name.StartsWith("\""), true));
					}
				}
			}
		}

		void OnIdxKeyRefreshing(Object sender, OracleUIVConRefreshEventArgs args)
		{
			OracleUIVConComboBoxRefreshEventArgs cargs = (OracleUIVConComboBoxRefreshEventArgs)args;

			DisableIfEqual(sender, args, "Create", false);

			// When no list item is selected, the text comes from the key row's own Id rather than
			// from a combo item.
			if (cargs.SelectedIndex != -1)
				return;

			int  id = (int)args.Row["Id"];
			cargs.Text = (String)GetIndexKeyDisplayName(id, false);
		}

		void OnIdxKeyAscRefreshing(Object sender, OracleUIVConRefreshEventArgs args)
		{
			DisableIfEqual(sender, args, "Create", false);
		}
	}
}
