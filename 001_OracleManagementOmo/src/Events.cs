using System;
using System.Collections;
using System.Reflection;
namespace Oracle.Management.Omo
{
	#region DDLEvents 
	/// <summary>
	/// The DDLEvents class defines the Oracle DDL events.
	/// </summary>
	public class DDLEvents
	{

		/// <summary>
		/// Internal constructor: instances are created only inside this assembly, one per trigger.
		/// </summary>
		internal DDLEvents(){}

		#region: Private Members
		private bool m_alter = false;
		private bool m_analze = false;
		private bool m_associateStatistics = false;
		private bool m_audit = false;
		private bool m_comment = false;
		private bool m_create = false;
		private bool m_disassociateStatistics = false;
		private bool m_drop = false;
		private bool m_grant = false;
		private bool m_noaudit = false;
		private bool m_rename = false;
		private bool m_revoke = false;
		private bool m_truncate = false;
		private bool m_ddl = false;
		#endregion: Private Members

		#region Static Members
		/// <summary>
		/// Shared by all instances and filled once, on first use.
		/// </summary>
		private static Hashtable m_propInfoColl = null;
		#endregion Static Members

		/// <summary>
		/// Sets all the events to the boolean value passed.
		/// </summary>
		/// <param name="valueToSet">The value that has to be set.</param>
		public void SetAllEvents(bool valueToSet)
		{
			// Sets every public property through reflection. Any new public property here must
			// accept a bool, or SetValue throws.
			Hashtable propHashTable = GetPropertyHash();
			IEnumerator ieTable = propHashTable.GetEnumerator();
			PropertyInfo currentProperty = null;
			while(ieTable.MoveNext())
			{
				currentProperty = (PropertyInfo)(((DictionaryEntry)ieTable.Current).Value);
				currentProperty.SetValue(this, valueToSet, null);
			}
		}
		#region Property attributes fetching
		/// <summary>
		/// Gets the PropertyInfo for properties in this class. These are later used to fill 
		/// up the alter and create clauses for the events of this object.
		/// </summary>
		private static void FillPropertyInfo()
		{
			if(m_propInfoColl == null)
			{
				// Get the instance of the property table from the current object.
				m_propInfoColl = new Hashtable();
				// Each public property becomes an event keyword. A new public bool property is
				// therefore picked up automatically by SetAllEvents, SetTriggerEvent and
				// GetEventList.
				PropertyInfo[] propInfo = typeof(DDLEvents).GetProperties();
				string propertyName;
				foreach(PropertyInfo property in propInfo)
				{
					// Event names with spaces are mapped from the property names here.
					propertyName = property.Name.Trim().ToUpper();
					if(propertyName == "ASSOCIATESTATISTICS")
					{
						propertyName = "ASSOCIATE STATISTICS";
					}
					else if(propertyName == "DISASSOCIATESTATISTICS")
					{
						propertyName = "DISASSOCIATE STATISTICS";
					}
					// Hashtable.Add throws on a duplicate key, so two properties whose names
					// differ only in case would fail here.
					m_propInfoColl.Add(propertyName, property);
				}
			}
		}
		
		internal static Hashtable GetPropertyHash()
		{
			// Fills the table on first call and returns the same shared instance after that.
			// Callers must not modify it.
			FillPropertyInfo();
			return m_propInfoColl;
		}
		#endregion Property attributes fetching

		#region Properties
		/// <summary>
		/// This event sets the ddl insert of the trigger.
		/// </summary>
		public bool Alter
		{
			get{return m_alter;}
			set{m_alter=value;}
		}

		/// <summary>
		/// This event sets the ddl insert of the trigger.
		/// </summary>
		public bool Analyze
		{
			get{return m_analze;}
			set{m_analze=value;}
		}

		/// <summary>
		/// This event sets the ddl insert of the trigger.
		/// </summary>
		public bool AssociateStatistics
		{
			get{return m_associateStatistics;}
			set{m_associateStatistics=value;}
		}

		/// <summary>
		/// This event sets the ddl insert of the trigger.
		/// </summary>
		public bool Audit
		{
			get{return m_audit;}
			set{m_audit=value;}
		}

		/// <summary>
		/// This event sets the ddl insert of the trigger.
		/// </summary>
		public bool Comment
		{
			get{return m_comment;}
			set{m_comment=value;}
		}

		/// <summary>
		/// This event sets the ddl insert of the trigger.
		/// </summary>
		public bool Create
		{
			get{return m_create;}
			set{m_create=value;}
		}

		/// <summary>
		/// This event sets the ddl insert of the trigger.
		/// </summary>
		public bool DisassociateStatistics
		{
			get{return m_disassociateStatistics;}
			set{m_disassociateStatistics=value;}
		}

