using System;
using System.Data;
namespace Oracle.Management.Omo
{
	///<summary>
	/// Function class contains all the properties and sub objects for Oracle functions
	/// Allows the access of properties for those objects whose Status is any one of Valid, Invalid or NOT_LOADED
	/// User needs to initialize all the exception free properties before calling creation functions on this class
	/// To get the Exception Free properties user needs to call initialize/refresh functions on this class
	/// To get the compiler errors and Source for the package user needs to call FetchErrors/FetchSource methods
	///</summary>
	public class Function : FunctionProcedureBase
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="objSchema">The schema object which is the parent of this object.</param>
		public Function(Schema objSchema) : base (objSchema, SchemaObjectType.Function, TypeOfDatabaseObject.Function)
		{
			// Every function carries a return-value parameter from construction. Its direction is
			// ReturnValue so it is kept apart from the argument list.
			m_retValue = new Parameter(this);
			m_retValue.Direction = ParameterDirection.ReturnValue;
		}

		///<Summary>Indicates if Function is a pipelined function or not and is available only in versions >= Oracle9i.</Summary>	
		public bool Pipelined
		{
			// Maps onto the base PipelineInfo flag.
			get{return base.PipelineInfo;}
			set{base.PipelineInfo = value;}
		}

        /// <summary>
        /// Returns the ReturnValue of the function.
        /// </summary>
        /// <returns>Returns the Parameter object. This is null if the function was not retrieved.</returns>
        public Parameter ReturnValue
        {
            get
            {
                // For an object loaded from the database, the return value is exposed only while
                // it is being fetched or after it has been retrieved. Otherwise null is returned.
                // Objects not in the database always get m_retValue.
                if (m_state == ObjectState.InDatabase)
                {
                    if (m_fetchingReturnValue)
                        return m_retValue;
                    else
                    {
                        if (m_retrievedReturnValue)
                            return m_retValue;
                        else
                            return null;
                    }
                }
                return m_retValue;
            }
        }

        #region Reset and Revoke Methods
        //this function actually revokes whatever operations have been done to members (safer things)
        internal override void ReInitialize()
		{
			base.ReInitialize();
		}

		internal override void ObjectNotExists(bool throwException)
		{
			// Unlike a package body, a missing function is removed from its parent Schema. This
			// cast requires m_parent to be a Schema.
			ReInitialize();
			((Schema)m_parent).RemoveDBObject(this,SchemaObjectType.Function);

			if (throwException)
			{
				// The message uses the owner-qualified name of the deleted function.
				string[] args = {(Utils.GetQualifiedName(null,this.InternalOwnerSchemaName,this.InternalName,false,true))};
				throw new OmoException(ErrRes.OBJECT_DELETED,args);
			}
		}
        #endregion 

        #region Batch Methods

        /// <summary>
        /// Batch intialization of properties
        /// </summary>
        /// <param name="hFunctions">List of Names of the Functions</param>
        /// <param name="conn">connection</param>
        /// <param name="useOnlySchemas">Flag that determines if schema names alone should be put in the where clause</param>
        internal static bool BatchInitialize(System.Collections.Hashtable hFunctions, Connection conn, bool useOnlySchemas)
        {
            // Initialize (refresh false) and refresh (true) share one batch routine in the base
            // class, keyed by the Function type.
            return FunctionProcedureBase.BatchUpdate(hFunctions, conn, false, SchemaObjectType.Function, useOnlySchemas);
        }
        
        /// <summary>
        /// Batch refresh of properties
        /// </summary>
        /// <param name="hFunctions">List of Names of the Functions</param>
        /// <param name="conn">connection</param>
        /// <param name="useOnlySchemas">Flag that determines if schema names alone should be put in the where clause</param>
        internal static bool BatchRefresh(System.Collections.Hashtable hFunctions, Connection conn, bool useOnlySchemas)
        {
            return FunctionProcedureBase.BatchUpdate(hFunctions, conn, true, SchemaObjectType.Function, useOnlySchemas);
        }
        #endregion

        #region Initialize/Refresh Methods
        ///<Summary>Initialize all the properties.</Summary>	
		protected internal override void InitAttributes()
		{
			base.InitAttributes();
		}
        #endregion 

		#region Return Schema object type 
        ///<Summary>To get the type of the schema object.</Summary>
		protected override SchemaObjectType GiveMyType()
		{
			return SchemaObjectType.Function;
		}

		#endregion
	}
}
