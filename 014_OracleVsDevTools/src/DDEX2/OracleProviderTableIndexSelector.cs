/*
 * Fetches the indexes of one table and stores them as the selector's ObjectDataTable. The owner
 * and table name from the restrictions, plus the index name when present, become restriction
 * objects for a single OmoConn.GetObjects call that passes RefreshFromDB.
 */
using System.Collections.Generic;
using System.Data;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderTableIndexSelector : OracleProviderObjectSelector
    {
        public OracleProviderTableIndexSelector()
        {
        }

        public OracleProviderTableIndexSelector(IVsDataConnection connection) : base(connection)
        {
        }

        protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
        {
            OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);
            List<OracleDDEXRestriction> omoRestrictions = new List<OracleDDEXRestriction>();
            // Owner and table name are added even when null, whereas the index name is added only
            // when supplied; restrictions must hold at least three elements because index 2 is
            // always read.
            omoRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.Owner, restrictions[0]));
            omoRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.TableName, restrictions[1]));
            if (restrictions[2] != null)
                omoRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.Name, restrictions[2]));
            OracleDDEXRestriction[] omoRestrictionsArray = new OracleDDEXRestriction[omoRestrictions.Count];
            omoRestrictions.CopyTo(omoRestrictionsArray);
            DataTable tblRetrievedObjects = null;
            int objectsCount;
            ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.Index, omoRestrictionsArray, "", RefreshFromDB, out tblRetrievedObjects, out objectsCount);
            ObjectDataTable = tblRetrievedObjects;
        }
    }
}
