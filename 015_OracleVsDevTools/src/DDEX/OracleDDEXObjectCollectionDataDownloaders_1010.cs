/*
 * Keeps paging state for object-list nodes and a per-connection record of which object collections
 * have been fetched. OracleObjectsNavigationConstants reads a page size from the current user's
 * registry and caps it at 5000. One static instance, created and loaded by
 * OracleObjectsNavigationStatus's static constructor, supplies that page size to every status
 * object. Each status object holds a window from StartIndex up to EndIndex, and every Move method
 * ends by recomputing HasNext and HasPrevious. OracleConnectionCollectionsProperties holds one
 * retrieval flag per object kind and, on the first lookup, builds name-to-flag dictionaries from
 * the attributes on its properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Oracle.VsDevTools.DDEX_Interface;
using Microsoft.VisualStudio.Data.Services;

namespace Oracle.VsDevTools.DDEX
{
	/// <summary>
	/// Constants used for navigation
	/// </summary>
	internal class OracleObjectsNavigationConstants
	{
		/// <summary>
		/// Page size in objects. It is 200 until Load or the setter changes it, and the setter
		/// keeps it at 5000 or below.
		/// </summary>
		protected uint m_vNavigationPageSize = 200;
		public uint NavigationPageSize { 
			get 
			{
				return m_vNavigationPageSize; 
			}
			set
			{
				// Values above 5000 are stored as 5000, so a registry value of 9000 gives a page
				// size of 5000. Zero and smaller values are stored unchanged.
				if (value > 5000u)
				{
					m_vNavigationPageSize = 5000u;
				}
				else
				{
					m_vNavigationPageSize = value;
				}
			}
		} 
		#region Constructors
		public OracleObjectsNavigationConstants()
		{
		}
		#endregion
		//
		/// <summary>
		/// Load can load the navigation constants from the Windows registry
		/// </summary>
		public void Load()
		{
			// OpenSubKey returns null when the key does not exist, and in that case the default
			// page size is kept.
			using (Microsoft.Win32.RegistryKey oracleDDEXSettingKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(OracleProviderInterfaceUtilities.DDEXProviderRegistryKeyName))
			{
				if(null != oracleDDEXSettingKey)
				{
					try
					{
						// GetValue returns the default argument true when the value is missing,
						// and "True" does not parse as a UInt32. A missing, non-numeric or
						// negative value therefore throws here, and the empty catch leaves the
						// current page size unchanged. A parsed value goes through the setter, so
						// it is capped at 5000.
						NavigationPageSize = UInt32.Parse(oracleDDEXSettingKey.GetValue("MaxNumberOfObjectsToDisplay", true).ToString());
					}
					catch
					{
					}
				}
			}
		}

		/// <summary>
		/// Save will save the  navigation constants to the Windows registry
		/// </summary>
		public void Save()
		{
			// CreateSubKey opens the key or creates it, so Save always has a key to write the
			// value that Load reads back.
			using (Microsoft.Win32.RegistryKey oracleDDEXSettingKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(OracleProviderInterfaceUtilities.DDEXProviderRegistryKeyName))
			{
				if(null != oracleDDEXSettingKey)
				{
					// The value is stored as the capped uint page size, and Load parses it back
					// from its string form.
					oracleDDEXSettingKey.SetValue("MaxNumberOfObjectsToDisplay", NavigationPageSize);
				}
			}
		}
	}
	
	
	/// <summary>
	/// Manages the state of nagivation for a given object node type
	/// </summary>
	internal class OracleObjectsNavigationStatus
	{
		/// <summary>
		/// Shared by every status instance. The static constructor creates and loads it once, so a
		/// registry change made after that is not seen unless NavigationPageSize is set on this
		/// instance directly.
		/// </summary>
		static public OracleObjectsNavigationConstants s_vNavigationConstants;
        internal bool m_vHasNext;
        internal bool m_vHasPrevious;
		internal int m_vStartIndex;
		/// <summary>
		/// The first window runs from 0 to one page size. This initializer can read
		/// s_vNavigationConstants because the static constructor always runs before any instance is
		/// created.
		/// </summary>
		internal int m_vEndIndex = (int)s_vNavigationConstants.NavigationPageSize;
		/// <summary>
		/// A value of -1 means the total count is unknown. The Move methods then skip clamping to
		/// the count, and HasNext stays false.
		/// </summary>
		internal int m_vElementCount = -1;
		internal OracleObjectsNavigationRequestRefreshType m_vNavigationRefreshRequestType;
		//
		/// <summary>
		/// Provides access to HasNext
		/// </summary>
		public bool HasNext { get { return m_vHasNext; } }
		/// <summary>
		/// Provides access to HasPrevious
		/// </summary>
		public bool HasPrevious { get { return m_vHasPrevious; } }
		/// <summary>
		/// Provides access to m_vStartIndex
		/// </summary>
		public int StartIndex { get { return m_vStartIndex; } }
		/// <summary>
		/// Provides access to EndIndex
		/// </summary>
		public int EndIndex { get { return m_vEndIndex; } }
		/// <summary>
		/// Provides access to elementCount
		/// </summary>
		public int ElementCount { 
			get 
			{ 
				return m_vElementCount; 
			} 
			set
			{
				// Setting the count pulls a window that runs past it back inside. With page size
				// 200, a window of 200 to 400 and a count of 350 becomes 150 to 350, and a window
				// of 0 to 200 with a count of 150 becomes 0 to 150.
				m_vElementCount = value;
				//
				if (m_vEndIndex > m_vElementCount)
				{
					m_vEndIndex = m_vElementCount;
					m_vStartIndex = m_vEndIndex - (int)s_vNavigationConstants.NavigationPageSize;
					if (m_vStartIndex < 0)
					{
						m_vStartIndex = 0;
					}
				}
				//
				UpdateHasNext_HasPrevious();
			}
		}
		/// <summary>
		/// Provides access to navigationRefreshRequestType
		/// </summary>
		public OracleObjectsNavigationRequestRefreshType NavigationRequestRefreshType
		{
			get
			{
				return m_vNavigationRefreshRequestType;
			}
			set
			{
				m_vNavigationRefreshRequestType = value;
			}
		}
		#region Constructors
		/// <summary>
		/// Runs once per application domain before the type is first used, so the registry is read
		/// only a single time.
		/// </summary>
		static OracleObjectsNavigationStatus ()
		{
			s_vNavigationConstants = new OracleObjectsNavigationConstants();
			s_vNavigationConstants.Load();
		}
		public OracleObjectsNavigationStatus()
		{
		}
		#endregion
		//
		/// <summary>
		/// MoveNext sets the internal variablesSo that navigation hasefficiently moves to the NextPage index.
		/// Note: no exception is thrown if it is alreday at the last page.
		/// </summary>
		public void MoveNext()
		{
			int pageSize = (int)s_vNavigationConstants.NavigationPageSize;
			
			// The next window starts where the current one ended. With page size 200, a window of
			// 0 to 200 becomes 200 to 400.
			m_vStartIndex = m_vEndIndex;
			m_vEndIndex = m_vStartIndex + pageSize;
			
			// Near the end, the window keeps a full page length by moving its start back. With a
			// count of 450, a window of 200 to 400 moves to 400 to 600, is clamped to end at 450
			// and starts at 250, so it overlaps the previous page.
			if ((m_vElementCount != -1) && m_vEndIndex > m_vElementCount)
			{
				m_vEndIndex = m_vElementCount;
				m_vStartIndex = m_vEndIndex - pageSize;
				if (m_vStartIndex < 0)
				{
					m_vStartIndex = 0;
				}
			}
			//
			UpdateHasNext_HasPrevious();
		}

		/// <summary>
		/// MovePrevious sets the internal variablesSo that navigation hasefficiently moves to the Previous index.
		/// Note: no exception is thrown if it is alreday at the first page
		/// </summary>
		public void MovePrevious()
		{
			int pageSize = (int)s_vNavigationConstants.NavigationPageSize;
			
			// Moves back by one page. With page size 200, a window of 250 to 450 becomes 50 to
			// 250.
			m_vEndIndex = m_vStartIndex;
			m_vStartIndex = m_vEndIndex - pageSize;
			
			// Moving past the front resets the window to the first full page. A window of 50 to
			// 250 first becomes -150 to 50 and then 0 to 200, or 0 to the count when fewer
			// elements are known.
			if (m_vStartIndex < 0)
			{
				m_vStartIndex = 0;
				m_vEndIndex = pageSize;
				if ((m_vElementCount != -1) && m_vEndIndex > m_vElementCount)
				{
					m_vEndIndex = m_vElementCount;
				}
			}
			//
			UpdateHasNext_HasPrevious();
		}

		/// <summary>
		/// MoveLast sets the internal variablesSo that navigation has 
		/// efficiently to the last page.
		/// Note: no exception is thrown if it is alreday at the last page.
		/// </summary>
		public void MoveLast()
		{
			int pageSize = (int)s_vNavigationConstants.NavigationPageSize;
			
			// With an unknown count of -1 there is no last page to compute, so the window and the
			// flags are left unchanged.
			if (m_vElementCount != -1)
			{
				m_vEndIndex = m_vElementCount;
				m_vStartIndex = m_vEndIndex - pageSize;
				if (m_vStartIndex < 0)
				{
					m_vStartIndex = 0;
				}
				//
				UpdateHasNext_HasPrevious();
			}
		}

		/// <summary>
		/// MoveFirst sets the internal variablesSo that navigation has efficiently to the first page.
		/// Note: no exception is thrown if it is alreday at the first page.
		/// </summary>
		public void MoveFirst()
		{
			int pageSize = (int)s_vNavigationConstants.NavigationPageSize;
			
			// The first page is always 0 to one page size, even when the count is smaller. Only
			// the HasNext and HasPrevious flags take the count into account here.
			m_vStartIndex = 0;
			m_vEndIndex = pageSize;
			//
			UpdateHasNext_HasPrevious();
		}

		/// <summary>
		/// MoveToIndex sets the internal variablesSo that navigation moves to the page centered on the given index.
		/// </summary>
		/// <param name="index"></param>
		public void MoveToIndex(int index)
		{
			int pageSize = (int)s_vNavigationConstants.NavigationPageSize;
			
			// Places the index near the middle of the page. With page size 200, index 500 gives
			// 400 to 600. Index 50 gives a start of -50, which is clamped to 0, so the window is 0
			// to 200.
			m_vStartIndex = index - pageSize/2;
			
			if (m_vStartIndex < 0)
			{
				m_vStartIndex = 0;
			}
			
			m_vEndIndex = m_vStartIndex + pageSize;
			
			// Only the end is clamped to a known count, so near the end the window can be shorter
			// than a page. A count of 550 with index 500 gives a window of 400 to 550.
			if ((m_vElementCount != -1) && m_vEndIndex > m_vElementCount)
			{
				m_vEndIndex = m_vElementCount;
			}
			//
			UpdateHasNext_HasPrevious();
		}
		
		/// <summary>
		/// UpdateHasNext_HasPrevious
		/// </summary>
		public void UpdateHasNext_HasPrevious()
		{
			// update the state now
			m_vHasPrevious = m_vStartIndex > 0 ? true : false;
			// A previous page exists when the window does not start at 0, and a next page exists
			// when it ends before the count. With the unknown count of -1, HasNext is false for
			// any window that ends at 0 or later.
			m_vHasNext = m_vEndIndex < m_vElementCount ? true : false;			
		}
	} // class OracleObjectsNavigationStatus
	
	/// <summary>
	/// Used to see the collection nodes: tables, views, functions etc... have been already retrieved 
	/// </summary>
	internal class OracleCollectionNodeProperties
	{
	    /// <summary>
	    /// False until a caller marks the collection as retrieved.
	    /// </summary>
	    private bool m_vCollectionRetrieved;
		public bool CollectionRetrieved
		{
			get
			{
				return m_vCollectionRetrieved;
			}
			set
			{
				m_vCollectionRetrieved = value;
			}
		}
	} // class OracleCollectionNodeProperties

	/// <summary>
	/// Contains the object names _AND_ collection names of Oracle types, so that they can be "reflected"
	/// </summary>
	internal class OracleConnectionCollectionsProperties
	{
		// object type mapping
        private OracleCollectionNodeProperties m_vTablesNodeProperties = new OracleCollectionNodeProperties();
        private OracleCollectionNodeProperties m_vViewsNodeProperties = new OracleCollectionNodeProperties();
        private OracleCollectionNodeProperties m_vProceduresNodeProperties = new OracleCollectionNodeProperties();
        private OracleCollectionNodeProperties m_vFunctionsNodeProperties = new OracleCollectionNodeProperties();
        private OracleCollectionNodeProperties m_vPackagesNodeProperties = new OracleCollectionNodeProperties();
        private OracleCollectionNodeProperties m_vSynonymsNodeProperties = new OracleCollectionNodeProperties();
        private OracleCollectionNodeProperties m_vSequencesNodeProperties = new OracleCollectionNodeProperties();
        private OracleCollectionNodeProperties m_vUDTsNodeProperties = new OracleCollectionNodeProperties();
        private OracleCollectionNodeProperties m_vJavaClassesNodeProperties = new OracleCollectionNodeProperties();
        private OracleCollectionNodeProperties m_vAssembliesNodeProperties = new OracleCollectionNodeProperties();
        private OracleCollectionNodeProperties m_vXMLSchemasNodeProperties = new OracleCollectionNodeProperties();
        private OracleCollectionNodeProperties m_vRolesNodeProperties = new OracleCollectionNodeProperties();
        private OracleCollectionNodeProperties m_vUsersNodeProperties = new OracleCollectionNodeProperties();
        private OracleCollectionNodeProperties m_vQueuesNodeProperties = new OracleCollectionNodeProperties();
        private OracleCollectionNodeProperties m_vQueueTablesNodeProperties = new OracleCollectionNodeProperties();
        private OracleCollectionNodeProperties m_vADDMTasksNodeProperties = new OracleCollectionNodeProperties();
        private OracleCollectionNodeProperties m_vAWRSnapshotsNodeProperties = new OracleCollectionNodeProperties();

		// cached info
		private Dictionary<string, OracleCollectionNodeProperties> m_vObjectTypesProperties;
		/// <summary>
		/// Both dictionaries are null until the first call to their lookup method, which builds
		/// them from the attributes on this class's properties.
		/// </summary>
		private Dictionary<string, OracleCollectionNodeProperties> m_vCollectionTypesProperties;
		
        /// <summary>
        /// Each node-properties accessor carries a collection name and an object name. The two
        /// lookup methods index this same instance under both names.
        /// </summary>
        [OracleProviderCollectionTypeAttribute("Tables")]
        [OracleProviderObjectTypeAttribute("Table")]
        public OracleCollectionNodeProperties TablesNodeProperties
        {
            get { return m_vTablesNodeProperties; }
            set { m_vTablesNodeProperties = value; }
        }

        [OracleProviderCollectionTypeAttribute("Views")]
        [OracleProviderObjectTypeAttribute("View")]
        public OracleCollectionNodeProperties ViewsNodeProperties 
        {
            get { return m_vViewsNodeProperties; }
            set { m_vViewsNodeProperties = value; }
        }

        [OracleProviderObjectTypeAttribute("Procedure")]
        [OracleProviderCollectionTypeAttribute("Procedures")]
        public OracleCollectionNodeProperties ProceduresNodeProperties
        {
            get { return m_vProceduresNodeProperties; }
            set { m_vProceduresNodeProperties = value; }
        }

        [OracleProviderObjectTypeAttribute("Function")]
        [OracleProviderCollectionTypeAttribute("Functions")]
        public OracleCollectionNodeProperties FunctionsNodeProperties
        {
            get { return m_vFunctionsNodeProperties; }
            set { m_vFunctionsNodeProperties = value; }
        }

        [OracleProviderObjectTypeAttribute("Package")]
        [OracleProviderCollectionTypeAttribute("Packages")]
        public OracleCollectionNodeProperties PackagesNodeProperties
        {
            get { return m_vPackagesNodeProperties; }
            set { m_vPackagesNodeProperties = value; }
        }

        [OracleProviderObjectTypeAttribute("Synonym")]
        [OracleProviderCollectionTypeAttribute("Synonyms")]
        public OracleCollectionNodeProperties SynonymsNodeProperties
        {
            get { return m_vSynonymsNodeProperties; }
            set { m_vSynonymsNodeProperties = value; }
        }

        [OracleProviderCollectionTypeAttribute("Sequences")]
        [OracleProviderObjectTypeAttribute("Sequence")]
        public OracleCollectionNodeProperties SequencesNodeProperties
        {
            get { return m_vSequencesNodeProperties; }
            set { m_vSequencesNodeProperties = value; }
        }

        [OracleProviderCollectionTypeAttribute("UserDataTypes")]
        [OracleProviderObjectTypeAttribute("UserDataType")]
        public OracleCollectionNodeProperties UDTsNodeProperties
        {
            get { return m_vUDTsNodeProperties; }
            set { m_vUDTsNodeProperties = value; }
        }

        [OracleProviderObjectTypeAttribute("JavaClass")]
        [OracleProviderCollectionTypeAttribute("Java_Classes")]
        public OracleCollectionNodeProperties JavaClassesNodeProperties
        {
            get { return m_vJavaClassesNodeProperties; }
            set { m_vJavaClassesNodeProperties = value; }
        }

        [OracleProviderCollectionTypeAttribute("Assemblies")]
        [OracleProviderObjectTypeAttribute("Assembly")]
        public OracleCollectionNodeProperties AssembliesNodeProperties
        {
            get { return m_vAssembliesNodeProperties; }
            set { m_vAssembliesNodeProperties = value; }
        }

        [OracleProviderObjectTypeAttribute("XMLSchema")]
        [OracleProviderCollectionTypeAttribute("XML_Schemas")]
        public OracleCollectionNodeProperties XMLSchemasNodeProperties
        {
            get { return m_vXMLSchemasNodeProperties; }
            set { m_vXMLSchemasNodeProperties = value; }
        }
		
        [OracleProviderCollectionTypeAttribute("Roles")]
        [OracleProviderObjectTypeAttribute("Role")]
        public OracleCollectionNodeProperties RolesNodeProperties
        {
            get { return m_vRolesNodeProperties; }
            set { m_vRolesNodeProperties = value; }
        }

        [OracleProviderObjectTypeAttribute("User")]
        [OracleProviderCollectionTypeAttribute("Users")]
        public OracleCollectionNodeProperties UsersNodeProperties
        {
            get { return m_vUsersNodeProperties; }
            set { m_vUsersNodeProperties = value; }
        }

        [OracleProviderObjectTypeAttribute("Queue")]
        [OracleProviderCollectionTypeAttribute("Queues")]
        public OracleCollectionNodeProperties QueuesNodeProperties
        {
            get { return m_vQueuesNodeProperties; }
            set { m_vQueuesNodeProperties = value; }
        }
		
        [OracleProviderObjectTypeAttribute("QueueTable")]
        [OracleProviderCollectionTypeAttribute("QueueTables")]
        public OracleCollectionNodeProperties QueueTablesNodeProperties
        {
            get { return m_vQueueTablesNodeProperties; }
            set { m_vQueueTablesNodeProperties = value; }
        }

		[OracleProviderObjectTypeAttribute("ADDMTask")]
        [OracleProviderCollectionTypeAttribute("ADDMTasks")]
        public OracleCollectionNodeProperties ADDMTasksNodeProperties
        {
            get { return m_vADDMTasksNodeProperties; }
            set { m_vADDMTasksNodeProperties = value; }
        }

		[OracleProviderObjectTypeAttribute("AWRSnapshot")]
        [OracleProviderCollectionTypeAttribute("AWRSnapshots")]
        public OracleCollectionNodeProperties AWRSnapshotsNodeProperties
        {
            get { return m_vAWRSnapshotsNodeProperties; }
            set { m_vAWRSnapshotsNodeProperties = value; }
        }
		////////////////////////////////////////////////////////////////////////
		// Helper methods to retrieve properties by type
		////////////////////////////////////////////////////////////////////////
		public OracleCollectionNodeProperties GetObjectTypeProperties(string objectTypeName)
		{
			OracleCollectionNodeProperties returnValue = null;
			// The dictionary is built on the first call only. Every public property with an
			// OracleProviderObjectTypeAttribute is read through reflection and stored under the
			// attribute's name, so "Table" maps to the object that TablesNodeProperties holds at
			// that moment.
			if(null == m_vObjectTypesProperties)
			{
				m_vObjectTypesProperties = new Dictionary<string, OracleCollectionNodeProperties>();
				OracleProviderObjectTypeAttribute attr;
				System.Reflection.PropertyInfo[] thisPropInfo = this.GetType().GetProperties();
				foreach (System.Reflection.PropertyInfo pi in thisPropInfo)
				{
					object[] attributes = pi.GetCustomAttributes(typeof(OracleProviderObjectTypeAttribute), false);
					if (attributes != null && attributes.Length > 0)
					{
						foreach (object attribute in attributes)
						{
							attr = attribute as OracleProviderObjectTypeAttribute;
							if (attr != null)
							{
                                // The cache holds the instance read at this point, so replacing a
                                // property through its setter later does not update the
                                // dictionary. A repeated name overwrites the earlier entry.
                                m_vObjectTypesProperties[attr.ProviderObjectTypeName] = pi.GetValue(this, null) as OracleCollectionNodeProperties;
							}
						}
					}
				}
			}
			try
			{
                // An unknown name throws KeyNotFoundException and a null name throws
                // ArgumentNullException. Both are caught, so the method returns null. The lookup
                // is case-sensitive, so "table" does not match "Table".
                returnValue = m_vObjectTypesProperties[objectTypeName];
			}
			catch
			{	} // no op - optimize -  this will absorb the exception - returns null;
			return returnValue;
		}

		public OracleCollectionNodeProperties GetCollectionTypeProperties(string collectionTypeName)
		{
			OracleCollectionNodeProperties returnValue = null;
			// Uses the same lazy build as GetObjectTypeProperties, but keyed by collection names
			// such as "Tables" and "Java_Classes". The two dictionaries are built independently of
			// each other.
			if(null == m_vCollectionTypesProperties)
			{
				m_vCollectionTypesProperties = new Dictionary<string, OracleCollectionNodeProperties>();
				OracleProviderCollectionTypeAttribute attr;
				System.Reflection.PropertyInfo[] thisPropInfo = this.GetType().GetProperties();

				foreach (System.Reflection.PropertyInfo pi in thisPropInfo)
				{
					object[] attributes = pi.GetCustomAttributes(typeof(OracleProviderCollectionTypeAttribute), false);
					if (attributes != null && attributes.Length > 0)
					{
						foreach (object attribute in attributes)
						{
							attr = attribute as OracleProviderCollectionTypeAttribute;
							if (attr != null)
							{
								m_vCollectionTypesProperties[attr.ProviderObjectTypeName] = pi.GetValue(this, null) as OracleCollectionNodeProperties;
							}
						}
					}
				}
			}
			try
			{
				// Returns null for a name that is not in the dictionary, as the object-type lookup
				// does.
				returnValue = m_vCollectionTypesProperties[collectionTypeName];
			}
			catch
			{	} // no op - optimize -  this will absorb the exception - returns null;
			return returnValue;
		}
	} // class OracleConnectionCollectionsProperties
} // namespace Oracle.VsDevTools.DDEX
