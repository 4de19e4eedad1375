// The schema compare script generator, which the schema compare documents and the GCS step
// create and call. For a difference it builds the SXML of the objects (the OracleSc*SXML
// classes), picks the DDL generator for the kind of difference (OracleScDDLGeneratorBuilder) and
// joins the statements they give.
using System;
using System.Collections.Generic;
using System.Text;
using Oracle.VsDevTools.SchemaCompare.UserInterface;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal partial class OracleScUpdateScriptGenerator
    {
        private string m_srcSchemaName;
        private string m_tgtSchemaName;
        private volatile bool m_bCancel = false;

        internal OracleScUpdateScriptGenerator(string srcSchemaName, string tgtSchemaName)
        {
            m_srcSchemaName = srcSchemaName;
            m_tgtSchemaName = tgtSchemaName;
        }

        internal void CancelComprehensivescriptGeneration()
        {
            m_bCancel = true;
        }

        internal void ResetCancelComprehensivescriptGeneration()
        {
            m_bCancel = false;
        }

        /// <summary>
        /// The script that brings the target of diffDirection in line with its source for the
        /// difference and every difference below it: drops first, then creates and alters.
        /// </summary>
        internal string GenerateUpdateScript(OracleScBaseDifference diffObj, OracleScComparisonDirectionDisplay diffDirection,
            List<SchemaCompareObjectTypes> excludeObjects, bool appendSchemaName, bool dropsOnly, bool createsOnly)
        {
            List<OracleScBaseDifference> drops = new List<OracleScBaseDifference>();
            List<OracleScBaseDifference> others = new List<OracleScBaseDifference>();
            CollectScriptedDifferences(diffObj, diffDirection, drops, others);

            StringBuilder sb = new StringBuilder();
            if (!createsOnly)
            {
                foreach (OracleScBaseDifference diff in drops)
                    AppendStatements(sb, GenerateObjectDDL(diff, diffDirection, excludeObjects, appendSchemaName));
            }
            if (!dropsOnly)
            {
                foreach (OracleScBaseDifference diff in others)
                    AppendStatements(sb, GenerateObjectDDL(diff, diffDirection, excludeObjects, appendSchemaName));
            }
            return sb.ToString();
        }

        // The DROP generator gives one statement with no line end, the others end each line.
        private static void AppendStatements(StringBuilder sb, string ddl)
        {
            sb.Append(ddl);
            if (ddl.Length > 0 && !ddl.EndsWith("\n"))
                sb.AppendLine();
        }

        /// <summary>
        /// The creation script of one object.
        /// </summary>
        internal string GenerateCreateScript(IOracleScObject obj, List<SchemaCompareObjectTypes> excludeObjects)
        {
            OracleScSXMLObject sxml = BuildSXMLObject(obj.ObjectType);
            OracleScBaseDDLGenerator generator = OracleScDDLGeneratorBuilder.GetDDLGenerator(obj.ObjectType, OracleScDifferenceType.RightOperandMissing);
            if (sxml == null || generator == null)
                return string.Empty;
            if (!sxml.LoadFromObj(obj, OracleScSqlGeneratorUtils.GetSchemaName(obj), excludeObjects, false))
                return string.Empty;
            return generator.GenerateDDL(sxml);
        }

        // The object differences (of types that have SXML) at or below diffObj, in tree order;
        // an object that is created or dropped whole is not descended into.
        private void CollectScriptedDifferences(IOracleScBaseDifference diffObj, OracleScComparisonDirectionDisplay diffDirection,
            List<OracleScBaseDifference> drops, List<OracleScBaseDifference> others)
        {
            if (diffObj == null || diffObj.Type == OracleScDifferenceType.Identical)
                return;
            if (m_bCancel)
                throw new UserCancelProcessingException();

            OracleScBaseDifference diff = diffObj as OracleScBaseDifference;
            if (diff != null && diff.ObjectDifferenceType == OracleScObjectDifferenceType.Object
                && (diff.LeftOperand != null || diff.RightOperand != null)
                && BuildSXMLObject(OracleScSqlGeneratorUtils.GetObjectType(diff)) != null)
            {
                if (OracleScSqlGeneratorUtils.IsDrop(diff.Type, diffDirection))
                    drops.Add(diff);
                else
                    others.Add(diff);
                return;
            }

            List<IOracleScBaseDifference> children = diffObj.Children;
            if (children == null)
                return;
            foreach (IOracleScBaseDifference child in children)
                CollectScriptedDifferences(child, diffDirection, drops, others);
        }

        private string GenerateObjectDDL(OracleScBaseDifference diff, OracleScComparisonDirectionDisplay diffDirection,
            List<SchemaCompareObjectTypes> excludeObjects, bool appendSchemaName)
        {
            OracleScObjectType objType = OracleScSqlGeneratorUtils.GetObjectType(diff);
            // The builder reads the difference left to right: seen from the other direction, a
            // missing left operand means a create and a missing right operand a drop.
            OracleScDifferenceType diffType = diff.Type;
            if (OracleScSqlGeneratorUtils.IsCreate(diffType, diffDirection))
                diffType = OracleScDifferenceType.RightOperandMissing;
            else if (OracleScSqlGeneratorUtils.IsDrop(diffType, diffDirection))
                diffType = OracleScDifferenceType.LeftOperandMissing;

            OracleScBaseDDLGenerator generator = OracleScDDLGeneratorBuilder.GetDDLGenerator(objType, diffType);
            if (generator == null)
                return string.Empty;

            OracleScSXMLObject sxml = (diffType == OracleScDifferenceType.LeftOperandMissing)
                ? new OracleScDropSXMLObject(objType, m_srcSchemaName, m_tgtSchemaName)
                : BuildSXMLObject(objType);
            if (diffType != OracleScDifferenceType.Different)
            {
                // An object the target lacks is created whole from the source object, one only
                // the target has is dropped; both in the target schema.
                IOracleScObject obj = (diffType == OracleScDifferenceType.RightOperandMissing)
                    ? OracleScSqlGeneratorUtils.GetSource(diff, diffDirection)
                    : OracleScSqlGeneratorUtils.GetTarget(diff, diffDirection);
                string schemaName = String.IsNullOrEmpty(m_tgtSchemaName) ? OracleScSqlGeneratorUtils.GetSchemaName(obj) : m_tgtSchemaName;
                if (!sxml.LoadFromObj(obj, schemaName, excludeObjects, appendSchemaName))
                    return string.Empty;
            }
            else if (!sxml.LoadFromDiff(diff, diffDirection, excludeObjects, appendSchemaName))
                return string.Empty;
            return generator.GenerateDDL(sxml);
        }

        // The SXML builder of an object type; null for the types that are scripted with their
        // parent (columns, constraints of a table ...).
        private OracleScSXMLObject BuildSXMLObject(OracleScObjectType objType)
        {
            switch (objType)
            {
                case OracleScObjectType.RelationalTable:
                    return new OracleScRelationalTableSXML(true, m_srcSchemaName, m_tgtSchemaName);
                case OracleScObjectType.XMLTable:
                    return new OracleScXMLTableSXML(true, m_srcSchemaName, m_tgtSchemaName);
                case OracleScObjectType.RelationalView:
                    return new OracleScRelationalViewSXML(m_srcSchemaName, m_tgtSchemaName);
                case OracleScObjectType.XMLView:
                    return new OracleScXMLViewSXML(m_srcSchemaName, m_tgtSchemaName);
                case OracleScObjectType.Sequence:
                    return new OracleScSequenceSXML(m_srcSchemaName, m_tgtSchemaName);
                case OracleScObjectType.Synonym:
                    return new OracleScSynonymSXML(m_srcSchemaName, m_tgtSchemaName);
                case OracleScObjectType.Role:
                    return new OracleScRoleSXML(m_srcSchemaName, m_tgtSchemaName);
                case OracleScObjectType.User:
                    return new OracleScUserSXML(m_srcSchemaName, m_tgtSchemaName);
                case OracleScObjectType.DbLink:
                    return new OracleScDBLinkSXML(m_srcSchemaName, m_tgtSchemaName);
                case OracleScObjectType.Package:
                    return new OracleScPackageSXML(m_srcSchemaName, m_tgtSchemaName);
                case OracleScObjectType.Procedure:
                case OracleScObjectType.Function:
                    return new OracleScCodeObjectSXML(objType, m_srcSchemaName, m_tgtSchemaName);
                case OracleScObjectType.TableTrigger:
                case OracleScObjectType.ViewTrigger:
                case OracleScObjectType.SchemaTrigger:
                case OracleScObjectType.DatabaseTrigger:
                    return new OracleScTriggerSXML(m_srcSchemaName, m_tgtSchemaName);
                default:
                    return null;
            }
        }
    }
}
