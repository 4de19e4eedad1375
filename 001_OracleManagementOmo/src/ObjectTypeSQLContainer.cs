using System;
using System.Text;


namespace Oracle.Management.Omo
{
	// This class stores all the SQLs required to Initialize and Refresh 
	// the Type Information. It also provides the code to determine
	// which SQLs need to be Returned based on the DataBase Version.

	// CDecl: Root#ObjectTypeSQLContainer
	internal class ObjectTypeSQLContainer
	{
        /// <summary>
        /// These match the column names used in the select lists below; the qualified forms match
        /// the METHODS alias in the method queries.
        /// </summary>
        protected internal const string TypeOwner = "OWNER";
        protected internal const string TypeName  = "TYPE_NAME";
        protected internal const string MehtodsOwner = "METHODS.OWNER";
        protected internal const string MehtodsTypeName = "METHODS.TYPE_NAME";
        protected internal const string ResultsOwner = "RESULTS.OWNER";
        protected internal const string ResultsTypeName = "RESULTS.TYPE_NAME";
        
		/// <summary>
		/// These placeholder tokens are swapped for a name/schema condition by String.Replace in
		/// the non-batch path. In the batch path they stay in the returned text, which is not valid
		/// SQL until the caller replaces the token with its own condition.
		/// </summary>
		protected internal const string WhereClauseAllAttrs  = "<WHERECLAUSEATTRS>";
		protected internal const string WhereClauseAllMeths  = "<WHERECLAUSEMETHS>";
		protected internal const string WhereClauseAllResults  = "<WHERECLAUSERESULT>";
		protected internal const string WhereClauseAllType  = "<WHERECLAUSETYPE>";

		// Call the Correct help class based on DataBase Version
		// CDecl: Root#ObjectTypeSQLContainer.GetInstance(DatabaseVersion pDatabaseVersion)
		private static BaseSQLList GetInstance(
			DatabaseVersion pDatabaseVersion
			)
		{
			// CDecl: Root#ObjectTypeSQLContainer.GetInstance#Paramater{IF}(DatabaseVersion.Ora10g)
			if (pDatabaseVersion >= DatabaseVersion.Ora10g)
			{
				// The checks run from the highest version down, because each one is a ">=" test.
				// If a lower test came first, it would catch newer servers and hand them the older
				// query set. SQLList10g overrides nothing, so 10g and later get the base queries.
				return SQLList10g.GetInstance();
			}
			
			// CDecl: Root#ObjectTypeSQLContainer.GetInstance#Paramater{IF}(DatabaseVersion.Ora9iR2)
			if (pDatabaseVersion >= DatabaseVersion.Ora9iR2)
			{
				// 9.2 and 9.0 share one list. SQLList9i overrides nothing, so both also get the
				// base queries.
				return SQLList9i.GetInstance();
			}

			// CDecl: Root#ObjectTypeSQLContainer.GetInstance#Paramater{IF}(DatabaseVersion.Ora9iR1)
			if (pDatabaseVersion >= DatabaseVersion.Ora9iR1)
			{
				// This branch returns the same instance as the 9.2 branch above.
				return SQLList9i.GetInstance();
			}

			// CDecl: Root#ObjectTypeSQLContainer.GetInstance#Paramater{IF}(DatabaseVersion.Ora8i)
			if (pDatabaseVersion >= DatabaseVersion.Ora8i)
			{
				// 8i gets queries that leave out the columns its dictionary views lack. Anything
				// below 8i falls through to the exception.
				return SQLList8i.GetInstance();
			}

			// Not supported in lower versions. 
			throw new OmoException(ErrRes.NOT_SUPPORTED_IN_THIS_VERSION);
		}


		// Returns the SQL based on based on Database Version
		// and the Source Accessed. 
		// CDecl: Root#ObjectTypeSQLContainer.GetInitializeRefreshSQL(DatabaseVersion pDBVersion, bool pIsInitialized, bool pIsSourceAccessed)
		internal static string GetInitializeRefreshSQL(
			DatabaseVersion pDBVersion,
			bool pIsInitialized,
			bool pIsSourceAccessed
			)
		{
			// An unsupported version throws here, before any SQL is built.
			BaseSQLList lBaseSQLList = GetInstance(pDBVersion);
			StringBuilder lSQL = new StringBuilder();
			// Only Refresh When Sourced Accessed
			// CDecl: Root#ObjectTypeSQLContainer.GetInitializeRefreshSQL#Decl{ST:Initialized:Source}[1]
			// CDecl: Root#ObjectTypeSQLContainer.GetInitializeRefreshSQL#Decl{ST:Initialized:Source}[2]
			// CDecl: Root#ObjectTypeSQLContainer.GetInitializeRefreshSQL#Flow{ST:Initialized:Source}[1:2:3]
			if (pIsInitialized && pIsSourceAccessed) // CF
			{
				// This is the object row, then UNION ALL, then the source lines, with one ORDER BY
				// applied to the whole union. Both branches must select the same number of columns
				// in the same order. The ORDER BY is appended with no space, which works only
				// because the source query ends in ")". If that ending changes, a separator is
				// needed.
				lSQL.Append(lBaseSQLList.GetRefreshQuery()).Append(" ")
					.Append(lBaseSQLList.GetUnionClause()).Append(" ")
					.Append(lBaseSQLList.GetRefreshSourceQuery())
					.Append(lBaseSQLList.GetRefreshOrderByQuery());
			}
				// CDecl: Root#ObjectTypeSQLContainer.GetInitializeRefreshSQL#Decl{ST:Initialized:NotSource}[1]
				// CDecl: Root#ObjectTypeSQLContainer.GetInitializeRefreshSQL#Decl{ST:Initialized:NotSource}[2]
				// CDecl: Root#ObjectTypeSQLContainer.GetInitializeRefreshSQL#Flow{ST:Initialized:NotSource}[1:2:3]
			else if (pIsInitialized && !pIsSourceAccessed) // CF
			{
				// Without source text this is a single SELECT with no ORDER BY, returning at most
				// the one type row for the bound name and schema.
				lSQL.Append(lBaseSQLList.GetRefreshQuery());
			}
				// CDecl: Root#ObjectTypeSQLContainer.GetInitializeRefreshSQL#Decl{ST:NotInitialized}[1]
			else // CF
			{
				// When the type is not yet initialized, pIsSourceAccessed is ignored. This branch
				// always uses the non-batch initialize query with the name/schema condition filled
				// in.
				lSQL.Append(lBaseSQLList.GetInitializeQuery(false));
			}
			// CDecl: Root#ObjectTypeSQLContainer.GetInitializeRefreshSQL#Return{type:StringWasCreated:lSQL}
			return lSQL.ToString();
		}

