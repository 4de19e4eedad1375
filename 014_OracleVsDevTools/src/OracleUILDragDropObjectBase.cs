namespace Oracle.VsDevTools
{
  /// <summary>
  /// Base class for drag drop data.
  /// </summary>
  internal abstract class OracleUILDragDropObjectBase
  {
    internal readonly OracleVSGDragDropObjectBase VSGDragDropObject;
    /// <summary>
    /// Each derived class should implement to return appropriate subclass.
    /// </summary>
    protected abstract OracleVSGDragDropObjectBase CreateVSGDragDropObject();

    internal OracleUILDragDropObjectBase()
    {
      // This virtual call runs before the derived constructor body, so derived fields are still
      // unset when the override executes.
      VSGDragDropObject = CreateVSGDragDropObject();
    }
  }
}
