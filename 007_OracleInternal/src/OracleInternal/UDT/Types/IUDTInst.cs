using System.Text.Json;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.TTC;
using OracleInternal.TTC.Accessors;
using OracleInternal.UDT.Common;

namespace OracleInternal.UDT.Types
{
  /// <summary>
  /// After ReleaseResource the object may be reused, so earlier state read from it should not be
  /// relied on.
  /// </summary>
  internal interface IUDTInst
  {
    UDTBasedType UDTType {get;}
    UDTDbType UDTDbType {get;}
    bool IsNull {get;}

    /// <summary>
    /// Release resources and ready object for reuse
    /// </summary>
    void ReleaseResource();
  }//Interface IUDTInst
}
