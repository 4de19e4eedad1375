using System;
using System.Collections;
using System.Data;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Represents a Foreign Key Constraint of a database object.<br>
	/// It contains properties to access referenced columns, delete rule, 
	/// constraint status and parent table or view attributes.
	/// </summary>
	public class ForeignKeyConstraint : ConstraintBase
	{
		#region member variables
		/// <summary>
		/// Contains referenced column names.
		/// </summary>
		private SortedList m_refColumns;
		/// <summary>
		/// On delete rule.
		/// </summary>
		private OnForeignKeyDelete m_onDelete;
		/// <summary>
		/// Referenced key
		/// </summary>
		private string m_referencedKey = string.Empty;

		/// <summary>
		/// Referenced table
		/// </summary>
		private string m_referencedTable = string.Empty;

		/// <summary>
		/// Referenced table schema
		/// </summary>
		private string m_referencedTableSchema = string.Empty;
		#endregion 

		#region constructors
		/// <summary>
		/// Foreign key constructor.
		/// </summary>
		public ForeignKeyConstraint(TableViewBase table) 
			: base(table, TypeOfDatabaseObject.ForeignKeyConstraint) 
		{
			m_type = ConstraintType.ForeignKey;
			// Keys are position strings, so they sort as text. For example, "10" comes before "2".
			m_refColumns = new SortedList();
		}
		#endregion

		#region public properties
		/// <summary>
		/// Gets referened column names.
		/// </summary>
		public SortedList ReferencedColumnNames
		{
			// Each read asks the parent to fetch the referenced columns. The list itself is
			// returned, not a copy.
			get 
			{
				((TableViewBase)m_parent).FetchAndFillReferencedColsForForeignKey();
				return m_refColumns;
			}
		}


		/// <summary>
		/// Gets and sets referenced object On Delete property.
		/// </summary>
		public OnForeignKeyDelete OnDelete
		{
			get 
			{
				return m_onDelete;
			}
			set 
			{
				if (m_state == ObjectState.InDatabase)
				{
					throw new System.InvalidOperationException();
				}
				m_onDelete = value;
			}
		}

		/// <summary>
		/// Gets referenced key
		/// </summary>
		public string ReferencedKey
		{
			// Unlike ReferencedTable, this triggers no fetch. It holds whatever
			// FillCommonConstraintAttrs or SetReferencedKey last stored.
			get
			{
				return m_referencedKey;
			}
		}

		/// <summary>
		/// Gets and sets Referenced table
		/// </summary>
		public string ReferencedTable
		{
			get
			{
				((TableViewBase)m_parent).FetchAndFillReferencedColsForForeignKey();
				return m_referencedTable;
			}
			set
			{
				if (m_state == ObjectState.InDatabase)
				{
					throw new System.InvalidOperationException();
				}
				// Null or empty is rejected. The value is stored in the form DBFormattedString
				// gives for the connection's case setting.
				if(value == null || value.Length == 0)
					throw new ArgumentException();

				m_referencedTable = Utils.DBFormattedString(value, m_conn.PreserveCase);
			}
		}

		/// <summary>
		/// Gets and sets Referenced schema
		/// </summary>
		public string ReferencedSchema
		{
			get
			{
				return m_referencedTableSchema;
			}
			set
			{
				if (m_state == ObjectState.InDatabase)
				{
					throw new System.InvalidOperationException();
				}
				if(value == null || value.Length == 0)
					throw new ArgumentException();

				m_referencedTableSchema = Utils.DBFormattedString(value, m_conn.PreserveCase);
			}
		}

		private string InternalReferencedSchema
		{
			get
			{
				// An unset name yields an empty string rather than a pair of quotes, so callers
				// can test the result for emptiness.
				if(m_referencedTableSchema == null || m_referencedTableSchema.Length == 0)
					return string.Empty;
				return "\"" + m_referencedTableSchema + "\"";
			}
			set
			{
				m_referencedTableSchema = value;
			}
		}

		private string InternalReferencedTable
		{
			get
			{
				if(m_referencedTable == null || m_referencedTable.Length == 0)
					return string.Empty;
				return "\"" + m_referencedTable + "\"";
			}
			set
			{
				m_referencedTable = value;
			}
		}
		#endregion

		#region internal methods
		/// <summary>
		/// This method sets referenced key
		/// </summary>
		/// <param name="referencedKey"></param>
		internal void SetReferencedKey(string referencedKey)
		{
			m_referencedKey = referencedKey;
		}

		/// <summary>
		/// Creates a new foreign key constraint that is a copy of the current instance
		/// </summary>
		/// <returns>Returns the cloned constraint object.</returns>
		internal override ConstraintBase Clone()
		{
			ForeignKeyConstraint newFKConstraintObj = new ForeignKeyConstraint((TableViewBase)m_parent);
			newFKConstraintObj.CopyData(this);
			if (m_refColumns != null)
			{
				// The list is copied so the clone can change its columns independently. The
				// entries are strings, so sharing them is harmless.
				newFKConstraintObj.m_refColumns = m_refColumns.Clone() as SortedList;
			}
			else
			{
				newFKConstraintObj.m_refColumns = null;
			}
			
			newFKConstraintObj.m_onDelete = m_onDelete;
			newFKConstraintObj.m_referencedKey = m_referencedKey;
			newFKConstraintObj.m_referencedTable = m_referencedTable;
			newFKConstraintObj.m_referencedTableSchema = m_referencedTableSchema;
			return newFKConstraintObj;
		}

		/// <summary>
		/// Copies data from referenced object.
		/// </summary>
		/// <param name="src">Object to be copied from.</param>
		internal override void Copy(ConstraintBase src)
		{
			CopyData(src);
			ForeignKeyConstraint srcObject = src as ForeignKeyConstraint;
			// src must be a ForeignKeyConstraint whose referenced column list is not null.
			// Otherwise this line throws.
			m_refColumns = srcObject.m_refColumns.Clone() as SortedList;
			m_onDelete = srcObject.m_onDelete;
			m_referencedKey = srcObject.m_referencedKey;
			m_referencedTable = srcObject.m_referencedTable;
			m_referencedTableSchema = srcObject.m_referencedTableSchema;
		}

		/// <summary>
		/// Clear referenced columns for foreign key constraint
		/// </summary>
		internal virtual void ClearColumnListRef()
		{			
			if (m_refColumns != null)
			{
				m_refColumns.Clear();
			}
		}

		/// <summary>
		/// Fill up referenced columns for foreign key constraint from a reader
		/// </summary>
		internal virtual void FillReferencedColumnInfo(OracleDataReader reader, int nColumnNo)
		{
			// Each row overwrites the referenced table. A null leaves the previous value in place.
			object tempval = reader["R_TABLE_NAME"];
			if(! (tempval is System.DBNull) )
			{
				m_referencedTable = tempval as string;
			}

			object objColn =  reader["COLUMN_NAME"];
			object objPos  =  reader["POSITION"];
			
			string strColumnName  = objColn is System.DBNull ? string.Empty : OmoObject.AddQuotes(objColn as string);
			// The row's POSITION is the key when present, otherwise nColumnNo. A row with POSITION
			// 2 is stored under "2", and a repeated key replaces the earlier entry. A null column
			// name adds nothing.
			if (!(objColn is System.DBNull) && !(objPos is System.DBNull))
			{
				m_refColumns[((decimal)objPos).ToString()] = strColumnName;
			}
			else if(!(objColn is System.DBNull))
			{
				m_refColumns[nColumnNo.ToString()] = strColumnName;
			}
		}

		/// <summary>
		/// Fills the common constraint attributes and the referenced key and schema.
		/// </summary>
		/// <param name="reader">Contains column columns, position, constraint etc.</param>
		/// <param name="bFillCommonProperties">Whether to fill common contraint properties.</param>
		///<param name="nColumnNo">Column no. used to fill reference ordered lits</param>
		///<param name="bFromTableView">Called from Table/View or not.</param>
		///<param name="bFillColumnInfo">If FillColumns info will also occur here.</param>
		protected internal override void FillCommonConstraintAttrs(OracleDataReader reader, 
			bool bFillCommonProperties, int nColumnNo, bool bFromTableView, bool bFillColumnInfo)
		{
			base.FillCommonConstraintAttrs(reader, bFillCommonProperties, nColumnNo, bFromTableView,
				bFillColumnInfo);
			if (bFillCommonProperties)
			{
				// The referenced key and owner are stored as read, without DBFormattedString, and
				// only when common properties are requested.
				object tempval = reader["R_CONSTRAINT_NAME"];
				if(!(tempval is System.DBNull))
				{
					SetReferencedKey(tempval as string);
				}
				tempval = reader["R_OWNER"];
				if(!(tempval is System.DBNull))
				{
					m_referencedTableSchema = tempval as string;
				}
			}

		}
		#endregion

		#region protected methods
		/// <summary>
		/// This function is called by the base Refresh method and performs any preprocessing 
		/// pertaining to refresh (table view constraint). This base class implementation 
		/// resets FetchedChildElemFlags.RefForeignKeyColumns.
		/// </summary>
		/// <remarks>It is called before the 'refresh' method attempts to reinitialized the object.</remarks>
		protected override void DoPreRefresh()
		{
			((TableViewBase)m_parent).FetchedChildElemFlags.RefForeignKeyColumns = false;
			// The parent's fetched flag and the list are reset before the base refresh, so columns
			// loaded before the refresh are not kept.
			ClearColumnListRef();
			base.DoPreRefresh();
		}
		#endregion

	}
}
