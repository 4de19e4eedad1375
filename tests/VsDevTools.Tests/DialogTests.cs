/*
 * Each test opens its own connection context, builds OMO objects or dialog data by hand, then
 * drives the dialog's private members through reflection: it sets non-public fields and invokes
 * non-public methods. It then checks the SQL text or data type that comes out. OMO objects are
 * built on the connection's schema, so the dialogs see a live database connection. Written output
 * goes to a temp file that the test reads back and deletes.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Oracle.Management.Omo;
using Oracle.VsDevTools;
using Xunit;

namespace VsDevTools.Tests
{
    // The package's dialogs and wizards on the host stand-in and the database stand-in.
    [Collection("package")]
    public class DialogTests
    {
        // Generate Create Script writes a queue as one block with its own "/" lines; the objects
        // after it are still split into statements, each followed by "/".
        [Fact]
        public void Generate_script_separates_the_statements_of_objects_after_a_queue()
        {
            OracleUILConnCtx connCtx = PackageTests.OpenConnCtx();
            Queue queue = new Queue(connCtx.OmoSchema);
            queue.Name = "DLG_Q";
            queue.QueueTableName = "DLG_QT";
            Sequence seq = new Sequence(connCtx.OmoSchema);
            seq.Name = "DLG_SEQ";
            string path = Path.GetTempFileName();
            OracleUILGenerateSqlDialog dialog = new OracleUILGenerateSqlDialog(connCtx.UILConn, new OmoObject[] { queue, seq });
            // The private path is set directly, so PostRun writes the script to the temp file the
            // test reads afterwards.
            typeof(OracleUILGenerateSqlDialog).GetField("m_filePath", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dialog, path);

            // PostRun is invoked with OK as though the dialog had closed that way, which is the
            // step that generates and writes the script.
            typeof(OracleUILGenerateSqlDialog).GetMethod("PostRun", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { DialogResult.OK });

            string[] lines = File.ReadAllLines(path);
            File.Delete(path);
            // The sequence is the last object, so its CREATE must start four lines from the end,
            // with its "/" as the file's last line. For a 20-line file, lines[16] must start
            // "CREATE SEQUENCE" and lines[19] must be "/".
            Assert.StartsWith("CREATE SEQUENCE", lines[lines.Length - 4]);
            Assert.Equal("/", lines[lines.Length - 1]);
        }

        // An object type's attribute of an object type, with "Create as ref" ticked, is a REF.
        [Fact]
        public void Object_type_attribute_ticked_create_as_ref_is_a_ref()
        {
            OracleUILConnCtx connCtx = PackageTests.OpenConnCtx();
            OracleUILUDTDialogBase dialog = new OracleUILUDTDialogBase(connCtx);
            // The Create-as-ref column is added to the table so the row can carry the tick that
            // the result below depends on.
            dialog.m_elemAttributeDataTable.Columns.Add(OracleUILObjectTypeDialog.ElemAttributeCreateAsRef, typeof(bool));
            DataRow row = dialog.m_elemAttributeDataTable.NewRow();
            row["DATATYPE"] = DataBaseType.USERDEFINEDTYPE;
            row["USERDEFINEDTYPE"] = "ADDRESS_T";
            row[OracleUILObjectTypeDialog.ElemAttributeCreateAsRef] = true;
            // Only the attribute's DataType goes to FillDataTypeProperties, which fills it in
            // place; the assertion reads the same object back.
            ObjectAttribute attribute = new ObjectAttribute(new ObjectType(connCtx.OmoSchema));

            // The row says USERDEFINEDTYPE ADDRESS_T with the ref tick set, so the expected
            // mapping ends at REF rather than at the named object type.
            typeof(OracleUILUDTDialogBase).GetMethod("FillDataTypeProperties", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { attribute.DataType, row });

            Assert.Equal(DataBaseType.REF, attribute.DataType.OracleType);
        }

        // The import wizard's new table: a VARCHAR2 column in characters, an NVARCHAR2 column with its length.
        [Fact]
        public void Import_wizard_table_keeps_the_length_semantics_and_lengths_of_its_columns()
        {
            OracleUILConnCtx connCtx = PackageTests.OpenConnCtx();
            OracleUILImpTblDataTable table = OracleUILImpTblDataTable.CreateTable();
            OracleUILImpTblDataRow tableRow = table.AddTableRow("src", "T1");
            OracleUILImpTblDataRow a = table.AddColumnRow(tableRow, "src", "a", "A", 1, true, false);
            // Column A has length 10 with character semantics; column B below has length 20 and
            // keeps the default semantics.
            a.ColumnDbType = (int)DataBaseType.VARCHAR2; a.Length = 10; a.LengthSemantics = (int)LengthSemantics.Char; a.IsChecked = true;
            OracleUILImpTblDataRow b = table.AddColumnRow(tableRow, "src", "b", "B", 2, true, false);
            b.ColumnDbType = (int)DataBaseType.NVARCHAR2; b.Length = 20; b.IsChecked = true;
            ImpTblTableWrapper wrapper = new ImpTblTableWrapper(connCtx.UILConn.OmoConn, connCtx.OmoSchema, false);

            // The filter keeps only column rows, so the table row added above is not passed as a
            // column.
            wrapper.Init("T1", new DataView(table, "ISCOLUMN = true", null, DataViewRowState.CurrentRows));

            // The OMO table lives in a private field; its first create statement is taken to be
            // the CREATE TABLE.
            RelationalTable omoTable = (RelationalTable)typeof(ImpTblTableWrapper).GetField("m_omoTable", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wrapper);
            string sql = (string)omoTable.GetCreateSQLs(false)[0];
            // A length of 10 with Char semantics must print as "10 CHAR", while the NVARCHAR2
            // length prints bare as 20.
            Assert.Contains("VARCHAR2(10 CHAR)", sql);
            Assert.Contains("NVARCHAR2(20)", sql);
        }

        // A procedure's DOUBLE PRECISION parameter shows in the parameter grid as its type keyword.
        [Fact]
        public void Method_dialog_shows_a_built_in_parameter_type_as_its_keyword()
        {
            OracleUILConnCtx connCtx = PackageTests.OpenConnCtx();
            Parameter parameter = new Parameter(new StoredProcedure(connCtx.OmoSchema));
            parameter.DataType.PLSQLType = PLSQLType.DOUBLE_PRECISION;
            string dataType;
            bool isRef;

            // Only dataType is checked; isRef is read out but not asserted.
            new OracleUIVMethodDialogBase().GetDataTypeFromOmoParameter(parameter, out dataType, out isRef);

            Assert.Equal("DOUBLE PRECISION", dataType);
        }
    }
}
