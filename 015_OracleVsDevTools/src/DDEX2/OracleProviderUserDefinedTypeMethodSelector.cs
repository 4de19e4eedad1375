/*
 * Lists the methods of user-defined types through the Oracle management connection.
 * RetrieveObjects first logs the connection name. It then turns the loose restriction array into
 * typed restrictions and asks the connection's OmoConn for objects of the UDT method type. It
 * stores the returned result in QueryResult, where the selector exposes it.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderUserDefinedTypeMethodSelector : OracleProviderObjectSelector
    {
        /// <summary>
        /// Returns false for this selector's display-limit switch.
        /// </summary>
        protected override bool LimitMaxNumOfObjectsDisplayed
        {
            get
            {
                return false;
            }
        }

        public OracleProviderUserDefinedTypeMethodSelector()
            : base()
        {
        }

        public OracleProviderUserDefinedTypeMethodSelector(IVsDataConnection connection)
            : base(connection)
        {
        }

        /// <summary>
        /// The restrictions argument must hold at least four entries, or an index exception is
        /// thrown here. Entries 2 and 3 are optional and are used only when they are not null.
        /// </summary>
        protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
        {
            //Logs the connection if Preference is set to true
            //Calling this method in each ObjectSelectors and/or DataViewSupports allows us to see 
            //which connection method is taking place
            OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

            List<OracleDDEXRestriction> restr = new List<OracleDDEXRestriction>();
            // The first two entries are always added, even when they are null. For example, {"A",
            // "A", null, "M"} gives three restrictions: two owner-name entries and an object-name
            // entry for "M".
            restr.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
            restr.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[1]));
            if (restrictions[2] != null)
                restr.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ParentObjectName, restrictions[2]));
            if (restrictions[3] != null)
                restr.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[3]));
            // GetObjects takes an array, so the list is copied into an array sized exactly to its
            // count.
            OracleDDEXRestriction[] oddr = new OracleDDEXRestriction[restr.Count];
            restr.CopyTo(oddr);
            QueryResult qResult = null;
            int rowsAffected = 0;
            // qResult and rowsAffected are filled in by the call through their ref parameters.
            // Only qResult is kept.
            ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_UDTMethod, oddr, null, RefreshFromDB, ref qResult, ref rowsAffected);
            // Assigning the result to QueryResult is how it leaves this method. If GetObjects does
            // not set qResult, QueryResult becomes null.
            this.QueryResult = qResult;
        }

    }
}
