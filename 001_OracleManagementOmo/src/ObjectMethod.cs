/*
 * Represents one method of an Oracle object type: it reads the method's details and parameters
 * from the data dictionary and issues the statements that add or drop it. Values live in an
 * ObjectMethodAttributes record. GetDataFromDb loads the details. GetParametersFromDB loads
 * parameters, the return type and the static flag on the first read of Parameters, IsStatic or
 * ReturnValue. One ObjectMethodSQLGenerator, shared by every instance, writes the SQL. Statements
 * run on a lazily created command; info messages from its connection set a compile-error flag that
 * Add reports and Errors consumes. Add and Drop also update the parent type's Methods collection.
 */
using System;
using System.Data;
using System.Data.Common;
using Oracle.DataAccess.Types;
using Oracle.DataAccess.Client;
namespace Oracle.Management.Omo
{
	public class ObjectMethod : MethodBase, IOracleDrop
	{
		/// <summary>
		/// DBVersion is cast to int and compared with this value. INHERITED, FINAL, INSTANTIABLE
		/// and OVERRIDING are read only above it, and members that call CheckSupportInDBVersion
		/// throw at or below it.
		/// </summary>
		private const int Oracle8Version = 80;

		internal bool m_isParametersFetched;
		private OracleCommand m_command;
		internal ObjectMethodAttributes m_dbAttributes;
		/// <summary>
		/// Static, and created by the first constructor call, so all methods share one generator.
		/// </summary>
		private static ObjectMethodSQLGenerator m_sqlGenerator;
		private ErrorCollection m_errorCollection;
		/// <summary>
		/// Set by CollWarningHandler; cleared by ReInitErrorCollection and by reading Errors.
		/// </summary>
		private bool m_compileError;
		private bool m_isMarkedForDrop;
		/// <summary>
		/// Current values, edited through the properties. m_dbAttributes holds a snapshot made by
		/// CloneAttributes and is cleared by ObjectExists and ReInitialize.
		/// </summary>
		internal ObjectMethodAttributes m_currAttributes = new ObjectMethodAttributes ();

		public ObjectMethod (ObjectType paramObjectType) : base (paramObjectType, TypeOfDatabaseObject.ObjectMethod)
		{
			if (paramObjectType == null)
			{
				throw new System.ArgumentNullException ();
			}
			m_conn = paramObjectType.m_conn;
			m_paramColl = new ParameterCollection (m_conn.PreserveCase);
			m_ownerSchema = paramObjectType.OwnerSchemaName;
			m_schema = paramObjectType.m_schema;
			m_parent = paramObjectType;
			// The return value always exists as a ReturnValue-direction parameter, even for
			// procedures, so ExtractResultInfo and InitAttributes can fill it without a null
			// check.
			m_currAttributes.m_returnValue = new Parameter (this);
			m_currAttributes.m_returnValue.Direction = ParameterDirection.ReturnValue;
			if (m_sqlGenerator == null)
			{
				m_sqlGenerator = new ObjectMethodSQLGenerator ();
			}
		}

		public override void Initialize ()
		{
			// A method not yet in the database cannot be initialized.
			if (m_state == ObjectState.NotInDatabase)
			{
				throw new System.InvalidOperationException ();
			}
			m_isInitialized = true;
		}

		protected override void DoRefresh ()
		{
			// Refreshes only the method details; parameters are just marked for a lazy re-fetch.
			if (m_isInitialized && m_state == ObjectState.InDatabase)
			{
				GetDataFromDb ();
				MarkChildObjectsAsNotFetched ();
				m_isMarkedForDrop = false;
				return;
			}
			throw new System.InvalidOperationException ();
		}

