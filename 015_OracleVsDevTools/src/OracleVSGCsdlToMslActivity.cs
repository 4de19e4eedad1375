/*
 * Generates the MSL mapping document for an Entity Data Model as text and returns it through the
 * MslOutput argument. Initialize picks the MSL schema namespace from the target framework version.
 * Execute runs the base activity, starts a new StringBuilder and calls WriteMapping, whose writers
 * are nested in document order: container, then entity sets, then association sets, each appending
 * its opening tag, its children and its closing tag. Entity type mappings and property lists are
 * left empty here behind two virtual hooks that the TPH and TPT subclasses override; complex
 * property and association output is shared by all of them. Indentation comes from
 * Whitespace(level), with each element's level fixed by its nesting depth.
 */
using System.Activities;
using System.Data.Metadata.Edm;
using System.Linq;
using System.Text;
using Microsoft.Data.Entity.Design.DatabaseGeneration;


namespace Oracle.VsDevTools
{
    /// <summary>
    /// Represents the <see cref="OracleVSGCsdlToMslActivity" /> class. This class is a <see cref="System.Activities.CodeActivity" />
    /// that generates the &quot;MSL&quot; portion of the SSDL
    /// </summary>
    public class OracleVSGCsdlToMslActivity : OracleVSGCsdlToSsdlAndMslActivity
    {
        /// <summary>
        /// Represents the <see cref="MslOutput" /> property.
        /// </summary>
        public OutArgument<string> MslOutput { get; set; }

        /// <summary>
        /// Represents the <see cref="m_MslNamespace" /> field
        /// </summary>
        private string m_MslNamespace;

        /// <summary>
        /// Represents the <see cref="m_MslStrBldr" /> field.
        /// </summary>
        protected StringBuilder m_MslStrBldr;

        /// <summary>
        /// Gets or sets the MSL schema namespace
        /// </summary>
        protected string MslNamespace
        {
            get
            {
                return m_MslNamespace;
            }
            set
            {
                m_MslNamespace = value;
            }
        } 

        /// <summary>
        /// Executes the activity
        /// </summary>
        /// <param name="context">The execution context</param>
        protected override void Execute(NativeActivityContext context)
        {
            // Runs the inherited execution step before any output is written; the writers below
            // read inherited members such as EDM and CsdlModelNamespace.
            base.Execute(context);

            // A new builder for each run keeps text from an earlier execution of the same activity
            // instance out of this one.
            m_MslStrBldr = new StringBuilder();

            WriteMapping();

            // The document is handed out only after every writer has finished; an exception in any
            // writer leaves MslOutput unset.
            MslOutput.Set(context, m_MslStrBldr.ToString());
        } // Execute

        /// <summary>
        /// Initializes key properties on the activity
        /// </summary>
        /// <param name="context">The execution context</param>
        protected override void Initialize(NativeActivityContext context)
        {
            base.Initialize(context);

            // WriteMapping reads this value; if it is still null when the header is written,
            // AppendFormat produces an empty xmlns attribute.
            m_MslNamespace = OracleUILEFSchemaManager.GetMSLNamespaceName(this.TargetFrameworkVersion);
        }
        
        /// <summary>
        /// populates an XML if an instance of &lt;Mapping&gt; 
        /// </summary>
        protected void WriteMapping()
        {
            string namespacedecl = @"<Mapping Space=""C-S"" xmlns=""{0}"">";
            m_MslStrBldr.AppendFormat(namespacedecl, MslNamespace);
            m_MslStrBldr.Append(Newline);

            WriteEntityContainerMapping();

            // No Newline follows the closing tag, so the output string ends exactly with
            // </Mapping>.
            m_MslStrBldr.Append(@"</Mapping>");
        } // WriteMapping

        /// <summary>
        /// populates an XML if an instance of &lt;EntityContainerMapping&gt; 
        /// </summary>
        protected void WriteEntityContainerMapping()
        {
            string currIndent = Whitespace(1);

            m_MslStrBldr.Append(currIndent);

            string header = @"<EntityContainerMapping StorageEntityContainer=""{0}"" CdmEntityContainer=""{1}"">";
            string storageContainerName = string.Empty;

            // The store container name is the model namespace with its dots removed: "My.Model"
            // gives "MyModelStoreContainer", while a null or empty namespace gives just
            // "StoreContainer".
            if (string.IsNullOrEmpty(CsdlModelNamespace))
            {
                storageContainerName = "StoreContainer";
            }
            else
            {
                storageContainerName = CsdlModelNamespace.Replace(".", string.Empty) + "StoreContainer";
            }

            m_MslStrBldr.AppendFormat(header, storageContainerName, EDM.GetEntityContainerName());
            m_MslStrBldr.Append(Newline);

            // Entity set mappings are written before association set mappings, since both append
            // to the same builder in call order.
            WriteEntitySetMappings();

            WriteAssociationSetMappings();

            m_MslStrBldr.Append(currIndent);
            m_MslStrBldr.Append(@"</EntityContainerMapping>");
            m_MslStrBldr.Append(Newline);
        } // WriteEntityContainerMapping

