// Stand-in for the metadata helpers of the Entity Data Model designer's extension API
// (Microsoft.Data.Entity.Design.DatabaseGeneration) that the generate-database steps of the tools
// assembly call: walks over the conceptual model (System.Data.Metadata.Edm) and the provider
// manifest. Only the members the tools assembly calls.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Metadata.Edm;
using System.Linq;

namespace Microsoft.Data.Entity.Design.DatabaseGeneration
{
    public static class MetadataWorkspaceExtensions
    {
        /// <summary>The provider manifest of the named ADO.NET provider for the given token.</summary>
        public static DbProviderManifest GetDbProviderManifest(string providerInvariantName, string providerManifestToken)
        {
            DbProviderFactory factory = DbProviderFactories.GetFactory(providerInvariantName);
            System.IServiceProvider serviceProvider = factory as System.IServiceProvider;
            DbProviderServices services = serviceProvider != null ? serviceProvider.GetService(typeof(DbProviderServices)) as DbProviderServices : null;
            return services != null ? services.GetProviderManifest(providerManifestToken) : null;
        }

        /// <summary>The store facets the provider gives the store type of a conceptual property.</summary>
        public static IEnumerable<Facet> InferSsdlFacetsForCsdlProperty(EdmProperty property, DbProviderManifest providerManifest)
        {
            TypeUsage storeType = providerManifest.GetStoreType(property.TypeUsage);
            return storeType.Facets;
        }

        public static IEnumerable<EntityContainer> GetAllEntityContainers(this EdmItemCollection edm)
        {
            return edm.GetItems<EntityContainer>();
        }

        public static string GetEntityContainerName(this EdmItemCollection edm)
        {
            EntityContainer container = edm.GetAllEntityContainers().FirstOrDefault();
            return container != null ? container.Name : String.Empty;
        }

        /// <summary>The namespace of the conceptual model's own types.</summary>
        public static string GetNamespace(this EdmItemCollection edm)
        {
            EdmType type = edm.GetItems<EdmType>().FirstOrDefault(t => t.BuiltInTypeKind == BuiltInTypeKind.EntityType
                || t.BuiltInTypeKind == BuiltInTypeKind.ComplexType || t.BuiltInTypeKind == BuiltInTypeKind.AssociationType);
            return type != null ? type.NamespaceName : String.Empty;
        }

        public static IEnumerable<EntityType> GetAllEntityTypes(this EdmItemCollection edm)
        {
            return edm.GetItems<EntityType>();
        }

        public static IEnumerable<AssociationType> GetAllAssociations(this EdmItemCollection edm)
        {
            return edm.GetItems<AssociationType>();
        }

        public static IEnumerable<EntitySet> GetAllEntitySets(this EdmItemCollection edm)
        {
            return edm.GetAllEntityContainers().SelectMany(c => c.BaseEntitySets.OfType<EntitySet>());
        }

        public static IEnumerable<AssociationSet> GetAllAssociationSets(this EdmItemCollection edm)
        {
            return edm.GetAllEntityContainers().SelectMany(c => c.BaseEntitySets.OfType<AssociationSet>());
        }

        /// <summary>The entity types stored in the set: its element type and all types derived from it.</summary>
        public static IEnumerable<EntityType> GetContainingTypes(this EntitySet entitySet, EdmItemCollection edm)
        {
            return edm.GetAllEntityTypes().Where(t => t.GetRootOrSelf() == entitySet.ElementType);
        }

        public static AssociationType GetAssociation(this AssociationSet associationSet)
        {
            return associationSet.ElementType;
        }

        public static bool IsDerivedType(this EntityType entityType)
        {
            return entityType.BaseType != null;
        }

        public static EntityType GetRootOrSelf(this EntityType entityType)
        {
            EntityType root = entityType;
            while (root.BaseType != null)
            {
                root = (EntityType)root.BaseType;
            }
            return root;
        }

        public static IEnumerable<EdmProperty> GetKeyProperties(this EntityType entityType)
        {
            return entityType.KeyMembers.OfType<EdmProperty>();
        }

        /// <summary>The key properties of the entity type at this end.</summary>
        public static IEnumerable<EdmProperty> GetKeyProperties(this AssociationEndMember end)
        {
            return end.GetEntityType().GetKeyProperties();
        }

        public static OperationAction GetOnDelete(this AssociationEndMember end)
        {
            return end.DeleteBehavior;
        }

