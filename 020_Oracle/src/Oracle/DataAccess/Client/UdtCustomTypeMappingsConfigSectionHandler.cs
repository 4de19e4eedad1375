// Platform API
using System;
using System.Configuration;
using System.Collections;
using System.Collections.Specialized;
using System.Xml;

namespace Oracle.DataAccess.Client
{
  internal class UdtCustomTypeMappingsConfigSectionHandler : IConfigurationSectionHandler
  {

    //-----------------------------------------------------------------------------
    // Create
    //     
    // This function is called by managed execution to deliver the section  
    // handler when section of the same name is encountered.  
    //-----------------------------------------------------------------------------
    object IConfigurationSectionHandler.Create(object parent, object configContext, XmlNode section)
    {
      Hashtable udtCustomTypeMappings;
      string dataSource;
      string schemaName;
      string typeName;
      string factoryName;
      NameValueCollection mappingAttrib;
      string custTypeName;

      // Copy parent's or create new udt custom type mappings
      //
      udtCustomTypeMappings = (parent == null) ? 
                              new Hashtable() : 
                              new Hashtable((Hashtable)parent);

      // Go through xml nodes within config file
      //
      foreach(XmlNode childNode in section.ChildNodes)
      {
        if (childNode.NodeType == XmlNodeType.Element)
        {
          string attribName;
          string attribValue;
          
          // Check if this is add element
          //          
          if (childNode.Name != "add")
                 throw new ConfigurationException(
                    OpoErrResManager.GetErrorMesg(ErrRes.MELTALIN_INVALID_VALUE, new string[]{"'" + childNode.Name + "'"}), 
                    childNode);

          
          // Reset for each entry so an omitted dataSource never inherits the previous entry's
          // value.
          dataSource = schemaName = typeName = factoryName = null;

          //Create a new NameValueCollection instance using config file values
          
          mappingAttrib = new NameValueCollection();

          // Create the mapping attributes values as NameValueCollection
          //
          foreach( XmlNode attribNode in childNode.Attributes)
          {
            if (attribNode.NodeType == XmlNodeType.Attribute)
            {
              // Every attribute is kept as written, dataSource in its original case. An unknown
              // attribute throws before the collection is stored, so no partial mapping is kept.
              mappingAttrib.Add(attribNode.Name, attribNode.Value);

              // An attribute name other than the four case literals may not be interned and then
              // yields null, which falls to default and is rejected.
              switch (String.IsInterned(attribNode.Name))
              {
                case "dataSource":
                {
                  dataSource = attribNode.Value;
                  break;
                }

                case "schemaName":
                {
                  schemaName = attribNode.Value;
                  break;
                }

                case "typeName" :
                {
                  typeName = attribNode.Value;
                  break;
                }

                case "factoryName":
                {
                  factoryName = attribNode.Value;
                  break;
                }

                default:
                          throw new ConfigurationException(
                          OpoErrResManager.GetErrorMesg(ErrRes.MELTALIN_INVALID_VALUE, 
                          new string[]{"'" + attribNode.Name + "'"}), childNode);
              }
            }
          } //foreach node
          
          // dataSource is optional, but schemaName, typeName and factoryName must be present and
          // non-empty.
          if (schemaName == null || schemaName == "")
                 throw new ConfigurationException(
                       OpoErrResManager.GetErrorMesg(ErrRes.MELTALIN_INVALID_VALUE, 
                       new string[]{"'schemaName'"}), childNode);

          if (typeName == null || typeName == "")
                 throw new ConfigurationException(
                       OpoErrResManager.GetErrorMesg(ErrRes.MELTALIN_INVALID_VALUE, 
                       new string[]{"'typeName'"}), childNode);

          if (factoryName == null || factoryName == "")
                 throw new ConfigurationException(
                       OpoErrResManager.GetErrorMesg(ErrRes.MELTALIN_INVALID_VALUE, 
                       new string[]{"'factoryName'"}), childNode);

          // Check the loaded values for non-null and non-empty
          //
          if (dataSource != null && dataSource.Length > 0)
          {
            // Create key of format [DATASOURCE.]SchemaName.TypeName
            custTypeName = dataSource.ToUpper() + "." + schemaName + "." + typeName;
          }
          else
          {
            // Create key of format SchemaName.TypeName
            custTypeName = schemaName + "." + typeName;
          }

          // A later entry with the same key replaces the earlier mapping.
          udtCustomTypeMappings[custTypeName] = mappingAttrib;

        } // if
      } // foreach
      return (udtCustomTypeMappings);
    } // Create

  } // UdtCustomTypeMappingsConfigSectionHandler
}// Oracle.DataAccess.Client
