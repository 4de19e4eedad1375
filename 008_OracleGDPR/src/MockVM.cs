/*
 * Serves fixed sample data for views: a window title, a controller, nine editable field rows, nine
 * grid columns and fifteen list rows. Every getter builds a new object on each read, so edits to
 * one returned collection do not reach the next read. Because each read also creates a new
 * MockGdprController, AutoPurgeEnabled is not kept between reads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Oracle.GDPR
{
    public class MockVM
    {
        public string WindowTitle
        {
            get
            {
                return "GDPR App";
            }
        }

        public MockGdprController Controller
        {
            get
            {
                return new MockGdprController();
            }
        }

        public ObservableCollection<VM.RowVM> Data
        {
            get
            {
                // The field rows match the GetSchema column names except ID and the two consent
                // columns; only Country is a combo, with keys key1 to key3.
                return new ObservableCollection<VM.RowVM>()
                {
                    new VM.RowVM { Column = "Nip", Description="Nip", IsEnabled = true, DataType = typeof(String), Value = String.Empty },
                   new VM.RowVM { Column = "Name1", Description="Name1", IsEnabled = true, DataType = typeof(String), Value = String.Empty},
                   new VM.RowVM { Column = "Name2", Description="Name2", IsEnabled = true, DataType = typeof(String), Value = String.Empty},
                   new VM.RowVM { Column = "Name3", Description="Name3", IsEnabled = true, DataType = typeof(String), Value = String.Empty},
                   new VM.RowVM { Column = "Address1", Description="Address1", IsEnabled = true, DataType = typeof(String), Value = String.Empty},
                   new VM.RowVM { Column = "Address2", Description="Address2", IsEnabled = true, DataType = typeof(String), Value = String.Empty},
                   new VM.RowVM { Column = "City", Description="City", IsEnabled = true, DataType = typeof(String), Value = String.Empty},
                   new VM.RowVM { Column = "ZipCode", Description="ZipCode", IsEnabled = true, DataType = typeof(String), Value = String.Empty },
                   new VM.RowVM { Column = "Country", Description="Country", IsEnabled = true, DataType = typeof(String), Value = String.Empty,
                        IsCombo = true,
                        ComboItems = new Dictionary<string, string>()
                        {
                            {"key1", "val1"},
                            {"key2", "val2"},
                            {"key3", "val3"}
                        }
                    }
               };
            }
        }

        public ObservableCollection<GridViewColumn> ColumnsData
        {
            get
            {
                // Returns the ObservableCollection<GridViewColumn> type that
                // GridViewColumnsBehavior.BindableColumns accepts.
                return new ObservableCollection<GridViewColumn>()
                {
                    new GridViewColumn() {Width = 70, Header ="Nip", DisplayMemberBinding = new Binding("[0]")},
                   new GridViewColumn() {Width = 560, Header ="Name1", DisplayMemberBinding = new Binding("[1]")},
                   new GridViewColumn() {Width = 110, Header ="Name2", DisplayMemberBinding = new Binding("Name2")},
                   new GridViewColumn() {Width = 110, Header ="Name3", DisplayMemberBinding = new Binding("Name3")},
                   new GridViewColumn() {Width = 160, Header ="Address1", DisplayMemberBinding = new Binding("Address1")},
                   new GridViewColumn() {Width = 110, Header ="Address2", DisplayMemberBinding = new Binding("Address2")},
                   new GridViewColumn() {Width = 90, Header ="City", DisplayMemberBinding = new Binding("City")},
                   new GridViewColumn() {Width = 50, Header ="ZipCode", DisplayMemberBinding = new Binding("ZipCode")},
                   new GridViewColumn() {Width = 90, Header ="Country", DisplayMemberBinding = new Binding("Country")},
                };
            }
        }

        /// <summary>
        /// Its items are List&lt;string&gt;, which is why the grid columns read them through
        /// indexer binding paths.
        /// </summary>
        public ObservableCollection<List<string>> RowsData
        {
            get
            {
                // Fifteen two-element rows: the first holds "1", and the other fourteen repeat the
                // same "2" row.
                return new ObservableCollection<List<string>>
                {
                    new List<string>{"1", "11111111111"},
                   new List<string>{"2", "22222222222"},
                   new List<string>{"2", "22222222222"},
                   new List<string>{"2", "22222222222"},
                   new List<string>{"2", "22222222222"},
                   new List<string>{"2", "22222222222"},
                   new List<string>{"2", "22222222222"},
                   new List<string>{"2", "22222222222"},
                   new List<string>{"2", "22222222222"},
                   new List<string>{"2", "22222222222"},
                   new List<string>{"2", "22222222222"},
                   new List<string>{"2", "22222222222"},
                   new List<string>{"2", "22222222222"},
                   new List<string>{"2", "22222222222"},
                   new List<string>{"2", "22222222222"},
                };
            }
        }
    }
}
