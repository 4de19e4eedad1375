/*
 * Writes the storage-model XML for an inheritance layout where each hierarchy is stored in its
 * root type's table. Only non-derived entity types get an EntitySet and an EntityType, their key
 * comes from the root, and their columns cover the whole hierarchy plus a discriminator column
 * when needed. Each many-to-many association becomes a join table with its own entity set, two
 * association sets, two ends and two referential constraints. Every method appends indented text
 * to the shared builder m_SsdlStrBldr, so the order in which the base drives these calls fixes the
 * order and nesting of the XML.
 */
using System;
using System.Linq;
using System.Data.Entity.Core.Metadata.Edm;
using System.Collections.Generic;
using Microsoft.Data.Entity.Design;
using Microsoft.Data.Entity.Design.DatabaseGeneration;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// EDM, m_SsdlStrBldr, Whitespace, Newline, SsdlModelNamespace, DatabaseSchemaName and
  /// GetEntityTypeName are used here but defined in OracleVSGCsdlToSsdlActivity; each override
  /// writes at the builder's current end.
  /// </summary>
  public class OracleVSGTPH_CsdlToSsdlActivity : OracleVSGCsdlToSsdlActivity
  {
    #region Overriden Methods

    /// <summary>
    /// Store set names equal GetEntityTypeName of the root, for example root "Person" in namespace
    /// "M.Store" gives Name="Person" EntityType="M.Store.Person"; WriteAssociationSets relies on
    /// this when it fills End EntitySet.
    /// </summary>
    protected override void WriteEntitySets()
    {
      string whitespace1 = Whitespace(3);
      string format = "<EntitySet Name=\"{0}\" EntityType=\"{1}\" store:Type=\"Tables\" Schema=\"{2}\" />";

      // Derived types get no set of their own, because their rows live in the root's table.
      foreach (EntityType entityType in EDM.GetAllEntityTypes().Where(e => !e.IsDerivedType()))
      {
        string entityName = GetEntityTypeName(entityType);
        m_SsdlStrBldr.Append(whitespace1);
        m_SsdlStrBldr.AppendFormat(format, entityName, SsdlModelNamespace + "." + entityName, DatabaseSchemaName);
        m_SsdlStrBldr.Append(Newline);
      }

      // A many-to-many association set also gets a store set, named after the association set and
      // typed by its element type's name, so the join table has a set to belong to.
      foreach (AssociationSet associationSet in EDM.GetAllAssociationSets().Where(set => set.GetAssociation().IsManyToMany()))
      {
        m_SsdlStrBldr.Append(whitespace1);
        m_SsdlStrBldr.AppendFormat(format, associationSet.Name, SsdlModelNamespace + "." + associationSet.ElementType.Name, DatabaseSchemaName);
        m_SsdlStrBldr.Append(Newline);
      }
    }

    protected override void WriteAssociationSets()
    {
      string whitespace1 = Whitespace(3);
      string whitespace2 = Whitespace(4);
      string format1 = "<AssociationSet Name=\"{0}\" Association=\"{1}\">";
      string format2 = "<End Role=\"{0}\" EntitySet=\"{1}\" />";

      foreach (AssociationSet associationSet in EDM.GetAllAssociationSets())
      {
        // Both ends are reduced to their root types so the End elements point at sets that
        // WriteEntitySets actually wrote.
        AssociationType association = associationSet.GetAssociation();

        // An association missing either end produces no association set at all.
        if (association.GetEnd1() == null || association.GetEnd2() == null)
          continue;

        EntityType associationEndEntityType1 = association.GetEnd1().GetEntityType().GetRootOrSelf();
        EntityType associationEndEntityType2 = association.GetEnd2().GetEntityType().GetRootOrSelf();

        string entityTypeName1 = this.GetEntityTypeName(associationEndEntityType1);
        string entityTypeName2 = this.GetEntityTypeName(associationEndEntityType2);

        // A many-to-many set is split into two association sets, one per end, each linking that
        // end's table to the join table. For set "S" with ends "A" and "B", the names become
        // FK_S_A and FK_S_B, while the referenced associations are named from the association, for
        // example FK_R_A.
        if (association.IsManyToMany())
        {
          string foreignKeyName1 = "FK_" + associationSet.Name + "_" + association.GetEnd1().Name;
          string foreignKeyName2 = "FK_" + associationSet.Name + "_" + association.GetEnd2().Name;
          string associationName1 = "FK_" + association.Name + "_" + association.GetEnd1().Name;
          string associationName2 = "FK_" + association.Name + "_" + association.GetEnd2().Name;

          m_SsdlStrBldr.Append(whitespace1);
          m_SsdlStrBldr.AppendFormat(format1, foreignKeyName1, SsdlModelNamespace + "." + associationName1);
          m_SsdlStrBldr.Append(Newline);
          m_SsdlStrBldr.Append(whitespace2);
          m_SsdlStrBldr.AppendFormat(format2, association.GetEnd1().Name, entityTypeName1);
          m_SsdlStrBldr.Append(Newline);
          m_SsdlStrBldr.Append(whitespace2);
          // The join-table side uses the association name as its role and the association set name
          // as its entity set, matching the "*" end written by WriteEndsManyToMany1 and
          // WriteEndsManyToMany2.
          m_SsdlStrBldr.AppendFormat(format2, association.Name, associationSet.Name);
          m_SsdlStrBldr.Append(Newline);
          m_SsdlStrBldr.Append(whitespace1);
          m_SsdlStrBldr.Append("</AssociationSet>");
          m_SsdlStrBldr.Append(Newline);
          m_SsdlStrBldr.Append(whitespace1);
          m_SsdlStrBldr.AppendFormat(format1, foreignKeyName2, SsdlModelNamespace + "." + associationName2);
          m_SsdlStrBldr.Append(Newline);
          m_SsdlStrBldr.Append(whitespace2);
          m_SsdlStrBldr.AppendFormat(format2, association.GetEnd2().Name, entityTypeName2);
          m_SsdlStrBldr.Append(Newline);
          m_SsdlStrBldr.Append(whitespace2);
          m_SsdlStrBldr.AppendFormat(format2, association.Name, associationSet.Name);
          m_SsdlStrBldr.Append(Newline);
          m_SsdlStrBldr.Append(whitespace1);
          m_SsdlStrBldr.Append("</AssociationSet>");
          m_SsdlStrBldr.Append(Newline);
        }
        else
        {
          m_SsdlStrBldr.Append(whitespace1);
          m_SsdlStrBldr.AppendFormat(format1, associationSet.Name, SsdlModelNamespace + "." + association.Name);
          m_SsdlStrBldr.Append(Newline);
          m_SsdlStrBldr.Append(whitespace2);
          m_SsdlStrBldr.AppendFormat(format2, association.GetEnd1().Name, entityTypeName1);
          m_SsdlStrBldr.Append(Newline);
          m_SsdlStrBldr.Append(whitespace2);
          m_SsdlStrBldr.AppendFormat(format2, association.GetEnd2().Name, entityTypeName2);
          m_SsdlStrBldr.Append(Newline);
          m_SsdlStrBldr.Append(whitespace1);
          m_SsdlStrBldr.Append("</AssociationSet>");
          m_SsdlStrBldr.Append(Newline);
        }
      }
    }

    /// <summary>
    /// For each root type, the key is written first, then the hierarchy's columns, then the
    /// discriminator, and last the foreign-key columns; reordering these calls reorders the
    /// elements inside EntityType.
    /// </summary>
    protected override void WriteEntityTypes()
    {
      string whitespace = Whitespace(2);
      string format = "<EntityType Name=\"{0}\">";

      foreach (EntityType entityType in EDM.GetAllEntityTypes().Where(e => !e.IsDerivedType()))
      {
        m_SsdlStrBldr.Append(whitespace);
        m_SsdlStrBldr.AppendFormat(format, GetEntityTypeName(entityType));
        m_SsdlStrBldr.Append(Newline);

        WriteKeys(entityType);
        WriteProperties(entityType);
        WriteDiscriminator(entityType);
        WriteForeignKeyProperties(entityType);

        m_SsdlStrBldr.Append(whitespace);
        m_SsdlStrBldr.Append("</EntityType>");
        m_SsdlStrBldr.Append(Newline);
      }
    }

    protected override void WriteKeys(EntityType entityType)
    {
      string whitespace1 = Whitespace(3);
      string whitespace2 = Whitespace(4);
      string format = "<PropertyRef Name=\"{0}\" />";

      m_SsdlStrBldr.Append(whitespace1);
      m_SsdlStrBldr.Append("<Key>");
      m_SsdlStrBldr.Append(Newline);

      // Keys always come from the root; for the roots passed by WriteEntityTypes this is the type
      // itself. A type with no key properties yields an empty Key element.
      foreach (EdmProperty property in entityType.GetRootOrSelf().GetKeyProperties())
      {
        m_SsdlStrBldr.Append(whitespace2);
        m_SsdlStrBldr.AppendFormat(format, property.Name);
        m_SsdlStrBldr.Append(Newline);
      }

      m_SsdlStrBldr.Append(whitespace1);
      m_SsdlStrBldr.Append("</Key>");
      m_SsdlStrBldr.Append(Newline);
    }

    protected override void WriteProperties(EntityType entityType)
    {
      // Properties of the root and its derived types are gathered so one table carries every
      // column of the hierarchy; Distinct drops entries that appear more than once.
      IEnumerable<EdmProperty> properties = entityType.GetAllPropertiesInHierarchy(this.EDM);
      foreach (EdmProperty property in properties.Distinct())
      {
        // A complex property is not written as one column; it is handed to
        // ScalarInComplexPropertyVisitor with "_" and true. Scalars go to WriteProperty with null
        // in the third argument, whereas WriteForeignKeyProperties passes "true" or "false" there.
        if (property.IsComplexProperty())
          property.VisitComplexProperty(this.ScalarInComplexPropertyVisitor, "_", true);
        else
          this.WriteProperty(property.Name, property, null);
      }
    }

    /// <summary>
    /// Not an override; WriteEntityTypes calls it after the regular properties.
    /// </summary>
    protected void WriteDiscriminator(EntityType entityType)
    {
      string whitespace = Whitespace(3);
      EntitySet entitySet = entityType.GetEntitySet(this.EDM);
      // The column is added only when the type's entity set holds an inheritance hierarchy, so a
      // root without derived types in its set gets no discriminator.
      if (!entitySet.ContainsInheritanceHierarchy(this.EDM))
        return;
      m_SsdlStrBldr.Append(whitespace);
      // A fixed non-nullable nvarchar2 column of length 128 named __Disc__.
      m_SsdlStrBldr.Append("<Property Name=\"__Disc__\" Type=\"nvarchar2\" Nullable=\"false\" MaxLength=\"128\" />");
      m_SsdlStrBldr.Append(Newline);
    }

    protected override void WriteForeignKeyProperties(EntityType entityType)
    {
      // Only associations that are not many-to-many and have no referential constraint, and whose
      // dependent end's root is this type, add columns here. Many-to-many associations get their
      // columns in the join table instead.
      foreach (AssociationType associationType in EDM.GetAllAssociations().Where(a => (!a.IsManyToMany() && a.ReferentialConstraints.Count == 0) && (entityType == a.GetDependentEnd().GetEntityType().GetRootOrSelf())))
      {
        AssociationEndMember principalEnd = associationType.GetPrincipalEnd();
        
        // One column is written per key property of the principal end's type, named by
        // GetForeignKeyName from the association, the dependent end and the key name.
        foreach (EdmProperty edmProperty in principalEnd.GetEntityType().GetKeyProperties())
        {
          string str1 = GetForeignKeyName(associationType, associationType.GetDependentEnd(), edmProperty.Name);
          string str2 = string.Empty;
          // The nullability string is "true" only when the principal end is ZeroOrOne; for One or
          // Many it is "false".
          if (principalEnd.RelationshipMultiplicity == RelationshipMultiplicity.ZeroOrOne)
            str2 = bool.TrueString.ToLower();
          else
            str2 = bool.FalseString.ToLower();
            this.WriteProperty(str1, (EdmProperty) edmProperty, str2);
        }
      }
    }

    /// <summary>
    /// The join table's composite key lists end 1's key columns and then end 2's. Each column is
    /// named with the opposite end, so end 1's key "Id" becomes GetForeignKeyName(association,
    /// End2, "Id").
    /// </summary>
    protected override void WriteKeysForJoinTables(AssociationType association)
    {
      string whitespace1 = Whitespace(3);
      string whitespace2 = Whitespace(4);
      string format = "<PropertyRef Name=\"{0}\" />";

      m_SsdlStrBldr.Append(whitespace1);
      m_SsdlStrBldr.Append("<Key>");
      m_SsdlStrBldr.Append(Newline);

      // The same end-swapped naming and order are used by WritePropertiesForJoinTables, so every
      // PropertyRef here matches a written column.
      foreach (EdmProperty edmProperty in association.GetEnd1().GetEntityType().GetRootOrSelf().GetKeyProperties())
      {
        m_SsdlStrBldr.Append(whitespace2);
        m_SsdlStrBldr.AppendFormat(format, GetForeignKeyName(association, association.GetEnd2(), edmProperty.Name));
        m_SsdlStrBldr.Append(Newline);
      }

      foreach (EdmProperty edmProperty in association.GetEnd2().GetEntityType().GetRootOrSelf().GetKeyProperties())
      {
        m_SsdlStrBldr.Append(whitespace2);
        m_SsdlStrBldr.AppendFormat(format, GetForeignKeyName(association, association.GetEnd1(), edmProperty.Name));
        m_SsdlStrBldr.Append(Newline);
      }

      m_SsdlStrBldr.Append(whitespace1);
      m_SsdlStrBldr.Append("</Key>");
      m_SsdlStrBldr.Append(Newline);
    }

    /// <summary>
    /// Writes the join table's columns in the same order and with the same names as
    /// WriteKeysForJoinTables, typed after the key properties they copy, with null as the third
    /// argument.
    /// </summary>
    protected override void WritePropertiesForJoinTables(AssociationType association)
    {
      foreach (EdmProperty edmProperty in association.GetEnd1().GetEntityType().GetRootOrSelf().GetKeyProperties())
        WriteProperty(GetForeignKeyName(association, association.GetEnd2(), edmProperty.Name), edmProperty, null);

      foreach (EdmProperty edmProperty in association.GetEnd2().GetEntityType().GetRootOrSelf().GetKeyProperties())
        WriteProperty(GetForeignKeyName(association, association.GetEnd1(), edmProperty.Name), edmProperty, null);
    }

    protected override void WriteEnds(AssociationType associationType)
    {
      string whitespace1 = Whitespace(2);
      string whitespace2 = Whitespace(3);
      string format = "<End Role=\"{0}\" Type=\"{1}\" Multiplicity=\"{2}\">";

      AssociationEndMember associationEndPrincipal = associationType.GetPrincipalEnd();
      AssociationEndMember associationEndDependent = associationType.GetDependentEnd();

      // An association without both a principal and a dependent end, such as a many-to-many one,
      // gets no End elements from this method.
      if ((associationEndPrincipal == null) || (associationEndDependent == null))
        return;

      foreach (AssociationEndMember associationEnd in associationType.AssociationEndMembers)
      {
        EntityType associationEndEntityType = associationEnd.GetEntityType().GetRootOrSelf();
        string associationEndMultiplicityAsString = string.Empty;

        // For a primary-key-to-primary-key association, the dependent end is written as ZeroOrOne
        // when referential constraints exist and as Many otherwise. Every other end keeps its own
        // multiplicity.
        if ((associationEnd == associationEndDependent) && associationType.IsPKToPK())
        {
          if (associationType.ReferentialConstraints.Count > 0)
            associationEndMultiplicityAsString = GetMultiplicityAsString(RelationshipMultiplicity.ZeroOrOne);
          else
            associationEndMultiplicityAsString = GetMultiplicityAsString(RelationshipMultiplicity.Many);
        }
        else
            associationEndMultiplicityAsString = GetMultiplicityAsString(associationEnd.RelationshipMultiplicity);

        m_SsdlStrBldr.Append(whitespace1);
        m_SsdlStrBldr.AppendFormat(format, associationEnd.Name, SsdlModelNamespace + "." + GetEntityTypeName(associationEndEntityType), associationEndMultiplicityAsString);
        m_SsdlStrBldr.Append(Newline);

        // Only a Cascade delete action produces an OnDelete child; any other action leaves the End
        // element empty.
        if (associationEnd.GetOnDelete() == OperationAction.Cascade)
        {
          m_SsdlStrBldr.Append(whitespace2);
          m_SsdlStrBldr.Append("<OnDelete Action=\"Cascade\" />");
          m_SsdlStrBldr.Append(Newline);
        }

        m_SsdlStrBldr.Append(whitespace1);
        m_SsdlStrBldr.Append("</End>");
        m_SsdlStrBldr.Append(Newline);
      }
    }

    /// <summary>
    /// Writes the entity side with multiplicity "1" first and then the join-table side with
    /// multiplicity "*". The join-table side uses the association name for both its role and its
    /// type.
    /// </summary>
    protected override void WriteEndsManyToMany1(AssociationType associationType, AssociationEndMember associationEnd)
    {
      string whitespace = Whitespace(2);
      string format = "<End Role=\"{0}\" Type=\"{1}\" Multiplicity=\"{2}\" />";

      m_SsdlStrBldr.Append(whitespace);

      EntityType entityType = associationEnd.GetEntityType().GetRootOrSelf();
      m_SsdlStrBldr.AppendFormat(format, associationEnd.Name, SsdlModelNamespace + "." + GetEntityTypeName(entityType), "1");

      m_SsdlStrBldr.Append(Newline);
      m_SsdlStrBldr.Append(whitespace);

      m_SsdlStrBldr.AppendFormat(format, associationType.Name, SsdlModelNamespace + "." + associationType.Name, "*");
      m_SsdlStrBldr.Append(Newline);
    }

    /// <summary>
    /// Writes the same two ends as WriteEndsManyToMany1, in reverse order: the join-table side
    /// first, then the entity side.
    /// </summary>
    protected override void WriteEndsManyToMany2(AssociationType associationType, AssociationEndMember associationEnd)
    {
      string whitespace = Whitespace(2);
      string format = "<End Role=\"{0}\" Type=\"{1}\" Multiplicity=\"{2}\" />";

      m_SsdlStrBldr.Append(whitespace);
      m_SsdlStrBldr.AppendFormat(format, associationType.Name, SsdlModelNamespace + "." + associationType.Name, "*");

      m_SsdlStrBldr.Append(Newline);
      m_SsdlStrBldr.Append(whitespace);

      EntityType entityType = associationEnd.GetEntityType().GetRootOrSelf();
      m_SsdlStrBldr.AppendFormat(format, associationEnd.Name, SsdlModelNamespace + "." + GetEntityTypeName(entityType), "1");

      m_SsdlStrBldr.Append(Newline);
    }

    /// <summary>
    /// The given end is the principal and lists its root's key names. The join table, identified by
    /// the association name, is the dependent.
    /// </summary>
    protected override void WriteReferentialConstraintManyToMany(AssociationType associationType, AssociationEndMember associationEnd)
    {
      string whitespace1 = Whitespace(2);
      string whitespace2 = Whitespace(3);
      string whitespace3 = Whitespace(3);
      string whitespace4 = Whitespace(4);
      string format1 = "<Principal Role=\"{0}\">";
      string format2 = "<Dependent Role=\"{0}\">";
      string format3 = "<PropertyRef Name=\"{0}\" />";

      EntityType associationEndEntityType = associationEnd.GetEntityType().GetRootOrSelf();

      // The other end feeds GetForeignKeyName so that dependent column names match what
      // WriteKeysForJoinTables and WritePropertiesForJoinTables produced for this end's keys.
      AssociationEndMember associationEndOther = associationType.GetOtherEnd(associationEnd);

      m_SsdlStrBldr.Append(whitespace1);
      m_SsdlStrBldr.Append("<ReferentialConstraint>");
      m_SsdlStrBldr.Append(Newline);
      m_SsdlStrBldr.Append(whitespace2);
      m_SsdlStrBldr.AppendFormat(format1, associationEnd.Name);
      m_SsdlStrBldr.Append(Newline);

      foreach (string keyName in associationEndEntityType.GetKeyProperties().Select(kp => kp.Name))
      {
        m_SsdlStrBldr.Append(whitespace4);
        m_SsdlStrBldr.AppendFormat(format3, keyName);
        m_SsdlStrBldr.Append(Newline);
      }

      m_SsdlStrBldr.Append(whitespace2);
      m_SsdlStrBldr.Append("</Principal>");
      m_SsdlStrBldr.Append(Newline);
      m_SsdlStrBldr.Append(whitespace3);
      m_SsdlStrBldr.AppendFormat(format2, associationType.Name);
      m_SsdlStrBldr.Append(Newline);

      // The principal and dependent lists are built from the same key properties in the same
      // order, so the n-th PropertyRef in Principal pairs with the n-th in Dependent.
      foreach (string str in associationEndEntityType.GetKeyProperties().Select(kp => GetForeignKeyName(associationType, associationEndOther, kp.Name)))
      {
        m_SsdlStrBldr.Append(whitespace4);
        m_SsdlStrBldr.AppendFormat(format3, str);
        m_SsdlStrBldr.Append(Newline);
      }

      m_SsdlStrBldr.Append(whitespace3);
      m_SsdlStrBldr.Append("</Dependent>");
      m_SsdlStrBldr.Append(Newline);
      m_SsdlStrBldr.Append(whitespace1);
      m_SsdlStrBldr.Append("</ReferentialConstraint>");
      m_SsdlStrBldr.Append(Newline);
    }
    #endregion
  }
}
