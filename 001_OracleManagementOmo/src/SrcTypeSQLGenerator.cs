/*
 * Generates Oracle DDL text for stored procedures, functions, packages and package bodies, plus
 * ALTER ... COMPILE statements, by filling reusable StringTemps slots and rendering arrays of them
 * with StringTemps.GetStringStmtFromArray. The constructor wires fixed templates once; the object
 * type, object name and invoker slots sit in more than one template, and the method header slots
 * are nested inside the function and package templates. Each entry point resets the slots it uses,
 * fills them from the object's properties or copies its SourceText, then renders. Because the
 * slots are instance state, one generator holds one statement's values at a time, so calls on it
 * cannot overlap.
 */
using System;
using System.Data;
using System.Text;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Inherits the create-statement skeleton and method body slots (m_plsqlObjectCreateStatement,
    /// partialMethodDefinitionStmt, m_returnClauseStmt and others) from PLSQLCodeGenerator and
    /// plugs its own templates into them.
    /// </summary>
    internal class SrcTypeSQLGenerator : PLSQLCodeGenerator
    {
        //constants
        internal const string ProcedureToConvertInWrapp = "BEGIN :1 := DBMS_DDL.WRAP(:2) ; END;";

        //fields
        StringTemps[] m_compileStatement;
        /// <summary>
        /// The object type and name slots are also the first two slots of the package create
        /// template, so compile generation and package generation share them.
        /// </summary>
        StringTemps m_objTypeClause;
        StringTemps m_objNameClause;
        StringTemps m_debugFlagClause;
        StringTemps m_objectPartClause;
        StringTemps m_compileParamClause;

        /// <summary>
        /// Standalone function or procedure header: the nested method header, then the optional
        /// AUTHID and PIPELINED clauses.
        /// </summary>
        StringTemps[] m_funcProcSpecStatement;
        StringTemps m_funcProcPkgInvokerClause;
        StringTemps m_funcProcPipelineClause;

        /// <summary>
        /// Package spec or body layout built from properties: type, name, invoker clause, IS,
        /// newline, comment block, method list, END, name and semicolon.
        /// </summary>
        StringTemps[] m_pkgSpecAndBodyCreateStmt ;
        StringTemps m_pkgSpecCommentsClause;
        /// <summary>
        /// Example comment blocks are built once in the constructor; the spec block goes into
        /// generated package specs and the body block into generated package bodies.
        /// </summary>
        private string PACKSPECCOMMENTS = string.Empty;

        private string PACKBODYCOMMENTS = string.Empty;

        StringTemps m_pkgMethodSpecificationClause;
        StringTemps m_pkgNameInBlock;

        /// <summary>
        /// Method header slots in order are FUNCTION or PROCEDURE, name, parenthesised parameter
        /// list and return clause; package methods use them directly and standalone units reach
        /// them through m_funcProcSpecStatement.
        /// </summary>
        StringTemps[] m_methodSpecStatement;
        StringTemps m_methodTypeClause;
        StringTemps m_methodNameClause;
        StringTemps m_parameterDefinitionClause;
        StringTemps m_methodReturnTypeClause;

        //constructors
        internal SrcTypeSQLGenerator()
        {
            // The text is written with a <TAB> placeholder and indented afterwards, so every
            // comment line starts with two spaces and the block has a leading and trailing
            // newline.
            StringBuilder sbSpecComments = new StringBuilder(250);
            sbSpecComments.Append("\n");
            sbSpecComments.Append("<TAB>-- Declare types, variables, constants, exceptions, cursors, ").Append("\n");
            sbSpecComments.Append("<TAB>-- and subprograms that can be referenced from outside the package.").Append("\n");
            sbSpecComments.Append("<TAB>-- Example").Append("\n");
            sbSpecComments.Append(
            "<TAB>-- TYPE tableType IS TABLE OF VARCHAR2(40) INDEX BY BINARY_INTEGER;").Append(
            "\n");
            sbSpecComments.Append(
            "<TAB>-- PROCEDURE CalculateSalary(rate IN NUMBER, hoursWorked IN NUMBER, salary OUT NUMBER);").Append(
            "\n");
            sbSpecComments.Append("\n");

            sbSpecComments.Replace("<TAB>", "  ");
            m_subProgramAndMethodCommentHolderTypeOfSubProgram.Value = "subprogram";

            StringBuilder sbBodyComments = new StringBuilder(250);
            sbBodyComments.Append("\n");
            sbBodyComments.Append(
            "<TAB>-- Implement subprograms, initialize variables declared in package specification.").Append(
            "\n");
            sbBodyComments.Append("<TAB>-- Example ").Append("\n");
            sbBodyComments.Append(
            "<TAB>-- PROCEDURE CalculateSalary(rate IN NUMBER, hoursWorked IN NUMBER, salary OUT NUMBER) IS").Append(
            "\n");
            sbBodyComments.Append("<TAB>-- BEGIN").Append("\n");
            sbBodyComments.Append("<TAB>--   salary := rate*hoursWorked;").Append("\n");
            sbBodyComments.Append("<TAB>-- END;").Append("\n");
            sbBodyComments.Append("<TAB>").Append("\n");
            sbBodyComments.Append(
            "<TAB>-- Make private declarations of types and items, that are not accessible outside the package").
            Append("\n");
            sbBodyComments.Append("\n");
            sbBodyComments.Replace("<TAB>", "  ");

            PACKSPECCOMMENTS = sbSpecComments.ToString();
            PACKBODYCOMMENTS = sbBodyComments.ToString();

            // ALTER <type> <name> COMPILE <9i flags> <part> <other flags>; e.g. type PACKAGE, name
            // PKG, part BODY and no flags fill it as ALTER, PACKAGE, PKG, COMPILE, BODY.
            this.m_compileStatement = new StringTemps[7];

            this.m_objTypeClause = new StringTemps();

            this.m_objNameClause = new StringTemps();

            this.m_debugFlagClause = new StringTemps();

            this.m_objectPartClause = new StringTemps();

            this.m_compileParamClause = new StringTemps();

            this.m_compileStatement[0] = this.m_keywordTokens.ALTER;

            this.m_compileStatement[1] = this.m_objTypeClause;

            this.m_compileStatement[2] = this.m_objNameClause;

            this.m_compileStatement[3] = this.m_keywordTokens.COMPILE;

            this.m_compileStatement[4] = this.m_debugFlagClause;

            this.m_compileStatement[5] = this.m_objectPartClause;

            this.m_compileStatement[6] = this.m_compileParamClause;

            // The same slot objects are referenced from m_funcProcSpecStatement, so values written
            // to them show up in both renderings.
            this.m_methodSpecStatement = new StringTemps[4];

            this.m_methodTypeClause = new StringTemps();

            this.m_methodNameClause = new StringTemps();

            this.m_parameterDefinitionClause = new StringTemps();

            this.m_methodReturnTypeClause = new StringTemps();

            this.m_methodSpecStatement[0] = this.m_methodTypeClause;

            this.m_methodSpecStatement[1] = this.m_methodNameClause;

            this.m_methodSpecStatement[2] = this.m_parameterDefinitionClause;

            this.m_methodSpecStatement[3] = this.m_methodReturnTypeClause;


            this.m_funcProcSpecStatement = new StringTemps[3];
            this.m_funcProcPkgInvokerClause = new StringTemps();
            this.m_funcProcPipelineClause = new StringTemps();

            this.m_funcProcSpecStatement[0] = new StringTemps();
            // Slot 0 holds the whole method header as a nested array, so a standalone header is
            // the method header followed by AUTHID and PIPELINED.
            this.m_funcProcSpecStatement[0].ValuseAsArray = this.m_methodSpecStatement;

            this.m_funcProcSpecStatement[1] = this.m_funcProcPkgInvokerClause;
            this.m_funcProcSpecStatement[2] = this.m_funcProcPipelineClause;


            // Slots 0 to 2 reuse the object type, name and invoker slots, so the package template
            // and the compile and function templates read the same values.
            this.m_pkgSpecAndBodyCreateStmt = new StringTemps[10];
            this.m_pkgSpecCommentsClause = new StringTemps();
            this.m_pkgMethodSpecificationClause = new StringTemps();
            this.m_pkgNameInBlock = new StringTemps();

            this.m_pkgSpecAndBodyCreateStmt[0] = this.m_objTypeClause;
            this.m_pkgSpecAndBodyCreateStmt[1] = this.m_objNameClause;
            this.m_pkgSpecAndBodyCreateStmt[2] = this.m_funcProcPkgInvokerClause;
            this.m_pkgSpecAndBodyCreateStmt[3] = this.m_keywordTokens.IS;

            // A literal newline follows IS with no space before it, so the comment block and
            // method list start on a new line.
            this.m_pkgSpecAndBodyCreateStmt[4] = new StringTemps("\n");
            this.m_pkgSpecAndBodyCreateStmt[4].AddSpaceBefore = false;

            this.m_pkgSpecAndBodyCreateStmt[5] = this.m_pkgSpecCommentsClause;
            this.m_pkgSpecAndBodyCreateStmt[5].AddSpaceBefore = false;

            this.m_pkgSpecAndBodyCreateStmt[6] = this.m_pkgMethodSpecificationClause;
            this.m_pkgSpecAndBodyCreateStmt[6].AddSpaceBefore = false;

            // END carries no leading space because the method list ends with a newline, and the
            // semicolon has none either, so the tail reads END PKG; for a package named PKG.
            this.m_pkgSpecAndBodyCreateStmt[7] = this.m_keywordTokens.END;
            this.m_pkgSpecAndBodyCreateStmt[7].AddSpaceBefore = false;

            this.m_pkgSpecAndBodyCreateStmt[8] = this.m_pkgNameInBlock;

            this.m_pkgSpecAndBodyCreateStmt[9] = this.m_keywordTokens.SEMICOLON;
            this.m_pkgSpecAndBodyCreateStmt[9].AddSpaceBefore = false;
        }

        /// <summary>
        /// Clears every slot of the package template and the base create statement, then restates
        /// the no-leading-space layout of slots 4 to 7 and 9, so each package build starts from the
        /// same state whatever earlier calls left.
        /// </summary>
        private void InitPkgAndPkgBodyCreateStmt()
        {
            /* reset strings */
            base.InitPLSQLObjectCreateStatement();
            this.m_objTypeClause.Value = string.Empty;
            this.m_objNameClause.Value = string.Empty;
            this.m_funcProcPkgInvokerClause.Value = string.Empty;

            this.m_pkgSpecAndBodyCreateStmt[4].AddSpaceBefore = false;

            this.m_pkgSpecCommentsClause.Value = string.Empty;
            this.m_pkgSpecAndBodyCreateStmt[5].AddSpaceBefore = false;

            this.m_pkgMethodSpecificationClause.Value = string.Empty;
            this.m_pkgSpecAndBodyCreateStmt[6].AddSpaceBefore = false;

            this.m_pkgSpecAndBodyCreateStmt[7].AddSpaceBefore = false;
            this.m_pkgNameInBlock.Value = string.Empty;

            this.m_pkgSpecAndBodyCreateStmt[9].AddSpaceBefore = false;
        }

        /// <summary>
        /// Runs before each method so values from the previous method or statement do not leak into
        /// the next one.
        /// </summary>
        private void InitMethodSpecAndBody()
        {
            //Method spec clause
            this.m_methodTypeClause.Value = string.Empty;
            this.m_methodNameClause.Value = string.Empty;
            this.m_parameterDefinitionClause.Value = string.Empty;
            this.m_methodReturnTypeClause.Value = string.Empty;
            // Restored because a procedure spec in GetMethodSpecOrBody sets it to false to attach
            // its semicolon to the parameter list; without this reset a later function would lose
            // the space before RETURN.
            this.m_methodReturnTypeClause.AddSpaceBefore = true;


            //Method body clause            
            this.InitMethodDefinition();
        }

        /// <summary>
        /// Adds the standalone-only AUTHID and PIPELINED slots to the method reset.
        /// </summary>
        private void InitFuncProcSpecAndBody()
        {
            this.InitMethodSpecAndBody();

            this.m_funcProcPkgInvokerClause.Value = string.Empty;
            this.m_funcProcPipelineClause.Value = string.Empty;
        }

        /// <summary>
        /// Clears all five variable compile slots; ALTER and COMPILE are fixed keywords.
        /// </summary>
        private void InitCompileStatement()
        {
            this.m_objTypeClause.Value = string.Empty;
            this.m_objNameClause.Value = string.Empty;
            this.m_debugFlagClause.Value = string.Empty;
            this.m_objectPartClause.Value = string.Empty;
            this.m_compileParamClause.Value = string.Empty;
        }

        //functions
        internal virtual string GetCreateSQL(FunctionProcedureBase objToCreate, bool bCheckAttrs, bool replaceFlag, bool useProperties, bool appendSchemaName)
        {
            /* reset strings */
            base.InitPLSQLObjectCreateStatement();

            /*creation */
            if (replaceFlag)
            {
                // Both branches write the slot, so an OR REPLACE from a previous call cannot carry
                // over.
                m_plsqlObjectReplaceClause.Value = "OR REPLACE";
            }
            else
            {
                m_plsqlObjectReplaceClause.Value = string.Empty;
            }
            // Builds the header and a stub body from properties; otherwise the stored SourceText
            // is emitted as the whole spec-and-body part.
            if (useProperties)
            {
                this.InitFuncProcSpecAndBody();
                /* name is not null */
                Utils.CheckStringParam("Name", objToCreate.m_name);
                // CheckStringParam runs regardless of bCheckAttrs, so the name is checked even
                // when other attribute checks are off.
                m_methodNameClause.Value = Utils.GetQualifiedName(
                    objToCreate.m_conn,
                    objToCreate.InternalOwnerSchemaName,
                    objToCreate.InternalName,
                    bCheckAttrs, appendSchemaName);

                // Return-value parameters are left out here; see GetParameterDefinitions.
                this.m_parameterDefinitionClause.Value = SrcTypeSQLGenerator.GetParameterDefinitions(
                    objToCreate.Parameters,
                    objToCreate.m_conn.GetTypeUtilsInst(),
                    bCheckAttrs,
                    objToCreate.m_conn.DBVersion,
                    objToCreate.m_conn,
                    appendSchemaName);

                // Only CurrentUser adds AUTHID CURRENT_USER; every other value leaves the clause
                // empty.
                switch (objToCreate.AuthenticationID)
                {
                    case AuthID.CurrentUser:
                        this.m_funcProcPkgInvokerClause.Value = "AUTHID CURRENT_USER";
                        break;
                    default:
                        this.m_funcProcPkgInvokerClause.Value = string.Empty;
                        break;
                }

                /* Function specific */
                if (objToCreate.ObjectType == SchemaObjectType.Function)
                {
                    Function func = objToCreate as Function;
                    m_methodTypeClause.Value = "FUNCTION";
                    // With no ReturnValue the clause is the bare word RETURN followed by a space.
                    m_methodReturnTypeClause.Value = "RETURN " + (func.ReturnValue != null ?
                        func.ReturnValue.GetParameterDefinition(
                        objToCreate.m_conn.GetTypeUtilsInst(),
                        bCheckAttrs,
                        objToCreate.m_conn.DBVersion,
                        objToCreate.m_conn,
                        appendSchemaName)
                        : string.Empty);

                    // PIPELINED is emitted only from Ora9iR2 up, and the stub body then uses PIPE
                    // ROW(NULL); instead of RETURN NULL;, e.g. PipelineInfo true on Ora9iR1 gives
                    // an ordinary function returning NULL.
                    if (objToCreate.m_conn.DBVersion >= DatabaseVersion.Ora9iR2 && objToCreate.PipelineInfo)
                    {
                        this.m_funcProcPipelineClause.Value = "PIPELINED";
                        this.m_returnClauseStmt.Value = "PIPE ROW(NULL);";
                    }
                    else
                    {
                        this.m_funcProcPipelineClause.Value = string.Empty;
                        this.m_returnClauseStmt.Value = "RETURN NULL;";
                    }
                }
                else if (objToCreate.ObjectType == SchemaObjectType.StoredProcedure)
                {
                    m_methodTypeClause.Value = "PROCEDURE";
                    m_methodReturnTypeClause.Value = string.Empty;
                    this.m_returnClauseStmt.Value = "NULL;";
                }
                else
                {
                    throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
                }

                // Plugs the standalone header and the base partial method definition into the
                // create statement; both are nested arrays, so the slots filled above are read at
                // render time.
                this.methodSpecificationStmt.ValuseAsArray = m_funcProcSpecStatement;
                this.m_plsqlObjectSpecAndBodyClause.ValuseAsArray = partialMethodDefinitionStmt;
            }
            else
            {
                // Here the source text is checked only when bCheckAttrs is set; otherwise an empty
                // SourceText is passed through as is.
                if (bCheckAttrs)
                {
                    Utils.CheckStringParam("BodyText", objToCreate.SourceText);
                }
                this.m_plsqlObjectSpecAndBodyClause.Value = objToCreate.SourceText;
            }

            return StringTemps.GetStringStmtFromArray(this.m_plsqlObjectCreateStatement);
        }

        internal string GetDropSQL(SchemaObjectType pObjectType, bool bCheckAttrs, OmoObject obj, bool appendSchemaName)
        {
            // Delegates to the base builder with the last flag set to false.
            return this.ConstructDropSQL(pObjectType, bCheckAttrs, obj, appendSchemaName, false);
        }

        internal string GetCompileSQL(SchemaObjectType pObjectType, TypeDDLOption eCompileOpt, bool bCheckAttrs, OmoObject obj, PLSQLCompilerFlags compileFlags, bool appendSchemaName)
        {
            // Resetting first matters because the type and name slots are shared with the package
            // template.
            this.InitCompileStatement();
            m_objNameClause.Value = Utils.GetQualifiedName(obj.m_conn, obj.InternalOwnerSchemaName, obj.InternalName,
                bCheckAttrs, appendSchemaName);
            string typeString = string.Empty;
            string objectTypeString = string.Empty;
            // Picks the type keyword and the compiled part, e.g. Package with Specification gives
            // ALTER PACKAGE n COMPILE SPECIFICATION, PackageBody with any option but Type gives
            // COMPILE BODY, and ObjectType with any option but Specification leaves the part
            // empty.
            switch (pObjectType)
            {
                case SchemaObjectType.StoredProcedure:
                case SchemaObjectType.Function:
                case SchemaObjectType.CollectionType:
                case SchemaObjectType.Trigger:
                    typeString = Utils.GetSchemaObjectType(pObjectType);
                    break;
                case SchemaObjectType.ObjectType:
                    typeString = "TYPE";
                    switch (eCompileOpt)
                    {
                        case TypeDDLOption.Specification:
                            objectTypeString += "SPECIFICATION";
                            break;
                        default:
                            objectTypeString += string.Empty;
                            break;
                    }
                    break;
                case SchemaObjectType.ObjectTypeBody:
                    typeString = "TYPE";
                    switch (eCompileOpt)
                    {
                        case TypeDDLOption.Type:
                            objectTypeString += string.Empty;
                            break;
                        default:
                            objectTypeString += "BODY";
                            break;
                    }
                    break;
                // For a package, any option other than Specification puts PACKAGE in the part
                // slot, and for a package body the Type option does the same.
                case SchemaObjectType.Package:
                    typeString = "PACKAGE";
                    switch (eCompileOpt)
                    {
                        case TypeDDLOption.Specification:
                            objectTypeString += "SPECIFICATION";
                            break;
                        default:
                            objectTypeString += "PACKAGE";
                            break;
                    }
                    break;
                case SchemaObjectType.PackageBody:
                    typeString = "PACKAGE";                    
                    switch (eCompileOpt)
                    {
                        case TypeDDLOption.Type:
                            objectTypeString += "PACKAGE";
                            break;
                        default:
                            objectTypeString += "BODY";
                            break;
                    }                    
                    break;
                // Any object type not listed above throws the internal error.
                default:
                    throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
            }
            this.m_objTypeClause.Value = typeString;
            this.m_objectPartClause.Value = objectTypeString;

            // Flags go into slot 4, before the part, for Ora9iR1 and Ora9iR2 and into slot 6,
            // after the part, for other versions; null flags leave both empty.
            if (compileFlags != null)
            {
                //9i compile flags go right after COMPILE
                if (obj.m_conn.DBVersion == DatabaseVersion.Ora9iR1 ||
                    obj.m_conn.DBVersion == DatabaseVersion.Ora9iR2)
                {
                    this.m_debugFlagClause.Value = compileFlags.GetParameterClause(obj.m_conn);
                }
                else
                {
                    this.m_compileParamClause.Value = compileFlags.GetParameterClause(obj.m_conn);
                }
            }

            return StringTemps.GetStringStmtFromArray(this.m_compileStatement);
        }

        /// <summary>
        /// Builds the parenthesised list of non-return parameters, each on its own line indented
        /// two spaces and separated by a comma, with DEFAULT only when the default text is
        /// non-empty; e.g. definitions D1 and D2, the second with default X, give an opening
        /// parenthesis, D1, a comma, D2 DEFAULT X, then a closing parenthesis. With no such
        /// parameters the result is an empty string, so no empty parentheses appear.
        /// </summary>
        internal static string GetParameterDefinitions(ParameterCollection ParamColl, 
            TypeUtilsBase typeUtilsInst, bool throwException, DatabaseVersion dbVer, 
            Connection conn, bool appendSchemaName)
        {
            int index = 0;
            StringBuilder strParamDefinition = new StringBuilder();
            strParamDefinition.Append(string.Empty);
            string tempDefault;
            foreach (Parameter param in ParamColl)
            {
                // Return-value parameters belong in the RETURN clause, not the list, and do not
                // advance index.
                if (param.Direction != ParameterDirection.ReturnValue)
                {
                    if (index != 0)
                    {
                        strParamDefinition.Append(",").Append(" ");
                    }
                    else
                    {
                        strParamDefinition = strParamDefinition.Append("(");
                    }
                    strParamDefinition.Append("\n").Append("  ");
                    strParamDefinition.Append(param.GetParameterDefinition(typeUtilsInst, throwException, dbVer,
                        conn, appendSchemaName));
                    if (param.DefaultValue != null &&
                        param.DefaultValue.Length > 0)
                    {
                        tempDefault = param.DefaultValue;
                        strParamDefinition.Append(" ").Append("DEFAULT").Append(" ").Append(tempDefault);
                    }
                    index++;
                }
            }
            // index counts emitted parameters, so the closing parenthesis appears only if the
            // opening one did.
            if (index > 0)
            {
                strParamDefinition.Append(")");
            }
            return strParamDefinition.ToString();
        }

        /// <summary>
        /// Renders each package method either as a spec line ending in a semicolon (createBody
        /// false) or as a stub definition (createBody true), each indented two spaces and ended by
        /// a newline, with an extra newline between methods and one after the list; a null
        /// collection gives an empty string.
        /// </summary>
        private string GetMethodSpecOrBody(
            PackageMethodCollection methodColl,
            TypeUtilsBase typeUtilsInst,
            bool throwException, bool createBody, DatabaseVersion dbVer, bool appendSchemaName)
        {
            StringBuilder strMethodSpec = new StringBuilder();
            bool firstMethod = true;
            if (methodColl != null)
            {
                foreach (PackageMethod method in methodColl)
                {
                    // Reset per method so the return type, AddSpaceBefore and body values of the
                    // previous method are cleared.
                    this.InitMethodSpecAndBody();
                    if (!firstMethod)
                    {
                        strMethodSpec.Append("\n");
                    }
                    else
                    {
                        firstMethod = false;
                    }

                    if (throwException)
                    {
                        Utils.CheckStringParam("Method Name", method.Name);
                    }
                    this.m_methodNameClause.Value = method.InternalName;
                    this.methodNameInBlockStmt.Value = method.InternalName;

                    bool pipelined = false;
                    if (MethodType.Function == method.MethodType)
                    {
                        m_methodTypeClause.Value = "FUNCTION";
                        StringBuilder returnClause = new StringBuilder();
                        returnClause.Append("RETURN").Append(" ");
                        if (method.ReturnValue != null)
                        {
                            returnClause.Append(method.ReturnValue.GetParameterDefinition(
                                typeUtilsInst, throwException, dbVer, method.m_conn, appendSchemaName));
                        }
                        // PIPELINED is appended after the return type only from Ora9iR2 on, e.g.
                        // FUNCTION f(...) RETURN T PIPELINED;
                        if (method.m_conn.DBVersion >= DatabaseVersion.Ora9iR2 && method.Pipelined)
                        {
                            returnClause.Append(" ").Append("PIPELINED");
                            pipelined = true;
                        }

                        if (createBody)
                        {
                            if (pipelined)
                            {
                                this.m_returnClauseStmt.Value = "PIPE ROW(NULL);";
                            }
                            else
                            {
                                this.m_returnClauseStmt.Value = "RETURN NULL;";
                            }
                        }
                        else
                        {
                            // A spec ends at the return clause, so the semicolon goes into that
                            // clause; a body leaves it off.
                            returnClause.Append(";");
                        }
                        m_methodReturnTypeClause.Value = returnClause.ToString();
                    }
                    else if (MethodType.Procedure == method.MethodType)
                    {
                        m_methodTypeClause.Value = "PROCEDURE";
                        if (createBody)
                        {
                            this.m_methodReturnTypeClause.Value = string.Empty;
                            this.m_returnClauseStmt.Value = "NULL;";
                        }
                        else
                        {
                            // A procedure spec has no return clause, so the slot carries only the
                            // semicolon with no leading space, giving PROCEDURE p(...); rather
                            // than PROCEDURE p(...) ;
                            this.m_methodReturnTypeClause.Value = ";";
                            this.m_methodReturnTypeClause.AddSpaceBefore = false;
                        }
                    }
                    else
                    {
                        throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
                    }
                    this.m_parameterDefinitionClause.Value = SrcTypeSQLGenerator.GetParameterDefinitions(
                        method.Parameters,
                        typeUtilsInst,
                        throwException,
                        method.m_conn.DBVersion,
                        method.m_conn,
                        appendSchemaName);

                    string procBuilder = string.Empty;
                    // A body renders the base partial method definition with the method header
                    // plugged in; a spec renders the header alone.
                    if (createBody)
                    {
                        this.methodSpecificationStmt.ValuseAsArray = m_methodSpecStatement;
                        procBuilder = StringTemps.GetStringStmtFromArray(this.partialMethodDefinitionStmt);
                    }
                    else
                    {
                        procBuilder = StringTemps.GetStringStmtFromArray(this.m_methodSpecStatement);
                    }

                    strMethodSpec.Append("  ").Append(procBuilder).Append("\n");
                }
                strMethodSpec.Append("\n");
            }
            return strMethodSpec.ToString();
        }

        /// <summary>
        /// With useProperties the spec-and-body part is the package template: invoker clause from
        /// AuthenticationID, the spec comment block and one spec line per method. Otherwise the
        /// package's SourceText is used.
        /// </summary>
        internal virtual string GetCreatePackageSpecSQL(Package pkg, bool replace, bool bCheckAttrs,
            bool useProperties, bool appendSchemaName)
        {
            this.InitPkgAndPkgBodyCreateStmt();

            m_objNameClause.Value = Utils.GetQualifiedName(pkg.m_conn, pkg.InternalOwnerSchemaName, pkg.InternalName,
                bCheckAttrs, appendSchemaName);
            m_objTypeClause.Value = "PACKAGE";
            // No else branch clears the slot here, so a cleared value depends on the base reset
            // called from InitPkgAndPkgBodyCreateStmt.
            if (replace)
            {
                m_plsqlObjectReplaceClause.Value = "OR REPLACE";
            }
            if (useProperties)
            {
                this.m_pkgMethodSpecificationClause.Value =
                this.GetMethodSpecOrBody(pkg.Methods, pkg.m_conn.GetTypeUtilsInst(), bCheckAttrs, false, 
                pkg.m_conn.DBVersion, appendSchemaName);

                switch (pkg.AuthenticationID)
                {
                    case AuthID.CurrentUser:
                        this.m_funcProcPkgInvokerClause.Value = "AUTHID CURRENT_USER";
                        break;
                    default:
                        this.m_funcProcPkgInvokerClause.Value = string.Empty;
                        break;
                }
                // The name is repeated after END, e.g. END PKG;
                this.m_pkgNameInBlock.Value = pkg.InternalName;
                this.m_pkgSpecCommentsClause.Value = this.PACKSPECCOMMENTS;
                this.m_plsqlObjectSpecAndBodyClause.ValuseAsArray = m_pkgSpecAndBodyCreateStmt;
            }
            else
            {
                // Here SourceText is not checked, even when bCheckAttrs is set.
                this.m_plsqlObjectSpecAndBodyClause.Value = pkg.SourceText;
            }

            return StringTemps.GetStringStmtFromArray(this.m_plsqlObjectCreateStatement);
        }

        /// <summary>
        /// Method stubs come from the methods of pkgToUse, while name, type utilities and source
        /// come from pkgBody; the invoker slot is never set here, so it stays empty from the reset.
        /// </summary>
        internal virtual string GetCreatePackageBodySQL(Package pkgToUse, PackageBody pkgBody, bool replace, 
            bool bCheckAttrs, bool useProperties, bool appendSchemaName)
        {
            this.InitPkgAndPkgBodyCreateStmt();

            m_objNameClause.Value = Utils.GetQualifiedName(pkgBody.m_conn,
                pkgBody.InternalOwnerSchemaName, pkgBody.InternalName, bCheckAttrs, appendSchemaName);
            m_objTypeClause.Value = "PACKAGE BODY";
            if (replace)
            {
                m_plsqlObjectReplaceClause.Value = "OR REPLACE";
            }
            if (useProperties)
            {
                this.m_pkgMethodSpecificationClause.Value =
                    this.GetMethodSpecOrBody(pkgToUse.Methods, pkgBody.m_conn.GetTypeUtilsInst(), bCheckAttrs, true,
                    pkgToUse.m_conn.DBVersion, appendSchemaName);
                // The body gets its own comment block in the slot the spec uses.
                this.m_pkgSpecCommentsClause.Value = this.PACKBODYCOMMENTS;
                m_pkgNameInBlock.Value = pkgBody.InternalName;
                this.m_plsqlObjectSpecAndBodyClause.ValuseAsArray = m_pkgSpecAndBodyCreateStmt;
            }
            else
            {
                this.m_plsqlObjectSpecAndBodyClause.Value = pkgBody.SourceText;
            }

            return StringTemps.GetStringStmtFromArray(this.m_plsqlObjectCreateStatement);
        }
    }
}
