/*
 * Generates SSDL storage XML from the conceptual model for joined-table inheritance, so every
 * entity type, derived or not, gets its own table. Each override appends XML text to the shared
 * m_SsdlStrBldr, indented with Whitespace(n) and ended with Newline, so the output order follows
 * the order in which the overrides are invoked. Many-to-many associations become a join table with
 * two foreign-key associations, one to each end's table. Each derived type gets an extra
 * association linking its table to its base type's table. Names built here from GetEntityTypeName,
 * SsdlModelNamespace, association names and the "FK_" patterns must agree across methods, or the
 * SSDL references will not resolve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Metadata.Edm;
using Microsoft.Data.Entity.Design.DatabaseGeneration;
using Microsoft.Data.Entity.Design.VisualStudio;
using Microsoft.Data.Entity.Design.Version;
using System.Data;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.Build.Utilities;
using Microsoft.Build.Framework;
using Microsoft.Build.Tasks;
using Microsoft.VisualStudio;
using Oracle.VsDevTools;


namespace Oracle.VsDevTools
{
    /// <summary>
    /// Derived types are written as separate tables holding only their declared properties plus the
    /// root key, and they are linked to the base table through the inheritance associations written
    /// below.
    /// </summary>
    public class OracleVSGTPT_CsdlToSsdlActivity : OracleVSGCsdlToSsdlActivity
    {
        // Writes an EntitySet for each entity type and for each many-to-many join table.
        protected override void WriteEntitySets()
        {
            string whitespace = Whitespace(3);
            // Placeholders are set name, namespace-qualified entity type and schema; if
            // GetEntityTypeName returns "Order" and SsdlModelNamespace is "M.Store", the type
            // attribute becomes "M.Store.Order".
            string entitySetFormatStr = "<EntitySet Name=\"{0}\" EntityType=\"{1}\" store:Type=\"Tables\" Schema=\"{2}\" />";

            // Write an EntitySet for each concrete entity type (for entity table)
            foreach (EntityType entityType in EDM.GetAllEntityTypes())
            {
                // The same name is used for the set and the type, and WriteEntityTypes and the End
                // EntitySet values in WriteAssociationSets call the same helper, so all three stay
                // aligned.
                string entitySetName = GetEntityTypeName(entityType);
                m_SsdlStrBldr.Append(whitespace);
                m_SsdlStrBldr.AppendFormat(entitySetFormatStr, entitySetName, SsdlModelNamespace + "." + entitySetName, DatabaseSchemaName);
                m_SsdlStrBldr.Append(Newline);
            }

            // Write an EntitySet for join tables
            foreach (AssociationSet set in EDM.GetAllAssociationSets().Where(set => set.GetAssociation().IsManyToMany()))
            {
                m_SsdlStrBldr.Append(whitespace);
                // The join table's type name is the association type name, which matches the Type
                // used for the join-table End in WriteEndsManyToMany1 and WriteEndsManyToMany2.
                m_SsdlStrBldr.AppendFormat(entitySetFormatStr, set.Name, SsdlModelNamespace + "." + set.ElementType.Name, DatabaseSchemaName);
                m_SsdlStrBldr.Append(Newline);
            }

        }

        #region Helper Functions (Overriden)

        /// <summary>
        /// Emits three kinds of AssociationSet: two per many-to-many association (entity table to
        /// join table), one per other association, and one per derived entity type for its
        /// inheritance link.
        /// </summary>
        protected override void WriteAssociationSets()
        {
            string whitespace1 = Whitespace(3);
            string whitespace2 = Whitespace(4);
            string associationSetXSD = "<AssociationSet Name=\"{0}\" Association=\"{1}\">";
            string endXSD = "<End Role=\"{0}\" EntitySet=\"{1}\" />";

            // Write an AssociationSet for association types
            foreach (AssociationSet set in EDM.GetAllAssociationSets())
            {
                AssociationType associationType = set.GetAssociation();

                // An association missing either end produces no AssociationSet at all, without any
                // error.
                if (associationType.GetEnd1() != null && associationType.GetEnd2() != null)
                {
                    string end1EntityTypeName = GetEntityTypeName(associationType.GetEnd1().GetEntityType());
                    string end2EntityTypeName = GetEntityTypeName(associationType.GetEnd2().GetEntityType());

                    if (associationType.IsManyToMany())
                    {
                        // With set "OrderProducts", association "OrderProduct" and ends "Order"
                        // and "Product", this gives sets FK_OrderProducts_Order and
                        // FK_OrderProducts_Product, with types FK_OrderProduct_Order and
                        // FK_OrderProduct_Product.
                        string ssdl1AssocationSetName = "FK_" + set.Name + "_" + associationType.GetEnd1().Name;
                        string ssdl2AssocationSetName = "FK_" + set.Name + "_" + associationType.GetEnd2().Name;
                        string ssdl1AssocationTypeName = "FK_" + associationType.Name + "_" + associationType.GetEnd1().Name;
                        string ssdl2AssocationTypeName = "FK_" + associationType.Name + "_" + associationType.GetEnd2().Name;

                        // write first association set
                        m_SsdlStrBldr.Append(whitespace1);
                        m_SsdlStrBldr.AppendFormat(associationSetXSD, ssdl1AssocationSetName, SsdlModelNamespace + "." + ssdl1AssocationTypeName);
                        m_SsdlStrBldr.Append(Newline);
                        m_SsdlStrBldr.Append(whitespace2);
                        m_SsdlStrBldr.AppendFormat(endXSD, associationType.GetEnd1().Name, end1EntityTypeName);
                        m_SsdlStrBldr.Append(Newline);
                        m_SsdlStrBldr.Append(whitespace2);
                        // The join-table end uses the association type name as its role and the
                        // association set name as its EntitySet, which matches the join-table
                        // EntitySet from WriteEntitySets.
                        m_SsdlStrBldr.AppendFormat(endXSD, associationType.Name, set.Name);
                        m_SsdlStrBldr.Append(Newline);
                        m_SsdlStrBldr.Append(whitespace1);
                        m_SsdlStrBldr.Append("</AssociationSet>");
                        m_SsdlStrBldr.Append(Newline);

                        // write second association set
                        m_SsdlStrBldr.Append(whitespace1);
                        m_SsdlStrBldr.AppendFormat(associationSetXSD, ssdl2AssocationSetName, SsdlModelNamespace + "." + ssdl2AssocationTypeName);
                        m_SsdlStrBldr.Append(Newline);
                        m_SsdlStrBldr.Append(whitespace2);
                        m_SsdlStrBldr.AppendFormat(endXSD, associationType.GetEnd2().Name, end2EntityTypeName);
                        m_SsdlStrBldr.Append(Newline);
                        m_SsdlStrBldr.Append(whitespace2);
                        // Same join-table end as in the first set; only the entity end differs
                        // between the two sets.
                        m_SsdlStrBldr.AppendFormat(endXSD, associationType.Name, set.Name);
                        m_SsdlStrBldr.Append(Newline);
                        m_SsdlStrBldr.Append(whitespace1);
                        m_SsdlStrBldr.Append("</AssociationSet>");
                        m_SsdlStrBldr.Append(Newline);
                    }
                    else
                    {
                        // write association set
                        m_SsdlStrBldr.Append(whitespace1);
                        // Ordinary associations keep the conceptual set and type names unchanged,
                        // with one End per entity table.
                        m_SsdlStrBldr.AppendFormat(associationSetXSD, set.Name, SsdlModelNamespace + "." + associationType.Name);
                        m_SsdlStrBldr.Append(Newline);
                        m_SsdlStrBldr.Append(whitespace2);
                        m_SsdlStrBldr.AppendFormat(endXSD, associationType.GetEnd1().Name, end1EntityTypeName);
                        m_SsdlStrBldr.Append(Newline);
                        m_SsdlStrBldr.Append(whitespace2);
                        m_SsdlStrBldr.AppendFormat(endXSD, associationType.GetEnd2().Name, end2EntityTypeName);
                        m_SsdlStrBldr.Append(Newline);
                        m_SsdlStrBldr.Append(whitespace1);
                        m_SsdlStrBldr.Append("</AssociationSet>");
                        m_SsdlStrBldr.Append(Newline);
                    }
                }
            }

            // Write joined table inheritance AssociationSets
            foreach (EntityType entityType in EDM.GetAllEntityTypes().Where(et => et.BaseType != null))
            {
                // A derived type "Manager" with base "Employee" yields
                // "FK_Manager_inherits_Employee", used as both the set name and the association
                // type name. WriteAssocationsFromInheritance builds the same text.
                string ssdlAssocationTypeName = "FK_" + entityType.Name + "_inherits_" + entityType.BaseType.Name;

                m_SsdlStrBldr.Append(whitespace1);
                m_SsdlStrBldr.AppendFormat(associationSetXSD, ssdlAssocationTypeName, SsdlModelNamespace + "." + ssdlAssocationTypeName);
                m_SsdlStrBldr.Append(Newline);
                m_SsdlStrBldr.Append(whitespace2);
                // Role names are the raw entity type names, while the EntitySet values go through
                // GetEntityTypeName; the roles must match those written in
                // WriteAssocationsFromInheritance.
                m_SsdlStrBldr.AppendFormat(endXSD, entityType.BaseType.Name, GetEntityTypeName(entityType.BaseType as EntityType));
                m_SsdlStrBldr.Append(Newline);
                m_SsdlStrBldr.Append(whitespace2);
                m_SsdlStrBldr.AppendFormat(endXSD, entityType.Name, GetEntityTypeName(entityType));
                m_SsdlStrBldr.Append(Newline);
                m_SsdlStrBldr.Append(whitespace1);
                m_SsdlStrBldr.Append("</AssociationSet>");
                m_SsdlStrBldr.Append(Newline);
            }
        }

        // Writes an EntityType for each entity type, with its key, its own properties and its foreign key properties.
        protected override void WriteEntityTypes()
        {
            string whitespace = Whitespace(2);
            string entityTypeXSD = "<EntityType Name=\"{0}\">";

            // Write an EntityType for each concrete entity type (for entity table)
            foreach (EntityType entityType in EDM.GetAllEntityTypes())
            {
                m_SsdlStrBldr.Append(whitespace);
                // This name must equal the EntitySet's EntityType suffix written in
                // WriteEntitySets.
                m_SsdlStrBldr.AppendFormat(entityTypeXSD, GetEntityTypeName(entityType));
                m_SsdlStrBldr.Append(Newline);

                // write the EntityType's key
                WriteKeys(entityType);

                // write the EntityType's properties
                WriteProperties(entityType);

                // write the EntityType's foreign key properties
                WriteForeignKeyProperties(entityType);

                // Key, own properties and foreign-key columns are all written inside this one
                // EntityType element before it is closed.
                m_SsdlStrBldr.Append(whitespace);
                m_SsdlStrBldr.Append("</EntityType>");
                m_SsdlStrBldr.Append(Newline);
            }
        }

        /// <summary>
        /// Keys come from the root of the hierarchy, so a derived table's primary key columns have
        /// the same names as the base table's key.
        /// </summary>
        protected override void WriteKeys(EntityType entityType)
        {
            IEnumerable<EdmProperty> keyProperties = entityType.GetRootOrSelf().GetKeyProperties();

            // If the root has no key properties, no Key element is written at all.
            if (keyProperties.Count() > 0)
            {
                string keyWhitespace = Whitespace(3);
                string keyWhitespace1 = Whitespace(4);
                string propertyRefXSD = "<PropertyRef Name=\"{0}\" />";

                m_SsdlStrBldr.Append(keyWhitespace);
                m_SsdlStrBldr.Append("<Key>");
                m_SsdlStrBldr.Append(Newline);
                foreach (EdmProperty key in keyProperties)
                {
                    m_SsdlStrBldr.Append(keyWhitespace1);
                    m_SsdlStrBldr.AppendFormat(propertyRefXSD, key.Name);
                    m_SsdlStrBldr.Append(Newline);
                }
                m_SsdlStrBldr.Append(keyWhitespace);
                m_SsdlStrBldr.Append("</Key>");
                m_SsdlStrBldr.Append(Newline);
            }
        }

        /// <summary>
        /// Inherited non-key properties are left out, because they live in the base type's table
        /// under joined-table inheritance.
        /// </summary>
        protected override void WriteProperties(EntityType entityType)
        {
            // Union removes duplicates, so a root type, whose keys are its own declared
            // properties, gets each key column once. A derived type gets the root keys added after
            // its declared properties.
            IEnumerable<EdmProperty> properties = entityType.Properties.Where(p => p.DeclaringType == entityType).Union(entityType.GetRootOrSelf().GetKeyProperties());

            foreach (EdmProperty property in properties)
            {
                // if this property is a complex type, write properties for the underlying type
                if (property.IsComplexProperty())
                {
                    // A complex property produces no column of its own; the visitor receives "_"
                    // and handles the scalar members inside the complex type.
                    property.VisitComplexProperty(ScalarInComplexPropertyVisitor, "_", true);
                }
                else
                {
                    // Passing null leaves the nullable attribute to WriteProperty, as the trailing
                    // note says.
                    WriteProperty(property.Name, property, null); // nullable attribute handled at the entity level
                }
            }
        }

        /// <summary>
        /// Adds foreign-key columns only for associations that are not many-to-many, have no
        /// referential constraints, and have this entity as the dependent end. One column is
        /// written per key property of the principal.
        /// </summary>
        protected override void WriteForeignKeyProperties(EntityType entityType)
        {
            // Associations that carry referential constraints are skipped here, because their
            // foreign-key columns are ordinary properties already written by WriteProperties.
            foreach (AssociationType association in EDM.GetAllAssociations().Where(a => !a.IsManyToMany() && a.ReferentialConstraints.Count == 0 && entityType == a.GetDependentEnd().GetEntityType()))
            {
                AssociationEndMember parentEnd = association.GetPrincipalEnd();
                foreach (EdmProperty endKeyProperty in parentEnd.GetEntityType().GetKeyProperties())
                {
                    // note, the name of the ssdl property must match the name sused in the msl
                    // and may not match the name of the foreign key in the database.
                    string foreignKeyName = GetForeignKeyName(association, association.GetDependentEnd(), endKeyProperty.Name);
                    
                    // if this association is one to one or zeroOrOne, the ssdl property should be marked nullable to reflect this.
                    string nullableAttribute = string.Empty;
                    // A ZeroOrOne principal gives "true", so the column may be null. Any other
                    // principal multiplicity gives "false".
                    if (parentEnd.RelationshipMultiplicity == RelationshipMultiplicity.ZeroOrOne)
                    {
                        nullableAttribute = true.ToString().ToLower(); // need lowercase to meet W3C standard
                    }
                    else
                    {
                        nullableAttribute = false.ToString().ToLower(); // need lowercase to meet W3C standard
                    }

                    WriteProperty(foreignKeyName, endKeyProperty, nullableAttribute);
                }
            }
        }

        /// <summary>
        /// The join table's key is composite: all of end1's key columns followed by all of end2's.
        /// </summary>
        protected override void WriteKeysForJoinTables(AssociationType association)
        {
            string whitespace = Whitespace(3);
            string whitespace1 = Whitespace(4);
            string propertyRefXSD = "<PropertyRef Name=\"{0}\" />";

            m_SsdlStrBldr.Append(whitespace);
            m_SsdlStrBldr.Append("<Key>");
            m_SsdlStrBldr.Append(Newline);

            // write end1 entity type's key members
            foreach (EdmProperty key in association.GetEnd1().GetEntityType().GetKeyProperties())
            {
                m_SsdlStrBldr.Append(whitespace1);
                // End1's keys are named with end2 passed as the end, and end2's keys with end1.
                // WritePropertiesForJoinTables and WriteReferentialConstraintManyToMany use the
                // same crossing, so the PropertyRefs match real columns.
                m_SsdlStrBldr.AppendFormat(propertyRefXSD, GetForeignKeyName(association, association.GetEnd2(), key.Name));
                m_SsdlStrBldr.Append(Newline);
            }

            // write end2 entity type's key members
            foreach (EdmProperty key in association.GetEnd2().GetEntityType().GetKeyProperties())
            {
                m_SsdlStrBldr.Append(whitespace1);
                m_SsdlStrBldr.AppendFormat(propertyRefXSD, GetForeignKeyName(association, association.GetEnd1(), key.Name));
                m_SsdlStrBldr.Append(Newline);
            }

            m_SsdlStrBldr.Append(whitespace);
            m_SsdlStrBldr.Append("</Key>");
            m_SsdlStrBldr.Append(Newline);
        }

        /// <summary>
        /// Writes one column per key property of each end, named exactly as in
        /// WriteKeysForJoinTables and typed from the original key property.
        /// </summary>
        protected override void WritePropertiesForJoinTables(AssociationType association)
        {
            // write end1 entity type's key members
            foreach (EdmProperty key in association.GetEnd1().GetEntityType().GetKeyProperties())
            {
                // Null nullable is passed, as for other key columns written by WriteProperties.
                WriteProperty(GetForeignKeyName(association, association.GetEnd2(), key.Name), key, null);
            }

            // write end2 entity type's key members
            foreach (EdmProperty key in association.GetEnd2().GetEntityType().GetKeyProperties())
            {
                WriteProperty(GetForeignKeyName(association, association.GetEnd1(), key.Name), key, null);
            }
        }

        /// <summary>
        /// Writes the End elements of a non-many-to-many association. Nothing is written unless
        /// both a principal and a dependent end can be determined.
        /// </summary>
        protected override void WriteEnds(AssociationType associationType)
        {
            string whitespace = Whitespace(2);
            string whitespace1 = Whitespace(3);
            string endXSD = "<End Role=\"{0}\" Type=\"{1}\" Multiplicity=\"{2}\">";
            AssociationEndMember principalEnd = associationType.GetPrincipalEnd();
            AssociationEndMember dependentEnd = associationType.GetDependentEnd();

            if (principalEnd != null && dependentEnd != null)
            {
                foreach (AssociationEndMember associationEnd in associationType.AssociationEndMembers)
                {
                    EntityType entityType = associationEnd.GetEntityType();
                    string multiplicityString = string.Empty;

                    // Only the dependent end of a primary-key-to-primary-key association gets an
                    // adjusted multiplicity. It is ZeroOrOne when referential constraints exist,
                    // otherwise Many.
                    if (associationEnd == dependentEnd && associationType.IsPKToPK())
                    {
                        // to maintain correctness when mapping to existing model (where an FK in a 1:1 is nullable) if the association contains referential constraints, we write ZeroOrOne
                        // to account for these nullable dependent/child FKs.
                        if (associationType.ReferentialConstraints.Count > 0)
                        {
                            multiplicityString = GetMultiplicityAsString(RelationshipMultiplicity.ZeroOrOne);
                        }
                        else
                        {
                            multiplicityString = GetMultiplicityAsString(RelationshipMultiplicity.Many);
                        }
                    }
                    else
                    {
                        // Every other end keeps the multiplicity from the conceptual model.
                        multiplicityString = GetMultiplicityAsString(associationEnd.RelationshipMultiplicity);
                    }

                    m_SsdlStrBldr.Append(whitespace);
                    m_SsdlStrBldr.AppendFormat(endXSD, associationEnd.Name, SsdlModelNamespace + "." + GetEntityTypeName(entityType), multiplicityString);
                    m_SsdlStrBldr.Append(Newline);

                    // A cascade delete on the conceptual end becomes a nested OnDelete element;
                    // any other action writes an empty End.
                    if (OperationAction.Cascade == associationEnd.GetOnDelete())
                    {
                        m_SsdlStrBldr.Append(whitespace1);
                        m_SsdlStrBldr.Append("<OnDelete Action=\"Cascade\" />");
                        m_SsdlStrBldr.Append(Newline);
                    }

                    m_SsdlStrBldr.Append(whitespace);
                    m_SsdlStrBldr.Append("</End>");
                    m_SsdlStrBldr.Append(Newline);
                }
            }
        }

        /// <summary>
        /// The entity end is written with multiplicity "1" and the join-table end with "*". The
        /// join-table role and type are both the association type name.
        /// </summary>
        protected override void WriteEndsManyToMany1(AssociationType associationType, AssociationEndMember associationEnd)
        {
            string whitespace = Whitespace(2);
            string endXSD = "<End Role=\"{0}\" Type=\"{1}\" Multiplicity=\"{2}\" />";

            m_SsdlStrBldr.Append(whitespace);
            m_SsdlStrBldr.AppendFormat(endXSD, associationEnd.Name, SsdlModelNamespace + "." + GetEntityTypeName(associationEnd.GetEntityType()), "1");
            m_SsdlStrBldr.Append(Newline);
            m_SsdlStrBldr.Append(whitespace);
            m_SsdlStrBldr.AppendFormat(endXSD, associationType.Name, SsdlModelNamespace + "." + associationType.Name, "*");
            m_SsdlStrBldr.Append(Newline);
        }

        /// <summary>
        /// Same two ends as WriteEndsManyToMany1 in reverse order, with the join-table end first.
        /// </summary>
        protected override void WriteEndsManyToMany2(AssociationType associationType, AssociationEndMember associationEnd)
        {
            string whitespace = Whitespace(2);
            string endXSD = "<End Role=\"{0}\" Type=\"{1}\" Multiplicity=\"{2}\" />";

            m_SsdlStrBldr.Append(whitespace);
            m_SsdlStrBldr.AppendFormat(endXSD, associationType.Name, SsdlModelNamespace + "." + associationType.Name, "*");
            m_SsdlStrBldr.Append(Newline);
            m_SsdlStrBldr.Append(whitespace);
            m_SsdlStrBldr.AppendFormat(endXSD, associationEnd.Name, SsdlModelNamespace + "." + GetEntityTypeName(associationEnd.GetEntityType()), "1");
            m_SsdlStrBldr.Append(Newline);
        }

        /// <summary>
        /// The given end's entity table is the principal, with its key properties, and the join
        /// table is the dependent, with the matching foreign-key columns.
        /// </summary>
        protected override void WriteReferentialConstraintManyToMany(AssociationType associationType, AssociationEndMember associationEnd)
        {
            string whitespace = Whitespace(2);
            string whitespace1 = Whitespace(3);
            string whitespace2 = Whitespace(3);
            string whitespace3 = Whitespace(4);

            string principalXSD = "<Principal Role=\"{0}\">";
            string dependentXSD = "<Dependent Role=\"{0}\">";
            string propertyRefXSD = "<PropertyRef Name=\"{0}\" />";

            EntityType associationEntityType = associationEnd.GetEntityType();
            // The other end is needed because this end's key columns in the join table are named
            // with the opposite end (see WriteKeysForJoinTables).
            AssociationEndMember associationEndOther = associationType.GetOtherEnd(associationEnd);

            m_SsdlStrBldr.Append(whitespace);
            m_SsdlStrBldr.Append("<ReferentialConstraint>");
            m_SsdlStrBldr.Append(Newline);
            m_SsdlStrBldr.Append(whitespace1);
            m_SsdlStrBldr.AppendFormat(principalXSD, associationEnd.Name);
            m_SsdlStrBldr.Append(Newline);
            foreach (string keyPropertyName in associationEntityType.GetKeyProperties().Select(kp => kp.Name))
            {
                m_SsdlStrBldr.Append(whitespace3);
                m_SsdlStrBldr.AppendFormat(propertyRefXSD, keyPropertyName);
                m_SsdlStrBldr.Append(Newline);
            }
            m_SsdlStrBldr.Append(whitespace1);
            m_SsdlStrBldr.Append("</Principal>");
            m_SsdlStrBldr.Append(Newline);
            m_SsdlStrBldr.Append(whitespace2);
            m_SsdlStrBldr.AppendFormat(dependentXSD, associationType.Name);
            m_SsdlStrBldr.Append(Newline);
            // Produces the same names as the join-table columns, so the principal and dependent
            // lists pair up by position.
            foreach (string keyPropertyName in associationEntityType.GetKeyProperties().Select(kp => GetForeignKeyName(associationType, associationEndOther, kp.Name)))
            {
                m_SsdlStrBldr.Append(whitespace3);
                m_SsdlStrBldr.AppendFormat(propertyRefXSD, keyPropertyName);
                m_SsdlStrBldr.Append(Newline);
            }
            m_SsdlStrBldr.Append(whitespace2);
            m_SsdlStrBldr.Append("</Dependent>");
            m_SsdlStrBldr.Append(Newline);
            m_SsdlStrBldr.Append(whitespace);
            m_SsdlStrBldr.Append("</ReferentialConstraint>");
            m_SsdlStrBldr.Append(Newline);
        }

        /// <summary>
        /// Writes one Association per derived entity type. The base end has multiplicity "1" and
        /// the derived end "0..1", so a base row may have at most one derived row.
        /// </summary>
        protected override void WriteAssocationsFromInheritance()
        {
            string whitespace = Whitespace(2);
            string whitespace1 = Whitespace(3);
            // This pattern must produce the same text as the name built in WriteAssociationSets,
            // or the AssociationSet will point at a missing association.
            string associationSetXSD = "<Association Name=\"FK_{0}_inherits_{1}\">";
            string endXSD = "<End Role=\"{0}\" Type=\"{1}.{2}\" Multiplicity=\"{3}\"/>";

            string whitespace2 = Whitespace(3);
            string whitespace3 = Whitespace(4);
            string whitespace4 = Whitespace(4);
            string whitespace5 = Whitespace(5);

            string principalXSD = "<Principal Role=\"{0}\">";
            string dependentXSD = "<Dependent Role=\"{0}\">";
            string propertyRefXSD = "<PropertyRef Name=\"{0}\" />";

            // Write joined table inheritance (TPT) AssociationSets
            foreach (EntityType entityType in EDM.GetAllEntityTypes().Where(et => et.BaseType != null))
            {
                m_SsdlStrBldr.Append(whitespace);
                m_SsdlStrBldr.AppendFormat(associationSetXSD, entityType.Name, entityType.BaseType.Name);
                m_SsdlStrBldr.Append(Newline);
                m_SsdlStrBldr.Append(whitespace1);
                // The Type is assembled as namespace, a dot, then the GetEntityTypeName result,
                // matching the EntityType names written earlier.
                m_SsdlStrBldr.AppendFormat(endXSD, entityType.BaseType.Name, SsdlModelNamespace, GetEntityTypeName(entityType.BaseType as EntityType), "1");
                m_SsdlStrBldr.Append(Newline);
                m_SsdlStrBldr.Append(whitespace1);
                m_SsdlStrBldr.AppendFormat(endXSD, entityType.Name, SsdlModelNamespace, GetEntityTypeName(entityType), "0..1");
                m_SsdlStrBldr.Append(Newline);
                m_SsdlStrBldr.Append(whitespace2);
                m_SsdlStrBldr.Append("<ReferentialConstraint>");
                m_SsdlStrBldr.Append(Newline);
                m_SsdlStrBldr.Append(whitespace3);
                m_SsdlStrBldr.AppendFormat(principalXSD, entityType.BaseType.Name);
                m_SsdlStrBldr.Append(Newline);
                // The principal side lists the root key names, which are the base table's key
                // columns.
                foreach (string keyPropertyName in entityType.GetRootOrSelf().GetKeyProperties().Select(k => k.Name))
                {
                    m_SsdlStrBldr.Append(whitespace5);
                    m_SsdlStrBldr.AppendFormat(propertyRefXSD, keyPropertyName);
                    m_SsdlStrBldr.Append(Newline);
                }
                m_SsdlStrBldr.Append(whitespace3);
                m_SsdlStrBldr.Append("</Principal>");
                m_SsdlStrBldr.Append(Newline);
                m_SsdlStrBldr.Append(whitespace4);
                m_SsdlStrBldr.AppendFormat(dependentXSD, entityType.Name);
                m_SsdlStrBldr.Append(Newline);
                // The dependent side uses the same root key names, since WriteKeys and
                // WriteProperties give the derived table key columns with those names.
                foreach (string keyPropertyName in entityType.GetRootOrSelf().GetKeyProperties().Select(k => k.Name))
                {
                    m_SsdlStrBldr.Append(whitespace5);
                    m_SsdlStrBldr.AppendFormat(propertyRefXSD, keyPropertyName);
                    m_SsdlStrBldr.Append(Newline);
                }
                m_SsdlStrBldr.Append(whitespace4);
                m_SsdlStrBldr.Append("</Dependent>");
                m_SsdlStrBldr.Append(Newline);
                m_SsdlStrBldr.Append(whitespace2);
                m_SsdlStrBldr.Append("</ReferentialConstraint>");
                m_SsdlStrBldr.Append(Newline);
                m_SsdlStrBldr.Append(whitespace);
                m_SsdlStrBldr.Append("</Association>");
                m_SsdlStrBldr.Append(Newline);
            }
        }

        #endregion
    }
}
