/*
 * Generates CREATE, ALTER and DROP DDL for collection types, meaning nested tables and varrays.
 * Statements are assembled from arrays of StringTemps tokens that the constructor wires together
 * once. The name, limit and data-type tokens are the same objects in both the create and the alter
 * arrays, so every Get method first resets them through an Init method, then sets their values,
 * then renders the array with StringTemps.GetStringStmtFromArray. Because this state lives in
 * instance fields, calls on one instance must not interleave. CREATE text is placed inside the
 * inherited PL/SQL create statement together with its OR REPLACE clause.
 */
using System;
using System.Collections ;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// Summary description for CollectionTypeSQLGenerator.
	/// </summary>
	internal class CollectionTypeSQLGenerator : UDTTypeSqlGenerator
	{
		//Specifications of the CreateCollectionType statement
		StringTemps[] m_createStatementSpec;
		/// <summary>
		/// Shared by m_createStatementSpec and m_alterStatementSpec, so a value set for one
		/// statement stays until the next Init call resets it.
		/// </summary>
		StringTemps m_typeNameSpec;
		StringTemps m_collTypeSpec;
		StringTemps m_limitSpec;
		StringTemps m_datatTypeSpec;

		//Specifications of the AlterCollectionType statement
		StringTemps[] m_alterStatementSpec;
		StringTemps m_alterClauseSpec;
		/// <summary>
		/// Renders "LIMIT &lt;n&gt;" for ALTER; it reuses m_limitSpec from the create array.
		/// </summary>
		StringTemps[] m_limitClauseSpec;
		/// <summary>
		/// Renders "ELEMENT TYPE &lt;datatype&gt;" for ALTER; it reuses m_datatTypeSpec from the
		/// create array.
		/// </summary>
		StringTemps[] m_elementTypeClauseSpec;

		internal CollectionTypeSQLGenerator()
			:base()
		{
			// Slots 0 and 1 are empty tokens. The rest render TYPE <name> AS <kind> <limit> OF
			// <datatype>, for example TYPE SCOTT.T AS VARYING ARRAY(10) OF NUMBER.
			m_createStatementSpec  = new StringTemps[9];

			m_typeNameSpec = new StringTemps();
			m_collTypeSpec = new StringTemps();
			m_limitSpec = new StringTemps();
			m_limitSpec.AddSpaceBefore = false;
			m_datatTypeSpec = new StringTemps();

			m_createStatementSpec[0] = new StringTemps();
			m_createStatementSpec[1] = new StringTemps();
			m_createStatementSpec[2] = m_keywordTokens.TYPE;
			m_createStatementSpec[3] = m_typeNameSpec;
			m_createStatementSpec[4] = m_keywordTokens.AS;
			m_createStatementSpec[5] = m_collTypeSpec;
			m_createStatementSpec[6] = m_limitSpec;
			m_createStatementSpec[7] = m_keywordTokens.OF;
			m_createStatementSpec[8] = m_datatTypeSpec;


			m_limitClauseSpec = new StringTemps[2];
			m_limitClauseSpec[0] = m_keywordTokens.LIMIT;
			m_limitClauseSpec[1] = m_limitSpec;
			// This overrides the false set above, because m_limitSpec serves both arrays; each
			// Init method sets the flag again for the statement being built.
			m_limitSpec.AddSpaceBefore	 = true;

			m_elementTypeClauseSpec = new StringTemps[3];
			m_elementTypeClauseSpec[0] = m_keywordTokens.ELEMENT;
			m_elementTypeClauseSpec[1] = m_keywordTokens.TYPE;
			m_elementTypeClauseSpec[2] = m_datatTypeSpec;


			//Alter Object specifications.
			m_alterStatementSpec = new StringTemps[5];
			m_alterClauseSpec = new StringTemps();

			m_alterStatementSpec[0] = m_keywordTokens.ALTER;
			m_alterStatementSpec[1] = m_keywordTokens.TYPE;
			m_alterStatementSpec[2] = m_typeNameSpec;
			m_alterStatementSpec[3] = m_keywordTokens.MODIFY;
			m_alterStatementSpec[4] = m_alterClauseSpec;
		}

		/// <summary>
		/// Clears the shared tokens and turns on the space before the limit, so the bound reads
		/// "LIMIT 20" rather than being glued to the keyword.
		/// </summary>
		private void InitAlterStatementSpec()
		{

			m_limitSpec.Value = string.Empty;
			m_limitSpec.AddSpaceBefore = true;
			m_datatTypeSpec.Value = string.Empty;
			m_typeNameSpec.Value = string.Empty;
			m_alterClauseSpec.Value = string.Empty;

		}

		/// <summary>
		/// Resets the inherited PL/SQL create statement as well as the type tokens. The limit is
		/// written with no space before it, so the bound attaches directly to "VARYING ARRAY".
		/// </summary>
		private void InitCreateStatementSpec()
		{
			InitPLSQLObjectCreateStatement();
			m_typeNameSpec.Value = string.Empty;
			m_collTypeSpec.Value = string.Empty;
			m_limitSpec.Value = string.Empty;
			m_limitSpec.AddSpaceBefore = false;
			m_datatTypeSpec.Value = string.Empty;
		}


		/// <summary>
		/// Builds CREATE [OR REPLACE] TYPE ... AS TABLE|VARYING ARRAY ... OF ... from the object's
		/// current attributes. For any other collection kind the kind and limit tokens are left
		/// empty after the reset.
		/// </summary>
		internal string GetCreateSQL(CollectionType obj, bool pReplaceFlag, bool pThrowException, bool appendSchemaName)
		{
			InitCreateStatementSpec();

			CollectionType _obj = (CollectionType)obj;

			if (pReplaceFlag == true) 
			{
				this.m_plsqlObjectReplaceClause.Value = "OR REPLACE";
			}
			else 
			{
				this.m_plsqlObjectReplaceClause.Value = string.Empty;
			}

			this.m_typeNameSpec.Value = Utils.GetQualifiedName(_obj.m_conn, _obj.InternalOwnerSchemaName, _obj.InternalName, pThrowException, appendSchemaName);
			// A nested table has no bound. For a varray, a bound of 10 becomes "(10)".
			if (_obj.m_currAttributes.m_collectionType == CollType.NestedTable)
			{
				this.m_collTypeSpec.Value = "TABLE";
				this.m_limitSpec.Value = string.Empty;
			}

			if (_obj.m_currAttributes.m_collectionType == CollType.Varray) 
			{
				this.m_collTypeSpec.Value = "VARYING ARRAY";
				this.m_limitSpec.Value = "("+_obj.m_currAttributes.m_varrayBound.ToString()+")";
			}

			this.m_datatTypeSpec.Value = _obj.GetDataTypeString(pThrowException, appendSchemaName);

			// The complete type array becomes the spec/body clause of the inherited create
			// statement, and that outer statement is what gets rendered.
			this.m_plsqlObjectSpecAndBodyClause.ValuseAsArray = m_createStatementSpec;

			return StringTemps.GetStringStmtFromArray(this.m_plsqlObjectCreateStatement);
		}


		/// <summary>
		/// Only runs when the object is Modified or pThrowException is false, and only when
		/// database attributes were read. It emits up to two ALTER TYPE ... MODIFY statements, in
		/// this order: a LIMIT change when a varray's bound differs from the database, then an
		/// ELEMENT TYPE change when the element type differs. i keeps each insert at the end of the
		/// list.
		/// </summary>
		internal override System.Collections.ArrayList GetAlterSQLs(OmoObject obj, bool pThrowException, bool appendSchemaName)
		{
			CollectionType _obj = (CollectionType)obj;
			int i = 0;
			string stmt = string.Empty;
			System.Collections.ArrayList retList = new System.Collections.ArrayList();

			if  (
				(_obj.m_internalState == InternalObjectState.Modified) ||
				(!pThrowException)
				)
			{
				if (_obj.m_dbAttributes != null)
				{
					if  (_obj.m_currAttributes.m_collectionType == CollType.Varray)
					{
						if  (_obj.m_currAttributes.m_varrayBound != _obj.m_dbAttributes.m_varrayBound)
						{
							InitAlterStatementSpec();
							m_typeNameSpec.Value = Utils.GetQualifiedName(_obj.m_conn, _obj.InternalOwnerSchemaName, _obj.InternalName, pThrowException, appendSchemaName);
							// Here the bound has no parentheses; a bound of 20 gives "... MODIFY
							// LIMIT 20".
							m_limitSpec.Value = _obj.m_currAttributes.m_varrayBound.ToString();

							m_alterClauseSpec.ValuseAsArray = this.m_limitClauseSpec;
							retList.Insert(i, StringTemps.GetStringStmtFromArray(m_alterStatementSpec));
							i++;
						}
					}

					if ((_obj.m_dbAttributes != null) && (!_obj.m_currAttributes.m_type.Equals(_obj.m_dbAttributes.m_type)))
					{
						InitAlterStatementSpec();
						m_typeNameSpec.Value = Utils.GetQualifiedName(_obj.m_conn, _obj.InternalOwnerSchemaName, _obj.InternalName, pThrowException, appendSchemaName);
						this.m_datatTypeSpec.Value = _obj.GetDataTypeString(pThrowException, appendSchemaName);
						m_alterClauseSpec.ValuseAsArray = this.m_elementTypeClauseSpec;
						retList.Insert(i, StringTemps.GetStringStmtFromArray(m_alterStatementSpec));
						i++;
					}
				}					
				return retList;
			}
			else
			{
				// Both branches return an empty list, so an unmodified object yields no ALTER
				// statements whatever the flag.
				if (pThrowException)
				{
					//Can occur when the object was never retrieved from the database. No SQL necessary to alter it.
					return new System.Collections.ArrayList();
				}
				else
				{
					//if the object was never retrieved from the DB, i.e new, then donot generate alter statement
					return new System.Collections.ArrayList();
				}
			}
		}

		/// <summary>
		/// Delegates to the inherited ConstructDropSQL; a null or empty result gives an empty list
		/// instead of an empty statement.
		/// </summary>
		internal  System.Collections.ArrayList GetDropSQLs(OmoObject obj, bool pThrowException, bool appendSchemaName, bool dropByForce)
		{
			string str = string.Empty;
			System.Collections.ArrayList retList = new System.Collections.ArrayList();

			str = this.ConstructDropSQL(SchemaObjectType.CollectionType,  pThrowException, (OmoObject)obj, appendSchemaName, dropByForce);
			if (str != null && str.Length != 0) 
			{
				retList.Add(str);
			}

			return retList;

		}

		/// <summary>
		/// Wraps the object's SourceText unchanged in the inherited create statement, adding OR
		/// REPLACE when asked. Name and source text are validated only when throwException is true.
		/// </summary>
		internal string GetSpecificationStatement(CollectionType obj, bool pReplaceFlag, bool throwException)
		{
			if (throwException)
			{
				Utils.CheckStringParam("Name", obj.m_name);
				Utils.CheckStringParam("SpecificationText", obj.SourceText);
			}

			this.InitPLSQLObjectCreateStatement();

			if (pReplaceFlag) 
			{
				this.m_plsqlObjectReplaceClause.Value = "OR REPLACE";
			}
			else 
			{
				this.m_plsqlObjectReplaceClause.Value = string.Empty;
			}

			// Value is set rather than ValuseAsArray, so the raw source text stands in for the
			// generated type tokens.
			this.m_plsqlObjectSpecAndBodyClause.Value = obj.SourceText;
			return StringTemps.GetStringStmtFromArray(this.m_plsqlObjectCreateStatement);

		}

	}
}
