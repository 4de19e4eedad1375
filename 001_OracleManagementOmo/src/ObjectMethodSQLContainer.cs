/*
 * Supplies the data dictionary queries that read one object type method's details and its
 * parameters and results, choosing the query text by database version. Each version has a
 * singleton list object that is created on first use. The static GetMethodDetailQuery and
 * GetParamatersQuery pick that instance through GetInstance and ask it for its text. Versions
 * older than 8i raise an OmoException.
 */
using System;

namespace Oracle.Management.Omo
{
	internal class ObjectMethodSQLContainer
	{
		private class BaseSQLList
		{
			/// <summary>
			/// Bound by :TYPENAME, :METHODNUMBER, :OWNERSCHEMA and :METHODNAME, and selects that
			/// method's row from ALL_TYPE_METHODS.
			/// </summary>
			protected String ObjectMethodDetailsQuery = 
@"
SELECT 						
	METHODS.METHOD_TYPE, 
	METHODS.PARAMETERS, 
	METHODS.RESULTS, 
	METHODS.FINAL , 
	METHODS.INSTANTIABLE , 
	METHODS.OVERRIDING, 
	METHODS.INHERITED
FROM ALL_TYPE_METHODS METHODS
WHERE METHODS.TYPE_NAME= :TYPENAME 
AND METHODS.METHOD_NO=:METHODNUMBER 
AND METHODS.OWNER=:OWNERSCHEMA 
AND METHODS.METHOD_NAME=:METHODNAME 
";
			/// <summary>
			/// Unions parameter rows with result rows and tags each row with INFOTYPE PARAMETERS or
			/// RESULTS; result rows carry NULL for the parameter name, number and mode.
			/// </summary>
			protected String ObjectMethodParameterAndResultsQuery = 
@"
SELECT 						
	PARAM.PARAM_NAME, 
	PARAM.PARAM_NO, 
	PARAM.PARAM_MODE, 
	PARAM.PARAM_TYPE_MOD TYPE_MOD, 
	PARAM.PARAM_TYPE_OWNER TYPE_OWNER, 
	PARAM.PARAM_TYPE_NAME TYPE_NAME, 
	'PARAMETERS' INFOTYPE 
FROM ALL_METHOD_PARAMS PARAM
WHERE PARAM.TYPE_NAME= :TYPENAME 
AND PARAM.METHOD_NO=:METHODNUMBER 
AND PARAM.OWNER=:OWNERSCHEMA 
AND PARAM.METHOD_NAME=:METHODNAME 
UNION ALL 
SELECT 
	NULL, 
	NULL, 
	NULL, 
	RESULTS.RESULT_TYPE_MOD, 
	RESULTS.RESULT_TYPE_OWNER, 
	RESULTS.RESULT_TYPE_NAME, 
	'RESULTS' INFOTYPE 
FROM ALL_METHOD_RESULTS RESULTS 
WHERE RESULTS.TYPE_NAME= :TYPENAME 
AND RESULTS.METHOD_NO=:METHODNUMBER 
AND RESULTS.OWNER=:OWNERSCHEMA 
AND RESULTS.METHOD_NAME=:METHODNAME";

			/// <summary>
			/// Derived lists override these properties to supply their own text, and the Get
			/// methods always read through them.
			/// </summary>
			virtual protected string ObjectMethodDetailsQueryPROP
			{
				get
				{
					return ObjectMethodDetailsQuery;
				}
			}

			virtual protected string ObjectMethodParameterAndResultsQueryPROP
			{
				get
				{
					return ObjectMethodParameterAndResultsQuery;
				}
			}

			virtual internal string GetMethodDetailQuery()
			{
				return ObjectMethodDetailsQueryPROP;
			}

			virtual internal string GetParamatersQuery()
			{
				return ObjectMethodParameterAndResultsQueryPROP;
			}
		}
		
		private class SQLList8i : BaseSQLList
		{

			static private SQLList8i m_instance;

