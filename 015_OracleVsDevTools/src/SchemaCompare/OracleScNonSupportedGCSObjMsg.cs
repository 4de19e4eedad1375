/*
 * Lists the reasons an object is reported as unsupported; None is 0, the default, and the rest
 * follow in order.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    public enum OracleScNonSupportedGCSObjMsg
    {
        None,
        TablewithXMLOrUDTColumn,
        ObjectTable,
        XMLTable,
        ObjectView,
        XMLView,
        ObjectNotSupported,
        InternalError,
        ObjectNotFound,
        CategoryNotSupported
    }
}
