using System;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System.Data;
using Microsoft.Data.ConnectionUI;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using OracleInternal.Common;

namespace Oracle.VsDevTools.DDEX2
{
	//================================================================================
	//	OracleProviderCompileObjectEventCommandHandler
	//================================================================================
	// This class when instantiates sets up a event hook up with the Compile Object event
	// in OracleUILDocDataBase (base class for all OUI objects) and then upon the Compile Object event
	// fired, the node in DEC finds its correct parent by using the pre-saved 
	// parent node path, creates the appropriate child node, and set the newly created 
	// node to be the current selection in DEC. This is to ensure that the user will 
	// able to see the newly added node that just gets created right away.
	//
	
	internal class OracleProviderCompileObjectEventCommandHandler : OracleProviderActionEventCommandHandler 
	{
	    private static Dictionary<object, 
        	List<OracleProviderActionEventCommandHandler>> s_vEventHandlerList 
                        = new Dictionary<object, List<OracleProviderActionEventCommandHandler>>(); 

        protected override Dictionary<object, 
        	List<OracleProviderActionEventCommandHandler>> ActionEventCommandHandlerList
        {
            get { return s_vEventHandlerList; }
        }
		
		public OracleProviderCompileObjectEventCommandHandler(
                IVsDataExplorerConnection dec, 
                string parentNodePath,
                string nodePath) : base(dec, parentNodePath, nodePath)
		{
		}

		/// <summary>
		/// Only method documents raise Compiled, so other document types register nothing here.
		/// </summary>
		protected override void RegisterToEvent(OracleUILDocDataBase docBase)
		{
            OracleUILMethodDoc methodDoc = docBase as OracleUILMethodDoc;
            if (methodDoc != null)
                methodDoc.Compiled += new System.EventHandler(this.ObjectCompiled);	
		}

		//============================================================================
		//	ObjectCompiled
		//============================================================================
        private void ObjectCompiled(object sender, EventArgs  e)
        {
            IVsDataExplorerNode parentNode = null;
            IVsDataExplorerNode theExistingNode = null;
            IVsDataExplorerNode childNode = null;

            try
            {
                parentNode = m_vDataExplorerConnection.FindNode(m_vParentNodePath);
                if (parentNode == null)
                    return;

                // m_vNodePath is the node for the object as it was last opened or compiled. It is
                // compared below to tell a recompile in place from a rename.
                theExistingNode = m_vDataExplorerConnection.FindNode(m_vNodePath);

                object[] path;
                OracleUILMethodDoc methodDoc = null;

                switch (m_vOracleObjectType)
                {
                    case OracleProviderObjectTypes.TableTriggerType:
                    case OracleProviderObjectTypes.ViewTriggerType:
                    case OracleProviderObjectTypes.ProcedureType:
                    case OracleProviderObjectTypes.FunctionType:
                    case OracleProviderObjectTypes.PackageType:
                    case OracleProviderObjectTypes.PackageBodyType:
                    case OracleProviderObjectTypes.PackageMethodType:
                    case OracleProviderObjectTypes.UserDefinedTypeType:
                    case OracleProviderObjectTypes.UserDefinedTypeBodyType:
                        
                        bool insert = false;
                        methodDoc = sender as OracleUILMethodDoc;
                        
                        if (m_vOracleObjectType == OracleProviderObjectTypes.TableTriggerType
                            || m_vOracleObjectType == OracleProviderObjectTypes.ViewTriggerType)
                        {
                            // Trigger nodes are keyed by schema, owning table or view, and name,
                            // which matches the three-part path the save handler builds.
                            path = new object[] { methodDoc.ObjectSchemaName, methodDoc.ObjectParentName, methodDoc.ObjectName };
                        }
                        else
                        {
                            path = new object[] { methodDoc.ObjectSchemaName, methodDoc.ObjectName };
                        }

                        childNode = OracleProviderDataExplorerConnectionUtilities.FindChildNode(m_vDataExplorerConnection, parentNode.ItemId, path);

                        // Earlier two seperate trigger nodes used to get created when a trigger wizard used to
                        // get dropped on the TablePoint for the first time based on the event that fired, but
                        // now for triggers we have just one node.
                        // If same node exists in same level, then refresh only, we'll override the file info
                        // however in this case editor will retain the same view, for example
                        // if the user is currently viewing the Source tab, the Source tab for the new
                        // modified object will be displayed.
                        // 
                        // For some other scenarios like a node is moved from one place in server explorer
                        // to another or for example user code changes a procedure name, then not
                        // only a new node needs to be inserted but also old node gets removed
                        // too. All this is taken care of in the following piece of code

                        if (childNode != null)
                        {
                            // When a different node already has the new path, the old node is not
                            // deleted and a new item is still inserted under the folder.
                            if (childNode == theExistingNode)
                            {
                                theExistingNode.Refresh(false);
                            }
                            else
                            {
                                insert = true;
                            }
                        }
                        else
                        {
                            if (theExistingNode != null)
                                theExistingNode.Delete();
                            insert = true;
                        }

                        if (insert)
                        {
                            OracleProviderConnectionSupport dcs = m_vDataExplorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                            IVsDataViewHierarchy hierarchy = dcs.DataViewHierarchy;
                            if (hierarchy != null)
                            {
                                int qItemId = hierarchy.CreateNewItem();
                                if (hierarchy.InsertItem(parentNode.ItemId, m_vOracleObjectTypeName, qItemId, path))
                                {
                                    childNode = m_vDataExplorerConnection.FindNode(qItemId);
                                    // Update nodepath
                                    m_vNodePath = childNode.FullName;
                                }
                                else
                                {
                                    // Only the first two path elements appear in the message, so a
                                    // trigger's own name is left out.
                                    throw new ApplicationException(String.Format("Failed to add the {0}.{1} node to Server Explorer.", path[0], path[1]));
                                }
                            }
                            else
                            {
                                new ApplicationException("Failed to retrieve the IVsDataViewHierarchy for SE connection");
                            }
                        }
                        break;
                    default:
                        return;
                }

                // Over write modify date
                if (methodDoc != null)
                {
                    // The modified time is updated even when the node was only refreshed.
                    methodDoc.UpdateModifiedDateTime();
                }
			} 
			catch (Exception exp) 
			{
			OracleSVCDbg.WriteLine(exp);
			}
			finally 
			{
				// Now to expand and select the newly created node so to be able allow
				// the user no have to explore the tree themselves to locate the 
				// node being just created.
				if (childNode != null)
					childNode.Select();
			}

        }
    }
}
