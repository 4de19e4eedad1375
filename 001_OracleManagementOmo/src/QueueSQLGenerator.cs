/*
 * Builds PL/SQL blocks that call DBMS_AQADM to create, alter, drop, start and stop a queue.
 * InitStatement resets this instance's StringBuilder and list and writes in the procedure name.
 * Each method then adds named arguments read from the Queue, and the joined list replaces the
 * parameter placeholder. When checkRequired is set, every method first rejects a missing queue
 * name, and creation also rejects a missing queue table. Builder state persists between calls, so
 * each statement must be read before the next InitStatement.
 */
namespace Oracle.Management.Omo
{
	using System;
	using System.Text;
	using System.Collections;

	/// <summary>
	/// Generates the DBMS_AQADM statements for queues.
	/// </summary>
	internal class QueueSQLGenerator : OmoSQLGenerator
	{
		#region SQL commands

		private const string CREATE = "CREATE_QUEUE";
		private const string ALTER = "ALTER_QUEUE";
		private const string DROP = "DROP_QUEUE";
		private const string START = "START_QUEUE";
		private const string STOP = "STOP_QUEUE";
		/// <summary>
		/// Written unquoted as the retention_time value when RetentionTime is positive infinity, so
		/// the package constant is used in place of a number.
		/// </summary>
		private const string INFINITE = "DBMS_AQADM.INFINITE";

		private const string QUEUE_NAME_PRM = "queue_name => '{0}'";
		private const string QUEUE_TABLE_PRM = "queue_table => '{0}'";
		private const string QUEUE_TYPE_PRM = "queue_type => {0}";
		private const string MAX_RETRIES_PRM = "max_retries => {0}";
		private const string RETRY_DELAY_PRM = "retry_delay => {0}";
		private const string RETENTION_TIME_PRM = "retention_time => {0}";
		private const string COMMENT_PRM = "comment => '{0}'";
		/// <summary>
		/// enqueue, dequeue and wait take PL/SQL booleans, so TRUE or FALSE is written without
		/// quotes.
		/// </summary>
		private const string ENQUEUE_PRM = "enqueue => {0}";
		private const string DEQUEUE_PRM = "dequeue => {0}";
		private const string WAIT_PRM = "wait => {0}";

		private const string QUEUECMD = "BEGIN\n"+
			"\tDBMS_AQADM.<OPERATION>(\n"+
			"<PARAMSLIST>\n"+
			"\t);\n"+
			"END;";
		
		private const string OPERATION = "<OPERATION>";
 		private const string	PARAMSLIST = "<PARAMSLIST>";
		#endregion

		// StringBuilder to hold the Dynamic SQL
		private StringBuilder expression = new StringBuilder(string.Empty,300);

		// ArrayList to hold the various fragments of the command.
		private ArrayList paramList = new ArrayList(7);

		internal QueueSQLGenerator()
		{}

		internal void InitStatement(string operation)
		{
			expression.Length = 0;
			expression.Append(QUEUECMD);
			expression.Replace(OPERATION,operation);
			paramList.Clear();
		}

		/// <summary>
		/// The name check runs before the statement is reset. The queue-table check comes after the
		/// name argument, but it still throws before any SQL is returned.
		/// </summary>
		internal string GetCreateSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName)
		{
			//check for required parameters.
			if (checkRequired)
			{
				// Queue Name is required.
				Utils.CheckStringParam("Name", obj.InternalName);
			}

			InitStatement(CREATE);
			Queue queue = obj as Queue;

			paramList.Add(string.Format(QUEUE_NAME_PRM,
				Utils.GetQualifiedName(obj.m_conn, Utils.EscapeSpecialStringLiteralCharacters(obj.InternalOwnerSchemaName),
				Utils.EscapeSpecialStringLiteralCharacters(obj.InternalName), checkRequired, appendSchemaName)));

			// Queue Table Name is required.
			if (checkRequired)
			{
				if ((queue.QueueTableName == null) || (queue.QueueTableName.Length == 0))
				{
					throw new InvalidOperationException();
				}
			}
			
			// The queue table is qualified with the queue's own owner schema, and its name is
			// escaped first and then passed through AddQuotes.
			paramList.Add(string.Format(QUEUE_TABLE_PRM,
				Utils.GetQualifiedName(queue.m_conn, Utils.EscapeSpecialStringLiteralCharacters(queue.InternalOwnerSchemaName),
				Utils.AddQuotes(Utils.EscapeSpecialStringLiteralCharacters(queue.QueueTableName)), checkRequired, appendSchemaName)));

			// Queue type, max retries, retry delay and retention are sent only when they differ
			// from their unset markers (QType.Default or -1), so DBMS_AQADM defaults stay in force
			// for the rest.
			if (queue.QueueType != QType.Default)
			{
				paramList.Add(string.Format(QUEUE_TYPE_PRM,Utils.GetQType(queue.QueueType)));
			}
			if (queue.MaxRetries != -1)
			{
				paramList.Add(string.Format(MAX_RETRIES_PRM,queue.MaxRetries.ToString()));
			}
			if (queue.RetryDelay != -1)
			{
				paramList.Add(string.Format(RETRY_DELAY_PRM,queue.RetryDelay.ToString()));
			}
			if (queue.RetentionTime != -1)
			{
				// Example: an infinite RetentionTime yields retention_time => DBMS_AQADM.INFINITE,
				// while 3600 yields retention_time => 3600.
				if (queue.RetentionTime == double.PositiveInfinity)
				{
					paramList.Add(string.Format(RETENTION_TIME_PRM,INFINITE));
				}
				else
				{
					paramList.Add(string.Format(RETENTION_TIME_PRM,queue.RetentionTime.ToString()));
				}
			}
			if (queue.Comment != null)
			{
				paramList.Add(string.Format(COMMENT_PRM,Utils.EscapeSpecialStringLiteralCharacters(queue.Comment.ToString())));
			}
			return expression.Replace(PARAMSLIST,GetParameters(paramList)).ToString();
		}

