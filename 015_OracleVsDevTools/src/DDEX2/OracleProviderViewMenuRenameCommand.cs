using System;
using System.ComponentModel.Design;

using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Instead of overriding the OracleProviderViewMenuCommand below, we can do this
  /// where when we pass in a new name as the arg, we'll know how to invoke the command with arg
  /// even though we don't have implicit knowledge for Invoke(argv) function type for when one of 
  /// our OracleProviderCommandHandler type delegates get called.
  /// </summary>
  internal class OracleProviderViewMenuRenameCommand : OracleProviderViewMenuCommand
  {
    /// <summary>
    /// Keep the NewName that was passed in the arg so the command handler can get this new name
    /// and use it
    /// </summary>
    private string m_sNewName = String.Empty;

    /// <summary>
    /// NewName return to caller
    /// </summary>
    public string NewName 
    { 
      get 
      { 
        return m_sNewName; 
      } 
    }
    
    public OracleProviderViewMenuRenameCommand(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command) : base(itemId, viewHierarchy, command)
    {}
    
    public OracleProviderViewMenuRenameCommand(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command, OracleProviderCommandHandler handler) : base(itemId, viewHierarchy, command, handler)
    {}
    
    public OracleProviderViewMenuRenameCommand(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command, OracleProviderCommandHandler statusHandler, OracleProviderCommandHandler handler) : base(itemId, viewHierarchy, command, statusHandler, handler)
    {}
    
    /// <summary>
    /// Call this function to set args to actually invoke the command
    /// </summary>
    /// <param name="arg">The argument need to pass, in this case it is the keyword NewName 
    ///  which is the new node name the user changed to</param>
    public override void Invoke(object arg)
    {
      // An argument that is not a string leaves NewName null, not empty. NewName is set before the
      // handler runs so the handler can read it.
      m_sNewName = arg as string; //for renaming to use this new name, cases where invoke caller can't set up args explicitly
      // The base Invoke is skipped entirely, so any status handler or base event is bypassed on
      // this path.
      if (ExecuteCommandHandler != null)
      {
        ExecuteCommandHandler.Invoke(this);
      }
    }
  }
}
