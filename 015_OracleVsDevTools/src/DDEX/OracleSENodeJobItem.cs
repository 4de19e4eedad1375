/*
 * Carries out one batch action on one object picked in a multiple selection in the data explorer:
 * compile, compile with debug, drop, forced drop, or script generation. The constructor picks
 * handlers by the parent batch job's type and attaches them to the SetupJobItem, ProcessJobItem
 * and CompletionJobItem delegates, which the base item exposes. Handlers report to the output
 * window pane and set m_vCancelRemainingNodeProcessing to tell the batch job whether the nodes
 * after this one should still be processed. When a drop fails on dependants, the process handler
 * swaps the completion handler for a prompt, which can add a forced-drop item for the same node to
 * the job. The static s_vLastException carries the failing error from the process step to that
 * prompt.
 */
using System;
using System.Text;
using System.Collections;
using System.IO;
using Microsoft.VisualStudio.Data;
using Oracle.Management.Omo;

using Queue = Oracle.Management.Omo.Queue;

namespace Oracle.VsDevTools.DDEX
{
	/// <summary>
	/// One job item per selected explorer node; the parent batch job holds the shared settings (job
	/// type, compiler flags, force-drop and ignore flags, hierarchy accessor) that these handlers
	/// read and sometimes change.
	/// </summary>
	internal class OracleSENodeJobItem: OracleSENodeBaseJobItem
	{
		/// <summary>
		/// Cache for Operation; stays null until the getter first looks the name up.
		/// </summary>
		protected string m_vOperationName;
		/// <summary>
		/// Cache for ItemName, filled on first read; later reads return it even after the object
		/// reference on the node is cleared.
		/// </summary>
		protected string m_vItemName;
		/// <summary>
		/// Node being processed; its m_vOmoObject may be null or absent from the database, in which
		/// case only the not-found report is wired.
		/// </summary>
		protected OracleSEOmoObjectNode m_vOmoObjectNode;
		/// <summary>
		/// Static, so it is shared by every item: DoExecuteDelete stores the dependency error here
		/// and DoInquireForcedDrop reads it later to show the message.
		/// </summary>
		protected static Exception s_vLastException;

		#region Public Methods/Events

		override public string Operation
		{
			get
			{
				// Looked up once from the static name table keyed by the parent job's type, then
				// cached.
				if (m_vOperationName == null)
				{
					m_vOperationName = OracleSEMultipleSelectionBatchJob.s_vJobNameDictionary[m_vParentBatchJob.m_vBatchJobType];
				}
				return m_vOperationName;
			}
			set//will not use
			{
				m_vOperationName = value;
			}
		}

		override public string PreProcessingOperationDescription
		{
			get
			{
				return OracleSENodeBaseJobItem.s_vStartedProcessingMessage;
			}
		}

		override public string PostProcessingOperationDescription
		{
			get
			{
				return OracleSENodeBaseJobItem.s_vProcessingCompletedMessage;
			}
		}

		override public string ItemName
		{
			get
			{
				// Built on first use and cached, so a later read still works after a successful
				// drop has set the object reference to null.
				if (m_vItemName == null)
				{
					StringBuilder vBuilder;
                    object[] vIdentifier;
                    string sType;
                    StringBuilder vSB;
                    // With a loaded object the name is "<type> <owner>.<name>", for example a
                    // table gives "Table HR.EMP"; a schema skips the owner part and gives "Schema
                    // HR".
                    if (m_vOmoObjectNode.m_vOmoObject != null)
					{
						vBuilder = new StringBuilder(32);
						vBuilder.Append(m_vOmoObjectNode.m_vOmoObject.DatabaseObjectType);
						vBuilder.Append(' ');

						if (TypeOfDatabaseObject.Schema != m_vOmoObjectNode.m_vOmoObject.DatabaseObjectType)
						{
							vBuilder.Append(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName);
							vBuilder.Append('.');
						}

						// Triggers also get their parent's name between owner and trigger name,
						// for example "Trigger HR.EMP.EMP_TRG".
						switch (m_vOmoObjectNode.m_vOmoObject.DatabaseObjectType)
						{
							case TypeOfDatabaseObject.Trigger:
								vBuilder.Append(m_vOmoObjectNode.m_vOmoObject.Parent.Name);
								vBuilder.Append('.');
								break;
						}


						vBuilder.Append(m_vOmoObjectNode.m_vOmoObject.Name);

						m_vItemName = vBuilder.ToString();
					}
					else
					{
						// Without a loaded object the name comes from the explorer hierarchy: the
						// node's type, then each identifier part followed by a dot.
						vIdentifier = m_vParentBatchJob.m_vHierarchyAccessor.GetObjectIdentifier(m_vOmoObjectNode.m_vNodeItemId);
                        sType = m_vParentBatchJob.m_vHierarchyAccessor.GetObjectType(m_vOmoObjectNode.m_vNodeItemId);

						vSB = new StringBuilder(32);
						vSB.Append(sType);
						vSB.Append(' ');
						foreach (object vId in vIdentifier)
						{
							vSB.Append(vId);
							vSB.Append('.');
						}
						// Removes the trailing dot: type "Table" with identifier parts HR and EMP
						// builds "Table HR.EMP." and ends as "Table HR.EMP".
						vSB.Length -= 1;

						m_vItemName = vSB.ToString();
					}
				}
				return m_vItemName;
			}
			set//will not use
			{
				m_vItemName = value;
			}
		}
		#endregion Public Methods/Events

