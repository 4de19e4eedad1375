/*
 * Holds one name and its entered value for a row of the parameter grid.
 */
namespace Oracle.VsDevTools
{
    internal class OracleUIVReadInpParams
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
