using System.Collections;

namespace Oracle.Management.Omo
{
    // This class provides API to generate SQL strings for Sequence.
	internal class SequenceSQLGenerator : OmoSQLGenerator
	{
		#region members

		// StringTemp[] representing the current create or alter statement.
		private StringTemps[] m_createAlterStatement;

		// StringTemp used to form the keyword [CREATE / ALTER] indicating
		// whether the statement represents CREATE or ALTER statement.
		private StringTemps m_tokenCreateOrAlter;

		// StringTemp representing the NAME clause
		// of the CREATE / ALTER statement.
		private StringTemps m_nameClause;

		// StringTemp representing the START WITH clause
		// of the CREATE / ALTER statement.
		private StringTemps m_startWithClause;
    
		// StringTemp representing the CACHE clause
		// of the CREATE / ALTER statement.
		private StringTemps m_cacheClause;
    
		// StringTemp representing the MINVALUE clause
		// of the CREATE / ALTER statement.
		private StringTemps m_minValueClause;
    
		// StringTemp representing the MAXVALUE clause
		// of the CREATE / ALTER statement.
		private StringTemps m_maxValueClause;
    
		// StringTemp representing the INCREMENT BY clause
		// of the CREATE / ALTER statement.
		private StringTemps m_incrementByClause;
    
		// StringTemp representing the CYCLE clause
		// of the CREATE / ALTER statement.
		private StringTemps m_cycleClause;

		// StringTemp representing the ORDER clause
		// of the CREATE / ALTER statement.
		private StringTemps m_orderClause;

		// StringTemp[] representing the format for the START WITH clause.
		private StringTemps[] m_startWithClauseSpec;
    
		// StringTemp[] representing the format for the CACHE clause.
		private StringTemps[] m_cacheClauseSpec;
    
		// StringTemp[] representing the format for the MINVALUE clause.
		private StringTemps[] m_minValueClauseSpec;
    
		// StringTemp[] representing the format for the MAXVALUE clause.
		private StringTemps[] m_maxValueClauseSpec;
    
		// StringTemp[] representing the format for the INCREMENT BY clause.
		private StringTemps[] m_incrementByClauseSpec;
    
		// StringTemp[] representing the format for the CYCLE clause.
		private StringTemps[] m_cycleClauseSpec;

		// StringTemp[] representing the format for the ORDER clause.
		private StringTemps[] m_orderClauseSpec;

		#endregion

