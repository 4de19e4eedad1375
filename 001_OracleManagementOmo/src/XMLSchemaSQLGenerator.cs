/*
 * Builds PL/SQL blocks that register or delete an XML schema through DBMS_XMLSCHEMA, by plain text
 * replacement of placeholders in fixed templates. Registering returns a one-element list holding
 * the REGISTERSCHEMA call. The static delete method returns a one-element list holding the
 * DELETESCHEMA call with a package-qualified delete option. Values that land inside single quotes
 * pass through EscapeLiteral first.
 */
using System;
using System.Collections;
using System.Data.Common;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// SQLgenerator for the XMLSchema
	/// </summary>
	internal class XMLSchemaSQLGenerator : OmoSQLGenerator
	{
		private const string RegisterSchemaStatement = "BEGIN DBMS_XMLSCHEMA.REGISTERSCHEMA(':URL', :SCHEMATEXT, :LOCAL, :TYPE, :BEAN, :TABLE, :FORCE, ':OWNER'); END;";
		private const string DeleteSchemaStatement = "BEGIN DBMS_XMLSCHEMA.DELETESCHEMA(':URL',:DELETE_OPTION); END;";
		private const string UsePackage = "DBMS_XMLSCHEMA";
		internal XMLSchemaSQLGenerator(){}

		/// <summary>
		/// Escapes a value that is placed inside a quoted SQL literal
		/// </summary>
		private static string EscapeLiteral(string value)
		{
			// Doubles each single quote so the value cannot end the quoted literal early, e.g. a'b
			// becomes a''b; null passes through as null.
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// Constructing the sql
		/// </summary>
        /// <param name="obj"></param> 
        /// <param name="appendSchemaName">If true funtion will set the qulified name for all OmoObjects </param>
		/// <returns>CreateSQL</returns>
        internal override ArrayList GetCreateSQLs(OmoObject obj, bool pThrowException, bool appendSchemaName)
		{
			XMLSchema xobj = (XMLSchema)obj;
			// With pThrowException set, the URL is checked by Utils.CheckStringParam before any
			// text is built.
			if (pThrowException)
				Utils.CheckStringParam("URL",xobj.URL);
			string ownerSchema = string.Empty;
			string pTypes = string.Empty;
			string pBeans = string.Empty;
			string pTables = string.Empty;
			string pForce = string.Empty;
			string local = string.Empty;
			// A null owner is turned into an empty string before escaping, so the replacement
			// always receives a string.
			if(xobj.m_ownerSchema != null && xobj.m_ownerSchema.Length != 0)
			{
				ownerSchema = xobj.m_ownerSchema;
			}
			// Each bool becomes the PL/SQL literal TRUE or FALSE, written without quotes into the
			// call.
			pTypes  = xobj.GenerateTypes ? "TRUE" : "FALSE";
			pBeans= xobj.GenerateBeans ? "TRUE" : "FALSE";
			pTables = xobj.GenerateTables ? "TRUE" : "FALSE";
			pForce = xobj.ForceCreate ? "TRUE" : "FALSE";
			local = xobj.IsLocal ? "TRUE" : "FALSE";
            string registerSchemaStatement = RegisterSchemaStatement;
			registerSchemaStatement = registerSchemaStatement.Replace(":OWNER", EscapeLiteral(ownerSchema));
			registerSchemaStatement = registerSchemaStatement.Replace(":TYPE", pTypes);
			registerSchemaStatement = registerSchemaStatement.Replace(":BEAN", pBeans);
			registerSchemaStatement = registerSchemaStatement.Replace(":LOCAL", local);
			registerSchemaStatement = registerSchemaStatement.Replace(":FORCE", pForce);
			registerSchemaStatement = registerSchemaStatement.Replace(":URL", EscapeLiteral(xobj.URL));
			registerSchemaStatement = registerSchemaStatement.Replace(":TABLE", pTables);
			ArrayList alterStmtCollection = new ArrayList();
			alterStmtCollection.Add(registerSchemaStatement);
			return alterStmtCollection;
		}

		/// <summary>
		/// Constructing the drop statement
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="pDeleteOption"></param>
		/// <param name="pThrowException"></param>
		/// <returns>DropSQl</returns>
        internal static ArrayList GetDropSQLs(OmoObject obj, XMLSchemaDeleteOption pDeleteOption, bool pThrowException)
		{
			XMLSchema xobj = (XMLSchema)obj;
			if(pThrowException)
				Utils.CheckStringParam("URL",xobj.URL);
			string ret = string.Empty;
			ret = Utils.GetXMLDeleteOption(pDeleteOption);
			// When GetXMLDeleteOption returns null and exceptions are requested, OMO_INTERNAL_ERR
			// is thrown before any text is built.
			if (ret == null)
			{
				if (pThrowException)
					throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
			}

			if (ret == null)
				ret = string.Empty;
            string deleteSchemaStatement = DeleteSchemaStatement;
			deleteSchemaStatement = deleteSchemaStatement.Replace(":URL", EscapeLiteral(xobj.URL));
			// The option is written as a package-qualified constant: DBMS_XMLSCHEMA, a dot, then
			// the name from GetXMLDeleteOption.
			deleteSchemaStatement = deleteSchemaStatement.Replace(":DELETE_OPTION", UsePackage+"." + ret);
			ArrayList stmtCollection = new ArrayList();
			stmtCollection.Add(deleteSchemaStatement);
			return stmtCollection;
		}
	}
}
