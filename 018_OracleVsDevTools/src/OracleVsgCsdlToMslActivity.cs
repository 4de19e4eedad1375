/*
 * Builds the C-S mapping (MSL) XML as text from the CSDL item collection in the workflow context.
 * Execute runs the base, which calls the overridden Initialize to load the EDM, indent, newline
 * and MSL namespace. It then creates the shared StringBuilder, writes the Mapping root, and
 * publishes the text through MslOutput. Inside the root, the container mapping writes one wrapper
 * per entity set, with its content left to virtual hooks. Association set mappings follow, written
 * as join-table form for many-to-many and as foreign-key columns on the dependent table otherwise.
 */
using System;

using System.Activities;
using System.Text;
using System.Activities.Hosting;

using System.Data.Entity.Core.Metadata.Edm;
using Microsoft.Data.Entity.Design.DatabaseGeneration;


namespace Oracle.VsDevTools
{
    public class OracleVSGCsdlToMslActivity : OracleVSGCsdlToSsdlAndMslActivity
    {
        /// <summary>
        /// Receives the finished MSL text at the end of Execute.
        /// </summary>
        public OutArgument<string> MslOutput { get; set; }
        /// <summary>
        /// Chosen from the target framework version during Initialize.
        /// </summary>
        private string m_MslNamespace;

        protected string MslNamespace
        {
            get { return m_MslNamespace; }
            set { m_MslNamespace = value; }
        }
        /// <summary>
        /// Shared buffer that every Write method appends to. It stays null until Execute creates
        /// it, so calling a Write method earlier throws a NullReferenceException.
        /// </summary>
        protected StringBuilder m_MslStrBldr = null;

        protected override void Execute(NativeActivityContext context)
        {
            // base.Execute calls the virtual Initialize, so this class's override sets
            // MslNamespace before any writing starts.
            base.Execute(context);
            // A new builder on each run keeps output from an earlier execution from piling up.
            m_MslStrBldr = new StringBuilder();
            this.WriteMapping();
            this.MslOutput.Set(context, m_MslStrBldr.ToString());
        }

        protected override void Initialize(NativeActivityContext context)
        {
            // Base runs first because it sets TargetFrameworkVersion and throws unless its major
            // version is 1, 2 or 3.
            base.Initialize(context);
            this.m_MslNamespace = OracleUILEFSchemaManager.GetMSLNamespaceName(this.TargetFrameworkVersion);
        }

        protected void WriteMapping()
        {
            const string formatString = @"<Mapping Space=""C-S"" xmlns=""{0}"">";
            // Newline is "\r\n", set by the base Initialize.
            this.m_MslStrBldr.AppendFormat(formatString, this.MslNamespace);
            this.m_MslStrBldr.Append(this.Newline);

            this.WriteEntityContainerMapping();

            this.m_MslStrBldr.Append(@"</Mapping>");
        }

        protected void WriteEntityContainerMapping()
        {
            // Level 1 with Indent 4 gives 4 spaces, and level 2 gives 8.
            const int level = 1;
            string indent = this.Whitespace(level);

            this.m_MslStrBldr.Append(indent);

            const string formatString = @"<EntityContainerMapping StorageEntityContainer=""{0}"" CdmEntityContainer=""{1}"">";

            // The store container name is the CSDL namespace with dots removed plus a suffix. For
            // example "My.Model" gives "MyModelStoreContainer", and an empty or null namespace
            // gives just "StoreContainer".
            string storeEntityContainer = string.Empty;
            if (string.IsNullOrEmpty(this.CsdlModelNamespace))
            {
                storeEntityContainer = "StoreContainer";
            }
            else
            {
                storeEntityContainer = this.CsdlModelNamespace.Replace(".", string.Empty) + "StoreContainer";
            }

            this.m_MslStrBldr.AppendFormat(formatString, storeEntityContainer, this.EDM.GetEntityContainerName());
            this.m_MslStrBldr.Append(this.Newline);

            // Entity set mappings are written before association set mappings, and both sit inside
            // the container element.
            this.WriteEntitySetMappings();

            this.WriteAssociationSetMappings();

            this.m_MslStrBldr.Append(indent);
            this.m_MslStrBldr.Append(@"</EntityContainerMapping>");
            this.m_MslStrBldr.Append(this.Newline);
        }