		// Returns the SQL for Initalizing all the objects based on based on Database Version
		// and if Sourced is be Accessed. 
		// CDecl: Root#ObjectTypeSQLContainer.GetInitializeAllSQL(DatabaseVersion pDBVersion, bool pIsSourceAccessed)
		internal static string GetInitializeAllSQL(
			DatabaseVersion pDBVersion,
			bool pIsSourceAccessed
			)
		{
			BaseSQLList lBaseSQLList = GetInstance(pDBVersion);
			
			StringBuilder lSQL = new StringBuilder();
			// CDecl: Root#ObjectTypeSQLContainer.GetInitializeAllSQL#Decl{ST:SourceAccessed}[1]
			// CDecl: Root#ObjectTypeSQLContainer.GetInitializeAllSQL#Decl{ST:SourceAccessed}[2]
			// CDecl: Root#ObjectTypeSQLContainer.GetInitializeAllSQL#Flow{ST:SourceAccessed}[1:2:3]
			if (pIsSourceAccessed) // CF
			{
				// The spaces keep the last token of the initialize-all query apart from UNION ALL
				// and SELECT. No ORDER BY is appended here, so rows from the branches come back in
				// whatever order the server produces.
				lSQL.Append(lBaseSQLList.GetInitializeAllQuery()).Append(" ")
					.Append(lBaseSQLList.GetUnionClause()).Append(" ")
					.Append(lBaseSQLList.GetInitializeAllSourceQuery());
			}
				// CDecl: Root#ObjectTypeSQLContainer.GetInitializeAllSQL#Decl{ST:Source}[1]
			else // CF
			{
				// The trailing space is harmless. It keeps the same shape as the union branch for
				// callers that append text.
				lSQL.Append(lBaseSQLList.GetInitializeAllQuery()).Append(" ");
			}
			// CDecl: Root#ObjectTypeSQLContainer.GetInitializeAllSQL#Return{type:StringWasCreated:lSQL}
			return lSQL.ToString();
		}

		// Depending on the database version, and if the Type query is for batch, 
		// return the SQL for querying out all the type methods
		// CDecl: Root#ObjectTypeSQLContainer.GetAllMethodQuery(DatabaseVersion pDBVersion,bool pForBatch)
		internal static string GetAllMethodQuery(
				DatabaseVersion pDBVersion,
				bool pForBatch)
		{
			// The batch form keeps <WHERECLAUSEMETHS>, and the non-batch form binds :NAME and
			// :SCHEMA.
			return GetInstance(pDBVersion).GetAllMethodQuery(pForBatch);
		}

		// CDecl: Root#ObjectTypeSQLContainer.GetAllAttributeQuery(DatabaseVersion pDBVersion, bool pForBatch)
		internal static string GetAllAttributeQuery(
				DatabaseVersion pDBVersion,
				bool pForBatch)
		{
			// The batch form keeps <WHERECLAUSEATTRS>, and the non-batch form binds :NAME and
			// :SCHEMA.
			return GetInstance(pDBVersion).GetAllAttributeQuery(pForBatch);
		}

		// Based on the DB version, return the batch SQL for querying the type information
		// CDecl: Root#ObjectTypeSQLContainer.GetAllTypeInitializeSQL(DatabaseVersion pDBVersion)
		internal static string GetAllTypeInitializeSQL(DatabaseVersion pDBVersion)
		{
			// This is the batch form, so <WHERECLAUSETYPE> is left in place for the caller to
			// replace.
			return GetInstance(pDBVersion).GetInitializeQuery(true);
		}

		// Collection of all 'Sub-Classes' comprising of all the SQLs
		// CDecl: Root#ObjectTypeSQLContainer
		private class BaseSQLList
		{
		
			// ALL Attribute Information
			protected const string AllObjectAttributeQuery = @"
SELECT
    OWNER,
    TYPE_NAME NAME,
    ATTR_NAME, 
    ATTR_TYPE_MOD TYPE_MOD, 
    ATTR_TYPE_OWNER TYPE_OWNER,  
    ATTR_TYPE_NAME TYPE_NAME,  
    LENGTH ,  
    PRECISION,  
    SCALE,  
    CHARACTER_SET_NAME,  
    ATTR_NO,  
    INHERITED,
    'ATTRINFO' INFOTYPE 
FROM ALL_TYPE_ATTRS
WHERE " + WhereClauseAllAttrs;

