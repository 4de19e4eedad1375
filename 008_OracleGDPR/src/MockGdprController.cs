/*
 * Implements the controller, translation and date-picker interfaces with fixed English texts and
 * in-memory stubs, so the GDPR window can run without a backing store. Search returns thirty
 * generated rows shaped by GetSchema, whose ID column matches PrimaryKeyColumnNames. Update,
 * delete and GDPR-log writes return true without storing anything, and WriteToLog and PurgeData do
 * nothing. The only mutable state is AutoPurgeEnabled, which UpdateAutoPurgeSettings sets and
 * AutoPurgeStatus reads back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows;

namespace Oracle.GDPR
{
    public class MockGdprController : IGdprDataController, ITranslations, Controls.IDatePickerTranslation
    {
        /// <summary>
        /// Names the ID column that GetSchema adds; each read returns a new list, so a caller that
        /// changes it does not affect later reads.
        /// </summary>
        public System.Collections.Generic.List<string> PrimaryKeyColumnNames
        {
            get { return new List<string> { "ID" }; }
        }

        public string DeleteButtonName
        {
            get { return "Delete"; }
        }

        public string FindButtonName
        {
            get { return "Find"; }
        }

        public string CancelButtonName
        {
            get { return "Cancel"; }
        }

        public string SaveButtonName
        {
            get { return "Save"; }
        }

        /// <summary>
        /// This property and the string properties below return fixed English texts, whatever
        /// CultureInfo returns.
        /// </summary>
        public string TranslationNr
        {
            get { return "#"; }
        }

        public string AdminButtonName
        {
            get { return "Admin"; }
        }

        public string WindowTitle
        {
            get { return "GDPR"; }
        }

        /// <summary>
        /// Always true, so every caller sees the user as having admin privilege.
        /// </summary>
        public bool HasUserAdminPrivilege
        {
            get { return true; }
        }

        public string AdminTitle
        {
            get { return "GDPR Admin"; }
        }

        public string PurgeFromText
        {
            get { return "Purge From"; }
        }

        public string PurgeToText
        {
            get { return "PurgeTo"; }
        }

        public string AutoPurgeDaysText
        {
            get { return "Auto Purge Days"; }
        }

        public string PurgeButtonText
        {
            get { return "Purge"; }
        }

        public string AdminSaveSettingsButtonText
        {
            get { return "Save"; }
        }

        public string ExportButtonName
        {
            get { return "Export"; }
        }

        public string ExportPath
        {
            get { return "C:\\Temp"; }
        }

        public string ManualPurgeInfoMessage
        {
            get
            {
                return "Select this function to wipe out all the data to irreversible destroy all related fiscal and privacy information, including fiscal transactions. After the completion of this function all the fiscal data will be irreversible purged. Use this function only if you know what you do.";
            }

            // Assignments are discarded, and the getter keeps returning the fixed message.
            set
            {
            }
        }

        public string ManualPurgeConfirmation1
        {
            get
            {
                return "Are you sure you want to delete all the fiscal data including fiscal invoices and fiscal receipts?";
            }
        }

        public string ManualPurgeConfirmation2
        {
            get
            {
                return "Are you really sure you want to delete all the fiscal data including fiscal invoices and fiscal receipts? This data will be irreversible deleted!";
            }
        }

        public string AutoPurgeInfoMessage
        {
            get
            {
                return "This function periodically wipe out all the data from the predefined date to irreversible destroy all related fiscal and privat information, including fiscal transactions. After the completion of this function all the fiscal data from the predefined date will be irreversible purged.Configure this function only if you know what you do.";
            }

            set
            {
            }
        }

        public string Yes
        {
            get
            {
                return "Yes";
            }
        }

        public string No
        {
            get
            {
                return "No";
            }
        }

        public string ManualPurgeLabel
        {
            get
            {
                return "Manual Purge";
            }

            set
            {
            }
        }

        public string AutoPurgeLabel
        {
            get
            {
                return "Auto Purge";
            }

            set
            {
            }
        }

        /// <summary>
        /// A fixed 365 that no method in this class changes.
        /// </summary>
        public int AutoPurgeDays
        {
            get { return 365; }
        }

        public string CloseButtonName
        {
            get { return "Close"; }
        }

        public string DayLabel
        {
            get { return "day"; }
        }

        public string MonthLabel
        {
            get { return "month"; }
        }

        /// <summary>
        /// Used as the button text of the error popups in GdprBase and RelayCommand.
        /// </summary>
        public string OkButtonName
        {
            get { return "Ok"; }
        }

        public string YearLabel
        {
            get { return "year"; }
        }

        public string DatePickerWindowTitle
        {
            get { return "Date Picker"; }
        }

        public string DatePickerMessage
        {
            get { return "Select Date:"; }
        }

        /// <summary>
        /// Starts false; UpdateAutoPurgeSettings writes it and AutoPurgeStatus reads it.
        /// </summary>
        public bool AutoPurgeEnabled { get; set; }

        /// <summary>
        /// Shows a blocking Yes/No MessageBox and returns true only when the user picks Yes.
        /// </summary>
        public bool AskUserForRemove(RecordId id)
        {
            return MessageBox.Show("Remove selected customer?", "Question", MessageBoxButton.YesNo) == MessageBoxResult.Yes;
        }


        /// <summary>
        /// Always reports success without removing anything, so a deleted row appears again in the
        /// next FindRecords result.
        /// </summary>
        public bool DeleteRecord(RecordId id)
        {
            return true;
        }

        public MockGdprController()
        {
           
        }

        public string ClearButtonName
        {
            get { return "Clear"; }
        }

        /// <summary>
        /// Title of the error popups that GdprBase and RelayCommand show.
        /// </summary>
        public string ErrorTitleText
        {
            get { return "Error"; }
        }

        /// <summary>
        /// A composite format string; callers fill {0} with the exception message through
        /// string.Format, for example giving "An error occurred in GDPR application: Timeout".
        /// </summary>
        public string ErrorGenericMessageText
        {
            get { return "An error occurred in GDPR application: {0}"; }
        }

        public string ErrorSavingCustomerToDbText
        {
            get { return "An error occurred while saving changes in customer profile."; }
        }

        public string BackButtonName
        {
            get { return "Back"; }
        }

        public long SignedInEmployeeId
        {
            get { return 12345; }
        }

        public string ErrorSavingGdrpLogEntry
        {
            get { return "An error occurred while saving GDPR log entry."; }
        }

        public string PopupListSelectPromptMessageText
        {
            get { return "Select:"; }
        }

        public string ErrorExportNotConfiguredText
        {
            get { return "Export path is not configured"; }
        }

        public string InfoTitleText
        {
            get { return "Information"; }
        }

        public string InfoCustomerExportedText
        {
            get { return "Customer profile was exported to file"; }
        }

        public string DeleteCustomerQuestionTitleText
        {
            get { return "Deleting customer profile"; }
        }

        public string DeleteCustomerQuestionMessageText
        {
            get { return "Are you sure you want to delete selected customer profile?"; }
        }

        public string DeleteCustomerConfirmationText
        {
            get { return "Customer profile was deleted from DB"; }
        }

        public string ErrorDeletingCustomerText
        {
            get { return "An error occurred while deleting customer profile from DB"; }
        }

        public KeyboardLayout KeyboardLayout
        {
            get { return KeyboardLayout.International; }
        }

        public bool IsAutoPurgeEditable
        {
            get { return true; }
        }

        public string AutoPurgeEnabledText
        {
            get { return "Enabled"; }
        }

        public string AutoPurgeSettingsSavedText
        {
            get { return "Changes to Auto Purge settings saved successfully"; }
        }

        public string ErrorSavingAutoPurgeSettingsText
        {
            get { return "An error occurred while saving changes to Auto Purge settings"; }
        }

        public string NumberKeyboardEnterValuePromptMessageText
        {
            get { return "Enter Value:"; }
        }

        public string AutoPurgeSaveSettingsConfirmation1Text
        {
            get { return "Are you sure? This function will periodically delete all the data after the configured days, including fiscal transaction."; }
        }

        public string AutoPurgeSaveSettingsConfirmation2Text
        {
            get { return "Are you really sure? This function will periodically irreversibly delete all the data after the configured days, including invoices and fiscal receipts."; }
        }

        public string ManualPurgeSuccessfullyCompletedText
        {
            get { return "Fiscal data for selected dates range was removed"; }
        }

        /// <summary>
        /// Invariant culture, so formatting that uses this property does not depend on the
        /// machine's regional settings.
        /// </summary>
        public CultureInfo CultureInfo
        {
            get { return CultureInfo.InvariantCulture; }
        }

        /// <summary>
        /// Fills a fresh GetSchema table with thirty generated rows, so every call returns a new
        /// table with the same content.
        /// </summary>
        public DataTable FindRecords(DataRow filters)
        {          
            DataTable tab = this.GetSchema();

            for (int i = 0; i < 30; i++)
            {
                DataRow r = tab.NewRow();
                // "Id" finds the schema's "ID" column because DataTable column lookup by name
                // falls back to a case-insensitive match.
                r["Id"] = i;
                // The index is used as a prefix: for i = 3, Nip is "31111111111" and Name1 is
                // "3Name ABC", while Name2 through ZipCode stay DBNull.
                r["Nip"] = i + "1111111111";
                r["Name1"] = i + "Name ABC";

                // Rows 0 to 9 get "pl", rows 11 to 19 get "uk", and row 10 and rows 20 to 29 fall
                // through to "us"; each code is a key of the Country combo.
                if (i < 10)
                {
                    r["Country"] = "pl";
                }
                else if (i > 10 && i < 20)
                {
                    r["Country"] = "uk";
                }
                else
                {
                    r["Country"] = "us";
                }

                tab.Rows.Add(r);
            }

            return tab;
        }


        /// <summary>
        /// Defines twelve GdprDataColumn columns: ID and the two consent columns are hidden, the
        /// rest are visible, and Country is a combo.
        /// </summary>
        public System.Data.DataTable GetSchema()
        {
            // A new table on each call, so FindRecords and other callers never share rows.
            DataTable tab = new DataTable();

            // A bool fourth argument selects the overload without a width, so ID gets width 100
            // and Hidden true.
            tab.AddGdprColumn("ID", typeof(long), "ID", true);
            tab.AddGdprColumn("Nip", typeof(System.String), "Nip");
            tab.AddGdprColumn("Name1", typeof(System.String), "Name1");
            tab.AddGdprColumn("Name2", typeof(System.String), "Name2");
            tab.AddGdprColumn("Name3", typeof(System.String), "Name3");
            tab.AddGdprColumn("Address1", typeof(System.String), "Address1");
            tab.AddGdprColumn("Address2", typeof(System.String), "Address2");
            tab.AddGdprColumn("City", typeof(System.String), "City");
            tab.AddGdprColumn("ZipCode", typeof(System.String), "Zip Code");

            // Added directly so it can set width 180 together with the combo items; the keys match
            // the codes FindRecords stores, and the values are display names.
            tab.Columns.Add(new GdprDataColumn() { ColumnName = "Country", DataType = typeof(System.String), Caption = "Country", Hidden = false, Width = 180, ComboItems = new Dictionary<string, string>()
            {
                { "pl", "Poland"},
                { "us", "USA"},
                { "uk", "United Kingdom"}
            }
            });

            // The literal 0 converts to double and selects the width overload, giving width 0 and
            // Hidden true.
            tab.AddGdprColumn("GdprConsent", typeof(bool), "GDPR Consent", 0, true);
            tab.AddGdprColumn("GdprConsentDateTime", typeof(DateTime), "GdprConsentDateTime", 0, true);

           return tab;
        }

        /// <summary>
        /// Reports success without storing the row.
        /// </summary>
        public bool UpdateRecord(DataRow data)
        {
            return true;
        }




        public bool AutoPurgeStatus()
        {
            return this.AutoPurgeEnabled;
        }

        /// <summary>
        /// Does nothing for any range, so no data is removed.
        /// </summary>
        public void PurgeData(System.DateTime from, System.DateTime to)
        {
        }

        /// <summary>
        /// Discards the text, so exceptions that GdprBase and RelayCommand log can only be seen in
        /// their popups.
        /// </summary>
        public void WriteToLog(string log)
        {
        }

        /// <summary>
        /// Stores the enabled flag for AutoPurgeStatus and reports success.
        /// </summary>
        public bool UpdateAutoPurgeSettings(bool isEnabled, int retentionDays)
        {
            this.AutoPurgeEnabled = isEnabled;
            return true;
        }

        /// <summary>
        /// Accepts any entry and returns true without keeping it.
        /// </summary>
        public bool WriteToGdprLog(Common.GdprLogEntry logEntry)
        {
            return true;
        }
    }
}
