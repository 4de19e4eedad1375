using System;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows.Forms;
using EnvDTE;
using Oracle.VsDevTools;
using Oracle.VsDevTools.DDEX_Interface;
using System.Collections.Generic;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// An abstract class that is used to maintain the data required to query about, if required to show insert, compile or save notofications 
    /// and also the required methods required to handle the node operations ex: Refresh, Delete, etc of Server explorer when an respective object in Oracle server is inserted/created using the contextual window, modified/altered/dropped using the Object Editor
    /// or compiled the object using the Server Explorer's context menu.
    /// For each type of information, ex: node data/Control's data, DTE objects, Edited/Compiled Data i.e DataEditor object/Document Data object, etc different handlers will be created as the event which updates the server explorer will be attached to the respective Documents and will be only valid until the respective document object is valid.
    /// This has been done to get the best performance when hadling the scenario where we have to open multiple object editors each of a different object, to perform the package initialization and to handle the above stated events etc,
    /// </summary>
    internal abstract class OracleProviderActionEventCommandHandler : OracleProviderBaseEventCommandHandler, IOracleProviderDocumentDataEventConnector
    {
        #region Protected Properties

        /// <summary>
        /// All the classes(Save, Compile etc) which uses the OracleProviderActionEventCommandHandler as base will use a different container as each type of information has to be mantained additional was of storing it.
        /// </summary>
        protected abstract Dictionary<object, List<OracleProviderActionEventCommandHandler>> ActionEventCommandHandlerList
        {
            // Each derived class returns its own static dictionary, keyed by the document data
            // object. Save and compile handlers for the same editor are therefore tracked apart.
            get;
        }

        #endregion
        // Methods

        #region Public Operators

        /// <summary>
        /// User defined == operator which is used to validate the equality of two instance according to the logic defined by the creator.
        /// Here we are using all of the data which we can have, Ex: Node path(will be always available for each and every instance), Server Explorer connection(which will be available on contex menu of server explorer connection) and
        /// the required parameters as the data available is diiferent for each type.
        /// </summary>
        /// <param name="o1">First Instance</param>
        /// <param name="o2">Instance which have to be compared again the second instance</param>
        /// <returns></returns>
        public static bool operator == (OracleProviderActionEventCommandHandler o1, OracleProviderActionEventCommandHandler o2)
        {
            // Both operands are interface references, so this is a reference comparison. Handlers
            // for the same node under different explorer connections are unequal.
            if (o1.m_vDataExplorerConnection != o2.m_vDataExplorerConnection)
                return false;            
            // A handler without a node path never equals another handler, not even itself. Such a
            // handler is therefore never treated as a duplicate in AttachEventHandler.
            if (o1.m_vNodePath == null || o2.m_vNodePath == null)
                return false;
            // String equality is ordinal and case-sensitive.
            if (o1.m_vNodePath != o2.m_vNodePath)
                return false;           
            return true;
        }

        /// <summary>
        /// Operator is the inverse to == operator.
        /// </summary>
        /// <param name="o1"></param>
        /// <param name="o2"></param>
        /// <returns></returns>
        public static bool operator != (OracleProviderActionEventCommandHandler o1, OracleProviderActionEventCommandHandler o2)
        {
            return !(o1 == o2);
        }


        /// <summary>
        /// overridable Equals method, inherited from object class.
        /// This method is used to check the equality of the instances by typecasting the obj to OracleProviderActionEventCommandHandler type and comparing the instance to the inverse of == operator .i.e !=.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        /// <seealso cref="operator !="/>
        public override bool Equals(object obj)
        {
            OracleProviderActionEventCommandHandler o = obj as OracleProviderActionEventCommandHandler;
            // The cast to object keeps the null test from calling the overloaded == operator,
            // which reads fields of both operands.
            if ((object)o == null)
                return false;
            if (this != o)
                return false;
            return true;
        }

        /// <summary>
        /// GetHashCode overrided to provide the HashCode which in returned used in the validation of the instances of the class. Specially 
        /// used by collection during Add, Remove all etc.
        /// This method calculates the hashcode on basis of Node Path and Server explorer connection.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // This XORs the same two parts that == compares, so equal handlers get equal codes. A
            // null part adds 0, so with no path and no connection the code is 0.
            int code = 0;
            if (m_vNodePath != null)
            {
                code = code ^ m_vNodePath.GetHashCode();
            }
            if (m_vDataExplorerConnection != null)
            {
                code = code ^ m_vDataExplorerConnection.GetHashCode();
            }
            return code;
        }

        #endregion

        #region Protected Variables

        protected OracleProviderObjectTypes m_vOracleObjectType = OracleProviderObjectTypes.UnknownType;
        protected string m_vOracleObjectTypeName = string.Empty;
        #endregion

        #region Construction / Destruction

        /// <summary>
        /// Overloaded constructor for "OracleProviderActionEventCommandHandler". 
        /// To initalize and create the object of the class with the parameters Server Explorer connection, parent node path and the path of node. 
        /// Line all other Handlers it intializes the server explorer connection by invoking the base class constructor. 
        /// </summary>
        /// <param name="dec"> IVsDataExplorerConnection for the connection used to view the node data in server explorer</param>
        /// <param name="parentNodePath">Parent's node path as the required methods(delete, refresh, etc) are only available for the parent node</param> 
        /// <param name="nodePath">Node path of the node which will have to updated in server explorer</param>
        public OracleProviderActionEventCommandHandler(IVsDataExplorerConnection dec, string parentNodePath, string nodePath)
            : base (dec, parentNodePath, nodePath)
        {}

        #endregion

        /// <summary>
        /// Registers the editor object to this class and remembers the type of the edited object.
        /// </summary>
        /// <param name="dd">Document data of the editor which has to be registered.</param>
        /// <param name="objectType"> Type of object for which the editor is opened, Ex: Procedure, function, etc.</param>
        /// <returns></returns>
        public virtual bool AttachEventHandler(OracleUILDocDataBase dd, int objectType)
        {
            List<OracleProviderActionEventCommandHandler> elist = null;
            try
            {
                // Any exception from the lookup is swallowed. elist then stays null, and a new
                // list replaces the entry for this document.
                if (ActionEventCommandHandlerList.ContainsKey (dd))
                {
                    elist = ActionEventCommandHandlerList[dd];
                }
            }
            catch (Exception)
            {}
            if(elist == null)
            {
                elist = new List<OracleProviderActionEventCommandHandler>();
                //Adding OracleProviderActionEventCommandHandler to the event listener column here in which will contain document object or editor as key and event listener as value
                ActionEventCommandHandlerList[dd] = elist;
            }
            else
            {
                // A handler equal to one already listed for this document (same connection and
                // node path) is rejected. Its object type is left as it was.
                foreach(OracleProviderActionEventCommandHandler e in elist)
                {
                    if(this == e)
                    {
                        return false; 
                    }
                }
            }
            // The cast does not check the range, so objectType must be a value of
            // OracleProviderObjectTypes. The type name derived from it becomes the node type when
            // a node is inserted.
            m_vOracleObjectType = (OracleProviderObjectTypes)objectType;
            m_vOracleObjectTypeName = OracleProviderObjectTypeNames.GetProviderObjectTypeName(m_vOracleObjectType);

            // The document event is hooked before the handler is listed. Each accepted attach also
            // adds one DocRemoved subscription, which ObjectDocumentRemoved takes away again.
            RegisterToEvent (dd);
            elist.Add (this);
            OracleUILGlobal.DocRemoved += new OracleUILDocDataEventHandler (ObjectDocumentRemoved);
            return true;
        }

        /// <summary>
        /// Hooks the document event that the derived class reacts to. It is called once for each
        /// accepted attach.
        /// </summary>
        protected abstract void RegisterToEvent(OracleUILDocDataBase docBase);

        #region Private Methods
        /// <summary>
        /// Rgestered for the DocRemoved event of OracleUILGlobal class this will invoked when the docdata object get deleted with all its registered event handlers.
        /// This methods validates and removes the handler object from the container which was responsible to maintain and 
        /// handle the instances and events of the handler and to update the server explorer
        /// </summary>
        /// <param name="sender">Object sending the notification</param>
        /// <param name="e">Event parameters</param>
        protected virtual void ObjectDocumentRemoved(object sender, EventArgs e)
        {
            //
            // Here the sender will be OracleUILGlobal.DocRemoved event as OracleUILGlobal.DocRemoved event
            // get xecuted whenever the docData associated with the Editor get removed or deleted from the hastable in OracleUILGlobal class.
            // So to remove the unused reference to the objects which have stoped the managed VS.Net packages timed out, this event will be
            // trigreed and the OracleUILDocDataEventArgs object contains the DocData of the editor which has been closed.
            //
            try
            {
                // Every registered handler receives every DocRemoved event, including events for
                // other documents. A null or differently typed argument ends in the catch and
                // leaves the registration as it is.
                OracleUILDocDataEventArgs de = e as OracleUILDocDataEventArgs;
                if (ActionEventCommandHandlerList.ContainsKey (de.DocData))
                {
                    List<OracleProviderActionEventCommandHandler> elist = ActionEventCommandHandlerList[de.DocData];
                    // Only a handler found in this document's list unsubscribes. List.Remove uses
                    // the overridden Equals, so it removes the first entry with the same
                    // connection and node path.
                    if (elist.Remove(this))
                    {
                        // A newly built delegate can unsubscribe because delegate equality
                        // compares target and method.
                        OracleUILGlobal.DocRemoved -= new OracleUILDocDataEventHandler(ObjectDocumentRemoved);
                        // An empty list is dropped, so the dictionary no longer holds the document
                        // data as a key.
                        if (elist.Count == 0)
                        {
                            ActionEventCommandHandlerList.Remove(de.DocData);
                        }
                    }
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        #endregion
    }
}