			/// <summary>
			/// This text is substituted for WhereClauseAllAttrs. It must be a bare condition,
			/// because the query already supplies "WHERE ".
			/// </summary>
			protected const string AllObjectAttributeWhereCls = @"TYPE_NAME = :NAME  
AND OWNER = :SCHEMA";

		
			// ALL Methods Information
			protected const string AllObjectMethodQuery = @"
SELECT
    METHODS.OWNER,
    METHODS.TYPE_NAME NAME,  
    METHODS.METHOD_NAME,  
    METHODS.METHOD_NO,  
    METHODS.METHOD_TYPE,  
    METHODS.PARAMETERS,  
    METHODS.RESULTS,  
    METHODS.FINAL ,  
    METHODS.INSTANTIABLE ,  
    METHODS.OVERRIDING,  
    METHODS.INHERITED , 
    'METHODS' INFOTYPE 
FROM ALL_TYPE_METHODS METHODS
WHERE " + WhereClauseAllMeths;

			/// <summary>
			/// The METHODS. prefix is needed because the method queries alias ALL_TYPE_METHODS as
			/// METHODS.
			/// </summary>
			protected const string AllMethodsWhereCls = @"METHODS.TYPE_NAME = :NAME  
AND METHODS.OWNER = :SCHEMA";

			// ALL Result information
			protected const string ALLResultsWhereCls = @"RESULTS.TYPE_NAME=:NAME 
AND RESULTS.OWNER=:SCHEMA";

		
			// Object Type Initialize All information
			protected const string ObjectTypeInitializeAllQuery = @"
SELECT METHODS.OWNER OWNER,
    METHODS.TYPE_NAME NAME,
    METHODS.METHOD_NAME,  
    METHODS.METHOD_NO,  
    METHODS.METHOD_TYPE,  
    METHODS.PARAMETERS,  
    METHODS.RESULTS,  
    METHODS.FINAL  ,  
    METHODS.INSTANTIABLE  ,  
    METHODS.OVERRIDING,  
    METHODS.INHERITED , 
    NULL  TYPE_MOD,
    NULL  TYPE_OWNER,
    NULL  TYPE_NAME, 
    NULL  ATTR_NAME , 
    NULL  LENGTH,  
    NULL  PRECISION,  
    NULL  SCALE, 
    NULL  CHARACTER_SET_NAME, 
    NULL  ATTR_NO, 
    NULL  CREATED,  
    NULL  LAST_DDL_TIME,  
    NULL  ATTRIBUTES,  
    NULL  METHODS,  
    NULL  PREDEFINED,  
    NULL  INCOMPLETE,  
    NULL  SUPERTYPE_OWNER,  
    NULL  SUPERTYPE_NAME,  
    NULL  LOCAL_ATTRIBUTES,  
    NULL  LOCAL_METHODS,  
    NULL  STATUS,
    NULL  LINE,  
    NULL  TEXT,  
    '3METHODINFO'  INFOTYPE1,
    'METHODS'  INFOTYPE
FROM ALL_TYPE_METHODS METHODS
WHERE METHODS.TYPE_NAME=:NAME 
AND METHODS.OWNER=:SCHEMA
UNION ALL
SELECT OWNER,
    TYPE_NAME,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    INHERITED,  
    ATTR_TYPE_MOD, 
    ATTR_TYPE_OWNER,  
    ATTR_TYPE_NAME,  
    ATTR_NAME, 
    LENGTH,  
    PRECISION,  
    SCALE,  
    CHARACTER_SET_NAME,  
    ATTR_NO,  
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    '4ATTRINFO'  INFOTYPE1,
    'NONE'  INFOTYPE
FROM ALL_TYPE_ATTRS ATTRS 
WHERE TYPE_NAME = :NAME
AND OWNER = :SCHEMA
UNION ALL
SELECT
    TYP.OWNER,
    TYP.TYPE_NAME NAME,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    FINAL, 
    INSTANTIABLE, 
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL, 
    NULL, 
    ATTRIBUTES, 
    METHODS, 
    PREDEFINED, 
    INCOMPLETE, 
    SUPERTYPE_OWNER, 
    SUPERTYPE_NAME, 
    LOCAL_ATTRIBUTES, 
    LOCAL_METHODS, 
    NULL,
    NULL,
    NULL,
    '1OBJECTINFO'  INFOTYPE1,
    'NONE'  INFOTYPE
FROM ALL_TYPES TYP 
WHERE TYP.TYPE_NAME = :NAME
AND   TYP.OWNER = :SCHEMA
AND   TYP.TYPECODE = 'OBJECT'";

			/// <summary>
			/// This query is appended after UNION ALL to ObjectTypeInitializeAllQuery. It must
			/// produce the same 35 columns in the same positions: 31 NULLs, then LINE and TEXT at
			/// 32 and 33, then INFOTYPE1 and INFOTYPE. Column names come from the first branch of
			/// the union, so the aliases here have no effect. Adding a column to any branch of the
			/// initialize-all union means adding a NULL at the same position in every other branch
			/// and here.
			/// </summary>
			protected const string ObjectTypeInitializeAllSourceQuery =
@"SELECT
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    NULL,
    LINE, 
    TEXT, 
    '2SOURCEINFO'  INFOTYPE1,
    'NONE'  INFOTYPE
FROM   ALL_SOURCE SRC
WHERE  OWNER=:SCHEMA
AND    NAME = :NAME
AND    (TYPE = 'TYPE' ) ";

		
			// The not to big Object Type all query
			protected const string ObjectTypeInitializeQuery =
@"SELECT 
    OWNER,
    TYPE_NAME NAME,
    ATTRIBUTES, 
    METHODS, 
    PREDEFINED, 
    INCOMPLETE, 
    FINAL, 
    INSTANTIABLE, 
    SUPERTYPE_OWNER, 
    SUPERTYPE_NAME, 
    LOCAL_ATTRIBUTES, 
    LOCAL_METHODS, 
    'OBJECTINFO' INFOTYPE 
FROM ALL_TYPES 
WHERE TYPECODE = 'OBJECT' 
AND " + WhereClauseAllType;

		
			/// <summary>
			/// The initialize query already ends in "AND " before the placeholder, so this text
			/// must be a condition on its own, without a leading WHERE or AND.
			/// </summary>
			protected const string ObjectTypeInitWhereCls =
@"TYPE_NAME = :NAME
AND   OWNER = :SCHEMA";


