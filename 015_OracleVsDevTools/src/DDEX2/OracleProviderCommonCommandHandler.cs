/*
 * Builds and runs the context-menu commands that the data explorer offers on this provider's
 * database nodes. Initialize fills a dictionary that maps each CommandID to a builder delegate.
 * CreateViewMenuCommand uses the incoming CommandID to build a command object bound to one of the
 * private handlers, and returns null for IDs it does not own. The rename, delete, privilege, query
 * and script handlers find the selected node through the command's view hierarchy and get the
 * provider's connection support from the explorer connection. Most then act on the matching
 * database object through a schema-specific connection context. The shared Instance carries a flag
 * that stops a second delete from starting while one is still running.
 */
using System;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.VsDevTools.DDEX_Interface;
using System.Collections.Generic;
using System.Windows.Forms.Design;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;
using System.ComponentModel.Design;
using Microsoft.VisualStudio;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Data;
using System.Collections;
using Microsoft.VisualStudio.Data.Services;
using System.Globalization;
using Queue = Oracle.Management.Omo.Queue;
using MethodBase = System.Reflection.MethodBase;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// This class provides the generic submenu handlers commands
    /// </summary>
    internal class OracleProviderCommonCommandHandler : OracleProviderBaseCommandHandler
    {
        /// <summary>
        /// Created once, when the type is first used. Instance hands out this object, so every
        /// command built through it shares the builder dictionary and the deleting flag below.
        /// </summary>
        private static OracleProviderCommonCommandHandler m_vInstance = new OracleProviderCommonCommandHandler();
        /// <summary>
        /// Re-entrancy guard for OnDelete. It is set before the delete work starts and cleared in
        /// OnDelete's finally block. A delete request that arrives while another is still prompting
        /// or dropping therefore returns at once and does nothing.
        /// </summary>
        private bool m_vDeleting = false;
        public static OracleProviderCommonCommandHandler Instance
        {
            get
            {
                return m_vInstance;
            }
        }

        /// <summary>
        /// Protected rather than private. Outside code reaches the handler through Instance, while
        /// a derived handler can still construct its own object, which then has its own deleting
        /// flag.
        /// </summary>
        protected OracleProviderCommonCommandHandler()
        {
        }

        #region Initialize Implementation override virtual method
        /// <summary>
        /// Initializes OracleProviderCommonCommandHandler
        /// </summary>
        public override void Initialize()
        {
            // Replaces any dictionary left by an earlier call instead of adding to it. CommandID
            // compares by both menu group Guid and numeric ID, so the same number under
            // OracleRESSat.guidCmdSet and under OracleEXTVs.guidVSStd97 gives two distinct keys.
            // Adding the same pair twice within one call would throw from Dictionary.Add.
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

            // The command for this ID uses the no-op handler and is hidden but supported and
            // enabled. This handler claims the ID, but no menu item shows and running it does
            // nothing.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 5000), 
                new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId, IVsDataViewHierarchy viewHierarchy,
                                CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy,
                        command, new OracleProviderCommandHandler(OnDoNothing))
                    {Visible = false, Supported = true, Enabled = true };
                }));

            //Add command to Oracle Explorer View menu for Database Query
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 54),
                new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId, IVsDataViewHierarchy viewHierarchy,
                                CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy,
                        command, new OracleProviderCommandHandler(OnLaunchQuery));
                }));

            //Add command to Oracle Explorer View menu for privileges
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 76),
                new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId, IVsDataViewHierarchy viewHierarchy, 
                                CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy,
                        command, new OracleProviderCommandHandler(OnPrivileges));
                }));

            //Add command to Oracle Explorer View menu for rename
            m_vCommandBuilderDictionary.Add(new CommandID(OracleEXTVs.guidVSStd97, 150),
                new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId, IVsDataViewHierarchy viewHierarchy,
                                CommandID command)
                {
                    // Built as the rename-specific command type because OnRename casts its
                    // argument to OracleProviderViewMenuRenameCommand to read NewName. Building
                    // this entry with the plain command type would make that cast throw inside
                    // OnRename.
                    return new OracleProviderViewMenuRenameCommand(itemId, viewHierarchy, 
                                    command, new OracleProviderCommandHandler(OnRename));
                }));

            //Add command to Oracle Explorer View menu for Delete
            m_vCommandBuilderDictionary.Add(new CommandID(OracleEXTVs.guidVSStd97, 17),
                new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId, IVsDataViewHierarchy viewHierarchy,
                                CommandID command)
                {
                    // The only entry here built with two handlers. OnUpdateCommandStatus sets
                    // Enabled for this command ID, and OnDelete does the drop;
                    // OnUpdateCommandStatus checks for ID 17, so the two must stay in step.
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy,
                        command, new OracleProviderCommandHandler(OnUpdateCommandStatus), 
                              new OracleProviderCommandHandler(OnDelete));
                }));

            //Add command to Oracle Explorer View menu for Compile/Recompile
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 35),
                new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command,
                        new OracleProviderCommandHandler(OnCompile));
                }));

            //Add command to Oracle Explorer View menu for Compile with debug
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 61),
                new OracleProviderViewMenuCommandBuilderDelegate(
                    new OracleProviderViewCommandVersionBuilder(new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                            return new OracleProviderViewMenuCommand(itemId, viewHierarchy,
                                command, new OracleProviderCommandHandler(OnCompileDebug));
                })
                , "9.2.0.0.0", null).CreateViewMenuCommand));

            //Add command to Oracle Explorer View menu for Generate Create Script
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 62),
                new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId, IVsDataViewHierarchy viewHierarchy,
                                CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy,
                        command, new OracleProviderCommandHandler(OnGenerateCreateScript));
                }));

            //Add command to Oracle Explorer View menu for Generate Create Script to Project
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 87),
                new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId, IVsDataViewHierarchy viewHierarchy,
                                CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy,
                                                command, new OracleProviderCommandHandler(OnGenerateCreateScriptToProject));
                }));

            //Add command to Oracle Explorer View menu for Filtering
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 101),
                new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId, IVsDataViewHierarchy viewHierarchy,
                                CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy,
                                                             command, new OracleProviderCommandHandler(OnFilters));
                }));
        }
        #endregion

        /// <summary>
        /// Returns the command for a registered CommandID by invoking its builder with the node's
        /// item ID and hierarchy. For an unknown ID the indexer raises KeyNotFoundException, which
        /// becomes a null result so the caller can offer the ID to other handlers.
        /// </summary>
        public override OracleProviderViewMenuCommand CreateViewMenuCommand(int itemId, IVsDataViewHierarchy viewHierarchy,
            CommandID command)
        {
            try
            {
                return m_vCommandBuilderDictionary[command](itemId, viewHierarchy, command);
            }
            catch (KeyNotFoundException)
            {
                //just ignore, ready to accept other <commandid>
                return null;
            }
        }

        /// <summary>
        /// Does nothing
        /// </summary>
        /// <param name="command"></param>
        private void OnDoNothing(OracleProviderViewMenuCommand command)
        {
        }

        /// <summary>
        /// renames the selected database object
        /// </summary>
        /// <param name="command">The details of the selected node.
        /// Used to get the new node name, connection, name, etc.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]        
        private void OnRename(OracleProviderViewMenuCommand command)
        {
            // The connection support service is taken from the explorer connection with an as
            // cast. The lines below use it without a null check, so this handler depends on the
            // provider's own support object being the registered service.
            IVsDataExplorerConnection dataExplorerConn = command.ViewHierarchy.ExplorerConnection;
            OracleProviderConnectionSupport connectionSupport =
                dataExplorerConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
            OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);
            IVsDataExplorerNode node = dataExplorerConn.FindNode(command.ItemId);
            // NewName holds the text the user typed for the node. The cast succeeds only when the
            // command was built as OracleProviderViewMenuRenameCommand, which Initialize does for
            // the rename ID.
            string displayName =
                ((OracleProviderViewMenuRenameCommand)(object)command).NewName;
            String strType = node.Object.Type.Name;
            OracleRESStr oracleRESKey = OracleRESStr.NodeTypeTab;
            string oldDocID = null;
            string parentTableName = null;

            //Don't do anything if new name is null
            if (string.IsNullOrEmpty(displayName))
            {
                return;
            }

            // The entry log here and the exit log in the finally block cover only the work from
            // this point on. The empty-name exit above writes neither.
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                    "OracleProviderCommonCommandHandler.OnRename",
                    string.Format("Begin renaming {0}", strType), 0, null);

                // Name and Schema come from the node's property bag and hold the object's current
                // name and owner in explorer form. They keep that form until the conversion to
                // database representation just before the rename.
                string name =
                    ((IDictionary<string, object>)node.Object.Properties)["Name"] as string;
                string schema =
                    ((IDictionary<string, object>)node.Object.Properties)["Schema"] as string;
                //Not an admin connection, does not want to rename other schema objects
                if (!connectionSupport.UILConnection.IsAdminConn)
                {
                    // A connection that is not an admin connection may rename only objects in its
                    // own schema. When the node's schema differs from the connection's user ID,
                    // the typed text is split into schema and name parts and checked before any
                    // lookup happens.
                    if (string.Compare(schema, connectionSupport.UILConnection.UserId) != 0)
                    {
                        //Disallow rename
                        //E.g 1. a schema name is specified in new_name and is different from current schema
                        string[] newIdentifiers =
                            OracleProviderInterfaceObjectIdentifierUtilities.DisplayNameToIdentifierPart(displayName);
                        // Any part that is present and differs counts as an error. For node
                        // HR.EMP, a schema part SCOTT differs from HR and throws, and so does any
                        // name part other than EMP. The general catch below shows the message box.
                        // When nothing differs, the method returns without renaming.
                        if ((newIdentifiers[0] != null &&
                            string.Compare(schema, newIdentifiers[0]) != 0)
                            || newIdentifiers[1] != null &&
                            string.Compare(name, newIdentifiers[1]) != 0)
                        {
                            throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgErrorRenamingSEObject));
                        }

                        //E.g. 2. There is no Schema prefix, Only new Name is given.
                        //This scenario is disallowed in SE rename,
                        //so we simply return without any message or action
                        return;
                    }
                }
                // The new name is unquoted here, and this unquoted form is used for the compare,
                // the document lookups in the switch and the rename itself.
                displayName = OracleProviderInterfaceObjectIdentifierUtilities.UnquoteIdentifierPart(displayName);

                // String.Compare is case-sensitive here. Renaming EMP to Emp counts as a change
                // and goes ahead, while EMP to EMP only writes an INFO log and returns with
                // nothing sent to the database.
                if (String.Compare(name, displayName) == 0)
                {
                    //Nothing to rename! Simple return
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, "OracleProviderCommonCommandHandler.OnRename",
                        string.Format("Nothing to rename. New name for the {1} is same as existing name: {0}", name, strType), 0, null);
                    return;
                }
                //Get required meta-data
                OracleUILConnCtx connCtx = connectionSupport.GetOracleUILConnectionCtx(schema);
                OmoObject omoObj = null;
                object[] dependentArray = null;
                object tableName;
                // Chooses, per node type, the object to rename and the resource key for the output
                // header. Top-level objects also get a designer document ID; indexes and
                // constraints get the parent table name and a prepared identifier array. Types not
                // listed reach the default and end in the not-found branch below.
                switch (strType)
                {
                    case "Sequence":
                        oldDocID = OracleUILDocDataBase.GetDocId(displayName, schema, "Sequence", connCtx.UILConn.Id);
                        omoObj = connCtx.GetSequence(name, schema);
                        oracleRESKey = OracleRESStr.NodeTypeSeq;
                        break;

                    case "Synonym":
                        oldDocID = OracleUILDocDataBase.GetDocId(displayName, schema, "Synonym", connCtx.UILConn.Id);
                        omoObj = connCtx.GetSynonym(name, schema);
                        oracleRESKey = OracleRESStr.NodeTypeSyn;
                        break;

                    case "Table":
                        oldDocID = OracleUILDocDataBase.GetDocId(displayName, schema, "Table", connCtx.UILConn.Id);
                        omoObj = connCtx.GetTable(name, schema);
                        oracleRESKey = OracleRESStr.NodeTypeTab;
                        break;

                    case "View":
                        oldDocID = OracleUILDocDataBase.GetDocId(displayName, schema, "View", connCtx.UILConn.Id);
                        omoObj = connCtx.GetView(name, schema);
                        oracleRESKey = OracleRESStr.NodeTypeView;
                        break;

                    case "TableIndex":
                        // For indexes and constraints the identifier's second element is the
                        // owning table's name. A null value there means there is no table to
                        // resolve, and the rename stops silently.
                        tableName = ((IList<object>)node.Object.Identifier)[1];
                        if (tableName == null)
                        {
                            return;
                        }

                        parentTableName = tableName as string;
                        TableBase table = connCtx.GetTable(parentTableName, schema);
                        if (table == null || table.State == ObjectState.NotInDatabase)
                        {
                            //find the table, schema nodes
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleProviderCommonCommandHandler.OnRename",
                                string.Format("Error - Cannot rename {2} object: {0}.{1}. {2} object does not exist in the database", schema, name, strType), 0, null);
                            // When the table is gone, the ItemId two levels above the index node
                            // is passed to HandleObjectNotFound, not the index node's own ID.
                            HandleObjectNotFound(command.ViewHierarchy, node.Parent.Parent.ItemId);
                            return;
                        }

                        // The table is initialized first if needed. The index is then taken from
                        // Indexes by the old name passed through Utils.AddQuotes.
                        if (!table.IsInitialized)
                        {
                            table.Initialize();
                        }

                        omoObj = table.Indexes[Utils.AddQuotes(name)];
                        // These three values become the identifier of the node inserted after the
                        // rename: owner schema, parent table and new name, e.g. HR, EMP, EMP_IDX2.
                        dependentArray = new object[3] { omoObj.OwnerSchemaName, parentTableName, displayName };
                        oracleRESKey = OracleRESStr.NodeTypeIdx;
                        break;

                    case "TableConstraint":
                        tableName = ((IList<object>)node.Object.Identifier)[1];
                        if (tableName == null)
                        {
                            return;
                        }

                        parentTableName = tableName as string;
                        table = connCtx.GetTable(parentTableName, schema);
                        if (table == null || table.State == ObjectState.NotInDatabase)
                        {
                            //find the table, schema nodes
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleProviderCommonCommandHandler.OnRename",
                                string.Format("Error - Cannot rename {2} object: {0}.{1}. {2} object does not exist in the database", schema, name, strType), 0, null);
                            HandleObjectNotFound(command.ViewHierarchy, node.Parent.Parent.ItemId);
                            return;
                        }

                        if (!table.IsInitialized)
                        {
                            table.Initialize();
                        }
                        
                        oracleRESKey = OracleRESStr.NodeTypeConstr;
                        // The node's Type property selects the collection. A value of "Ref" reads
                        // RefConstraints; anything else, including null, reads Constraints.
                        string type = ((IDictionary<string, object>)node.Object.Properties)["Type"] as string;
                        if (type == "Ref")
                        {
                            omoObj = table.RefConstraints[Utils.AddQuotes(name)];
                        }
                        else
                        {
                            omoObj = table.Constraints[Utils.AddQuotes(name)];
                        }
                        
                        // Constraint identifiers carry the Type string as a fourth value. For
                        // constraint PK1 on HR.EMP renamed to PK2 with type "Ref", the array is
                        // HR, EMP, PK2, Ref.
                        dependentArray = new object[4] { omoObj.OwnerSchemaName, parentTableName, 
                                                                        displayName, type };
                        break;

                    // Any other node type leaves both the document ID and the object null, which
                    // leads to the not-found branch below.
                    default:
                        oldDocID = null;
                        omoObj = null;
                        break;
                }
                
                // Top-level objects get a two-value identifier for the new node: owner schema and
                // new name, e.g. HR and EMP2 for a table renamed from EMP. Index and constraint
                // arrays built above are left as they are.
                if (dependentArray == null && omoObj != null)
                {
                    dependentArray = new object[2] { omoObj.OwnerSchemaName, displayName };
                }

                String oraDocID = string.Empty;
                // If the designer for the computed document ID is open, the rename stops and a
                // message box shows the text IsDesignerOpen returned in oraDocID; nothing reaches
                // the database. Indexes and constraints have a null document ID and skip this
                // check.
                if ((oldDocID != null) && (OracleUILHelper.IsDesignerOpen(oldDocID, out oraDocID, null)))
                {
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(
                        OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                        oraDocID, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                    return;
                }

                // A null object, or one marked NotInDatabase, is logged as an error.
                // HandleObjectNotFound is then called for this node with false as its third
                // argument, and the method ends.
                if (omoObj == null || omoObj.State == ObjectState.NotInDatabase)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleProviderCommonCommandHandler.OnRename",
                        string.Format("Error - Cannot rename {2} object: {0}.{1}. {2} object does not exist in the database", schema, name, strType), 0, null);
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId, false);
                    return;
                }

                //rename non-supported OmoObjects are ignored
                IOracleSupportRename renameable = omoObj as IOracleSupportRename;
                // Objects that do not implement IOracleSupportRename leave with only an INFO log
                // line, so no output pane header is written for them.
                if (renameable == null)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, "OracleProviderCommonCommandHandler.OnRename",
                        string.Format("Rename not supported for this object type {0}.", strType), 0, null);
                    return;
                }

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, "OracleProviderCommonCommandHandler.OnRename",
                    string.Format("Renaming {4} object: {0}.{1} to {2}.{3}", schema, name
                    , schema, displayName, strType), 0, null);
                //rename the database objects
                if (!omoObj.IsInitialized)
                {
                    omoObj.Initialize();
                }
                // The old name is saved before the conversion below changes name, because the
                // document lookups after the rename search by the old name.
                string oldName = name;

                // From here on schema, name and displayName hold their database representation.
                // That form is what the output header, the SQL preview and Rename receive.
                schema = OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(schema);
                name = OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(name);
                displayName = OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(displayName);
                //update the output window
                OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(
                        String.Format(OracleSVCRes.GetString(OracleRESStr.MsgRenaming), 
                                        OracleSVCRes.GetString(oracleRESKey),
                                        schema+"."+name, schema+"."+displayName));

                // The rename SQL is written to the output pane before Rename runs, so the
                // statement is visible even when the rename then fails.
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(renameable.GetRenameSQL(displayName,
                    Oracle.VsDevTools.OracleUILConn.AppendSchemaName));
                // Failures in this block are reported in the output pane and end the method. The
                // outer catches see only failures from the lookups before it and from the node and
                // document updates after it.
                try
                {
                    //Do the actual rename
                    renameable.Rename(displayName,
                        Oracle.VsDevTools.OracleUILConn.AppendSchemaName);

                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString
                        (OracleRESStr.MsgSuccess), 0, 0));
                }
                catch (OmoException ex)
                {
                    OracleSVCDbg.WriteLine(ex);

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleProviderCommonCommandHandler.OnRename",
                        string.Format("{0} no longer exists in the database", strType), 0, ex);
                    //Check if the exception is coming because of missing object in the db.
                    //If the object is missing, refresh parent node to delete missing object
                    if ((OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode) ||
                        OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode))
                    {
                        // Object-missing codes remove the stale node through HandleObjectNotFound.
                        // Any other Omo error only gets the failure line and the message text in
                        // the output pane.
                        HandleObjectNotFound(command.ViewHierarchy, command.ItemId, false);
                    }
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString
                            (OracleRESStr.MsgFailed), 1, 0));
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(ex.Message);
                    return;
                }
                catch (Exception ex)
                {
                    // Non-Omo failures are written to the output pane and logged, but unlike the
                    // outer handler they raise no message box.
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString
                            (OracleRESStr.MsgFailed), 1, 0));
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(ex.Message);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleProviderCommonCommandHandler.OnRename",
                        string.Format("Exception when renaming {4} object in database from {0}.{1} to {2}.{3}", schema, name
                    , schema, displayName, strType), 0, ex);
                    return;
                }
                finally
                {
                    // The done footer is written whether the rename succeeded or either catch
                    // returned, so the header written above is always closed.
                    OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                }
                //Update name on the Data Explorer node.
                int elementID = node.Parent.ItemId;
                // A new item ID is created, and the node is inserted under the old node's parent
                // with the identifier array built above. A failure to insert is swallowed because
                // the database change has already happened and must not be reported as a failed
                // rename.
                int newItemID = command.ViewHierarchy.CreateNewItem();
                try
                {
                    command.ViewHierarchy.InsertItem(elementID, strType, newItemID, dependentArray);
                }
                catch
                {
                } //do nothing since SQL worked and db is changed.

                //Update docs if any match old name
                switch (strType)
                {
                    // An open designer document is updated only when GetDoc finds one for the old
                    // name. Each update sets IsSERename for its duration and clears it in a
                    // finally block, even if the refresh throws.
                    case "Sequence":
                        String docID = OracleUILDocDataBase.GetDocId(oldName, omoObj.OwnerSchemaName,
                                                "Sequence",
                                                connCtx.UILConn.Id);
                        OracleUILSequenceDesignerDocData seqDoc = (OracleUILSequenceDesignerDocData)
                                        OracleUILGlobal.GetDoc(docID);
                        if (seqDoc != null)
                        {
                            seqDoc.IsSERename = true;
                            try
                            {
                                seqDoc.SequenceName = displayName;
                                seqDoc.Refresh(true);
                                //Update CE docid
                                seqDoc.Id = oldDocID;
                                seqDoc.UpdateCaption();
                            }
                            finally
                            {
                                seqDoc.IsSERename = false;
                            }
                        }

                        break;

                    case "Synonym":
                        docID = OracleUILDocDataBase.GetDocId(oldName, omoObj.OwnerSchemaName,
                                                "Synonym",
                                                connCtx.UILConn.Id);
                        OracleUILSynonymDesignerDocData synDoc = (OracleUILSynonymDesignerDocData)
                                        OracleUILGlobal.GetDoc(docID);
                        if (synDoc != null)
                        {
                            synDoc.IsSERename = true;
                            try
                            {
                                synDoc.SynonymName = displayName;
                                synDoc.Refresh(true);
                                //Update CE docid
                                synDoc.Id = oldDocID;
                                synDoc.UpdateCaption();
                            }
                            finally
                            {
                                synDoc.IsSERename = false;
                            }
                        }

                        break;

                    case "Table":
                        docID = OracleUILDocDataBase.GetDocId(oldName, omoObj.OwnerSchemaName,
                                                "Table",
                                                connCtx.UILConn.Id);
                        OracleUILTabDesDocData tabDoc = (OracleUILTabDesDocData)
                                        OracleUILGlobal.GetDoc(docID);
                        if (tabDoc != null)
                        {
                            tabDoc.IsSERename = true;
                            try
                            {
                                //As the update to name will cascade to the doc the doc also hence must be force refreshed
                                DataRow objRow = tabDoc.GetGeneralRow();
                                objRow["Name"] = omoObj.Name;
                                // After the refresh the document ID is recomputed from the
                                // object's current Name, so later lookups for the table under its
                                // new name find this document.
                                tabDoc.Refresh(true);
                                //Update doc id
                                tabDoc.Id = OracleUILDocDataBase.GetDocId(omoObj.Name, omoObj.OwnerSchemaName,
                                                "Table",
                                                connCtx.UILConn.Id);
                                tabDoc.UpdateCaption();
                            }
                            finally
                            {
                                tabDoc.IsSERename = false;
                            }
                        }

                        break;


                    case "View":
                        docID = OracleUILDocDataBase.GetDocId(oldName, omoObj.OwnerSchemaName,
                                                "View",
                                                connCtx.UILConn.Id);
                        OracleUILViewDesDocData viewDoc = (OracleUILViewDesDocData)
                                        OracleUILGlobal.GetDoc(docID);
                        if (viewDoc != null)
                        {
                            viewDoc.IsSERename = true;
                            try
                            {
                                //As the update to name will cascade to the doc the doc also hence must be force refreshed
                                DataRow objRow = viewDoc.GetGeneralRow();
                                objRow["Name"] = omoObj.Name;
                                viewDoc.Refresh(true);
                                //Update doc id
                                viewDoc.Id = OracleUILDocDataBase.GetDocId(omoObj.Name, omoObj.OwnerSchemaName,
                                                "View",
                                                connCtx.UILConn.Id);
                                viewDoc.UpdateCaption();
                            }
                            finally
                            {
                                viewDoc.IsSERename = false;
                            }
                        }

                        break;

                    // For an index, only the parent table's designer is touched. Its first
                    // OracleUIVTabDesDocView receives the old and new index names. If no designer
                    // is open for that table, nothing changes.
                    case "TableIndex":
                        //Let's find the table doc
                        docID = OracleUILDocDataBase.GetDocId(parentTableName,
                                                omoObj.OwnerSchemaName, "Table",
                                                connCtx.UILConn.Id);
                        OracleUILTabDesDocData tddd = (OracleUILTabDesDocData)(OracleUILGlobal.GetDoc(
                                                                docID));
                        if (tddd != null)
                        {
                            //Now let's see if doc is having any window opened for that
                            OracleUIVTabDesDocView tableDDView = tddd.GetDocViews(typeof(OracleUIVTabDesDocView))[0] as OracleUIVTabDesDocView;
                            if (tableDDView != null)
                            {
                                tableDDView.UpdateIndexName(oldName, omoObj.Name, omoObj.OwnerSchemaName);
                            }
                        }
                        break;

                    case "TableConstraint":
                        //Let's find the table doc
                        docID = OracleUILDocDataBase.GetDocId(parentTableName,
                                                omoObj.OwnerSchemaName, "Table",
                                                connCtx.UILConn.Id);
                        tddd = (OracleUILTabDesDocData)(OracleUILGlobal.GetDoc(
                                                                docID));
                        if (tddd != null)
                        {
                            //Now let's see if doc is having any window opened for that
                            OracleUIVTabDesDocView tableDDView = tddd.GetDocViews(typeof(OracleUIVTabDesDocView))[0] as OracleUIVTabDesDocView;
                            if (tableDDView != null)
                            {
                                tableDDView.UpdateConstraintName(oldName, omoObj.Name, omoObj.OwnerSchemaName);
                            }
                        }

                        break;

                    default:
                        //ignore the refresh call.
                        break;

                }
            }
            catch (OmoException ex)
            {
                // Omo failures from the lookups or the document updates arrive here. An
                // object-missing code removes the node through the two-argument
                // HandleObjectNotFound. Any other code is only logged, with no message to the
                // user.
                OracleSVCDbg.WriteLine(ex);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleProviderCommonCommandHandler.OnRename", 
                    String.Format("{0} no longer exists in the database", strType), 0, ex);
                //Check if the exception is coming because of missing object in the db.
                //If the object is missing, refresh parent node to delete missing object
                if ((OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode) ||
                    OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }            
            catch (Exception ex)
            {
                // Every other failure, including the schema-rule exception thrown above, is logged
                // and shown in a message box titled with the explorer window resource.
                OracleSVCDbg.WriteLine(ex);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleProviderCommonCommandHandler.OnRename",
                    string.Format("Exception when renaming {0} object", strType), 0, ex);
                //Notify user about exception
                OracleProviderUtilities.VSGPkg.ShowMessageBox(
                    OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                    ex.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
            finally
            {
                // The exit log runs on every path through the try, including the early returns for
                // unchanged names and open designers.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                    "OracleProviderCommonCommandHandler.OnRename",
                    string.Format("End renaming {0} object", strType), 0, null);
            }
        }

        /// <summary>
        /// Deletes selected Object referenced as the command
        /// </summary>
        /// <param name="command"></param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        internal void OnDelete(OracleProviderViewMenuCommand command)
        {
            // A delete is already running. This call returns before the try, so the finally below,
            // which clears the flag, does not run and cannot end the running delete's guard early.
            if (m_vDeleting)
            {
                return;
            }
            m_vDeleting = true;
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                "OracleProviderCommonCommandHandler.OnDelete", "Begin processing Delete command", 0, null);

            // Holds the single cancellation exception, built from OLE_E_PROMPTSAVECANCELLED the
            // first time one is needed. The same instance is thrown each time, so the catch blocks
            // can recognise it by reference and pass it on to the caller unchanged.
            Exception currException = null;
            // Keeps the OmoException from the first drop attempt so it can be reported after the
            // force-drop decision has been made.
            Exception outerCatchEx = null;
            string omoErrorId = null;   //id as per error message returned by OmoException
            string report = null;   //contains the ID of the object being deleted used in logs/error messages
            OmoObject omoobj = null;
            // Set only when the normal drop fails, and decides whether a force drop is offered.
            // Some error codes turn it back off.
            bool okToForce = false;
            bool isQueueOrRelated = false;
            bool contextPushed = false;

            string strOmoErrMsgText = string.Empty;
            String omoType = string.Empty;
            try
            {
                // Deleting is refused while the debugger is running. A warning is logged and
                // shown, and the finally below still clears the deleting flag.
                if (OracleProviderUtilities.VSGPkg.IsDebuggerRunning)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                        "OracleProviderCommonCommandHandler.OnDelete", "This operation is not supported while debugging.", 0, null);

                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                OracleSVCRes.GetString(OracleRESStr.MsgCmdNotSupportedDebugging),
                0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
                    return;
                }

                IVsDataExplorerConnection dataExplorerConn = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connectionSupport =
                    dataExplorerConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);
                IVsDataExplorerNode node = dataExplorerConn.FindNode(command.ItemId);

                string strname = null;
                string schema = null;

                IVsDataObjectIdentifier identifier = node.Object.Identifier;
                omoType = node.Object.Type.Name;
                // The identifier's element count decides how the name and schema are read. Any
                // count other than one to three leaves the method without a prompt or any change.
                int count = identifier.Count;

                switch (count)
                {
                    // One element gives the name only, and the report is that name, e.g. SCOTT.
                    case 1:
                        strname = identifier[0].ToString();
                        report = strname;
                        break;

                    // Two elements give schema then name; count - 2 and count - 1 are simply 0 and
                    // 1 here. E.g. HR and EMP give report HR.EMP.
                    case 2:
                        report = String.Format("{0}.{1}", identifier[count - 2], identifier[count - 1]);
                        strname = identifier[count - 1].ToString();
                        schema = identifier[0].ToString();
                        break;

                    // Three elements give schema, parent object and child name. E.g. HR, EMP, TRG1
                    // give report HR.EMP.TRG1 and strname EMP, and the trigger cases below read
                    // TRG1 from element 2.
                    case 3:
                        report = String.Format("{0}.{1}.{2}", identifier[0], identifier[1], identifier[2]);
                        strname = identifier[1].ToString();
                        schema = identifier[0].ToString();
                        break;

                    default:
                        return;
                }

                //Get required meta-data
                OracleUILConnCtx connCtx;
                // Single-element nodes carry no schema, so the context is taken for the owner
                // schema of the connection's Omo connection.
                if (count < 2)
                {
                    connCtx = connectionSupport.GetOracleUILConnectionCtx(connectionSupport.UILConnection.OmoConn.OwnerSchemaName);
                }
                else
                {
                    connCtx = connectionSupport.GetOracleUILConnectionCtx(schema);
                }
                // Pushes a UI context so prompting can be switched on for this operation. Every
                // pop below clears contextPushed, so the finally pops only if none ran.
                OracleUILGlobal.PushUILContext();
                contextPushed = true;
                OracleUILGlobal.UILContext.CanPrompt = true;   // by default we prompt for the user confirmation

                bool dropUser = false; //set to true if the for drop case and  object is user
                IVsDataExplorerNode newSelectionNode = null; //used to reset the queues category node selection post delete

                bool bIsPropagation = false;
                bool bIsSubscriber = false;

                Queue queue = null;
                // Maps the node type to the object to drop. Any type not listed leaves omoobj
                // null, and it is then passed as null to OnObjectDeletedPromptUser.
                switch (omoType)
                {
                    // Dropping a queue table also records the node two levels up, so its Queues
                    // child can be refreshed once the drop succeeds.
                    case "QueueTable":
                        omoobj = connCtx.GetQueueTable(strname, schema);
                        isQueueOrRelated = true;
                        newSelectionNode = node.Parent.Parent;
                        break;

                    // An ADDM task owned by a schema other than the logged-on one is refused with
                    // an exception. The outer catch shows it to the user and replaces it with the
                    // cancellation exception.
                    case "ADDMTask":
                        omoobj = connCtx.GetADDMTask(strname, schema);
                        if (omoobj != null && !omoobj.IsOwnerSchemaSameAsLogOnSchema)
                        {
                            throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgCannotDeleteADDMTaskSchema));
                        }
                        break;

                    case "Queue":
                        omoobj = connCtx.GetQueue(strname, schema);
                        isQueueOrRelated = true;
                        break;

                    // Subscribers and propagations are found through their owning queue, which is
                    // looked up by the node's name part. The child is then taken from the queue's
                    // collection by node name, and the flag routes the later removal through the
                    // queue.
                    case "QueueSubscriber":
                        queue = connCtx.GetQueue(strname, schema);
                        if (queue != null)
                        {
                            omoobj = queue.Subscribers[node.Object.Name];
                        }
                        bIsSubscriber = true;
                        break;
                    case "QueuePropagation":
                        queue = connCtx.GetQueue(strname, schema);
                        if (queue != null)
                        {
                            omoobj = queue.Propagations[node.Object.Name];
                        }
                        bIsPropagation = true;
                        break;
                    case "Assembly":
                        omoobj = connCtx.GetAssembly(strname, schema);
                        break;
                    case "AWRSnapshot":
                        omoobj = connCtx.GetAWRSnapshot(strname);
                        break;
                    case "Function":
                        omoobj = connCtx.GetFunction(strname, schema);
                        break;
                    case "PackageBody":
                        omoobj = connCtx.GetPackageBody(strname, schema);
                        break;
                    case "Package":
                        omoobj = connCtx.GetPackage(strname, schema);
                        break;
                    case "Procedure":
                        omoobj = connCtx.GetStoredProcedure(strname, schema);
                        break;
                    // Roles and users are looked up in the full collection by the database
                    // representation of the name. User and Schema share one path and set dropUser,
                    // which later turns on the open-document check and the schema filter cleanup.
                    case "Role":
                        omoobj = connCtx.GetRoles(false)[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(strname)];
                        break;
                    case "Schema":
                    case "User":
                        omoobj = connCtx.GetUsers(false)[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(strname)];
                        dropUser = true;
                        break;
                    case "Sequence":
                        omoobj = connCtx.GetSequence(strname, schema);
                        break;
                    case "Synonym":
                        omoobj = connCtx.GetSynonym(strname, schema);
                        break;
                    // Triggers are looked up on their parent table or view, keyed by the third
                    // identifier element wrapped in quotes. If the parent is not found, omoobj
                    // stays null.
                    case "TableTrigger":
                        TableBase table = connCtx.GetTable(strname, schema);
                        if (table != null)
                        {
                            omoobj = table.Triggers[Utils.AddQuotes(identifier[2].ToString())];
                        }

                        break;
                    case "Table":
                        omoobj = connCtx.GetTable(strname, schema);
                        break;
                    case "UserDefinedType":
                        omoobj = connCtx.GetUserDefinedType(strname, schema);
                        break;
                    case "UserDefinedTypeBody":
                        omoobj = connCtx.GetObjectTypeBody(strname, schema);
                        break;
                    case "ViewTrigger":
                        ViewBase view = connCtx.GetView(strname, schema);
                        if (view != null)
                        {
                            omoobj = view.Triggers[Utils.AddQuotes(identifier[2].ToString())];
                        }

                        break;
                    case "View":
                        omoobj = connCtx.GetView(strname, schema);
                        break;
                    case "XMLSchema":
                        omoobj = connCtx.GetXMLSchema(strname, schema);
                        break;
                    case "PluggableDB":
                        omoobj = connCtx.GetPluggableDB(strname);
                        break;
                    default:
                        omoobj = null;
                        break;
                }

                // When the prompt helper returns false, the node is cleaned up, the UI context is
                // popped and its flag cleared. Nothing further is asked or dropped.
                if (!OnObjectDeletedPromptUser(command, omoobj, connCtx, omoType, report, false))
                {
                    DoNodeCleanup(command.ViewHierarchy, command.ItemId);
                    OracleUILGlobal.PopUILContext();
                    contextPushed = false;
                    return;
                }
                IOracleDrop opDrop = omoobj as IOracleDrop;

                //check for null
                if (!bIsPropagation && !bIsSubscriber && (opDrop == null))
                {
                    OracleUILGlobal.PopUILContext();
                    contextPushed = false;
                    return;
                }
                // Initialize runs while the pushed context still allows prompting. The context is
                // popped straight after, and contextPushed is cleared so the finally block does
                // not pop it a second time.
                if (!omoobj.IsInitialized)
                {
                    omoobj.Initialize();
                }

                OracleUILGlobal.PopUILContext();  // for the initialize diagnostic msg
                contextPushed = false;

                String _objFQN = null;

                //Special treatment for xml schemas - the fully qualified url must be used for user confirmation
                if (omoobj.DatabaseObjectType == TypeOfDatabaseObject.XmlSchema)
                {
                    _objFQN = ((XMLSchema)omoobj).FullQualifiedURL;
                }
                else
                {
                    _objFQN = report;
                }

                // The confirmation names the object with its type and connection. Report HR.EMP,
                // type Table and connection MyConn give HR.EMP:Table@MyConn; an XML schema uses
                // its fully qualified URL in place of the report.
                _objFQN = _objFQN + ":" + omoType + "@" + connCtx.UILConn.Name; //attach additional info

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, "OracleProviderCommonCommandHandler.OnDelete",
                    string.Format("Displaying user confirmation for deleting {0} from the database", _objFQN), 0, null);

                String userConfMsg = null;
                //check for user
                if (dropUser)
                {
                    // When a user or schema is dropped, open documents are scanned. A user
                    // document matches on its object name, any other document on its schema name,
                    // and the first match switches to the confirmation text for open documents.
                    foreach (OracleUILDocDataBase tDoc in OracleUILGlobal.GetAllDocs())
                    {
                        if (tDoc.ObjectType == OracleUILObjectType.User ?
                            tDoc.ObjectName.Equals(strname) : tDoc.ObjectSchemaName.Equals(strname))
                        {
                            //If a doc is found with name that matches the schema being deleted
                            userConfMsg = OracleSVCRes.GetString(OracleRESStr.MsgSchemaDeleteWithDocsOpen);
                            break;
                        }
                    }
                }
                //message which will ask a confirmation to user
                if (userConfMsg == null)
                {
                    userConfMsg = OracleSVCRes.GetString(OracleRESStr.MsgDropSchemaObject);
                }
                // The confirmation defaults to No, so anything but an explicit Yes throws the
                // cancellation exception and nothing is dropped.
                OracleVSGMsgBoxBtn result = OracleProviderUtilities.VSGPkg.ShowMessageBox(
                    OracleUILGlobal.UILContext.MessageBoxTitle,
                    String.Format(userConfMsg, _objFQN),
                        0, OracleVSGMsgBoxBtns.YesNo, OracleVSGMsgBoxBtn.No, OracleVSGMsgBoxIcon.Warning);

                if (result != OracleVSGMsgBoxBtn.Yes)
                {
                    if (currException == null)
                    {
                        currException = Marshal.GetExceptionForHR(VSConstants.OLE_E_PROMPTSAVECANCELLED);
                    }
                    throw currException;
                }
                else
                {
                    // A pluggable database needs a second confirmation from
                    // ShowDropPluggableDBMsg. A false result cancels the same way as a No.
                    if ("PluggableDB" == omoType)
                    {
                        if (false == OracleUILPluggableDBUtils.ShowDropPluggableDBMsg(_objFQN))
                        {
                            if (currException == null)
                            {
                                currException = Marshal.GetExceptionForHR(VSConstants.OLE_E_PROMPTSAVECANCELLED);
                            }
                            throw currException;
                        }
                    }
                }

                //Drop the objects
                try
                {
                    // The header, the SQL preview and the drop all run inside this try, so a
                    // failed drop is handled by the catch below rather than by the outer catch.
                    OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(
                        String.Format(OracleSVCRes.GetString(OracleRESStr.MsgDeleting),
                                        (omoType + " " + report)));
                    OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
                    // omoobj is either of type (IOracleDrop) OR INSTANCE OF Subsciber or Propagation 
                    if (!bIsPropagation && !bIsSubscriber)
                    {
                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                            opDrop.GetDropSQL(Oracle.VsDevTools.OracleUILConn.AppendSchemaName));
                    }

                    // A queue is stopped before it is dropped. If stopping fails, the failure is
                    // only written to the debug output and the drop is still attempted.
                    if (omoobj.DatabaseObjectType == TypeOfDatabaseObject.Queue)
                    {
                        Queue queueObj = (Queue)omoobj;
                        try
                        {
                            queueObj.Stop(OracleUILConn.AppendSchemaName, true, true, true);
                        }
                        catch (Exception ex)
                        { //do nothing if stop fails
                            OracleSVCDbg.WriteLine(ex);
                        }
                    }
                    //If NOT propagation or subscriber Call drop, else call special
                    if (!bIsPropagation && !bIsSubscriber)
                    {
                        // The normal path for objects that implement IOracleDrop. On success the
                        // node is removed from the explorer and a success line is written.
                        opDrop.Drop(Oracle.VsDevTools.OracleUILConn.AppendSchemaName);
                    }
                    else
                    {
                        // Subscribers and propagations print their own drop SQL and are removed
                        // through the owning queue rather than through IOracleDrop.
                        if (bIsSubscriber)
                        {
                            Subscriber subscriberObj = omoobj as Subscriber;
                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                                subscriberObj.GetDropSQL(false, OracleUILConn.AppendSchemaName));

                            //Call queue object remove API
                            queue.RemoveSubscriber(subscriberObj, OracleUILConn.AppendSchemaName);
                        }

                        if (bIsPropagation)
                        {
                            Propagation propagationObj = omoobj as Propagation;
                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                                propagationObj.GetDropSQL(false, OracleUILConn.AppendSchemaName));

                            //Call queue object remove API
                            queue.RemovePropagation(propagationObj, OracleUILConn.AppendSchemaName);
                        }
                    }//end special drop
                    //Remove from Data explorer if SQL succeeds.
                    DoNodeCleanup(command.ViewHierarchy, command.ItemId);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                        String.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
                }
                catch (Exception exd)
                {
                    // Any failure first makes a force drop eligible. The Omo checks below can
                    // withdraw that.
                    okToForce = true; // allow the user to try force drop on any exception

                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                        String.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));

                    strOmoErrMsgText = string.Empty;
                    strOmoErrMsgText = exd.Message;

                    // For queue-related objects, the failure text is passed through
                    // PrepareAQErrorMessages before display.
                    if (isQueueOrRelated == true)
                    {
                        strOmoErrMsgText = OracleUILQueueDesignerBase.PrepareAQErrorMessages(strOmoErrMsgText, exd);
                    }

                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(strOmoErrMsgText);
                    OracleSVCDbg.WriteLine(exd);

                    // Try reporting any known OmoException
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleProviderCommonCommandHandler.OnDelete", 
                        string.Format("Exception when deleting {0} from database.", _objFQN), 0, exd);

                    // For Omo errors the code is kept as text. An object-missing code means the
                    // object is already gone, so the node is removed and no force drop is offered,
                    // but the error is still reported below.
                    OmoException omoEx = exd as OmoException;
                    if (omoEx != null)
                    {
                        omoErrorId = omoEx.ErrorCode.ToString(CultureInfo.InvariantCulture);

                        //Check if the exception is coming because of missing object in the db.
                        //If the object is missing, refresh parent node to delete missing object
                        if (
                            (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode) ||
                            OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
                        {
                            okToForce = false;  // set this to false to skip user confirmation for force drop
                            DoNodeCleanup(command.ViewHierarchy, command.ItemId);
                        }
                        // The code is parsed back from its invariant string. Code 1031 also
                        // withdraws the force drop; adding a case here suppresses the force-drop
                        // prompt for another code.
                        switch (Int32.Parse(omoErrorId))  //This list can be built up as more error ids are discoverd by testing
                        {
                            case 1031:
                                okToForce = false;
                                break;

                            default:
                                break;
                        }
                        // Only Omo errors are kept for reporting after the force decision. A
                        // non-Omo failure leaves outerCatchEx null, so when no force drop follows
                        // it appears only in the output pane and the method goes on to the footer.
                        outerCatchEx = omoEx; //Only this exception should be returned, the others should not overwrite
                    }
                }

                // A force drop is offered only when the drop failed, no error code withdrew the
                // offer, and the object implements IOracleDropForce.
                IOracleDropForce dropForce = omoobj as IOracleDropForce;
                if (okToForce == true && dropForce != null)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                        "OracleProviderCommonCommandHandler.OnDelete",
                        string.Format("Displaying user confirmation to force deleting {0} from database.", _objFQN), 0, null);

                    // As with the first prompt, No is the default and anything but Yes throws the
                    // cancellation exception.
                    OracleVSGMsgBoxBtn forceResult = OracleUILGlobal.VSGPkg.ShowMessageBox(
                    OracleUILGlobal.UILContext.MessageBoxTitle,
                    String.Format
                    (OracleSVCRes.GetString
                    (OracleRESStr.MsgForceDropSchemaObject), _objFQN),
                    0, OracleVSGMsgBoxBtns.YesNo, OracleVSGMsgBoxBtn.No, OracleVSGMsgBoxIcon.Warning);

                    try
                    {
                        if (forceResult != OracleVSGMsgBoxBtn.Yes)
                        {
                            if (currException == null)
                            {
                                currException = Marshal.GetExceptionForHR(VSConstants.OLE_E_PROMPTSAVECANCELLED);
                            }
                            throw currException;
                        }
                        else
                        {
                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                                String.Format(OracleSVCRes.GetString(OracleRESStr.MsgForceDeleting),
                                                (omoType + " " + report)));
                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(dropForce.
                                    GetDropForceSQL(Oracle.VsDevTools.OracleUILConn.AppendSchemaName));
                            dropForce.DropForce(Oracle.VsDevTools.OracleUILConn.AppendSchemaName);
                            DoNodeCleanup(command.ViewHierarchy, command.ItemId);
                        }
                    }
                    catch (Exception fe)
                    {
                        // The cancellation thrown just above is caught here too. It is rethrown
                        // untouched, and the outer catch rethrows it once more to the caller.
                        if (fe == currException)
                        {
                            throw;
                        }

                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                                String.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));

                        strOmoErrMsgText = string.Empty;
                        strOmoErrMsgText = fe.Message;

                        if (isQueueOrRelated == true)
                        {
                            strOmoErrMsgText = OracleUILQueueDesignerBase.PrepareAQErrorMessages(strOmoErrMsgText, fe);
                        }

                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(strOmoErrMsgText);

                        OracleSVCDbg.WriteLine(fe);
                        // Try reporting any known OmoException
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
                            "OracleProviderCommonCommandHandler.OnDelete", string.Format("Exception when force deleting {0} from database.", _objFQN), 0, fe);

                        // A failed force drop is reported in the output pane and, when the UI
                        // context allows prompting, in a message box. Either way it ends as the
                        // cancellation exception.
                        if (OracleUILGlobal.UILContext.CanPrompt)
                        {
                            strOmoErrMsgText = string.Empty;
                            strOmoErrMsgText = string.Format(OracleSVCRes.GetString(
                        OracleRESStr.MsgErrorWhileDropping), (omoType + " " + report), fe.Message);

                            if (isQueueOrRelated == true)
                            {
                                strOmoErrMsgText = OracleUILQueueDesignerBase.PrepareAQErrorMessages(strOmoErrMsgText, fe);
                            }

                            OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                            strOmoErrMsgText, 0
                            , OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);

                        }

                        if (currException == null)
                        {
                            currException = Marshal.GetExceptionForHR(VSConstants.OLE_E_PROMPTSAVECANCELLED);
                        }
                        throw currException;
                    }
                }
                else if (null != outerCatchEx)
                {
                    // The first drop failed with an Omo error and no force drop was tried. The
                    // error is shown when prompting is allowed, and the cancellation exception
                    // then skips the refresh and the schema cleanup below.
                    if (OracleUILGlobal.UILContext.CanPrompt)
                    {
                        strOmoErrMsgText = string.Empty;
                        strOmoErrMsgText = String.Format
                            (OracleSVCRes.GetString(OracleRESStr.MsgErrorWhileDropping),
                            (omoType + " " + report), outerCatchEx.Message);

                        if (isQueueOrRelated == true)
                        {
                            strOmoErrMsgText = OracleUILQueueDesignerBase.PrepareAQErrorMessages(strOmoErrMsgText, outerCatchEx);
                        }
                        OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                            strOmoErrMsgText, 0, OracleVSGMsgBoxBtns.Ok,
                            OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                    }
                    //Throw the higuest priority custom exception if any
                    if (currException == null)
                    {
                        currException = Marshal.GetExceptionForHR(VSConstants.OLE_E_PROMPTSAVECANCELLED);
                    }
                    throw currException;
                }

                // After a queue table drop, the recorded node's child of type Queues is refreshed.
                // FindChildType returns -1 when there is no such child, and nothing is refreshed
                // then.
                if (newSelectionNode != null)
                {
                    int queuesNodeItemId = OracleProviderDataExplorerConnectionUtilities.FindChildType(
                        dataExplorerConn, newSelectionNode.ItemId, "Queues");
                    if (queuesNodeItemId != -1)
                    {
                        IVsDataExplorerNode queuesPrentNew = dataExplorerConn.FindNode(queuesNodeItemId);
                        if (queuesPrentNew != null)
                        {
                            queuesPrentNew.Refresh();
                        }
                    }
                }


                // A dropped user's name is removed from the connection's saved schema filter if it
                // is listed there. The converted list is then given to the UI connection, and the
                // connection node is refreshed and expanded.
                if (dropUser)
                {
                    int userIdx = Array.IndexOf(connectionSupport.ConnectionPersistentData.ConnectionDataProperties.Schemas,
                                                       strname);
                    if (userIdx >= 0)
                    {
                        String[] allSchemas =
                                connectionSupport.ConnectionPersistentData.ConnectionDataProperties.Schemas;
                        // The new array skips the removed slot. For Schemas A, B, C and user B,
                        // userIdx is 1; the first copy takes A, and the second copies 2 - 1 = 1
                        // element from index 2, giving A, C. Array.IndexOf matches exactly, so a
                        // name in another case is not removed.
                        String[] remainingSchemas = new String[allSchemas.Length - 1];
                        Array.Copy(allSchemas, remainingSchemas, userIdx);
                        Array.Copy(allSchemas, userIdx + 1, remainingSchemas, userIdx, remainingSchemas.Length - userIdx);
                        connectionSupport.ConnectionPersistentData.ConnectionDataProperties.Schemas = remainingSchemas;

                        //now update the filter information in UIL conn which is used for comparisions for event notification
                        OracleUILHelper.ConvertSchemaNames(connectionSupport.ConnectionPersistentData.ConnectionDataProperties.Schemas,
                                                            out remainingSchemas, true);
                        // ConvertSchemaNames reuses remainingSchemas as its out parameter, so the
                        // list stored here is the converted one, not the array built above.
                        connectionSupport.UILConnection.IncludeSchemaNames = remainingSchemas;
                        dataExplorerConn.ConnectionNode.Refresh();
                        dataExplorerConn.ConnectionNode.Expand();
                    }
                }
                OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();

            }
            catch (Exception ex)
            {
                // Every exception is logged first. The cancellation exception is then rethrown as
                // is, which is how a declined prompt or an already reported failure reaches the
                // caller.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
                            "OracleProviderCommonCommandHandler.OnDelete", 
                            string.Format("Exception when processing delete command for {0}", (omoType + " " + report)), 0, ex);

                //return only the Exceptions
                if (ex == currException)
                {
                    throw;
                }
                // other exceptions are notified to the user and the function returns
                if (ex != null)
                {
                    // Any other failure, such as the ADDM ownership check or a failed lookup, is
                    // shown when prompting is allowed. It is then replaced by the cancellation
                    // exception, so callers see one kind of failure.
                    if (OracleUILGlobal.UILContext.CanPrompt)
                    {
                        strOmoErrMsgText = string.Empty;
                        strOmoErrMsgText = String.Format
                            (OracleSVCRes.GetString(OracleRESStr.MsgErrorWhileDropping),
                            (omoType + " " + report), ex.Message);

                        if (isQueueOrRelated == true)
                        {
                            strOmoErrMsgText = OracleUILQueueDesignerBase.PrepareAQErrorMessages(strOmoErrMsgText, ex);
                        }

                        OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                            strOmoErrMsgText, 0, OracleVSGMsgBoxBtns.Ok,
                            OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                    }
                    //Throw the higuest priority custom exception if any
                    if (currException == null)
                    {
                        currException = Marshal.GetExceptionForHR(VSConstants.OLE_E_PROMPTSAVECANCELLED);
                    }
                    throw currException;
                }
            }
            finally
            {
                // Runs on every path except the early return for a delete already in progress. It
                // clears the flag, and it pops the UI context only when no earlier pop has run.
                m_vDeleting = false;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                    "OracleProviderCommonCommandHandler.OnDelete",
                    "End processing delete command", 0, null);
                if (contextPushed)
                {
                    OracleUILGlobal.PopUILContext();
                }
            }
        }
        /// <summary>
        /// Launch Privilege Dialog
        /// </summary>
        /// <param name="command"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnPrivileges(OracleProviderViewMenuCommand command)
        {
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                    "OracleProviderCommonCommandHandler.OnPrivileges", "Begin launching Grant/Revoke Privileges dialog", 0, null);
                IVsDataExplorerConnection dataExplorerConn = command.ViewHierarchy.ExplorerConnection;
                // The connection support is used here only for statement tracing and to get the
                // connection context handed to the dialog.
                OracleProviderConnectionSupport connectionSupport = dataExplorerConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);
                int itemID = command.ItemId;
                string name = null;
                string schema = null;
                IVsDataExplorerNode node = dataExplorerConn.FindNode(itemID);
                string omoType = node.Object.Type.Name;

                //Test if the node is a valid privilege-bearing node before looking up the corresponding 
                //node in the dialog. Since all we get is the type name, use a dictionary for this lookup.
                OracleUILPrivilegesDialog.ObjectTypeOfNode nodeObjType;
                OracleUILPrivilegesDialog.NodeType dialogNodeType = OracleUILPrivilegesDialog.NodeType.ObjectNode;

                // The node type is mapped to a privilege object kind through a provider table. A
                // null entry means the node has no privileges to manage, and the dialog is not
                // opened.
                object oracleProviderObjectType = OracleProviderUtilities.s_vProviderObjectTypeToPrivilegeNodeTypeMapping[omoType];
                if(oracleProviderObjectType == null)
                {
                    return;
                }

                nodeObjType = (OracleUILPrivilegesDialog.ObjectTypeOfNode)oracleProviderObjectType;

                // The mapped kind picks the dialog node type: the connection node, a category node
                // with no name or schema, or an object node that needs both.
                if (nodeObjType == OracleUILPrivilegesDialog.ObjectTypeOfNode.Connection)
                {
                    dialogNodeType = OracleUILPrivilegesDialog.NodeType.ConnectionNode;
                }
                else if (OracleProviderObjectTypeNames.IsCategoryType(omoType))
                {
                    dialogNodeType = OracleUILPrivilegesDialog.NodeType.CategoryNode;

                    //For node dialog categories, there is no identifier, so the OmoObject cannot be filled in.
                }
                else
                {
                    //we need an OmoObject for this case
                    dialogNodeType = OracleUILPrivilegesDialog.NodeType.ObjectNode;

                    // Object nodes take the name from the last identifier element and, when there
                    // are two or more elements, the schema from the first. HR, EMP gives schema HR
                    // and name EMP; a single SCOTT gives name SCOTT and no schema.
                    IVsDataObjectIdentifier identifier = node.Object.Identifier;
                    int count = identifier.Count;
                    switch (count)
                    {
                        case 1:
                            name = identifier[0].ToString();
                            break;

                        default :
                            name = identifier[count - 1].ToString();
                            schema = identifier[0].ToString();
                            break;
                    }
                }

                // A null name or schema, as on connection and category nodes, is logged as empty
                // text. The connection context is then fetched for that same schema, which is null
                // in those cases.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                    "OracleProviderCommonCommandHandler.OnPrivileges",
                    string.Format("Launching Grant/Revoke Privileges dialog from {0} node {1}.{2}", omoType, schema ?? string.Empty, name ?? string.Empty), 0, null);

                //launching the dialog here - it is important that this is a modal non-blocking dialog!!
                OracleUILPrivilegesDialog.LaunchPrivilegesDialog(connectionSupport.GetOracleUILConnectionCtx(schema),
                    name, schema, nodeObjType,
                    dialogNodeType, null);
            }
            catch (Exception ex)
            {
                // Any failure is logged and shown in a message box, and the finally block writes
                // the exit log either way.
                OracleSVCDbg.WriteLine(ex);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleProviderCommonCommandHandler.OnPrivileges",
                    "Exception when Launching Grant/Revoke Privileges dialog", 0, ex);
                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                    "OracleProviderCommonCommandHandler.OnPrivileges", "End Launching Grant/Revoke Privileges dialog", 0, null);
            }
        }

        /// <summary>
        /// This method shows Oracle Query window for a connection.
        /// </summary>
        /// <param name="command"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnLaunchQuery(OracleProviderViewMenuCommand command)
        {
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleProviderCommonCommandHandler.OnLaunchQueryCommand", "Begin Launching Oracle Query Window", 0, null);
                IVsDataExplorerConnection dataExplorerConn = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connectionSupport = 
                    dataExplorerConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                OracleUIVQueryDoc docView = null;
                OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);
                // The document ID comes from the UI connection, so a second launch on the same
                // connection finds the existing query document through GetDoc and reuses it.
                String docId = OracleUILQueryDoc.GetId(connectionSupport.UILConnection);
                OracleUILQueryDoc queryDoc = (OracleUILQueryDoc)(OracleUILGlobal.GetDoc(docId));
                if (queryDoc == null)
                {
                    // A new document gets its own OracleUILConn, built from the explorer's
                    // connection, and is refreshed before use.
                    OracleUILConn conn = new OracleUILConn(connectionSupport.UILConnection);
                    queryDoc = new OracleUILQueryDoc(conn);
                    queryDoc.Refresh(true);
                }
                // The document's first existing view is reused, or a new view is created when
                // there is none. Either way the view is then made visible and active.
                IList docViews = queryDoc.GetDocViews(typeof(OracleUIVQueryDoc));
                if (docViews.Count > 0)
                {
                    docView = (OracleUIVQueryDoc)docViews[0];
                }
                else
                {
                    docView = new OracleUIVQueryDoc(queryDoc);
                }
                docView.VSGDocView.SetVisible(true, true);
            }
            catch (Exception ex)
            {
                // Failures are only logged; this command shows no message box.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleProviderCommonCommandHandler.OnLaunchQueryCommand", "Exception when Launching Oracle Query Window", 0, ex);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleProviderCommonCommandHandler.OnLaunchQueryCommand", "End Launching Oracle Query Window", 0, null);
            }
        }
        /// <summary>
        /// Handles compile menu cmd
        /// </summary>
        /// <param name="command"></param>
        private void OnCompile(OracleProviderViewMenuCommand command)
        {
            //temporary handler for out the box menu item
            IUIService uiSvc = command.ViewHierarchy.ServiceProvider.GetService(typeof(IUIService)) as IUIService;
            if (uiSvc != null)
            {

                uiSvc.ShowMessage(String.Format("This demonstrates how to use the command:\n {0}::{1}",
                    this.GetType().Name, MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// Handles compile with debug menu cmd
        /// </summary>
        /// <param name="command"></param>
        private void OnCompileDebug(OracleProviderViewMenuCommand command)
        {
            //temporary handler for out the box menu item
            IUIService uiSvc = command.ViewHierarchy.ServiceProvider.GetService(typeof(IUIService)) as IUIService;
            if (uiSvc != null)
            {

                uiSvc.ShowMessage(String.Format("This demonstrates how to use the command:\n {0}::{1}",
                    this.GetType().Name, MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// This method generates a DDL create script for the selected Connection and opens
        /// it in a SQL editor window.
        /// </summary>
        /// <param name="command">Command</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnGenerateCreateScript(OracleProviderViewMenuCommand command)
        {
            // One caller name is shared by every log line, so the entry, error and exit entries
            // can be matched up.
            string callingMethodName = "OracleProviderCommonCommandHandler.OnGenerateCreateScript";
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                    callingMethodName, "Begin Generating Create Script", 0, null);


                IVsDataExplorerConnection dataExplorerConn = command.ViewHierarchy.ExplorerConnection;
                // When the configuration selects the SC model, generation runs as a job over the
                // explorer connection and the selected node's identifier is never read. Otherwise
                // the single node is scripted through the dialog below.
                if (OracleSVCCfg.UseSCModelForGCS() == true)
                {
                    OracleGenerateCreateScriptUsingSC multiSelGcs = new OracleGenerateCreateScriptUsingSC(
                        OracleSVCRes.GetString(OracleRESStr.SEMultipleSelectionGenerateCreateScriptJobName),
                        OracleSVCRes.GetString(OracleRESStr.LblCaptionGenerateCreateScript),
                        dataExplorerConn, string.Empty);
                    multiSelGcs.GenerateScriptUsingSC();
                }
                else
                {
                    IVsDataExplorerNode node = dataExplorerConn.FindNode(command.ItemId);
                    string omoType = node.Object.Type.Name;
                    OracleProviderConnectionSupport connectionSupport =
                        dataExplorerConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                    IVsDataObjectIdentifier identifier = node.Object.Identifier;
                    string objname = null;
                    string schema = null;
                    string objSchema = null;
                    // Identifiers read schema first and the object name last. With three elements
                    // the middle one is the parent table or view, stored in schema: HR, EMP, TRG1
                    // gives objSchema HR, schema EMP and objname TRG1. Any other count ends the
                    // method silently.
                    switch (identifier.Count)
                    {
                        case 1:
                            objname = identifier[0].ToString();
                            break;

                        case 2:
                            objSchema = identifier[0].ToString();
                            objname = identifier[1].ToString();
                            break;

                        case 3:
                            objSchema = identifier[0].ToString();
                            schema = identifier[1].ToString();
                            objname = identifier[2].ToString();
                            break;

                        default:
                            return;
                    }
                    try
                    {
                        OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);
                        // A single-element identifier leaves objSchema null, so the context and
                        // the lookups receive null as the schema.
                        OracleUILConnCtx connCtx = connectionSupport.GetOracleUILConnectionCtx(objSchema);
                        OmoObject creatable = null;
                        // Set for roles and users that authenticate by password, so that a warning
                        // about the password in the script can follow a completed run.
                        bool isPasswordAuthRole = false;
                        switch (omoType)
                        {
                            case "Function":
                                creatable = connCtx.GetFunction(objname, objSchema);
                                break;

                            case "Queue":
                                creatable = connCtx.GetQueue(objname, objSchema);
                                break;

                            case "QueueTable":
                                creatable = connCtx.GetQueueTable(objname, objSchema);
                                break;

                            case "PackageBody":
                                creatable = connCtx.GetPackageBody(objname, objSchema);
                                break;

                            case "Package":
                                creatable = connCtx.GetPackage(objname, objSchema);
                                break;

                            case "Procedure":
                                creatable = connCtx.GetStoredProcedure(objname, objSchema);
                                break;

                            case "Role":
                                creatable = connCtx.GetRoles(false)[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(objname)];
                                isPasswordAuthRole = ((Role)creatable).AuthenticationType == AuthenticationType.Password;
                                break;

                            case "Schema":
                            case "User":
                                creatable = connCtx.GetUsers(false)[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(objname)];
                                isPasswordAuthRole = ((Oracle.Management.Omo.User)creatable).AuthenticationType == AuthenticationType.Password;
                                break;

                            case "Sequence":
                                creatable = connCtx.GetSequence(objname, objSchema);
                                break;

                            case "Synonym":
                                creatable = connCtx.GetSynonym(objname, objSchema);
                                break;

                            case "TableTrigger":
                            {
                                // The parent is looked up by the middle identifier element. If it
                                // is gone, the node two levels up is passed to
                                // HandleObjectNotFound, but only while that node is still placed,
                                // and the method ends.
                                TableBase table = connCtx.GetTable(schema, objSchema);
                                if (table == null || table.State == ObjectState.NotInDatabase)
                                {
                                    //find the table, schema nodes
                                    node = node.Parent.Parent;
                                    if (node.IsPlaced)
                                    {
                                        HandleObjectNotFound(command.ViewHierarchy, node.ItemId);
                                    }
                                    return;
                                }

                                if (!table.IsInitialized)
                                {
                                    table.Initialize();
                                }

                                // The trigger key is the name wrapped in double quotes, so TRG1 is
                                // looked up as "TRG1".
                                creatable = table.Triggers[String.Format("\"{0}\"", objname)];
                            }

                            break;

                            case "ViewTrigger":
                            {
                                ViewBase view = connCtx.GetView(schema, objSchema);

                                if (view == null || view.State == ObjectState.NotInDatabase)
                                {
                                    //find the table, schema nodes
                                    node = node.Parent.Parent;
                                    if (node.IsPlaced)
                                    {
                                        HandleObjectNotFound(command.ViewHierarchy, node.ItemId);
                                    }
                                    return;
                                }

                                if (!view.IsInitialized)
                                {
                                    view.Initialize();
                                }

                                creatable = view.Triggers[String.Format("\"{0}\"", objname)];

                            }

                            break;

                            case "Table":
                                creatable = connCtx.GetTable(objname, objSchema);
                                break;

                            case"View":
                                creatable = connCtx.GetView(objname, objSchema);
                                break;

                            case "UserDefinedType":
                                creatable = connCtx.GetUserDefinedType(objname, objSchema);
                                break;

                            case "UserDefinedTypeBody":
                                creatable = connCtx.GetObjectTypeBody(objname, objSchema);
                                break;
                            case "PluggableDB":
                                creatable = connCtx.GetPluggableDB(objname);
                                break;

                            default:
                                creatable = null;
                                break;
                        }

                        // A missing object is logged and passed to HandleObjectNotFound, and no
                        // dialog opens.
                        if ((creatable == null) || (creatable.State == ObjectState.NotInDatabase))
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, callingMethodName,
                                string.Format("Error - Cannot generate create script for {0} object: {1}.{2}. {0} object does not exist in the database", omoType
                                    , objSchema, objname), 0, null);
                            HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                        }
                        else
                        {
                            if (!creatable.IsInitialized)
                            {
                                creatable.Initialize();
                            }

                            OracleUILGenerateSqlDialog dialog = null;
                            // Packages and object types that have a body are scripted together
                            // with it, so the dialog receives two objects; any other object goes
                            // in alone.
                            if (omoType == "Package" && ((Package)creatable).Body != null)
                                dialog = new OracleUILGenerateSqlDialog(connCtx.UILConn, new OmoObject[] { creatable, ((Package)creatable).Body });
                            else if (omoType == "UserDefinedType" && creatable is ObjectType && (((creatable as ObjectType)).Body != null))
                                dialog = new OracleUILGenerateSqlDialog(connCtx.UILConn, new OmoObject[] { creatable, ((ObjectType)creatable).Body });
                            else
                                dialog = new OracleUILGenerateSqlDialog(connCtx.UILConn, new OmoObject[] {creatable});

                            if(dialog != null)
                            {
                                dialog.Run();
                            }

                            // The password warning appears only when the dialog finished without
                            // being cancelled.
                            if (dialog.Cancelled == false)
                            {
                                //show warning message
                                if (isPasswordAuthRole == true)
                                {
                                    OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, OracleSVCRes.GetString(OracleRESStr.MsgWarningReplacePasswordInScript),
                                    0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
                                }
                            }
                        }
                    }
                    catch (OmoException ome)
                    {
                        // Omo errors from the lookup or the dialog are logged, and object-missing
                        // codes remove the node. Unlike the rename and delete paths, nothing is
                        // shown to the user.
                        OracleSVCDbg.WriteLine(ome);

                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, callingMethodName,
                                string.Format("{0} object no longer exists in the database", omoType), 0, ome);
                        //Check if the exception is coming because of missing object in the db.
                        //If the object is missing, refresh parent node to delete missing object
                        if ((OracleOmoErrors.OBJECT_DELETED == ome.ErrorCode) ||
                            OracleDatabaseErrors.IsObjectNotExistsError(ome.ErrorCode))
                        {
                            HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Other failures, including those from the SC-model job, are logged only.
                OracleSVCDbg.WriteLine(ex);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, callingMethodName,
                        "Exception when Generating Create Script", 0, ex);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, callingMethodName,
                            "EndGenerating Create Script", 0, null);
            }
        }

        /// <summary>
        /// Generates a DDL create script and adds it to the active database project
        /// </summary>
        /// <param name="command"></param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        private void OnGenerateCreateScriptToProject(OracleProviderViewMenuCommand command)
        {
            string callingMethodName = "OracleProviderCommonCommandHandler.OnGenerateCreateScriptToProject";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, callingMethodName, 
                "Begin generating create script to oracle database project", 0, null);
            try
            {
                // Same switch as OnGenerateCreateScript, but the SC-model job here generates into
                // the project instead of the editor.
                if (OracleSVCCfg.UseSCModelForGCS() == true)
                {
                    IVsDataExplorerConnection dataExplorerConn = command.ViewHierarchy.ExplorerConnection;
                    OracleGenerateCreateScriptUsingSC multiSelGenCsToProj = new OracleGenerateCreateScriptUsingSC(
                        OracleSVCRes.GetString(OracleRESStr.SEMultipleSelectionGenerateCreateScriptToProjectJobName),
                        OracleSVCRes.GetString(OracleRESStr.LblCaptionGenerateCreateScriptToProject),
                        dataExplorerConn, string.Empty);
                    multiSelGenCsToProj.GenerateScriptToProjectUsingSC();
                }
                else
                {
                    OracleVSGPkg package = OracleProviderUtilities.VSGPkg;
                    try
                    {
                        // Generating into a project requires an open database project. Without
                        // one, an error box is shown and nothing is generated.
                        OracleUILDBProjectServices dbProjectServices = package.DBProjectServices;
                        //check if a project is open
                        if (!dbProjectServices.IsDBProjectOpen())
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, callingMethodName,
                                "Error when generating create script to oracle database project. No Oracle Database Project is open", 0, null);
                            package.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.LblCaptionGenerateCreateScript),
                                OracleSVCRes.GetString(OracleRESStr.MsgNoDBProjectOpen), 0, OracleVSGMsgBoxBtns.Ok,
                                OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);

                            return;
                        }
                        String activeProjName = dbProjectServices.GetDBProjectName();
                        // An empty project name ends the method silently, while a null name is
                        // passed on to AddScriptToProject.
                        if (activeProjName != null && activeProjName.Length == 0)
                        {
                            return;
                        }

                        IVsDataExplorerConnection dataExplorerConn = command.ViewHierarchy.ExplorerConnection;

                        OracleProviderConnectionSupport connectionSupport =
                            dataExplorerConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                        IVsDataExplorerNode node = dataExplorerConn.FindNode(command.ItemId);
                        string omoType = node.Object.Type.Name;
                        IVsDataObjectIdentifier identifier = node.Object.Identifier;
                        string objName = null;
                        string schema = null;
                        string objSchema = null;

                        // Parsed as in OnGenerateCreateScript: schema first, the parent table or
                        // view in the middle for three elements, and the object name last. Any
                        // other count ends the method.
                        switch (identifier.Count)
                        {
                            case 1:
                                objName = identifier[0].ToString();
                                break;

                            case 2:
                                objSchema = identifier[0].ToString();
                                objName = identifier[1].ToString();
                                break;

                            case 3:
                                objSchema = identifier[0].ToString();
                                schema = identifier[1].ToString();
                                objName = identifier[2].ToString();
                                break;

                            default:
                                return;
                        }


                        OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);
                        OracleUILConnCtx connCtx = connectionSupport.GetOracleUILConnectionCtx(objSchema);
                        // User and Schema nodes are scripted under the type name User, and Role
                        // nodes under Role, rather than under the node type.
                        bool bIsUser = omoType.Equals("User");
                        bool bIsSchema = omoType.Equals("Schema");
                        if (bIsUser || bIsSchema || omoType.Equals("Role"))    //Password authentication roles can be created as a user
                        {
                            string[] lookup = new string[] { objName };
                            string objectType = bIsUser || bIsSchema ? "User" : "Role";
                            ICollection script = dbProjectServices.GenerateCreateScriptAsync(
                                connCtx,
                                lookup, objSchema, objectType);
                            // The result of AddScriptToProject gates the password warning. A false
                            // result skips both the authentication lookup and the warning.
                            if (dbProjectServices.AddScriptToProject(activeProjName, script, objName,
                                objSchema, connCtx.UILConn.TnsAlias,
                                objectType))
                            {
                                bool isPasswordAuthRole = false;
                                if (bIsUser || bIsSchema)
                                {
                                    Oracle.Management.Omo.User user
                                        = connCtx.GetUsers(false)[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(lookup[0])];
                                    isPasswordAuthRole = (user.AuthenticationType == AuthenticationType.Password);

                                }
                                else
                                {
                                    Oracle.Management.Omo.Role role
                                        = connCtx.GetRoles(false)[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(lookup[0])];
                                    isPasswordAuthRole = (role.AuthenticationType == AuthenticationType.Password);
                                }
                                if (isPasswordAuthRole == true)
                                {
                                    OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, OracleSVCRes.GetString(OracleRESStr.MsgWarningReplacePasswordInScript),
                                        0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
                                }
                            }
                        }   //the selected object is not user, retrive the script
                        else
                        {
                            ICollection script = null;
                            // User-defined types are routed by their TypeCode property rather than
                            // the node type. An object type reaches the OBJECT case; any other
                            // code falls to the default with that code as the type name.
                            if (omoType == "UserDefinedType")
                            {
                                omoType = ((IDictionary<string, object>)node.Object.Properties)["TypeCode"] as string;
                            }
                            switch (omoType)
                            {
                                case "TableTrigger":
                                    {
                                        // Trigger scripts are generated from the parent and
                                        // trigger names and added to the project under
                                        // parent.trigger, e.g. EMP.TRG1.
                                        string[] lookup = new string[] { schema, objName };
                                        script = dbProjectServices.GenerateCreateScriptAsync(
                                            connCtx,
                                            lookup, objSchema, OracleUILObjectType.TableTrigger);
                                        dbProjectServices.AddScriptToProject(activeProjName, script,
                                            schema + "." + objName, objSchema, connCtx.UILConn.TnsAlias,
                                            omoType);
                                    }
                                    break;

                                case "ViewTrigger":
                                    {
                                        string[] lookup = new string[] { schema, objName };
                                        script = dbProjectServices.GenerateCreateScriptAsync(
                                            connCtx,
                                            lookup, objSchema, OracleUILObjectType.ViewTrigger);
                                        dbProjectServices.AddScriptToProject(activeProjName, script,
                                            schema + "." + objName, objSchema, connCtx.UILConn.TnsAlias,
                                            omoType);
                                    }
                                    break;

                                // The package is added first. Its body is then generated with the
                                // extra true argument, and a null body script means there is
                                // nothing more to add.
                                case "Package":
                                    {
                                        string[] lookup = new string[] { objName };
                                        // first generate for the package
                                        script = dbProjectServices.GenerateCreateScriptAsync(
                                            connCtx,
                                            lookup, objSchema, OracleUILObjectType.Package);
                                        dbProjectServices.AddScriptToProject(activeProjName, script, objName,
                                            objSchema, connCtx.UILConn.TnsAlias,
                                            OracleUILObjectType.Package);
                                        // now generate for the package body.
                                        script = dbProjectServices.GenerateCreateScriptAsync(
                                            connCtx,
                                            lookup, objSchema,
                                            OracleUILObjectType.PackageBody, true);
                                        if (script != null) //this will be null in case package body is not there
                                        {
                                            dbProjectServices.AddScriptToProject(activeProjName, script,
                                                objName, objSchema, connCtx.UILConn.TnsAlias,
                                                OracleUILObjectType.PackageBody);
                                        }
                                    }
                                    break;

                                // Object types follow the same two-step order as packages: the
                                // type first, then its body if a script comes back.
                                case "OBJECT":
                                    {
                                        string[] lookup = new string[] { objName };
                                        // first generate for the Type
                                        script = dbProjectServices.GenerateCreateScriptAsync(
                                            connCtx,
                                            lookup, objSchema, OracleUILObjectType.OBJECT);
                                        dbProjectServices.AddScriptToProject(activeProjName, script, objName,
                                            objSchema, connCtx.UILConn.TnsAlias,
                                            OracleUILObjectType.OBJECT);
                                        // now generate for the type body.
                                        script = dbProjectServices.GenerateCreateScriptAsync(
                                            connCtx,
                                            lookup, objSchema, OracleUILObjectType.UDTTypeBody, true);
                                        if (script != null) //this will be null in case Type Body is not there
                                        {
                                            dbProjectServices.AddScriptToProject(activeProjName, script,
                                                objName, objSchema, connCtx.UILConn.TnsAlias,
                                                OracleUILObjectType.UDTTypeBody);
                                        }
                                    }
                                    break;

                                case "UserDefinedTypeBody":
                                    {
                                        string[] lookup = new string[] { objName };
                                        script = dbProjectServices.GenerateCreateScriptAsync(
                                            connCtx,
                                            lookup, objSchema, OracleUILObjectType.UDTTypeBody);
                                        dbProjectServices.AddScriptToProject(activeProjName, script, objName,
                                            objSchema, connCtx.UILConn.TnsAlias,
                                            OracleUILObjectType.UDTTypeBody);
                                    }
                                    break;

                                // Any other type name is passed through unchanged, both to
                                // generate the script and to add it.
                                default:
                                    {
                                        string[] lookup = new string[] { objName };
                                        script = dbProjectServices.GenerateCreateScriptAsync(
                                            connCtx,
                                            lookup, objSchema, omoType);
                                        dbProjectServices.AddScriptToProject(activeProjName, script, objName,
                                            objSchema, connCtx.UILConn.TnsAlias, omoType);
                                    }

                                    break;

                            }
                        }
                    }
                    catch (OmoException ome)
                    {
                        OracleSVCDbg.WriteLine(ome);

                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, callingMethodName,
                                "Object no longer exists in the database", 0, ome);
                        //Check if the exception is coming because of missing object in the db.
                        //If the object is missing, refresh parent node to delete missing object
                        if ((OracleOmoErrors.OBJECT_DELETED == ome.ErrorCode) ||
                            OracleDatabaseErrors.IsObjectNotExistsError(ome.ErrorCode))
                        {
                            // An item ID of -1 is treated as no node, so HandleObjectNotFound is
                            // called only for a real item.
                            if (-1 != command.ItemId)
                            {
                                HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike OnGenerateCreateScript, failures that reach this catch are shown in a
                // critical message box with the error text.
                OracleSVCDbg.WriteLine(ex);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, callingMethodName, "Exception when generating create script to oracle database project", 0, ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorCodeGen), ex.Message), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, callingMethodName, 
                    "End generating create script to oracle database project", 0, null);
            }
        }

        private void OnEmpty(OracleProviderViewMenuCommand command)
        {
        }

        private void OnStatusHide(OracleProviderViewMenuCommand command)
        {
            command.Visible = false;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnFilters(OracleProviderViewMenuCommand command)
        {
            string _callingMethodName = "OracleProviderCommonCommandHandler.OnFilters";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, _callingMethodName,
                "Begin processing Filters context menu.", 0, null);
            try
            {
                IVsDataExplorerConnection dataExplorerConn = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connectionSupport =
                    dataExplorerConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                // This is the only handler that checks the connection support for null. It uses it
                // only to trace under the saved connection name, and the dialog opens either way.
                if (connectionSupport != null)
                {
                    OracleProviderUtilities.DisplayStatementTracing(connectionSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName);
                }
                IVsDataExplorerNode node = dataExplorerConn.FindNode(command.ItemId);
                // Both the node and the command are passed on to LaunchConnectionFiltersDialog.
                OracleProviderUtilities.LaunchConnectionFiltersDialog(node, command);
            }

            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    _callingMethodName,
                    "Exception when processing category filter context menu.", 0, ex);
                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                ex.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, _callingMethodName,
                    "End processing Apply Filters command", 0, null);
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void OnUpdateCommandStatus(OracleProviderViewMenuCommand command)
        {
            // Only the ID registered with OnDelete in Initialize gets rules here. Any other
            // command routed to this method is simply enabled.
            if (command.CommandID.ID == 17)
            {
                IVsDataExplorerConnection dataExplorerConn = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connection =
                    dataExplorerConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                IVsDataExplorerNode node = dataExplorerConn.FindNode(command.ItemId);
                
                //disallow delete command on synonyms for now
                bool handled = false;
                // A node whose parent is a synonym is disabled for delete, and none of the type
                // rules below run.
                if (node.Parent != null)
                {
                    String parentType = node.Parent.Object.Type.Name;
                    if ("Synonym" == parentType)
                    {
                        command.Enabled = false;
                        handled = true;
                    }
                }

                if (!handled)
                {
                    string omoType = node.Object.Type.Name;

                    switch (omoType)
                    {
                        // The connected user cannot delete itself. The connection's owner schema
                        // is compared with the node's Name property using case-sensitive Equals,
                        // and a match disables the command.
                        case "User":
                            string connectedUser = connection.UILConnection.OmoConn.OwnerSchemaName;
                            string selectedUser = ((IDictionary<string, object>)node.Object.Properties)["Name"] as string;
                            if (connectedUser.Equals(selectedUser))
                            {
                                command.Enabled = false;
                                return;
                            }
                            break;
                        // Assemblies can be deleted only over a SysDBA connection. The method
                        // returns right after setting Enabled, whichever way the check went.
                        case "Assembly":
                            if (connection.UILConnection.OmoConn.Role == DBAPrivilegeType.SysDBA)
                            {
                                command.Enabled = true;
                            }
                            else
                            {
                                command.Enabled = false;
                            }
                            return;
                    }
                    // Every other type, and any user other than the connected one, is enabled.
                    command.Enabled = true;
                }
            }
            else
            {
                command.Enabled = true;
            }
        }
    }
}
