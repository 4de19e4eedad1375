using System;
using System.Data;
using System.ComponentModel;
using System.Reflection;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Parameter for procedures or functions.
	/// </summary>
	public class Parameter
	{
		//region Private members
		// Control data
		// item name
		private string m_name;
		// item data type
		private PLSQLDataType m_dataType;
		// parameter direction (only for procedures)
		private ParameterDirection m_direction;
		// value, used when evoking procedure or function
		private object m_value;
		// default value expression
		private string m_defaultValue;
		// is nocopy modifier used?
		private bool m_noCopy;
		// use the value of default value
		private bool m_useDefaultValue;
		// ordinal order, straight from DB, if this item is created from DB
        private decimal m_ordinal;
        /// <summary>
        /// The state is New at construction. Only a parameter in the Database state fetches default
        /// details through its parent.
        /// </summary>
        private InternalObjectState m_internalState;


		/// <summary>
		/// The observer is told before a tracked property changes. It also receives changes relayed
		/// from the data type.
		/// </summary>
		private ObjectAltered m_observer;

		/// <summary>
		/// The Collection object that this object belongs to.
		/// Controls the publicly modifiable property
		/// </summary>
		protected internal AbstractCollectionBase m_collectionReference;

		/// <summary>
		/// This is taken from the parent's connection at construction and fixes how Name is
		/// formatted for this parameter's lifetime.
		/// </summary>
		private bool m_preserveCase;
		
		//used for hasDefault Value
		internal bool m_bDefaultparam;     

		//storing the type which tells the type of the parent - will be used to find if connection is there or not.
		internal bool m_bIsTypeMethodbase;
		private MethodBase m_objMthdParamparent;
		private FunctionProcedureBase m_objFPbaseParamparent;

		
		//endregion

		//region Constructor, Properties
		/// <summary>
		/// Constructor.  Will only be created by calling
		/// the Parameters property of the MethodBase.
		/// </summary>
		/// <param name="paramParent">The parent Method that this object
		/// is created from.</param>
		public Parameter(MethodBase paramParent)
		{
			if(paramParent == null)
				throw new ArgumentNullException();

			// Only this constructor sets the flag. Clone and GetParamDefaultDetails use it to
			// choose which parent field to use.
			m_bIsTypeMethodbase = true;
			m_objMthdParamparent = paramParent;
			m_preserveCase = m_objMthdParamparent.m_conn.PreserveCase;
			// The data type must exist before Init runs, because InitAttributes resets it and Init
			// registers a delegate on it.
			m_dataType = new PLSQLDataType(m_preserveCase);
			Init();
		}
		
		/// <summary>
		/// Constructor.  Will only be created by calling
		/// the Parameters property of the FunctionProcedureBase.
		/// </summary>
		/// <param name="paramParent">The parent Function or Procedure that
		/// this object is created from.</param>
		public Parameter(FunctionProcedureBase paramParent)
		{
			if(paramParent == null)
				throw new ArgumentNullException();

			m_objFPbaseParamparent = paramParent;
			m_preserveCase = m_objFPbaseParamparent.m_conn.PreserveCase;
			m_dataType = new PLSQLDataType(m_preserveCase);
			Init();
		}

		
		/// <summary>
		/// Equals method to compare the Parameter objects.
		/// Takes certain fields for comparison
		/// </summary>
		/// <param name="param">The parameter to compare to</param>
		/// <returns>true if the two parameter objects are the same.</returns>
		public bool Equals(Parameter param)
		{
			// Value, DefaultValue, UseDefaultValue and the default flag are not compared. The
			// argument must not be null. This method is an overload, not an override of
			// object.Equals.
			if(m_name.Equals(param.m_name) &&
				m_dataType.Equals(param.m_dataType) &&
				m_direction.Equals(param.m_direction) &&
				m_noCopy.Equals(param.m_noCopy) &&
				m_ordinal.Equals(param.m_ordinal))
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Creates a clone of the parameter object.
		/// </summary>
		/// <returns>Parameter - the clone of the parameter object</returns>
		public Parameter Clone()
		{
			Parameter retParam = null;
			if(m_bIsTypeMethodbase)
			{
				// The clone shares the parent but starts in the New state with no collection, so
				// it can be added to a different collection.
				retParam = new Parameter(m_objMthdParamparent);
			}
			else
			{
				retParam = new Parameter(m_objFPbaseParamparent);				
			}
			retParam.m_name = m_name;
			// The data type is cloned, not shared, so edits to the copy leave the source's type
			// unchanged.
			retParam.m_dataType = (PLSQLDataType)m_dataType.Clone();
			retParam.m_dataType.RegisterDelegate(new ObjectAltered(retParam.ContainedObjectAltered));
			retParam.m_direction = m_direction;
			retParam.m_value = m_value;
			retParam.m_defaultValue = m_defaultValue;
			retParam.m_noCopy = m_noCopy;
			retParam.m_useDefaultValue = m_useDefaultValue;
			retParam.m_ordinal = m_ordinal;
			retParam.m_bDefaultparam = m_bDefaultparam;

			return retParam;
		}
		/// <summary>
		/// Copies the parameters into a given collection using clone
		/// if the collections differ or the target collection is empty.
		/// </summary>
		/// <param name="paramColl">Collection Which is the source of the parameters</param>
		/// <param name="clonedParamColl">collection to which the parameters are copied to</param>
		/// <returns>true if the parameters were copied anew; otherwise false</returns>
        public static bool CloneParameters(ParameterCollection paramColl,
										   ParameterCollection clonedParamColl)
		{
            bool initReadFromDb = false;

			// The target is kept only if it has the same count and every member has an equal match
			// by name in the source. Otherwise it is rebuilt.
			if(clonedParamColl.Count != paramColl.Count)
			{
				clonedParamColl.Clear();
			}
			else
			{
				foreach(Parameter param in clonedParamColl)
				{
					// The name is quoted before the lookup, and the source indexer then formats
					// that key with its own case rule.
					Parameter parameter = paramColl[Utils.AddQuotes(param.Name)];
					if(parameter == null || ! (parameter.Equals(param)))
					{
						clonedParamColl.Clear();
						break;
					}
				}
			}

			// Example: a source of 3 parameters and a target of 2 gives a cleared target, 3 clones
			// and true. If both are empty, nothing is copied but the result is still true.
			if(clonedParamColl.Count == 0)
			{
                initReadFromDb = true;
				foreach(Parameter parameter in paramColl)
				{
						// Default details are loaded before cloning, so the clone copies an
						// up-to-date default flag.
						parameter.GetParamDefaultDetails();
						Parameter clonedParam = parameter.Clone();
						clonedParamColl.Add(clonedParam);
				}
			}
            return initReadFromDb;
		}

		//endregion

		//region Internal methods

		/// <summary>
		/// Change the InternalObjectState to New, and re-initialize child PLSQLDataType.
		/// </summary>
		internal void ReInitialize()
		{
			m_internalState = InternalObjectState.New;
			m_dataType.ReInitialize();
		}

		/// <summary>
		/// Initialize those attributes which are not linked to the DB.
		/// </summary>
		protected internal void InitAttributes()
		{
			m_direction = ParameterDirection.Input;
			m_value = null;
			m_defaultValue = string.Empty;
			// -1 marks an ordinal that has not yet been set from the database.
			m_ordinal = -1;
			m_noCopy = false;
			m_useDefaultValue = true;
			m_bDefaultparam = false;

			m_dataType.Init();
		}
		//endregion

		//region Private methods

		/// <summary>
		/// Common init routine for this class.
		/// </summary>
		private void Init()
		{
			InitAttributes();
			m_internalState = InternalObjectState.New;
			m_observer = null;
			// Changes inside the data type are forwarded to this parameter's observer.
			m_dataType.RegisterDelegate(new ObjectAltered(ContainedObjectAltered));
			m_name = string.Empty;
		}

		/// <summary>
		/// If a contained object is altered then the param has been altered.
		/// </summary>
		private void ContainedObjectAltered()
		{
			// Pass it to next level down
			if (m_observer != null)
				m_observer.Invoke();
		}
		/// <summary>
		///  Get the Default Parameter details
		/// </summary>
		private void GetParamDefaultDetails()
		{
			// Only parameters read from the database fetch default details, and the parent
			// performs the fetch.
			if (m_internalState == InternalObjectState.Database)
			{
				if(m_bIsTypeMethodbase)
				{
					m_objMthdParamparent.GetParamDefaultDetails();					
				}
				else if(!m_bIsTypeMethodbase)
				{
					m_objFPbaseParamparent.GetParamDefaultDetails();
				}				
			}
		}

		//endregion

		//region Public/Internal properties

			/// <summary>
			/// Used internally to access the Collection reference directly rather
			/// than through the public property Collection.
			/// </summary>
		internal AbstractCollectionBase CollectionReference
		{
			get
			{
				return m_collectionReference;
			}
			set
			{
				m_collectionReference = value;
			}
		}

		/// <summary>
		/// Access the DataType of this Parameter object
		/// </summary>
		public PLSQLDataType DataType
		{
			get
			{
				return m_dataType;
			}
		}

		/// <summary>
		/// Access the Direction of this Parameter object
		/// </summary>
		public ParameterDirection Direction
		{
			get
			{
				return m_direction;
			}
			set
			{
				// The observer is notified before the field changes, and only when the value
				// actually differs.
				if(m_direction != value)
				{
					if (m_observer != null)
						m_observer.Invoke();	
					m_direction = value;
				}
			}
		}

		/// <summary>
		/// Access the Name of this Parameter object
		/// </summary>
		public string Name
		{
			get
			{
				return m_name;
			}
			set
			{
				// The name is formatted before comparing. A value that formats to the current name
				// is a no-op and skips the empty-name check.
				string name = Utils.DBFormattedString(value, m_preserveCase);
				if(m_name != name)
				{
					if (value == null || value.Length == 0)
						throw new ArgumentNullException();

					if (m_observer != null)
						m_observer.Invoke();

					m_name = name;
				}
			}
		}
		/// <summary>
		/// The name of the parameter with double quotes (internal use)
		/// </summary>
		internal string InternalName
		{
			get
			{
				// The quoted form is what the generated DDL uses. The setter stores the raw value
				// with no formatting and no notification.
				return ("\"" + m_name + "\"");
			}
			set
			{
				m_name = value;
			}
		}
		/// <summary>
		/// Access the Value of this Parameter object
		/// </summary>
		public System.Object Value
		{
			get
			{
				return m_value;
			}
			set
			{
				m_value = value;
			}
		}

		/// <summary>
		/// Access the UseDefaultValue flag of this Parameter parameter object
		/// </summary>
		public bool UseDefaultValue
		{
			get
			{
				return m_useDefaultValue;
			}
			set
			{
				m_useDefaultValue = value;
			}
		}

		/// <summary>
		/// Access the DefaultValue of this Parameter object
		/// </summary>
		public string DefaultValue
		{
			get
			{
				return m_defaultValue;
			}
			set
			{
				// Null is stored as an empty string, so the getter never returns null.
				if(value == null)
					m_defaultValue = "";
				else
					m_defaultValue = value;
			}
		}
		/// <summary>
		/// Shows whether the given parameter has any default value
		/// </summary>
		public bool HasDefaultValue
		{
			get
			{
				// Reading this property can trigger a database fetch through the parent for
				// parameters in the Database state.
				GetParamDefaultDetails();
				return m_bDefaultparam;
			}
		}

		/// <summary>
		/// Access the NoCopy flag of this Parameter object
		/// </summary>
		public bool NoCopy
		{
			get
			{
				return m_noCopy;
			}
			set
			{
				m_noCopy = value;
			}
		}

	    
        /// <summary>
        /// Access the Ordinal of this Parameter object
        /// </summary>
        public decimal Ordinal
        {
			get
			{
				return m_ordinal;
			}
			set
			{

				// The observer is notified before the change and only when the ordinal differs.
				if(m_ordinal != value)
				{
	                if (m_observer != null)
						m_observer.Invoke();
					m_ordinal = value;
				}
			}
        }


		//endregion

		//region Internal member access
		/// <summary>
		/// Allows us to use member variables directly from outside this class
		/// </summary>
		internal InternalObjectState GetInternalState()
		{
			return m_internalState;
		}

		/// <summary>
		/// Allows us to use member variables directly from outside this class
		/// </summary>
		internal void SetInternalState(InternalObjectState state)
		{
			m_internalState = state;
		}

		/// <summary>
		/// Sets whether this parameter has a default value
		/// </summary>
		internal void SetHasDefaultValue(bool valueToSet)
		{
			m_bDefaultparam = valueToSet;
		}

		/// <summary>
		/// Builds a parameter definition string in the form:
		/// Name [direction] [NOCOPY] <br>
		/// DataTypeStatement 
		/// </summary>
		/// <param name="pTypeUtilsInst">TypeUtils instance</param>
		/// <param name="throwException">Flag for returning excpn</param>
		/// <param name="dbVersion">DB version</param>
		/// <param name="conn">The connection instance</param>
		/// <param name="appendSchemaName">Whether or not to fully qualify type names</param>
		/// <returns>The parameter definition</returns>
		internal string GetParameterDefinition(TypeUtilsBase pTypeUtilsInst,
											   bool throwException,
											   DatabaseVersion dbVersion,
											   Connection conn,
											   bool appendSchemaName)
		{
			string paramDefinition = "";
			// A return value has no name, so only the data type statement is produced for it.
			if (m_direction != ParameterDirection.ReturnValue)
			{
				if (throwException)
                {
					// The name is validated only when throwException is set.
					Utils.CheckStringParam("Parameter Name", this.Name);
                }
				// The result has the shape "NAME" <direction> [NOCOPY] <data type statement>.
				paramDefinition = this.InternalName;
				paramDefinition += " " + Utils.GetParamDir(m_direction);
				if (m_noCopy)
				{
					paramDefinition += " NOCOPY";
				}
				paramDefinition += " " + DataTypeSQLGenerator.GetDataTypeStatement(
						this.m_dataType, pTypeUtilsInst, throwException, true, dbVersion, conn,
						appendSchemaName);
				return paramDefinition;
			}
			else
			{
				return (DataTypeSQLGenerator.GetDataTypeStatement(
						this.m_dataType, pTypeUtilsInst, throwException, true, dbVersion, conn,
						appendSchemaName));
			}
		}

		//endregion

	}
}