			// Query for the type refresh information
			// The where clause should always be specifying the name and schema
			protected const string ObjectTypeRefreshQuery = @"SELECT 
    OBJ.OBJECT_NAME NAME,
    OBJ.OWNER,
    ATTRIBUTES, 
    METHODS, 
    PREDEFINED, 
    INCOMPLETE, 
    FINAL, 
    INSTANTIABLE, 
    SUPERTYPE_OWNER, 
    SUPERTYPE_NAME, 
    LOCAL_ATTRIBUTES, 
    LOCAL_METHODS, 
    NULL AS LINE, 
    NULL AS TEXT, 
    CREATED,
    LAST_DDL_TIME,
    STATUS,
    'OBJECTINFO' INFOTYPE 
FROM ALL_OBJECTS OBJ,ALL_TYPES TYP
WHERE TYP.TYPE_NAME = :NAME 
AND   TYP.TYPECODE = 'OBJECT'
AND   TYP.OWNER = :SCHEMA
AND OBJ.OWNER = TYP.OWNER
AND TYP.TYPE_NAME = OBJ.OBJECT_NAME
AND (OBJ.OBJECT_TYPE = 'TYPE')
AND SUBOBJECT_NAME IS NULL";


			/// <summary>
			/// This query is unioned with ObjectTypeRefreshQuery, so it must match its 18 columns
			/// position by position. LINE and TEXT sit at 13 and 14, lining up with NULL AS LINE
			/// and NULL AS TEXT there. Each NULL stands in for a column the other branch fills.
			/// </summary>
			protected const string ObjectTypeRefreshSourceQuery = @"SELECT  
    NULL, 
    NULL, 
    NULL, 
    NULL, 
    NULL, 
    NULL, 
    NULL, 
    NULL, 
    NULL, 
    NULL, 
    NULL, 
    NULL, 
    LINE, 
    TEXT, 
    NULL, 
    NULL, 
    NULL,
    'SOURCEINFO' 
FROM   ALL_SOURCE 
WHERE  OWNER=:SCHEMA 
AND    NAME = :NAME 
AND    (TYPE = 'TYPE')";

            
			protected const string ObjectTypeRefreshOrderByQuery = @"ORDER BY INFOTYPE,LINE";

			// String util routine ...
			// This is required because the SQL is no longer constant but depends on the subclass.
			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::AllObjectAttributeQueryPROP
			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::AllObjectAttributeQueryPROP#Flow{RET:AllObjectAttributeQueryPROP}[1:2]
			protected virtual string AllObjectAttributeQueryPROP => AllObjectAttributeQuery;

			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::AllObjectAttributeWhereClsPROP
			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::AllObjectAttributeWhereClsPROP#Flow{RET:AllObjectAttributeWhereClsPROP}[1:2]
			protected virtual string AllObjectAttributeWhereClsPROP => AllObjectAttributeWhereCls;

			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::AllObjectMethodQueryPROP
			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::AllObjectMethodQueryPROP#Flow{RET:AllObjectMethodQueryPROP}[1:2]
			protected virtual string AllObjectMethodQueryPROP => AllObjectMethodQuery;

			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::AllMethodsWhereClsPROP
			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::AllMethodsWhereClsPROP#Flow{RET:AllMethodsWhereClsPROP}[1:2]
			protected virtual string AllMethodsWhereClsPROP => AllMethodsWhereCls;

			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::ALLResultsWhereClsPROP
			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::ALLResultsWhereClsPROP#Flow{RET:ALLResultsWhereClsPROP}[1:2]
			protected virtual string ALLResultsWhereClsPROP => ALLResultsWhereCls;

			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::ObjectTypeInitializeAllQueryPROP
			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::ObjectTypeInitializeAllQueryPROP#Flow{RET:ObjectTypeInitializeAllQueryPROP}[1:2]
			protected virtual string ObjectTypeInitializeAllQueryPROP => ObjectTypeInitializeAllQuery;

			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::ObjectTypeInitializeAllSourceQueryPROP
			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::ObjectTypeInitializeAllSourceQueryPROP#Flow{RET:ObjectTypeInitializeAllSourceQueryPROP}[1:2]
			protected virtual string ObjectTypeInitializeAllSourceQueryPROP => ObjectTypeInitializeAllSourceQuery;

			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::ObjectTypeInitializeQueryPROP
			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::ObjectTypeInitializeQueryPROP#Flow{RET:ObjectTypeInitializeQueryPROP}[1:2]
			protected virtual string ObjectTypeInitializeQueryPROP => ObjectTypeInitializeQuery;

			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::ObjectTypeInitWhereClsPROP
			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::ObjectTypeInitWhereClsPROP#Flow{RET:ObjectTypeInitWhereClsPROP}[1:2]
			protected virtual string ObjectTypeInitWhereClsPROP => ObjectTypeInitWhereCls;
	
			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::ObjectTypeRefreshQueryPROP
			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::ObjectTypeRefreshQueryPROP#Flow{RET:ObjectTypeRefreshQueryPROP}[1:2]
			protected virtual string ObjectTypeRefreshQueryPROP => ObjectTypeRefreshQuery;

			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::ObjectTypeRefreshSourceQueryPROP
			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::ObjectTypeRefreshSourceQueryPROP#Flow{RET:ObjectTypeRefreshSourceQueryPROP}[1:2]
			protected virtual string ObjectTypeRefreshSourceQueryPROP => ObjectTypeRefreshSourceQuery;

			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::ObjectTypeRefreshOrderByQueryPROP
			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::ObjectTypeRefreshOrderByQueryPROP#Flow{RET:ObjectTypeRefreshOrderByQueryPROP}[1:2]
			protected virtual string ObjectTypeRefreshOrderByQueryPROP => ObjectTypeRefreshOrderByQuery;

			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::UnionClausePROP
			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::UnionClausePROP#Flow{RET:UnionClausePROP}[1:2]
			protected virtual string UnionClausePROP => UnionClause;
	
