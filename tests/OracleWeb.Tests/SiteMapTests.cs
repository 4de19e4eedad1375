using System.IO;
using System.Linq;
using System.Web;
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
            // The application's site map: Home > Products > Widgets.
            StandIn.Run("DELETE FROM ora_aspnet_sitemap WHERE applicationid = ora_aspnet_app_id('" + StandIn.Application + "', true);"
                + "INSERT INTO ora_aspnet_sitemap (applicationid, id, title, url, parent)"
                + " SELECT ora_aspnet_app_id('" + StandIn.Application + "', true), v.* FROM (VALUES"
                + " (1, 'Home', '~/default.aspx', NULL::integer), (2, 'Products', '~/products.aspx', 1),"
                + " (3, 'Widgets', '~/widgets.aspx', 2)) v");
        }

        [Fact]
        public void Site_map_is_built_from_the_table()
        {
            OracleSiteMapProvider provider = m_provider;
            // The site map is built and read within a request, as ASP.NET serves it.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            try
            {
                SiteMapNode root = provider.BuildSiteMap();

                Assert.Equal("Home", root.Title);
                SiteMapNode products = provider.GetChildNodes(root).Cast<SiteMapNode>().Single();
                Assert.Equal("Products", products.Title);
                Assert.Equal("Widgets", provider.GetChildNodes(products).Cast<SiteMapNode>().Single().Title);
            }
            finally
            {
                HttpContext.Current = null;
            }
        }
    }
}
