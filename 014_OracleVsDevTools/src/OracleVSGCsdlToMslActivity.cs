/*
 * Builds conceptual-to-storage mapping (MSL) XML text for an entity data model inside a workflow
 * activity, writing everything into one StringBuilder. Execute runs the base step, creates a fresh
 * builder, then calls WriteMapping. WriteMapping nests the container element, then the entity set
 * elements, then the association set elements, and the finished text is placed on MslOutput.
 * Entity type and property mappings are left to subclasses through two virtual hooks, while the
 * complex-property and association writers are shared by them. Indentation depth comes from
 * Whitespace(level).
 */
using System;
using System.Linq;
using System.Text;
using System.Data.Metadata.Edm;
using System.Activities;
using Microsoft.Data.Entity.Design.DatabaseGeneration;

namespace Oracle.VsDevTools
{
    public class OracleVSGCsdlToMslActivity : OracleVSGCsdlToSsdlAndMslActivity
    {
        #region Protected Members
        private string m_MslNamespace;
        /// <summary>
        /// Output buffer shared by every Write method. It is null until Execute assigns it, so the
        /// writers work only when called from within Execute.
        /// </summary>
        protected StringBuilder m_MslStrBldr;
        #endregion

        #region Public Properties & Functions

        /// <summary>
        /// Receives the finished MSL string at the end of Execute.
        /// </summary>
        public OutArgument<string> MslOutput { get; set; }
        #endregion

        #region Internal Properties
        protected string MslNamespace
        {
            get { return m_MslNamespace; }
            set { m_MslNamespace = value; }
        }
        #endregion
        #region Protected Functions

        /// <summary>
        /// A new builder for each run keeps text from an earlier run out of this one. EDM and
        /// CsdlModelNamespace, which the writers read, are base-class members.
        /// </summary>
        protected override void Execute(NativeActivityContext context)
        {
            base.Execute(context);

            m_MslStrBldr = new StringBuilder();

            WriteMapping();

            MslOutput.Set(context, m_MslStrBldr.ToString());
        }

        /// <summary>
        /// Looks up the MSL XML namespace for the target framework version; WriteMapping writes it
        /// into the xmlns attribute.
        /// </summary>
        protected override void Initialize(NativeActivityContext context)
        {
            base.Initialize(context);   

            m_MslNamespace = OracleUILEFSchemaManager.GetMSLNamespaceName(TargetFrameworkVersion);
        }
        #endregion
        #region Protected Functions
 
        /// <summary>
        /// Space="C-S" marks a conceptual-to-storage mapping. All other output is written between
        /// the open and close tags by WriteEntityContainerMapping.
        /// </summary>
        protected void WriteMapping()
        {
            string template = "<Mapping Space=\"C-S\" xmlns=\"{0}\">";

            m_MslStrBldr.AppendFormat(template, MslNamespace);

            m_MslStrBldr.Append(Newline);

            WriteEntityContainerMapping();
            m_MslStrBldr.Append("</Mapping>");
        }

        protected void WriteEntityContainerMapping()
        {
            string wsp1 = Whitespace(1);

            m_MslStrBldr.Append(wsp1);

            string template = "<EntityContainerMapping StorageEntityContainer=\"{0}\" CdmEntityContainer=\"{1}\">";

            // The storage container name is the model namespace with its dots removed plus
            // "StoreContainer". For example, "My.Model" gives "MyModelStoreContainer", while a
            // null or empty namespace gives just "StoreContainer".
            string targetContainer = string.Empty;

            if (String.IsNullOrEmpty(CsdlModelNamespace))
            {
                targetContainer = "StoreContainer";
            }
            else
            {
                targetContainer = CsdlModelNamespace.Replace(".", String.Empty) + "StoreContainer";
            }

            m_MslStrBldr.AppendFormat(template, targetContainer, EDM.GetEntityContainerName());

            m_MslStrBldr.Append(Newline);

            // Entity sets are written before association sets, both inside the container element.
            WriteEntitySetMappings();

            WriteAssociationSetMappings();

            m_MslStrBldr.Append(wsp1);
            m_MslStrBldr.Append("</EntityContainerMapping>");
            m_MslStrBldr.Append(Newline);
        }

