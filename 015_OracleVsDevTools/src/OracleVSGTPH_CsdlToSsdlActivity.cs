/*
 * Generates storage-model (SSDL) XML in which each inheritance hierarchy maps to the single table
 * of its root entity type. Every method appends to the shared m_SsdlStrBldr, so the order in which
 * the base class calls them is the order of elements in the output. Derived types never get their
 * own EntitySet or EntityType; their properties, a discriminator column and foreign-key columns
 * are folded into the root's EntityType. Many-to-many associations become a join-table EntityType
 * named after the association. The join table's key, columns and constraints follow one naming
 * scheme, so the PropertyRef names match the generated column names.
 */
using System;
using System.Data.Metadata.Edm;
using System.Linq;
using Microsoft.Data.Entity.Design.DatabaseGeneration;

namespace Oracle.VsDevTools
{
	public class OracleVSGTPH_CsdlToSsdlActivity : OracleVSGCsdlToSsdlActivity
	{
		protected override void WriteEntitySets()
		{
			string indent = Whitespace(3);
			string replacement = "<EntitySet Name=\"{0}\" EntityType=\"{1}\" store:Type=\"Tables\" Schema=\"{2}\" />";
			// Only root types get a set, and the set name equals the root's type name;
			// WriteAssociationSets depends on this when it points ends at GetEntityTypeName of the
			// root.
			foreach (EntityType et in from e in EDM.GetAllEntityTypes()
				where !e.IsDerivedType()
				select e)
			{
				string entityTypeName = GetEntityTypeName(et);
				m_SsdlStrBldr.Append(indent);
				m_SsdlStrBldr.AppendFormat(replacement, entityTypeName, SsdlModelNamespace + "." + entityTypeName, DatabaseSchemaName);
				m_SsdlStrBldr.Append(Newline);
			}

			// write sets for m:m associations
			foreach (AssociationSet set in from set in EDM.GetAllAssociationSets()
				where set.GetAssociation().IsManyToMany()
				select set)
			{
				m_SsdlStrBldr.Append(indent);
				m_SsdlStrBldr.AppendFormat(replacement, set.Name, SsdlModelNamespace + "." + set.ElementType.Name, DatabaseSchemaName);
				m_SsdlStrBldr.Append(Newline);
			}
		}

