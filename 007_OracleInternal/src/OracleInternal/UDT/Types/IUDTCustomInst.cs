namespace OracleInternal.UDT.Types
{
  /// <summary>
  /// An instance built from an application (custom) value, ready to be pickled.
  /// </summary>
  internal interface IUDTCustomInst : IUDTInst
  {
  }

  /// <summary>
  /// A custom instance of a named type (object or collection).
  /// </summary>
  internal interface IUDTCustomNamedInst : IUDTCustomInst
  {
  }
}
