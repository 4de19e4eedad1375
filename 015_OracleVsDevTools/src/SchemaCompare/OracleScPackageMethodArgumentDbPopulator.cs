/*
 * Loads the package method arguments of the active schema from the database. RetrieveObjectsData
 * takes the query text for the current database version, binds the schema as PARAMETER_OWNER and
 * returns the reader. PopulateObjectData copies one row, read through the inherited m_vDataReader,
 * onto an OracleScPackageMethodArgument by column position. The population context comes from the
 * builder, so both methods depend on the current populate operation.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Data.Common;
  using System.Text;

  /// <summary>
  /// Class for populating PackageMethodArguments collection in OracleScPackageMehtod objects within OracleScPackageMethodCollection. 
  /// Derives from OracleScObjectDbPopulator.
  /// </summary>
  internal class OracleScPackageMethodArgumentDbPopulator : OracleScObjectDbPopulator
  {
    public OracleScPackageMethodArgumentDbPopulator(OracleScObjectDbPopulatorBuilder builder) : base(OracleScObjectType.PackageMethodArgument, builder)
    {
    }

    public override DbDataReader RetrieveObjectsData(IEnumerable<IOracleScObject> setOfParentObjects, OracleScPopulationAlgorithmRequestType requestType)
    {
      // Null outside the left and right populate operations, and in that case the next line
      // throws.
      OracleScDbPopulationProcessingContext processingContext = m_vPopulatorBuilder.PopulationContext;
      // The text is chosen by database version and this populator's object type, and its select
      // list fixes the column positions that PopulateObjectData reads.
      string strSQL = OracleScObjectDbPopulatorSqlContainer.GetBasicSQL(processingContext.DbVersion, this.m_vObjectType);

      DbCommand command = processingContext.DbProvider.CreateDbProviderCommand(strSQL, processingContext.Connection);
      // The parameter name must match the bind name in the SQL text; the active schema is the only
      // value bound.
      command.Parameters.Add(processingContext.DbProvider.CreateDbProviderParameter("PARAMETER_OWNER", "Varchar2", processingContext.ActiveSchema, ParameterDirection.Input));
      return command.ExecuteReader(); 
    }

    public override void PopulateObjectData(OracleScPackageMethodArgument packageMethodArgument)
    {
      // Ordinals 0 to 23 must follow the select order, or every later field shifts. NULL text
      // becomes null and NULL numbers become null decimals, so missing values stay distinct from
      // empty text or zero.
      packageMethodArgument.ObjectName = (!this.m_vDataReader.IsDBNull(0) ? this.m_vDataReader.GetString(0) : (string)null);
      packageMethodArgument.PackageName = (!this.m_vDataReader.IsDBNull(1) ? this.m_vDataReader.GetString(1) : (string)null);
      // A NULL overload is stored as "1".
      packageMethodArgument.Overload = (!this.m_vDataReader.IsDBNull(2) ? this.m_vDataReader.GetString(2) : "1");
      // A NULL argument name is stored as "RETURN VALUE".
      packageMethodArgument.Name = (!this.m_vDataReader.IsDBNull(3) ? this.m_vDataReader.GetString(3) : "RETURN VALUE");
      // Position, Sequence and DataLevel have no DBNull check, so a NULL in columns 4 to 6 makes
      // GetDecimal throw.
      packageMethodArgument.Position = this.m_vDataReader.GetDecimal(4);
      packageMethodArgument.Sequence = this.m_vDataReader.GetDecimal(5);
      packageMethodArgument.DataLevel = this.m_vDataReader.GetDecimal(6);
      packageMethodArgument.DataType = (!this.m_vDataReader.IsDBNull(7) ? this.m_vDataReader.GetString(7) : (string)null);
      packageMethodArgument.Defaulted = (!this.m_vDataReader.IsDBNull(8) ? this.m_vDataReader.GetString(8) : (string)null);
      packageMethodArgument.DefaultValue = (!this.m_vDataReader.IsDBNull(9) ? this.m_vDataReader.GetString(9) : (string)null);
      packageMethodArgument.DefaultLength = (!this.m_vDataReader.IsDBNull(10) ? new Decimal?(this.m_vDataReader.GetDecimal(10)) : (Decimal?)null);
      packageMethodArgument.InOut = (!this.m_vDataReader.IsDBNull(11) ? this.m_vDataReader.GetString(11) : (string)null);
      packageMethodArgument.DataLength = (!this.m_vDataReader.IsDBNull(12) ? new Decimal?(this.m_vDataReader.GetDecimal(12)) : (Decimal?)null);
      packageMethodArgument.DataPrecision = (!this.m_vDataReader.IsDBNull(13) ? new Decimal?(this.m_vDataReader.GetDecimal(13)) : (Decimal?)null);
      packageMethodArgument.DataScale = (!this.m_vDataReader.IsDBNull(14) ? new Decimal?(this.m_vDataReader.GetDecimal(14)) : (Decimal?)null);
      packageMethodArgument.Radix = (!this.m_vDataReader.IsDBNull(15) ? new Decimal?(this.m_vDataReader.GetDecimal(15)) : (Decimal?)null);
      packageMethodArgument.CharacterSetName = (!this.m_vDataReader.IsDBNull(16) ? this.m_vDataReader.GetString(16) : (string)null);
      packageMethodArgument.TypeOwner = (!this.m_vDataReader.IsDBNull(17) ? this.m_vDataReader.GetString(17) : (string)null);
      packageMethodArgument.TypeName = (!this.m_vDataReader.IsDBNull(18) ? this.m_vDataReader.GetString(18) : (string)null);
      packageMethodArgument.TypeSubname = (!this.m_vDataReader.IsDBNull(19) ? this.m_vDataReader.GetString(19) : (string)null);
      packageMethodArgument.TypeLink = (!this.m_vDataReader.IsDBNull(20) ? this.m_vDataReader.GetString(20) : (string)null);
      packageMethodArgument.PlsType = (!this.m_vDataReader.IsDBNull(21) ? this.m_vDataReader.GetString(21) : (string)null);
      packageMethodArgument.CharacterLength = (!this.m_vDataReader.IsDBNull(22) ? new Decimal?(this.m_vDataReader.GetDecimal(22)) : (Decimal?)null);
      packageMethodArgument.CharUsed = (!this.m_vDataReader.IsDBNull(23) ? this.m_vDataReader.GetString(23) : (string)null);
    }
  }
}