		/// <summary>
		/// This event sets the ddl insert of the trigger.
		/// </summary>
		public bool Drop
		{
			get{return m_drop;}
			set{m_drop=value;}
		}

		/// <summary>
		/// This event sets the ddl insert of the trigger.
		/// </summary>
		public bool Grant
		{
			get{return m_grant;}
			set{m_grant=value;}
		}

		/// <summary>
		/// This event sets the ddl insert of the trigger.
		/// </summary>
		public bool NoAudit
		{
			get{return m_noaudit;}
			set{m_noaudit=value;}
		}

		/// <summary>
		/// This event sets the ddl insert of the trigger.
		/// </summary>
		public bool Rename
		{
			get{return m_rename;}
			set{m_rename=value;}
		}

		/// <summary>
		/// This event sets the ddl insert of the trigger.
		/// </summary>
		public bool Revoke
		{
			get{return m_revoke;}
			set{m_revoke=value;}
		}

		/// <summary>
		/// This event sets the ddl insert of the trigger.
		/// </summary>
		public bool Truncate
		{
			get{return m_truncate;}
			set{m_truncate=value;}
		}

		/// <summary>
		/// This event sets the ddl insert of the trigger.
		/// </summary>
		public bool DDL
		{
			get{return m_ddl;}
			set{m_ddl=value;}
		}
		#endregion Properties
	}
	#endregion DDLEvents

	#region DatabaseEvents
	/// <summary>
	/// Database Events class defines all the Database level Trigger events.
	/// </summary>
	public class DatabaseEvents
	{
        /// <summary>
        /// This event sets the ddl insert of the trigger.
        /// </summary>
        public bool StartUp
        {
            get { return m_startUp; }
            set { m_startUp = value; }
        }

        /// <summary>
        /// This event sets the ddl insert of the trigger.
        /// </summary>
        public bool ShutDown
        {
            get { return m_shutDown; }
            set { m_shutDown = value; }
        }

        /// <summary>
        /// This event sets the ddl insert of the trigger.
        /// </summary>
        public bool Error
        {
            get { return m_error; }
            set { m_error = value; }
        }

        /// <summary>
        /// This event sets the ddl insert of the trigger.
        /// </summary>
        public bool LogOff
        {
            get { return m_logOff; }
            set { m_logOff = value; }
        }

        /// <summary>
        /// This event sets the ddl insert of the trigger.
        /// </summary>
        public bool LogOn
        {
            get { return m_logOn; }
            set { m_logOn = value; }
        }

        /// <summary>
        /// This event sets the ddl insert of the trigger.
        /// </summary>
        public bool ServerError
        {
            get { return m_serverError; }
            set { m_serverError = value; }
        }
		#region: Private Members
		private bool m_startUp = false;
		private bool m_shutDown = false;
		private bool m_error = false;
		private bool m_logOff = false;
		private bool m_logOn = false;
		private bool m_serverError = false;
		#endregion: Private Members

		#region Static Members
		/// <summary>
		/// Shared by all instances and filled once, on first use.
		/// </summary>
		private static Hashtable m_propInfoColl = null;
		#endregion Static Members

		/// <summary>
		/// Sets all the events to the boolean value passed.
		/// </summary>
		/// <param name="valueToSet">The value that has to be set.</param>
		public void SetAllEvents(bool valueToSet)
		{
			// Sets every public property through reflection. Any new public property here must
			// accept a bool, or SetValue throws.
			Hashtable propHashTable = GetPropertyHash();
			IEnumerator ieTable = propHashTable.GetEnumerator();
			PropertyInfo currentProperty = null;
			while(ieTable.MoveNext())
			{
				currentProperty = (PropertyInfo)(((DictionaryEntry)ieTable.Current).Value);
				currentProperty.SetValue(this, valueToSet, null);
			}
		}

		#region Attribute Info setting and fetch
		/// <summary>
		/// Gets the PropertyInfo for properties in this class. These are later used to fill 
		/// up the alter and create clauses for the events of this object.
		/// </summary>
		private static void FillPropertyInfo()
		{
			if(m_propInfoColl == null)
			{
				// Get the instance of the property table from the current object.
				m_propInfoColl = new Hashtable();
				// Each public property becomes an event keyword.
				PropertyInfo[] propInfo = typeof(DatabaseEvents).GetProperties();
				foreach(PropertyInfo property in propInfo)
				{
					// Names are uppercased with no mapping, so ServerError gives "SERVERERROR" and
					// StartUp gives "STARTUP". These keys must match the event text read from the
					// server.
					m_propInfoColl.Add(property.Name.Trim().ToUpper(), property);
				}
			}
		}
		
		internal static Hashtable GetPropertyHash()
		{
			// Fills the table on first call and returns the same shared instance after that.
			FillPropertyInfo();
			return m_propInfoColl;
		}
		#endregion Attribute Info setting and fetch
	}
	#endregion
}
