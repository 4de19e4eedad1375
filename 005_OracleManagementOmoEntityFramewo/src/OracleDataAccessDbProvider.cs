/*
 * Bridges the Oracle Data Access Entity Framework provider into the management layer's provider
 * abstraction. Store types and manifests come from EFOracleProviderServices.Instance, keyed by the
 * provider manifest token. The OracleTypeUsage overload hands off to
 * DbProvider.OracleDataAccessDbProvider, and the token is also translated into a DatabaseVersion.
 */
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Metadata.Edm;
using Oracle.DataAccess.EntityFramework;
using Oracle.Management.Omo;

namespace Oracle.Management.Omo.EntityFramework.DbProviders
{
  internal class OracleDataAccessDbProvider : EntityFrameworkDbProvider
  {
    public override TypeUsage GetDbProviderStoreType(string providerManifestToken, TypeUsage edmType)
    {
      // Builds the manifest for the token, then asks it for the store type that matches the given
      // EDM type.
      return EFOracleProviderServices.Instance.GetProviderManifest(providerManifestToken).GetStoreType(edmType);
    }

    public override OracleTypeUsage GetDbProviderStoreType(OracleTypeUsage edmType)
    {
      return DbProvider.OracleDataAccessDbProvider.GetDbProviderStoreType(edmType);
    }

    public override DatabaseVersion GetDatabaseVersion(string providerManifestToken)
    {
      // Fallback result when the token's storage version matches none of the cases below.
      var databaseVersion = DatabaseVersion.Ora12c;

      EFOracleVersion efOracleVersion = EFOracleVersionUtils.GetStorageVersion(providerManifestToken);
      switch (efOracleVersion)
      {
        case EFOracleVersion.Oracle9i:
          databaseVersion = DatabaseVersion.Ora9iR2;
          break;
        case EFOracleVersion.Oracle10gR1:
          databaseVersion = DatabaseVersion.Ora10g;
          break;
        case EFOracleVersion.Oracle10gR2:
          databaseVersion = DatabaseVersion.Ora10gR2;
          break;
        case EFOracleVersion.Oracle11gR1:
          databaseVersion = DatabaseVersion.Ora11g;
          break;
        // Both 11g releases map to Ora11g, so R2 is not distinguished here.
        case EFOracleVersion.Oracle11gR2:
          databaseVersion = DatabaseVersion.Ora11g;
          break;
        case EFOracleVersion.Oracle12cR1:
          databaseVersion = DatabaseVersion.Ora12c;
          break;
      }

      return databaseVersion;
    }

    public override DbProviderManifest GetDbProviderManifest(string providerManifestToken)
    {
      return EFOracleProviderServices.Instance.GetProviderManifest(providerManifestToken);
    }
  }
}