		/// <summary>
		/// Sends only the attributes whose current value differs from the saved copy in
		/// m_dbAttributes, and only when the queue is Modified and that copy exists. Queue type and
		/// queue table are never part of this call.
		/// </summary>
		internal string GetAlterSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName)
		{
			//check for required parameters.
			if (checkRequired)
			{
				// Queue Name is required.
				Utils.CheckStringParam("Name", obj.InternalName);
			}

			InitStatement(ALTER);
			Queue queue = obj as Queue;

			if ((obj.m_internalState == InternalObjectState.Modified) && (queue.m_dbAttributes != null))
			{
				// Queue Name is required.
				paramList.Add(string.Format(QUEUE_NAME_PRM,
					Utils.GetQualifiedName(obj.m_conn, Utils.EscapeSpecialStringLiteralCharacters(obj.InternalOwnerSchemaName),
					Utils.EscapeSpecialStringLiteralCharacters(obj.InternalName), checkRequired, appendSchemaName)));

				if (queue.m_currAttributes.m_maxRetries != queue.m_dbAttributes.m_maxRetries)
				{
					paramList.Add(string.Format(MAX_RETRIES_PRM,queue.MaxRetries.ToString()));
				}

				if (queue.m_currAttributes.m_retentionTime != queue.m_dbAttributes.m_retentionTime)
				{
					if (queue.RetentionTime == double.PositiveInfinity)
					{
						paramList.Add(string.Format(RETENTION_TIME_PRM,INFINITE));
					}
					else
					{
						paramList.Add(string.Format(RETENTION_TIME_PRM,queue.RetentionTime.ToString()));
					}
				}
				if (queue.m_currAttributes.m_retryDelay != queue.m_dbAttributes.m_retryDelay)
				{
					paramList.Add(string.Format(RETRY_DELAY_PRM,queue.RetryDelay.ToString()));
				}
				// A comment cleared to null becomes comment => '' because string.Format writes a
				// null argument as empty text.
				if (queue.m_currAttributes.m_comments != queue.m_dbAttributes.m_comments)
				{
					paramList.Add(string.Format(COMMENT_PRM,
						queue.Comment != null ? Utils.EscapeSpecialStringLiteralCharacters(queue.Comment) : null));
				}
			}
			return expression.Replace(PARAMSLIST,GetParameters(paramList)).ToString();
		}
		/// <summary>
		/// The single name argument goes straight into the placeholder, bypassing paramList and
		/// GetParameters.
		/// </summary>
		internal string GetDropSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName)
		{
			//check for required parameters.
			if (checkRequired)
			{
				// Queue Name is required.
				Utils.CheckStringParam("Name", obj.InternalName);
			}

			InitStatement(DROP);
			string nameClause = string.Format(QUEUE_NAME_PRM,
				Utils.GetQualifiedName(obj.m_conn, Utils.EscapeSpecialStringLiteralCharacters(obj.InternalOwnerSchemaName),
				                 Utils.EscapeSpecialStringLiteralCharacters(obj.InternalName), checkRequired, appendSchemaName));
			expression.Replace(PARAMSLIST,nameClause);
			return expression.ToString();
		}
		/// <summary>
		/// Both flags are always written, so the caller states explicitly whether enqueue and
		/// dequeue are each started.
		/// </summary>
		internal string GetStartSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName,
			bool enqueue, bool dequeue)
		{
			//check for required parameters.
			if (checkRequired)
			{
				// Queue Name is required.
				Utils.CheckStringParam("Name", obj.InternalName);
			}

			InitStatement(START);

			// Queue Name is required.
			paramList.Add(string.Format(QUEUE_NAME_PRM,
				Utils.GetQualifiedName(obj.m_conn, Utils.EscapeSpecialStringLiteralCharacters(obj.InternalOwnerSchemaName),
				Utils.EscapeSpecialStringLiteralCharacters(obj.InternalName), checkRequired, appendSchemaName)));

			paramList.Add(string.Format(ENQUEUE_PRM,enqueue?"TRUE":"FALSE"));
			paramList.Add(string.Format(DEQUEUE_PRM,dequeue?"TRUE":"FALSE"));

			return expression.Replace(PARAMSLIST,GetParameters(paramList)).ToString();
		}
		/// <summary>
		/// Adds the wait flag to the two stop flags; all three are always present in the call.
		/// </summary>
		internal string GetStopSQLs(OmoObject obj, bool checkRequired, bool appendSchemaName,
			bool enqueue, bool dequeue, bool wait)
		{
			//check for required parameters.
			if (checkRequired)
			{
				// Queue Name is required.
				Utils.CheckStringParam("Name", obj.InternalName);
			}

			InitStatement(STOP);

			// Queue Name is required.
			paramList.Add(string.Format(QUEUE_NAME_PRM,
				Utils.GetQualifiedName(obj.m_conn, Utils.EscapeSpecialStringLiteralCharacters(obj.InternalOwnerSchemaName),
				Utils.EscapeSpecialStringLiteralCharacters(obj.InternalName), checkRequired, appendSchemaName)));

			paramList.Add(string.Format(ENQUEUE_PRM,enqueue?"TRUE":"FALSE"));
			paramList.Add(string.Format(DEQUEUE_PRM,dequeue?"TRUE":"FALSE"));
			paramList.Add(string.Format(WAIT_PRM,wait?"TRUE":"FALSE"));
			return expression.Replace(PARAMSLIST,GetParameters(paramList)).ToString();
		}
	}
}