		protected override void WriteAssociationSets()
		{
			string indent = Whitespace(3);
			string indent2 = Whitespace(4);
			string replacement = "<End Role=\"{0}\" EntitySet=\"{1}\" />";
			foreach (AssociationSet associationSet in EDM.GetAllAssociationSets())
			{
				AssociationType association = associationSet.GetAssociation();
				// Associations missing either end produce no AssociationSet.
				if (association.GetEnd1() == null || association.GetEnd2() == null)
				{
					continue;
				}
				// Ends are resolved to the root type because only roots have entity sets in this
				// mapping.
				EntityType entityType = association.GetEnd1().GetEntityType().GetRootOrSelf();
				EntityType entityType2 = association.GetEnd2().GetEntityType().GetRootOrSelf();
				string entityTypeName = GetEntityTypeName(entityType);
				string entityTypeName2 = GetEntityTypeName(entityType2);
				// A many-to-many becomes two store associations, one from each entity table to the
				// join table. For example, set "AuthorBook" with ends "Author" and "Book" yields
				// sets "FK_AuthorBook_Author" and "FK_AuthorBook_Book".
				if (association.IsManyToMany())
				{
					string name = "FK_" + associationSet.Name + "_" + association.GetEnd1().Name;
					string name2 = "FK_" + associationSet.Name + "_" + association.GetEnd2().Name;
					string name3 = "FK_" + association.Name + "_" + association.GetEnd1().Name;
					string name4 = "FK_" + association.Name + "_" + association.GetEnd2().Name;
					m_SsdlStrBldr.Append(indent);
					m_SsdlStrBldr.AppendFormat("<AssociationSet Name=\"{0}\" Association=\"{1}\">", name, SsdlModelNamespace + "." + name3);
					m_SsdlStrBldr.Append(Newline);
					m_SsdlStrBldr.Append(indent2);
					m_SsdlStrBldr.AppendFormat(replacement, association.GetEnd1().Name, entityTypeName);
					m_SsdlStrBldr.Append(Newline);
					m_SsdlStrBldr.Append(indent2);
					// The join-table role is the association name, matching the role used in
					// WriteEndsManyToMany1, WriteEndsManyToMany2 and
					// WriteReferentialConstraintManyToMany.
					m_SsdlStrBldr.AppendFormat(replacement, association.Name, associationSet.Name);
					m_SsdlStrBldr.Append(Newline);
					m_SsdlStrBldr.Append(indent);
					m_SsdlStrBldr.Append("</AssociationSet>");
					m_SsdlStrBldr.Append(Newline);
					m_SsdlStrBldr.Append(indent);
					m_SsdlStrBldr.AppendFormat("<AssociationSet Name=\"{0}\" Association=\"{1}\">", name2, SsdlModelNamespace + "." + name4);
					m_SsdlStrBldr.Append(Newline);
					m_SsdlStrBldr.Append(indent2);
					m_SsdlStrBldr.AppendFormat(replacement, association.GetEnd2().Name, entityTypeName2);
					m_SsdlStrBldr.Append(Newline);
					m_SsdlStrBldr.Append(indent2);
					m_SsdlStrBldr.AppendFormat(replacement, association.Name, associationSet.Name);
					m_SsdlStrBldr.Append(Newline);
					m_SsdlStrBldr.Append(indent);
					m_SsdlStrBldr.Append("</AssociationSet>");
					m_SsdlStrBldr.Append(Newline);
				}
				else
				{
					m_SsdlStrBldr.Append(indent);
					m_SsdlStrBldr.AppendFormat("<AssociationSet Name=\"{0}\" Association=\"{1}\">", associationSet.Name, SsdlModelNamespace + "." + association.Name);
					m_SsdlStrBldr.Append(Newline);
					m_SsdlStrBldr.Append(indent2);
					m_SsdlStrBldr.AppendFormat(replacement, association.GetEnd1().Name, entityTypeName);
					m_SsdlStrBldr.Append(Newline);
					m_SsdlStrBldr.Append(indent2);
					m_SsdlStrBldr.AppendFormat(replacement, association.GetEnd2().Name, entityTypeName2);
					m_SsdlStrBldr.Append(Newline);
					m_SsdlStrBldr.Append(indent);
					m_SsdlStrBldr.Append("</AssociationSet>");
					m_SsdlStrBldr.Append(Newline);
				}
			}
		}

		protected override void WriteEntityTypes()
		{
			string indent = Whitespace(2);
			string replacement = "<EntityType Name=\"{0}\">";
			// The calls inside the loop run in a fixed order, so the columns come out as keys,
			// then all hierarchy properties, then the discriminator, then foreign-key columns.
			foreach (EntityType et in from e in EDM.GetAllEntityTypes()
				where !e.IsDerivedType()
				select e)
			{
				m_SsdlStrBldr.Append(indent);
				m_SsdlStrBldr.AppendFormat(replacement, GetEntityTypeName(et));
				m_SsdlStrBldr.Append(Newline);
				WriteKeys(et);
				WriteProperties(et);
				WriteDiscriminator(et);
				WriteForeignKeyProperties(et);
				m_SsdlStrBldr.Append(indent);
				m_SsdlStrBldr.Append("</EntityType>");
				m_SsdlStrBldr.Append(Newline);
			}
		}

		protected override void WriteKeys(EntityType entityType)
		{
			string indent = Whitespace(3);
			string indent2 = Whitespace(4);
			string replacement = "<PropertyRef Name=\"{0}\" />";
			m_SsdlStrBldr.Append(indent);
			m_SsdlStrBldr.Append("<Key>");
			m_SsdlStrBldr.Append(Newline);
			// Key columns always come from the hierarchy root, so every type in a hierarchy shares
			// one key.
			foreach (EdmMember item in entityType.GetRootOrSelf().GetKeyProperties())
			{
				m_SsdlStrBldr.Append(indent2);
				m_SsdlStrBldr.AppendFormat(replacement, item.Name);
				m_SsdlStrBldr.Append(Newline);
			}
			m_SsdlStrBldr.Append(indent);
			m_SsdlStrBldr.Append("</Key>");
			m_SsdlStrBldr.Append(Newline);
		}

