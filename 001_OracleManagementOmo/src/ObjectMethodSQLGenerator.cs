/*
 * Builds Oracle SQL for one method of an object type, either as a method-spec fragment or as an
 * ALTER TYPE statement that adds or drops it. The constructor wires shared StringTemps slots into
 * nested template arrays. GetMethodDefinition first clears those slots, then fills them from an
 * ObjectMethod and renders one template through StringTemps.GetStringStmtFromArray. GetAlterSQL
 * wraps that definition in ALTER TYPE according to the method's internal state, and the create and
 * drop entry points both go through GetAlterSQLs. The templates are instance fields that every
 * call rewrites, so one instance can build only one statement at a time.
 */
using System;
using System.Text;
using System.Collections;
using Oracle.DataAccess.Types;

namespace Oracle.Management.Omo
{
    internal class ObjectMethodSQLGenerator : OmoSQLGenerator
    {
        const string CallSpec = "";

        // for method definition
        StringTemps[] ElementSpecStmt = new StringTemps[3];
        StringTemps   inheritanceClause = new StringTemps();
        StringTemps   methodSpec = new StringTemps();
        StringTemps   pragmaclause = new StringTemps();

        StringTemps[] mapFunctionSpecStmt;
        StringTemps   mapKeyword;
        StringTemps[] orderFunctionSpecStmt;
        StringTemps   orderKeyword;
        StringTemps[] FunctionSpecsStmt;
        StringTemps   staticKeyWord;
        StringTemps   functionKeyWord;
        StringTemps   nameClause;
        StringTemps   parameterSpec;
        /// <summary>
        /// RETURN keyword, return data type and call spec, in that order, nested as the last part
        /// of every function spec.
        /// </summary>
        StringTemps[] returnClauseStmt = new StringTemps[3];
        StringTemps[] procedureSpecsStmt;
        StringTemps   returnKeyword;
        StringTemps   dataTypeClause;
        StringTemps   callSpecStmt;
        StringTemps[] constructorSpecStmt;

        /// for alter Type
        StringTemps[] alterMethodStmt;
        /// <summary>
        /// Slots for the ALTER TYPE statement: the qualified type name, then ADD or DROP, then the
        /// method definition text.
        /// </summary>
        StringTemps   alterMethodTypeClause;
        StringTemps   alterMethodMethodDef;
        StringTemps   typeNameClause;


