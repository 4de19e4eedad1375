/*
 * Defines the command handlers for category nodes in the data view hierarchy: sequences, XML
 * schemas, assemblies, user-defined types, Java classes, the XML database and schemas. Each class
 * builds its command table in InitializeCommands. Every command is an OracleVSGCmd, switched on,
 * visible and enabled, with its Execed event wired to a handler, and stored in the inherited
 * m_vCommands under an OleCommand key made from the same command-set GUID and id. The create
 * handlers share one flow: log entry, read the clicked item id, find the owner schema and a
 * connection context for it, show statement tracing, then run a dialog, designer or wizard.
 * Several handlers then add or refresh a hierarchy node and attach refresh, save or compile event
 * handlers to the opened document. Failures are logged and shown in a message box, except a user
 * cancel in some handlers, which only sets args.Cancel; a finally block always logs the exit.
 */
using System;
using System.ComponentModel.Design;
using System.Data.OleDb;
using System.Text;
using System.Xml.Xsl;

//vso related
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;

using OLEDB = Microsoft.VisualStudio.OLE.Interop;
using OleCommand = Microsoft.VisualStudio.Data.OleCommand;
using OleCommandStatus = Microsoft.VisualStudio.Data.OleCommandStatus;
using OleCommandTextType = Microsoft.VisualStudio.Data.OleCommandTextType;
using DataViewHierarchyAccessor = Microsoft.VisualStudio.Data.DataViewHierarchyAccessor;

//data related
using Oracle.Management.Omo;

//Data designer

//Oracle generic
using Oracle.VsDevTools;
using Oracle.VsDevTools.DDEX_Interface; //provider enablers wrapping ddex sdk stuff


namespace Oracle.VsDevTools.DDEX
{
    //category node command handler: sequences
    internal class OracleSequencesCommandHandler : OracleCategoryNodeCommandHandler
    {
        //Constructor
        public OracleSequencesCommandHandler() : base()
        {
        }

