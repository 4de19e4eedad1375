/*
 * Creates flavored Visual Studio projects by first rewriting the project file on disk and then
 * asking the shell to build an aggregate project over it. CreateProject calls UpgradeProjectFile,
 * which checks that the file can be edited, loads it as XML, applies UpdateOwnerKey,
 * UpdateReference and UpdateConfigData in that order, and writes it back in its detected encoding.
 * UpdateConfigData turns XML strings stored in attributes into FlavorProperties elements, first
 * through ReadOptions and then through ReadMethods, which looks up the elements ReadOptions made.
 * GetProjectTypeGuids supplies the GUID list used both for the aggregate project and for the
 * element that replaces OwnerKey. Failures are logged to the activity log and shown in a message
 * box rather than thrown to the caller.
 */
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Flavor;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// This GUID is the value that GetProjectTypeGuids puts first and that UpdateOwnerKey,
  /// ReadOptions and ReadMethods compare or write, so all of these must change together.
  /// </summary>
  [Guid("4421DF55-0B3F-457c-9E90-9A5F1C2E0476")]
  class OracleVsProjFactory : FlavoredProjectFactoryBase
  {
    /// <summary>
    /// Package handed to each hierarchy made in PreCreateForOuter, and used in CreateProject as the
    /// service provider for the aggregate-project service.
    /// </summary>
    private OracleVSGPkg m_package;
    public OracleVsProjFactory(OracleVSGPkg package)
    {
      m_package = package;
    }

    #region override methods from FlavoredProjectFactoryBase
    /// <summary>
    /// Returns the inner object for the outer project; each call makes a new hierarchy bound to the
    /// same package.
    /// </summary>
    protected override object PreCreateForOuter(IntPtr outerProjectIUnknown)
    {
      return new OracleVsProjHierarchy(this.m_package);
    }

    /// <summary>
    /// If UpgradeProjectFile returns false, project stays IntPtr.Zero and canceled stays 0 with no
    /// exception, because the upgrade has already logged and shown the problem.
    /// </summary>
    protected override void CreateProject(string fileName, string location,
      string name, uint flags, ref Guid projectGuid, out IntPtr project,
      out int canceled)
    {
      // The outs are set up front so every exit path, the catch included, leaves them defined.
      project = IntPtr.Zero;
      canceled = 0;

      try
      {
        if (UpgradeProjectFile(fileName))
        {
          // The GUID list depends only on the file extension; for extensions other than .csproj
          // and .vbproj it is an empty string.
          string strProjTypeGuids = GetProjectTypeGuids(fileName);
          IVsCreateAggregateProject cap = (IVsCreateAggregateProject)(this.m_package as System.IServiceProvider).
            GetService(typeof(SVsCreateAggregateProject));
          int nReturn = cap.CreateAggregateProject(strProjTypeGuids, fileName, location, name, flags, ref projectGuid,
            out project);

          // canceled is set before ThrowOnFailure, so the out value is already 1 when the abort
          // HRESULT then throws into the catch below.
          if (nReturn == VSConstants.E_ABORT)
          {
            canceled = 1;
          }

          ErrorHandler.ThrowOnFailure(nReturn);
        }
      }
      catch (Exception ex)
      {
        // Any failure here, including a failed HRESULT from CreateAggregateProject, is reported
        // with the same upgrade-error text formatted with the file name.
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVsProjectFactory.CreateProject",
          "Exception on creating the project", 0, ex);
        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
          String.Format(OracleSVCRes.GetString(OracleRESStr.OraProjMsgUpgradeError), fileName),
          MessageBoxIcon.Error, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
      }
    }

    #endregion override methods from FlavoredProjectFactoryBase

    /// <summary>
    /// Builds a semicolon-separated pair of braced GUIDs; the doubled braces in the format escape
    /// to literal braces, so a file named App.CSPROJ (case ignored) gives
    /// "{4421DF55-...};{FAE04EC0-...}". The first GUID always matches this factory's Guid attribute
    /// and only the second depends on the extension.
    /// </summary>
    protected string GetProjectTypeGuids(string strProjFile)
    {
      string strProjTypeGuids = String.Empty;
      // use the fullpath of "ProjectTypeGuids" to speed up
      if (strProjFile.EndsWith(".csproj", StringComparison.OrdinalIgnoreCase))
      {
        strProjTypeGuids = string.Format("{{{0}}};{{{1}}}", "4421DF55-0B3F-457c-9E90-9A5F1C2E0476",
          "FAE04EC0-301F-11D3-BF4B-00C04F79EFBC");
      }
      else if (strProjFile.EndsWith(".vbproj", StringComparison.OrdinalIgnoreCase))
      {
        strProjTypeGuids = string.Format("{{{0}}};{{{1}}}", "4421DF55-0B3F-457c-9E90-9A5F1C2E0476",
          "F184B08F-C81C-45F6-A57F-5ABD9991F28F");
      }
      return strProjTypeGuids;
    }

    /// <summary>
    /// Returns true only after the file has been rewritten; any failure to read, parse, transform
    /// or write is logged and shown, and false is returned. On success the file is rewritten even
    /// when none of the three updates changed anything.
    /// </summary>
    private bool UpgradeProjectFile(string strProjFile)
    {
      bool bReturn = false;

      try
      {
        // check if the project file is editable
        IVsQueryEditQuerySave2 qe_qs = OracleUILGlobal.VSGPkg.ServiceProvider.GetIVsQueryEditQuerySave();
        // Asks the shell in silent mode whether this one file may be edited; a failing HRESULT or
        // any verdict other than QER_EditOK stops the upgrade before the file is read.
        if (qe_qs.QueryEditFiles((uint)(tagVSQueryEditFlags.QEF_AllowInMemoryEdits | tagVSQueryEditFlags.QEF_SilentMode),
          1, (string[])new string[] { strProjFile }, (uint[])new uint[] { 1 },
          new VSQEQS_FILE_ATTRIBUTE_DATA[1],
          out uint result, out uint pdwEditVerdictMoreInfo) != VSConstants.S_OK || result != (uint)tagVSQueryEditResult.QER_EditOK)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVsProjectFactory.UpgradeProjectFile",
          "The project file is not editable", 0, null);
          OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
            String.Format(OracleSVCRes.GetString(OracleRESStr.OraProjMsgProjFileNotEditable), strProjFile),
            MessageBoxIcon.Error, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
          return bReturn;
        }

        // read the project file, assuming UTF-8 when no byte-order mark is present
        Encoding enc = Encoding.Default;
        string strXmlData = null;
        // A UTF-8 encoding without BOM combined with BOM detection means a file with a BOM is read
        // in that BOM's encoding and otherwise as UTF-8. CurrentEncoding after ReadToEnd reflects
        // that choice, so the write below keeps the file's encoding.
        using (StreamReader sr = new StreamReader(strProjFile, new UTF8Encoding(false), true))
        {
          strXmlData = sr.ReadToEnd();
          enc = sr.CurrentEncoding;
        }

        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, LoadXml does not fetch external DTDs or entities named in the file.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(strXmlData);
        xmlDoc.PreserveWhitespace = true;

        // The three updates run in this order on the in-memory document, and each one makes no
        // change when its target node is absent.
        UpdateOwnerKey(xmlDoc, strProjFile);
        UpdateReference(xmlDoc);
        UpdateConfigData(xmlDoc);

        // InnerXml serializes the whole document, including any XML declaration, and replaces the
        // file contents in the encoding detected above.
        File.WriteAllText(strProjFile, xmlDoc.InnerXml, enc);

        bReturn = true;
      }

      catch (Exception ex)
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVsProjectFactory.UpgradeProjectFile",
          "Exception on upgrading the project file", 0, ex);
        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
          String.Format(OracleSVCRes.GetString(OracleRESStr.OraProjMsgUpgradeError), strProjFile),
          MessageBoxIcon.Error, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
      }

      return bReturn;
    }

    /// <summary>
    /// Update the OwnerKey to ProjectTypeGuids
    /// </summary>
    /// <param name="xmlDoc"></param>
    private void UpdateOwnerKey(XmlDocument xmlDoc, string strProjFile)
    {
      // XPath needs a prefix to match elements in a default namespace, so nmsp is bound to the
      // root element's namespace URI; the other update methods repeat this setup.
      XmlNamespaceManager manager = new XmlNamespaceManager(xmlDoc.NameTable);
      manager.AddNamespace("nmsp", xmlDoc.DocumentElement.NamespaceURI);

      // Only the first OwnerKey under any PropertyGroup is considered, and it is replaced only
      // when its text equals this factory's braced GUID, ignoring case.
      XmlNode node = xmlDoc.SelectSingleNode("//nmsp:PropertyGroup//nmsp:OwnerKey", manager);
      if (node != null && node.InnerText.Equals(string.Format("{{{0}}}", "4421DF55-0B3F-457c-9E90-9A5F1C2E0476"), StringComparison.OrdinalIgnoreCase))
      {
        // this is current Oracle project, update it to ProjectTypeGuids
        XmlElement ptgNode = xmlDoc.CreateElement("ProjectTypeGuids",
          xmlDoc.DocumentElement.NamespaceURI);
        // The new element is made in the root's namespace and holds the same GUID list that
        // CreateProject passes on.
        ptgNode.InnerText = GetProjectTypeGuids(strProjFile);
        // Inserting after the old node before removing it keeps the new element at OwnerKey's
        // position among its siblings.
        node.ParentNode.InsertAfter(ptgNode, node);
        node.ParentNode.RemoveChild(node);
      }
    }

    /// <summary>
    ///  Remove the LibraryReference. Add the specific version and private reference
    /// </summary>
    /// <param name="xmlDoc"></param>
    private void UpdateReference(XmlDocument xmlDoc)
    {
      XmlNamespaceManager manager = new XmlNamespaceManager(xmlDoc.NameTable);
      manager.AddNamespace("nmsp", xmlDoc.DocumentElement.NamespaceURI);

      // Only the first matching Reference under any ItemGroup is changed; its Include attribute
      // stays as it is.
      XmlNode node = xmlDoc.SelectSingleNode("//nmsp:ItemGroup//nmsp:Reference[@Include=\"Oracle.DataAccess\"]", manager);
      if (node != null)
      {
        // Children are removed from the last index down, so each removal leaves the remaining
        // indices valid.
        for (int i = node.ChildNodes.Count - 1; i >= 0; i--)
        {
          node.RemoveChild(node.ChildNodes[i]);
        }

        // After clearing, the reference holds exactly two children, SpecificVersion and Private,
        // each with the text "False" from bool.FalseString.
        XmlElement child = xmlDoc.CreateElement("SpecificVersion", xmlDoc.DocumentElement.NamespaceURI);
        child.InnerText = bool.FalseString;
        node.AppendChild(child);

        child = xmlDoc.CreateElement("Private", xmlDoc.DocumentElement.NamespaceURI);
        child.InnerText = bool.FalseString;
        node.AppendChild(child);
      }
    }

    /// <summary>
    /// Upgrade the configuration data under the node as follow from version 2.x data to 3.x data.
    /// -NODE1
    ///    -NODE2: VisualStudio
    ///        -NODE3: UserProperties
    ///            @Attr = "<OPTIONS>..."
    ///            @Attr = "<METHODS>..."
    ///            @Attr = "<METHODS>..."
    ///  to
    /// -NODE1
    ///     -NODE2: VisualStudio
    ///        -NODE3: FlavorProperties
    ///            @GUID ="{4421DF55-0B3F-457c-9E90-9A5F1C2E0476}" 
    ///            @Configuration = "Default|AnyCPU"
    ///            -NODE4: DeployOptions
    ///                -NODE:Action
    ///                -NODE:Connection
    ///                - ......
    ///        -NODE3: FlavorProperties
    ///            @GUID ="{4421DF55-0B3F-457c-9E90-9A5F1C2E0476}" 
    ///            @Configuration = "Default|AnyCPU"
    ///            -NODE4: DeployMapOptions
    ///                -NODE:Method
    ///                -NODE:Method
    ///                - ......
    /// </summary>
    /// <param name="xmlDoc"></param>
    private void UpdateConfigData(XmlDocument xmlDoc)
    {
      XmlNamespaceManager manager = new XmlNamespaceManager(xmlDoc.NameTable);
      manager.AddNamespace("nmsp", xmlDoc.DocumentElement.NamespaceURI);

      // The conversion runs only when the VisualStudio element's first child is named
      // UserProperties and has at least one attribute; otherwise the section is left alone, so a
      // second run over an already converted file changes nothing here.
      XmlNode vsNode = xmlDoc.SelectSingleNode("//nmsp:ProjectExtensions//nmsp:VisualStudio", manager);
      if (vsNode == null || vsNode.ChildNodes.Count <= 0 ||
        !vsNode.ChildNodes[0].Name.Equals("UserProperties") || vsNode.ChildNodes[0].Attributes.Count <= 0)
        return;

      // New content is built in a detached element, so ReadMethods searches only the
      // FlavorProperties made during this conversion.
      XmlNode nodeVS = xmlDoc.CreateElement("VisualStudio");
      ArrayList alMethods = new ArrayList();
      // Attribute values are told apart by their opening tag. OPTIONS values are converted at
      // once, while METHODS values are queued so that every FlavorProperties from OPTIONS exists
      // before ReadMethods looks one up by configuration. Values matching neither prefix are
      // dropped.
      foreach (XmlAttribute xmlAttr in vsNode.ChildNodes[0].Attributes)
      {
        if (xmlAttr.Value.StartsWith("<OPTIONS>"))
        {
          ReadOptions(xmlAttr.Value, nodeVS, xmlDoc);
        }
        else if (xmlAttr.Value.StartsWith("<METHODS> "))
        {
          alMethods.Add(xmlAttr.Value);
        }
      }
      foreach (string strData in alMethods)
      {
        ReadMethods(strData, nodeVS, xmlDoc);
      }

      // RemoveAll clears both the children and the attributes of the old element.
      vsNode.RemoveAll();
      // Each PrependChild moves the node out of nodeVS, so walking from the last index down keeps
      // i valid and restores the original order: for children A, B, C, prepending C, then B, then
      // A yields A, B, C.
      for (int i = nodeVS.ChildNodes.Count - 1; i >= 0; i--)
        vsNode.PrependChild(nodeVS.ChildNodes[i]);
    }

    /// <summary>
    /// Converts one OPTIONS string, parsed as its own document, into a FlavorProperties element
    /// with a DeployOptions child appended to vsNode. The root must have exactly eight children,
    /// read by position: 0 is the configuration, 1 and 2 are booleans, 3 to 7 are copied as text.
    /// Any other count skips the string silently.
    /// </summary>
    private void ReadOptions(string strData, XmlNode vsNode, XmlDocument vsDoc)
    {
      XmlDocument xmlDoc = new XmlDocument();
      xmlDoc.XmlResolver = null;
      xmlDoc.LoadXml(strData);
      if (xmlDoc.DocumentElement.ChildNodes.Count != 8)
        return;

      XmlNode optNode = xmlDoc.DocumentElement.ChildNodes[0];
      string strConfig = optNode.InnerText;
      // create <FlavorProperties>
      XmlElement flavorNode = vsDoc.CreateElement("FlavorProperties");
      flavorNode.SetAttribute("GUID", string.Format("{{{0}}}", "4421DF55-0B3F-457c-9E90-9A5F1C2E0476"));
      flavorNode.SetAttribute("Configuration", strConfig);
      vsNode.AppendChild(flavorNode);
      // create <DeployOptions>
      XmlNode deployOptNode = vsDoc.CreateElement("DeployOptions");
      flavorNode.AppendChild(deployOptNode);
      // create <Action>
      Boolean boolCopyBinateis = Boolean.Parse(xmlDoc.DocumentElement.ChildNodes[1].InnerText);
      Boolean boolCopyScripts = Boolean.Parse(xmlDoc.DocumentElement.ChildNodes[2].InnerText);
      // Action follows the two flags: both true or both false give DPYACT_BOTH (the initial
      // value), only the first gives DPYACT_COPYASSEMBLY, and only the second gives
      // DPYACT_GENERATESQL.
      DPYACT dpAct = DPYACT.DPYACT_BOTH;
      if (boolCopyBinateis && boolCopyScripts)
      {
        dpAct = DPYACT.DPYACT_BOTH;
      }
      else if (boolCopyBinateis)
      {
        dpAct = DPYACT.DPYACT_COPYASSEMBLY;
      }
      else if (boolCopyScripts)
      {
        dpAct = DPYACT.DPYACT_GENERATESQL;
      }

      XmlNode childNode = vsDoc.CreateElement("Action");
      // The enum member's name, not its number, becomes the element text.
      childNode.InnerText = dpAct.ToString();
      deployOptNode.AppendChild(childNode);
      // The remaining five children map one to one, in order, to Connection, Destination,
      // Overwrite, LibraryName and RefAssemblies.
      childNode = vsDoc.CreateElement("Connection");
      childNode.InnerText = xmlDoc.DocumentElement.ChildNodes[3].InnerText;
      deployOptNode.AppendChild(childNode);
      childNode = vsDoc.CreateElement("Destination");
      childNode.InnerText = xmlDoc.DocumentElement.ChildNodes[4].InnerText;
      deployOptNode.AppendChild(childNode);
      childNode = vsDoc.CreateElement("Overwrite");
      childNode.InnerText = xmlDoc.DocumentElement.ChildNodes[5].InnerText;
      deployOptNode.AppendChild(childNode);
      childNode = vsDoc.CreateElement("LibraryName");
      childNode.InnerText = xmlDoc.DocumentElement.ChildNodes[6].InnerText;
      deployOptNode.AppendChild(childNode);
      childNode = vsDoc.CreateElement("RefAssemblies");
      childNode.InnerText = xmlDoc.DocumentElement.ChildNodes[7].InnerText;
      deployOptNode.AppendChild(childNode);
    }

    /// <summary>
    /// Converts one METHODS string into a DeployMapOptions element under the FlavorProperties for
    /// its configuration. Child 0 is the configuration, child 1 is not read, and method entries run
    /// from child 2 to the last sibling; fewer than three children skips the string.
    /// </summary>
    private void ReadMethods(string strData, XmlNode vsNode, XmlDocument vsDoc)
    {
      XmlDocument xmlDoc = new XmlDocument();
      xmlDoc.XmlResolver = null;
      xmlDoc.LoadXml(strData);
      if (xmlDoc.DocumentElement.ChildNodes.Count < 3)
        return;

      XmlNode optNode = xmlDoc.DocumentElement.ChildNodes[0];
      string strConfig = optNode.InnerText;
      // get existing <FlavorProperties>
      string strXPath = string.Format("descendant::FlavorProperties[@Configuration='{0}']", strConfig);
      // The search covers only FlavorProperties already built under the detached element, and if
      // none matches, a new one with the same GUID and configuration is appended. Each call adds
      // its own DeployMapOptions, so two METHODS strings for one configuration give two such
      // children.
      XmlElement flavorElem = (XmlElement)vsNode.SelectSingleNode(strXPath);
      if (flavorElem == null)
      {
        flavorElem = vsDoc.CreateElement("FlavorProperties");
        flavorElem.SetAttribute("GUID", string.Format("{{{0}}}", "4421DF55-0B3F-457c-9E90-9A5F1C2E0476"));
        flavorElem.SetAttribute("Configuration", strConfig);
        vsNode.AppendChild(flavorElem);
      }

      // create <DeployMapOptions>
      XmlNode deployMapNode = vsDoc.CreateElement("DeployMapOptions");
      flavorElem.AppendChild(deployMapNode);

      XmlNode methodSrcNode = null;
      do
      {
        // The first pass takes child 2 and each later pass takes its next sibling; the do-while
        // runs at least once and stops after the last sibling.
        methodSrcNode = methodSrcNode == null ? xmlDoc.DocumentElement.ChildNodes[2] : methodSrcNode.NextSibling;
        // Entries with fewer than eight children are skipped. Source positions 1 to 6 map to
        // DotNetNameSpace, DotNetClass, DotNetMethod, MethodName, Schema and Security, position 0
        // maps to DeployMethod, and position 7 holds the parameters.
        if (methodSrcNode.ChildNodes.Count >= 8)
        {
          // create <Method>
          XmlNode methodNode = vsDoc.CreateElement("Method");
          deployMapNode.AppendChild(methodNode);
          XmlNode childNode = vsDoc.CreateElement("DotNetNameSpace");
          childNode.InnerText = methodSrcNode.ChildNodes[1].InnerText;
          methodNode.AppendChild(childNode);
          childNode = vsDoc.CreateElement("DotNetClass");
          childNode.InnerText = methodSrcNode.ChildNodes[2].InnerText;
          methodNode.AppendChild(childNode);
          childNode = vsDoc.CreateElement("DotNetMethod");
          childNode.InnerText = methodSrcNode.ChildNodes[3].InnerText;
          methodNode.AppendChild(childNode);
          // DeployMethod comes from position 0 but is written fourth, so the output order differs
          // from the source order.
          childNode = vsDoc.CreateElement("DeployMethod");
          childNode.InnerText = methodSrcNode.ChildNodes[0].InnerText;
          methodNode.AppendChild(childNode);
          childNode = vsDoc.CreateElement("MethodName");
          childNode.InnerText = methodSrcNode.ChildNodes[4].InnerText;
          methodNode.AppendChild(childNode);
          childNode = vsDoc.CreateElement("Schema");
          childNode.InnerText = methodSrcNode.ChildNodes[5].InnerText;
          methodNode.AppendChild(childNode);
          childNode = vsDoc.CreateElement("Security");
          childNode.InnerText = methodSrcNode.ChildNodes[6].InnerText;
          methodNode.AppendChild(childNode);
          // create <Parameters>
          childNode = vsDoc.CreateElement("Parameters");
          methodNode.AppendChild(childNode);
          XmlNode nodeParamsSrc = methodSrcNode.ChildNodes[7];
          // Each parameter entry is read at positions 1 to 4 for DotNetName, DotNetType,
          // OracleName and OracleType; position 0 is not read.
          foreach (XmlNode paramSrc in nodeParamsSrc.ChildNodes)
          {
            XmlNode nodeParam = vsDoc.CreateElement("Parameter");
            childNode.AppendChild(nodeParam);
            XmlNode nodeParamChild = vsDoc.CreateElement("DotNetName");
            nodeParamChild.InnerText = paramSrc.ChildNodes[1].InnerText;
            nodeParam.AppendChild(nodeParamChild);
            nodeParamChild = vsDoc.CreateElement("DotNetType");
            nodeParamChild.InnerText = paramSrc.ChildNodes[2].InnerText;
            nodeParam.AppendChild(nodeParamChild);
            nodeParamChild = vsDoc.CreateElement("OracleName");
            nodeParamChild.InnerText = paramSrc.ChildNodes[3].InnerText;
            nodeParam.AppendChild(nodeParamChild);
            nodeParamChild = vsDoc.CreateElement("OracleType");
            nodeParamChild.InnerText = paramSrc.ChildNodes[4].InnerText;
            nodeParam.AppendChild(nodeParamChild);
          }
        }
      }
      while (methodSrcNode.NextSibling != null);
    }
  }
}
