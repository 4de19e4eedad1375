-- Site map rows of the example application (run after 028_OracleWeb/sql/ora_aspnet_schema.sql).
SELECT ora_aspnet_app_id('OracleWebExample', true);
DELETE FROM ora_aspnet_sitemap WHERE applicationid = ora_aspnet_app_id('OracleWebExample', false);
INSERT INTO ora_aspnet_sitemap (applicationid, id, title, description, url, roles, parent) VALUES
  (ora_aspnet_app_id('OracleWebExample', false), 1, 'Home', 'Start page', '~/Default.aspx', NULL, NULL),
  (ora_aspnet_app_id('OracleWebExample', false), 2, 'Products', NULL, '~/Products.aspx', NULL, 1),
  (ora_aspnet_app_id('OracleWebExample', false), 3, 'Contact', NULL, '~/Contact.aspx', NULL, 1);
