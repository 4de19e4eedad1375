/*
 * Supplies fixed values for a date picker view model: the current time, a set message and title,
 * and a newly created translation object on every read.
 */
using System;
using Oracle.GDPR.Views;
using Oracle.GDPR.Controls;

namespace Oracle.GDPR.Mock
{
    public class MockDatePickerVM
    {
        public IDatePickerTranslation Translation { get { return new DatePickerTranslation(); } }
        public DateTime Date { get { return DateTime.Now; } }
        public string Message { get { return "Select Date"; } }
        public string Title { get { return "Date Picker"; } }
        public MockDatePickerVM()
        {
        }
    }
}
