namespace Oracle.Management.Omo.EntityFramework.DbProviders
{
    using System.Data.Entity.Core.Common;
    using System.Data.Entity.Core.Metadata.Edm;
    using Oracle.Management.Omo;
    using Oracle.ManagedDataAccess.EntityFramework;
    using OmoDbProvider = Oracle.Management.Omo.DbProvider;
    using OmoEf = Oracle.Management.Omo.EntityFramework;

    internal class OracleManagedDataAccessDbProvider : OmoEf.EntityFrameworkDbProvider
    {
        public OracleManagedDataAccessDbProvider()
            : base()
        {
        }

        public override TypeUsage GetDbProviderStoreType(string providerManifestToken, TypeUsage edmType)
        {
            return EFOracleProviderServices.Instance.GetProviderManifest(providerManifestToken).GetStoreType(edmType);
        }

        public override OracleTypeUsage GetDbProviderStoreType(OracleTypeUsage edmType)
        {
            return OmoDbProvider.OracleManagedDataAccessDbProvider.GetDbProviderStoreType(edmType);
        }

        public override DatabaseVersion GetDatabaseVersion(string providerManifestToken)
        {
            DatabaseVersion result = DatabaseVersion.Ora12c;
            EFOracleVersion edmVersion = EFOracleVersionUtils.GetStorageVersion(providerManifestToken);
            switch (edmVersion)
            {
                case EFOracleVersion.EFOracle9i:
                    result = DatabaseVersion.Ora9iR2;
                    break;
                case EFOracleVersion.EFOracle10gR1:
                    result = DatabaseVersion.Ora10g;
                    break;
                case EFOracleVersion.EFOracle10gR2:
                    result = DatabaseVersion.Ora10gR2;
                    break;
                case EFOracleVersion.EFOracle11gR1:
                    result = DatabaseVersion.Ora11g;
                    break;
                case EFOracleVersion.EFOracle11gR2:
                    result = DatabaseVersion.Ora11g; // In fact 11.2 is not yet supported by EF, fallback to 11gr1.
                    break;
                case EFOracleVersion.EFOracle12c:
                default:
                    result = DatabaseVersion.Ora12c;
                    break;
            }

            return result;
        }

        public override DbProviderManifest GetDbProviderManifest(string providerManifestToken)
        {
            return EFOracleProviderServices.Instance.GetProviderManifest(providerManifestToken);
        }
    }
}
