/*
 * Shared display strings that name activity options, properties, inputs and outputs. The same
 * constant is used both where an input is added and where it is read, as SelectRows does with
 * Order By. Changing a value therefore renames both sides together.
 */
namespace Evmeto.IntegrationPack.Oracle.Domain
{
    public static class Names
    {
        public const string ApplicationName = "Integration Pack for Oracle";
        public const string ActivityOptions = "Oracle Configuration";
        public const string ServerName = "Host Name";
        public const string Port = "Port Number";
        public const string DatabaseName = "SID/Service Name";
        public const string UserName = "User Name";
        public const string UserPassword = "Password";
        public const string TableName = "Table Name";
        /// <summary>
        /// Required-property key for the table-or-view activities. Table Name plays that role for
        /// the delete and insert activities.
        /// </summary>
        public const string TableOrViewName = "Table/View Name";
        public const string AuthenticationScheme = "Authentication Scheme";
        public const string ShowAllAccessibleTables = "Show All Accessible Objects";
        public const string ConnectTimeout = "Connect Timeout";
        public const string DateTimeFormat = "Date/Time format";
        public const string OrderBy = "Order By";
        public const string SelectTop = "Select Top";
        public const string Offset = "Offset";
        public const string WithTies = "With Ties";
        public const string Percent = "By Percentage";
        public const string AscendingOrder = "Ascending Order";
        public const string ProcedureName = "Procedure Name";
        public const string ReturnValue = "Return Value";
        public const string RecordCount = "Record Count";
        public const string SelectedRecords = "Records";

    }
}
