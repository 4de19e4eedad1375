/*
 * Joins the custom and base UDT instance contracts and exposes a byte image.
 */
namespace OracleInternal.UDT.Types
{
  internal interface IUDTCustomBuiltInInst : IUDTCustomInst, IUDTInst
  {
    byte[] OracleBytes {get;}
  }
}
