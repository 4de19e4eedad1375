using System;
using System.IO;
using System.Xml;

namespace Oracle.VsDevTools.SchemaCompare
{
  /// <summary>
  /// This class includes all the utility functions needed for SQLGenerator
  /// </summary>
  internal static class OracleScSqlGeneratorUtils
  {
    static OracleScSqlGeneratorUtils()
    {
    }

    /// <summary>
    /// returns the OracleScObjectType associated with the diff object.
    /// </summary>
    /// <param name="diffObj"></param>
    /// <returns></returns>
    internal static OracleScObjectType GetObjectType(OracleScBaseDifference diffObj)
    {
      if (diffObj == null)
      {
        return OracleScObjectType.None;
      }
         
      // The left operand is preferred. If both operands are null, this throws.
      IOracleScObject obj1 = diffObj.LeftOperand == null ? diffObj.RightOperand : diffObj.LeftOperand;
      return obj1.ObjectType;
    }

    /// <summary>
    /// Gets the "source" object from the diffObj. Depends on the diffDirection
    /// </summary>
    /// <param name="diff"></param>
    /// <param name="direction"></param>
    /// <returns></returns>
    internal static IOracleScObject GetSource(IOracleScBaseDifference diff, OracleScComparisonDirectionDisplay direction)
    {
      // In SourceToTarget the left operand is the source; in any other direction the roles swap.
      return direction == OracleScComparisonDirectionDisplay.SourceToTarget ? diff.LeftOperand : diff.RightOperand;
    }
    /// <summary>
    /// Gets the "target" object from the diffObj. Depends on the diffDirection.
    /// </summary>
    /// <param name="diff"></param>
    /// <param name="direction"></param>
    /// <returns></returns>
    internal static IOracleScObject GetTarget(IOracleScBaseDifference diff, OracleScComparisonDirectionDisplay direction)
    {
      return direction == OracleScComparisonDirectionDisplay.SourceToTarget ? diff.RightOperand : diff.LeftOperand;
    }

    /// <summary>
    /// Is the diffObj an object that needs to be created in the SRC/TGT schema?
    /// </summary>
    /// <param name="diffType"></param>
    /// <param name="diffDirection"></param>
    /// <returns></returns>
    internal static bool IsCreate(OracleScDifferenceType diffType, OracleScComparisonDirectionDisplay diffDirection)
    {
      // A create happens when the object is missing on the side being updated: the right side for
      // SourceToTarget, the left side for TargetToSource.
      if ((diffType == OracleScDifferenceType.RightOperandMissing && diffDirection == OracleScComparisonDirectionDisplay.SourceToTarget) ||
          (diffType == OracleScDifferenceType.LeftOperandMissing && diffDirection == OracleScComparisonDirectionDisplay.TargetToSource))
        return true;
      return false;

    }
    /// <summary>
    /// Is the diffObj an object that needs to be dropped/deleted from the SRC/TGT schema?
    /// </summary>
    /// <param name="diffType"></param>
    /// <param name="diffDirection"></param>
    /// <returns></returns>
    internal static bool IsDrop(OracleScDifferenceType diffType, OracleScComparisonDirectionDisplay diffDirection)
    {
      // This mirrors IsCreate: the object is missing on the side that drives the update, so the
      // existing copy is dropped.
      if ((diffType == OracleScDifferenceType.LeftOperandMissing && diffDirection == OracleScComparisonDirectionDisplay.SourceToTarget) ||
          (diffType == OracleScDifferenceType.RightOperandMissing && diffDirection == OracleScComparisonDirectionDisplay.TargetToSource))
        return true;
      return false;

    }
    /// <summary>
    /// Walk up the Parent(s) chain for an object and return the name for the
    /// schema object containing the object. This is so we can generate the
    /// SQL for the object in the correct schema.
    /// </summary>
    /// <param name="scObj"></param>
    /// <returns></returns>
    internal static string GetSchemaName(IOracleScObject scObj)
    {
      string schemaName = string.Empty;
      // scObj must not be null. An object with no schema ancestor yields an empty string.
      IOracleScParentEntity curEntity = scObj.Parent;
      while (curEntity != null && (!(curEntity is OracleScSchema)))
      {
        curEntity = (curEntity as IOracleScChildEntity)?.Parent;
      }
      if (curEntity != null)
      {
        schemaName = ((OracleScSchema)curEntity).Name;
      }
      return schemaName;
    }
    /// <summary>
    /// A vaguely sleazy function for determining what the "real name" is
    /// for a work item. We have to be careful when showing constraint names
    /// for the work items since they might have GUID'ish temporary names
    /// in the object.
    /// </summary>
    /// <param name="wi">Work item to check</param>
    /// <param name="diffDirection">Direction of compare</param>
    /// <returns>"Real Name" of workitem</returns>
    internal static string GetRealName(OracleScUpdateScriptWorkItem wi, OracleScComparisonDirectionDisplay diffDirection)
    {
      string realName = string.Empty;

      IOracleScObject srcobj = OracleScSqlGeneratorUtils.GetSource(wi.DiffObj, diffDirection);
      if (srcobj == null)
      {
        // Falls back to the target when the source side is missing, as with a drop.
        srcobj = OracleScSqlGeneratorUtils.GetTarget(wi.DiffObj, diffDirection);
      }
      realName = srcobj.Name;

      if (wi.WorkItemType == OracleScUpdateScriptWorkItemType.TableConstraint_ForeignKeyConstraint || 
          wi.WorkItemType == OracleScUpdateScriptWorkItemType.TableConstraint_OtherConstraint)
      {
        // Constraint work items take their name from the "Constraint Name" property instead of the
        // object name.
        realName = wi.Properties["Constraint Name"];
      }

      return realName;
    }
#region Debug code

    /// <summary>
    /// Calls to this method are removed unless DEBUG is defined.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG")]
    [System.Diagnostics.DebuggerStepThrough]
    internal static void DebugTraceXML(XmlDocument xml)
    {
      //
      // Tracing XML should only be debug code
      //

      try
      {

        XmlDocument d = new XmlDocument();
        
        // A copy is traced so that the caller's document is left unchanged.
        d.LoadXml(xml.OuterXml);

        MemoryStream memStream = new MemoryStream();
        XmlTextWriter xtw = new XmlTextWriter(memStream, null);
        xtw.Formatting = Formatting.Indented;
        d.Save(xtw);
        // The writer leaves the stream at its end, so it is rewound before reading.
        memStream.Seek(0, SeekOrigin.Begin);
        StreamReader sr = new StreamReader(memStream);
        OracleSVCDbg.WriteLine(sr.ReadToEnd());
        sr.Close();
        memStream.Close();
      }
      catch (Exception e)
      {
        OracleSVCDbg.WriteLine(e.Message);
      }
    }

#endregion

  }
}
