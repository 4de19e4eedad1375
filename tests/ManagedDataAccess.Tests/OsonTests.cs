/*
 * Checks the driver's binary JSON (OSON) encoder and decoder by round trips. A document is written
 * with the binary generator into memory, read back through OracleJsonFactory, and compared value
 * by value and byte by byte. Further tests copy parsed JSON text into a document and check how the
 * end-user security context stores its attributes. The last ones check that misusing the generator
 * or damaging an image raises errors.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using OracleInternal.Json.Binary;
using OracleInternal.Json.Common;
using OracleInternal.Json.Sql;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace ManagedDataAccess.Tests
{
  public class OsonTests
  {
    /// <summary>
    /// Close ends the document, and the bytes are taken only after it.
    /// </summary>
    static byte[] Encode(Action<OracleJsonGenerator> write)
    {
      MemoryStream stream = new MemoryStream();
      OracleJsonGenerator gen = new OracleJsonFactory().createJsonBinaryGenerator(stream);
      write(gen);
      gen.Close();
      return stream.ToArray();
    }

    [Fact]
    public void DocumentWrittenByGeneratorDecodesToSameValues()
    {
      // The added ticks give a fraction of 0.1234567 s, so the timestamp is checked down to 100
      // ns.
      DateTime ts = new DateTime(2024, 2, 29, 13, 45, 7).AddTicks(1234567);
      // 300 ASCII characters plus a two-byte é make a 302-byte UTF-8 string, covering long and
      // non-ASCII text together.
      string longText = new string('x', 300) + "é";
      byte[] oson = Encode(gen =>
      {
        gen.WriteStartObject();
        gen.Write("name", "Zoë");
        gen.Write("count", 42);
        gen.Write("big", 9876543210123L);
        gen.Write("price", -1234.5678m);
        gen.Write("ratio", 0.125);
        gen.Write("f", 1.5f);
        gen.Write("ok", true);
        gen.WriteNull("none");
        gen.Write("when", ts);
        gen.Write("span", new TimeSpan(3, 4, 5, 6));
        gen.Write("raw", new byte[] { 1, 2, 255 });
        gen.Write("text", longText);
        gen.WriteStartArray("list");
        gen.Write(1);
        gen.WriteStartObject();
        gen.Write("name", "inner");
        gen.WriteEnd();
        gen.Write(false);
        gen.WriteEnd();
        gen.WriteEnd();
      });

      IOracleJsonObject doc = (IOracleJsonObject)new OracleJsonFactory().createJsonBinaryValue(oson);
      // The object holds 13 members: twelve scalars plus the list.
      Assert.Equal(13, doc.Count);
      Assert.Equal("Zoë", ((OracleJsonString)doc["name"]).GetString());
      Assert.Equal(42, ((OracleJsonNumber)doc["count"]).IntValue());
      Assert.Equal(9876543210123L, ((OracleJsonNumber)doc["big"]).LongValue());
      // Decimal, int and long values all decode as OracleJsonNumber, while double and float keep
      // their own types.
      Assert.Equal(-1234.5678m, ((OracleJsonNumber)doc["price"]).DecimalValue());
      Assert.Equal(0.125, ((OracleJsonDouble)doc["ratio"]).DoubleValue());
      Assert.Equal(1.5f, ((OracleJsonFloat)doc["f"]).FloatValue());
      // true, false and null decode to shared instances, so Assert.Same holds.
      Assert.Same(OracleJsonValue.TRUE, doc["ok"]);
      Assert.Same(OracleJsonValue.NULL, doc["none"]);
      Assert.Equal(ts, ((OracleJsonTimestamp)doc["when"]).GetDateTime());
      Assert.Equal(new TimeSpan(3, 4, 5, 6), ((OracleJsonIntervalDS)doc["span"]).GetTimeSpan());
      Assert.Equal(new byte[] { 1, 2, 255 }, ((OracleJsonBinary)doc["raw"]).GetBytes());
      Assert.Equal(longText, ((OracleJsonString)doc["text"]).GetString());
      // A key that isn't present gives null rather than an exception.
      Assert.Null(doc["missing"]);

      IOracleJsonArray list = (IOracleJsonArray)doc["list"];
      Assert.Equal(3, list.Count);
      Assert.Equal(1, ((OracleJsonNumber)list[0]).IntValue());
      Assert.Equal("inner", ((OracleJsonString)((IOracleJsonObject)list[1])["name"]).GetString());
      Assert.Same(OracleJsonValue.FALSE, list[2]);

      // Writing the decoded tree again gives the same image.
      byte[] again = Encode(gen => gen.Write((OracleJsonValue)doc));
      // Equal byte arrays show that writing the same tree yields the same encoding.
      Assert.Equal(oson, again);
    }

    [Fact]
    public void ParsedJsonTextIsCopiedIntoTheDocument()
    {
      // The path the end-user security context takes for its attribute values.
      byte[] oson = Encode(gen =>
      {
        gen.WriteStartObject();
        gen.WriteKey("values");
        Utf8JsonReader reader = new Utf8JsonReader(Encoding.UTF8.GetBytes("[\"a\", {\"k\": 12345678901234567890}, 2.5e300]"));
        // WriteParser copies the next value from the reader, here the whole array, under the key
        // set by WriteKey, and leaves the reader at its end.
        gen.WriteParser(ref reader);
        Assert.False(reader.Read());
        gen.WriteEnd();
      });

      IOracleJsonObject doc = (IOracleJsonObject)new OracleJsonFactory().createJsonBinaryValue(oson);
      IOracleJsonArray values = (IOracleJsonArray)doc["values"];
      Assert.Equal("a", ((OracleJsonString)values[0]).GetString());
      // 12345678901234567890 exceeds long.MaxValue (9223372036854775807) yet fits in decimal.
      // 2.5e300 is beyond decimal's range, so it is read back as double.
      Assert.Equal(12345678901234567890m, ((OracleJsonNumber)((IOracleJsonObject)values[1])["k"]).DecimalValue());
      Assert.Equal(2.5e300, ((OracleJsonNumber)values[2]).DoubleValue());
    }

    [Fact]
    public void EndUserSecurityContextAttributesAreWrittenAsOson()
    {
      OracleEndUserSecurityContext ctx = OracleEndUserSecurityContext.CreateWithDatabaseAccessToken("dbtoken")
        .CreateWithNewAttributes("hr", "{\"dept\": 10, \"roles\": [\"a\", \"b\"]}");
      // The driver ends the document when it sends the context to the server.
      ctx.m_jsonGenerator.WriteEnd();
      ctx.m_jsonGenerator.Close();

      IOracleJsonObject doc = (IOracleJsonObject)new OracleJsonFactory().createJsonBinaryValue(ctx.m_osonOutputStream.ToArray());
      // The document carries a version string and an attributes array whose entries pair a name
      // with the parsed values.
      Assert.Equal("1.0", ((OracleJsonString)doc["ver"]).GetString());
      IOracleJsonObject attribute = (IOracleJsonObject)((IOracleJsonArray)doc["attributes"])[0];
      Assert.Equal("hr", ((OracleJsonString)attribute["name"]).GetString());
      IOracleJsonObject values = (IOracleJsonObject)attribute["values"];
      Assert.Equal(10, ((OracleJsonNumber)values["dept"]).IntValue());
      Assert.Equal("b", ((OracleJsonString)((IOracleJsonArray)values["roles"])[1]).GetString());

      // Incomplete attribute JSON is refused with an OracleException.
      Assert.Throws<OracleException>(() => OracleEndUserSecurityContext.CreateWithDatabaseAccessToken("dbtoken").CreateWithNewAttributes("hr", "{\"dept\": "));
    }

    [Fact]
    public void ScalarDocumentAndGeneratorMisuse()
    {
      // A lone scalar is a complete document and decodes straight to that value.
      byte[] oson = Encode(gen => gen.Write("solo"));
      Assert.Equal("solo", ((OracleJsonString)new OracleJsonFactory().createJsonBinaryValue(oson)).GetString());

      OracleJsonGenerator bad = new OracleJsonFactory().createJsonBinaryGenerator(new MemoryStream());
      bad.WriteStartObject();
      // A value inside an object needs a key first.
      Assert.Throws<RuntimeException>(() => bad.Write(1));
      // Closing an unfinished document is an error.
      Assert.Throws<RuntimeException>(() => bad.Close());
    }

    [Fact]
    public void KeyHashIsTheHashOfItsUtf8Bytes()
    {
      // The field-name hash stored in an OSON image is taken over the key's UTF-8 bytes.
      Assert.Equal(OsonHeader.Ohash(Encoding.UTF8.GetBytes("名前")), OsonHeader.Ohash("名前", null));
    }

    [Fact]
    public void CorruptImagesAreRejected()
    {
      byte[] oson = Encode(gen => { gen.WriteStartArray(); gen.Write("x"); gen.WriteEnd(); });
      byte[] badMagic = (byte[])oson.Clone();
      // Overwriting the second byte damages the header, and dropping the last two bytes cuts the
      // image short. Decoding must reject both.
      badMagic[1] = 0x00;
      Assert.Throws<RuntimeException>(() => new OracleJsonFactory().createJsonBinaryValue(badMagic));
      byte[] truncated = oson.Take(oson.Length - 2).ToArray();
      Assert.Throws<RuntimeException>(() => new OracleJsonFactory().createJsonBinaryValue(truncated));
    }
  }
}