        //initialize the commands
        protected override void InitializeCommands()
        {
            // One local is reused for all four commands. Each object goes into m_vCommands right
            // after its Execed event is wired, so every entry is complete when it is added.
            OracleVSGCmd oCmd;

            //create sequence
            oCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidCreateSequence);
            // The command starts on, visible and enabled. In this file, only the assemblies
            // handler changes that later, in its GetCommandStatus override.
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            // Running the command raises Execed, which calls OnCreateSequence with the command
            // arguments.
            oCmd.Execed += new OracleVSGCmdExecHandler(this.OnCreateSequence);
            // The key uses the same GUID and id as the command object, but casts the id to int
            // where the OracleVSGCmd constructor takes uint.
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidCreateSequence), oCmd);

            //privileges
            oCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidPrivileges);
            // The privileges command goes to the inherited OnPrivileges, since this class defines
            // no handler of that name.
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            // OnPrivileges is inherited, so this class adds no privileges logic of its own.
            oCmd.Execed += new OracleVSGCmdExecHandler(this.OnPrivileges);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidPrivileges), oCmd);   

            //launch query
            oCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidLaunchQuery);
            // The launch-query command is wired to the inherited OnLaunchQueryCommand, like every
            // other class in this file.
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            // OnLaunchQueryCommand comes from the base class, so the query behavior is shared
            // across categories.
            oCmd.Execed += new OracleVSGCmdExecHandler(this.OnLaunchQueryCommand);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidLaunchQuery), oCmd);

            //filters
            oCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidCategoryFilter);
            // The category filter command is handled by the inherited OnFilters.
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            oCmd.Execed += new OracleVSGCmdExecHandler(this.OnFilters);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidCategoryFilter), oCmd);
        }


        /// <summary>
        /// Opens the sequence designer on a new, unsaved sequence in the schema that owns the
        /// clicked category node. It attaches a refresh handler built from that node's path so the
        /// hierarchy can be reloaded from the document's events. No user-cancel branch exists here,
        /// so any exception, whatever its type, reaches the message box.
        /// </summary>
        private void OnCreateSequence(object sender, OracleVSGCmdExecArgs args)
        {
            // The entry record pairs with the exit record in the finally block, so each call
            // leaves both, even on failure.
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleSequencesCommandHandler.OnCreateSequence", "Begin launching sequence designer to create a new sequence object", 0, null);

            // The 'as' cast yields null if the first argument is not an OracleCommandArguments,
            // and the next use of oCArgs would then throw. This setup sits before the try block,
            // so such an error escapes this method's catch and logging.
            OracleCommandArguments oCArgs = args.Args[0] as OracleCommandArguments;

            // A local copy of the inherited accessor is taken, then passed to the static node-path
            // and schema helpers below.
            DataViewHierarchyAccessor oDataViewHierarchy = DataViewHierarchyAccessor;
            // The 'as' cast yields null if the connection support is not the Oracle type. The
            // first dereference of oConnSupt comes on the next line but one, still outside the
            // try.
            OracleConnectionSupport oConnSupt = oDataViewHierarchy.Connection.ConnectionSupport as OracleConnectionSupport;
            // The item id is the hierarchy node that was clicked. Both the owner schema and the
            // refresh target come from it.
            int currentItemId = oCArgs.m_vItemID;            
            // The owner schema comes from the clicked node, so the designer works in the schema
            // the category belongs to rather than in the connection's default.
            string parentSchemaName = OracleEventCommandHandler.GetOwnerSchemaName(oDataViewHierarchy, (int)currentItemId);
            // A connection context is requested for that particular schema. The designer is
            // created against it.
            OracleUILConnCtx oUILConnCtx = oConnSupt.GetOracleUILConnectionCtx(parentSchemaName);

            try
            {
                // Statement tracing is shown for the connection by name before the designer is
                // created.
                OracleProviderUtilities.DisplayStatementTracing(oConnSupt.UILConnection.Name);

                // A null return means no designer was created. The method then just falls through
                // to the finally log, without any message.
                OracleUILSequenceDesignerDocData oUILSequenceDDD = OracleUILSequenceDesignerDocData.CreateNewSequence(oUILConnCtx);

                // Nothing is attached or shown unless the doc data exists.
                if (oUILSequenceDDD != null)
                {
                    // The refresh target is the clicked category node's path, with null as the
                    // second path, because the new sequence has no node yet.
                    OracleRefreshObjectEventCommandHandler oReloadAfterSaveCommand = new OracleRefreshObjectEventCommandHandler(oDataViewHierarchy,
                                                                                            OracleEventCommandHandler.GetNodePath(oDataViewHierarchy, (int)currentItemId), null);
                    // The handler is attached before the view is shown, so it is in place for any
                    // event the document raises once it is visible.
                    oReloadAfterSaveCommand.AttachEventHandler(oUILSequenceDDD, 49);

                    // The view wraps the same doc data the refresh handler is attached to.
                    OracleUIVSequenceDesignerDocView oUILSequenceDDV = new OracleUIVSequenceDesignerDocView(oUILSequenceDDD);
                    // The designer window becomes visible only here.
                    oUILSequenceDDV.VSGDocView.SetVisible(true, true);
                }
            }
            catch (Exception ex)
            {
                // Error path: the exception goes to debug output, then to the activity log, then
                // to the user as a message box with its message. It is not rethrown, so the
                // command returns normally.
                OracleSVCDbg.WriteLine(ex);

                // The activity-log entry includes the exception object, not only a fixed message.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleSequencesCommandHandler.OnCreateSequence", "Exception when launching sequence designer to create a new sequence object", 0, ex);

                // The message box shows only ex.Message, with a single OK button and no icon.
                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
            finally
            {
                // Runs on success, error and early fall-through alike, closing the log pair opened
                // at entry.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleSequencesCommandHandler.OnCreateSequence", "End launching sequence designer to create a new sequence object", 0, null);
            }
        }
    }


    //category node command handler: XML schemas
    internal class OracleXMLSchemasCommandHandler : OracleCategoryNodeCommandHandler
    {
        //Constructor
        public OracleXMLSchemasCommandHandler() : base()
        {
        }

        //initialize the commands
        protected override void InitializeCommands()
        {
            // The table has no privileges command: create XML schema, launch query and filters.
            OracleVSGCmd oCmd;

            //create XML schema
            oCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidCreateXMLSchema);
            // Same on, visible and enabled defaults as in every command table in this file.
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            // Execution goes to OnCreateXMLSchema, defined below.
            oCmd.Execed += new OracleVSGCmdExecHandler(this.OnCreateXMLSchema);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidCreateXMLSchema), oCmd);

            //launch query
            oCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidLaunchQuery);
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            // Same inherited launch-query handler as the other category classes.
            oCmd.Execed += new OracleVSGCmdExecHandler(this.OnLaunchQueryCommand);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidLaunchQuery), oCmd);

            //filters
            oCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidCategoryFilter);
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            // Same inherited filter handler as the other category classes.
            oCmd.Execed += new OracleVSGCmdExecHandler(this.OnFilters);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidCategoryFilter), oCmd);
        }


        /// <summary>
        /// Runs the XML schema dialog in the clicked category's owner schema. If that produces a
        /// schema that is in the database, the method adds or refreshes its node under the
        /// "XML_Schemas" category as an "XMLSchema" node. A user cancel signalled by OracleIntEx
        /// sets args.Cancel and shows nothing.
        /// </summary>
        private void OnCreateXMLSchema(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleXMLSchemasCommandHandler.OnCreateXMLSchema", "Begin launching Oracle XML Schema designer to create a new XML Schema", 0, null);

            // As in the other handlers, the argument cast and schema lookup happen outside the try
            // block.
            OracleCommandArguments oCArgs = args.Args[0] as OracleCommandArguments;
            
            DataViewHierarchyAccessor oDataViewHierarchy = DataViewHierarchyAccessor;
            // The cast result is used without a null check, at the UILConnection access inside the
            // try.
            OracleConnectionSupport oConnSupt = oDataViewHierarchy.Connection.ConnectionSupport as OracleConnectionSupport;
            int currentItemId = oCArgs.m_vItemID;            
            string parentSchemaName = OracleEventCommandHandler.GetOwnerSchemaName(oDataViewHierarchy, (int)currentItemId);
            // The dialog receives a context bound to the owner schema of the clicked node.
            OracleUILConnCtx oUILConnCtx = oConnSupt.GetOracleUILConnectionCtx(parentSchemaName);

            try
            {
                // Statement tracing is shown before the dialog runs.
                OracleProviderUtilities.DisplayStatementTracing(oConnSupt.UILConnection.Name);

                // The dialog is built on the schema-specific context, so by default it works in
                // that schema.
                OracleUILXMLSchemaDialog oXMLSchemaDialog = new OracleUILXMLSchemaDialog(oUILConnCtx);
                // Run returns when the dialog closes. A cancel can surface as an OracleIntEx,
                // handled in the catch below.
                oXMLSchemaDialog.Run();

                // Both tests are needed. XMLSchema may be null, or may exist but not be in the
                // database, and in either case the hierarchy is left unchanged.
                if (oXMLSchemaDialog.XMLSchema != null && oXMLSchemaDialog.XMLSchema.State == ObjectState.InDatabase)
                {
                    // The node is named after the object actually created, not after anything
                    // typed on the clicked node.
                    string objName = oXMLSchemaDialog.XMLSchema.Name;
                    // The owner is taken from the created schema, which can differ from the
                    // clicked node's schema, so the node is placed under the object's real owner.
                    parentSchemaName = oXMLSchemaDialog.XMLSchema.OwnerSchemaName;
                    // The out values are only needed to satisfy the call signature. Nothing reads
                    // them after it returns.
                    string childNodePath = null;
                    string childItemId = null;
                    // The boolean result is ignored here, unlike in the type handlers, which
                    // continue only when it is true.
                    HierarchyAddOrRefreshNode(oDataViewHierarchy, (int)currentItemId,
                                              "XML_Schemas", "XMLSchema",
                                              objName, parentSchemaName, false,
                                              out childItemId, out childNodePath);
                }
            }
            catch (Exception ex)
            {
                // The 'as' cast separates Oracle internal exceptions from all others. A
                // non-OracleIntEx gives null and falls to the error branch.
                OracleIntEx oOracleIntEx = ex as OracleIntEx;
                // Only a UserCancel counts as a cancel. Any other OracleIntEx is reported like any
                // other exception.
                if (oOracleIntEx != null && oOracleIntEx.ExType == OracleIntExType.UserCancel)
                {
                    
                    // Cancel is only flagged. Nothing is logged as an exception and no message is
                    // shown.
                    args.Cancel = true;
                }
                else
                {       
                    // Non-cancel failures are written to debug output, logged with the exception,
                    // and shown as a message box.
                    OracleSVCDbg.WriteLine(ex);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleXMLSchemasCommandHandler.OnCreateXMLSchema", "Exception when launching Oracle XML Schema designer to create a new XML Schema", 0, ex);
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                }
            }
            finally
            {
                // The exit log entry is written on every path, including cancel.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleXMLSchemasCommandHandler.OnCreateXMLSchema", "End launching Oracle XML Schema designer to create a new XML Schema", 0, null);
            }
        }
    }


    //category node command handler: assemblies
    internal class OracleAssembliesCommandHandler : OracleCategoryNodeCommandHandler
    {
        //Constructor
        public OracleAssembliesCommandHandler() : base()
        {
        }

        //initialize the commands
        protected override void InitializeCommands()
        {
            // Deploy, launch query and filters. Deploy may later be disabled by GetCommandStatus.
            OracleVSGCmd oCmd;

            //deploy assembly
            oCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidDeployCLRAssembly);
            // Deploy starts enabled here. The status override below decides per query whether it
            // stays so.
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            // Deploy runs OnDeployAssembly, defined below.
            oCmd.Execed += new OracleVSGCmdExecHandler(this.OnDeployAssembly);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidDeployCLRAssembly), oCmd);

            //launch query
            oCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidLaunchQuery);
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            // Same inherited launch-query handler as the other category classes.
            oCmd.Execed += new OracleVSGCmdExecHandler(this.OnLaunchQueryCommand);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidLaunchQuery), oCmd);

            //filters
            oCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidCategoryFilter);
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            // Same inherited filter handler as the other category classes.
            oCmd.Execed += new OracleVSGCmdExecHandler(this.OnFilters);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidCategoryFilter), oCmd);
        }


        //overrode to disable non-executable commands
        public override OleCommandStatus GetCommandStatus(int[] itemIds, OleCommand command, OleCommandTextType textType, OleCommandStatus status)
        {
            // The base status is computed first. The override only narrows it, and only for a
            // command the base reports as supported.
            status = base.GetCommandStatus(itemIds, command, textType, status);
            
            // The deploy id is compared as long against the CommandId. Other commands keep the
            // base status as is.
            if (status.Supported && command.CommandId == (long)OracleRESSat.cmdidDeployCLRAssembly)
            {
                // disable for non-sysdba
                OracleConnectionProperties cProps = new OracleConnectionProperties(DataViewHierarchyAccessor.Connection.DisplayConnectionString);
                // The comparison ignores case, so "sysdba" counts as SYSDBA. Any other value, such
                // as "SYSOPER", an empty string or null, compares nonzero and disables the
                // command.
                if (!((string.Compare(cProps.DBAPrivilege, "SYSDBA", StringComparison.InvariantCultureIgnoreCase) == 0)))
                {
                    // The override can disable the command but never enables it. If the base
                    // already disabled it, it stays disabled even for SYSDBA.
                    status.Enabled = false;
                }
            }
            // The same status object that came back from the base call is returned.
            return status;
        }

        
        /// <summary>
        /// Runs the CLR assembly wizard on the connection of the clicked node's owner schema, with
        /// the connection page skipped. The inner try turns a UserCancel into args.Cancel. Other
        /// OracleIntEx errors are rethrown to the outer catch, which logs them and shows a message.
        /// The hierarchy is not touched afterwards.
        /// </summary>
        private void OnDeployAssembly(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleAssembliesCommandHandler.OnDeployAssembly", "Begin launching .NET Deployment Wizard to deploy a new .NET assembly", 0, null);
            
            // Same pre-try argument cast and schema lookup as the other create handlers.
            OracleCommandArguments oCArgs = args.Args[0] as OracleCommandArguments;

            DataViewHierarchyAccessor oDataViewHierarchy = DataViewHierarchyAccessor;
            OracleConnectionSupport oConnSupt = oDataViewHierarchy.Connection.ConnectionSupport as OracleConnectionSupport;
            int currentItemId = oCArgs.m_vItemID;            
            string parentSchemaName = OracleEventCommandHandler.GetOwnerSchemaName(oDataViewHierarchy, (int)currentItemId);
            // This context supplies the connection handed to the wizard.
            OracleUILConnCtx oUILConnCtx = oConnSupt.GetOracleUILConnectionCtx(parentSchemaName);

            try
            {

                // Statement tracing is shown before the wizard is created.
                OracleProviderUtilities.DisplayStatementTracing(oConnSupt.UILConnection.Name);

                
                // The inner try catches only OracleIntEx. Every other exception goes straight to
                // the outer catch.
                try
                {
                    // A fresh wizard is created each time the command runs.
                    OracleUILCLRWizard oAssemblyWiz = new OracleUILCLRWizard();
                    // The wizard gets the schema-specific connection before Run. That is why the
                    // connection page can be skipped.
                    oAssemblyWiz.Conn = oUILConnCtx.UILConn;
                    ((OracleUIVCLRWizard)oAssemblyWiz.UIVDialog).SkipConnectionPage = true;
                    // Run returns when the wizard closes. A cancel arrives as an OracleIntEx.
                    oAssemblyWiz.Run();
                }
                catch (OracleIntEx oOracleIntEx)
                {
                    // Only a UserCancel is absorbed here.
                    if (oOracleIntEx.ExType == OracleIntExType.UserCancel)
                    {
                        // A cancel only flags args.Cancel. Nothing is logged or shown.
                        args.Cancel = true;
                    }
                    else
                    {
                        // 'throw;' rethrows the same exception with its stack intact. The outer
                        // catch then logs it and shows its message.
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                // This catches the rethrown non-cancel OracleIntEx as well as any other exception,
                // such as a failed cast on the wizard's dialog.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleAssembliesCommandHandler.OnDeployAssembly", "Exception when launching .NET Deployment Wizard to deploy a new .NET assembly", 0, ex);
                // Only ex.Message reaches the user.
                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
            finally
            {
                // The exit log entry is written whether the wizard finished, was cancelled or
                // failed.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleAssembliesCommandHandler.OnDeployAssembly", "End launching .NET Deployment Wizard to deploy a new .NET assembly", 0, null);
            }
        }
    }


    //category node command handler: UDTs
    internal class OracleUDTsCommandHandler : OracleCategoryNodeCommandHandler
    {
        //Constructor
        public OracleUDTsCommandHandler() : base()
        {
        }

        //initialize the commmands
        protected override void InitializeCommands()
        {
            // Six commands: three create commands (object type, VARRAY, nested table), then
            // privileges, launch query and filters.
            OracleVSGCmd oCmd;

            //create OBJECT
            oCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidNewObjectType);
            // Same on, visible and enabled defaults as in every command table in this file.
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            // Object types have their own handler. The two collection commands share
            // OnCreateCollectionType through small wrappers.
            oCmd.Execed += new OracleVSGCmdExecHandler(this.OnCreateObjectType);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidNewObjectType), oCmd);
            
            //create VARRAY
            oCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidNewVarray);
            // The VARRAY command differs from the nested-table one only in the CollType its
            // wrapper passes.
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            // Wired to the VARRAY wrapper, OnCreateVarrayType.
            oCmd.Execed += new OracleVSGCmdExecHandler(this.OnCreateVarrayType);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidNewVarray), oCmd);
            
            //create NESTED TABLE
            oCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidNewNestedTable);
            // Same defaults for the nested-table command.
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            // Wired to the nested-table wrapper, OnCreateNestedTableType.
            oCmd.Execed += new OracleVSGCmdExecHandler(this.OnCreateNestedTableType);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidNewNestedTable), oCmd);
 
            //privileges
            oCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidPrivileges);
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            // Privileges go to the inherited OnPrivileges.
            oCmd.Execed += new OracleVSGCmdExecHandler(this.OnPrivileges);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidPrivileges), oCmd);

            //launch query
            oCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidLaunchQuery);
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            // Same inherited launch-query handler as the other category classes.
            oCmd.Execed += new OracleVSGCmdExecHandler(this.OnLaunchQueryCommand);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidLaunchQuery), oCmd);
    
            //filters
            oCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidCategoryFilter);
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            // Same inherited filter handler as the other category classes.
            oCmd.Execed += new OracleVSGCmdExecHandler(this.OnFilters);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidCategoryFilter), oCmd);
        }


        /// <summary>
        /// Runs the object type dialog. If a type was created in the database, it adds or refreshes
        /// the "UserDataType" node under "UserDataTypes" and expands it. If the dialog also
        /// produced a type body, it finds or creates a body child node and opens the body in a
        /// method document. Otherwise it opens the type specification itself. Save and compile
        /// handlers are attached to the opened document when LaunchDocWindow returns one.
        /// </summary>
        private void OnCreateObjectType(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleUDTsCommandHandler.OnCreateObjectType", "Begin launching object type designer to create a new object type", 0, null);

            // Same pre-try argument cast and schema lookup as the other create handlers.
            OracleCommandArguments oCArgs = args.Args[0] as OracleCommandArguments;

            DataViewHierarchyAccessor oDataViewHierarchy = DataViewHierarchyAccessor;
            OracleConnectionSupport oConnSupt = oDataViewHierarchy.Connection.ConnectionSupport as OracleConnectionSupport;
            int currentItemId = oCArgs.m_vItemID;            
            string parentSchemaName = OracleEventCommandHandler.GetOwnerSchemaName(oDataViewHierarchy, (int)currentItemId);
            // This first context serves the dialog. It is replaced after the node is added.
            OracleUILConnCtx oUILConnCtx = oConnSupt.GetOracleUILConnectionCtx(parentSchemaName);

            try
            {
                // Statement tracing is shown before the dialog runs.
                OracleProviderUtilities.DisplayStatementTracing(oConnSupt.UILConnection.Name);

                // The dialog is built on the schema-specific context.
                OracleUILObjectTypeDialog oUDTDialog = new OracleUILObjectTypeDialog(oUILConnCtx);
                // Run returns when the dialog closes. A cancel can surface as an OracleIntEx.
                oUDTDialog.Run();

                // Continues only when the dialog produced an object that is in the database.
                // Otherwise the hierarchy is left unchanged.
                if (oUDTDialog.EnclosedOmoObject != null && oUDTDialog.EnclosedOmoObject.State == ObjectState.InDatabase)
                {
                    // Name and owner come from the created object, so the node is placed under the
                    // object's real owner.
                    string objName = oUDTDialog.EnclosedOmoObject.Name;
                    parentSchemaName = oUDTDialog.EnclosedOmoObject.OwnerSchemaName;

                    // Empty or -1 start values mark "no body node". The body path and id are
                    // filled only when a body exists.
                    string udtBodyChildNodePath = string.Empty;
                    string udtChildNodePath = string.Empty;
                    string udtChildItemIdStr = string.Empty;
                    int udtBodyChildItemId = -1;

                    // Continues only when the call returns true. It supplies the type node's item
                    // id as a string and its node path.
                    if (HierarchyAddOrRefreshNode(oDataViewHierarchy, (int)currentItemId,
                                                  "UserDataTypes", "UserDataType",
                                                  objName, parentSchemaName, false,
                                                  out udtChildItemIdStr, out udtChildNodePath))
                    {
                        // A new context is taken for the created object's owner, which may differ
                        // from the schema used to open the dialog.
                        oUILConnCtx = oConnSupt.GetOracleUILConnectionCtx(parentSchemaName);
                        // The node path is turned into a numeric item id, needed below to expand
                        // the node.
                        int udtChildItemId = oDataViewHierarchy.GetItemIdFromNodePath(udtChildNodePath);

                        //add ObjectType Body if it exists
                        if (oUDTDialog.EnclosedOmoObjectTypeBody != null)
                        {
                            // The body node path is the type's node path, a '/', and an object id
                            // built from "UDTTypeBody" with owner and name. For a type node path
                            // P, that gives "P/" followed by that id.
                            StringBuilder sb = new StringBuilder(256);
                            // Remove on a new, empty builder changes nothing. The path is built
                            // from scratch.
                            sb.Remove(0, sb.Length);
                            sb.Append(udtChildNodePath);
                            sb.Append('/');
                            sb.Append(OracleEventCommandHandler.OwnerNameBuildObjectId("UDTTypeBody", new object[] { parentSchemaName, objName }));
                            // The finished string is the full node path of the body child node.
                            udtBodyChildNodePath = sb.ToString();

                            // A lookup returning -1 means no node exists yet at that path.
                            udtBodyChildItemId = oDataViewHierarchy.GetItemIdFromNodePath(udtBodyChildNodePath);
                            // An existing body node is reused, so running the command again does
                            // not create a duplicate node.
                            if (udtBodyChildItemId == -1)
                            {
                                // A new object node is created, then given the body path so later
                                // lookups by that path find it.
                                udtBodyChildItemId = oDataViewHierarchy.CreateObjectNode();
                                HierarchySetNodePath(oDataViewHierarchy, udtBodyChildItemId, udtBodyChildNodePath, false);
                            }
                        }

                        //expand the nodes, so user can see the UDTs created
                        OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(oDataViewHierarchy.Hierarchy, (uint)udtChildItemId, EXPANDFLAGS.EXPF_ExpandFolder);

                        // The same body test decides both whether to expand the body node and
                        // which object to open in the document.
                        if (oUDTDialog.EnclosedOmoObjectTypeBody != null)
                        {
                            // The body node is expanded only in this branch, where
                            // udtBodyChildItemId was set to a real id.
                            OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(oDataViewHierarchy.Hierarchy, (uint)udtBodyChildItemId, EXPANDFLAGS.EXPF_ExpandFolder);

                            // In the body branch the refresh handler gets the type node path and
                            // the body node path. The specification branch below passes the item
                            // id string and the type node path instead.
                            OracleRefreshObjectEventCommandHandler oReloadAfterSaveCommand = new OracleRefreshObjectEventCommandHandler(oDataViewHierarchy, udtChildNodePath, udtBodyChildNodePath);
                            // The body object itself is opened, on the context for the object's
                            // real owner, with the refresh handler passed in.
                            OracleUILMethodDoc oUILMethodDDD = OracleUILMethodDoc.LaunchDocWindow(oUDTDialog.EnclosedOmoObjectTypeBody, oUILConnCtx, null, false, false, oReloadAfterSaveCommand);
                            // A null document means nothing opened, and then no save or compile
                            // handlers are attached.
                            if (oUILMethodDDD != null)
                            {
                                OracleSaveObjectEventCommandHandler oSaveObjectCommand = new OracleSaveObjectEventCommandHandler(oDataViewHierarchy, udtChildNodePath, udtBodyChildNodePath);
                                // Save and compile handlers are tagged with UDTTypeBodyType here,
                                // and with UserDataTypeType for a specification.
                                oSaveObjectCommand.AttachEventHandler(oUILMethodDDD, (int)OracleProviderTypes.UDTTypeBodyType);

                                OracleCompileObjectEventCommandHandler oCompileObjectCommand = new OracleCompileObjectEventCommandHandler(oDataViewHierarchy, udtChildNodePath, udtBodyChildNodePath);
                                // The compile handler uses the same two paths and tag as the save
                                // handler.
                                oCompileObjectCommand.AttachEventHandler(oUILMethodDDD, (int)OracleProviderTypes.UDTTypeBodyType);
                            }
                        }
                        else
                        {
                            // Without a body, the document targets the type node, identified by
                            // its item id string and node path.
                            OracleRefreshObjectEventCommandHandler oReloadAfterSaveCommand = new OracleRefreshObjectEventCommandHandler(oDataViewHierarchy, udtChildItemIdStr, udtChildNodePath);
                            // The 'as ObjectType' cast passes null if the enclosed object is not
                            // an ObjectType.
                            OracleUILMethodDoc oUILMethodDDD = OracleUILMethodDoc.LaunchDocWindow(oUDTDialog.EnclosedOmoObject as ObjectType, oUILConnCtx, null, false, false, oReloadAfterSaveCommand);
                            if (oUILMethodDDD != null)
                            {
                                // The save handler uses the same identifying pair as the refresh
                                // handler above.
                                OracleSaveObjectEventCommandHandler oSaveObjectCommand = new OracleSaveObjectEventCommandHandler(oDataViewHierarchy, udtChildItemIdStr, udtChildNodePath);
                                // Tagged as a user data type, not a type body.
                                oSaveObjectCommand.AttachEventHandler(oUILMethodDDD, (int)OracleProviderTypes.UserDataTypeType);

                                OracleCompileObjectEventCommandHandler oCompileObjectCommand = new OracleCompileObjectEventCommandHandler(oDataViewHierarchy, udtChildItemIdStr, udtChildNodePath);
                                // The compile handler uses the same identifying pair and tag as
                                // the save handler.
                                oCompileObjectCommand.AttachEventHandler(oUILMethodDDD, (int)OracleProviderTypes.UserDataTypeType);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Same cancel test as in the XML schema handler: only an OracleIntEx with
                // UserCancel counts.
                OracleIntEx oOracleIntEx = ex as OracleIntEx;
                if (oOracleIntEx != null && oOracleIntEx.ExType == OracleIntExType.UserCancel)
                {
                    // A cancel only flags args.Cancel. Nothing is logged or shown.
                    args.Cancel = true;
                }
                else
                {
                    // Non-cancel failures are written to debug output, logged with the exception,
                    // and shown as a message box.
                    OracleSVCDbg.WriteLine(ex);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUDTsCommandHandler.OnCreateObjectType", "Exception when launching object type designer to create a new object type", 0, ex);
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                }
            }
            finally
            {
                // The exit log entry is written on every path.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleUDTsCommandHandler.OnCreateObjectType", "End launching object type designer to create a new object type", 0, null);
            }
        }

        /// <summary>
        /// Picks the VARRAY kind and hands everything else to the shared collection handler.
        /// </summary>
        private void OnCreateVarrayType(object sender, OracleVSGCmdExecArgs args)
        {
            // The sender and args are passed on unchanged.
            OnCreateCollectionType(sender, args, CollType.Varray);
        }

        /// <summary>
        /// Picks the nested-table kind for the same shared handler.
        /// </summary>
        private void OnCreateNestedTableType(object sender, OracleVSGCmdExecArgs args)
        {
            // The sender and args are passed on unchanged.
            OnCreateCollectionType(sender, args, CollType.NestedTable);
        }

        /// <summary>
        /// Runs the collection type dialog for the chosen kind. If a type was created in the
        /// database, it adds or refreshes its "UserDataType" node and reloads the object by name
        /// and owner. The object is fetched as a collection type, or as an object type if the
        /// dialog converted it. It is then opened in a method document with refresh, save and
        /// compile handlers.
        /// </summary>
        private void OnCreateCollectionType(object sender, OracleVSGCmdExecArgs args, CollType collTypeToCreate)
        {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleUDTsCommandHandler.OnCreateCollectionType", "Begin launching designer to create a new varray/nestedtable type", 0, null);

            OracleCommandArguments oCArgs = args.Args[0] as OracleCommandArguments;

            DataViewHierarchyAccessor oDataViewHierarchy = DataViewHierarchyAccessor;
            OracleConnectionSupport oConnSupt = oDataViewHierarchy.Connection.ConnectionSupport as OracleConnectionSupport;
            int currentItemId = oCArgs.m_vItemID;
            // Passes m_vItemID directly, which holds the same value as currentItemId.
            string parentSchemaName = OracleEventCommandHandler.GetOwnerSchemaName(oDataViewHierarchy, oCArgs.m_vItemID);
            OracleUILConnCtx oUILConnCtx = oConnSupt.GetOracleUILConnectionCtx(parentSchemaName);

            try
            {
                // Statement tracing is shown before the dialog runs.
                OracleProviderUtilities.DisplayStatementTracing(oConnSupt.UILConnection.Name);

                // The requested kind goes to the dialog. The dialog's CollTypeConverted later says
                // whether the result is still a collection type.
                OracleUILCollectionTypeDialog oUILCollTypeDialog = new OracleUILCollectionTypeDialog(oUILConnCtx, collTypeToCreate);
                // Run returns when the dialog closes. A cancel can surface as an OracleIntEx.
                oUILCollTypeDialog.Run();

                // Continues only when the dialog produced an object that is in the database.
                // Otherwise the hierarchy is left unchanged.
                if (oUILCollTypeDialog.EnclosedOmoObject != null && oUILCollTypeDialog.EnclosedOmoObject.State == ObjectState.InDatabase)
                {
                    string objName = oUILCollTypeDialog.EnclosedOmoObject.Name;
                    // The owner of the created object replaces the schema taken from the clicked
                    // node.
                    parentSchemaName = oUILCollTypeDialog.EnclosedOmoObject.OwnerSchemaName;

                    string childNodePath = null;
                    string childItemId = null;

                    // Continues only when the call returns true. It supplies the node's item id
                    // string and path.
                    if (HierarchyAddOrRefreshNode(oDataViewHierarchy, (int)currentItemId,
                                                  "UserDataTypes", "UserDataType",
                                                  objName, parentSchemaName, false,
                                                  out childItemId, out childNodePath))
                    {
                        // A context is taken for the object's real owner, because the object is
                        // reloaded from it next.
                        oUILConnCtx = oConnSupt.GetOracleUILConnectionCtx(parentSchemaName);
                        OmoObject oOmoObject;
                        // The object is fetched again through the owner's context rather than
                        // taken from the dialog. The fetch method depends on whether the dialog
                        // converted the type.
                        if (oUILCollTypeDialog.CollTypeConverted == false)
                        {
                            // Not converted: the object is loaded as a collection type, by name
                            // and owner.
                            oOmoObject = oUILConnCtx.GetCollectionType(objName, parentSchemaName);
                        }
                        else
                        {
                            // Converted: the same name and owner are loaded as an object type
                            // instead.
                            oOmoObject = oUILConnCtx.GetObjectType(objName, parentSchemaName);
                        }

                        // The refresh handler targets the new node by its item id string and node
                        // path.
                        OracleRefreshObjectEventCommandHandler oReloadAfterSaveCommand = new OracleRefreshObjectEventCommandHandler(oDataViewHierarchy, childItemId, childNodePath);
                        // A null return means no document opened, and then no save or compile
                        // handlers are attached.
                        OracleUILMethodDoc oUILMethodDDD = OracleUILMethodDoc.LaunchDocWindow(oOmoObject, oUILConnCtx, null, false, false, oReloadAfterSaveCommand);
                        if (oUILMethodDDD != null)
                        {
                            OracleSaveObjectEventCommandHandler oSaveObjectCommand = new OracleSaveObjectEventCommandHandler(oDataViewHierarchy, childItemId, childNodePath);
                            // The save handler is tagged as a user data type, the same as a type
                            // specification.
                            oSaveObjectCommand.AttachEventHandler(oUILMethodDDD, (int)OracleProviderTypes.UserDataTypeType);

                            OracleCompileObjectEventCommandHandler oCompileObjectCommand = new OracleCompileObjectEventCommandHandler(oDataViewHierarchy, childItemId, childNodePath);
                            // The compile handler uses the same identifying pair and tag as the
                            // save handler.
                            oCompileObjectCommand.AttachEventHandler(oUILMethodDDD, (int)OracleProviderTypes.UserDataTypeType);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OracleIntEx oOracleIntEx = ex as OracleIntEx;
                if (oOracleIntEx != null && oOracleIntEx.ExType == OracleIntExType.UserCancel)
                {
                    // A cancel only flags args.Cancel. Nothing is logged or shown.
                    args.Cancel = true;
                }
                else
                {
                    // Non-cancel failures are written to debug output, logged with the exception,
                    // and shown as a message box.
                    OracleSVCDbg.WriteLine(ex);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUDTsCommandHandler.OnCreateCollectionType", "Exception when launching designer to create a new varray/nestedtable type", 0, ex);
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                }
            }
            finally
            {
                // The exit log entry is written on every path.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleUDTsCommandHandler.OnCreateCollectionType", "End launching designer to create a new varray/nestedtable type", 0, null);
            }
        }
    }


    //category node command handler: Java classes
    internal class OracleJavaClassesCommandHandler : OracleCategoryNodeCommandHandler
    {
        //Constructor
        public OracleJavaClassesCommandHandler() : base()
        {
        }

        //initialize the commmands
        protected override void InitializeCommands()
        {
            // Java classes get only launch query and filters, so this category has no create
            // command.
            OracleVSGCmd oCmd;

            //launch query
            oCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidLaunchQuery);
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            oCmd.Execed += new OracleVSGCmdExecHandler(this.OnLaunchQueryCommand);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidLaunchQuery), oCmd);

            //filters
            oCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidCategoryFilter);
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            oCmd.Execed += new OracleVSGCmdExecHandler(this.OnFilters);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidCategoryFilter), oCmd);
        }
    }


    //category node command handler: XML Database
    internal class OracleXMLDatabaseCommandHandler : OracleBaseCommandHandler
    {
        //Constructor
        public OracleXMLDatabaseCommandHandler() : base()
        {
        }

        //initialize the commmands
        protected override void InitializeCommands()
        {
            // This class derives from OracleBaseCommandHandler, not the category-node base, and
            // registers only launch query.
            OracleVSGCmd oCmd;

            //launch query
            oCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidLaunchQuery);
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            // The launch-query handler comes from OracleBaseCommandHandler, since this class
            // declares no such method.
            oCmd.Execed += new OracleVSGCmdExecHandler(this.OnLaunchQueryCommand);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidLaunchQuery), oCmd);
        }
    }


    //category node command handler: schemas
    internal class OracleSchemasCommandHandler : OracleCategoryNodeCommandHandler
    {
        //Constructor
        public OracleSchemasCommandHandler() : base()
        {
        }

        //initialize the commmands
        protected override void InitializeCommands()
        {
            // Create user, privileges, launch query and filters.
            OracleVSGCmd oCmd;

            //create user
            oCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidNewUser);
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            // Creating a user runs OnCreateUser, defined below.
            oCmd.Execed += new OracleVSGCmdExecHandler(this.OnCreateUser);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidNewUser), oCmd);

            //privileges
            oCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidPrivileges);
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            oCmd.Execed += new OracleVSGCmdExecHandler(this.OnPrivileges);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidPrivileges), oCmd);

            //launch query
            oCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidLaunchQuery);
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            oCmd.Execed += new OracleVSGCmdExecHandler(this.OnLaunchQueryCommand);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidLaunchQuery), oCmd);

            //filters
            oCmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidCategoryFilter);
            oCmd.On = true;
            oCmd.Hidden = false;
            oCmd.Enabled = true;
            oCmd.Execed += new OracleVSGCmdExecHandler(this.OnFilters);
            m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidCategoryFilter), oCmd);
        }


        /// <summary>
        /// Opens the user designer for a new user. It uses the connection's default schema rather
        /// than the clicked node's owner. A refresh handler built from the clicked node's path is
        /// passed in. There is no user-cancel branch, so every exception is reported.
        /// </summary>
        private void OnCreateUser(object sender, OracleVSGCmdExecArgs args)
        {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleSchemasCommandHandler.OnCreateUser", "Begin launching user designer to create a new user", 0, null);

            OracleCommandArguments oCArgs = args.Args[0] as OracleCommandArguments;

            DataViewHierarchyAccessor oDataViewHierarchy = DataViewHierarchyAccessor;
            OracleConnectionSupport oConnSupt = oDataViewHierarchy.Connection.ConnectionSupport as OracleConnectionSupport;
            // The item id is used only to get the node path for the refresh handler.
            int currentItemId = oCArgs.m_vItemID;

            try
            {
                // Statement tracing is shown before the designer opens.
                OracleProviderUtilities.DisplayStatementTracing(oConnSupt.UILConnection.Name);

                // The context is taken for the connection's default schema, because creating a
                // user is not tied to the clicked node's owner.
                OracleUILConnCtx oUILConnCtx = oConnSupt.GetOracleUILConnectionCtx(oConnSupt.UILConnection.DefaultSchemaName);
                // The refresh target is the clicked category node's path, with null as the second
                // path, because the new user has no node yet.
                OracleRefreshObjectEventCommandHandler oReloadAfterSaveCommand = new OracleRefreshObjectEventCommandHandler(oDataViewHierarchy,
                                                                                        OracleEventCommandHandler.GetNodePath(oDataViewHierarchy, (int)currentItemId), null);
                // The explicit (User)null cast passes a null user, so the designer starts with no
                // existing user. Its return value is not used.
                OracleUILUserDesDocData.LaunchDocWindow((User)null, oConnSupt.UILConnection, oUILConnCtx, oReloadAfterSaveCommand);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                // This exception entry reuses the entry message text. Only its trace type and the
                // attached exception set it apart.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleSchemasCommandHandler.OnCreateUser", "Begin launching user designer to create a new user", 0, ex);
                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
            finally
            {
                // The exit entry also reuses the "Begin" text. Its METHOD_EXIT type is what marks
                // it as the end of the call.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleSchemasCommandHandler.OnCreateUser", "Begin launching user designer to create a new user", 0, null);
            }
        }
    }
}