			// These routine determine which SQL to return
			// based on what is being Initialized and if 
			// For Batch a special SQL needs to be returned
			// For With a Where clause a default clause need to 
			// return 
			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::GetInitializeAllQuery()
			internal virtual string GetInitializeAllQuery()
			{
				// The getters read through the virtual ...PROP properties rather than the
				// constants directly. A constant declared again in a subclass only hides the base
				// one, so the 8i constants take effect only through the overridden properties. A
				// new version-specific query needs both a constant and a property override.
				return ObjectTypeInitializeAllQueryPROP;
			}

			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::GetInitializeAllSourceQuery()
			internal virtual string GetInitializeAllSourceQuery()
			{
				return ObjectTypeInitializeAllSourceQueryPROP;
			}

			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::GetRefreshOrderByQuery()
			internal virtual string GetRefreshOrderByQuery()
			{
				return ObjectTypeRefreshOrderByQueryPROP;
			}

			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::GetRefreshQuery()
			internal virtual string GetRefreshQuery()
			{
				return ObjectTypeRefreshQueryPROP;
			}

			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::GetRefreshSourceQuery()
			internal virtual string GetRefreshSourceQuery()
			{
				return ObjectTypeRefreshSourceQueryPROP;
			}

			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::GetUnionClause()
			internal virtual string GetUnionClause()
			{
				return UnionClausePROP;
			}

			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::GetInitializeQuery(bool pforBatch)
			internal virtual string GetInitializeQuery(bool pforBatch)
			{
				// pforBatch chooses whether the type placeholder is kept for the caller or
				// replaced with the name/schema condition.
				StringBuilder lSb = new StringBuilder();
				// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::GetInitializeQuery#Decl{ST:Batch}[1]
				// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::GetInitializeQuery#Decl{ST:Batch}[2]
				// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::GetInitializeQuery#Decl{ST:Batch}[2.1]
				// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::GetInitializeQuery#Decl{ST:Batch}[2.2]
				// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::GetInitializeQuery#Flow{ST:Batch}[1:2.1:3]
				// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::GetInitializeQuery#Flow{ST:Batch}[1:2.2:3]
				if (pforBatch)
				{
					// The trailing space keeps a condition or clause appended by the caller
					// separate from the placeholder token.
					lSb.Append(ObjectTypeInitializeQueryPROP).Append(" ");
				}
				else
				{
					// Replace swaps every occurrence of the token, and the query text holds
					// exactly one.
					lSb.Append(ObjectTypeInitializeQueryPROP.Replace(
							WhereClauseAllType, 
							ObjectTypeInitWhereClsPROP));
				}

				return lSb.ToString();
			}

			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::GetAllMethodQuery(bool pforBatch)
			internal virtual string GetAllMethodQuery(bool pforBatch)
			{
				// This method follows the same batch rule as GetInitializeQuery, but for the
				// method query and its placeholder.
				StringBuilder lSb = new StringBuilder();
				// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::GetAllMethodQuery#Decl{ST:Batch}[1]
				// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::GetAllMethodQuery#Decl{ST:Batch}[2]
				// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::GetAllMethodQuery#Decl{ST:Batch}[2.1]
				// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::GetAllMethodQuery#Decl{ST:Batch}[2.2]
				// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::GetAllMethodQuery#Flow{ST:Batch}[1:2.1:3]
				// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::GetAllMethodQuery#Flow{ST:Batch}[1:2.2:3]
				if (pforBatch)
				{
					// Unlike the attribute and type forms, no trailing space is added here. Text
					// appended by a caller must bring its own separator.
					lSb.Append(AllObjectMethodQueryPROP);
				}
				else
				{
					lSb.Append(AllObjectMethodQueryPROP.Replace(
						WhereClauseAllMeths, 
						AllMethodsWhereClsPROP));
				}

				return lSb.ToString();
			}

			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::GetAllAttributeQuery(bool pforBatch)
			internal virtual string GetAllAttributeQuery(bool pforBatch)
			{
				// This method follows the same batch rule, for the attribute query. Both branches
				// end in a space.
				StringBuilder lSb = new StringBuilder();
				// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::GetAllAttributeQuery#Decl{ST:Batch}[1]
				// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::GetAllAttributeQuery#Decl{ST:Batch}[2]
				// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::GetAllAttributeQuery#Decl{ST:Batch}[2.1]
				// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::GetAllAttributeQuery#Decl{ST:Batch}[2.2]
				// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::GetAllAttributeQuery#Flow{ST:Batch}[1:2.1:3]
				// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList::GetAllAttributeQuery#Flow{ST:Batch}[1:2.2:3]
				if (pforBatch)
				{
					lSb.Append(AllObjectAttributeQueryPROP).Append(" ");
				}
				else
				{
					// In the non-batch form the result binds :NAME and :SCHEMA, so the caller must
					// supply both parameters.
					lSb.Append(AllObjectAttributeQueryPROP.Replace(
						WhereClauseAllAttrs, 
						AllObjectAttributeWhereClsPROP));
					lSb.Append(" ");
				}
				return lSb.ToString();
			}

			// CDecl: Root#ObjectTypeSQLContainer::BaseSQLList#UnionClause:PROTECTED
			protected string UnionClause = "UNION ALL";
		}

		// Class representing the SQLs for 9i
		// Most SQLs are same as 9i except
		// For behaviour in 9.2
		// CDecl: Root#ObjectTypeSQLContainer::SQLList9i
		private class SQLList9i : BaseSQLList
		{