        /// <summary>
        /// populates an XML if an instance of &lt;EntitySetMapping&gt; 
        /// </summary>
        protected void WriteEntitySetMappings()
        {
            string currIndent = Whitespace(2);

            string header = @"<EntitySetMapping Name=""{0}"">";

            // Writes one EntitySetMapping per entity set; a model with no sets still gets the
            // container element, just with no set children.
            foreach (EntitySet entitySet in EDM.GetAllEntitySets())
            {
                m_MslStrBldr.Append(currIndent);
                m_MslStrBldr.AppendFormat(header, entitySet.Name);
                m_MslStrBldr.Append(Newline);

                // This hook is empty in this class, so the base activity alone writes
                // EntitySetMapping elements with no content; the TPH and TPT subclasses fill them.
                WriteEntityTypeMappings(entitySet);

                m_MslStrBldr.Append(currIndent);
                m_MslStrBldr.Append(@"</EntitySetMapping>");
                m_MslStrBldr.Append(Newline);
            }
        } // WriteEntitySetMappings

        /// <summary>
        /// populates an XML if an instance of &lt;EntityTypeMapping&gt; 
        /// </summary>
        /// <param name="entitySet">the entity set of corresponding type(s)</param>
        protected virtual void WriteEntityTypeMappings(EntitySet entitySet)
        {
            
        } // WriteEntityTypeMappings

        /// <summary>
        /// populates an XML if an instance of &lt;EntityTypeMapping&gt; 
        /// </summary>
        /// <param name="entitySet">the entity set of corresponding type(s)</param>
        /// <param name="entityType">the entity type with properties to write out</param>
        protected virtual void WriteProperties(EntitySet entitySet, EntityType entityType)
        {
          
        } // WriteProperties

        /// <summary>
        /// writes out the complex property information for the currently mapping entity constructs
        /// </summary>
        /// <param name="complexProperty"></param>
        /// <param name="namePrefix"></param>
        /// <param name="level"></param>
        protected void WriteComplexProperty(EdmProperty complexProperty, string namePrefix, int level)
        {
            string currIndent = Whitespace(level);
            string propertyIndent = Whitespace(level + 1);         
            
            string headerComplexProperty = @"<ComplexProperty Name=""{0}"" TypeName=""{1}"">";

            string headerScalarProperty = @"<ScalarProperty Name=""{0}"" ColumnName=""{1}"" />";
            
            // Nothing is written for a null property, a missing TypeUsage, a non-complex type or,
            // just below, a complex type with no properties, so callers may pass any property.
            if (complexProperty == null || complexProperty.TypeUsage == null || !(complexProperty.TypeUsage.EdmType is ComplexType))
            {
                return;
            }

            ComplexType ct = complexProperty.TypeUsage.EdmType as ComplexType;

            if (ct == null || ct.Properties.Count == 0)
            {
                return;
            }

            m_MslStrBldr.Append(currIndent);

            // TypeName joins the CSDL model namespace with the type's short name, not with the
            // type's own namespace.
            m_MslStrBldr.AppendFormat(headerComplexProperty, complexProperty.Name, CsdlModelNamespace + "." + complexProperty.TypeUsage.EdmType.Name);
            m_MslStrBldr.Append(Newline);

            // Column names carry the path of complex property names joined by underscores. For
            // example, with prefix "Address" and a type holding City and a nested Geo with Lat,
            // City maps to Address_City and Lat to Address_Geo_Lat, and the nested element is
            // indented one level deeper.
            foreach (EdmProperty innerProp in ct.Properties)
            {
                if (innerProp.IsComplexProperty())
                {
                    WriteComplexProperty(innerProp, namePrefix + "_" + innerProp.Name, level + 1);
                }
                else
                {
                    m_MslStrBldr.Append(propertyIndent);
                    m_MslStrBldr.AppendFormat(headerScalarProperty, innerProp.Name, namePrefix + "_" + innerProp.Name);
                    m_MslStrBldr.Append(Newline);
                }
            }

            m_MslStrBldr.Append(currIndent);
            m_MslStrBldr.Append(@"</ComplexProperty>");
            m_MslStrBldr.Append(Newline);
        }


