using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Metadata.Edm;

namespace Oracle.Management.Omo.EntityFramework
{
  /// <summary>
  /// Design-time lookups of the EF5 designers: store type and database release of a manifest token.
  /// </summary>
  public interface IOracleEF5DbProvider
  {
    OracleTypeUsage GetDbProviderStoreType(OracleTypeUsage edmType);

    DatabaseVersion GetDatabaseVersion(string providerManifestToken);
  }

  /// <summary>
  /// Design-time lookups through the EF6 provider of a driver: store types, the database release
  /// of a manifest token and the provider manifest. One implementation per driver.
  /// </summary>
  public abstract class EntityFrameworkDbProvider : IOracleEF5DbProvider
  {
    private static EntityFrameworkDbProvider s_oracleDataAccess;
    private static EntityFrameworkDbProvider s_oracleManagedDataAccess;

    /// <summary>
    /// The lookups through the EF6 provider of the unmanaged driver.
    /// </summary>
    public static EntityFrameworkDbProvider OracleDataAccessEntityFrameworkDbProvider
    {
      get
      {
        if (s_oracleDataAccess == null)
          s_oracleDataAccess = new DbProviders.OracleDataAccessDbProvider();
        return s_oracleDataAccess;
      }
    }

    /// <summary>
    /// The lookups through the EF6 provider of the managed driver.
    /// </summary>
    public static EntityFrameworkDbProvider OracleManagedDataAccessEntityFrameworkDbProvider
    {
      get
      {
        if (s_oracleManagedDataAccess == null)
          s_oracleManagedDataAccess = new DbProviders.OracleManagedDataAccessDbProvider();
        return s_oracleManagedDataAccess;
      }
    }

    public abstract TypeUsage GetDbProviderStoreType(string providerManifestToken, TypeUsage edmType);

    public abstract OracleTypeUsage GetDbProviderStoreType(OracleTypeUsage edmType);

    public abstract DatabaseVersion GetDatabaseVersion(string providerManifestToken);

    public abstract DbProviderManifest GetDbProviderManifest(string providerManifestToken);
  }
}
