using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using Microsoft.VisualStudio.Data.Services.SupportEntities.Interop;
using Microsoft.VisualStudio.OLE.Interop;

using Oracle.VsDevTools.DDEX_Interface;


namespace Oracle.VsDevTools.DDEX2
{
	/// <summary>
	/// Accepts tables and views dragged as CF_DSREF data onto the query editor and, on drop, builds
	/// a SELECT statement for each one found and inserts it at the end of the editor's text.
	/// </summary>
	internal class OracleProviderQueryWindowDragAndDropHandler
	{
		/// <summary>
		/// The native window for this editor.
		/// </summary>
		private OracleUIVQueryEditorCtrlNativeWindow m_vTargetEditor;

		/// <summary>
		/// Set in DragEnterEventHandler and kept until leave or drop, so DragDropEventHandler can
		/// read the same reconstituted object.
		/// </summary>
		private IDSRefConsumer m_vDSRefConsumer;

		/// <summary>
		/// Decided once per drag in DragEnterEventHandler; DragOverEventHandler only reads it.
		/// </summary>
		private bool m_vObjectAllowedToDrop;
		
		public OracleProviderQueryWindowDragAndDropHandler(
			OracleUIVQueryEditorCtrlNativeWindow editor)
		{
			// A null editor leaves the target unset; a drop then inserts nothing.
			if (editor != null)
			{
				this.m_vTargetEditor = editor;
			}
		}

		public void DragEnterEventHandler(
			object sender,
			DragEventArgs e)
		{
			string[] formats = e.Data.GetFormats();
			bool bHasCFDSRefFormat = false;

			// Initialize to false when drag events are triggered.
			this.m_vObjectAllowedToDrop = false;

			// Determine if the drag object has the CF_DSREF format.
			foreach (string format in formats)
			{
				if (0 == string.Compare(
					"CF_DSREF",
					format,
					StringComparison.InvariantCultureIgnoreCase))
				{
					bHasCFDSRefFormat = true;
				}
			}

			// Runs at most once; the loop exists so that each failed check can leave with break
			// instead of nesting.
			while (bHasCFDSRefFormat)
			{
				object obj = null;
				IntPtr buffer = IntPtr.Zero;

				try
				{
					// Retrieve the CF_DSREF data.
					Stream stream = e.Data.GetData(
						"CF_DSREF", false) as Stream;
					
					// Copy the CF_DSREF data from the CLR to native memory
					buffer = Marshal.AllocHGlobal((IntPtr)stream.Length);
					
					// AllocHGlobal throws on failure itself, so this check is a second guard that
					// raises E_OUTOFMEMORY.
					if (IntPtr.Zero == buffer)
					{
						// E_OUTOFMEMORY
						Marshal.ThrowExceptionForHR(
							unchecked((int)0x8007000E));
					}
					
					byte[] prefAry = new byte[stream.Length];
					// Rewinds the stream so the copy starts at the first byte even if the stream
					// was read before.
					stream.Seek(0, SeekOrigin.Begin);
					stream.Read(prefAry, 0, prefAry.Length);
					Marshal.Copy(prefAry, 0, buffer, prefAry.Length);

					// Create an IStream for accessing the native memory.
					IStream iStream = OracleEXTWin32.CreateStreamOnHGlobal(buffer, false);

					// Retrieve the class id in the beginning of the stream.
					byte[] guidData = new byte[Marshal.SizeOf(typeof(Guid))];
					uint nRead = 0;

					// The stream starts with the class id of the object that serialized it; that
					// id is used to create an instance that then loads the rest.
					iStream.Read(guidData, (uint)Marshal.SizeOf(
						typeof(Guid)), out nRead);

					// Convert the raw bytes in the stream to a GUID.
					Guid guid = new Guid(guidData);
					obj = Activator.CreateInstance(Type.GetTypeFromCLSID(guid));

					// Allow the object to read itself from the stream.
					IPersistStream persistStream = (IPersistStream)obj;
					persistStream.Load(iStream);
				}
				finally
				{
					// Free the memory containing the CF_DSREF data.
					if (IntPtr.Zero != buffer)
					{
						// Safe after Load because the reconstituted object keeps its own data and
						// no longer needs the buffer.
						Marshal.FreeHGlobal(buffer);
					}
				}

				// Retrieve the DSRefConsumer instance from the reconstituted object.
				this.m_vDSRefConsumer = obj as IDSRefConsumer;

				// Data that does not reconstitute to a DSRef consumer is not accepted for
				// dropping.
				if (null == this.m_vDSRefConsumer)
				{
					break;
				}

				// Determine the provider for this drag object.
				IntPtr rootNode = this.m_vDSRefConsumer.GetFirstChildNode(
					OracleDSRefConstants.DSREFNODEID_ROOT);

				Guid providerGuid = Guid.Empty;

				object objProviderGuidString =
					this.m_vDSRefConsumer.GetProperty(rootNode,
					ref OracleDSRefConstants.GUID_DSRefProperty_Provider);

				// Throws if the provider property is missing or is not a GUID string.
				providerGuid = new Guid(objProviderGuidString as string);

				// Only drags from the Oracle DDEX providers or the MELTALIN provider are accepted;
				// anything else leaves the drop refused.
				if( (0 != providerGuid.CompareTo(OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid))
				    && (0 != providerGuid.CompareTo(OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid))
				    && (0 != providerGuid.CompareTo(OracleProviderInterfaceProviderConstants.s_vMELTALINProvider)))
				{
					break;
				}

				// Determine if the dragged item is a table or view.
				// Retrieve the first child node under the root node.
				IntPtr childNode = this.m_vDSRefConsumer.GetFirstChildNode(
					rootNode);

				// Stops at the first table or view; one such child is enough to accept the drop.
				while (childNode != OracleDSRefConstants.DSREFNODEID_NIL)
				{
					__DSREFTYPE eType = (__DSREFTYPE)this.m_vDSRefConsumer.GetType(childNode);

					if (0 != (eType & (
						__DSREFTYPE.DSREFTYPE_TABLE |
						__DSREFTYPE.DSREFTYPE_VIEW)))
					{
						// The object of the query is found (table or view).
						this.m_vObjectAllowedToDrop = true;
						
						// break out of the while loop
						break;
					}
					else
					{
						// Move to the next sibling node.
						childNode = this.m_vDSRefConsumer.GetNextSiblingNode(
							childNode);
					}
				} // while loop for iterating drag raw-data.
				break;
			} // while loop to check for appropriate conditions...

			if (this.m_vObjectAllowedToDrop)
			{
				// Only ever adds Copy; the effect is never cleared here.
				e.Effect |= DragDropEffects.Copy;
			}
		} // DragEnterEventHandler

