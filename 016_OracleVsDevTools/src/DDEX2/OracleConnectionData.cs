/*
 * A connection-level category filter whose settings are kept as filter conditions. The
 * parameterless constructor seeds three preset conditions. The other constructor wraps each filter
 * property of an OracleConnectionDataProperties object, so those conditions read and write that
 * object directly. The serialize methods turn the list into an XML array and back, keeping string
 * array conditions apart so that their values survive.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Summary description for OracleConnectionData.
  /// </summary>
  internal class OracleConnectionData : OracleCategoryFilter
  {
    /// <summary>
    /// Default filter for a new connection: an empty schema list, the collections' visibility made
    /// from an empty list, and public synonyms turned off.
    /// </summary>
    public OracleConnectionData() : 
      base(OracleFilterCategoryType.Connection)
    {
      // No attribute filter is passed here, so the names below are looked up among all public
      // properties, and a name that matches none gives a null descriptor.
      PropertyDescriptorCollection vProperties = TypeDescriptor.GetProperties(typeof(OracleConnectionDataProperties));

      // preset filter initially to return no results
      AddCondition(new OracleCategoryFilterStringArrayCondition(vProperties["Schemas"], 
        // initialize to return no results
        0, new string[] { }));

      // The cast relies on a conversion defined on OracleProviderConnectionNodesVisibility that
      // builds a visibility object from a string array.
      AddCondition(new OracleCategoryFilterCondition(vProperties["VisibileCollections"], 
        // initialize to the visibility object made from an empty list
        0, (OracleProviderConnectionNodesVisibility)new string[] { }));

      AddCondition(new OracleCategoryFilterCondition(vProperties["DisplayPublicSynonyms"], 
        0, false));
    }
    public OracleConnectionData(OracleConnectionDataProperties properties) : 
      base(OracleFilterCategoryType.Connection)
    {
      // This filters with the shared static attribute. Its Context is whatever the last
      // CategoryFilterPropertyDescriptors read wrote, so the set of properties wrapped can depend
      // on that earlier read.
      PropertyDescriptorCollection vProperties = TypeDescriptor.GetProperties(typeof(OracleConnectionDataProperties), 
        OracleCategoryFilterProperties.s_vFilterPropertyAttributes);
      foreach (PropertyDescriptor vProperty in vProperties)
      {
        AddCondition(new OraclePropertyDataCondition(vProperty, 
          0, properties));
      }
    }
    public SerializeableRepresentation ToSerializeableRepresentation()
    {
      OracleConnectionData.SerializeableRepresentation vSerializeableRepresentation = new SerializeableRepresentation();
      int iCount = m_vFilterConditionsCollection == null ? 0 : m_vFilterConditionsCollection.Count;
      if (iCount > 0)
      {
        vSerializeableRepresentation.m_vData = new OracleCategoryFilterCondition.SerializeableRepresentation[iCount];
        int i = 0;
        if (m_vFilterConditionsCollection != null)
        {
          foreach (object oFilter in m_vFilterConditionsCollection)
          {
            // String array conditions are tested first because their ToSerializeableRepresentation
            // hides the base one, and a call through the base type would drop the AV array. For
            // the default data this gives one ArrayData entry followed by two Data entries.
            OracleCategoryFilterStringArrayCondition vArrFilter = oFilter as OracleCategoryFilterStringArrayCondition;
            if (vArrFilter != null)
            {
              vSerializeableRepresentation.m_vData[i] = vArrFilter.ToSerializeableRepresentation();

            }
            else
            {
              vSerializeableRepresentation.m_vData[i] = (oFilter as OracleCategoryFilterCondition).ToSerializeableRepresentation();
            }
            i++;
          }
        }
      }
      // With no conditions m_vData stays null, so no Data elements are written.
      return vSerializeableRepresentation;
    }
    public void FromSerializeableRepresentation(OracleConnectionData.SerializeableRepresentation sr)
    {
      // Old conditions are removed first so that the result holds only what sr lists. The rebuilt
      // conditions are plain or string array conditions, so none stays tied to a properties object
      // the way an OraclePropertyDataCondition is.
      m_vFilterConditionsCollection.Clear();
      if (sr.m_vData != null)
      {
        foreach (OracleCategoryFilterCondition.SerializeableRepresentation osr in sr.m_vData)
        {
          // The derived representation is checked first because it also passes as the base type.
          OracleCategoryFilterStringArrayCondition.SerializeableRepresentation savosr = osr as OracleCategoryFilterStringArrayCondition.SerializeableRepresentation;
          if (savosr != null)
          {
            OracleCategoryFilterStringArrayCondition vCondition = new OracleCategoryFilterStringArrayCondition();
            vCondition.FromSerializeableRepresentation(savosr, m_vCategoryFilterProperties);
            this.AddCondition(vCondition);
          }
          else
          {
            OracleCategoryFilterCondition vCondition = new OracleCategoryFilterCondition();
            vCondition.FromSerializeableRepresentation(osr, m_vCategoryFilterProperties);
            this.AddCondition(vCondition);
          }
        }
      }
    }
    [XmlType(TypeName = "OracleConnectionData")]
    public class SerializeableRepresentation
    {
      /// <summary>
      /// One XmlElement per runtime type lets the serializer write each array item as its actual
      /// class and read it back as that class.
      /// </summary>
      [
        XmlElement(typeof(OracleCategoryFilterCondition.SerializeableRepresentation), ElementName = "Data"),
        XmlElement(typeof(OracleCategoryFilterStringArrayCondition.SerializeableRepresentation), ElementName = "ArrayData")
      ]
      public OracleCategoryFilterCondition.SerializeableRepresentation[] m_vData;
    }
  }
}