        protected void WriteEntitySetMappings()
        {
            string wsp2 = Whitespace(2);
            string template = "<EntitySetMapping Name=\"{0}\">";

            // Writes one EntitySetMapping per entity set, so a model with no sets writes none.
            // Each body comes from the subclass's WriteEntityTypeMappings override.
            foreach (EntitySet entitySet in EDM.GetAllEntitySets())
            {
                m_MslStrBldr.Append(wsp2);

                m_MslStrBldr.AppendFormat(template, entitySet.Name);

                m_MslStrBldr.Append(Newline);

                WriteEntityTypeMappings(entitySet);

                m_MslStrBldr.Append(wsp2);
                m_MslStrBldr.Append("</EntitySetMapping>");
                m_MslStrBldr.Append(Newline);
            }
        }

        protected virtual void WriteEntityTypeMappings(EntitySet entitySet)
        {
            // Base implementation does nothing; this should be overridden in inheriting classes
        }

        /// <summary>
        /// This class never calls WriteProperties; only the subclass WriteEntityTypeMappings
        /// overrides do.
        /// </summary>
        protected virtual void WriteProperties(EntitySet entitySet, EntityType entityType)
        {
            // Base implementation does nothing; this should be overridden in inheriting classes
        }

        /// <summary>
        /// Writes a ComplexProperty element and recurses into nested complex types, raising level
        /// by one for each step of indentation. namePrefix builds the column names: a property
        /// Address with inner City maps to column Address_City, and Lat inside a nested Geo maps to
        /// Address_Geo_Lat. TypeName is the model namespace joined to the complex type's name.
        /// </summary>
        protected void WriteComplexProperty(EdmProperty complexProperty, string namePrefix, int level)
        {
            string wspN = Whitespace(level);
            string wspN1 = Whitespace(level + 1);

            string cpTemplate = "<ComplexProperty Name=\"{0}\" TypeName=\"{1}\">";
            string spTemplate = "<ScalarProperty Name=\"{0}\" ColumnName=\"{1}\" />";
           

            // Non-complex or typeless properties produce no output.
            if (complexProperty == null || complexProperty.TypeUsage == null || !(complexProperty.TypeUsage.EdmType is ComplexType))
            {
                return;
            }

            ComplexType complexType = complexProperty.TypeUsage.EdmType as ComplexType;

            if (complexType == null && complexType.Properties.Count == 0)
            {
                return;
            }

            m_MslStrBldr.Append(wspN);
            m_MslStrBldr.AppendFormat(cpTemplate, complexProperty.Name, CsdlModelNamespace + "." + complexProperty.TypeUsage.EdmType.Name);
            m_MslStrBldr.Append(Newline);

            foreach (EdmProperty innerProp in complexType.Properties)
            {
                // Nested complex members recurse with the prefix extended, and the scalar line is
                // skipped for them.
                if (innerProp.IsComplexProperty())
                {
                    WriteComplexProperty(innerProp, namePrefix + "_" + innerProp.Name, level + 1);
                    continue;
                }

                m_MslStrBldr.Append(wspN1);
                m_MslStrBldr.AppendFormat(spTemplate, innerProp.Name, namePrefix + "_" + innerProp.Name);
                m_MslStrBldr.Append(Newline);
            }

            m_MslStrBldr.Append(wspN);
            m_MslStrBldr.Append("</ComplexProperty>");
            m_MslStrBldr.Append(Newline);
        }

        protected void WriteAssociationSetMappings()
        {

            foreach (AssociationSet associationSet in EDM.GetAllAssociationSets())
            {
                AssociationType associationType = associationSet.ElementType;

                // Many-to-many associations get their own store set; all others are mapped onto
                // the dependent entity's table.
                if (associationType.IsManyToMany())
                {
                    WriteAssociationSetMappingManyToMany(associationSet, associationType);
                }
                else
                {
                    WriteAssociationSetMapping(associationSet, associationType);
                }

            }
        }

