/*
 * Lists the attributes of a user-defined type. RetrieveObjects turns the caller's restriction
 * array into owner, parent-type and optional attribute-name restrictions. It then asks the
 * connection's OMO object for UDT attribute objects and stores what comes back in QueryResult for
 * the base selector to display.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio;

using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.PlatformUI;


using OMO = Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    class OracleProviderUserDefinedTypeAttributeSelector : OracleProviderObjectSelector
    {
        /// <summary>
        /// Returns false on every call, so this selector opts out of the base class's limit on the
        /// number of objects displayed.
        /// </summary>
        protected override bool LimitMaxNumOfObjectsDisplayed
        {
            get { return false; }
        }

        public OracleProviderUserDefinedTypeAttributeSelector() 
            : base() 
        {
            
        }


        public OracleProviderUserDefinedTypeAttributeSelector(IVsDataConnection connection) 
            : base(connection)
        {

        }



        /// <summary>
        /// The restrictions array must have at least three elements: [0] is the owner, [1] is the
        /// parent type name and [2] is an optional attribute name. A shorter array throws
        /// IndexOutOfRangeException.
        /// </summary>
        protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
        {
            OracleProviderUtilities.DisplayStatementTracing(ConnectionSupport.UILConnection.Name);

            List<OMO.OracleDDEXRestriction> restrictionList = new List<OMO.OracleDDEXRestriction>() ;
            restrictionList.Add(new OMO.OracleDDEXRestriction(OMO.OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[0]));
            restrictionList.Add(new OMO.OracleDDEXRestriction(OMO.OracleDDEXRestrictionType.OraDDEXRestriction_ParentObjectName, restrictions[1]));
            // A null third restriction is left out, which leaves the query restricted only by
            // owner and type.
            if (restrictions[2] != null)
            {
                restrictionList.Add(new OMO.OracleDDEXRestriction(OMO.OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[2]));
            }
            // The array is sized to the list, so it holds two restrictions, or three when an
            // attribute name was given.
            OMO.OracleDDEXRestriction[] restrict = new OMO.OracleDDEXRestriction[restrictionList.Count];
            restrictionList.CopyTo(restrict);


            OMO.QueryResult result = null;
            int nRowsAffected = 0;

            // The result and the affected-row count come back through the ref arguments.
            // RefreshFromDB is passed through as given.
            ConnectionSupport.UILConnection.OmoConn.GetObjects(OMO.OracleDDEXObjectTypes.OraDDEX_UDTAttribute,
                                                restrict,
                                                "",
                                                RefreshFromDB,
                                                ref result, ref nRowsAffected);
            // The result is handed to the base class's QueryResult property, which is this
            // method's only output.
            QueryResult = result;
        }
    }
}
