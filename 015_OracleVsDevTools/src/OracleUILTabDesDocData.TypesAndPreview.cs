/*
 * Adds table-designer support to the document data: enums that classify constraints, table kinds
 * and designer tab pages, and a routine that turns one added constraint row from the designer's
 * DataTables into an Omo constraint object. That routine attaches the object to the Omo table and,
 * when not in create mode, appends its CREATE SQL to a preview buffer. It checks key columns and
 * foreign-key targets first, reports any failure through errorMessage and a false return, and on
 * success commits the designer rows. The remaining members expose the primary-key columns, table
 * kind and name, reload the Omo table from the database, map an object-type string to a tab page,
 * and order Omo columns by ordinal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;
using Constants = Microsoft.VisualStudio.Shell.Interop.Constants;
using IVsWindowFrame = Microsoft.VisualStudio.Shell.Interop.IVsWindowFrame;
using ForeignKeyConstraint = Oracle.Management.Omo.ForeignKeyConstraint;
using UniqueConstraint = Oracle.Management.Omo.UniqueConstraint;

namespace Oracle.VsDevTools
{
	public partial class OracleUILTabDesDocData : OracleUILDocDataBase
	{
		public enum OracleUILConstraintType 
		{
			PrimaryKey,
			ForeignKey,
			Unique,
			Check,
			Ref,
			Unknown
		};

        public enum OracleUILTableType 
		{
			Relational,
			Object,
			XML,
			Unknown
		};

		public enum DisplayTabPage 
		{
			Table,
			Index,
			Constraints,
			Unknown
		};

		/// <summary>
		/// These counters are static, so every designer instance in the process shares them; both
		/// start at -1.
		/// </summary>
		static int g_nextNewConstraintSuffix = -1;
		static int g_nextNewIndexSuffix = -1;

		public static Decimal OracleDecimalDefaultStorageVal = -1;

		/// <summary>Save changes to constraints, referring to the newly added Table via drGen</summary>
		private bool AddConstraintsToGeneratePreviewSql(TableBase table, DataTable dtCons, DataTable dtConCols, DataRow drConAdded, DataTable dtIdxs, DataRow drGen, bool create, ref StringBuilder strBld, out string errorMessage)
		{
			// Starts empty so a true return always leaves errorMessage empty; some false returns
			// below also leave it empty.
			errorMessage = string.Empty;
			const string ErrorSource = "OracleUILTabDesDocData.AddConstraintsToGeneratePreviewSql";

			bool isAlterCons = false;
			ConstraintBase cons;
			// The row's Type value picks which Omo constraint class is built; all the checks
			// further down branch on this same value.
			OracleUILConstraintType type = (OracleUILConstraintType)drConAdded["Type"];

			switch (type)
			{
				case OracleUILConstraintType.PrimaryKey:
					cons = new PrimaryKeyConstraint(table);
					break;
				case OracleUILConstraintType.ForeignKey:
					cons = new ForeignKeyConstraint(table);
					break;
				case OracleUILConstraintType.Check:
					cons = new CheckConstraint(table);
					break;
				case OracleUILConstraintType.Ref:
					// A ref constraint is looked up on the table by its quoted name, e.g. EMP_REF
					// becomes the key "\"EMP_REF\""; if one is found it is altered in place, keeps
					// its own name and is not added to the table again.
					cons = table.RefConstraints[string.Format("\"{0}\"", (string)drConAdded[OracleUILTabDesDocData.NAMECOLUMNFORALL])];					
					if (cons != null)
					{
						isAlterCons = true;
					}
					else
					{
						cons = new RefConstraint(table);
					}
					break;
				case OracleUILConstraintType.Unique:
					cons = new UniqueConstraint(table);
					break;
				default:
					// An unrecognised type asserts in debug builds and returns false with
					// errorMessage still empty.
					OracleSVCDbg.Assert(false, "Unknown constraint type: {0}", type);
					return false;
			}
			string name = (string)drConAdded[OracleUILTabDesDocData.NAMECOLUMNFORALL];

			if (!isAlterCons)
			{	// In case of ALTER mode, nameed is ignored.
				// New constraints take the designer name wrapped in double quotes, e.g. Emp_Pk
				// becomes "\"Emp_Pk\"", so the generated SQL keeps its exact case.
				cons.Name = string.Format("\"{0}\"", name);	//SQLBUILDING - CONSTRQUOTES
			}	

			// save bool columns & enum columns 
			OnSave_WriteDrToCon(drConAdded, cons, dtCons.Columns, dtIdxs, null, 20, out bool checkConstraint);
			// When the row-writing helper sets checkConstraint, the method stops here and returns
			// false without setting errorMessage.
			if(checkConstraint)
				return false;				

			// save type specific columns
			int referencedConstrRowId = -1; // Varrable to capture foreign key associations in case of self referential constraints.	
			if (type == OracleUILConstraintType.Check)
			{
				CheckConstraint checkCons = (CheckConstraint)cons;
				checkCons.CheckCondition = (string)drConAdded["CheckCondition"];
			}
			else if (type == OracleUILConstraintType.ForeignKey)
			{
				ForeignKeyConstraint foreignKeyCons = (ForeignKeyConstraint)cons;
				string schema;
				string tbl;
				bool isFkeySelfRef = (bool)drConAdded["FkeyIsSelfRef"];
				// For a self-referencing key, the referenced owner and table come from the general
				// row drGen rather than from the constraint row.
				if (isFkeySelfRef)
				{	
					//SQLBUILDING - TABLESELFREFFKEY
					schema = (string)drGen[TABLESCHEMACOLUMN];
					tbl	  = (string)drGen[NAMECOLUMNFORALL];

					// At least one assoc pair exists in the DOD, thus, use its table owner and name.
					referencedConstrRowId = (int)drConAdded["FkeyConstraintId"];
					// The referenced constraint must still exist in the designer and be a primary
					// key or unique constraint; anything else fails with the invalid-reference
					// message.
					DataRow drReferencedConstr = GetConstraint(referencedConstrRowId);
					if (drReferencedConstr == null)
					{
						errorMessage = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorAddingConstraint), OracleUIVHelper.FormatIdentifier(name), OracleSVCRes.GetString(OracleRESStr.MsgInvalidRefConForFkey));
						return false;
					}
					OracleUILConstraintType referencedConstrType = (OracleUILConstraintType)drReferencedConstr["Type"];
					switch (referencedConstrType)
					{
						case OracleUILConstraintType.PrimaryKey:
						case OracleUILConstraintType.Unique:
							// The referenced schema name should be this schema name.
							break;
						default:
							errorMessage = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorAddingConstraint), OracleUIVHelper.FormatIdentifier(name), OracleSVCRes.GetString(OracleRESStr.MsgInvalidRefConForFkey));
							return false;
					}
				}
				else
				{
					schema = (string)drConAdded["FkeyTableOwner"];
					tbl = (string)drConAdded["FkeyTable"];

					// A key on another table needs both the owner and the table name; if either is
					// empty the save fails.
					if (tbl == string.Empty || schema == string.Empty)
					{
						errorMessage = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorAddingConstraint), OracleUIVHelper.FormatIdentifier(name), OracleSVCRes.GetString(OracleRESStr.MsgErrorNoForeignKeyReferenceTable));
						return false;				
					}
				}

				//SQLBUILDING - FKEYREFFORMAT
				foreignKeyCons.ReferencedSchema = string.Format("\"{0}\"", schema);
				// Owner and table are both quoted, e.g. HR and EMP become "\"HR\"" and "\"EMP\"".
				foreignKeyCons.ReferencedTable = string.Format("\"{0}\"", tbl);
				
				//SQLBUILDING - FKEYONDELETE
				foreignKeyCons.OnDelete = (OnForeignKeyDelete)drConAdded["OnDelete"];
			}
			
			int constraintId = (int)drConAdded["Id"];
			// Only current rows are taken, so column entries the user has deleted are not sent to
			// the database.
			DataRow[] drConColsThisCons = GetConstraintColumns(dtConCols, constraintId, DataViewRowState.CurrentRows);
			// Only primary, unique and foreign keys carry column lists; check and ref constraints
			// skip straight to being added to the table.
			if (type == OracleUILConstraintType.PrimaryKey || OracleUILConstraintType.ForeignKey == type || type == OracleUILConstraintType.Unique)
			{
				// In case of self referential fkey constraint, the associated constraints must
				// have the same number of columns.
				if (referencedConstrRowId != -1)
				{
					// The two sides of a self-referencing key must pair column for column, e.g.
					// two local columns against a one-column primary key fail here.
					if (drConColsThisCons.Length != GetConstraintColumns(referencedConstrRowId).Length)
					{
						errorMessage = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorAddingConstraint), OracleUIVHelper.FormatIdentifier(name), OracleSVCRes.GetString(OracleRESStr.MsgInvalidFkeyAssoc));
						return false;
					}
				}

				foreach (DataRow drConColsThisCon in drConColsThisCons)
				{
					int columnId = (int)drConColsThisCon["Id"];
					// Turns the designer column row Id into a column name and reports whether that
					// name must be quoted.
					string columnsInFkey = ResolveConstraintColumn(
							columnId,
							out bool requiresQuotes);
					if (columnsInFkey == null || columnsInFkey == string.Empty)
					{
						// An empty name with a real ColumnId means the column has since gone from
						// the table; a ColumnId of -1 means no column was picked, and the message
						// then depends on the constraint type.
						if ((int)drConColsThisCon["ColumnId"] != -1)
						{
							errorMessage = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorNonexistantColumnConstraint), OracleUIVHelper.FormatIdentifier(name));
							OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, ErrorSource, string.Format("Error in table designer {0}. The constraint {1} contains a column which no longer exists", Caption, name), 0, null);
						}
						else if(type == OracleUILConstraintType.PrimaryKey ||
								type == OracleUILConstraintType.Unique)
						{
							errorMessage = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorInvalidColumnsConstraint), OracleUIVHelper.FormatIdentifier(name));
							OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, ErrorSource, string.Format("Error in table designer: {0}. Please specify a valid set of columns for the constraint {1}", Caption, name), 0, null);
						}
						else
						{
							OracleSVCDbg.Assert(type == OracleUILConstraintType.ForeignKey);
							errorMessage = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorInvalidColumnsForeignKeyConstraint), OracleUIVHelper.FormatIdentifier(name));
							OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, ErrorSource, string.Format("Error in table designer: {0}. Please specify a valid set of local columns for the constraint {1}", Caption, name), 0, null);
						}
						return false;
					}

					// The same column may appear only once in a constraint, so the new name is
					// compared with every name already added.
					foreach (string existingColumnName in cons.ColumnNames.Values)
					{
						if (columnsInFkey == existingColumnName)
						{
							errorMessage = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorAddingConstraint), OracleUIVHelper.FormatIdentifier(name), string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorDuplicateColumnConstraint), OracleUIVHelper.FormatIdentifier(columnsInFkey)));
							return false;
						}
					}
					// get the order column and then add an entry to the constraint column set
					// columns
					if (requiresQuotes)
						cons.ColumnNames.Add(columnId, string.Format("\"{0}\"", columnsInFkey));
					else
						cons.ColumnNames.Add(columnId, columnsInFkey);

					if (type == OracleUILConstraintType.ForeignKey)
					{
						// Swap out the resolved name
						string referencedColumnsInFkey = ResolveConstraintReferencedColumn(
								columnId,
								out bool referencedRequiresQuotes);
						if (referencedColumnsInFkey == null)
						{
							errorMessage = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorAddingConstraint), OracleUIVHelper.FormatIdentifier(name), OracleSVCRes.GetString(OracleRESStr.MsgErrorInvalidColumnsForeignKeyConstraint));
							return false;
						}
						else
						{
							// A referenced name that is one quoted identifier with no "\".\""
							// separator has its outer quotes stripped and is passed through
							// FormatIdentifier, e.g. "\"DeptId\"" becomes
							// FormatIdentifier("DeptId"); qualified names such as "\"HR\".\"ID\""
							// are kept as they are.
							if(referencedColumnsInFkey.IndexOf("\".\"") == -1
								&& referencedColumnsInFkey.StartsWith("\"") 
								&& referencedColumnsInFkey.EndsWith("\"")
								&& referencedColumnsInFkey.Length >= 2)
							{
								referencedColumnsInFkey = OracleUIVHelper.FormatIdentifier(referencedColumnsInFkey.Substring(1,referencedColumnsInFkey.Length-2));
							}

							// get the order column and then add an entry to the constraint column set
							// columns
							if(referencedColumnsInFkey.IndexOf("\".\"") == -1 && referencedRequiresQuotes != false)
								((ForeignKeyConstraint)cons).ReferencedColumnNames.Add(string.Format("\"{0}\"", referencedColumnsInFkey),string.Format("\"{0}\"", referencedColumnsInFkey));
							else
								((ForeignKeyConstraint)cons).ReferencedColumnNames.Add(referencedColumnsInFkey,referencedColumnsInFkey);
						}
					}
				}

				// Reached with no column rows at all: primary and unique keys need at least one
				// column, and a foreign key needs a referenced constraint chosen.
				if (drConColsThisCons.Length == 0)
				{
					// report error - must pick a column for the primary key
					if (type == OracleUILConstraintType.PrimaryKey || 
						type == OracleUILConstraintType.Unique)
					{
						errorMessage = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorNoColumnsConstraint), OracleUIVHelper.FormatIdentifier(name));
						OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, ErrorSource, string.Format("Error in table designer: {0}. Please specify at least one column for constraint {1}", Caption, name), 0, null);
						return false;
					}
					// report error - must pick for the foreign key
					else if (type == OracleUILConstraintType.ForeignKey)
					{
						errorMessage = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorNoForeignKeyReferenceConstraint));
						OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, ErrorSource, string.Format("Error in table designer: {0}. Please select a referenced constraint", Caption), 0, null);
						return false;
					}
				}
			}

			// The constraint is added only when it is new; ref constraints go to RefConstraints
			// and all others to Constraints. A name already in use makes Omo throw
			// DUPLICATE_OBJECT, which gets its own message.
			try
			{
				if (!isAlterCons)
				{
					if (cons.Type == ConstraintType.Ref)
					{
						table.RefConstraints.Add(cons);
					}
					else
					{
						table.Constraints.Add(cons);
					}
				}
			}
			catch (OmoException ex)
			{
				// match the error code and save the error message
				if (ex.ErrorCode == OracleOmoErrors.DUPLICATE_OBJECT)
					errorMessage = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorRenamingConstraintsDuplicate), OracleUIVHelper.FormatIdentifier(cons.Name));
				else
					errorMessage = ex.Message;

				// The log text speaks of a name already in use even when the Omo error code was a
				// different one.
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, ErrorSource, string.Format("Exception in table designer: {0}. Constraint Name {1} is already in use", Caption, cons.Name), 0, ex);				
				return false;
			}

			//append create constraint sql of current constraint to generate preview
			if (!create)
			{
				// SQL is appended only when create is false, with each statement ending in
				// ";\r\n".
				strBld.Append(cons.GetCreateSQL(OracleUILConn.AppendSchemaName) + ";\r\n");
			}

			// set the status to Create for this constraint record
			drConAdded["Create"] = false;
			// AcceptChanges marks the row Unchanged, so later passes over the designer tables no
			// longer treat it as a pending addition.
			drConAdded.AcceptChanges();
			// set the status to Create for all constraint column records
			foreach (DataRow drConColsThisCon in drConColsThisCons)
			{
				drConColsThisCon["Create"] = false;
				// The constraint's column rows are committed as well, so they match their parent
				// constraint row.
				drConColsThisCon.AcceptChanges();
			}
			return true;
		}
		/// <summary>
		/// Built on first read from every non-deleted primary-key constraint row and its
		/// non-deleted column rows, collecting their ColumnId values, and then cached; assigning
		/// null makes the next read rebuild the list.
		/// </summary>
		public ArrayList PrimaryKeyColumns
		{
			get 
			{
				// The cache is not cleared here, so constraint edits made after the first read do
				// not show until the property is assigned.
				if (m_alPrimaryKeyColumns == null)
				{
					m_alPrimaryKeyColumns = new ArrayList();
					foreach (DataRow drCons in m_dtCons.Rows)
					{
						if (drCons.RowState != DataRowState.Deleted && 
							(OracleUILConstraintType)drCons["Type"] == OracleUILConstraintType.PrimaryKey)
						{
							foreach (DataRow drConCol in m_dtConCols.Rows)
							{
								if (drConCol.RowState != DataRowState.Deleted && 
									(int)drCons["Id"] == (int)drConCol["ConstraintId"])
								{
									m_alPrimaryKeyColumns.Add((int)drConCol["ColumnId"]);
								}
							}
						}
					}
				}
				return m_alPrimaryKeyColumns;
			}
			set
			{
				if (m_alPrimaryKeyColumns != null)
					m_alPrimaryKeyColumns.Clear();
				m_alPrimaryKeyColumns = value;
			}
		}

		#region Overrides of OracleUILDocDataBase

		public override OracleUILObjectType ObjectType
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return OracleUILObjectType.Table; }
		}

		#endregion

		/// <summary>
		/// Gets the type of the table being edited in this DocData.
		/// </summary>
		internal OracleUILTableType TableTypeOfData
		{
			get
			{
				// Row 0 of the general table holds the table-level values, so this reads the first
				// row and expects the table to have one.
				DataTable dtGeneral = DataSet.Tables[DATATABLEFORTABLE];
				DataRow drGeneral = dtGeneral.Rows[0];
				return (OracleUILTableType)drGeneral["Type"];
			}
		}

		/// <summary>
		/// Gets the name of the object being edited in this DocData.
		/// </summary>
		/// <returns>Object name</returns>
		[System.Diagnostics.DebuggerStepThrough]
		public override string GetObjectName()
		{
			return (string)DataSet.Tables[DATATABLEFORTABLE].Rows[0][NAMECOLUMNFORALL];
		}
        /// <summary>
        /// Refreshes all OMO objects associated with the current editor.
        /// </summary>
        /// <param name="eventArgs">Event args defining the refresh requirement from the external source.</param>
		public override void OnRefreshDBObject(OracleUILDocDataRefreshEventArgs eventArgs)
		{
            // Declared outside the try block so the catch can log the owner and name when the
            // table was found.
            TableBase dbObject = null;
		    try
		    {
                string tableName = (string)m_drGen[NAMECOLUMNFORALL];
                string tableSchema = (string)m_drGen[TABLESCHEMACOLUMN];

                // GetTable may return null, in which case nothing is refreshed and no error is
                // raised.
                dbObject = ConnCtx.GetTable(tableName, tableSchema);
		        if (dbObject != null)
		        {
                    // An object that was never initialized is initialized first, then refreshed
                    // from the database.
                    if (!dbObject.IsInitialized)
                        dbObject.Initialize();

                    dbObject.Refresh();
                    // Column objects are reinitialized only for relational tables; constraints,
                    // ref constraints and indexes are reinitialized for any table kind.
                    if (dbObject is RelationalTable)
                    {
                        foreach (Column column in ((TableViewBase)dbObject).Columns)
                        {
                            column.Initialize();
                        }
                    }
                    foreach (ConstraintBase constraint in ((TableViewBase)dbObject).Constraints)
                    {
                        constraint.Initialize();
                    }
                    foreach (ConstraintBase constraint in ((TableViewBase)dbObject).RefConstraints)
                    {
                        constraint.Initialize();
                    }
                    foreach (Index index in ((TableViewBase)dbObject).Indexes)
                    {
                        index.Initialize();
                    }
		        }
		    }
		    catch (Exception e)
		    {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, string.Format("OracleUILTableDesDocData.OnRefreshDbObject for table designer: {0}", Caption), string.Format("Exception when refreshing table object: {0}.{1}", dbObject != null ? dbObject.OwnerSchemaName : null, dbObject != null ? dbObject.Name : null), 0, e);
				// The exception is logged and then thrown again, so callers still see the failure.
				throw;
		    }
		}
		/// <summary>
		/// Maps an object-type string to the tab to show, e.g. "TableIndexes" gives Index; unknown
		/// strings and null fall to default and give Table.
		/// </summary>
		public static OracleUILTabDesDocData.DisplayTabPage GetTabPageToSelect(string objectType)
		{
			OracleUILTabDesDocData.DisplayTabPage displayTable = OracleUILTabDesDocData.DisplayTabPage.Table;
			switch (objectType)
			{	
				case OracleUILTabDesDocData.TypeIDForDoc:				//"Table"
				case "TableColumn":					
					displayTable = OracleUILTabDesDocData.DisplayTabPage.Table;
					break;
				case "TableConstraint":
				case "TableConstraints":					
					displayTable = OracleUILTabDesDocData.DisplayTabPage.Constraints;
					break;
				case "TableIndex":
				case "TableIndexes":					
					displayTable = OracleUILTabDesDocData.DisplayTabPage.Index;
					break;
				default:
					displayTable = OracleUILTabDesDocData.DisplayTabPage.Table;
					break;
			}
			return displayTable;
		}
		/// <summary>
		/// Compares columns by their ordinal position.
		/// </summary>
		internal class OracleUILColumnOrdinalComparer : System.Collections.IComparer
		{
			public OracleUILColumnOrdinalComparer()
			{
				
			}
			/// <summary>
			/// Sorts columns by Ordinal in ascending order; if either argument is not a Column it
			/// asserts and returns 0, so the two count as equal.
			/// </summary>
			public int Compare(object x, object y)
			{
				// this check is not really required now
				if (x is Column && y is Column
					&& x != null && y != null)
				{
					Column ocx = (Column)x;
					Column ocy = (Column)y;
					return ocx.Ordinal.CompareTo(ocy.Ordinal);
				}
				else
				{
				    OracleSVCDbg.Assert(false);
					return 0;						
				}
			}
		}
	}
}
