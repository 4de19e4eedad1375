/*
 * Builds the concrete Oracle JSON value types that OSON decoding requests through the
 * OsonValueFactory hooks. Arrays and objects are created from the decoding context and a position,
 * and strings are read from the context's buffer. Other scalars wrap raw bytes or already decoded
 * numbers. TRUE, FALSE and NULL come back as the shared OracleJsonValue instances.
 */
using System;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Json.Sql;

namespace OracleInternal.Json.Binary
{
    internal class OracleOsonValueFactory : OsonValueFactory
    {
        internal override OsonAbstractArray CreateArray(OsonContext ctx, int pos)
        {
            return new OsonArray(ctx, pos);
        }

        internal override OsonAbstractObject CreateObject(OsonContext ctx, int pos)
        {
            return new OsonObject(ctx, pos);
        }

        internal override object CreateString(OsonContext ctx, int pos, int len)
        {
            // Moves the context's buffer to pos before reading with len, so the buffer position
            // changes as a side effect. The code-point count returned by ReadString is stored with
            // the resulting string.
            ctx.m_osonBuffer.Position(pos);
            OracleJsonString result = new OracleJsonString(
                ctx.m_osonBuffer.ReadString(len, out int numCodePoints),
                numCodePoints);

            return result;
        }

        internal override OracleJsonNumber CreateNumber(byte[] raw, TargetType type)
        {
            return new OracleJsonDecimal(raw, type);
        }

        internal override OracleJsonNumber CreateStringNumber(string value)
        {
            return new OracleJsonStringNumber(value);
        }

        internal override OracleJsonNumber CreateDouble(double value)
        {
            return new OracleJsonDouble(value);
        }

        internal override Object CreateBinary(byte[] value, bool isId)
        {
            return new OracleJsonBinary(value, isId);
        }

        internal override Object CreateTimestamp(byte[] raw)
        {
            return new OracleJsonTimestamp(raw);
        }

        internal override Object CreateTimestampTZ(byte[] raw)
        {
            return new OracleJsonTimestampTZ(raw);
        }

        internal override OracleJsonNumber CreateFloat(float flt)
        {
            return new OracleJsonFloat(flt);
        }

        internal override Object CreateDate(byte[] raw)
        {
            return new OracleJsonDate(raw);
        }

        internal override Object CreateIntervalYM(byte[] value)
        {
            return new OracleJsonIntervalYM(value);
        }

        internal override Object CreateIntervalDS(byte[] value)
        {
            return new OracleJsonIntervalDS(value);
        }

        internal override Object CreateVector(byte[] raw)
        {
            return new OracleJsonVector(raw);
        }

        internal override Object CreateTrue()
        {
            // Literals return shared instances, so decoding allocates nothing for them.
            return OracleJsonValue.TRUE;
        }

        internal override Object CreateFalse()
        {
            return OracleJsonValue.FALSE;
        }

        internal override Object CreateNull()
        {
            return OracleJsonValue.NULL;
        }

        /// <summary>
        /// One factory shared by all callers; the class keeps no state of its own.
        /// </summary>
        internal static OracleOsonValueFactory INSTANCE = new OracleOsonValueFactory();
    }
}
