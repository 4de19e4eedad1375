/*
 * Maps an inheritance hierarchy onto one table per entity set: every type in the set gets a
 * fragment over the table of the set's base element type. When the set holds more than one type, a
 * condition on a __Disc__ column carrying the type's name tells the rows apart. Properties,
 * inherited ones included, map to columns of the same name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Metadata.Edm;
using Microsoft.Data.Entity.Design.DatabaseGeneration;
using System.Activities;

namespace Oracle.VsDevTools
{
    public class OracleVSGTPH_CsdlToMslActivity : OracleVSGCsdlToMslActivity
    {
        protected override void WriteEntityTypeMappings(EntitySet entitySet)
        {
            string wsp3 = Whitespace(3);
            string wsp4 = Whitespace(4);
            string wsp5 = Whitespace(5);

            string templateType = "<EntityTypeMapping TypeName=\"{0}\">";
            string templateFragment = "<MappingFragment StoreEntitySet=\"{0}\">";
            string templateCondition = "<Condition ColumnName=\"__Disc__\" Value=\"{0}\" />";

            IEnumerable<EntityType> entityTypes = MetadataWorkspaceExtensions.GetContainingTypes(entitySet, EDM);
            // A lone type needs no discriminator. Person plus Employee gives two fragments with
            // Value="Person" and Value="Employee", while Person alone gets no condition.
            bool moreThanOneSingleType = entityTypes.Count() > 1;

            foreach (EntityType entityType in entityTypes)
            {
                m_MslStrBldr.Append(wsp3);
                m_MslStrBldr.AppendFormat(templateType, entityType.FullName);

                m_MslStrBldr.Append(Newline);

                m_MslStrBldr.Append(wsp4);
                m_MslStrBldr.AppendFormat(templateFragment, GetEntityTypeName(entitySet.ElementType));
                m_MslStrBldr.Append(Newline);

                WriteProperties(entitySet, entityType);

                if (moreThanOneSingleType)
                {
                    m_MslStrBldr.Append(wsp5);
                    m_MslStrBldr.AppendFormat(templateCondition, entityType.Name);
                    m_MslStrBldr.Append(Newline);
                }

                m_MslStrBldr.Append(wsp4);
                m_MslStrBldr.Append("</MappingFragment>");
                m_MslStrBldr.Append(Newline);

                m_MslStrBldr.Append(wsp3);
                m_MslStrBldr.Append("</EntityTypeMapping>");
                m_MslStrBldr.Append(Newline);
            }
        }

        /// <summary>
        /// The keys of the set's element type come first. Then come all other properties of the
        /// type and its base types, with keys removed and duplicates dropped. Complex properties
        /// are flattened from level 5, using the property name as the column prefix.
        /// </summary>
        protected override void WriteProperties(EntitySet entitySet, EntityType entityType)
        {
            string wsp5 = Whitespace(5);
            string templateSP = "<ScalarProperty Name=\"{0}\" ColumnName=\"{1}\" />";
            
            foreach (EdmProperty property in entitySet.ElementType.GetKeyProperties())
            {
                m_MslStrBldr.Append(wsp5);
                m_MslStrBldr.AppendFormat(templateSP, property.Name, property.Name);
                m_MslStrBldr.Append(Newline);
            }

            foreach (EdmProperty property in OracleUILEFMWExtensions.GetPropertiesInAllBaseTypes(entityType).Except(entitySet.ElementType.GetKeyProperties()).Distinct())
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
