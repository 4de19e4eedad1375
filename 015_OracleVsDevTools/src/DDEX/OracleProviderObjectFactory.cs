using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;
using Microsoft.Data.ConnectionUI;

namespace Oracle.VsDevTools.DDEX {
  // Object factory is used to instantiate framework/provider-specific objects.
  // All framework components request object instantiation through the product
  // GUID associated with the provider and not based on object class or interface type.
  // For more details, please refer to Provider Object Factory help.
  [Guid( "D2941E12-233E-4cda-9AE3-2C1B7E76E95F" )]  // Oracle.VsDevTools.DDEX.OracleProviderObjectFactory
  internal class OracleProviderObjectFactory : AdoDotNetProviderObjectFactory {
    #region Constructor
    public OracleProviderObjectFactory() {
    }
    #endregion
    #region Methods
    // Create instance of the object based on its type, create a default
    // instance if an object specific type is not found
    public override object CreateObject( Type objType ) {
      // Connection properties and UI control match both the framework class and its interface, so
      // either request gets the provider type.
      if ( objType == typeof( DataConnectionProperties ) ||
           objType == typeof( IDataConnectionProperties ) ) {
        return new OracleConnectionProperties();
      }
      if ( objType == typeof( DataConnectionSupport ) ) {
        return new OracleConnectionSupport();
      }
      if ( objType == typeof( DataConnectionUIControl ) ||
           objType == typeof( IDataConnectionUIControl ) ) {
        return new OracleConnectionUIControl();
      }
      if ( objType == typeof( DataConnectionPromptDialog ) ) {
        return new OracleConnectionPromptDialog();
      }
      if ( objType == typeof( DataSourceSpecializer ) ) {
        return new OracleDataSourceSpecializer();
      }

      // Any type not listed falls back to the ADO.NET base factory's defaults.
      return base.CreateObject( objType );
    }
    #endregion
  }
}
