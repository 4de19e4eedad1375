/*
 * Checks the driver's two App.config section handlers: one for settings and one for UDT
 * custom-type mappings. The first two tests read static fields of ConfigBaseClass, which the
 * driver fills from the test project's configuration. The others call each handler's Create
 * directly on XML built by Section, passing an earlier result in as parent. This checks that
 * inheritance copies the parent's entries instead of writing into the parent object.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Configuration;
using System.Xml;
using Oracle.DataAccess.Client;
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
            // The key has three dot-separated parts. Its value is a NameValueCollection of the
            // entry's attributes, such as factoryName.
            NameValueCollection mapping = (NameValueCollection)ConfigBaseClass.m_udtCustomTypeMappings["ORCL.SCOTT.PERSON"];
            Assert.NotNull(mapping);
            Assert.Equal("PersonFactory", mapping["factoryName"]);
        }

        static XmlNode Section(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            // Create takes the section's root element, so the document element is returned rather
            // than the document itself.
            return doc.DocumentElement;
        }

        [Fact]
        public void ChildSettingsSectionLeavesItsParentsSettingsUnchanged()
        {
            IConfigurationSectionHandler handler = new SettingsConfigSectionHandler();
            object parent = handler.Create(null, null, Section("<oracle.dataaccess.client><add name=\"FetchSize\" value=\"131072\" /></oracle.dataaccess.client>"));

            NameValueCollection child = (NameValueCollection)handler.Create(parent, null, Section("<oracle.dataaccess.client><add name=\"ApplicationEdition\" value=\"ORA$BASE\" /></oracle.dataaccess.client>"));

            Assert.Equal("131072", child["FetchSize"]);
            Assert.Equal("ORA$BASE", child["ApplicationEdition"]);
            // If Create added the child's entries to the parent object it was given,
            // ApplicationEdition would show up here.
            Assert.Null(((NameValueCollection)parent)["ApplicationEdition"]);
        }

        [Fact]
        public void ChildUdtMappingsSectionLeavesItsParentsMappingsUnchanged()
        {
            IConfigurationSectionHandler handler = new UdtCustomTypeMappingsConfigSectionHandler();
            object parent = handler.Create(null, null, Section("<oracle.dataaccess.client.udtmappings><add schemaName=\"SCOTT\" typeName=\"PERSON\" factoryName=\"PersonFactory\" /></oracle.dataaccess.client.udtmappings>"));

            Hashtable child = (Hashtable)handler.Create(parent, null, Section("<oracle.dataaccess.client.udtmappings><add schemaName=\"SCOTT\" typeName=\"ADDRESS\" factoryName=\"AddressFactory\" /></oracle.dataaccess.client.udtmappings>"));

            // One mapping comes from the parent and one from the child. The parent's table, keyed
            // by schema and type, must not gain the child's entry.
            Assert.Equal(2, child.Count);
            Assert.False(((Hashtable)parent).ContainsKey("SCOTT.ADDRESS"));
        }
    }
}
