using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using Oracle.DataAccess.Client;
using Oracle.Management.Omo;
using Xunit;

namespace Omo.DbProviders.Tests
{
    /// <summary>The DbProvider of the unmanaged driver (012): type mapping and configuration sections.</summary>
    public class OracleDataAccessDbProviderTests
    {
        // Found by name, as OMO finds it.
        readonly DbProvider m_provider = DbProvider.OracleDataAccessDbProvider;

        [Fact]
        public void MapsTypesBetweenOmoProviderAndNames()
        {
            Assert.Equal("Oracle.DataAccess.Client", m_provider.ProviderInvariantName);
            // The mapping is not symmetric: PLS_INTEGER maps to Int32, but Int32 maps back to
            // BINARY_INTEGER, and Int64 maps back to NUMBER.
            Assert.Equal(OracleDbType.Decimal, m_provider.GetDorneNorTypeFromOmoDbType(DataBaseType.NUMBER));
            Assert.Equal(OracleDbType.Int32, m_provider.GetDorneNorTypeFromOmoDbType(DataBaseType.PLS_INTEGER));
            Assert.Equal(DataBaseType.BINARY_INTEGER, m_provider.GetOmoDbTypeFromDorneNorType(OracleDbType.Int32));
            Assert.Equal(DataBaseType.NUMBER, m_provider.GetOmoDbTypeFromDorneNorType(OracleDbType.Int64));
            Assert.Equal(OracleDbType.Varchar2, m_provider.GetProviderDbType(PLSQLType.VARCHAR2));
            // Both CLR type names and lower-case provider names are accepted; text that names no
            // type gives an empty string, not an exception.
            Assert.Equal("Varchar2", m_provider.GetProviderDbTypeName("System.String"));
            Assert.Equal("NVarchar2", m_provider.GetProviderDbTypeName("nvarchar2"));
            Assert.Equal(String.Empty, m_provider.GetOracleDBTypeEnumStringFromInt("no such type"));
        }

        [Fact]
        public void TellsWhetherAParameterWasTypedThroughDbType()
        {
            // GetUseDbType is true while only DbType is set, and false once OracleDbType has been
            // set explicitly.
            OracleParameter param = new OracleParameter();
            param.DbType = DbType.String;
            Assert.True(m_provider.GetUseDbType(param));
            param.OracleDbType = OracleDbType.Varchar2;
            Assert.False(m_provider.GetUseDbType(param));
        }

        /// <summary>
        /// Returns the environment variable, or the default when it is unset or empty.
        /// </summary>
        static string Env(string name, string def)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return String.IsNullOrEmpty(v) ? def : v;
        }

        [Fact]
        public void ReadsTheErrorsOfAFailedStatement()
        {
            // on the database stand-in (stubs/OracleServer/start.sh, ORACLE_STANDIN_* settings)
            using (OracleConnection conn = new OracleConnection(
                "User Id=" + Env("ORACLE_STANDIN_USER", "scott") + ";Password=" + Env("ORACLE_STANDIN_PASSWORD", "tiger") +
                ";Data Source=" + Env("ORACLE_STANDIN_HOST", "localhost") + ":" + Env("ORACLE_STANDIN_PORT", "5432") + "/" + Env("ORACLE_STANDIN_DATABASE", "orcl")))
            {
                conn.Open();
                // ThrowsAny is used, so the check does not depend on the exact exception type; the
                // provider's own test comes next.
                Exception ex = Assert.ThrowsAny<Exception>(() => new OracleCommand("select * from no_such_table", conn).ExecuteNonQuery());

                Assert.True(m_provider.IsDbProviderException(ex));
                // Exactly one error is expected for a single missing table.
                System.Collections.ArrayList errors = m_provider.GetDbProviderExceptionErrors(ex);
                Assert.Single(errors);
                int number;
                string message;
                // The number unpacked from the error entry must equal the number the provider
                // reads from the exception itself.
                m_provider.GetDbProviderExceptionErrorInfo(errors[0], out number, out message);
                Assert.Equal(m_provider.GetDbProviderExceptionNumber(ex), number);
                Assert.Contains("no_such_table", message);
            }
        }

