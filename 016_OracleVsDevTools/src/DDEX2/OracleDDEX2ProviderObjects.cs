/*
 * Runs connection follow-up work for an Oracle Visual Studio data provider and supplies the
 * provider's constants and object factories. The two handler classes subscribe to the package's
 * Idle event in their constructors and unsubscribe when it first fires, so their work runs once,
 * after the current UI activity has finished. The first writes changed connection settings to
 * disk, refreshes Server Explorer nodes chosen by a bit mask of changed fields, and then restores
 * the user's selection. The second gives a renamed connection a display name that no other
 * connection uses. Static classes hold GUIDs, connection-string keyword names and special string
 * values. Two factories map each requested DDEX service interface to a concrete object, and differ
 * in the provider GUID, database provider and connection support type they use.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlTypes;
using System.Drawing.Design;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using Oracle.VsDevTools.DDEX_Interface;
using Microsoft.VisualStudio.Data.Core;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.TextManager.Interop;


namespace Oracle.VsDevTools.DDEX2
{
	/// <summary>
	/// One-shot idle handler. After construction, the Idle subscription is the only thing keeping
	/// the instance alive, so it runs once and then becomes collectable.
	/// </summary>
	internal class OracleUpdateConnectionPersistentDataEventHandler
	{
		/// <summary>
		/// Server Explorer connection whose nodes are refreshed and whose selection is restored. It
		/// is set to null in the finally block after the single run.
		/// </summary>
		protected IVsDataExplorerConnection
		m_vDEC;

		/// <summary>
		/// Persistent data given at construction. It is released in the finally block together with
		/// the connection.
		/// </summary>
		protected OracleConnectionPersistentData
		m_vConnectionPersistentData;

		/// <summary>
		/// Bit mask of what changed. Some bits are OracleConnectionPersistentDataField flags, such
		/// as IncludeDefaultSchema, and others are 1 shifted left by an OracleFilterCategoryType
		/// value. For example, a category whose value is 5 is selected by bit 32.
		/// </summary>
		protected uint
		m_vUpdatedData;

		public OracleUpdateConnectionPersistentDataEventHandler
		(IVsDataExplorerConnection dec, OracleConnectionPersistentData cpd, uint updatedData)
		{
			m_vDEC = dec;
			m_vConnectionPersistentData = cpd;
			m_vUpdatedData = updatedData;
			// Defers the refresh to the next idle moment instead of running it inside the caller's
			// current operation.
			OracleProviderUtilities.VSGPkg.Idle += new EventHandler(UpdateConnectionPersistentDataEventHandler);
		}  //  End - public OracleUpdateConnectionPersistentDataEventHandler.


		/// <summary>
		/// Persists the data, works out the current view, remembers the selected node, refreshes
		/// either the whole connection or only the affected type nodes, and then reselects the
		/// remembered node. Any exception is swallowed, and the finally block always resets the
		/// shared static refresh flags.
		/// </summary>
		private void UpdateConnectionPersistentDataEventHandler
		(object sender, EventArgs e)
		{
			// Saved so that the finally block can put the cursor back even when a refresh throws.
			Cursor                                    saveCusor = Cursor.Current;

			try
			{
				OracleProviderConnectionSupport       connSupport;

				bool                                  dataStoreChanged    = false;
				bool                                  changedDataRefresh  = false;
				string                                selectedNodeName    = null;
				bool                                  wasExpanded         = false;

				Type                                  fieldDetails;
				FieldInfo[]                           fieldDetailsArray;
				OracleFilterCategoryType              filterCatType;

				OracleProviderCollectionTypeAttribute pctAttr;

				string                                providerObjectTypeName;

				IVsDataExplorerNode                   foundNode;
				IVsDataExplorerNode                   schemasNode;
				IVsDataExplorerNode                   nativeSchemaNode;

				int                                   schemaDifferences;

				try
				{
					// Unsubscribes before doing any work, so the handler never runs a second time,
					// even if a later step throws. A new delegate for the same method and target
					// compares equal, so the removal matches the one made in the constructor.
					OracleProviderUtilities.VSGPkg.Idle -= new EventHandler(UpdateConnectionPersistentDataEventHandler);

					// Get the connection support service, since its associated with the changed persistent data...
					connSupport = ((IServiceProvider)(m_vDEC.Connection))
					.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

					// Before refresh: Save off the updated connection persistent data
					//                 so we'll have it present for the refresh...
					OracleConnectionPersistentData opds = connSupport.ConnectionPersistentData;

					// Now flush/write out the changed persistent data to disk.
					connSupport.SerializePersistentData(true);

					// Update according to the UpdatedData information...
					if (m_vUpdatedData != 0)
					{
						// Objects is the default when the connection support has no data view
						// hierarchy.
						OracleServerExplorerDataViews     dvLevel = OracleServerExplorerDataViews.Objects;
	
						// Set a wait-related cursor as it could take a few moments to fetch data/refresh Conn Explrr...
						Cursor.Current = Cursors.WaitCursor;

						// Determine which data view we're currently using (by where are we in the hierarchy)...
						if (connSupport.DataViewHierarchy != null)
						{
							// Compares the current view's name with the enum member's name. Any
							// view not named Objects is treated as the Schemas view.
							if (connSupport.DataViewHierarchy.CurrentView.Name == OracleServerExplorerDataViews.Objects.ToString())
								dvLevel = OracleServerExplorerDataViews.Objects;
							else
								dvLevel = OracleServerExplorerDataViews.Schemas;
						}

						// If we have a node selected and it is expanded, then we will attempt to restore it's
						// state after the refresh/refreshes complete...
						if (m_vDEC.ConnectionNode.IsExpanded)
						{
							// Only the last node the selection enumerates is remembered. With no
							// selection, nothing is restored afterwards.
							IVsDataExplorerNodeSelection        selectedNodes;

							IVsDataExplorerNode                 selectedNode = null;

							if ( ( selectedNodes = m_vDEC.SelectedNodes ) != null )
								foreach ( IVsDataExplorerNode n in selectedNodes )
									selectedNode = n;

							// The full name is stored instead of the node itself, because the node
							// is looked up again after the refreshes.
							if (selectedNode != null)
							{
								wasExpanded = selectedNode.IsExpanded;
								selectedNodeName = selectedNode.FullName;
							}
						}

						// Lets the connection support consult GlobalServerDataRefresh during the
						// refreshes below. Both flags are static, and both are cleared in the
						// finally block.
						OracleProviderConnectionSupport.UseGlobalServerDataRefresh = true;

						// Handles a change to the default-schema setting. Adding the default
						// schema marks the store as changed and asks for a global server refresh,
						// while removing it marks the store as changed without one.
						if ( ( m_vUpdatedData & ( ( uint )OracleConnectionPersistentDataField.IncludeDefaultSchema ) ) != 0 )
						{
							// Reads the differences recorded by the comparer's shared static
							// instance. This assumes the comparer was run on this change before
							// the handler fired.
							schemaDifferences = OracleConnectionPersistentDataComparer.s_vConnectionPersistentDataComparer.SchemasDifferences;
							if ( ( schemaDifferences & ( int )OracleSchemaDifferences.AdditionOfDefaultSchema ) != 0 )
							{
								dataStoreChanged = true;
								// For 'Schemas' View...we will need to handle that trying to
								//   refresh 'all schemas' as the result of just triggering a refresh
								//   on default schema (returned next line) will do, but we want to
								//   be certain to refresh from the bottom up...so and ADUC node(s) are
								//   visible, they will be refreshed as well from the 'bottom up'...
								//
								// For 'Objects' View...the data store is expecting for us to ...
								//                      "Refresh the entire hierarchy".
								//
								OracleProviderConnectionSupport.GlobalServerDataRefresh = true;
							}
							else if ( ( schemaDifferences & ( int )OracleSchemaDifferences.DeletionOfDefaultSchema ) != 0 )
							{
								// The store is treated as changed, but the global server refresh
								// stays off for a deletion.
								dataStoreChanged = true;
								OracleProviderConnectionSupport.GlobalServerDataRefresh = false;
							}
						}

						/*********************************
						 *  OBJECTS VIEW REFRESH LOGIC
						 */
						IVsDataExplorerNode     typeNode = null;  // Used to store result of FindChildTyeNode() calls

						// Objects view: type nodes such as tables or synonyms hang directly under
						// the connection node, or under the AQ or XMLDatabase grouping nodes.
						if ( dvLevel == OracleServerExplorerDataViews.Objects )
						{
							bool    publicSyn;

							publicSyn = false;
							OracleProviderCollectionDataObject    syndo = null;

							// A change to public synonyms also sets the ShowSynonyms bit, so the
							// Synonyms node is refreshed as well. publicSyn becomes true only when
							// the comparer reports Enable and the collection dictionary returns
							// null for "Synonym".
							if ((m_vUpdatedData & ((uint)(OracleConnectionPersistentDataField.DisplayPublicSynonyms))) != 0)
							{
								m_vUpdatedData |= ((uint)(OracleConnectionPersistentDataField.ShowSynonyms));
								if ((OracleConnectionPersistentDataComparer.s_vConnectionPersistentDataComparer.DisplayPublicSynonymsDifferences & ((int)(OraclePublicSynonymsState.Enable))) != 0)
								{
									syndo = connSupport.CollectionObjectsDictionary["Synonym"];
									if (syndo == null)
										publicSyn = true;
									else
										publicSyn = false;
								}
								else
									publicSyn = false;
							}

							// In this view, only a default-schema change forces the full
							// connection refresh.
							if ( dataStoreChanged )
								changedDataRefresh = true;

							if ( changedDataRefresh )
							{
								if ( publicSyn )
									OracleProviderConnectionSupport.GlobalServerDataRefresh = true;
								// Refreshes the whole connection tree. This asks for a global
								// server refresh only when public synonyms are being newly
								// enabled.
								m_vDEC.ConnectionNode.Refresh( false );
							}

							// If a specific object type is the source of a refresh, then refresh that node
							// and it's children ONLY.
							else
							{
								// The public static fields of an enum type are its members, so
								// this loop visits every OracleFilterCategoryType value once.
								fieldDetails = typeof(OracleFilterCategoryType);
								fieldDetailsArray = fieldDetails.GetFields(BindingFlags.Static | BindingFlags.Public);
								filterCatType = OracleFilterCategoryType.Undefined;

								foreach (FieldInfo field in fieldDetailsArray)
								{
									pctAttr = null;

									// If more than one attribute is present, the last one returned
									// wins. Members without the attribute are skipped.
									foreach (Attribute attr in field.GetCustomAttributes(
                                             typeof(OracleProviderCollectionTypeAttribute), false))
										pctAttr = attr as OracleProviderCollectionTypeAttribute;

									if (pctAttr != null)
									{
										// For a static field, the argument to GetValue is ignored,
										// so this reads the member's value.
										filterCatType = (OracleFilterCategoryType)field.GetValue(filterCatType);

										// Tests the category's bit. For example, a member with
										// value 3 is selected when bit 8 is set.
										if ((m_vUpdatedData & (((long)1)
														<< ((int)filterCatType))) != 0)
										{
											providerObjectTypeName = pctAttr.ProviderObjectTypeName;

											// Queues and queue tables sit under an AQ node, and
											// XML schemas under an XMLDatabase node. All other
											// categories are searched for directly under the
											// connection node. If the grouping node is missing,
											// typeNode stays null and nothing is refreshed.
											switch ( filterCatType )
											{
											case OracleFilterCategoryType.Queues:
											case OracleFilterCategoryType.QueueTables:
												typeNode = OracleProviderDataExplorerConnectionUtilities.FindChildTypeNode(
																m_vDEC, m_vDEC.ConnectionNode.ItemId, "AQ");
												if ( typeNode != null )
													typeNode = OracleProviderDataExplorerConnectionUtilities.FindChildTypeNode(
																	m_vDEC, typeNode.ItemId, providerObjectTypeName );
												break;
											case OracleFilterCategoryType.XMLSchemas:
												typeNode = OracleProviderDataExplorerConnectionUtilities.FindChildTypeNode(
																m_vDEC, m_vDEC.ConnectionNode.ItemId, "XMLDatabase");
												if ( typeNode != null )
													typeNode = OracleProviderDataExplorerConnectionUtilities.FindChildTypeNode(
																	m_vDEC, typeNode.ItemId, providerObjectTypeName );
												break;

											case OracleFilterCategoryType.Roles:
											case OracleFilterCategoryType.Users:
											default:
												typeNode = OracleProviderDataExplorerConnectionUtilities.FindChildTypeNode(
																m_vDEC, m_vDEC.ConnectionNode.ItemId, providerObjectTypeName );
												break;
											}

											if ( typeNode != null )
											{
												// The flag is set for each node before it is
												// refreshed: true only for Synonyms when public
												// synonyms are being enabled, and false for every
												// other category.
												if ( ( filterCatType == OracleFilterCategoryType.Synonyms )
												&& publicSyn )
													OracleProviderConnectionSupport.GlobalServerDataRefresh = true;
												else
													OracleProviderConnectionSupport.GlobalServerDataRefresh = false;

												typeNode.Refresh( false );
											}
										}
									}
								}
							}
						}   // Close: Objects View refresh logic...


						/*********************************
						 *  SCHEMAS VIEW REFRESH LOGIC
						 */
						else if ( dvLevel == OracleServerExplorerDataViews.Schemas )
						{
							// A default-schema change refreshes the whole connection, without a
							// global server refresh.
							if ( changedDataRefresh ) {
								OracleProviderConnectionSupport.GlobalServerDataRefresh = false;
								m_vDEC.ConnectionNode.Refresh( false );
							}
							else
							{
								fieldDetails = typeof( OracleFilterCategoryType );
								fieldDetailsArray = fieldDetails.GetFields( BindingFlags.Static | BindingFlags.Public );
								filterCatType = OracleFilterCategoryType.Undefined;

								// First pass, over connection-level categories only. A changed
								// Users category only marks the store as changed, which later
								// refreshes the Schemas node. Roles, AWRSnapshots and PluggableDBs
								// are refreshed under the connection node, and every other
								// category is skipped here.
								foreach ( FieldInfo field in fieldDetailsArray )
								{
									filterCatType = ( OracleFilterCategoryType )field.GetValue( null );

									switch ( filterCatType )
									{
									case OracleFilterCategoryType.Users:
										if ( ( m_vUpdatedData & ( ( ( long )1 ) << ( ( int )filterCatType ) ) ) == 0 )
											continue;

										dataStoreChanged = true;
										continue;

									case OracleFilterCategoryType.Roles:
									case OracleFilterCategoryType.AWRSnapshots:
									case OracleFilterCategoryType.PluggableDBs:
										break;

									default:
										continue;
									}


									pctAttr = null;
									foreach ( Attribute attr in field.GetCustomAttributes(
                                             typeof( OracleProviderCollectionTypeAttribute ), false ) )
										pctAttr = attr as OracleProviderCollectionTypeAttribute;
	
									if ( pctAttr == null )
										continue;
	
									// This repeats the bit test, because the Roles, AWRSnapshots
									// and PluggableDBs cases fall through the switch without
									// checking the mask.
									if ( ( m_vUpdatedData & ( ( ( long )1 ) << ( ( int )filterCatType ) ) ) == 0 )
										continue;
	
									providerObjectTypeName = pctAttr.ProviderObjectTypeName;
									typeNode = OracleProviderDataExplorerConnectionUtilities.FindChildTypeNode(
									           m_vDEC, m_vDEC.ConnectionNode.ItemId, providerObjectTypeName );
	
									if ( typeNode != null )
									{
										OracleProviderConnectionSupport.GlobalServerDataRefresh = false;
										typeNode.Refresh( false );
									}
								}

								// Refreshing the Schemas node covers each schema beneath it, so
								// the per-schema pass below runs only when this is not done.
								if ( dataStoreChanged )
								{
									schemasNode = OracleProviderDataExplorerConnectionUtilities.FindChildTypeNode(
									              m_vDEC, m_vDEC.ConnectionNode.ItemId, "Schemas" );
									if ( schemasNode != null )
									{
										schemasNode.Refresh( false );
									}
								}

								else if ( selectedNodeName != null )
								{
									// Without a store-level change, only the schema that contains
									// the remembered selection is refreshed.
									IVsDataExplorerNode   schemaNode = null;
									nativeSchemaNode = m_vDEC.FindNode( selectedNodeName );
									if ( nativeSchemaNode != null )
									{
										// If the selection is an object inside a schema, this
										// climbs to the nearest ancestor of type Schema. If there
										// is none, nothing is refreshed.
										if ( "Schema" != nativeSchemaNode.Object.Type.Name )
											nativeSchemaNode = OracleProviderDataExplorerConnectionUtilities.FindParentTypeNode(
						                                          m_vDEC, nativeSchemaNode.ItemId, "Schema" );
									}
									if ( nativeSchemaNode != null )
									{
										schemaNode = nativeSchemaNode;

										// Second pass, over schema-level categories. The switch
										// has no default case, so any category not listed (tables
										// or views, for example) falls through to processing, just
										// as Queues, QueueTables and ADDMTasks do.
										foreach ( FieldInfo field in fieldDetailsArray )
										{
											filterCatType = ( OracleFilterCategoryType )field.GetValue( null );

											switch ( filterCatType )
											{
											// Connection-level categories were handled by the
											// first pass, or do not appear under a schema node.
											case OracleFilterCategoryType.Undefined:
											case OracleFilterCategoryType.Connection:
											case OracleFilterCategoryType.Roles:
											case OracleFilterCategoryType.Users:
											case OracleFilterCategoryType.AWRSnapshots:
											case OracleFilterCategoryType.PluggableDBs:
												continue;

											case OracleFilterCategoryType.Queues:
											case OracleFilterCategoryType.QueueTables:
											case OracleFilterCategoryType.ADDMTasks:
												break;
											}

											pctAttr = null;
											foreach ( Attribute attr in field.GetCustomAttributes(
			                                          typeof( OracleProviderCollectionTypeAttribute ), false ) )
												pctAttr = attr as OracleProviderCollectionTypeAttribute;
			
											if ( pctAttr == null )
												continue;
			
											if ( ( m_vUpdatedData & ( ( ( long )1 ) << ( ( int )filterCatType ) ) ) == 0 )
												continue;
			
											providerObjectTypeName = pctAttr.ProviderObjectTypeName;
											typeNode = null;
											// Uses the same grouping rules as the Objects view,
											// but searches under the selected schema node instead
											// of the connection node.
											switch ( filterCatType )
											{
											case OracleFilterCategoryType.Queues:
											case OracleFilterCategoryType.QueueTables:
												typeNode = OracleProviderDataExplorerConnectionUtilities.FindChildTypeNode(
																m_vDEC, schemaNode.ItemId, "AQ" );
												if ( typeNode != null )
													typeNode = OracleProviderDataExplorerConnectionUtilities.FindChildTypeNode(
															    m_vDEC, typeNode.ItemId, providerObjectTypeName );
												break;

											case OracleFilterCategoryType.XMLSchemas:
												typeNode = OracleProviderDataExplorerConnectionUtilities.FindChildTypeNode(
																m_vDEC, schemaNode.ItemId, "XMLDatabase" );
												if ( typeNode != null )
													typeNode = OracleProviderDataExplorerConnectionUtilities.FindChildTypeNode(
															    m_vDEC, typeNode.ItemId, providerObjectTypeName );
												break;

											case OracleFilterCategoryType.Roles:
											case OracleFilterCategoryType.Users:
											default:
												typeNode = OracleProviderDataExplorerConnectionUtilities.FindChildTypeNode(
																m_vDEC, schemaNode.ItemId, providerObjectTypeName );
												break;
											}

											if ( typeNode != null )
											{
												OracleProviderConnectionSupport.GlobalServerDataRefresh = false;
												typeNode.Refresh( false );
											}
										}
									}
								}
							}
						}   // Close: Schemas View refresh logic...

						/*****************************
						 *  RESTORE SELECTED NODE IN...
						 */
						if ( m_vDEC.ConnectionNode.IsExpanded )
						{
							// Perform the select and expand as needed...
							if ( selectedNodeName != null )
							{
								// The node is looked up again by its saved full name after the
								// refreshes. If it no longer exists, nothing is selected. Its
								// ancestors are expanded first, so the node is visible before its
								// own expansion state is restored and it is selected.
								if ( ( foundNode = m_vDEC.FindNode( selectedNodeName ) ) != null )
								{
									foundNode.ExpandToShow();

									if ( wasExpanded )
									{
										foundNode.Expand();
									}

									foundNode.Select();
								}
							}
						}
					}
				}
				catch { }
			}
			finally
			{
				// Releases the references and clears both static flags, so that refreshes not
				// started by this handler do not inherit a global server refresh. The cursor is
				// restored last.
				m_vConnectionPersistentData = null;
				m_vDEC = null;
				OracleProviderConnectionSupport.UseGlobalServerDataRefresh = false;
				OracleProviderConnectionSupport.GlobalServerDataRefresh = false;
				Cursor.Current = saveCusor;
			}
		}   // End - UpdateConnectionPersistentDataEventHandler
	}  // End - public class OracleUpdateConnectionPersistentDataEventHandler.

	/// <summary>
	/// One-shot idle handler that makes sure a connection's display name is unique after it has
	/// been renamed.
	/// </summary>
	internal class OracleUpdateConnectionDisplayNameEventHandler
	{
		protected OracleProviderConnectionProperties
		m_vOCP;

		protected string
		m_vConnectionName;

		protected Guid
		m_vDataProviderGuid;

		/// <summary>
		/// Stores the connection properties, the wanted name and the provider GUID, then waits for
		/// the next idle event.
		/// </summary>
		public OracleUpdateConnectionDisplayNameEventHandler
		( OracleProviderConnectionProperties ocp, string connectionName, Guid dataProviderGuid )
		{
			m_vOCP              = ocp;
			m_vConnectionName   = connectionName;
			m_vDataProviderGuid = dataProviderGuid;

			OracleProviderUtilities.VSGPkg.Idle += new EventHandler( UpdateConnectionDisplayEventHandler );
		}  //  End - public UpdateConnectionDisplayNameEventHandler.


		/// <summary>
		/// Unsubscribes first, then finds the connection by provider GUID and by its properties'
		/// display string. It acts only when the current display name differs from the wanted name.
		/// </summary>
		private void UpdateConnectionDisplayEventHandler
		( object sender, EventArgs e )
		{
			OracleProviderUtilities.VSGPkg.Idle -= new EventHandler( UpdateConnectionDisplayEventHandler );

			// Find the connection that has changed...
			IVsDataExplorerConnection   currentConn;

			if ( ( currentConn = OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(
			                     m_vDataProviderGuid, m_vOCP.ConnectionPropertiesAccessor.ToDisplayString(), false ) ) != null )
			{
				// string.Compare here is case-sensitive, so a name that differs only in case still
				// triggers renaming.
				if ( string.Compare( currentConn.DisplayName, m_vConnectionName ) != 0 )
				{
					// The array is sized for every connection, but entries whose name equals the
					// current display name are skipped. The unused trailing slots stay null, and
					// the ordinal sort places them first.
					string[]   availableConnectionNames = new string[ OracleProviderUtilities.DataExplorerConnectionManager.Connections.Count ];

					int i = 0;
					foreach ( IVsDataExplorerConnection conn in OracleProviderUtilities.DataExplorerConnectionManager.Connections.Values )
						if ( currentConn.DisplayName != conn.DisplayName )
							availableConnectionNames[ i++ ] = conn.DisplayName;

					// Picks the first free name from the other connections' names, starting with
					// the wanted name itself.
					currentConn.DisplayName = GenerateUniqueConnectionName( availableConnectionNames, m_vConnectionName );
				}
			}

			// The connection properties are released once the rename has been handled.
			m_vOCP = null;
		}  // End - UpdateConnectionDisplayEventHandler.


		/// <summary>This routine called to generate a connection name 
		/// that is unique based on the available connection names contained 
		/// by the string array.</summary>
		private static string GenerateUniqueConnectionName(
		string[] availableConnNames, string connName
		)
		{
			// The first candidate is the requested name without a suffix.
			string      newConnName        = connName;

			// The names are sorted with the same ordinal comparer that the binary search uses; a
			// mismatch would make the search results meaningless.
			Array.Sort( availableConnNames, StringComparer.Ordinal );

			int   startIndex   = 0;
			int   length       = availableConnNames.Length;
			int   connPostCtr  = 1;
			while ( true )
			{
				// Searches only the part of the array after the previous match. For example, with
				// the names {Conn, Conn1} and the wanted name Conn: Conn is found at 0, then Conn1
				// at 1, and Conn2 is not found, so Conn2 is returned.
				startIndex = Array.BinarySearch( availableConnNames, startIndex, length, newConnName, StringComparer.Ordinal );
				// Not found...means the connection name generated is unique...
				if ( startIndex < 0 )
					return ( newConnName );

				// The counter is appended to the original name, not to the last candidate, giving
				// Conn1, Conn2 and so on rather than Conn12.
				newConnName = connName + connPostCtr.ToString();
				++startIndex;
				length = availableConnNames.Length - startIndex;
				++connPostCtr;
			}
		}  // End - private static string GenerateUniqueConnectionName.

	}  // End - class UpdateConnectionDisplayNameEventHandler.


	/// <summary>
	/// Provider identifiers. The GUID strings are const so that they can be used as Guid attribute
	/// arguments, such as on the factories below. The Guid fields are readonly and filled in by the
	/// static constructor.
	/// </summary>
	internal static class OracleProviderConstants
    {
        #region PROPERTY SUPPORT

        public static readonly Guid 
		s_vProviderGuid;

        /// <summary>
        /// ADO.NET invariant name of the provider.
        /// </summary>
        public const string 
		s_vProviderInvariantName = "Oracle.DataAccess.Client";

        /// <summary>
        /// The text form kept as a constant. s_vProviderGuid is assigned from the interface
        /// constants rather than parsed from this string.
        /// </summary>
        public const string 
		s_vProviderGuidString     = "068377A0-9A77-45eb-9C83-D6DE15067E0E";
		public static readonly Guid s_vAssociatedSourceGuid;
        public const string 
		s_vAssociatedSourceGuidString = "E5E86CD6-6454-4fdd-910F-DC5DFC73EB45";
		/// <summary>
		/// Read-only Guid value for the factory service. Its text form, below, is what the Guid
		/// attribute on OracleProviderObjectFactory uses.
		/// </summary>
		public static readonly Guid s_vFactoryServiceGuid;
        public const string 
		s_vFactoryServiceGuidString   = "18147FF9-1F37-4425-865B-5066A33701DE";

		/// <summary>
		/// Read-only Guid value for the second provider variant. OracleProviderThinObjectFactory
		/// passes the matching interface constant to its UI control.
		/// </summary>
		public static readonly Guid s_vProviderThinGuid;
		public const string 
		s_vProviderThinGuidString     = "9D8FDBB9-EE60-4787-B7AE-49831D34AD4B";
		public static readonly Guid s_vFactoryServiceThinGuid;
		public const string 
		s_vFactoryServiceThinGuidString   = "6A61AE9B-CBFF-48D1-A377-51ED463B37BC";

		public const string 
		s_vExtProcConnectionData = "EXTPROC_CONNECTION_DATA";

		public const string 
		s_vOraClrConnectionData = "ORACLR_CONNECTION_DATA";
		
		#endregion PROPERTY SUPPORT
	
		#region CTORS
		
		/// <summary>
		/// Copies the Guid values from the interface project's constants, before any of these
		/// static fields is first used.
		/// </summary>
		static OracleProviderConstants()
        {
			s_vProviderGuid				= OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid;
			s_vAssociatedSourceGuid		= OracleProviderInterfaceProviderConstants.s_vOracleDDEX2Provider_DataSourceGuid;
			s_vFactoryServiceGuid		= OracleProviderInterfaceProviderConstants.s_vOracleDDEX2Provider_FactoryServiceGuid;

			s_vProviderThinGuid			= OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid;
			s_vFactoryServiceThinGuid	= OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProvider_FactoryServiceGuid;
		}

		#endregion CTORS
	} // End - class OracleProviderConstants.

	/// <summary>
	/// Connection-string keywords, spelled in upper case with spaces.
	/// </summary>
	internal static class OracleProviderConnectionPropertiesNames
    {
        #region PROPERTY SUPPORT

        public const string 
		s_vConnectionLifeTimePropertyName       = "CONNECTION LIFETIME";
        public const string 
		s_vConnectionTimeoutPropertyName        = "CONNECTION TIMEOUT";
        public const string 
		s_vContextConnectionPropertyName        = "CONTEXT CONNECTION";
        public const string 
		s_vDataSourcePropertyName               = "DATA SOURCE";
        public const string 
		s_vDBAPrivilegePropertyName             = "DBA PRIVILEGE";
        public const string 
		s_vDecrPoolSizePropertyName             = "DECR POOL SIZE";
        public const string 
		s_vEnlistPropertyName                   = "ENLIST";
        public const string 
		s_vHAEventsPropertyName                 = "HA EVENTS";
        public const string 
		s_vIncrPoolSizePropertyName             = "INCR POOL SIZE";
        public const string 
		s_vLoadBalancingPropertyName            = "LOAD BALANCING";
        public const string 
		s_vMaxPoolSizePropertyName              = "MAX POOL SIZE";
        public const string 
		s_vMetadataPoolingPropertyName          = "METADATA POOLING";
        public const string 
		s_vMinPoolSizePropertyName              = "MIN POOL SIZE";
        public const string 
		s_vPasswordPropertyName                 = "PASSWORD";
        public const string 
		s_vPersistSecurityInfoPropertyName      = "PERSIST SECURITY INFO";
        public const string 
		s_vPoolingPropertyName                  = "POOLING";
        public const string 
		s_vPromotableTransactionPropertyName    = "PROMOTABLE TRANSACTION";
        public const string 
		s_vProxyPasswordPropertyName            = "PROXY PASSWORD";
        public const string 
		s_vProxyUserIDPropertyName              = "PROXY USER ID";
        public const string 
		s_vSelfTuningPropertyName               = "SELF TUNING";
        public const string 
		s_vStatementCachePurgePropertyName      = "STATEMENT CACHE PURGE";
        public const string 
		s_vStatementCacheSizePropertyName       = "STATEMENT CACHE SIZE";
        public const string 
		s_vUserIDPropertyName                   = "USER ID";
        public const string 
		s_vValidateConnectionPropertyName       = "VALIDATE CONNECTION";
		
		#endregion PROPERTY SUPPORT
        
		#region CTORS
		
		static OracleProviderConnectionPropertiesNames()
        {
		}

		#endregion CTORS
	} // End - class OracleProviderConnectionPropertiesNames class.

	/// <summary>
	/// Special string values used for connection properties.
	/// </summary>
	internal static class OracleProviderConnectionPropertiesConstants
    {
		#region SPECIAL STRING CONSTANT FIELDS
        
        /// <summary>
        /// User id value that the field name marks as native authentication.
        /// </summary>
        public const string 
		s_vNativeAuthenticationUserId = "/";
        /// <summary>
        /// Display text used for a local TNS alias.
        /// </summary>
        public const string 
		s_vLocalTNSAlias              = "(Local Database)";
        /// <summary>
        /// Fixed string of asterisks that can stand in for a secret property value when it is
        /// displayed.
        /// </summary>
        public const string 
		s_vSafePropertyString         = "**********";
        /// <summary>
        /// Role names; Default is the value used when no administrative privilege applies.
        /// </summary>
        public const string 
		s_vDefaultRole              = "Default";
        public const string 
		s_vSysdbaRole               = "SYSDBA";
        public const string 
		s_vSysoperRole              = "SYSOPER";
		
		#endregion  SPECIAL STRING CONSTANT FIELDS
        
		#region CTORS
		
		static OracleProviderConnectionPropertiesConstants()
        {
		}
		
		#endregion CTORS
	} // End - class OracleProviderConnectionPropertiesConstants class.


	/// <summary>
	/// Base for provider data objects. Refresh is virtual and does nothing here, so a subclass that
	/// does not override it ignores refresh requests.
	/// </summary>
	internal class OracleProviderBaseDataObject
    {
		#region CTORS/DTOR

        public OracleProviderBaseDataObject()
        {
        }  //  End - public OracleProviderBaseDataObject.
		
		#endregion CTORS/DTOR

		#region PUBLIC METHODS
		
        /// <summary>
        /// serverRefresh tells an override whether to go back to the server; this base ignores it.
        /// </summary>
        public virtual void Refresh( bool serverRefresh )
        {
        }
		
		#endregion PUBLIC METHODS

    }

	/// <summary>Base DataObject handler code for capturing add, change and delete events
	/// originated from direct object store access/manipulation.</summary>

	internal class OracleProviderDataObjectStoreEventHandler
	{
		#region PRIVATE/INTERNAL FIELDS

		/// <summary>Data object change service.</summary>
		protected IVsDataObjectChangeEvents
		m_vDataObjectChangeEvents;

		/// <summary>Oracle connection support object.</summary>
		protected OracleProviderConnectionSupport
		m_vConnectionSupport;

		#endregion PRIVATE/INTERNAL FIELDS

		#region CTORS

		/// <summary>
		/// Does nothing; the handler only becomes active once Initialize is called with a
		/// connection support object.
		/// </summary>
		public OracleProviderDataObjectStoreEventHandler()
		{
		}  //  End - public OracleProviderDataObjectStoreEventHandler.

		#endregion CTORS

		#region PUBLIC METHODS

		/// <summary>Initializes this object handler and detaches/reattaches the data objects
		/// event handling methods if necessary.</summary>

		public void Initialize( OracleProviderConnectionSupport connectionSupport )
		{
			// Calling again with the same object does nothing. Otherwise the handlers are removed
			// from the old event service before being added to the new one, so a handler is never
			// subscribed twice.
			if ( m_vConnectionSupport != connectionSupport )
			{
				if ( m_vConnectionSupport != null )
				{
					if ( m_vDataObjectChangeEvents != null )
					{
						m_vDataObjectChangeEvents.ObjectAdded   -= new EventHandler<DataObjectAddedEventArgs>( ProcessObjectAdded );
						m_vDataObjectChangeEvents.ObjectChanged -= new EventHandler<DataObjectChangedEventArgs>( ProcessObjectChanged );
						m_vDataObjectChangeEvents.ObjectDeleted -= new EventHandler<DataObjectDeletedEventArgs>( ProcessObjectDeleted );
					}
					// The old service reference is cleared even when it was never obtained.
					m_vDataObjectChangeEvents = null;
				}

				// The new connection support is recorded even if its Site or the service turns out
				// to be missing, in which case no events are attached.
				m_vConnectionSupport = connectionSupport;
				if ( m_vConnectionSupport != null )
				{
					if ( m_vConnectionSupport.Site != null )
					{
						// The change-events service comes from the connection support's Site. If
						// the Site offers no such service, this yields null and no handlers are
						// attached.
						m_vDataObjectChangeEvents = ( ( IServiceProvider )( m_vConnectionSupport.Site ) ).GetService (
																		typeof( IVsDataObjectChangeEvents ) )
																			as IVsDataObjectChangeEvents;
						if ( m_vDataObjectChangeEvents != null )
						{
							m_vDataObjectChangeEvents.ObjectAdded   += new EventHandler<DataObjectAddedEventArgs>( ProcessObjectAdded );
							m_vDataObjectChangeEvents.ObjectChanged += new EventHandler<DataObjectChangedEventArgs>( ProcessObjectChanged );
							m_vDataObjectChangeEvents.ObjectDeleted += new EventHandler<DataObjectDeletedEventArgs>( ProcessObjectDeleted );
						}
					}
				}
			}
		}  //  End - public Initialize.

		#endregion PUBLIC METHODS

		#region PROTECTED METHODS

		/// <summary>
		/// Handler attached by Initialize; its body is empty, so added objects cause no action
		/// here.
		/// </summary>
		protected void ProcessObjectAdded( object sender, Microsoft.VisualStudio.Data.Services.DataObjectAddedEventArgs e )
		{
		}

		/// <summary>
		/// Handler attached by Initialize; its body is empty.
		/// </summary>
		protected void ProcessObjectChanged( object sender, Microsoft.VisualStudio.Data.Services.DataObjectChangedEventArgs e )
		{
		}

		/// <summary>
		/// Handler attached by Initialize; its body is empty.
		/// </summary>
		protected void ProcessObjectDeleted( object sender, Microsoft.VisualStudio.Data.Services.DataObjectDeletedEventArgs e )
		{
		}

		#endregion PROTECTED METHODS
	} // End - class OracleProviderDataObjectStoreEventHandler.


	/// <summary>
	/// Has only an empty constructor and no other members.
	/// </summary>
	internal class OracleProviderMappedObjectConverter
	{
		#region CTORS/DTOR
		
		public OracleProviderMappedObjectConverter()
		{
		}  //  End - public OracleProviderMappedObjectConverter.

		#endregion CTORS/DTOR
	} // End - class OracleProviderMappedObjectConverter.


	/// <summary>
	/// This Guid attribute ties the class to the factory service GUID, which is why that value must
	/// be a compile-time string constant.
	/// </summary>
	[Guid ( OracleProviderConstants.s_vFactoryServiceGuidString )]
	internal class OracleProviderObjectFactory : DataProviderObjectFactory
    {
		#region CTORS/DTOR
		
		/// <summary>
		/// Adds nothing to the base constructor.
		/// </summary>
		public OracleProviderObjectFactory () : base ()
        {
        }  //  End - internal OracleProviderObjectFactory.
		
		#endregion CTORS/DTOR

		#region PUBLIC METHODS
		
		/// <summary>This method is used to create instances of objects implemented in the library
		/// assembly.</summary>

		public override object CreateObject ( Type objType )
        {
            // Null is returned for any type not listed, and also for IVsDataProviderDynamicSupport
            // and IVsDataConnectionUITester.
            object obj = null;

            // Each call creates a new object. The plain and UI connection-properties requests each
            // get the accessor of a fresh OracleProviderConnectionProperties built for
            // OracleDataAccessDbProvider.
            if ( objType == typeof( IVsDataConnectionPromptDialog ) )
                obj = new OracleProviderConnectionPromptDialog ();
            else if ( objType == typeof( IVsDataConnectionUIControl ) )
                obj = new OracleProviderConnectionUIControl ( OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid );
            else if ( objType == typeof( IVsDataConnectionProperties ) )
                obj = new OracleProviderConnectionProperties ( Management.Omo.DbProvider.OracleDataAccessDbProvider ).ConnectionPropertiesAccessor;
            else if ( objType == typeof( IVsDataConnectionSupport ) )
                obj = new OracleProviderConnectionSupport ();
            else if ( objType == typeof( IVsDataProviderDynamicSupport ) )
                obj = null;
            else if ( objType == typeof( IVsDataSourceSpecializer ) )
                obj = new OracleProviderSourceSpecializer ();
            else if ( objType == typeof( IVsDataViewSupport ) )
                obj = new OracleProviderViewSupport ();
			else if ( objType == typeof( IVsDataViewDocumentProvider ) )
				obj = new OracleProviderViewDocumentProvider();
			else if ( objType == typeof( IVsDataConnectionEquivalencyComparer ) )
				obj = new OracleProviderConnectionEquivalencyComparer();
			else if ( objType == typeof( IVsDataConnectionUIConnector ) )
				obj = new OracleProviderConnectionUIConnector();
			else if ( objType == typeof( IVsDataConnectionUIProperties ) )
				obj = new OracleProviderConnectionProperties( Management.Omo.DbProvider.OracleDataAccessDbProvider ).ConnectionPropertiesAccessor;
			else if ( objType == typeof( IVsDataConnectionUITester ) )
				obj = null;

            return obj;
		}  //  End - public override object CreateObject.
		
		#endregion PUBLIC METHODS
	} // End - class OracleProviderObjectFactory.


	/// <summary>
	/// Same mapping as OracleProviderObjectFactory, but registered under the second factory GUID.
	/// It uses the second provider GUID, OracleManagedDataAccessDbProvider and
	/// OracleProviderThinConnectionSupport.
	/// </summary>
	[Guid ( OracleProviderConstants.s_vFactoryServiceThinGuidString )]
	internal class OracleProviderThinObjectFactory : DataProviderObjectFactory
	    {
		#region CTORS/DTOR
		
		/// <summary>
		/// Adds nothing to the base constructor.
		/// </summary>
		public OracleProviderThinObjectFactory () : base ()
        {
        }  //  End - internal OracleProviderThinObjectFactory.
		
		#endregion CTORS/DTOR

		#region PUBLIC METHODS
		
		/// <summary>This method is used to create instances of objects implemented in the library
		/// assembly.</summary>

		public override object CreateObject ( Type objType )
        {
            // Unknown types fall through to null, as in the other factory.
            object obj = null;

            // Only the UI control's GUID, the database provider passed to connection properties,
            // and the connection support type differ from the other factory.
            if ( objType == typeof( IVsDataConnectionPromptDialog ) )
                obj = new OracleProviderConnectionPromptDialog ();
            else if ( objType == typeof( IVsDataConnectionUIControl ) )
                obj = new OracleProviderConnectionUIControl ( OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid );
            else if ( objType == typeof( IVsDataConnectionProperties ) )
				obj = new OracleProviderConnectionProperties( Management.Omo.DbProvider.OracleManagedDataAccessDbProvider ).ConnectionPropertiesAccessor;
            else if ( objType == typeof( IVsDataConnectionSupport ) )
                obj = new OracleProviderThinConnectionSupport ();
            else if ( objType == typeof( IVsDataProviderDynamicSupport ) )
                obj = null;
            else if ( objType == typeof( IVsDataSourceSpecializer ) )
                obj = new OracleProviderSourceSpecializer ();
            else if ( objType == typeof( IVsDataViewSupport ) )
                obj = new OracleProviderViewSupport ();
			else if ( objType == typeof( IVsDataViewDocumentProvider ) )
				obj = new OracleProviderViewDocumentProvider();
			else if ( objType == typeof( IVsDataConnectionEquivalencyComparer ) )
				obj = new OracleProviderConnectionEquivalencyComparer();
			else if ( objType == typeof( IVsDataConnectionUIConnector ) )
				obj = new OracleProviderConnectionUIConnector();
			else if ( objType == typeof( IVsDataConnectionUIProperties ) )
				obj = new OracleProviderConnectionProperties( Management.Omo.DbProvider.OracleManagedDataAccessDbProvider ).ConnectionPropertiesAccessor;
			else if ( objType == typeof( IVsDataConnectionUITester ) )
				obj = null;

            return obj;
		}  //  End - public override object CreateObject.
		
		#endregion PUBLIC METHODS
	} // End - class OracleProviderThinObjectFactory.
}
