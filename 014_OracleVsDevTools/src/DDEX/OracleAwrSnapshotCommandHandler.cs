/*
 * Defines the filter-property sets for AWR snapshot and ADDM task nodes, the per-connection
 * settings object, and the command handler for AWR snapshot nodes. The filter classes link each
 * public property to an internal column-style name and a display-name resource key through
 * attributes, and each exposes one shared static instance. OracleConnectionDataProperties also
 * carries XML serialization attributes and a Clone that copies its own fields. The handler
 * registers three commands (Delete, create ADDM task, launch query). Drop runs in two phases:
 * OnPreDropData fetches the snapshot and prompts the user, and OnDropData echoes the drop SQL and
 * then executes it.
 */
using System;
using System.Text;
using System.Data.Common;

using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Data.Core;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

using Oracle.VsDevTools;
using Oracle.VsDevTools.DDEX;

using Oracle;
using Oracle.Management.Omo;
using Microsoft.VisualStudio.Shell;

namespace Oracle.VsDevTools.DDEX
{
	/// <summary>
	/// Every public property carries an internal name such as SNAP_ID, a display-name resource key
	/// and the filter-property marker. Because the constructor is protected, code outside derived
	/// types can reach this class only through the static instance.
	/// </summary>
	internal class OracleAWRSnapshotsFilterProperties : OracleCategoryFilterProperties
	{
		/// <summary>
		/// Shared instance, built once when the type is first used.
		/// </summary>
		public static OracleAWRSnapshotsFilterProperties s_vAWRSnapshotsFilterProperties = new OracleAWRSnapshotsFilterProperties();
		/// <summary>
		/// These decimals stay 0 until a setter assigns them.
		/// </summary>
		protected decimal m_vSnapshotID;
		protected decimal m_vDatabaseID;
		protected decimal m_vDatabaseInstance;

		[OracleFilterPropertyInternalName("BEGIN_INTERVAL_TIME"),
		OracleDisplayName("StrProperty_AWRSnapshotBeginIntervalTime_DisplayName"),
		OracleFilterProperty]
		public System.DateTime BeginIntervalTime
		{
			get
			{
				return m_vBeginIntervalTime;
			}
			set
			{
				m_vBeginIntervalTime = value;
			}
		}

		/// <summary>
		/// Starts at the local time when the instance was built, not at an empty or minimum date.
		/// </summary>
		protected System.DateTime m_vBeginIntervalTime = System.DateTime.Now;

		[OracleFilterPropertyInternalName("DB_ID"),
		OracleDisplayName("StrProperty_AWRSnapshotDatabaseID_DisplayName"),
		OracleFilterProperty]
		public decimal DatabaseID
		{
			get
			{
				return m_vDatabaseID;
			}
			set
			{
				m_vDatabaseID = value;
			}
		}

		[OracleFilterPropertyInternalName("DB_INSTANCE"),
		OracleDisplayName("StrProperty_AWRSnapshotDatabaseInstance_DisplayName"),
		OracleFilterProperty]
		public decimal DatabaseInstance
		{
			get
			{
				return m_vDatabaseInstance;
			}
			set
			{
				m_vDatabaseInstance = value;
			}
		}

		[OracleDisplayName("StrProperty_AWRSnapshotEndIntervalTime_DisplayName"),
		OracleFilterPropertyInternalName("END_INTERVAL_TIME"),
		OracleFilterProperty]
		public System.DateTime EndIntervalTime
		{
			get
			{
				return m_vEndIntervalTime;
			}
			set
			{
				m_vEndIntervalTime = value;
			}
		}

		[OracleFilterPropertyInternalName("SNAP_ID"),
		OracleDisplayName("StrProperty_AWRSnapshotSnapshotID_DisplayName"),
		OracleFilterProperty]
		public decimal SnapshotID
		{
			get
			{
				return m_vSnapshotID;
			}
			set
			{
				m_vSnapshotID = value;
			}
		}

		protected System.DateTime m_vEndIntervalTime = System.DateTime.Now;

		[OracleFilterPropertyInternalName("SNAP_LEVEL"),
		OracleDisplayName("StrProperty_AWRSnapshotSnapLevel_DisplayName"),
		OracleFilterProperty]
		public string SnapLevel
		{
			get
			{
				return m_vSnapLevel;
			}
			set
			{
				m_vSnapLevel = value;
			}
		}