		public void DragLeaveEventHandler(
			object sender,
			EventArgs e)
		{
			// Clear out the drag and drop variables.
			this.m_vObjectAllowedToDrop = false;
			// Drops the consumer so a later drop without a new DragEnter builds nothing.
			this.m_vDSRefConsumer = null;
		} // DragLeaveEventHandler

		
		public void DragOverEventHandler(
			object sender,
			DragEventArgs e)
		{
			// A table or view can be dropped on the editor.
			if (this.m_vObjectAllowedToDrop)
			{
				e.Effect |= DragDropEffects.Copy;
			}
		}

		/// <summary>
		/// Builds the SELECT text from every table or view child; when several are dropped, each
		/// one's statement is appended to format.
		/// </summary>
		public void DragDropEventHandler(
			object sender,
			DragEventArgs e)
		{
			if ((this.m_vObjectAllowedToDrop) &&
				(null != this.m_vDSRefConsumer))
			{
				// Determine which database object was dropped.
				IntPtr rootNode = this.m_vDSRefConsumer.GetFirstChildNode(
					OracleDSRefConstants.DSREFNODEID_ROOT);
				string owner = null;
				string name = null;
				string format = null;

				// Retrieve the first child node under the root node.
				IntPtr childNode = this.m_vDSRefConsumer.GetFirstChildNode(
					rootNode);

				while (childNode != OracleDSRefConstants.DSREFNODEID_NIL)
				{
					__DSREFTYPE eType = (__DSREFTYPE)this.m_vDSRefConsumer.GetType(childNode);

					if (0 != (eType & (
						__DSREFTYPE.DSREFTYPE_TABLE |
						__DSREFTYPE.DSREFTYPE_VIEW)))
					{
						owner = OracleProviderInterfaceObjectIdentifierUtilities.GetQualifiedIdentifierPart(
							this.m_vDSRefConsumer.GetOwner(childNode));

						name = OracleProviderInterfaceObjectIdentifierUtilities.GetQualifiedIdentifierPart(
							this.m_vDSRefConsumer.GetName(childNode));

						// With column children the select list names each column, for example
						// "SELECT A, B FROM SCOTT.EMP;"; otherwise it uses "*".
						if (0 != (eType & __DSREFTYPE.DSREFTYPE_HASFIRSTCHILD))
						{
							string strColumnName = null;
							StringBuilder columnBuilder = new StringBuilder(64);

							// A list of comma-separated columns needs to be appended
							// to the 'SELECT' clause.

							//Retrieve the columns under the database object (name).
							IntPtr columnNode = this.m_vDSRefConsumer.GetFirstChildNode(
								childNode);

							// Each column is followed by ", ", so the last two characters are
							// trimmed after the loop. For columns A and B the text "A, B, "
							// becomes "A, B".
							while (columnNode != OracleDSRefConstants.DSREFNODEID_NIL)
							{
								strColumnName = OracleProviderInterfaceObjectIdentifierUtilities.GetQualifiedIdentifierPart(
									this.m_vDSRefConsumer.GetName(columnNode));

								columnBuilder.Append(strColumnName);
								columnBuilder.Append(", ");
								columnNode =
									this.m_vDSRefConsumer.GetNextSiblingNode(columnNode);
							}

							// remove last 2 characters (", " - the last comma and space appended).
							columnBuilder.Length -= 2;

							format += string.Format(
								"SELECT {0} FROM {1}.{2};\n",
                                columnBuilder.ToString(),
                                owner,
                                name);
						}
						else
						{
							format += string.Format(
								"SELECT * FROM {0}.{1};\n",
                                owner,
                                name);
						}

						// Move to the next sibling node.
						childNode = this.m_vDSRefConsumer.GetNextSiblingNode(
							childNode);
					}
					else
					{
						// Move to the next sibling node.
						childNode = this.m_vDSRefConsumer.GetNextSiblingNode(
							childNode);
					}
				} // Iterating raw data loop

				// The statements go at the end of the editor's text.
				if ((null != format) && (null != this.m_vTargetEditor))
				{
					int lastLine, lastColumn;
					this.m_vTargetEditor.GetLastLineInfo(out lastLine, out lastColumn);
					this.m_vTargetEditor.ReplaceText(lastColumn, lastLine, lastColumn, lastLine, format);
				}
				// Resets the drag state so the next drag must pass DragEnterEventHandler again.
				this.m_vObjectAllowedToDrop = false;
				this.m_vDSRefConsumer = null;
				e.Effect &= ~DragDropEffects.Copy;
			}
		} // DragDropEventHandler

	} // Class OracleProviderQueryWindowDragAndDropHandler
} // Namespace Oracle.VsDevTools.DDEX2
