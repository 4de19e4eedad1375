using System;
using Microsoft.VisualStudio.Data.Services;
using System.ComponentModel.Design;
using EnvDTE;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.Management.Omo;
using Oracle.VsDevTools;
using Microsoft.VisualStudio.Package.LanguageService;
using Microsoft.VisualStudio.Shell.Interop;
using System.Collections.Generic;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// A handler class which is instantiated to notify the server explorer after an table is created using the import wizard
    /// </summary>
    internal class OracleProviderImpTblRefreshEventCommandHandler : OracleProviderBaseEventCommandHandler
    {
        // Methods

        #region Private Constants / Variables

        /// <summary>
        /// The hash table which is used to maintain the OracleProviderImpTblRefreshEventCommandHandler object, which will be used to notify the server explorer after the
        /// Object is inserted/ created.
        /// As per the design, each import table wizard may contain different instances of OracleProviderImpTblRefreshEventCommandHandler class, so all such instance should be handled.
        /// hence using this globally accessible container.
        /// </summary>
        static Dictionary <object, List <OracleProviderImpTblRefreshEventCommandHandler>> s_vEventHandlerList = new Dictionary<object, List<OracleProviderImpTblRefreshEventCommandHandler>>();
        /// <summary>
        /// The explorer item id given at construction. It is used to find the node when the wizard
        /// created no table.
        /// </summary>
        private int m_itemId;
        private OracleProviderObjectTypes m_vOracleObjectType = OracleProviderObjectTypes.UnknownType;
        /// <summary>
        /// The type and its name are set by AttachEventHandler exactly as passed in.
        /// </summary>
        private string m_vOracleObjectTypeName = string.Empty;
        #endregion

        #region Construction / Destruction

        /// <summary>
        /// Overloaded constructor for "OracleProviderImpTblRefreshEventCommandHandler". 
        /// To initalize and create the object of the class "OracleProviderImpTblRefreshEventCommandHandler" with the parameters Server Explorer connection, parent node path, node path and item id of the server explorer node. 
        /// </summary>
        /// <param name="dec"> IVsDataExplorerConnection for the connection used to view the node data in server explorer</param>
        /// <param name="parentNodePath">Parent's node path as the required methods(delete, refresh, etc) are only available for the parent node</param> 
        /// <param name="nodePath">Node path of the node which will have to updated in server explorer</param>
        /// <param name="itemId">Item id of the node is made available by VS Server Explorer and should be used only with VS Server Explorer API.</param>
        public OracleProviderImpTblRefreshEventCommandHandler(IVsDataExplorerConnection dec, string parentNodePath, string nodePath, int itemId)
            : base(dec, parentNodePath, nodePath)
        {
            m_itemId = itemId;
        }

        #endregion

        #region Public Operators

        /// <summary>
        /// User defined == operator which is used to validate the equality of two instance according to the logic defined by the creator.
        /// Here only the Server Explorer connection of both instances is compared.
        /// </summary>
        /// <param name="o1">First Instance</param>
        /// <param name="o2">Instance which have to be compared again the second instance</param>
        /// <returns></returns>
        public static bool operator ==(OracleProviderImpTblRefreshEventCommandHandler o1, OracleProviderImpTblRefreshEventCommandHandler o2)
        {
            // Only the connection is compared, so a wizard accepts at most one handler per
            // connection. The node path plays no part in equality here.
            if (o1.m_vDataExplorerConnection != o2.m_vDataExplorerConnection)
                return false;
            return true;
        }

        /// <summary>
        /// Operator is the inverse to == operator.
        /// </summary>
        /// <param name="o1"></param>
        /// <param name="o2"></param>
        /// <returns></returns>
        public static bool operator !=(OracleProviderImpTblRefreshEventCommandHandler o1, OracleProviderImpTblRefreshEventCommandHandler o2)
        {
            return !(o1 == o2);
        }


        /// <summary>
        /// overridable Equals method, inherited from object class.
        /// This method is used to check the equality of the instances by typecasting the obj to OracleProviderImpTblRefreshEventCommandHandler type and comparing the instance to the inverse of == operator which is !=.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        /// <seealso cref="operator !="/>
        public override bool Equals(object obj)
        {
            OracleProviderImpTblRefreshEventCommandHandler o = obj as OracleProviderImpTblRefreshEventCommandHandler;
            // The cast to object keeps the null test from calling the overloaded == operator.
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

        // Methods

        /// <summary>
        /// Registers the wizard object to this class and remembers the type of the imported object.
        /// </summary>
        /// <param name="dd">Chil class i.e wizard object which has to be registered, Editor has to be passed.</param>
        /// <param name="objectType"> Type of object for which the editor is opened, Ex: Table.</param>
        /// <param name="objectTypeName"> Name of the type of object.</param>
        /// <returns></returns>
        public bool AttachEventHandler(OracleUILImpTblWizard dd, OracleProviderObjectTypes objectType, String objectTypeName)
        {
            List<OracleProviderImpTblRefreshEventCommandHandler> elist = null;
            // Type and name are stored before the duplicate check. A rejected attach therefore
            // still overwrites them on this instance.
            m_vOracleObjectType = objectType;
            m_vOracleObjectTypeName = objectTypeName;
            try
            {
                // The indexer throws KeyNotFoundException for a wizard not seen before. The
                // exception is swallowed and elist stays null.
                elist = s_vEventHandlerList[dd];
            }
            catch { }
            if(elist == null)
            {
                elist = new List<OracleProviderImpTblRefreshEventCommandHandler>();
                //Adding OracleProviderImpTblRefreshEventCommandHandler to the event listener column here in which will contain document object or editor as key and event listener as value
                s_vEventHandlerList[dd] = elist;
            }
            else
            {
                foreach(OracleProviderImpTblRefreshEventCommandHandler e in elist)
                {
                    // A duplicate returns false without hooking the wizard event.
                    if(this == e)
                    {
                        return false; 
                    }
                }
            }
            // The wizard's RefreshTableNode event is hooked once for each accepted handler.
            dd.RefreshTableNode += new EventHandler(RefreshTableNode);
            elist.Add (this);
            return true;
        }

        #region Private Methods

        internal void RefreshTableNode(object sender, EventArgs e)
        {
            // This is a direct cast outside the try blocks, so the event must carry
            // OracleUILImpTblEventArgs or an InvalidCastException escapes.
            OracleUILImpTblEventArgs et = (OracleUILImpTblEventArgs)e;
            IVsDataExplorerNode dataNode = null;
            // When no table was created, the node of the stored item id is only selected and
            // expanded.
            if (et.HasCreatedTable == false)
            {
                try
                {
                    dataNode = m_vDataExplorerConnection.FindNode (m_itemId);
                    if(dataNode == null)
                    {
                        return;
                    }
                    dataNode.Select();
                    dataNode.Expand ();
                }
                catch (Exception ee)
                {
                    OracleSVCDbg.WriteLine(ee);
                }
            }
            else
            {
                try
                {
                    // The created table is looked up under the parent by { owner, name }. If it is
                    // not found, nothing is inserted and the handler returns.
                    object[] tabKeys = { et.OwnerSchemaName, et.TableName  };
                    IVsDataExplorerNode parentNode = m_vDataExplorerConnection.FindNode(m_vParentNodePath);
                    if(parentNode == null)
                    {
                        return;
                    }
                    dataNode = OracleProviderDataExplorerConnectionUtilities.FindChildNode(m_vDataExplorerConnection, parentNode.ItemId, tabKeys);
                    if(dataNode == null)
                    {
                        return;
                    }
                    dataNode.Refresh ();
                    dataNode.Select ();
                    dataNode.Expand ();
                }
                catch (Exception ee)
                {
                    OracleSVCDbg.WriteLine(ee);
                }
            }
        }
        #endregion
    }
}