			// The SQL based are all same except for subtle data version issue. 
			// The get routines are overidden to retutn the corresct value
			// There is no use of Performing a query using Factory methods.
			// CDecl: Root#ObjectTypeSQLContainer::SQLList9i#m_instance:STATIC
			private static SQLList9i m_instance;

			// CDecl: Root#ObjectTypeSQLContainer::SQLList9i::GetInstance()
			// CDecl: Root#ObjectTypeSQLContainer::SQLList9i::GetInstance#Decl{ST:new}[1]
			// CDecl: Root#ObjectTypeSQLContainer::SQLList9i::GetInstance#Decl{ST:new}[2]
			// CDecl: Root#ObjectTypeSQLContainer::SQLList9i::GetInstance#Flow{ST:new}[1:2:3]
			internal static BaseSQLList GetInstance()
			{
				// CDecl: Root#ObjectTypeSQLContainer::SQLList9i::GetInstance#Flow{#Flow}[G:1:T]
				if (m_instance == null)
				{
					// CDecl: Root#ObjectTypeSQLContainer::SQLList9i::GetInstance#Decl{T}[1]
					m_instance = new SQLList9i();
				}
				// CDecl: Root#ObjectTypeSQLContainer::SQLList9i::GetInstance#Decl{F}[1]
				// CDecl: Root#ObjectTypeSQLContainer::SQLList9i::GetInstance#Flow{#Flow}[G:1:F]
				// CDecl: Root#ObjectTypeSQLContainer::SQLList9i::GetInstance#Flow{#Flow}[E:2]
				return m_instance;
			}
		}


		// Class representing the SQLs for 8i
		// Some SQLs vary based on version like 8i does not display
		// Attribute INHERITED, so the SQL is overidden.
		// Similarly some columns dont exist in 8i but has to be NULL selected so 
		// That ADO can create a table based of the query.
		// CDecl: Root#ObjectTypeSQLContainer::SQLList8i
		private class SQLList8i : BaseSQLList
		{



            // CDecl: Root#ObjectTypeSQLContainer::SQLList8i::AllObjectAttributeQuery:NONE
			protected const string AllObjectAttributeQuery = @"SELECT
    OWNER,
    TYPE_NAME NAME,
    ATTR_NAME, 
    ATTR_TYPE_MOD TYPE_MOD, 
    ATTR_TYPE_OWNER TYPE_OWNER,  
    ATTR_TYPE_NAME TYPE_NAME,  
    LENGTH ,  
    PRECISION,  
    SCALE,  
    CHARACTER_SET_NAME,  
    ATTR_NO,  
    'ATTRINFO' INFOTYPE 
FROM ALL_TYPE_ATTRS
WHERE " + WhereClauseAllAttrs;

            
			// CDecl: Root#ObjectTypeSQLContainer::SQLList8i::AllObjectMethodQuery:NONE
			protected const string AllObjectMethodQuery = @"
SELECT
    METHODS.OWNER,
    METHODS.TYPE_NAME NAME,  
    METHODS.METHOD_NAME,  
    METHODS.METHOD_NO,  
    METHODS.METHOD_TYPE,  
    METHODS.PARAMETERS,  
    METHODS.RESULTS,  
    'METHODS' INFOTYPE 
FROM ALL_TYPE_METHODS METHODS
WHERE " + WhereClauseAllMeths;

            
			// CDecl: Root#ObjectTypeSQLContainer::SQLList8i::ObjectTypeInitializeQuery:NONE
			protected const string ObjectTypeInitializeQuery =
@"SELECT 
    OWNER,
    TYPE_NAME NAME,
    ATTRIBUTES, 
    METHODS, 
    PREDEFINED, 
    INCOMPLETE, 
    'OBJECTINFO' INFOTYPE 
    FROM ALL_TYPES 
    WHERE TYPECODE = 'OBJECT' 
    AND " + WhereClauseAllType;

		
			// CDecl: Root#ObjectTypeSQLContainer::SQLList8i::ObjectTypeRefreshQuery:NONE
			protected const string ObjectTypeRefreshQuery = @"SELECT 
    TYP.OWNER,
    TYP.TYPE_NAME NAME,
    ATTRIBUTES, 
    METHODS, 
    PREDEFINED, 
    INCOMPLETE, 
    TO_CHAR(NULL) AS LINE, 
    TO_CHAR(NULL) AS TEXT, 
    CREATED,
    LAST_DDL_TIME,
    STATUS,
    'OBJECTINFO' INFOTYPE 
FROM ALL_OBJECTS OBJ,ALL_TYPES TYP
WHERE TYP.TYPE_NAME = :TYPENAME 
AND   TYP.TYPECODE = 'OBJECT'
AND   TYP.OWNER = :TYPESCHEMA
AND OBJ.OWNER = TYP.OWNER
AND TYP.TYPE_NAME = OBJ.OBJECT_NAME
AND (OBJ.OBJECT_TYPE = 'TYPE')
AND SUBOBJECT_NAME IS NULL";

