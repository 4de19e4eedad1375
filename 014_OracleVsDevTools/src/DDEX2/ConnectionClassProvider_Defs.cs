/*
 * Declares a menu command handler signature, the connection roles Default, SYSDBA and SYSOPER, UDT
 * type codes ending in UDT_UnknownTC, and a two-member view type.
 */
namespace Oracle.VsDevTools.DDEX2
{
    internal delegate void OracleProviderCommandHandler(OracleProviderViewMenuCommand command);

    internal enum OracleProviderConnectionRoles
        {
        Default,
        SYSDBA,
        SYSOPER
        }

    internal enum UDTObjectTypeCode
        {
        UDT_ObjectTC,
        UDT_CollectionTC,
        UDT_UnknownTC
        }
}

namespace Oracle.VsDevTools.DDEX
{
    internal enum OracleViewType
        {
        ObjectsView, 
        SchemasView
        }
}