		/// <summary>
		/// Builds the drop statement with exceptions enabled, runs it, then removes this method
		/// from its parent through ObjectNotExists. Only OracleException is wrapped in
		/// OmoException, after the internal state saved before SaveDBAttributes is put back.
		/// </summary>
		public void Drop (bool appendSchemaName)
		{
			InternalObjectState savedState = InternalObjectState.Database;
			try
			{
				if (!m_isInitialized)
				{
					throw new System.InvalidOperationException ();
				}
				CheckSupportInDBVersion ();
				CheckInitializedForParent ();
				ReInitErrorCollection ();
				savedState = m_internalState;
				SaveDBAttributes (InternalObjectState.Dropped);
				OracleCommand cmd = InitAndGetOracleCommand;
				// GetDropSQLs returns a list, and its first entry is the statement for this
				// method.
				cmd.CommandText = (string)m_sqlGenerator.GetDropSQLs (this, true, appendSchemaName)[0];
				cmd.Parameters.Clear ();
				Utils.ExecuteNonQuery (cmd);
				ObjectNotExists (false);
			}
			catch (OracleException ex)
			{
				m_internalState = savedState;
				throw new OmoException (ex);
			}
		}

		/// <summary>
		/// Creates the method only when it is not in the database and has no pending internal
		/// state. Returns false if the connection sent an info message while the statement ran; the
		/// details can then be read from Errors.
		/// </summary>
		public bool Add (bool appendSchemaName)
		{
			try
			{
				CheckSupportInDBVersion ();
				CheckInitializedForParent ();
				if (m_state == ObjectState.InDatabase)
				{
					throw new System.InvalidOperationException ();
				}
				if (m_internalState != InternalObjectState.Database)
				{
					throw new System.InvalidOperationException ();
				}
				// Clears the flag first so only messages raised by this statement count.
				ReInitErrorCollection ();
				OracleCommand cmd = InitAndGetOracleCommand;
				cmd.CommandText = (string)m_sqlGenerator.GetCreateSQLs (this, true, appendSchemaName)[0];
				cmd.CommandType = CommandType.Text;
				cmd.Parameters.Clear ();
				Utils.ExecuteNonQuery (cmd);
				ObjectExists ();
				((ObjectType)m_parent).Methods.Add (this);
				return !m_compileError;
			}
			catch (OracleException ex)
			{
				throw new OmoException (ex);
			}
		}

		public string GetAlterSQL (bool appendSchemaName)
		{
			CheckInitializedIfInDB ();
			// Builds the text with exceptions off and does not run it.
			return (string)m_sqlGenerator.GetAlterSQLs (this, false, appendSchemaName)[0];
		}

		public string GetDropSQL (bool appendSchemaName)
		{
			CheckInitializedIfInDB ();
			return (string)m_sqlGenerator.GetDropSQLs (this, false, appendSchemaName)[0];
		}

		/// <summary>
		/// Unlike DoRefresh, this also reloads parameters. GetDataFromDb throws OBJECT_DELETED if
		/// the method no longer exists.
		/// </summary>
		public void RefreshAllProperties ()
		{
			if (m_state == ObjectState.InDatabase)
			{
				GetDataFromDb ();
				if (m_state == ObjectState.InDatabase)
				{
					GetParametersFromDB ();
				}
				m_isMarkedForDrop = false;
			}
		}

		public ObjectMethodType Type
		{
			get
			{
				return m_currAttributes.m_methodType;
			}
			set
			{
				CheckInitializedIfInDB ();
				m_currAttributes.m_methodType = value;
			}
		}

		public bool IsStatic
		{
			get
			{
				// The static flag is derived from the parameter list (see SetStatic), so a method
				// in the database fetches its parameters first.
				if (!m_isParametersFetched && m_state == ObjectState.InDatabase)
				{
					GetParametersFromDB ();
				}
				return m_currAttributes.m_isStatic;
			}
			set
			{
				CheckInitializedIfInDB ();
				m_currAttributes.m_isStatic = value;
			}
		}

		public bool IsOverRiden
		{
			get
			{
				CheckSupportInDBVersion ();
				return m_currAttributes.m_isOverRiden;
			}
			set
			{
				CheckSupportInDBVersion ();
				CheckInitializedIfInDB ();
				m_currAttributes.m_isOverRiden = value;
			}
		}

