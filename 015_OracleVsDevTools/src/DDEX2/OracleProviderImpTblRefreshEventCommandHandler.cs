using System;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System.Data;
using Microsoft.Data.ConnectionUI;
using Microsoft.VisualStudio.Data.Services;
using OracleInternal.Common;

namespace Oracle.VsDevTools.DDEX2
{
	//================================================================================
	//	OracleProviderImpTblRefreshEventCommandHandler
	//================================================================================
	// This class when instantiates sets up a event hook up with the Refresh Table Node event
	// in OracleUILImpTblWizard.cs and then upon the event fired, the node in DEC finds
	// the table node under the pre-saved parent node path, refreshes it, and sets it
	// to be the current selection in DEC. This is to ensure that the user will 
	// able to see the newly added node that just gets created right away.
	//
	// The Equals et al methods are to setup so that only unique event attaching
    // will happen (for example in case an event is fired again upon creation, the 
    // hook up will not happen twice)
	//
	internal class OracleProviderImpTblRefreshEventCommandHandler : OracleProviderBaseEventCommandHandler 
    {
        int m_itemId;
        private OracleProviderObjectTypes m_vOracleObjectType = OracleProviderObjectTypes.UnknownType;
        private string m_vOracleObjectTypeName = String.Empty;

        public OracleProviderImpTblRefreshEventCommandHandler(IVsDataExplorerConnection dec, string parentNodePath, string nodePath, int itemId) :
            base(dec, parentNodePath, nodePath)
        {
            m_itemId = itemId;
        }

        //============================================================================
        //	Equals
        //============================================================================
        public static bool operator == (OracleProviderImpTblRefreshEventCommandHandler o1, OracleProviderImpTblRefreshEventCommandHandler o2)
		{
			// Equality looks only at the connection, so two handlers on the same connection count
			// as duplicates whatever their paths or item id.
			if (o1.m_vDataExplorerConnection != o2.m_vDataExplorerConnection)
				return false;

			return true;
		}
		public static bool operator != (OracleProviderImpTblRefreshEventCommandHandler o1, OracleProviderImpTblRefreshEventCommandHandler o2)
		{
			return !( o1 == o2);
		}

		public override bool Equals (object obj)
		{
			OracleProviderImpTblRefreshEventCommandHandler o = obj as OracleProviderImpTblRefreshEventCommandHandler;
			if ((object)o == null)
				return false;
			return this == o;
        }

        //============================================================================
		//	GetHashCode
		//============================================================================
		public override int GetHashCode ()
		{
			// The hash also mixes in the node path, which equality ignores. This type is stored in
			// lists, not used as a dictionary key.
			int hc = 0;

			if (m_vNodePath != null)
				hc ^= m_vNodePath.GetHashCode ();
			if (m_vDataExplorerConnection != null)
				hc ^= m_vDataExplorerConnection.GetHashCode ();
			
			return hc;
		}

        // Registers an event handler of type for specified type of create object wizard
        public bool AttachEventHandler(OracleUILImpTblWizard dd, OracleProviderObjectTypes objectType, string objectTypeName)
        {
            m_vOracleObjectType = objectType;
            m_vOracleObjectTypeName = objectTypeName;

            // First create a list structure necessary to make unique hash table entries
            // then look for the ddex in the hash table - if not then go ahead and hook
            // up the event;
            List<OracleProviderImpTblRefreshEventCommandHandler> ehList = null;
            try
            {
                // The indexer throws KeyNotFoundException for a wizard not seen before. The catch
                // turns that into a null list.
                ehList = s_vEventHandlerList[dd];
            }
            catch
            {
                // this error can be safely ignored; means no entries were found; not an issue
            }

            if (ehList == null) 
            {
                ehList = new List<OracleProviderImpTblRefreshEventCommandHandler>();
                s_vEventHandlerList[dd] = ehList;
            }
            else
            {
                // A second handler for the same wizard and connection is refused, so one event
                // never refreshes the tree twice.
                foreach(OracleProviderImpTblRefreshEventCommandHandler eh in ehList)
                    if (this == eh)
                        return false;
            }
            // Wizards are never removed from the static map, so each wizard and its handlers stay
            // referenced for the life of the process.
            dd.RefreshTableNode += new System.EventHandler(this.RefreshTableNode);	              
            ehList.Add(this);
            return true;
        }

		// When IB completes creating or pre-process failes. No table will be created
		internal void RefreshTableNode (object sender, EventArgs e)
		{
			// This is a direct cast, so any other argument type throws here, outside the try
			// blocks.
			OracleUILImpTblEventArgs args = (OracleUILImpTblEventArgs)e;
			IVsDataExplorerNode  refreshTableNode = null;
			if (args.HasCreatedTable == false)
			{
				// create table has been cancelled. Focus is put on Create table node.
				try {
					// When nothing was created, m_itemId identifies the node the wizard was
					// started from, and focus goes back to it.
					refreshTableNode = m_vDataExplorerConnection.FindNode(m_itemId); 
					if ( refreshTableNode == null )
						return;
					refreshTableNode.Select();
					refreshTableNode.Expand();
				}
				catch ( Exception exp)
				{
					OracleSVCDbg.WriteLine(exp);
				}
			}
			else
			{
				// create table completed successfully
				try {
					object[] path = new object[2]; 
					path[0] = args.OwnerSchemaName;
					path[1] = args.TableName;
					IVsDataExplorerNode  tableFolderNode = m_vDataExplorerConnection.FindNode(m_vParentNodePath);
					if ( tableFolderNode == null )
						return;

					refreshTableNode = OracleProviderDataExplorerConnectionUtilities.FindChildNode (m_vDataExplorerConnection, tableFolderNode.ItemId, path);
					if (refreshTableNode == null)
						return;
				    // The table already exists in the tree here, and refreshing reloads its
				    // children, such as columns from the imported data.
				    refreshTableNode.Refresh();
					refreshTableNode.Select();
					refreshTableNode.Expand();
				}
				catch (Exception exp)
				{
					OracleSVCDbg.WriteLine( exp );
				}
			}
		}

        private static Dictionary<object, List<OracleProviderImpTblRefreshEventCommandHandler>> s_vEventHandlerList =
            new Dictionary<object, List<OracleProviderImpTblRefreshEventCommandHandler>>();
    }
}
