using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Common;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// This class is different from the OracleScObjectDbPopulatorSqlContainer. This container derives SQLs from the 
    /// OracleScObjectDbPopulatorSqlContainer on a need via chage method to derive SQLS for GCS data populator.
    /// This class has methods to generate SQLs to populate some additional objects for GCS, also evalauate SQLs that are different.
    /// </summary>
    class OracleScObjectDbPopulatorSqlContainerGCS: OracleScObjectDbPopulatorSqlContainer
    {

        /// <summary>
        /// Method to provide SQLs applicable for GCS flow. Many objects are gathered from different SQL in the GCS processing and only that basic SQL part is 
        /// preserved in the parent container. Logic to generate on the fly SQL to cached the list of objects to be gathered are added here.
        /// </summary>
        /// <param name="lstParameters">List of DbParameter to be specialized in Query to avoid specializing them in caller method.</param>
        /// <param name="pDBVersion">DB Version that mentions what version of SQLs are applicable to pick.</param>
        /// <param name="scParentObjType">Object type for aggregate.</param>
        /// <param name="scChildObjType">Child type for aggregate.</param>
        /// <param name="scAggObjType">Aggregate object type.</param>
        /// <param name="populationContext">Population context for schema compare</param>
        /// <param name="setOfParentObjects">Parent objects for which we are gathering the objects.</param>
        /// <param name="strFilter">Filter to be applied after query was executed.</param>
        /// <returns>SQL to be used for population</returns>
        internal static string GetBasicSQLForGCS(List<DbParameter> lstParameters, OracleScDbVersion pDBVersion,
                            OracleScObjectType scParentObjType, OracleScObjectType scChildObjType, OracleScAggregateType scAggObjType,
                            OracleScDbPopulationProcessingContextGCS populationContext, IEnumerable<IOracleScObject> setOfParentObjects, 
                            out string strFilter)
        {
            // Every branch below picks the aggregate type first, then the child type, then the
            // parent type; the SQL and its owner/name columns must come from the same type.
            var baseSQLList = OracleScObjectDbPopulatorSqlContainer.GetInstance(pDBVersion);

            //get base SQL for the given object type.
            String sql = String.Empty;
            if (scAggObjType != OracleScAggregateType.None)
            {
                sql = baseSQLList.GetBasicSQL(scAggObjType);
            }
            else if (scChildObjType != OracleScObjectType.None)
            {
                sql = baseSQLList.GetBasicSQL(scChildObjType);
            }
            else
            {
                sql = baseSQLList.GetBasicSQL(scParentObjType);
            }

            String strOwnerColumn = String.Empty;
            String strNameColumn = String.Empty;
            String strOwnerColumnAlias = String.Empty;
            String strNameColumnAlias = String.Empty;

            // Owner and name columns pick the type in the same order as the SQL above, so the
            // where clause refers to columns that query really has.
            if (scAggObjType != OracleScAggregateType.None)
            {
                baseSQLList.GetOwnerAndNameColumns(scAggObjType, ref strOwnerColumn, ref strNameColumn);
                strOwnerColumnAlias = strOwnerColumn;
                strNameColumnAlias = strNameColumn;
            }
            else if (scChildObjType != OracleScObjectType.None)
            {
                baseSQLList.GetOwnerAndNameColumns(scChildObjType, ref strOwnerColumn, ref strNameColumn);
                // Fix for bug 18114012. CONSTRAINT_COLUMN is a special case. With other objects, we retrieve owner and object_name
                // in aliases named OWNER_alias and OBJECT_NAME_alias. With constraint_column, this is not possible, because constraint_column
                // object populator populates "OWNER_OF_CONSTRAINT" and "NAME_OF_CONSTRAINT" aliases, which correspond to the constraint's name
                // and owner. The table's owner and name are returned with aliases of "OWNER" and "TABLE_NAME", which we have called the regular
                // columns.
                if (scChildObjType == OracleScObjectType.ConstraintColumn)
                {
                    baseSQLList.GetOwnerAndNameColumnsAlias(scChildObjType, ref strOwnerColumnAlias, ref strNameColumnAlias);
                }
                else
                {
                    strOwnerColumnAlias = strOwnerColumn;
                    strNameColumnAlias = strNameColumn;
                }

                // Both branches end up here, so the alias lookup always runs for child types; an
                // empty alias falls back to the plain column name.
                baseSQLList.GetOwnerAndNameColumnsAlias(scChildObjType, ref strOwnerColumnAlias, ref strNameColumnAlias);
                if (String.IsNullOrEmpty(strOwnerColumnAlias))
                {
                    strOwnerColumnAlias = strOwnerColumn;
                }
                if (String.IsNullOrEmpty(strNameColumnAlias))
                {
                    strNameColumnAlias = strNameColumn;
                }
            }
            else
            {
                baseSQLList.GetOwnerAndNameColumns(scParentObjType, ref strOwnerColumn, ref strNameColumn);
                baseSQLList.GetOwnerAndNameColumnsAlias(scParentObjType, ref strOwnerColumnAlias, ref strNameColumnAlias);
            }

            // Triggers are built from several where parts, one per base object kind, each tagged
            // with BASE_OBJECT_TYPE. Every other type uses a single where clause and filter.
            String sqlWhereClause = "";
            if (scAggObjType != OracleScAggregateType.Triggers)         // we need some more special processing from dbms_metadata for trigggers.
            {
                sqlWhereClause = OracleScSqlGeneratorUtilsGCS.GetWhereClause(scAggObjType, scChildObjType, scParentObjType,
                            populationContext, lstParameters, setOfParentObjects,
                            strOwnerColumn, strNameColumn, strOwnerColumnAlias, strNameColumnAlias, out strFilter, true, false);
            }
            else
            {
                // for triggers we need to create a super set comprising of trigger on tables and views.
                StringBuilder sbWhereClause = new StringBuilder();
                StringBuilder sbFilterClause = new StringBuilder();
                string strFilterPart = null;
                // The table and view passes take the column names set up above. The table pass
                // passes false as its last flag and the view pass passes true.
                string strWherePart = OracleScSqlGeneratorUtilsGCS.GetWhereClause(scAggObjType, scChildObjType, OracleScObjectType.RelationalTable,
                                                               populationContext, lstParameters, setOfParentObjects,
                                                               strOwnerColumn, strNameColumn, strOwnerColumnAlias, strNameColumnAlias, 
                                                               out strFilterPart,
                                                               true, false);
                if (!String.IsNullOrWhiteSpace(strWherePart))
                {
                    AddToTriggerWhereAndFilterClause(sbWhereClause, sbFilterClause, "TABLE", strWherePart, strFilterPart);
                }

                strWherePart = OracleScSqlGeneratorUtilsGCS.GetWhereClause(scAggObjType, scChildObjType, OracleScObjectType.RelationalView,
                                                               populationContext, lstParameters, setOfParentObjects,
                                                               strOwnerColumn, strNameColumn, strOwnerColumnAlias, strNameColumnAlias,
                                                               out strFilterPart, true, true);
                if (!String.IsNullOrWhiteSpace(strWherePart))
                {
                    AddToTriggerWhereAndFilterClause(sbWhereClause, sbFilterClause, "VIEW", strWherePart, strFilterPart);
                }

                // The trigger passes switch the owner/name columns to the trigger type's own
                // columns, so they must run after the table and view passes, which still use the
                // original columns.
                var objectsToPopulate = populationContext.ObjectsToPopulate;
                if (objectsToPopulate.Value.ContainsKey(OracleScObjectType.TableTrigger))
                {
                    baseSQLList.GetOwnerAndNameColumns(OracleScObjectType.TableTrigger, ref strOwnerColumn, ref strNameColumn);
                    strOwnerColumnAlias = strOwnerColumn;
                    strNameColumnAlias = strNameColumn;
                    strWherePart = OracleScSqlGeneratorUtilsGCS.GetWhereClause(scAggObjType, scChildObjType, OracleScObjectType.TableTrigger,
                                                               populationContext, lstParameters, setOfParentObjects,
                                                               strOwnerColumn, strNameColumn, strOwnerColumnAlias, strNameColumnAlias,
                                                               out strFilterPart, false, false);
                    AddToTriggerWhereAndFilterClause(sbWhereClause, sbFilterClause, "TABLE", strWherePart, strFilterPart);
                }

                if (objectsToPopulate.Value.ContainsKey(OracleScObjectType.ViewTrigger))
                {
                    baseSQLList.GetOwnerAndNameColumns(OracleScObjectType.ViewTrigger, ref strOwnerColumn, ref strNameColumn);
                    strOwnerColumnAlias = strOwnerColumn;
                    strNameColumnAlias = strNameColumn;
                    strWherePart = OracleScSqlGeneratorUtilsGCS.GetWhereClause(scAggObjType, scChildObjType, OracleScObjectType.ViewTrigger,
                                                               populationContext, lstParameters, setOfParentObjects,
                                                               strOwnerColumn, strNameColumn, strOwnerColumnAlias, strNameColumnAlias,
                                                               out strFilterPart, false, true);
                    AddToTriggerWhereAndFilterClause(sbWhereClause, sbFilterClause, "VIEW", strWherePart, strFilterPart);
                }

                // With no part added, both builders are empty, so the where clause is blank and
                // the method returns an empty string.
                sqlWhereClause = sbWhereClause.ToString();
                strFilter = sbFilterClause.ToString();
            }
            
            // An empty where clause gives back an empty string instead of SQL. Callers must read
            // empty as "nothing to populate" and not run it.
            if ( String.IsNullOrWhiteSpace(sqlWhereClause) )
            {
                return String.Empty;    // retun invalid sql received
            }

            // Every occurrence of the marker in the base SQL is replaced with the built where
            // clause.
            return sql.Replace(s_strWhereClauseMarker, sqlWhereClause);
        }

        static private string s_strTriggBaseObjTypeCol = "BASE_OBJECT_TYPE";

        /// <summary>
        /// Adds one part per base object kind, such as " (BASE_OBJECT_TYPE='TABLE' AND p) ". Later
        /// parts are joined with OR, giving "A OR B". Blank parts are skipped, so where and filter
        /// can hold different numbers of terms.
        /// </summary>
        private static void AddToTriggerWhereAndFilterClause(StringBuilder sbWhere, StringBuilder sbFilter, string strParentType, string strWherePart, string strFilterPart)
        {
            // Add a where part in rounded bracket.
            if (!String.IsNullOrWhiteSpace(strWherePart))
            {
                if (sbWhere.Length > 0)
                {
                    sbWhere.Append("OR");
                }
                sbWhere.Append(String.Format(" ({0}='{1}' AND {2}) ", s_strTriggBaseObjTypeCol, strParentType, strWherePart));
            }

            if (!String.IsNullOrWhiteSpace(strFilterPart))
            {
                if (sbFilter.Length > 0)
                {
                    sbFilter.Append("OR");
                }
                sbFilter.Append(String.Format(" ({0}='{1}' AND {2}) ", s_strTriggBaseObjTypeCol, strParentType, strFilterPart));
            }
        }
    }
}