		public bool IsFinal
		{
			get
			{
				CheckSupportInDBVersion ();
				return m_currAttributes.m_isFinal;
			}
			set
			{
				CheckSupportInDBVersion ();
				CheckInitializedIfInDB ();
				m_currAttributes.m_isFinal = value;
			}
		}

		public bool IsInstantiable
		{
			get
			{
				CheckSupportInDBVersion ();
				return m_currAttributes.m_isInstantiable;
			}
			set
			{
				CheckSupportInDBVersion ();
				CheckInitializedIfInDB ();
				m_currAttributes.m_isInstantiable = value;
			}
		}

		public Parameter ReturnValue
		{
			get
			{
				// A procedure has no return value. A function's return type arrives with the
				// parameter rows, which is why it is fetched lazily.
				switch (this.MethodType)
				{
					case Oracle.Management.Omo.MethodType.Procedure:
						return null;
					case Oracle.Management.Omo.MethodType.Function:
						if (m_state == ObjectState.InDatabase && !m_isParametersFetched)
						{
							GetParametersFromDB ();
						}
						return m_currAttributes.m_returnValue;
					default:
						throw new OmoException (ErrRes.OMO_INTERNAL_ERR, (string [])null);
				}
			}
		}

		public int MethodNumber
		{
			get
			{
				return m_currAttributes.m_methodNumber;
			}
		}

		public int ParameterNumber
		{
			get
			{
				return m_currAttributes.m_parameterNumber;
			}
		}

		public bool IsInherited
		{
			get
			{
				CheckSupportInDBVersion ();
				return m_currAttributes.m_isInherited;
			}
		}

		public ErrorCollection Errors
		{
			get
			{
				// Errors are handed out once: the collection is returned and forgotten, and the
				// flag is reset. A second read returns null until another compile error occurs.
				if (ObjectState.InDatabase != m_state)
				{
					throw new System.InvalidOperationException ();
				}
				if (ObjectState.InDatabase == m_state && !m_isInitialized)
				{
					throw new System.InvalidOperationException ();
				}
				if (m_compileError)
				{
					FetchErrorsFromDB ();
				}
				m_compileError = false;
				ErrorCollection errors = m_errorCollection;
				m_errorCollection = null;
				return errors;
			}
		}

		public override ParameterCollection Parameters
		{
			get
			{
				if (m_state == ObjectState.InDatabase && !m_isParametersFetched)
				{
					GetParametersFromDB ();
				}
				return m_paramColl;
			}
		}

		public bool MarkForDrop
		{
			get
			{
				return m_isMarkedForDrop;
			}
			set
			{
				m_isMarkedForDrop = value;
			}
		}

		internal override void ReInitialize ()
		{
			m_currAttributes.ReInitialize ();
			ReInitErrorCollection ();
			m_dbAttributes = null;
			foreach (Parameter param in m_paramColl)
			{
				param.ReInitialize ();
			}
			base.ReInitialize ();
		}

		protected internal void InitAttributes ()
		{
			m_currAttributes.InitAttributes ();
			ReInitErrorCollection ();
			foreach (Parameter param in m_paramColl)
			{
				param.InitAttributes ();
			}
		}

