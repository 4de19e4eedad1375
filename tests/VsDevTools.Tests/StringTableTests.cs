using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Oracle.VsDevTools;
using Xunit;

namespace VsDevTools.Tests
{
    // The string table (added/ddex/OraVsObjStr.resx) as OracleSVCRes.GetString reads it: "Str" + the
    // OracleRESStr member name. It shares OracleSVCRes and WinForms with the package tests, so it
    // runs in their collection, not beside them.
    [Collection("package")]
    public class StringTableTests
    {
        [Fact]
        public void Every_key_has_a_text_and_the_formatted_ones_take_their_callers_arguments()
        {
            OracleSVCRes.Initialize(1033);
            foreach (OracleRESStr key in Enum.GetValues(typeof(OracleRESStr)))
            {
                if (key != OracleRESStr.Empty)
                    Assert.False(String.IsNullOrEmpty(OracleSVCRes.GetString(key)), key.ToString());
            }

            // A sample of the callers' String.Format calls, by the number of arguments they pass;
            // each argument must show in the text.
            var formatted = new Dictionary<OracleRESStr, int>
            {
                { OracleRESStr.MsgDisplayObjectDeleted, 2 },   // GetString fills in the explorer's name first
                { OracleRESStr.MsgSuccess, 2 },
                { OracleRESStr.MsgRenaming, 3 },
                { OracleRESStr.TimeFormat, 3 },
                { OracleRESStr.MsgGrantingDbgPermission, 4 },
                { OracleRESStr.MsgResultsGenerateMethod, 5 },
                { OracleRESStr.MsgConfigNotAddedToFile, 7 },
                { OracleRESStr.MsgInvalidNavigationPageSize, 3 },
                { OracleRESStr.LblCaptionSelectSchema, 1 },
                { OracleRESStr.MsgErrorFetching, 1 },
            };
            foreach (var kv in formatted)
            {
                object[] args = new object[kv.Value];
                for (int i = 0; i < args.Length; i++)
                    args[i] = "<arg" + i + ">";
                string text = String.Format(OracleSVCRes.GetString(kv.Key), args);
                foreach (object arg in args)
                    Assert.Contains((string)arg, text);
            }
            Assert.Contains(OracleSVCRes.GetString(OracleRESStr.ServerExplorer),
                OracleSVCRes.GetString(OracleRESStr.MsgDisplayObjectDeleted));

            // Texts shown as they are carry no placeholders; file dialog filters are well formed.
            Assert.DoesNotContain("{", OracleSVCRes.GetString(OracleRESStr.NodeCaptionTabCat));
            Assert.DoesNotContain("{", OracleSVCRes.GetString(OracleRESStr.MsgSchemaObjectNoLongerExists));
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = OracleSVCRes.GetString(OracleRESStr.QueryFileFilter);
                dialog.Filter = OracleSVCRes.GetString(OracleRESStr.TxtFilesFilter);
                dialog.Filter = OracleSVCRes.GetString(OracleRESStr.CaptionOraFilesFilter);
            }
        }
    }
}