        public static AssociationEndMember GetEnd1(this AssociationType association)
        {
            return association.AssociationEndMembers[0];
        }

        public static AssociationEndMember GetEnd2(this AssociationType association)
        {
            return association.AssociationEndMembers[1];
        }

        public static AssociationEndMember GetOtherEnd(this AssociationType association, AssociationEndMember end)
        {
            return end == association.GetEnd1() ? association.GetEnd2() : association.GetEnd1();
        }

        public static bool IsManyToMany(this AssociationType association)
        {
            return association.GetEnd1().RelationshipMultiplicity == RelationshipMultiplicity.Many
                && association.GetEnd2().RelationshipMultiplicity == RelationshipMultiplicity.Many;
        }

        /// <summary>
        /// The principal end: the referential constraint's from-role; without a constraint, the end
        /// across from a "many" end, or the "one" end of a one to zero-or-one association.
        /// </summary>
        public static AssociationEndMember GetPrincipalEnd(this AssociationType association)
        {
            if (association.ReferentialConstraints.Count > 0)
            {
                return (AssociationEndMember)association.ReferentialConstraints[0].FromRole;
            }
            AssociationEndMember end1 = association.GetEnd1();
            AssociationEndMember end2 = association.GetEnd2();
            if (end1.RelationshipMultiplicity == RelationshipMultiplicity.Many && end2.RelationshipMultiplicity != RelationshipMultiplicity.Many)
            {
                return end2;
            }
            if (end2.RelationshipMultiplicity == RelationshipMultiplicity.Many && end1.RelationshipMultiplicity != RelationshipMultiplicity.Many)
            {
                return end1;
            }
            if (end1.RelationshipMultiplicity == RelationshipMultiplicity.One && end2.RelationshipMultiplicity == RelationshipMultiplicity.ZeroOrOne)
            {
                return end1;
            }
            if (end2.RelationshipMultiplicity == RelationshipMultiplicity.One && end1.RelationshipMultiplicity == RelationshipMultiplicity.ZeroOrOne)
            {
                return end2;
            }
            return null;
        }

        public static AssociationEndMember GetDependentEnd(this AssociationType association)
        {
            if (association.ReferentialConstraints.Count > 0)
            {
                return (AssociationEndMember)association.ReferentialConstraints[0].ToRole;
            }
            AssociationEndMember principal = association.GetPrincipalEnd();
            return principal != null ? association.GetOtherEnd(principal) : null;
        }

        /// <summary>True when the dependent's key is the foreign key: the constraint's to-properties are the dependent's key.</summary>
        public static bool IsPKToPK(this AssociationType association)
        {
            if (association.ReferentialConstraints.Count == 0)
            {
                return false;
            }
            ReferentialConstraint constraint = association.ReferentialConstraints[0];
            EntityType dependentType = ((AssociationEndMember)constraint.ToRole).GetEntityType();
            HashSet<string> keys = new HashSet<string>(dependentType.GetKeyProperties().Select(p => p.Name));
            return keys.SetEquals(constraint.ToProperties.Select(p => p.Name));
        }

        public static bool IsComplexProperty(this EdmProperty property)
        {
            return property.TypeUsage.EdmType is ComplexType;
        }

        /// <summary>
        /// Hands each scalar property inside a complex property to the visitor, with the column name
        /// made of the complex property names and its own joined by the delimiter; nested complex
        /// properties are walked only when recursive is set.
        /// </summary>
        public static void VisitComplexProperty(this EdmProperty property, Action<string, EdmProperty> visitor, string delimiter, bool recursive)
        {
            VisitComplexProperty(property.Name, property, visitor, delimiter, recursive);
        }

        private static void VisitComplexProperty(string namePrefix, EdmProperty property, Action<string, EdmProperty> visitor, string delimiter, bool recursive)
        {
            ComplexType complexType = property.TypeUsage.EdmType as ComplexType;
            if (complexType == null)
            {
                return;
            }
            foreach (EdmProperty child in complexType.Properties)
            {
                string name = namePrefix + delimiter + child.Name;
                if (child.IsComplexProperty())
                {
                    if (recursive)
                    {
                        VisitComplexProperty(name, child, visitor, delimiter, recursive);
                    }
                }
                else
                {
                    visitor(name, child);
                }
            }
        }
    }
}
