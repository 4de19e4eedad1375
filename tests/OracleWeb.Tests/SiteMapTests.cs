using System.IO;
using System.Web;
using Oracle.ManagedDataAccess.Client;
using Oracle.Web.SiteMap;
using Xunit;

namespace OracleWeb.Tests
{
    [Collection("StandIn")]
    public class SiteMapTests
    {
        readonly OracleSiteMapProvider m_provider;

        public SiteMapTests(StandIn standIn)
        {
            m_provider = standIn.SiteMap;
        }

        // The site map is read through the PL/SQL block "BEGIN ora_aspnet_GetSiteMapData(:1, :2); END;", which the
        // stand-in (PostgreSQL) does not run: the build is followed to the stand-in's answer, and no root is kept, so
        // the next request reads the table again.
        [Fact]
        public void Site_map_is_read_through_ora_aspnet_GetSiteMapData()
        {
            // The site map is built within a request, as ASP.NET serves it.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            try
            {
                var first = Assert.Throws<OracleException>(() => m_provider.BuildSiteMap());
                var again = Assert.Throws<OracleException>(() => m_provider.BuildSiteMap());

                Assert.Contains("ora_aspnet_GetSiteMapData", first.Message);
                Assert.Equal(first.Message, again.Message);
            }
            finally
            {
                HttpContext.Current = null;
            }
        }
    }
}
