using System;
using System.Data;
using System.Collections;

using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// This class contains the connection to the database.
    /// It also serves as a container for all other objects
    /// </summary>
    public partial class Connection : OmoObject
    {
        public static string GENERIC 						= "GenericGroup";
        public static string PACKAGE_TYPE_BODY 				= "PTBodyGroup";

		/// <summary>
		/// This function add a method result datatable row
		/// </summary>
		/// <param name="dtbl">DataTable contains method results</param>
		/// <param name="param">The Parameter for the specified method</param>
		/// <param name="objMeth">ObjectMethod</param>
		/// <param name="refresh">bool value indicates if the object NeedsRefresh property</param>
        private void FillobjectMethodResultDtbl(DataTable dtbl, Parameter param, ObjectMethod objMeth, bool refresh)
        {

            // Create a new row	
            DataRow row = dtbl.NewRow();
            // The row joins the table before its fields are set, so every later assignment goes
            // through the table's column-change handling. If an assignment throws, the row stays
            // in the table half filled.
            dtbl.Rows.Add(row);

            // Populate all the fields for this row.	
            row["IsRefreshedFromDB"]    = refresh;
            row["OWNER"]                = objMeth.OwnerSchemaName;
            row["TYPE_NAME"]            = objMeth.Parent.Name;
            row["METHOD_NAME"]          = objMeth.Name;
            row["METHOD_NO"]            = objMeth.MethodNumber;

            // Only REF results are flagged in RESULT_TYPE_MOD. Every other type leaves the
            // modifier null.
            if (param.DataType.PLSQLType == PLSQLType.REF)
                row["RESULT_TYPE_MOD"]  = "REF";
            else
                row["RESULT_TYPE_MOD"]  = System.DBNull.Value;

            // get result type and owner using the same logic as in getter.
            if ((param.DataType.PLSQLType == PLSQLType.REF) ||
                (param.DataType.PLSQLType == PLSQLType.USERDEFINEDTYPE)) 
            {
                // A REF result also fills the owner and name of the referenced type, so a REF row
                // carries both the REF modifier and a type name.
                row["RESULT_TYPE_OWNER"]    = param.DataType.TypeSchema;
                row["RESULT_TYPE_NAME"]     = param.DataType.UserDefinedType;
            }
            else
            {
                // Built-in types have no owning schema. Their name is the PL/SQL type text
                // returned by Utils.GetPLSQLType.
                row["RESULT_TYPE_OWNER"]    = System.DBNull.Value;
                row["RESULT_TYPE_NAME"]     = Utils.GetPLSQLType(param.DataType.PLSQLType);
            }				


            // Null and empty character sets are both stored as DBNull, so this column never holds
            // an empty string.
            if (string.IsNullOrEmpty(param.DataType.CharacterSet))
                row["CHARACTER_SET_NAME"]   = System.DBNull.Value;
            else
                row["CHARACTER_SET_NAME"]   = param.DataType.CharacterSet;

            // Size, precision and scale are copied for every type, including types where they
            // carry no meaning.
            row["RESULT_LENGTH"]        = param.DataType.Size;
            row["RESULT_PRECISION"]     = param.DataType.Precision;
            row["RESULT_SCALE"]         = param.DataType.Scale;

            // TYPE_KIND is set only for user-defined types. A REF result fills the result type
            // owner and name but leaves TYPE_KIND null.
            if (param.DataType.PLSQLType == PLSQLType.USERDEFINEDTYPE)
                row["TYPE_KIND"]        = PLSQLType.USERDEFINEDTYPE.ToString();
            else
                row["TYPE_KIND"]        = System.DBNull.Value;

        }//End Of FillobjectMethodResultDtbl


		/// <summary>
		/// This function get the direction string for sql generation purpose
		/// </summary>
		/// <param name="paramDir"></param>
        private string GetParamDirInString(ParameterDirection paramDir)
        {
            // Maps an ADO.NET direction to its PL/SQL keyword. ReturnValue shares "OUT" with
            // Output. Any value not listed gives an empty string, not an exception.
            switch (paramDir)
            {
                case ParameterDirection.Input:
                    return "IN";

                case ParameterDirection.InputOutput:
                    return "IN/OUT";

                case ParameterDirection.Output:
                case ParameterDirection.ReturnValue:
                    return "OUT";

                default:
                    return string.Empty;
            }
        }


        /// <summary>
        /// This function adds a new row to the DataTable for a given DMLTrigger object.
        /// </summary>
        /// <param name="dtbl">DataTable contains triggers</param>
        /// <param name="trig">The DMLTrigger for which to generate a new row</param>
        /// <param name="refresh">Whether this is adding rows in refresh mode></param>
        private void FillDMLTriggerDtbl(DataTable dtbl, DMLTrigger trig, bool refresh)
        {
            // Create a new row	
            DataRow row = dtbl.NewRow();
            dtbl.Rows.Add(row);

            // Populate all the fields for this row.	
            row["IsRefreshedFromDB"]        = refresh;
            row["OWNER"]                    = trig.OwnerSchemaName;
            row["TRIGGER_NAME"]             = trig.Name;

            // The event list is stored without its column list. The base table is named by the
            // separate TABLE_OWNER and TABLE_NAME columns.
            string strEventListWithoutColumns = trig.GetEventListWithoutColumns();
            row["TRIGGERING_EVENT"]         = strEventListWithoutColumns;
            row["BASE_OBJECT_TYPE"]         = trig.BaseObjectType.ToString();
            row["TABLE_OWNER"]              = trig.Parent.OwnerSchemaName;
            row["TABLE_NAME"]               = trig.Parent.Name;
            // STATUS is stored as text, while PLSQL_DEBUG below is stored as a boolean.
            row["STATUS"]                   = trig.IsEnabled ? "ENABLED" : "DISABLED";
            if (trig.IsCompiledWithDebug)
                row["PLSQL_DEBUG"] = true;
            else
                row["PLSQL_DEBUG"] = false;
        }//End Of FillDMLTriggerDtbl


		/// <summary>
		/// This function adds a new row to the DataTable for a given user object.
		/// </summary>
		/// <param name="dtbl">DataTable contains user</param>
		/// <param name="usr">The user for which to generate a new row</param>
		/// <param name="refresh">Whether this is adding rows in refresh mode></param>
		internal void FillUserDtbl(DataTable dtbl, User usr, bool refresh)
		{
            DataRow row = dtbl.NewRow();
            // The row is added empty first, so every field assigned below goes through the table's
            // column-change handling.
            dtbl.Rows.Add(row);

            row["USER_NAME"]                            = usr.Name;
            row["IsRefreshedFromDB"]                    = refresh;
            // These column names come from Connection fields rather than literals. They must match
            // the names used when the user table was built.
            row[Connection.m_Schemacreated]             = usr.Created;
            row["AUTHENTICATION_TYPE"]                  = usr.AuthenticationType;
            row["ACCOUNT_STATUS"]                       = usr.AccountStatus;
            // LOCK_DATE is written only for locked accounts. Otherwise it keeps the column's
            // default value.
            if (usr.LockAccount == LockAccount.Yes)
            {
                row["LOCK_DATE"]                        = usr.LockDate;
            }

            // EXPIRY_DATE is written only when the password is set to expire. Otherwise it keeps
            // the column's default value.
            if (usr.PasswordExpire == true)
            {
                row["EXPIRY_DATE"]                      = usr.ExpiryDate;
            }
            row["EXTERNAL_NAME"]                        = usr.ExternalName;
            row["PROFILE"]                              = usr.Profile;
            row["LOGGED_ON_USER"]                       = usr.LoggedOnUser;
            row[Connection.m_Schemadeftablespace]       = usr.DefaultTableSpace;
            row[Connection.m_Schematemptablespace]      = usr.TemporaryTableSpace;
		}// End of internal function FillUserDtbl


		/// <summary>
		/// This function adds a new row in the queue datatable for the given Queue object.
		/// </summary>
		/// <param name="dtbl">DataTable contains queue</param>
		/// <param name="queue">The queue for which the new row gets added to dtbl</param>
		/// <param name="refresh">bool value indicates if the object NeedsRefresh property</param>
        internal void FillQueueDtbl(DataTable dtbl, Queue queue, bool refresh)
        {
            // Rows.Add with an object array fills columns by position, so this order must match
            // the table's column order. A longer array than the column count throws. A shorter one
            // leaves the trailing columns at their defaults. "G" writes the enum member name.
            dtbl.Rows.Add(new object[] {    queue.OwnerSchemaName,
                                            queue.Name, 
                                            refresh,
                                            queue.QueueType.ToString("G"),
                                            queue.QueueTableName,
                                            queue.MaxRetries,
                                            queue.RetentionTime,
                                            queue.RetryDelay,
                                            queue.EnqueueEnabled,
                                            queue.DequeueEnabled,
                                            queue.Comment
                                            }
                        );

        }// End of internal function FillQueueDtbl


		/// <summary>
		/// This function adds a new row in the queue table datatable for the given QueueTable object.
		/// </summary>
		/// <param name="dtbl">DataTable contains queue tables</param>
		/// <param name="queueTable">The queue table for which the new row gets added to dtbl</param>
		/// <param name="refresh">bool value indicates if the object NeedsRefresh property</param>
        internal void FillQueueTableDtbl(DataTable dtbl, QueueTable queueTable, bool refresh)
        {

            // The values are placed by position, so the trailing column comments must follow the
            // table's column order exactly.
            dtbl.Rows.Add(new object[] {    queueTable.OwnerSchemaName,             //OWNER
                                            queueTable.Name,                        //QUEUE_TABLE_NAME
                                            refresh,                                //IsRefreshedFromDB
                                            queueTable.TableSpaceName,              //TABLE_SPACE
                                            queueTable.PayloadType.ToString("G"),   //PAYLOAD_TYPE
                                            queueTable.PayloadUDTType,              //OBJECT_TYPE
                                            queueTable.MessageGrouping.ToString(),  //MESSAGE_GROUPING   
                                            queueTable.SortList.ToString(),         //SORT_LIST
                                            queueTable.IsMultiConsumer,             //MULTIPLE_CONSUMERS
                                            queueTable.Compatible.ToString("G"),    //COMPATIBLE
                                            queueTable.IsSecure,                    //SECURE
                                            queueTable.PrimaryDBInstanceID,         //PRIMARY_INSTANCE
                                            queueTable.SecondaryDBInstanceID,       //SECONDARY_INSTANCE
                                            queueTable.Comment                      //QUEUE_TABLE_COMMENT
                                            }
                        );
        
        }//End Of FillQueueTableDtbl


		/// <summary>
		/// This function adds a new row in the propagation datatable for the given Propagation object.
		/// </summary>
		/// <param name="dtbl">DataTable contains propagations</param>
		/// <param name="propg">The propagation for which the new row gets added to dtbl</param>
		/// <param name="refresh">bool value indicates if the object NeedsRefresh property</param>
        internal void FillPropagationDtbl(DataTable dtbl, Propagation propg, bool refresh)
        {
            // Positional row: the queue comes from Parent, so the propagation must already be
            // attached to a queue.
            dtbl.Rows.Add(new object[] {    propg.OwnerSchemaName,      //Owner
                                            propg.Name,                 //Name
                                            refresh,                    //IsRefreshedFromDB
                                            propg.Parent.Name,          //QueueName
                                            propg.DestinationQueue,     //DestinationName
                                            propg.DestinationDB,        //DBLink
                                            propg.StartTime,            //StartTime
                                            propg.Duration,             //Duration
                                            propg.NextTime,             //NextTime
                                            propg.Latency,              //Latency
                                            propg.IsEnabled             //IsEnabled
                                            }
                        );

        }// End of internal function FillPropagationDtbl

		/// <summary>
		/// This function adds a new row in the subscriber datatable for the given Subscriber object.
		/// </summary>
		/// <param name="dtbl">DataTable contains subscribers</param>
		/// <param name="subscr">The subscriber for which the new row gets added to dtbl</param>
		/// <param name="refresh">bool value indicates if the object NeedsRefresh property</param>
        internal void FillSubscriberDtbl(DataTable dtbl, Subscriber subscr, bool refresh)
        {
            // Positional row: the queue name comes from Parent, so the subscriber must already be
            // attached to a queue.
            dtbl.Rows.Add(new object[] {    subscr.OwnerSchemaName,     //Owner
                                            subscr.Name,                //Name
                                            refresh,                    //IsRefreshedFromDB
                                            subscr.ConsumerName,        //ConsumerName
                                            subscr.Parent.Name,         //QueueName
                                            subscr.Addrress,            //Address
                                            subscr.Protocol,            //Protocol
                                            subscr.DeliveryMode,        //DeliveryMode
                                            subscr.Transformation       //Transformation
                                            }
                        );

        }// End of FillSubscriberDtbl


		/// <summary>
		/// This function adds a new row into the tasks datatable.
		/// </summary>
		/// <param name="dtbl">DataTable contains advisor tasks</param>
		/// <param name="task">The task for which the new row will be generated</param>
		/// <param name="refresh">bool value indicates if the object NeedsRefresh property</param>
        internal void FillAdvisorTaskDtbl(DataTable dtbl, AdvisorTask task, bool refresh)
        {
            // Positional row: the owner comes first and IsRefreshedFromDB third, matching the
            // other task tables.
            dtbl.Rows.Add(new object[] { task.OwnerSchemaName,      
                                         task.Name,                 //TASK_NAME
                                         refresh,
                                         task.TaskId,               //TASK_ID
                                         task.CreateDateTime,       //CREATED
                                         task.ModifyDateTime,       //LAST_MODIFIED
                                         task.Status,               //STATUS
                                         task.ReadOnly,             //READ_ONLY
                                        }
                        );

        }//End of internal function FillAdvisorTaskDtbl


		/// <summary>
		/// This function adds a new row into the task executions datatable.
		/// </summary>
		/// <param name="dtbl">DataTable contains advisor task executions</param>
		/// <param name="taskExec">The taskExecution for which the new row will be generated</param>
		/// <param name="refresh">bool value indicates if the object NeedsRefresh property</param>
        internal void FillAdvisorTaskExecDtbl(DataTable dtbl, AdvisorTaskExecution taskExec, bool refresh)
        {
            // Same leading order as the task table: owner, name, then IsRefreshedFromDB.
            dtbl.Rows.Add(new object[] { taskExec.OwnerSchemaName,      
                                         taskExec.Name,
                                         refresh,
                                         taskExec.TaskName,             //TASK_NAME
                                         taskExec.TaskId,               //TASK_ID
                                         taskExec.ExecutionId,          //EXECUTION_ID
                                         taskExec.ModifyDateTime,       //LAST_MODIFIED
                                         taskExec.Status,               //STATUS
                                        }
                        );

        }//End of internal function FillAdvisorTaskExecDtbl


		/// <summary>
		/// This function adds a new row into the snapshot datatable.
		/// </summary>
		/// <param name="dtbl">DataTable contains snapshots</param>
		/// <param name="snapshot">The snapshot for which the new row will be generated</param>
		/// <param name="refresh">bool value indicates if the object NeedsRefresh property</param>
        internal void FillAWRSnapDtbl(DataTable dtbl, AWRSnapshot snapshot, bool refresh)
        {
            int iMillisecondsDiff;

            // normalize the beginTime and endTime to behave like "DateTime.ToString()" in query designer or code
            DateTime beginTime = snapshot.BeginTime;
            // Rounds to the nearest whole second, with half a second rounding up. For example,
            // 10:15:30.499 becomes 10:15:30 and 10:15:30.500 becomes 10:15:31.
            iMillisecondsDiff = beginTime.Millisecond;
            iMillisecondsDiff = iMillisecondsDiff >= 500 ? (1000 - iMillisecondsDiff) : (-iMillisecondsDiff);
            beginTime = beginTime.AddMilliseconds(iMillisecondsDiff);

            DateTime endTime = snapshot.EndTime;
            // Same rounding as the begin time. A snapshot not in the database reports
            // DateTime.MinValue, whose millisecond part is 0, so it is left unchanged.
            iMillisecondsDiff = endTime.Millisecond;
            iMillisecondsDiff = iMillisecondsDiff >= 500 ? (1000 - iMillisecondsDiff) : (-iMillisecondsDiff);
            endTime = endTime.AddMilliseconds(iMillisecondsDiff);
                    
            // Unlike the other snapshot-independent tables, this table has no owner column, so the
            // name comes first.
            dtbl.Rows.Add(new object[] { 
                                         snapshot.Name,                     // name
                                         refresh,                  
                                         snapshot.SnapshotId,               // SNAP_ID
                                         snapshot.DatabaseId,               // DBID
                                         snapshot.DatabaseInstance,         // INSTANCE_NUMBER
                                         beginTime,                         // BEGIN_INTERVAL_TIME
                                         endTime,                           // END_INTERVAL_TIME
                                         snapshot.Level.ToString()          // SNAP_LEVEL
                                        }
                        );
        }//End of internal function FillAWRSnapDtbl
    }
}
