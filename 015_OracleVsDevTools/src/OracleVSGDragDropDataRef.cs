using System.Text;
using System.Collections;
using Microsoft.VisualStudio.OLE.Interop;
using System.Windows.Forms;
using System;
using System.IO;
using Microsoft.Win32;

namespace Oracle.VsDevTools
{
	#region OracleVSGDragDropDataRef

	/// <summary>
	/// Data reference drag and drop logic for VSG.
	/// </summary>
	internal sealed class OracleVSGDragDropDataRef : OracleVSGDragDropObjectBase
	{
		#region Private Data

		internal readonly OracleUILDragDropDataRef UILDragDropDataRef;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a OracleVSGDragDropDataRef.
		/// </summary>
		/// <param name="uil">
		/// The UIL drag/drop data ref data object.
		/// </param>
		internal OracleVSGDragDropDataRef(OracleUILDragDropDataRef uil) : base(uil)
		{
			UILDragDropDataRef = uil;
		}

		#endregion

		#region Public Methods
		
		/// <summary>
		/// This local class/type and methods contained in the AddToDataObject method are for
		/// type=Data Object and subType=Data Reference drag & drop.  It is initially needed for
		/// .NET contol development such as connections as Types are then available.  Can use existing
		/// collection elements to abstract away some of the iterations.
		/// 
		/// Methods hold a section of startup code.
		///		AddToDataObject_GetSortKey			Used to create a sortable string key for UIL and aggregate
		///											connection,schema, and obj names.
		/// </summary>
		private class OracleVSGDsRefHelper
		{
			/// <summary>
			/// Helper node for building the tree before it is written out; NodeId is filled in only
			/// during the write pass.
			/// </summary>
			internal IntPtr NodeId;
			internal string Owner;
			internal string Name;
			internal __DSREFTYPE Type;
			internal ArrayList Children;
			internal Guid ExtType;
			internal SortedList Properties; /* Guid, value */

			internal OracleVSGDsRefHelper()
			{
				Children = new ArrayList();
				ExtType = Guid.Empty;
				Properties = new SortedList();
			}
		}
		