        /// <summary>
        /// Maps a many-to-many association to a store entity set with the same name as the
        /// association set. Each end lists its entity's key properties, mapped to columns named by
        /// GetForeignKeyName with the opposite end: End1 keys are named against End2, and End2 keys
        /// against End1.
        /// </summary>
        protected void WriteAssociationSetMappingManyToMany(AssociationSet associationSet, AssociationType associationType)
        {
            string wsp2 = Whitespace(2);
            string wsp3 = Whitespace(3);
            string wsp4 = Whitespace(4);

            string templateAssoc = "<AssociationSetMapping Name=\"{0}\" TypeName=\"{1}\" StoreEntitySet=\"{2}\">";
            string templateEndProperty = "<EndProperty Name=\"{0}\">";
            string templateScalarProperty = "<ScalarProperty Name=\"{0}\" ColumnName=\"{1}\"/>";

            m_MslStrBldr.Append(wsp2);

            m_MslStrBldr.AppendFormat(templateAssoc,
                associationSet.Name,                                      
                CsdlModelNamespace + "." + associationSet.ElementType.Name, 
                associationSet.Name);    
            m_MslStrBldr.Append(Newline);

            m_MslStrBldr.Append(wsp3);
            m_MslStrBldr.AppendFormat(templateEndProperty, associationType.GetEnd1().Name);
            m_MslStrBldr.Append(Newline);

            foreach (EdmProperty keyProperty in associationType.GetEnd1().GetEntityType().GetKeyProperties())
            {
                m_MslStrBldr.Append(wsp4);

                m_MslStrBldr.AppendFormat(templateScalarProperty, 
                    keyProperty.Name, 
                    GetForeignKeyName(associationType, associationType.GetEnd2(), keyProperty.Name));
                m_MslStrBldr.Append(Newline);
            }

            m_MslStrBldr.Append(wsp3);
            m_MslStrBldr.Append("</EndProperty>");
            m_MslStrBldr.Append(Newline);

            m_MslStrBldr.Append(wsp3);
            m_MslStrBldr.AppendFormat(templateEndProperty, associationType.GetEnd2().Name);
            m_MslStrBldr.Append(Newline);

            foreach (EdmProperty keyProperty in associationType.GetEnd2().GetEntityType().GetKeyProperties())
            {
                m_MslStrBldr.Append(wsp4);
                m_MslStrBldr.AppendFormat(templateScalarProperty,
                    keyProperty.Name,
                    GetForeignKeyName(associationType, associationType.GetEnd1(), keyProperty.Name));
                m_MslStrBldr.Append(Newline);
            }

            m_MslStrBldr.Append(wsp3);
            m_MslStrBldr.Append("</EndProperty>");
            m_MslStrBldr.Append(Newline);

            m_MslStrBldr.Append(wsp2);
            m_MslStrBldr.Append("</AssociationSetMapping>");
            m_MslStrBldr.Append(Newline);

        }

