namespace Oracle.VsDevTools
{
  // Used to notify that a command's state has changed.
  public class OracleVSGCmdEventArgs
  {
    // The command that had its status changed.
    public readonly OracleVSGCmd Cmd;

    // The constructor.
    public OracleVSGCmdEventArgs(OracleVSGCmd cmd)
    {
      Cmd = cmd;
    }  // public OracleVSGCmdEventArgs(OracleVSGCmd cmd).
  }  // public class OracleVSGCmdEventArgs.
}  // namespace Oracle.VsDevTools.
