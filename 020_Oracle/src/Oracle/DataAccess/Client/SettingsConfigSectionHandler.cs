// Platform API
using System;
using System.Configuration;
using System.Collections.Specialized;
using System.Xml;

namespace Oracle.DataAccess.Client
{
  //-----------------------------------------------------------------------------
  // internal declarations  
  //-----------------------------------------------------------------------------

  internal class SettingsConfigSectionHandler : IConfigurationSectionHandler
  {

    //-----------------------------------------------------------------------------
    // Create
    //     
    // This function is called by managed execution to deliver the section  
    // handler when section of the same name is encountered.  
    //-----------------------------------------------------------------------------

    object IConfigurationSectionHandler.Create(object parent, object configContext, XmlNode section)
    {
      // The collection starts as a copy of the parent's entries, so keys added below override
      // inherited ones without changing the parent's collection.
      NameValueCollection settings;

      // Copy parent's or create new name value collection  
      //
      settings = (parent == null) ? new NameValueCollection() : new NameValueCollection((NameValueCollection)parent);

      // Only element children are read; comments, text and whitespace nodes fail the NodeType
      // check and are skipped.
      foreach(XmlNode childNode in section.ChildNodes)
      {
        if (childNode.NodeType == XmlNodeType.Element)
        {
          string attribName;
          string attribValue;
          
          // Check if this is add element
          //          
          if (childNode.Name != "add")
                 throw new ConfigurationException(OpoErrResManager.GetErrorMesg(ErrRes.MELTALIN_INVALID_VALUE, new string[]{"'"+childNode.Name+"'"}), childNode);

          // Reset for each element, so a missing attribute is caught by the checks below instead
          // of keeping the previous element's value.
          attribName = null; attribValue = null;

          foreach( XmlNode attribNode in childNode.Attributes)
          {
            if (attribNode.NodeType == XmlNodeType.Attribute)
            {
              // String.IsInterned returns null for a name not in the intern pool, and null matches
              // no case, so such a name goes to the default branch and throws.
              switch (String.IsInterned(attribNode.Name))
              {
                case "name":
                {
                  attribName = attribNode.Value;
                  break;
                }

                case "value":
                {
                  attribValue = attribNode.Value;
                  break;
                }

                default:
                    // Any attribute other than name or value rejects the whole section.
                    throw new ConfigurationException(OpoErrResManager.GetErrorMesg(ErrRes.MELTALIN_INVALID_VALUE, new string[]{"'"+attribNode.Name+"'"}), childNode);
              }
            }
          }

          // The name must be non-empty, while an empty value is accepted; only a missing value
          // attribute fails.
          if (attribName == null || attribName == "")
                 throw new ConfigurationException(OpoErrResManager.GetErrorMesg(ErrRes.MELTALIN_INVALID_VALUE, new string[]{"'name'"}), childNode);

          if (attribValue == null)
                 throw new ConfigurationException(OpoErrResManager.GetErrorMesg(ErrRes.MELTALIN_INVALID_VALUE, new string[]{"'value'"}), childNode);


          // The indexer replaces an existing key, so a later add wins: with parent entry A=1 and
          // add name=A value=2, A becomes 2.
          settings[attribName] = attribValue;

        } // if
      } // foreach
      return (settings);
    } // Create

  } // SettingsConfigSectionHandler
}// Oracle.DataAccess.Client
