/*
 * Copies a JSON value from a System.Text.Json reader into an Oracle JSON generator, token by
 * token. WriteJsonParser maps each token to the matching generator call and counts open
 * containers. It therefore copies exactly one value, whether that value is a scalar or a nested
 * object or array.
 */
using System.Text.Json;
using OracleInternal.Json.Common;

namespace OracleInternal.Json.Binary
{
    /// <summary>
    /// Copies one complete JSON value from a UTF-8 reader into a generator, token by token. The
    /// reader is left on the value's last token.
    /// </summary>
    internal class JsonpGeneratorWrapper
    {
        private readonly IOracleJsonGenerator m_generator;

        internal JsonpGeneratorWrapper(IOracleJsonGenerator generator)
        {
            m_generator = generator;
        }

        /// <summary>
        /// The reader is a struct passed by ref, so the caller's reader advances along with the
        /// copy.
        /// </summary>
        internal void WriteJsonParser(ref Utf8JsonReader parser)
        {
            // A fresh reader sits on None, so it is moved to the first token; an input with no
            // token throws.
            if (parser.TokenType == JsonTokenType.None && !parser.Read())
                throw new JsonException("No JSON value to read");

            // Depth counts containers opened and not yet closed; a scalar leaves it at 0, so only
            // one token is copied, and a container is copied until its matching end brings depth
            // back to 0.
            int depth = 0;
            do
            {
                switch (parser.TokenType)
                {
                    case JsonTokenType.StartObject:
                        m_generator.WriteStartObject();
                        depth++;
                        break;
                    case JsonTokenType.StartArray:
                        m_generator.WriteStartArray();
                        depth++;
                        break;
                    case JsonTokenType.EndObject:
                    case JsonTokenType.EndArray:
                        m_generator.WriteEnd();
                        depth--;
                        break;
                    case JsonTokenType.PropertyName:
                        m_generator.WriteKey(parser.GetString());
                        break;
                    case JsonTokenType.String:
                        m_generator.Write(parser.GetString());
                        break;
                    case JsonTokenType.Number:
                        long l;
                        decimal d;
                        // Integers that fit a long are written as long, and other numbers as
                        // decimal when they fit, so "42" becomes a long and "3.14" a decimal; only
                        // numbers outside decimal's range fall back to double.
                        if (parser.TryGetInt64(out l))
                            m_generator.Write(l);
                        else if (parser.TryGetDecimal(out d))
                            m_generator.Write(d);
                        else
                            m_generator.Write(parser.GetDouble());
                        break;
                    case JsonTokenType.True:
                        m_generator.Write(true);
                        break;
                    case JsonTokenType.False:
                        m_generator.Write(false);
                        break;
                    case JsonTokenType.Null:
                        m_generator.WriteNull();
                        break;
                }
            }
            while (depth > 0 && parser.Read());
        }
    }
}
