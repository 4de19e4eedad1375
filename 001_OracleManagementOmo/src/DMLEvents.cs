using System;
using System.Collections;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
	public class DMLEvents
	{
		private bool m_insert;
		private bool m_update;
		private bool m_delete;

        /// <summary>
        /// Sets every public property through reflection. This works only while all public
        /// properties are bool; a property of another type would make SetValue throw.
        /// </summary>
        public void SetAllEvents(bool valueToSet)
        {
            System.Collections.Hashtable columnPropertyHash = GetPropertyHash();
            foreach (System.Collections.DictionaryEntry pair in columnPropertyHash)
            {
                System.Reflection.PropertyInfo prop = pair.Value as System.Reflection.PropertyInfo;
                prop.SetValue(this, valueToSet, null);
            }
        }


		internal DMLEvents()
		{
		}

    //Fill the propertyInfo hash. We need a static method since we are going to
    //invoke it when the class needs a particular column.
    private static void FillPropertyInfo()
    {
      // Filled once and shared by all instances. Keys are trimmed upper-case property names, such
      // as "INSERT".
      if (m_propInfoColl == null)
      {
        m_propInfoColl = new System.Collections.Hashtable();
        System.Reflection.PropertyInfo[] pis = typeof(DMLEvents).GetProperties();
        for (int i = 0; i < pis.Length; i++)
        {
          // Hashtable.Add throws on a duplicate key, so two properties whose names differ only in
          // case would fail here.
          m_propInfoColl.Add(pis[i].Name.Trim().ToUpper(),
            pis[i]);
        }
      }
    }

    //Create a hash of the property infos to help in the update of a column
    private static System.Collections.Hashtable m_propInfoColl;
    #region Core Internal Methods

    internal static System.Collections.Hashtable GetPropertyHash()
    {
      FillPropertyInfo();
      return m_propInfoColl;
    }
    #endregion

		public bool Insert
		{
			get
			{
				return m_insert;
			}
			set
			{
				m_insert = value;
			}
		}

		public bool Update
		{
			get
			{
				return m_update;
			}
			set
			{
				m_update = value;
			}
		}
		
		public bool Delete
		{
			get
			{
				return m_delete;
			}
			set
			{
				m_delete = value;
			}
		}


    /// <summary>
    /// Copies the fields directly, so sourceObject must not be null.
    /// </summary>
    internal void Copy(DMLEvents sourceObject)
    {
      m_insert = sourceObject.m_insert;
      m_update = sourceObject.m_update;
      m_delete = sourceObject.m_delete;
    }
	}
}
