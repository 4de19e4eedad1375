using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using Oracle.VsDevTools.DDEX2;
using Xunit;
using Ddex1 = Oracle.VsDevTools.DDEX;

namespace VsDevTools.Tests
{
    // The data designer providers of the tools assembly. They share the sited package and its statics
    // with the package and query window tests, so they don't run beside them.
    [Collection("package")]
    public class DdexTests
    {
        // The connection properties of the first provider read a connection string through the
        // driver's builder and write it back: user names upper-cased, the password only in the
        // full form; two strings for the same user and data source are the same connection.
        [Fact]
        public void Connection_properties_parse_and_build_a_connection_string()
        {
            Ddex1.OracleConnectionProperties props = new Ddex1.OracleConnectionProperties("User Id=scott;Password=tiger;Data Source=orcl");

            string full = props.ToFullString();
            Assert.Contains("USER ID=SCOTT", full.ToUpperInvariant());
            Assert.Contains("tiger", full);
            Assert.DoesNotContain("tiger", props.ToDisplayString());

            Assert.True(props.EquivalentTo(new Ddex1.OracleConnectionProperties(full)));
            Assert.True(props.EquivalentTo(new Ddex1.OracleConnectionProperties("User Id=SCOTT;Password=other;Data Source=orcl")));
            Assert.False(props.EquivalentTo(new Ddex1.OracleConnectionProperties("User Id=scott;Password=tiger;Data Source=other")));
        }

        // The comparer of the saved connection data reports the schema list as changed and tells
        // added schemas from removed ones (it walks every filter category on the way).
        [Fact]
        public void Connection_data_comparer_reports_added_and_removed_schemas()
        {
            Ddex1.OracleConnectionPersistentDataComparer comparer = Ddex1.OracleConnectionPersistentDataComparer.s_vConnectionPersistentDataComparer;
            Ddex1.OracleConnectionPersistentData before = new Ddex1.OracleConnectionPersistentData();
            before.ConnectionDataProperties.Schemas = new string[] { "HR", "SCOTT" };
            Ddex1.OracleConnectionPersistentData after = new Ddex1.OracleConnectionPersistentData();
            after.ConnectionDataProperties.Schemas = new string[] { "HR", "SCOTT", "SYS" };

            Assert.Equal((int)Ddex1.OracleConnectionPersistentDataComparer.DataToCompare.Schemas, comparer.Compare(before, after));
            Assert.Equal((int)Ddex1.OracleConnectionPersistentDataComparer.SchemasDifferencesType.SchemasAdded, comparer.SchemasDifferences);

            Assert.Equal((int)Ddex1.OracleConnectionPersistentDataComparer.DataToCompare.Schemas, comparer.Compare(after, before));
            Assert.Equal((int)Ddex1.OracleConnectionPersistentDataComparer.SchemasDifferencesType.SchemasRemoved, comparer.SchemasDifferences);

            after.ConnectionDataProperties.Schemas = new string[] { "HR", "SCOTT" };
            Assert.Equal(0, comparer.Compare(before, after));
        }

        // A connection without a schema list and one with a list differ in their schemas.
        [Fact]
        public void Connection_data_comparer_reports_a_schema_list_set_where_there_was_none()
        {
            Ddex1.OracleConnectionPersistentData before = new Ddex1.OracleConnectionPersistentData();
            before.ConnectionDataProperties.Schemas = null;
            Ddex1.OracleConnectionPersistentData after = new Ddex1.OracleConnectionPersistentData();
            after.ConnectionDataProperties.Schemas = new string[] { "HR" };

            Assert.Equal((int)Ddex1.OracleConnectionPersistentDataComparer.DataToCompare.Schemas, Ddex1.OracleConnectionPersistentDataComparer.s_vConnectionPersistentDataComparer.Compare(before, after));
        }

        // A connection filter made without a properties object holds its three default
        // conditions (schemas, visible collections, public synonyms), which it can save.
        [Fact]
        public void Connection_filter_made_without_properties_holds_its_default_conditions()
        {
            PackageTests.SitedPackage();
            Ddex1.OracleConnectionData data = new Ddex1.OracleConnectionData();

            Assert.Equal(3, data.ToSerializeableRepresentation().m_vData.Length);
        }

        // The filter comparer of the first provider tells a condition with no value yet from one
        // with a value.
        [Fact]
        public void Filter_comparer_tells_a_condition_without_value_from_one_with_value()
        {
            Ddex1.OracleCategoryFilter x = new Ddex1.OracleCategoryFilter(Ddex1.OracleFilterCategoryType.Tables);
            Ddex1.OracleCategoryFilter y = new Ddex1.OracleCategoryFilter(Ddex1.OracleFilterCategoryType.Tables);
            PropertyDescriptor name = x.m_vCategoryFilterProperties.CategoryFilterProperties["Name"];
            x.AddCondition(new Ddex1.OracleCategoryFilterCondition(name, 0, null));
            y.AddCondition(new Ddex1.OracleCategoryFilterCondition(name, 0, "EMP"));

            Assert.Equal(1, Ddex1.OracleCategoryFilterComparer.s_vCategoryFilterComparer.Compare(x, y));
        }

