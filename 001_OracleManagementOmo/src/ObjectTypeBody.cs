using System;
using System.Data;
using Oracle.DataAccess.Client;
using System.Collections;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Class for Type Body.
	/// </summary>
	public class ObjectTypeBody :SourceTypeBase, IOracleDrop
	{
		#region Constructor
		/// <summary>
		/// Bodies are created against a schema. The first construction also creates the SQL
		/// generator that all bodies share.
		/// </summary>
		public ObjectTypeBody (Schema pSchema):
			base(pSchema,SchemaObjectType.ObjectTypeBody,TypeOfDatabaseObject.ObjectTypeBody)
		{
			if(pSchema == null)
				throw new ArgumentNullException();
			Init(pSchema);
		}
		#endregion

		#region Overriden Methods of SourceTypeBase
		protected override void FetchErrorsFromDB ()
		{
			m_errorCollection = SrcTypeHelper.FetchErrors(m_conn,m_name,SchemaObjectType.ObjectTypeBody,m_ownerSchema,false);
		}

		protected override void FetchSourceFromDB ()
		{
			SrcTypeHelper.GetSourceFromDB (this,SchemaObjectType.ObjectTypeBody);
		}

		/// <summary>
		/// Shared path for every create and replace. With a null spec the statement is built from
		/// this object's own properties, otherwise from the given type. Returns true only when
		/// execution left no warnings. An OracleException surfaces as OmoException.
		/// </summary>
		private bool CreateOrReplace(ObjectType ObjectTypeSpec,bool replaceFlag,bool wrapped,bool appendSchemaName)
		{
			try
			{
				CheckInitializedForParent();
				ReInitErrorCollection();
				OracleCommand com = null;
				com = InitAndGetOracleCommand;
				String SQL = String.Empty;

				if(ObjectTypeSpec!=null)
					SQL = m_sqlGenerator.GenerateBodyStatement(ObjectTypeSpec,replaceFlag,true,appendSchemaName);
				else
					SQL = m_sqlGenerator.GetBodyStatement(this,replaceFlag,true);

				// Parameters are cleared here and again in finally, whether or not execution
				// succeeds, so no bind from another call reaches this plain-text statement.
				com.Parameters.Clear();
				// For wrapped bodies, the wrapped form is what gets executed and what SourceText
				// is cut from below.
				if(wrapped)
					SQL = SrcTypeHelper.GetWrappedTextAndCreate(SQL,m_conn);
				com.CommandText = SQL;
				com.CommandType = CommandType.Text;
				Utils.ExecuteNonQuery(com);
				// A body not yet in the database is attached to its type here and marked fetched
				// there, so the type does not read it again.
				if(m_state != ObjectState.InDatabase)
				{
					this.Type.m_objTypeBody = this;
					this.Type.m_bObjectTypeBodyFetched = true;

				}
				// 18 is the length of "CREATE OR REPLACE " and 7 the length of "CREATE ", so
				// SourceText keeps the statement from the character after them. When the statement
				// was built from this object without wrapping, SourceText is left unchanged.
				if(replaceFlag)
				{
					if(ObjectTypeSpec!=null || wrapped)
						SourceText = SQL.Substring(18,SQL.Length - 18);
				}
				else
				{
					if(ObjectTypeSpec!=null || wrapped)
						SourceText = SQL.Substring(7,SQL.Length - 7);
				}

				// Warnings recorded during execution decide both the status and the return value.
				if(m_gotWarnings == false)
					m_status = Status.Valid;
				else
					m_status = Status.Invalid;

				ObjectExists();
				return ((m_gotWarnings== true)?false:true);
			}
			catch(OracleException e)
			{
				throw new OmoException(e);
			}
			finally
			{
				InitAndGetOracleCommand.Parameters.Clear();
			}
		}

		#endregion

		#region Static Methods with static variables
		/// <summary>
		/// Static and lazily created, so every type body shares one generator.
		/// </summary>
		private static ObjectTypeSQLGenerator m_sqlGenerator = null;
			// Init method is static, because we share
			// one SQL generator for all type bodies
		private static void Init(Schema pSchema)
		{
			if(m_sqlGenerator == null)
				m_sqlGenerator = new ObjectTypeSQLGenerator();
		}		
		#endregion
		
		#region private Methods
		private void GetDataFromDB()
		{
		}

		#endregion

		#region Overriden Methods of OmoObject
		override internal void ObjectExists()
		{
			base.ObjectExists(); 
		}

		/// <summary>
		/// Local state is reset and the body is detached from its type before any exception is
		/// thrown, so the type no longer refers to it even when throwException is true.
		/// </summary>
		override internal void ObjectNotExists(bool throwException)
		{
			ReInitialize(); //call init to init everything 
			
			ObjectType type = Type;
			if (type!= null)
			{
				type.m_objTypeBody = null;
			}

			m_status = Status.Invalid;

			if(throwException) 
			{
				String[] parameters  = new String [1];
				parameters[0] = Utils.GetQualifiedName(null,InternalOwnerSchemaName,InternalName,false,true);
				throw new OmoException(ErrRes.OBJECT_DELETED,parameters);
			}
		}
		#endregion
		
		#region Internal Methods
		protected override void CloneAttributes()
		{
		}

		protected internal override void InitAttributes()
		{
			base.InitAttributes();
		}

		#endregion
	
		#region Overriden Methods of OmoBase used internally
		protected override SchemaObjectType GiveMyType()
		{
			return SchemaObjectType.ObjectTypeBody;
		}
		#endregion

		#region Public Properties 
		/// <summary>
		/// Type for which this is body.
		/// </summary>
		public ObjectType Type
		{
			// A type body has the same owner and name as its type, so the type is looked up under
			// this body's name in the parent schema. The result is null when the schema holds no
			// matching type.
			get
			{
				CheckInitializedIfInDB();

				CheckInitializedForParent();
				Schema s = (m_parent) as Schema;
				return s.FindDBObject(m_ownerSchema,m_name,SchemaObjectType.ObjectType) as ObjectType;
			}
		}
		#endregion		
	
		#region BatchInitialize, Refresh and Update
		internal static bool BatchInitialize( Hashtable pObjList, Connection pConn)
		{
			return BatchUpdate(pObjList,pConn,false,false);
		}
		internal static bool BatchRefresh(Hashtable pObjList, Connection pConn, bool useOnlySchemas)
		{
			return BatchUpdate(pObjList,pConn,true,useOnlySchemas);
		}
		/// <summary>
		/// Without refresh nothing is read from the database; each entry is only marked
		/// initialized. Every value in pObjList must be an ObjectTypeBody.
		/// </summary>
		internal static bool BatchUpdate(Hashtable pObjList, Connection pConn,bool pRefresh,bool useOnlySchemas)
		{
			if(pRefresh==false)
			{
				foreach(DictionaryEntry de in pObjList)
					(de.Value as ObjectTypeBody).m_isInitialized = true;
				return true;		
			}
			else
			{
				return BatchRefreshAllSource(pObjList.Values,useOnlySchemas,SchemaObjectType.ObjectTypeBody,pConn);
			}
		}
		#endregion
		
		#region Internal Methods
		override internal void ReInitialize()
		{
			base.ReInitialize();
		}
		internal void FetchSource()
		{
			FetchSourceFromDB();
		}
		#endregion
		
		#region Public Omo API Methods
		/// <summary>
		/// A New body has nothing in the database to initialize from. Calling again on an
		/// initialized body does nothing.
		/// </summary>
		public override void Initialize()
		{
			if(m_state==ObjectState.NotInDatabase)
				throw new InvalidOperationException();
			if(m_isInitialized==true) return;

			m_isInitialized = true;
		}
		
		/// <summary>
		/// Child objects are marked not fetched only when the helper returns true.
		/// </summary>
		protected override void DoRefresh()
		{
			if(m_state==ObjectState.NotInDatabase || m_isInitialized==false)
				throw new InvalidOperationException();
			if(SrcTypeHelper.GetBasicPropertiesAndDebugFlagsFromDB(this,SchemaObjectType.ObjectTypeBody,true))
				MarkChildObjectsAsNotFetched(true);
		}

		/// <summary>
		/// Drop the object on the DB.
		/// </summary>
		/// <param name="appendSchemaName">Qualify the statement with 
		/// the name of the schema that owns the object.</param>
		public void Drop(bool appendSchemaName)
		{
			// The internal state is captured before SaveDBAttributes marks it Dropped, so a DROP
			// rejected by the database restores it.
			InternalObjectState oldState = InternalObjectState.Database;
			
			try
			{
				if(m_isInitialized==false)
					throw new InvalidOperationException();
				CheckInitializedForParent();
				ReInitErrorCollection();
				OracleCommand com = null;
				oldState = m_internalState;
				SaveDBAttributes(InternalObjectState.Dropped);
				com = InitAndGetOracleCommand;
				com.CommandText = m_sqlGenerator.GetBodyDropSQL(this,true,appendSchemaName);
				com.Parameters.Clear();
				Utils.ExecuteNonQuery(com);
				m_status = Status.Invalid;
				// Passes false so that a successful drop does not raise the deleted-object error.
				ObjectNotExists(false);
			}
			catch(OracleException e)
			{
				m_internalState = oldState;
				throw new OmoException(e);
			}
		}

		/// <summary>
		/// Create type body on the DB.
		/// </summary>
		/// <param name="ObjectTypeSpec"> Type to which the body belongs.</param>
		/// <param name="appendSchemaName">Qualify the statement with 
		/// the name of the schema that owns the object.</param>
		/// <returns></returns>
		public bool Create(ObjectType ObjectTypeSpec,bool appendSchemaName)
		{
			// Create requires a New body and a non-null spec. The replace variants require
			// initialization only when the body is already in the database.
			try
			{
				if(m_state!=ObjectState.NotInDatabase)
					throw new InvalidOperationException();
				if(ObjectTypeSpec == null)
					throw new ArgumentNullException();
				return CreateOrReplace(ObjectTypeSpec,false,false,appendSchemaName);
			}
			catch(OracleException e)
			{
				throw new OmoException(e);
			}
		}

		/// <summary>
		/// Create or replace type body on the DB.
		/// </summary>
		/// <param name="ObjectTypeSpec">Type to which the body belongs.</param>
		/// <param name="appendSchemaName">
		/// Qualify the statement with 
		/// the name of the schema that owns the object.
		/// </param>
		/// <returns></returns>
		public bool CreateOrReplace(ObjectType ObjectTypeSpec,bool appendSchemaName)
		{
			try
			{
				if(ObjectTypeSpec == null)
					throw new ArgumentNullException();
				CheckInitializedIfInDB();
				return CreateOrReplace(ObjectTypeSpec,true,false,appendSchemaName);
			}
			catch(OracleException e)
			{
				throw new OmoException(e);
			}
		}

		/// <summary>
		/// Create or Replace the Type body on the DB.
		/// </summary>
		/// <param name="useProperties">Not supported. 
		/// Type body creates and replaces bodies of various Types.
		/// </param>
		/// <param name="replace"> Use drop and create</param>
		/// <param name="wrapped">wrapped</param>
		/// <param name="appendSchemaName">
		/// Qualify the statement with 
		/// the name of the schema that owns the object.
		/// </param>
		/// <returns>true, on Success.</returns>
		protected override bool CreateOrReplace(bool useProperties,bool replace,bool wrapped,bool appendSchemaName)
		{
			return CreateOrReplace(null,replace,wrapped,appendSchemaName);
		}

		/// <summary>
		/// Create wrapped type body on the DB.
		/// </summary>
		/// <param name="ObjectTypeSpec">Type to which body belongs</param>
		///<param name="appendSchemaName">
		/// Qualify the statement with 
		/// the name of the schema that owns the object.
		/// </param>
		/// <returns></returns>
		public bool CreateWrapped(ObjectType ObjectTypeSpec,bool appendSchemaName)
		{
			try
			{
				// Wrapped bodies need database version 10.1 or later. This check runs before the
				// state and argument checks, so an older database reports
				// NOT_SUPPORTED_IN_THIS_VERSION even for a null spec.
				if(m_conn.DBVersion<DatabaseVersion.Ora10g)
					throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION,null);
				if(m_state!=ObjectState.NotInDatabase)
					throw new InvalidOperationException();
				if(ObjectTypeSpec == null)
					throw new ArgumentNullException();
				return CreateOrReplace(ObjectTypeSpec,false,true,appendSchemaName);
			}
			catch(OracleException e)
			{
				throw new OmoException(e);
			}
		}

		/// <summary>
		/// Create or Replace wrapped type body on the DB.
		/// </summary>
		/// <param name="ObjectTypeSpec">Type for which this is body</param>
		/// <param name="appendSchemaName">
		/// Qualify the statement with 
		/// the name of the schema that owns the object.
		/// </param>
		/// <returns></returns>
		public bool CreateOrReplaceWrapped(ObjectType ObjectTypeSpec,bool appendSchemaName)
		{
			try
			{
				if(m_conn.DBVersion < DatabaseVersion.Ora10g)
					throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION,null);
				CheckInitializedIfInDB();
				if(ObjectTypeSpec == null)
					throw new ArgumentNullException();
				return CreateOrReplace(ObjectTypeSpec,true,true,appendSchemaName);
			}
			catch(OracleException e)
			{
				throw new OmoException(e);
			}
		}
		
		/// <summary>
		/// SQL Statement to drop the type body.
		/// </summary>
		/// <param name="appendSchemaName">
		/// Qualify the statement with 
		/// the name of the schema that owns the object.
		/// </param>
		/// <returns></returns>
		public string GetDropSQL(bool appendSchemaName)
		{
			CheckInitializedIfInDB();
			return m_sqlGenerator.GetBodyDropSQL(this,false,appendSchemaName);
		}

		/// <summary>
		/// SQL to create this type body.
		/// </summary>
		/// <param name="useProperties">ignored.</param>
		/// <param name="appendSchemaName">
		/// Qualify the statement with 
		/// the name of the schema that owns the object.
		/// </param>
		/// <returns></returns>
		protected override string GetCreateSQLInternal(bool useProperties,bool appendSchemaName)
		{
			return m_sqlGenerator.GetBodyStatement(this,false,false);
		}

		/// <summary>
		/// SQL to create or replace the type body.
		/// </summary>
		/// <param name="useProperties">ignored.</param>
		/// <param name="appendSchemaName">
		/// Qualify the statement with 
		/// the name of the schema that owns the object.
		/// </param>
		/// <returns></returns>
		protected override string GetCreateOrReplaceSQLInternal(bool useProperties,bool appendSchemaName)
		{
			return m_sqlGenerator.GetBodyStatement(this,true,false);
		}

		/// <summary>
		/// SQL to create the type body for the specified type.
		/// </summary>
		/// <param name="ObjectTypeSpec">Type to which this is body.</param>
		/// <param name="appendSchemaName">
		/// Qualify the statement with 
		/// the name of the schema that owns the object.
		/// </param>
		/// <returns></returns>
		public string GetCreateSQL(ObjectType ObjectTypeSpec,bool appendSchemaName)
		{
			if(ObjectTypeSpec == null)
				throw new ArgumentNullException();
			CheckInitializedIfInDB();
			return m_sqlGenerator.GenerateBodyStatement(ObjectTypeSpec,
				false,false,appendSchemaName);
		}

		/// <summary>
		///  SQL to create the wrapped type body for the specified type.
		/// </summary>
		/// <param name="ObjectTypeSpec">Type to which this is body.</param>
		/// <param name="appendSchemaName">
		/// Qualify the statement with 
		/// the name of the schema that owns the object.
		/// </param>
		/// <returns></returns>
		public string GetCreateWrappedSQL(ObjectType ObjectTypeSpec,bool appendSchemaName)
		{
			if(ObjectTypeSpec == null)
				throw new ArgumentNullException();
			CheckInitializedIfInDB();
			// Same version rule as CreateWrapped. The plain statement is built first and then
			// passed through the wrapping helper.
			if(m_conn.DBVersion < DatabaseVersion.Ora10g)
				throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION,null);
			String SQL = m_sqlGenerator.GenerateBodyStatement(ObjectTypeSpec,
				false,false,appendSchemaName);
			SQL = SrcTypeHelper.GetWrappedTextAndCreate(SQL,m_conn);
			return SQL;
		}

		/// <summary>
		/// SQL to create or replace the type body for the specified type.
		/// </summary>
		/// <param name="ObjectTypeSpec">Type to which this is body.</param>
		/// <param name="appendSchemaName">
		/// Qualify the statement with 
		/// the name of the schema that owns the object.
		/// </param>
		/// <returns></returns>
		public string GetCreateOrReplaceSQL(ObjectType ObjectTypeSpec,bool appendSchemaName)
		{
			if(ObjectTypeSpec == null)
				throw new ArgumentNullException();
			CheckInitializedIfInDB();
			return m_sqlGenerator.GenerateBodyStatement(ObjectTypeSpec,
				true,false,appendSchemaName);
		}
		
		/// <summary>
		/// SQL to create or replace the wrapped type body for the specified type.
		/// </summary>
		/// <param name="ObjectTypeSpec">Type to which this is body.</param>
		/// <param name="appendSchemaName">
		/// Qualify the statement with 
		/// the name of the schema that owns the object.
		/// </param>
		/// <returns></returns>
		public string GetCreateOrReplaceWrappedSQL(ObjectType ObjectTypeSpec,bool appendSchemaName)
		{
			if(ObjectTypeSpec == null)
				throw new ArgumentNullException();
			CheckInitializedIfInDB();
			if(m_conn.DBVersion < DatabaseVersion.Ora10g)
				throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION,null);
			String SQL = m_sqlGenerator.GenerateBodyStatement(ObjectTypeSpec,
				true,false,appendSchemaName);
			SQL = SrcTypeHelper.GetWrappedTextAndCreate(SQL,m_conn);
			return SQL;
		}

		/// <summary>
		/// Refresh this type body.
		/// </summary>
		public void RefreshAllProperties()
		{
			CheckInitializedOnly();
			//Refresh before fetch source.
			SrcTypeHelper.GetBasicPropertiesAndDebugFlagsFromDB
				(this,SchemaObjectType.ObjectTypeBody,false);
			FetchSourceFromDB();
		}
		#endregion	
	}
}
