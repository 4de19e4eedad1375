/*
 * Builds SSDL XML text for a table-per-type layout by appending to the shared m_SsdlStrBldr while
 * walking the conceptual model in EDM, with each method overriding a writer hook of
 * OracleVSGCsdlToSsdlActivity. Every entity type, derived ones included, becomes its own table
 * keyed by its root type's key. Each derived type is tied to its base by a generated
 * FK_<derived>_inherits_<base> association over those shared key columns. Each many-to-many
 * association becomes a join table modelled as two one-to-many associations. Output appears in
 * call order, and names built in one method (set names, role names, foreign key column names) must
 * equal those built in another, so naming changes have to be made in matching pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Activities;
using System.Data.Entity.Core.Metadata.Edm;
using Microsoft.Data.Entity.Design.DatabaseGeneration;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Formats every element with string.Format templates and fixed indentation via Whitespace(n),
    /// so the XML is only as well formed as the paired open and close appends in each method.
    /// </summary>
    public class OracleVSGTPT_CsdlToSsdlActivity : OracleVSGCsdlToSsdlActivity
    {
        protected override void WriteEntitySets()
        {
            string indent = Whitespace(3);
            // With an entity type named Customer, a namespace Model.Store and schema HR, this
            // yields <EntitySet Name="Customer" EntityType="Model.Store.Customer"
            // store:Type="Tables" Schema="HR" />.
            string entitySet = "<EntitySet Name=\"{0}\" EntityType=\"{1}\" store:Type=\"Tables\" Schema=\"{2}\" />";

            string typeName;

            // Derived types get their own set here as well, which is what puts each level of a
            // hierarchy in a separate table.
            foreach (EntityType et in EDM.GetAllEntityTypes())
            {
                typeName = GetEntityTypeName(et);
                m_SsdlStrBldr.Append(indent);
                m_SsdlStrBldr.AppendFormat(entitySet,
                                            typeName,
                                            SsdlModelNamespace + "." + typeName,
                                            DatabaseSchemaName);

                m_SsdlStrBldr.Append(Newline);
            }

            // Join tables: the set takes the association set's name, and its EntityType is the
            // association type's name, which is the same Type that WriteEndsManyToMany1 and
            // WriteEndsManyToMany2 give the join-table end.
            foreach (AssociationSet set in EDM.GetAllAssociationSets().Where(set => set.GetAssociation().IsManyToMany()))
            {
                m_SsdlStrBldr.Append(indent);
                m_SsdlStrBldr.AppendFormat(entitySet, set.Name,
                                                        SsdlModelNamespace + "." + set.ElementType.Name,
                                                        DatabaseSchemaName);
                m_SsdlStrBldr.Append(Newline);
            }
        }

        protected override void WriteAssociationSets()
        {
            string indent = Whitespace(3);
            string indent2 = Whitespace(4);
            string associationSet = "<AssociationSet Name=\"{0}\" Association=\"{1}\">";
            string end = "<End Role=\"{0}\" EntitySet=\"{1}\" />";

            AssociationType assoc;
            string thisEntityType;
            string otherEntityType;
            string name;
            string name2;
            string assocName;
            string assocName2;

            // Associations missing either end are skipped silently, so they produce no
            // AssociationSet.
            foreach (AssociationSet set in EDM.GetAllAssociationSets())
            {
                assoc = set.GetAssociation();
                if (assoc.GetEnd1() != null && assoc.GetEnd2() != null)
                {
                    thisEntityType = GetEntityTypeName(assoc.GetEnd1().GetEntityType());
                    otherEntityType = GetEntityTypeName(assoc.GetEnd2().GetEntityType());

                    // A many-to-many set is split in two. With set OrderLines, association
                    // OrderLine and ends Order and Product, the first is FK_OrderLines_Order
                    // referencing Namespace.FK_OrderLine_Order, with roles Order (entity set of
                    // Order) and OrderLine (entity set OrderLines); the second repeats this for
                    // Product.
                    if (assoc.IsManyToMany())
                    {
                        name = "FK_" + set.Name + "_" + assoc.GetEnd1().Name;
                        name2 = "FK_" + set.Name + "_" + assoc.GetEnd2().Name;
                        assocName = "FK_" + assoc.Name + "_" + assoc.GetEnd1().Name;
                        assocName2 = "FK_" + assoc.Name + "_" + assoc.GetEnd2().Name;
                        m_SsdlStrBldr.Append(indent);
                        m_SsdlStrBldr.AppendFormat(associationSet, name, SsdlModelNamespace + "." + assocName);
                        m_SsdlStrBldr.Append(Newline);
                        m_SsdlStrBldr.Append(indent2);
                        m_SsdlStrBldr.AppendFormat(end, assoc.GetEnd1().Name, thisEntityType);
                        m_SsdlStrBldr.Append(Newline);
                        m_SsdlStrBldr.Append(indent2);
                        // The join-side role is the association name, matching the Role that the
                        // many-to-many End writers emit for the join table.
                        m_SsdlStrBldr.AppendFormat(end, assoc.Name, set.Name);
                        m_SsdlStrBldr.Append(Newline);
                        m_SsdlStrBldr.Append(indent);
                        m_SsdlStrBldr.Append("</AssociationSet>");
                        m_SsdlStrBldr.Append(Newline);
                        m_SsdlStrBldr.Append(indent);
                        m_SsdlStrBldr.AppendFormat(associationSet, name2, SsdlModelNamespace + "." + assocName2);
                        m_SsdlStrBldr.Append(Newline);
                        m_SsdlStrBldr.Append(indent2);
                        m_SsdlStrBldr.AppendFormat(end, assoc.GetEnd2().Name, otherEntityType);
                        m_SsdlStrBldr.Append(Newline);
                        m_SsdlStrBldr.Append(indent2);
                        m_SsdlStrBldr.AppendFormat(end, assoc.Name, set.Name);
                        m_SsdlStrBldr.Append(Newline);
                        m_SsdlStrBldr.Append(indent);
                        m_SsdlStrBldr.Append("</AssociationSet>");
                        m_SsdlStrBldr.Append(Newline);
                    }
                    else
                    {
                        // All other associations keep the conceptual set and association names and
                        // map each end role to its entity's set.
                        m_SsdlStrBldr.Append(indent);                        
                        m_SsdlStrBldr.AppendFormat(associationSet, set.Name, SsdlModelNamespace + "." + assoc.Name);
                        m_SsdlStrBldr.Append(Newline);
                        m_SsdlStrBldr.Append(indent2);
                        m_SsdlStrBldr.AppendFormat(end, assoc.GetEnd1().Name, thisEntityType);
                        m_SsdlStrBldr.Append(Newline);
                        m_SsdlStrBldr.Append(indent2);
                        m_SsdlStrBldr.AppendFormat(end, assoc.GetEnd2().Name, otherEntityType);
                        m_SsdlStrBldr.Append(Newline);
                        m_SsdlStrBldr.Append(indent);                       
                        m_SsdlStrBldr.Append("</AssociationSet>");
                        m_SsdlStrBldr.Append(Newline);
                    }
                }
            }

            string asName = null;

            // One set per derived type; the name must equal the Association name built in
            // WriteAssocationsFromInheritance, and the two End roles must be the base and derived
            // type names used there.
            foreach (EntityType et in EDM.GetAllEntityTypes().Where(et => et.BaseType != null))
            {
                asName = "FK_" + et.Name + "_inherits_" + et.BaseType.Name;
                m_SsdlStrBldr.Append(indent);
                m_SsdlStrBldr.AppendFormat(associationSet, asName, SsdlModelNamespace + "." + asName);
                m_SsdlStrBldr.Append(Newline);
                m_SsdlStrBldr.Append(indent2);                
                m_SsdlStrBldr.AppendFormat(end, et.BaseType.Name, GetEntityTypeName(et.BaseType as EntityType));
                m_SsdlStrBldr.Append(Newline);
                m_SsdlStrBldr.Append(indent2);
                m_SsdlStrBldr.AppendFormat(end, et.Name, GetEntityTypeName(et));
                m_SsdlStrBldr.Append(Newline);
                m_SsdlStrBldr.Append(indent);
                m_SsdlStrBldr.Append("</AssociationSet>");
                m_SsdlStrBldr.Append(Newline);
            }
        }

        /// <summary>
        /// For each type, the Key comes first, then its own columns, then independent foreign key
        /// columns, all inside one EntityType element.
        /// </summary>
        protected override void WriteEntityTypes()
        {
            string indent = Whitespace(2);
            string entityType = "<EntityType Name=\"{0}\">";

            foreach (EntityType et in EDM.GetAllEntityTypes())
            {
                m_SsdlStrBldr.Append(indent);
                m_SsdlStrBldr.AppendFormat(entityType, GetEntityTypeName(et));
                m_SsdlStrBldr.Append(Newline);
                WriteKeys(et);
                WriteProperties(et);
                WriteForeignKeyProperties(et);
                m_SsdlStrBldr.Append(indent);
                m_SsdlStrBldr.Append("</EntityType>");
                m_SsdlStrBldr.Append(Newline);
            }
        }

        protected override void WriteKeys(EntityType entityType)
        {
            // Keys come from the root type, so a derived table reuses the root key names; the
            // inheritance constraints depend on this. A type whose root has no key gets no Key
            // element at all.
            IEnumerable<EdmProperty> keys = entityType.GetRootOrSelf().GetKeyProperties();
            if (keys.Count() > 0)
            {
                string indent = Whitespace(3);
                string indent2 = Whitespace(4);
                string propRef = "<PropertyRef Name=\"{0}\" />";

                m_SsdlStrBldr.Append(indent);
                m_SsdlStrBldr.Append("<Key>");
                m_SsdlStrBldr.Append(Newline);
                foreach (EdmMember member in keys)
                {
                    m_SsdlStrBldr.Append(indent2);
                    m_SsdlStrBldr.AppendFormat(propRef, member.Name);
                    m_SsdlStrBldr.Append(Newline);
                }

                m_SsdlStrBldr.Append(indent);
                m_SsdlStrBldr.Append("</Key>");
                m_SsdlStrBldr.Append(Newline);
            }
        }

        /// <summary>
        /// Selects only properties declared on this type plus the root's key properties; inherited
        /// non-key columns stay in the base type's table. Union drops duplicates, so on a root type
        /// the key columns are written once.
        /// </summary>
        protected override void WriteProperties(EntityType entityType)
        {
            // Get this properties
            foreach (EdmProperty member in entityType.Properties.Where(p => p.DeclaringType == entityType).Union(entityType.GetRootOrSelf().GetKeyProperties()))
            {
                // Complex properties go through VisitComplexProperty with
                // ScalarInComplexPropertyVisitor instead of being written directly as one column.
                if (member.IsComplexProperty())
                {
                    VisitComplexProperty(member, ScalarInComplexPropertyVisitor, "_", true);
                }
                else
                {
                    WriteProperty(member.Name, member, null);
                }
            }
        }

        /// <summary>
        /// Adds columns only for associations that are not many-to-many, have no referential
        /// constraint, and where this type is the dependent end; one column is written per key
        /// property of the principal type.
        /// </summary>
        protected override void WriteForeignKeyProperties(EntityType entityType)
        {
            foreach (AssociationType association in EDM.GetAllAssociations().Where(a => {
                    return (!a.IsManyToMany()) // We handle these separatedly 
                    && a.ReferentialConstraints.Count == 0 // Don't handle these here, they have scalar properties of their own
                    && entityType == a.GetDependentEnd().GetEntityType(); // Only do this for entities in the the dependent role of the association
                }))
            {
            
                AssociationEndMember pEnd = association.GetPrincipalEnd();

                foreach(EdmProperty member in pEnd.GetEntityType().GetKeyProperties())
                {

                    // The column name comes from GetForeignKeyName with the dependent end; the
                    // principal key property itself supplies the column's type via WriteProperty.
                    string name = GetForeignKeyName(association, association.GetDependentEnd(), member.Name);
                    string nullable = string.Empty;
                    // Nullability follows the principal multiplicity: a 0..1 principal gives
                    // "true", and any other multiplicity gives "false".
                    if (pEnd.RelationshipMultiplicity == RelationshipMultiplicity.ZeroOrOne)
                    {
                        nullable = Boolean.TrueString.ToLower();
                    }
                    else
                    {
                        nullable = Boolean.FalseString.ToLower();
                    }
                    WriteProperty(name, member, nullable);
                }
            }
        }

        /// <summary>
        /// The join-table key is End1's key columns followed by End2's. Each is named with the
        /// opposite end passed to GetForeignKeyName, and must produce the same names as
        /// WritePropertiesForJoinTables, or the PropertyRefs point at no column.
        /// </summary>
        protected override void WriteKeysForJoinTables(AssociationType association)
        {
            string indent = Whitespace(3);
            string indent2 = Whitespace(4);
            string propRef = "<PropertyRef Name=\"{0}\" />";

            m_SsdlStrBldr.Append(indent);
            m_SsdlStrBldr.Append("<Key>");
            m_SsdlStrBldr.Append(Newline);

            // End1's keys are named against End2, the same pairing that
            // WriteReferentialConstraintManyToMany uses when End1 is the principal there.
            foreach (EdmProperty member in association.GetEnd1().GetEntityType().GetKeyProperties())
            {
                m_SsdlStrBldr.Append(indent2);
                m_SsdlStrBldr.AppendFormat(propRef, GetForeignKeyName(association, association.GetEnd2(), member.Name));
                m_SsdlStrBldr.Append(Newline);
            }

            foreach (EdmProperty member in association.GetEnd2().GetEntityType().GetKeyProperties())
            {
                m_SsdlStrBldr.Append(indent2);
                m_SsdlStrBldr.AppendFormat(propRef, GetForeignKeyName(association, association.GetEnd1(), member.Name));
                m_SsdlStrBldr.Append(Newline);
            }

            m_SsdlStrBldr.Append(indent);
            m_SsdlStrBldr.Append("</Key>");
            m_SsdlStrBldr.Append(Newline);
        }

        /// <summary>
        /// Writes one column per key property of each end, in the same order and with the same
        /// names as WriteKeysForJoinTables, typed from the source key property.
        /// </summary>
        protected override void WritePropertiesForJoinTables(AssociationType association)
        {
            foreach (EdmProperty member in association.GetEnd1().GetEntityType().GetKeyProperties())
            {
                WriteProperty(GetForeignKeyName(association, association.GetEnd2(), member.Name), member, null);
            }

            foreach (EdmProperty member in association.GetEnd2().GetEntityType().GetKeyProperties())
            {
                WriteProperty(GetForeignKeyName(association, association.GetEnd1(), member.Name), member, null);
            }
        }

        /// <summary>
        /// Writes nothing when either the principal or the dependent end cannot be determined.
        /// </summary>
        protected override void WriteEnds(AssociationType associationType)
        {
            string indent = Whitespace(2);
            string nestedIndent = Whitespace(3);
            string end = "<End Role=\"{0}\" Type=\"{1}\" Multiplicity=\"{2}\">";
            AssociationEndMember principal = associationType.GetPrincipalEnd();
            AssociationEndMember dependent = associationType.GetDependentEnd();

            if (principal != null && dependent != null)
            {
                EntityType endType;
                string multiplicity;
                foreach (AssociationEndMember associationEnd in associationType.AssociationEndMembers)
                {
                    endType = associationEnd.GetEntityType();
                    multiplicity = string.Empty;
                    // In a PK-to-PK association the dependent end's multiplicity is replaced: 0..1
                    // when a referential constraint exists, Many otherwise. Every other end keeps
                    // its conceptual multiplicity.
                    if (associationEnd == dependent && associationType.IsPKToPK())
                    {
                        if (associationType.ReferentialConstraints.Count > 0)
                        {
                            multiplicity = GetMultiplicityAsString(RelationshipMultiplicity.ZeroOrOne);
                        } else {
                            multiplicity = GetMultiplicityAsString(RelationshipMultiplicity.Many);
                        }
                    }
                    else
                    {
                        multiplicity = GetMultiplicityAsString(associationEnd.RelationshipMultiplicity);
                    }
                    m_SsdlStrBldr.Append(indent);
                    m_SsdlStrBldr.AppendFormat(end, associationEnd.Name, SsdlModelNamespace + "." + GetEntityTypeName(endType), multiplicity);
                    m_SsdlStrBldr.Append(Newline);
                    // A cascade delete on the conceptual end becomes a nested OnDelete element;
                    // otherwise the End has an empty body.
                    if (OperationAction.Cascade == associationEnd.GetOnDelete())
                    {
                            m_SsdlStrBldr.Append(nestedIndent);
                            m_SsdlStrBldr.Append("<OnDelete Action=\"Cascade\" />");
                            m_SsdlStrBldr.Append(Newline);
                    }
                    m_SsdlStrBldr.Append(indent);
                    m_SsdlStrBldr.Append("</End>");
                    m_SsdlStrBldr.Append(Newline);
                }
            }
        }

        /// <summary>
        /// Emits the entity end with multiplicity 1, then the join-table end with multiplicity *.
        /// The join end uses the association name as both role and type, matching the join
        /// EntitySet and the role in the AssociationSet.
        /// </summary>
        protected override void WriteEndsManyToMany1(AssociationType associationType, AssociationEndMember associationEnd)
        {
            string indent = Whitespace(2);
            string end = "<End Role=\"{0}\" Type=\"{1}\" Multiplicity=\"{2}\" />";
            m_SsdlStrBldr.Append(indent);
            m_SsdlStrBldr.AppendFormat(end,
                                        associationEnd.Name,
                                        SsdlModelNamespace + "." + GetEntityTypeName(associationEnd.GetEntityType()),
                                        "1");
            m_SsdlStrBldr.Append(Newline);

            m_SsdlStrBldr.Append(indent);
            m_SsdlStrBldr.AppendFormat(end,
                                        associationType.Name,
                                        SsdlModelNamespace + "." + associationType.Name,
                                        "*");
            m_SsdlStrBldr.Append(Newline);
        }

        /// <summary>
        /// Same two ends as WriteEndsManyToMany1 in reverse order: join-table end first, entity end
        /// second.
        /// </summary>
        protected override void WriteEndsManyToMany2(AssociationType associationType, AssociationEndMember associationEnd)
        {
            string indent = Whitespace(2);
            string end = "<End Role=\"{0}\" Type=\"{1}\" Multiplicity=\"{2}\" />";

            m_SsdlStrBldr.Append(indent);
            m_SsdlStrBldr.AppendFormat(end,
                                        associationType.Name,
                                        SsdlModelNamespace + "." + associationType.Name,
                                        "*");
            m_SsdlStrBldr.Append(Newline);

            m_SsdlStrBldr.Append(indent);
            m_SsdlStrBldr.AppendFormat(end,
                                        associationEnd.Name,
                                        SsdlModelNamespace + "." + GetEntityTypeName(associationEnd.GetEntityType()),
                                        "1");
            m_SsdlStrBldr.Append(Newline);
        }

        /// <summary>
        /// Makes the given entity end the principal on its key names and the join table the
        /// dependent, under the association name as role.
        /// </summary>
        protected override void WriteReferentialConstraintManyToMany(AssociationType associationType, AssociationEndMember associationEnd)
        {
            string indent = Whitespace(2);
            string indent2 = Whitespace(3);
            string indent3 = Whitespace(3);
            string indent4 = Whitespace(4);
            string principal = "<Principal Role=\"{0}\">";
            string dependent = "<Dependent Role=\"{0}\">";
            string propRef = "<PropertyRef Name=\"{0}\" />";

            EntityType endEntityType = associationEnd.GetEntityType();
            // The other end is what GetForeignKeyName receives, so for End1 the dependent names
            // match those written for End1's keys in the join table.
            AssociationEndMember associationEndOther = associationType.GetOtherEnd(associationEnd);

            m_SsdlStrBldr.Append(indent);
            m_SsdlStrBldr.Append("<ReferentialConstraint>");
            m_SsdlStrBldr.Append(Newline);

            m_SsdlStrBldr.Append(indent2);
            m_SsdlStrBldr.AppendFormat(principal, associationEnd.Name);
            m_SsdlStrBldr.Append(Newline);

            foreach (string kp in endEntityType.GetKeyProperties().Select(kp => kp.Name))
            {
                m_SsdlStrBldr.Append(indent4);
                m_SsdlStrBldr.AppendFormat(propRef, kp);
                m_SsdlStrBldr.Append(Newline);
            }

            m_SsdlStrBldr.Append(indent2);
            m_SsdlStrBldr.Append("</Principal>");
            m_SsdlStrBldr.Append(Newline);

            m_SsdlStrBldr.Append(indent3);
            m_SsdlStrBldr.AppendFormat(dependent, associationType.Name);
            m_SsdlStrBldr.Append(Newline);

            // Each principal key maps to a join-table column. For example, with End1 Order keyed
            // on Id, the dependent ref is GetForeignKeyName(association, End2, "Id"), the same
            // call used in WriteKeysForJoinTables.
            foreach (string kp in endEntityType.GetKeyProperties().Select(kp => GetForeignKeyName(associationType, associationEndOther, kp.Name)))
            {
                m_SsdlStrBldr.Append(indent4);
                m_SsdlStrBldr.AppendFormat(propRef, kp);
                m_SsdlStrBldr.Append(Newline);
            }

            m_SsdlStrBldr.Append(indent3);
            m_SsdlStrBldr.Append("</Dependent>");
            m_SsdlStrBldr.Append(Newline);

            m_SsdlStrBldr.Append(indent);
            m_SsdlStrBldr.Append("</ReferentialConstraint>");
            m_SsdlStrBldr.Append(Newline);
        }

        /// <summary>
        /// For each derived type, writes an association FK_&lt;derived&gt;_inherits_&lt;base&gt;
        /// with the base as principal (multiplicity 1) and the derived type as dependent (0..1),
        /// constrained on the shared root key.
        /// </summary>
        protected override void WriteAssocationsFromInheritance()
        {
            string indent = Whitespace(2);
            string indent2 = Whitespace(3);
            string association = "<Association Name=\"FK_{0}_inherits_{1}\">";
            string end = "<End Role=\"{0}\" Type=\"{1}.{2}\" Multiplicity=\"{3}\"/>";
            string indent3 = Whitespace(3);
            string indent4 = Whitespace(4);
            string indent5 = Whitespace(4);
            string indent6 = Whitespace(5);
            string principal = "<Principal Role=\"{0}\">";
            string dependent = "<Dependent Role=\"{0}\">";
            string propRef = "<PropertyRef Name=\"{0}\" />";

            foreach (EntityType et in EDM.GetAllEntityTypes().Where(et => et.BaseType != null))
            {
                m_SsdlStrBldr.Append(indent);
                // The name must equal the AssociationSet name built from the same two type names
                // in WriteAssociationSets.
                m_SsdlStrBldr.AppendFormat(association, et.Name, et.BaseType.Name);
                m_SsdlStrBldr.Append(Newline);

                m_SsdlStrBldr.Append(indent2);
                m_SsdlStrBldr.AppendFormat(end, et.BaseType.Name, SsdlModelNamespace, GetEntityTypeName(et.BaseType as EntityType), "1");
                m_SsdlStrBldr.Append(Newline);
                m_SsdlStrBldr.Append(indent2);
                m_SsdlStrBldr.AppendFormat(end, et.Name, SsdlModelNamespace, GetEntityTypeName(et), "0..1");
                m_SsdlStrBldr.Append(Newline);

                m_SsdlStrBldr.Append(indent3);
                m_SsdlStrBldr.Append("<ReferentialConstraint>");
                m_SsdlStrBldr.Append(Newline);

                m_SsdlStrBldr.Append(indent4);
                m_SsdlStrBldr.AppendFormat(principal, et.BaseType.Name);
                m_SsdlStrBldr.Append(Newline);

                // Both Principal and Dependent list the root key names, because WriteKeys and
                // WriteProperties give every table in a hierarchy columns with those names.
                foreach (string kp in et.GetRootOrSelf().GetKeyProperties().Select(k => k.Name))
                {
                    m_SsdlStrBldr.Append(indent6);
                    m_SsdlStrBldr.AppendFormat(propRef, kp);
                    m_SsdlStrBldr.Append(Newline);
                }

                m_SsdlStrBldr.Append(indent4);
                m_SsdlStrBldr.Append("</Principal>");
                m_SsdlStrBldr.Append(Newline);

                m_SsdlStrBldr.Append(indent5);
                m_SsdlStrBldr.AppendFormat(dependent, et.Name);
                m_SsdlStrBldr.Append(Newline);

                // Repeats the principal list, so each derived-table key column refers to the
                // same-named column in the base table.
                foreach (string kp in et.GetRootOrSelf().GetKeyProperties().Select(k => k.Name))
                {
                    m_SsdlStrBldr.Append(indent6);
                    m_SsdlStrBldr.AppendFormat(propRef, kp);
                    m_SsdlStrBldr.Append(Newline);
                }

                m_SsdlStrBldr.Append(indent5);
                m_SsdlStrBldr.Append("</Dependent>");
                m_SsdlStrBldr.Append(Newline);

                m_SsdlStrBldr.Append(indent3);
                    m_SsdlStrBldr.Append("</ReferentialConstraint>");
                    m_SsdlStrBldr.Append(Newline);

                m_SsdlStrBldr.Append(indent);
                m_SsdlStrBldr.Append("</Association>");
                m_SsdlStrBldr.Append(Newline);
            }
        }
    }
}