        /// <summary>
        /// populates an XML if an instance of &lt;AssociationSetMapping&gt; 
        /// </summary>
        protected void WriteAssociationSetMappings()
        {          
            foreach (AssociationSet associationSet in EDM.GetAllAssociationSets())
            {
                AssociationType associationType = associationSet.ElementType;
                // Many-to-many associations get a mapping to their own store set; every other
                // multiplicity goes to WriteAssociationSetMapping, which may write nothing.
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
        /// populates an XML if an instance of &lt;AssociationSetMapping&gt; for a many tomany
        /// association
        /// </summary>
        /// <param name="associationSet">the association set to write</param>
        /// <param name="associationType">the association type containment of the associationSet</param>
        protected void WriteAssociationSetMappingManyToMany(
            AssociationSet associationSet, AssociationType associationType)
        {
            string setIndent = Whitespace(2);
            string propertyIndent = Whitespace(3);
            string scalarPropertyIndent = Whitespace(4);

            string setHeader = @"<AssociationSetMapping Name=""{0}"" TypeName=""{1}"" StoreEntitySet=""{2}"">";
            string eProperty = @"<EndProperty Name=""{0}"">";
            string scalarProperty = @"<ScalarProperty Name=""{0}"" ColumnName=""{1}""/>";

            m_MslStrBldr.Append(setIndent);
            // StoreEntitySet repeats the association set name, so the store set for a many-to-many
            // association is named after the set itself.
            m_MslStrBldr.AppendFormat(setHeader, 
                associationSet.Name,
                this.CsdlModelNamespace + "." + associationSet.ElementType.Name,
                associationSet.Name);
            m_MslStrBldr.Append(Newline);

            m_MslStrBldr.Append(propertyIndent);
            m_MslStrBldr.AppendFormat(eProperty, 
                associationType.GetEnd1().Name);
            m_MslStrBldr.Append(Newline);

            // End1's key columns are named by GetForeignKeyName with End2 passed in, and End2's
            // below with End1, so each end's keys are looked up against the opposite end.
            foreach (var keyProp in associationType.GetEnd1().GetEntityType().GetKeyProperties())
            {
                m_MslStrBldr.Append(scalarPropertyIndent);
                m_MslStrBldr.AppendFormat(scalarProperty, 
                    keyProp.Name,
                    GetForeignKeyName(associationType, associationType.GetEnd2(), keyProp.Name));
                m_MslStrBldr.Append(Newline);
            }

            m_MslStrBldr.Append(propertyIndent);
            m_MslStrBldr.Append(@"</EndProperty>");
            m_MslStrBldr.Append(Newline);
                    
            m_MslStrBldr.Append(propertyIndent);
            m_MslStrBldr.AppendFormat(eProperty, associationType.GetEnd2().Name);
            m_MslStrBldr.Append(Newline);

            foreach (var keyProp in associationType.GetEnd2().GetEntityType().GetKeyProperties())
            {
                m_MslStrBldr.Append(scalarPropertyIndent);
                m_MslStrBldr.AppendFormat(scalarProperty,
                    keyProp.Name,
                    GetForeignKeyName(associationType, associationType.GetEnd1(), keyProp.Name));
                m_MslStrBldr.Append(Newline);
            }

            m_MslStrBldr.Append(propertyIndent);
            m_MslStrBldr.Append(@"</EndProperty>");
            m_MslStrBldr.Append(Newline);

            m_MslStrBldr.Append(setIndent);
            m_MslStrBldr.Append(@"</AssociationSetMapping>");
            m_MslStrBldr.Append(Newline);
        } // WriteAssociationSetMappingManyToMany

        /// <summary>
        /// populates an XML if an instance of &lt;AssociationSetMapping&gt; for a one to many
        /// or one to one association
        /// </summary>
        /// <param name="associationSet">the association set to write</param>
        /// <param name="associationType">the association type containment of the associationSet</param>
        protected void WriteAssociationSetMapping
            (AssociationSet associationSet, AssociationType associationType)
        {
            string setIndent = Whitespace(2);
            string propertyIndent = Whitespace(3);
            string scalarPropertyIndent = Whitespace(4);
            string conditionPropertyIndent = Whitespace(3);

            string setHeader = @"<AssociationSetMapping Name=""{0}"" TypeName=""{1}"" StoreEntitySet=""{2}"">";
            string eProperty = @"<EndProperty Name=""{0}"">";
            string scalarProperty = @"<ScalarProperty Name=""{0}"" ColumnName=""{1}""/>";
            string conditionProperty = @"<Condition ColumnName=""{0}"" IsNull=""false""/>";

            // If the AssociationType has referential constraints, no association set
            // mapping is written for it.
            if (associationType.ReferentialConstraints.Count > 0)
            {
                return;
            }

            AssociationEndMember principalEnd = associationType.GetPrincipalEnd();
            AssociationEndMember dependentEnd = associationType.GetDependentEnd();

            // Without both a principal and a dependent end nothing is appended, so no partial
            // element is left in the output.
            if (principalEnd == null || dependentEnd == null)
            {
                return;
            }

            m_MslStrBldr.Append(setIndent);
            // The store set is named after the dependent entity type. Below, the principal's key
            // properties map to columns named by GetForeignKeyName for the dependent end, and the
            // dependent's keys map to columns of the same name.
            m_MslStrBldr.AppendFormat(setHeader, 
                associationSet.Name,
                this.CsdlModelNamespace + "." + associationSet.ElementType.Name,
                GetEntityTypeName(dependentEnd.GetEntityType()));
            m_MslStrBldr.Append(Newline);

            m_MslStrBldr.Append(propertyIndent);
            m_MslStrBldr.AppendFormat(eProperty, principalEnd.Name);
            m_MslStrBldr.Append(Newline);

            foreach (EdmProperty keyProp in principalEnd.GetEntityType().GetKeyProperties())
            {
                m_MslStrBldr.Append(scalarPropertyIndent);
                m_MslStrBldr.AppendFormat(scalarProperty,
                    keyProp.Name,
                    GetForeignKeyName(associationType, dependentEnd, keyProp.Name));
                m_MslStrBldr.Append(Newline);
            }

            m_MslStrBldr.Append(propertyIndent);
            m_MslStrBldr.Append(@"</EndProperty>");
            m_MslStrBldr.Append(Newline);
            
            m_MslStrBldr.Append(propertyIndent);
            m_MslStrBldr.AppendFormat(eProperty, dependentEnd.Name);
            m_MslStrBldr.Append(Newline);

            foreach (EdmProperty keyProp in dependentEnd.GetEntityType().GetKeyProperties())
            {
                m_MslStrBldr.Append(scalarPropertyIndent);
                m_MslStrBldr.AppendFormat(scalarProperty, keyProp.Name, keyProp.Name);
                m_MslStrBldr.Append(Newline);
            }

            m_MslStrBldr.Append(propertyIndent);
            m_MslStrBldr.Append(@"</EndProperty>");
            m_MslStrBldr.Append(Newline);

            // IsNull=false conditions limit which rows count as links: on the dependent's key
            // columns when the dependent end is ZeroOrOne and the association is not key-to-key,
            // and on the foreign key columns when the principal end is ZeroOrOne. A 1 to 0..1
            // key-to-key association gets neither.
            if (dependentEnd.RelationshipMultiplicity == RelationshipMultiplicity.ZeroOrOne
                && !associationType.IsPKToPK())
            {
                foreach (EdmProperty keyProp in dependentEnd.GetEntityType().GetKeyProperties())
                {
                    m_MslStrBldr.Append(conditionPropertyIndent);
                    m_MslStrBldr.AppendFormat(conditionProperty, keyProp.Name);
                    m_MslStrBldr.Append(Newline);
                }
            }

            if (principalEnd.RelationshipMultiplicity == RelationshipMultiplicity.ZeroOrOne)
            {
                foreach (EdmProperty keyProp in principalEnd.GetEntityType().GetKeyProperties())
                {
                    m_MslStrBldr.Append(conditionPropertyIndent);
                    m_MslStrBldr.AppendFormat(conditionProperty,
                        GetForeignKeyName(associationType, dependentEnd, keyProp.Name));
                    m_MslStrBldr.Append(Newline);
                }
            }

            m_MslStrBldr.Append(setIndent);
            m_MslStrBldr.Append(@"</AssociationSetMapping>");
            m_MslStrBldr.Append(Newline);
        } // WriteAssociationSetMapping
    } // class OracleVSGCsdlToMslActivity
} // namespace Oracle.VsDevTools
