namespace OracleInternal.Json.Common
{
    /// <summary>
    /// A year-month amount of time, the value of an INTERVAL YEAR TO MONTH.
    /// </summary>
    internal struct Period
    {
        internal readonly int Years;
        internal readonly int Months;

        internal Period(int years, int months)
        {
            Years = years;
            Months = months;
        }

        public override string ToString()
        {
            return string.Format("P{0}Y{1}M", Years, Months);
        }
    }
}
