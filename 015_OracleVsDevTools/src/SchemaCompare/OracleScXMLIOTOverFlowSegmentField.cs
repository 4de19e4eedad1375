/*
 * Typed object field for OracleScXMLIOTOverFlowSegment values whose FieldType is fixed to
 * XMLIOTOverFlowSegment for every instance.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
  /// <summary>
  /// OracleScXMLIOTOverFlowSegmentField
  /// </summary>
  internal class OracleScXMLIOTOverFlowSegmentField : OracleScObjectField<OracleScXMLIOTOverFlowSegment>
  {
    /// <summary>
    /// FieldType
    /// </summary>
    public override OracleScObjectType FieldType
    {
      get { return OracleScObjectType.XMLIOTOverFlowSegment; }
    }
  }
}
