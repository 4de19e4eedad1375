/*
 * Schema compare states Ready, Executing and Cancelling, numbered 0 to 2.
 */
namespace Oracle.VsDevTools.SchemaCompare.UserInterface
{
    public enum OracleSchemaCompareState
    {
        Ready,
        Executing,
        Cancelling,
    }
}
