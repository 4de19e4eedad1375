using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Data.Metadata.Edm;
using System.Text;
using System.Activities;

using Microsoft.Data.Entity.Design.DatabaseGeneration;
using Microsoft.Data.Entity.Design.DatabaseGeneration.Activities;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Builds the storage schema XML as text from the EDM. This class writes the envelope, the
  /// container, the join-table types and the associations. The virtual writers are empty here and
  /// produce output only when a subclass overrides them.
  /// </summary>
  public class OracleVSGCsdlToSsdlActivity : OracleVSGCsdlToSsdlAndMslActivity
  {
    #region Public methods
    
    /// <summary>
    /// Gets or sets SsdlOutput
    /// </summary>
    public OutArgument<string> SsdlOutput
    {
      get;
      set;
    }
    #endregion

    #region fields
    private string m_ProviderInvariantName;
    private string m_ProviderManifestToken;
    private DbProviderManifest m_ProviderManifest;
    private string m_DatabaseSchemaName;
    private string m_SsdlNamespace;
    private string m_EssgNamespace;
    private string m_SsdlModelNamespace;
    protected StringBuilder m_SsdlStrBldr;
    #endregion
    #region properties

    /// <summary>
    /// Gets ProviderInvariantName
    /// </summary>
    protected string ProviderInvariantName
    {
        get { return m_ProviderInvariantName; }
        set { m_ProviderInvariantName = value; }
    }

    /// <summary>
    /// Gets ProviderManifestToken
    /// </summary>
    protected string ProviderManifestToken
    {
        get { return m_ProviderManifestToken; }
        set { m_ProviderManifestToken = value; }
    }

    /// <summary>
    /// Gets ProviderManifest
    /// </summary>
    protected DbProviderManifest ProviderManifest
    {
      get { return m_ProviderManifest; }
      set { m_ProviderManifest = value; }
    }

    /// <summary>
    /// Gets DatabaseSchemaName
    /// </summary>
    protected string DatabaseSchemaName
    {
        get { return m_DatabaseSchemaName; }
        set { m_DatabaseSchemaName = value; }
    }

    /// <summary>
    /// Gets SsdlNamespace
    /// </summary>
    protected string SsdlNamespace
    {
      get { return m_SsdlNamespace; }
      set { m_SsdlNamespace = value; }
    }
    
    /// <summary>
    /// Gets EssgNamespace
    /// </summary>
    protected string EssgNamespace
    {
      get { return m_EssgNamespace; }
      set { m_EssgNamespace = value; }
    }
    
    /// <summary>
    /// Gets SsdlModelNamespace
    /// </summary>
    protected string SsdlModelNamespace
    {
      get { return m_SsdlModelNamespace; }
      set { m_SsdlModelNamespace = value; }
    }
    #endregion
    /// <summary>
    /// The Execute method that does the work
    /// </summary>
    /// <param name="context">NativeActivityContext</param>
    protected override void Execute(NativeActivityContext context)
    {
      // Execute the EF class to do generic stuff. Most importantly
      // this will get the EDM.
      base.Execute(context);

      // A fresh builder on every run keeps a second Execute from appending to the previous
      // document.
      m_SsdlStrBldr = new StringBuilder();

      WriteSchema();
      
      // The output is set only after the whole document, including the closing Schema tag, has
      // been written.
      SsdlOutput.Set(context, m_SsdlStrBldr.ToString());
    }

    /// <summary>
    /// Initialize the member variables.
    /// </summary>
    /// <param name="context">NativeActivityContext</param>
    protected override void Initialize(NativeActivityContext context)
    {
      base.Initialize(context);
    
      EdmParameterBag pb = GetEdmParameterBag(context);

      m_ProviderInvariantName =
        GetStringParameterValue(pb, EdmParameterBag.ParameterName.ProviderInvariantName, true);
      m_ProviderManifestToken =
        GetStringParameterValue(pb, EdmParameterBag.ParameterName.ProviderManifestToken, false);

      // Get provider manifest
      m_ProviderManifest = MetadataWorkspaceExtensions.GetDbProviderManifest(
        m_ProviderInvariantName, m_ProviderManifestToken);
        
      // The GetDbProviderManifest method above could return null.
      if (m_ProviderManifest == null)
        throw new InvalidOperationException();

      // Database Schema Name
      m_DatabaseSchemaName = 
        GetStringParameterValue(pb, EdmParameterBag.ParameterName.DatabaseSchemaName, true);
        
      // variables to store namespace names
      m_SsdlNamespace = OracleUILEFSchemaManager.GetSSDLNamespaceName(TargetFrameworkVersion);
      m_EssgNamespace = OracleUILEFSchemaManager.GetEntityStoreSchemaGeneratorNamespaceName(TargetFrameworkVersion);
      // The store namespace follows the model namespace. "MyModel" gives "MyModel.Store", and an
      // empty or null model namespace gives plain "Store".
      if (String.IsNullOrEmpty(CsdlModelNamespace))
        m_SsdlModelNamespace = "Store";
      else
        m_SsdlModelNamespace = CsdlModelNamespace + ".Store";
    }

    /// <summary>
    /// Write out the Schema
    /// </summary>
    protected void WriteSchema()
    {
      const string schemaEnvelopeFormat =
         "<Schema Namespace=\"{0}\" Alias=\"Self\" Provider=\"{1}\" ProviderManifestToken=\"{2}\" xmlns=\"{3}\" xmlns:store=\"{4}\">";

      // Values are inserted into the attributes without XML escaping, so a value containing a
      // quote would break the envelope.
      m_SsdlStrBldr.AppendFormat(schemaEnvelopeFormat,
        SsdlModelNamespace, ProviderInvariantName, ProviderManifestToken, 
        SsdlNamespace, EssgNamespace);
      m_SsdlStrBldr.Append(Newline);

      // This call order is the element order in the output. EntityContainer comes first, then
      // entity types, join-table types, ordinary associations, many-to-many associations and
      // inheritance associations.
      WriteEntityContainer();
      WriteEntityTypes();
      WriteEntityTypesForJoinTables();
      WriteAssociations();
      WriteAssociationsManyToMany();
      WriteAssocationsFromInheritance();

      m_SsdlStrBldr.Append("</Schema>");
      m_SsdlStrBldr.Append(Newline);
    }

    /// <summary>
    /// Write out the EntityContainer
    /// </summary>
    protected void WriteEntityContainer()
    {
      string indent = Whitespace(2);

      m_SsdlStrBldr.Append(indent);
      const string entityContainerFormat =
        "<EntityContainer Name=\"{0}\">";
      
      string entityContainerName = string.Empty;
      // Dots are stripped from the model namespace, so "My.Model" gives "MyModelStoreContainer".
      // An empty namespace gives "StoreContainer".
      if (string.IsNullOrEmpty(CsdlModelNamespace))
        entityContainerName = "StoreContainer";
      else
        entityContainerName = CsdlModelNamespace.Replace(".", string.Empty) + "StoreContainer";
      
      m_SsdlStrBldr.AppendFormat(entityContainerFormat, entityContainerName);
      m_SsdlStrBldr.Append(Newline);

      WriteEntitySets();
      WriteAssociationSets();

      m_SsdlStrBldr.Append(indent);
      m_SsdlStrBldr.Append("</EntityContainer>");
      m_SsdlStrBldr.Append(Newline);
    }

    /// <summary>
    /// Write out the EntitySets
    /// </summary>
    protected virtual void WriteEntitySets()
    { 
      // Do nothing for generic EDM.
    }

    /// <summary>
    /// Write out the AssociationSet
    /// </summary>
    protected virtual void WriteAssociationSets()
    {
      // Do nothing for generic EDM
    }

    /// <summary>
    /// Write out the EntityTypes
    /// </summary>
    protected virtual void WriteEntityTypes()
    {
      // Do nothing for generic EDM
    }
  
    /// <summary>
    /// Write out the Keys
    /// </summary>
    /// <param name="entityType"></param>
    protected virtual void WriteKeys(EntityType entityType)
    {
      // Do nothing for generic EDM
    }

    /// <summary>
    /// Write the properties
    /// </summary>
    /// <param name="entityType"></param>
    protected virtual void WriteProperties(EntityType entityType)
    {
      // Do nothing for generic EDM
    }
    
    // Visitor methods

    /// <summary>
    /// Visits the property of the given complex property type.
    /// The scalar property visitor should not create the
    /// type full name by concatenating the namePrefix with the property
    /// name.
    /// <param name="namePrefix">Prefix of name in phi (must end in '.')</param>
    /// <param name="property">The property to write</param>
    /// </summary>
    protected void ScalarInComplexPropertyVisitor(string namePrefix,
      EdmProperty property)
    {
      // Passing null for isNullableStr selects the format without a Nullable attribute. A Nullable
      // facet inferred from the model is then written like any other facet.
      WriteProperty(namePrefix, property, null);
    }
    
    /// <summary>
    /// Write out the a property
    /// </summary>
    /// <param name="name">The name of the property</param>
    /// <param name="property">The object that holds the meta data for the property</param>
    /// <param name="isNullableStr">Helps to determine if Nullable should be written to the output</param>
    protected virtual void WriteProperty(string name, EdmProperty property, string isNullableStr)
    {      
      string indent = Whitespace(3);
      const string propertyFormat = "<Property Name=\"{0}\" Type=\"{1}\" {2} />";
      const string propertyFormatNullable = "<Property Name=\"{0}\" Type=\"{1}\" {2} Nullable=\"{3}\" />";
      StringBuilder sbTemp = new StringBuilder(256);
      string facetName = null;

      // Get SSDL facets, and if there are any add them to the strBldr
      IEnumerable<Facet> astoreFacets =
        MetadataWorkspaceExtensions.InferSsdlFacetsForCsdlProperty(property, ProviderManifest);
      // Facets with a null value are dropped. Nullable is skipped only when the caller supplies
      // its own value, which prevents a duplicate attribute.
      foreach (Facet facet in astoreFacets)
      {
        if (facet.Value != null)
        {
          facetName = facet.Name;
          if (isNullableStr != null)
          {
            if (string.Compare(facetName, "Nullable",
              StringComparison.InvariantCultureIgnoreCase) == 0)
              continue;
          }
          // These four are never taken from the inferred facets. Precision, Scale and MaxLength
          // come from the store type below, and StoreGeneratedPattern is not written by this
          // method at all.
          if ((string.Compare(facetName, "StoreGeneratedPattern",
              StringComparison.InvariantCultureIgnoreCase) == 0) ||
              (string.Compare(facetName, "Precision",
              StringComparison.InvariantCultureIgnoreCase) == 0) ||
              (string.Compare(facetName, "Scale",
              StringComparison.InvariantCultureIgnoreCase) == 0) ||
              (string.Compare(facetName, "MaxLength",
              StringComparison.InvariantCultureIgnoreCase) == 0))
              continue;

          sbTemp.Append(facetName);
          sbTemp.Append("=\"");
          string value = facet.Value.ToString();
          // Boolean facet values are lower-cased, so "True" is written as "true", the form XML
          // booleans use.
          if (value.Equals(
              bool.TrueString, StringComparison.OrdinalIgnoreCase) ||
              value.Equals(bool.FalseString, StringComparison.OrdinalIgnoreCase))
          {
            sbTemp.Append(value.ToLower());
          }
          else
            sbTemp.Append(value);
          sbTemp.Append("\" ");
        }
      }
      
      // Get the store type, and for some data types process the facets
      // to avoid any runtime exceptions.
      TypeUsage storeTypeUsage = ProviderManifest.GetStoreType(property.TypeUsage);
      string typeName = storeTypeUsage.EdmType.Name;
      bool isNumber = false;
      bool isDate = false;
      bool isBlob = false;
      // The type-name checks are case-sensitive and prefix-based, so "raw" and any "raw…" or
      // "number…" name match. Store types outside these lists get no Precision, Scale or MaxLength
      // at all.
      if (typeName.StartsWith("raw") ||
        typeName.Equals("nvarchar2") || typeName.Equals("varchar2")
        || typeName.Equals("nchar")  || typeName.Equals("char"))
        isBlob = true;
      else if (typeName.StartsWith("number") || typeName.Equals("timestamp"))
      {
        // Number and timestamp set both flags. Only their combined effect on the facet loop below
        // matters.
        isNumber = true;
        isDate = true;
      }

      if (isNumber || isDate || isBlob)
      {
        foreach (Facet facet in storeTypeUsage.Facets)
        {
          if (facet.Value != null)
          {
            facetName = facet.Name;
            string value = facet.Value.ToString();
            if (facetName.Equals("Scale",
              StringComparison.InvariantCultureIgnoreCase))
            {
              // A Scale of "0" is left out, so a number with Scale 0 has no Scale attribute, while
              // Scale 2 gives Scale="2".
              if (string.Compare(value, "0", true) != 0)
              {
                sbTemp.Append(facetName);
                sbTemp.Append("=\"");
              sbTemp.Append(value);
              sbTemp.Append("\" ");
              }
            }
            else if (facetName.Equals("Precision",
              StringComparison.InvariantCultureIgnoreCase) ||
              facetName.Equals("MaxLength",
              StringComparison.InvariantCultureIgnoreCase))
            {
              // Precision and MaxLength are written whenever they have a value, including zero.
              sbTemp.Append(facetName);
              sbTemp.Append("=\"");
              if (value.Equals(
              bool.TrueString, StringComparison.OrdinalIgnoreCase) ||
              value.Equals(bool.FalseString, StringComparison.OrdinalIgnoreCase))
              {
                sbTemp.Append(value.ToLower());
              }
              else
                sbTemp.Append(value);
              sbTemp.Append("\" ");
            }
          }
        }
      }
      
      m_SsdlStrBldr.Append(indent);
      // Every facet carries a trailing space, so output looks like <Property Name="Id"
      // Type="number" Precision="10"  />. The doubled space comes from the format.
      if (isNullableStr == null)
        m_SsdlStrBldr.AppendFormat(
            propertyFormat, name, typeName, sbTemp.ToString());
      else
        m_SsdlStrBldr.AppendFormat(
            propertyFormatNullable, name, typeName, sbTemp.ToString(), isNullableStr);
      m_SsdlStrBldr.Append(Newline);
    }

    /// <summary>
    /// Write out properties that are primary keys - used for entity types corresponding
    /// to entities
    /// </summary>
    /// <param name="entityType"></param>
    protected virtual void WriteForeignKeyProperties(EntityType entityType)
    {
      // Do nothing for generic EDM
    }

    /// <summary>
    /// Write out the EntityTypes for Join Tables of many to many associations.
    /// </summary>
    protected void WriteEntityTypesForJoinTables()
    {
      string indent = Whitespace(2);
      const string entityFormat = "<EntityType Name=\"{0}\">";
      
      // Each many-to-many association becomes a join-table EntityType named after the association.
      // Its key and property content comes only from the overridable writers.
      foreach (AssociationType association in
        EDM.GetAllAssociations().Where(a => a.IsManyToMany()))
      {
        m_SsdlStrBldr.Append(indent);
        m_SsdlStrBldr.AppendFormat(entityFormat, association.Name);
        m_SsdlStrBldr.Append(Newline);
        WriteKeysForJoinTables(association);
        WritePropertiesForJoinTables(association);
        m_SsdlStrBldr.Append(indent);
        m_SsdlStrBldr.Append("</EntityType>");
        m_SsdlStrBldr.Append(Newline);
      }
    }

    /// <summary>
    /// Write out keys for join tables
    /// </summary>
    /// <param name="association"></param>
    protected virtual void WriteKeysForJoinTables(AssociationType association)
    {
      // Do nothing for generic EDM
    }

    /// <summary>
    /// Write out Properties for join tables
    /// </summary>
    /// <param name="association"></param>
    protected virtual void WritePropertiesForJoinTables(AssociationType association)
    {
      // Do nothing for generic EDM
    }
    /// <summary>
    /// Write out the Association types
    /// </summary>
    protected void WriteAssociations()
    {
      string indent = Whitespace(1);
      const string associationFormat = "<Association Name=\"{0}\">";

      // Many-to-many associations are excluded here because they are written as two foreign-key
      // associations in WriteAssociationsManyToMany.
      foreach (AssociationType association in EDM.GetAllAssociations().Where(
        a => !a.IsManyToMany()))
      {
        m_SsdlStrBldr.Append(indent);
        m_SsdlStrBldr.AppendFormat(associationFormat, association.Name);
        m_SsdlStrBldr.Append(Newline);
        WriteEnds(association);
        WriteReferentialConstraint(association);
        m_SsdlStrBldr.Append(indent);
        m_SsdlStrBldr.Append("</Association>");
        m_SsdlStrBldr.Append(Newline);
      }
    }

    /// <summary>
    /// Write out the Ends
    /// </summary>
    protected virtual void WriteEnds(AssociationType associationType)
    {
      // Do nothing for generic EDM
    }

    /// <summary>
    /// Write out the Referential Constraint
    /// </summary>
    protected void WriteReferentialConstraint(AssociationType associationType)
    {
      string indent1 = Whitespace(2);
      string indent2 = Whitespace(3);
      // Principal and Dependent share the same depth. Only their PropertyRef children use the
      // deeper indent.
      string indent3 = Whitespace(3);
      string indent4 = Whitespace(4);
      const string principalFormat = "<Principal Role=\"{0}\">";
      const string dependentFormat = "<Dependent Role=\"{0}\">";
      const string propertyRefFormat = "<PropertyRef Name=\"{0}\" />";

      m_SsdlStrBldr.Append(indent1);
      m_SsdlStrBldr.Append("<ReferentialConstraint>");
      m_SsdlStrBldr.Append(Newline);

      // Query the Csdl Referential Constraint
      if (associationType.ReferentialConstraints.Count > 0)
      {
        // Only the first referential constraint of the association is written, even if there are
        // several.
        ReferentialConstraint rc =
          associationType.ReferentialConstraints.FirstOrDefault();

        m_SsdlStrBldr.Append(indent2);
        m_SsdlStrBldr.AppendFormat(principalFormat, rc.FromRole.Name);
        m_SsdlStrBldr.Append(Newline);
        foreach (string propertyRefName in rc.FromProperties.Select(fp => fp.Name))
        {
          m_SsdlStrBldr.Append(indent4);
          m_SsdlStrBldr.AppendFormat(propertyRefFormat, propertyRefName);
          m_SsdlStrBldr.Append(Newline);
        }
        m_SsdlStrBldr.Append(indent2);
        m_SsdlStrBldr.Append("</Principal>");
        m_SsdlStrBldr.Append(Newline);

        m_SsdlStrBldr.Append(indent3);
        m_SsdlStrBldr.AppendFormat(dependentFormat, rc.ToRole.Name);
        m_SsdlStrBldr.Append(Newline);
        foreach (string propertyRefName in rc.ToProperties.Select(tp => tp.Name))
        {
          m_SsdlStrBldr.Append(indent4);
          m_SsdlStrBldr.AppendFormat(propertyRefFormat, propertyRefName);
          m_SsdlStrBldr.Append(Newline);
        }
        m_SsdlStrBldr.Append(indent3);
        m_SsdlStrBldr.Append("</Dependent>");
        m_SsdlStrBldr.Append(Newline);
      }
      else
      {
        // build the Referential Constraint based on the EF model
        // Get the Principal end
        AssociationEndMember principalEnd = associationType.GetPrincipalEnd();
        AssociationEndMember dependentEnd = associationType.GetDependentEnd();
 
        m_SsdlStrBldr.Append(indent2);
        m_SsdlStrBldr.AppendFormat(principalFormat, principalEnd.Name);
        m_SsdlStrBldr.Append(Newline);
        foreach (string propertyRefName in principalEnd.GetKeyProperties().Select(
          kp => kp.Name))
        {
          m_SsdlStrBldr.Append(indent4);
          m_SsdlStrBldr.AppendFormat(propertyRefFormat, propertyRefName);
          m_SsdlStrBldr.Append(Newline);
        }
        m_SsdlStrBldr.Append(indent2);
        m_SsdlStrBldr.Append("</Principal>");
        m_SsdlStrBldr.Append(Newline);

        m_SsdlStrBldr.Append(indent3);
        m_SsdlStrBldr.AppendFormat(dependentFormat, dependentEnd.Name);
        m_SsdlStrBldr.Append(Newline);
        foreach (string propertyRefName in principalEnd.GetKeyProperties().Select(
          kp => GetForeignKeyName(associationType, dependentEnd, kp.Name)))
        {
          m_SsdlStrBldr.Append(indent4);
          m_SsdlStrBldr.AppendFormat(propertyRefFormat, propertyRefName);
          m_SsdlStrBldr.Append(Newline);
        }
        m_SsdlStrBldr.Append(indent3);
        m_SsdlStrBldr.Append("</Dependent>");
        m_SsdlStrBldr.Append(Newline);
      }
      m_SsdlStrBldr.Append(indent1);
      m_SsdlStrBldr.Append("</ReferentialConstraint>");
      m_SsdlStrBldr.Append(Newline);
    }

    /// <summary>
    /// Write out the Associations for Many to Many relations
    /// </summary>
    protected void WriteAssociationsManyToMany()
    {
      string indent = Whitespace(1);
      const string associationFormat = "<Association Name=\"{0}\">";

      foreach (AssociationType association in
        EDM.GetAllAssociations().Where(a => a.IsManyToMany()))
      {
        // end1
        m_SsdlStrBldr.Append(indent);
        // Each many-to-many association yields two Association elements, one per end. For example,
        // "StudentCourse" with end "Student" gives "FK_StudentCourse_Student". Two ends with the
        // same name would produce duplicate association names.
        m_SsdlStrBldr.AppendFormat(associationFormat,
          "FK_" + association.Name + "_" + association.GetEnd1().Name);
        m_SsdlStrBldr.Append(Newline);
        WriteEndsManyToMany1(association, association.GetEnd1());
        WriteReferentialConstraintManyToMany(association, association.GetEnd1());
        m_SsdlStrBldr.Append(indent);
        m_SsdlStrBldr.Append("</Association>");
        m_SsdlStrBldr.Append(Newline);

        // end2
        m_SsdlStrBldr.Append(indent);
        m_SsdlStrBldr.AppendFormat(associationFormat,
          "FK_" + association.Name + "_" + association.GetEnd2().Name);
        m_SsdlStrBldr.Append(Newline);
        // End1 and end2 go to different writers. The summaries say end1 forms the join table's
        // composite key and end2 forms its foreign keys.
        WriteEndsManyToMany2(association, association.GetEnd2());
        WriteReferentialConstraintManyToMany(association, association.GetEnd2());
        m_SsdlStrBldr.Append(indent); 
        m_SsdlStrBldr.Append("</Association>");
        m_SsdlStrBldr.Append(Newline);
      }
    }

    /// <summary>
    /// Write out the Ends for Many to Many associations- this is end1 that will result
    /// in a composite PK on the join table
    /// </summary>
    protected virtual void WriteEndsManyToMany1(AssociationType associationType, AssociationEndMember associationEnd)
    {
      // Do nothing for generic EDM
    }

    /// <summary>
    /// Write out the Ends for Many to Many associations - this is end2 that will result
    /// in FKs on the join table
    /// </summary>
    protected virtual void WriteEndsManyToMany2(AssociationType associationType, AssociationEndMember associationEnd)
    {
      // Do nothing for generic EDM
    }

    /// <summary>
    /// Write out the Association Referential Constraint
    /// </summary>
    protected virtual void WriteReferentialConstraintManyToMany(AssociationType associationType, AssociationEndMember associationEnd)
    {
      // Do nothing for generic EDM
    }

    /// <summary>
    /// Write out the Association types from the inheritance
    /// </summary>
    protected virtual void WriteAssocationsFromInheritance()
    {
      // Do nothing for generic EDM
    }
  }
}
