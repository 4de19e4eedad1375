/*
 * Builds the anonymous PL/SQL blocks that create, alter, drop and purge an Oracle Advanced Queuing
 * queue table through DBMS_AQADM. Each Get method resets the shared expression builder and
 * paramList and fills in the procedure name. It then adds one named argument per setting taken
 * from a QueueTable and replaces the <PARAMSLIST> marker with GetParameters' rendering of the
 * list. Those two buffers are instance fields reused by every call, so one instance must not build
 * two statements at once.
 */
using System;
using System.Text;
using System.Collections;

namespace Oracle.Management.Omo
{
	internal class QueueTableSQLGenerator : OmoSQLGenerator 
	{
		#region constants
		
		private const string CREATE = "CREATE_QUEUE_TABLE";
		
		private const string ALTER = "ALTER_QUEUE_TABLE";

		private const string DROP	= "DROP_QUEUE_TABLE";

		/// <summary>
		/// In templates whose {0} sits inside single quotes, the value becomes a string literal, so
		/// caller-supplied names and text are first run through
		/// EscapeSpecialStringLiteralCharacters. The unquoted templates take PL/SQL literals such
		/// as TRUE, FALSE or a number.
		/// </summary>
		private const string QUEUE_TABLE_PRM = "queue_table => '{0}'";

		private const string QUEUE_PAYLOAD_TYPE_PRM = "queue_payload_type => '{0}'";

		private const string STORAGE_CLAUSE_PRM = "storage_clause => '{0}'";

		private const string SORT_LIST_PRM = "sort_list => '{0}'";

		private const string MULTIPLE_CONSUMER_PRM = "multiple_consumers => {0}";

		private const string MESSAGE_GROUPING_PRM = "message_grouping => {0}";

		private const string COMMENT_PRM = "comment => '{0}'";

		private const string PRIMARY_INSTANCE_PRM = "primary_instance => {0}";

		private const string SECONDARY_INSTANCE_PRM = "secondary_instance => {0}";

		private const string COMPATIBLE_PRM = "compatible => '{0}'";

		private const string SECURE_PRM = "secure => {0}";

		private const string FORCE_PRM = "force => {0}";

		private const string PURGE_CONDITION_PRM = "purge_condition => '{0}'";
		
		/// <summary>
		/// Refers to the PO variable declared in QUEUETABLEPURGECMD, so it only makes sense inside
		/// that template.
		/// </summary>
		private const string PURGE_OPTION_PRM = "purge_options => PO";

		/// <summary>
		/// Passed through String.Format with the block flag as {0}, so PO.BLOCK is set to TRUE or
		/// FALSE before the parameter list is inserted.
		/// </summary>
		private const string QUEUETABLEPURGECMD = "DECLARE\n\tPO DBMS_AQADM.AQ$_PURGE_OPTIONS_T;\nBEGIN\n\tPO.BLOCK := {0};\n\tDBMS_AQADM.PURGE_QUEUE_TABLE(\n<PARAMSLIST>\n\t);\nEND;";
		
		/// <summary>
		/// Example: InitStatement(DROP) turns this into a block calling
		/// DBMS_AQADM.DROP_QUEUE_TABLE, whose &lt;PARAMSLIST&gt; marker is replaced later.
		/// </summary>
		private const string QUEUETABLECMD ="BEGIN\n\tDBMS_AQADM.<OPERATION>(\n<PARAMSLIST>\n\t);\nEND;";
		
		private const string OPERATION = "<OPERATION>";
		
		private const string PARAMSLIST = "<PARAMSLIST>";
		#endregion end of constants

		#region Private Data
		private StringBuilder expression = new StringBuilder(string.Empty,300);
		
		private ArrayList paramList = new ArrayList(7);			
		#endregion

		#region internal methods

		internal QueueTableSQLGenerator():base()
		{
		}

		/// <summary>
		/// Must run before any argument is added. It reloads the template and clears paramList,
		/// discarding the previous statement.
		/// </summary>
		internal void InitStatement(string operation)
		{
			expression.Length = 0;
			expression.Append(QUEUETABLECMD);
			
			expression.Replace(OPERATION,operation);
			
			paramList.Clear();
		}

