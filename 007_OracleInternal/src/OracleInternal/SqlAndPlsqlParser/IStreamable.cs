/*
 * Contract for objects that write themselves to, and read themselves from, streams.
 */
namespace OracleInternal.SqlAndPlsqlParser
{
  internal interface IStreamable
  {
    int WriteToStream( OutputStream ostrm );
    int ReadFromStream( InputStream istrm );
  }
}
