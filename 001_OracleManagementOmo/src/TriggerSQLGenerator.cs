/*
 * Builds the Oracle SQL text for triggers: the CREATE statement, a DROP statement, and ALTER ...
 * ENABLE or DISABLE. The constructor wires StringTemps slot objects into template arrays once.
 * Each builder then resets its slots, fills their Value from a TriggerBase, and lets
 * StringTemps.GetStringStmtFromArray join the template into one string. Templates share slot
 * objects, notably the trigger name slot used by both the create and alter templates, so a
 * generator instance carries per-call state and every builder resets before filling. A trigger
 * with no body text gets a commented DECLARE skeleton as its body instead.
 */
using System;
using System.Text;
using System.Collections;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Relies on the inherited create-statement template (m_plsqlObjectCreateStatement) and nests
	/// its own trigger clauses inside the inherited m_plsqlObjectSpecAndBodyClause slot.
	/// </summary>
	internal class TriggerSQLGenerator : PLSQLCodeGenerator
	{		
		// Starts a new line of the trigger header, indented by a tab.
		private const string NEW_LINE_TAB = "\r\n\t";

		/// <summary>
		/// Fifteen-slot trigger template whose entries are references to the clause fields below,
		/// so setting a clause's Value changes the output without rebuilding the array.
		/// </summary>
		private StringTemps[] m_createStatementSpec;
		private StringTemps m_triggNameClauseSpec;
		private StringTemps m_triggTypeClauseSpec;
		private StringTemps m_triggEventListClauseSpec;
		private StringTemps m_triggBaseObjectNameClauseSpec;
		/// <summary>
		/// Filled only for DML triggers that have referencing names, with a value that begins on
		/// its own indented line.
		/// </summary>
		private StringTemps m_triggReferencingClauseSpec;
		
		private const string RowClause = "FOR EACH ROW";
		/// <summary>
		/// Filled with NEW_LINE_TAB plus RowClause for row-level DML triggers; stays empty for
		/// statement-level and DDL or event triggers.
		/// </summary>
		private StringTemps m_triggExecutionLevelClauseSpec;

		private StringTemps m_triggWhenConditionClauseSpec;
		/// <summary>
		/// Receives either the trigger's own body text or, through ValuseAsArray, the whole
		/// m_nullBodyStatementSpec skeleton.
		/// </summary>
		private StringTemps m_triggBodyTextSpec;
        /// <summary>
        /// Example text for generated empty bodies, built once in the constructor: DML and DDL
        /// variants for the block, plus an exception-section sample.
        /// </summary>
        private StringBuilder TriggerBlockComments = new StringBuilder(250);
        private StringBuilder DDLTriggerBlockComments = new StringBuilder(250);
        private StringBuilder TriggerExceptionComments = new StringBuilder(250);
		/// <summary>
		/// Skeleton body: DECLARE, a line break, the variable comment block, an empty slot, and the
		/// inherited nullPlsqlBlockStmt.
		/// </summary>
		private StringTemps[] m_nullBodyStatementSpec;
		
		/// <summary>
		/// ALTER TRIGGER &lt;name&gt; &lt;action&gt;; its name slot is the same object as slot 3 of
		/// the create template.
		/// </summary>
		private StringTemps[] m_alterTriggerStatementSpec;
		private StringTemps m_alterActionClauseSpec;

		internal TriggerSQLGenerator()
		{
			// Each comment block is written with a <TAB> marker that the final Replace turns into
			// two spaces, so the output is indented with spaces.
			StringBuilder l_variableBlockComments = new StringBuilder(200);
			l_variableBlockComments.Append("\n");
			l_variableBlockComments.Append("<TAB>-- Declare constants and variables in this section.").Append("\n");
			l_variableBlockComments.Append("<TAB>-- Example: <Variable Identifier> <DATATYPE>").Append("\n");
			l_variableBlockComments.Append("<TAB>--          <Variable Identifier> CONSTANT <DATATYPE>").Append("\n");
			l_variableBlockComments.Append("<TAB>--          varEname  VARCHAR2(40);").Append("\n");
			l_variableBlockComments.Append("<TAB>--          varSalary CONSTANT NUMBER:=1000;").Append("\n");
			l_variableBlockComments.Append("<TAB>--          varSalaryDiff NUMBER;").Append("\n");
            l_variableBlockComments.Append("<TAB>--          invalid_salary EXCEPTION;").Append("\n");
			l_variableBlockComments.Append("\n");
			l_variableBlockComments.Replace("<TAB>", "  ");

			TriggerBlockComments.Append("\n");
			TriggerBlockComments.Append("<TAB>-- Write PL/SQL and SQL statements to implement the processing logic").Append("\n");
			TriggerBlockComments.Append("<TAB>-- Example: Restricting EMP table update through UPDATE Trigger ON TABLE").Append("\n");
			TriggerBlockComments.Append("<TAB>--          varSalaryDiff = ((:new.SAL - :old.SAL)/:old.SAL)*100;").Append("\n");
			TriggerBlockComments.Append("<TAB>--          IF (varSalaryDiff < 0 || varSalaryDiff > 20) THEN").Append("\n");
			TriggerBlockComments.Append("<TAB>--            RAISE invalid_salary;").Append("\n");
			TriggerBlockComments.Append("<TAB>--          END IF;").Append("\n");
			TriggerBlockComments.Append("\n");
			TriggerBlockComments.Replace("<TAB>", "  ");

            DDLTriggerBlockComments.Append("\n");
            DDLTriggerBlockComments.Append("<TAB>-- Write PL/SQL and SQL statements to implement the processing logic.").Append("\n");
            DDLTriggerBlockComments.Append("<TAB>-- Example: Restricting the dropping of any database object through BEFORE DROP Trigger ON SCHEMA/DATABSE ").Append("\n");
            DDLTriggerBlockComments.Append("<TAB>--         RAISE_APPLICATION_ERROR (num => -20000, msg => 'Cannot drop object')").Append("\n");
            DDLTriggerBlockComments.Append("\n");
            DDLTriggerBlockComments.Replace("<TAB>", "  ");

            TriggerExceptionComments.Append("\n");
            TriggerExceptionComments.Append("<TAB>-- EXCEPTION -- exception-handling part starts here").Append("\n");
            TriggerExceptionComments.Append("<TAB>-- WHEN invalid_salary THEN").Append("\n");
            TriggerExceptionComments.Append("<TAB>--   dbms_output.put_line('Updated salary is not within the range');").Append("\n");
            TriggerExceptionComments.Append("\n");
            TriggerExceptionComments.Replace("<TAB>", "  ");


            m_createStatementSpec = new StringTemps[15];
			m_triggNameClauseSpec = new StringTemps();
			m_triggTypeClauseSpec = new StringTemps();
			m_triggEventListClauseSpec = new StringTemps();
			m_triggBaseObjectNameClauseSpec = new StringTemps();
			m_triggReferencingClauseSpec = new StringTemps();
			m_triggExecutionLevelClauseSpec = new StringTemps();
			m_triggWhenConditionClauseSpec = new StringTemps();
			m_triggBodyTextSpec = new StringTemps();

			// Slots 0 and 1 are empty StringTemps that this class never fills; slot 2 is the
			// TRIGGER keyword and slot 3 the name.
			m_createStatementSpec[0] = new StringTemps();
			m_createStatementSpec[1] = new StringTemps();
			m_createStatementSpec[2] = m_keywordTokens.TRIGGER;
			m_createStatementSpec[3] = m_triggNameClauseSpec;
			// One line-break token is shared by slots 4, 6 and 8, so any change to it alters all
			// three breaks.
			StringTemps l_aNewLine = new StringTemps(NEW_LINE_TAB);
			l_aNewLine.AddSpaceBefore     = false;  
			m_createStatementSpec[4] = l_aNewLine;
			m_createStatementSpec[5] = m_triggTypeClauseSpec;
			m_triggTypeClauseSpec.AddSpaceBefore = false;
			m_createStatementSpec[6] = l_aNewLine;
			m_createStatementSpec[7] = m_triggEventListClauseSpec;
			m_triggEventListClauseSpec.AddSpaceBefore = false;  
			m_createStatementSpec[8] = l_aNewLine;
			m_createStatementSpec[9] = m_triggBaseObjectNameClauseSpec;
			m_triggBaseObjectNameClauseSpec.AddSpaceBefore = false;  
			// Slots 10 to 12 have no break token between them; when filled, each value starts with
			// NEW_LINE_TAB. Example: a row-level trigger with ReferencingNames "NEW AS n" renders
			// "\r\n\tREFERENCING NEW AS n" and then "\r\n\tFOR EACH ROW".
			m_createStatementSpec[10] = m_triggReferencingClauseSpec;
			m_triggReferencingClauseSpec.AddSpaceBefore = false;  
			m_createStatementSpec[11] = m_triggExecutionLevelClauseSpec;
			m_triggExecutionLevelClauseSpec.AddSpaceBefore = false;  
			m_createStatementSpec[12] = m_triggWhenConditionClauseSpec;
			m_triggWhenConditionClauseSpec.AddSpaceBefore = false;  
			m_createStatementSpec[13] =  new StringTemps("\n");
			m_createStatementSpec[13].AddSpaceBefore = false;  
			m_createStatementSpec[14] = m_triggBodyTextSpec;
			m_triggBodyTextSpec.AddSpaceBefore = false;


			m_nullBodyStatementSpec = new StringTemps[5];
			m_nullBodyStatementSpec[0] = m_keywordTokens.DECLARE;
			StringTemps l_aNewLineX = new StringTemps("\n");
			l_aNewLineX.AddSpaceBefore = false;
			m_nullBodyStatementSpec[1] = l_aNewLineX;
			m_nullBodyStatementSpec[2] = new StringTemps(l_variableBlockComments.ToString());
			m_nullBodyStatementSpec[2].AddSpaceBefore       = false;
			m_nullBodyStatementSpec[3] = new StringTemps();
			m_nullBodyStatementSpec[4] = new StringTemps(nullPlsqlBlockStmt);
			m_nullBodyStatementSpec[4].AddSpaceBefore       = false;

			m_alterTriggerStatementSpec = new StringTemps[4];
			m_alterActionClauseSpec     = new StringTemps();

			m_alterTriggerStatementSpec[0] = m_keywordTokens.ALTER;
			m_alterTriggerStatementSpec[1] = m_keywordTokens.TRIGGER;
			m_alterTriggerStatementSpec[2] = m_triggNameClauseSpec;
			m_alterTriggerStatementSpec[3] = m_alterActionClauseSpec;
		}
		
		/// <summary>
		/// Clears the name and action slots so that nothing from an earlier call, including
		/// GetCreateSQL's write to the shared name slot, remains.
		/// </summary>
		private void InitAlterStatment()
		{
			m_triggNameClauseSpec.Value = String.Empty;
			m_alterActionClauseSpec.Value = String.Empty;
		}
		
		/// <summary>
		/// Runs the inherited InitMethodDefinition, sets AddSpaceBefore back to false on the two
		/// skeleton text slots, and loads the DML example text into the inherited comment slots.
		/// GetCreateSQL then swaps in the DDL text where needed.
		/// </summary>
		private void InitNullBodyCreateStatment()
		{
			InitMethodDefinition();

			m_nullBodyStatementSpec[2].AddSpaceBefore = false;
			m_nullBodyStatementSpec[4].AddSpaceBefore = false;

            m_exceptionComments.Value = TriggerExceptionComments.ToString();
			m_procedureComments.Value = TriggerBlockComments.ToString();
		}

		/// <summary>
		/// Empties every trigger clause slot and turns off its AddSpaceBefore. Without this, a FOR
		/// EACH ROW or WHEN clause from the previous trigger would carry into the next statement.
		/// </summary>
		private void InitCreateStatement()
		{
			InitPLSQLObjectCreateStatement();

			m_triggNameClauseSpec.Value = String.Empty;
			m_triggTypeClauseSpec.Value = String.Empty;
			m_triggTypeClauseSpec.AddSpaceBefore = false;
			m_triggEventListClauseSpec.Value = String.Empty;
			m_triggEventListClauseSpec.AddSpaceBefore = false;
			m_triggBaseObjectNameClauseSpec.Value = String.Empty;
			m_triggBaseObjectNameClauseSpec.AddSpaceBefore = false;
			m_triggReferencingClauseSpec.Value = String.Empty;
			m_triggReferencingClauseSpec.AddSpaceBefore = false;
			m_triggExecutionLevelClauseSpec.Value = String.Empty;
			m_triggExecutionLevelClauseSpec.AddSpaceBefore = false;
			m_triggWhenConditionClauseSpec.Value = String.Empty;
			m_triggWhenConditionClauseSpec.AddSpaceBefore = false;
			m_triggBodyTextSpec.Value = String.Empty;
			m_triggBodyTextSpec.AddSpaceBefore = false;

		}
			
		/// <summary>
		/// With useProperties, the statement is assembled clause by clause from the trigger's
		/// properties; without it, SourceText goes into the spec-and-body slot unchanged.
		/// checkRequired and appendSchemaName are passed on to Utils.GetQualifiedName, and
		/// checkRequired also decides whether BodyText takes precedence.
		/// </summary>
		internal string GetCreateSQL(TriggerBase TriggObject, bool checkRequired, bool replaceFlag, bool useProperties, bool appendSchemaName)
		{
			InitCreateStatement();

            if (replaceFlag)
            {
                m_plsqlObjectReplaceClause.Value = "OR REPLACE";
            }
            else
            {
                m_plsqlObjectReplaceClause.Value = String.Empty;  
            }

			if (useProperties)
			{
				m_triggNameClauseSpec.Value = Utils.GetQualifiedName(TriggObject.m_conn, 
					                                       TriggObject.InternalOwnerSchemaName,
					                                       TriggObject.InternalName,
					                                       checkRequired, 
					                                       appendSchemaName);
				m_triggTypeClauseSpec.Value = Utils.GetTriggerType(TriggObject.Type);
				m_triggEventListClauseSpec.Value = TriggObject.GetEventList();
				// A DML trigger is placed ON its parent's qualified name, and the object must be a
				// DMLTrigger, or the cast below throws InvalidCastException.
				if (TriggObject.TriggerOn == TriggerBasedOn.DML)
				{
					m_triggBaseObjectNameClauseSpec.Value = "ON " + Utils.GetQualifiedName(TriggObject.m_parent.m_conn, 
						TriggObject.m_parent.InternalOwnerSchemaName,
						TriggObject.m_parent.InternalName,
						checkRequired, 
						appendSchemaName);
					   
					DMLTrigger triggObject = (DMLTrigger)TriggObject;

					if (triggObject.IsRowLevel)
					{
						m_triggExecutionLevelClauseSpec.Value = NEW_LINE_TAB + RowClause;
					}

					if (triggObject.ReferencingNames != null && triggObject.ReferencingNames.Length > 0)
					{
						m_triggReferencingClauseSpec.Value = NEW_LINE_TAB + "REFERENCING " + triggObject.ReferencingNames;  
					}

				}	
				else if (TriggObject.TriggerOn == TriggerBasedOn.DDLOrEvent)
				{
					// A DDL or event trigger is ON DATABASE or ON one schema. The schema name is
					// wrapped in double quotes and qualified with fixed flags false and true
					// rather than the caller's.
					DDLOrEventTrigger triggObject = (DDLOrEventTrigger) TriggObject;
					if (triggObject.IsDatabaseLevel)
					{
						m_triggBaseObjectNameClauseSpec.Value = "ON DATABASE";
					}
					else
					{
						m_triggBaseObjectNameClauseSpec.Value = "ON " + Utils.GetQualifiedName(null, "\""+ triggObject.OnSchema + "\"", "SCHEMA", false, true);
					}


				}
					

				// Body precedence: BodyText when checkRequired is true and it is non-empty, else a
				// non-empty InternalBodyText, else the skeleton. Example: checkRequired false with
				// BodyText set and InternalBodyText empty falls through to the skeleton.
				if (checkRequired && TriggObject.BodyText != null && TriggObject.BodyText.Length > 0)
				{
					m_triggBodyTextSpec.Value = TriggObject.BodyText;
				}
				else if ((TriggObject.InternalBodyText != null) && (TriggObject.InternalBodyText.Length > 0))
				{
							   
					m_triggBodyTextSpec.Value = TriggObject.InternalBodyText; 
				}
				else
				{
					InitNullBodyCreateStatment();
					// DDL or event triggers get the DDL example text; DML and any other TriggerOn
					// value keep the DML text. The inherited return clause is then set to "NULL;".
					switch(TriggObject.TriggerOn )
					{
						case TriggerBasedOn.DDLOrEvent :
							 ((StringTemps)m_procedureComments).Value = DDLTriggerBlockComments.ToString();
							break;
				     	case TriggerBasedOn.DML :
						default : 
						     ((StringTemps)m_procedureComments).Value = TriggerBlockComments.ToString();
							break;

					}
					

					((StringTemps)m_returnClauseStmt).Value = "NULL;";
					// The body slot takes the whole skeleton array, so it nests inside slot 14 of
					// the template.
					m_triggBodyTextSpec.ValuseAsArray = m_nullBodyStatementSpec;

				}

				// Nests the filled trigger template in the inherited spec-and-body slot, which the
				// final join renders.
				m_plsqlObjectSpecAndBodyClause.ValuseAsArray = m_createStatementSpec;
			}
			else
			{
				m_plsqlObjectSpecAndBodyClause.Value = TriggObject.SourceText;
			}

			// Filled after both branches. Example: WhenClause "new.SAL > 0" makes slot 12
			// "\r\n\tWHEN (new.SAL > 0)".
			if (TriggObject.WhenClause.Length > 0)
			{
				m_triggWhenConditionClauseSpec.Value =  NEW_LINE_TAB +"WHEN (" + TriggObject.WhenClause + ")";  
			}
			
			return (StringTemps.GetStringStmtFromArray(m_plsqlObjectCreateStatement));
		}
		
		/// <summary>
		/// Returns a one-element list holding the DROP statement that ConstructDropSQL builds for
		/// the Trigger object type.
		/// </summary>
		internal override ArrayList GetDropSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName)
		{
			ArrayList stmts = new ArrayList();
			stmts.Add(
				ConstructDropSQL(SchemaObjectType.Trigger, checkRequired, obj, appendSchemaName, false)
				);
			return stmts;
		}
		
		/// <summary>
		/// Yields at most one statement, and only when the trigger is Modified, its database
		/// attributes are loaded, and its enabled flag differs from the database's. Example:
		/// database true and current false gives ALTER TRIGGER &lt;name&gt; DISABLE; any other
		/// change returns an empty list.
		/// </summary>
		internal override ArrayList GetAlterSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName)
		{
			InitAlterStatment();

			ArrayList stmts = new ArrayList();
			TriggerBase triggObject = (TriggerBase)obj;

			if (triggObject.m_internalState == InternalObjectState.Modified && 
				triggObject.m_dbAttributes != null && 
				triggObject.m_currAttributes.m_isEnabled != triggObject.m_dbAttributes.m_isEnabled)
				
			{
				m_triggNameClauseSpec.Value = Utils.GetQualifiedName(triggObject.m_conn, 
					                                       triggObject.InternalOwnerSchemaName,
					                                       triggObject.InternalName,
					                                       checkRequired, 
					                                       appendSchemaName);

				if (triggObject.m_currAttributes.m_isEnabled)
				{
					m_alterActionClauseSpec.Value = "ENABLE";
				}
				else
				{
					m_alterActionClauseSpec.Value = "DISABLE";
				}
				stmts.Add(StringTemps.GetStringStmtFromArray(m_alterTriggerStatementSpec));
			}

			return stmts;
		}
	}
}