		/// <summary>
		/// Copies one row of the method detail query. RESULTS picks the kind: 0 gives Procedure, 1
		/// or more gives Function. Flag columns compare against "YES", and any other text gives
		/// false.
		/// </summary>
		internal void ExtractMethodInfo (OracleDataReader tmpDataReader)
		{
			object tmpVal;
			int ordinal = tmpDataReader.GetOrdinal ("PARAMETERS");
			tmpVal = tmpDataReader.GetOracleValue (ordinal);
			OracleDecimal tmpDecimal = (OracleDecimal)tmpVal;
			if (!tmpDecimal.IsNull)
			{
				m_currAttributes.m_parameterNumber = tmpDecimal.ToInt32 ();
			}

			ordinal = tmpDataReader.GetOrdinal ("RESULTS");
			tmpVal = tmpDataReader.GetOracleValue (ordinal);
			tmpDecimal = (OracleDecimal)tmpVal;
			if (!tmpDecimal.IsNull)
			{
				if (tmpDecimal.ToInt32 () < 1)
				{
					m_methodType = Oracle.Management.Omo.MethodType.Procedure;
				}
				else
				{
					m_methodType = Oracle.Management.Omo.MethodType.Function;
				}
			}

			if ((int)m_conn.DBVersion > Oracle8Version)
			{
				tmpVal = tmpDataReader["INHERITED"];
				if (!(tmpVal is DBNull))
				{
					m_currAttributes.m_isInherited = (string)tmpVal == "YES";
				}
				tmpVal = tmpDataReader["FINAL"];
				if (!(tmpVal is DBNull))
				{
					m_currAttributes.m_isFinal = (string)tmpVal == "YES";
				}
				tmpVal = tmpDataReader["INSTANTIABLE"];
				if (!(tmpVal is DBNull))
				{
					m_currAttributes.m_isInstantiable = (string)tmpVal == "YES";
				}
				tmpVal = tmpDataReader["OVERRIDING"];
				if (!(tmpVal is DBNull))
				{
					m_currAttributes.m_isOverRiden = (string)tmpVal == "YES";
				}
			}

			// a method named like its type is a constructor
			if (m_name.ToUpper ().Trim () == m_parent.Name.ToUpper ().Trim ())
			{
				m_currAttributes.m_methodType = ObjectMethodType.Constructor;
				// Returning here skips METHOD_TYPE, so that column never overwrites a constructor.
				return;
			}

			tmpVal = tmpDataReader["METHOD_TYPE"];
			if (!(tmpVal is DBNull))
			{
				ObjectMethodType methodType = Utils.GetMethodType ((string)tmpVal);
				if ((int)methodType != Utils.ENTRY_NOT_FOUND)
				{
					m_currAttributes.m_methodType = methodType;
					return;
				}
				// A METHOD_TYPE text that Utils.GetMethodType does not recognise counts as an
				// internal error.
				throw new OmoException (ErrRes.OMO_INTERNAL_ERR, (string [])null);
			}
		}

		/// <summary>
		/// Handles one PARAMETERS row. Rows with a null PARAM_NAME are skipped. A parameter already
		/// in the collection under that name is updated in place; otherwise a new one is added
		/// after its fields are set.
		/// </summary>
		internal void ExtractParamInfo (OracleDataReader tmpDataReader)
		{
			Parameter param = null;
			object tmpVal = tmpDataReader["PARAM_NAME"];
			bool isNewParam = false;
			if (tmpVal is DBNull)
			{
				return;
			}

			object existing = m_paramColl[(string)tmpVal];
			if (existing == null)
			{
				param = new Parameter (this);
				isNewParam = true;
			}
			else
			{
				isNewParam = false;
				param = (Parameter)existing;
			}
			param.InternalName = (string)tmpVal;

			tmpVal = tmpDataReader["TYPE_MOD"];
			param.DataType.SetDataTypeAttributes (m_conn.GetTypeUtilsInst (), tmpDataReader["TYPE_NAME"], tmpVal, false);

			tmpVal = tmpDataReader["TYPE_OWNER"];
			if (!(tmpVal is DBNull))
			{
				param.DataType.TypeSchema = (string)tmpVal;
			}
			else
			{
				param.DataType.TypeSchema = string.Empty;
			}

			int ordinal = tmpDataReader.GetOrdinal ("PARAM_NO");
			OracleDecimal paramNo = (OracleDecimal)tmpDataReader.GetOracleValue (ordinal);
			if (!paramNo.IsNull)
			{
				param.Ordinal = paramNo.ToInt32 ();
			}
			else
			{
				// A null PARAM_NO gives ordinal -1.
				param.Ordinal = -1m;
			}

			tmpVal = tmpDataReader["PARAM_MODE"];
			if (!(tmpVal is DBNull))
			{
				ParameterDirection direction = Utils.GetParamDir ((string)tmpVal);
				if ((int)direction != Utils.ENTRY_NOT_FOUND)
				{
					param.Direction = direction;
				}
				else
				{
					throw new OmoException (ErrRes.OMO_INTERNAL_ERR, (string [])null);
				}
			}
			else
			{
				// A null PARAM_MODE is taken as InputOutput.
				param.Direction = ParameterDirection.InputOutput;
			}

			param.DataType.CharacterSet = string.Empty;
			param.DataType.LengthSemantics = LengthSemantics.Default;
			// Marking the parameter Database lets it survive the sweep in GetParametersFromDB that
			// removes entries still marked Dropped.
			param.SetInternalState (InternalObjectState.Database);
			if (isNewParam)
			{
				m_paramColl.Add (param);
			}
		}