		/// <summary>
		/// The ten slots fix the clause order of every statement: CREATE/ALTER, SEQUENCE, name,
		/// START WITH, CACHE, MINVALUE, MAXVALUE, INCREMENT BY, CYCLE, ORDER. The slots are built
		/// once and reused on every call; only their values change.
		/// </summary>
		internal SequenceSQLGenerator()
		{
			m_createAlterStatement = new StringTemps[10];
			m_tokenCreateOrAlter = new StringTemps();
			m_nameClause = new StringTemps();
			m_startWithClause = new StringTemps();
			m_cacheClause = new StringTemps();
			m_minValueClause = new StringTemps();
			m_maxValueClause = new StringTemps();
			m_incrementByClause = new StringTemps();
			m_cycleClause = new StringTemps();
			m_orderClause = new StringTemps();
			m_startWithClauseSpec = new StringTemps[3];
			m_cacheClauseSpec = new StringTemps[3];
			m_minValueClauseSpec = new StringTemps[3];
			m_maxValueClauseSpec = new StringTemps[3];
			m_incrementByClauseSpec = new StringTemps[3];
			m_cycleClauseSpec = new StringTemps[2];
			m_orderClauseSpec = new StringTemps[2];

			// One prefix instance is shared by every clause spec, so each clause starts on its own
			// indented line. Changing it changes all clauses at once.
			StringTemps statementPrefix = new StringTemps("\r\n  ");
			statementPrefix.AddSpaceBefore = false;

			m_createAlterStatement[0] = m_tokenCreateOrAlter;
			// The statement starts with this keyword, so no space is put in front of it.
			m_tokenCreateOrAlter.AddSpaceBefore = false;

			m_createAlterStatement[1] = m_keywordTokens.SEQUENCE;
			m_createAlterStatement[2] = m_nameClause;
			m_createAlterStatement[3] = m_startWithClause;
			m_createAlterStatement[4] = m_cacheClause;
			m_createAlterStatement[5] = m_minValueClause;
			m_createAlterStatement[6] = m_maxValueClause;
			m_createAlterStatement[7] = m_incrementByClause;
			m_createAlterStatement[8] = m_cycleClause;
			m_createAlterStatement[9] = m_orderClause;

			m_startWithClauseSpec[0] = statementPrefix;
			m_startWithClauseSpec[1] = new StringTemps("START WITH");
			// The keyword follows the line prefix directly. Slot [2] holds the value for each call
			// and keeps the default spacing.
			m_startWithClauseSpec[1].AddSpaceBefore = false;
			m_startWithClauseSpec[2] = new StringTemps();

			m_cacheClauseSpec[0] = statementPrefix;
			// The keyword is left empty because each call sets it to CACHE or NOCACHE.
			m_cacheClauseSpec[1] = new StringTemps();
			m_cacheClauseSpec[1].AddSpaceBefore = false;
			m_cacheClauseSpec[2] = new StringTemps();

			m_minValueClauseSpec[0] = statementPrefix;
			m_minValueClauseSpec[1] = new StringTemps("MINVALUE");
			m_minValueClauseSpec[1].AddSpaceBefore = false;
			m_minValueClauseSpec[2] = new StringTemps();

			m_maxValueClauseSpec[0] = statementPrefix;
			m_maxValueClauseSpec[1] = new StringTemps("MAXVALUE");
			m_maxValueClauseSpec[1].AddSpaceBefore = false;
			m_maxValueClauseSpec[2] = new StringTemps();

			m_incrementByClauseSpec[0] = statementPrefix;
			m_incrementByClauseSpec[1] = new StringTemps("INCREMENT BY");
			m_incrementByClauseSpec[1].AddSpaceBefore = false;
			m_incrementByClauseSpec[2] = new StringTemps();

			// CYCLE and ORDER have no value slot; the keyword alone carries the setting.
			m_cycleClauseSpec[0] = statementPrefix;
			m_cycleClauseSpec[1] = new StringTemps();
			m_cycleClauseSpec[1].AddSpaceBefore = false;

			m_orderClauseSpec[0] = statementPrefix;
			m_orderClauseSpec[1] = new StringTemps();
			m_orderClauseSpec[1].AddSpaceBefore = false;
		}

		// Method to initialize the statement array for create or alter statements.
		// The method resets all the temporary components of the Sequence statement.
		private void InitCreateAlterStatement()
		{
			// The generator is reused, so every optional clause is cleared here. Otherwise a
			// clause from an earlier call would be emitted again. The name clause is not cleared;
			// both generators assign it before any statement can be emitted.
			m_tokenCreateOrAlter.Value = string.Empty;
			
			m_startWithClause.Value = string.Empty;			
			m_cacheClause.Value = string.Empty;			
			m_minValueClause.Value = string.Empty;			
			m_maxValueClause.Value = string.Empty;			
			m_incrementByClause.Value = string.Empty;
			m_cycleClause.Value = string.Empty;			
			m_orderClause.Value = string.Empty;			
		}

		#region CREATE SQL GENERATION

