/*
 * Holds the Data Explorer connection and the paths of a node and its parent, stored once at
 * construction for derived command handlers to read.
 */
using System;
using System.Windows.Forms;

using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data.Services;
 
namespace Oracle.VsDevTools.DDEX2
{
  internal class OracleProviderBaseEventCommandHandler
  {
    #region "Protected Data Members"
    protected String m_vParentNodePath;
    protected String m_vNodePath;
    protected IVsDataExplorerConnection m_vDataExplorerConnection;
    #endregion

    #region "Constructor and Destructor"
    /// <summary>
    /// The arguments are stored as given, without null checks.
    /// </summary>
    public OracleProviderBaseEventCommandHandler(IVsDataExplorerConnection dec, String parentNodePath, String nodePath)
    {
      m_vDataExplorerConnection = dec;
      m_vNodePath = nodePath;
      m_vParentNodePath = parentNodePath;
    }
    #endregion
  }
}
