/*
 * Describes one table-designer save failure: numeric ids classify what went wrong, and a lazily
 * built static map turns an id into a resource message template. Every constructor overload ends
 * in the seven-argument constructor, which calls the base class and fills the map on first use.
 * The DataRow and DataTable overloads then record the DataTable name and, for rows, the column
 * name and row Id where the error belongs. GetFailedMessage formats the mapped template with
 * NameOfObjectInError, falling back to a generic message.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// OracleUILTabDesDocDataError represents an error associated with a table editor document. This is an internal class.
	/// </summary>
	public class OracleUILTabDesDocDataError : OracleUILDocDataError
	{
		#region IDs for each specific error, so that we can determine exactly which type of error is occurring
		/// <summary>
		/// Ids start at 2 and each one names a kind of failure; several of them share the same
		/// message text in the map.
		/// </summary>
		public const int IdTableNoLongerExists = 2;
		public const int IdTableTypeNotSupported = 3;
		public const int IdTableAlreadyExists = 4;
		public const int IdErrorWhileDroppingExistingTable = 5;
		public const int IdErrorWhileRenamingTable = 6;
		public const int IdErrorWhileAlteringTable = 7;
		public const int IdDropAllTableColumns = 8;
		public const int IdIllegalColumnOperation = 9;
		public const int IdErrorWhileRenamingColumns = 10;
		public const int IdErrorWhileAlteringColumns = 11;
		public const int IdErrorWhileCreatingTable = 12;
		public const int IdErrorWhileDroppingConstraints = 13;
		public const int IdErrorWhileDroppingIndexes = 14;
		public const int IdErrorWhileRenamingIndexes = 15;
		public const int IdInvalidIndexColumn = 16;
		public const int IdErrorWhileAddingIndex = 17;
		public const int IdErrorWhileRenamingConstraint = 18;
		public const int IdErrorWhileAlteringConstraint = 19;
		public const int IdErrorWhileAddingConstraint = 20;
		public const int IdErrorWhileAddingColumn = 21;
		public const int IdErrorWhileDroppingColumns = 22;
		public const int IdNoXmlSchemaSpecified = 23;
		#endregion

		/// <summary>
		/// Static and shared by all instances; the first constructor call creates it, mapping error
		/// ids to OracleRESStr message keys.
		/// </summary>
		static Hashtable m_messageTable;
		public readonly string DataTableName;
		public readonly string DataColumnName;
		/// <summary>
		/// Stays -1 unless the error was built from a DataRow, in which case it holds that row's Id
		/// value.
		/// </summary>
		public readonly int ObjectId;
        public bool TableGotCreated = false;
		/// <summary>
		/// Passed as the format argument into the mapped message, so it should be the name of the
		/// object that failed.
		/// </summary>
		public string NameOfObjectInError = string.Empty;

		public OracleUILTabDesDocDataError(OracleUILTabDesDocData docData, int id, string text, string continueText, bool canContinue, Exception ex, bool silent): base(docData, id, text, continueText, canContinue, ex, silent)
		{
			ObjectId = -1;

            if (m_messageTable == null)
			{
				// IdTableTypeNotSupported gets no entry, so GetFailedMessage gives the generic
				// message for it.
				m_messageTable = new Hashtable(IdErrorWhileAddingConstraint);
				m_messageTable.Add(IdTableNoLongerExists, OracleRESStr.MsgFailTableSaving);
				m_messageTable.Add(IdTableAlreadyExists, OracleRESStr.MsgFailTableSaving);    
				m_messageTable.Add(IdErrorWhileDroppingExistingTable, OracleRESStr.MsgFailTableDropping);
				m_messageTable.Add(IdErrorWhileRenamingTable, OracleRESStr.MsgFailTableRenaming);   
				m_messageTable.Add(IdErrorWhileAlteringTable, OracleRESStr.MsgFailTableModifying);   
				m_messageTable.Add(IdDropAllTableColumns, OracleRESStr.MsgFailColDropping); 
				m_messageTable.Add(IdIllegalColumnOperation, OracleRESStr.MsgFailColSaving);   
				m_messageTable.Add(IdErrorWhileRenamingColumns, OracleRESStr.MsgFailColRenaming); 
				m_messageTable.Add(IdErrorWhileAlteringColumns, OracleRESStr.MsgFailColModifying);    
				m_messageTable.Add(IdErrorWhileCreatingTable, OracleRESStr.MsgFailTableCreating); 
				m_messageTable.Add(IdErrorWhileDroppingConstraints, OracleRESStr.MsgFailConstDropping); 
				m_messageTable.Add(IdErrorWhileDroppingIndexes, OracleRESStr.MsgFailIdxDropping);  
				m_messageTable.Add(IdErrorWhileRenamingIndexes, OracleRESStr.MsgFailIdxRenaming);    
				m_messageTable.Add(IdInvalidIndexColumn, OracleRESStr.MsgFailIdxSaving); 
				m_messageTable.Add(IdErrorWhileAddingIndex, OracleRESStr.MsgFailIdxAdding);   
				m_messageTable.Add(IdErrorWhileRenamingConstraint, OracleRESStr.MsgFailConstRenaming);   
				m_messageTable.Add(IdErrorWhileAlteringConstraint, OracleRESStr.MsgFailConstModifying);   
				m_messageTable.Add(IdErrorWhileAddingConstraint, OracleRESStr.MsgFailConstAdding);   
				m_messageTable.Add(IdErrorWhileAddingColumn, OracleRESStr.MsgFailColAdding);  
				m_messageTable.Add(IdErrorWhileDroppingColumns, OracleRESStr.MsgFailColDropping);
				m_messageTable.Add(IdNoXmlSchemaSpecified, OracleRESStr.MsgFailColAdding);
			}
		}
		/// <summary>
		/// Uses the mapped template when the id has one, e.g. id 6 with NameOfObjectInError "EMP"
		/// gives MsgFailTableRenaming formatted with EMP; any other id gives the generic
		/// save-failure text.
		/// </summary>
		public string GetFailedMessage()
		{
			string message = string.Empty;
			if (m_messageTable != null && m_messageTable.ContainsKey(this.Id))
				message = string.Format(OracleSVCRes.GetString((OracleRESStr)m_messageTable[this.Id]), NameOfObjectInError);
			else
				message = OracleSVCRes.GetString(OracleRESStr.MsgFailedSavingChangesInTableDesigner);
			return message;
		}
		/// <summary>
		/// The short overloads pass no continue text, canContinue false and silent false, and
		/// differ only in which location data they record.
		/// </summary>
		public OracleUILTabDesDocDataError(OracleUILTabDesDocData docData, int id, string text)
			: this(docData, id, text, null, false, null, false)
		{
		}

		public OracleUILTabDesDocDataError(OracleUILTabDesDocData docData, int id, string text, Exception ex)
			: this(docData, id, text, null, false, ex, false)
		{
		}

		public OracleUILTabDesDocDataError(OracleUILTabDesDocData docData, int id, string text, Exception ex, DataRow dataRow)
			: this(docData, id, text, null, false, ex, false, dataRow, null)
		{
		}

		public OracleUILTabDesDocDataError(OracleUILTabDesDocData docData, int id, string text, DataRow dataRow, string dataColumnName)
			: this(docData, id, text, null, false, null, false, dataRow, dataColumnName)
		{
		}

		public OracleUILTabDesDocDataError(OracleUILTabDesDocData docData, int id, string text, Exception ex, DataRow dataRow, string dataColumnName)
			: this(docData, id, text, null, false, ex, false, dataRow, dataColumnName)
		{
		}
        
		public OracleUILTabDesDocDataError(OracleUILTabDesDocData docData, int id, string text, DataRow dataRow)
			: this(docData, id, text, null, false, null, false, dataRow, null)
		{
		}

		public OracleUILTabDesDocDataError(OracleUILTabDesDocData docData, int id, string text, DataTable dataTable)
			: this(docData, id, text, null, false, null, false, dataTable)
		{
		}

		public OracleUILTabDesDocDataError(OracleUILTabDesDocData docData, int id, string text, Exception ex, DataTable dataTable)
			: this(docData, id, text, null, false, ex, false, dataTable)
		{
		}

		public OracleUILTabDesDocDataError(OracleUILTabDesDocData docData, int id, string text, string continueText, bool canContinue, Exception ex, bool silent, DataTable dataTable)
			: this(docData, id, text, continueText, canContinue, ex, silent)
		{
			OracleSVCDbg.Assert(dataTable != null, "dataTable cannot be null");
			// Only the table name is recorded; DataColumnName stays null and ObjectId stays -1.
			DataTableName = dataTable.TableName;
		}

		public OracleUILTabDesDocDataError(OracleUILTabDesDocData docData, int id, string text, string continueText, bool canContinue, Exception ex, bool silent, DataRow dataRow, string dataColumnName)
			: this(docData, id, text, continueText, canContinue, ex, silent)
		{
			OracleSVCDbg.Assert(dataRow != null, "dataRow cannot be null");
			DataTableName = dataRow.Table.TableName;
			DataColumnName = dataColumnName;
			// A deleted row exposes only its Original version, and reading the current Id would
			// throw, so the Id is read from Original.
			if(dataRow.RowState == DataRowState.Deleted)
				ObjectId = (int)dataRow["Id", DataRowVersion.Original];
			else
				ObjectId = (int)dataRow["Id"];
		}
	}
}
