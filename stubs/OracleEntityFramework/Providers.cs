// Stand-in of the EF6 provider entry points of the two drivers: provider services, the server
// releases of the manifest tokens and their parsing.
using System;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;

namespace Oracle.EntityFramework
{
    /// <summary>The provider services of both drivers: manifest tokens and manifests.</summary>
    public abstract class OracleProviderServicesBase : DbProviderServices
    {
        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            // "11.2.0.4.0" gives the token "11.2".
            string[] parts = connection.ServerVersion.Split('.');
            return parts[0] + "." + parts[1];
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            ParseToken(manifestToken);
            return new OracleProviderManifest(manifestToken);
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            // The Oracle providers translate the command tree into SQL for the database. This stub
            // builds nothing and throws for every tree, so any query or save that reaches the
            // provider fails here.
            throw new NotSupportedException("The stand-in provider builds no commands.");
        }

        /// <summary>
        /// Major and minor release of a token such as "11.2"; a token that is not one throws.
        /// </summary>
        internal static void ParseToken(string token, out int major, out int minor)
        {
            string[] parts = (token ?? String.Empty).Split('.');
            if (parts.Length < 2 || !Int32.TryParse(parts[0], out major) || !Int32.TryParse(parts[1], out minor))
                throw new ArgumentException("Not a provider manifest token: " + token, "token");
        }

        static void ParseToken(string token)
        {
            int major, minor;
            ParseToken(token, out major, out minor);
        }
    }
}

namespace Oracle.DataAccess.EntityFramework
{
    using Oracle.EntityFramework;

    public enum EFOracleVersion
    {
        Oracle9i,
        Oracle10gR1,
        Oracle10gR2,
        Oracle11gR1,
        Oracle11gR2,
        Oracle12cR1,
    }

    public static class EFOracleVersionUtils
    {
        /// <summary>The server release of a manifest token ("10.2", "11.2", ...); 12 and later are 12c.</summary>
        public static EFOracleVersion GetStorageVersion(string providerManifestToken)
        {
            int major, minor;
            OracleProviderServicesBase.ParseToken(providerManifestToken, out major, out minor);
            if (major < 10) return EFOracleVersion.Oracle9i;
            if (major == 10) return minor < 2 ? EFOracleVersion.Oracle10gR1 : EFOracleVersion.Oracle10gR2;
            if (major == 11) return minor < 2 ? EFOracleVersion.Oracle11gR1 : EFOracleVersion.Oracle11gR2;
            return EFOracleVersion.Oracle12cR1;
        }
    }

    public sealed class EFOracleProviderServices : OracleProviderServicesBase
    {
        public static readonly EFOracleProviderServices Instance = new EFOracleProviderServices();

        EFOracleProviderServices()
        {
        }
    }
}

namespace Oracle.ManagedDataAccess.EntityFramework
{
    using Oracle.EntityFramework;

    public enum EFOracleVersion
    {
        EFOracle9i,
        EFOracle10gR1,
        EFOracle10gR2,
        EFOracle11gR1,
        EFOracle11gR2,
        EFOracle12c,
    }

    public static class EFOracleVersionUtils
    {
        /// <summary>The server release of a manifest token ("10.2", "11.2", ...); 12 and later are 12c.</summary>
        public static EFOracleVersion GetStorageVersion(string providerManifestToken)
        {
            int major, minor;
            OracleProviderServicesBase.ParseToken(providerManifestToken, out major, out minor);
            if (major < 10) return EFOracleVersion.EFOracle9i;
            if (major == 10) return minor < 2 ? EFOracleVersion.EFOracle10gR1 : EFOracleVersion.EFOracle10gR2;
            if (major == 11) return minor < 2 ? EFOracleVersion.EFOracle11gR1 : EFOracleVersion.EFOracle11gR2;
            return EFOracleVersion.EFOracle12c;
        }
    }

    public sealed class EFOracleProviderServices : OracleProviderServicesBase
    {
        public static readonly EFOracleProviderServices Instance = new EFOracleProviderServices();

        EFOracleProviderServices()
        {
        }
    }
}
