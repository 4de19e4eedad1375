namespace Oracle.VsDevTools
{
  using Microsoft.VisualStudio;
  using Microsoft.VisualStudio.Shell;
  using Microsoft.VisualStudio.Shell.Interop;
  using Microsoft.VisualStudio.Project;
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;
  using System.Windows.Forms;
  using System.IO;
  using System.Xml;



  [Guid("218574D1-FF94-4b95-8577-A6D58C11C315")]
  class OracleVsDBProjFactory : ProjectFactory, IVsProjectUpgradeViaFactory
  {

 #region Fields

  /// <summary>
  /// Registered clipboard format CF_DSREF
  /// </summary>
  internal static ushort CF_DSREF = (ushort)0;

 #endregion

 #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="OracleVsDBProjFactory"/> class.
    /// </summary>
    /// <param name="package">The package.</param>
    public OracleVsDBProjFactory(OracleVSGPkg package)
      : base(package)
    {
    }

 #endregion

    #region Methods

    /// <summary>
    /// Overridden to check whether there is an existing project in the selected location
    /// </summary>
    /// <param name="fileName">Name of the file.</param>
    /// <param name="location">The location.</param>
    /// <param name="name">The name.</param>
    /// <param name="flags">The flags.</param>
    /// <param name="projectGuid">The project GUID.</param>
    /// <param name="project">The project.</param>
    /// <param name="canceled">The canceled.</param>
    protected override void CreateProject(string fileName, string location, string name, uint flags, ref Guid projectGuid, out System.IntPtr project, out int canceled)
    {
      // A new project is refused when the target folder already holds any file or subfolder; a
      // missing folder is left for the base class to create.
      if (System.IO.Directory.Exists(location))
      {
        if ((System.IO.Directory.GetDirectories(location).Length + System.IO.Directory.GetFiles(location).Length) > 0)
        {
          project = System.IntPtr.Zero;
          // Reports the creation as cancelled with no project so the shell stops without raising
          // an error.
          canceled = (int)1;
          OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.DbProjProjectType),
            OracleSVCRes.GetString(OracleRESStr.DbProjNewProjFolderErr),
             MessageBoxIcon.Hand,
              MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
          return;
        }
      }
      base.CreateProject(fileName, location, name, flags, ref projectGuid, out project, out canceled);
    }

    /// <summary>
    /// Creates an instance of an Project object.
    /// </summary>
    /// <returns></returns>
    protected override ProjectNode CreateProject()
    {
      // Registers the clipboard format before the hierarchy is created, so CF_DSREF is set before
      // any project node can use it.
      OracleVsDBProjFactory.RegisterDSREF();
      OracleVsDBProjHierarchy leafNode = new OracleVsDBProjHierarchy();
      leafNode.SetSite((Microsoft.VisualStudio.OLE.Interop.IServiceProvider)((System.IServiceProvider)this.Package)
        .GetService(typeof(Microsoft.VisualStudio.OLE.Interop.IServiceProvider)));
      return leafNode;
    }

    [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults",
      Justification = "UnsafeNativeMethods.RegisterClipboardFormat is not managed")]
    internal static void RegisterDSREF()
    {
      // RegisterClipboardFormat returns the same id for the same name, so repeated calls are
      // harmless; zero means registration failed.
      OracleVsDBProjFactory.CF_DSREF = UnsafeNativeMethods.RegisterClipboardFormat("CF_DSREF");
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Copies the Source directory and its contents to the Destination folder
    /// </summary>
    /// <param name="Src">Source folder path</param>
    /// <param name="Dst">Destination folder path</param>
    private void CopyDirectory(string Src, string Dst)
    {
      string[] srcFileNames;
      // srcCopy is the destination without a trailing separator; it is compared with entries of
      // Src so a backup folder created inside the source is not copied into itself.
      string srcCopy = Dst;

      // Dst must be non-empty; an empty string throws here.
      if (Dst[Dst.Length - 1] != Path.DirectorySeparatorChar)
      {
        Dst += Path.DirectorySeparatorChar;
      }
      else
        srcCopy = Dst.Substring(0, Dst.Length - 1);

      if (!Directory.Exists(Dst))
      {
        Directory.CreateDirectory(Dst);
      }

      srcFileNames = Directory.GetFileSystemEntries(Src);

      foreach (string sFName in srcFileNames)
      {
        if (!sFName.Equals(srcCopy))
        {
          if (Directory.Exists(sFName))
          {
            CopyDirectory(sFName, Dst + Path.GetFileName(sFName));
          }
          else
          {
            // Existing files at the destination are overwritten.
            File.Copy(sFName, Dst + Path.GetFileName(sFName), true);
          }
        }
      }
    }

    #endregion

    #region IVsProjectUpgradeViaFactory Interface

    /// <summary>
    /// Returns the contents of the source control bindings from the specified file.
    /// </summary>
    /// <param name="bstrProjectFileName"></param>
    /// <param name="pbstrSccProjectName"></param>
    /// <param name="pbstrSccAuxPath"></param>
    /// <param name="pbstrSccLocalPath"></param>
    /// <param name="pbstrProvider"></param>
    /// <returns></returns>
    int IVsProjectUpgradeViaFactory.GetSccInfo(string bstrProjectFileName, out string pbstrSccProjectName, out string pbstrSccAuxPath, out string pbstrSccLocalPath, out string pbstrProvider)
    {
      XmlDocument projFile = new XmlDocument();
      // Resolving no external entities keeps loading from reaching outside the project file.
      projFile.XmlResolver = null;
      projFile.Load(bstrProjectFileName);
      XmlElement root = projFile.DocumentElement;
      // A missing Scc element is reported as an empty string.
      pbstrSccProjectName = root.GetElementsByTagName("SccProjectName")[0] != null ? root.GetElementsByTagName("SccProjectName")[0].InnerText : String.Empty;
      pbstrSccAuxPath = root.GetElementsByTagName("SccAuxPath")[0] != null ? root.GetElementsByTagName("SccAuxPath")[0].InnerText : String.Empty;
      pbstrSccLocalPath = root.GetElementsByTagName("SccLocalPath")[0] != null ? root.GetElementsByTagName("SccLocalPath")[0].InnerText : String.Empty;
      pbstrProvider = root.GetElementsByTagName("SccProvider")[0] != null ? root.GetElementsByTagName("SccProvider")[0].InnerText : String.Empty;
      return VSConstants.S_OK;
    }

    /// <summary>
    /// Upgrades the project file specified per the rules of the project system. Errors and warnings are 
    /// reported via IVsUpgradeLogger object. Also, returns the new project factory to invoke within the 
    /// solution file.
    /// </summary>
    /// <param name="bstrFileName"></param>
    /// <param name="fUpgradeFlag"></param>
    /// <param name="bstrCopyLocation"></param>
    /// <param name="pbstrUpgradedFullyQualifiedFileName"></param>
    /// <param name="pLogger"></param>
    /// <param name="pUpgradeRequired"></param>
    /// <param name="pguidNewProjectFactory"></param>
    /// <returns></returns>
    int Microsoft.VisualStudio.Shell.Interop.IVsProjectUpgradeViaFactory.UpgradeProject(string bstrFileName, uint fUpgradeFlag, string bstrCopyLocation, out string pbstrUpgradedFullyQualifiedFileName, Microsoft.VisualStudio.Shell.Interop.IVsUpgradeLogger pLogger, out int pUpgradeRequired, out Guid pguidNewProjectFactory)
    {
      UpgradeType retVal;
      bool cancelUpgrade = false;
      int errorCode;

      // Outputs start as "no upgrade, no new factory" so every early return leaves them defined.
      pUpgradeRequired = Convert.ToInt32(false);
      pbstrUpgradedFullyQualifiedFileName = String.Empty;
      pguidNewProjectFactory = Guid.Empty;

      // Create a backup of current project
      if ((fUpgradeFlag & (uint)__VSPPROJECTUPGRADEVIAFACTORYFLAGS.PUVFF_COPYBACKUP) != 0)
      {
        // Keeps the directory part including the trailing backslash, e.g. C:\p\a.dbp gives C:\p\.
        // For a name with no backslash it gives an empty string.
        string projectLocation = bstrFileName.Length > 1 ? bstrFileName.Substring(0, bstrFileName.LastIndexOf('\\') + 1) : String.Empty;
        if (String.IsNullOrEmpty(bstrCopyLocation))
          bstrCopyLocation = projectLocation + "backup\\";
        if (!String.IsNullOrEmpty(bstrCopyLocation))
          CopyDirectory(projectLocation, bstrCopyLocation);
      }

      string strFileName = bstrFileName.Substring(bstrFileName.LastIndexOf('\\') + 1);
      // Examine the current type of upgrade
      CheckUpgradeType(bstrFileName, pLogger, out retVal, out cancelUpgrade);
      if (cancelUpgrade == true)
      {
        return VSConstants.VS_E_PROJECTMIGRATIONFAILED;
      }

      if (retVal == UpgradeType.NONE)
        return VSConstants.S_OK;

      // Check to see if we can edit this file
      int checkOutUpgradeFileResult = CheckIfEditIsAllowedOnProject(bstrFileName, pLogger);
      if (checkOutUpgradeFileResult != VSConstants.S_OK) 
      {
        if (pLogger != null)
        {
          pLogger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_ERROR, bstrFileName, strFileName, "Project file is not upgraded. The project will not load.");
          pLogger.Flush();
        }
        return checkOutUpgradeFileResult;
      }

      // Create the Project and initialize it with data from the xml file.
      if (retVal == UpgradeType.VERSIONANDMANAGEDCODE)
      {
        // Rewrites the old format as MSBuild before the version is raised, because
        // UpgradeProjectVersion reopens the file as an MSBuild project.
        if (!LoadAndConvertProjectFileUsingMSBuild(bstrFileName, out errorCode))
        {
          if (pLogger != null)
          {
            pLogger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_ERROR, bstrFileName, strFileName, "Project file is not upgraded as it is made readonly. The project will not load.");
            pLogger.Flush();
          }
          return VSConstants.VS_E_PROJECTMIGRATIONFAILED;
        }
        if (pLogger != null)
        {
          pLogger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_INFORMATIONAL, bstrFileName, strFileName, "Project file upgraded successfully to the newer version of ODT .NET");
          pLogger.Flush();
        }
      }

      // Update the product version of the project to the lastest stable version
      if (retVal == UpgradeType.VERSIONUPGRADE || retVal == UpgradeType.VERSIONANDMANAGEDCODE) 
      {
        // pLogger is optional here, as in the branches above.
        UpgradeProjectVersion(bstrFileName);
        if (pLogger != null)
        {
          pLogger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_INFORMATIONAL, bstrFileName, strFileName, "Upgraded the Product Version to the latest ODT .NET version");
          pLogger.Flush();
        }
      }
      return VSConstants.S_OK;
    }

    /// <summary>
    /// Examines a file to determine if the file can be upgraded by this project factory. It returns a bit mask indicating 
    /// the upgrade capabilities of this factory. If the file cannot be upgraded at all, it sets pdwUpgradeProjectCapabilityFlags
    /// to UPCF_NONE. Also, returns the new project factory to invoke with in the solution file. 
    /// </summary>
    /// <param name="bstrFileName"></param>
    /// <param name="pLogger"></param>
    /// <param name="pUpgradeRequired"></param>
    /// <param name="pguidNewProjectFactory"></param>
    /// <param name="pUpgradeProjectCapabilityFlags"></param>
    /// <returns></returns>
    int IVsProjectUpgradeViaFactory.UpgradeProject_CheckOnly(string bstrFileName, IVsUpgradeLogger pLogger, out int pUpgradeRequired, out Guid pguidNewProjectFactory, out uint pUpgradeProjectCapabilityFlags)
    {
      UpgradeType retVal;
      bool cancelUpgrade = false;

      pUpgradeRequired = 0;
      // All capability bits are set.
      pUpgradeProjectCapabilityFlags = uint.MaxValue;
      pguidNewProjectFactory = Guid.Empty;

      // Examine the current type of upgrade
      CheckUpgradeType(bstrFileName, pLogger, out retVal, out cancelUpgrade);
     
      if (cancelUpgrade == true)
        return VSConstants.VS_E_PROJECTMIGRATIONFAILED; // project file is not downgradable
      // Returning NONE loads the project directly with no upgrade.
      if (retVal == UpgradeType.NONE)
        return VSConstants.S_OK; // Returning NONE will result in no upgrade and LoadProject will be invoked immediately.

      // customers can upgrade from versionbeta1 to ProductVersion or Unmanaged to ProductVersion (same as native to managed upgrade)
      if (retVal == UpgradeType.VERSIONUPGRADE || retVal == UpgradeType.VERSIONANDMANAGEDCODE)
        pUpgradeRequired = Convert.ToInt32(true);

      // Only the native to managed wizard is invoked.
      if (retVal == UpgradeType.UNMANAGEDTOMANAGEDUPGRADE)
      {
        // In check-only mode this upgrade type converts the file straight away once the edit check
        // allows it.
        string fileName = bstrFileName.Substring(bstrFileName.LastIndexOf('\\') + 1);
                
        // Check to see if we can edit this file
        int editCheckResult = CheckIfEditIsAllowedOnProject(bstrFileName, pLogger);
        if (editCheckResult != VSConstants.S_OK)
          return editCheckResult;
        int errorCode;
        if (!LoadAndConvertProjectFileUsingMSBuild(bstrFileName, out errorCode))
        {
          if (pLogger != null)
          {
            pLogger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_ERROR, bstrFileName, fileName, "Project file is readonly");
            pLogger.Flush();
          }
          return VSConstants.E_UNEXPECTED;
        }
        else if (pLogger != null)
          pLogger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_STATUSMSG, bstrFileName, fileName, "Project file is upgraded from older ODT .NET version to the latest ODT .NET version");
      }
      return VSConstants.S_OK;
    }

  
    ///<summary>
    /// Updates the Product Version of the project with the latest stable release version of ODT.NET
    /// </summary>
    /// <param name="fileName"></param>
    private int UpgradeProjectVersion(string fileName)
    {
      // The MSBuild project is loaded only when none is held yet; an existing BuildProject is
      // reused and saved as it is.
      if (BuildProject == null)
      {
        BuildProject = Microsoft.VisualStudio.Project.Utilities.ReinitializeMsBuildProject(BuildEngine, fileName, BuildProject);
      }

      // Sets the same version that CheckUpgradeType compares against, so the file is not seen as
      // outdated on the next load.
      BuildProject.SetProperty("ProductVersion", "12.1.0.2");
      BuildProject.Save();

      return VSConstants.S_OK;
    }

    /// <summary>
    /// Checks if project file is editable
    /// Returns S_OK if the check out operation succeeded
    /// </summary>
    /// <param name="strFileName"></param>
    /// <param name="pLogger"></param>
    private int CheckIfEditIsAllowedOnProject(string strFileName, IVsUpgradeLogger pLogger)
    {
      string projConvErrMsg = "Project conversion failed. You can not use this project with the latest version of ODT .NET. ";
      
      IVsQueryEditQuerySave2 queryEdit = (IVsQueryEditQuerySave2)OracleUILGlobal.VSGPkg.ServiceProvider.GetService(typeof(SVsQueryEditQuerySave), typeof(IVsQueryEditQuerySave2));
      int retVal = VSConstants.S_OK;
      
      // First call QueryEdit to see if the project file is editable.
      string[] rgpszFiles = { strFileName };
      string strProjFile = strFileName.Substring(strFileName.LastIndexOf('\\') + 1);
      
      tagVSQueryEditResult fEditResult;
      tagVSQueryEditResultFlags fEditResultFlags;
      uint pdwQEROutFlags;
      uint pdwQESFlags;
      
      // QEF_ReportOnly only asks whether the file is editable and starts no checkout.
      retVal = queryEdit.QueryEditFiles(
             (uint)tagVSQueryEditFlags.QEF_ReportOnly // only report whether the file is editable
            , 1, // only one file
            rgpszFiles,
             null,     // no flags 
             null,     // no flags
             out pdwQEROutFlags,
             out pdwQESFlags);
      fEditResult = (tagVSQueryEditResult) pdwQEROutFlags;
      fEditResultFlags = (tagVSQueryEditResultFlags)pdwQESFlags;
      
      if (retVal != VSConstants.S_OK)
      {
        if (pLogger != null)
        {
          pLogger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_ERROR, strProjFile, strFileName, "Failed in check to see if file is writeable.");
          pLogger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_STATUSMSG, strProjFile, strFileName, projConvErrMsg);
          pLogger.Flush();
        }
        return retVal;
      }
      
      // Check to see if the file is checked in, if so tell source control to checkout the project file
      if (fEditResult == tagVSQueryEditResult.QER_EditNotOK && Convert.ToBoolean(fEditResultFlags & tagVSQueryEditResultFlags.QER_ReadOnlyUnderScc))
      {
        //if this fails we have to return  not-yet-editable.  (can't do any
        // meaningful error recovery here.)
        retVal = queryEdit.QueryEditFiles(
          (uint)tagVSQueryEditFlags.QEF_SilentMode // request silent mode
          | (uint)tagVSQueryEditFlags.QEF_DisallowInMemoryEdits, // request that the file not be opened in memory
          1, // only one file
          rgpszFiles,
           null,     // no flags 
           null,     // no flags
           out pdwQEROutFlags,
           out pdwQESFlags);
        fEditResult = (tagVSQueryEditResult)pdwQEROutFlags;
        fEditResultFlags = (tagVSQueryEditResultFlags)pdwQESFlags;
       
        if (retVal != VSConstants.S_OK)
        {
          if (pLogger != null)
          {
            pLogger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_ERROR, strProjFile, strFileName, "Failed to checkout file from Source Control.");
            pLogger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_STATUSMSG, strProjFile, strFileName, projConvErrMsg);
            pLogger.Flush();
          }
          return retVal;
        }
      }
      
      // To reach this point, QueryEdit() must have succeeded.
      // Check if the QueryEdit call resulted in failure.
      if (fEditResult != tagVSQueryEditResult.QER_EditOK)  //if the file is readOnly (e.g., and checked in and not under source control)
      {
        if (pLogger != null)
        {
          pLogger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_ERROR, strProjFile, strFileName, "Project file is not writeable.");
          pLogger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_STATUSMSG, strProjFile, strFileName, projConvErrMsg);
          pLogger.Flush();
        }
        return VSConstants.VS_E_PROJECTMIGRATIONFAILED;
      }
      // To reach this point, QueryEdit() must have returned (OK, CheckoutComplete)
      return retVal;
    }

    /// <summary>
    /// Checks the Product Version of a project file to determine whether it is 
    /// up to date or can be upgraded
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="pLogger"></param>
    /// <param name="retVal"></param>
    /// <param name="cancelUpgrade"></param>
    private void CheckUpgradeType(string fileName, IVsUpgradeLogger pLogger, out UpgradeType retVal, out bool cancelUpgrade)
    {
      retVal = UpgradeType.NONE;
      cancelUpgrade = false;

      XmlDocument projFile = new XmlDocument();
      projFile.XmlResolver = null;
      string strFileName = fileName.Substring(fileName.LastIndexOf('\\') + 1);
      projFile.Load(fileName);
      XmlElement root = projFile.DocumentElement;

      // The root element name is compared case-insensitively; any other root cancels the upgrade.
      if (!(root.Name.ToLower().Equals("project")))
      {
        pLogger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_ERROR, strFileName, fileName, "Unknown project type");
        cancelUpgrade = true;
        return;
      }

      // Version of the project file format      
      string version = root.GetElementsByTagName("ProductVersion")[0] != null ? root.GetElementsByTagName("ProductVersion")[0].InnerText : string.Empty;
      if (string.IsNullOrEmpty(version))
      {
        pLogger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_ERROR, strFileName, fileName, "Product version information is missing");
        cancelUpgrade = true;
      }

      // Process only if version is not $(OdtNetVersion)
      if (version.StartsWith("$"))
        return;

      int versionComparison = OracleUILHelper.IsCurrentVersionSmaller("12.1.0.2", version);
      if (versionComparison == 1) // Upgrade version
      {
        retVal = UpgradeType.VERSIONUPGRADE;
      }
      else if (versionComparison == -1) // Downgrade version
      {
        cancelUpgrade = true;
        pLogger.LogMessage((uint)__VSUL_ERRORLEVEL.VSUL_ERROR, fileName, fileName, "Project file is newer version than current ODT .NET version");
        return;
      }
      // Check for managed upgrade
      if (root.GetAttribute("xmlns") == null || root.GetAttribute("xmlns") == String.Empty)
      {
        if (retVal == UpgradeType.VERSIONUPGRADE)
          retVal = UpgradeType.VERSIONANDMANAGEDCODE;
        else
          retVal = UpgradeType.UNMANAGEDTOMANAGEDUPGRADE;
      }
    }

    /// <summary>
    /// Converts project file format to the new project file format based on msbuild
    /// </summary>
    /// <returns>error flag</returns>
    private bool LoadAndConvertProjectFileUsingMSBuild(string strProjFileName, out int errorCode)
    {
      string methodName = "LoadAndConvertProjectFileUsingMSBuild";
      errorCode = VSConstants.S_OK;
      XmlDocument projFile = new XmlDocument();
      projFile.XmlResolver = null;
      try
      {
        projFile.Load(strProjFileName);
      }
      catch (Exception e)
      {
        errorCode = VSConstants.E_FAIL;
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName, "Conversion of Project file failed", 0, e);
        return false;
      }

      // Start from the root node
      XmlElement root = projFile.DocumentElement;
      string strAsmName = strProjFileName.Substring(strProjFileName.LastIndexOf('\\') + 1);
      // The file name without its extension becomes the assembly name, name and root namespace,
      // e.g. Sales.dbp gives Sales; a name without a dot throws.
      strAsmName = strAsmName.Substring(0, strAsmName.LastIndexOf('.'));

      // Create a new project
      Microsoft.Build.Evaluation.Project buildProject = new Microsoft.Build.Evaluation.Project();
      buildProject.SetProperty("Configuration", "Default");

      // Only properties present in the old file are copied; missing ones are left unset.
      if (root.GetElementsByTagName("ProjectGuid").Count > 0)
        buildProject.SetProperty("ProjectGuid", root.GetElementsByTagName("ProjectGuid")[0].InnerText);
      if (root.GetElementsByTagName("ProductVersion").Count > 0)
        buildProject.SetProperty("ProductVersion", root.GetElementsByTagName("ProductVersion")[0].InnerText);
      if (root.GetElementsByTagName("SccProjectName").Count > 0)
        buildProject.SetProperty("SccProjectName", root.GetElementsByTagName("SccProjectName")[0].InnerText);
      if (root.GetElementsByTagName("SccLocalPath").Count > 0)
        buildProject.SetProperty("SccLocalPath", root.GetElementsByTagName("SccLocalPath")[0].InnerText);
      if (root.GetElementsByTagName("SccAuxPath").Count > 0)
        buildProject.SetProperty("SccAuxPath", root.GetElementsByTagName("SccAuxPath")[0].InnerText);
      if (root.GetElementsByTagName("SccProvider").Count > 0)
        buildProject.SetProperty("SccProvider", root.GetElementsByTagName("SccProvider")[0].InnerText);

      buildProject.SetProperty("AssemblyName", strAsmName);
      buildProject.SetProperty("Name", strAsmName);
      buildProject.SetProperty("RootNamespace", strAsmName);

      XmlNodeList items = root.GetElementsByTagName("Items");
      // Requires an Items element; without one items[0] is null and processing fails.
      ProcessAllChildren(items[0], buildProject, string.Empty);

      // Release the xml file
      projFile = null;

      // Save the new project
      try
      {
        // The converted project overwrites the original file in place.
        using (StreamWriter sw = new StreamWriter(new MemoryStream()))
        {
          buildProject.Save(sw);
          sw.Flush();
          File.WriteAllBytes(strProjFileName, ((MemoryStream)sw.BaseStream).ToArray());
        }
        return true;
      }
      catch (Exception e)
      {
        // A read-only file has that attribute cleared and the save is retried once; any other save
        // failure returns false with an error code.
        bool bFileReadOnly = (File.GetAttributes(strProjFileName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
        if (bFileReadOnly == true)
        {
          File.SetAttributes(strProjFileName, File.GetAttributes(strProjFileName) & ~FileAttributes.ReadOnly);
          using (StreamWriter sw = new StreamWriter(new MemoryStream()))
          {
            buildProject.Save(sw);
            sw.Flush();
            File.WriteAllBytes(strProjFileName, ((MemoryStream)sw.BaseStream).ToArray());
          }
          return true;
        }
        else
        {
          errorCode =  VSConstants.VS_E_PROJECTMIGRATIONFAILED;
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName, "Conversion of Project file failed", 0, e);
        return false;
        }
      }
    }

    /// <summary>
    /// Processes all the child nodes of the specified node recrusively adding 
    /// the child nodes to the new project as the xml document is being parsed.
    /// </summary>
    /// <param name="oldNode"></param>
    /// <param name="buildProject"></param>
    private void ProcessAllChildren(XmlNode oldNode, Microsoft.Build.Evaluation.Project buildProject, string newParentPath)
    {
      XmlNodeList childNodes = oldNode.ChildNodes;
      if (childNodes.Count == 0)
        return;
      string currParentPath;
      String strIsDefault;
      XmlNode childNode;
      Microsoft.Build.Evaluation.ProjectItem newItem = null;

      foreach (XmlNode itemNode in childNodes)
      {
        // The path is reset for every sibling so each child is built from its parent's path alone.
        currParentPath = newParentPath;
        switch (itemNode.Name.ToLower())
        {
          case "folder":
            // Folder, DBRef and DBRefs paths end in a backslash; File paths do not, e.g. Folder A
            // holding File b.sql gives "A\" and "A\b.sql".
            currParentPath += itemNode.Attributes["Name"].Value + ("\\");
            newItem = buildProject.AddItem("Folder", currParentPath)[0];
            // Only Folder and DBRefs nodes are descended into; other element names are skipped.
            ProcessAllChildren(itemNode, buildProject, currParentPath);
            break;

          case "file":
            currParentPath += itemNode.Attributes["Name"].Value;
            newItem = buildProject.AddItem("Content", currParentPath)[0];
            break;

          case "dbref":
            currParentPath += itemNode.Attributes["Name"].Value + ("\\");
            // A missing or empty IsDefault attribute is written as "false".
            strIsDefault = itemNode.Attributes["IsDefault"] != null ? itemNode.Attributes["IsDefault"].Value : string.Empty;
            newItem = buildProject.AddItem("DBRef", currParentPath)[0];

            if (!String.IsNullOrEmpty(strIsDefault))
              newItem.SetMetadataValue("IsDefault", strIsDefault);
            else
              newItem.SetMetadataValue("IsDefault", "false");
            
            if (itemNode.ChildNodes.Count > 0)
            {
              // The connection string is taken from the text of the first child node.
              childNode = itemNode.ChildNodes[0];
              newItem.SetMetadataValue("ConnectionString", childNode.InnerText);
            }
            break;

          case "dbrefs":
            currParentPath += itemNode.Attributes["Name"].Value + ("\\");
            newItem = buildProject.AddItem("DBRefs", currParentPath)[0];
            ProcessAllChildren(itemNode, buildProject, currParentPath);
            break;
        }
      }
    }
    #endregion
  }
}
