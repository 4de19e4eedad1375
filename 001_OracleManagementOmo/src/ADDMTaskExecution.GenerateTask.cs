/*
 * Builds an ADDM task execution for a range of snapshots and passes its variables to the server.
 * GenerateTask checks the task and its connection, creates the execution object and confirms that
 * at least one snapshot lies between the two bounds. It then picks one of four layouts of parallel
 * arrays, chosen by whether the execution is persistent and by the server version. Each layout
 * goes first to an arrange step, along with a parameter-lookup delegate and the task's parameters,
 * and then to the connection's data access layer with the execution id. In every layout the four
 * arrays must stay index-aligned.
 */
using System;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Represents an ADDM task execution including its recommendations
    /// </summary>
    public partial class ADDMTaskExecution : AdvisorTaskExecution
    {
        /// <summary>
        /// Generate ADDM execution with the specified name.
        /// </summary>
        /// <param name="taskName">
        /// Summary object for the ADDM task
        /// </param>
        /// <param name="lowSnapshot">
        /// Object representing the snapshot id and snapshot time of the low snapshot
        /// </param>
        /// <param name="highSnapshot">
        /// Object representing the snapshot id and snapshot time of the high snapshot
        /// </param>
        /// <returns>
        /// the generated execution object
        /// </returns>
        public static ADDMTaskExecution GenerateTask(AdvisorTask taskName,
                                                     ISnapshot   lowSnapshot,
                                                     ISnapshot   highSnapshot)
        {
            // Names, access options, types and values are parallel arrays: index i of each
            // describes the same variable, as the trailing index comments show. Each of the four
            // branches below assigns all four, so none is still null when
            // SetTaskExecutionVariables runs at the end.
            string[]                variableNames           = null;
            // One option per variable name. In the shown layouts only index 0 and the four tuning
            // counts of the 11g layouts are InOut; every other entry is ReadOnly.
            OracleResourceOptions[] variableResourceOptions = null;
            // Column types for the variables. The persistent layouts type EXECUTION_START and
            // EXECUTION_END as Timestamp, while the non-persistent layouts type EXECUTION START
            // and EXECUTION END as Varchar2.
            OracleDbTypeEx[]        variableTypes           = null;
            // Each branch gives only the leading values: persistent 11g 10 of 15, persistent older
            // 6 of 11, non-persistent 11g 8 of 14, non-persistent older 4 of 10. The trailing
            // names have no entry in this array.
            object[]                variableValues          = null;
            // The delegate wraps ADDMTask.GetTaskVariableParamValue. It is built once and passed
            // to whichever arrange method the persistence mode selects, together with the task's
            // ParameterArray.
            GetTaskVarParamValueDelegate getTaskVarParamDelegate = new GetTaskVarParamValueDelegate(ADDMTask.GetTaskVariableParamValue);

            // This check must come first because every later step reaches the server through
            // taskName.Connection. A null task and a task with a null connection raise the same
            // exception. The two snapshot arguments are not checked here.
            if (taskName == null || taskName.Connection == null)
            {
                // The message joins the shared-connection text and the null-or-empty parameter
                // text, naming "taskName", with the newline constant between them.
                string msg = AdvisorExceptionMessages.CannotShareConn + Constants.nl +
                             OmoResourceManager.GetMessage(OmoMessageId.Omo_ParamNullOrEmpty, "taskName");
                // Thrown with the Unknown message id. The detail is carried only in the composed
                // message text.
                throw new OmoException(OmoMessageId.Unknown, msg);
            }

            // create the task execution object
            ADDMTaskExecution taskExec = new ADDMTaskExecution(taskName, 
                                                               lowSnapshot, 
                                                               highSnapshot);

            // Asks the data access layer for the snapshots between the two bounds and converts
            // them into AWR snapshots, one new AWRSnapshot per entry, copying ids and times. The
            // converter throws ArgumentNullException if it is given a null collection.
            AWRSnapshotCollection snapCollection = AWRSnapshot.ConvertSnapCollection(
                                                                      taskName.Connection.DataAccess.GetSnapshotsBetween(lowSnapshot, highSnapshot));
            // Only the count of the converted collection decides anything here. For example,
            // bounds 120 and 125 with no stored snapshots in between give a count of 0.
            if (snapCollection.Count == 0)
            {
                // An empty range throws. The execution object created above is then dropped, and
                // no variables are sent to the server.
                throw new OmoException(OmoMessageId.Omo_InvalidSnapId);
            }

            // The persistence flag of the new execution chooses the persistent or non-persistent
            // layouts. It also chooses which server version property is compared and which arrange
            // method runs.
            if (taskExec.IsPersistent)
            {
                // The version is a double compared against the enum value cast to double. With
                // Ora11g = 110, a server at 110 or 120 takes this branch, while 102 (Ora10gR2) or
                // lower takes the else branch.
                if (taskName.Connection.PersistentServerVersion >= (double) DatabaseVersion.Ora11g)
                {
                    // Persistent 11g layout with 15 variables. Index 0 is the task name. Indexes 6
                    // to 9 hold the four tuning counts; the 10g layout below leaves them out.
                    variableNames = new string[] {   "NAME",                                   // 0
                                                       "NOT_DEFINED",                          // 1
                                                       "TASK_ID",                              // 2
                                                       "BEGIN_SNAPSHOT",                       // 3
                                                       "END_SNAPSHOT",                         // 4
                                                       "INSTANCE_NUMBER",                      // 5
                                                       "NUM_TOP_SIGNIFICANT_EVENTS",           // 6
                                                       "NUM_TOP_SQL_BY_EVENT",                 // 7
                                                       "NUM_TOP_OBJECT_BY_CONTENTION",         // 8
                                                       "NUM_TOP_OBJECT_BY_BLOCKING_WAIT",      // 9
                                                       "OWNER",                                // 10
                                                       "EXECUTION_START",                      // 11
                                                       "EXECUTION_END",                        // 12
                                                       "ERROR_NUMBER",                         // 13
                                                       "ERROR_MESSAGE",                        // 14
                    };
                    // Index 0 and indexes 6 to 9 are InOut, matching NAME and the four tuning
                    // counts. All other entries, from owner through error message, are ReadOnly.
                    variableResourceOptions = new OracleResourceOptions[] { OracleResourceOptions.InOut,       // 0
                                                                              OracleResourceOptions.ReadOnly,      // 1
                                                                              OracleResourceOptions.ReadOnly,      // 2
                                                                              OracleResourceOptions.ReadOnly,      // 3
                                                                              OracleResourceOptions.ReadOnly,      // 4
                                                                              OracleResourceOptions.ReadOnly,      // 5
                                                                              OracleResourceOptions.InOut,         // 6
                                                                              OracleResourceOptions.InOut,         // 7
                                                                              OracleResourceOptions.InOut,         // 8
                                                                              OracleResourceOptions.InOut,         // 9
                                                                              OracleResourceOptions.ReadOnly,      // 10
                                                                              OracleResourceOptions.ReadOnly,      // 11
                                                                              OracleResourceOptions.ReadOnly,      // 12
                                                                              OracleResourceOptions.ReadOnly,      // 13
                                                                              OracleResourceOptions.ReadOnly,      // 14
                    };
                    // Type order must mirror the names: Varchar2 for NAME, OWNER and
                    // ERROR_MESSAGE, Timestamp for the two execution times, and Int32 for the
                    // rest.
                    variableTypes = new OracleDbTypeEx[] {   OracleDbTypeEx.Varchar2,                                          // 0
                                                               OracleDbTypeEx.Int32,                                             // 1
                                                               OracleDbTypeEx.Int32,                                             // 2
                                                               OracleDbTypeEx.Int32,                                             // 3
                                                               OracleDbTypeEx.Int32,                                             // 4
                                                               OracleDbTypeEx.Int32,                                             // 5
                                                               OracleDbTypeEx.Int32,                                             // 6
                                                               OracleDbTypeEx.Int32,                                             // 7
                                                               OracleDbTypeEx.Int32,                                             // 8
                                                               OracleDbTypeEx.Int32,                                             // 9
                                                               OracleDbTypeEx.Varchar2,                                          // 10
                                                               OracleDbTypeEx.Timestamp,                                         // 11
                                                               OracleDbTypeEx.Timestamp,                                         // 12
                                                               OracleDbTypeEx.Int32,                                             // 13
                                                               OracleDbTypeEx.Varchar2,                                          // 14
                    };
                    // Values fill indexes 0 to 9. Index 1 is the fixed integer 1, and index 9
                    // comes from DbWaitSignificanceThreshold. No values are listed for owner,
                    // start, end or error, indexes 10 to 14.
                    variableValues = new object[] {             taskName.Name,                                                  // 0
                                                                1,                                                              // 1
                                                                taskExec.Id,                                                    // 2
                                                                taskExec.LowSnapshotId,                                         // 3
                                                                taskExec.HighSnapshotId,                                        // 4
                                                                taskExec.InstanceId,                                            // 5
                                                                taskExec.NumTopSignificantEvents,                               // 6
                                                                taskExec.NumTopSQLPerSignificantEvents,                         // 7
                                                                taskExec.NumTopObjectsPerContendedRow,                          // 8
                                                                taskExec.DbWaitSignificanceThreshold,                           // 9
                    };
                }
                else //version 10.2 or lower
                {
                    // Older persistent layout with 11 names. It is the 11g list without the four
                    // tuning counts, so OWNER moves from index 10 to 6, and the later entries move
                    // down by four as well.
                    variableNames = new string[] {  "NAME",                                 // 0
                                                      "NOT_DEFINED",                        // 1
                                                      "TASK_ID",                            // 2
                                                      "BEGIN_SNAPSHOT",                     // 3
                                                      "END_SNAPSHOT",                       // 4
                                                      "INSTANCE_NUMBER",                    // 5
                                                      "OWNER",                              // 6
                                                      "EXECUTION_START",                    // 7
                                                      "EXECUTION_END",                      // 8
                                                      "ERROR_NUMBER",                       // 9
                                                      "ERROR_MESSAGE",                      // 10
                    };
                    // Here only index 0, NAME, is InOut. There are no tuning counts in this
                    // layout, so every other entry is ReadOnly.
                    variableResourceOptions = new OracleResourceOptions[] { 
                                                                      OracleResourceOptions.InOut,// 0
                                                                      OracleResourceOptions.ReadOnly,// 1
                                                                      OracleResourceOptions.ReadOnly,// 2
                                                                      OracleResourceOptions.ReadOnly,// 3
                                                                      OracleResourceOptions.ReadOnly,// 4
                                                                      OracleResourceOptions.ReadOnly,// 5
                                                                      OracleResourceOptions.ReadOnly,// 6
                                                                      OracleResourceOptions.ReadOnly,// 7
                                                                      OracleResourceOptions.ReadOnly,// 8
                                                                      OracleResourceOptions.ReadOnly,// 9
                                                                      OracleResourceOptions.ReadOnly,// 10
                    };
                    // Types at 0 to 10 follow the shifted names: Varchar2 at 6 and 10, Timestamp
                    // at 7 and 8, Int32 elsewhere.
                    variableTypes = new OracleDbTypeEx[] {   OracleDbTypeEx.Varchar2,                                          // 0
                                                               OracleDbTypeEx.Int32,                                             // 1
                                                               OracleDbTypeEx.Int32,                                             // 2
                                                               OracleDbTypeEx.Int32,                                             // 3
                                                               OracleDbTypeEx.Int32,                                             // 4
                                                               OracleDbTypeEx.Int32,                                             // 5
                                                               OracleDbTypeEx.Varchar2,                                          // 6
                                                               OracleDbTypeEx.Timestamp,                                         // 7
                                                               OracleDbTypeEx.Timestamp,                                         // 8
                                                               OracleDbTypeEx.Int32,                                             // 9
                                                               OracleDbTypeEx.Varchar2,                                          // 10
                    };
                    // Six values fill indexes 0 to 5, with the same sources as the 11g list up to
                    // INSTANCE_NUMBER. Indexes 6 to 10 have no value in this array.
                    variableValues = new object[] {             taskName.Name,                                                  // 0
                                                                1,                                                              // 1
                                                                taskExec.Id,                                                    // 2
                                                                taskExec.LowSnapshotId,                                         // 3
                                                                taskExec.HighSnapshotId,                                        // 4
                                                                taskExec.InstanceId,                                            // 5
                    };
                }

                // Hands the persistent types and values, the lookup delegate, the task's parameter
                // array and the connection to the persistent arrange step. The names and access
                // options are not passed.
                taskExec.ArrangeVariablesValuesForPersistentTask(taskExec,
                                                                 variableTypes,
                                                                 variableValues,
                                                                 getTaskVarParamDelegate,
                                                                 taskName.ParameterArray,
                                                                 taskName.Connection);
            }
            else
            {
                // Non-persistent executions read NonPersistentServerVersion instead, with the same
                // threshold: 110 and above take the 11g layout.
                if (taskName.Connection.NonPersistentServerVersion >= (double) DatabaseVersion.Ora11g)
                {
                    // Non-persistent names differ from the persistent ones: INSTANCE_NUM comes
                    // first, TASK_NAME replaces NAME, there is no TASK_ID, and several names
                    // contain a space rather than an underscore.
                    variableNames = new string[] {  "INSTANCE_NUM",                                 // 0
                       "TASK_NAME",                                    // 1
                       "BEGIN_SNAP",                                   // 2
                       "END_SNAP",                                     // 3
                       "NUM_TOP_SIGNIFICANT_EVENTS",                   // 4
                       "NUM_TOP_SQL_BY_EVENT",                         // 5
                       "NUM_TOP_OBJECT_BY_CONTENTION",                 // 6
                       "NUM_TOP_OBJECT_BY_BLOCKING_WAIT",              // 7
                       "OWNER",                                        // 8
                       "EXECUTION ID",                                 // 9
                       "EXECUTION START",                              // 10
                       "EXECUTION END",                                // 11
                       "ERROR_CODE",                                   // 12
                       "ERROR_MESSAGE"                                 // 13
                    };
                    // Index 0, INSTANCE_NUM, and the counts at 4 to 7 are InOut. TASK_NAME, both
                    // snapshot bounds and everything from OWNER on are ReadOnly.
                    variableResourceOptions = new OracleResourceOptions[] { 
                                                                      OracleResourceOptions.InOut,// 0
                                                                      OracleResourceOptions.ReadOnly,// 1
                                                                      OracleResourceOptions.ReadOnly,// 2
                                                                      OracleResourceOptions.ReadOnly,// 3
                                                                      OracleResourceOptions.InOut,// 4
                                                                      OracleResourceOptions.InOut,// 5
                                                                      OracleResourceOptions.InOut,// 6
                                                                      OracleResourceOptions.InOut,// 7
                                                                      OracleResourceOptions.ReadOnly,// 8
                                                                      OracleResourceOptions.ReadOnly,// 9
                                                                      OracleResourceOptions.ReadOnly,// 10
                                                                      OracleResourceOptions.ReadOnly,// 11
                                                                      OracleResourceOptions.ReadOnly,// 12
                                                                      OracleResourceOptions.ReadOnly,// 13
                    };
                    // Fourteen types line up with the names above. EXECUTION ID and ERROR_CODE are
                    // Int32, while both execution times are Varchar2.
                    variableTypes = new OracleDbTypeEx[] {   OracleDbTypeEx.Int32,                                             // 0
                                                               OracleDbTypeEx.Varchar2,                                          // 1
                                                               OracleDbTypeEx.Int32,                                             // 2
                                                               OracleDbTypeEx.Int32,                                             // 3
                                                               OracleDbTypeEx.Int32,                                             // 4
                                                               OracleDbTypeEx.Int32,                                             // 5
                                                               OracleDbTypeEx.Int32,                                             // 6
                                                               OracleDbTypeEx.Int32,                                             // 7
                                                               OracleDbTypeEx.Varchar2,                                          // 8
                                                               OracleDbTypeEx.Int32,                                             // 9
                                                               OracleDbTypeEx.Varchar2,                                          // 10
                                                               OracleDbTypeEx.Varchar2,                                          // 11
                                                               OracleDbTypeEx.Int32,                                             // 12
                                                               OracleDbTypeEx.Varchar2,                                          // 13
                    };
                    // Eight values cover indexes 0 to 7, with the instance id first and the task
                    // name second. The order must match the names because only position links a
                    // value to its name.
                    variableValues = new object[] {             taskExec.InstanceId,                                            // 0
                                                                taskName.Name,                                                  // 1
                                                                taskExec.LowSnapshotId,                                         // 2
                                                                taskExec.HighSnapshotId,                                        // 3
                                                                taskExec.NumTopSignificantEvents,                               // 4
                                                                taskExec.NumTopSQLPerSignificantEvents,                         // 5
                                                                taskExec.NumTopObjectsPerContendedRow,                          // 6
                                                                taskExec.DbWaitSignificanceThreshold,                           // 7
                    };
                }
                else // version 10.2 or lower
                {
                    // Older non-persistent layout with 10 names. It is the 11g list without the
                    // four counts, so OWNER is at 4 and ERROR_MESSAGE at 9.
                    variableNames = new string[] {  "INSTANCE_NUM",                                 // 0
                                                      "TASK_NAME",                                    // 1
                                                      "BEGIN_SNAP",                                   // 2
                                                      "END_SNAP",                                     // 3
                                                      "OWNER",                                        // 4
                                                      "EXECUTION ID",                                 // 5
                                                      "EXECUTION START",                              // 6
                                                      "EXECUTION END",                                // 7
                                                      "ERROR_CODE",                                   // 8
                                                      "ERROR_MESSAGE"                                 // 9
                    };
                    // Only index 0 is InOut here, and the other nine entries are ReadOnly.
                    variableResourceOptions = new OracleResourceOptions[] { 
                                                                      OracleResourceOptions.InOut,// 0
                                                                      OracleResourceOptions.ReadOnly,// 1
                                                                      OracleResourceOptions.ReadOnly,// 2
                                                                      OracleResourceOptions.ReadOnly,// 3
                                                                      OracleResourceOptions.ReadOnly,// 4
                                                                      OracleResourceOptions.ReadOnly,// 5
                                                                      OracleResourceOptions.ReadOnly,// 6
                                                                      OracleResourceOptions.ReadOnly,// 7
                                                                      OracleResourceOptions.ReadOnly,// 8
                                                                      OracleResourceOptions.ReadOnly,// 9
                    };
                    // Ten types match the names. Both execution times stay Varchar2, as in the 11g
                    // non-persistent layout.
                    variableTypes = new OracleDbTypeEx[] {   OracleDbTypeEx.Int32,                                             // 0
                                                               OracleDbTypeEx.Varchar2,                                          // 1
                                                               OracleDbTypeEx.Int32,                                             // 2
                                                               OracleDbTypeEx.Int32,                                             // 3
                                                               OracleDbTypeEx.Varchar2,                                          // 4
                                                               OracleDbTypeEx.Int32,                                             // 5
                                                               OracleDbTypeEx.Varchar2,                                          // 6
                                                               OracleDbTypeEx.Varchar2,                                          // 7
                                                               OracleDbTypeEx.Int32,                                             // 8
                                                               OracleDbTypeEx.Varchar2,                                          // 9
                    };
                    // Four values: instance id, task name, and the low and high snapshot ids.
                    // Indexes 4 to 9 have no value in this array.
                    variableValues = new object[] {             taskExec.InstanceId,                                            // 0
                                                                taskName.Name,                                                  // 1
                                                                taskExec.LowSnapshotId,                                         // 2
                                                                taskExec.HighSnapshotId,                                        // 3
                    };
                }

                // Same inputs as the persistent call, but it goes to the non-persistent arrange
                // method that matches this layout.
                taskExec.ArrangeVariablesValuesForNonPersistentTask(taskExec,
                                                                    variableTypes,
                                                                    variableValues,
                                                                    getTaskVarParamDelegate,
                                                                    taskName.ParameterArray,
                                                                    taskName.Connection);
            }

            // Runs after the arrange step, so the server receives the arrays exactly as that step
            // leaves them. All four arrays come from the same branch, together with the task name,
            // the persistence flag and the execution id.
            taskName.
                Connection.DataAccess.SetTaskExecutionVariables(taskName.Name,
                                                                taskExec.IsPersistent,
                                                                taskExec.Id,
                                                                variableNames,
                                                                variableResourceOptions,
                                                                variableTypes,
                                                                variableValues);
            
            // The execution is returned only after the snapshot check and the variable call have
            // both finished without throwing.
            return taskExec;
        }
    }
}