			// CDecl: Root#ObjectTypeSQLContainer::SQLList8i::ObjectTypeRefreshSourceQuery:NONE
			protected const string ObjectTypeRefreshSourceQuery = @"SELECT  
    OWNER,
    NAME,
    TO_NUMBER(NULL), 
    TO_NUMBER(NULL),  
    TO_CHAR(NULL), 
    TO_CHAR(NULL), 
    LINE, 
    TEXT, 
    TO_DATE(NULL), 
    TO_DATE(NULL), 
    TO_CHAR(NULL),
    'SOURCEINFO' 
FROM   ALL_SOURCE 
WHERE  OWNER=:TYPESCHEMA 
AND    NAME = :TYPENAME 
AND    (TYPE = 'TYPE')";

           
			// CDecl: Root#ObjectTypeSQLContainer::SQLList8i::ObjectTypeInitializeAllQuery:NONE
			protected const string ObjectTypeInitializeAllQuery = @"
SELECT METHODS.OWNER,
    METHODS.TYPE_NAME NAME,
    METHODS.METHOD_NAME,  
    METHODS.METHOD_NO,  
    METHODS.METHOD_TYPE,  
    METHODS.PARAMETERS,  
    METHODS.RESULTS,  
    NULL TYPE_MOD,  
    NULL TYPE_OWNER,  
    NULL TYPE_NAME,  
    TO_CHAR(NULL)  ATTR_NAME , 
    TO_NUMBER(NULL)  LENGTH,  
    TO_NUMBER(NULL)  PRECISION,  
    TO_NUMBER(NULL)  SCALE, 
    TO_CHAR(NULL)  CHARACTER_SET_NAME, 
    TO_NUMBER(NULL)  ATTR_NO, 
    TO_DATE(NULL)  CREATED,  
    TO_DATE(NULL)  LAST_DDL_TIME,  
    TO_NUMBER(NULL)  ATTRIBUTES,  
    TO_NUMBER(NULL)  METHODS,  
    TO_CHAR(NULL)  PREDEFINED,  
    TO_CHAR(NULL)  INCOMPLETE,  
    TO_CHAR(NULL)  STATUS,
    TO_NUMBER(NULL)  LINE,  
    TO_CHAR(NULL)  TEXT,  
    '3METHODINFO'  INFOTYPE1,
    'PARAMETERS'  INFOTYPE
FROM ALL_TYPE_METHODS METHODS
WHERE METHODS.TYPE_NAME=:NAME 
AND METHODS.OWNER=:SCHEMA
UNION ALL
SELECT OWNER,
    TYPE_NAME NAME,
    TO_CHAR(NULL),
    TO_NUMBER(NULL),
    TO_CHAR(NULL),
    TO_NUMBER(NULL),
    TO_NUMBER(NULL),
    ATTR_TYPE_MOD, 
    ATTR_TYPE_OWNER,  
    ATTR_TYPE_NAME,  
    ATTR_NAME, 
    LENGTH,  
    PRECISION,  
    SCALE,  
    CHARACTER_SET_NAME,  
    ATTR_NO,  
    TO_DATE(NULL),
    TO_DATE(NULL),
    TO_NUMBER(NULL),
    TO_NUMBER(NULL),
    TO_CHAR(NULL),
    TO_CHAR(NULL),
    TO_CHAR(NULL),
    TO_NUMBER(NULL),
    TO_CHAR(NULL),
    '4ATTRINFO'  INFOTYPE1,
    'NONE'  INFOTYPE
FROM ALL_TYPE_ATTRS ATTRS 
WHERE TYPE_NAME = :NAME
AND OWNER = :SCHEMA
UNION ALL
SELECT TYP.OWNER,
    TYP.TYPE_NAME NAME,
    TO_CHAR(NULL),
    TO_NUMBER(NULL),
    TO_CHAR(NULL),
    TO_NUMBER(NULL),
    TO_NUMBER(NULL),
    TO_CHAR(NULL),
    TO_CHAR(NULL),
    TO_CHAR(NULL),
    TO_CHAR(NULL),
    TO_NUMBER(NULL),
    TO_NUMBER(NULL),
    TO_NUMBER(NULL),
    TO_CHAR(NULL),
    TO_NUMBER(NULL),
    NULL, 
    NULL, 
    ATTRIBUTES, 
    METHODS, 
    PREDEFINED, 
    INCOMPLETE, 
    NULL,
    TO_NUMBER(NULL),
    TO_CHAR(NULL),
    '1OBJECTINFO'  INFOTYPE1,
    'NONE'  INFOTYPE
FROM ALL_TYPES TYP
WHERE TYP.TYPE_NAME = :NAME
AND   TYP.OWNER = :SCHEMA
AND   TYP.TYPECODE = 'OBJECT'";

		
			// CDecl: Root#ObjectTypeSQLContainer::SQLList8i::ObjectTypeInitializeAllSourceQuery:NONE
			protected const string ObjectTypeInitializeAllSourceQuery =
@"
SELECT
    OWNER,
    NAME,
    TO_CHAR(NULL),
    TO_NUMBER(NULL),
    TO_CHAR(NULL),
    TO_NUMBER(NULL),
    TO_NUMBER(NULL),
    TO_CHAR(NULL),
    TO_CHAR(NULL),
    TO_CHAR(NULL),
    TO_CHAR(NULL),
    TO_NUMBER(NULL),
    TO_NUMBER(NULL),
    TO_NUMBER(NULL),
    TO_CHAR(NULL),
    TO_NUMBER(NULL),
    TO_DATE(NULL),
    TO_DATE(NULL),
    TO_NUMBER(NULL),
    TO_NUMBER(NULL),
    TO_CHAR(NULL),
    TO_CHAR(NULL),
    TO_CHAR(NULL),
    LINE, 
    TEXT, 
    '2SOURCEINFO'  INFOTYPE1,
    'NONE'  INFOTYPE
FROM   ALL_SOURCE SRC
WHERE  OWNER=:SCHEMA
AND    NAME = :NAME 
AND    (TYPE = 'TYPE' ) ";

			// CDecl: Root#ObjectTypeSQLContainer::SQLList8i#m_instance:STATIC
			private static SQLList8i m_instance;

