namespace Oracle.VsDevTools
{
  /// <summary>
  /// Class for drag drop data of text.
  /// </summary>
  internal sealed class OracleUILDragDropText : OracleUILDragDropObjectBase
  {
    internal readonly string Text;

    internal OracleUILDragDropText(string text)
    {
      Text = text;
    }

    /// <summary>
    /// Called by base class primarily to return appropriate VSG object.
    /// </summary>
    protected override OracleVSGDragDropObjectBase CreateVSGDragDropObject()
    {
      // Runs from the base constructor before Text is assigned, so Text is still null at this
      // point.
      return new OracleVSGDragDropText(this);
    }
  }
}