        protected void WriteEntitySetMappings()
        {
            const int level = 2;
            string indent = this.Whitespace(level);

            const string formatString = @"<EntitySetMapping Name=""{0}"">";
            // Every entity set gets an opening and closing wrapper, even when
            // WriteEntityTypeMappings adds nothing.
            foreach (EntitySet entitySet in this.EDM.GetAllEntitySets())
            {
                this.m_MslStrBldr.Append(indent);
                this.m_MslStrBldr.AppendFormat(formatString, entitySet.Name);
                this.m_MslStrBldr.Append(this.Newline);

                this.WriteEntityTypeMappings(entitySet);

                this.m_MslStrBldr.Append(indent);
                this.m_MslStrBldr.Append(@"</EntitySetMapping>");
                this.m_MslStrBldr.Append(this.Newline);
            }
        }

        /// <summary>
        /// Hook for subclasses. It is empty here, so each EntitySetMapping stays empty unless a
        /// subclass overrides it.
        /// </summary>
        protected virtual void WriteEntityTypeMappings(EntitySet entitySet)
        {
        }

        /// <summary>
        /// Hook for subclasses. It is not called from this class.
        /// </summary>
        protected virtual void WriteProperties(EntitySet entitySet, EntityType entityType)
        {
        }

        /// <summary>
        /// Recursive. level sets the indentation, and namePrefix builds column names. For example,
        /// a prefix "Address" with member City gives column "Address_City". A nested complex Geo
        /// with member Lat recurses with prefix "Address_Geo", giving "Address_Geo_Lat". The
        /// ComplexProperty Name attribute uses only the property's own name.
        /// </summary>
        protected void WriteComplexProperty(EdmProperty complexProperty, string namePrefix, int level)
        {
            string indent = this.Whitespace(level);
            string nextIndent = this.Whitespace(level + 1);

            const string formatStringComplexProperty = "<ComplexProperty Name=\"{0}\" TypeName=\"{1}\">";
            const string formatStringScalarProperty = "<ScalarProperty Name=\"{0}\" ColumnName=\"{1}\" />";

            // A null, untyped or non-complex property writes nothing.
            if (null != complexProperty && null != complexProperty.TypeUsage && (complexProperty.TypeUsage.EdmType is ComplexType))
            {
                ComplexType ct = complexProperty.TypeUsage.EdmType as ComplexType;

                // Need to handle empty complex types
                if (null == ct || ct.Properties.Count == 0)
                {
                    // Returning before the opening tag means no ComplexProperty element is written
                    // at all.
                    return;
                }

                this.m_MslStrBldr.Append(indent);
                // TypeName is qualified with the CSDL namespace, for example "Model.Address".
                this.m_MslStrBldr.AppendFormat(formatStringComplexProperty, complexProperty.Name, this.CsdlModelNamespace + "." + complexProperty.TypeUsage.EdmType.Name);
                this.m_MslStrBldr.Append(this.Newline);

                foreach (EdmProperty ep in ct.Properties)
                {
                    if (ep.IsComplexProperty())
                    {
                        // A nested complex property goes one indent level deeper and extends the
                        // prefix.
                        this.WriteComplexProperty(ep, namePrefix + "_" + ep.Name, level + 1);
                    }
                    else
                    {
                        this.m_MslStrBldr.Append(nextIndent);
                        this.m_MslStrBldr.AppendFormat(formatStringScalarProperty, ep.Name, namePrefix + "_" + ep.Name);
                        this.m_MslStrBldr.Append(this.Newline);
                    }
                }

                this.m_MslStrBldr.Append(indent);
                this.m_MslStrBldr.Append("</ComplexProperty>");
                this.m_MslStrBldr.Append(this.Newline);
            }

        }

        protected void WriteAssociationSetMappings()
        {
            // Each association set is routed by cardinality: many-to-many to the join-table form,
            // and every other kind to the dependent-table form.
            foreach (AssociationSet associationSet in this.EDM.GetAllAssociationSets())
            {
                AssociationType association = associationSet.ElementType;

                if (association.IsManyToMany())
                {
                    this.WriteAssociationSetMappingManyToMany(associationSet, association);
                }
                else
                {
                    this.WriteAssociationSetMapping(associationSet, association);
                }
            }
        }