        /// <summary>
        /// Several slots (staticKeyWord, nameClause, parameterSpec, dataTypeClause, callSpecStmt)
        /// are the same objects in more than one array. Setting a slot's Value once therefore
        /// changes every template that contains it.
        /// </summary>
        internal ObjectMethodSQLGenerator()
            : base()
        {

            ElementSpecStmt[0] = inheritanceClause;
            ElementSpecStmt[1] = methodSpec;
            ElementSpecStmt[2] = pragmaclause;

            returnKeyword = m_keywordTokens.RETURN;
            dataTypeClause = new StringTemps();
            callSpecStmt = new StringTemps();
            returnClauseStmt[0] = returnKeyword;
            returnClauseStmt[1] = dataTypeClause;
            returnClauseStmt[2] = callSpecStmt;

            staticKeyWord = new StringTemps();
            functionKeyWord = m_keywordTokens.FUNCTION;
            nameClause = new StringTemps();
            parameterSpec = new StringTemps();
            // The parameter list is placed without a leading space, so it follows the method name
            // directly.
            parameterSpec.AddSpaceBefore = false;
            FunctionSpecsStmt = new StringTemps[5];
            FunctionSpecsStmt[0] = staticKeyWord;
            FunctionSpecsStmt[1] = functionKeyWord;
            FunctionSpecsStmt[2] = nameClause;
            FunctionSpecsStmt[3] = parameterSpec;
            // The whole return clause is nested as a single element, so a function renders as
            // STATIC or MEMBER, FUNCTION, name, parameters, RETURN type.
            FunctionSpecsStmt[4] = new StringTemps(returnClauseStmt);

            mapFunctionSpecStmt = new StringTemps[2];
            mapKeyword = m_keywordTokens.MAP;
            mapFunctionSpecStmt[0] = mapKeyword;
            // Map and order specs put their keyword in front of the same function template, for
            // example MAP, then MEMBER FUNCTION name, then RETURN type.
            mapFunctionSpecStmt[1] = new StringTemps(FunctionSpecsStmt);

            orderFunctionSpecStmt = new StringTemps[2];
            orderKeyword = m_keywordTokens.ORDER;
            orderFunctionSpecStmt[0] = orderKeyword;
            orderFunctionSpecStmt[1] = new StringTemps(FunctionSpecsStmt);

            procedureSpecsStmt = new StringTemps[5];
            procedureSpecsStmt[0] = staticKeyWord;
            procedureSpecsStmt[1] = m_keywordTokens.PROCEDURE;
            procedureSpecsStmt[2] = nameClause;
            procedureSpecsStmt[3] = parameterSpec;
            procedureSpecsStmt[4] = callSpecStmt;

            constructorSpecStmt = new StringTemps[4];
            // The constructor template fixes its leading and trailing words; only the type name
            // (dataTypeClause) and the parameter list vary.
            constructorSpecStmt[0] = new StringTemps("FINAL INSTANTIABLE CONSTRUCTOR FUNCTION");
            constructorSpecStmt[1] = dataTypeClause;
            constructorSpecStmt[2] = parameterSpec;
            constructorSpecStmt[3] = new StringTemps("RETURN SELF AS RESULT");

            alterMethodStmt = new StringTemps[4];
            alterMethodTypeClause = new StringTemps();
            alterMethodMethodDef = new StringTemps();
            typeNameClause = new StringTemps();

            // Always renders as ALTER TYPE, then the type name, then ADD or DROP, then the method
            // definition.
            alterMethodStmt[0] = new StringTemps("ALTER TYPE");
            alterMethodStmt[1] = typeNameClause;
            alterMethodStmt[2] = alterMethodTypeClause;
            alterMethodStmt[3] = alterMethodMethodDef;
        }

        /// <summary>
        /// Clears every variable slot so that values left by an earlier method, such as STATIC or a
        /// return type, do not appear in the next definition. Keyword slots are left alone because
        /// their text never changes.
        /// </summary>
        private void InitMethodDefinition()
        {

            inheritanceClause.Value = string.Empty;
            methodSpec.Value = string.Empty;
            pragmaclause.Value = string.Empty;

            dataTypeClause.Value = string.Empty;
            callSpecStmt.Value = string.Empty;

            staticKeyWord.Value = string.Empty;
            nameClause.Value = string.Empty;
            parameterSpec.Value = string.Empty;
        }

        private void InitMethodAlterDefinition()
        {
            alterMethodTypeClause.Value = string.Empty;
            alterMethodMethodDef.Value = string.Empty;
            typeNameClause.Value = string.Empty;
        }