		protected override void WriteProperties(EntityType entityType)
		{
			// Properties of the root and all of its derived types become columns of the one table.
			// Distinct removes repeated property objects returned by the hierarchy walk.
			foreach (EdmProperty item in entityType.GetAllPropertiesInHierarchy(EDM).Distinct())
			{
				if (item.IsComplexProperty())
				{
					// Complex properties are flattened by the visitor into scalar columns, using
					// "_" as the separator.
					item.VisitComplexProperty(ScalarInComplexPropertyVisitor, "_", true);
				}
				else
				{
					// Null is passed as the nullability argument here, unlike
					// WriteForeignKeyProperties, which passes an explicit "true" or "false".
					WriteProperty(item.Name, item, null);
				}
			}
		}

		protected void WriteDiscriminator(EntityType entityType)
		{
			string indent = Whitespace(3);
			EntitySet entitySet = entityType.GetEntitySet(EDM);
			// The discriminator column is added only when the set contains an inheritance
			// hierarchy, so a standalone type's table has no __Disc__ column.
			if (entitySet.ContainsInheritanceHierarchy(EDM))
			{
				m_SsdlStrBldr.Append(indent);
				m_SsdlStrBldr.Append("<Property Name=\"__Disc__\" Type=\"nvarchar2\" Nullable=\"false\" MaxLength=\"128\" />");
				m_SsdlStrBldr.Append(Newline);
			}
		}

		protected override void WriteForeignKeyProperties(EntityType entityType)
		{
			// The columns selected are only those for associations that are not many-to-many, have
			// no referential constraint, and whose dependent end resolves to this root type.
			// Associations with referential constraints are skipped here.
			foreach (AssociationType association in from a in EDM.GetAllAssociations()
				where !a.IsManyToMany() && a.ReferentialConstraints.Count == 0 && entityType == a.GetDependentEnd().GetEntityType().GetRootOrSelf()
				select a)
			{
				AssociationEndMember principalEnd = association.GetPrincipalEnd();
				foreach (EdmProperty keyProperty in principalEnd.GetEntityType().GetKeyProperties())
				{
					// One foreign-key column is written per principal key property, so a two-part
					// principal key gives two columns.
					string propertyName = GetForeignKeyName(association, association.GetDependentEnd(), keyProperty.Name);
					string nullableProperty = string.Empty;
					// A column is nullable when the principal end is 0..1 or the dependent is a
					// derived type sharing the root's table; otherwise a required principal gives
					// a non-null column.
					if (principalEnd.RelationshipMultiplicity == RelationshipMultiplicity.ZeroOrOne || association.GetDependentEnd().GetEntityType().IsDerivedType())
					{
						// This yields the lowercase string "true", and the else branch yields
						// "false".
						nullableProperty = bool.TrueString.ToLower();
					}
					else
					{
						nullableProperty = bool.FalseString.ToLower();
					}
					WriteProperty(propertyName, keyProperty, nullableProperty);
				}
			}
		}

		protected override void WriteKeysForJoinTables(AssociationType association)
		{
			string indent = Whitespace(3);
			string indent2 = Whitespace(4);
			string replacement = "<PropertyRef Name=\"{0}\" />";
			m_SsdlStrBldr.Append(indent);
			m_SsdlStrBldr.Append("<Key>");
			m_SsdlStrBldr.Append(Newline);
			// The join-table key is composite: End1's key columns named with End2 passed to
			// GetForeignKeyName, then End2's key columns named with End1.
			// WritePropertiesForJoinTables and WriteReferentialConstraintManyToMany use the same
			// pairing; if it changes in one place, the PropertyRef names no longer match the
			// column names.
			foreach (EdmProperty item in association.GetEnd1().GetEntityType().GetRootOrSelf().GetKeyProperties())
			{
				m_SsdlStrBldr.Append(indent2);
				m_SsdlStrBldr.AppendFormat(replacement, GetForeignKeyName(association, association.GetEnd2(), item.Name));
				m_SsdlStrBldr.Append(Newline);
			}
			foreach (EdmProperty item2 in association.GetEnd2().GetEntityType().GetRootOrSelf()
				.GetKeyProperties())
			{
				m_SsdlStrBldr.Append(indent2);
				m_SsdlStrBldr.AppendFormat(replacement, GetForeignKeyName(association, association.GetEnd1(), item2.Name));
				m_SsdlStrBldr.Append(Newline);
			}
			m_SsdlStrBldr.Append(indent);
			m_SsdlStrBldr.Append("</Key>");
			m_SsdlStrBldr.Append(Newline);
		}