		/// <summary>
		/// Starts empty rather than null, so readers of SnapLevel get a string even when it was
		/// never set.
		/// </summary>
		protected string m_vSnapLevel = string.Empty;

		/// <summary>
		/// Protected, so callers use s_vAWRSnapshotsFilterProperties instead of creating copies.
		/// </summary>
		protected OracleAWRSnapshotsFilterProperties()
			: base()
		{
		}
	}
}

namespace Oracle.VsDevTools.DDEX
{
	/// <summary>
	/// Filter properties for ADDM task nodes, built the same way as the AWR snapshot set. Only
	/// Owner is marked with OracleFilterContext.Global; every other property uses the default
	/// attribute.
	/// </summary>
	internal class OracleADDMTasksFilterProperties : OracleCategoryFilterProperties
	{
		public static OracleADDMTasksFilterProperties s_vADDMTasksFilterProperties = new OracleADDMTasksFilterProperties();
		protected string m_vOwner = string.Empty;
		protected string m_vName = string.Empty;
		protected decimal m_vTaskID;
		/// <summary>
		/// Both dates default to the time the shared instance was built. The string fields default
		/// to empty and TaskID to 0.
		/// </summary>
		protected System.DateTime m_vCreation = System.DateTime.Now;
		protected System.DateTime m_vLastModification = System.DateTime.Now;
		protected string m_vAnalysisStatus = string.Empty;
		protected bool m_vReadOnly;

		/// <summary>
		/// The Global context sets Owner apart from the other ADDM task filters, which use the
		/// default context.
		/// </summary>
		[OracleFilterProperty(Context = OracleFilterContext.Global), OracleFilterPropertyInternalName("OWNER"), OracleDisplayName("StrProperty_Owner_DisplayName")]
		public string Owner
		{
			get
			{
				return m_vOwner;
			}
			set
			{
				m_vOwner = value;
			}
		}

		[OracleFilterProperty, OracleDisplayName("StrProperty_Name_DisplayName"), OracleFilterPropertyInternalName("NAME")]
		public string Name
		{
			get
			{
				return m_vName;
			}
			set
			{
				m_vName = value;
			}
		}

		[OracleFilterPropertyInternalName("TASK_ID"), OracleDisplayName("StrProperty_ADDMTaskTaskID_DisplayName"), OracleFilterProperty]
		public decimal TaskID
		{
			get
			{
				return m_vTaskID;
			}
			set
			{
				m_vTaskID = value;
			}
		}

		[OracleFilterProperty, OracleDisplayName("StrProperty_Creation_DisplayName"), OracleFilterPropertyInternalName("CREATED")]
		public System.DateTime Creation
		{
			get
			{
				return m_vCreation;
			}
			set
			{
				m_vCreation = value;
			}
		}

		[OracleFilterPropertyInternalName("LAST_MODIFIED"), OracleDisplayName("StrProperty_LastModification_DisplayName"), OracleFilterProperty]
		public System.DateTime LastModification
		{
			get
			{
				return m_vLastModification;
			}
			set
			{
				m_vLastModification = value;
			}
		}

		[OracleFilterPropertyInternalName("STATUS"), OracleDisplayName("StrProperty_ADDMTaskAnalysisStatus_DisplayName"), OracleFilterProperty]
		public string AnalysisStatus
		{
			get
			{
				return m_vAnalysisStatus;
			}
			set
			{
				m_vAnalysisStatus = value;
			}
		}

		[OracleDisplayName("StrProperty_ADDMReadOnly_DisplayName"), OracleFilterPropertyInternalName("READ_ONLY"), OracleFilterProperty]
		public bool ReadOnly
		{
			get
			{
				return m_vReadOnly;
			}
			set
			{
				m_vReadOnly = value;
			}
		}

