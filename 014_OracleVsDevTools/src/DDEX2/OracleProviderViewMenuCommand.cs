/*
 * Menu commands for the data view that carry the hierarchy and item they act on and forward
 * execution and status queries to OracleProviderCommandHandler delegates. The constructors
 * register static dispatchers with the base command. When the framework raises them with the
 * command as sender, they cast it back and call the stored delegate with the command itself, so a
 * handler reads ViewHierarchy and other state from its argument. The rename variant captures the
 * new name passed to Invoke before calling the execute handler.
 */
using System;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
    #region OracleProviderViewMenuCommand
    internal class OracleProviderViewMenuCommand : DataViewMenuCommand
    {
        private IVsDataViewHierarchy m_vViewHierarchy;
        /// <summary>
        /// Called with this command on execute; null when built without a handler, in which case
        /// ExecuteCommand does nothing.
        /// </summary>
        private OracleProviderCommandHandler m_vExecuteCommandHandler;
        /// <summary>
        /// Called with this command when the base asks for status; only the five-argument
        /// constructor sets it.
        /// </summary>
        private OracleProviderCommandHandler m_vStatusCommandHandler;

        public IVsDataViewHierarchy ViewHierarchy 
        {
            get
            {
                return m_vViewHierarchy;
            }            
        }
        
        public OracleProviderCommandHandler ExecuteCommandHandler
        {
            get
            {
                return m_vExecuteCommandHandler;
            }            
        }

        public OracleProviderCommandHandler StatusCommandHandler
        {
            get
            {
                return m_vStatusCommandHandler;
            }
        }

        /// <summary>
        /// Registers no dispatchers with the base, so ExecuteCommandHandler and
        /// StatusCommandHandler stay null.
        /// </summary>
        public OracleProviderViewMenuCommand(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
            : base(itemId, command)
        {            
            m_vViewHierarchy = viewHierarchy;
        }

        /// <summary>
        /// The dispatchers are static because a constructor initializer cannot refer to instance
        /// methods; the right delegate is found through the sender at run time.
        /// </summary>
        public OracleProviderViewMenuCommand(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command, OracleProviderCommandHandler handler)
            : base(itemId, command, new EventHandler(ExecuteCommand))
        {
            m_vViewHierarchy = viewHierarchy;
            m_vExecuteCommandHandler = handler;
        }

        public OracleProviderViewMenuCommand(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command, OracleProviderCommandHandler statusHandler, OracleProviderCommandHandler handler)
            : base(itemId, command, new EventHandler(UpdateCommandStatus), new EventHandler(ExecuteCommand))
        {
            m_vViewHierarchy = viewHierarchy;
            m_vExecuteCommandHandler = handler;
            m_vStatusCommandHandler = statusHandler;
        }

        /// <summary>
        /// A sender that is not this command type, or a command without an execute delegate, is
        /// ignored without error.
        /// </summary>
        private static void ExecuteCommand(object sender, EventArgs e)
        {
            OracleProviderViewMenuCommand item = sender as OracleProviderViewMenuCommand;
            if (item != null && item.m_vExecuteCommandHandler != null)
            {
                item.m_vExecuteCommandHandler(item);
            }            
        }

        /// <summary>
        /// Same lookup as ExecuteCommand, but for the status delegate; a missing one leaves the
        /// base status unchanged.
        /// </summary>
        private static void UpdateCommandStatus(object sender, EventArgs e)
        {
            OracleProviderViewMenuCommand item = sender as OracleProviderViewMenuCommand;
            if (item != null && item.m_vStatusCommandHandler != null)
            {
                item.m_vStatusCommandHandler(item);
            }            
        }        
    }
    #endregion

    #region OracleProviderViewMenuRenameCommand
    internal class OracleProviderViewMenuRenameCommand : OracleProviderViewMenuCommand
    {
        private string m_sNewName = String.Empty;

        public OracleProviderViewMenuRenameCommand(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
            : base(itemId, viewHierarchy, command)
        {
        }

        public OracleProviderViewMenuRenameCommand(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command, OracleProviderCommandHandler handler)
            : base(itemId, viewHierarchy, command, handler)
        {
        }

        public OracleProviderViewMenuRenameCommand(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command, OracleProviderCommandHandler statusHandler, OracleProviderCommandHandler handler)
            : base(itemId, viewHierarchy, command, statusHandler, handler)
        {
        }

        public string NewName
        {
            get 
            { 
                return m_sNewName;            
            }            
        }
        /// <summary>
        /// Overrides the base Invoke without calling it, so the execute delegate runs directly
        /// rather than through ExecuteCommand.
        /// </summary>
        public override void Invoke(object arg)
        {
            // A non-string argument makes NewName null rather than empty; the empty default only
            // holds until the first Invoke.
            m_sNewName = arg as string;
            if (ExecuteCommandHandler != null)
            {
                ExecuteCommandHandler.Invoke(this);
            }            
        }
    }
    #endregion
}