		/// <summary>
		/// Static when there are no parameters or none is named SELF. For example, parameters
		/// (SELF, P1) give false and (P1) gives true.
		/// </summary>
		internal void SetStatic ()
		{
			if (m_paramColl == null || m_paramColl.Count == 0)
			{
				m_currAttributes.m_isStatic = true;
				return;
			}
			if (m_paramColl["SELF"] == null)
			{
				m_currAttributes.m_isStatic = true;
				return;
			}
			m_currAttributes.m_isStatic = false;
		}

		/// <summary>
		/// Forces the next read of Parameters, IsStatic or ReturnValue to query the database again.
		/// </summary>
		internal void MarkChildObjectsAsNotFetched ()
		{
			m_isParametersFetched = false;
			m_isMarkedForDrop = false;
		}

		internal string GetDefinition (bool pThrowException, bool appendSchemaName)
		{
			return m_sqlGenerator.GetMethodDefinition (this, pThrowException, appendSchemaName);
		}

		internal ParameterCollection ParamCollectionForInternalUse
		{
			get
			{
				return m_paramColl;
			}
		}

		/// <summary>
		/// Fills the shared return-value parameter from a RESULTS row; a null TYPE_OWNER leaves the
		/// schema unchanged.
		/// </summary>
		internal void ExtractResultInfo (OracleDataReader tmpDataReader)
		{
			Parameter returnValue = m_currAttributes.m_returnValue;
			returnValue.Direction = ParameterDirection.ReturnValue;
			returnValue.DataType.SetDataTypeAttributes (m_conn.GetTypeUtilsInst (), tmpDataReader["TYPE_NAME"], tmpDataReader["TYPE_MOD"], false);
			if (!(tmpDataReader["TYPE_OWNER"] is DBNull))
			{
				returnValue.DataType.TypeSchema = (string)tmpDataReader["TYPE_OWNER"];
			}
		}

		internal void SetMethodNumber (int methodNumber)
		{
			m_currAttributes.m_methodNumber = methodNumber;
		}

		protected internal override void GetParamDefaultDetails ()
		{
		}

		private void FetchErrorsFromDB ()
		{
			// Errors are read for the parent object type as a whole.
			m_errorCollection = SrcTypeHelper.FetchErrors (m_conn, m_parent.m_name, SchemaObjectType.ObjectType, m_parent.m_ownerSchema, true);
		}

		private void ReInitErrorCollection ()
		{
			m_compileError = false;
			if (m_errorCollection != null)
			{
				m_errorCollection.Clear ();
				m_errorCollection = null;
			}
		}

		/// <summary>
		/// Clearing m_dbAttributes drops the snapshot once the object is recorded as matching the
		/// database.
		/// </summary>
		internal void ObjectExists ()
		{
			m_isInitialized = true;
			m_state = ObjectState.InDatabase;
			m_internalState = InternalObjectState.Database;
			m_dbAttributes = null;
		}

		/// <summary>
		/// Resets all attributes and removes this method from its parent's Methods. With
		/// throwException it then raises OBJECT_DELETED, naming the method.
		/// </summary>
		internal void ObjectNotExists (bool throwException)
		{
			ReInitialize ();
			((ObjectType)m_parent).Methods.Remove (this);
			if (throwException)
			{
				string [] args = new string [1];
				args[0] = Utils.GetQualifiedName (null, InternalOwnerSchemaName, InternalName, false, true);
				throw new OmoException (ErrRes.OBJECT_DELETED, args);
			}
		}

