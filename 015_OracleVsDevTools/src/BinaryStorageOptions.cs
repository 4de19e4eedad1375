/*
 * Four storage options; AllowAll (3) equals AllowAnySchema | AllowNonSchema (1 | 2) numerically.
 */
namespace Oracle.VsDevTools
{
    internal enum BinaryStorageOptions
    {
        None = 0,
        AllowAnySchema = 1,
        AllowNonSchema = 2,
        AllowAll = 3
    }
}
