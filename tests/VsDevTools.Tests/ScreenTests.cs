using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Omo = Oracle.Management.Omo;
using Oracle.VsDevTools;
using Oracle.VsDevTools.DDEX2;
using Oracle.VsDevTools.SchemaCompare.UserInterface;
using Xunit;

namespace VsDevTools.Tests
{
    // The package's screens built with their resources (images, icons, form values) on the host
    // stand-in.
    [Collection("package")]
    public class ScreenTests
    {
        // The sequence and table designers' views build their forms: the document view's save
        // button takes its image from the view's resources.
        [Fact]
        public void Designer_views_build_their_forms_with_their_resources()
        {
            Assert.NotNull(Field<Button>(new OracleUIVSequenceDesignerDocView(), "m_bSave").Image);
            Assert.NotNull(Field<Button>(new OracleUIVTabDesDocView(), "m_bSave").Image);
        }

        // The SQL*Plus script dialog and the CLR wizard take their icon and page images from the
        // package's images.
        [Fact]
        public void Sqlplus_dialog_and_clr_wizard_open_with_their_images()
        {
            PackageTests.SitedPackage();

            OracleUILRunSqlplusDialog sqlplus = new OracleUILRunSqlplusDialog();
            OracleUILCLRWizard wizard = new OracleUILCLRWizard();

            Assert.NotNull(sqlplus.UIVDialog.Icon);
            Assert.NotNull(Field<Label>(wizard.UIVDialog, "m_titlePageImageLabel").Image);
        }

        // A Server Explorer command of the DDEX 2.0 provider (the query window on the Tables node)
        // is created through the provider's command table.
        [Fact]
        public void Ddex2_command_provider_creates_the_query_window_command()
        {
            PackageTests.SitedPackage();
            OracleProviderViewCommandProvider provider = new OracleProviderViewCommandProvider();
            CommandID query = new CommandID(OracleRESSat.guidCmdSet, 54);

            MenuCommand command = (MenuCommand)typeof(OracleProviderViewCommandProvider).GetMethod("CreateCommand", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(provider, new object[] { 1, query, new object[] { "Tables" } });

            Assert.IsType<OracleProviderViewMenuCommand>(command);
            Assert.Equal(query, command.CommandID);
        }

        // Schema Compare's filter list (its navigation and options pages) shows the filters saved
        // through the settings store, under the Visual Studio version of the sited package.
        [Fact]
        public void Schema_compare_filter_list_shows_the_filters_saved_in_the_settings()
        {
            PackageTests.SitedPackage();
            Dictionary<SchemaCompareFilters, byte> saved = OracleSVCCfg.ReadSCToolsOptionsFiltersValues();
            Dictionary<SchemaCompareFilters, byte> filters = new Dictionary<SchemaCompareFilters, byte>(saved);
            filters[SchemaCompareFilters.IdenticalObject] ^= 1;
            OracleSVCCfg.WriteSCToolsOptionsFiltersValues(filters);
            try
            {
                Assert.Equal(filters, new OracleUIVScFiltersCheckedListBox().GetValuesFromCheckedListBox());
            }
            finally
            {
                OracleSVCCfg.WriteSCToolsOptionsFiltersValues(saved);
            }
        }

        // A designer form stays modified while a table row holds an edit, even when the user
        // sets a check box back to its old value, and the other way round.
        [Fact]
        public void Form_change_tracker_keeps_the_form_modified_while_another_change_is_pending()
        {
            CheckBox box = new CheckBox { Name = "box" };
            System.Data.DataTable table = new System.Data.DataTable();
            table.Columns.Add("NAME");
            table.Rows.Add("EMP");
            table.AcceptChanges();
            OracleUIVFormChangeTracker tracker = new OracleUIVFormChangeTracker(new Control[] { box });
            tracker.AddDataTables(new[] { table });
            bool modified = false;
            tracker.FormModified += m => modified = m;

            box.Checked = true;
            table.Rows[0]["NAME"] = "DEPT";
            box.Checked = false;
            Assert.True(modified);
            box.Checked = true;
            table.Rows[0]["NAME"] = "EMP";
            Assert.True(modified);
            box.Checked = false;
            Assert.False(modified);
        }

        // A check box and a radio button whose controllers don't commit defaults still show the row's value.
        [Fact]
        public void Check_box_and_radio_button_that_commit_no_defaults_show_the_row_value()
        {
            System.Data.DataTable table = new System.Data.DataTable();
            table.Columns.Add("ON", typeof(bool));
            table.Rows.Add(true);
            OracleUIVConCheckBox check = new OracleUIVConCheckBox(new CheckBox(), "ON") { Options = OracleUIVConOptions.DontSetCommitDefaults, Row = table.Rows[0] };
            OracleUIVConRadioButton radio = new OracleUIVConRadioButton(new RadioButton(), "ON") { Options = OracleUIVConOptions.DontSetCommitDefaults, Row = table.Rows[0] };
            check.Refresh();
            radio.Refresh();
            Assert.True(check.CheckBox.Checked);
            Assert.True(radio.RadioButton.Checked);
        }

        // A node property removed through its property grid descriptor leaves the container and
        // no longer notifies it.
        [Fact]
        public void Property_removed_by_its_descriptor_leaves_the_container()
        {
            OracleUILPropertyContainer container = new OracleUILPropertyContainer();
            OracleUILProperty property = container.AddProperty(new OracleUILProperty("Cache", 20, "", "Misc", true));
            int changes = 0;
            container.Changed += (s, e) => changes++;
            container.RemoveProperty(property.VSGProperty);
            property.Value = 40;
            Assert.Empty(container.Properties);
            Assert.Equal(1, changes);
        }

        // A grid sized to its rows keeps the height it has when its rows would need more.
        [Fact]
        public void Grid_sized_to_its_rows_keeps_its_height_when_the_rows_need_more()
        {
            DataGrid grid = new DataGrid { Height = 100, DataSource = new List<string>(new string[50]) };
            OracleUIVDataGridLayoutMgr layout = new OracleUIVDataGridLayoutMgr { DataGrid = grid };

            layout.SizeToRows = true;

            Assert.Equal(100, grid.Height);
        }

        // The explorer's user defined types category lists the schema's collection types beside
        // its object types.
        [Fact]
        public void Udt_category_lists_the_collection_types_of_the_schema()
        {
            OracleUILConnCtx connCtx = PackageTests.OpenConnCtx();
            object data = Field<object>(connCtx, "m_vData");
            BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            Omo.CollectionTypeCollection types = (Omo.CollectionTypeCollection)Activator.CreateInstance(typeof(Omo.CollectionTypeCollection), flags, null, new object[] { false }, null);
            types.Add(new Omo.CollectionType(connCtx.OmoSchema) { Name = "NUM_LIST" });
            data.GetType().GetField("m_collectionTypes", flags).SetValue(data, types);
            data.GetType().GetField("m_objectTypes", flags).SetValue(data, Activator.CreateInstance(typeof(Omo.ObjectTypeCollection), flags, null, new object[] { false }, null));

            OracleUILUDTCatNode node = new OracleUILUDTCatNode(connCtx);
            node.PopChildren();

            Assert.Contains(node.Children.Cast<OracleUILNodeBase>(), c => c is OracleUILCollectionTypeNode);
        }

        static T Field<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
                if (f != null)
                    return (T)f.GetValue(o);
            }
            return default(T);
        }
    }
}
