/*
 * Supplies DataTable extension methods. One writes a value into the first row. The others append
 * GdprDataColumn columns with display settings, and the shorter overloads default the width to
 * 100.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Oracle.GDPR
{
    public static class Helper
    {
        public static void SetColumnValue(this DataTable tab, string columnName, object value)
        {
            // Requires at least one row; on an empty table, Rows[0] throws.
            tab.Rows[0][columnName] = value;
        }

        public static void AddGdprColumn(this DataTable tab, string columnName, Type dataType, string caption, double width, bool hidden = false, bool useforexportfilename = false)
        {
            // Adding a column whose name is already in the table makes Columns.Add throw
            // DuplicateNameException.
            tab.Columns.Add(new GdprDataColumn() { ColumnName = columnName, DataType = dataType, Caption = caption, Hidden = hidden, Width = width, UseForExportFilename = useforexportfilename });
        }

        public static void AddGdprColumn(this DataTable tab, string columnName, Type dataType, string caption, bool hidden = false, bool useforexportfilename = false)
        {
            // Uses a fixed default width of 100; a bool fourth argument selects this overload
            // because bool does not convert to double.
            tab.AddGdprColumn(columnName, dataType, caption, 100, hidden, useforexportfilename);
        }

        public static void AddGdprColumn(this DataTable tab, string columnName, Type dataType, string caption, double width, Dictionary<string, string> comboItems, bool hidden = false, bool useforexportfilename = false)
        {
            // ComboItems stores the reference that was passed in, so later edits to that
            // dictionary show through the column.
            tab.Columns.Add(new GdprDataColumn() { ColumnName = columnName, DataType = dataType, Caption = caption, ComboItems = comboItems, Hidden = hidden, Width = width, UseForExportFilename = useforexportfilename });
        }

        public static void AddGdprColumn(this DataTable tab, string columnName, Type dataType, string caption, Dictionary<string, string> comboItems, bool hidden = false, bool usefoeexportfilename = false)
        {
            tab.AddGdprColumn(columnName, dataType, caption, 100, comboItems, hidden, usefoeexportfilename);
        }
    }
}