		// This method generates the list of SQL statements required to create
		// the Sequence.
		internal override ArrayList GetCreateSQLs(OmoObject obj, 
			bool checkRequired, bool appendSchemaName)
		{
			if(checkRequired)
			{
				Utils.CheckStringParam("Name", obj.InternalName);
			}

			InitCreateAlterStatement();

			ArrayList sqlList = new ArrayList();
			// obj must be a Sequence. Any other type gives null here and fails on the first
			// property read.
			Sequence seqObj = obj as Sequence;

			m_tokenCreateOrAlter.Value = "CREATE";

			m_nameClause.Value = Utils.GetQualifiedName(obj.m_conn,
				obj.InternalOwnerSchemaName, obj.InternalName, checkRequired,
				appendSchemaName);

			// START WITH is always written on create, whatever its value.
			m_startWithClauseSpec[2].Value = seqObj.StartWith.ToString();
			m_startWithClause.ValuseAsArray = m_startWithClauseSpec;

			// A cache size of 0 means NOCACHE. The value slot must be emptied because the spec
			// array is shared and may still hold a number from an earlier call.
			if(seqObj.CacheSize == 0)
			{
				m_cacheClauseSpec[1].Value = "NOCACHE";
				m_cacheClauseSpec[2].Value = string.Empty;
			}
			else
			{
				m_cacheClauseSpec[1].Value = "CACHE";
				m_cacheClauseSpec[2].Value = seqObj.CacheSize.ToString();
			}
			m_cacheClause.ValuseAsArray = m_cacheClauseSpec;

			// && binds tighter than ||. MINVALUE is written when the sequence cycles descending,
			// or when CheckMinValue fails for this value and direction.
			if(seqObj.Recycle && !seqObj.Ascending ||
                !obj.m_conn.GetTypeUtilsInst().CheckMinValue(seqObj.MinimumValue, seqObj.Ascending))
			{
                m_minValueClauseSpec[2].Value = seqObj.MinimumValue.ToString();
				m_minValueClause.ValuseAsArray = m_minValueClauseSpec;
			}
			// Mirror of the MINVALUE rule: MAXVALUE is written for ascending cycling sequences, or
			// when CheckMaxValue fails.
			if(seqObj.Recycle && seqObj.Ascending || 
                !obj.m_conn.GetTypeUtilsInst().CheckMaxValue(seqObj.MaximumValue, seqObj.Ascending))
			{
				m_maxValueClauseSpec[2].Value = seqObj.MaximumValue.ToString();
				m_maxValueClause.ValuseAsArray = m_maxValueClauseSpec;
			}
			// Interval is treated as a magnitude and the sign comes from Ascending. Interval 5
			// descending gives INCREMENT BY -5. The clause is left out only for ascending
			// sequences with interval 1.
			if(seqObj.Interval != 1 || !seqObj.Ascending)
			{
				decimal val;
				if(seqObj.Ascending) val = seqObj.Interval;
				else val = -seqObj.Interval; // Negative for descending sequences
				m_incrementByClauseSpec[2].Value = val.ToString();
				m_incrementByClause.ValuseAsArray = m_incrementByClauseSpec;
			}
			// On create, CYCLE and ORDER are written only when true; nothing is written when
			// false.
			if(seqObj.Recycle)
			{
				m_cycleClauseSpec[1].Value = "CYCLE";
				m_cycleClause.ValuseAsArray = m_cycleClauseSpec;
			}
			if(seqObj.Order)
			{
				m_orderClauseSpec[1].Value = "ORDER";
				m_orderClause.ValuseAsArray = m_orderClauseSpec;
			}
			
			// Clauses not set in this call were emptied by InitCreateAlterStatement.
			sqlList.Add(StringTemps.GetStringStmtFromArray(m_createAlterStatement));
			return sqlList;
		}

		#endregion

		#region ALTER SQL