		/// <summary>
		/// Called to allow derived classes to add data to the data object.
		/// </summary>
		/// <param name="dataObject">
		/// The supplied IDataObject.
		/// </param>
		internal override void AddToDataObject(System.Windows.Forms.IDataObject dataObject)
		{
			OracleSVCDbg.Assert(dataObject != null, "dataObject cannot be null");
			OracleVSGPkg vsgPkg = OracleUILGlobal.VSGPkg;

			// Maps the sort key of each added object to its helper node, so each connection,
			// schema and name combination appears once.
			SortedList lookup = new SortedList();
			OracleVSGDsRefHelper root = new OracleVSGDsRefHelper();
			StringBuilder sb = new StringBuilder();

			// Create the object hierarchy which contains client side structure.
			// This step organizes data into connections with children.
			// Add dummy root to simplify logic.  Won't actually end up in IDSRef.
			ArrayList toCheck = new ArrayList();
			toCheck.Clear();
			toCheck.AddRange(UILDragDropDataRef.DataRefObjects);

			// Each non-connection object needs its parent in lookup first. When the parent is
			// missing, the parent and then the object are pushed to the front. The parent is added
			// on the next pass and the object is retried right after. A column may take two round
			// trips: table, then connection.
			while (toCheck.Count > 0)
			{
				OracleUILDragDropDataRefObject uilDsRefObj = (OracleUILDragDropDataRefObject) toCheck[0];
				toCheck.RemoveAt(0);

				OracleVSGDsRefHelper owner = null;
				if (uilDsRefObj.Type == OracleUILDragDropDataRefObjectType.Connection)
				{
					owner = root;
					// This assumes the connection id resolves; a null connection would throw on
					// the next line.
					OracleUILConn conn = OracleUILGlobal.UILOE.GetConnWithId(uilDsRefObj.ConnId);

					// Re-Map name and schema properties in a very Oracle provider/connection specific way.
					// This works, mostly, with an MELTALIN.NET connection since it has no schema support - default to user name
					// and has a user id and data source instead of just a server name.
					uilDsRefObj.Name = string.Format("USER ID={0};DATA SOURCE={1}", conn.UserId, conn.TnsAlias);
					uilDsRefObj.Schema = conn.DefaultSchemaName;
				}
				else	// Connection children.
				{
					// Derive connection object and add it with this object as a child.
					OracleUILDragDropDataRefObject connObj = new OracleUILDragDropDataRefObject();
					switch (uilDsRefObj.Type)
					{
						case OracleUILDragDropDataRefObjectType.Table:
						case OracleUILDragDropDataRefObjectType.View:
						case OracleUILDragDropDataRefObjectType.Procedure:
						case OracleUILDragDropDataRefObjectType.Function:
						case OracleUILDragDropDataRefObjectType.Package:
							connObj.Type = OracleUILDragDropDataRefObjectType.Connection;
							connObj.ConnId = uilDsRefObj.ConnId;
							break;
						case OracleUILDragDropDataRefObjectType.TableColumn:
							connObj.Type = OracleUILDragDropDataRefObjectType.Table;
							connObj.ConnId = uilDsRefObj.ConnId;
							connObj.Name = uilDsRefObj.ParentName;
							connObj.Schema = uilDsRefObj.ParentSchema;
							break;
						case OracleUILDragDropDataRefObjectType.ViewColumn:
							connObj.Type = OracleUILDragDropDataRefObjectType.View;
							connObj.ConnId = uilDsRefObj.ConnId;
							connObj.Name = uilDsRefObj.ParentName;
							connObj.Schema = uilDsRefObj.ParentSchema;
							break;
						case OracleUILDragDropDataRefObjectType.PackageProcedure:
						case OracleUILDragDropDataRefObjectType.PackageFunction:
							connObj.Type = OracleUILDragDropDataRefObjectType.Package;
							connObj.ConnId = uilDsRefObj.ConnId;
							connObj.Name = uilDsRefObj.ParentName;
							connObj.Schema = uilDsRefObj.ParentSchema;
							break;
						default:
							OracleSVCDbg.Assert(false, "Unknown object type: {0}", uilDsRefObj.Type);
							// Unknown types are skipped and never requeued, so they cannot loop.
							continue;
					}
					// Search for or add connection for this instance.
					 string connSortKey = AddToDataObject_GetSortKey(connObj, sb);
					owner = (OracleVSGDsRefHelper) lookup[connSortKey];
					if (owner == null)
					{
						// Not exists - push connection and current node back onto queue
						// to add item to connection as child.  Be very careful with this logic
						// to prevent infinite loop.
						toCheck.InsertRange(0, new object[] {connObj, uilDsRefObj});
						// The object is reprocessed after its parent, so the loop ends only if the
						// parent's own key is added on the next pass.
						continue;
					}
				}
				// Connection exists - add the object as a child.
				string sortKey = AddToDataObject_GetSortKey(uilDsRefObj, sb);
				// Duplicates of an existing key are dropped, so dragging the same object twice
				// yields one node.
				if (lookup[sortKey] == null)
				{
					// If doesn't exist, add it to hierarchy as root child node.
					OracleVSGDsRefHelper vsgObj = new OracleVSGDsRefHelper();
					vsgObj.Name = uilDsRefObj.Name;
					vsgObj.Owner = uilDsRefObj.Schema;
					switch (uilDsRefObj.Type)
					{
						case OracleUILDragDropDataRefObjectType.Connection:
							vsgObj.Type |= __DSREFTYPE.DSREFTYPE_DATABASE | __DSREFTYPE.DSREFTYPE_DATASOURCEROOT;
							break;
						case OracleUILDragDropDataRefObjectType.Table:
							vsgObj.Type |= __DSREFTYPE.DSREFTYPE_TABLE;
							break;
						case OracleUILDragDropDataRefObjectType.View:
							vsgObj.Type |= __DSREFTYPE.DSREFTYPE_VIEW;
							break;
						case OracleUILDragDropDataRefObjectType.TableColumn:
						case OracleUILDragDropDataRefObjectType.ViewColumn:
							vsgObj.Type |= __DSREFTYPE.DSREFTYPE_FIELD;
							break;
						case OracleUILDragDropDataRefObjectType.Procedure:
						case OracleUILDragDropDataRefObjectType.PackageProcedure:
							vsgObj.Type |= __DSREFTYPE.DSREFTYPE_STOREDPROCEDURE;
							break;
						case OracleUILDragDropDataRefObjectType.Function:
						case OracleUILDragDropDataRefObjectType.PackageFunction:
							vsgObj.Type |= __DSREFTYPE.DSREFTYPE_FUNCTION;
							break;
						case OracleUILDragDropDataRefObjectType.Package:
							vsgObj.Type |= __DSREFTYPE.DSREFTYPE_PACKAGE;
							break;
						default:
							OracleSVCDbg.Assert(false, "Unhandled object type: {0}", uilDsRefObj.Type);
							continue;
					}
					int preciseType;
					switch (uilDsRefObj.Type)
					{
						case OracleUILDragDropDataRefObjectType.Table:
							preciseType = 101;
							break;
						case OracleUILDragDropDataRefObjectType.View:
							preciseType = 301;
							break;
						case OracleUILDragDropDataRefObjectType.TableColumn:
							preciseType = 102;
							break;
						case OracleUILDragDropDataRefObjectType.ViewColumn:
							preciseType = 302;
							break;
						case OracleUILDragDropDataRefObjectType.Procedure:
						case OracleUILDragDropDataRefObjectType.PackageProcedure:
							preciseType = 401;
							break;
						case OracleUILDragDropDataRefObjectType.Function:
						case OracleUILDragDropDataRefObjectType.PackageFunction:
							preciseType = 501;
							break;
						case OracleUILDragDropDataRefObjectType.Package:
							preciseType = 701;
							break;
						default:
							preciseType = 0;
							break;
					}
					if (preciseType != 0)
					{
						// Connections get no precise type because the switch gives them 0.
						vsgObj.Properties.Add(OracleEXTVs.GUID_DSRefProperty_PreciseType, preciseType);
					}
					if (uilDsRefObj.Type == OracleUILDragDropDataRefObjectType.Connection)
					{
						vsgObj.Properties.Add(OracleEXTVs.GUID_DSRefProperty_Provider,
						                      "8f5c5018-ae09-42cf-b2cc-2cccc7cfc2bb");
					}

					// ExtType is passed by reference to SetExtendedType, which needs a field and
					// not a constant.
					vsgObj.ExtType = Guid.Empty;

					lookup[sortKey] = vsgObj;
					owner.Children.Add(vsgObj);
				}
			}
			// Write out the tree recursively to IDSRef.
			Guid CLSID_DSRef = OracleEXTVs.CLSID_DSRef;
			Microsoft.VisualStudio.Data.Interop.IDSRefProvider dsRef = (Microsoft.VisualStudio.Data.Interop.IDSRefProvider) vsgPkg.CreateInstance(ref CLSID_DSRef, typeof(Microsoft.VisualStudio.Data.Interop.IDSRefProvider));

			// To prevent recursion, resulting in potential stack overflow on pathological nesting, use our own stack/queue.
			// Gives us a breadth first walk instead of a depth first walk - unordered for DSRefs - fixed w/ in-place sort.
			toCheck.Clear();
			// The dummy root has a zero NodeId and is not written itself. Its children become
			// top-level DSRef nodes created from that zero id.
			toCheck.Add(root);

			while (toCheck.Count > 0)
			{
				OracleVSGDsRefHelper vsgObj = (OracleVSGDsRefHelper) toCheck[0];
				toCheck.RemoveAt(0);

				IntPtr nodeId = vsgObj.NodeId;
				IEnumerator children = vsgObj.Children.GetEnumerator();
				if (children.MoveNext())
				{
					// Set first child.
					OracleVSGDsRefHelper child = (OracleVSGDsRefHelper) children.Current;
					// A child's NodeId must be created before it is dequeued, because its own
					// properties and children use that id.
					child.NodeId = dsRef.CreateFirstChildNode(nodeId);
					vsgObj.Type |= __DSREFTYPE.DSREFTYPE_HASFIRSTCHILD;
					toCheck.Add(child);

					// Set next siblings.
					OracleVSGDsRefHelper prev = child;
					while (children.MoveNext())
					{
						child = (OracleVSGDsRefHelper) children.Current;
						child.NodeId = dsRef.CreateNextSiblingNode(prev.NodeId);
						// The HASNEXTSIBLING flag is set on the previous node before that node is
						// dequeued and writes its type, so the flag is included.
						prev.Type |= __DSREFTYPE.DSREFTYPE_HASNEXTSIBLING;
						toCheck.Add(child);

						prev = child;
					}
				}
				if (vsgObj != root)
				{
					// Load properties.
					string owner = vsgObj.Owner;
					if (owner != null)
					{
						dsRef.SetOwner(nodeId, owner);
						vsgObj.Type |= __DSREFTYPE.DSREFTYPE_HASOWNER;
					}
					string name = vsgObj.Name;
					if (name != null)
					{
						dsRef.SetName(nodeId, name);
						vsgObj.Type |= __DSREFTYPE.DSREFTYPE_HASNAME;
					}
					vsgObj.Type |= __DSREFTYPE.DSREFTYPE_EXTENDED;
					dsRef.SetExtendedType(nodeId, ref vsgObj.ExtType);
					vsgObj.Type |= __DSREFTYPE.DSREFTYPE_HASPROP;
					// SetType must come after every HAS* and EXTENDED flag is set, including
					// HASFIRSTCHILD from the child pass above.
					dsRef.SetType(nodeId, (Microsoft.VisualStudio.Data.Services.SupportEntities.Interop.__DSREFTYPE)vsgObj.Type);
					IDictionaryEnumerator props = vsgObj.Properties.GetEnumerator();
					while (props.MoveNext())
					{
						Guid key = (Guid) props.Key;
						object value = props.Value;
						dsRef.SetProperty(nodeId, ref key, value);
					}
				}
			}
			// Add IDSRef to data object.
			IPersistStream psDsRef = dsRef as IPersistStream;
			if (psDsRef == null)
			{
				OracleSVCDbg.Assert(false, "dsRef is not an IPersistStream");
				return;
			}
			IStream stream;
			int ret = OracleEXTCom.CreateStreamOnHGlobal(IntPtr.Zero, true, out stream);
			OracleSVCDbg.Assert(OracleEXTCom.SUCCEEDED(ret), "CreateStreamOnHGlobal returned {0}", ret);
			ret = OracleEXTCom.OleSaveToStream(psDsRef, stream);
			OracleSVCDbg.Assert(OracleEXTCom.SUCCEEDED(ret), "OleSaveToStream returned {0}", ret);
			// The stream is committed and rewound to the start so the read below copies the whole
			// serialized DSRef.
			stream.Commit(0);
			LARGE_INTEGER streamBegin = new LARGE_INTEGER();
			streamBegin.QuadPart = 0;
			stream.Seek(streamBegin, 0, null);
			STATSTG[] streamStatSTG = new STATSTG[1];
			streamStatSTG.Initialize();
			stream.Stat(streamStatSTG, 0);
			// Casting to int assumes the serialized reference is under 2 GB.
			int streamSize = (int) streamStatSTG[0].cbSize.QuadPart;
			MemoryStream msStreamCopy = new MemoryStream(streamSize);
			byte[] buffer = new byte[256];
			int bytesRead = 0;
			// Reads in 256-byte chunks until the reported size is copied. A read that returns 0
			// bytes before then would make this loop forever.
			while (bytesRead < streamSize)
			{
				uint read = 0;
				stream.Read(buffer, (uint) buffer.Length, out read);
				msStreamCopy.Write(buffer, 0, (int) read);
				bytesRead += (int) read;
			}
			OracleSVCDbg.Assert(msStreamCopy.Length == streamSize);
			OracleSVCDbg.Assert(msStreamCopy.Length == msStreamCopy.GetBuffer().Length);
			msStreamCopy.Position = 0;
			// The clipboard format name CF_DSREF is what data reference drop targets look for; the
			// copy is rewound so readers start at offset 0.
			dataObject.SetData("CF_DSREF", msStreamCopy);
		}

