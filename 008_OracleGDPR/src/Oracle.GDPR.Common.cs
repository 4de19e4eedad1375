/*
 * Lists the GDPR actions; ManualPurge and AutoPurge are fixed at 0 and 1, and the rest follow as 2
 * through 6.
 */
namespace Oracle.GDPR
{
	namespace Common
	{
        public enum GdprFunction
        {
            ManualPurge = 0,
            AutoPurge = 1,
            SaveAutoPurgeConfiguration,
            EditCustomer,
            ExportCustomer,
            DeleteCustomer,
            AdminGdprOpened
        }
    }
}
