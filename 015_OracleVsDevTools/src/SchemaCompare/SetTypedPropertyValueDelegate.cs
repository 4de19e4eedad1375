/*
 * Generic callback taking an IOracleScObject and a T value, returning nothing.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    delegate void SetTypedPropertyValueDelegate<T>(IOracleScObject o, T value);
}
