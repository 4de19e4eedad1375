/*
 * Fetches the columns of a database view for the data explorer by turning the incoming
 * restrictions into OMO restrictions and querying the connection's OMO layer. Owner and view name
 * always become restrictions, while a column name is added only when supplied. The result is
 * stored in the inherited QueryResult property, and the count is not capped by the navigator's
 * maximum-objects setting.
 */
namespace Oracle.VsDevTools.DDEX2
{
    using System;
    using System.Collections.Generic;
    using Microsoft.VisualStudio.Data.Framework.AdoDotNet;
    using Microsoft.VisualStudio.Data.Services.SupportEntities;
    using EnvDTE;
    using EnvDTE80;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.Data.Services;
    using Oracle.Management.Omo;

    #region OracleProviderViewColumnSelector Class

    /// <summary>
    /// OracleProviderViewColumnSelector class
    /// </summary>
    internal class OracleProviderViewColumnSelector : OracleProviderObjectSelector
    {
        /// <summary>
        /// When this flag is set, the number of objects selected will be limited by the setting
        /// in IDE Preferences OMO Navigator -> Dynamic Loading - Maximum number of objects
        /// displayed.
        /// </summary>
        protected override bool LimitMaxNumOfObjectsDisplayed
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public OracleProviderViewColumnSelector()
            : base()
        {
        }

        /// <summary>
        /// Retrieve view columns
        /// </summary>
        protected override void RetrieveObjects(string typeName,
                                                object[] restrictions,
                                                string[] properties,
                                                object[] parameters)
        {
            OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);
            // restrictions must hold at least three entries, because indexes 0 to 2 are read
            // unconditionally: 0 is the owner, 1 the view name and 2 the optional column name.
            List<OracleDDEXRestriction> ddexRestrictions = new List<OracleDDEXRestriction>();

            // add owner
            ddexRestrictions.Add(new OracleDDEXRestriction(
                OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));

            // add view name
            ddexRestrictions.Add(new OracleDDEXRestriction(
                OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName, restrictions[1]));

            // add column name, if specified
            if (restrictions[2] != null)
                ddexRestrictions.Add(new OracleDDEXRestriction(
                    OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[2]));

            // For example, {"HR", "EMP_V", null} yields two restrictions (owner and definer
            // object), and a non-null third entry yields three, so the array length follows the
            // list count.
            OracleDDEXRestriction[] omoRestrictions =
                new OracleDDEXRestriction[ddexRestrictions.Count];

            ddexRestrictions.CopyTo(omoRestrictions);

            QueryResult queryResult = null;
            int totalNumObjects = 0;
            // Columns are requested with the table-column object type, with the view given as the
            // definer object. RefreshFromDB is passed through, and the result comes back through
            // the ref parameter.
            this.ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_TableColumn,
                omoRestrictions, String.Empty, this.RefreshFromDB,
                ref queryResult, ref totalNumObjects);

            // Only the query result is stored; the total count filled in beside it is not kept.
            this.QueryResult = queryResult;
        }
    }

    #endregion
}
