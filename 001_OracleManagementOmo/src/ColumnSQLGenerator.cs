/*
 * Builds the Oracle DDL text for one column: the clause list used to create or alter it, a drop
 * clause, a rename clause and the XMLType storage clause. Each statement is a fixed array of
 * StringTemps slots that the constructor wires once. Each call blanks its slots, fills the ones
 * that apply, then joins the array through StringTemps.GetStringStmtFromArray. The slots are
 * instance fields reused across calls, so the Init step at the start of each method keeps values
 * from one column out of the next.
 */
using System;
using System.Collections;
using System.Text;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
	// Summary
	// Generates the SQL clauses used to create, alter, drop and rename columns.
	internal class ColumnSQLGenerator : OmoSQLGenerator
	{
		//create/alter
		private StringTemps [] m_createAlterStatement;
		/// <summary>
		/// These five slots go into m_createAlterStatement in this order: name, data type, DEFAULT
		/// keyword, default value and nullability.
		/// </summary>
		private StringTemps m_nameClause;
		private StringTemps m_dataTypeClause;
		private StringTemps m_defaultClause;
		private StringTemps m_defaultValueClause;
		private StringTemps m_nullClause;

		//rename
		private StringTemps [] m_renameStatement;
		private StringTemps m_oldNameClause;
		private StringTemps m_newNameClause;

		public ColumnSQLGenerator()
		{
			//create/alter
			m_createAlterStatement = new StringTemps [5];
			m_nameClause = new StringTemps();
			m_dataTypeClause = new StringTemps(); 
			m_defaultClause = new StringTemps();
 			m_defaultValueClause = new StringTemps();
 			m_nullClause = new StringTemps();

			// The array holds the same objects as the fields, so later setting a field's Value
			// changes the joined statement without rebuilding the array.
			m_createAlterStatement[0] = m_nameClause;
			m_createAlterStatement[1] = m_dataTypeClause; 
			m_createAlterStatement[2] = m_defaultClause;
 			m_createAlterStatement[3] = m_defaultValueClause ;
 			m_createAlterStatement[4] = m_nullClause; 

			//rename
			m_renameStatement = new StringTemps[5];
			m_oldNameClause = new StringTemps();
			m_newNameClause = new StringTemps();

			// The rename statement reads RENAME COLUMN old TO new; only the two name slots vary,
			// and the keywords come from the base generator's m_keywordTokens.
			m_renameStatement[0] = m_keywordTokens.RENAME; 
			m_renameStatement[1] = m_keywordTokens.COLUMN; 
			m_renameStatement[2] = m_oldNameClause;
			m_renameStatement[3] = m_keywordTokens.TO;
			m_renameStatement[4] = m_newNameClause; 
		}


		/// <summary>
		/// Blanking every slot is required because the slots outlive a call; without it, a DEFAULT
		/// set for one column would reappear in the next column's statement.
		/// </summary>
		private void InitCreateAlterStatement()
		{
			m_nameClause.Value = String.Empty;
			m_dataTypeClause.Value = String.Empty;
			m_defaultClause.Value = String.Empty;
			m_defaultValueClause.Value = String.Empty;
			m_nullClause.Value = String.Empty;
		}

		private void InitRenameStatement()
		{
			m_oldNameClause.Value = String.Empty;
			m_newNameClause.Value = String.Empty;
		}

		// Summary
		// For internal usage only
		internal override ArrayList GetCreateSQLs(OmoObject obj, Boolean checkRequired, Boolean appendSchemaName)
		{
			InitCreateAlterStatement();

			ArrayList statements = new ArrayList();
			Column clm = obj as Column;

			// A null or empty data type text returns an empty list before the name is checked, so
			// a column whose type yields no SQL produces no statement.
			String dataTypStr = DataTypeSQLGenerator.GetDataTypeStatement(clm.DataType, clm.Conn().GetTypeUtilsInst(), checkRequired,clm.Conn().DBVersion, clm.Conn(), appendSchemaName );
			if (dataTypStr == null || dataTypStr.Length == 0)
				return statements;

			if (checkRequired)
				Utils.CheckStringParam("Name", clm.InternalName);

			m_nameClause.Value = clm.InternalName;
			m_dataTypeClause.Value = dataTypStr;

			// For REF columns only the name and type are emitted. Example: a non-nullable column
			// with default 0 fills the name, the type, DEFAULT, 0 and NOT NULL.
			if(clm.DataType.OracleType != DataBaseType.REF)
			{
				if (clm.DefaultValue != null && !(clm.DefaultValue.Length == 0))
				{
					m_defaultClause.Value = "DEFAULT";
 					m_defaultValueClause.Value = clm.DefaultValue;
				}
				if (!clm.IsNullable)
 					m_nullClause.Value = "NOT NULL";
				else
					m_nullClause.Value = "NULL";
			}
			
			statements.Add(StringTemps.GetStringStmtFromArray(m_createAlterStatement));			
			return statements;
		}

		// Summary
		// For internal usage only
		internal override ArrayList GetAlterSQLs(OmoObject obj, Boolean checkRequired, Boolean appendSchemaName)
		{
			InitCreateAlterStatement();

			ArrayList statements = new ArrayList();
			Column clm = obj as Column;

			String dataTypStr = DataTypeSQLGenerator.GetDataTypeStatement(clm.DataType, clm.Conn().GetTypeUtilsInst(), checkRequired, clm.Conn().DBVersion, clm.Conn(), appendSchemaName);
			if (dataTypStr == null || dataTypStr.Length == 0)
				return statements;

			if (checkRequired)
				Utils.CheckStringParam("Name", clm.InternalName);

			// The name is always filled, but the statement is added only when this flag is set, so
			// an alter with no changed type, default or nullability returns an empty list.
			bool atLeastAttribDifferent = false; 
			
			m_nameClause.Value = clm.InternalName;
			
			// check if type is different from original
			if (clm.m_originalAttribs != null && clm.m_originalAttribs.m_dataTyp != null &&
				!clm.m_currentAttribs.m_dataTyp.Equals(clm.m_originalAttribs.m_dataTyp))
			{
                // The type text is included only when original attributes with a type exist and
                // the current type differs from it.
                m_dataTypeClause.Value = dataTypStr;
				atLeastAttribDifferent = true;
			}

			if(clm.DataType.OracleType != DataBaseType.REF)
			{
		
				// check if default different from original
				if (clm.m_originalAttribs != null && ! clm.m_currentAttribs.m_defaultValue.Equals(clm.m_originalAttribs.m_defaultValue))
				{
					
 					// A changed default always writes DEFAULT; clearing it to null or empty emits
 					// DEFAULT NULL instead of omitting the clause.
 					m_defaultClause.Value = "DEFAULT";
 					if (clm.DefaultValue != null && !(clm.DefaultValue.Length == 0))
					{
 						m_defaultValueClause.Value = clm.DefaultValue;
					}
 					else
					{
 						m_defaultValueClause.Value = "NULL";
 					}

					atLeastAttribDifferent = true;
				}


				// Check for nullability change. Cannot do batch alter
				if (clm.NullableChanged())
				{
					if (!clm.IsNullable)
						m_nullClause.Value = "NOT NULL";
					else
						m_nullClause.Value = "NULL";

					atLeastAttribDifferent = true;
				}
			}

			if (atLeastAttribDifferent)
				statements.Add(StringTemps.GetStringStmtFromArray(m_createAlterStatement));

			return statements;
		}

		// Summary
		// For internal usage only
		internal override ArrayList GetDropSQLs(OmoObject obj, Boolean checkRequired, Boolean appendSchemaName)
		{
			if (checkRequired)
				Utils.CheckStringParam("Name", obj.InternalName);

			ArrayList statements = new ArrayList();
			StringBuilder sbStatement = new StringBuilder();
			// The name is appended as stored, without quoting, after a leading space.
			sbStatement.Append(" DROP COLUMN ").Append(obj.InternalName);
			statements.Add(sbStatement.ToString());
			return statements;
		}

		// Summary
		// For internal usage only
		internal ArrayList GetRenameSQLs(OmoObject obj, String newName, Boolean checkRequired)
		{
			InitRenameStatement();

			if (checkRequired)
			{
				Utils.CheckStringParam("Name", obj.InternalName);
				Utils.CheckStringParam("New Name", newName);
			}

			ArrayList statements = new ArrayList();
		
			m_oldNameClause.Value = obj.InternalName;
			// The old name is used as stored, while the new one is formatted according to the
			// connection's PreserveCase setting and then quoted.
			m_newNameClause.Value = Utils.AddQuotes(Utils.DBFormattedString(newName, obj.m_conn.PreserveCase));

			statements.Add(StringTemps.GetStringStmtFromArray(m_renameStatement));
			return statements;
		}


		// Summary
		// INTERNAL : Build clause containing XMLType column storage options
		// INPUT: column to build the statement for
		// OUTPUT: return string
		// NOTE: Only generated for XMLTypes
		internal static String GetXmlTypeColumnProperties(Column clm, bool checkRequired)
		{
			// Both a schema and a root element are needed; if either is missing or empty, no
			// XMLType clause is produced at all.
			if (clm.XMLSchema == null || clm.XMLSchema.Length == 0 ||
				clm.XMLRootElement == null || clm.XMLRootElement.Length == 0 
				
				)
				//We dont need any properties
				return String.Empty;

			StringBuilder sbStatement = new StringBuilder();
			//Build the base type properties
			sbStatement.Append(" XMLTYPE COLUMN ");
			//Column name
			sbStatement.Append( clm.InternalName );
			//storage  properties are only specified for select conditions
			if(clm.StoreSpecialAs != SpecialTypeStoreAs.Default )
			{
				// STORE AS is written only for non-default storage, followed by CLOB or OBJECT
				// RELATIONAL.
				sbStatement.Append( " STORE AS ");
				if( clm.StoreSpecialAs == SpecialTypeStoreAs.CLOB)
					sbStatement.Append(" CLOB");
				else if(clm.StoreSpecialAs == SpecialTypeStoreAs.Objectrelational )
					sbStatement.Append(" OBJECT RELATIONAL");
			}
			
			//XMLSchema definition
			if(clm.XMLSchema != null && clm.XMLSchema.Length >0)
			{
				// Example: CLOB storage yields XMLTYPE COLUMN, the name, STORE AS CLOB, then
				// XMLSCHEMA and ELEMENT, each followed by its value passed through
				// OmoObject.AddQuotes.
				sbStatement.Append(" XMLSCHEMA ");
				sbStatement.Append(OmoObject.AddQuotes(clm.XMLSchema));
			}
			if(clm.XMLRootElement != null && clm.XMLRootElement.Length >0)
			{
				sbStatement.Append(" ELEMENT ");
				sbStatement.Append(OmoObject.AddQuotes(clm.XMLRootElement));	
			}
			
			return sbStatement.ToString();
		}
	}
}
