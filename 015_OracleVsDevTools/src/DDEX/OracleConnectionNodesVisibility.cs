/*
 * Holds which categories of child nodes, such as tables, views and procedures, are shown under
 * Oracle connections, as boolean properties that all start out true. A lazily created shared
 * instance is filled from a per-user registry key. Save writes the values back and, if any setter
 * changed a value, marks each connection returned by OracleProviderUtilities.GetOracleConnections
 * so it knows node visibility changed. Property descriptors filtered to browsable properties drive
 * the conversions to and from arrays of display names and the comma-joined ToString text. Clone
 * copies every flag, and the nested comparer gives 0 only when all flags match.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using Microsoft.Win32;
using Oracle.VsDevTools.DDEX_Interface;
using Microsoft.VisualStudio.Data;

namespace Oracle.VsDevTools.DDEX
{
	/// <summary>
	/// Every flag setter follows one pattern: it writes the field and raises the shared
	/// notification flag only when the new value differs from the stored one.
	/// </summary>
	public class OracleConnectionNodesVisibility : ICloneable
	{
        /// <summary>
        /// Filled once, on the first read of CollectionNodeNames, and never rebuilt, so it keeps
        /// the display names from that first read.
        /// </summary>
        private static string[] s_vCollectionNodeNames = null;
        /// <summary>
        /// Passing this filter to TypeDescriptor.GetProperties drops UserDataTypesVisible, which is
        /// marked Browsable(false), but keeps its alias UserDefinedTypesVisible. The user-defined
        /// types entry therefore appears once in names, conversions and ToString.
        /// </summary>
        private static Attribute[] s_vBrowsableAttribute = new Attribute[] { BrowsableAttribute.Yes };

        #region Constructor
        /// <summary>
        /// Instances come only from the shared getter, Clone, and the string[] conversion.
        /// </summary>
        private OracleConnectionNodesVisibility() { }
        #endregion

        #region Static Methods and Properties
        private static OracleConnectionNodesVisibility s_vConnectionNodesVisibility;
        /// <summary>
        /// The first read creates the instance and loads it from the registry. Every later read
        /// returns that same object, so changes made through it are seen by all callers.
        /// </summary>
        public static OracleConnectionNodesVisibility ConnectionNodesVisibility
        {
			get
            {
				if (s_vConnectionNodesVisibility == null)
                {
					s_vConnectionNodesVisibility = new OracleConnectionNodesVisibility();
					// Load sets values through property descriptors, so any registry value that
					// differs from the default true also raises the notification flag on the
					// shared instance.
					s_vConnectionNodesVisibility.Load();
				}

				return s_vConnectionNodesVisibility;
			}
		}

		public static string[] CollectionNodeNames
        {
			get
            {
				if (s_vCollectionNodeNames == null)
                {
					ArrayList nameCollection = new ArrayList();
					// Reading ConnectionNodesVisibility here creates and loads the shared instance
					// if no earlier call did. The names follow the order TypeDescriptor returns
					// the browsable properties in.
					PropertyDescriptorCollection collectionNodePropertyDescriptors = TypeDescriptor.GetProperties(ConnectionNodesVisibility, s_vBrowsableAttribute);
					foreach (PropertyDescriptor collectionNodePropertyDescriptor in collectionNodePropertyDescriptors)
						nameCollection.Add(collectionNodePropertyDescriptor.DisplayName);
					s_vCollectionNodeNames = (string[])nameCollection.ToArray(typeof(string));
				}
				return s_vCollectionNodeNames;
			}
		}

		
		#endregion

		#region Descriptive Properties
		// By default, we set all node visible!!!
		private bool m_vTablesVisible = true;
		[OracleDisplayName("StrNodeCaptionTabCat")]
		public bool TablesVisible
        {
			get
            {
				return m_vTablesVisible;
			}
			set
            {
				// Assigning the value already stored leaves the notification flag as it is, so
				// repeated identical assignments never trigger a refresh of the connections.
				if (m_vTablesVisible != value)
                {
					m_vTablesVisible = value;
					m_vNeedToNotifyOracleConnections = true;
				}
			} 
        }

		private bool m_vViewsVisible = true;
		[OracleDisplayName("StrNodeCaptionViewCat")]
		public bool ViewsVisible
        {
			get
            {
				return m_vViewsVisible;
			}
			set
            {
				if (m_vViewsVisible != value)
                {
					m_vViewsVisible = value;
					m_vNeedToNotifyOracleConnections = true;
				}
			} 
        }

		private bool m_vProceduresVisible = true;		
		[OracleDisplayName("StrNodeCaptionSProcCat")]
		public bool ProceduresVisible
        {
			get
            {
				return m_vProceduresVisible;
			}
			set
            {
				if (m_vProceduresVisible != value)
                {
					m_vProceduresVisible = value;
					m_vNeedToNotifyOracleConnections = true;
				}
			} 
        }

		private bool m_vFunctionsVisible = true;		
		[OracleDisplayName("StrNodeCaptionSFuncCat")]
		public bool FunctionsVisible
        {
			get
            {
				return m_vFunctionsVisible;
			}
			set
            {
				if (m_vFunctionsVisible != value)
                {
					m_vFunctionsVisible = value;
					m_vNeedToNotifyOracleConnections = true;
				}
			} 
		}

		private bool m_vPackagesVisible = true;		
		[OracleDisplayName("StrNodeCaptionPkgCat")]
		public bool PackagesVisible
        {
			get
            {
				return m_vPackagesVisible;
			}
			set
            {
				if (m_vPackagesVisible != value)
                {
					m_vPackagesVisible = value;
					m_vNeedToNotifyOracleConnections = true;
				}
			} 
		}

		private bool m_vSynonymsVisible = true;		
		[OracleDisplayName("StrNodeCaptionSynCat")]
		public bool SynonymsVisible
        {
			get
            {
				return m_vSynonymsVisible;
			}
			set
            {
				if (m_vSynonymsVisible != value)
                {
					m_vSynonymsVisible = value;
					m_vNeedToNotifyOracleConnections = true;
				}
			} 
		}

		private bool m_vSequencesVisible = true;		
		[OracleDisplayName("StrNodeCaptionSeqCat")]
		public bool SequencesVisible
        {
			get
            {
				return m_vSequencesVisible;
			}
			set
            {
				if (m_vSequencesVisible != value)
                {
					m_vSequencesVisible = value;
					m_vNeedToNotifyOracleConnections = true;
				}
			} 
		}

		private bool m_vXMLDatabaseVisible = true;
		[OracleDisplayName("StrNodeCaptionXMLDB")]
		public bool XMLDatabaseVisible
        {
			get
            {
				return m_vXMLDatabaseVisible;
			}
			set
            {
				if (m_vXMLDatabaseVisible != value)
                {
					m_vXMLDatabaseVisible = value;
					m_vNeedToNotifyOracleConnections = true;
				}
			} 
		}

		private bool m_vAQVisible = true;
		[OracleDisplayName("StrNodeCaptionAQCat")]
		public bool AQVisible
        {
			get
            {
				return m_vAQVisible;
			}
			set
            {
				if (m_vAQVisible != value)
                {
					m_vAQVisible = value;
					m_vNeedToNotifyOracleConnections = true;
				}
			} 
		}

		private bool m_vJavaClassesVisible = true;
		[OracleDisplayName("StrNodeCaptionJavaClassCat")]
		public bool JavaClassesVisible
        {
			get
            {
				return m_vJavaClassesVisible;
			}
			set
            {
				if (m_vJavaClassesVisible != value)
                {
					m_vJavaClassesVisible = value;
					m_vNeedToNotifyOracleConnections = true;
				}
			} 
        }

		private bool m_vAssembliesVisible = true;
		[OracleDisplayName("StrNodeCaptionCLRAsmCat")]
		public bool AssembliesVisible
        {
			get
            {
				return m_vAssembliesVisible;
			}
			set
            {
				if (m_vAssembliesVisible != value)
                {
					m_vAssembliesVisible = value;
					m_vNeedToNotifyOracleConnections = true;
				}
			} 
		}

		private bool m_vUserDataTypesVisible = true;
		/// <summary>
		/// Hidden from browsable-filtered lookups. It still takes part in Load, Save, Clone, the
		/// comparer and the unfiltered pass of the string[] conversion.
		/// </summary>
		[Browsable(false)]
		[OracleDisplayName("StrNodeCaptionUDTCat")]
		public bool UserDataTypesVisible
        {
			get
            {
				return m_vUserDataTypesVisible;
			}
			set
            {
				if (m_vUserDataTypesVisible != value)
                {
					m_vUserDataTypesVisible = value;
					m_vNeedToNotifyOracleConnections = true;
				}
			} 
		}

		/// <summary>
		/// Alias with no field of its own: both getter and setter go through UserDataTypesVisible,
		/// so its change detection and notification flag also apply here.
		/// </summary>
		[OracleDisplayName("StrNodeCaptionUDTCat")]
		public bool UserDefinedTypesVisible
        {
			get
            {
				return UserDataTypesVisible;
			}
			set
            {
				UserDataTypesVisible = value;
			} 
		}


		private bool m_vUsersVisible = true;
		[OracleDisplayName("StrNodeCaptionUserCat")]
		public bool UsersVisible
        {
			get
            {
				return m_vUsersVisible;
			}
			set
            {
				if (m_vUsersVisible != value)
                {
					m_vUsersVisible = value;
					m_vNeedToNotifyOracleConnections = true;
				}
			} 
		}

		private bool m_vRolesVisible = true;
		[OracleDisplayName("StrNodeCaptionRoleCat")]
		public bool RolesVisible
        {
			get
            {
				return m_vRolesVisible;
			}
			set
            {
				if (m_vRolesVisible != value)
                {
					m_vRolesVisible = value;
					m_vNeedToNotifyOracleConnections = true;
				}
			} 
		}

		private bool m_vADDMTasksVisible = true;
		[OracleDisplayName("StrNodeCaptionADDMTaskCat")]
		public bool ADDMTasksVisible
        {
			get
            {
				return m_vADDMTasksVisible;
			}
			set
            {
				if (m_vADDMTasksVisible != value)
                {
					m_vADDMTasksVisible = value;
					m_vNeedToNotifyOracleConnections = true;
				}
			} 
		}

		private bool m_vAWRSnapshotsVisible = true;
		[OracleDisplayName("StrNodeCaptionAWRSnapshotCat")]
		public bool AWRSnapshotsVisible
        {
			get
            {
				return m_vAWRSnapshotsVisible;
			}
			set
            {
				if (m_vAWRSnapshotsVisible != value)
                {
					m_vAWRSnapshotsVisible = value;
					m_vNeedToNotifyOracleConnections = true;
				}
			} 
		}

		private bool m_vPluggableDBsVisible = true;
		[OracleDisplayName("StrNodeCaptionPluggableDBCat")]
		public bool PluggableDBsVisible
        {
			get
            {
				return m_vPluggableDBsVisible;
			}
			set
            {
				if (m_vPluggableDBsVisible != value)
                {
					m_vPluggableDBsVisible = value;
					m_vNeedToNotifyOracleConnections = true;
				}
			} 
        }
		#endregion

        #region Operations
        /// <summary>
        /// If the NodesVisibility subkey is absent, regKey is null and every flag keeps its current
        /// value. Each name in s_vCollectionsVisibilityPropertyNames must match a property of this
        /// class, because the descriptor lookup is not checked for null.
        /// </summary>
        public void Load()
        {
			// Load Options
			string keyName = string.Format("{0}\\{1}", OracleProviderInterfaceUtilities.DDEXProviderRegistryKeyName, "NodesVisibility");
			using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(keyName))
			{
				PropertyDescriptorCollection propertyDescriptors = TypeDescriptor.GetProperties(this);
				if (regKey != null)
                {
					foreach (string propertyName in OracleProviderInterfaceConstants.s_vCollectionsVisibilityPropertyNames)
                    {
						// A missing registry value falls back to true. The stored value goes
						// through ToString and Boolean.Parse, which accepts the "True" and "False"
						// text that Save's bool values turn into.
						propertyDescriptors[propertyName].SetValue(this, Boolean.Parse(regKey.GetValue(propertyName, true).ToString()));
					}
				}
			}
        }

        /// <summary>
        /// CreateSubKey opens the key or creates it if needed, and each listed property is written
        /// under its own property name, giving Load the same names to read back. Notification
        /// happens only after the key is closed.
        /// </summary>
        public void Save()
        {
			string keyName = string.Format("{0}\\{1}", OracleProviderInterfaceUtilities.DDEXProviderRegistryKeyName, "NodesVisibility");
			using (RegistryKey regKey = Registry.CurrentUser.CreateSubKey(keyName))
			{
				PropertyDescriptorCollection propertyDescriptors = TypeDescriptor.GetProperties(this);
				foreach (string propertyName in OracleProviderInterfaceConstants.s_vCollectionsVisibilityPropertyNames)
                {
					regKey.SetValue(propertyName, propertyDescriptors[propertyName].GetValue(this));
				}
			}

			NotifyOracleConnections();
        }
		/// <summary>
		/// Raised by any setter that changes a value. It is cleared only by
		/// NotifyOracleConnections, so several changes between saves cause one notification.
		/// </summary>
		private bool m_vNeedToNotifyOracleConnections;
		/// <summary>
		/// Does nothing unless a flag changed since the last notification. Otherwise it sets
		/// ServerExplorerNodesVisibilityChanged on each connection's support object, which then
		/// reacts on its side.
		/// </summary>
		private void NotifyOracleConnections()
		{
			if (m_vNeedToNotifyOracleConnections)
			{
				DataConnection[] vOracleConnections = OracleProviderUtilities.GetOracleConnections();
				if (vOracleConnections != null)
                {
					foreach (DataConnection vOracleConnection in vOracleConnections)
						(vOracleConnection.ConnectionSupport as OracleConnectionSupport).ServerExplorerNodesVisibilityChanged = true;
				}
				// Cleared even when no connections were returned, so a later Save with no new
				// changes does not notify again.
				m_vNeedToNotifyOracleConnections = false;
			}
        }
        #endregion

        #region Conversion Operators
        /// <summary>
        /// Descriptors come from the shared instance, but values are read from cnv, so the result
        /// reflects cnv alone. For example, if only the tables and views flags are true, the array
        /// holds just their two display names.
        /// </summary>
        public static implicit operator string[](OracleConnectionNodesVisibility cnv)
        {
			ArrayList propertyNames = new ArrayList();
			foreach (PropertyDescriptor propertyDescriptor in TypeDescriptor.GetProperties(ConnectionNodesVisibility, s_vBrowsableAttribute))
            {
				if ((bool)propertyDescriptor.GetValue(cnv))
					propertyNames.Add(propertyDescriptor.DisplayName);
			}
			return (string[])propertyNames.ToArray(typeof(string));
		}

		/// <summary>
		/// A null or empty array gives a new instance with every flag at its default true, so
		/// everything is visible. Any other array first turns everything off, then turns on only
		/// the names it lists.
		/// </summary>
		public static implicit operator OracleConnectionNodesVisibility(string[] visibleCollections)
        {
			OracleConnectionNodesVisibility oracleConnectionNodesVisibility = new OracleConnectionNodesVisibility();
			if (visibleCollections != null && visibleCollections.Length != 0)
            {
                
				// No browsable filter here, so the hidden UserDataTypesVisible is cleared as well.
				// A name matching the user-defined types caption turns on whichever of the two
				// aliases comes first, and both share one field.
				PropertyDescriptorCollection connectionNodeProperties = TypeDescriptor.GetProperties(ConnectionNodesVisibility);
                foreach (PropertyDescriptor connectionNodeProperty in connectionNodeProperties)
                    connectionNodeProperty.SetValue(oracleConnectionNodesVisibility, false);

                foreach (string collectionNodeName in visibleCollections)
                {
                    foreach (PropertyDescriptor connectionNodeProperty in connectionNodeProperties)
                    {
                        // The comparison is case-sensitive, since ignoreCase is false. Unknown
                        // names match nothing and are ignored, and a repeated name just sets the
                        // same flag to true again.
                        if (string.Compare(collectionNodeName, connectionNodeProperty.DisplayName, false) == 0)
                        {
                            connectionNodeProperty.SetValue(oracleConnectionNodesVisibility, true);
                            break;
                        }
                    }
                }
			}
			return oracleConnectionNodesVisibility;
		}
        #endregion	
       
        #region Object Overrides
        /// <summary>
        /// For example, if only two browsable properties with display names X and Y are true, the
        /// loop builds "X,Y," and the trim below gives "X,Y".
        /// </summary>
        public override string ToString()
        {
			StringBuilder visibleCollectionNames = new StringBuilder(128);
			foreach (PropertyDescriptor propertyDescriptor in TypeDescriptor.GetProperties(ConnectionNodesVisibility, s_vBrowsableAttribute))
            {
				if ((bool)propertyDescriptor.GetValue(this))
                {
					visibleCollectionNames.Append(propertyDescriptor.DisplayName);
					visibleCollectionNames.Append(',');
				}
			}

			// Guarding on length keeps an empty builder from getting a negative length when no
			// flag is visible, in which case the result is an empty string.
			if (visibleCollectionNames.Length != 0)
				visibleCollectionNames.Length -= 1;

			return visibleCollectionNames.ToString();
		}
        #endregion 

        #region ICloneable Members
        /// <summary>
        /// Fields are copied directly rather than through the setters, so the clone's notification
        /// flag stays false whatever the source's flag is.
        /// </summary>
        public object Clone()
        {
			return new OracleConnectionNodesVisibility()
            {
				m_vTablesVisible = m_vTablesVisible,
				m_vViewsVisible = m_vViewsVisible,
				m_vProceduresVisible = m_vProceduresVisible,
				m_vFunctionsVisible = m_vFunctionsVisible,
				m_vPackagesVisible = m_vPackagesVisible,
				m_vSynonymsVisible = m_vSynonymsVisible,
				m_vSequencesVisible = m_vSequencesVisible,
				m_vXMLDatabaseVisible = m_vXMLDatabaseVisible,
				m_vAQVisible = m_vAQVisible,
				m_vJavaClassesVisible = m_vJavaClassesVisible,
				m_vAssembliesVisible = m_vAssembliesVisible,
				m_vUserDataTypesVisible = m_vUserDataTypesVisible,
				m_vUsersVisible = m_vUsersVisible,
				m_vRolesVisible = m_vRolesVisible,
				m_vADDMTasksVisible = m_vADDMTasksVisible,
				m_vAWRSnapshotsVisible = m_vAWRSnapshotsVisible,
                m_vPluggableDBsVisible = m_vPluggableDBsVisible
            };
        }
        #endregion

        #region Comparer Class
        /// <summary>
        /// Tests equality, not order: it returns 0 for the same reference, including two nulls, or
        /// for matching flags. Otherwise it returns 1, including when only one argument is null.
        /// </summary>
        public class OracleConnectionNodesVisibilityComparer : IComparer<OracleConnectionNodesVisibility>
        {
            public OracleConnectionNodesVisibilityComparer()
            {
            }

            public int Compare(OracleConnectionNodesVisibility x, OracleConnectionNodesVisibility y)
            {
                if (!Object.ReferenceEquals(x, y))
                {
                    if (x == null || y == null)
                        return 1;

                    // Compares the backing fields, so the user-defined types alias is covered by
                    // m_vUserDataTypesVisible. The notification flag is not compared.
                    if (x.m_vAQVisible != y.m_vAQVisible ||
                        x.m_vAssembliesVisible != y.m_vAssembliesVisible ||
                        x.m_vFunctionsVisible != y.m_vFunctionsVisible ||
                        x.m_vJavaClassesVisible != y.m_vJavaClassesVisible ||
                        x.m_vPackagesVisible != y.m_vPackagesVisible ||
                        x.m_vProceduresVisible != y.m_vProceduresVisible ||
                        x.m_vRolesVisible != y.m_vRolesVisible ||

                        x.m_vSequencesVisible != y.m_vSequencesVisible ||
                        x.m_vSynonymsVisible != y.m_vSynonymsVisible ||
                        x.m_vTablesVisible != y.m_vTablesVisible ||
                        x.m_vUserDataTypesVisible != y.m_vUserDataTypesVisible ||
                        x.m_vUsersVisible != y.m_vUsersVisible ||
                        x.m_vViewsVisible != y.m_vViewsVisible ||
                        x.m_vXMLDatabaseVisible != y.m_vXMLDatabaseVisible ||
						x.m_vADDMTasksVisible != y.m_vADDMTasksVisible ||
						x.m_vAWRSnapshotsVisible != y.m_vAWRSnapshotsVisible ||
                        x.m_vPluggableDBsVisible != y.m_vPluggableDBsVisible)
                        return 1;
                }
                return 0;
            }

            /// <summary>
            /// Shared instance; the comparer holds no state, so one object can serve every
            /// comparison.
            /// </summary>
            public static OracleConnectionNodesVisibilityComparer s_vConnectionNodesVisibilityComparer = new OracleConnectionNodesVisibilityComparer();
        }
        #endregion
    }
}
