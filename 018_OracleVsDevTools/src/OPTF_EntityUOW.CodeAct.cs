/*
 * Builds entity-to-store mapping XML text by appending to the shared m_MslStrBldr for two ways of
 * storing an inheritance hierarchy. In the first class, every type in an entity set maps to one
 * store entity set, separated by a discriminator condition. In the second class, each type maps to
 * its own store entity set. Both classes override WriteEntityTypeMappings, which opens the
 * EntityTypeMapping and MappingFragment tags, calls WriteProperties to fill the fragment, then
 * closes them. Because all output goes into one builder, the order of the appends fixes the XML
 * nesting.
 */
using System;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;
using System.Linq.Expressions;
using Microsoft.Data.Entity.Design.DatabaseGeneration;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Maps all types held by an entity set onto the single store entity set named after the set's
    /// element type.
    /// </summary>
    public class OracleVSGTPH_CsdlToMslActivity : OracleVSGCsdlToMslActivity
    {
        /// <summary>
        /// Writes storage entity type mappings.
        /// </summary>
        /// <param name="entitySet"></param>
        protected override void WriteEntityTypeMappings(EntitySet entitySet)
        {
            string cspace = Whitespace(3);
            string sspace = Whitespace(4);
            string sspace1 = Whitespace(5);
            string entityTypeMapping = "<EntityTypeMapping TypeName=\"{0}\">";
            string mappingFragment = "<MappingFragment StoreEntitySet=\"{0}\">";
            string condition = "<Condition ColumnName=\"__Disc__\" Value=\"{0}\" />";

            // Counting the types decides whether a discriminator is needed: base Person plus
            // subtype Employee gives 2, so each fragment gets a Condition; a set with only Person
            // gives 1 and no Condition is written.
            IEnumerable<EntityType> entityTypes = entitySet.GetContainingTypes(EDM);
            bool entityTypesMany = entityTypes.Count() > 1;

            foreach (EntityType entityType in entityTypes)
            {
                this.m_MslStrBldr.Append(cspace);
                this.m_MslStrBldr.AppendFormat(entityTypeMapping, entityType.FullName);
                this.m_MslStrBldr.Append(Newline);
                this.m_MslStrBldr.Append(sspace);
                // The store set name comes from entitySet.ElementType rather than entityType, so
                // every fragment in the loop targets the same store entity set.
                this.m_MslStrBldr.AppendFormat(mappingFragment, this.GetEntityTypeName(entitySet.ElementType));
                this.m_MslStrBldr.Append(Newline);

                // Properties are written before the Condition, so the condition line follows the
                // scalar properties inside the fragment.
                this.WriteProperties(entitySet, entityType);

                if (entityTypesMany)
                {
                    this.m_MslStrBldr.Append(sspace1);
                    // The discriminator value is the type's short Name, not its FullName, and it
                    // is always written against the fixed column __Disc__, so that column must
                    // hold these names.
                    this.m_MslStrBldr.AppendFormat(condition, entityType.Name);
                    this.m_MslStrBldr.Append(Newline);
                }

                this.m_MslStrBldr.Append(sspace);
                this.m_MslStrBldr.Append("</MappingFragment>");
                this.m_MslStrBldr.Append(Newline);
                this.m_MslStrBldr.Append(cspace);
                this.m_MslStrBldr.Append("</EntityTypeMapping>");
                this.m_MslStrBldr.Append(Newline);
            }
        }

        /// <summary>
        /// Writes entity scalar properties.
        /// </summary>
        /// <param name="entitySet"></param>
        /// <param name="entityType"></param>
        protected override void WriteProperties(EntitySet entitySet, EntityType entityType)
        {
            // Indent level 5 places these lines one step inside the MappingFragment line written
            // at level 4, and WriteComplexProperty receives the same 5.
            string sspace = Whitespace(5);
            string scalarProperty = "<ScalarProperty Name=\"{0}\" ColumnName=\"{1}\" />";

            //Write keys
            foreach (EdmProperty keyProperty in entitySet.ElementType.GetKeyProperties())
            {
                this.m_MslStrBldr.Append(sspace);
                this.m_MslStrBldr.AppendFormat(scalarProperty, keyProperty.Name, keyProperty.Name);
                this.m_MslStrBldr.Append(Newline);
            }

            //Write properties
            foreach (EdmProperty property in entityType.GetPropertiesInAllBaseTypes().Except(entitySet.ElementType.GetKeyProperties()).Distinct())
            {
                // The loop covers inherited properties minus the element type's keys, with
                // Distinct dropping repeats; for Employee(Salary) under Person(Id key, Name), this
                // writes Id, then Name and Salary, each mapped to a column with its own name.
                if (property.IsComplexProperty())
                {
                    this.WriteComplexProperty(property, property.Name, 5);
                }
                else
                {
                    this.m_MslStrBldr.Append(sspace);
                    this.m_MslStrBldr.AppendFormat(scalarProperty, property.Name, property.Name);
                    this.m_MslStrBldr.Append(Newline);
                }
            }
        }
    }

    /// <summary>
    /// Gives each type in the entity set its own store entity set, with no discriminator condition.
    /// </summary>
    public class OracleVSGTPT_CsdlToMslActivity : OracleVSGCsdlToMslActivity
    {
        /// <summary>
        /// Writes storage entity type mappings.
        /// </summary>
        /// <param name="entitySet"></param>
        protected override void WriteEntityTypeMappings(EntitySet entitySet)
        {
            string cspace = Whitespace(3);
            string sspace = Whitespace(4);
            string sspace1 = Whitespace(5);
            // The IsTypeOf wrapper makes each mapping apply to the named type and to types derived
            // from it.
            string entityTypeMapping = "<EntityTypeMapping TypeName=\"IsTypeOf({0})\">";
            string mappingFragment = "<MappingFragment StoreEntitySet=\"{0}\">";

            foreach (EntityType entityType in entitySet.GetContainingTypes(EDM))
            {
                this.m_MslStrBldr.Append(cspace);
                this.m_MslStrBldr.AppendFormat(entityTypeMapping, entityType.FullName);
                this.m_MslStrBldr.Append(Newline);

                this.m_MslStrBldr.Append(sspace);
                // Unlike the single-set mapping, the store set name comes from each entityType, so
                // every type gets its own fragment target.
                this.m_MslStrBldr.AppendFormat(mappingFragment, this.GetEntityTypeName(entityType));
                this.m_MslStrBldr.Append(Newline);

                this.WriteProperties(entitySet, entityType);

                this.m_MslStrBldr.Append(sspace);
                this.m_MslStrBldr.Append("</MappingFragment>");
                this.m_MslStrBldr.Append(Newline);
                this.m_MslStrBldr.Append(cspace);
                this.m_MslStrBldr.Append("</EntityTypeMapping>");
                this.m_MslStrBldr.Append(Newline);
            }
        }

        /// <summary>
        /// Writes entity scalar properties.
        /// </summary>
        /// <param name="entitySet"></param>
        /// <param name="entityType"></param>
        protected override void WriteProperties(EntitySet entitySet, EntityType entityType)
        {
            // Keys are taken from the root of the hierarchy, so each derived type's fragment
            // repeats the root key columns under the same names.
            string sspace = Whitespace(5);
            string scalarProperty = "<ScalarProperty Name=\"{0}\" ColumnName=\"{1}\" />";

            //Write keys of the origin type to which the entity belongs
            foreach (EdmProperty keyProperty in entityType.GetRootOrSelf().GetKeyProperties())
            {
                this.m_MslStrBldr.Append(sspace);
                this.m_MslStrBldr.AppendFormat(scalarProperty, keyProperty.Name, keyProperty.Name);
                this.m_MslStrBldr.Append(Newline);
            }

            //Write properties
            foreach (EdmProperty property in entityType.Properties.Except(entityType.GetKeyProperties())
                .Where(p => (object)p.DeclaringType == (object)entityType))
            {
                // Only properties declared directly on this type pass the reference check on
                // DeclaringType: for Employee(Salary) under Person(Id, Name), Employee's fragment
                // gets Id and Salary, while Name is written in Person's fragment.
                if (property.IsComplexProperty())
                {
                    this.WriteComplexProperty(property, property.Name, 5);
                }
                else
                {
                    this.m_MslStrBldr.Append(sspace);
                    this.m_MslStrBldr.AppendFormat(scalarProperty, property.Name, property.Name);
                    this.m_MslStrBldr.Append(Newline);
                }
            }
        }
    }
}
