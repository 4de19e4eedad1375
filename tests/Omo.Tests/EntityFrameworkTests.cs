/*
 * Checks the design-time services of both EF6 provider bridges with the same xUnit theories, so
 * each test runs once for every entry of Providers. One theory maps manifest-token strings such as
 * "11.2" to DatabaseVersion values. The other asks a provider to turn conceptual EDM types into
 * store types, then reads back the store type's name and facets and the provider manifest's
 * namespace.
 */
using System;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Metadata.Edm;
using Oracle.Management.Omo;
using Oracle.Management.Omo.EntityFramework;
using Xunit;

namespace Omo.Tests
{
    /// <summary>Design-time lookups of the EF6 bridges (005: unmanaged driver, 013: managed driver).</summary>
    public class EntityFrameworkTests
    {
        /// <summary>
        /// MemberData reads this static collection, so adding a provider here makes every theory
        /// below run for it as well.
        /// </summary>
        public static TheoryData<EntityFrameworkDbProvider> Providers = new TheoryData<EntityFrameworkDbProvider>
        {
            EntityFrameworkDbProvider.OracleDataAccessEntityFrameworkDbProvider,
            EntityFrameworkDbProvider.OracleManagedDataAccessEntityFrameworkDbProvider,
        };

        [Theory]
        [MemberData(nameof(Providers))]
        public void DatabaseVersionOfManifestToken(EntityFrameworkDbProvider provider)
        {
            Assert.Equal(DatabaseVersion.Ora9iR2, provider.GetDatabaseVersion("9.2"));
            Assert.Equal(DatabaseVersion.Ora10g, provider.GetDatabaseVersion("10.1"));
            Assert.Equal(DatabaseVersion.Ora10gR2, provider.GetDatabaseVersion("10.2"));
            Assert.Equal(DatabaseVersion.Ora11g, provider.GetDatabaseVersion("11.2"));
            Assert.Equal(DatabaseVersion.Ora12c, provider.GetDatabaseVersion("12.1"));
        }

        [Theory]
        [MemberData(nameof(Providers))]
        public void StoreTypeOfEdmType(EntityFrameworkDbProvider provider)
        {
            // A string usage that is Unicode (true), not fixed length (false), with max length 50.
            // The expected store type is nvarchar2, and the 50 must carry over as its MaxLength
            // facet.
            TypeUsage name = TypeUsage.CreateStringTypeUsage(PrimitiveType.GetEdmPrimitiveType(PrimitiveTypeKind.String), true, false, 50);
            TypeUsage store = provider.GetDbProviderStoreType("11.2", name);
            Assert.Equal("nvarchar2", store.EdmType.Name);
            Assert.Equal(50, (int)store.Facets["MaxLength"].Value);

            // A default Int32 usage has no precision facet of its own, so the Precision of 10
            // checked below comes from the provider's own type mapping.
            TypeUsage id = TypeUsage.CreateDefaultTypeUsage(PrimitiveType.GetEdmPrimitiveType(PrimitiveTypeKind.Int32));
            store = provider.GetDbProviderStoreType("11.2", id);
            Assert.Equal("number", store.EdmType.Name);
            Assert.Equal((byte)10, (byte)store.Facets["Precision"].Value);

            Assert.Equal("Oracle", provider.GetDbProviderManifest("12.1").NamespaceName);
        }
    }
}