		internal string GetCreateSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName, bool multiConsumer, bool secure)
		{
			if(checkRequired)
			{
				Utils.CheckStringParam("Name",obj.InternalName);
			}
			
			QueueTable qTable = obj as QueueTable;

			InitStatement(CREATE);
			
			// queue_table always comes first, built by GetQualifiedName from the escaped owner and
			// name.
			paramList.Add(String.Format(QUEUE_TABLE_PRM,Utils.GetQualifiedName(obj.m_conn,
				Utils.EscapeSpecialStringLiteralCharacters(obj.InternalOwnerSchemaName),
				Utils.EscapeSpecialStringLiteralCharacters(obj.InternalName),
				checkRequired,
				appendSchemaName)));
			
			// RAW and XML map to fixed type names. UDT requires PayloadUDTType and throws
			// InvalidOperationException when it is null or empty; any other payload value adds no
			// queue_payload_type argument.
			switch(qTable.PayloadType)
			{
				case QueuePayloadType.RAW:
				paramList.Add(String.Format(QUEUE_PAYLOAD_TYPE_PRM,"RAW"));
				break;
				
				case QueuePayloadType.XML:
				paramList.Add(String.Format(QUEUE_PAYLOAD_TYPE_PRM,"SYS.XMLType"));
				break;

				case QueuePayloadType.UDT:
				if(qTable.PayloadUDTType == null || qTable.PayloadUDTType.Length == 0)
				{
					throw new InvalidOperationException();
				}

				paramList.Add(String.Format(QUEUE_PAYLOAD_TYPE_PRM,
					Utils.EscapeSpecialStringLiteralCharacters(qTable.PayloadUDTType)));
				break;
			}
			
			StringBuilder sb = new StringBuilder(300);

			// TABLESPACE is written only when a name is set and it differs, by exact string
			// comparison, from the connection's default tablespace. Example: USERS against a
			// default of SYSTEM adds TABLESPACE "USERS" followed by a space, double-quoted inside
			// the single-quoted storage_clause.
			if(qTable.TableSpaceName != null && 
				qTable.TableSpaceName.Length != 0 &&
				!qTable.TableSpaceName.Equals(qTable.m_conn.GetDefaultTableSpace(false)))
			{
				sb.Append("TABLESPACE").Append(" ").
					Append("\"").Append(qTable.TableSpaceName).
					Append("\"").Append(" ");
			}

			// Storage parameters come from the shared storage clause generator only for a table
			// already in the database or one whose storage clause was set. Only the first
			// generated string is used.
			if(qTable.State == ObjectState.InDatabase || qTable.m_isStorageClauseSet)
			{
				ArrayList storageClause = 
					QueueTable.m_storageClauseSqlGenerator.GetCreateSQLs(
					qTable,true,true,IndexOrganizedTableType.None);
				
				if(storageClause.Count != 0)
					sb.Append(storageClause[0] as string);
			}

			// storage_clause is left out entirely when neither tablespace nor storage text was
			// produced.
			if(sb.Length > 0)
			{
				paramList.Add(String.Format(
					STORAGE_CLAUSE_PRM,sb.ToString()));
			}


			// Sort list, message grouping, compatibility and the two instance ids are sent only
			// when they differ from Default or -1; otherwise the argument is omitted.
			if(qTable.SortList != QTSortList.Default)
			{
				paramList.Add(String.Format(
					SORT_LIST_PRM,Utils.GetQTSortList(qTable.SortList)));
			}

			if(qTable.MessageGrouping != QTMessageGrouping.Default)
			{
				paramList.Add(String.Format(
					MESSAGE_GROUPING_PRM,Utils.GetQTMsgGroup(qTable.MessageGrouping)));
			}

			if(qTable.m_compatible != QTCompatible.Default)
			{
				paramList.Add(String.Format(
					COMPATIBLE_PRM,Utils.GetQTCompatible(qTable.Compatible)));
			}

			if(qTable.m_currAttributes.m_primaryInstance != -1)
			{
				paramList.Add(String.Format(
					PRIMARY_INSTANCE_PRM,qTable.PrimaryDBInstanceID.ToString()));
			}

			if(qTable.m_currAttributes.m_secondaryInstance != -1)
			{
				paramList.Add(String.Format(
					SECONDARY_INSTANCE_PRM,qTable.SecondaryDBInstanceID.ToString()));
			}

			// A comment is sent whenever the field is non-null, so an empty string still produces
			// comment => ''.
			if(qTable.m_currAttributes.m_comments != null)
			{
				paramList.Add(String.Format(
					COMMENT_PRM,Utils.EscapeSpecialStringLiteralCharacters(qTable.Comment)));
			}
				
			// multiple_consumers and secure are always written, taken from the caller's flags
			// rather than from the QueueTable.
			paramList.Add(String.Format(MULTIPLE_CONSUMER_PRM,
				multiConsumer ? "TRUE" : "FALSE"));
			
			paramList.Add(String.Format(SECURE_PRM,
				secure ? "TRUE" : "FALSE"));
				
			return expression.Replace(PARAMSLIST,GetParameters(paramList)).ToString();
		}
		internal string GetAlterSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName)
		{
			if(checkRequired)
			{
				Utils.CheckStringParam("Name",obj.InternalName);
			}
			
			InitStatement(ALTER);

			QueueTable qTable = obj as QueueTable;

			// Arguments are added only for a Modified table that has database attributes to
			// compare against. Each instance id or the comment is written only when its current
			// value differs from those attributes.
			if(obj.m_internalState == InternalObjectState.Modified &&
				qTable.m_dbAttributes != null)
			{
				paramList.Add(String.Format(QUEUE_TABLE_PRM,Utils.GetQualifiedName(obj.m_conn,
					Utils.EscapeSpecialStringLiteralCharacters(obj.InternalOwnerSchemaName),
					Utils.EscapeSpecialStringLiteralCharacters(obj.InternalName),
					checkRequired,
					appendSchemaName)));

				if(qTable.m_currAttributes.m_primaryInstance != qTable.m_dbAttributes.m_primaryInstance)
				{
					paramList.Add(String.Format(
						PRIMARY_INSTANCE_PRM,qTable.PrimaryDBInstanceID.ToString()));
				}
                
				if(qTable.m_currAttributes.m_secondaryInstance != qTable.m_dbAttributes.m_secondaryInstance)
				{
					paramList.Add(String.Format(
						SECONDARY_INSTANCE_PRM,qTable.SecondaryDBInstanceID.ToString()));
				}

				if(qTable.m_currAttributes.m_comments != qTable.m_dbAttributes.m_comments)
				{
					paramList.Add(String.Format(
						COMMENT_PRM,Utils.EscapeSpecialStringLiteralCharacters(qTable.Comment.ToString())));
				}
			}

			return expression.Replace(PARAMSLIST,GetParameters(paramList)).ToString();
		}

		internal string GetDropSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName, bool force)
		{
			if(checkRequired)
			{
				Utils.CheckStringParam("Name",obj.InternalName);
			}
			
			InitStatement(DROP);
			
			paramList.Add(String.Format(QUEUE_TABLE_PRM,Utils.GetQualifiedName(obj.m_conn,
				Utils.EscapeSpecialStringLiteralCharacters(obj.InternalOwnerSchemaName),
				Utils.EscapeSpecialStringLiteralCharacters(obj.InternalName),
				checkRequired,
				appendSchemaName)));
			
			// force is always written, as TRUE or FALSE.
			paramList.Add(String.Format(FORCE_PRM,force ? "TRUE" : "FALSE"));
			
			return expression.Replace(PARAMSLIST,GetParameters(paramList)).ToString();
		}

		internal string GetPurgeSQLs(OmoObject obj, bool checkRequired, 
			bool appendSchemaName, string purgeCondition, bool block)
		{
			if(checkRequired)
			{
				Utils.CheckStringParam("Name",obj.InternalName);
			}
			
			// InitStatement is not used here because purging has its own template; both buffers
			// are reset by hand instead.
			expression.Length = 0;
			expression.Append(String.Format(QUEUETABLEPURGECMD,block ? "TRUE" : "FALSE"));
			
			paramList.Clear();
			paramList.Add(String.Format(QUEUE_TABLE_PRM,Utils.GetQualifiedName(obj.m_conn,
				Utils.EscapeSpecialStringLiteralCharacters(obj.InternalOwnerSchemaName),
				Utils.EscapeSpecialStringLiteralCharacters(obj.InternalName),
				checkRequired,
				appendSchemaName)));
			
			// A null purge condition becomes an empty literal, purge_condition => ''.
			if(purgeCondition == null)
			{
				paramList.Add(
					String.Format(PURGE_CONDITION_PRM,string.Empty));
			}
			else
			{
				paramList.Add(
					String.Format(PURGE_CONDITION_PRM,
					Utils.EscapeSpecialStringLiteralCharacters(purgeCondition)));
			}

			paramList.Add(PURGE_OPTION_PRM);

			return expression.Replace(PARAMSLIST,GetParameters(paramList)).ToString();
		}

		#endregion
	}
}
