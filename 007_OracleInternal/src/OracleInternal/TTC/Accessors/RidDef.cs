/*
 * Fixed-width ROWID parts whose field sizes sum to 13 bytes.
 */
namespace OracleInternal.TTC.Accessors
{
  // Contains an extended ROWID 
  internal struct RidDef
  {
    internal uint      ridobjnum;
    internal ushort    idfilenum;
    /// <summary>
    /// filler is a one-byte field between the file and block numbers.
    /// </summary>
    internal byte      filler;
    internal uint      ridblocknum;
    internal ushort    ridslotnum;
  };
}
