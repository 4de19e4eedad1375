using System;
using System.Collections;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;

namespace Oracle.Management.Omo
{
    /// <summary>
    /// Generates SQL to implement recommendations using stored procedure
    /// </summary>
    internal class ADDMTaskExecSQLGenerator : OmoSQLGenerator
    {
        /// <summary>
        /// The value is wrapped in double quotes. That is why a value containing a double quote is
        /// refused below.
        /// </summary>
        private const string AlterParameterSQL = "ALTER SYSTEM SET <PARAM_NAME> = \"<PARAM_VALUE>\"";

        /// <summary>
        /// Creates a new instance of <see cref="ADDMTaskExecSQLGenerator"/>
        /// </summary>
        internal ADDMTaskExecSQLGenerator() {}

        /// <summary>
        /// Returns the SQL associated with the task action object.
        /// </summary>
        /// <param name="taskAction"> contains the action object to generate SQL for. </param>
        /// <param name="checkRequired"> performs a check of required properties </param>
        /// <returns>ArrayList contains the generated SQL</returns>
        internal ArrayList GetImplementSQLs(ADDMTaskAction taskAction, bool checkRequired)
        {
            string generatedString = null;
            // Only AlterParameter produces a statement. Every other action code returns null
            // rather than an empty list, so callers must test for null.
            ActionCode action = taskAction.ActionCode;

            // verify action code is valid
            if (action == ActionCode.AlterParameter)
            {
                // With checkRequired set, the name and the value must both be present before
                // anything is built.
                if (checkRequired)
                {
                    Utils.CheckStringParam("ActionArg1", taskAction.ActionArg1);
                    Utils.CheckStringParam("ActionArg3", taskAction.ActionArg3);
                }

                // A name may hold only letters, digits, '_', '$' and '#'. A value may hold
                // anything except a double quote.
                if (!IsValidParameterName(taskAction.ActionArg1) ||
                    (taskAction.ActionArg3 != null && taskAction.ActionArg3.IndexOf('"') >= 0))
                {
                    throw new ArgumentException("Invalid parameter name or value.", "taskAction");
                }

                generatedString = AlterParameterSQL;
                // For example, the name SGA_TARGET with the value 800M gives ALTER SYSTEM SET
                // SGA_TARGET = "800M".
                generatedString = generatedString.Replace("<PARAM_NAME>", taskAction.ActionArg1);
                generatedString = generatedString.Replace("<PARAM_VALUE>", taskAction.ActionArg3);
            }
            else
            {
                // no action to be performed
                return null;
            }

            // CRLF line breaks are reduced to LF before the statement is returned.
            generatedString = generatedString.Replace("\r\n", "\n");

            ArrayList sqlArray = new ArrayList();
            sqlArray.Add(generatedString);

            return sqlArray;           
        } //GetImplementSQLs

        /// <summary>
        /// Checks that a parameter name holds only identifier characters
        /// </summary>
        /// <param name="name"> the parameter name </param>
        /// <returns>true if the name may be placed into the statement</returns>
        private static bool IsValidParameterName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return true;
            }

            foreach (char c in name)
            {
                // char.IsLetterOrDigit accepts any Unicode letter or digit, not only ASCII ones.
                if (!char.IsLetterOrDigit(c) && c != '_' && c != '$' && c != '#')
                {
                    return false;
                }
            }

            return true;
        } //IsValidParameterName
    } //ADDMTaskExecSQLGenerator
}
