/*
 * Represents one selected Server Explorer object inside a multiple-selection batch job and runs
 * the compile, compile-debug, delete or script-generation step on it. The constructor reads the
 * parent job's type and attaches handlers to the inherited SetupJobItem, ProcessJobItem and
 * CompletionJobItem delegates. Some handlers attach further completion handlers while they run:
 * DoCompile picks error logging or a success footer, and a delete that fails on certain error
 * codes swaps node removal for a forced-drop prompt. That prompt can insert a new forced-drop item
 * for the same node into the job. State shared with the rest of the job travels through
 * m_vParentBatchJob, the inherited m_vCancelRemainingNodeProcessing flag and the static
 * s_vLastException.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Diagnostics;
using Microsoft.VisualStudio.VSHelp;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.Management.Omo;
using Queue = Oracle.Management.Omo.Queue;

namespace Oracle.VsDevTools.DDEX2
{
	/// <summary>
	/// One instance per selected node; the constructor fixes which handlers the item will run.
	/// </summary>
	internal class OracleSENodeJobItem : OracleSENodeBaseJobItem
	{
		/// <summary>
		/// Display name of the item, built on first read and cached in m_vItemName; the setter
		/// replaces the cached value outright.
		/// </summary>
		public override string ItemName
		{
			get
			{
				// If neither branch produces a name (object null and explorer node not found), the
				// field stays null and the next read tries again.
				if (m_vItemName == null)
				{
                    // With a loaded object the name is "<type> <owner>.<name>", e.g. a trigger T1
                    // on table EMP owned by SCOTT gives "Trigger SCOTT.EMP.T1"; the enum value is
                    // appended through its ToString, so the member name is shown.
                    if (m_vOmoObjectNode.m_vOmoObject != null)
                    {
                        StringBuilder sb = new StringBuilder(32);

                        sb.Append(m_vOmoObjectNode.m_vOmoObject.DatabaseObjectType);
                        sb.Append(' ');

                        // A schema is its own owner, so the owner prefix is skipped and a schema
                        // named HR reads "Schema HR".
                        if ((int)TypeOfDatabaseObject.Schema != (int)m_vOmoObjectNode.m_vOmoObject.DatabaseObjectType)
                        {
                            sb.Append(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName);
                            sb.Append('.');
                        }

                        // Only triggers add their parent object's name between the owner and the
                        // object name.
                        switch (m_vOmoObjectNode.m_vOmoObject.DatabaseObjectType)
                        {
                            case TypeOfDatabaseObject.Trigger:
                                sb.Append(m_vOmoObjectNode.m_vOmoObject.Parent.Name);
                                sb.Append('.');
                                break;
                        }

                        sb.Append(m_vOmoObjectNode.m_vOmoObject.Name);

                        m_vItemName = sb.ToString();
                    }
                    else
                    {
                        // Without a loaded object the name comes from the explorer node found by
                        // the item id: the node's type name followed by its identifier parts
                        // joined with dots.
                        IVsDataExplorerNode node = m_vParentBatchJob.m_vDataViewHierarchy.ExplorerConnection.FindNode(m_vOmoObjectNode.m_vNodeItemId);

                        if (node != null)
                        {
                            object[] identifierParts = node.Object.Identifier.ToArray();
                            string specificType = node.Object.Type.Name;

                            StringBuilder b = new StringBuilder(32);

                            b.Append(specificType);
                            b.Append(' ');
                            foreach (object part in identifierParts)
                            {
                                b.Append(part);
                                b.Append('.');
                            }
                            // Drops the last appended character, normally the trailing dot: "Table
                            // " + "SCOTT." + "EMP." becomes "Table SCOTT.EMP"; with no identifier
                            // parts it removes the space instead, leaving just the type name.
                            b.Length -= 1;

                            m_vItemName = b.ToString();

                        }
                    }
				}

				return m_vItemName;
			}

			set
			{
				m_vItemName = value;
			}
		}

        protected string m_vOperationName;
		/// <summary>
		/// Operation label, looked up once from the static name table using the parent job's type
		/// and then cached; the setter overrides it.
		/// </summary>
		public override string Operation
		{
			get
			{
				if (m_vOperationName == null)
					m_vOperationName = OracleSEMultipleSelectionBatchJob.s_vJobNameDictionary[m_vParentBatchJob.m_vBatchJobType];

				return m_vOperationName;
			}

			set
			{
				m_vOperationName = value;
			}
		}

        /// <summary>
        /// Cache for ItemName; null means not yet built.
        /// </summary>
        protected string m_vItemName;

		/// <summary>
		/// Node this item acts on; a successful drop sets its m_vOmoObject to null.
		/// </summary>
		protected OracleSEOmoObjectNode m_vOmoObjectNode;

		/// <summary>
		/// Static, so it is shared by every item; DoExecuteDelete stores the latest dependency
		/// failure here, and DoInquireForcedDrop reads its message.
		/// </summary>
		protected static Exception s_vLastException;

		public override string PreProcessingOperationDescription
		{
			get
			{
				return s_vStartedProcessingMessage;
			}
		}

		public override string PostProcessingOperationDescription
		{
			get
			{
				return s_vProcessingCompletedMessage;
			}
		}

		/// <summary>
		/// Normal entry point; delete jobs then follow the job-wide force setting rather than
		/// forcing a drop.
		/// </summary>
		public OracleSENodeJobItem(OracleSEMultipleSelectionBatchJob batchJob, OracleSEOmoObjectNode objectNode) : this(batchJob, objectNode, false)
		{
		}

		/// <summary>
		/// forcedDrop is only consulted for delete jobs; DoInquireForcedDrop passes true to retry a
		/// failed drop with force.
		/// </summary>
		public OracleSENodeJobItem(OracleSEMultipleSelectionBatchJob batchJob, OracleSEOmoObjectNode objectNode, bool forcedDrop) : base(batchJob)
		{
			m_vOmoObjectNode = objectNode;
			// An object that is missing or no longer in the database gets no processing handler:
			// setup throws a not-found error, and completion still removes the node from the
			// explorer.
			if (m_vOmoObjectNode.m_vOmoObject == null || m_vOmoObjectNode.m_vOmoObject.State == ObjectState.NotInDatabase)
			{
				SetupJobItem += new BatchJobProcessingDelegate(DoReportObjectNotFound);
				CompletionJobItem += new BatchJobProcessingDelegate(DoDeleteObjectCompletion);
				return;
			}

			// Job types not listed here attach no handlers of their own.
			switch (m_vParentBatchJob.m_vBatchJobType)
			{
				case OracleSEMultipleSelectionBatchJobType.CompileDebugJob:
					SetupJobItem += new BatchJobProcessingDelegate(DoCompileObjectSetup);
					ProcessJobItem += new BatchJobProcessingDelegate(DoCompileDebug);
					break;

				case OracleSEMultipleSelectionBatchJobType.CompileJob:
					SetupJobItem += new BatchJobProcessingDelegate(DoCompileObjectSetup);
					ProcessJobItem += new BatchJobProcessingDelegate(DoCompile);
					break;

				case OracleSEMultipleSelectionBatchJobType.DeleteJob:
					// A forced item always drops with force; otherwise DoDelete reads the job's
					// m_vForceDrop when it runs, so a "yes to all" answer given earlier in the
					// batch also affects items processed after it.
					if (forcedDrop == true)
						ProcessJobItem += new BatchJobProcessingDelegate(DoDeleteForced);
					else
						ProcessJobItem += new BatchJobProcessingDelegate(DoDelete);
					// After a delete, the node is discarded from the explorer hierarchy; a
					// dependency failure may later replace this handler with the forced-drop
					// prompt.
					CompletionJobItem += new BatchJobProcessingDelegate(DoDeleteObjectCompletion);
					break;

				// Both script job types write to the writer passed as args[0]; the project variant
				// only delegates.
				case OracleSEMultipleSelectionBatchJobType.GenerateScriptJob:
					ProcessJobItem += new BatchJobProcessingDelegate(DoGenerateScript);
					break;

				case OracleSEMultipleSelectionBatchJobType.GenerateScriptToProjectJob:
					ProcessJobItem += new BatchJobProcessingDelegate(DoGenerateScriptToProject);
					break;
			}
		}

		/// <summary>
		/// Compiles exactly like DoCompile; debug output depends only on the Debug setting in the
		/// job's compiler flags.
		/// </summary>
		protected virtual bool DoCompileDebug(object actor, object[] args)
		{
			return DoCompile(actor, args);
		}

		/// <summary>
		/// Compiles the object with the job's compiler flags and attaches the matching completion
		/// handler; objects that are not SourceTypeBase are skipped without any output.
		/// </summary>
		protected virtual bool DoCompile(object actor, object[] args)
		{
			PLSQLCompilerFlags pLSQLCompilerFlags;
			bool bSuccess;

			try
			{
				pLSQLCompilerFlags = m_vParentBatchJob.m_vPLSQLCompilerFlags;

				// Loads object details on first use; the same check precedes every database action
				// in this class.
				if (false == m_vOmoObjectNode.m_vOmoObject.IsInitialized)
					m_vOmoObjectNode.m_vOmoObject.Initialize();

				SourceTypeBase sourceTypeBase = m_vOmoObjectNode.m_vOmoObject as SourceTypeBase;

				if (sourceTypeBase != null)
				{
					// The header wording depends on the Debug flag; the header shows the qualified
					// name as owner.name.
					OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(String.Format(OracleSVCRes.GetString((pLSQLCompilerFlags.Debug.Value) ? OracleRESStr.MsgCompilingDebug : OracleRESStr.MsgCompiling), (sourceTypeBase.OwnerSchemaName + "." + sourceTypeBase.Name)));
					// The compile statement is printed to the output pane before it runs, so the
					// pane shows the SQL even if the compile throws.
					OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(sourceTypeBase.GetCompileSQL(pLSQLCompilerFlags, OracleUILConn.AppendSchemaName));
					// A false result means the compile finished with errors, not that it threw;
					// the next steps choose between logging the errors and reporting success.
					bSuccess = sourceTypeBase.Compile(pLSQLCompilerFlags, OracleUILConn.AppendSchemaName);

					if (false == bSuccess)
					{
						// Added to this item's own completion delegate, which is why the error log
						// and the success footer are attached here rather than in the constructor.
						CompletionJobItem += new BatchJobProcessingDelegate(DoCompileObjectLogErrors);
					}
					else
					{
						CompletionJobItem += new BatchJobProcessingDelegate(DoCompileObjectCompleted);
					}

				}
			}
			catch (Exception e)
			{
				// On an exception the output pane gets the failure summary, the message and the
				// footer, and the rest of the batch is marked for cancellation; rethrowing passes
				// the exception to the caller.
				OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
				OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(e.Message);
				OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
				m_vCancelRemainingNodeProcessing = true;
				throw;
			}

			return true;
		}

		/// <summary>
		/// The force decision is read from the job at processing time, not when the item was
		/// created.
		/// </summary>
		protected virtual bool DoDelete(object actor, object[] args)
		{
			return DoExecuteDelete(actor, args, m_vParentBatchJob.m_vForceDrop);
		}

		protected virtual bool DoDeleteForced(object actor, object[] args)
		{
			return DoExecuteDelete(actor, args, true);
		}

		/// <summary>
		/// Drops the object under the connection context of its enclosing schema, stopping queues
		/// first. Depending on the error code, a failure rethrows, cancels the rest of the batch,
		/// or sets up a forced-drop prompt.
		/// </summary>
		protected bool DoExecuteDelete(object actor, object[] args, bool forcedDrop)
		{
			try
			{
				// The header is printed before any work, and the finally block always prints the
				// matching footer.
				OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgDeleting), ItemName));

				IVsDataExplorerConnection conn = m_vParentBatchJob.m_vDataViewHierarchy.ExplorerConnection;

                OracleProviderConnectionSupport connSupport =
                    conn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                string schemaName = null;
                int nodeItemId = m_vOmoObjectNode.m_vNodeItemId;
                // Ids below -1 are made positive before the lookup, e.g. -42 becomes 42; -1 and
                // non-negative ids are used unchanged. The same rule is applied in
                // DoCompileObjectSetup and DoDeleteObjectCompletion.
                if (nodeItemId < -1)
                    nodeItemId = -nodeItemId;

                // Walks up to the nearest Schema node; with none found the schema name stays null.
                IVsDataExplorerNode schemaNode = OracleProviderDataExplorerConnectionUtilities.FindParentTypeNode(conn, nodeItemId, "Schema");

                if(schemaNode != null)
                    schemaName = schemaNode.Object.Properties["Name"] as string;
                else
                    schemaName = null;

                // The returned context is not kept; the call is made for the owning schema before
                // the object is initialized and dropped.
                connSupport.GetOracleUILConnectionCtx(schemaName);
	
				if (false == m_vOmoObjectNode.m_vOmoObject.IsInitialized)
					m_vOmoObjectNode.m_vOmoObject.Initialize();

                // A queue is stopped before it is dropped; if stopping fails, the error goes only
                // to the debug log and the drop is still attempted.
                if (m_vOmoObjectNode.m_vOmoObject.DatabaseObjectType == TypeOfDatabaseObject.Queue)
                {
                    Queue queue = (Queue)m_vOmoObjectNode.m_vOmoObject;

                    try
                    {
                        queue.Stop(OracleUILConn.AppendSchemaName, true, true, true);
                    }
                    catch (Exception e)
                    {
                        OracleSVCDbg.WriteLine(e);
                    }
                }
                else if (m_vOmoObjectNode.m_vOmoObject.DatabaseObjectType == TypeOfDatabaseObject.ADDMTask)
                {
                    ADDMTask addmTask = (ADDMTask)m_vOmoObjectNode.m_vOmoObject;

                    if(addmTask.IsOwnerSchemaSameAsLogOnSchema == false)
                        throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgCannotDeleteADDMTaskSchema));
                }

				// handled == true means "use a plain drop": either force was not requested or the
				// object has no forced-drop support.
				bool handled = false;
				if (forcedDrop == true)
				{
					IOracleDropForce iOracleDropForceObject = m_vOmoObjectNode.m_vOmoObject as IOracleDropForce;
					if (iOracleDropForceObject != null)
					{
						OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(iOracleDropForceObject.GetDropForceSQL(OracleUILConn.AppendSchemaName));
						iOracleDropForceObject.DropForce(OracleUILConn.AppendSchemaName);
					}
					else
					{
						handled = true;
					}
				}
				else
				{
					handled = true;
				}

				if (handled == true)
				{
					IOracleDrop iOracleDropObject = m_vOmoObjectNode.m_vOmoObject as IOracleDrop;
					if (iOracleDropObject != null)
					{
						OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(iOracleDropObject.GetDropSQL(OracleUILConn.AppendSchemaName));
						iOracleDropObject.Drop(OracleUILConn.AppendSchemaName);
					}
					else
					{
						// An object that supports neither drop interface is reported by type name
						// and the method returns false; the finally footer still prints, and the
						// object reference is kept.
						OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(s_vUnhandledObjectTypeMessage, ((object)m_vOmoObjectNode.m_vOmoObject).GetType().ToString()));
						return false;
					}
				}

				// Releasing the object reference records that it is gone; a new item built for
				// this node would take the not-found path in the constructor.
				m_vOmoObjectNode.m_vOmoObject = null;

				OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
			}
			catch (OmoException e)
			{
				OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
				OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(e.Message);

				// The object is already gone: remaining nodes keep going, but the exception is
				// still rethrown.
				if(OracleOmoErrors.OBJECT_DELETED == e.ErrorCode ||
					OracleDatabaseErrors.IsObjectNotExistsError(e.ErrorCode)
				)
				{
					m_vCancelRemainingNodeProcessing = false;
					throw;
				}
				else if (e.ErrorCode == 1031)
				{
					m_vCancelRemainingNodeProcessing = true;
					throw;
				}
				else if (e.ErrorCode == 2303 ||
					e.ErrorCode == 2449 ||
					e.ErrorCode == 22933 ||
					e.ErrorCode == 24012)
				{
					if (true == m_vParentBatchJob.m_vIgnoreDependencyDropFailures)
					{
						m_vCancelRemainingNodeProcessing = true;
					}
					else
					{
						s_vLastException = e;
						// Removing a newly created delegate works because delegates compare equal
						// when they share the same target and method.
						CompletionJobItem -= new BatchJobProcessingDelegate(DoDeleteObjectCompletion);
						CompletionJobItem += new BatchJobProcessingDelegate(DoInquireForcedDrop);
					}
				}
				else
				{
					// Any other database error cancels the remaining nodes but is swallowed, so
					// this item still reports true.
					m_vCancelRemainingNodeProcessing = true;
				}
			}
			catch(Exception e)
			{
				OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
				OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(e.Message);
				m_vCancelRemainingNodeProcessing = true;
				throw;
			}
			finally
			{
				OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
			}
			return true;
		}

		/// <summary>
		/// Writes the creation script for the object to the StreamWriter passed as args[0]. It
		/// returns false and writes nothing for unsupported types.
		/// </summary>
		protected virtual bool DoGenerateScript(object actor, object[] args)
		{
			StreamWriter file = args[0] as StreamWriter;

			if (m_vOmoObjectNode.m_vOmoObject.IsInitialized == false)
				m_vOmoObjectNode.m_vOmoObject.Initialize();

            // Users and roles are written as a list of statements from the helper, including
            // grants. That list gets no generated comment line, no control-character replacement
            // and no terminator handling.
            bool isUser = 
                (m_vOmoObjectNode.m_vOmoObject.DatabaseObjectType == TypeOfDatabaseObject.User);

            //To generate grant statements for user and roles too            
            if (isUser ||
                (m_vOmoObjectNode.m_vOmoObject.DatabaseObjectType == TypeOfDatabaseObject.Role))
            {
                ArrayList sqlList = OracleUILHelper.GetSQLListForUserorRole(m_vOmoObjectNode.m_vOmoObject, isUser);

                foreach (string sql in sqlList)
                {
                    file.WriteLine(sql);
                }
            }
            else
            {
                // addTrailingSlash writes a "/" line after each statement (used for PL/SQL-style
                // bodies); needTerminatorColon adds ";" to statements that do not already end with
                // one.
                ICollection sqlCollection = null;
                bool addTrailingSlash = false;
                bool needTerminatorColon = true;

                string generatedComment = String.Empty;
                switch (m_vOmoObjectNode.m_vOmoObject.DatabaseObjectType)
                {
                    case TypeOfDatabaseObject.Table:
                        generatedComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, m_vOmoObjectNode.m_vOmoObject.Name, OracleUILObjectType.Table);
                        // Tables can produce several statements; triggers are left out and
                        // scripted only when they are selected themselves.
                        sqlCollection = ((TableBase)m_vOmoObjectNode.m_vOmoObject).GetCreateSQLsNoTriggers(OracleUILConn.AppendSchemaName);
                        break;

                    case TypeOfDatabaseObject.View:
                        generatedComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, m_vOmoObjectNode.m_vOmoObject.Name, OracleUILObjectType.View);
                        sqlCollection = ((ViewBase)m_vOmoObjectNode.m_vOmoObject).GetCreateSQLsNoTriggers(false);
                        break;

                    // A trigger whose parent is a view gets the view-trigger label in its comment;
                    // every other trigger is labelled as a table trigger.
                    case TypeOfDatabaseObject.Trigger:
                        {
                            OmoObject parentObject = m_vOmoObjectNode.m_vOmoObject.Parent;
                            OracleUILObjectType objectType = OracleUILObjectType.TableTrigger;
                            if ((parentObject.DatabaseObjectType == TypeOfDatabaseObject.View) ||
                                (parentObject.DatabaseObjectType == TypeOfDatabaseObject.View) ||
                                (parentObject.DatabaseObjectType == TypeOfDatabaseObject.View))
                            {
                                objectType = OracleUILObjectType.ViewTrigger;
                            }
                            generatedComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, m_vOmoObjectNode.m_vOmoObject.Name, objectType);
                            sqlCollection = new string[] { ((TriggerBase)m_vOmoObjectNode.m_vOmoObject).GetCreateSQL(false, OracleUILConn.AppendSchemaName) };
                            addTrailingSlash = true;
                        }
                        break;

                    case TypeOfDatabaseObject.Procedure:
                        generatedComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, m_vOmoObjectNode.m_vOmoObject.Name, OracleUILObjectType.StoredProcedure);
                        sqlCollection = new string[] { ((StoredProcedure)m_vOmoObjectNode.m_vOmoObject).GetCreateSQL(false, OracleUILConn.AppendSchemaName) };
                        addTrailingSlash = true;
                        break;

                    case TypeOfDatabaseObject.Function:
                        generatedComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, m_vOmoObjectNode.m_vOmoObject.Name, OracleUILObjectType.Function);
                        sqlCollection = new string[] { ((Function)m_vOmoObjectNode.m_vOmoObject).GetCreateSQL(false, OracleUILConn.AppendSchemaName) };
                        addTrailingSlash = true;
                        break;

                    case TypeOfDatabaseObject.Sequence:
                        generatedComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, m_vOmoObjectNode.m_vOmoObject.Name, OracleUILObjectType.Sequence);
                        sqlCollection = new string[] { ((Sequence)m_vOmoObjectNode.m_vOmoObject).GetCreateSQL(OracleUILConn.AppendSchemaName) };
                        break;

                    case TypeOfDatabaseObject.Synonym:
                        generatedComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, m_vOmoObjectNode.m_vOmoObject.Name, OracleUILObjectType.Synonym);
                        sqlCollection = new string[] { ((Synonym)m_vOmoObjectNode.m_vOmoObject).GetCreateSQL(OracleUILConn.AppendSchemaName) };
                        break;

                    case TypeOfDatabaseObject.XmlSchema:
                        generatedComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, m_vOmoObjectNode.m_vOmoObject.Name, OracleUILObjectType.XMLSchema);
                        sqlCollection = new string[] { ((XMLSchema)m_vOmoObjectNode.m_vOmoObject).GetRegisterSQL(OracleUILConn.AppendSchemaName) };
                        break;

                    case TypeOfDatabaseObject.Package:
                        generatedComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, m_vOmoObjectNode.m_vOmoObject.Name, OracleUILObjectType.Package);
                        sqlCollection = new string[] { ((Package)m_vOmoObjectNode.m_vOmoObject).GetCreateSQL(false, OracleUILConn.AppendSchemaName) };
                        addTrailingSlash = true;
                        break;

                    case TypeOfDatabaseObject.PackageBody:
                        generatedComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, m_vOmoObjectNode.m_vOmoObject.Name, OracleUILObjectType.PackageBody);
                        sqlCollection = new string[] { ((PackageBody)m_vOmoObjectNode.m_vOmoObject).GetCreateSQL(false, OracleUILConn.AppendSchemaName) };
                        addTrailingSlash = true;
                        break;

                    // The comment label depends on the collection kind: Varray or, for anything
                    // else, nested table.
                    case TypeOfDatabaseObject.CollectionType:
                        CollectionType nodeObject = m_vOmoObjectNode.m_vOmoObject as CollectionType;
                        if (nodeObject.CollectionsType == CollType.Varray)
                            generatedComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, m_vOmoObjectNode.m_vOmoObject.Name, OracleUILObjectType.Varray);
                        else
                            generatedComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, m_vOmoObjectNode.m_vOmoObject.Name, OracleUILObjectType.NestedTable);
                        sqlCollection = new string[] { ((CollectionType)m_vOmoObjectNode.m_vOmoObject).GetCreateSQL(false, OracleUILConn.AppendSchemaName) };
                        addTrailingSlash = true;
                        break;

                    case TypeOfDatabaseObject.ObjectType:
                        generatedComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, m_vOmoObjectNode.m_vOmoObject.Name, OracleUILObjectType.OBJECT);
                        sqlCollection = new string[] { ((ObjectType)m_vOmoObjectNode.m_vOmoObject).GetCreateSQL(false, OracleUILConn.AppendSchemaName) };
                        addTrailingSlash = true;
                        break;

                    case TypeOfDatabaseObject.ObjectTypeBody:
                        generatedComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, m_vOmoObjectNode.m_vOmoObject.Name, OracleUILObjectType.UDTTypeBody);
                        sqlCollection = new string[] { ((ObjectTypeBody)m_vOmoObjectNode.m_vOmoObject).GetCreateSQL(false, OracleUILConn.AppendSchemaName) };
                        addTrailingSlash = true;
                        break;

                    // A queue, its subscribers and its propagations are joined into one string,
                    // each statement followed by its own "/" line. Example: a queue with two
                    // subscribers and no propagation yields three statements and three slashes.
                    // Because the slashes are embedded, neither ";" nor a trailing slash is added
                    // later.
                    case TypeOfDatabaseObject.Queue:
                        {
                            generatedComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, m_vOmoObjectNode.m_vOmoObject.Name, OracleUILObjectType.Queue);
                            Queue nodeQueue = (Queue)m_vOmoObjectNode.m_vOmoObject;

                            StringBuilder sb = new StringBuilder(500);

                            sb.Append(nodeQueue.GetCreateSQL(OracleUILConn.AppendSchemaName));
                            sb.Append("\r\n").Append("/").Append("\r\n");

                            foreach (Subscriber subscriber in nodeQueue.Subscribers)
                            {
                                // Each subscriber and propagation is loaded before its SQL is
                                // requested, just like the main object.
                                if (false == subscriber.IsInitialized)
                                    subscriber.Initialize();

                                sb.Append(subscriber.GetCreateSQL(false, OracleUILConn.AppendSchemaName));
                                sb.Append("\r\n").Append("/").Append("\r\n");
                            }

                            foreach (Propagation propagation in nodeQueue.Propagations)
                            {
                                if (false == propagation.IsInitialized)
                                    propagation.Initialize();

                                sb.Append(propagation.GetCreateSQL(false, OracleUILConn.AppendSchemaName));
                                sb.Append("\r\n").Append("/").Append("\r\n");
                            }

                            sqlCollection = new string[] { sb.ToString() };
                            needTerminatorColon = false;
                        }
                        break;

                    case TypeOfDatabaseObject.QueueTable:
                        {
                            generatedComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, m_vOmoObjectNode.m_vOmoObject.Name, OracleUILObjectType.QueueTable);

                            QueueTable queueTable = (QueueTable)m_vOmoObjectNode.m_vOmoObject;

                            // The queue-table SQL takes its consumer and security settings from
                            // the object itself.
                            sqlCollection = new string[] { queueTable.GetCreateSQL(OracleUILConn.AppendSchemaName, queueTable.IsMultiConsumer, queueTable.IsSecure) };
                            addTrailingSlash = true;
                        }
                        break;

                    case TypeOfDatabaseObject.ForeignKeyConstraint:
                        {
                            // Constraint comments use "<table>.<constraint>", e.g. "EMP.FK_DEPT",
                            // since constraint names are shown under their parent.
                            string idName = m_vOmoObjectNode.m_vOmoObject.Parent.Name + "." + m_vOmoObjectNode.m_vOmoObject.Name;
                            generatedComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, idName, OracleUILObjectType.ForeignKeyConstraint);
                            sqlCollection = new string[] { ((ForeignKeyConstraint)m_vOmoObjectNode.m_vOmoObject).GetCreateSQL(OracleUILConn.AppendSchemaName) };
                        }
                        break;

                    case TypeOfDatabaseObject.RefConstraint:
                        {
                            string idName = m_vOmoObjectNode.m_vOmoObject.Parent.Name + "." + m_vOmoObjectNode.m_vOmoObject.Name;
                            generatedComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, idName, OracleUILObjectType.RefConstraint);
                            sqlCollection = new string[] { ((RefConstraint)m_vOmoObjectNode.m_vOmoObject).GetCreateSQL(OracleUILConn.AppendSchemaName) };
                        }
                        break;

                    // Unsupported types are only logged to the debug output, and false is returned
                    // before anything is written to the file.
                    default:
                        generatedComment = String.Empty;
                        OracleSVCDbg.WriteLine(s_vUnhandledObjectTypeMessage, ((object)m_vOmoObjectNode.m_vOmoObject).GetType().ToString());
                        return false;
                }                

                // Each object's block starts with its generated comment line, followed by its
                // statements.
                file.WriteLine(generatedComment);

                foreach (string sql in sqlCollection)
                {
                    // Example: a sequence statement "CREATE SEQUENCE S" is written as "CREATE
                    // SEQUENCE S;"; procedure source already ending in ";" is written unchanged
                    // and then followed by a "/" line.
                    if (sql.EndsWith(";"))
                    {
                        file.WriteLine(OracleUILHelper.ReplaceCntlChar(sql));
                    }
                    else if (needTerminatorColon == true)
                    {
                        file.WriteLine("{0};", OracleUILHelper.ReplaceCntlChar(sql));
                    }
                    else
                    {
                        file.WriteLine("{0}", OracleUILHelper.ReplaceCntlChar(sql));
                    }

                    if (addTrailingSlash == true)
                        file.WriteLine('/');
                }
            }

			return true;
		}

		/// <summary>
		/// Uses the same writer argument as DoGenerateScript and writes the same output.
		/// </summary>
		protected virtual bool DoGenerateScriptToProject(object actor, object[] args)
		{
			return DoGenerateScript(actor, args);
		}

		/// <summary>
		/// Before a compile, saves any open editor document for this object if it has unsaved
		/// changes or the object has been deleted from the database. Returns false only when that
		/// save fails or throws a non-database error; other failures are reported and still return
		/// true.
		/// </summary>
		protected virtual bool DoCompileObjectSetup(object actor, object[] args)
		{
			OracleUILMethodDoc methodDoc = null;
            string docId = null;
			bool bSuccess = false;

            int nodeItemId = m_vOmoObjectNode.m_vNodeItemId;
            if (nodeItemId < -1)
                nodeItemId = -nodeItemId;

            string schemaName = null;
            IVsDataExplorerNode schemaNode = OracleProviderDataExplorerConnectionUtilities.FindParentTypeNode(
                m_vParentBatchJob.m_vDataViewHierarchy.ExplorerConnection,
                nodeItemId,
                "Schema"
            );

            if (schemaNode != null)
                schemaName = schemaNode.Object.Properties["Name"] as string;
            else
                schemaName = null;

            // The connection context is taken for the owning schema found above and is used to
            // build the document id.
            OracleUILConnCtx uILConnCtx = (
                m_vParentBatchJob.m_vDataViewHierarchy.ExplorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as
                    OracleProviderConnectionSupport).GetOracleUILConnectionCtx(schemaName);

			try
			{
				// Only objects still in the database are loaded; a deleted object skips loading
				// and can still trigger the save below.
				if (false == m_vOmoObjectNode.m_vOmoObject.IsInitialized
					&& (m_vOmoObjectNode.m_vOmoObject.State == ObjectState.InDatabase))
					m_vOmoObjectNode.m_vOmoObject.Initialize();

				// The id ties the open document to this connection and object; GetDoc gives null
				// when no such document is open, and then nothing is saved.
				docId = OracleUILMethodDoc.GetDocId(uILConnCtx.UILConn, m_vOmoObjectNode.m_vOmoObject);
				methodDoc = (OracleUILMethodDoc)OracleUILGlobal.GetDoc(docId);

				if (null != methodDoc)
				{
					try
					{
						// Saving a dirty or deleted object's document writes the editor text back
						// before the compile step.
						if (true == methodDoc.IsDirty ||
							OracleUILHelper.IsObjectDeleted(m_vOmoObjectNode.m_vOmoObject))
						{
							bSuccess = methodDoc.OnSave(new OracleUILDocDataSaveArgs(OracleUILDocDataSaveType.Save));

							if (false == bSuccess)
								return bSuccess;
						}
					}
					catch (Oracle.Management.Omo.OmoException)
					{
						bSuccess = methodDoc.OnSave(new OracleUILDocDataSaveArgs(OracleUILDocDataSaveType.Save));

						if (false == bSuccess)
							return bSuccess;
					}
					catch(Exception e)
					{
						OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
						OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(e.Message);
						OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();

						if (OracleUILGlobal.UILContext.CanPrompt)
							OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, String.Format(OracleSVCRes.GetString(OracleRESStr.MsgCompilingError), methodDoc.Caption) + "\n" + e.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);

						return false;
					}
				}
			}
			catch(Exception e)
			{
				OracleSVCDbg.WriteLine(e);
				OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(e.Message);
				OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));
				OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow), e.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
			}
			return true;
		}

		/// <summary>
		/// Completion step after a compile with errors; any exception while logging makes it return
		/// false instead of propagating.
		/// </summary>
		protected virtual bool DoCompileObjectLogErrors(object actor, object[] args)
		{
			try
			{
				LogObjectErrorsInTaskList();
			}
			catch
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Completion step after a successful compile: prints the success line and the footer that
		/// DoCompile left open.
		/// </summary>
		protected virtual bool DoCompileObjectCompleted(object actor, object[] args)
		{
			try
			{
				OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
				OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
			}
			catch
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Removes the node from the explorer hierarchy after a delete or for a missing object; any
		/// exception is ignored and the result is always true.
		/// </summary>
		protected virtual bool DoDeleteObjectCompletion(object actor, object[] args)
		{
			try
			{
				int nodeItemId = m_vOmoObjectNode.m_vNodeItemId;
                if (nodeItemId < -1)
                    nodeItemId = -nodeItemId;
				m_vParentBatchJob.m_vDataViewHierarchy.DiscardItem(nodeItemId);
			}
			catch { }

			return true;
		}

		/// <summary>
		/// Always throws, so a missing or dropped object fails at setup; the message names the item
		/// through ItemName.
		/// </summary>
		protected virtual bool DoReportObjectNotFound(object actor, object[] args)
		{
			throw new Exception(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelectionObjectNotFound), ItemName));
		}

		/// <summary>
		/// Asks whether to force the drop after a dependency failure. Yes queues a forced retry of
		/// this node; YesToAll also makes later deletes force; NoToAll makes later dependency
		/// failures cancel the remaining nodes instead of asking; No does nothing. Returns false if
		/// the dialog or queuing throws.
		/// </summary>
		protected virtual bool DoInquireForcedDrop(object actor, object[] args)
		{
			try
			{
                // The error text is null when no failure was stored; since the field is static, it
                // holds the most recent failure from any item.
                OracleBatchProcessingErrorDialog.OracleBatchProcessingErrorDialogResult diaResult = OracleBatchProcessingErrorDialog.ShowMessageBox(
                    String.Format(OracleSVCRes.GetString(OracleRESStr.DialogCaptionSEProcessingError), m_vParentBatchJob.JobName),
                    (s_vLastException == null) ? null : s_vLastException.Message,
                    String.Format(OracleSVCRes.GetString(OracleRESStr.MsgForceDropSchemaObject), ItemName),
                    15
                    );
                switch (diaResult)
                {
                    case OracleBatchProcessingErrorDialog.OracleBatchProcessingErrorDialogResult.Yes:                        
						// The forced retry is added at position 0 of the job's items and carries
						// the delete-completion handler that this item had dropped.
						m_vParentBatchJob.JobItems.AddElement(new OracleSENodeJobItem(m_vParentBatchJob, m_vOmoObjectNode, true), 0);
						break;
                    case OracleBatchProcessingErrorDialog.OracleBatchProcessingErrorDialogResult.YesToAll:
						m_vParentBatchJob.m_vForceDrop = true;
						m_vParentBatchJob.JobItems.AddElement(new OracleSENodeJobItem(m_vParentBatchJob, m_vOmoObjectNode, true), 0);
						break;
                    case OracleBatchProcessingErrorDialog.OracleBatchProcessingErrorDialogResult.NoToAll:
						m_vParentBatchJob.m_vIgnoreDependencyDropFailures = true;
						break;
                    case OracleBatchProcessingErrorDialog.OracleBatchProcessingErrorDialogResult.No:
						break;
				}
			}
			catch
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Shows compile errors in the output window and the task list. It is only attached by
		/// DoCompile for SourceTypeBase objects, so the cast here matches.
		/// </summary>
		private void LogObjectErrorsInTaskList()
		{
			SourceTypeBase sourceTypeBase = m_vOmoObjectNode.m_vOmoObject as SourceTypeBase;
			ErrorCollection errors = sourceTypeBase.Errors;

			// With no error collection, nothing is shown.
			if (errors != null)
			{
				OracleUILHelper.DisplayErrorsInOutputWindow(errors);

				// The source text goes into an in-memory text buffer so the task-list entries can
				// refer to lines of that text.
				OracleUILCodeDocData oUILCodeDocData = new OracleUILCodeDocData();
				OracleVSGCodeDocData oVSGCodeDocData = new OracleVSGCodeDocData(oUILCodeDocData);

				oUILCodeDocData.TextData = sourceTypeBase.SourceText;
				oVSGCodeDocData.SetVsTextLines();

				// The id is prefixed with "oracle:" and built from the job's own connection, not
				// from the per-schema context used during setup.
				string docID =
					"oracle:" +
					OracleUILMethodDoc.GetDocId(m_vParentBatchJob.m_vUILConn,
					m_vOmoObjectNode.m_vOmoObject);

				OracleUILHelper.DisplayTextErrorsInTaskList(docID, oVSGCodeDocData.VsTextLines, errors);
			}
		}
	}
}
