/*
 * Builds OracleSiteMapProvider's tree from rows of ora_aspnet_sitemap, each holding an id, title,
 * url and parent id. The constructor resets the application's rows to a three-level chain in which
 * the root has a NULL parent. InRequest gives the build an HttpContext and an application virtual
 * path, and undoes both afterwards. The tests check the tree's shape, the order of siblings with
 * external URLs, and that a failed build reads the table again on the next call.
 */
using System;
using System.Configuration.Provider;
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
            // NULL::integer gives the root row's parent the same integer type as the other rows'
            // parent ids.
            m_provider = standIn.SiteMap;
            // The application's site map: Home > Products > Widgets.
            StandIn.Run("DELETE FROM ora_aspnet_sitemap WHERE applicationid = ora_aspnet_app_id('" + StandIn.Application + "', true);"
                + "INSERT INTO ora_aspnet_sitemap (applicationid, id, title, url, parent)"
                + " SELECT ora_aspnet_app_id('" + StandIn.Application + "', true), v.* FROM (VALUES"
                + " (1, 'Home', '~/default.aspx', NULL::integer), (2, 'Products', '~/products.aspx', 1),"
                + " (3, 'Widgets', '~/widgets.aspx', 2)) v");
            // Setting the application name again drops the tree an earlier test left cached (the stand-in sends no
            // change notifications).
            m_provider.ApplicationName = StandIn.Application;
        }

        static void InRequest(Action build)
        {
            // As the host gives the application its virtual path (the root).
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            // A request for the site root with an empty file name and query. The finally block
            // clears both globals even when build throws.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            try
            {
                build();
            }
            finally
            {
                HttpContext.Current = null;
                AppDomain.CurrentDomain.SetData(".appVPath", null);
            }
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
                // Single asserts exactly one child at each level, so a duplicated or misplaced row
                // fails the test.
                SiteMapNode products = provider.GetChildNodes(root).Cast<SiteMapNode>().Single();
                Assert.Equal("Products", products.Title);
                Assert.Equal("Widgets", provider.GetChildNodes(products).Cast<SiteMapNode>().Single().Title);
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        [Fact]
        public void Pages_with_external_links_are_each_built_under_their_parent()
        {
            OracleSiteMapProvider provider = m_provider;
            // Two more children of Home, with absolute URLs. The test expects them after Products
            // in id order, each keeping its URL as stored.
            StandIn.Run("INSERT INTO ora_aspnet_sitemap (applicationid, id, title, url, parent)"
                + " SELECT ora_aspnet_app_id('" + StandIn.Application + "', true), v.* FROM (VALUES"
                + " (4, 'Vendor', 'http://vendor.example.com/', 1), (5, 'Docs', 'http://docs.example.com/', 1)) v");
            InRequest(() =>
            {
                SiteMapNode root = provider.BuildSiteMap();

                Assert.Equal(new[] { "Products", "Vendor", "Docs" },
                    provider.GetChildNodes(root).Cast<SiteMapNode>().Select(node => node.Title).ToArray());
                // The last sibling's Url is checked to confirm that an absolute URL is kept
                // unchanged.
                Assert.Equal("http://docs.example.com/", provider.GetChildNodes(root).Cast<SiteMapNode>().Last().Url);
            });
        }

        [Fact]
        public void A_build_that_failed_on_a_second_root_reads_the_corrected_table_on_the_next_call()
        {
            OracleSiteMapProvider provider = m_provider;
            // A second row with no parent makes two roots, which BuildSiteMap must refuse with a
            // ProviderException.
            StandIn.Run("INSERT INTO ora_aspnet_sitemap (applicationid, id, title, url, parent)"
                + " VALUES (ora_aspnet_app_id('" + StandIn.Application + "', true), 4, 'Home 2', '~/home2.aspx', NULL)");
            InRequest(() =>
            {
                Assert.Throws<ProviderException>(() => provider.BuildSiteMap());

                StandIn.Run("DELETE FROM ora_aspnet_sitemap WHERE applicationid = ora_aspnet_app_id('" + StandIn.Application
                    + "', true) AND id = 4");
                // After the bad row is removed, this call must read the table again and find one
                // root with only Products under it.
                SiteMapNode root = provider.BuildSiteMap();

                Assert.Equal("Products", provider.GetChildNodes(root).Cast<SiteMapNode>().Single().Title);
            });
        }
    }
}
