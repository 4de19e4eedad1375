/*
 * Builds reusable templates for PL/SQL CREATE statements and subprogram skeletons as arrays of
 * StringTemps pieces that are joined into text later. The constructor wires the fields into three
 * nested arrays: the create statement, the method definition (specification, IS, declare comments,
 * block) and the BEGIN…END block. Many array slots hold the same objects as the fields, so a
 * subclass fills in a statement by setting a field's Value rather than rebuilding an array.
 * InitPLSQLObjectCreateStatement and InitMethodDefinition blank those fields, and the defaults are
 * restored before each new statement is filled.
 */
using System;
using System.Text;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// This class will be used to generate the OMO generated PL/SQL statements.
    /// </summary>
    internal class PLSQLCodeGenerator : OmoSQLGenerator
    {
        // OBJECT_CREATE_STATEMENT := CREATE OR REPLACE? PLSQLOBJECT_SPECBODY 
        // PLSQLOBJECT_SPECBODY    := PLSQLOBJCLAUSE \n + METHODDEFINITIONSPEC + PLSQLOBJBODYCLAUSE
        // METHODDEFINITIONSPEC    := METHOD PARAMSLIST(OPTIONAL) + RETURN PARAMLIST(OPTIONAL)
        // PLSQLOBJCLAUSE          := PROCEDURE | FUNCTION
        // METHODDEFINITIONSPEC    := PLSQLOBJECT REPLACE BODYDEFINITION
        // PLSQLOBJECT_SPECBODY    := PLSQLOBJECT PLSQLMETHODNAME BODYDEFINITION
        // BODYDEFINITION          := OPTIONAL(PARAMETERLIST) BODYMETHODSPEC \n IS \n DECLAREPLUSBLOCK
        // BODYMETHODSPEC          := PLSQLOBJECT PLSQLMETHODNAME
        // METHODNAME              :=  METHODNAME + (PARAMETER LIST)

        // The folowing objects make up the OMO PL/SQL object create statement
        protected StringTemps[] m_plsqlObjectCreateStatement;
        /// <summary>
        /// Slot 1 of the create statement, between CREATE and the specification/body text; it is
        /// emptied by InitPLSQLObjectCreateStatement.
        /// </summary>
        protected StringTemps m_plsqlObjectReplaceClause;
        protected StringTemps m_plsqlObjectSpecAndBodyClause;
        /// <summary>
        /// Five pieces in order: method specification, IS, newline, declare-section comments, then
        /// the whole BEGIN…END block.
        /// </summary>
        protected StringTemps[] partialMethodDefinitionStmt;
        protected StringTemps methodSpecificationStmt;  // proc nam(param list) var return etc.
        /// <summary>
        /// Holds the fixed declare-section template text and sits between IS and BEGIN.
        /// </summary>
        private StringTemps declareComments;
        private StringTemps plsqlBlockStmt;
        // used by Functions, Procedure and Methods
        protected StringTemps[] nullPlsqlBlockStmt;
        // Comments at top of subprogram.. For Logical code by default it is to write Processing Logic
        protected StringTemps m_procedureComments;
        protected StringTemps m_returnClauseStmt;
        protected StringTemps m_exceptionComments;
        /// <summary>
        /// Name written after END so the block closes as END name; it is blanked on every
        /// InitMethodDefinition.
        /// </summary>
        protected StringTemps methodNameInBlockStmt;
        // Holds the processing logic comment, the type of subprogram and the example comment
        private StringTemps[] m_subProgramAndMethodCommentHolder;

        // This will contain the model element name for the subprogram or method
        protected StringTemps m_subProgramAndMethodCommentHolderTypeOfSubProgram;

        // to generate proc's/func's -Declare comment string builder
        private System.Text.StringBuilder DeclareCommentsForProcFuncMethod = new StringBuilder(200);
        /// <summary>
        /// Kept as a field because InitMethodDefinition rebuilds m_exceptionComments.Value from it
        /// on every reset.
        /// </summary>
        private System.Text.StringBuilder ExceptionComments = new StringBuilder(250);
        private System.Text.StringBuilder SubProgramAndMethodComments = new StringBuilder(200);

        /// <summary>
        /// Builds the three canned comment texts, then the block, definition and create-statement
        /// arrays, each slot referring to a shared field object.
        /// </summary>
        public PLSQLCodeGenerator()
        {
            // Setup Comment for proc's/func's/methods
            m_subProgramAndMethodCommentHolder = new StringTemps[3];

            // This will store the string type of subprogram
            m_subProgramAndMethodCommentHolderTypeOfSubProgram = new StringTemps();

            // First comment set - processing logic
            m_subProgramAndMethodCommentHolder[0] = new StringTemps();

            // Second StringTemps which will hold the type of subprogram at run time
            // e.g "FUNCTION"
            m_subProgramAndMethodCommentHolder[1] = m_subProgramAndMethodCommentHolderTypeOfSubProgram;

            // Third comment set - example
            m_subProgramAndMethodCommentHolder[2] = new StringTemps();
            // Turned off so the example text starts with ". Example:" directly after the
            // subprogram type, with no space before the full stop.
            m_subProgramAndMethodCommentHolder[2].AddSpaceBefore = false;

            // First set - declare section
            DeclareCommentsForProcFuncMethod.Append("\n");
            DeclareCommentsForProcFuncMethod.Append("<TAB>-- Declare constants and variables in this section.").Append("\n");
            DeclareCommentsForProcFuncMethod.Append("<TAB>-- Example: <Variable Identifier> <DATATYPE>").Append("\n");
            DeclareCommentsForProcFuncMethod.Append("<TAB>--          <Variable Identifier> CONSTANT <DATATYPE>").Append("\n");
            DeclareCommentsForProcFuncMethod.Append("<TAB>--          varEname  VARCHAR2(40);").Append("\n");
            DeclareCommentsForProcFuncMethod.Append("<TAB>--          varComm   REAL;").Append("\n");
            DeclareCommentsForProcFuncMethod.Append("<TAB>--          varSalary CONSTANT NUMBER:=1000;").Append("\n");
            DeclareCommentsForProcFuncMethod.Append("<TAB>--          comm_missing EXCEPTION;").Append("\n");
            DeclareCommentsForProcFuncMethod.Append("\n");
            // The <TAB> markers become two spaces only after all lines are appended, so every line
            // gets the same indent.
            DeclareCommentsForProcFuncMethod.Replace("<TAB>", "  ");

            // Second set - exception part
            ExceptionComments.Append("\n");
            ExceptionComments.Append("<TAB>-- EXCEPTION -- exception-handling part starts here").Append("\n");
            ExceptionComments.Append("<TAB>-- WHEN comm_missing THEN").Append("\n");
            ExceptionComments.Append("<TAB>--   dbms_output.put_line('Commision is NULL');").Append("\n");
            ExceptionComments.Append("\n");
            ExceptionComments.Replace("<TAB>", "  ");

            // Third set - processing logic
            SubProgramAndMethodComments.Append("\n");

            SubProgramAndMethodComments.Append("<TAB>-- Write PL/SQL and SQL statements to implement the processing logic").Append("\n");
            SubProgramAndMethodComments.Append("<TAB>-- of");
            // The replace runs before the first ToString, so the stored text already has the
            // two-space indent.
            SubProgramAndMethodComments.Replace("<TAB>", "  ");

            // Slot 0 ends with "-- of"; slot 1 (the subprogram type) and slot 2 (". Example:…")
            // continue that same sentence.
            m_subProgramAndMethodCommentHolder[0].Value = SubProgramAndMethodComments.ToString();

            // Reuses the same builder for the example text; the next Replace only touches what is
            // appended after this reset.
            SubProgramAndMethodComments.Length = 0;  // Clear the StringBuffer contents

            SubProgramAndMethodComments.Append(". Example:").Append("\n");
            SubProgramAndMethodComments.Append("<TAB>--     SELECT ENAME,").Append("\n");
            SubProgramAndMethodComments.Append("<TAB>--            COMM").Append("\n");
            SubProgramAndMethodComments.Append("<TAB>--     INTO   varEname,").Append("\n");
            SubProgramAndMethodComments.Append("<TAB>--            varComm").Append("\n");
            SubProgramAndMethodComments.Append("<TAB>--     FROM   EMP").Append("\n");
            SubProgramAndMethodComments.Append("<TAB>--     WHERE  EMPNO = 7369;").Append("\n");
            SubProgramAndMethodComments.Append("<TAB>--").Append("\n");
            SubProgramAndMethodComments.Append("<TAB>--     IF varComm IS NULL THEN").Append("\n");
            SubProgramAndMethodComments.Append("<TAB>--         RAISE comm_missing;").Append("\n");
            SubProgramAndMethodComments.Append("<TAB>--     END IF;").Append("\n");
            SubProgramAndMethodComments.Append("\n");
            SubProgramAndMethodComments.Replace("<TAB>", "  ");

            // The assembled sentence reads "-- of", then the type set at run time, then ".
            // Example:" and the sample query.
            m_subProgramAndMethodCommentHolder[2].Value = SubProgramAndMethodComments.ToString();

            // Thirteen slots: BEGIN, block comment, newline, procedure comments, empty, two-space
            // indent, return clause, newline, exception comments, empty, END, method name,
            // semicolon.
            nullPlsqlBlockStmt = new StringTemps[13];
            m_procedureComments = new StringTemps();
            // m_procedureComments renders as the three-part holder, so a change to the type slot
            // shows up inside the block.
            m_procedureComments.ValuseAsArray = m_subProgramAndMethodCommentHolder;
            m_returnClauseStmt = new StringTemps();
            m_exceptionComments = new StringTemps();
            m_exceptionComments.Value = ExceptionComments.ToString();

            methodNameInBlockStmt = new StringTemps();

            // Setup Initial BEGIN Block
            nullPlsqlBlockStmt[0] = m_keywordTokens.BEGIN;
            nullPlsqlBlockStmt[1] = m_keywordTokens.BEGINBLOCKCOMMENT;
            nullPlsqlBlockStmt[2] = new StringTemps("\n");
            nullPlsqlBlockStmt[2].AddSpaceBefore = false;
            nullPlsqlBlockStmt[3] = m_procedureComments;
            // This also changes m_procedureComments itself, because the slot and the field refer
            // to the same object.
            nullPlsqlBlockStmt[3].AddSpaceBefore = false;
            nullPlsqlBlockStmt[4] = new StringTemps();
            // Two-space indent placed in front of the return clause.
            nullPlsqlBlockStmt[5] = new StringTemps("  ");
            nullPlsqlBlockStmt[5].AddSpaceBefore = false;
            nullPlsqlBlockStmt[6] = m_returnClauseStmt;
            nullPlsqlBlockStmt[6].AddSpaceBefore = false;
            nullPlsqlBlockStmt[7] = new StringTemps("\n");
            nullPlsqlBlockStmt[7].AddSpaceBefore = false;
            nullPlsqlBlockStmt[8] = m_exceptionComments;
            nullPlsqlBlockStmt[8].AddSpaceBefore = false;
            nullPlsqlBlockStmt[9] = new StringTemps();
            nullPlsqlBlockStmt[9].AddSpaceBefore = false;
            nullPlsqlBlockStmt[10] = m_keywordTokens.END;
            nullPlsqlBlockStmt[10].AddSpaceBefore = false;
            // The shared field object, so setting methodNameInBlockStmt.Value also sets the name
            // that follows END.
            nullPlsqlBlockStmt[11] = methodNameInBlockStmt;
            nullPlsqlBlockStmt[12] = m_keywordTokens.SEMICOLON;
            nullPlsqlBlockStmt[12].AddSpaceBefore = false;

            partialMethodDefinitionStmt = new StringTemps[5];

            methodSpecificationStmt = new StringTemps();

            // to generate proc's/func's -Declare
            declareComments = new StringTemps();
            declareComments.Value = DeclareCommentsForProcFuncMethod.ToString();

            plsqlBlockStmt = new StringTemps();

            partialMethodDefinitionStmt[0] = methodSpecificationStmt;
            partialMethodDefinitionStmt[1] = m_keywordTokens.IS;
            partialMethodDefinitionStmt[2] = new StringTemps("\n");
            partialMethodDefinitionStmt[2].AddSpaceBefore = false;
            partialMethodDefinitionStmt[3] = declareComments;
            partialMethodDefinitionStmt[3].AddSpaceBefore = false;
            partialMethodDefinitionStmt[4] = plsqlBlockStmt;
            // Only the array reference is stored, so slots filled above stay visible through
            // plsqlBlockStmt.
            plsqlBlockStmt.ValuseAsArray = nullPlsqlBlockStmt;
            partialMethodDefinitionStmt[4].AddSpaceBefore = false;

            // CREATE, then the replace clause, then the specification/body clause, which the rest
            // of the statement text goes into.
            m_plsqlObjectCreateStatement = new StringTemps[3];
            m_plsqlObjectReplaceClause = new StringTemps();
            m_plsqlObjectSpecAndBodyClause = new StringTemps();

            m_plsqlObjectCreateStatement[0] = m_keywordTokens.CREATE;
            m_plsqlObjectCreateStatement[1] = m_plsqlObjectReplaceClause;
            m_plsqlObjectCreateStatement[2] = m_plsqlObjectSpecAndBodyClause;
        }

        // Sets the PLSQLObjectCreate statement
        protected void InitPLSQLObjectCreateStatement()
        {
            // Both clauses are cleared so a statement never carries text left over from the
            // previous object.
            m_plsqlObjectReplaceClause.Value = String.Empty;
            m_plsqlObjectSpecAndBodyClause.Value = String.Empty;
        }

        /// <summary>
        /// Clears the per-method slots and puts back the default comment holder and exception text,
        /// undoing any replacement made while generating a previous method.
        /// </summary>
        protected virtual void InitMethodDefinition()
        {
            methodSpecificationStmt.Value = String.Empty;
            m_returnClauseStmt.Value = String.Empty;
            methodNameInBlockStmt.Value = String.Empty;
            m_procedureComments.ValuseAsArray = m_subProgramAndMethodCommentHolder;
            m_exceptionComments.Value = ExceptionComments.ToString();
        }
    }
}
