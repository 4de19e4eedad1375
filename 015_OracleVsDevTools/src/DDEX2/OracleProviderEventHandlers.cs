/*
 * Keeps track of which command handlers are hooked to which open document, so that each handler
 * registers for a document's events at most once and is unhooked when that document is removed.
 * The base class holds the connection and the parent and node paths. The abstract subclass defines
 * equality by connection and node path, and it keeps a list of handlers for each document in a
 * dictionary that its subclasses supply. AttachEventHandler registers the handler and subscribes
 * it to the global DocRemoved event, and ObjectDocumentRemoved later undoes that for the removed
 * document.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using EnvDTE;

using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Shell.Interop;

using Oracle.VsDevTools;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// The base class of event handler for node commands
  /// </summary>
  internal class OracleProviderBaseEventCommandHandler
  {
    protected string m_vParentNodePath;

    protected string m_vNodePath;

    protected IVsDataExplorerConnection m_vDataExplorerConnection;

    public OracleProviderBaseEventCommandHandler(IVsDataExplorerConnection dec, string parentNodePath, string nodePath)
    {
      this.m_vDataExplorerConnection = dec;
      this.m_vNodePath = nodePath;
      this.m_vParentNodePath = parentNodePath;
    }
  }

  /// <summary>
  /// This is the base class for Alter Table / Alter View / Alter Synonym will always assume
  /// property page is potentially displayed and data changed event will be hooked up.
  /// Derived class may override this behavior.
  /// </summary>
  internal abstract class OracleProviderActionEventCommandHandler : OracleProviderBaseEventCommandHandler, IOracleProviderDocumentDataEventConnector
  {
    /// <summary>
    /// Equal only when both share the same connection reference and the same non-null node path, so
    /// a handler with a null path never equals anything, itself included. Both operands are
    /// dereferenced, so a null operand throws.
    /// </summary>
    public static bool operator ==(OracleProviderActionEventCommandHandler o1, OracleProviderActionEventCommandHandler o2)
    {
      if (o1.m_vDataExplorerConnection != o2.m_vDataExplorerConnection)
      {
        return false;
      }
      else if (o1.m_vNodePath == null || o2.m_vNodePath == null ||
               o1.m_vNodePath != o2.m_vNodePath)
      {
        return false;
      }

      return true;
    }

    public static bool operator !=(OracleProviderActionEventCommandHandler o1, OracleProviderActionEventCommandHandler o2)
    {
      return !(o1 == o2);
    }

    public override bool Equals(object obj)
    {
      OracleProviderActionEventCommandHandler eventHandler = obj as OracleProviderActionEventCommandHandler;
      // The cast to object skips the overloaded ==, which would dereference null.
      if ((object)eventHandler == null)
      {
        return false;
      }

      return (this == eventHandler);
    }

    /// <summary>
    /// XOR of the same two fields that == compares, so handlers that are equal always get the same
    /// hash.
    /// </summary>
    public override int GetHashCode()
    {
      int hashCode = 0;

      if (m_vNodePath != null)
      {
        hashCode ^= m_vNodePath.GetHashCode();
      }

      if (m_vDataExplorerConnection != null)
      {
        hashCode ^= m_vDataExplorerConnection.GetHashCode();
      }

      return hashCode;
    }

    protected string m_vOracleObjectTypeName = string.Empty;
    protected OracleProviderObjectTypes m_vOracleObjectType = OracleProviderObjectTypes.UnknownType;
    
    public OracleProviderActionEventCommandHandler(IVsDataExplorerConnection dec, string parentNodePath, string nodePath)
       :base(dec, parentNodePath, nodePath)
    {
    }

    /// <summary>
    /// Registry keyed by document object; each subclass supplies its own dictionary, so different
    /// handler kinds keep separate lists.
    /// </summary>
    protected abstract Dictionary<object, List<OracleProviderActionEventCommandHandler>> ActionEventCommandHandlerList
    { get; }

    public virtual bool AttachEventHandler(OracleUILDocDataBase dd, int objectType)
    {
      List<OracleProviderActionEventCommandHandler> eventHandlers = null;

      try
      {
        // A failed lookup is swallowed and leaves eventHandlers null, so a new list is created
        // below.
        if (ActionEventCommandHandlerList.ContainsKey(dd))
        {
          eventHandlers = ActionEventCommandHandlerList[dd];
        }
      }
      catch (Exception)
      {       
      }

      if (eventHandlers == null)
      {
        eventHandlers = new List<OracleProviderActionEventCommandHandler>();
        ActionEventCommandHandlerList[dd] = eventHandlers;                  
      }
      else
      {
        // The overloaded == makes a different handler object for the same connection and node
        // count as already hooked, so nothing is registered twice.
        foreach (OracleProviderActionEventCommandHandler eventHanlder in eventHandlers)
        {
          if (this == eventHanlder)
          {
            return false; //Already hooked
          }
        }
      }

      // Type and name are set before RegisterToEvent so that subclass code can use them.
      m_vOracleObjectType = (OracleProviderObjectTypes)objectType;
      m_vOracleObjectTypeName = OracleProviderObjectTypeNames.GetProviderObjectTypeName(m_vOracleObjectType); 
      RegisterToEvent(dd);
      eventHandlers.Add(this);
      OracleUILGlobal.DocRemoved += new OracleUILDocDataEventHandler(this.ObjectDocumentRemoved);
      return true;
    }

    protected abstract void RegisterToEvent(OracleUILDocDataBase docBase);

    protected virtual void ObjectDocumentRemoved(object sender, System.EventArgs e)
    {
      try
      {
        OracleUILDocDataEventArgs ddArgs = e as OracleUILDocDataEventArgs;
        // Called for every removed document; a null or unexpected argument throws inside the try
        // and is ignored.
        if (this.ActionEventCommandHandlerList.ContainsKey(ddArgs.DocData))
        {
          List<OracleProviderActionEventCommandHandler> eventHandlers = this.ActionEventCommandHandlerList[ddArgs.DocData];
          // Remove matches through Equals, so the match is by connection and node path; the
          // DocRemoved subscription is dropped only after a real removal.
          if (eventHandlers.Remove(this))
          {
            OracleUILGlobal.DocRemoved -= new OracleUILDocDataEventHandler(this.ObjectDocumentRemoved);
            // Dropping empty lists keeps removed documents out of the dictionary.
            if (eventHandlers.Count == 0)
            {
              this.ActionEventCommandHandlerList.Remove(ddArgs.DocData);
            }
          }
        }
      }
      catch (Exception)
      { 
      }
    }

  }
}
