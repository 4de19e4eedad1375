using System;
using System.Data;
using System.Collections;
using System.Text;
using Oracle.DataAccess.Client;
using System.Diagnostics;
using System.Reflection;

namespace Oracle.Management.Omo
{
	/// <summary>
    /// The DDLOrEventTrigger class defines the DDL Or Event triggers for Oracle tables.
	/// </summary>
	public class DDLOrEventTrigger:TriggerBase
	{
		#region: Private Members
        private bool m_isDatabaseTrigger = false; 
		private DDLEvents m_ddlEvents = new DDLEvents();
		private DatabaseEvents m_databaseEvents = new DatabaseEvents();
		#endregion: Private Members
		#region Constructors
		/// <summary>
        /// Constructor for DDL Or Event Trigger. This is the class constructor. The schema object that owns this trigger needs to 
        /// be passed.
		/// </summary>
		/// <param name="parentObj"></param>
		public DDLOrEventTrigger(Schema parentObj):base(parentObj, TriggerBasedOn.DDLOrEvent)
		{
		}
		#endregion 
		#region Common poperties

        ///<Summary>Flag to specify whether the trigger is a database/system level trigger or a shcema level trigger.</Summary>	
        ///<exception cref="Oracle.Management.Omo.OmoException" caption="OmoException"></exception>
        ///<exception cref="System.ArgumentException" caption="ArgumentException"></exception>
        public bool IsDatabaseLevel
        {
            get
            {
                return m_isDatabaseTrigger;
            }
            set
            {
                // The level can only change on a new object or one that has been initialized from
                // the database.
                CheckInitializedIfInDB();
                m_isDatabaseTrigger = value;
            }
        }

		///<Summary>The schema name on which the trigger acts. Pass "SYSTEM" if you want to act on objects in all schemas.</Summary>	
		///<exception cref="Oracle.Management.Omo.OmoException" caption="OmoException"></exception>
		///<exception cref="System.ArgumentException" caption="ArgumentException"></exception>
		public string OnSchema
		{
			get
			{
				return base.SchemaToAct;
			}
			set
			{
				base.SchemaToAct = value; 
			}
		}

		/// <summary>
		/// The DDL events on which the trigger can be fired. 
		/// </summary>
		public DDLEvents DDLEvents
		{
			get{return m_ddlEvents;}
		}

		/// <summary>
		/// The data base events on which the trigger can be fired. 
		/// </summary>
		public DatabaseEvents DatabaseEvents
		{
			get{return m_databaseEvents;}
		}
		#endregion Common properties
        #region IOracleInit methods
        /// <summary>
        /// Sets the DML_OR_EVENT type
        /// </summary>
        /// <param name="objType">The type to be set</param>
        protected override void SetObjectType(string objType)
		{
			// The comparison trims the text and ignores case, so " database" and "Database" both
			// mark a database-level trigger.
			string objTyp = objType.Trim();
			if (String.Compare(objTyp, "DATABASE", true) == 0)
			{
				m_isDatabaseTrigger = true;
			}
			else if (String.Compare(objTyp, "SCHEMA", true) == 0)
			{
				m_isDatabaseTrigger = false;
			}
			else
			{
				// Any other value stops with an internal error. The debug assert flags it first in
				// debug builds.
				Debug.Assert(false, "The object type in the trigger is neither of the two allowed. Possible error while fetching properties of the trigger");
				throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
			}
			// The object type is set to Trigger whichever of the two levels was read.
			m_triggObjectType = SchemaObjectType.Trigger;
		}
        #endregion

