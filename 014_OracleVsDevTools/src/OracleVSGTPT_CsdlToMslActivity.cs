/*
 * Maps each entity type of a set to its own table, using IsTypeOf so that a fragment also covers
 * instances of derived types. Every table repeats the root type's key columns and carries only the
 * non-key properties declared on that type; inherited ones stay in the base type's table.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.Metadata.Edm;
using Microsoft.Data.Entity.Design.DatabaseGeneration;
using System.Activities;

namespace Oracle.VsDevTools
{
    public class OracleVSGTPT_CsdlToMslActivity : OracleVSGCsdlToMslActivity
    {
        protected override void WriteEntityTypeMappings(EntitySet entitySet)
        {
            string wsp3 = Whitespace(3);
            string wsp4 = Whitespace(4);

            string templateType = "<EntityTypeMapping TypeName=\"IsTypeOf({0})\">";
            string templateFragment = "<MappingFragment StoreEntitySet=\"{0}\">";

            IEnumerable<EntityType> entityTypes = MetadataWorkspaceExtensions.GetContainingTypes(entitySet, EDM);

            foreach (EntityType entityType in entityTypes)
            {
                m_MslStrBldr.Append(wsp3);
                m_MslStrBldr.AppendFormat(templateType, entityType.FullName);
                m_MslStrBldr.Append(Newline);

                m_MslStrBldr.Append(wsp4);
                // The fragment's store set comes from this type rather than the set's element
                // type, which gives one table per type.
                m_MslStrBldr.AppendFormat(templateFragment, 
                    GetEntityTypeName(entityType));
                m_MslStrBldr.Append(Newline);

                WriteProperties(entitySet, entityType);

                m_MslStrBldr.Append(wsp4);
                m_MslStrBldr.Append("</MappingFragment>");
                m_MslStrBldr.Append(Newline);

                m_MslStrBldr.Append(wsp3);
                m_MslStrBldr.Append("</EntityTypeMapping>");
                m_MslStrBldr.Append(Newline);
            }
        }

        protected override void WriteProperties(EntitySet entitySet, EntityType entityType)
        {
            string wsp5 = Whitespace(5);
            string templateSP = "<ScalarProperty Name=\"{0}\" ColumnName=\"{1}\" />";

            // Keys come from the root of the hierarchy, because derived types inherit them.
            foreach (EdmProperty property in  entityType.GetRootOrSelf().GetKeyProperties())
            {
                m_MslStrBldr.Append(wsp5);
                m_MslStrBldr.AppendFormat(templateSP, property.Name, property.Name);
                m_MslStrBldr.Append(Newline);
            }

            // Only properties declared on this exact type are written. Complex ones are flattened
            // using the property name as the column prefix.
            foreach (EdmProperty property in entityType.Properties.Except(entityType.GetKeyProperties()).Where(p => p.DeclaringType == entityType))
            {
                if (property.IsComplexProperty())
                {
                    WriteComplexProperty(property, property.Name, 5);
                    continue;
                }

                m_MslStrBldr.Append(wsp5);
                m_MslStrBldr.AppendFormat(templateSP, property.Name, property.Name);
                m_MslStrBldr.Append(Newline);
            }
        }
    }
}
