/*
 * Exposes one MockDatePickerVM, created once by the static constructor, through a settable static
 * property.
 */
using Oracle.GDPR.Common;
using Oracle.GDPR.Controls;
using Oracle.GDPR.Views;

namespace Oracle.GDPR.Mock
{
    public static class MockViewModelFactory
    {
        public static MockDatePickerVM DatePickerVM { get; set; }
        static MockViewModelFactory()
        {
            DatePickerVM = new MockDatePickerVM();
        }
    }
}
