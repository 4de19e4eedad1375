/*
 * Supplies the user-defined type body objects for one connection. RetrieveObjects turns the schema
 * and name restrictions into an OracleDDEXRestriction array and asks the connection's object model
 * for UDTB objects. It stores the resulting table in ObjectDataTable for the base selector.
 */
namespace Oracle.VsDevTools.DDEX2
{
  using System;
  using System.Collections.Generic;
  using Microsoft.VisualStudio.Data.Services;
  using Microsoft.VisualStudio.Data.Framework;
  using System.Data;
  using Microsoft.VisualStudio.Data.Services.SupportEntities;
  using Oracle.Management.Omo;
  using Microsoft.VisualStudio.Data.Core;

  #region OracleProviderUserDefinedTypeBodySelector
  internal class OracleProviderUserDefinedTypeBodySelector : OracleProviderObjectSelector
  {
    public OracleProviderUserDefinedTypeBodySelector() : base() { }
    public OracleProviderUserDefinedTypeBodySelector(IVsDataConnection connection) : base(connection) { }
    protected override void RetrieveObjects(string typeName, object[] restrictions, string[] properties, object[] parameters)
    {
      OracleProviderUtilities.DisplayStatementTracing(this.ConnectionSupport.UILConnection.Name);

      List<OracleDDEXRestriction> restrictionList = new List<OracleDDEXRestriction>();
      // restrictions must hold at least two entries: index 0 is used as the schema and index 1 as
      // the short object name, and fewer entries throw IndexOutOfRangeException.
      restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.RestrictSchema         /* SCHEMA  */, restrictions[0]));
      restrictionList.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.RestrictObjectShortName /* NAME    */, restrictions[1])); 
      OracleDDEXRestriction[] restrictObjArray = new OracleDDEXRestriction[restrictionList.Count];
      restrictionList.CopyTo(restrictObjArray);

      DataTable objectDataTable = null;
      int recordsAffected = 0;

      // The RefreshFromDB flag is passed straight through with an empty string; the table produced
      // here replaces ObjectDataTable.
      this.ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.UDTB /* USERDEFTYPEBODY */, restrictObjArray, "", this.RefreshFromDB, out objectDataTable, out recordsAffected);
      this.ObjectDataTable = objectDataTable;
    }
  }
  #endregion OracleProviderUserDefinedTypeBodySelector

}
