/*
 * Builds ALTER TYPE … COMPILE statements for a user-defined type. The constructor fixes the
 * five-piece template once. GetCompileSQL clears the two variable slots, fills in the qualified
 * type name and the compile clause, and joins the pieces into the returned text.
 */
using System;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// This class will be used to generate the OMO generated PL/SQL statements for UDT Objects
    /// PLSQLCodeGenerator extends OmoSQLGenerator and also serves as the base class for UDT SQLGenerator.
    /// </summary>
    internal class UDTTypeSqlGenerator : PLSQLCodeGenerator
    {
        /// <summary>
        /// ALTER, TYPE, type name, COMPILE, clause; only slots 2 and 4 change between calls.
        /// </summary>
        private StringTemps[] m_compileStatementSpec;
        private StringTemps m_typeNameSpec;
        private StringTemps m_compileClauseSpec;

        /// <summary>
        /// Constructor
        /// </summary> 
        public UDTTypeSqlGenerator()
        {
            m_compileStatementSpec = new StringTemps[5];
            m_typeNameSpec = new StringTemps();
            m_compileClauseSpec = new StringTemps();
            
            m_compileStatementSpec[0] = m_keywordTokens.ALTER;            
            m_compileStatementSpec[1] = m_keywordTokens.TYPE;
            m_compileStatementSpec[2] = m_typeNameSpec;
            m_compileStatementSpec[3] = m_keywordTokens.COMPILE;
            m_compileStatementSpec[4] = m_compileClauseSpec;

        }

        private void InitCompileStatement()
        {            
            m_typeNameSpec.Value = String.Empty;
            m_compileClauseSpec.Value = String.Empty;
        }

        /// <summary>
        /// Each call overwrites the same two shared slots, so the template holds only the most
        /// recent type.
        /// </summary>
        internal string GetCompileSQL(OmoObject obj,
                                          string paramSchema, string paramTypeName, TypeDDLOption paramOption,
                                          bool pThrowException, bool appendSchemaName)
        {
            InitCompileStatement();
            // The connection is passed so Utils.GetQualifiedName can resolve the schema-qualified
            // name.
            m_typeNameSpec.Value = Utils.GetQualifiedName(obj.m_conn, paramSchema, paramTypeName, pThrowException, appendSchemaName);

            switch (paramOption)
            {
                // TypeDDLOption.Type adds no clause, so the statement ends at COMPILE.
                case TypeDDLOption.Type:
                    m_compileClauseSpec.Value = String.Empty;
                    break;
                default:
                    // Any other option adds its enum member name in upper case; a value with no
                    // named member makes GetName return null, and ToUpper then throws.
                    m_compileClauseSpec.Value = Enum.GetName(paramOption.GetType(), paramOption).ToUpper();
                    break;
            }                                                                          

            return StringTemps.GetStringStmtFromArray(m_compileStatementSpec);
        }

    }
}
