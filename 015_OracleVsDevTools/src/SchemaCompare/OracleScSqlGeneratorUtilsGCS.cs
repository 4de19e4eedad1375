/*
 * Builds the SQL WHERE clauses, bind parameters and client-side DataView filters that limit
 * dictionary queries to the objects chosen for a schema comparison, and runs those queries.
 * GetWhereClause picks the names to restrict by, either from the population context or from parent
 * objects already loaded by GetParentObjectsFetched. It then either binds up to twenty names in an
 * IN list, or queries by owner alone and returns the name list as a filter string.
 * CreateCommandToExecute gets SQL, parameters and filter from GetBasicSQLForGCS and builds the
 * command. ExecuteCommandAndGetDataView then applies that filter to the rows it loads.
 * ModifyComparisonOptionsToReflectSelObjectTypes separately switches comparison options on or off
 * according to the object types selected, recursing through nested entity states.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Data;
using System.Data.Common;
using Oracle.Management.Omo;
using System.Windows.Forms;
using SysGlobalization = System.Globalization;
using ErrorHandler = Microsoft.VisualStudio.ErrorHandler;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScSqlGeneratorUtilsGCS
    {
        /// <summary>
        /// Bind parameter names are made from these formats with a 1-based index, giving
        /// PARAMETER_OWNER1 for the owner and PARAMETER_NAME1, PARAMETER_NAME2 and so on for names.
        /// Both clause builders always use index 1 for the owner.
        /// </summary>
        const string s_strParamOwnerFormat = "PARAMETER_OWNER{0}";
        const string s_strParamNameFormat = "PARAMETER_NAME{0}";
        /// <summary>
        /// Up to this many names are sent to the server as individual bind parameters in an IN
        /// list. With 21 or more names, the server query is limited only by owner, and the names
        /// move into a DataView filter that is applied after the rows are loaded.
        /// </summary>
        const int s_nObjCountThreshold = 20;

        /// <summary>
        /// Removes materialized-view container tables and materialized-view log tables from a table
        /// listing. Its correlated subqueries refer to ALL_TABLES.OWNER, so it only works in a
        /// query over ALL_TABLES. Because it ends in "AND", another condition must always be
        /// appended after it.
        /// </summary>
        internal const String RelTablFilter = " TABLE_NAME NOT IN (SELECT MVIEW_NAME FROM ALL_MVIEWS WHERE ALL_MVIEWS.OWNER = ALL_TABLES.OWNER) AND \r\n" +
                                              "                                             TABLE_NAME NOT IN (SELECT LOG_TABLE FROM ALL_MVIEW_LOGS WHERE ALL_MVIEW_LOGS.LOG_OWNER = ALL_TABLES.OWNER) AND ";
        /// <summary>
        /// Returns the names of objects already present in the first schema of the source model,
        /// which are used to restrict a child query to parents that were actually fetched. Indexes
        /// take relational and XML table names, and triggers take table names or view names
        /// depending on searchViews. Other aggregates use the parent type: constraints and indexes
        /// read names from setOfParentObjects, while the other types read the matching schema
        /// collection. When there is no schema, the result is an empty list and strSchemaName is
        /// empty.
        /// </summary>
        internal static List<String> GetParentObjectsFetched(IEnumerable<IOracleScObject> setOfParentObjects, 
            OracleScObjectType scParentObjType, OracleScDbPopulationProcessingContextGCS populationContext, out string strSchemaName, 
            OracleScObjectType childobjType, OracleScAggregateType scAggObjType, Boolean searchViews)
        {
            List<String> objectsFetched = new List<String>();
            IEnumerable<IOracleScObject> setOfObjects = null;
            strSchemaName = String.Empty;
            // With no schema data at all, the method returns an empty list. GetWhereClause turns
            // that empty list into an empty WHERE clause when restricting to fetched parents.
            if (populationContext.SourceModel.Schemas.TypedData != null)
            {
                OracleScSchema scSchema = null;
                // Only the first schema yielded is used. Names and the owner value for the query
                // all come from it, and any other schemas are ignored.
                IEnumerator enumerator = populationContext.SourceModel.Schemas.TypedData.GetEnumerator();
                if (enumerator.MoveNext())
                {
                    scSchema = (enumerator.Current as OracleScSchema);
                }
                if (scSchema != null)
                {
                    strSchemaName = scSchema.Name;
                    // Index queries are restricted to both relational and XML table names. The
                    // Contains check keeps a name that appears in both sets from being listed
                    // twice.
                    if (scAggObjType == OracleScAggregateType.Indexes)
                    {
                        setOfObjects = scSchema.Tables.RelationalTables.TypedData;
                        if (setOfObjects != null)
                        {
                            foreach (OracleScObject scObj in setOfObjects)
                            {
                                if (!objectsFetched.Contains(scObj.Name))
                                {
                                    objectsFetched.Add(scObj.Name);
                                }
                            }
                        }
                        setOfObjects = scSchema.Tables.XMLTables.TypedData;
                        if (setOfObjects != null)
                        {
                            foreach (OracleScObject scObj in setOfObjects)
                            {
                                if (!objectsFetched.Contains(scObj.Name))
                                {
                                    objectsFetched.Add(scObj.Name);
                                }
                            }
                        }
                    }
                    else if (scAggObjType == OracleScAggregateType.Triggers)
                    {
                        // searchViews decides between table triggers and view triggers. For views,
                        // both XML and relational view names are collected with the same duplicate
                        // check.
                        if (!searchViews)
                        {
                            setOfObjects = scSchema.Tables.RelationalTables.TypedData;
                            if (setOfObjects != null)
                            {
                                foreach (OracleScObject scObj in setOfObjects)
                                {
                                    if (!objectsFetched.Contains(scObj.Name))
                                    {
                                        objectsFetched.Add(scObj.Name);
                                    }
                                }
                            }
                            setOfObjects = scSchema.Tables.XMLTables.TypedData;
                            if (setOfObjects != null)
                            {
                                foreach (OracleScObject scObj in setOfObjects)
                                {
                                    if (!objectsFetched.Contains(scObj.Name))
                                    {
                                        objectsFetched.Add(scObj.Name);
                                    }
                                }
                            }
                        }
                        else
                        {
                            setOfObjects = scSchema.Views.XMLViews.TypedData;
                            if (setOfObjects != null)
                            {
                                foreach (OracleScObject scObj in setOfObjects)
                                {
                                    if (!objectsFetched.Contains(scObj.Name))
                                    {
                                        objectsFetched.Add(scObj.Name);
                                    }
                                }
                            }
                            setOfObjects = scSchema.Views.RelationalViews.TypedData;
                            if (setOfObjects != null)
                            {
                                foreach (OracleScObject scObj in setOfObjects)
                                {
                                    if (!objectsFetched.Contains(scObj.Name))
                                    {
                                        objectsFetched.Add(scObj.Name);
                                    }
                                }
                            }
                        }
                    }
                    else //Constraints
                    {
                        // A parent type not listed here leaves setOfObjects null and the list
                        // empty. The constraint and index cases read from setOfParentObjects
                        // instead of from the schema.
                        switch (scParentObjType)
                        {
                            case OracleScObjectType.RelationalTable: setOfObjects = scSchema.Tables.RelationalTables.TypedData; break;
                            case OracleScObjectType.RelationalView: setOfObjects = scSchema.Views.RelationalViews.TypedData; break;
                            case OracleScObjectType.Procedure: setOfObjects = scSchema.Procedures.TypedData; break;
                            case OracleScObjectType.Function: setOfObjects = scSchema.Functions.TypedData; break;
                            case OracleScObjectType.Sequence: setOfObjects = scSchema.Sequences.TypedData; break;
                            case OracleScObjectType.Synonym: setOfObjects = scSchema.Synonyms.TypedData; break;
                            case OracleScObjectType.Package: setOfObjects = scSchema.Packages.TypedData; break;
                            case OracleScObjectType.XMLTable: setOfObjects = scSchema.Tables.XMLTables.TypedData; break;
                            case OracleScObjectType.Constraint:
                                // Every item in setOfParentObjects must be an OracleScConstraint,
                                // or the foreach cast throws. The table names are collected once
                                // each, so two constraints on table T give the single entry T.
                                foreach (OracleScConstraint scConstraint in setOfParentObjects)
                                {
                                    if (!objectsFetched.Contains(scConstraint.TableName))
                                    {
                                        objectsFetched.Add(scConstraint.TableName);
                                    }
                                }
                                break;
                            case OracleScObjectType.Index:
                                foreach (OracleScIndex scIndex in setOfParentObjects)
                                {
                                    if (!objectsFetched.Contains(scIndex.Name))
                                    {
                                        objectsFetched.Add(scIndex.Name);
                                    }
                                }
                                break;
                        }
                        // Unlike the other branches, names from a schema collection are added
                        // without a duplicate check.
                        if (setOfObjects != null)
                        {
                            foreach (OracleScObject scObj in setOfObjects)
                            {
                                objectsFetched.Add(scObj.Name);
                            }
                        }
                    }
                }
            }
            return objectsFetched;
        }

        /// <summary>
        /// Returns the WHERE text and appends the bind parameters it uses to lstParameters. Any
        /// name list too long to bind is returned in strFilter for client-side use instead. With no
        /// aggregate and no child type, the query is for top-level objects and the names come from
        /// ObjectsToPopulate. Otherwise it is a child query, and bFetchOnlyForParentObjsFetched
        /// chooses between already-loaded parents and ObjectsToPopulate. The name-column and alias
        /// arguments must describe the same columns, because the SQL clause uses the first pair and
        /// the filter uses the aliases.
        /// </summary>
        internal static string GetWhereClause(OracleScAggregateType scAggObjType, OracleScObjectType scChildObjType, OracleScObjectType scParentObjType, 
            OracleScDbPopulationProcessingContextGCS populationContext, List<DbParameter> lstParameters, IEnumerable<IOracleScObject> setOfParentObjects, 
            string strOwnerColumn, string strNameColumn, string strOwnerColumnAlias, string strNameColumnAlias, out string strFilter, 
            Boolean bFetchOnlyForParentObjsFetched, Boolean searchViews = false)
        {
            strFilter = String.Empty;
            string strWhere = String.Empty;
            List<String> schemaObjectsToFetch = null;
            string strSchemaName = String.Empty;
            // ObjectsToPopulate pairs the schema name (Key) with a map from object type to the
            // names selected for that type. A type that is absent from the map means no names were
            // picked for it.
            if (scAggObjType == OracleScAggregateType.None && scChildObjType == OracleScObjectType.None)
            {
                KeyValuePair<string, Dictionary<OracleScObjectType, List<string>>> kvp = populationContext.ObjectsToPopulate;
                strSchemaName = kvp.Key;
                if (kvp.Value.ContainsKey(scParentObjType))
                {
                    schemaObjectsToFetch = kvp.Value[scParentObjType];
                }
                // With no name list, every object of the owner is queried, and any category filter
                // for this type becomes the client-side filter. For relational tables the result
                // is RelTablFilter followed by " (owner=:PARAMETER_OWNER1) ", which satisfies that
                // filter's trailing AND.
                if (schemaObjectsToFetch == null)
                {
                    if (scParentObjType == OracleScObjectType.RelationalTable)
                    {
                        strWhere = RelTablFilter;
                    }
                    strWhere += GetWhereClauseToFetchOnlySelectedObjects(lstParameters, populationContext, schemaObjectsToFetch,
                        strSchemaName, strOwnerColumn, strNameColumn);
                    if (populationContext.CategoryFilters.ContainsKey(scParentObjType))
                    {
                        strFilter = populationContext.CategoryFilters[scParentObjType];
                    }
                }
                else if (schemaObjectsToFetch.Count <= s_nObjCountThreshold)
                {
                    // Twenty names or fewer are bound directly, so the server returns only those
                    // objects and strFilter stays empty.
                    strWhere = GetWhereClauseToFetchOnlySelectedObjects(lstParameters, populationContext, schemaObjectsToFetch,
                        strSchemaName, strOwnerColumn, strNameColumn);
                }
                else
                {
                    // Above the threshold, the server query is limited to the owner, and strFilter
                    // receives the name list for the DataView.
                    if (scParentObjType == OracleScObjectType.RelationalTable)
                    {
                        strWhere = RelTablFilter;
                    }
                    strWhere += GetWhereClauseToFetchAllObjects(lstParameters, populationContext, schemaObjectsToFetch,
                        strSchemaName, strOwnerColumn, strNameColumn, strOwnerColumnAlias, strNameColumnAlias, out strFilter);
                }
            }
            else
            {
                // For child objects such as constraints, indexes or triggers, the names restrict
                // the parent column. Only children of those parents are read.
                if (bFetchOnlyForParentObjsFetched)
                {
                    schemaObjectsToFetch = GetParentObjectsFetched(setOfParentObjects, scParentObjType, populationContext, out strSchemaName,
                        scChildObjType, scAggObjType, searchViews);
                }
                else
                {
                    KeyValuePair<string, Dictionary<OracleScObjectType, List<string>>> kvp = populationContext.ObjectsToPopulate;
                    strSchemaName = kvp.Key;
                    if (kvp.Value.ContainsKey(scParentObjType))
                    {
                        schemaObjectsToFetch = kvp.Value[scParentObjType];
                    }
                }
                // When the fetched parent list is empty, no condition is built at all. If
                // bFetchOnlyForParentObjsFetched is false and the parent kind is missing from
                // ObjectsToPopulate, schemaObjectsToFetch stays null and an owner-only condition is built.
                if ((schemaObjectsToFetch != null) && (schemaObjectsToFetch.Count == 0) && (bFetchOnlyForParentObjsFetched == true))
                {
                    strWhere = String.Empty;
                }
                else if (schemaObjectsToFetch == null || schemaObjectsToFetch.Count <= s_nObjCountThreshold)
                {
                    strWhere = GetWhereClauseToFetchOnlySelectedObjects(lstParameters, populationContext, schemaObjectsToFetch,
                        strSchemaName, strOwnerColumn, strNameColumn);
                }
                else
                {
                    strWhere = GetWhereClauseToFetchAllObjects(lstParameters, populationContext, schemaObjectsToFetch,
                        strSchemaName, strOwnerColumn, strNameColumn, strOwnerColumnAlias, strNameColumnAlias, out strFilter);
                }

                // Source queries also filter on TYPE through :PARAMETER1. No parameter of that
                // name is added here, so the code that builds the SQL must bind it. The leading "
                // AND " is used only when a condition already exists.
                if (scChildObjType == OracleScObjectType.CodeObjectSource)
                {
                    if (String.IsNullOrWhiteSpace(strWhere))
                    {
                        strWhere += " TYPE=:PARAMETER1";
                    }
                    else
                    {
                        strWhere += " AND TYPE=:PARAMETER1";
                    }
                }
            }
            return strWhere;
        }

        /// <summary>
        /// Builds an owner condition, plus an IN list when names are given, and adds one Varchar2
        /// input parameter per placeholder. For example, with the names A, B and C and columns
        /// OWNER and NAME, the result is " (OWNER=:PARAMETER_OWNER1 AND NAME IN(:PARAMETER_NAME1 ,
        /// :PARAMETER_NAME2 , :PARAMETER_NAME3 ))", and four parameters are added.
        /// </summary>
        private static string GetWhereClauseToFetchOnlySelectedObjects(List<DbParameter> lstParameters,
            OracleScDbPopulationProcessingContextGCS populationContext, List<string> lstObjNames, string strSchemaName,
            string strOwnerColumn, string strNameColumn)
        {
            StringBuilder sbNameWhere = new StringBuilder();
            String strParamName;
            String strOwnerParamName = String.Format(s_strParamOwnerFormat, 1);
            // A null list means "all objects of the schema", so only the owner condition and its
            // single parameter are produced.
            if (lstObjNames == null)
            {
                sbNameWhere.Append(String.Format(" ({0}=:{1}) ", strOwnerColumn, strOwnerParamName));
                lstParameters.Add(populationContext.DbProvider.CreateDbProviderParameter(
                        strOwnerParamName, "Varchar2", strSchemaName, ParameterDirection.Input));
            }
            else
            {
                sbNameWhere.Append(String.Format(
                    " ({0}=:{1} AND {2} IN(", strOwnerColumn, strOwnerParamName, strNameColumn));

                lstParameters.Add(populationContext.DbProvider.CreateDbProviderParameter(
                        strOwnerParamName, "Varchar2", strSchemaName, ParameterDirection.Input));

                int i = 0;
                foreach (String strName in lstObjNames)
                {
                    if (i != 0)
                    {
                        sbNameWhere.Append(", ");
                    }

                    // The counter is incremented before it is formatted, so the numbering starts
                    // at PARAMETER_NAME1. The comma is written only from the second name on.
                    strParamName = String.Format(s_strParamNameFormat, ++i);
                    sbNameWhere.Append(String.Format(":{0} ", strParamName));
                    lstParameters.Add(populationContext.DbProvider.CreateDbProviderParameter(
                        strParamName, "Varchar2", strName, ParameterDirection.Input));
                }
                sbNameWhere.Append("))");
            }
            return sbNameWhere.ToString();
        }
        /// <summary>
        /// Splits the restriction in two. The SQL gets only the owner condition with its one bound
        /// parameter, and strFilter gets owner and names as quoted literals over the alias columns.
        /// For example, with schema S, names A and B'C, and aliases O and N, the filter is " (O='S'
        /// AND N IN('A' , 'B''C' ))".
        /// </summary>
        private static string GetWhereClauseToFetchAllObjects(List<DbParameter> lstParameters,
            OracleScDbPopulationProcessingContextGCS populationContext, List<string> lstObjNames, string strSchemaName,
            string strOwnerColumn, string strNameColumn, string strOwnerColumnAlias, string strNameColumnAlias, out string strFilter)
        {
            StringBuilder sbNameWhere = new StringBuilder();
            StringBuilder sbFilter = new StringBuilder();
            String strOwnerParamName = String.Format(s_strParamOwnerFormat, 1);
            // The third format argument has no placeholder, so the name column never appears in
            // the SQL here. It appears only in the filter, through its alias.
            sbNameWhere.Append(String.Format(" ({0}=:{1}) ", strOwnerColumn, strOwnerParamName, strNameColumn));

            sbFilter.Append(String.Format(" ({0}='{1}' AND {2} IN(", strOwnerColumnAlias, EscapeFilterLiteral(strSchemaName), strNameColumnAlias));

            lstParameters.Add(populationContext.DbProvider.CreateDbProviderParameter(
                    strOwnerParamName, "Varchar2", strSchemaName, ParameterDirection.Input));

            int i = 0;
            foreach (String strName in lstObjNames)
            {
                if (i != 0)
                {
                    sbFilter.Append(", ");
                }

                String strParamName = String.Format(s_strParamNameFormat, ++i);
                sbFilter.Append(String.Format("'{0}' ", EscapeFilterLiteral(strName)));
            }
            sbFilter.Append("))");
            strFilter = sbFilter.ToString();
            return sbNameWhere.ToString();
        }

        /// <summary>
        /// Doubles each single quote so that a value can sit inside a quoted literal in a filter
        /// expression, turning O'BRIEN into O''BRIEN. Null is returned unchanged, and String.Format
        /// then renders it as empty text.
        /// </summary>
        private static string EscapeFilterLiteral(string strValue)
        {
            return strValue == null ? null : strValue.Replace("'", "''");
        }

        //Add Direct Filters to limit unwanted rows.
        internal static void AppendWhereClauseForParentObjects(IEnumerable<IOracleScObject> scObjects, string strSchemaName, string strOwnerColumnAlias, 
                                                            string strNameColumnAlias, StringBuilder sbFilter)
        {
            // Appends one condition to the caller's builder: the owner equals the schema and the
            // name is one of the objects' names. For example, with schema S, objects T1 and T2,
            // and aliases O and N, it appends " (O='S' AND N IN (  'T1', 'T2')) ". Nothing is
            // appended for a null or empty sequence.
            if (scObjects != null)
            {
                Boolean first = true;
                foreach (IOracleScObject scObject in scObjects)
                {
                    if (first)
                    {
                        sbFilter.Append(String.Format(" ({0}='{1}' AND {2} IN ( ", strOwnerColumnAlias, EscapeFilterLiteral(strSchemaName), strNameColumnAlias));
                    }
                    else
                    {
                        sbFilter.Append(",");    
                    }
                    sbFilter.Append(String.Format(" '{0}'", EscapeFilterLiteral(scObject.Name)));
                    first = false;

                }
                if (!first)
                {
                    sbFilter.Append(")) ");
                }
            }
            // The check looks at the whole builder, so if the builder already held text this
            // fallback is skipped. When it is empty, the appended condition can match only rows
            // whose owner value is null, so a query with no parents yields almost no rows rather
            // than all of them.
            if(sbFilter.Length <= 0)
            {
                sbFilter.Append(String.Format(" Isnull({0}, 'Null Column') = 'Null Column' ", strOwnerColumnAlias));
            }
        }

        /// <summary>
        /// Sets Compare on every property of the entity state according to the selected object
        /// types. It then repeats the same process for each nested object state and
        /// aggregate-container state. Keys are matched case-insensitively, but the original key is
        /// used when writing back.
        /// </summary>
        internal static void ModifyComparisonOptionsToReflectSelObjectTypes(OracleScObjectEntityState objEntityState, ICollection<OracleScObjectType> lstObjTypesToFetch, OracleScDbVersion dbVersion)
        {
            foreach (String strComparisonOption in objEntityState.Properties.Keys)
            {
                Boolean bOptionTurnedOn;
                // Each case below decides bOptionTurnedOn for one option. The single assignment
                // after the switch applies it, so every key ends up with Compare set.
                switch (strComparisonOption.ToLower())
                {
                    // Options that are always turned on irrespective of the nodes selected
                    case "model":
                    case "schemas":
                        {
                            bOptionTurnedOn = true;
                            break;
                        }

                        // Options that are turned on iff table and/or xml table objects are to be fetched
                    case "tables":
                    case "tablecolumn":
                    case "xmltablecolumn":
                    case "indexes":
                    case "table indexes":
                    case "indexcolumn":
                    case "indexexpression":
                    case "primarykeyconstraint":
                    case "uniquekeyconstraint":
                    case "checkconstraint":
                    case "foreignkeyconstraint":
                    case "refcolumnconstraint":
                    case "withcheckoptionconstraint":
                    case "withreadonlyconstraint":
                    case "constraintcolumn":
                    case "constraints":
                        {
                            bOptionTurnedOn = lstObjTypesToFetch.Contains(OracleScObjectType.RelationalTable) ||
                                              lstObjTypesToFetch.Contains(OracleScObjectType.XMLTable);
                            break;
                        }

                        // table and/or xmltable trigger options must be turned on iff table and/or xmltable triggers are to be fetched
                    case "table triggers":
                        {
                            bOptionTurnedOn = lstObjTypesToFetch.Contains(OracleScObjectType.RelationalTable) ||
                                              lstObjTypesToFetch.Contains(OracleScObjectType.TableTrigger) ||
                                              lstObjTypesToFetch.Contains(OracleScObjectType.XMLTable);
                            break;
                        }

                    // the generic xml node must be turned on iff xml table and/or xml view objects are to be fetched
                    case "xml":
                        {
                            bOptionTurnedOn = lstObjTypesToFetch.Contains(OracleScObjectType.XMLTable) ||
                                              lstObjTypesToFetch.Contains(OracleScObjectType.XMLView);
                            break;
                        }

                        // Options that are turned on iff view and/or xml view objects are to be fetched
                    case "views":
                    case "viewcolumn":
                    case "xmlviewcolumn":
                        {
                            bOptionTurnedOn = lstObjTypesToFetch.Contains(OracleScObjectType.RelationalView) ||
                                              lstObjTypesToFetch.Contains(OracleScObjectType.XMLView);
                            break;
                        }

                        // view and/or xml view options must be turned on iff view and/or xml view triggers are to be fetched
                    case "view triggers":
                        {
                            bOptionTurnedOn = lstObjTypesToFetch.Contains(OracleScObjectType.RelationalView) ||
                                              lstObjTypesToFetch.Contains(OracleScObjectType.ViewTrigger) ||
                                              lstObjTypesToFetch.Contains(OracleScObjectType.XMLView);
                            break;
                        }

                        // the generic relational node must be turned on iff table and/or view objects are to be fetched
                    case "relational":
                        {
                            bOptionTurnedOn = lstObjTypesToFetch.Contains(OracleScObjectType.RelationalTable) ||
                                              lstObjTypesToFetch.Contains(OracleScObjectType.RelationalView);
                            break;
                        }

                        // the generic triggers node must be turned on iff table, view, xml table or xml view triggers are to be fetched
                    case "triggers":
                        {
                            bOptionTurnedOn = lstObjTypesToFetch.Contains(OracleScObjectType.RelationalTable) ||
                                              lstObjTypesToFetch.Contains(OracleScObjectType.RelationalView) ||
                                              lstObjTypesToFetch.Contains(OracleScObjectType.TableTrigger) ||
                                              lstObjTypesToFetch.Contains(OracleScObjectType.ViewTrigger) ||
                                              lstObjTypesToFetch.Contains(OracleScObjectType.XMLTable) ||
                                              lstObjTypesToFetch.Contains(OracleScObjectType.XMLView);
                            break;
                        }

                        // Options that are turned on iff procedure objects are to be fetched
                    case "procedures":
                        {
                            bOptionTurnedOn = lstObjTypesToFetch.Contains(OracleScObjectType.Procedure);
                            break;
                        }

                        // Options that are turned on iff function objects are to be fetched
                    case "functions":
                        {
                            bOptionTurnedOn = lstObjTypesToFetch.Contains(OracleScObjectType.Function);
                            break;
                        }

                        // Options that are turned on iff package objects are to be fetched
                    case "packages":
                    case "packagebody":
                        {
                            bOptionTurnedOn = lstObjTypesToFetch.Contains(OracleScObjectType.Package);
                            break;
                        }

                        // Options that are turned on iff synonym objects are to be fetched
                    case "synonyms":
                        {
                            bOptionTurnedOn = lstObjTypesToFetch.Contains(OracleScObjectType.Synonym);
                            break;
                        }

                        // Options that are turned on iff sequence objects are to be fetched
                    case "sequences":
                        {
                            bOptionTurnedOn = lstObjTypesToFetch.Contains(OracleScObjectType.Sequence);
                            break;
                        }

                        // Options that will always be turned off as they are either unsupported or not standard table properties
                    case "users":
                    case "roles":
                    case "database links":
                    case "view indexes":
                    case "cluster indexes":
                    case "schema triggers":
                    case "database triggers":
                    case "packagemethod":
                    case "packagemethodargument":
                    case "procedureargument":
                    case "functionargument":
                    case "arguments":
                    case "methods":
                        {
                            bOptionTurnedOn = false;
                            break;
                        }

                    case "codeobjectplsqlsettings":
                    case "codeobjectsource":
                        {
                            bOptionTurnedOn = true;
                            break;
                        }

                    case "maximum extents":
                    case "maximum transactions":
                    case "minimum extents":
                    case "nested":
                    case "next extent":
                    case "partitioned":
                    case "percentage free":
                    case "percentage increase":
                    case "percentage used":
                    case "compress for":
                    case "compression":
                    case "freelists":
                    case "freelist groups":
                    case "initial extent":
                    case "initial transactions":
                    case "logging":
                    case "tablespace name":
                        {
                            // bOptionTurnedOn is fixed at false here, so only the second branch
                            // can run. Whenever one of these storage options is met, comparison of
                            // the whole "Storage" category is switched off.
                            bOptionTurnedOn = false;
                            if (bOptionTurnedOn && !objEntityState.Categories["Storage"].Compare)
                            {
                                objEntityState.Categories["Storage"].Compare = true;
                            }
                            else if (!bOptionTurnedOn && objEntityState.Categories["Storage"].Compare)
                            {
                                objEntityState.Categories["Storage"].Compare = false;
                            }
                            break;
                        }

                    case "read only":
                        {
                            // Unlike the storage and compiler cases, this one also switches on
                            // comparison of the "Status" category, but only when such a category
                            // exists.
                            bOptionTurnedOn = true;
                            if (objEntityState.Categories.ContainsKey("Status"))
                            {
                                objEntityState.Categories["Status"].Compare = true;
                            }
                            break;
                        }

                    case "rel table iot storage properties":
                    case "xml table iot storage properties":
                    case "rel table iot ovf storage properties":
                    case "xml table iot ovf storage properties":
                    case "table index storage properties":
                    case "xml table storage properties":
                    case "rel table storage properties":
                        {
                            bOptionTurnedOn = false;
                            break;
                        }

                    case "nls length semantics":
                    case "optimize level":
                    case "warnings":
                    case "ccflags":
                    case "code type":
                    case "debug":
                        {
                            bOptionTurnedOn = false;
                            if (bOptionTurnedOn && !objEntityState.Categories["Compiler"].Compare)
                            {
                                objEntityState.Categories["Compiler"].Compare = true;
                            }
                            else if (!bOptionTurnedOn && objEntityState.Categories["Compiler"].Compare)
                            {
                                objEntityState.Categories["Compiler"].Compare = false;
                            }
                            break;
                        }

                    case "pl/sql settings":
                        {
                            bOptionTurnedOn = false;
                            break;
                        }

                    // Identity columns are compared only when the database version is at least the
                    // 12.0 constant and relational tables are selected. On older versions they are
                    // always off.
                    case "identity column":
                        {
                            //Identity Columns are supported starting from DB12.1
                            if (dbVersion.CompareTo(OracleScDbVersion.s_vDbVersion_12_0) >= 0)
                                bOptionTurnedOn = lstObjTypesToFetch.Contains(OracleScObjectType.RelationalTable);
                            else
                                bOptionTurnedOn = false;
                            break;
                        }
                    // Any option not listed above is compared. An option that is new must be added
                    // to a case to be turned off.
                    default:
                        {
                            bOptionTurnedOn = true;
                            break;
                        }
                }
                // Property values are changed while their keys are being enumerated. Only the
                // Compare flag of each existing entry changes, not the dictionary itself.
                objEntityState.Properties[strComparisonOption].Compare = bOptionTurnedOn;
            }

            // The recursion reaches every nested object and aggregate state, so the same rules
            // apply at every depth of the comparison tree.
            foreach (OracleScObjectEntityState objEntityObjState in objEntityState.ObjectsComparisonState.Values)
            {
                ModifyComparisonOptionsToReflectSelObjectTypes(objEntityObjState, lstObjTypesToFetch, dbVersion);
            }
            foreach (OracleScObjectEntityState objEntityObjState in objEntityState.AggregateContainersComparisonState.Values)
            {
                ModifyComparisonOptionsToReflectSelObjectTypes(objEntityObjState, lstObjTypesToFetch, dbVersion);
            }
        }

        /// <summary>
        /// Builds a command on the context's connection from the SQL, parameters and filter
        /// produced by GetBasicSQLForGCS. The builder must be an OracleScObjectDbPopulatorBuilder
        /// whose PopulationContext is the GCS context, or the `as` casts yield null and the member
        /// access fails. strFilter is set by GetBasicSQLForGCS and is meant for
        /// ExecuteCommandAndGetDataView.
        /// </summary>
        internal static DbCommand CreateCommandToExecute(OracleScObjectPopulatorBuilder populatorBuilder, 
                                                        OracleScObjectType scParentObjType,
                                                        OracleScObjectType scChildObjType, OracleScAggregateType scAggobjtype, 
                                                        bool bSetLongFetchSize, IEnumerable<IOracleScObject> setOfParentObjects, out String strFilter)
        {
            strFilter = String.Empty;
            OracleScDbPopulationProcessingContextGCS populationContext = 
                                        (populatorBuilder as OracleScObjectDbPopulatorBuilder).PopulationContext as OracleScDbPopulationProcessingContextGCS;
            List<DbParameter> lstParameters = new List<DbParameter>();
            
            string strCommandText = OracleScObjectDbPopulatorSqlContainerGCS.GetBasicSQLForGCS(lstParameters, populationContext.DbVersion, scParentObjType,
                                                                                        scChildObjType, scAggobjtype, populationContext, setOfParentObjects, out strFilter);
            // Blank SQL means nothing is to be fetched, and the method returns null instead of a
            // command. Callers must check for null before executing.
            if (String.IsNullOrWhiteSpace(strCommandText))
            {
                return null;
            }
            DbCommand commandToExecute = populationContext.DbProvider.CreateDbProviderCommand();
            commandToExecute.Connection = populationContext.Connection;
            commandToExecute.CommandText = strCommandText;
            commandToExecute.Parameters.AddRange(lstParameters.ToArray());
            // When requested, the provider's initial LONG fetch size is set on the command before
            // it is returned.
            if (bSetLongFetchSize)
            {
                populationContext.DbProvider.SetDbProviderCommandInitialLongFetchSize(commandToExecute, -1);
            }
            return commandToExecute;
        }

        /// <summary>
        /// Traces the statement and then opens a reader on the command's connection. The reader
        /// streams rows, so the connection must stay open while the reader is in use. The caller
        /// owns both.
        /// </summary>
        internal static DbDataReader ExecuteCommandAndGetDataReader(DbCommand dbCommand)
        {
            OracleUILHelper.DisplayStatementTracing(new StatementTracingEventArgs("ODT",
                                   "OracleGCSFromSCUtils",
                                   "ExecuteCommandAndGetDataReader",
                                   dbCommand, null));
            return dbCommand.ExecuteReader();
        }

        /// <summary>
        /// Loads the full result set into a new DataTable through the provider's data adapter. Only
        /// after loading does it apply strFilter, so rows removed by the filter still cross the
        /// network. This is the step that completes the owner-only queries built above the name
        /// threshold.
        /// </summary>
        internal static DataView ExecuteCommandAndGetDataView(OracleScDbPopulationProcessingContext populationContext, DbCommand dbCommand, String strFilter)
        {
            OracleUILHelper.DisplayStatementTracing(new StatementTracingEventArgs("ODT",
                                                                        "OracleGCSFromSCUtils",
                                                                        "ExecuteCommandAndGetDataView",
                                                                        dbCommand, null));

            OracleUILHelper.DisplayStatementTracing(String.Format("\r\nFILTER condition: {0}\r\n", strFilter));

            DataTable dataTable = new DataTable();
            populationContext.DbProvider.CreateDbProviderDataAdapter(dbCommand).Fill(dataTable);
            // strFilter becomes the DataView's RowFilter and no sort is applied. An empty filter
            // leaves all current rows visible, and the DataView keeps the table as its source.
            return new DataView(dataTable, strFilter, null, DataViewRowState.CurrentRows);
        }
    }
}