		protected OracleADDMTasksFilterProperties()
			: base()
		{
		}
	}
}

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// The XmlType name fixes the serialized element type name, so renaming the class does not
    /// change the XML. The public parameterless constructor lets XmlSerializer and Clone create
    /// instances.
    /// </summary>
    [System.Xml.Serialization.XmlType(TypeName = "OracleConnectionDataProperties")]
	public class OracleConnectionDataProperties : OracleCategoryFilterProperties, ICloneable
    {
        public static OracleConnectionDataProperties s_vConnectionFilterProperties = new OracleConnectionDataProperties();
        protected int m_vDebugOrder;
        protected bool m_vIntegratedSecurity;
        protected string m_vConnectionName;
        protected string m_vConnectionDisplayName;
        /// <summary>
        /// Defaults to an empty array, not null, so code can enumerate Schemas without a null check
        /// until a setter stores null.
        /// </summary>
        protected string[] m_vSchemas = new string[0];
        protected OracleConnectionNodesVisibility m_vVisibileCollections;
        protected bool m_vDisplayPublicSynonyms;

        public int DebugOrder
        {
            get
            {
                return m_vDebugOrder;
            }
            set
            {
                m_vDebugOrder = value;
            }
        }

        public bool IntegratedSecurity
        {
            get
            {
                return m_vIntegratedSecurity;
            }
            set
            {
                m_vIntegratedSecurity = value;
            }
        }

        public string ConnectionName
        {
            get
            {
                return m_vConnectionName;
            }
            set
            {
                m_vConnectionName = value;
            }
        }

        public string ConnectionDisplayName
        {
            get
            {
                return m_vConnectionDisplayName;
            }
            set
            {
                m_vConnectionDisplayName = value;
            }
        }

        /// <summary>
        /// Serialized as a DisplayedSchemas element with one DS child per schema name.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItem(ElementName = "DS"), System.Xml.Serialization.XmlArray(ElementName = "DisplayedSchemas"),
        OracleDisplayName("StrProperty_ConnectionDisplayedSchemas_DisplayName"),
        OracleFilterProperty]
        public string[] Schemas
        {
            get
            {
                return m_vSchemas;
            }
            set
            {
                m_vSchemas = value;
            }
        }

        /// <summary>
        /// The XML element name keeps the property's spelling, so stored settings depend on it
        /// exactly.
        /// </summary>
        [OracleFilterProperty, System.Xml.Serialization.XmlElement(ElementName = "VisibileCollections"),
        OracleDisplayName("StrProperty_ConnectionVisibleCollections_DisplayName")]
        public OracleConnectionNodesVisibility VisibileCollections
        {
            get
            {
                return m_vVisibileCollections;
            }
            set
            {
                m_vVisibileCollections = value;
            }
        }

        [OracleFilterProperty,
        OracleDisplayName("StrProperty_ConnectionDisplayPubSyn_DisplayName")]
        public bool DisplayPublicSynonyms
        {
            get
            {
                return m_vDisplayPublicSynonyms;
            }
            set
            {
                m_vDisplayPublicSynonyms = value;
            }
        }

        public OracleConnectionDataProperties() : base() {}

        #region ICloneable Members

        /// <summary>
        /// Builds a new instance and copies only the fields declared in this class. String.Clone
        /// returns the same reference, so names are shared, which is harmless because strings are
        /// immutable. The schema array is copied shallowly, and the visibility object is copied
        /// through its own Clone.
        /// </summary>
        public object Clone()
        {
            OracleConnectionDataProperties proto = new OracleConnectionDataProperties();

            // Null or empty names are not copied, so the clone keeps its default null. For
            // example, a display name of "" becomes null in the copy.
            if (m_vConnectionDisplayName != null && m_vConnectionDisplayName.Length != 0)
            {
                proto.m_vConnectionDisplayName = (string)m_vConnectionDisplayName.Clone();
            }

            if (m_vConnectionName != null && m_vConnectionName.Length != 0)
            {
                proto.m_vConnectionName = (string)m_vConnectionName.Clone();
            }

            proto.m_vDebugOrder = m_vDebugOrder;

            proto.m_vDisplayPublicSynonyms = m_vDisplayPublicSynonyms;

            proto.m_vIntegratedSecurity = m_vIntegratedSecurity;

            // A null or empty schema list leaves the clone's default new string[0]. A source with
            // Schemas = null therefore yields a clone with an empty array.
            if (m_vSchemas != null && m_vSchemas.Length != 0)
            {
                proto.m_vSchemas = (string[])m_vSchemas.Clone();
            }

            if (m_vVisibileCollections != null)
            {
                proto.m_vVisibileCollections = (OracleConnectionNodesVisibility)m_vVisibileCollections.Clone();
            }

            return proto;
        }

        #endregion
    }
}

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Handles commands on AWR snapshot nodes in the data view. The base class dispatches Delete
    /// through the OnPreDropData/OnDropData pair defined here.
    /// </summary>
    internal class OracleAWRSnapshotCommandHandler : OracleBaseCommandHandler
	{
        public OracleAWRSnapshotCommandHandler()
            : base ()
		{
        }

		/// <summary>
		/// Registers three commands, each switched on, visible and enabled. Every entry is keyed by
		/// an OleCommand built from the same GUID and id as the OracleVSGCmd. Delete uses the
		/// standard VS97 command set, and the other two use the extension's own command set.
		/// </summary>
		protected override void InitializeCommands()
		{
			OracleVSGCmd vsgCommand = new OracleVSGCmd(OracleEXTVs.guidVSStd97, (uint)OracleEXTVsCmd.cmdidDelete);
			vsgCommand.On = true;
			vsgCommand.Hidden = false;
			vsgCommand.Enabled = true;
            vsgCommand.Execed += new OracleVSGCmdExecHandler(OnDrop);
            m_vCommands.Add(new OleCommand(OracleEXTVs.guidVSStd97, (int)OracleEXTVsCmd.cmdidDelete), vsgCommand);

			vsgCommand = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSatCmd.cmdidADDMTask);
			vsgCommand.On = true;
			vsgCommand.Hidden = false;
			vsgCommand.Enabled = true;
			vsgCommand.Execed += new OracleVSGCmdExecHandler(OnCreateADDMTask);
			m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSatCmd.cmdidADDMTask), vsgCommand);

			vsgCommand = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSatCmd.cmdidLaunchQuery);
			vsgCommand.On = true;
			vsgCommand.Hidden = false;
			vsgCommand.Enabled = true;
			vsgCommand.Execed += new OracleVSGCmdExecHandler(OnLaunchQueryCommand);
			m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSatCmd.cmdidLaunchQuery), vsgCommand);
        }

        /// <summary>
        /// schemaName is not used because snapshots are looked up by object name alone. Forced drop
        /// is never offered, and the return value is whatever the confirmation prompt returns.
        /// </summary>
        protected override bool OnPreDropData(string objectName, string schemaName, string nodeName, int itemId, string objTypename,
            OracleUILConnCtx connCtx, out OmoObject omoObject, out bool bCanForceDrop)
        {
            omoObject = null;
            bCanForceDrop = false;

            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
            omoObject = connCtx.GetAWRSnapshot(objectName);

            return OnObjectDeletedPromptUser(omoObject, connCtx, nodeName, itemId, objTypename, TypeOfDatabaseObject.AWRSnapshot, false);
        }

        /// <summary>
        /// A null object returns immediately, so the base cleanup does not run in that case. When
        /// justDoTheCleanUp is true, the database drop is skipped and only the base cleanup runs.
        /// </summary>
        protected override void OnDropData(Oracle.Management.Omo.OmoObject omoObject, OracleUILConnCtx connCtx, int itemId, bool justDoTheCleanUp)
        {
            if (omoObject == null)
            {
                return;
            }

            OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
            AWRSnapshot activeOmo = omoObject as AWRSnapshot;
            if (!justDoTheCleanUp)
            {
                // Initialize runs before GetDropSQL, and the SQL goes to the output window before
                // Drop. This way the statement is shown even if Drop then throws.
                activeOmo.Initialize();
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(activeOmo.GetDropSQL(OracleUILConn.AppendSchemaName));

                activeOmo.Drop(OracleUILConn.AppendSchemaName);
            }
            activeOmo = null;
            base.OnDropData(omoObject, connCtx, itemId, justDoTheCleanUp);
        }

		/// <summary>
		/// Opens the ADDM task dialog for the selected snapshot. Before that, the database must be
		/// 10g or later and the connection must be an administrator connection. After a successful
		/// create, the new task's node is added or refreshed under ADDMTasks and its ADDM document
		/// is opened.
		/// </summary>
		private void OnCreateADDMTask(object sender, OracleVSGCmdExecArgs args)
		{
            try
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleAWRSnapshotCommandHandler.OnCreateADDMTask", "Begin launching ADDM Task dialog to create a new ADDM Task object", 0, null);
				// The first command argument carries the hierarchy item id, which is used to read
				// the snapshot's Name property.
				OracleCommandArguments cmdArgs = args.Args[0] as OracleCommandArguments;
				DataViewHierarchyAccessor dvha = DataViewHierarchyAccessor;
				OracleConnectionSupport connSupport = dvha.Connection.ConnectionSupport as OracleConnectionSupport;
				int itemId = cmdArgs.m_vItemID;
				// Passing null asks for a connection context without a specific owner schema.
				OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(null);
				string awrSnapshotName = dvha.GetObjectProperty(itemId, "Name") as string;
				OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);
				// The version check comes before the privilege check, so a pre-10g database
				// reports the version message even on a non-admin connection.
				if (connCtx.UILConn.OmoConn.DBVersion < OracleVersion.Ver10g)
				{
					OracleProviderUtilities.VSGPkg.ShowMessageBox(
						OracleUILGlobal.UILContext.MessageBoxTitle,
                        OracleSVCRes.GetString(OracleRESStr.MsgFeatureRequires10gR1),
						0U,
						OracleVSGMsgBoxBtns.Ok,
						OracleVSGMsgBoxBtn.Ok,
						OracleVSGMsgBoxIcon.NoIcon);
					return;
				}
				if (!connCtx.UILConn.IsAdminConn)
				{
					OracleProviderUtilities.VSGPkg.ShowMessageBox(
						OracleUILGlobal.UILContext.MessageBoxTitle,
                        OracleSVCRes.GetString(OracleRESStr.MsgNotDBAConnection),
						0U,
						OracleVSGMsgBoxBtns.Ok,
						OracleVSGMsgBoxBtn.Ok,
						OracleVSGMsgBoxIcon.NoIcon);
					return;
				}
				OracleUILADDMTaskDialog dlg = new OracleUILADDMTaskDialog(connCtx, awrSnapshotName);
				dlg.Run();
				ADDMTask addmTask = dlg.ADDMTask;
				// The dialog can close without producing an object. The node is touched only when
				// an ADDM task exists and its state is Created.
				if (addmTask != null && addmTask.State == ObjectState.Created)
				{
					string addmTaskObjectName = addmTask.Name;
					string addmTaskOwner = addmTask.OwnerSchemaName;
					string foundChildNodeName;
					string ownerSchemaNameIfChildNode;
					// The ADDM document is opened only when the node was added to or refreshed in
					// the hierarchy.
					if (HierarchyAddOrRefreshNode(dvha, -1, "ADDMTasks", "ADDMTask", addmTaskObjectName, addmTaskOwner, false, out foundChildNodeName, out ownerSchemaNameIfChildNode))
					{
						OracleUILADDMDocData ddADDMTask =
							OracleUILADDMDocData.Launch(connCtx, connCtx, addmTaskObjectName, addmTaskOwner, true);
					}
				}
			}
			catch (Exception e)
			{
				// A user cancellation sets args.Cancel and shows no message. Any other exception
				// is traced, written to the activity log and shown in a message box.
				OracleIntEx oie = e as OracleIntEx;
				if (oie != null && oie.ExType == OracleIntExType.UserCancel)
				{
					args.Cancel = true;
					return;
				}
				else
				{
					OracleSVCDbg.WriteLine(e);
					OracleUILGlobal.WriteToVsActivityLog(
						OracleVSTraceMsgType.EXCEPTION,
						"OracleAWRSnapshotCommandHandler.OnCreateADDMTask",
						"Exception when launching ADDM Task dialog to create a new ADDM Task object",
						0,
						e);
					OracleProviderUtilities.VSGPkg.ShowMessageBox(
						OracleUILGlobal.UILContext.MessageBoxTitle,
						e.Message,
						0U,
						OracleVSGMsgBoxBtns.Ok,
						OracleVSGMsgBoxBtn.Ok,
						OracleVSGMsgBoxIcon.NoIcon);
					return;
				}
			}
			finally
			{
				// Runs on every path, including the early returns after the version and privilege
				// messages, so each entry log line has a matching exit line.
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleAWRSnapshotCommandHandler.OnCreateADDMTask", "End launching ADDM Task dialog to create a new ADDM Task object", 0, null);
			}
        }
    }
}