        // The filter text of both providers follows a condition added after it was read.
        [Fact]
        public void Category_filter_string_follows_a_condition_added_after_a_read()
        {
            PackageTests.SitedPackage();
            OracleCategoryFilter filter = new OracleCategoryFilter(OracleFilterCategoryType.Tables);
            filter.AddCondition(new OracleCategoryFilterCondition(filter.CategoryFilterPropertyDescriptors["Name"], (int)OracleCategoryFilterConditionStringOperators.StartsWith, "EMP"));
            string first = filter.FilterString;
            filter.AddCondition(new OracleCategoryFilterCondition(filter.CategoryFilterPropertyDescriptors["Owner"], (int)OracleCategoryFilterConditionStringOperators.StartsWith, "SC"));
            Assert.NotEqual(first, filter.FilterString);

            Ddex1.OracleCategoryFilter filter1 = new Ddex1.OracleCategoryFilter(Ddex1.OracleFilterCategoryType.Tables);
            PropertyDescriptorCollection properties1 = filter1.m_vCategoryFilterProperties.CategoryFilterProperties;
            filter1.AddCondition(new Ddex1.OracleCategoryFilterCondition(properties1["Name"], (int)Ddex1.OracleCategoryFilterConditionStringOperators.StartsWith, "EMP"));
            first = filter1.FilterString;
            filter1.AddCondition(new Ddex1.OracleCategoryFilterCondition(properties1["Owner"], (int)Ddex1.OracleCategoryFilterConditionStringOperators.StartsWith, "SC"));
            Assert.NotEqual(first, filter1.FilterString);
        }

        // The connection data conditions: a string array condition takes only string arrays and
        // lists its schemas; the property data conditions read and write the connection's own
        // settings.
        [Fact]
        public void String_array_and_property_data_conditions_hold_the_connection_settings()
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(OracleConnectionDataProperties));
            OracleCategoryFilterStringArrayCondition schemas = new OracleCategoryFilterStringArrayCondition(properties["Schemas"], 0, new string[] { "HR", "SCOTT" });
            Assert.Equal("HR,SCOTT", schemas.GetConditionValueAsString());
            Assert.Throws<ArgumentException>(() => new OracleCategoryFilterStringArrayCondition(properties["Schemas"], 0, "HR"));

            OracleConnectionDataProperties settings = new OracleConnectionDataProperties();
            settings.Schemas = new string[] { "HR" };
            OracleConnectionData data = new OracleConnectionData(settings);
            OracleCategoryFilterCondition schemasCondition = data.FilterConditionsCollection.Find(c => c.Property.Name == "Schemas");
            Assert.Equal(new string[] { "HR" }, (string[])schemasCondition.Value);

            settings.Schemas = new string[] { "HR", "SCOTT" };
            Assert.Equal(new string[] { "HR", "SCOTT" }, (string[])schemasCondition.Value);

