namespace Oracle.VsDevTools.DDEX
{
    using System;
    using Microsoft.VisualStudio.Data;
    using Microsoft.VisualStudio.Data.Framework;
    using Oracle.Management.Omo;
    using Oracle.VsDevTools.DDEX_Interface;

    /// <summary>
    /// Command handler for synonym nodes in the database explorer. It registers the commands a
    /// synonym supports and carries out edit, script, drop, privileges, query and rename against
    /// the database through the connection context for the synonym's owner.
    /// </summary>
    internal class OracleSynonymCommandHandler : OracleBaseCommandHandler
    {
        public OracleSynonymCommandHandler()
            : base()
        {
        }

        /// <summary>
        /// Initialize command handlers for all commands supported
        /// </summary>
        protected override void InitializeCommands()
        {
            // Every command below is registered on, visible and enabled. Each entry is keyed by
            // its command set and numeric id, so the id given to OracleVSGCmd must match the one
            // in its OleCommand key.
            OracleVSGCmd vsgCmd = null;

            // Edit Synonym
            vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 3u);
            vsgCmd.On = true;
            vsgCmd.Hidden = false;
            vsgCmd.Enabled = true;
            vsgCmd.Execed += new OracleVSGCmdExecHandler(OnEdit);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 3),
                                           vsgCmd);

			// Generate Create Script
            vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 62u);
            vsgCmd.On = true;
            vsgCmd.Hidden = false;
            vsgCmd.Enabled = true;
            vsgCmd.Execed += new OracleVSGCmdExecHandler(OnGenerateCreateScript);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 62),
                            vsgCmd);

			// Generate Create Script to a project. This uses the same setup as the plain script
			// command but has its own id and handler.
			vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 87u);
            vsgCmd.On = true;
            vsgCmd.Hidden = false;
            vsgCmd.Enabled = true;
            vsgCmd.Execed += new OracleVSGCmdExecHandler(OnGenerateCreateScriptToProject);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 87),
                            vsgCmd);

			// Delete Synonym
			vsgCmd = new OracleVSGCmd(OracleEXTVs.guidVSStd97, 17u);
            vsgCmd.On = true;
            vsgCmd.Hidden = false;
            vsgCmd.Enabled = true;
            vsgCmd.Execed += new OracleVSGCmdExecHandler(OnDrop);
            m_vCommands.Add(new OleCommand(OracleEXTVs.guidVSStd97, 17),
                            vsgCmd);

			// Synonym Object privileges
            vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 76u);
            vsgCmd.On = true;
            vsgCmd.Hidden = false;
            vsgCmd.Enabled = true;
            vsgCmd.Execed += new OracleVSGCmdExecHandler(OnPrivileges);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 76),
                            vsgCmd);

			// Go to SQL Editor
            vsgCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 54u);
            vsgCmd.On = true;
            vsgCmd.Hidden = false;
            vsgCmd.Enabled = true;
            vsgCmd.Execed += new OracleVSGCmdExecHandler(OnLaunchQueryCommand);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 54),
                            vsgCmd);

            //Rename Synonym
            vsgCmd = new OracleVSGCmd(OracleEXTVs.guidVSStd97, 150u);
            vsgCmd.On = true;
            vsgCmd.Hidden = false;
            vsgCmd.Enabled = true;
            vsgCmd.Execed += new OracleVSGCmdExecHandler(OnRename);
            m_vCommands.Add(new OleCommand(OracleEXTVs.guidVSStd97, 150),
                            vsgCmd);
        }

        /// <summary>
        /// Handles Edit Command: Launch Designer for existing Synonym
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnEdit(object sender, OracleVSGCmdExecArgs args)
        {
            const string logSrc = "OracleSynonymCommandHandler.OnEdit";

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, logSrc, "Begin Launching Synonym Designer for existing synonym object");
            
            // The first argument is taken to be an OracleCommandArguments. If it is not, args0 is
            // null and the read of m_vItemID below throws before the try block can log it.
            OracleCommandArguments args0 = args.Args[0] as OracleCommandArguments;
            DataViewHierarchyAccessor hierarchyAccessor = DataViewHierarchyAccessor;
            OracleConnectionSupport connSup = hierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
            int itemID = args0.m_vItemID;
			
			try
			{

                // Displays SqlStatement Traces
                OracleProviderUtilities.DisplayStatementTracing(connSup.UILConnection.Name);

                // Name and Owner are read from the explorer node, not the database. They can
                // therefore describe a synonym that has since been dropped elsewhere, which the
                // existence check below catches.
                string synonymName = hierarchyAccessor.GetObjectProperty(itemID, "Name") as string;
                string owner = hierarchyAccessor.GetObjectProperty(itemID, "Owner") as string;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, logSrc, string.Format("Launching Synonym Designer for existing synonym object: {0}.{1}", owner, synonymName));

                // The connection context is fetched per owner, so a synonym in another schema is
                // loaded through its owner's context.
                OracleUILConnCtx connCtx = connSup.GetOracleUILConnectionCtx(owner);

                // Get Oracle Object via DNO
                Synonym synonym = connCtx.GetSynonym(synonymName, owner);

                // Hack Alert: Determine if the object exists in the database
                if (null == synonym || synonym.State == ObjectState.NotInDatabase)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, logSrc, string.Format("Cannot Launch Synonym Designer for existing synonym object: {0}.{1}. Synonym object does not exist in the database", owner, synonymName));

                    HandleObjectNotFound(itemID);
                    return;
                }

                // The refresh handler is given the parent node path (property -1000 is read as the
                // parent item id) and the item's own path. This lets the explorer be refreshed
                // after the designer saves.
                OracleRefreshObjectEventCommandHandler evtHandler = new OracleRefreshObjectEventCommandHandler(hierarchyAccessor,
                                                                                                               OracleEventCommandHandler.GetNodePath(hierarchyAccessor, (int)hierarchyAccessor.GetProperty(itemID, -1000)),
                                                                                                               OracleEventCommandHandler.GetNodePath(hierarchyAccessor, itemID));
                // Launch Synonym Designer for existing synonym object
                OracleUILSynonymDesignerDocData.LaunchDocWindow(synonymName,
                                                               owner,
                                                               connCtx,
                                                               evtHandler);
            }
            catch (OmoException omoException)
            {
                OracleSVCDbg.WriteLine(omoException);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, logSrc, "Synonym no longer exists in the database", omoException);

                // Only "object deleted" and "object does not exist" errors prune the explorer
                // node. Any other OmoException is logged and ignored.
                if (OracleOmoErrors.OBJECT_DELETED == omoException.ErrorCode ||
                    OracleDatabaseErrors.IsObjectNotExistsError(omoException.ErrorCode))
                {
                    HandleObjectNotFound(itemID);
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, logSrc, "Exception when launching Synonym Designer for existing synonym object", ex);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, logSrc, "End Launching Synonym Designer for existing synonym object");
            }
        }

        /// <summary>
        /// Handles the Generate Create Script command for Synonyms
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        internal override void OnGenerateCreateScript(object sender, OracleVSGCmdExecArgs args)
        {
            const string logSrc = "OracleSynonymCommandHandler.OnGenerateCreateScript";

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, logSrc, "Begin Generating Create Script for synonym object");

            OracleCommandArguments args0 = args.Args[0] as OracleCommandArguments;
            DataViewHierarchyAccessor hierarchyAccessor = DataViewHierarchyAccessor;
            OracleConnectionSupport connSup = hierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
            int itemID = args0.m_vItemID;
			
			try
			{
                // Displays SqlStatement Traces
                OracleProviderUtilities.DisplayStatementTracing(connSup.UILConnection.Name);

                string synonymName = hierarchyAccessor.GetObjectProperty(itemID, "Name") as string;
                string owner = hierarchyAccessor.GetObjectProperty(itemID, "Owner") as string;

                OracleUILConnCtx connCtx = connSup.GetOracleUILConnectionCtx(owner);

                // Get Oracle Object via DNO
                Synonym synonym = connCtx.GetSynonym(synonymName, owner);

                // Check if object could not be found. This check is needed since the act of creating the DNO
                // does not actually fetch the object from the database, and as a result a null condition
                // could occur if the object was deleted through another source.
                 // Hack Alert: Determine if the object exists in the database
                if (null == synonym || synonym.State == ObjectState.NotInDatabase)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, logSrc, string.Format("Error - Cannot generate create script for synonym object: {0}.{1}. Synonym object does not exist in the database", owner, synonymName));

                    HandleObjectNotFound(itemID);
                    return;
                }

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, logSrc, string.Format("Generating Create Script for synonym object: {0}.{1}", owner, synonymName));

                // Since DNO is already obtained, upon calling Initialize() by the GenerateSqlDialog
                // will result in a noop since the synonym is already in the Initialized state.
                // Hence, we need to force a Refresh() in order for the GenerateSqlDialog
                // to get the definition of the object.
                if (!synonym.IsInitialized)
                {
                    synonym.Initialize();
                }
                synonym.Refresh();

                // The explorer node is refreshed after the database refresh so the tree matches
                // what is about to be scripted.
                HierarchyRefreshNode(hierarchyAccessor, itemID, false);

                // Launch Generate Sql Dialog
                OracleUILGenerateSqlDialog createScriptDialog = new OracleUILGenerateSqlDialog(connCtx.UILConn, new OmoObject[] { synonym });
                createScriptDialog.Run();
            }
            catch (OmoException omoException)
            {
                OracleSVCDbg.WriteLine(omoException);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, logSrc, "Synonym no longer exists in the database", omoException);

                if (OracleOmoErrors.OBJECT_DELETED == omoException.ErrorCode ||
                    OracleDatabaseErrors.IsObjectNotExistsError(omoException.ErrorCode))
                {
                    HandleObjectNotFound(itemID);
                }
            }
			catch (Exception ex)
			{
                OracleSVCDbg.WriteLine(ex);
                
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, logSrc, "Exception when Generating Create Script for synonym object", ex);
			}
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, logSrc, "End Generating Create Script for synonym object");
            }
        }

        /// <summary>
        /// Phase 1 Drop: Get the Synonym object to drop
        /// </summary>
        /// <param name="objectName"></param>
        /// <param name="itemId"></param>
        /// <param name="omoObject"></param>
        /// <returns></returns>
        protected override bool OnPreDropData(string objectName,
                                              string schemaName,
                                              string nodeName,
                                              int itemId,
                                              string objTypename,
                                              OracleUILConnCtx connCtx,
                                              out OmoObject omoObject,
                                              out bool bCanForceDrop)
        {
            omoObject = null;
            // A synonym never blocks a drop through dependents, so a forced drop is always
            // allowed.
            bCanForceDrop = true; // For Synonyms no dependent can be found

            // Displays SqlStatement Traces
            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);

            // Get Oracle Object via DNO to Drop
            omoObject = connCtx.GetSynonym(objectName, schemaName);

            // Check if object could not be found. This check is needed since the act of creating the DNO
            // does not actually fetch the object from the database, and as a result a null condition
            // could occur if the object was deleted through another source.
            return OnObjectDeletedPromptUser(omoObject,
                                             connCtx,
                                             nodeName,
                                             itemId,
                                             objTypename,
                                             TypeOfDatabaseObject.Synonym,
                                             false);
        }


        /// <summary>
        /// Override for handling Synonym object
        /// </summary>
        /// <param name="omoObject"></param>
        /// <param name="itemId"></param>
        /// <param name="justDoTheCleanUp"></param>
        protected override void OnDropData(OmoObject omoObject, OracleUILConnCtx connCtx, int itemId, bool justDoTheCleanUp)
        {
            // A null object means phase 1 found nothing to drop, so there is nothing to do here.
            if (null == omoObject)
            {
                return;
            }

            // Displays SqlStatement Traces
            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);

            // Drops the Synonym object
            Synonym synonym = omoObject as Synonym;

            // When justDoTheCleanUp is true the database drop is skipped and only the base
            // explorer cleanup runs. This covers an object that is already gone.
            if (!justDoTheCleanUp)
            {
                // The synonym is initialized before GetDropSQL so the echoed statement can be
                // built. That SQL is shown in the output pane before the drop itself runs.
                synonym.Initialize();
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(synonym.GetDropSQL(OracleUILConn.AppendSchemaName));

                // Synonym does not support Cascade option
                synonym.Drop(OracleUILConn.AppendSchemaName);
            }

            // Call OnDropData as well
            base.OnDropData(omoObject, connCtx, itemId, justDoTheCleanUp);
            synonym = null;
        }

		/// <summary>
        /// Override for handling Synonym object
		/// </summary>
		/// <param name="omoObject"></param>
        /// <param name="itemId"></param>
		protected override void OnForceDropData(OmoObject omoObject, OracleUILConnCtx connCtx, int itemId)
		{
            // Displays SqlStatement Traces
            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);

            // Drops with FORCE option the Synonym object
			Synonym synonym = omoObject as Synonym;

            // Unlike OnDropData there is no null check here, so a null or non-Synonym omoObject
            // throws on Initialize.
            synonym.Initialize();
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(synonym.GetDropForceSQL(OracleUILConn.AppendSchemaName));
            synonym.DropForce(OracleUILConn.AppendSchemaName);

            // Call OnDropData as well
            base.OnDropData(omoObject, connCtx, itemId, false);
            synonym = null;
		}

        /// <summary>
        /// Handles the rename of synonym object
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnRename(object sender, OracleVSGCmdExecArgs args)
        {
            // Rename is a two-step protocol. Without arguments, the item path is fetched; with
            // arguments, the last argument is the new name. When a path is found nothing more
            // happens. When the arguments exist but the last one is null, the current name is
            // returned as the default text for the input box.
            OracleConnectionSupport connSup = DataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
            OracleCommandArguments args0 = args.Args[0] as OracleCommandArguments;
            int itemID = args0.m_vItemID;

            DataViewHierarchyAccessor hierarchyAccessor = DataViewHierarchyAccessor;

            string itemPath = null;

            object[] vObjInput = ((OracleCommandArguments)args.Args[0]).m_vArguments as object[];

            // If there is no parameter with the new name, get the explorer item path of the synonym itself.
            if (null == vObjInput)
            {
                itemPath = (string)hierarchyAccessor.GetProperty(itemID, -2003);
            }

            // Displays SqlStatement Traces
            OracleProviderUtilities.DisplayStatementTracing(connSup.UILConnection.Name);

            // itemPath stays null whenever vObjInput is non-null. If vObjInput is null and
            // property -2003 also returns null, vObjInput.Length below throws.
            if (null == itemPath)
            {
                int nArgsLen = vObjInput.Length;

                // If there is a parameter with the new name, then rename the synonym.
                if (nArgsLen > 0 &&
                    vObjInput[nArgsLen - 1] != null)
                {
                    try
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleSynonymCommandHandler.OnRename", "Begin renaming synonym object");

                        string owner = hierarchyAccessor.GetObjectProperty(itemID, "Owner") as string;

                        //
                        // Check for the connection owner and synonym owner to determine if 
                        // renaming this synonym will be allowed.  A synonym owned by this 
                        // user in this connection can be renamed, so check it first.
                        // Connection user - method OnRename owner check
                        // ConnA           - SYNGRP.SYNONYM1
                        //
                        if (string.Compare(owner, connSup.UILConnection.UserId) != 0)
                        {
                            throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgErrorRenamingSEObject));
                        }

                        string newName = (vObjInput[nArgsLen - 1] as string);
                        string synName = hierarchyAccessor.GetObjectProperty(itemID, "Name") as string;

                        // The typed name is unquoted before it is compared, so the quoted form of
                        // the current name counts as "no change".
                        newName = OracleProviderInterfaceObjectIdentifierUtilities.UnquoteIdentifierPart(newName);

                        if (string.Compare(synName, newName) == 0)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, "OracleSynonymCommandHandler.OnRename", string.Format("Nothing to rename. New name for synonym object is same as existing name: {0}", synName));
                            return;
                        }
                        OracleUILConnCtx connCtx = connSup.GetOracleUILConnectionCtx(owner);


                        // Check if this object type currently has a designer document window open
                        string docId = OracleUILDocDataBase.GetDocId(newName,
                                                                     owner,
                                                                     "Synonym",
                                                                     connCtx.UILConn.Id);
                        string nameOfDesigner = string.Empty;
                        if (OracleUILHelper.IsDesignerOpen(docId, out nameOfDesigner, null))
                        {
                            OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                                                          nameOfDesigner,
                                                                          0u,
                                                                          OracleVSGMsgBoxBtns.Ok,
                                                                          OracleVSGMsgBoxBtn.Ok,
                                                                          OracleVSGMsgBoxIcon.NoIcon);
                            return;
                        }

                        //
                        // Get the synonym object to rename.
                        //
                        Synonym synonym = connCtx.GetSynonym(synName, owner);

                        // Hack Alert: Determine if the object exists in the database
                        if (null == synonym || synonym.State == ObjectState.NotInDatabase)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleSynonymCommandHandler.OnRename", string.Format("Error - Cannot rename synonym object: {0}.{1}. Synonym object does not exist in the database", owner, synName));

                            HandleObjectNotFound(itemID);
                            return;
                        }

                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, "OracleSynonymCommandHandler.OnRename", string.Format("Renaming synonym object: {0}.{1} to {2}.{3}", owner, synName, owner, newName));

                        // Since DNO is already obtained, upon calling Initialize() by the GenerateSqlDialog
                        // will result in a noop since the synonym is already in the Initialized state.
                        // Hence, we need to explictly call Initialize() in order that the Rename()
                        // method works
                        if (!synonym.IsInitialized)
                        {
                            synonym.Initialize();
                        }

                        // From here on owner, synName and newName hold the database
                        // representation. The log message in the catch below shows these converted
                        // forms.
                        owner = OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(owner);
                        synName = OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(synName);
                        newName = OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(newName);

                        OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgRenaming), OracleSVCRes.GetString(OracleRESStr.NodeTypeSyn), owner + "." + synName, owner + "." + newName));
                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(synonym.GetRenameSQL(newName, OracleUILConn.AppendSchemaName));

                        // The synonym list is reloaded before the rename. The existing designer is
                        // then looked up by its current name, before Rename changes synonym.Name.
                        connCtx.GetSynonyms();

                        // Get the existing designer so we can update its caption
                        string docId1=OracleUILDocDataBase.GetDocId(synonym.Name, synonym.OwnerSchemaName, "Synonym", connCtx.UILConn.Id);
                        // This direct cast throws if a document with this id exists but is not a
                        // synonym designer. A missing document gives null.
                        OracleUILSynonymDesignerDocData designerDoc = (OracleUILSynonymDesignerDocData)OracleUILGlobal.GetDoc(docId1);

                        try
                        {
                            synonym.Rename(newName, OracleUILConn.AppendSchemaName);
                            // On success the message is formatted with (0, 0). On failure below it
                            // uses (1, 0), which is read here as the success and failure counts.
                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
                        }
                        catch (OmoException omoException)
                        {
                            OracleSVCDbg.WriteLine(omoException);

                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleSynonymCommandHandler.OnRename", "Synonym no longer exists in the database", omoException);

                            if (OracleOmoErrors.OBJECT_DELETED == omoException.ErrorCode ||
                                OracleDatabaseErrors.IsObjectNotExistsError(omoException.ErrorCode))
                            {
                                HandleObjectNotFound(itemID);
                            }
                            else
                            {
                                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
                                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(omoException.Message);
                            }
                            return;
                        }
                        catch (Exception ex)
                        {
                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(ex.Message);

                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleSynonymCommandHandler.OnRename", string.Format("Exception when renaming synonym object in database from {0}.{1} to {2}.{3}", owner, synName, owner, newName), ex);
                            return;
                        }
                        finally
                        {
                            // The footer is written whether the rename succeeded or failed. The
                            // catches above return, so the path and designer updates run only
                            // after a successful rename.
                            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                        }
                        //
                        // Update explorer item path
                        //
                        string itemPathRename = OracleEventCommandHandler.GetNodePath(hierarchyAccessor, (int)hierarchyAccessor.GetProperty(itemID, -1000)) +
                                                '/' +
                                                OracleEventCommandHandler.OwnerNameBuildObjectId("Synonym",
                                                                        new object[]
                                                                        {
                                                                            synonym.OwnerSchemaName,
                                                                            synonym.Name
                                                                        });

                        OracleBaseCommandHandler.HierarchyUpdateNodePath(hierarchyAccessor, ref itemID, itemPathRename, false);

                        //
                        // Update designer windows if it is opened
                        //
                        if (null != designerDoc)
                        {
                            designerDoc.SynonymName = synonym.Name;
                            designerDoc.Refresh(true);

                            // The designer document key need to be reset
                            // since it is derived from the synonym name.
                            designerDoc.Id = OracleUILDocDataBase.GetDocId(synonym.Name,
                                                                           synonym.OwnerSchemaName,
                                                                           "Synonym",
                                                                           connCtx.UILConn.Id);
                            designerDoc.UpdateCaption();
                        }
                    }
                    catch (OmoException omoException)
                    {
                        OracleSVCDbg.WriteLine(omoException);

                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleSynonymCommandHandler.OnRename", "Synonym no longer exists in the database", omoException);

                        // Hack Alert: Determine if the object exists in the database
                        if (OracleOmoErrors.OBJECT_DELETED == omoException.ErrorCode ||
                            OracleDatabaseErrors.IsObjectNotExistsError(omoException.ErrorCode))
                        {
                            HandleObjectNotFound(itemID);
                        }
                    }
                    catch (Exception ex)
                    {
                        OracleSVCDbg.WriteLine(ex);

                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleSynonymCommandHandler.OnRename", "Exception when renaming synonym object", ex);

                        OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                                                      ex.Message,
                                                                      0u,
                                                                      OracleVSGMsgBoxBtns.Ok,
                                                                      OracleVSGMsgBoxBtn.Ok,
                                                                      OracleVSGMsgBoxIcon.NoIcon);
                    }
                    finally
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleSynonymCommandHandler.OnRename", "End renaming synonym object");
                    }
                }
                else
                {
                    //
                    // Else, use the synonym name as the default name
                    // for the input box
                    //
                    args0.m_vResult = hierarchyAccessor.GetObjectProperty(itemID, "Name");
                }
            }
        }

    } // class OracleSynonymCommandHandler
} // namespace Oracle.VsDevTools.DDEX
