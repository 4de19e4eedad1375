/*
 * Links an explorer node to an open document's events, keeping a registry of handlers per document
 * for each concrete handler type. AttachEventHandler looks up or creates the document's list and
 * refuses a handler equal to one already listed. It then records the object type and its name,
 * lets the subclass hook the document event through RegisterToEvent, and subscribes to the global
 * document-removed event. When a document is removed, ObjectDocumentRemoved takes this handler out
 * of that document's list, unsubscribes, and drops the list once it is empty. The duplicate check
 * relies on equality by hierarchy and node path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows.Forms ;
using Microsoft.VisualStudio.Shell;
using Oracle.VsDevTools.DDEX_Interface;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop ;
using Microsoft.Win32;

using Oracle.Management.Omo;
using OracleEXTVs = Oracle.VsDevTools.DDEX_Interface.OracleExplorerTreeViewStatics;
using OracleICS = Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceConsts;
using OracleSVSI = Microsoft.VisualStudio.Shell.Interop;


namespace Oracle.VsDevTools.DDEX
{
    internal abstract class OracleActionEventCommandHandler : OracleEventCommandHandler, IOracleProviderDocumentDataEventConnector
    {
        #region Member Variables

        /// <summary>
        /// Set by AttachEventHandler from its int argument; subclasses switch on it when the
        /// document event fires.
        /// </summary>
        protected OracleProviderTypes m_vOracleObjectType = OracleProviderTypes.UnknownType;
        /// <summary>
        /// Display name looked up for m_vOracleObjectType at attach time, used by subclasses when
        /// they build node ids.
        /// </summary>
        protected string m_vOracleObjectTypeName = String.Empty;

        #endregion
        
        #region Constructor

        public OracleActionEventCommandHandler(DataViewHierarchyAccessor ha, string parentNodePath, string nodePath)
            : base(ha, parentNodePath, nodePath)
        {
        }

        #endregion

        #region Abstract Properties

        /// <summary>
        /// Each subclass returns its own static dictionary, keyed by document data object.
        /// Registrations are shared by all instances of one subclass but kept apart from other
        /// subclasses.
        /// </summary>
        protected abstract Dictionary<object, List<OracleActionEventCommandHandler>> ActionEventCommandHandlerList
        {
            get;
        }
        
        #endregion

        #region Abstract Methods

        /// <summary>
        /// Called once for each successful attach, before the handler is added to the document's
        /// list; the subclass subscribes to whichever document event it handles.
        /// </summary>
        protected abstract void RegisterToEvent(OracleUILDocDataBase docBase);

        #endregion

        #region == Operator

        /// <summary>
        /// Two handlers match only when their accessors expose the same hierarchy and both node
        /// paths are non-null and equal, so a handler whose node path is null equals no handler,
        /// not even itself.
        /// </summary>
        public static bool operator ==(OracleActionEventCommandHandler o1, OracleActionEventCommandHandler o2)
        {
            if (o1.m_vHA.Hierarchy != o2.m_vHA.Hierarchy)
            {
                return false;
            }

            if (o1.m_vNodePath == null || o2.m_vNodePath == null || o1.m_vNodePath != o2.m_vNodePath)
            {
                return false;
            }

            return true;
        }

        #endregion

        #region != Operator

        public static bool operator !=(OracleActionEventCommandHandler o1, OracleActionEventCommandHandler o2)
        {
            return !(o1 == o2);
        }

        #endregion

        #region Overriden Equals

        public override bool Equals(object obj)
        {
            OracleActionEventCommandHandler objOCH = obj as OracleActionEventCommandHandler;
            // Casting to object makes this a plain reference null test instead of a call into the
            // overloaded ==, which reads fields of both operands.
            if ((object)objOCH == null) return false;

            return (this == objOCH);
        }

        #endregion

        #region Overriden GetHashCode

        public override int GetHashCode()
        {
            // XOR of the node path and accessor hashes; a null part adds nothing, so a handler
            // with neither hashes to 0.
            int nHashCode = 0;
            
            if (m_vNodePath != null)    
            {
                nHashCode ^= m_vNodePath.GetHashCode();
            }

            if (m_vHA != null)
            {
                nHashCode ^= m_vHA.GetHashCode();
            }

            return nHashCode;
        }

        #endregion

        #region Base Class Overrides

        public virtual bool AttachEventHandler(OracleUILDocDataBase dd, int objectType)
        {
            List<OracleActionEventCommandHandler> actionEventCommandHandlerList = null;

            // A lookup failure is swallowed and treated like an absent key, so a fresh list is
            // created below.
            try
            {
                if (ActionEventCommandHandlerList.ContainsKey(dd))
                {
                    actionEventCommandHandlerList = ActionEventCommandHandlerList[dd];
                }
            }
            catch (Exception)
            {
            }

            if (actionEventCommandHandlerList == null)
            {
                actionEventCommandHandlerList = new List<OracleActionEventCommandHandler>();
                ActionEventCommandHandlerList[dd] = actionEventCommandHandlerList;
            }
            else
            {
                // Returns false without changing any state when an equal handler is already
                // attached to this document.
                foreach (OracleActionEventCommandHandler actionEventCommandHandler in actionEventCommandHandlerList)
                {
                    if (this == actionEventCommandHandler )
                    {
                        return false;
                    }
                }
            }

            // The type and its name are recorded only for a handler that will actually be added.
            m_vOracleObjectType = (OracleProviderTypes)objectType;
            m_vOracleObjectTypeName = OracleProviderTypeNames.GetProviderObjectTypeName(m_vOracleObjectType);

            RegisterToEvent(dd);
            actionEventCommandHandlerList.Add(this);
            // Every successful attach adds one subscription; ObjectDocumentRemoved removes one
            // matching delegate when it takes this handler out of a list.
            OracleUILGlobal.DocRemoved += new OracleUILDocDataEventHandler(ObjectDocumentRemoved);

            return true;
        }

        #endregion

        #region Virtual Methods

        protected virtual void ObjectDocumentRemoved(object sender, EventArgs e)
        {
            try
            {
               // The global event fires for every removed document; only a document that is a key
               // here and whose list holds this handler is acted on. Any exception, including one
               // from a null DocData, is swallowed.
               OracleUILDocDataEventArgs orclUILArgs = e as OracleUILDocDataEventArgs;
               if (ActionEventCommandHandlerList.ContainsKey(orclUILArgs.DocData))
               {
                   List<OracleActionEventCommandHandler> actionEventCommandHandlerList = ActionEventCommandHandlerList[orclUILArgs.DocData];

                   if (actionEventCommandHandlerList.Remove(this))
                   {
                       OracleUILGlobal.DocRemoved -= new OracleUILDocDataEventHandler(ObjectDocumentRemoved);

                       // Removing the empty list stops the dictionary from holding the closed
                       // document as a key.
                       if (actionEventCommandHandlerList.Count == 0)
                       {
                           ActionEventCommandHandlerList.Remove(orclUILArgs.DocData);
                       }
                   }
               }           
            }
            catch (Exception)
            {
            }
       }
     
        #endregion
    }
}