		/// <summary>
		/// The handler is attached once, when the command is first created, to that command's
		/// connection.
		/// </summary>
		private OracleCommand InitAndGetOracleCommand
		{
			get
			{
				if (m_command == null)
				{
					m_command = new OracleCommand ();
					m_command.Connection = m_conn.GetConnection ();
					m_command.CommandType = CommandType.Text;
					m_command.Connection.InfoMessage += new OracleInfoMessageEventHandler (CollWarningHandler);
				}
				return m_command;
			}
		}

		protected override void CloneAttributes ()
		{
			m_dbAttributes = m_currAttributes.Clone ();
		}

		/// <summary>
		/// Each returned row resets the attributes (once initialized) before it is copied, so the
		/// last row wins. No rows means the method is gone and ObjectNotExists throws.
		/// </summary>
		private void GetDataFromDb ()
		{
			int rowCount = 0;
			OracleCommand cmd = InitAndGetOracleCommand;
			OracleDataReader reader = null;
			try
			{
				cmd.CommandText = ObjectMethodSQLContainer.GetMethodDetailQuery (m_conn.DBVersion);
				cmd.Parameters.Clear ();
				// Binding is by name (BindByName below), so the order of these parameters does not
				// matter.
				cmd.Parameters.Add ("TYPENAME", OracleDbType.Varchar2, m_parent.Name, ParameterDirection.Input);
				cmd.Parameters.Add ("OWNERSCHEMA", OracleDbType.Varchar2, m_ownerSchema, ParameterDirection.Input);
				cmd.Parameters.Add ("METHODNAME", OracleDbType.Varchar2, m_name, ParameterDirection.Input);
				// The method number is part of the lookup along with type, owner and name.
				// InitAttributes leaves it unchanged, so it survives a re-read.
				cmd.Parameters.Add ("METHODNUMBER", OracleDbType.Varchar2, m_currAttributes.m_methodNumber, ParameterDirection.Input);
				cmd.BindByName = true;
				cmd.AddToStatementCache = false;
				reader = Utils.Execute (cmd);
				while (reader.Read ())
				{
					if (m_isInitialized)
					{
						InitAttributes ();
					}
					ExtractMethodInfo (reader);
					rowCount++;
				}
				if (rowCount == 0)
				{
					ObjectNotExists (true);
				}
				else
				{
					ObjectExists ();
				}
			}
			catch (OracleException ex)
			{
				throw new OmoException (ex);
			}
			finally
			{
				if (reader != null)
				{
					reader.Close ();
					reader.Dispose ();
				}
			}
		}

		/// <summary>
		/// Mark-and-sweep refresh. Every cached parameter is first marked Dropped, and each
		/// PARAMETERS row re-marks or adds one as Database. RESULTS rows fill the return value. The
		/// collection then removes entries in the Dropped and New states, and the static flag is
		/// recomputed.
		/// </summary>
		private void GetParametersFromDB ()
		{
			OracleCommand cmd = InitAndGetOracleCommand;
			OracleDataReader reader = null;
			try
			{
				m_paramColl.ChangeInternalStateAllObjects (InternalObjectState.Dropped);
				cmd.CommandText = ObjectMethodSQLContainer.GetParamatersQuery (m_conn.DBVersion);
				cmd.Parameters.Clear ();
				cmd.Parameters.Add ("TYPENAME", OracleDbType.Varchar2, m_parent.Name, ParameterDirection.Input);
				cmd.Parameters.Add ("OWNERSCHEMA", OracleDbType.Varchar2, m_ownerSchema, ParameterDirection.Input);
				cmd.Parameters.Add ("METHODNAME", OracleDbType.Varchar2, m_name, ParameterDirection.Input);
				cmd.Parameters.Add ("METHODNUMBER", OracleDbType.Varchar2, m_currAttributes.m_methodNumber, ParameterDirection.Input);
				cmd.BindByName = true;
				cmd.AddToStatementCache = false;
				reader = Utils.Execute (cmd);
				while (reader.Read ())
				{
					string infoType = (string)reader["INFOTYPE"];
					if (infoType == "PARAMETERS")
					{
						ExtractParamInfo (reader);
					}
					else if (infoType == "RESULTS")
					{
						ExtractResultInfo (reader);
					}
				}
				m_paramColl.RemoveObjects (InternalObjectState.Dropped, InternalObjectState.New);
				SetStatic ();
				m_isParametersFetched = true;
			}
			catch (OracleException ex)
			{
				throw new OmoException (ex);
			}
			finally
			{
				if (reader != null)
				{
					reader.Close ();
					reader.Dispose ();
				}
			}
		}

