using System.Numerics;
using System.Text.Json;
using OracleInternal.Json.Sql;

namespace OracleInternal.Json.Common
{

  /// <summary>
  /// Streaming JSON writer. Every Write, WriteKey and WriteStart call returns the same generator,
  /// so calls can be chained. Each WriteStartObject or WriteStartArray must be closed by exactly
  /// one WriteEnd, innermost first. Inside an object, a value needs a name: either use the keyed
  /// overload, or call WriteKey just before an unkeyed Write. Keyed overloads belong inside
  /// objects, unkeyed ones inside arrays or at top level. Once the outermost structure is ended,
  /// the generator is in its terminal state and accepts no more data. WriteParser takes the
  /// Utf8JsonReader by ref because the reader is a struct; a by-value copy would hold a separate
  /// position. Close leaves the underlying writer or stream open and does nothing if called again.
  /// Flush pushes buffered data and flushes the underlying stream.
  /// </summary>
  internal interface IOracleJsonGenerator
  {

    /// <summary>
    /// Writes the start marker of an object without a name.
    /// Call Write() or WriteKey() subsequently to write object property
    /// name/value pairs.
    /// <br/>
    /// A code sample demonstrating use:
    /// <code>
    /// // start object
    /// gen.WriteStartObject();
    ///
    /// gen.Write("one", 1); // write an object property name value pair
    /// gen.Write("two", 2);	// write an object property name value pair
    ///
    /// // write an array as an object property value
    /// gen.WriteKey("three");
    /// gen.WriteStartArray();
    /// gen.Write('a');
    /// gen.Write('b');
    /// gen.Write('c');
    /// gen.WriteEnd();
    ///
    /// // indicate we are done writing the object
    /// gen.WriteEnd();
    /// </code>
    /// Will output:
    /// <code>
    /// {"one":1,"two":2,"three":["a","b","c"]}
    /// </code>
    /// </summary>
    /// <returns>The same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator WriteStartObject();

    /// <summary>
    /// Writes the start marker of an object that will be the value of the member
    /// with the specified name.
    /// </summary>
    /// <param name="key"> the property name. </param>
    /// <returns>The same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator WriteStartObject(string key);


    /// <summary>
    /// Writes the start marker of an array without a name. Call Write(),
    /// WriteKey(), or WriteStartObject() subsequently to write the array elements.
    /// <br/>
    /// A code sample demonstrating use:
    /// <code>
    /// gen.WriteStartObject();
    /// gen.Write("x", 1); // write an object property name value pair
    ///
    /// // write an array without a name
    /// gen.WriteStartArray();	// start the array
    /// gen.Write('a');
    /// gen.Write('b');
    /// gen.Write('c');
    /// gen.WriteEnd();		// end of the array
    /// gen.Write("y", 2); // another object property name value pair
    /// gen.WriteEnd();
    /// </code> 
    /// Will output:
    /// <code>
    /// {"x":1,["a","b","c"],"y":2}
    /// </code>
    /// </summary>
    /// <returns>the same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator WriteStartArray();

    /// <summary>
    /// Writes the start marker of an array that will be the value of a member
    /// with the specified name. Call Write(), WriteKey(), or
    /// WriteStartObject() subsequently to write the array elements.
    /// <p>
    /// A code sample demonstrating use:
    /// <pre>
    /// gen.WriteStartObject();
    /// gen.WriteStartArray("x");	// start the X array
    /// gen.Write('a');
    /// gen.Write('b');
    /// gen.Write('c');
    /// gen.WriteEnd();		// end the X array
    /// gen.WriteEnd();	// end the object we had started with.
    /// </pre>
    /// Will output:
    /// <pre>
    /// {"x":["a", "b", "c"]}
    /// </pre>
    /// 
    /// </summary>
    /// <param name="key"> the property name. </param>
    /// <returns>the same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="JsonException">
    /// if an error occurs
    /// </exception>
    IOracleJsonGenerator WriteStartArray(string key);