        /// <summary>
        /// Wraps the given section elements in a configuration root, as an application config file
        /// has.
        /// </summary>
        static XmlDocument Config(string sections)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<configuration>" + sections + "</configuration>");
            return doc;
        }

        [Fact]
        public void TellsWhichConfigSectionsTheFileHas()
        {
            string oldName, newName;
            bool prompt;
            // When both the old and the new section are present, both names come back and prompt
            // is true.
            m_provider.GetDbProviderMultipleConfigSectionInfo(Config("<oracle.dataaccess.client/><oracle.unmanageddataaccess.client/>"), out oldName, out newName, out prompt);
            Assert.Equal("oracle.dataaccess.client", oldName);
            Assert.Equal("oracle.unmanageddataaccess.client", newName);
            Assert.True(prompt);

            // With neither section, both names are null and prompt is false.
            m_provider.GetDbProviderMultipleConfigSectionInfo(Config("<appSettings/>"), out oldName, out newName, out prompt);
            Assert.Null(oldName);
            Assert.Null(newName);
            Assert.False(prompt);

            // A section that does not belong to the provider is classed as Unknown.
            Assert.Equal(OracleDbProviderConfigSectionName.Unknown, m_provider.GetDbProviderConfigSectionName("connectionStrings"));
        }

        [Fact]
        public void OldFormatSectionIsTheSettingsOfTheNewSectionWhenThereIsOne()
        {
            XmlDocument doc = new XmlDocument();
            // The root is the new-format section; asking for the old name still finds it and
            // returns its settings child, not the root.
            doc.LoadXml("<oracle.unmanageddataaccess.client><settings/></oracle.unmanageddataaccess.client>");
            XmlNode providerCfg;
            m_provider.GetDbProviderConfigSection(doc, "oracle.dataaccess.client", out providerCfg);
            Assert.Same(doc.DocumentElement.FirstChild, providerCfg);
        }

        /// <summary>
        /// Holds only the three columns the REF CURSOR config is built from: ColumnName,
        /// ProviderType and AllowDBNull.
        /// </summary>
        static DataTable SchemaTable()
        {
            DataTable table = new DataTable();
            table.Columns.Add("ColumnName", typeof(string));
            table.Columns.Add("ProviderType", typeof(int));
            table.Columns.Add("AllowDBNull", typeof(bool));
            table.Rows.Add("EMPNO", (int)OracleDbType.Int32, false);
            table.Rows.Add("Ename", (int)OracleDbType.Varchar2, true);
            return table;
        }

        [Fact]
        public void WritesRefCursorConfigInTheOldFormat()
        {
            XmlDocument doc = new XmlDocument();
            // An old-format root, so the entries are produced in the old name/value form.
            doc.AppendChild(doc.CreateElement("oracle.dataaccess.client"));
            XmlElement bindInfo;
            List<XmlElement> metaData;
            Assert.True(m_provider.GenerateREFCursorConfig(doc, out bindInfo, out metaData, SchemaTable(), ParameterDirection.Output, "CUR", "GET_EMPS", "HR", false));

            // The entry name is schema.procedure.RefCursor.cursor, and its value carries the bind
            // mode.
            Assert.Equal("HR.GET_EMPS.RefCursor.CUR", bindInfo.GetAttribute("name"));
            Assert.Equal("implicitRefCursor bindInfo='mode=Output'", bindInfo.GetAttribute("value"));
            Assert.Equal(2, metaData.Count);
            // Columns are numbered from 0, so the second row is Column.1; its value quotes the
            // name, gives the provider type by name and writes allowDBNull in lower case.
            Assert.Equal("HR.GET_EMPS.RefCursorMetaData.CUR.Column.1", metaData[1].GetAttribute("name"));
            Assert.Equal("implicitRefCursor metadata='columnName=\"Ename\";providerType=Varchar2;allowDBNull=true;'", metaData[1].GetAttribute("value"));
        }

        [Fact]
        public void ReplacesTheEntriesOfAProcedureInTheNewFormat()
        {
            XmlDocument toAdd = new XmlDocument();
            toAdd.LoadXml("<oracle.unmanageddataaccess.client><version number=\"*\"><implicitRefCursor>" +
                          "<storedProcedure schema=\"HR\" name=\"GET_EMPS\"><refCursor name=\"CUR\"><bindInfo mode=\"Output\"/></refCursor></storedProcedure>" +
                          "</implicitRefCursor></version></oracle.unmanageddataaccess.client>");
            // The config already holds GET_EMPS with a cursor named OLD, which the new entry for
            // CUR must replace.
            XmlDocument config = Config("<oracle.unmanageddataaccess.client><version number=\"*\"><implicitRefCursor>" +
                          "<storedProcedure schema=\"HR\" name=\"GET_EMPS\"><refCursor name=\"OLD\"/></storedProcedure>" +
                          "</implicitRefCursor></version></oracle.unmanageddataaccess.client>");

            int toRemove;
            // With the flag true, the call returns false and reports one existing entry to remove;
            // with it false, it writes the new entry and returns true.
            Assert.False(m_provider.AddConfigToApplication(config, toAdd, true, out toRemove, "HR", "GET_EMPS"));
            Assert.Equal(1, toRemove);

            Assert.True(m_provider.AddConfigToApplication(config, toAdd, false, out toRemove, "HR", "GET_EMPS"));
            XmlNodeList procedures = config.GetElementsByTagName("storedProcedure");
            // Only one storedProcedure is left, and its cursor is CUR.
            Assert.Equal(1, procedures.Count);
            Assert.Equal("CUR", ((XmlElement)procedures[0].FirstChild).GetAttribute("name"));
        }
    }
}
