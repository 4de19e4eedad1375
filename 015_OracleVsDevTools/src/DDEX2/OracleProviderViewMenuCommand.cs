using System;

using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Framework;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Extend DataViewMenuCommand to send self to our own OracleProviderCommandHandler and Status handler
  /// so we can have a common command handler to work with
  /// </summary>
  internal class OracleProviderViewMenuCommand : DataViewMenuCommand
  {
    #region members
    /// <summary>
    /// The IDataViewHierarchy node where the command id resides
    /// </summary>
    private IVsDataViewHierarchy m_vViewHierarchy;

    /// <summary>
    /// Function to run when need to handle execute command event
    /// </summary>
    private OracleProviderCommandHandler m_vExecuteCommandHandler;

    /// <summary>
    /// function to run when need to handle status command event
    /// </summary>
    private OracleProviderCommandHandler m_vStatusCommandHandler;
    #endregion

    #region internal properties

    /// <summary>
    /// ViewHierarchy that comes from the hierarchy GUI
    /// </summary>
    public IVsDataViewHierarchy ViewHierarchy 
    { 
      get 
      { 
        return m_vViewHierarchy; 
      } 
    }

    /// <summary>
    /// Command handler for the execute command event
    /// </summary>
    public OracleProviderCommandHandler ExecuteCommandHandler
    {
      get
      {
        return m_vExecuteCommandHandler;
      }
    }

    /// <summary>
    /// Command handler for theh Status Query command event
    /// </summary>
    public OracleProviderCommandHandler StatusCommandHandler
    {
      get
      {
        return m_vStatusCommandHandler;
      }
    }
    #endregion

    #region constructors

    /// <summary>
    /// With no handlers given, the base command gets no execute callback, so invoking it runs
    /// nothing from this class.
    /// </summary>
    public OracleProviderViewMenuCommand( int itemId, IVsDataViewHierarchy viewHierarchy, System.ComponentModel.Design.CommandID command) : base(itemId, command)
    {
        m_vViewHierarchy = viewHierarchy;
    }

    /// <summary>
    /// The static ExecuteCommand is handed to the base class, and it finds this instance again
    /// through sender. That is why the handler has to be stored on the instance.
    /// </summary>
    public OracleProviderViewMenuCommand( int itemId, IVsDataViewHierarchy viewHierarchy, System.ComponentModel.Design.CommandID command, OracleProviderCommandHandler handler) : base(itemId, command, new EventHandler(ExecuteCommand))
    {
        m_vViewHierarchy = viewHierarchy;
        m_vExecuteCommandHandler = handler;
    }

    /// <summary>
    /// The status callback comes before the execute callback, both here and in the base call.
    /// </summary>
    public OracleProviderViewMenuCommand( int itemId, IVsDataViewHierarchy viewHierarchy, System.ComponentModel.Design.CommandID command, OracleProviderCommandHandler statusHandler, OracleProviderCommandHandler handler) : base(itemId, command, new EventHandler(UpdateCommandStatus), new EventHandler(ExecuteCommand))
    {
        m_vViewHierarchy = viewHierarchy;
        m_vExecuteCommandHandler = handler;
        m_vStatusCommandHandler = statusHandler;
    }

    /// <summary>
    /// This quietly does nothing if sender is another type or no handler was set.
    /// </summary>
    private static void ExecuteCommand(object sender, EventArgs e)
    {
      OracleProviderViewMenuCommand command = sender as OracleProviderViewMenuCommand;
      if (command != null && command.m_vExecuteCommandHandler != null)
      {
        command.m_vExecuteCommandHandler.Invoke(command);
      }
    }

    /// <summary>
    /// The status handler receives the command itself, so it can set properties such as Enabled or
    /// Visible directly.
    /// </summary>
    private static void UpdateCommandStatus(object sender, EventArgs e)
    {
      OracleProviderViewMenuCommand command = sender as OracleProviderViewMenuCommand;
      if (command != null && command.m_vStatusCommandHandler != null)
      {
        command.m_vStatusCommandHandler.Invoke(command);
      }
    }
    #endregion

 }
}
