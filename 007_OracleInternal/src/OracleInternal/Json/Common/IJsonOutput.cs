namespace OracleInternal.Json.Common
{
  /// <summary>
  /// Character sink for serialized JSON. Write overloads take Unicode text, and WriteAscii
  /// overloads emit one byte per character. In the (pos, count) overloads, count characters are
  /// taken starting at pos. WriteSurrogates expects the high surrogate first, then the low one.
  /// </summary>
  internal interface IJsonOutput
  {
    /// <summary>
    /// Flush cached contents in buffer
    /// </summary>
    void Flush();
  
    /// <param name="c"> character to write as Unicode </param>
    void Write(char c);
  
  
    /// <param name="str"> array of characters representing Unicode string </param>
    /// <param name="pos"> start offset of characters to write </param>
    /// <param name="count"> number of characters to write </param>
    void Write(char[] str, int pos, int count);

    /// <param name="str"> Unicode string to write </param>
    void Write(string str);

    /// <param name="value"> Unicode string to write </param>
    /// <param name="pos"> starting position to write from </param>
    /// <param name="count"> number of characters to write </param>
    void Write(string value, int pos, int count);


    /// Writes a character as an ASCII character
    ///@param c character/byte to write in ASCII
    void WriteAscii(char c);

    /// Writes a character array as ASCII
    ///@param value character array to write from
    void WriteAscii(char[] value);

    /// Writes a character array as single byte ASCII
    ///@param value character array to write from
    ///@param pos starting position from which to write
    ///@param count number of array elements to write
    void WriteAscii(char[] value, int pos, int count);
    
    /// Writes a single byte as ASCII
    ///@param value byte to write as ASCII
    void WriteAscii(byte value);

    /// Writes a string as ASCII
    ///@param str string to write as ASCII
    void WriteAscii(string str);
    
    /// Writes a string as ASCII
    ///@param str string to write as ASCII
    ///@param pos starting position from which to write
    ///@param count number of array elements to write
    void WriteAscii(string str, int pos, int count);

    
    /// Writes a character surrogate pair
    ///@param c1 high order surrogate
    ///@param c2 low order surrogate
    void WriteSurrogates(char c1, char c2);

    /// Determines whether output will be in UTF-8 format
    ///@return true if output format is UTF-8, false otherwise
    bool Utf8();
 
    /// <summary>
    /// This overload takes len bytes starting at offset. Unlike the parameterless Utf8(), it
    /// returns nothing.
    /// </summary>
    void Utf8(byte[] array, int offset, int len);

    void Close();
  }
}
