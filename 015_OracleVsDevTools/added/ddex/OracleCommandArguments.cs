// The arguments a DDEX command handler hands on with a command (item id, selected item ids, extra
// data), as 016's src/DDEX/OracleConnectionCommandHandler.cs has it (that file also holds other
// versions of classes built here, and stays out of the build).
namespace Oracle.VsDevTools.DDEX
{
  internal class OracleCommandArguments
  {
    public int m_vItemID;
    public object m_vArguments;

    public int[] m_vItemIDArray;
    public object m_vResult;

    public OracleCommandArguments(int itemID, object args)
    {
      this.m_vItemID = itemID;
      this.m_vArguments = args;
    }
    public OracleCommandArguments(int itemID, int[] itemIDArray, object args)
    {
      this.m_vItemID = itemID;
      this.m_vItemIDArray = itemIDArray;
      this.m_vArguments = args;
    }
  }
}