		protected override void WritePropertiesForJoinTables(AssociationType association)
		{
			// The join-table columns are written in the same order and with the same naming
			// pairing as the key in WriteKeysForJoinTables.
			foreach (EdmProperty item in association.GetEnd1().GetEntityType().GetRootOrSelf()
				.GetKeyProperties())
			{
				WriteProperty(GetForeignKeyName(association, association.GetEnd2(), item.Name), item, null);
			}
			foreach (EdmProperty item2 in association.GetEnd2().GetEntityType().GetRootOrSelf()
				.GetKeyProperties())
			{
				WriteProperty(GetForeignKeyName(association, association.GetEnd1(), item2.Name), item2, null);
			}
		}

		protected override void WriteEnds(AssociationType associationType)
		{
			string indent = Whitespace(2);
			string indent2 = Whitespace(3);
			string replacement = "<End Role=\"{0}\" Type=\"{1}\" Multiplicity=\"{2}\">";
			AssociationEndMember associationEndMember = associationType.GetPrincipalEnd();
			AssociationEndMember associationEndMember2 = associationType.GetDependentEnd();
			// If either the principal or the dependent end cannot be found, no End elements are
			// written at all.
			if (associationEndMember == null || associationEndMember2 == null)
			{
				return;
			}
			foreach (AssociationEndMember associationEndMember3 in associationType.AssociationEndMembers)
			{
				EntityType entityType = associationEndMember3.GetEntityType().GetRootOrSelf();
				string text = string.Empty;
				// For most ends the model's own multiplicity is used. The exception is the
				// dependent end of a primary-key-to-primary-key association: with a referential
				// constraint it becomes ZeroOrOne, and without one it becomes Many.
				text = ((associationEndMember3 != associationEndMember2 || !associationType.IsPKToPK()) ? GetMultiplicityAsString(associationEndMember3.RelationshipMultiplicity) : ((associationType.ReferentialConstraints.Count <= 0) ? GetMultiplicityAsString(RelationshipMultiplicity.Many) : GetMultiplicityAsString(RelationshipMultiplicity.ZeroOrOne)));
				m_SsdlStrBldr.Append(indent);
				m_SsdlStrBldr.AppendFormat(replacement, associationEndMember3.Name, SsdlModelNamespace + "." + GetEntityTypeName(entityType), text);
				m_SsdlStrBldr.Append(Newline);
				// A Cascade delete rule is emitted only when the end's OnDelete is Cascade; any
				// other action writes an empty End.
				if (OperationAction.Cascade == associationEndMember3.GetOnDelete())
				{
					m_SsdlStrBldr.Append(indent2);
					m_SsdlStrBldr.Append("<OnDelete Action=\"Cascade\" />");
					m_SsdlStrBldr.Append(Newline);
				}
				m_SsdlStrBldr.Append(indent);
				m_SsdlStrBldr.Append("</End>");
				m_SsdlStrBldr.Append(Newline);
			}
		}

