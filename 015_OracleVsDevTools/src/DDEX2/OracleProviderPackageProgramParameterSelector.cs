using System;
using System.Data;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.Management.Omo;
using Microsoft.VisualStudio.Data.Framework;
using VSDATA = Microsoft.VisualStudio.Data;

namespace Oracle.VsDevTools.DDEX2
{
    using IVsDataConnection = Microsoft.VisualStudio.Data.Services.IVsDataConnection;

    /// <summary>
    /// Provides support for displaying the parameters of packaged programs.
    /// </summary>
    class OracleProviderPackageProgramParameterSelector : OracleProviderObjectSelector
    {
        protected override bool LimitMaxNumOfObjectsDisplayed
        {
            // The parameter list of one packaged program is always shown in full, with no cap on
            // the object count.
            get { return false; }
        }

        /// <summary>
        /// Creates a new instance of this class. 
        /// </summary>
        public OracleProviderPackageProgramParameterSelector() : base()
        {
        }

        /// <summary>
        /// Creates a new instance of this class using the specified connection.
        /// </summary>
        /// <param name="connection">The data connection for which session createSession.</param>
        public OracleProviderPackageProgramParameterSelector(IVsDataConnection connection) : base(connection)
        {
        }

        /// <summary>
        /// Implements the retrieval of the objects.
        /// </summary>
        /// <param name="typeName">The type of objects to retrieve.</param>
        /// <param name="restrictions">This selector's restrictions (owner, package, name and prog-number).</param>
        /// <param name="parameters">Query parameters.</param>
        protected override void RetrieveObjects(string typeName,
            object[] restrictions, string[] properties, object[] parameters)
        {
            // Tracing runs before the placeholder check, so placeholder expansions are traced too.
            OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

            // user has clicked the [+] expand sign in Server Explorer
            if (restrictions[1] != null && "_DDEX_PROVIDER_DUMMY_PACKAGE_".Equals(restrictions[1] as string))
            {
                this.ObjectDataTable = new DataTable();
                return;
            }

            // The order is owner, package, object name, owner2, and this matches the layout of the
            // restrictions array. Index 4 is never read. The datatype at index 5 is added only
            // when present, so a null means "no datatype filter".
            List<OracleDDEXRestriction> restrictionList = new List<OracleDDEXRestriction>();
            restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
            restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ParentObjectName, restrictions[1]));
            restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName, restrictions[2]));
            restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ConstraintType, restrictions[3]));
            if (restrictions[5] != null)
            {
                restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ConstraintType, restrictions[5]));  // datatype
            }

            OracleDDEXRestriction[] restrictionsInput = new OracleDDEXRestriction[restrictionList.Count];
            restrictionList.CopyTo(restrictionsInput);

            QueryResult vQueryResultUIL = null;
            int nRefreshedCount = 0;

            // An empty sort string keeps the server's order. RefreshFromDB chooses between a
            // server query and the cache. The refreshed count is not used.
            ConnectionSupport.UILConnection.OmoConn.GetObjects(
                OracleDDEXObjectTypes.OraDDEX_StoredProcedureParameter,
                restrictionsInput,
                "",  // sort string
                this.RefreshFromDB,
                ref vQueryResultUIL, ref nRefreshedCount);
            this.QueryResult = vQueryResultUIL;
        }
    }
}
