using System.IO;
using OracleInternal.Json.Binary;
using OracleInternal.Json.Common;

namespace OracleInternal.Json.Sql
{
    /// <summary>
    /// Entry point of the binary JSON support: generators that write OSON to a stream and values
    /// read from an OSON image.
    /// </summary>
    internal class OracleJsonFactory
    {
        internal OracleJsonGenerator createJsonBinaryGenerator(Stream outStream)
        {
            return new OsonGenerator(outStream);
        }

        /// <summary>
        /// The root value of an OSON image: an object, an array or a scalar.
        /// </summary>
        internal OracleJsonValue createJsonBinaryValue(byte[] oson)
        {
            OsonContext ctx = new OsonContext(new OsonBuffer(oson), JsonExceptionFactory.INSTANCE);
            return (OracleJsonValue)OsonStructure.GetValueInternal(ctx.m_osonHeader.GetTreeSegmentOffset(), ctx.GetFactory(), ctx);
        }
    }
}