		protected override void WriteEndsManyToMany1(AssociationType associationType, AssociationEndMember associationEnd)
		{
			string indent = Whitespace(2);
			string replacement = "<End Role=\"{0}\" Type=\"{1}\" Multiplicity=\"{2}\" />";
			m_SsdlStrBldr.Append(indent);
			// The entity table end is "1" and the join-table end is "*". Each join-table row
			// refers to exactly one row in each entity table.
			m_SsdlStrBldr.AppendFormat(replacement, associationEnd.Name, SsdlModelNamespace + "." + GetEntityTypeName(associationEnd.GetEntityType().GetRootOrSelf()), "1");
			m_SsdlStrBldr.Append(Newline);
			m_SsdlStrBldr.Append(indent);
			m_SsdlStrBldr.AppendFormat(replacement, associationType.Name, SsdlModelNamespace + "." + associationType.Name, "*");
			m_SsdlStrBldr.Append(Newline);
		}

		protected override void WriteEndsManyToMany2(AssociationType associationType, AssociationEndMember associationEnd)
		{
			string indent = Whitespace(2);
			string replacement = "<End Role=\"{0}\" Type=\"{1}\" Multiplicity=\"{2}\" />";
			// This writes the same two ends as WriteEndsManyToMany1 in the opposite order, with
			// the join table first.
			m_SsdlStrBldr.Append(indent);
			m_SsdlStrBldr.AppendFormat(replacement, associationType.Name, SsdlModelNamespace + "." + associationType.Name, "*");
			m_SsdlStrBldr.Append(Newline);
			m_SsdlStrBldr.Append(indent);
			m_SsdlStrBldr.AppendFormat(replacement, associationEnd.Name, SsdlModelNamespace + "." + GetEntityTypeName(associationEnd.GetEntityType().GetRootOrSelf()), "1");
			m_SsdlStrBldr.Append(Newline);
		}

		protected override void WriteReferentialConstraintManyToMany(AssociationType associationType, AssociationEndMember associationEnd)
		{
			string indent = Whitespace(2);
			string indent2 = Whitespace(3);
			string indent3 = Whitespace(3);
			string indent4 = Whitespace(4);
			string replacement = "<Principal Role=\"{0}\">";
			string replacement2 = "<Dependent Role=\"{0}\">";
			string replacement3 = "<PropertyRef Name=\"{0}\" />";
			// The principal columns come from the root of this end's type, since that root owns
			// the table.
			EntityType entityType = associationEnd.GetEntityType().GetRootOrSelf();
			// The other end is needed because join-table columns for this end's keys are named
			// with the opposite end. This matches WriteKeysForJoinTables.
			AssociationEndMember associationEndOther = associationType.GetOtherEnd(associationEnd);
			m_SsdlStrBldr.Append(indent);
			m_SsdlStrBldr.Append("<ReferentialConstraint>");
			m_SsdlStrBldr.Append(Newline);
			m_SsdlStrBldr.Append(indent2);
			m_SsdlStrBldr.AppendFormat(replacement, associationEnd.Name);
			m_SsdlStrBldr.Append(Newline);
			foreach (string item in entityType.GetKeyProperties().Select((EdmProperty kp) => kp.Name))
			{
				m_SsdlStrBldr.Append(indent4);
				m_SsdlStrBldr.AppendFormat(replacement3, item);
				m_SsdlStrBldr.Append(Newline);
			}
			m_SsdlStrBldr.Append(indent2);
			m_SsdlStrBldr.Append("</Principal>");
			m_SsdlStrBldr.Append(Newline);
			m_SsdlStrBldr.Append(indent3);
			m_SsdlStrBldr.AppendFormat(replacement2, associationType.Name);
			m_SsdlStrBldr.Append(Newline);
			// Dependent PropertyRefs are the join-table foreign-key columns, listed in the same
			// order as the principal keys, so each pair lines up by position.
			foreach (string item2 in from kp in entityType.GetKeyProperties()
				select GetForeignKeyName(associationType, associationEndOther, kp.Name))
			{
				m_SsdlStrBldr.Append(indent4);
				m_SsdlStrBldr.AppendFormat(replacement3, item2);
				m_SsdlStrBldr.Append(Newline);
			}
			m_SsdlStrBldr.Append(indent3);
			m_SsdlStrBldr.Append("</Dependent>");
			m_SsdlStrBldr.Append(Newline);
			m_SsdlStrBldr.Append(indent);
			m_SsdlStrBldr.Append("</ReferentialConstraint>");
			m_SsdlStrBldr.Append(Newline);
		}
	}
}
