using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Handles the server explorer commands for the XML database node. No
  /// commands are currently registered.
  /// </summary>
  internal class OracleProviderXMLDatabaseCommandHandler : OracleProviderBaseCommandHandler
  {
    // =========================================================================
    // Fields
    // =========================================================================
    private static OracleProviderXMLDatabaseCommandHandler m_vInstance =
      new OracleProviderXMLDatabaseCommandHandler();

    // =========================================================================
    // Properties
    // =========================================================================
    public static OracleProviderXMLDatabaseCommandHandler Instance
    {
      // One handler is created when the type loads and shared through this property. The public
      // constructor still allows other instances.
      get
      {
        return m_vInstance;
      }
    }

    // =========================================================================
    // Constructors
    // =========================================================================
    /// <summary>
    /// The default constructor.
    /// </summary>
    public OracleProviderXMLDatabaseCommandHandler()
    {
    }

    // =========================================================================
    // Methods
    // =========================================================================
    /// <summary>
    /// Initializes the command handler and builds a command builder
    /// dictionary.
    /// </summary>
    public override void Initialize()
    {
      // The dictionary is created but left empty, so no command ID on this node maps to a builder
      // from this handler.
      m_vCommandBuilderDictionary =
        new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
    }
  }
}
