// The positions of the parts of a schema object's identifier (owner, then name) that the queue and
// queue table command handlers read.
namespace Oracle.VsDevTools.DDEX2
{
    internal enum OracleProviderObjectIds
    {
        Schema = 0,
        Name = 1
    }
}