        /// <summary>
        /// Maps a non-many-to-many association onto the dependent end's entity table. The principal
        /// keys go to foreign-key columns named through GetForeignKeyName with the dependent end,
        /// and the dependent keys go to columns of their own name.
        /// </summary>
        protected void WriteAssociationSetMapping(AssociationSet associationSet, AssociationType associationType)
        {
            string wsp2 = Whitespace(2);
            string wsp3 = Whitespace(3);
            string wsp4 = Whitespace(4);

            string wsp3a = Whitespace(3);

            string templateAssoc = "<AssociationSetMapping Name=\"{0}\" TypeName=\"{1}\" StoreEntitySet=\"{2}\">";
            string templateEndProperty = "<EndProperty Name=\"{0}\">";
            string templateScalarProperty = "<ScalarProperty Name=\"{0}\" ColumnName=\"{1}\"/>";
            string templateCondition = "<Condition ColumnName=\"{0}\" IsNull=\"false\"/>";

            if (0 < associationType.ReferentialConstraints.Count)
            {
                // NOTE: this if is for the "ReferentialConstraints" for foreign key assoc
                return;
            }

            // If either the principal or the dependent role cannot be found, the association is
            // left unmapped and nothing is written.
            AssociationEndMember end1 = associationType.GetPrincipalEnd();
            AssociationEndMember end2 = associationType.GetDependentEnd();

            if (null == end1 || null == end2)
            {
                return;
            }

            EntityType mappingEntityType = end2.GetEntityType();

            m_MslStrBldr.Append(wsp2);

            m_MslStrBldr.AppendFormat(templateAssoc,
                associationSet.Name,                                          // e.g. "TASKS_ASSIGNED_TO"
                CsdlModelNamespace + "." + associationSet.ElementType.Name, // e.g. "Model_6.TASKS_ASSIGNED_TO"
                GetEntityTypeName(mappingEntityType));                        // e.g. "Model_6.EMPLOYEE"
            m_MslStrBldr.Append(Newline);

            m_MslStrBldr.Append(wsp3);
            m_MslStrBldr.AppendFormat(templateEndProperty, end1.Name);
            m_MslStrBldr.Append(Newline);

            foreach (EdmProperty keyProperty in end1.GetEntityType().GetKeyProperties())
            {
                m_MslStrBldr.Append(wsp4);
                m_MslStrBldr.AppendFormat(templateScalarProperty,
                    keyProperty.Name,
                    GetForeignKeyName(associationType, end2, keyProperty.Name));
                m_MslStrBldr.Append(Newline);
            }

            m_MslStrBldr.Append(wsp3);
            m_MslStrBldr.Append("</EndProperty>");
            m_MslStrBldr.Append(Newline);

            m_MslStrBldr.Append(wsp3);
            m_MslStrBldr.AppendFormat(templateEndProperty, end2.Name);
            m_MslStrBldr.Append(Newline);

            foreach (EdmProperty keyProperty in end2.GetEntityType().GetKeyProperties())
            {
                m_MslStrBldr.Append(wsp4);
                m_MslStrBldr.AppendFormat(templateScalarProperty, keyProperty.Name, keyProperty.Name);
                m_MslStrBldr.Append(Newline);
            }

            m_MslStrBldr.Append(wsp3);
            m_MslStrBldr.Append("</EndProperty>");
            m_MslStrBldr.Append(Newline);

            // When the dependent end is optional and IsPKToPK() is false, IsNull="false"
            // conditions on the dependent's key columns restrict the mapping to rows where those
            // keys are set.
            if (null != end2 && RelationshipMultiplicity.ZeroOrOne == end2.RelationshipMultiplicity 
                && !associationType.IsPKToPK()
            )
            {
                foreach (EdmProperty keyProperty in end2.GetEntityType().GetKeyProperties())
                {
                    m_MslStrBldr.Append(wsp3a);
                    m_MslStrBldr.AppendFormat(templateCondition, keyProperty.Name);
                    m_MslStrBldr.Append(Newline);
                }
            }

            // When the principal end is optional, the foreign-key columns themselves must be
            // non-null for a row to count as a link.
            if (null != end1 && RelationshipMultiplicity.ZeroOrOne == end1.RelationshipMultiplicity)
            {
                foreach (EdmProperty keyProperty in end1.GetEntityType().GetKeyProperties())
                {
                    m_MslStrBldr.Append(wsp3a);
                    m_MslStrBldr.AppendFormat(templateCondition, GetForeignKeyName(associationType, end2, keyProperty.Name));
                    m_MslStrBldr.Append(Newline);
                }
            }

            m_MslStrBldr.Append(wsp2);
            m_MslStrBldr.Append("</AssociationSetMapping>");
            m_MslStrBldr.Append(Newline);
        }
        #endregion
    }
}
