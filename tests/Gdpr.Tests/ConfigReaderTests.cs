using System;
using System.IO;
using Micros.Ops;
using Micros.PosCore.Extensibility;
using Micros.PosCore.Extensibility.DataStore;
using Oracle.GDPR.Simphony;
using Xunit;

namespace Gdpr.Tests
{
    public class ConfigReaderTests
    {
        private readonly OpsContext m_ops = new OpsContext { PropertyID = 3, EmplSession = new EmployeeSession { EmpClassID = 9 } };
        private readonly DataStoreClient m_store = new DataStoreClient();
        private readonly StringWriter m_log = new StringWriter();

        private ExtensibilityAppLogger Logger { get { return new ExtensibilityAppLogger(m_log); } }

        private void SetProperty(string name, string value)
        {
            m_store.DefineExtension("PROPERTY", name, "PROPERTY_EXT");
            m_store.SetExtensionValue("PROPERTY", name, m_ops.PropertyID, value);
        }

        [Fact]
        public void AdminPrivilegeIsReadFromTheEmployeeClass()
        {
            m_store.SetExtensionValue("EMPLOYEE_CLASS", "GDPR_Admin", 9, " True ");
            Assert.True(GdprCountryCommon.GetUserGdprAdminPrivilage(m_ops, m_store, Logger));

            m_ops.EmplSession.EmpClassID = 10;
            Assert.False(GdprCountryCommon.GetUserGdprAdminPrivilage(m_ops, m_store, Logger));
        }

        [Fact]
        public void ExportPathIsCreatedAndReturned()
        {
            var path = Path.Combine(Path.GetTempPath(), "gdpr-export-" + Guid.NewGuid().ToString("N"));
            SetProperty("GDPR_ExportPath", path);

            Assert.Equal(path, GdprCountryCommon.GetExportPath(m_ops, m_store, Logger));
            Assert.True(Directory.Exists(path));
            // An existing folder is returned as well.
            Assert.Equal(path, GdprCountryCommon.GetExportPath(m_ops, m_store, Logger));
            Directory.Delete(path);
        }

        [Fact]
        public void ExportPathIsEmptyWithoutItsDataExtension()
        {
            Assert.Equal("", GdprCountryCommon.GetExportPath(m_ops, m_store, Logger));
            Assert.Contains("Missing GDPR_ExportPath data extension configuration.", m_log.ToString());
        }

        [Fact]
        public void AutoPurgeDaysAreReadAndNonNumbersGiveZero()
        {
            SetProperty("GDPR_AutoPurgeDays", "30");
            Assert.Equal(30, GdprCountryCommon.GetAutoPurgeDays(m_ops, m_store, Logger));

            SetProperty("GDPR_AutoPurgeDays", "thirty");
            Assert.Equal(0, GdprCountryCommon.GetAutoPurgeDays(m_ops, m_store, Logger));
            Assert.Contains("(GDPR_AutoPurgeDays) Value is not a number.", m_log.ToString());
        }

        [Fact]
        public void AutoPurgeFlagIsReadAndStaysOffWhenNotSet()
        {
            Assert.False(GdprCountryCommon.GetAutoPurgeFlag(m_ops, m_store, Logger));

            SetProperty("GDPR_AutoPurge", "true");
            Assert.True(GdprCountryCommon.GetAutoPurgeFlag(m_ops, m_store, Logger));
        }
    }
}