            OracleCategoryFilterCondition synonymsCondition = data.FilterConditionsCollection.Find(c => c.Property.Name == "DisplayPublicSynonyms");
            synonymsCondition.Value = !settings.DisplayPublicSynonyms;
            Assert.Equal(synonymsCondition.Value, settings.DisplayPublicSynonyms);
        }

        // The first provider's view support gives each view type the data views with its own
        // default view put in before the marker line.
        [Fact]
        public void View_support_gives_each_view_type_its_default_view()
        {
            const string resource = "Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.OracleViewSupport";
            foreach (string view in new string[] { "ObjectsView", "SchemasView" })
            {
                Ddex1.OracleViewSupport support = new Ddex1.OracleViewSupport(resource, view == "ObjectsView" ? Ddex1.OracleViewType.ObjectsView : Ddex1.OracleViewType.SchemasView);
                System.Xml.XmlDocument views = new System.Xml.XmlDocument();
                views.Load(support.GetDataViews());
                Assert.Equal("Default", views.DocumentElement.FirstChild.LocalName);
                Assert.Equal(view, views.DocumentElement.FirstChild.Attributes["name"].Value);
            }
        }

        // A table filter with an enum condition (relational tables) and a string condition (names
        // starting with EMP) keeps just those rows of the table list OMO fills for the selector
        // (OMO's own column template: OWNER, TABLE_NAME, TABLE_KIND).
        [Fact]
        public void Category_filter_enum_and_string_conditions_select_their_tables()
        {
            PackageTests.SitedPackage();
            OracleCategoryFilter filter = new OracleCategoryFilter(OracleFilterCategoryType.Tables);
            PropertyDescriptorCollection properties = filter.CategoryFilterPropertyDescriptors;
            filter.AddCondition(new OracleCategoryFilterCondition(properties["Kind"], (int)OracleCategoryFilterConditionEnumOperators.Is, OracleConditionValueTableKind.Relational));
            filter.AddCondition(new OracleCategoryFilterCondition(properties["Name"], (int)OracleCategoryFilterConditionStringOperators.StartsWith, "EMP"));

            Oracle.Management.Omo.Connection omo = PackageTests.OpenConnCtx().UILConn.OmoConn;
            DataTable tables = (DataTable)typeof(Oracle.Management.Omo.Connection).GetMethod("GetDataTableTemplate", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(omo, new object[] { Oracle.Management.Omo.OracleDDEXObjectTypes.OraDDEX_Table });
            foreach (string[] t in new string[][] { new[] { "EMP", "RELATIONAL" }, new[] { "EMP_XML", "XML" }, new[] { "DEPT", "RELATIONAL" } })
            {
                DataRow row = tables.NewRow();
                row["OWNER"] = "SCOTT"; row["TABLE_NAME"] = t[0]; row["TABLE_KIND"] = t[1];
                tables.Rows.Add(row);
            }

            DataRow[] selected = tables.Select(filter.FilterString);
            Assert.Equal("EMP", Assert.Single(selected)["TABLE_NAME"]);
        }

        // The first provider's object enumerator lists a schema's tables through OMO: OMO sends
        // the Oracle dictionary query, which the database stand-in (no ALL_* views) answers with
        // its error.
        [Fact]
        public void Object_enumerator_lists_tables_through_omo()
        {
            PackageTests.SitedPackage();
            Ddex1.OracleConnectionSupport support = new Ddex1.OracleConnectionSupport();
            support.Initialize(new Oracle.DataAccess.Client.OracleConnection(PackageTests.ConnectionString));
            Ddex1.OracleDataTypeObjectEnumerator enumerator = new Ddex1.OracleDataTypeObjectEnumerator();
            enumerator.Site = new Microsoft.VisualStudio.Data.DataConnection(support);

            Oracle.Management.Omo.OmoException error = Assert.Throws<Oracle.Management.Omo.OmoException>(() => enumerator.EnumerateObjects("Table", null, new object[] { "SCOTT", null }, null, null));
            Assert.Contains("ORA-00942", error.Message);
        }

        // The drop command on a sequence node of the first provider looks the sequence up through
        // OMO before it asks: OMO's Oracle dictionary query reaches the database stand-in, whose
        // answer (no ALL_* views: ORA-00942) the handler logs (its message box has no text: the
        // string table is empty) and the command ends cancelled.
        [Fact]
        public void Drop_command_on_a_sequence_node_runs_through_omo()
        {
            PackageTests.SitedPackage();
            Ddex1.OracleConnectionSupport support = new Ddex1.OracleConnectionSupport();
            support.Initialize(new Oracle.DataAccess.Client.OracleConnection(PackageTests.ConnectionString));
            Microsoft.VisualStudio.Data.DataViewHierarchyAccessor tree = new Microsoft.VisualStudio.Data.DataViewHierarchyAccessor(null);
            tree.Connection = new Microsoft.VisualStudio.Data.DataConnection(support);
            int node = tree.CreateObjectNode();
            tree.Nodes[node].ObjectType = "Sequence";
            tree.Nodes[node].Identifier = new object[] { null, "SCOTT", "ORDERS_SEQ" };
            tree.Nodes[node].Properties["Name"] = "ORDERS_SEQ";
            tree.Nodes[node].Properties["Owner"] = "SCOTT";
            Ddex1.OracleSequenceCommandHandler handler = new Ddex1.OracleSequenceCommandHandler();
            handler.DataViewHierarchyAccessor = tree;

            Assert.Throws<System.Runtime.InteropServices.COMException>(() => handler.ExecuteCommand(node, new Microsoft.VisualStudio.Data.OleCommand(Oracle.VsDevTools.OracleEXTVs.guidVSStd97, 17), Microsoft.VisualStudio.Data.OleCommandExecutionOption.DoDefault, null));
            lock (VsPackage.Shell.Log)
                Assert.Contains(VsPackage.Shell.Log, e => e.Contains("OracleBaseCommandHandler.OnDrop - Exception when processing delete command for Sequence SCOTT.ORDERS_SEQ") && e.Contains("Omo.Connection.GetSequences") && e.Contains("ORA-00942"));
        }

        // The first provider's connection dialog page opens in a window with its fields bound to
        // the connection properties: user name and password from the connection string.
        [Fact]
        public void Connection_dialog_opens_with_its_fields()
        {
            PackageTests.SitedPackage();
            using (System.Windows.Forms.Form window = new System.Windows.Forms.Form())
            using (Ddex1.OracleConnectionUIControl page = new Ddex1.OracleConnectionUIControl())
            {
                page.Initialize(new Ddex1.OracleConnectionProperties("User Id=scott;Password=tiger;Data Source=orcl"));
                page.LoadProperties();
                window.Controls.Add(page);
                window.Show();

                Assert.True(page.Visible);
                Assert.Equal("scott", Field(page, "m_userNameTextBox").Text, StringComparer.OrdinalIgnoreCase);
                Assert.Equal("tiger", Field(page, "m_passwordTextBox").Text);
            }
        }

        // With integrated security on, the sign-in fields are read-only, also for a designer that
        // asks for the properties through an attribute filter.
        [Fact]
        public void Integrated_security_makes_the_sign_in_fields_read_only_through_a_filter()
        {
            OracleProviderConnectionPropertiesAccessor accessor = new OracleProviderConnectionProperties(Oracle.Management.Omo.DbProvider.OracleDataAccessDbProvider, "User Id=scott;Password=tiger;Data Source=orcl").ConnectionPropertiesAccessor;
            accessor.IntegratedSecurity = true;

            PropertyDescriptorCollection readOnly = accessor.GetProperties(new Attribute[] { ReadOnlyAttribute.Yes });
            Assert.Contains(readOnly.Cast<PropertyDescriptor>(), p => p.Name == "PASSWORD" && p.IsReadOnly);
        }

        // A value given to a parameter of the first provider reaches the driver's parameter.
        [Fact]
        public void Parameter_value_reaches_the_driver_parameter()
        {
            Oracle.DataAccess.Client.OracleParameter parameter = new Oracle.DataAccess.Client.OracleParameter();
            Ddex1.OracleDataParameter dataParameter = new Ddex1.OracleDataParameter(new Oracle.DataAccess.Client.OracleConnection(PackageTests.ConnectionString), parameter);
            dataParameter.Value = 42;
            Assert.Equal(42, parameter.Value);
        }

        // An existing connection stays existing when the page loads its properties again: a new
        // user name doesn't rename it as it would a new connection.
        [Fact]
        public void Connection_dialog_keeps_an_existing_connection_on_a_second_load()
        {
            PackageTests.SitedPackage();
            using (System.Windows.Forms.Form window = new System.Windows.Forms.Form())
            using (Ddex1.OracleConnectionUIControl page = new Ddex1.OracleConnectionUIControl())
            {
                page.Initialize(new Ddex1.OracleConnectionProperties("User Id=scott;Password=tiger;Data Source=orcl"));
                page.LoadProperties();
                window.Controls.Add(page);
                window.Show();
                page.LoadProperties();
                string name = Field(page, "m_connectionNameTextBox").Text;

                Field(page, "m_userNameTextBox").Text = "hr";
                Assert.Equal(name, Field(page, "m_connectionNameTextBox").Text);
            }
        }

        // A password holding ';' is quoted when the connection string is written, so the string
        // read again gives the same password.
        [Fact]
        public void Connection_properties_keep_a_password_with_a_semicolon_when_written_and_read_again()
        {
            Ddex1.OracleConnectionProperties props = new Ddex1.OracleConnectionProperties("User Id=scott;Password=\"ti;ger\";Data Source=orcl");

            Assert.Equal("ti;ger", new Ddex1.OracleConnectionProperties(props.ToFullString()).Password);
        }

        // The property window of a column reads the settings of the automatic browse object that
        // the column browse object wraps, and leaves out a maskable setting that has no value.
        [Fact]
        public void Column_browse_object_shows_the_settings_of_the_browse_object_it_wraps()
        {
            ICustomTypeDescriptor browse = (ICustomTypeDescriptor)new Ddex1.OracleViewBrowseColumnObjectProvider().GetBrowseObject(1, new ColumnSettings { Precision = 10 });

            PropertyDescriptorCollection shown = browse.GetProperties(new Attribute[] { BrowsableAttribute.Yes });
            PropertyDescriptor precision = shown["Precision"];
            Assert.Equal(10, precision.GetValue(browse.GetPropertyOwner(precision)));
            Assert.Null(shown["Scale"]);
        }

        public class ColumnSettings
        {
            public object Precision { get; set; }
            public object Scale { get; set; }
        }

        static System.Windows.Forms.Control Field(object page, string name)
        {
            return (System.Windows.Forms.Control)page.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
        }
    }
}
