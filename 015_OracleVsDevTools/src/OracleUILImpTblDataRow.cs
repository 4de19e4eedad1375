using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using OleDBConstants = System.Data.OleDb.OleDbConnectionStringBuilder;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Defines a data row containing metadata information about a source table/column to import.
    /// This can be a table, or column row.
    /// </summary>
    internal class OracleUILImpTblDataRow : DataRow
    {
        /// <summary>
        /// A row is a column row until InitializeTableRow sets this, so a row never initialized
        /// reports IsColumn as true.
        /// </summary>
        bool m_bIsTableRow;                                 // Indicates wheather this data row is a table or a column.
        /// <summary>
        /// Stays null for table rows, so IsColumnChecked must only reach m_tableRow after the
        /// IsColumn check passes.
        /// </summary>
        OracleUILImpTblDataRow m_tableRow;                   // The table row to which the column belongs to.  Used only if this is a column row.
        List<OracleUILImpTblDataRow> m_columnRows;	                        // List of columns rows.  Only for table row is initialized
        /// <summary>
        /// OracleUILImpTblDataRow constructor.
        /// </summary>
        /// <param name="builder">DataRowBuilder object.</param>
        public OracleUILImpTblDataRow(DataRowBuilder builder) : base(builder)
        {
            m_bIsTableRow = false;
            // Created for every row, but only a table row ever adds to it, so a column row always
            // has an empty list.
            m_columnRows = new List<OracleUILImpTblDataRow>();
        }

        /// <summary>
        /// Changes the associated DbType value for this column.  This method is called when we know
        /// the SQLServer data type that cannot fit into the default Oracle types and we must
        /// create a type and then associate it with a column
        /// </summary>
        internal int ColumnDbType
        {
            // The cast throws if the cell holds DBNull, so a row must be initialized before this
            // is read.
            get { return (int)base[ImpTblTableDEF.COLUMNDBTYPE]; }
            set { base[ImpTblTableDEF.COLUMNDBTYPE] = value; }
        }

        /// <summary>
        /// Return the source column data type name.
        /// </summary>
        internal string SourceColumnTypeName
        {
            get { return (base[ImpTblTableDEF.SOURCECOLUMNTYPENAME] as string); }
            set { base[ImpTblTableDEF.SOURCECOLUMNTYPENAME] = value; }
        }

        /// <summary>
        /// Changes the associated ColumnTypeName associated for this column.  This method is called when we know
        /// the SQLServer data type that cannot fit into the default Oracle types and we must
        /// create a type and then associate it with a column
        /// </summary>
        internal string ColumnTypeName
        {
            get { return (base[ImpTblTableDEF.COLUMNTYPENAME] as string); }
            set { base[ImpTblTableDEF.COLUMNTYPENAME] = value; }
        }

        /// <summary>
        /// XMLSchema Name
        /// </summary>
        internal string XMLSchemaName
        {
            get { return (base[ImpTblTableDEF.COLUMNXMLSCHEMANAME] as string); }
            set { base[ImpTblTableDEF.COLUMNXMLSCHEMANAME] = value; }
        }

        /// <summary>
        /// XMLRootElement
        /// </summary>
        internal string XMLRootElement
        {
            get { return (base[ImpTblTableDEF.COLUMNXMLROOTELEMENT] as string); }
            set { base[ImpTblTableDEF.COLUMNXMLROOTELEMENT] = value; }
        }

        /// <summary>
        /// Indicates whether the column allows NULLs.
        /// </summary>
        internal bool IsNullable
        {
            get { return (bool)base[ImpTblTableDEF.COLUMNISNULLABLE]; }
            set { base[ImpTblTableDEF.COLUMNISNULLABLE] = value; }
        }

        /// <summary>
        /// Indicates whether the source column is a PK.
        /// </summary>
        internal bool IsPK
        {
            get { return (bool)base[ImpTblTableDEF.COLUMNISPK]; }
            set { base[ImpTblTableDEF.COLUMNISPK] = value; }
        }

        /// <summary>
        /// Returns the column position in terms of index.
        /// </summary>
        internal int Position
        {
            get { return (int)base[ImpTblTableDEF.COLUMNPOSITION]; }
        }

        /// <summary>
        /// Returns the column size.
        /// </summary>
        internal int Length
        {
            get { return (int)base[ImpTblTableDEF.COLUMNLENGTH]; }
            set { base[ImpTblTableDEF.COLUMNLENGTH] = value; }
        }

        /// <summary>
        /// Returns the length semantics for the corresponding column used during logic validation.
        /// </summary>
        internal int LengthSemantics
        {
            get { return (int)base[ImpTblTableDEF.COLUMNLENSEMANTICS]; }
            set { base[ImpTblTableDEF.COLUMNLENSEMANTICS] = value; }
        }

        /// <summary>
        /// Returns the column precision.
        /// </summary>
        internal int Precision
        {
            get { return (int)base[ImpTblTableDEF.COLUMNPRECISION]; }
            set { base[ImpTblTableDEF.COLUMNPRECISION] = value; }
        }

        /// <summary>
        /// Returns the column scale.
        /// </summary>
        internal int Scale
        {
            get { return (int)base[ImpTblTableDEF.COLUMNSCALE]; }
            set { base[ImpTblTableDEF.COLUMNSCALE] = value; }
        }

        /// <summary>
        /// Returns the name of the source table
        /// </summary>
        internal string SourceTableName
        {
            get { return (base[ImpTblTableDEF.SOURCETABLENAME] as string); }
        }

        /// <summary>
        /// Returns the source column name
        /// </summary>
        internal string SourceColumnName
        {
            get { return (base[ImpTblTableDEF.SOURCENAME] as string); }
        }

        /// <summary>
        /// Changes the dest column name
        /// </summary>
        internal string DestColumnName
        {
            get { return (base[ImpTblTableDEF.DESTNAME] as string); }
            set { base[ImpTblTableDEF.DESTNAME] = value; }
        }

        /// <summary>
        /// Returns the destination table name
        /// </summary>
        internal string DestTableName
        {
            // Reads the same DESTNAME cell as DestColumnName; a table row keeps its target table
            // name there.
            get { return (base[ImpTblTableDEF.DESTNAME] as string); }
        }

        /// <summary>
        /// Indicates whether the column is retrived.
        /// </summary>
        internal bool IsRetrieved
        {
            get { return (bool)base[ImpTblTableDEF.ISRETRIEVED]; }
            set { base[ImpTblTableDEF.ISRETRIEVED] = value; }
        }

        /// <summary>
        /// Indicates whether the column is created.
        /// </summary>
        internal bool IsCreated
        {
            get { return (bool)base[ImpTblTableDEF.ISCREATED]; }
            set { base[ImpTblTableDEF.ISCREATED] = value; }
        }

        /// <summary>
        /// Indicates whether the import data is checked for the source table.  This property is valid for source table.
        /// </summary>
        internal bool IsImportDataChecked
        {
            get { return (bool)base[ImpTblTableDEF.ISCHECKEDIMPORTDATA]; }
            set { base[ImpTblTableDEF.ISCHECKEDIMPORTDATA] = value; }
        }

        /// <summary>
        /// Indicates whether the item is checked.
        /// </summary>
        internal bool IsChecked
        {
            get { return (bool)base[ImpTblTableDEF.ISCHECKED]; }
            set { base[ImpTblTableDEF.ISCHECKED] = value; }
        }

        /// <summary>
        /// Indicates whether the user checked a table item.
        /// </summary>
        internal bool IsTableChecked
        {
            get {return (bool)base[ImpTblTableDEF.ISCHECKED]; }
            set
            {
                base[ImpTblTableDEF.ISCHECKED] = value;
                // Checking or unchecking a table spreads to all its columns, except Object
                // columns, which are forced to false even when the table is checked.
                if (IsTable)
                {
                    //User has checked a table row.
                    foreach (OracleUILImpTblDataRow dataRow in m_columnRows)
                    {
                        // Dont check the column if it is of DOTNET_BINARY as oracle does not support processing of .NET properties
                        if ((int)dataRow[ImpTblTableDEF.COLUMNDBTYPE] != (int)Oracle.DataAccess.Client.OracleDbType.Object)
                        {
                            // Writes the cell directly rather than through IsColumnChecked, so the
                            // column setter's roll-up back to the table does not run for each
                            // column.
                            dataRow[ImpTblTableDEF.ISCHECKED] = value;
                        }
                        else
                        {
                            dataRow[ImpTblTableDEF.ISCHECKED] = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Indicates whether the column is checked.
        /// </summary>
        internal bool IsColumnChecked
        {
            get { return (bool)base[ImpTblTableDEF.ISCHECKED]; }
            set
            {
                // Dont check the column if it is of DOTNET_BINARY as oracle does not support processing of .NET properties
                if ((int)base[ImpTblTableDEF.COLUMNDBTYPE] == (int)Oracle.DataAccess.Client.OracleDbType.Object)
                    return;
                
                if (IsColumn)
                {
                    base[ImpTblTableDEF.ISCHECKED] = value;

                    // Checking any one column marks its table checked, without touching the other
                    // columns.
                    if (value == true)
                        m_tableRow[ImpTblTableDEF.ISCHECKED] = value;
                    else
                    {
                        // Starts true and is cleared by the first checked sibling; the table is
                        // unchecked only when no column of it is left checked, including this one
                        // just cleared.
                        bool unchecked_rows = true;

                        //Check if all of the columns are unchecked.
                        foreach (OracleUILImpTblDataRow dataRow in m_tableRow.m_columnRows)
                        {
                            if ((bool)dataRow[ImpTblTableDEF.ISCHECKED] == true)
                            {
                                unchecked_rows = false;
                                break;
                            }
                        }

                        //Unselect the table row.
                        if (unchecked_rows == true)
                            m_tableRow[ImpTblTableDEF.ISCHECKED] = false;
                    }
                }
            }
        }

        /// <summary>
        /// Indicates the source column item check state.
        /// </summary>
        internal ButtonState ImportDataCheckBoxState
        {
            get
            {
                // ButtonState is a flags enum, so Inactive is added to Checked or Normal to draw
                // the box greyed out while keeping its checked look.
                ButtonState eCheckBoxState = (IsImportDataChecked == true) ? ButtonState.Checked : ButtonState.Normal;

                // The import-data box is greyed whenever its table is unchecked, whatever its own
                // value.
                if (IsTableChecked == false)
                {
                    eCheckBoxState |= ButtonState.Inactive;
                }

                return (eCheckBoxState);
            }
        }

        /// <summary>
        /// Indicates whether the source column item check box is enable.
        /// </summary>
        internal bool IsImportDataCheckBoxEnable
        {
            // The import-data box can only be changed while the table row itself is checked.
            get { return (IsTableChecked); }
        }

        /// <summary>
        /// Indicates the source column item check state.
        /// </summary>
        internal ButtonState CheckBoxState
        {
            get
            {
                if (IsTable)
                {
                    // Check if the table is selected.
                    if (IsTableChecked == false)
                    {
                        // An unchecked table shows plain Normal even if some columns are still
                        // checked.
                        return (ButtonState.Normal);
                    }

                    // Check if there are children selected to it.
                    foreach (OracleUILImpTblDataRow dataRow in m_columnRows)
                    {
                        // Selected table with non-checked column.
                        if (dataRow.IsTableChecked == false)
                        {
                            // A checked table with at least one unchecked column is shown as
                            // partly selected, Checked with Inactive. An Object column is always
                            // unchecked, so a table holding one never shows fully Checked.
                            return (ButtonState.Checked | ButtonState.Inactive);
                        }
                    }

                    // Selected table with all checked column.
                    return (ButtonState.Checked);
                }
                else
                {
                    // Dont check the column if it is of Object as oracle does not support processing of .NET properties
                    if ((int)base[ImpTblTableDEF.COLUMNDBTYPE] == (int)Oracle.DataAccess.Client.OracleDbType.Object)
                        return (ButtonState.Inactive);

                    // Check if the column is selected.
                    if (IsColumnChecked == true)
                    {
                        return (ButtonState.Checked);
                    }
                    else
                    {
                        return (ButtonState.Normal);
                    }
                }
            }
        }

        /// <summary>
        /// Indicates whether the object is a column.
        /// </summary>
        internal bool IsColumn
        {
            get { return (false == m_bIsTableRow); }
        }

        /// <summary>
        /// Indicates whether the object is a table.
        /// </summary>
        internal bool IsTable
        {
            get { return (true == m_bIsTableRow); }
        }

        /// <summary>
        /// Indicates whether the item is expanded.
        /// This is valid when the data row is a table row.
        /// </summary>
        internal bool IsExpanded
        {
            get { return (bool)base[ImpTblTableDEF.ISEXPANDED]; }
            set { base[ImpTblTableDEF.ISEXPANDED] = value; }
        }



        /// <summary>
        /// Initializes the data row as a table row.
        /// </summary>
        /// <param name="srcTableName">The name of the table.</param>
        /// <param name="destTableName">The destination table name.</param>
        internal void InitializeTableRow(string srcTableName, string destTableName)
        {
            // Runs first so every cell has a default before the table-specific values below
            // overwrite some of them.
            InitializeRow();

            m_bIsTableRow = true;

            base[ImpTblTableDEF.SOURCETABLENAME] = srcTableName;
            // A table row has no column of its own, so its column name is empty and its source
            // name is the table name.
            base[ImpTblTableDEF.SOURCECOLUMNNAME] = "";
            base[ImpTblTableDEF.SOURCENAME] = srcTableName;
            base[ImpTblTableDEF.DESTNAME] = destTableName;
            
            base[ImpTblTableDEF.ISCOLUMN] = false;
            base[ImpTblTableDEF.BASETABLENAME] = null;
            // Table rows start with import data wanted; InitializeRow sets false, and only this
            // overrides it.
            base[ImpTblTableDEF.ISCHECKEDIMPORTDATA] = true;
        }

        /// <summary>
        /// Initializes the data row as a column row.
        /// </summary>
        /// <param name="tableRow">The corresponding table the column belongs to.</param>
        /// <param name="tableName">Source table name.</param>
        /// <param name="srcColumnName">Source column name.</param>
        /// <param name="destColumnName">Destination column name.</param>
        /// <param name="position">Column position.</param>
        /// <param name="bIsNullable">Indicates whether the column is nullable.</param>
        internal void InitializeColumnRow(OracleUILImpTblDataRow tableRow, string tableName,
                                          string srcColumnName, string destColumnName, int position, bool bIsNullable, bool bIsPK)
        {
            // Resets all cells first; the later assignments then overwrite the column-specific
            // ones, such as position replacing the default of -1.
            InitializeRow();

            m_bIsTableRow = false;
            m_tableRow = tableRow;

            base[ImpTblTableDEF.SOURCETABLENAME] = tableName;
            base[ImpTblTableDEF.SOURCECOLUMNNAME] = srcColumnName;
            base[ImpTblTableDEF.SOURCENAME] = srcColumnName;
            base[ImpTblTableDEF.DESTNAME] = destColumnName;
            base[ImpTblTableDEF.BASETABLENAME] = tableName;
            base[ImpTblTableDEF.COLUMNPOSITION] = position;
            base[ImpTblTableDEF.COLUMNISNULLABLE] = bIsNullable;
            base[ImpTblTableDEF.COLUMNISPK] = bIsPK;
            base[ImpTblTableDEF.ISCOLUMN] = true;
            // A new column takes its table's current check state, so columns added to an already
            // checked table start checked. This copies the value as is, even for an Object column,
            // since the type is not known here.
            base[ImpTblTableDEF.ISCHECKED] = tableRow.IsTableChecked;// It has to be an inherited value

            // Registers the column with its table last, after its fields are set, so the table's
            // check logic sees a filled-in row.
            tableRow.AddColumn(this);
        }

        /// <summary>
        /// Adds a column to the list of columns
        /// </summary>
        /// <param name="columnRow">A column to be added.</param>
        private void AddColumn(OracleUILImpTblDataRow columnRow)
        {
            // Ignores the call on a column row, so columns can only be nested one level under a
            // table.
            if (m_bIsTableRow)
            {
                m_columnRows.Add(columnRow);
            }
        }

        /// <summary>
        /// Initializes the columns in the row.
        /// </summary>
        private void InitializeRow()
        {
            // Every flag and size cell gets a value here so the casting getters never meet DBNull.
            base[ImpTblTableDEF.BASETABLENAME] = null;
            base[ImpTblTableDEF.COLUMNISNULLABLE] = true;
            base[ImpTblTableDEF.COLUMNISPK] = false;
            // Length starts with the invalid scale value, not an invalid length value, the same as
            // Scale below.
            base[ImpTblTableDEF.COLUMNLENGTH] = OracleUILOracleDataTypeInfo.InvalidNumericScale;
            base[ImpTblTableDEF.COLUMNLENSEMANTICS] = OracleUILOracleDataTypeInfo.DefaultLengthSemantics;
            // -1 marks a row with no column position; table rows keep it.
            base[ImpTblTableDEF.COLUMNPOSITION] = -1;
            base[ImpTblTableDEF.COLUMNPRECISION] = OracleUILOracleDataTypeInfo.InvalidNumericPrecision;
            base[ImpTblTableDEF.COLUMNXMLROOTELEMENT] = "";
            base[ImpTblTableDEF.COLUMNSCALE] = OracleUILOracleDataTypeInfo.InvalidNumericScale;
            base[ImpTblTableDEF.COLUMNXMLSCHEMANAME] = "";
            base[ImpTblTableDEF.IMPORTDATA] = "";
            base[ImpTblTableDEF.ISCHECKEDIMPORTDATA] = false;
            base[ImpTblTableDEF.ISCHECKED] = false;
            base[ImpTblTableDEF.ISCOLUMN] = false;
            base[ImpTblTableDEF.ISEXPANDED] = false;
            base[ImpTblTableDEF.ISRETRIEVED] = false;
            base[ImpTblTableDEF.ISCREATED] = false;
        }
    }
}