		#endregion

		#region Private Methods
		
		/// <summary>
		/// Example key for a table column: ."7"."SCOTT"."EMP"."SCOTT"."ENAME". The parent part
		/// keeps columns of different tables apart. The shared builder is cleared first and reused
		/// between calls.
		/// </summary>
		private string AddToDataObject_GetSortKey(OracleUILDragDropDataRefObject obj, StringBuilder sb)
		{
			// Build a sortable string key from the connection + schema + name for
			// lookup to allow existence check or adding sort to DSRef.
			sb.Length = 0;
			sb.Append(".\"");
			sb.Append(obj.ConnId);
			sb.Append('\"');
			if (obj.Type != OracleUILDragDropDataRefObjectType.Connection)
			{
				if (obj.Type == OracleUILDragDropDataRefObjectType.TableColumn ||
					obj.Type == OracleUILDragDropDataRefObjectType.ViewColumn ||
					obj.Type == OracleUILDragDropDataRefObjectType.PackageProcedure ||
					obj.Type == OracleUILDragDropDataRefObjectType.PackageFunction)
				{
					sb.Append(".\"");
					sb.Append(obj.ParentSchema);
					sb.Append("\".\"");
					sb.Append(obj.ParentName);
					sb.Append('\"');
				}
				sb.Append(".\"");
				sb.Append(obj.Schema);
				sb.Append("\".\"");
				sb.Append(obj.Name);
				sb.Append('\"');
			}
			return sb.ToString();
		}
		#endregion
	}
	#endregion
}
