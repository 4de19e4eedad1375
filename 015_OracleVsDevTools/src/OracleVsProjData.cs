using System;
using System.Data;
using System.Xml;
using System.Collections.Generic;
using System.Text;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Class encapsulating all the data in the OracleVsProject element
  /// of the .csproj file.
  /// </summary>
  public class OracleVsProjConfigData
  {
    #region public data members

    // Options selected by the deployment options dialog
    public DeployData DeployData = new DeployData();

    // Class methods represented in the project with any method
    // to Oracle mapping information.
    public List<DeployMethodData> DeployMethodDataList = new List<DeployMethodData>();

    /// <summary>
    /// Set by code outside these classes; loading and saving never read or change these flags.
    /// </summary>
    public bool DeployOptionsChanged = false;
    public bool DeployMapOptionsChanged = false;

    #endregion // public data members

    /// <summary>
    /// Loads the data in this class from an OracleVsProj element
    /// encoded as an xml string.
    /// </summary>
    public void LoadConfigFromXml(string strConfigXml)
    {
      // Store the xml in an xml document
      XmlDocument configDoc = new XmlDocument();

      // An xml document must have a root element - need to add one
      // since the config was removed when it was stored in the project
      XmlNode configElement = configDoc.CreateElement("OracleVsProject");

      // The incoming xml string may have one or more child elements so it 
      // cannot be set as the config element's InnerText value
      configElement.InnerXml = strConfigXml;

      // configElement is never null here; the real guard is an empty fragment, which leaves both
      // settings untouched.
      if (configElement == null ||
          configElement.FirstChild == null)
      {
        return;
      }

      // Children are matched by element name only, so an unknown top-level element is skipped
      // rather than rejected.
      foreach (XmlNode eachChild in configElement.ChildNodes)
      {
        #region set DeployOptions

        // A DeployOptions element with no children leaves DeployData at its defaults.
        if (eachChild.Name.Equals(ConfigStrings.DeployOptions))
        {
          if (eachChild.ChildNodes != null &&
              eachChild.ChildNodes.Count > 0)
          {
            // DeployOptions
            foreach (XmlNode deployNode in eachChild.ChildNodes)
            {
              // InnerText never returns null for an element, so the null checks below only guard
              // against other node kinds.
              String strNodeVal = deployNode.InnerText;

              if (strNodeVal == null)
              {
                strNodeVal = String.Empty;
              }

              // Any child name not handled by the DeployData indexer throws ArgumentException,
              // which aborts the whole load part way.
              DeployData[deployNode.Name] = strNodeVal != null ? strNodeVal : String.Empty;
            }
          }
        }
        #endregion // set DeployOptions

        #region set DeployMapOptions

        // Each Method child becomes a new list entry appended to what is already there; loading
        // twice into one object duplicates the methods.
        if (eachChild.Name.Equals(ConfigStrings.DeployMapOptions) &&
            eachChild.ChildNodes != null &&
            eachChild.ChildNodes.Count > 0)
        {
          foreach (XmlNode methodNode in eachChild.ChildNodes)
          {
            DeployMethodData methodData = new DeployMethodData();
            // The entry is added before its fields are read, so a parse failure leaves a partly
            // filled method in the list.
            DeployMethodDataList.Add(methodData);

            foreach (XmlNode methodElement in methodNode.ChildNodes)
            {
              // Each field gets the whole XmlNode, because the Parameters field needs its child
              // elements rather than just its text.
              methodData[methodElement.Name] = methodElement;
            }
          }
        }
        #endregion // set DeployMapOptions
      }
    }


    /// <summary>
    /// Gets a string containing xml which represents this object.
    /// This can be used to store this object in a MSBuild Project file (.csproj)
    /// </summary>
    /// <returns>xml string which represents this object</returns>
    public string GetConfigXml()
    {
      // XML tags to wrap the returned child elements in
      XmlDocument configDoc = new XmlDocument();
      // Built without being attached to the document so the wrapper can be added last; only its
      // inner XML is returned, matching the root that LoadConfigFromXml adds back.
      XmlNode configElement = configDoc.CreateElement("OracleVsProject");

      XmlNode deployOptionsElement = configDoc.CreateElement(ConfigStrings.DeployOptions);
      configElement.AppendChild(deployOptionsElement);

      // Enum and Boolean values are written with ToString so Enum.Parse and Boolean.Parse in the
      // indexers can read them back.
      XmlNode childNode = configDoc.CreateElement(ConfigStrings.Action);
      childNode.AppendChild(configDoc.CreateTextNode(DeployData.Action.ToString()));
      deployOptionsElement.AppendChild(childNode);

      childNode = configDoc.CreateElement(ConfigStrings.Connection);
      childNode.AppendChild(configDoc.CreateTextNode(DeployData.Connection));
      deployOptionsElement.AppendChild(childNode);

      childNode = configDoc.CreateElement(ConfigStrings.Destination);
      childNode.AppendChild(configDoc.CreateTextNode(DeployData.Destination));
      deployOptionsElement.AppendChild(childNode);

      childNode = configDoc.CreateElement(ConfigStrings.LibraryName);
      childNode.AppendChild(configDoc.CreateTextNode(DeployData.LibraryName));
      deployOptionsElement.AppendChild(childNode);

      childNode = configDoc.CreateElement(ConfigStrings.Overwrite);
      childNode.AppendChild(configDoc.CreateTextNode(DeployData.Overwrite.ToString()));
      deployOptionsElement.AppendChild(childNode);

      childNode = configDoc.CreateElement(ConfigStrings.RefAssemblies);
      childNode.AppendChild(configDoc.CreateTextNode(DeployData.RefAssemblies));
      deployOptionsElement.AppendChild(childNode);

      XmlNode deployMapOptionsElement = configDoc.CreateElement(ConfigStrings.DeployMapOptions);
      configElement.AppendChild(deployMapOptionsElement);

      // Element order per method matches what the DeployMethodData indexer accepts; any new
      // element also needs a case there or loading throws.
      XmlNode methodNode;
      XmlNode parameterSetNode;
      XmlNode parameterNode;
      foreach (DeployMethodData methodData in DeployMethodDataList)
      {
        methodNode = configDoc.CreateElement(ConfigStrings.Method);
        deployMapOptionsElement.AppendChild(methodNode);

        childNode = configDoc.CreateElement(ConfigStrings.DotNetNameSpace);
        childNode.AppendChild(configDoc.CreateTextNode(methodData.DotNetNamespaceName));
        methodNode.AppendChild(childNode);

        childNode = configDoc.CreateElement(ConfigStrings.DotNetClass);
        childNode.AppendChild(configDoc.CreateTextNode(methodData.DotNetClassName));
        methodNode.AppendChild(childNode);

        childNode = configDoc.CreateElement(ConfigStrings.DotNetMethod);
        childNode.AppendChild(configDoc.CreateTextNode(methodData.DotNetMethodName));
        methodNode.AppendChild(childNode);

        childNode = configDoc.CreateElement(ConfigStrings.DeployMethod);
        childNode.AppendChild(configDoc.CreateTextNode(methodData.DeployMethod.ToString()));
        methodNode.AppendChild(childNode);

        childNode = configDoc.CreateElement(ConfigStrings.Schema);
        childNode.AppendChild(configDoc.CreateTextNode(methodData.Schema));
        methodNode.AppendChild(childNode);

        childNode = configDoc.CreateElement(ConfigStrings.MethodName);
        childNode.AppendChild(configDoc.CreateTextNode(methodData.MethodName));
        methodNode.AppendChild(childNode);

        parameterSetNode = configDoc.CreateElement(ConfigStrings.Parameters);
        methodNode.AppendChild(parameterSetNode);

        foreach (DeployParamData eachParam in methodData.ParametersList)
        {
          parameterNode = configDoc.CreateElement(ConfigStrings.Parameter);
          parameterSetNode.AppendChild(parameterNode);
          childNode = configDoc.CreateElement(ConfigStrings.DotNetName);
          childNode.InnerText = eachParam.DotNetName;
          parameterNode.AppendChild(childNode);
          childNode = configDoc.CreateElement(ConfigStrings.DotNetType);
          childNode.InnerText = eachParam.DotNetType;
          parameterNode.AppendChild(childNode);
          // The OracleName element is written from DotNetName; on load the OracleName element is
          // ignored, so this value is never read back.
          childNode = configDoc.CreateElement(ConfigStrings.OracleName);
          childNode.InnerText = eachParam.DotNetName;
          parameterNode.AppendChild(childNode);
          childNode = configDoc.CreateElement(ConfigStrings.OracleType);
          childNode.InnerText = eachParam.OracleType;
          parameterNode.AppendChild(childNode);
        }

        childNode = configDoc.CreateElement(ConfigStrings.Security);
        childNode.AppendChild(configDoc.CreateTextNode(methodData.Security.ToString()));
        methodNode.AppendChild(childNode);
      }
      // Appending the wrapper makes it the document's first child, so FirstChild.InnerXml is the
      // fragment without the OracleVsProject tags.
      configDoc.AppendChild(configElement);
      return configDoc.FirstChild.InnerXml;
    }
    /// <summary>
    /// Creates a deep copy of this object and returns it.
    /// </summary>
    public OracleVsProjConfigData Clone()
    {
      // Clone goes through CopyTo so both share one copy routine.
      OracleVsProjConfigData configData = new OracleVsProjConfigData();
      this.CopyTo(ref configData);
      return configData;
    }

    /// <summary>
    /// Copies the contents of this object to the target configData.
    /// </summary>
    /// <param name="configData">OracleVsProjConfigData object to which this object will be copied.</param>
    public void CopyTo(ref OracleVsProjConfigData configData)
    {
      // Copy the deploy data over
      this.DeployData.CopyTo(ref configData.DeployData);

      // Remove any old method data and copy our method data over
      configData.DeployMethodDataList.Clear();
      // Each method is cloned, so editing the target's methods never changes this object's list.
      foreach (DeployMethodData methodData in DeployMethodDataList)
      {
        configData.DeployMethodDataList.Add(methodData.Clone());
      }
    }
  }

  /// <summary>
  /// Deployment option values, read and written by name through the indexer to match the
  /// DeployOptions XML elements.
  /// </summary>
  public class DeployData
  {
    #region public data members

    // Various Connection Data.
    public String Connection = String.Empty;
    public String Destination = String.Empty;
    public String LibraryName = String.Empty;
    public String RefAssemblies = String.Empty;
    public DPYACT Action;
    public Boolean Overwrite;

    #endregion

    #region public properties
    /// <summary>
    /// Sets the specified value to the deploy option named in the strProperty
    /// parameter.
    /// </summary>
    /// <param name="strProperty">Name of the deploy option to set.</param>
    public string this[string strProperty]
    {
      // Write-only: serialization reads the fields directly, so the indexer exists only for
      // loading.
      set
      {
        switch (strProperty)
        {
          case ConfigStrings.Action:
            {
              // Enum.Parse throws on an empty or unknown name, so an empty Action element fails
              // the load.
              this.Action = (DPYACT)Enum.Parse(typeof(DPYACT), value);
              break;
            }
          case ConfigStrings.Connection:
            {
              this.Connection = value;
              break;
            }
          case ConfigStrings.Destination:
            {
              this.Destination = value;
              break;
            }
          case ConfigStrings.LibraryName:
            {
              this.LibraryName = value;
              break;
            }
          case ConfigStrings.Overwrite:
            {
              // Boolean.Parse accepts only "True" or "False" in any case, which is what
              // Boolean.ToString writes.
              this.Overwrite = Boolean.Parse(value);
              break;
            }
          case ConfigStrings.RefAssemblies:
            {
              this.RefAssemblies = value;
              break;
            }
          default:
            {
              // Unknown option names throw so a mistyped element name is not dropped silently.
              throw new ArgumentException();
            }
        }
      }
    }
    #endregion

    /// <summary>
    /// Copies the contents of this DeployData object to the DeployData
    /// object specified in the method argument.
    /// </summary>
    /// <param name="deployData">DeployData object to which this 
    /// object will be copied.</param>
    public void CopyTo(ref DeployData deployData)
    {
      // Field-by-field copy into an existing object, so callers holding a reference to the target
      // see the new values.
      deployData.Action = this.Action;
      deployData.Connection = this.Connection;
      deployData.Destination = this.Destination;
      deployData.LibraryName = this.LibraryName;
      deployData.Overwrite = this.Overwrite;
      deployData.RefAssemblies = this.RefAssemblies;
    }
  }
  
  //This class stores Deployment Method Data and allows a clone/copy
  public class DeployMethodData
  {
    #region public data members

    // Stores namespace, class name of method.
    public String DotNetNamespaceName = String.Empty;
    public String DotNetClassName = String.Empty;
    public String DotNetMethodName = String.Empty;
    public String Schema = String.Empty;
    public String MethodName = String.Empty;
    public Boolean DeployMethod = false;

    // Parameters of the method; the first entry is the return value.
    public List<DeployParamData> ParametersList = new List<DeployParamData>();

    public DPYSEC Security;

    #endregion

    #region public properties
    /// <summary>
    /// Builds "Name=Type;" pairs, e.g. "p1=NUMBER;p2=VARCHAR2;". The setter ignores assigned
    /// values.
    /// </summary>
    public String ParametersForDisplay
    {
      get
      {
        StringBuilder sb = new StringBuilder();

        foreach (DeployParamData eachParam in ParametersList)
        {
          // Return value of BOOLEAN has OracleType of empty but no need to display.
          if(!eachParam.DotNetName.Equals("Return Value") || !String.IsNullOrEmpty(eachParam.OracleType))
          {
            sb.Append(eachParam.DotNetName).Append("=").Append(eachParam.OracleType);
            sb.Append(";");
          }
        }
        return sb.ToString();
      }
      set
      {
      }
    }


    /// <summary>
    /// Sets one method field from its XML element; Parameters replaces the whole list from the
    /// element's children.
    /// </summary>
    public XmlNode this[string strProperty]
    {
      set
      {
        String strValue;
        if (strProperty.Equals(ConfigStrings.Parameters))
        {
          // Cleared first so loading replaces the parameters rather than appending to them.
          ParametersList.Clear();
          DeployParamData paramData;

          XmlNode eachRow;
          foreach (XmlNode node in value.ChildNodes)
          {
            eachRow = node;
            paramData = new DeployParamData();
            // Parameter order follows the XML order, and index 0 is treated as the return value
            // elsewhere.
            ParametersList.Add(paramData);
            
            foreach (XmlNode col in eachRow.ChildNodes)
            {
              strValue = col.InnerText;
              strValue = strValue != null ? strValue : String.Empty;
              paramData[col.Name] = strValue;
            }
          }
        }
        else
        {
          // Every field other than Parameters is taken from its element's text.
          strValue = value.InnerText;
          strValue = strValue != null ? strValue : String.Empty;
          switch (strProperty)
          {
            case ConfigStrings.DotNetNameSpace:
              {
                this.DotNetNamespaceName = strValue;
                break;
              }
            case ConfigStrings.DotNetClass:
              {
                this.DotNetClassName = strValue;
                break;
              }
            case ConfigStrings.DotNetMethod:
              {
                this.DotNetMethodName = strValue;
                break;
              }
            case ConfigStrings.DeployMethod:
              {
                // Boolean.Parse throws on empty text, so an empty DeployMethod element fails the
                // load.
                this.DeployMethod = Boolean.Parse(strValue);
                break;
              }
            case ConfigStrings.Schema:
              {
                this.Schema = strValue;
                break;
              }
            case ConfigStrings.MethodName:
              {
                this.MethodName = strValue;
                break;
              }
            case ConfigStrings.Security:
              {
                this.Security = (DPYSEC)Enum.Parse(typeof(DPYSEC), strValue);
                break;
              }
            default:
              {
                // Unknown element names throw, as in DeployData.
                throw new ArgumentException();
              }
          }
        }
      }
    }

    // Returns, for example, the string:
    //   "void AMethod(int param1,string param2)"
    public string GetDotNetSignature()
    {
      StringBuilder sigSB = new StringBuilder();

      // With no parameters there is not even a return type, so an empty string is returned.
      if (ParametersList.Count > 0)
      {
        DeployParamData returnParam = ParametersList[0];
        sigSB.Append(returnParam.DotNetType).Append(" ").Append(DotNetMethodName).Append("(");

        // loop all in-out in/out (skip the return value)
        for (int i = 1; i < ParametersList.Count; i++)
        {
          returnParam = ParametersList[i];
          sigSB.Append(returnParam.DotNetType).Append(" ").Append(returnParam.DotNetName);
          // A comma goes between parameters only, so no comma follows the last one.
          if (i < ParametersList.Count - 1)
          {
            sigSB.Append(",");
          }
        }

        sigSB.Append(")");
      }
      return sigSB.ToString();
    }
    #endregion

    /// <summary>
    /// Compares one param list against this object.
    /// </summary>
    public bool IsSameMethod(DeployMethodData methodData)
    {
      bool bSame = false;
      // Identity is namespace, class, method name and each parameter's .NET name and type in
      // order; Oracle mapping, schema and security are ignored.
      if (this.DotNetNamespaceName.Equals(methodData.DotNetNamespaceName) &&
          this.DotNetClassName.Equals(methodData.DotNetClassName) &&
          this.DotNetMethodName.Equals(methodData.DotNetMethodName) &&
          this.ParametersList.Count == methodData.ParametersList.Count)
      {
        DeployParamData p1, p2;

        for (int i = 0; i < this.ParametersList.Count; i++)
        {
          p1 = this.ParametersList[i];
          p2 = methodData.ParametersList[i];

          if (!p1.DotNetName.Equals(p2.DotNetName) ||
              !p1.DotNetType.Equals(p2.DotNetType))
          {
            // Returns false at the first parameter that differs.
            return bSame;
          }
        }

        bSame = true;
      }
      return bSame;
    }

    /// <summary>
    /// Creates a deep copy of this object.
    /// </summary>
    public DeployMethodData Clone()
    {
      DeployMethodData newData = new DeployMethodData();
      this.CopyTo(ref newData);
      return newData;
    }

    /// <summary>
    /// Copies the contents of this DeployMethodData object to the DeployMethodData
    /// object specified in the method argument.
    /// </summary>
    /// <param name="methodData">DeployMethodData object to which this 
    /// object will be copied.</param>
    public void CopyTo(ref DeployMethodData methodData)
    {
      CopyTo(ref methodData, false);
    }

    /// <summary>
    /// Copies the contents of this DeployMethodData object to the DeployMethodData
    /// object specified in the method argument.
    /// </summary>
    /// <param name="methodData">DeployMethodData object to which this 
    /// object will be copied.</param>
    /// <param name="bCopyOnlyParams">true to copy only the parameters.</param>
    public void CopyTo(ref DeployMethodData methodData, bool bCopyOnlyParams)
    {
      // only overwrite if caller says to..
      if (!bCopyOnlyParams)
      {
        // Skipped when bCopyOnlyParams is true, so the target keeps its own mapping and names and
        // takes only this object's parameters.
        methodData.DeployMethod = DeployMethod;
        methodData.DotNetNamespaceName = DotNetNamespaceName;
        methodData.DotNetClassName = DotNetClassName;
        methodData.DotNetMethodName = DotNetMethodName;
        methodData.MethodName = MethodName;
        methodData.Schema = Schema;
        methodData.Security = Security;
      }
      
      // Move over each parameter
      methodData.ParametersList.Clear();

      DeployParamData newParam;
      // Each parameter is copied into a new object, so the two lists never share entries.
      foreach (DeployParamData eachParam in ParametersList)
      {
        newParam = new DeployParamData();
        methodData.ParametersList.Add(newParam);

        newParam.DotNetName = eachParam.DotNetName;
        newParam.OracleName = eachParam.OracleName;
        newParam.DotNetType = eachParam.DotNetType;
        newParam.DotNetDirection = eachParam.DotNetDirection;
        newParam.OracleType = eachParam.OracleType;
      }
    }
  }

  /// <summary>
  /// One parameter of a deployed method; by the convention above, the first entry in a list is the
  /// return value.
  /// </summary>
  public class DeployParamData
  {
    #region public data members

    // Stores names, types and direction of the parameter
    public String DotNetName = String.Empty;
    public String DotNetType = String.Empty;
    public ParameterDirection DotNetDirection = ParameterDirection.Input;
    public String OracleName = String.Empty;
    public String OracleType = String.Empty;

    #endregion

    #region public properties
    /// <summary>
    /// Sets the specified value to the param data named in the strProperty
    /// parameter.
    /// </summary>
    /// <param name="strProperty">Name of the param data to set.</param>
    public string this[string strProperty]
    {
      set
      {
        // Keys are ConfigStrings element names; an unknown name throws ArgumentException.
        switch (strProperty)
        {
          case ConfigStrings.OracleName:
            {
              // The stored Oracle name is not read back
              break;
            }
          case ConfigStrings.DotNetName:
            {
              DotNetName = value;
              break;
            }
          case ConfigStrings.DotNetType:
            {
              DotNetType = value;
              break;
            }
          case ConfigStrings.OracleType:
            {
              OracleType = value;
              break;
            }
          default:
            {
              throw new ArgumentException();
            }
        }
      }
    }

    #endregion
  }

  /// <summary>
  /// Strings used for config XML data
  /// </summary>
  public abstract class ConfigStrings
  {
    /// <summary>
    /// These values are the XML element names in the project file; changing one makes earlier saved
    /// settings fail to load.
    /// </summary>
    internal const String OracleVsProject = "OracleVsProject";
    internal const String DeployOptions = "DeployOptions";
    internal const String DeployMapOptions = "DeployMapOptions";
    internal const String Action = "Action";
    internal const String Connection = "Connection";
    internal const String Destination = "Destination";
    internal const String LibraryName = "LibraryName";
    internal const String Overwrite = "Overwrite";
    internal const String RefAssemblies = "RefAssemblies";
    internal const String DeployMethod = "DeployMethod";
    internal const String Schema = "Schema";
    internal const String MethodName = "MethodName";
    internal const String Parameter = "Parameter";
    internal const String Parameters = "Parameters";
    internal const String DotNetName = "DotNetName";
    internal const String DotNetType = "DotNetType";
    internal const String OracleName = "OracleName";
    internal const String OracleType = "OracleType";
    internal const String Security = "Security";
    internal const String Method = "Method";
    internal const String DotNetNameSpace = "DotNetNameSpace";
    internal const String DotNetClass = "DotNetClass";
    internal const String DotNetMethod = "DotNetMethod";

  }
}
