/*
 * Fetches user-defined type objects for an object selector. When no owner is given, it builds
 * restrictions from the connection's include/exclude schema lists. Otherwise it uses the given
 * owner and, optionally, a name. The persisted UDTs category filter is added when it is active.
 * The restrictions are passed to OmoConn.GetObjects, and the result is stored in the inherited
 * QueryResult.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Microsoft.VisualStudio.Data.Services;

using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX;

namespace Oracle.VsDevTools.DDEX2
{
    class OracleProviderUserDefinedTypeSelector : OracleProviderObjectSelector
    {
        public OracleProviderUserDefinedTypeSelector()
            : base()
        {
        }

        public OracleProviderUserDefinedTypeSelector(IVsDataConnection connection)
            : base(connection)
        {
        }

        protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
        {
            OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);
            List<OracleDDEXRestriction> restrictionList = new List<OracleDDEXRestriction>();
            OracleConnectionPersistentData persData = ConnectionSupport.ConnectionPersistentData;
            string filterString;
            // append the include/exclude schemas to the restriction list if the user did not opt
            // for a specific schema
            if (restrictions[0] == null)
            {
                // With no owner chosen, the connection's include and exclude schema name lists
                // limit which schemas are searched.
                restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_IncludeSchemas, ConnectionSupport.UILConnection.IncludeSchemaNames));
                restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ExcludeSchemas, ConnectionSupport.UILConnection.ExcludeSchemaNames));
            }
            else
            {
                // With an owner chosen, the name restriction is added only when restrictions[1] is
                // set. For example, {"HR", null} asks for every type owned by HR.
                restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
                if (restrictions[1] != null)
                    restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[1]));
            }
            // The UDTs entry of the persisted category filters is used only when it exists, is
            // enabled and holds a non-empty string.
            OracleCategoryFilter catFilter = persData.CategoryFiltersDictionary[OracleFilterCategoryType.UDTs];
            if (null != catFilter && !catFilter.Disabled)
            {
                filterString = catFilter.FilterString;
                if (filterString != null && filterString.Length > 0)
                {
                    restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_CategoryFilter, filterString));
                }
            }

            OracleDDEXRestriction[] restrictionsArr = null;
            if (restrictionList.Count > 0)
            {
                restrictionsArr = new OracleDDEXRestriction[restrictionList.Count];
                restrictionList.CopyTo(restrictionsArr);
            }
            QueryResult udtQueryResult = null;
            int maxNumOfObjectsReturned = 0;

            // RefreshFromDB decides whether OmoConn rereads from the database. The result comes
            // back through the ref argument before being stored in QueryResult.
            ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_UserDataType, restrictionsArr, "",
                RefreshFromDB, ref udtQueryResult, ref maxNumOfObjectsReturned);
            QueryResult = udtQueryResult;
        }
    }
}