			// CDecl: Root#ObjectTypeSQLContainer::SQLList8i::GetInstance()
			// CDecl: Root#ObjectTypeSQLContainer::SQLList8i::GetInstance#Decl{ST:new}[1]
			// CDecl: Root#ObjectTypeSQLContainer::SQLList8i::GetInstance#Decl{ST:new}[2]
			// CDecl: Root#ObjectTypeSQLContainer::SQLList8i::GetInstance#Flow{ST:new}[1:2:3]
			internal static BaseSQLList GetInstance()
			{
				// CDecl: Root#ObjectTypeSQLContainer::SQLList8i::GetInstance#Flow{#Flow}[G:1:T]
				if (m_instance == null)
				{
					// CDecl: Root#ObjectTypeSQLContainer::SQLList8i::GetInstance#Decl{T}[1]
					m_instance = new SQLList8i();
				}
				// CDecl: Root#ObjectTypeSQLContainer::SQLList8i::GetInstance#Decl{F}[1]
				// CDecl: Root#ObjectTypeSQLContainer::SQLList8i::GetInstance#Flow{#Flow}[G:1:F]
				// CDecl: Root#ObjectTypeSQLContainer::SQLList8i::GetInstance#Flow{#Flow}[E:2]
				return m_instance;
			}

			// The attribute query is overidden for 8i. 8i does not have a INHERITED Column
			// CDecl: Root#ObjectTypeSQLContainer::SQLList8i::AllObjectAttributeQueryPROP
			// CDecl: Root#ObjectTypeSQLContainer::SQLList8i::AllObjectAttributeQueryPROP#Flow{RET:AllObjectAttributeQueryPROP}[1:2]
			protected override string AllObjectAttributeQueryPROP => AllObjectAttributeQuery;


			// These are columns that do not exist in 8i
			// CDecl: Root#ObjectTypeSQLContainer::SQLList8i::AllObjectMethodQueryPROP
			// CDecl: Root#ObjectTypeSQLContainer::SQLList8i::AllObjectMethodQueryPROP#Flow{RET:AllObjectMethodQueryPROP}[1:2]
			protected override string AllObjectMethodQueryPROP => AllObjectMethodQuery;

			// CDecl: Root#ObjectTypeSQLContainer::SQLList8i::ObjectTypeInitializeQueryPROP
			// CDecl: Root#ObjectTypeSQLContainer::SQLList8i::ObjectTypeInitializeQueryPROP#Flow{RET:ObjectTypeInitializeQueryPROP}[1:2]
			protected override string ObjectTypeInitializeQueryPROP => ObjectTypeInitializeQuery;

			// CDecl: Root#ObjectTypeSQLContainer::SQLList8i::ObjectTypeRefreshQueryPROP
			// CDecl: Root#ObjectTypeSQLContainer::SQLList8i::ObjectTypeRefreshQueryPROP#Flow{RET:ObjectTypeRefreshQueryPROP}[1:2]
			protected override string ObjectTypeRefreshQueryPROP => ObjectTypeRefreshQuery;

			// CDecl: Root#ObjectTypeSQLContainer::SQLList8i::ObjectTypeRefreshSourceQueryPROP
			// CDecl: Root#ObjectTypeSQLContainer::SQLList8i::ObjectTypeRefreshSourceQueryPROP#Flow{RET:ObjectTypeRefreshSourceQueryPROP}[1:2]
			protected override string ObjectTypeRefreshSourceQueryPROP => ObjectTypeRefreshSourceQuery;

			// CDecl: Root#ObjectTypeSQLContainer::SQLList8i::ObjectTypeInitializeAllQueryPROP
			// CDecl: Root#ObjectTypeSQLContainer::SQLList8i::ObjectTypeInitializeAllQueryPROP#Flow{RET:ObjectTypeInitializeAllQueryPROP}[1:2]
			protected override string ObjectTypeInitializeAllQueryPROP => ObjectTypeInitializeAllQuery;

			// CDecl: Root#ObjectTypeSQLContainer::SQLList8i::ObjectTypeInitializeAllSourceQueryPROP
			// CDecl: Root#ObjectTypeSQLContainer::SQLList8i::ObjectTypeInitializeAllSourceQueryPROP#Flow{RET:ObjectTypeInitializeAllSourceQueryPROP}[1:2]
			protected override string ObjectTypeInitializeAllSourceQueryPROP => ObjectTypeInitializeAllSourceQuery;
		}

		// Placeholders for the Future.
		// CDecl: Root#ObjectTypeSQLContainer::SQLList10g
		private class SQLList10g : BaseSQLList
		{
			// CDecl: Root#ObjectTypeSQLContainer::SQLList10g#m_instance:STATIC
			private static SQLList10g m_instance;

			// CDecl: Root#ObjectTypeSQLContainer::SQLList10g::GetInstance()
			// CDecl: Root#ObjectTypeSQLContainer::SQLList10g::GetInstance#Decl{ST:new}[1]
			// CDecl: Root#ObjectTypeSQLContainer::SQLList10g::GetInstance#Decl{ST:new}[2]
			// CDecl: Root#ObjectTypeSQLContainer::SQLList10g::GetInstance#Flow{ST:new}[1:2:3]
			internal static BaseSQLList GetInstance()
			{
				// CDecl: Root#ObjectTypeSQLContainer::SQLList10g::GetInstance#Flow{#Flow}[G:1:T]
				if (m_instance == null)
				{
					// CDecl: Root#ObjectTypeSQLContainer::SQLList10g::GetInstance#Decl{T}[1]
					m_instance = new SQLList10g();
				}
				// CDecl: Root#ObjectTypeSQLContainer::SQLList10g::GetInstance#Decl{F}[1]
				// CDecl: Root#ObjectTypeSQLContainer::SQLList10g::GetInstance#Flow{#Flow}[G:1:F]
				// CDecl: Root#ObjectTypeSQLContainer::SQLList10g::GetInstance#Flow{#Flow}[E:2]
				return m_instance;
			}
		}
	}
}
