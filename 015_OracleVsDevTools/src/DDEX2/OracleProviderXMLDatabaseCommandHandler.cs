using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;
using System.Collections.Generic;
using System.ComponentModel.Design;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Command handler for the XML database node in the server explorer; it only ever holds the one
  /// shared instance from Instance.
  /// </summary>
  internal class OracleProviderXMLDatabaseCommandHandler : OracleProviderBaseCommandHandler
  {
    private static OracleProviderXMLDatabaseCommandHandler m_vInstance = new OracleProviderXMLDatabaseCommandHandler();

    public static OracleProviderXMLDatabaseCommandHandler Instance
    {
      get
      {
        return m_vInstance;
      }
    }

    public OracleProviderXMLDatabaseCommandHandler()
    {
    }

    /// <summary>
    /// Builds an empty command table, so this node connects no commands of its own.
    /// </summary>
    public override void Initialize()
    {
      m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

      // If there are commands that will only be connected to the XML database node, then we should put in this
      // function. Otherwise, use OracleProviderXMLSchemasCommandHandler instead.
    }
  }
}