		#region Constructor/Destructor

		/// <summary>
		/// Creates an ordinary item; forced drop is only chosen through the three-argument form.
		/// </summary>
		public OracleSENodeJobItem(OracleSEMultipleSelectionBatchJob batchJob, OracleSEOmoObjectNode objectNode)
			: this(batchJob, objectNode, false)
		{
		}

		/// <summary>
		/// forcedDrop only matters for a delete job, where it chooses DoDeleteForced over DoDelete;
		/// job types not named in the switch get no handlers.
		/// </summary>
		public OracleSENodeJobItem(OracleSEMultipleSelectionBatchJob batchJob, OracleSEOmoObjectNode objectNode,
			bool forcedDrop)
			: base(batchJob)
		{
			m_vOmoObjectNode = objectNode;

			// A missing or no longer existing object gets only the not-found setup handler and no
			// processing at all.
			if (m_vOmoObjectNode.m_vOmoObject == null ||
				m_vOmoObjectNode.m_vOmoObject.State == ObjectState.NotInDatabase)
			{
				SetupJobItem += new BatchJobProcessingDelegate(DoReportObjectNotFound);
				return;
			}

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
				// Every delete item starts with DoDeleteObjectCompletion as its completion step;
				// DoExecuteDelete may replace it with the forced-drop prompt.
				case OracleSEMultipleSelectionBatchJobType.DeleteJob:
					if (forcedDrop)
					{
						ProcessJobItem += new BatchJobProcessingDelegate(DoDeleteForced);
					}
					else
					{
						ProcessJobItem += new BatchJobProcessingDelegate(DoDelete);
					}
					CompletionJobItem += new BatchJobProcessingDelegate(DoDeleteObjectCompletion);
					break;
				case OracleSEMultipleSelectionBatchJobType.GenerateScriptJob:
					ProcessJobItem += new BatchJobProcessingDelegate(DoGenerateScript);
					break;
				case OracleSEMultipleSelectionBatchJobType.GenerateScriptToProjectJob:
					ProcessJobItem += new BatchJobProcessingDelegate(DoGenerateScriptToProject);
					break;
			}
		}

		

		#endregion Constructor/Destructor

		#region Protected Methods/Events

		/// <summary>
		/// Same as DoCompile; the debug option reaches the compiler through the parent job's
		/// compiler flags, whose Debug value also picks the header text.
		/// </summary>
		virtual protected bool DoCompileDebug(object actor, object[] args)
		{
                return DoCompile(actor, args);
		}

