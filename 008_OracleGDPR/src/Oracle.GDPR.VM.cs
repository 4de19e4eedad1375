/*
 * Declares the contracts between the GDPR views and their host. IGdprDataController combines
 * record access (schema, find, update, delete, purge), auto-purge settings, logging, user and
 * locale information, and, through ITranslations, every text the views display. A single object
 * can therefore act as both the data source and the translation source. Because the controller
 * also extends IDatePickerTranslation, it can be assigned to DatePicker.Translation directly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Oracle.GDPR.Controls;

namespace Oracle.GDPR
{
    namespace VM
    {
        /// <summary>
        /// Internal contract for a view model whose displayed view is picked by an integer.
        /// </summary>
        internal interface ISwitchableView
        {
            int SwitchView { get; set; }
        }
    }

    /// <summary>
    /// Values are explicit, with None as the zero default.
    /// </summary>
    public enum KeyboardLayout
    {
        None = 0,
        International = 1,
        Italy = 2,
        Poland = 3,
        Portugal = 4,
    }

    /// <summary>
    /// Lists IDatePickerTranslation directly and again through ITranslations; the members required
    /// are the same either way.
    /// </summary>
    public interface IGdprDataController : ITranslations, IDatePickerTranslation
    {
        int AutoPurgeDays { get; }
        bool AutoPurgeEnabled { get; }
        bool IsAutoPurgeEditable { get; }
        bool DeleteRecord(RecordId id);
        /// <summary>
        /// Filters are passed as one DataRow, and the matches come back as a DataTable.
        /// </summary>
        System.Data.DataTable FindRecords(System.Data.DataRow filters);
        System.Data.DataTable GetSchema();
        string ExportPath { get; }
        bool HasUserAdminPrivilege { get; }
        long SignedInEmployeeId { get; }
        KeyboardLayout KeyboardLayout { get; }
        List<string> PrimaryKeyColumnNames { get; }
        /// <summary>
        /// The range is passed as two DateTime values; whether its ends are inclusive is up to the
        /// implementation.
        /// </summary>
        void PurgeData(DateTime from, DateTime to);
        bool UpdateRecord(System.Data.DataRow data);
        void WriteToLog(string log);
        bool WriteToGdprLog(Common.GdprLogEntry logEntry);
        bool UpdateAutoPurgeSettings(bool isEnabled, int retentionDays);
        CultureInfo CultureInfo { get; }

    }

    /// <summary>
    /// Every user-visible string of the GDPR screens, dialogs and messages, plus the date picker
    /// labels it inherits.
    /// </summary>
    public interface ITranslations : IDatePickerTranslation
    {
        string Yes { get; }
        string No { get; }
        string DeleteButtonName { get; }
        string FindButtonName { get; }
        /// <summary>
        /// Also declared by IDatePickerTranslation; one public implementing property with this
        /// signature satisfies both declarations.
        /// </summary>
        string CancelButtonName { get; }
        string ClearButtonName { get; }
        string CloseButtonName { get; }
        string BackButtonName { get; }
        string SaveButtonName { get; }
        string AdminButtonName { get; }
        string ExportButtonName { get; }
        string TranslationNr { get; }
        string WindowTitle { get; }
        string DeleteCustomerQuestionTitleText { get; }
        string DeleteCustomerQuestionMessageText { get; }
        string DeleteCustomerConfirmationText { get; }
        string AdminTitle { get; }
        string PurgeFromText { get; }
        string PurgeToText { get; }
        string AutoPurgeDaysText { get; }
        string AutoPurgeEnabledText { get; }
        string ManualPurgeLabel { get; }
        string AutoPurgeLabel { get; }
        string ManualPurgeInfoMessage { get; }
        string ManualPurgeConfirmation1 { get; }
        string ManualPurgeConfirmation2 { get; }
        string AutoPurgeSaveSettingsConfirmation1Text { get; }
        string AutoPurgeSaveSettingsConfirmation2Text { get; }
        string AutoPurgeInfoMessage { get; }
        string AutoPurgeSettingsSavedText { get; }
        string ManualPurgeSuccessfullyCompletedText { get; }
        string PurgeButtonText { get; }
        string AdminSaveSettingsButtonText { get; }
        string DatePickerWindowTitle { get; }
        string DatePickerMessage { get; }
        string PopupListSelectPromptMessageText { get; }
        string NumberKeyboardEnterValuePromptMessageText { get; }
        string ErrorTitleText { get; }
        string ErrorExportNotConfiguredText { get; }
        string ErrorGenericMessageText { get; }
        string ErrorSavingCustomerToDbText { get; }
        string ErrorSavingGdrpLogEntry { get; }
        string ErrorDeletingCustomerText { get; }
        string ErrorSavingAutoPurgeSettingsText { get; }
        string InfoTitleText { get; }
        string InfoCustomerExportedText { get; }
    }
}
