using System;
using Oracle.ManagedDataAccess.Client;

namespace OracleInternal.Vector
{
    /// <summary>
    /// The fields of a vector image header as read by VectorImageReader. Dimension is the
    /// stored count, which is in bits for the Binary format.
    /// </summary>
    internal class VectorImageHeader
    {
        internal byte Version;

        internal ushort Flags;

        internal VectorNumFormat NumFormat;

        internal UInt32 Dimension;

        internal double Norm;

        internal OracleVectorType VectorType
        {
            get
            {
                return (Version == VectorCommon.VERSION_SPARSE || (Flags & VectorCommon.FLAG_SPARSE) != 0) ? OracleVectorType.Sparse : OracleVectorType.Dense;
            }
        }

        // The encoder writes network byte order only
        internal bool LittleEndian
        {
            get { return false; }
        }
    }
}