        /// <summary>
        /// Return the method defintion in the canonical form
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="pThrowException"></param>
        /// <param name="appendSchemaName"></param>
        /// <returns></returns>
        internal string GetMethodDefinition(OmoObject obj, bool pThrowException, bool appendSchemaName)
        {
            // Runs first because the shared slots still hold the previous call's values.
            InitMethodDefinition();

            StringTemps[] pMethodSpecStmt = new StringTemps[1];
            string parameterDef;
            string overriding = string.Empty;
            int i = 0;
            bool b = false;
            bool bFirst = true;
            
            ObjectMethod obje = (ObjectMethod)obj;

            // These clauses are written only for versions newer than Ora8i. With IsOverRiden and
            // IsInstantiable set, the result is "OVERRIDING INSTANTIABLE"; bFirst puts a space
            // only between words.
            if (obj.m_conn.DBVersion > DatabaseVersion.Ora8i)
            {
                if (obje.IsOverRiden == true)
                {
                    overriding += (bFirst ? string.Empty : " ") + "OVERRIDING";
                    bFirst = false;
                }
                if (obje.IsFinal == true)
                {
                    overriding += (bFirst ? string.Empty : " ") + "FINAL";
                    bFirst = false;
                }
                if (obje.IsInstantiable == true)
                {
                    overriding += (bFirst ? string.Empty : " ") + "INSTANTIABLE";
                    bFirst = false;
                }
            }

            inheritanceClause.Value = overriding;

            // Picks the template and sets b when the template has a RETURN clause. Public methods
            // must be functions or procedures, or an internal error is thrown; map and order
            // methods are always MEMBER.
            switch (obje.Type)
            {
                case ObjectMethodType.Public:
                    {
                        if (obje.MethodType == MethodType.Function)
                        {
                            pMethodSpecStmt = FunctionSpecsStmt;
                            b = true;

                        }
                        else if (obje.MethodType == MethodType.Procedure)
                        {
                            pMethodSpecStmt = procedureSpecsStmt;
                        }
                        else
                            throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);

                        // For a public method, STATIC is used when IsStatic is set; otherwise the
                        // method is MEMBER.
                        if (obje.IsStatic == true)
                            staticKeyWord.Value = "STATIC";
                        else
                            staticKeyWord.Value = "MEMBER";

                        break;
                    }
                case ObjectMethodType.Order:
                    {
                        pMethodSpecStmt = orderFunctionSpecStmt;
                        b = true;
                        staticKeyWord.Value = "MEMBER";
                        break;
                    }
                case ObjectMethodType.Map:
                    {
                        pMethodSpecStmt = mapFunctionSpecStmt;
                        b = true;
                        staticKeyWord.Value = "MEMBER";
                        break;
                    }
                // Constructors leave b false, so the return-type step below is skipped, and
                // dataTypeClause is filled later with the type name instead.
                case ObjectMethodType.Constructor:
                    {
                        pMethodSpecStmt = constructorSpecStmt;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            //Return Value
            if (b == true)
            {
                // Fills the return type of function, map and order methods through the parameter's
                // own definition builder.
                callSpecStmt.Value = string.Empty;
                if (obje.ReturnValue.DataType != null)
                {
                    dataTypeClause.Value = obje.ReturnValue.GetParameterDefinition(obje.m_conn.GetTypeUtilsInst(), pThrowException, obje.m_conn.DBVersion, obje.m_conn, appendSchemaName);
                }
                else
                {
                    // With no return data type, strict mode throws; otherwise the RETURN clause is
                    // left without a type.
                    if (pThrowException == true)
                        throw new NullReferenceException();
                    dataTypeClause.Value = string.Empty;
                }
            }

            // Parameters
            i = 0;
            if (obje.Parameters != null)
            {
                StringBuilder pParamSpecStr = new StringBuilder();

                foreach (Parameter parameter in obje.Parameters)
                {
                    // Any parameter named SELF, compared without regard to case, is left out, so
                    // it never appears in the rendered list.
                    if (string.Compare(parameter.Name, "SELF", true) != 0)
                    {
                        // The open tag goes before the first listed parameter and a comma tag
                        // before each later one.
                        if (i == 0)
                            pParamSpecStr.Append(SqlListBase.OpenTag);
                        else
                            pParamSpecStr.Append(SqlListBase.CommaTag);

                        pParamSpecStr.Append(parameter.GetParameterDefinition(obj.m_conn.GetTypeUtilsInst(), pThrowException, obj.m_conn.DBVersion, obje.m_conn, appendSchemaName));
                        // A default value that is not blank is written as ":=" followed by the
                        // value and a trailing space.
                        if (parameter.DefaultValue != null && parameter.DefaultValue.Trim().Length != 0)
                            pParamSpecStr.Append(":=").Append(parameter.DefaultValue).Append(" ");
                        ++i;
                    }
                }

                // The list is closed only if something was opened. When every parameter is SELF,
                // the builder stays empty and no parentheses appear.
                if (i > 0)
                    pParamSpecStr.Append(")");

                parameterDef = pParamSpecStr.ToString();
                pParamSpecStr.Length = 0;
            }
            else
            {
                parameterDef = string.Empty;
            }

            parameterSpec.Value = parameterDef;

            // Element Spec - conditioned off type
            if (obje.Type != ObjectMethodType.Constructor)
            {
                // nameClause is shared, so setting it here also names the function, procedure, map
                // or order template that methodSpec now points to.
                callSpecStmt.Value = string.Empty;
                nameClause.Value = obje.InternalName;
                methodSpec.ValuseAsArray = pMethodSpecStmt;

                pragmaclause.Value = string.Empty;

                return StringTemps.GetStringStmtFromArray(ElementSpecStmt);
            }
            else
            {
                // Here dataTypeClause holds the parent type's name, because the constructor
                // template uses it as the function name.
                dataTypeClause.Value = obje.Parent.InternalName;
                return StringTemps.GetStringStmtFromArray(constructorSpecStmt);
            }
        }

        /// <summary>
        /// Returns corresponding alterType statemnet
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="pThrowException"></param>
        /// <returns></returns>
        private string GetAlterSQL(OmoObject obj, bool pThrowException, bool appendSchemaName)
        {
            InitMethodAlterDefinition();
            // The type name comes from the parent object and is qualified with the owner schema
            // when appendSchemaName asks for it.
            typeNameClause.Value = Utils.GetQualifiedName(obj.m_parent.m_conn, obj.Parent.InternalOwnerSchemaName, obj.Parent.InternalName, pThrowException, appendSchemaName);

            // The state decides the verb. Dropped gives DROP and New gives ADD, and both render
            // the definition in strict mode. Database and unknown states give an empty string.
            switch (obj.m_internalState)
            {
                case (InternalObjectState.Database):
                    return string.Empty;
                
                case ( InternalObjectState.Dropped):
                    alterMethodTypeClause.Value = "DROP";
                    alterMethodMethodDef.Value = GetMethodDefinition(obj, true, appendSchemaName);
                    break;


                case ( InternalObjectState.New):
                    alterMethodTypeClause.Value = "ADD";
                    alterMethodMethodDef.Value = GetMethodDefinition(obj, true, appendSchemaName);
                    break;

                // Modified methods cannot be expressed as one ADD or DROP, so strict mode raises
                // an internal error and otherwise nothing is produced.
                case ( InternalObjectState.Modified):
                    if (pThrowException == true)
                        throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
                    return string.Empty;
                
                default:
                    return string.Empty;
            }
            
            return StringTemps.GetStringStmtFromArray(alterMethodStmt);
        }

        internal override ArrayList GetAlterSQLs(OmoObject obj, bool pThrowException, bool appendSchemaName)
        {
            ArrayList arrayList = new ArrayList();
            string SQLString = GetAlterSQL(obj, pThrowException, appendSchemaName);

            // An empty statement adds nothing, so callers get an empty list rather than an empty
            // string.
            if ((SQLString != null ) && (SQLString.Length > 0))
                arrayList.Add(SQLString);

            return arrayList;
        }

        internal override ArrayList GetDropSQLs(OmoObject obj, bool pThrowException, bool appendSchemaName)
        {
            // The state is forced to Dropped so that GetAlterSQL renders DROP for any current
            // state. The saved state is put back once the statement is built.
            InternalObjectState oldInternalState = obj.m_internalState;
            obj.m_internalState = InternalObjectState.Dropped;

            ArrayList arrayList = GetAlterSQLs(obj, pThrowException, appendSchemaName);

            obj.m_internalState = oldInternalState;

            return arrayList;
        }


        internal override ArrayList GetCreateSQLs(OmoObject obj, bool pThrowException, bool appendSchemaName)
        {
            // Create goes through the same ALTER path: a New method gives ALTER TYPE ... ADD,
            // while a method already in the database gives an empty list.
            return GetAlterSQLs(obj, pThrowException, appendSchemaName);
        }

    }
}
