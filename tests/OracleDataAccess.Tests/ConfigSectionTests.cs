using System.Collections.Specialized;
using OracleInternal.Common;
using Xunit;

namespace OracleDataAccess.Tests
{
    /// <summary>The two sections of App.config, read through the driver's settings.</summary>
    public class ConfigSectionTests
    {
        [Fact]
        public void SettingsSectionSetsDriverSettings()
        {
            Assert.Equal("ORA$BASE", ConfigBaseClass.m_settings["ApplicationEdition"]);
            Assert.Equal("ORA$BASE", ConfigBaseClass.m_appEdition);
            Assert.False(ConfigBaseClass.m_checkConStatus);
        }

        [Fact]
        public void UdtMappingsSectionKeysByDataSourceSchemaAndType()
        {
            NameValueCollection mapping = (NameValueCollection)ConfigBaseClass.m_udtCustomTypeMappings["ORCL.SCOTT.PERSON"];
            Assert.NotNull(mapping);
            Assert.Equal("PersonFactory", mapping["factoryName"]);
        }
    }
}