        #region IOracleSetAndGetTriggerProperties methods
        /// <summary>
		///Sets the Event list based on the events fetched from the database. 
		///</summary>
		///<param name="eventList">Event List fetched from the database in string[] format</param>
		protected override void SetTriggerEvent(string[] eventList)
		{
			// Set all the events for ddl and databse levels to false. This will ensure
			// that when the triggers are being fetched from the database, they won't 
			// retain values from the earlier object access.
			m_databaseEvents.SetAllEvents(false);
			// Both event sets are cleared before applying the fetched list. Without this, events
			// from an earlier fetch would stay set.
			m_ddlEvents.SetAllEvents(false);

			Hashtable ddlEventTable = DDLEvents.GetPropertyHash();
			Hashtable databaseEventTable = DatabaseEvents.GetPropertyHash();
			PropertyInfo eventProperty = null;
			// Now check for the events. 
			foreach(string currentEvent in eventList)
			{
				// DDL names are tried first, then database names. The two key sets do not overlap,
				// so the order does not change which flag is set.
				eventProperty = ddlEventTable[currentEvent] as PropertyInfo;
				// Keys must match exactly, uppercase and with the spaced statistics names. For
				// example, "ASSOCIATE STATISTICS" matches but "AssociateStatistics" does not.
				if(eventProperty != null)
				{
					eventProperty.SetValue(m_ddlEvents, true, null);
				}
				else
				{
					eventProperty = databaseEventTable[currentEvent] as PropertyInfo;
					if(eventProperty != null)
					{
						eventProperty.SetValue(m_databaseEvents, true, null);
					}
					else
					{
						// An event name found in neither table throws, so an unknown event from
						// the server stops the fetch.
						Debug.Assert(false, "The trigger event doesn't belong to either of the objects");
						throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
					}
				}
			}
		}
        #endregion

        #region Batch Methods
        /// <summary>
        /// Batch intialization of properties
        /// </summary>
        /// <param name="pObjectList"></param>
        /// <param name="pConnection"></param>
        internal static bool BatchInitialize(Hashtable pObjectList, Connection pConnection)
        {
            // This is not a database object. So no need to fetch the properties of other triggers.
            IEnumerator ieTable = pObjectList.GetEnumerator();
            // Initialization only sets the flag. No properties are read from the database here.
            while (ieTable.MoveNext())
            {
                DDLOrEventTrigger trigger = ((DDLOrEventTrigger)((DictionaryEntry)ieTable.Current).Value);
                trigger.m_isInitialized = true;
            }
            return true;
        }

        /// <summary>
        /// Batch refresh of properties
        /// </summary>
        /// <param name="pObjectList">List of Names of the DDL_EVENT or EVENT type triggers</param>
        /// <param name="pConnection">connection</param>
        internal static bool BatchRefresh(Hashtable pObjectList, Connection pConnection)
        {
            // Refresh reads from the database through the shared trigger batch routine.
            return TriggerBase.BatchUpdate(pObjectList, pConnection, true);
        }
        #endregion

		#region Overridden Create and Description Methods
        /// <summary>
        /// Get the events in a string
        /// </summary>
        /// <returns>the string of trigger events</returns>
		internal override string GetEventList()
		{
			StringBuilder eventBuilder = new StringBuilder();
			Hashtable ddlHashTable = DDLEvents.GetPropertyHash();
			IEnumerator ieTable = ddlHashTable.GetEnumerator();
			// Shared across both loops so " OR " goes between events from different sets as well.
			bool firstProperty =true;
			// Hashtable enumeration order decides the order of events, not declaration order. For
			// example, Create and Drop set gives either "CREATE OR DROP" or "DROP OR CREATE". No
			// events set gives an empty string.
			while(ieTable.MoveNext())
			{
				if((bool)((PropertyInfo)(((DictionaryEntry)ieTable.Current).Value)).GetValue(m_ddlEvents, null) == true)
				{
					if(!firstProperty)
					{
						eventBuilder.Append(" OR ");
					}
					else
					{
						firstProperty=false;
					}
					// The key is the event name, with spaces for the two statistics events.
					eventBuilder.Append(((DictionaryEntry)ieTable.Current).Key);
				}
			}

			Hashtable databaseHashTable = DatabaseEvents.GetPropertyHash();
			ieTable = databaseHashTable.GetEnumerator();
			while(ieTable.MoveNext())
			{
				// ERROR is left out of the list even when its flag is set. Every other set
				// database event is included.
				if((bool)((PropertyInfo)((DictionaryEntry)ieTable.Current).Value).GetValue(m_databaseEvents, null) == true &&
					(((DictionaryEntry)ieTable.Current).Key as string) != "ERROR")
				{
					if(!firstProperty)
					{
						eventBuilder.Append(" OR ");
					}
					else
					{
						firstProperty=false;
					}
					eventBuilder.Append(((DictionaryEntry)ieTable.Current).Key);
				}
			}
			return eventBuilder.ToString();
		}
        #endregion
    }
}
