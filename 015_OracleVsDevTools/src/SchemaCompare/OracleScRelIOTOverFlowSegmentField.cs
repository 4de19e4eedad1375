/*
 * Typed object field for OracleScRelIOTOverFlowSegment values whose FieldType is fixed to
 * RelIOTOverFlowSegment for every instance.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
  /// <summary>
  /// OracleScRelIOTOverFlowSegmentField
  /// </summary>
  internal class OracleScRelIOTOverFlowSegmentField : OracleScObjectField<OracleScRelIOTOverFlowSegment>
  {
    /// <summary>
    /// FieldType
    /// </summary>
    public override OracleScObjectType FieldType
    {
      get { return OracleScObjectType.RelIOTOverFlowSegment; }
    }
  }
}
