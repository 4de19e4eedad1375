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
            DatabaseVersion result = DatabaseVersion.Oracle120;
            EFOracleVersion edmVersion = EFOracleVersionUtils.GetStorageVersion(providerManifestToken);
            switch (edmVersion)
            {
                case EFOracleVersion.EFOracle9i:
                    result = DatabaseVersion.Oracle92;
                    break;
                case EFOracleVersion.EFOracle10gR1:
                    result = DatabaseVersion.Oracle100;
                    break;
                case EFOracleVersion.EFOracle10gR2:
                    result = DatabaseVersion.Oracle102;
                    break;
                case EFOracleVersion.EFOracle11gR1:
                    result = DatabaseVersion.Oracle110;
                    break;
                case EFOracleVersion.EFOracle11gR2:
                    result = DatabaseVersion.Oracle110; // In fact 11.2 is not yet supported by EF, fallback to 11gr1.
                    break;
                case EFOracleVersion.EFOracle12c:
                default:
                    result = DatabaseVersion.Oracle120;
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
