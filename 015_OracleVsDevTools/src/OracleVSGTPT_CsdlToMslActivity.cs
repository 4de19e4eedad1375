/*
 * Fills in the entity type mapping hooks for table-per-type output, where each type in an entity
 * set maps to its own table. Each containing type gets an EntityTypeMapping wrapped in IsTypeOf, a
 * MappingFragment for the table named after that type, and the properties written by
 * WriteProperties.
 */
using System.Data.Metadata.Edm;
using System.Linq;
using Microsoft.Data.Entity.Design.DatabaseGeneration;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// represents the &lt;MSL&gt; portion of an SSDL file for the TPT inheritance
    /// conversion activity
    /// </summary>
    public class OracleVSGTPT_CsdlToMslActivity : OracleVSGCsdlToMslActivity
    {
        /// <summary>
        /// populates an XML if an instance of &lt;EntityTypeMapping&gt; 
        /// </summary>
        protected override void WriteEntityTypeMappings(EntitySet entitySet)
        {
            string entityTypeIndent = Whitespace(3);
            string mappingFragmentIndent = Whitespace(4);
            string typeHeader = @"<EntityTypeMapping TypeName=""IsTypeOf({0})"">";
            string fragmentHeader = @"<MappingFragment StoreEntitySet=""{0}"">";

            foreach (var containingType in entitySet.GetContainingTypes(this.EDM))
            {
                m_MslStrBldr.Append(entityTypeIndent);
                m_MslStrBldr.AppendFormat(typeHeader, containingType.FullName);
                m_MslStrBldr.Append(Newline);

                m_MslStrBldr.Append(mappingFragmentIndent);
                // The store set is the containing type's own table, unlike TPH, where every type
                // uses the element type's table.
                m_MslStrBldr.AppendFormat(fragmentHeader, this.GetEntityTypeName(containingType));
                m_MslStrBldr.Append(Newline);

                WriteProperties(entitySet, containingType);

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

            // Keys are taken from the root of the hierarchy, so every table in the hierarchy maps
            // the same key columns under the same names.
            foreach (EdmProperty keyProp in entityType.GetRootOrSelf().GetKeyProperties())
            {
                m_MslStrBldr.Append(scalarPropertyIndent);
                m_MslStrBldr.AppendFormat(scalarPropertyHeader, keyProp.Name, keyProp.Name);
                m_MslStrBldr.Append(Newline);
            }

            // Only non-key properties declared on this type itself are mapped here; inherited ones
            // are written in the fragment of the base type that declares them. For Employee
            // deriving from Person, Person's Name goes only to Person's table and Employee's
            // Salary only to Employee's.
            var nonKeyProps = entityType.Properties.Except(entityType.GetKeyProperties()).Where
                (p => p.DeclaringType == entityType);

            foreach (EdmProperty prop in nonKeyProps)
            {
                if (prop.IsComplexProperty())
                {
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
    } // class OracleVSGTPT_CsdlToMslActivity
} // namespace Oracle.VsDevTools