		// This method generates the alter SQL statement for the Sequence
		// object passed in as a parameter. This method compares the 
		// values of attributes changed in the object as compared to those
		// present in the database and accordingly generate the alter SQL.
		// If no alter is required, then it returns an empty ArrayList.
		internal override ArrayList GetAlterSQLs(OmoObject obj, 
			bool checkRequired, bool appendSchemaName)
		{
			if(checkRequired)
			{
				Utils.CheckStringParam("Name", obj.InternalName);
			}

			InitCreateAlterStatement();

			ArrayList sqlList = new ArrayList();
			Sequence seqObj = obj as Sequence;
			// Stays false unless some attribute differs, so an unchanged sequence yields an empty
			// list.
			bool reqd = false;

			m_tokenCreateOrAlter.Value = "ALTER";

			// Only Modified objects with loaded database attributes are compared. Any other state
			// returns an empty list.
			if(obj.m_internalState == InternalObjectState.Modified && 
				seqObj.m_dbAttributes != null)
			{
				// If the Schema information itself has been modified, 
				// then the name has to be qualified using the new
				// schema to support cross schema renaming in the same 
				// alter statement.
				m_nameClause.Value = Utils.GetQualifiedName(obj.m_conn,
					obj.InternalOwnerSchemaName, obj.InternalName, checkRequired,
					appendSchemaName);

				// Changes are found by comparing the stored current and database attribute fields,
				// but the values written come from the public properties. START WITH is never part
				// of ALTER; its clause stays empty from InitCreateAlterStatement.
				if(seqObj.m_currAttributes.m_minValue != seqObj.m_dbAttributes.m_minValue)
				{
					m_minValueClauseSpec[2].Value = seqObj.MinimumValue.ToString();
					m_minValueClause.ValuseAsArray = m_minValueClauseSpec;
					reqd = true;
				}

				if(seqObj.m_currAttributes.m_maxValue != seqObj.m_dbAttributes.m_maxValue)
				{
					m_maxValueClauseSpec[2].Value = seqObj.MaximumValue.ToString();
					m_maxValueClause.ValuseAsArray = m_maxValueClauseSpec;
					reqd = true;
				}

				// A change of direction alone also rewrites INCREMENT BY, because the sign comes
				// from Ascending. Interval 2 switched to descending gives INCREMENT BY -2.
				if(seqObj.m_currAttributes.m_intervalValue != seqObj.m_dbAttributes.m_intervalValue ||
					seqObj.m_currAttributes.m_isAscending != seqObj.m_dbAttributes.m_isAscending)
				{
					decimal val;
					if(seqObj.Ascending) val = seqObj.Interval;
					else val = -seqObj.Interval; // Negative for descending sequences
					m_incrementByClauseSpec[2].Value = val.ToString();
					m_incrementByClause.ValuseAsArray = m_incrementByClauseSpec;
					reqd = true;
				}

				// Unlike create, alter writes NOCYCLE explicitly, because the database already
				// holds the old setting.
				if(seqObj.m_currAttributes.m_isRecycle != seqObj.m_dbAttributes.m_isRecycle)
				{
					if(seqObj.m_currAttributes.m_isRecycle)
					{
						m_cycleClauseSpec[1].Value = "CYCLE";
					}
					else
					{
						m_cycleClauseSpec[1].Value = "NOCYCLE";
					}
					m_cycleClause.ValuseAsArray = m_cycleClauseSpec;
					reqd = true;
				}

				if(seqObj.m_currAttributes.m_cacheSize != seqObj.m_dbAttributes.m_cacheSize)
				{
					if(seqObj.CacheSize == 0)
					{
						m_cacheClauseSpec[1].Value = "NOCACHE";
						// Cleared for the same reason as on create: the shared spec may still hold
						// an earlier cache size.
						m_cacheClauseSpec[2].Value = string.Empty;
					}
					else
					{
						m_cacheClauseSpec[1].Value = "CACHE";
						m_cacheClauseSpec[2].Value = seqObj.CacheSize.ToString();
					}
					m_cacheClause.ValuseAsArray = m_cacheClauseSpec;
					reqd = true;
				}

				if(seqObj.m_currAttributes.m_isOrder != seqObj.m_dbAttributes.m_isOrder)
				{
					// As with cycle, turning ORDER off writes NOORDER explicitly.
					if(seqObj.m_currAttributes.m_isOrder)
					{
						m_orderClauseSpec[1].Value = "ORDER";
					}
					else
					{
						m_orderClauseSpec[1].Value = "NOORDER";
					}
					m_orderClause.ValuseAsArray = m_orderClauseSpec;
					reqd = true;
				}
			}

			if(reqd)
			{
				sqlList.Add(StringTemps.GetStringStmtFromArray(m_createAlterStatement));
			}

			return sqlList;
		}

		#endregion

		#region DROP SQL

		// This method generates the drop SQL statement for the 
		// Sequence object passed in as a parameter.
		internal override ArrayList GetDropSQLs(OmoObject obj, 
			bool checkRequired, bool appendSchemaName)
		{
			ArrayList sqlList = new ArrayList();
			
			// Always returns exactly one statement.
			sqlList.Add(ConstructDropSQL(SchemaObjectType.Sequence, checkRequired, 
				 obj, appendSchemaName, false));

			return sqlList;
		}

		#endregion
	
		#region RENAME SQL
		/// <summary>
		/// Static and uses none of the generator's reused slots. The new name is quoted and
		/// formatted according to PreserveCase; InternalName goes in as returned, with no quotes
		/// added. No schema qualifier is produced.
		/// </summary>
		internal static string GetRenameSQL(OmoObject obj, bool checkRequired, string newSequenceName)
		{
			if(checkRequired)
			{
				Utils.CheckStringParam("Name", obj.InternalName);
				Utils.CheckStringParam("NewName", newSequenceName);
			}
			string renameSequenceSQL = "RENAME " + obj.InternalName + " TO \""
				+ Utils.DBFormattedString(newSequenceName, obj.m_conn.PreserveCase)
				+ "\"";
			return renameSequenceSQL;
		}
		#endregion RENAME SQL
	}
}
