using System;
using System.Collections;
using System.Reflection;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// A set of flags for the server events a trigger can fire on.
	/// </summary>
	public class DatabaseEvents
	{
		#region Fields
		private bool m_servererror;
		private bool m_logon;
		private bool m_logoff;
		private bool m_startup;
		private bool m_shutdown;
		private bool m_suspend;
		/// <summary>
		/// Filled on first use. Keys are upper-cased property names, and ServerError has an extra
		/// key.
		/// </summary>
		private static System.Collections.Hashtable m_propInfoColl;
		#endregion
		#region Constructors
		internal DatabaseEvents()
		{
		}

		#endregion
		#region Properties
		/// <summary>
		/// Sets all the boolean events to the given value.
		/// </summary>
		/// <param name="valueToSet"></param>
		public void SetAllEvents(bool valueToSet)
		{
			Hashtable uniquePI = GetPropertyHash();
			foreach (DictionaryEntry de in uniquePI)
			{
				System.Reflection.PropertyInfo tmpPropInfo = de.Value as System.Reflection.PropertyInfo;
				// Every public property must be a settable bool, since each one is given
				// valueToSet. ServerError is set twice, once under each of its keys.
				tmpPropInfo.SetValue(this, valueToSet, null);

			}
			
		}

		private static void FillPropertyInfo ()
		{
			// Built only once; later calls reuse the same table.
			if (m_propInfoColl == null)
			{
				m_propInfoColl = new System.Collections.Hashtable();
				PropertyInfo[] propInfoColl = typeof(DatabaseEvents).GetProperties();
				string propName;
				foreach (PropertyInfo tmpInfo in propInfoColl)
				{
					propName = tmpInfo.Name.Trim().ToUpper();
					// ServerError can be looked up as "ERROR" as well as "SERVERERROR".
					// Hashtable.Add throws on a duplicate key, so no other property may upper-case
					// to either name.
					if (propName == "SERVERERROR")
					{
						m_propInfoColl.Add("ERROR", tmpInfo);
						m_propInfoColl.Add("SERVERERROR", tmpInfo);
					}
					else
						m_propInfoColl.Add(propName, tmpInfo);
				}
			}
		}

		internal static Hashtable GetPropertyHash()
		{
			FillPropertyInfo();
			return m_propInfoColl;
		}

		/// <summary>
		/// The server error event thrown by the RDBMS.
		/// </summary>
		public bool ServerError
		{
			get { return m_servererror; }
			set { m_servererror = value; }
		}

		/// <summary>
		/// The logon event thrown by the RDBMS.
		/// </summary>
		public bool Logon
		{
			get { return m_logon; }
			set { m_logon = value; }
		}

		/// <summary>
		/// The logoff event thrown by the RDBMS.
		/// </summary>
		public bool Logoff
		{
			get { return m_logoff; }
			set { m_logoff = value; }
		}

		/// <summary>
		/// The startup event thrown by the RDBMS.
		/// </summary>
		public bool Startup
		{
			get { return m_startup; }
			set { m_startup = value; }
		}

		/// <summary>
		/// The shutdown event thrown by the RDBMS.
		/// </summary>
		public bool Shutdown
		{
			get { return m_shutdown; }
			set { m_shutdown = value; }
		}

		/// <summary>
		/// The suspend event thrown by the RDBMS.
		/// </summary>
		public bool Suspend
		{
			get { return m_suspend; }
			set { m_suspend = value; }
		}
		#endregion
	}
}