		/// <summary>
		/// Compiles only objects that are SourceTypeBase; any other type passes through without
		/// output and still returns true.
		/// </summary>
		virtual protected bool DoCompile(object actor, object[] args)
        {
            PLSQLCompilerFlags vFlags;
			SourceTypeBase vSourceType;
            bool bCompiled;
			try
			{
				vFlags = m_vParentBatchJob.m_vPLSQLCompilerFlags;

				// Loads the object's details before the compile, as the other handlers also do
				// before using the object.
				if (!m_vOmoObjectNode.m_vOmoObject.IsInitialized)
				{
					m_vOmoObjectNode.m_vOmoObject.Initialize();
				}

				vSourceType = m_vOmoObjectNode.m_vOmoObject as SourceTypeBase;
				if (vSourceType != null)
				{
					// The header names the object as owner.name and, by the Debug flag, uses
					// either the compiling or the compiling-for-debug text.
					OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(
						string.Format(
							OracleSVCRes.GetString(vFlags.Debug.Value ? OracleRESStr.MsgCompilingDebug : OracleRESStr.MsgCompiling),
							vSourceType.OwnerSchemaName + "." + vSourceType.Name));
                    // Echoes the compile statement to the output pane before running it.
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(vSourceType.GetCompileSQL(vFlags, OracleUILConn.AppendSchemaName));
                    bCompiled = vSourceType.Compile(vFlags, OracleUILConn.AppendSchemaName);
					// The completion step is only chosen here, once the compile result is known:
					// failed compiles log errors, successful ones print the success line and
					// footer.
					if (!bCompiled)
					{
						CompletionJobItem += new BatchJobProcessingDelegate(DoCompileObjectLogErrors);
					}
					else
					{
						CompletionJobItem += new BatchJobProcessingDelegate(DoCompileObjectCompleted);
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				// On any exception the pane gets a failure line, the message and a footer, the
				// rest of the batch is cancelled, and the exception is rethrown to the batch job.
				OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
					OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
				OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(ex.Message);
				OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
				//cancel remaining nodes
				m_vCancelRemainingNodeProcessing = true;
				throw;
			}
		}

		/// <summary>
		/// Plain delete still honours the job-wide force flag, which the Yes to All answer in
		/// DoInquireForcedDrop sets.
		/// </summary>
		virtual protected bool DoDelete(object actor, object[] args)
		{
			return DoExecuteDelete(actor, args, m_vParentBatchJob.m_vForceDrop);
		}

		/// <summary>
		/// Used by the item that DoInquireForcedDrop adds after the user agrees to force the drop.
		/// </summary>
		virtual protected bool DoDeleteForced(object actor, object[] args)
		{
			return DoExecuteDelete(actor, args, true);
		}

		/// <summary>
		/// Drops the object and writes header, statement, result and footer to the output pane; the
		/// finally block writes the footer on every path, including the early false return and
		/// rethrown exceptions.
		/// </summary>
		protected bool DoExecuteDelete(object actor, object[] args, bool forcedDrop)
		{
		    try
		    {
		        // Reading ItemName here also caches it before the object reference is cleared on
		        // success.
		        OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(
		            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgDeleting), ItemName));

		        DataViewHierarchyAccessor vHA = m_vParentBatchJob.m_vHierarchyAccessor;
		        var connectionSupport = vHA.Connection.ConnectionSupport as OracleConnectionSupport;
		        var vIdx = -1;
		        string sSchema = null;
		        // Node item ids below -1 are negated before the hierarchy lookup; -1 itself is
		        // left unchanged.
		        var m_vNodeItemId = m_vOmoObjectNode.m_vNodeItemId;
		        if (m_vNodeItemId < -1)
		            m_vNodeItemId = -m_vNodeItemId;
		        // Finds the Schema ancestor of the node; its first identifier part is taken as the
		        // schema name, or null when there is none.
		        vIdx = OracleEventCommandHandler.FindParentType(vHA, m_vNodeItemId, "Schema");
		        if (vIdx != -1)
		            sSchema = ((object[])vHA.GetObjectIdentifier(vIdx))[0] as string;
		        else
		            sSchema = null;
		        // Asks the connection support for the context of that schema; the returned context
		        // is not kept here.
		        connectionSupport.GetOracleUILConnectionCtx(sSchema);

		        if (!m_vOmoObjectNode.m_vOmoObject.IsInitialized)
		        {
		            m_vOmoObjectNode.m_vOmoObject.Initialize();
		        }

		        // A queue is stopped before the drop; a failure to stop is only written to debug
		        // output, so the drop is still tried.
		        if (m_vOmoObjectNode.m_vOmoObject.DatabaseObjectType == TypeOfDatabaseObject.Queue)
		        {
		            var queue = (Queue)m_vOmoObjectNode.m_vOmoObject;
		            try
		            {
		                queue.Stop(OracleUILConn.AppendSchemaName, true, true, true);
		            }
		            catch (Exception e)
		            {
		                OracleSVCDbg.WriteLine(e);
		            }
		        }

		        // An ADDM task owned by a schema other than the logged-on one is refused; the
		        // thrown Exception lands in the general catch below, which cancels the remaining
		        // nodes.
		        if (m_vOmoObjectNode.m_vOmoObject.DatabaseObjectType == TypeOfDatabaseObject.ADDMTask)
		        {
		            var addmTask = (ADDMTask)m_vOmoObjectNode.m_vOmoObject;
		            if (!addmTask.IsOwnerSchemaSameAsLogOnSchema)
		            {
		                throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgCannotDeleteADDMTaskSchema));
		            }
		        }

