namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderProgramColumnSelector : OracleProviderObjectSelector
    {
        // Inherited
        protected override bool LimitMaxNumOfObjectsDisplayed
        {
            get
            {
                return false;
            }
        }

        // Constructors and destructors
        public OracleProviderProgramColumnSelector() : base()
        {
        }

        public OracleProviderProgramColumnSelector(Microsoft.VisualStudio.Data.Services.IVsDataConnection connection) : base(connection)
        {
        }

        #region Protected methods

        protected override void RetrieveObjects(string typeName, object[] restrictions,
                                                string[] properties, object[] parameters)
        {
            OracleProviderUtilities.DisplayStatementTracing(this.ConnectionSupport.UILConnection.Name);
 
            // only in AddFunctionImport dialog we want to populate this dialog
            if (!OracleProviderUtilities.IsInAddFunctionImportDialog())
            {
                // empty the listbox
                this.ObjectDataTable = new System.Data.DataTable();
                return;            
            }
            
            // converts the dummy package name to the real name
            OracleProviderPackageMethodMappedConverter converter = new OracleProviderPackageMethodMappedConverter();
            object[] objectAfterLookup = new object[1] {
                restrictions[(int)ProgramColumnRestrictions.ProcedureName]
            };
            string convertedSchemaName = converter.ConvertToUnderlyingRestriction("StoredProcedure", 0, objectAfterLookup) as string;
            converter = null;

            // If the converted package name isn't _DDEX_PROVIDER_DUMMY_PACKAGE_, 
            // then we don't do any filter. Because those signatures should be unambiguous.
            if (convertedSchemaName != null && !"_DDEX_PROVIDER_DUMMY_PACKAGE_".Equals(convertedSchemaName))
            {
                // empty the listbox
                this.ObjectDataTable = new System.Data.DataTable();
                return;
            }

            // adding restrictions for meta data querying
            System.Collections.Generic.List<Oracle.Management.Omo.OracleDDEXRestriction> listOfRestrictions =
                new System.Collections.Generic.List<Oracle.Management.Omo.OracleDDEXRestriction>(2);
            listOfRestrictions.Add(new Oracle.Management.Omo.OracleDDEXRestriction(
                    Oracle.Management.Omo.OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, restrictions[(int)ProgramColumnRestrictions.Owner]));       
            listOfRestrictions.Add(new Oracle.Management.Omo.OracleDDEXRestriction(
                    Oracle.Management.Omo.OracleDDEXRestrictionType.OraDDEXRestriction_DefinerObjectName, restrictions[(int)ProgramColumnRestrictions.ProcedureName]));
            if(restrictions[(int)ProgramColumnRestrictions.CollectionName] != null)
            {
                listOfRestrictions.Add(new Oracle.Management.Omo.OracleDDEXRestriction(
                    Oracle.Management.Omo.OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, restrictions[(int)ProgramColumnRestrictions.CollectionName]));
            }

            Oracle.Management.Omo.OracleDDEXRestriction[] omoRestrictions = new Oracle.Management.Omo.OracleDDEXRestriction[listOfRestrictions.Count];
            listOfRestrictions.CopyTo(omoRestrictions);

            // set the AppConfigForREFCursorInfo property in OmoConn to the right value
            string appConfigPath = OracleProviderUtilities.GetAppConfigforActiveEntityDesigner();
            this.ConnectionSupport.UILConnection.OmoConn.AppConfigForREFCursorInfo = appConfigPath;

            // do the populating
            System.Data.DataTable tbl = null;
            int iSummaryOfRows = 0;
            this.ConnectionSupport.UILConnection.OmoConn.GetObjects(Oracle.Management.Omo.OracleDDEXObjectTypes.OraDDEX_StoredProcedureColumn,
                                                                    omoRestrictions, "", false, out tbl, out iSummaryOfRows);
            this.ObjectDataTable = tbl;
        }
        #endregion // Protected methods
    }
}