    /// <summary>
    /// Writes the name of an object member.
    /// A code sample demonstrating use:
    /// <pre>
    ///  gen.WriteStartObject();
    ///  gen.Write("x", 1); // write an object property name value pair
    /// 
    ///  // write an array as an object property value
    ///  gen.WriteKey("y");
    ///  gen.WriteStartArray();
    ///  gen.Write('a');
    ///  gen.Write('b');
    ///  gen.Write('c');
    ///  gen.WriteEnd();
    /// 
    ///  // indicate we are done writing the object
    ///  gen.WriteEnd();
    /// </pre>
    /// Will output:
    /// <pre>
    ///   {"x":1,"y":["a","b","c"]}
    /// </pre>
    /// </summary>
    /// <param name="key"> name of the object member. </param>
    /// <returns>the same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator WriteKey(string key);


    /// <summary>
    /// Writes the specified <seealso cref="OracleJsonValue"/> value. </summary>
    /// <param name="value"> the JSON value to write. </param>
    /// <returns>the same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator Write(OracleJsonValue value);

    /// <summary>
    /// Writes an object member with the specified name and with a value
    /// represented by the specified <seealso cref="OracleJsonValue"/>.
    /// </summary>
    /// <param name="key"> the property name. </param>
    /// <param name="value"> the JSON value to write. </param>
    /// <returns>the same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator Write(string key, OracleJsonValue value);


    /// <summary>
    /// Writes the specified string value. </summary>
    /// <param name="value"> the string value to write. </param>
    /// <returns>the same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator Write(string value);

    /// <summary>
    /// Writes an object member with the specified name and with the specified string value.
    /// </summary>
    /// <param name="key"> the property name. </param>
    /// <param name="value"> the string value to write. </param>
    /// <returns>The same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator Write(string key, string value);


    /// <summary>
    /// Writes the specified decimal value. </summary>
    /// <param name="value"> the decimal value to write. </param>
    /// <returns>The same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator Write(decimal value);

    /// <summary>
    /// Writes an object member with the specified name and specified decimal value.
    /// </summary>
    /// <param name="key"> the property name. </param>
    /// <param name="value"> the decimal value to write. </param>
    /// <returns>The same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator Write(string key, decimal value);


    /// <summary>
    /// Writes the specified big integer value. </summary>
    /// <param name="value"> the big integer value to write. </param>
    /// <returns>The same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator Write(BigInteger value);

    /// <summary>
    /// Writes an object member with the specified name and with the specified integer value.
    /// </summary>
    /// <param name="key"> the property name. </param>
    /// <param name="value"> the big integer value to write. </param>
    /// <returns>the same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator Write(string key, BigInteger value);


    /// <summary>
    /// Writes the specified integer value. </summary>
    /// <param name="value"> the integer value to write. </param>
    /// <returns>the same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator Write(int value);

    /// <summary>
    /// Writes an object member with the specified name and with the specified integer value.
    /// </summary>
    /// <param name="key"> the property name. </param>
    /// <param name="value"> the integer value to write. </param>
    /// <returns>the same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator Write(string key, int value);

    /// <summary>
    /// Writes the specified long value. </summary>
    /// <param name="value"> the long value to write. </param>
    /// <returns>the same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator Write(long value);

    /// <summary>
    /// Writes an object member with the specified name and with the specified long value.
    /// </summary>
    /// <param name="key"> the property name. </param>
    /// <param name="value"> the long value to write. </param>
    /// <returns>the same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator Write(string key, long value);


    /// <summary>
    /// Writes the specified double value. </summary>
    /// <param name="value"> the double value to write. </param>
    /// <returns>the same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator Write(double value);

    /// <summary>
    /// Writes an object member with the specified name and with the specified double value.
    /// </summary>
    /// <param name="key"> the property name. </param>
    /// <param name="value"> the double value to write. </param>
    /// <returns>the same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator Write(string key, double value);


    /// <summary>
    /// Writes the specified float value. </summary>
    /// <param name="value"> the float value to write. </param>
    /// <returns>the same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator Write(float value);

    /// <summary>
    /// Writes an object member with the specified name and with the specified float value.
    /// </summary>
    /// <param name="key"> the property name. </param>
    /// <param name="value"> the float value to write. </param>
    /// <returns>the same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator Write(string key, float value);


    /// <summary>
    /// Writes the specified boolean value. </summary>
    /// <param name="value"> the boolean value to write, either {@code true} or {@code false}. </param>
    /// <returns>the same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator Write(bool value);