        /// <summary>
        /// StoreEntitySet is the association set's own name, so the columns are expected in a store
        /// set of that name. Each end's key properties map to columns named through
        /// GetForeignKeyName, with the opposite end as the navigation end.
        /// </summary>
        protected void WriteAssociationSetMappingManyToMany(AssociationSet associationSet, AssociationType associationType)
        {
            const int level = 2;
            string indent = this.Whitespace(level);

            string nextIndent = this.Whitespace(level + 1);
            string nextnextIndent = this.Whitespace(level + 2);

            const string associationMappingFormat = @"<AssociationSetMapping Name=""{0}"" TypeName=""{1}"" StoreEntitySet=""{2}"">";
            const string endPropertyFormat = @"<EndProperty Name=""{0}"">";
            const string propertyFormat = @"<ScalarProperty Name=""{0}"" ColumnName=""{1}""/>";

            this.m_MslStrBldr.Append(indent);
            this.m_MslStrBldr.AppendFormat(associationMappingFormat, associationSet.Name, this.CsdlModelNamespace + "." + associationSet.ElementType.Name, associationSet.Name);
            this.m_MslStrBldr.Append(this.Newline);

            this.m_MslStrBldr.Append(nextIndent);
            this.m_MslStrBldr.AppendFormat(endPropertyFormat, associationType.GetEnd1().Name);
            this.m_MslStrBldr.Append(this.Newline);
            foreach (EdmProperty property in associationType.GetEnd1().GetEntityType().GetKeyProperties())
            {
                this.m_MslStrBldr.Append(nextnextIndent);
                // For example, if end2's type has navigation property "Orders" toward end1, key
                // "Id" gives column "Orders_Id". Without one, it gives "<Association>_<End2>_Id".
                this.m_MslStrBldr.AppendFormat(propertyFormat, property.Name, this.GetForeignKeyName(associationType, associationType.GetEnd2(), property.Name));
                this.m_MslStrBldr.Append(this.Newline);
            }
            this.m_MslStrBldr.Append(nextIndent);
            this.m_MslStrBldr.Append("</EndProperty>");
            this.m_MslStrBldr.Append(this.Newline);




            this.m_MslStrBldr.Append(nextIndent);
            this.m_MslStrBldr.AppendFormat(endPropertyFormat, associationType.GetEnd2().Name);
            this.m_MslStrBldr.Append(this.Newline);
            foreach (EdmProperty property in associationType.GetEnd2().GetEntityType().GetKeyProperties())
            {
                this.m_MslStrBldr.Append(nextnextIndent);
                // Mirrors end1: end2's keys are named from end1's navigation property.
                this.m_MslStrBldr.AppendFormat(propertyFormat, property.Name, this.GetForeignKeyName(associationType, associationType.GetEnd1(), property.Name));
                this.m_MslStrBldr.Append(this.Newline);
            }
            this.m_MslStrBldr.Append(nextIndent);
            this.m_MslStrBldr.Append(@"</EndProperty>");
            this.m_MslStrBldr.Append(this.Newline);

            this.m_MslStrBldr.Append(indent);
            this.m_MslStrBldr.Append(@"</AssociationSetMapping>");
            this.m_MslStrBldr.Append(this.Newline);
        }