		private void CollWarningHandler (object src, OracleInfoMessageEventArgs args)
		{
			// The InfoMessage event is raised by the connection, so its sender is the connection of
			// this object's command.
			if (m_command != null && src.Equals (m_command.Connection))
			{
				// Any info message on this connection counts as a compile error, whatever its
				// text.
				m_compileError = true;
			}
		}

		private void CheckSupportInDBVersion ()
		{
			if ((int)m_conn.DBVersion <= Oracle8Version)
			{
				throw new OmoException (ErrRes.NOT_SUPPORTED_IN_THIS_VERSION, (string [])null);
			}
		}

		protected override void Execute (bool enableDBMSOut)
		{
			// Only static methods run. Function or procedure picks the flag passed to
			// SrcTypeHelper.ExecuteMethod; any other kind is an internal error.
			if (!IsStatic)
			{
				throw new OmoException (ErrRes.NON_STATIC_METHOD_EXEC, (string [])null);
			}
			if (this.MethodType == Oracle.Management.Omo.MethodType.Function)
			{
				SrcTypeHelper.ExecuteMethod (this, m_paramColl, m_currAttributes.m_returnValue, true, true, enableDBMSOut);
				return;
			}
			if (this.MethodType == Oracle.Management.Omo.MethodType.Procedure)
			{
				SrcTypeHelper.ExecuteMethod (this, m_paramColl, m_currAttributes.m_returnValue, false, true, enableDBMSOut);
				return;
			}
			throw new OmoException (ErrRes.OMO_INTERNAL_ERR, (string [])null);
		}

		internal class ObjectMethodAttributes
		{
			internal bool m_isInherited;
			internal ObjectMethodType m_methodType;
			internal bool m_isOverRiden;
			internal bool m_isFinal;
			internal bool m_isStatic;
			internal bool m_isInstantiable;
			internal Parameter m_returnValue;
			internal int m_parameterNumber;
			/// <summary>
			/// Starts at 1, and InitAttributes does not reset it.
			/// </summary>
			internal int m_methodNumber = 1;

			internal ObjectMethodAttributes ()
			{
			}

			internal void ReInitialize ()
			{
			}

			protected internal void InitAttributes ()
			{
				m_isInherited = false;
				m_methodType = ObjectMethodType.Public;
				m_isOverRiden = false;
				m_isFinal = false;
				m_isStatic = false;
				m_isInstantiable = false;
				m_parameterNumber = 0;
				m_returnValue.InitAttributes ();
			}

			/// <summary>
			/// Copies every field. m_returnValue is copied as a reference, so the snapshot and the
			/// current values share one Parameter.
			/// </summary>
			internal ObjectMethodAttributes Clone ()
			{
				ObjectMethodAttributes clone = new ObjectMethodAttributes ();
				clone.m_isFinal = m_isFinal;
				clone.m_isInherited = m_isInherited;
				clone.m_isOverRiden = m_isOverRiden;
				clone.m_isStatic = m_isStatic;
				clone.m_methodNumber = m_methodNumber;
				clone.m_methodType = m_methodType;
				clone.m_parameterNumber = m_parameterNumber;
				clone.m_isInstantiable = m_isInstantiable;
				clone.m_returnValue = m_returnValue;
				return clone;
			}
		}
	}
}
