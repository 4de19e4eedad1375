using System;

namespace Oracle.VsDevTools
{
  // Class that represents a menu command and its associated functionality.
  public class OracleVSGCmd : IDisposable
  {
    /// <summary>
    /// Together, CmdGrp and CmdId identify the command, the way the shell's command groups and ids
    /// do.
    /// </summary>
    public readonly Guid CmdGrp;
    public readonly uint CmdId;
    private bool m_on;
    private bool m_enabled;
    private bool m_hidden;
    private bool m_passthrough;

    private bool m_isDisposed = false;

    public event OracleVSGCmdEventHandler StatusChanged;

    public event OracleVSGCmdExecHandler Execed;

    // The constructor with the command group.
    public OracleVSGCmd(Guid cmdGrp, uint cmdId)
    {
      // Initialize.
      CmdGrp = cmdGrp;
      CmdId = cmdId;
      m_on = false;
      m_enabled = true;
      m_hidden = false;
    }  // public OracleVSGCmd(Guid cmdGrp, uint cmdId).

    // The constructor that takes the command group and a handler.
    public OracleVSGCmd(Guid cmdGrp, uint cmdId, OracleVSGCmdExecHandler execHandler) : this(cmdGrp, cmdId)
    {
      Execed += execHandler;
    }  // public OracleVSGCmd(Guid cmdGrp, uint cmdId, OracleVSGCmdExecHandler execHandler).

    /// <summary>
    /// The finalizer swallows exceptions after logging them, since an exception escaping a
    /// finalizer would end the process.
    /// </summary>
    ~OracleVSGCmd()
    {
      if (!m_isDisposed)
      {
        try
        {
          Dispose(false);

          OracleSVCDbg.Assert(m_isDisposed, "Dispose was called, but m_isDisposed was false.");
        }
        catch (Exception e)
        {
          OracleSVCDbg.Assert(false, "Exception during Dispose");
          OracleSVCDbg.WriteLine(e);
        }
      }  // if (!m_isDisposed).
    }  // ~OracleVSGCmd().

    public void Dispose()
    {
      if (!m_isDisposed)
      {
        try
        {
          Dispose(true);

          OracleSVCDbg.Assert(m_isDisposed, "Dispose was called, but m_isDisposed was false.");
        }
        catch (Exception e)
        {
          OracleSVCDbg.Assert(false, "Exception during Dispose");
          OracleSVCDbg.WriteLine(e);
        }
      }  // if (!m_isDisposed).
    }  // public void Dispose().

    public bool IsDisposed
    {
      get
      {
        return m_isDisposed;
      }
    }

    /// <summary>
    /// Clearing Execed drops every handler, so a disposed command does nothing when executed.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!IsDisposed)
      {
        // Stop listening to exec if we are.
        Execed = null;

        m_isDisposed = true;
      }  // if (!IsDisposed).
    }  // protected virtual void Dispose(bool disposing).

    // Executes the command.
    public OracleVSGCmdExecArgs Exec(OracleVSGCmdExecBehavior behavior)
    {
      return Exec(behavior, new object[]{});
    }  // public OracleVSGCmdExecArgs Exec(OracleVSGCmdExecBehavior behavior).

    // Executes the command with the corresponding arguments.
    public OracleVSGCmdExecArgs Exec(OracleVSGCmdExecBehavior behavior, object[] args)
    {
      // The same args object is returned, so handlers can pass results back to the caller through
      // it.
      OracleVSGCmdExecArgs newArgs = new OracleVSGCmdExecArgs(this, behavior, args);

      // Update whether we can ask user or not.
      OracleUILGlobal.UILContext.CanPrompt = (behavior != OracleVSGCmdExecBehavior.DontPrompt);

      if (Execed != null)
      {
        Execed(this /*sender*/, newArgs);
      }  // if (Execed != null).

      return newArgs;
    }  // public OracleVSGCmdExecArgs Exec(OracleVSGCmdExecBehavior behavior, object[] args).

    public void ShowHelp()
    {
    }  // public void ShowHelp().

    // Whether command is on.  Default to false.
    public bool On
    {
      get
      {
        return m_on;
      }
      set
      {
        // Determine if status changed.
        if (m_on != value)
        {
          // Set.
          m_on = value;

          // Notify.
          OnStatusChanged();
        }  // if (m_on != value).
      }
    }  // public bool On.

    // Whether the command is enabled.  Defaults to true.
    public bool Enabled
    {
      get
      {
        return m_enabled;
      }
      set
      {
        // Determine if status changed.
        if (m_enabled != value)
        {
          // Set.
          m_enabled = value;

          // Notify.
          OnStatusChanged();
        }  // if (m_enabled != value).
      }
    }  // public bool Enabled.

    // Whether the command is hidden.  Defaults to false.
    public bool Hidden
    {
      get
      {
        return m_hidden;
      }
      set
      {
        // Determine if status changed.
        if (m_hidden != value)
        {
          // Set.
          m_hidden = value;

          // Notify.
          OnStatusChanged();
        }  // if (m_hidden != value).
      }
    }  // public bool Hidden.

    // Gets whether or not to pass command through if we encounter command
    // we cannot resolve.
    public bool Passthrough
    {
      get
      {
        return m_passthrough;
      }
      set
      {
        // Determine if status changed.
        if (m_passthrough != value)
        {
          // Set.
          m_passthrough = value;
          
          // Notify.
          OnStatusChanged();
        }  // if (m_passthrough != value).
      }
    }  // public bool Passthrough.

    // Dispatches the status changed event.
    private void OnStatusChanged()
    {
      // The event is raised only when a value really changes; setting the same value again raises
      // nothing.
      if (StatusChanged != null)
      {
        StatusChanged(this /*sender*/, new OracleVSGCmdEventArgs(this));
      }  // if (StatusChanged != null).
    }  // private void OnStatusChanged().
  }  // public class OracleVSGCmd : IDisposable.
}  // namespace Oracle.VsDevTools.
