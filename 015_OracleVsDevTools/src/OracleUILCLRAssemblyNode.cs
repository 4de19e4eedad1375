using System.Collections;
using System.Text;

using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
///<summary>Node object for a CLR assembly.
///	This instance receives the CLR assembly object associated with this node
///	from the node that created it and adds context menu items and properties
///	appropriate for a CLR assembly.</summary>
public sealed class OracleUILCLRAssemblyNode : OracleUILConnChildNodeBase
{
	/// <summary>
	/// Prefix of node ids; GetId and the constructor must build ids the same way, owner + "." +
	/// name.
	/// </summary>
	public const string TypeId = "CLRAsm@";

	// CLR assembly object associated with this node
	internal Assembly m_omoClrAssembly;

	//---------------------------------------------------------------------
	internal static ArrayList GetPath(string asmName,
		string asmOwnSchName, OracleUILConnCtx connCtx)
	{
		ArrayList path = OracleUILCLRAssemblyCatNode.GetPath(connCtx, asmOwnSchName);
		path.Add(GetId(asmName, asmOwnSchName));
		return(path);
	} //GetPath()
	//---------------------------------------------------------------------
	internal static string GetId(string asmName, string asmOwnSchName)
	{
		return(TypeId + asmOwnSchName + "." + asmName);
	} //GetId()
	