    /// <summary>
    /// Writes an object member with the specified name and with the specified boolean value.
    /// </summary>
    /// <param name="key"> the property name. </param>
    /// <param name="value"> the boolean value to write, either {@code true} or {@code false}.
    /// </param>
    /// <returns>the same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator Write(string key, bool value);


    /// <summary>
    /// Writes the specified datetime value. </summary>
    /// <param name="value"> the datetime value to write. </param>
    /// <returns>the same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator Write(System.DateTime value);

    /// <summary>
    /// Writes an object member with the specified name and with the specified datetime value.
    /// </summary>
    /// <param name="key"> the property name. </param>
    /// <param name="value"> the datetime value to write.
    /// </param>
    /// <returns>the same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator Write(string key, System.DateTime value);


    /// <summary>
    /// Writes the specified period value. </summary>
    /// <param name="value"> the period value to write. </param>
    /// <returns>the same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator Write(Period value);

    /// <summary>
    /// Writes an object member with the specified name and with the specified period value.
    /// </summary>
    /// <param name="key"> the property name. </param>
    /// <param name="value"> the period value to write.
    /// </param>
    /// <returns>The same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator Write(string key, Period value);


    /// <summary>
    /// Writes the specified time span value. </summary>
    /// <param name="value"> the period value to write. </param>
    /// <returns>the same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator Write(System.TimeSpan value);

    /// <summary>
    /// Writes an object member with the specified name and with the specified time span value.
    /// </summary>
    /// <param name="key"> the property name. </param>
    /// <param name="value"> the period value to write.
    /// </param>
    /// <returns>the same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator Write(string key, System.TimeSpan value);


    /// <summary>
    /// Writes the specified byte array value. </summary>
    /// <param name="value"> the byte array value to write. </param>
    /// <returns>the same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator Write(byte[] value);

    /// <summary>
    /// Writes the specified byte array value as an ID. </summary>
    /// <param name="value"> the byte array value to write as an ID. </param>
    /// <returns>the same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator WriteId(byte[] value);

    /// <summary>
    /// Writes an object member with the specified name and with the specified byte array value.
    /// </summary>
    /// <param name="key"> the property name. </param>
    /// <param name="value"> the byte array value to write.
    /// </param>
    /// <returns>the same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator Write(string key, byte[] value);


    /// <summary>
    /// Writes a null value.
    /// </summary>
    /// <returns>the same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator WriteNull();

    /// <summary>
    /// Writes an object member with the specified name and with a null value.
    /// </summary>
    /// <param name="key"> the property name. </param>
    /// <returns>the same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator WriteNull(string key);


    /// <summary>
    /// Writes the end marker of the current array or object, previously started
    /// with writeStartObject() or writeStartArray(). When the maximum depth
    /// has been written the generator transitions to the the terminal state and
    /// no additional and no more data can be written.
    /// </summary>
    /// <returns>the same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if the operation failed.
    /// </exception>
    IOracleJsonGenerator WriteEnd();

    /// <summary>
    /// Writes the current event from the parser as JSON to this generator.
    /// <br/>
    /// This is a convenience method which avoids re-parsing the content.
    /// <br/>
    /// If the current event in the parser is a
    /// <seealso cref="UTF8Reader.KEY_NAME"/>
    /// then writeParser writes a
    /// property name. If there is also a value associated with the key then that
    /// value will be written, too.
    /// <br/>
    /// The parser will not be advanced to the next event and its state
    /// is restored prior to return from the method.
    /// </summary>
    /// <param name="parser"> the JSON parser from which to write. </param>
    /// <returns>the same JsonGenerator instance upon which this method was called. This allows for call chaining. </returns>
    /// <exception cref="RuntimeException">
    /// if an error occurs
    /// </exception>
    IOracleJsonGenerator WriteParser(ref Utf8JsonReader parser);


    /// <summary>
    /// Closes this JsonGenerator. Does not close the underlying Writer or
    /// OutputStream. Does nothing if the generator has been previously closed.
    /// </summary>
    void Close();

    /// <summary>
    /// If there are pending buffered data, write them to the underlying stream.
    /// Also flush the underlying stream.
    /// </summary>
    void Flush();

  }
}