        protected void WriteAssociationSetMapping(AssociationSet associationSet, AssociationType associationType)
        {
            const int level = 2;
            string indent = this.Whitespace(level);

            string nextIndent = this.Whitespace(level + 1);
            string nextnextIndent = this.Whitespace(level + 2);

            string onelevelin = this.Whitespace(level + 1);

            const string associationMappingFormat = @"<AssociationSetMapping Name=""{0}"" TypeName=""{1}"" StoreEntitySet=""{2}"">";
            const string endPropertyFormat = @"<EndProperty Name=""{0}"">";
            const string propertyFormat = @"<ScalarProperty Name=""{0}"" ColumnName=""{1}""/>";
            const string conditionFormat = @"<Condition ColumnName=""{0}"" IsNull=""false""/>";

            // Associations with referential constraints produce no mapping here.
            if (0 < associationType.ReferentialConstraints.Count)
            {
                return;
            }

            AssociationEndMember end1 = associationType.GetPrincipalEnd();
            AssociationEndMember end2 = associationType.GetDependentEnd();

            // If either the principal or the dependent end cannot be found, nothing is written.
            if (null == end1 || null == end2)
            {
                return;
            }

            this.m_MslStrBldr.Append(indent);
            // The store set is the dependent type's table name from GetEntityTypeName. That is the
            // entity set name, or "Set_Type" for a derived type.
            this.m_MslStrBldr.AppendFormat(associationMappingFormat, associationSet.Name, this.CsdlModelNamespace + "." + associationSet.ElementType.Name, this.GetEntityTypeName(end2.GetEntityType()));
            this.m_MslStrBldr.Append(this.Newline);

            // end 1
            this.m_MslStrBldr.Append(nextIndent);
            this.m_MslStrBldr.AppendFormat(endPropertyFormat, end1.Name);
            this.m_MslStrBldr.Append(this.Newline);
            foreach (EdmProperty property in end1.GetEntityType().GetKeyProperties())
            {
                this.m_MslStrBldr.Append(nextnextIndent);
                // Principal keys map to foreign-key columns in the dependent table, named the same
                // way as in the many-to-many form.
                this.m_MslStrBldr.AppendFormat(propertyFormat, property.Name, this.GetForeignKeyName(associationType, end2, property.Name));
                this.m_MslStrBldr.Append(this.Newline);
            }
            this.m_MslStrBldr.Append(nextIndent);
            this.m_MslStrBldr.Append(@"</EndProperty>");
            this.m_MslStrBldr.Append(this.Newline);

            // end 2
            this.m_MslStrBldr.Append(nextIndent);
            this.m_MslStrBldr.AppendFormat(endPropertyFormat, end2.Name);
            this.m_MslStrBldr.Append(this.Newline);
            foreach (EdmProperty property in end2.GetEntityType().GetKeyProperties())
            {
                this.m_MslStrBldr.Append(nextnextIndent);
                // Dependent keys map to columns of the same name in the dependent's own table.
                this.m_MslStrBldr.AppendFormat(propertyFormat, property.Name, property.Name);
                this.m_MslStrBldr.Append(this.Newline);
            }
            this.m_MslStrBldr.Append(nextIndent);
            this.m_MslStrBldr.Append(@"</EndProperty>");
            this.m_MslStrBldr.Append(this.Newline);

            if ((RelationshipMultiplicity.ZeroOrOne == end2.RelationshipMultiplicity) && !associationType.IsPKToPK()) // PKToPK should not have the foreign keys here
            {
                foreach (EdmProperty property in end2.GetEntityType().GetKeyProperties())
                {
                    // onelevelin equals nextIndent (level 3), so conditions line up with the
                    // EndProperty elements.
                    this.m_MslStrBldr.Append(onelevelin);
                    this.m_MslStrBldr.AppendFormat(conditionFormat, property.Name);
                    this.m_MslStrBldr.Append(this.Newline);
                }
            }

            // When the principal end is 0..1, the foreign-key columns must be non-null for a row
            // to take part in the association.
            if (RelationshipMultiplicity.ZeroOrOne == end1.RelationshipMultiplicity)
            {
                foreach (EdmProperty property in end1.GetEntityType().GetKeyProperties())
                {
                    this.m_MslStrBldr.Append(onelevelin);
                    // The column name comes from the same GetForeignKeyName call as the
                    // principal's ScalarProperty columns, so the condition names match them.
                    this.m_MslStrBldr.AppendFormat(conditionFormat, this.GetForeignKeyName(associationType, end2, property.Name));
                    this.m_MslStrBldr.Append(this.Newline);
                }
            }

            this.m_MslStrBldr.Append(indent);
            this.m_MslStrBldr.Append(@"</AssociationSetMapping>");
            this.m_MslStrBldr.Append(this.Newline);
        }
    }
}