	//---------------------------------------------------------------------
	public OracleUILCLRAssemblyNode(OracleUILConnCtx connCtx, Assembly asm, bool isSynonymChildNode) :
		base(connCtx, isSynonymChildNode)
	{
		m_omoClrAssembly = asm;

		m_dbObjectOwnerSchema	= asm.OwnerSchemaName;
		m_dbObjectName			= asm.Name;

		m_nodeType = OracleUILPrivilegesDialog.NodeType.ObjectNode;
		m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.Assembly;

		string fullName = m_dbObjectOwnerSchema + "." + m_dbObjectName;
		m_id = TypeId + fullName;

		// Assemblies in the connection's own schema show only the bare name and rank 0; others
		// show owner.name and rank 1.
		if (m_dbObjectOwnerSchema == connCtx.OwnerSchemaName)
		{
			m_caption = m_dbObjectName;
			m_rank = 0;
		}
		else
		{
			m_caption = fullName;
			m_rank = 1;
		}

		m_icon = OracleRESOENodeIcon.CLRAsm;

		m_typeName = g_strTypeName;

		m_ctxMenuGuid = OracleRESSat.guidCmdSet;

		if(IsSynonymChildNode == true)
		{
			// A node under a synonym uses a different context menu from a node listed directly.
			m_ctxMenuId = 4098;
		}
		else
		{
			m_ctxMenuId = 4164;
		}

		// Assemblies have no child nodes.
		m_leaf = true;

	} //ctor()
	//---------------------------------------------------------------------
	protected override void OnInitCmdTarget()
	{
		base.OnInitCmdTarget();

		// The drop handler is bound to command 17 of the standard VS command set.
		OracleVSGCmd c = m_cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97, 17u);
		c.Execed += new OracleVSGCmdExecHandler(OnCmdDrop);
	} //OnInitCmdTarget()

	//---------------------------------------------------------------------
	/// <summary>Update the data for this node by initializing the OMO object and calling its Refresh().</summary>
	protected override void OnRefreshData(ref bool recurse)
	{
		// Initialize runs before Refresh so the refresh has loaded data to work from.
		m_omoClrAssembly.Initialize();
		m_omoClrAssembly.Refresh();
	} //OnRefreshData()

	//---------------------------------------------------------------------
	///<summary>Performs any node-specific checking before allowing a drop.</summary>
	///<returns>True to drop the object. False to perform no further action.</returns>
	protected override bool OnPreDropData()
	{
		return(this.OnObjectDeletedPromptUser(m_omoClrAssembly, Oracle.Management.Omo.SchemaObjectType.Assembly, false));
	} //OnPreDropData()
	
	//---------------------------------------------------------------------
	///<summary>		Performs any node-specific pre-refresh processing.</summary>
	///<returns>		True to allow the refresh. False to cancel the refresh.</returns>
	protected override bool OnPreRefresh()
	{
		return(this.OnObjectDeletedPromptUser(m_omoClrAssembly, Oracle.Management.Omo.SchemaObjectType.Assembly, true));
	} //OnPreRefresh()

	//---------------------------------------------------------------------
	///<summary>Create and return a refreshed node of the type implemented.</summary>
	///<param name="node">Newly created and initialized node or null on error.</param>
	protected override void OnRefreshNode(out OracleUILNodeBase node)
	{
		// The new node reuses the same assembly object rather than fetching it again.
		node = new OracleUILCLRAssemblyNode(ConnCtx, m_omoClrAssembly, IsSynonymChildNode);
	} //OnRefreshNode()
	
	//---------------------------------------------------------------------
	protected override void OnPopProperties()
	{
		base.OnPopProperties(m_omoClrAssembly);

		Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameClrAssemblyFilename,
			m_omoClrAssembly.AssemblyPath,
			OracleRESStr.PropDescClrAssemblyFilename, OracleRESStr.PropCatMisc));

		// The created and edited times are always added as empty strings.
		string createdStr = string.Empty;
		string editedStr = string.Empty;

		Oracle.Management.Omo.ObjectState state = m_omoClrAssembly.State;

		Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameTimeCreated, createdStr, OracleRESStr.PropDescTimeCreated, OracleRESStr.PropCatMisc));
		Properties.AddProperty(new OracleUILProperty(OracleRESStr.PropNameTimeEdited, editedStr, OracleRESStr.PropDescTimeEdited, OracleRESStr.PropCatMisc));

	} //OnPopProperties()

	//---------------------------------------------------------------------
	///<summary>			Perform any node-specific clean up or Drop actions.</summary>
	///<param name="justDoTheCleanUp">Flag to specify if only clean-up actions should be taken,
	///						i.e. if the object doesn't exist in the database anymore</param>
	protected override void OnDropData(bool justDoTheCleanUp)
	{
		// n.b. base framework doesn't require the ConnChildNodeBase nodes to return
		// after performing cleanup actions

		if(justDoTheCleanUp == false)
		{
			// The drop SQL goes to the output window before the drop runs, so the statement is
			// shown even if the drop fails.
			m_omoClrAssembly.Initialize();
			OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(m_omoClrAssembly.GetDropSQL(OracleUILConn.AppendSchemaName));
			m_omoClrAssembly.Drop(OracleUILConn.AppendSchemaName);
		}

		// The assembly is taken out of the connection's cached list in both modes.
		AssemblyCollection omoClrAssemblies = ConnCtx.GetAssemblies();
		if(omoClrAssemblies != null)
		{
			omoClrAssemblies.Remove(m_omoClrAssembly);
		}

		if(justDoTheCleanUp == true)
		{
			// object has already been dropped
			try
			{
				// The object is already gone from the database, so a failed refresh is expected
				// and ignored.
				m_omoClrAssembly.Refresh();
			}
			catch
			{
			}
		}

		// null affiliated omo objects...
		m_omoClrAssembly = null;

		// The node removes itself from its parent last, after the object reference is cleared.
		m_parent.RemChild(this);
	} //OnDropData()
	
	//---------------------------------------------------------------------
	///<summary>	This method actually depends on the object type.</summary>
	///<param name="helpKeywords"></param>
	protected internal override void GetHelpKeywords(ArrayList helpKeywords)
	{
		base.GetHelpKeywords(helpKeywords);
		helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.NET_Assembly_Node");
	} //GetHelpKeywords()

	///<summary>Texts for identifying the type of this node.</summary>
	private static string g_strTypeName = OracleSVCRes.GetString(OracleRESStr.NodeTypeCLRAssembly);

}} //close nms and type decl
