/*
 * Transfer direction with two values: In is 0 and Out is 1.
 */
namespace Oracle.VsDevTools.SchemaCompare.UI
{
    public enum OracleScDataTransferDirection
    {
        In,
        Out
    }
}
