/*
 * Adds display settings to a DataColumn: a hidden flag, a width, an export-filename flag and
 * optional combo key/value items, which the Helper.AddGdprColumn overloads fill in.
 */
using System.Collections.Generic;
using System.Data;

namespace Oracle.GDPR
{
    public class GdprDataColumn : DataColumn
    {
        public bool Hidden { get; set; }
        public double Width { get; set; }
        public bool UseForExportFilename { get; set; }
        public Dictionary<string, string> ComboItems { get; set; }
    }
}
