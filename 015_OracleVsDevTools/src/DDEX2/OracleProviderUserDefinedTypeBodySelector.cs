/*
 * Fetches user-defined type body objects for the data explorer. It turns the owner and object name
 * restrictions into OracleDDEXRestriction entries, runs one GetObjects query on the selector's
 * connection, and stores the result as the selector's QueryResult.
 */
using System;
using System.Collections.Generic;
using Oracle.Management.Omo;
using System.Data.SqlTypes;
using Microsoft.VisualStudio.Data.Services;

namespace Oracle.VsDevTools.DDEX2
{
    /////////////////////
    /// Selector for UserDefinedTypeBody type objects.
    /////////////////////
    class OracleProviderUserDefinedTypeBodySelector : OracleProviderObjectSelector
    {
        public OracleProviderUserDefinedTypeBodySelector()
            : base()
        {
        }

        public OracleProviderUserDefinedTypeBodySelector(IVsDataConnection connection)
            : base(connection)
        {
        }

        protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
        {
            OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);
            List<OracleDDEXRestriction> rList = new List<OracleDDEXRestriction>();
            // restrictions must have at least two entries: index 0 is used as the owner name and
            // index 1 as the object name. The list keeps that order when it is copied to the
            // array.
            rList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
            rList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[1]));
            OracleDDEXRestriction[] r = new OracleDDEXRestriction[rList.Count];
            rList.CopyTo(r);
            QueryResult rslt = null;
            int cnt = 0;
            // An empty string is passed as the remaining filter argument. GetObjects fills rslt
            // and cnt by reference, and only rslt is kept.
            ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_UDTTypeBody, r, "", RefreshFromDB, ref rslt, ref cnt);
            this.QueryResult = rslt;
        }
    }
}
