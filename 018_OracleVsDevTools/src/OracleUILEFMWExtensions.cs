/*
 * Helpers that look up entity sets and gather properties across an inheritance hierarchy in an EDM
 * item collection. GetEntitySet resolves a type to its root's set, which
 * GetAllPropertiesInHierarchy then expands into every type stored there.
 * ContainsInheritanceHierarchy uses the same set-to-types lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity.Core.Metadata.Edm;
using Microsoft.Data.Entity.Design.DatabaseGeneration;

namespace Oracle.VsDevTools
{
	public static class OracleUILEFMWExtensions
	{
        /// <summary>
        /// True only when the set holds more than one entity type. A set holding just its root type
        /// gives false.
        /// </summary>
        public static bool ContainsInheritanceHierarchy(this EntitySet entitySet, EdmItemCollection edm)
        {
            var entityTypes = entitySet.GetContainingTypes(edm);
            if (Enumerable.Count(entityTypes) > 1)
                return true;

            return false;
        }

		/// <summary>
		/// Gets all the properties of all entities in the entity set of an entity type.
		/// </summary>
		/// <param name="entityType">The entity type.</param>
		/// <param name="edm">The item collection.</param>
		/// <returns></returns>
		public static IEnumerable<EdmProperty> GetAllPropertiesInHierarchy(this EntityType entityType, EdmItemCollection edm)
		{
			// Properties are appended type by type in the order GetContainingTypes yields them. No
			// deduplication is done.
			List<EdmProperty> properties = new List<System.Data.Entity.Core.Metadata.Edm.EdmProperty>();

            // The set is found through the root type, so any type in a hierarchy leads to the same
            // set.
            var entitySet = entityType.GetEntitySet(edm);
            var containingEntityTypes = entitySet.GetContainingTypes(edm);
            foreach (EntityType et in containingEntityTypes)
            {
                foreach (EdmProperty entityProperty in et.Properties)
                {
                    properties.Add(entityProperty);
                }
            }

            return properties;
		}

        public static EntitySet GetEntitySet(this EntityType entityType, EdmItemCollection edm)
        {
            var baseType = entityType.GetRootOrSelf();
            var baseTypeName = baseType.Name;
            var baseTypeNamespace = baseType.NamespaceName;
            // Sets are matched on both name and namespace of the element type. Single throws when
            // no set, or more than one set, matches.
            var entitySet = edm.GetAllEntitySets().Where(e => e.ElementType.Name == baseTypeName && e.ElementType.NamespaceName == baseTypeNamespace)
                .Single();
            return entitySet;
        }

        public static IEnumerable<EdmProperty> GetPropertiesInAllBaseTypes(this EntityType entityType)
        {
            // Copies only the given type's Properties collection into a new list, so callers can
            // change the result without touching the metadata.
            List<EdmProperty> properties = new List<System.Data.Entity.Core.Metadata.Edm.EdmProperty>();

            foreach (EdmProperty entityProperty in entityType.Properties)
            {
                properties.Add(entityProperty);
            }

            return properties;
        }
	}
}
