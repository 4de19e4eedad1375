/*
 * Generates Oracle DDL text for object types: create specs (full or incomplete), ALTER statements
 * for changed attributes, methods and inheritance flags, a type body from user text or with stub
 * method bodies, and drop statements. The constructor wires reusable StringTemps slots into
 * several statement templates. Some slots, above all m_typeNameClause, m_inheritanceClause and
 * m_alterTypeDependentClause, sit in more than one template, so setting a slot's Value changes
 * every template that holds it. Each builder resets the slots it uses, fills them and renders at
 * once, so an instance builds one statement at a time and each call overwrites the previous
 * values. GetAlterSQLs runs the attribute, method and inheritance builders in that order.
 */
using System;
using System.Collections;
using System.Text;
using System.Data.Common;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// This class implements the Object Type specific SQL Generation
	/// </summary>
	internal class ObjectTypeSQLGenerator : UDTTypeSqlGenerator
	{
		/// <summary>
		/// Used as the subtype slot when the type has no supertype or the database is Ora8i or
		/// older.
		/// </summary>
		const string OBJECTCLAUSE = "AS OBJECT";
		const string ADDATTRIBUTE = "ADD ATTRIBUTE";
		const string DROPATTRIBUTE = "DROP ATTRIBUTE";
		const string MODIFYATTRIBUTE = "MODIFY ATTRIBUTE";
		/// <summary>
		/// Stub body for constructor functions in GenerateBodyStatement; other functions get RETURN
		/// NULL and procedures get NULL.
		/// </summary>
		const string CONSTRUCTORRETURNNULL = "RETURN;";
		/// <summary>
		/// Holds sample commented-out member lines, built once in the constructor. They are placed
		/// right after the opening parenthesis of every created spec that has attributes or
		/// methods.
		/// </summary>
		StringBuilder TypeSpecComments = new StringBuilder(250);
		const string OIDCLAUSE = "";
		const string INVOKERCLAUSE = "";
		const string SQLJCLAUSE = "";
		const string DEPENDENTCLAUSE = "";

		#region Private Members
		/// <summary>
		/// Create-spec template of nine slots: TYPE, name, OID, invoker, subtype, SQLJ, a line
		/// break, the member list and the inheritance clause.
		/// </summary>
		StringTemps[] m_createTypeSpecStmt;
		StringTemps m_typeNameClause;
		StringTemps m_oidClause;
		StringTemps m_invokerClause;
		StringTemps m_subTypeClause;
		StringTemps m_sqljClause;
		StringTemps m_attribMethodClause;
		StringTemps m_inheritanceClause;

		/// <summary>
		/// ALTER TYPE template for inheritance changes. It shares m_typeNameClause and
		/// m_inheritanceClause with the create template, so those slots must be refilled before
		/// each render.
		/// </summary>
		StringTemps[] m_alterTypeInheritStmt;
		StringTemps m_alterTypeDependentClause;

		/// <summary>
		/// ALTER TYPE template for attribute and method changes; it also shares the name and
		/// dependent slots.
		/// </summary>
		StringTemps[] m_alterTypeAttributeMethodStmt;
		StringTemps m_alterAttributeMethodClause;

		/// <summary>
		/// Holds only TYPE and the name; used when the type has neither attributes nor methods.
		/// </summary>
		StringTemps[] m_incompleteTypeStmt;
		/// <summary>
		/// Holds UNDER plus the qualified supertype name; it goes into the subtype slot as an array
		/// when a supertype is set.
		/// </summary>
		StringTemps[] m_subTypeClauseStmt;
		StringTemps m_superTypeNameClause;

		/// <summary>
		/// Type body template: TYPE BODY name IS, a line break, the fixed sample comments, the
		/// generated method stubs, a line break and the END-with-semicolon keyword.
		/// </summary>
		StringTemps[] m_typeBodyGeneratedStmt;
		StringTemps m_typeBodyCommentsClause;
		StringTemps m_typeBodyTextClause;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor sets the blank strings for all the parts of string statements to be constructed
		/// </summary>
		public ObjectTypeSQLGenerator()
		{
			this.m_subProgramAndMethodCommentHolderTypeOfSubProgram.Value = "method";

			StringBuilder tempStrBuilder = new StringBuilder(250);

			this.TypeSpecComments.Append("\n").Append("<TAB>--Declare attributes and methods here").Append("\n");
			this.TypeSpecComments.Append("<TAB>--Methods can be of type MAP, ORDER, MEMBER, or PUBLIC").Append("\n");
			this.TypeSpecComments.Append("<TAB>--For example").Append("\n");
			this.TypeSpecComments.Append("<TAB>--hourlyRate NUMBER,").Append("\n");
			this.TypeSpecComments.Append("<TAB>--hoursWorked NUMBER,").Append("\n");
			this.TypeSpecComments.Append("<TAB>--MEMBER PROCEDURE CalculateSalary(salary OUT NUMBER)").Append("\n");
			this.TypeSpecComments.Append("\n");

			// Swaps every <TAB> marker for two spaces, so each sample line comes out indented,
			// e.g. two spaces then --For example.
			this.TypeSpecComments.Replace("<TAB>", "  ");

			// Builds the sample comments for generated bodies; this text becomes the fixed
			// body-comment slot further down.
			tempStrBuilder.Append("\n");
			tempStrBuilder.Append("<TAB>--Define methods here that are not declared in the Object Type specification.").Append("\n");
			tempStrBuilder.Append("<TAB>--For example ").Append("\n");
			tempStrBuilder.Append("<TAB>--MEMBER PROCEDURE CalculateSalary(salary OUT NUMBER) IS").Append("\n");
			tempStrBuilder.Append("<TAB>--BEGIN -- executable part starts here").Append("\n");
			tempStrBuilder.Append("<TAB>--  salary := hourlyRate*hoursWorked;").Append("\n");
			tempStrBuilder.Append("<TAB>--END;").Append("\n");
			tempStrBuilder.Append("\n");
			tempStrBuilder.Replace("<TAB>", "  ");

			m_createTypeSpecStmt = new StringTemps[9];

			m_typeNameClause = new StringTemps();
			m_oidClause = new StringTemps();
			m_invokerClause = new StringTemps();
			m_subTypeClause = new StringTemps();
			m_sqljClause = new StringTemps();
			m_attribMethodClause = new StringTemps();
			m_inheritanceClause = new StringTemps();

			// The array holds references to the clause objects, not copies, so values later put
			// into m_typeNameClause and the other clauses show up here at render time.
			this.m_createTypeSpecStmt[0] = this.m_keywordTokens.TYPE;
			this.m_createTypeSpecStmt[1] = this.m_typeNameClause;
			this.m_createTypeSpecStmt[2] = this.m_oidClause;
			this.m_createTypeSpecStmt[3] = this.m_invokerClause;
			this.m_createTypeSpecStmt[4] = this.m_subTypeClause;
			this.m_createTypeSpecStmt[5] = this.m_sqljClause;
			this.m_createTypeSpecStmt[6] = new StringTemps("\n");
			this.m_createTypeSpecStmt[6].AddSpaceBefore = false;
			this.m_createTypeSpecStmt[7] = this.m_attribMethodClause;
			this.m_createTypeSpecStmt[7].AddSpaceBefore = false;
			this.m_createTypeSpecStmt[8] = this.m_inheritanceClause;

			#region Construction of AlteredTypeInheritStatement string temps

			m_alterTypeInheritStmt = new StringTemps[5];
			m_alterTypeDependentClause = new StringTemps();

			this.m_alterTypeInheritStmt[0] = this.m_keywordTokens.ALTER;
			this.m_alterTypeInheritStmt[1] = this.m_keywordTokens.TYPE;
			// These are the same name and inheritance objects used in the create template.
			this.m_alterTypeInheritStmt[2] = this.m_typeNameClause;
			this.m_alterTypeInheritStmt[3] = this.m_inheritanceClause;
			this.m_alterTypeInheritStmt[4] = this.m_alterTypeDependentClause;
			#endregion

			#region Construction of AlteredTypeAttrMethodStatement string temps

			m_alterTypeAttributeMethodStmt = new StringTemps[6];
			m_alterAttributeMethodClause = new StringTemps();

			this.m_alterTypeAttributeMethodStmt[0] = this.m_keywordTokens.ALTER;
			this.m_alterTypeAttributeMethodStmt[1] = this.m_keywordTokens.TYPE;
			this.m_alterTypeAttributeMethodStmt[2] = this.m_typeNameClause;
			// A line break separates ALTER TYPE name from the change clause built by the attribute
			// or method builder.
			this.m_alterTypeAttributeMethodStmt[3] = new StringTemps("\n");
			this.m_alterTypeAttributeMethodStmt[3].AddSpaceBefore = false;
			this.m_alterTypeAttributeMethodStmt[4] = this.m_alterAttributeMethodClause;
			this.m_alterTypeAttributeMethodStmt[4].AddSpaceBefore = false;
			this.m_alterTypeAttributeMethodStmt[5] = this.m_alterTypeDependentClause;

			#endregion

			#region Construction of IncompleteTypeStatement

			m_incompleteTypeStmt = new StringTemps[2];
			this.m_incompleteTypeStmt[0] = this.m_keywordTokens.TYPE;
			this.m_incompleteTypeStmt[1] = this.m_typeNameClause;

			#endregion

			#region construction of subtype statement

			m_subTypeClauseStmt = new StringTemps[2];
			m_superTypeNameClause = new StringTemps();
			// Filled only in GetCreateSQL when a supertype is given; otherwise this array is not
			// placed in any statement.
			this.m_subTypeClauseStmt[0] = this.m_keywordTokens.UNDER;
			this.m_subTypeClauseStmt[1] = this.m_superTypeNameClause;

			#endregion


			#region Generated Type Body Statement

			m_typeBodyGeneratedStmt = new StringTemps[9];
			// The body comments are fixed at construction; only m_typeBodyTextClause changes from
			// one build to the next.
			m_typeBodyCommentsClause = new StringTemps(tempStrBuilder.ToString());
			m_typeBodyTextClause = new StringTemps();
			
			this.m_typeBodyGeneratedStmt[0] = this.m_keywordTokens.TYPE;
			this.m_typeBodyGeneratedStmt[1] = this.m_keywordTokens.BODY;
			this.m_typeBodyGeneratedStmt[2] = this.m_typeNameClause;
			this.m_typeBodyGeneratedStmt[3] = this.m_keywordTokens.IS;
			this.m_typeBodyGeneratedStmt[4] = new StringTemps("\n");
			this.m_typeBodyGeneratedStmt[4].AddSpaceBefore = false;
			this.m_typeBodyGeneratedStmt[5] = this.m_typeBodyCommentsClause;
			this.m_typeBodyGeneratedStmt[5].AddSpaceBefore = false;
			this.m_typeBodyGeneratedStmt[6] = this.m_typeBodyTextClause;
			this.m_typeBodyGeneratedStmt[6].AddSpaceBefore = false;
			this.m_typeBodyGeneratedStmt[7] = new StringTemps("\n");
			this.m_typeBodyGeneratedStmt[7].AddSpaceBefore = false;
			this.m_typeBodyGeneratedStmt[8] = this.m_keywordTokens.ENDWITHSEMICOLON;
			this.m_typeBodyGeneratedStmt[8].AddSpaceBefore = false;

			#endregion

		}
		#endregion

		/// <summary>
		/// Resets every slot on the create-spec path, plus the inherited create statement.
		/// GetCreateSQL calls it first so values from an earlier build do not carry over.
		/// </summary>
		void InitCreateTypeStatement()
		{
			this.InitPLSQLObjectCreateStatement();
			this.m_typeNameClause.Value = string.Empty;
			this.m_oidClause.Value = string.Empty;
			this.m_invokerClause.Value = string.Empty;
			this.m_subTypeClause.Value = string.Empty;
			this.m_sqljClause.Value = string.Empty;
			this.m_attribMethodClause.Value = string.Empty;
			this.m_inheritanceClause.Value = string.Empty;
			this.m_typeNameClause.Value = string.Empty;
			this.m_superTypeNameClause.Value = string.Empty;
		}

		/// <summary>
		/// Resets only the inherited create statement, the name and the body text; the fixed body
		/// comments stay as they are.
		/// </summary>
		void InitGenerateBodyStatement()
		{
			this.InitPLSQLObjectCreateStatement();
			this.m_typeNameClause.Value = string.Empty;
			this.m_typeBodyTextClause.Value = string.Empty;
		}

		/// <summary>
		/// Clears the slots of the attribute/method ALTER template. Both alter builders call it
		/// after their loop, just before refilling the name.
		/// </summary>
		void InitAlterAttrMethDefinition()
		{
			this.m_typeNameClause.Value = string.Empty;
			this.m_alterAttributeMethodClause.Value = string.Empty;
			this.m_alterTypeDependentClause.Value = string.Empty;
		}
		
		/// <summary>
		/// Clears the slots of the inheritance ALTER template before GetAlteredInheritStatement
		/// decides whether anything changed.
		/// </summary>
		void InitAlterTypeInheritDefinition()
		{
			this.m_typeNameClause.Value = string.Empty;
			this.m_inheritanceClause.Value = string.Empty;
			this.m_alterTypeDependentClause.Value = string.Empty;
		}
		
		/// <summary>
		/// Resets the inherited per-method definition parts; GenerateBodyStatement calls it once
		/// for each method.
		/// </summary>
		void InitPartialMethodDefinition()
		{
			this.InitMethodDefinition();
		}

		#region PUBLIC FUNCTIONS

        /// <summary>
        /// This method builds the create sql for a user defined type
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="pReplaceFlag">This flag indicates whether or not the object should be replaced</param>
        /// <param name="pThrowException">This flag indicates whether or not to throw on invalid
        /// input parameters</param>
        /// <returns></returns>
        internal string GetCreateSQL(ObjectType obj, bool pReplaceFlag, bool pThrowException, bool appendSchemaName)
        {
            ObjectType input = obj;

            this.InitCreateTypeStatement();

            if (pReplaceFlag)
            {
                this.m_plsqlObjectReplaceClause.Value = "OR REPLACE";
            }
            else
            {
                this.m_plsqlObjectReplaceClause.Value = string.Empty;
            }

            // Both calls run in create mode, which only joins definitions and leaves the shared
            // template slots alone. For two attributes the result is two spaces, the first
            // definition, CommaTag, then the second.
            string attributeString = GetAttributeDefinition(input, false, pThrowException, appendSchemaName);
            string methodString = GetMethodDefinition(input, false, pThrowException, appendSchemaName);

            StringBuilder stmtStringTempsBuilder = new StringBuilder();
            bool atLeastOneAttributeMethod = false;

            // The member list is assembled as: open parenthesis, line break, sample comments, then
            // the attributes. If methods also exist they follow a comma and line break, and the
            // list closes with a line break and parenthesis. With methods only, the methods follow
            // the comments directly.
            if (attributeString != null && attributeString.Length != 0)
            {
                stmtStringTempsBuilder.Append("(").Append("\n").Append(TypeSpecComments.ToString());
                stmtStringTempsBuilder.Append(attributeString);
                atLeastOneAttributeMethod = true;
            }
            if (methodString != null && methodString.Length != 0)
            {
                if (atLeastOneAttributeMethod)
                {
                    stmtStringTempsBuilder.Append(",").Append("\n").Append(methodString);
                }
                else
                {
                    stmtStringTempsBuilder.Append("(").Append("\n").Append(TypeSpecComments.ToString());
                    stmtStringTempsBuilder.Append(methodString);
                }
                atLeastOneAttributeMethod = true;
            }
            if (atLeastOneAttributeMethod)
            {
                stmtStringTempsBuilder.Append("\n").Append(")");
            }
            // The builder is empty exactly when there were neither attributes nor methods. This
            // test therefore chooses between the full spec and the incomplete TYPE-name-only form
            // below.
            attributeString = stmtStringTempsBuilder.ToString();
            if (attributeString != null && attributeString.Length != 0)
            {
                this.m_typeNameClause.Value = Utils.GetQualifiedName(input.m_conn, input.InternalOwnerSchemaName,
                    input.InternalName, pThrowException, appendSchemaName);
                this.m_oidClause.Value = OIDCLAUSE;

                // Only AuthID.CurrentUser emits an AUTHID clause; every other value leaves the
                // slot empty.
                switch (input.AuthenticationID)
                {
                    case AuthID.CurrentUser:
                        this.m_invokerClause.Value = "AUTHID CURRENT_USER";
                        break;
                    default:
                        this.m_invokerClause.Value = string.Empty;
                        break;
                }
                // UNDER and the FINAL/INSTANTIABLE words are produced only for databases newer
                // than Ora8i; older ones always get AS OBJECT and an empty inheritance clause.
                if (input.m_conn.DBVersion > DatabaseVersion.Ora8i)
                {
                    //supertype or under clause not supported by other databases
                    if (input.SuperTypeName != null && input.SuperTypeName.Length != 0)
                    {

                        // The supertype schema and name go through Utils.AddQuotes before
                        // qualifying, while the type's own name uses its internal schema and name
                        // directly.
                        m_superTypeNameClause.Value = Utils.GetQualifiedName(input.m_conn,
                            Utils.AddQuotes(input.SuperTypeSchema), Utils.AddQuotes(input.SuperTypeName), pThrowException,
                            appendSchemaName);
                        // The subtype slot takes the UNDER array instead of a plain value, so the
                        // rendered spec reads UNDER and the supertype in place of AS OBJECT.
                        this.m_subTypeClause.ValuseAsArray = this.m_subTypeClauseStmt;
                    }
                    else
                    {
                        this.m_subTypeClause.Value = OBJECTCLAUSE;
                    }

                }
                else
                {
                    this.m_subTypeClause.Value = OBJECTCLAUSE;
                }

                this.m_sqljClause.Value = SQLJCLAUSE;
                this.m_attribMethodClause.Value = attributeString;

                string inheritanceClause = string.Empty;
                if (input.m_conn.DBVersion > DatabaseVersion.Ora8i)
                {
                    // On newer databases both words are always emitted; e.g. IsFinal false with
                    // IsInstantiable true gives NOT FINAL INSTANTIABLE.
                    if (input.IsFinal)
                    {
                        inheritanceClause += "FINAL";
                    }
                    else
                    {
                        inheritanceClause += "NOT FINAL";
                    }
                    if (input.IsInstantiable)
                    {
                        inheritanceClause += " INSTANTIABLE";
                    }
                    else
                    {
                        inheritanceClause += " NOT INSTANTIABLE";
                    }
                }
                this.m_inheritanceClause.Value = inheritanceClause;
                // The create-spec array becomes the spec-and-body part of the inherited create
                // statement, which also carries the replace clause set above.
                this.m_plsqlObjectSpecAndBodyClause.ValuseAsArray = this.m_createTypeSpecStmt;
            }
            else
            {
                this.m_typeNameClause.Value = Utils.GetQualifiedName(input.m_conn,
                    input.InternalOwnerSchemaName, input.InternalName, pThrowException, appendSchemaName);
                this.m_plsqlObjectSpecAndBodyClause.ValuseAsArray = this.m_incompleteTypeStmt;
            }
            // Both branches render the same inherited statement; they differ only in what sits in
            // its spec-and-body slot.
            return StringTemps.GetStringStmtFromArray(this.m_plsqlObjectCreateStatement);
        }

		/// <summary>
		/// This functions builds the alter statements for UDT Type object
		/// </summary>
		/// <param name="obj"></param>
		/// <returns>arraylist of alter statement strings</returns>
        internal override ArrayList GetAlterSQLs(OmoObject obj, bool pThrowException, bool appendSchemaName)
		{
			ObjectType objType = (ObjectType)obj;
			
			string alteredAttributestmt = string.Empty;
			string tempString = string.Empty;
			string alteredInheritStmt = string.Empty;
			ArrayList alterStmtCollection = new ArrayList();

			// Only objects already in the database get ALTER statements; any other state returns
			// an empty list. Statements come in the order attributes, methods, inheritance, and
			// empty ones are left out.
			if (objType.m_state == ObjectState.InDatabase)
			{
				// Each alter-mode call renders its own complete ALTER TYPE string before the next
				// call resets the shared slots, so the results can be collected one after another.
				alteredAttributestmt = GetAttributeDefinition(objType, true, pThrowException, appendSchemaName);
				tempString = GetMethodDefinition(objType, true, pThrowException, appendSchemaName);
				if (alteredAttributestmt != null && alteredAttributestmt.Length != 0)
				{
					alterStmtCollection.Add(alteredAttributestmt);
				}
				if (tempString != null && tempString.Length != 0)
				{
					alterStmtCollection.Add(tempString);
				}

				//Now set inheritance attributes
				alteredInheritStmt = GetAlteredInheritStatement(objType, pThrowException, appendSchemaName);
				if (alteredInheritStmt.Length != 0)
				{
					alterStmtCollection.Add(alteredInheritStmt);
				}
			}
			return alterStmtCollection;
		}

		internal string GetAlteredInheritStatement(ObjectType obj, bool pThrowException, bool appendSchemaName)
		{
			InitAlterTypeInheritDefinition();

			string inheritanceClause = string.Empty;
			// Only a Modified object is compared, and only flags whose current value differs from
			// the database value are emitted. For example, a type that stays FINAL but becomes
			// non-instantiable yields just the NOT INSTANTIABLE part.
			if (obj.m_internalState == InternalObjectState.Modified)
			{
				if (obj.m_currAttributes.m_isFinal != obj.m_dbAttributes.m_isFinal)
				{
					if (obj.IsFinal)
					{
						inheritanceClause += "FINAL";
					}
					else
					{
						inheritanceClause += "NOT FINAL";
					}
				}
				if (obj.m_currAttributes.m_isInstantiable != obj.m_dbAttributes.m_isInstantiable)
				{
					if (obj.IsInstantiable)
					{
						inheritanceClause += " INSTANTIABLE";
					}
					else
					{
						inheritanceClause += " NOT INSTANTIABLE";
					}
				}
			}
			// With no change there is no statement: the empty string is returned and GetAlterSQLs
			// skips it.
			if (inheritanceClause.Length != 0)
			{
				this.m_inheritanceClause.Value = inheritanceClause;
				this.m_alterTypeDependentClause.Value = DEPENDENTCLAUSE;
				this.m_typeNameClause.Value = Utils.GetQualifiedName(obj.m_conn, obj.InternalOwnerSchemaName, obj.InternalName, pThrowException, appendSchemaName);
				return StringTemps.GetStringStmtFromArray(this.m_alterTypeInheritStmt);
			}
			return string.Empty;
		}

        /// <summary>
        /// This methods builds method strings for both create & alter stataments
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="pIsAlterDef"></param>
        /// <param name="pThrowException"></param>
        /// <param name="appendSchemaName">If true funtion will set the qulified name for all OmoObjects </param>
        /// <returns></returns>
        internal string GetMethodDefinition(ObjectType obj, bool pIsAlterDef, bool pThrowException, bool appendSchemaName)
        {
            string tmpAddMethodStr = string.Empty;
            string tmpDropMethodStr = string.Empty;
            string retValue = string.Empty;
            string methodDefinition = string.Empty;
            string modifiedMethodDefinition = string.Empty;
            bool processAddMethod = true;
            bool processDropMethod = true;
            // This flag is deciding whether or not to append a comma in the method list.
            bool firstMethod = true;

            // A null or empty Methods collection gives an empty result in both modes, before any
            // slot is touched.
            if (obj.Methods == null || obj.Methods.Count == 0)
            {
                return string.Empty;
            }

            StringBuilder tempStrBuilder = new StringBuilder();

            foreach (ObjectMethod method in obj.Methods)
            {
                // The definition text is built for every method, although alter mode uses it only
                // for new and dropped ones.
                methodDefinition = method.GetDefinition(pThrowException, appendSchemaName);
                if (pIsAlterDef == false)
                {
                    if (firstMethod == false)
                    {
                        // Create mode indents the first definition by two spaces and puts CommaTag
                        // before each later one, e.g. two spaces and m1, then CommaTag and m2.
                        tempStrBuilder.Append(SqlListBase.CommaTag).Append(methodDefinition);
                    }
                    else
                    {
                        tempStrBuilder.Append("  ").Append(methodDefinition);
                        firstMethod = false;
                    }
                    retValue = tempStrBuilder.ToString();
                }
                else
                {
                    // The checks are exclusive and New comes first, so a new method that also has
                    // MarkForDrop set still goes to the ADD list. Methods in any other state,
                    // including Modified, produce nothing here.
                    if (method.m_internalState == InternalObjectState.New)
                    {
                        if (processAddMethod)
                        {
                            // The first new method opens with two spaces and ADD, and each later
                            // one adds CommaTag and ADD. Two new methods therefore read ADD m1,
                            // CommaTag, ADD m2.
                            tmpAddMethodStr = "  ADD";
                            processAddMethod = false;
                        }
                        else
                        {
                            tmpAddMethodStr += (SqlListBase.CommaTag + "ADD");
                        }
                        tmpAddMethodStr += (" " + methodDefinition);
                    }
                    else if (method.m_internalState == InternalObjectState.Dropped || method.MarkForDrop)
                    {
                        // Drops follow the same pattern with DROP and carry the full method
                        // definition, not just the name.
                        if (processDropMethod)
                        {
                            tmpDropMethodStr = "  DROP";
                            processDropMethod = false;
                        }
                        else
                        {
                            tmpDropMethodStr += (SqlListBase.CommaTag + "DROP");
                        }
                        tmpDropMethodStr += (" " + methodDefinition);
                    }
                }
            }
            // In alter mode the add part comes first, and the drop part follows after a comma and
            // line break. When neither exists, no statement is rendered and the empty string is
            // returned, although the name slot is still filled.
            if (pIsAlterDef)
            {
                this.InitAlterAttrMethDefinition();
                retValue = string.Empty;
                tempStrBuilder.Length = 0;
                firstMethod = true;
                if (processAddMethod == false)
                {
                    modifiedMethodDefinition = firstMethod ? (modifiedMethodDefinition + tmpAddMethodStr) : (modifiedMethodDefinition + ",\n" + tmpAddMethodStr);
                    firstMethod = false;
                }
                if (processDropMethod == false)
                {
                    modifiedMethodDefinition = firstMethod ? (modifiedMethodDefinition + tmpDropMethodStr) : (modifiedMethodDefinition + ",\n" + tmpDropMethodStr);
                    firstMethod = false;
                }
                this.m_typeNameClause.Value = Utils.GetQualifiedName(obj.m_conn, obj.InternalOwnerSchemaName,
                    obj.InternalName, pThrowException, appendSchemaName);
                if (modifiedMethodDefinition.Length != 0)
                {
                    this.m_alterTypeDependentClause.Value = DEPENDENTCLAUSE;
                    this.m_alterAttributeMethodClause.Value = modifiedMethodDefinition;

                    retValue = StringTemps.GetStringStmtFromArray(m_alterTypeAttributeMethodStmt);
                }
            }
            return retValue;
        }

        /// <summary>
        /// Builds and formats the attribute definition for a user defined type
        /// </summary>
        /// <param name="obj">An object</param>
        /// <param name="pIsAlterDef">Indicates if definition is an alter definition</param>
        /// <param name="pThrowException"></param>
        /// <returns>Attribute definition in a string</returns>
        internal string GetAttributeDefinition(ObjectType obj, bool pIsAlterDef, bool pThrowException, bool appendSchemaName)
        {
            string tmpAddAttributeStr = string.Empty;
			string tmpDropAttributeStr = string.Empty;
			string tmpModifiedAttributeStr = string.Empty;
			string retValue = string.Empty;

			string attribDefinition = string.Empty;

            //Private variables to check if there are any actions
			bool processAddAttrib = true;
			bool processDropAttrib = true;
			bool processModifiedAttrib = true;
            // This flag is deciding whether or not to append a comma in the attribute list.
			bool firstAttribute = true;

			StringBuilder tempStrBuilder = new StringBuilder();

			foreach(ObjectAttribute attrib in obj.Attributes)
			{
				// Create mode works like GetMethodDefinition: a two-space indent on the first
				// definition and CommaTag before each later one.
				attribDefinition = attrib.GetAttributeDefinitionStmt(pThrowException, appendSchemaName);
				if(pIsAlterDef == false)
				{
                    //Append the attribute string to the attribute list
                    if (firstAttribute == false)
                    {
                        tempStrBuilder.Append(SqlListBase.CommaTag).Append(attribDefinition);
                    }
                    else
                    {
                        tempStrBuilder.Append("  ").Append(attribDefinition);
                        firstAttribute = false;
                    }
                    // get the resulting attribute string
                    retValue = tempStrBuilder.ToString();
				}
				else
				{
					// Alter mode sorts attributes into three groups by state. New takes precedence
					// over a drop mark, and attributes in any other state are skipped.
					if(attrib.m_internalState == InternalObjectState.New)
					{
						//edit the string to include attributes
						if(processAddAttrib)
						{
                            // Each group opens with its keyword and SqlListBase.OpenTag, and later
                            // members are joined with CommaTag; the closing parenthesis is added
                            // after the loop.
                            tmpAddAttributeStr = ADDATTRIBUTE + SqlListBase.OpenTag + attribDefinition;
							processAddAttrib = false;
						}
						else
						{
							tmpAddAttributeStr+= SqlListBase.CommaTag + attribDefinition;
						}
					}
					else if(attrib.m_internalState == InternalObjectState.Dropped || attrib.MarkForDrop)
					{
						//edit the string to form the string
						if(processDropAttrib)
						{
                            // Dropped attributes are listed by InternalName only, while added and
                            // modified ones use their full definition.
                            tmpDropAttributeStr = DROPATTRIBUTE + SqlListBase.OpenTag + attrib.InternalName;
							processDropAttrib = false;
						}
						else
						{
							tmpDropAttributeStr+= SqlListBase.CommaTag + attrib.InternalName;
						}
					}
					else if(attrib.m_internalState == InternalObjectState.Modified)
					{
                        if (processModifiedAttrib)
                        {
                            tmpModifiedAttributeStr = MODIFYATTRIBUTE + SqlListBase.OpenTag + attribDefinition;
                            processModifiedAttrib = false;
                        }
                        else
                        {
                            tmpModifiedAttributeStr += SqlListBase.CommaTag + attribDefinition;
                        }

					}
				}
			}
            
			// Groups are joined in the order MODIFY, ADD, DROP, with a comma and line break
			// between them, and each group is closed with a parenthesis. For one modified
			// attribute a and one new attribute b, the clause reads MODIFY ATTRIBUTE, OpenTag, a's
			// definition, parenthesis, comma and line break, ADD ATTRIBUTE, OpenTag, b's
			// definition, parenthesis.
			if(pIsAlterDef)
			{
				this.InitAlterAttrMethDefinition();
				retValue = string.Empty;
				tempStrBuilder.Length = 0;
				firstAttribute = true;
				if(processModifiedAttrib == false) //process the Modify Attribute
				{
					tmpModifiedAttributeStr += ")";
					firstAttribute = false;
				}
				if(processAddAttrib == false) //process the Add Attribute
				{
					tmpAddAttributeStr += ")";
					tmpModifiedAttributeStr = firstAttribute ? tmpModifiedAttributeStr + tmpAddAttributeStr : tmpModifiedAttributeStr + ",\n" + tmpAddAttributeStr;
					firstAttribute = false;
				}
				if(processDropAttrib == false) //process the Drop Attribute
				{
					tmpDropAttributeStr += ")";
					tmpModifiedAttributeStr = firstAttribute ? tmpModifiedAttributeStr + tmpDropAttributeStr: tmpModifiedAttributeStr + ",\n" + tmpDropAttributeStr;
					firstAttribute = false;
				}

                this.m_typeNameClause.Value = Utils.GetQualifiedName(obj.m_conn, obj.InternalOwnerSchemaName,
                    obj.InternalName, pThrowException, appendSchemaName);
                // With no group at all the empty string comes back. Otherwise the ALTER TYPE
                // template is rendered with the name, a line break and the joined clause.
                if (tmpModifiedAttributeStr.Length != 0)
                {
                    this.m_alterAttributeMethodClause.Value = tmpModifiedAttributeStr;
                    this.m_alterTypeDependentClause.Value = DEPENDENTCLAUSE;
                    retValue = StringTemps.GetStringStmtFromArray(m_alterTypeAttributeMethodStmt);
                }
			}
			return retValue;
		}

		/// <summary>
		/// This method generates a create Specification statement for Oracle User-Defined type
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="pReplaceFlag">Flag to indicate whether or not to replace</param>
		/// <param name="throwException"></param>
		/// <returns></returns>
        internal string GetSpecificationStatement(ObjectType obj, bool pReplaceFlag, bool throwException)
		{
			// The whole spec comes from the object's SourceText unchanged; no attribute, method or
			// inheritance slot is used.
			this.InitPLSQLObjectCreateStatement();
			// Name and SourceText are validated only when throwException is set.
			if(throwException)
			{
				Utils.CheckStringParam("Name", obj.m_name);
				Utils.CheckStringParam("SpecificationText", obj.SourceText);
			}
			if(pReplaceFlag)
			{
                m_plsqlObjectReplaceClause.Value = "OR REPLACE";
			}
			else
			{
				m_plsqlObjectReplaceClause.Value = string.Empty;
			}
			m_plsqlObjectSpecAndBodyClause.Value = obj.SourceText;
			return StringTemps.GetStringStmtFromArray(m_plsqlObjectCreateStatement);
		}

		/// <summary>
		/// This Method generates the create statement for the type body
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="pReplaceFlag">This flag indicates whether or not the object should be replaced</param>
		/// <param name="pThrowException">This flag indicates whether or not to throw on invalid
		/// input parameters</param>
		/// <returns></returns>
        internal string GetBodyStatement(ObjectTypeBody obj, bool pReplaceFlag, bool pThrowException)
		{
			this.InitPLSQLObjectCreateStatement();
			if(pThrowException)
			{
				Utils.CheckStringParam("Name", obj.m_name);
			}
			// User-written body text is used as it stands. If there is none and exceptions are
			// requested, the empty text is checked by Utils.CheckStringParam under the name
			// BodyText, and an empty string is returned if that check returns.
			if(obj.SourceText != null && obj.SourceText.Length != 0)
			{
				if(pReplaceFlag)
				{
                    m_plsqlObjectReplaceClause.Value = "OR REPLACE";
				}
				else
				{
					m_plsqlObjectReplaceClause.Value = string.Empty;
				}
				m_plsqlObjectSpecAndBodyClause.Value = obj.SourceText;
				return StringTemps.GetStringStmtFromArray(m_plsqlObjectCreateStatement);
			}
			else if(pThrowException)
			{
				Utils.CheckStringParam("BodyText", obj.SourceText);
				return string.Empty;
			}
			else
			{
				return string.Empty;
			}
		}

        /// <summary>
        /// Generates the type body statement.
        /// </summary>
        /// <param name="obj">Object instance.</param>
        /// <param name="pReplaceFlag">Flag that indicates whether to
        /// append 'replace' to 'create type'.</param>
        /// <param name="pThrowException">Flag that indicates whether
        /// an exception should be thrown if no method body can be generated.</param>
        /// <param name="appendSchemaName">Flag that indicates whether
        /// the qualified name should be generated based on database.
        /// If set to true qualified name will be generated based
        /// on database; otherwise user name will be considered as
        /// schema name.</param>
        /// <returns>String that represents the type body statement.</returns>
		internal string GenerateBodyStatement(ObjectType obj, bool pReplaceFlag, bool pThrowException
            , bool appendSchemaName)
		{
			string tmpBodyTextStr = string.Empty;
			StringBuilder tempStrBuilder = new StringBuilder();
			InitGenerateBodyStatement();
			bool firstTime = true;
			// Builds one stub for each method the type declares itself; inherited methods are
			// skipped, and stubs are separated by a line break.
			foreach(ObjectMethod method in obj.Methods)
			{
                //it is necessary to reinitialize the method definition every time a partial method definition is accessed.
				InitPartialMethodDefinition();
				if(method.IsInherited == false)
				{
					//only methods that are not inherited from super type should be defined in the object body statement.
					if (firstTime == false)
						tempStrBuilder.Append("\n");
					else
						firstTime = false;

                    // The method's own definition becomes the signature part of the inherited
                    // partial method template, and the return slot set below supplies a
                    // placeholder body.
                    methodSpecificationStmt.Value = method.GetDefinition(pThrowException, appendSchemaName);
					
					// Constructor functions get the bare RETURN stub, other functions RETURN NULL,
					// and procedures the NULL statement; any other MethodType throws
					// OMO_INTERNAL_ERR. For example, a member procedure p yields p's definition
					// with the NULL stub.
					if (method.MethodType == MethodType.Function)
					{
						if (method.Type == ObjectMethodType.Constructor)
						{

							m_returnClauseStmt.Value = CONSTRUCTORRETURNNULL;
						}
						else
						{
							m_returnClauseStmt.Value = "RETURN NULL;";
						}
					}
					else if(method.MethodType == MethodType.Procedure)
					{
						m_returnClauseStmt.Value = "NULL;";
					}
					else
					{
						throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
					}
					tempStrBuilder.Append(StringTemps.GetStringStmtFromArray(this.partialMethodDefinitionStmt));
				}
			}
			tmpBodyTextStr = tempStrBuilder.ToString();

			tempStrBuilder.Length = 0;
			if(pReplaceFlag)
			{
                m_plsqlObjectReplaceClause.Value = "OR REPLACE";
			}
			else
			{
				m_plsqlObjectReplaceClause.Value = string.Empty;
			}
            //Fully qualify name
			m_typeNameClause.Value = Utils.GetQualifiedName(obj.m_conn, obj.InternalOwnerSchemaName,
                                        obj.InternalName, pThrowException, appendSchemaName);
			// When every method is inherited or there are none, no body is built.
			// InvalidOperationException is thrown if exceptions are requested; otherwise the empty
			// string is returned.
			if(tmpBodyTextStr.Length != 0)
			{
                m_typeBodyTextClause.Value = tmpBodyTextStr;
				// The generated stubs go between the fixed comments and END inside the TYPE BODY
				// name IS template, which then fills the inherited create statement.
				m_plsqlObjectSpecAndBodyClause.ValuseAsArray = m_typeBodyGeneratedStmt;
				return StringTemps.GetStringStmtFromArray(m_plsqlObjectCreateStatement);
			}
			else if(pThrowException)
			{
				throw new InvalidOperationException();
			}
			else
			{
				return string.Empty;
			}
		}
		
		/// <summary>
		/// This method builds and returns the SQLs required for a drop
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
        internal ArrayList GetDropSQLs(OmoObject obj,
            bool pThrowException, bool appendSchemaName, bool dropByForce)
		{
			// Yields a list with at most one statement, since an empty or null drop text from
			// ConstructDropSQL is left out.
			ArrayList stmtColl = new ArrayList();
			// add the type dropping statement.
            string tmpStr = ConstructDropSQL(SchemaObjectType.ObjectType, pThrowException,
                obj, appendSchemaName, dropByForce);
			if(tmpStr != null && tmpStr.Length != 0)
			{
				stmtColl.Add(tmpStr);
			}
			return stmtColl;
		}

        /// <summary>
        /// The body is dropped through the same helper with the ObjectTypeBody kind, and the force
        /// flag is always false.
        /// </summary>
        internal string GetBodyDropSQL(OmoObject obj, bool pThrowException, bool appendSchemaName)
        {
            return ConstructDropSQL(SchemaObjectType.ObjectTypeBody, pThrowException, obj, appendSchemaName, false);
        }
		#endregion
	}
}
