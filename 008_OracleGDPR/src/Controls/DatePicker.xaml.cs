/*
 * A modal dialog that lets the user step a date up or down by year, month or day and then confirm
 * or cancel it, with its labels drawn from a translation object that can be swapped. Date holds
 * the working value while the dialog is open and starts at the current time. Ok copies Date into
 * SelectedDate, and Cancel clears SelectedDate; both set DialogResult and then close the window.
 * Each property setter raises PropertyChanged only when the new value differs from the stored one,
 * so listeners hear only real changes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Oracle.GDPR.Controls
{
    /// <summary>
    /// Supplies the five labels the dialog shows; IGdprDataController in this document extends it,
    /// so one controller object can serve as the dialog's translation.
    /// </summary>
    public interface IDatePickerTranslation
    {
        string CancelButtonName { get; }
        string DayLabel { get; }
        string MonthLabel { get; }
        string OkButtonName { get; }
        string YearLabel { get; }
    }

    /// <summary>
    /// Default English labels, each virtual so a subclass can override single labels and keep the
    /// rest.
    /// </summary>
    public class DatePickerTranslation : IDatePickerTranslation
    {
        public virtual string CancelButtonName { get { return "Cancel"; } }

        public virtual string DayLabel { get { return "day"; } }
        public virtual string MonthLabel { get { return "month"; } }
        public virtual string OkButtonName { get { return "Ok"; } }
        public virtual string YearLabel { get { return "year"; } }

    }

    /// <summary>
    /// Interaction logic for DatePicker.xaml
    /// </summary>
    public partial class DatePicker : Window,INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private IDatePickerTranslation _translation;
        public IDatePickerTranslation Translation
        {
            get
            {
                // Created lazily on first read, so a null assigned through the setter is also
                // replaced with the default on the next read.
                if (_translation == null)
                {
                    _translation = new DatePickerTranslation();
                }
                return _translation;
            }
            set
            {
                // Reference comparison: assigning the same translation object again raises no
                // notification.
                if (value != _translation)
                {
                    _translation = value;
                    RaisePropertyChanged("Translation");
                }
            }
        }

        private DateTime? _selectedDate;
        /// <summary>
        /// Result of the dialog: null until Ok is pressed, and reset to null by Cancel.
        /// </summary>
        public DateTime? SelectedDate
        {
            get
            {
                return _selectedDate;
            }
            set
            {
                // Nullable comparison, so a change from null to a date, or back, counts as a
                // change.
                if (value != _selectedDate)
                {
                    _selectedDate = value;
                    RaisePropertyChanged("SelectedDate");
                }
            }
        }

        private DateTime _date;
        /// <summary>
        /// Working value that the step buttons change while the dialog is open.
        /// </summary>
        public DateTime Date
        {
            get
            {
                return _date;
            }
            set
            {
                if (value != _date)
                {
                    _date = value;
                    RaisePropertyChanged("Date");
                }
            }
        }

        private string _message;
        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                if (value != _message)
                {
                    _message = value;
                    RaisePropertyChanged("Message");
                }
            }
        }

        public DatePicker(string title, string message)
        {
            InitializeComponent();
            this.Title = title;
            this.Message = message;
            // DateTime.Now keeps the time of day, and the Add calls below keep it too.
            this.Date = DateTime.Now;
        }

        private void YearUpButton_Click(object sender, RoutedEventArgs e)
        {
            // AddYears clamps a leap day: 2024-02-29 plus one year gives 2025-02-28.
            this.Date = this.Date.AddYears(1);
        }

        private void MonthUpButton_Click(object sender, RoutedEventArgs e)
        {
            // AddMonths clamps to the last valid day: Jan 31 plus one month gives Feb 28 (or 29),
            // and one month back then gives Jan 28, not Jan 31.
            this.Date = this.Date.AddMonths(1);
        }

        private void DayUpButton_Click(object sender, RoutedEventArgs e)
        {
            // AddDays rolls over month and year ends: Dec 31 plus one day gives Jan 1 of the next
            // year.
            this.Date = this.Date.AddDays(1);
        }

        private void YearDownButton_Click(object sender, RoutedEventArgs e)
        {
            this.Date = this.Date.AddYears(-1);
        }

        private void MonthDownButton_Click(object sender, RoutedEventArgs e)
        {
            this.Date = this.Date.AddMonths(-1);
        }

        private void DayDownButton_Click(object sender, RoutedEventArgs e)
        {
            this.Date = this.Date.AddDays(-1);
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult requires the window to have been opened with ShowDialog; the
            // caller reads SelectedDate after ShowDialog returns.
            this.DialogResult = true;
            this.SelectedDate = this.Date;
            this.Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.SelectedDate = null;
            this.Close();
        }

        /// <summary>
        /// Virtual so a subclass can intercept or extend change notification.
        /// </summary>
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