			/// <summary>
			/// Created on the first request and reused afterwards.
			/// </summary>
			static internal BaseSQLList GetInstance()
			{
				if(m_instance == null)
					m_instance = new SQLList8i();
				return m_instance;
			}


			/// <summary>
			/// Returns the 8i field declared below, which hides the base field of the same name;
			/// this override is what makes the 8i text take effect.
			/// </summary>
			override protected string ObjectMethodParameterAndResultsQueryPROP
			{
				get
				{
					return ObjectMethodParameterAndResultsQuery;
				}
			}
			/// <summary>
			/// Same union as the base query, except that the NULL placeholders in the results
			/// branch are given explicit types with TO_CHAR and TO_NUMBER.
			/// </summary>
			protected new String ObjectMethodParameterAndResultsQuery = 
				@"
						            SELECT 						
	PARAM.PARAM_NAME, 
	PARAM.PARAM_NO, 
	PARAM.PARAM_MODE, 
	PARAM.PARAM_TYPE_MOD TYPE_MOD, 
	PARAM.PARAM_TYPE_OWNER TYPE_OWNER, 
	PARAM.PARAM_TYPE_NAME TYPE_NAME, 
	'PARAMETERS' INFOTYPE 
FROM ALL_METHOD_PARAMS PARAM
WHERE PARAM.TYPE_NAME= :TYPENAME 
AND PARAM.METHOD_NO=:METHODNUMBER 
AND PARAM.OWNER=:OWNERSCHEMA 
AND PARAM.METHOD_NAME=:METHODNAME 
UNION ALL 
SELECT 
	TO_CHAR(NULL), 
	TO_NUMBER(NULL), 
	TO_CHAR(NULL), 
	RESULTS.RESULT_TYPE_MOD, 
	RESULTS.RESULT_TYPE_OWNER, 
	RESULTS.RESULT_TYPE_NAME, 
	'RESULTS' INFOTYPE 
FROM ALL_METHOD_RESULTS RESULTS 
WHERE RESULTS.TYPE_NAME= :TYPENAME 
AND RESULTS.METHOD_NO=:METHODNUMBER 
AND RESULTS.OWNER=:OWNERSCHEMA 
AND RESULTS.METHOD_NAME=:METHODNAME";
		}

		/// <summary>
		/// The 9i and 10g lists add nothing and return the base query text.
		/// </summary>
		private class SQLList9i: BaseSQLList
		{
			static private SQLList9i m_instance;

			static internal BaseSQLList GetInstance()
			{
				if(m_instance == null)
					m_instance = new SQLList9i();
				return m_instance;
			}
		}

		private class SQLList10g: BaseSQLList
		{
			static private SQLList10g m_instance;

			static internal BaseSQLList GetInstance()
			{
				if(m_instance == null)
					m_instance = new SQLList10g();
				return m_instance;
			}
		}

		/// <summary>
		/// Checks run from newest to oldest: 10g and later pick SQLList10g, 9i Release 1 up to 10g
		/// pick SQLList9i, and 8i up to 9i pick SQLList8i.
		/// </summary>
		static BaseSQLList GetInstance(DatabaseVersion pDatabaseVersion)
		{
			if(pDatabaseVersion>=DatabaseVersion.Ora10g)
				return SQLList10g.GetInstance();
			else if(pDatabaseVersion>=DatabaseVersion.Ora9iR1)
				return SQLList9i.GetInstance();
			else if(pDatabaseVersion>=DatabaseVersion.Ora9iR1)
				return SQLList9i.GetInstance();
			else if(pDatabaseVersion>=DatabaseVersion.Ora8i)
				return SQLList8i.GetInstance();
			else
				throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION,null);
		}

		static internal String GetMethodDetailQuery(DatabaseVersion pDatabaseVersion)
		{
			BaseSQLList instance = GetInstance(pDatabaseVersion);
			return instance.GetMethodDetailQuery();
		}

		static internal String GetParamatersQuery(DatabaseVersion pDatabaseVersion)
		{
			BaseSQLList instance = GetInstance(pDatabaseVersion);
			return instance.GetParamatersQuery();
		}
	}
}
