/*
 * Fills in the entity type mapping hooks for table-per-hierarchy output, where every type in an
 * entity set maps to the single store set named after the set's element type.
 * WriteEntityTypeMappings writes one EntityTypeMapping and MappingFragment per containing type and
 * calls WriteProperties inside each. When the set holds more than one type, each fragment also
 * gets a condition on the __Disc__ column whose value is the type's name.
 */
using System.Data.Metadata.Edm;
using System.Linq;
using Microsoft.Data.Entity.Design.DatabaseGeneration;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// represents the &lt;MSL&gt; portion of an SSDL file for the TPH inheritance
    /// conversion activity
    /// </summary>
    public class OracleVSGTPH_CsdlToMslActivity : OracleVSGCsdlToMslActivity
    {
        /// <summary>
        /// populates an XML if an instance of &lt;EntityTypeMapping&gt; 
        /// </summary>
        protected override void WriteEntityTypeMappings(EntitySet entitySet)
        {
            string entityTypeIndent = Whitespace(3);
            string mappingFragmentIndent = Whitespace(4);
            string conditionIndent = Whitespace(5);

            string typeHeader = @"<EntityTypeMapping TypeName=""{0}"">";
            string fragmentHeader = @"<MappingFragment StoreEntitySet=""{0}"">";
            string conditionHeader = @"<Condition ColumnName=""__Disc__"" Value=""{0}"" />";

            var containingTypes = entitySet.GetContainingTypes(this.EDM);
            // Conditions are needed only to tell types apart: a set holding Person and Employee
            // gets Value="Person" and Value="Employee" conditions, while a set of one type gets
            // none.
            bool useConditions = containingTypes.Count() > 1;

            foreach (var containingType in containingTypes)
            {
                m_MslStrBldr.Append(entityTypeIndent);
                m_MslStrBldr.AppendFormat(typeHeader, containingType.FullName);
                m_MslStrBldr.Append(Newline);

                m_MslStrBldr.Append(mappingFragmentIndent);
                // Every fragment targets the table named after the set's element type, not the
                // containing type, so all types share one table.
                m_MslStrBldr.AppendFormat(fragmentHeader,
                    this.GetEntityTypeName(entitySet.ElementType));
                m_MslStrBldr.Append(Newline);

                WriteProperties(entitySet, containingType);

                if (useConditions)
                {
                    m_MslStrBldr.Append(conditionIndent);
                    m_MslStrBldr.AppendFormat(conditionHeader, containingType.Name);
                    m_MslStrBldr.Append(Newline);
                }

                m_MslStrBldr.Append(mappingFragmentIndent);
                m_MslStrBldr.Append(@"</MappingFragment>");
                m_MslStrBldr.Append(Newline);
                
                m_MslStrBldr.Append(entityTypeIndent);
                m_MslStrBldr.Append(@"</EntityTypeMapping>");
                m_MslStrBldr.Append(Newline);
            }
        } // WriteEntityTypeMappings
      
        /// <summary>
        /// populates an XML if an instance of &lt;EntityTypeMapping&gt; 
        /// </summary>
        /// <param name="entitySet">the entity set of corresponding type(s)</param>
        /// <param name="entityType">the entity type with properties to write out</param>
        protected override void WriteProperties(EntitySet entitySet, EntityType entityType)
        {
            string scalarPropertyIndent = Whitespace(5);

            string scalarPropertyHeader = @"<ScalarProperty Name=""{0}"" ColumnName=""{1}"" />";

            // Key columns come from the set's element type, and each keeps its property name as
            // the column name.
            foreach (EdmProperty keyProp in entitySet.ElementType.GetKeyProperties())
            {
                m_MslStrBldr.Append(scalarPropertyIndent);
                m_MslStrBldr.AppendFormat(scalarPropertyHeader, keyProp.Name, keyProp.Name);
                m_MslStrBldr.Append(Newline);
            }

            // Takes properties of the type and all its base types except the keys, so a derived
            // type's fragment also maps the inherited columns of the shared table.
            var nonKeyProps = entityType.GetPropertiesInAllBaseTypes().Except
                (entitySet.ElementType.GetKeyProperties()).Distinct();

            foreach (EdmProperty prop in nonKeyProps)
            {
                if (prop.IsComplexProperty())
                {
                    // A complex property starts its column prefix with its own name and is written
                    // at indent level 5.
                    WriteComplexProperty(prop, prop.Name, 5);
                }
                else
                {
                    m_MslStrBldr.Append(scalarPropertyIndent);
                    m_MslStrBldr.AppendFormat(scalarPropertyHeader, prop.Name, prop.Name);
                    m_MslStrBldr.Append(Newline);
                }
            }
        } // WriteProperties
    } // class OracleVSGTPH_CsdlToMslActivity
} // namespace Oracle.VsDevTools