		        bool executeDrop = false;
		        // A forced drop uses IOracleDropForce when the object has it and otherwise falls
		        // back to the ordinary drop.
		        if (forcedDrop)
		        {
		            var forceDroper = m_vOmoObjectNode.m_vOmoObject as IOracleDropForce;
		            if (forceDroper != null)
		            {
		                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(forceDroper.GetDropForceSQL(OracleUILConn.AppendSchemaName));
		                forceDroper.DropForce(OracleUILConn.AppendSchemaName);
		            }
		            else
		            {
		                executeDrop = true;
		            }
		        }
		        else
		        {
		            executeDrop = true;
		        }

		        if (executeDrop)
		        {
		            var vDro = m_vOmoObjectNode.m_vOmoObject as IOracleDrop;
		            if (vDro != null)
		            {
		                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(vDro.GetDropSQL(OracleUILConn.AppendSchemaName));
		                vDro.Drop(OracleUILConn.AppendSchemaName);
		            }
		            else
		            {
		                // An object with neither drop interface is reported as an unhandled type
		                // and the method returns false without clearing the object.
		                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(s_vUnhandledObjectTypeMessage, m_vOmoObjectNode.m_vOmoObject.GetType().ToString()));
		                return false;
		            }
		        }

		        // Clearing the reference marks the object as gone; the completion step then
		        // removes the node from the explorer.
		        m_vOmoObjectNode.m_vOmoObject = null;
		        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
		            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
		    }
		    catch (OmoException e)
		    {
		        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
		        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(e.Message);
		        
		        // An object that is already dropped or does not exist does not cancel the
		        // remaining nodes, but the exception is still rethrown.
		        if (OracleOmoErrors.OBJECT_DELETED == e.ErrorCode || //Object is already dropped
		            OracleDatabaseErrors.IsObjectNotExistsError(e.ErrorCode)) //Object doesn't exist, ignore it
		        {
		            //don't cancel remaining node
		            m_vCancelRemainingNodeProcessing = false;
		            throw;
		        }
		        switch (e.ErrorCode)
		        {
		            // Privilege failures cancel the remaining nodes and are rethrown.
		            case 1031:
                        //insufficient privileges, we will ignore  the reset of objects of this type
		                m_vCancelRemainingNodeProcessing = true;
		                throw;
		            case 2303:
		            case 2449:
		            case 22933: //trying to drop nested tables
		            case 24012: //object has dependants
		                // With the ignore flag set, dependency failures just cancel the remaining
		                // nodes; the exception is swallowed and the method returns true.
		                if (m_vParentBatchJob.m_vIgnoreDependencyDropFailures)
		                {
		                    m_vCancelRemainingNodeProcessing = true;
		                }
		                else
		                {
		                    // Otherwise the error is kept for the prompt, and the completion step
		                    // is switched from removing the node to asking about a forced drop, so
		                    // the node stays in the explorer.
		                    s_vLastException = e;
		                    CompletionJobItem -= new BatchJobProcessingDelegate(DoDeleteObjectCompletion);
		                    CompletionJobItem += new BatchJobProcessingDelegate(DoInquireForcedDrop);
		                }
		                break;
		            // Other database errors cancel the remaining nodes but are not rethrown, so
		            // the method still returns true.
		            default:
		                m_vCancelRemainingNodeProcessing = true;
		                break;
		        }
		    }
		    catch (Exception exn)
		    {
		        // Any other exception, including the ADDM refusal above, cancels the remaining
		        // nodes and is rethrown.
		        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
		        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(exn.Message);
		        //cancel remaining nodes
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
		/// Writes the object's script to the StreamWriter passed as args[0]; returns false, writing
		/// nothing for the object, when its type is not handled.
		/// </summary>
		virtual protected bool DoGenerateScript(object actor, object[] args)
		{
			StreamWriter vSW = (args[0]) as StreamWriter;

			if (!m_vOmoObjectNode.m_vOmoObject.IsInitialized)
			{
				m_vOmoObjectNode.m_vOmoObject.Initialize();
			}

			// Users and roles are scripted as a list of statements written line by line, with no
			// header comment and no terminators added.
			if (m_vOmoObjectNode.m_vOmoObject.DatabaseObjectType == TypeOfDatabaseObject.Schema ||
				m_vOmoObjectNode.m_vOmoObject.DatabaseObjectType == TypeOfDatabaseObject.Role)
			{
				ArrayList vSQLList = OracleUILHelper.GetSQLListForUserorRole(m_vOmoObjectNode.m_vOmoObject,
					m_vOmoObjectNode.m_vOmoObject.DatabaseObjectType == TypeOfDatabaseObject.Schema);

				foreach (string vSQL in vSQLList)
				{
					vSW.WriteLine(vSQL);
				}
			}
			else
			{
				// bForceOneLine adds a missing ";" after each statement; bTerminatorSemicolon
				// writes a "/" line after each statement, as PL/SQL-style blocks need.
				ICollection vSQLs = null;
				bool bForceOneLine = true;
				bool bTerminatorSemicolon = false;
				string vComment = string.Empty;

				switch (m_vOmoObjectNode.m_vOmoObject.DatabaseObjectType)
				{
					// Index shares the Table branch, including its cast to TableBase and the table
					// comment type.
					case TypeOfDatabaseObject.Index:
					case TypeOfDatabaseObject.Table:
						vComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, m_vOmoObjectNode.m_vOmoObject.Name, OracleUILObjectType.Table);
						vSQLs = ((TableBase)m_vOmoObjectNode.m_vOmoObject).GetCreateSQLsNoTriggers(OracleUILConn.AppendSchemaName);
						break;
					case TypeOfDatabaseObject.ObjectView:
					case TypeOfDatabaseObject.RelationalView:
					case TypeOfDatabaseObject.XmlView:
						vComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, m_vOmoObjectNode.m_vOmoObject.Name, OracleUILObjectType.View);
						vSQLs = ((ViewBase)m_vOmoObjectNode.m_vOmoObject).GetCreateSQLsNoTriggers(false);
						break;
					case TypeOfDatabaseObject.Trigger:
						// The comment type for a trigger is chosen from its parent: view trigger
						// when the parent is any of the three view kinds, table trigger otherwise.
						OmoObject vParent = m_vOmoObjectNode.m_vOmoObject.Parent;
						OracleUILObjectType vTriggerType = OracleUILObjectType.TableTrigger;
						if (vParent.DatabaseObjectType == TypeOfDatabaseObject.ObjectView ||
							vParent.DatabaseObjectType == TypeOfDatabaseObject.RelationalView ||
							vParent.DatabaseObjectType == TypeOfDatabaseObject.XmlView)
						{
							vTriggerType = OracleUILObjectType.ViewTrigger;
						}
						vComment = OracleUILHelper.GetGeneratedComment(
							m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName,
							m_vOmoObjectNode.m_vOmoObject.Name,
							vTriggerType);
						vSQLs = new string[] { ((TriggerBase)m_vOmoObjectNode.m_vOmoObject).GetCreateSQL(false, OracleUILConn.AppendSchemaName) };
						bTerminatorSemicolon = true;
						break;
					case TypeOfDatabaseObject.Procedure:
						vComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, m_vOmoObjectNode.m_vOmoObject.Name, OracleUILObjectType.StoredProcedure);
						vSQLs = new string[] { ((StoredProcedure)m_vOmoObjectNode.m_vOmoObject).GetCreateSQL(false, OracleUILConn.AppendSchemaName) };
						bTerminatorSemicolon = true;
						break;
					case TypeOfDatabaseObject.Function:
						vComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, m_vOmoObjectNode.m_vOmoObject.Name, OracleUILObjectType.Function);
						vSQLs = new string[] { ((Function)m_vOmoObjectNode.m_vOmoObject).GetCreateSQL(false, OracleUILConn.AppendSchemaName) };
						bTerminatorSemicolon = true;
						break;
					case TypeOfDatabaseObject.Sequence:
						vComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, m_vOmoObjectNode.m_vOmoObject.Name, OracleUILObjectType.Sequence);
                        // Sequences, synonyms and XML schemas get a ";" but no "/" line, for
                        // example "CREATE SEQUENCE S" is written as "CREATE SEQUENCE S;".
                        vSQLs = new string[] { ((Sequence)m_vOmoObjectNode.m_vOmoObject).GetCreateSQL(OracleUILConn.AppendSchemaName) };
						break;
					case TypeOfDatabaseObject.Synonym:
						vComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, m_vOmoObjectNode.m_vOmoObject.Name, OracleUILObjectType.Synonym);
						vSQLs = new string[] { ((Synonym)m_vOmoObjectNode.m_vOmoObject).GetCreateSQL(OracleUILConn.AppendSchemaName) };
						break;
					case TypeOfDatabaseObject.XmlSchema:
						vComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, m_vOmoObjectNode.m_vOmoObject.Name, OracleUILObjectType.XMLSchema);
						vSQLs = new string[] { ((XMLSchema)m_vOmoObjectNode.m_vOmoObject).GetRegisterSQL(OracleUILConn.AppendSchemaName) };
						break;
					case TypeOfDatabaseObject.Package:
						vComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, m_vOmoObjectNode.m_vOmoObject.Name, OracleUILObjectType.Package);
						vSQLs = new string[] { ((Package)m_vOmoObjectNode.m_vOmoObject).GetCreateSQL(false, OracleUILConn.AppendSchemaName) };
						bTerminatorSemicolon = true;
						break;
					case TypeOfDatabaseObject.PackageBody:
						vComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, m_vOmoObjectNode.m_vOmoObject.Name, OracleUILObjectType.PackageBody);
						vSQLs = new string[] { ((PackageBody)m_vOmoObjectNode.m_vOmoObject).GetCreateSQL(false, OracleUILConn.AppendSchemaName) };
						bTerminatorSemicolon = true;
						break;
					case TypeOfDatabaseObject.CollectionType:
						vComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, m_vOmoObjectNode.m_vOmoObject.Name, OracleUILObjectType.Varray);
						vSQLs = new string[] { ((CollectionType)m_vOmoObjectNode.m_vOmoObject).GetCreateSQL(false, OracleUILConn.AppendSchemaName) };
						bTerminatorSemicolon = true;
						break;
					case TypeOfDatabaseObject.ObjectType:
						vComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, m_vOmoObjectNode.m_vOmoObject.Name, OracleUILObjectType.OBJECT);
						vSQLs = new string[] { ((ObjectType)m_vOmoObjectNode.m_vOmoObject).GetCreateSQL(false, OracleUILConn.AppendSchemaName) };
						bTerminatorSemicolon = true;
						break;
					case TypeOfDatabaseObject.ObjectTypeBody:
						vComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, m_vOmoObjectNode.m_vOmoObject.Name, OracleUILObjectType.UDTTypeBody);
						vSQLs = new string[] { ((ObjectTypeBody)m_vOmoObjectNode.m_vOmoObject).GetCreateSQL(false, OracleUILConn.AppendSchemaName) };
						bTerminatorSemicolon = true;
						break;
					case TypeOfDatabaseObject.Queue:
						vComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, m_vOmoObjectNode.m_vOmoObject.Name, OracleUILObjectType.Queue);
                            
						// The queue, its subscribers and its propagations are joined into one
						// text, each part followed by a line holding only "/".
						Queue vQueue = (Queue)m_vOmoObjectNode.m_vOmoObject;

						StringBuilder vBuilder = new StringBuilder(500);
						vBuilder.Append(vQueue.GetCreateSQL(OracleUILConn.AppendSchemaName));

						vBuilder.Append("\r\n").Append('/').Append("\r\n");
						foreach (Subscriber vSub in vQueue.Subscribers)
						{
							// Each subscriber and propagation is loaded before its create
							// statement is read.
							if (!vSub.IsInitialized)
							{
								vSub.Initialize();
							}
							vBuilder.Append(vSub.GetCreateSQL(false, OracleUILConn.AppendSchemaName));
							vBuilder.Append("\r\n").Append('/').Append("\r\n");
						}
						foreach (Propagation vProp in vQueue.Propagations)
						{
							if (!vProp.IsInitialized)
							{
								vProp.Initialize();
							}
							vBuilder.Append(vProp.GetCreateSQL(false, OracleUILConn.AppendSchemaName));
							vBuilder.Append("\r\n").Append('/').Append("\r\n");
						}

						vSQLs = new string[] { vBuilder.ToString() };

						// The joined queue text already ends with "/" lines, so no ";" is
						// appended.
						bForceOneLine = false;
						break;
					case TypeOfDatabaseObject.QueueTable:
						vComment = OracleUILHelper.GetGeneratedComment(m_vOmoObjectNode.m_vOmoObject.OwnerSchemaName, m_vOmoObjectNode.m_vOmoObject.Name, OracleUILObjectType.QueueTable);

						QueueTable queueTable = (QueueTable)m_vOmoObjectNode.m_vOmoObject;
						vSQLs = new string[] { queueTable.GetCreateSQL(OracleUILConn.AppendSchemaName, queueTable.IsMultiConsumer, queueTable.IsSecure) };
						bTerminatorSemicolon = true;
						break;
					default:
						vComment = string.Empty;
						// Unknown types are only written to debug output; the method returns
						// before the header comment is written.
						OracleSVCDbg.WriteLine(OracleSENodeBaseJobItem.s_vUnhandledObjectTypeMessage, m_vOmoObjectNode.m_vOmoObject.GetType().ToString());
						return false;
				}

				// The generated header comment comes before the statements of the object.
				vSW.WriteLine(vComment);

				foreach (string vSql in vSQLs)
				{
					// Statements that already end in ";" are written unchanged apart from
					// control-character replacement, so no second ";" is added.
					if (vSql.EndsWith(";"))
					{
						vSW.WriteLine(OracleUILHelper.ReplaceCntlChar(vSql));
					}
					else
					{
						if (bForceOneLine)
						{
							vSW.WriteLine("{0};", OracleUILHelper.ReplaceCntlChar(vSql));
						}
						else
						{
							vSW.WriteLine("{0}", OracleUILHelper.ReplaceCntlChar(vSql));
						}
					}
					// For example a procedure whose text lacks a final ";" is written as the text
					// plus ";" and then a line with "/".
					if (bTerminatorSemicolon)
						vSW.WriteLine('/');
				}
			}

			return true;
		}

		/// <summary>
		/// Writing into a project uses the same script output; where the writer leads is up to the
		/// caller.
		/// </summary>
		virtual protected bool DoGenerateScriptToProject(object actor, object[] args)
		{
			return DoGenerateScript(actor, args);
		}

		/// <summary>
		/// Before a compile, saves any open editor document for the object that has unsaved
		/// changes, so the compile uses the edited source.
		/// </summary>
		virtual protected bool DoCompileObjectSetup(object actor, object[] args)
		{
			OracleUILMethodDoc vDoc = null;
			string sDocId = null;
			bool bRet = false;

			var vIdx = -1;
			string sSchema = null;
			// Node ids below -1 are negated, and the owning schema is found the same way as in
			// DoExecuteDelete.
			var m_vNodeItemId = m_vOmoObjectNode.m_vNodeItemId;
			if (m_vNodeItemId < -1)
				m_vNodeItemId = -m_vNodeItemId;
			var vHA = m_vParentBatchJob.m_vHierarchyAccessor;
			vIdx = OracleEventCommandHandler.FindParentType(vHA, m_vNodeItemId, "Schema");
			if (vIdx != -1)
				sSchema = ((object[])vHA.GetObjectIdentifier(vIdx))[0] as string;
			// This connection context is used below to build the document id of the object's
			// editor window.
			var vUILConnCtx = (vHA.Connection.ConnectionSupport as OracleConnectionSupport).GetOracleUILConnectionCtx(sSchema);

			try
			{
				// Loads details only for objects that exist in the database.
				if (!m_vOmoObjectNode.m_vOmoObject.IsInitialized && m_vOmoObjectNode.m_vOmoObject.State == ObjectState.InDatabase)
				{
					m_vOmoObjectNode.m_vOmoObject.Initialize();
				}
				sDocId = OracleUILMethodDoc.GetDocId(vUILConnCtx.UILConn, m_vOmoObjectNode.m_vOmoObject);

				vDoc = (OracleUILMethodDoc)OracleUILGlobal.GetDoc(sDocId);

				if (vDoc != null)
				{
					try
					{
						// Saves when the document has unsaved changes or the object has been
						// deleted; a failed save returns false.
						if (vDoc.IsDirty || OracleUILHelper.IsObjectDeleted(m_vOmoObjectNode.m_vOmoObject))
						{
							bRet = vDoc.OnSave(
									new OracleUILDocDataSaveArgs(OracleUILDocDataSaveType.Save));
							if (!bRet)
							{
								return bRet;
							}
						}
					}
					catch (OmoException)
					{
						// If the dirty or deleted check throws a database error, the document is
						// saved anyway, with the same result handling.
						bRet = vDoc.OnSave(
								new OracleUILDocDataSaveArgs(OracleUILDocDataSaveType.Save));
						if (!bRet)
						{
							return bRet;
						}
					}
					catch (Exception exn)
					{
						OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
							string.Format(
							OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
						OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(exn.Message);
						OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
						// The message box is only shown when the UI context allows prompting; the
						// method then returns false.
						if (OracleUILGlobal.UILContext.CanPrompt)
							OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
								string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCompilingError), vDoc.Caption) + "\n" + exn.Message,
								0u, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
						return false;
					}
				}
			}
			catch (Exception e)
			{
				// Errors outside the document save are logged, printed and shown in a warning box,
				// but the method still returns true.
				OracleSVCDbg.WriteLine(e);
				OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(e.Message);
				OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
					OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));
				OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow), e.Message,
					0u, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
			}
			return true;
		}

		/// <summary>
		/// Completion step after a failed compile; any exception while logging the errors gives
		/// false instead of being thrown.
		/// </summary>
		virtual protected bool DoCompileObjectLogErrors(object actor, object[] args)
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
		/// Completion step after a successful compile; it prints the success line and the footer
		/// that DoCompile left open.
		/// </summary>
		virtual protected bool DoCompileObjectCompleted(object actor, object[] args)
		{
			try
			{
				OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
					string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
				OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
			}
			catch
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Removes the node from the explorer after a drop; any exception is swallowed and the step
		/// always returns true.
		/// </summary>
		virtual protected bool DoDeleteObjectCompletion(object actor, object[] args)
		{
			try
			{
				// Same id rule as elsewhere: ids below -1 are negated before use.
				var m_vNodeItemId = m_vOmoObjectNode.m_vNodeItemId;
				if (m_vNodeItemId < -1)
					m_vNodeItemId = -m_vNodeItemId;

				m_vParentBatchJob.m_vHierarchyAccessor.DropObjectNode(m_vNodeItemId);
			}
			catch
			{
			}
			return true;
		}

		/// <summary>
		/// Setup step for objects that were missing at construction; ItemName falls back to the
		/// hierarchy path since no object is loaded.
		/// </summary>
		virtual protected bool DoReportObjectNotFound(object actor, object[] args)
		{
			try
			{
				OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow), string.Format(
					OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelectionObjectNotFound), ItemName),
					0u, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
			}
			catch
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Completion step after a dependency failure: asks whether to force the drop, showing the
		/// stored error message or null if none was kept.
		/// </summary>
		virtual protected bool DoInquireForcedDrop(object actor, object[] args)
		{
			try
			{
				switch (OracleBatchProcessingErrorDialog.ShowMessageBox(string.Format(
					OracleSVCRes.GetString(OracleRESStr.DialogCaptionSEProcessingError), m_vParentBatchJob.JobName),
					(s_vLastException == null ? null : s_vLastException.Message),
					string.Format(OracleSVCRes.GetString(OracleRESStr.MsgForceDropSchemaObject), ItemName),
					15))
				{
					// Yes adds a new forced-drop item for the same node to the job's item list.
					case OracleBatchProcessingErrorDialog.OracleBatchProcessingErrorDialogResult.Yes:
						m_vParentBatchJob.JobItems.AddElement(
							new OracleSENodeJobItem(m_vParentBatchJob, m_vOmoObjectNode, true), 0);
						break;
					// Yes to All also sets the job-wide force flag, so later plain delete items
					// use the forced drop through DoDelete.
					case OracleBatchProcessingErrorDialog.OracleBatchProcessingErrorDialogResult.YesToAll:
						m_vParentBatchJob.m_vForceDrop = true;
						m_vParentBatchJob.JobItems.AddElement(
							new OracleSENodeJobItem(m_vParentBatchJob, m_vOmoObjectNode, true), 0);
						break;
					// No to All sets the ignore flag, so later dependency failures cancel the
					// remaining nodes instead of prompting.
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

		#endregion Protected Methods/Events

		#region Private Methods/Events

		/// <summary>
		/// Prints the compile errors and adds them to the task list against a text buffer filled
		/// with the object's source text, using the document id with an "oracle:" prefix.
		/// </summary>
		private void LogObjectErrorsInTaskList()
		{
			SourceTypeBase vST = m_vOmoObjectNode.m_vOmoObject as SourceTypeBase;
			ErrorCollection vErrors = vST.Errors;
			// Nothing is logged when the object has no error collection.
			if (vErrors != null)
			{
				OracleUILHelper.DisplayErrorsInOutputWindow(vErrors);

				OracleUILCodeDocData vCodeDocData = new OracleUILCodeDocData();
				OracleVSGCodeDocData vVSGCodeDocData = new OracleVSGCodeDocData(vCodeDocData);
				vCodeDocData.TextData = vST.SourceText;
				vVSGCodeDocData.SetVsTextLines();
				string sDocId = "oracle:" + OracleUILMethodDoc.GetDocId(m_vParentBatchJob.m_vUILConn, m_vOmoObjectNode.m_vOmoObject);
				OracleUILHelper.DisplayTextErrorsInTaskList(sDocId, vVSGCodeDocData.VsTextLines, vErrors);
			}
		}

		#endregion Private Methods/Events
	}
}
