using System.Collections.Generic;
using System.IO;

namespace OracleInternal.Json.Binary
{
    /// <summary>
    /// The reusable working storage of an OsonGenerator: the field names met so far and the
    /// buffer the tree segment is built in. Release clears it and hands it back to its pool.
    /// </summary>
    internal class OsonGeneratorState
    {
        private readonly OsonGeneratorStatePool m_pool;

        internal Stream m_outStream;

        internal HashSet<string> m_fieldNames = new HashSet<string>();

        internal MemoryStream m_tree = new MemoryStream();

        internal OsonGeneratorState(OsonGeneratorStatePool pool, Stream outStream)
        {
            m_pool = pool;
            m_outStream = outStream;
        }

        internal void Reset(Stream outStream)
        {
            m_outStream = outStream;
            m_fieldNames.Clear();
            m_tree.SetLength(0);
        }

        internal void Release()
        {
            Reset(null);
            m_pool.PutState(this);
        }
    }
}
