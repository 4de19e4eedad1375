/*
 * Handles the context-menu commands of a tables folder in Server Explorer through a singleton
 * handler. Three commands open the table designer to create a relational, object or XMLType table,
 * and one runs the Import Tables wizard. The three create commands differ only in the table type
 * they pass to OnCreateTable. The XMLType builder is wrapped in a version builder given
 * "9.2.0.0.0". Both the create and import paths find the owner schema of the clicked item and
 * attach a refresh handler built from node paths; on failure they log the exception and show its
 * message in a message box.
 */
namespace Oracle.VsDevTools.DDEX2
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Data.Common;
	using System.Data.SqlTypes;

	using Microsoft.Data.Entity.Design;
	using Microsoft.VisualStudio.Data.Framework;
	using Microsoft.VisualStudio.Data.Services;
	using Microsoft.VisualStudio.Data.Services.SupportEntities;
	using Microsoft.VisualStudio.Shell.Interop;
	using Oracle.Management.Omo;

	/// <summary>
	/// This class represents the tables command handler
	/// </summary>
	internal class OracleProviderTablesCommandHandler : OracleProviderBaseCommandHandler
	{
		/// <summary>
		/// Shared instance created during type initialization and returned by Instance.
		/// </summary>
		private static OracleProviderTablesCommandHandler m_vInstance = new OracleProviderTablesCommandHandler();

		/// <summary>
		/// Returns OracleProviderTablesCommandHandler instance
		/// </summary>
		public static OracleProviderTablesCommandHandler Instance
		{
			get
			{
				return m_vInstance;
			}
		}

		/// <summary>
		/// Initializes a new instance of the OracleProviderTablesCommandHandler class
		/// </summary>
		public OracleProviderTablesCommandHandler()
		{
		}

        /// <summary>
        /// Initialize the command handler instance
        /// </summary>
		public override void Initialize()
		{
			// Create the dictionary of CommandID to command builders. This
			// dictionary indicates the IDs of tables commands that should be
			// enabled on the Explorer Connections view's context menu, and the
			// builders for each command.
			this.m_vCommandBuilderDictionary = new System.Collections.Generic.Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

			// Create table
			this.m_vCommandBuilderDictionary.Add(
				new CommandID(OracleRESSat.guidCmdSet, 7),
				delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
				{
					return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(this.OnCreateRelationalTable));
				});

			// Create Object Table
			this.m_vCommandBuilderDictionary.Add(
				new CommandID(OracleRESSat.guidCmdSet, 85),
				delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
				{
					return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(this.OnCreateObjectTable));
				});

            // Create XML type table
            this.m_vCommandBuilderDictionary.Add(
                new CommandID(OracleRESSat.guidCmdSet, 9),
                    new OracleProviderViewMenuCommandBuilderDelegate(
                        new OracleProviderViewCommandVersionBuilder(
                        new OracleProviderViewMenuCommandBuilderDelegate(
                        delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                        {
                            // The inner delegate goes to OracleProviderViewCommandVersionBuilder
                            // together with "9.2.0.0.0" and null; the dictionary then calls that
                            // builder's CreateViewMenuCommand, not the inner delegate.
                            return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(this.OnCreateXMLTable));
                        }), "9.2.0.0.0", null).CreateViewMenuCommand));

			// Import Tables
			this.m_vCommandBuilderDictionary.Add(
				new CommandID(OracleRESSat.guidCmdSet, 89),
				delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
				{
					return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(this.OnImportTables));
				});
		}

		/// <summary>
		/// Create relational table in this database connection.
		/// </summary>
		/// <param name="command">command object</param>
		private void OnCreateRelationalTable(OracleProviderViewMenuCommand command)
		{
			// Each of the three create handlers calls OnCreateTable and differs only in the table
			// type it passes.
			OnCreateTable(command, OracleUILTabDesDocData.OracleUILTableType.Relational);
		}

        /// <summary>
        /// Create object table in this database connection.
        /// </summary>
        /// <param name="command">command object</param>
		private void OnCreateObjectTable(OracleProviderViewMenuCommand command)
		{
			OnCreateTable(command, OracleUILTabDesDocData.OracleUILTableType.Object);
		}

        /// <summary>
        /// Create XMLtype table in this database connection.
        /// </summary>
        /// <param name="command">command object</param>
		private void OnCreateXMLTable(OracleProviderViewMenuCommand command)
		{
			OnCreateTable(command, OracleUILTabDesDocData.OracleUILTableType.XML);
		}

        /// <summary>
        /// Bring up the Import Tables Wizard and import table definition for this database connection.
        /// </summary>
        /// <param name="command">command object</param>
		private void OnImportTables(OracleProviderViewMenuCommand command)
		{
            string methodName = "OracleProviderTablesCommandHandler.OnImportTables";

			try
			{
				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.METHOD_ENTRY,
					methodName,
					"Begin Launching Import Tables Wizard");

				IVsDataExplorerConnection vsExpConnection = command.ViewHierarchy.ExplorerConnection;
				OracleProviderConnectionSupport connSupport = vsExpConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
				OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

				// The wizard gets the connection's display name and the schema that owns the
				// clicked item.
				OracleUILImpTblWizard wizard = new OracleUILImpTblWizard(vsExpConnection.DisplayName, 
                    OracleProviderDataExplorerConnectionUtilities.GetOwnerSchemaName(vsExpConnection, command.ItemId));
				if (wizard != null)
				{
					IVsDataExplorerNode vsExpNode = vsExpConnection.FindNode(command.ItemId);
					// The handler gets the parent path, the folder node's path and the item id.
					OracleProviderImpTblRefreshEventCommandHandler handler = new OracleProviderImpTblRefreshEventCommandHandler(
						vsExpConnection,
						vsExpNode.Parent.FullName,
						vsExpNode.FullName,
						command.ItemId);

					// The handler is attached before Run, so events raised while the wizard runs
					// reach it.
					handler.AttachEventHandler(wizard, OracleProviderObjectTypes.TableType, "Table");

					wizard.Run();
				}
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.EXCEPTION,
					methodName,
					"Exception when Launching Import Tables Wizard",
					ex);

				// Unlike the table node handlers, this shows the exception message to the user as
				// well as logging it.
				OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
					ex.Message,
					(uint)OLEMSGICON.OLEMSGICON_NOICON,
					OracleVSGMsgBoxBtns.Ok,
					OracleVSGMsgBoxBtn.Ok,
					OracleVSGMsgBoxIcon.NoIcon);
			}
			finally
			{
				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.METHOD_EXIT,
					methodName,
					"End Launching Import Tables Wizard");
			}
		}

		/// <summary>
		/// Bring up the table designer to create a new table
		/// </summary>
		/// <param name="command"></param>
		private void OnCreateTable(OracleProviderViewMenuCommand command, OracleUILTabDesDocData.OracleUILTableType typeOfTable)
		{
            string methodName = "OracleTablesCommandHandler.OnCreateTable";

			try
			{
				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.METHOD_ENTRY,
					methodName,
					"Begin launching table designer to create a new table");

				IVsDataExplorerConnection vsExpConnection = command.ViewHierarchy.ExplorerConnection;

				OracleProviderConnectionSupport connSupport = vsExpConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
				OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

				IVsDataExplorerNode vsExpNode = vsExpConnection.FindNode(command.ItemId);
				// The owner schema of the clicked item picks the connection context the new table
				// is created in.
				string schemaName = OracleProviderDataExplorerConnectionUtilities.GetOwnerSchemaName(vsExpConnection, command.ItemId);
				// The folder node's path is passed as the parent and null as the object path,
				// because the new table has no node yet.
				OracleProviderRefreshObjectEventCommandHandler handler = new OracleProviderRefreshObjectEventCommandHandler(vsExpConnection, vsExpNode.FullName, null);
                // Opens the designer on the Table page with an empty object name; the first
                // argument is true for this new-table path.
                OracleUILTabDesDocData.Launch(true, typeOfTable, connSupport.GetOracleUILConnectionCtx(schemaName), handler, OracleUILTabDesDocData.DisplayTabPage.Table, string.Empty);
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.EXCEPTION,
					methodName,
					"Exception when launching table designer to create a new table",
					ex);

				// The exception message is shown to the user after it is logged.
				OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
					ex.Message,
					(uint)OLEMSGICON.OLEMSGICON_NOICON,
					OracleVSGMsgBoxBtns.Ok,
					OracleVSGMsgBoxBtn.Ok,
					OracleVSGMsgBoxIcon.NoIcon);
			}
			finally
			{
				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.METHOD_EXIT,
					methodName,
					"End launching table designer to create a new table");
			}
		}
	}
}
