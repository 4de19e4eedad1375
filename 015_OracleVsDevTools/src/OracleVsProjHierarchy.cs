/*
 * Wraps an inner C# or Visual Basic project inside Visual Studio as a flavored project and adds
 * its own behaviour on top. SetInnerProject captures the inner object's project, hierarchy,
 * configuration-provider and upgrade interfaces, and InitializeForOuter then reads the project
 * kind into m_projType and picks the root node icon. Most IVsProject calls are forwarded to the
 * inner project. Cloning a template into the project root is handled here: template tokens are
 * replaced first, then the generated file is added. GetMethods walks the EnvDTE code model and
 * gathers the public shared methods of public classes into a list sorted by display name.
 */
using System;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Resources;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell.Flavor;

namespace Oracle.VsDevTools
{
  internal class OracleVsProjHierarchy :
    FlavoredProjectBase,
    Microsoft.VisualStudio.Shell.Interop.IVsFilterAddProjectItemDlg,
    Microsoft.VisualStudio.Shell.Interop.IVsProject,
    Microsoft.VisualStudio.Shell.Interop.IVsProjectFlavorCfgProvider,
    Microsoft.VisualStudio.Shell.Interop.IVsProjectUpgrade
  {
    /// <summary>
    /// Owning package, also used as the service provider in SetInnerProject when none has been set
    /// yet.
    /// </summary>
    OracleVSGPkg m_package;

    /// <summary>
    /// Stays UNKNOWNPROJECT until InitializeForOuter runs; it then drives the source-file filter,
    /// the imports text, the icon choice, the template-directory filter and how parameters are
    /// typed.
    /// </summary>
    OracleVsProjType m_projType;

    /// <summary>
    /// Inner-project interfaces assigned in SetInnerProject; each stays null if the inner object
    /// does not implement it, so every user checks for null first.
    /// </summary>
    Microsoft.VisualStudio.Shell.Interop.IVsProject m_projectAgg;
    protected Microsoft.VisualStudio.Shell.Interop.IVsProjectFlavorCfgProvider m_innerVsProjectFlavorCfgProvider;
    Microsoft.VisualStudio.Shell.Interop.IVsHierarchy m_pHierAgg;
    Microsoft.VisualStudio.Shell.Interop.IVsProjectUpgrade m_pUpgradeAgg;

    /// <summary>
    /// Stays null for an unknown project type, in which case GetProperty falls back to the base
    /// icon.
    /// </summary>
    private Icon m_projNodeIcon;

    public OracleVsProjHierarchy(OracleVSGPkg package)
    {
      m_package = package;
      m_pHierAgg= null;
      m_innerVsProjectFlavorCfgProvider= null;
      m_projectAgg = null;
      m_projType = OracleVsProjType.UNKNOWNPROJECT;
    }

    /// <summary>
    /// Builds the text substituted for the %AddReference% template token, in C# using or VB Imports
    /// syntax to match the project language; an unknown project type gets an empty string.
    /// </summary>
    private string GetAddRefNamespaceValue()
    {
      string res = string.Empty;
      switch (m_projType)
      {
        case OracleVsProjType.CSPROJECT:
          res = "using Oracle.DataAccess.Client;\r\nusing Oracle.DataAccess.Types;\r\n";
          break;
        case OracleVsProjType.VBPROJECT:
          res = "Imports Oracle.DataAccess.Client\r\nImports Oracle.DataAccess.Types\r\n\r\n";
          break;
      }
      return res;
    }

    /// <summary>
    /// Recursive walk over a ProjectItems collection that adds each qualifying public shared method
    /// to pMethodArray. EnvDTE collections are one-based, so every loop runs from 1 to Count
    /// inclusive.
    /// </summary>
    private void GetMethodsFromProjectItems(
      EnvDTE.ProjectItems pProjectItems,
      string rootnameSpace,
      List<OracleUILCLRMethod> pMethodArray)
    {
      int cChildren = pProjectItems.Count;

      int hr = 0;
      string bstrNamespace = string.Empty;
      EnvDTE.CodeElement pCodeElement = null;

      for (int i = 1; i <= cChildren; i++)
      {
        EnvDTE.ProjectItem pChildProject = pProjectItems.Item(i);
        EnvDTE.ProjectItems pProjectItemsTmp = pChildProject.ProjectItems;
        int cProjectItemsTmp = pProjectItemsTmp.Count;
        // An item that has children (a folder, or a file with dependent items) is only recursed
        // into; its own code model is never read.
        if (cProjectItemsTmp > 0)
        {
          // now recurse, passing the child object
          GetMethodsFromProjectItems(pProjectItemsTmp, rootnameSpace, pMethodArray);
        }
        else
        {
          string bstrProjItemName = pChildProject.Name;
          // For a C# or VB project, only files with the matching extension are scanned; with an
          // unknown project type, no extension check applies.
          if (OracleVsProjType.CSPROJECT == m_projType    &&     !bstrProjItemName.EndsWith(".cs"))
            continue;
          if (OracleVsProjType.VBPROJECT == m_projType    &&     !bstrProjItemName.EndsWith(".vb"))
            continue;

          // we have an individual file
          EnvDTE.FileCodeModel pCodeModel = pChildProject.FileCodeModel;

          // Items without a code model, such as non-code files, are skipped.
          if (null == pCodeModel)
            continue;

          EnvDTE.CodeElements pCodeElements = pCodeModel.CodeElements;
          int cCodeElements = pCodeElements.Count;

          for (int j=1; j<=cCodeElements; j++)
          {
            // pCodeElement is declared outside both loops, so this releases the element left over
            // from the previous iteration, even one from an earlier file, before the next element
            // is fetched.
            if (null != pCodeElement)
            {
              IntPtr iptr = Marshal.GetIUnknownForObject(pCodeElement);
              Marshal.Release(iptr);
            }
            pCodeElement = pCodeElements.Item(j);

            // A class declared outside any namespace is passed an empty namespace; the root
            // namespace parameter is not used for it.
            if (EnvDTE.vsCMElement.vsCMElementClass == pCodeElement.Kind)
            {
              // if this is the element we are looking for, we first get the
              // interface pointer for the top-level, then QI it to the desired
              // interface type
              Guid codeClassGuid = typeof(EnvDTE.CodeClass).GUID;
              IntPtr ptrCodeElement = IntPtr.Zero;
              IntPtr pCodeClassIUnknown = Marshal.GetIUnknownForObject(pCodeElement);
              Marshal.QueryInterface(pCodeClassIUnknown, ref codeClassGuid, out ptrCodeElement);
              EnvDTE.CodeClass pClass = Marshal.GetObjectForIUnknown(pCodeClassIUnknown) as EnvDTE.CodeClass;

              // use this function to iterate through the variables in a class
              bstrNamespace = string.Empty;
              GetMethodsFromClass(pClass, bstrNamespace, pMethodArray);
              bstrNamespace = string.Empty;
            }
            else if (EnvDTE.vsCMElement.vsCMElementNamespace == pCodeElement.Kind)
            {
              IntPtr ptrCodeElement = IntPtr.Zero;
              Guid codeNamespaceGuid = typeof(EnvDTE.CodeNamespace).GUID;
              IntPtr pCodeNamespaceIUnknown = Marshal.GetIUnknownForObject(pCodeElement);
              Marshal.QueryInterface(pCodeNamespaceIUnknown, ref codeNamespaceGuid, out ptrCodeElement);
              EnvDTE.CodeNamespace pNamespace = Marshal.GetObjectForIUnknown(ptrCodeElement) as EnvDTE.CodeNamespace;

              // Only direct class members of the namespace are examined; nested namespaces and
              // other members are skipped.
              EnvDTE.CodeElements pNamespaceMembers = pNamespace.Members;
              int cNamespaceMembers = pNamespaceMembers.Count;
              for (int l=1; l<=cNamespaceMembers; l++)
              {
                // Releases the previously fetched element, reusing the namespace pointer variable
                // to hold it.
                if (null != pCodeElement)
                {
                  pCodeNamespaceIUnknown = Marshal.GetIUnknownForObject(pCodeElement);
                  Marshal.Release(pCodeNamespaceIUnknown);
                }

                pCodeElement = pNamespaceMembers.Item(l);
                if ((null == pCodeElement) || (EnvDTE.vsCMElement.vsCMElementClass != pCodeElement.Kind))
                  continue;

                IntPtr classIptr = Marshal.GetIUnknownForObject(pCodeElement);
                Guid codeClassGuid = typeof(EnvDTE.CodeClass).GUID;

                hr = Marshal.QueryInterface(classIptr, ref codeClassGuid, out classIptr);

                // A failed QueryInterface ends this call, so the rest of this ProjectItems
                // collection is skipped; a calling recursion level continues with its own next
                // item.
                if (hr != 0)
                {
                  // check for invalid output values
                  return;
                }

                EnvDTE.CodeClass pClass = Marshal.GetObjectForIUnknown(classIptr) as EnvDTE.CodeClass;
                // use this function to iterate through the variables in a class
                bstrNamespace = pNamespace.Name;
                // The class is labelled with its enclosing namespace name, for example "A.B" for a
                // class inside namespace A.B. Because this overwrites the parameter, later
                // recursive calls from this level receive the last namespace seen rather than the
                // project root namespace.
                rootnameSpace = bstrNamespace;
                bstrNamespace = string.Empty;
                GetMethodsFromClass(pClass, rootnameSpace, pMethodArray);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Turns each public shared function of a public class into an OracleUILCLRMethod, made of the
    /// class, the method name, a return-value entry and one entry per parameter, and inserts it in
    /// sorted order.
    /// </summary>
    private void GetMethodsFromClass(EnvDTE.CodeClass pClass,
                               string bstrNamespace,
                               List<OracleUILCLRMethod> pMethodArray)
    {
      int hr = 0;
      Guid iid = Guid.Empty;
      string bstrValue = string.Empty;

      IntPtr ptrCodeElement = IntPtr.Zero;
      IntPtr iptr = IntPtr.Zero;

      if (null != pClass)
      {
        EnvDTE.CodeElement pCodeElement=null;
        if (EnvDTE.vsCMAccess.vsCMAccessPublic != pClass.Access)
          return;

        EnvDTE.CodeElements pElements = pClass.Members;
        if (null == pElements)
          return;

        int cElements = pElements.Count;
        for (int i=1; i<=cElements; i++)
        {
          // Releases the element fetched on the previous pass, which may be the last parameter
          // from the previous method's parameter loop.
          if (null != pCodeElement)
          {
            iptr = Marshal.GetIUnknownForObject(pCodeElement);
            hr = Marshal.Release(iptr);
            if (Microsoft.VisualStudio.ErrorHandler.Failed(hr))
              return;
          }

          pCodeElement = pElements.Item(i);

          if (null == pCodeElement)
            continue;

          if (EnvDTE.vsCMElement.vsCMElementFunction != pCodeElement.Kind)
            continue;

          iid = typeof(EnvDTE.CodeFunction).GUID;
          iptr = Marshal.GetIUnknownForObject(pCodeElement);
          hr = Marshal.QueryInterface(iptr, ref iid, out ptrCodeElement);
          if (Microsoft.VisualStudio.ErrorHandler.Failed(hr))
            return;

          EnvDTE.CodeFunction pCodeFunc = Marshal.GetObjectForIUnknown(ptrCodeElement) as EnvDTE.CodeFunction;

          // Only functions that are both public and shared (static in C#) are kept.
          if ((null == pCodeFunc) ||
              (EnvDTE.vsCMAccess.vsCMAccessPublic != pCodeFunc.Access) ||  // We only look for public functions
              (!pCodeFunc.IsShared))                                       // We only look for shared functions
            continue;
          OracleUILCLRMethod pCLRMethod = new OracleUILCLRMethod();
          if (null == pCLRMethod)
            return;

          pCLRMethod.DotnetNamespaceName = bstrNamespace;

          // Store the class name
          bstrValue = pClass.Name;
          pCLRMethod.DotnetClassName = bstrValue;
          bstrValue = pCodeFunc.Name;
          pCLRMethod.DotnetMethodName = bstrValue;

          string strSchema = string.Empty;
          string strShortName = string.Empty;
          strSchema = bstrValue;
          try
          {
            // The Oracle-side name is taken from the .NET method name; if parsing throws, the
            // failure is logged and only this method is skipped.
            OracleUIVHelper.ParseIdentifier(strSchema, out strShortName, true);
          }
          catch (Exception ex)
          {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                 "OracleVsProjHierarchy.getMethodsFromClass",
                                                 string.Format("Exception when parsing Schema {0}", strSchema),
                                                 0,
                                                 ex);
            continue;
          }

          pCLRMethod.OracleMethodName = strShortName;

          EnvDTE.CodeTypeRef pRetType = pCodeFunc.Type;
          if (null == pRetType)
            continue;

          bstrValue = pRetType.AsFullName;
          // An empty full type name is recorded as "System.Void".
          if (bstrValue.Length == 0)
            bstrValue = "System.Void";

          // The return value is always added first, before any parameter, with the ReturnValue
          // direction.
          pCLRMethod.AddParam(m_projType, "Return Value", bstrValue, ParameterDirection.ReturnValue);

          bstrValue = string.Empty;

          EnvDTE.CodeElements pParamsElements = pCodeFunc.Parameters;
          // A null Parameters collection skips both the parameter loop and the insertion below.
          if (null != pParamsElements)    // Parameters can be zero
          {
            int cParamsElements = pParamsElements.Count;
            // Loop through parameters and add them to structure
            for (int j=1; j<=cParamsElements; j++)
            {
              // Parameters share pCodeElement with the member loop, so the same release step
              // applies here.
              if (null != pCodeElement)
              {
                iptr = Marshal.GetIUnknownForObject(pCodeElement);
                hr = Marshal.Release(iptr);
                if (Microsoft.VisualStudio.ErrorHandler.Failed(hr))
                  break;
              }

              pCodeElement = pParamsElements.Item(j);

              // Non-parameter elements are skipped without affecting hr.
              if ((null == pCodeElement) || (EnvDTE.vsCMElement.vsCMElementParameter != pCodeElement.Kind))
                continue;

              iptr = Marshal.GetIUnknownForObject(pCodeElement);
              iid = typeof(EnvDTE.CodeParameter).GUID;
              hr = Marshal.QueryInterface(iptr, ref iid, out ptrCodeElement);
              if (Microsoft.VisualStudio.ErrorHandler.Failed(hr))
                break;

              EnvDTE.CodeParameter pCodeParam = Marshal.GetObjectForIUnknown(ptrCodeElement) as EnvDTE.CodeParameter;

              if (null == pCodeParam)
              {
                hr = VSConstants.E_FAIL;
                break;
              }

              // almost there, now we get the name of the param and the type
              string strArgName = string.Empty;
              string strArgType = string.Empty;

              strArgName = pCodeParam.Name;
              EnvDTE.CodeTypeRef pParamType = pCodeParam.Type;

              if (null == pParamType)
              {
                hr = VSConstants.E_FAIL;
                break;
              }

              strArgType = pParamType.AsFullName;
              // The trimmed full type name is handed to AddParam; a false result marks the whole
              // method as failed so it is not inserted.
              strArgType = strArgType.Trim();
              // To be type agnostic, we let the client handle types
              if (!pCLRMethod.AddParam(m_projType, strArgName, strArgType, ParameterDirection.Input))
              {
                hr = VSConstants.E_FAIL;
                break;
              }
            }

            // hr still holds the successful QueryInterface result when a method has no parameters,
            // so a parameterless method is inserted. Any break in the loop leaves a failure code,
            // and that method is dropped.
            if (Microsoft.VisualStudio.ErrorHandler.Succeeded(hr))
            {
              InsertMethod(pMethodArray, pCLRMethod);
            }
          }
        }
      }
    }

    /// <summary>
    /// Appends to the caller's list without clearing it. It reads the DTE Project through the
    /// root's ExtObject property, finds RootNamespace by a linear, case-sensitive name scan, and
    /// leaves the namespace empty if no such property exists.
    /// </summary>
    public void GetMethods(ref List<OracleUILCLRMethod> pMethodArray)
    {
      object pvar = null;

      if (null != m_pHierAgg)
      {
        m_pHierAgg.GetProperty((uint)VSConstants.VSITEMID.Root, (int)__VSHPROPID.VSHPROPID_ExtObject, out pvar);

        if (pvar != null)
        {
          EnvDTE.Project pProj = pvar as EnvDTE.Project;
          string bstrRootNameSpace = string.Empty;

          EnvDTE.Properties pProperties = pProj.Properties;
          if (null != pProperties)
          {
            int cProperties = pProperties.Count;
            for( int i = 1; i <= cProperties; i++ )
            {
              EnvDTE.Property pProp = pProperties.Item(i);
              if (string.Equals(pProp.Name, "RootNamespace"))
              {
                bstrRootNameSpace = pProp.Value as string;
                break;
              }
            }

            GetMethodsFromProjectItems(pProj.ProjectItems, bstrRootNameSpace, pMethodArray);
          }
        }
      }
    }

    // Insert the code in the method array in sorted order by display name (case sensitive)
    private void InsertMethod(List<OracleUILCLRMethod> pMethodArray,
                              OracleUILCLRMethod pMethodNew)
    {
      string bstrNewDisplayName = string.Empty;
      string bstrDisplayName = string.Empty;
      string bstrValue = string.Empty;

        bstrNewDisplayName = pMethodNew.GetDisplayName();

      for (int i = 0; i < pMethodArray.Count; i++)
      {
        OracleUILCLRMethod pMethod = pMethodArray[i];
        bstrValue = pMethod.GetDisplayName();
        bstrDisplayName = bstrValue;
        bstrValue = string.Empty;

        // Do a case sensitive comparison
        if (bstrNewDisplayName.CompareTo(bstrDisplayName) < 0)
        {
          pMethodArray.Insert(i, pMethodNew);
          return;
        }
      }

      // Reached when the list is empty or every existing name sorts before the new one.
      pMethodArray.Add(pMethodNew);
    }

    /// <summary>
    /// Sets m_projType as a side effect and also returns it; the result is UNKNOWNPROJECT unless
    /// the DTE project's Kind string contains one of the two identifiers checked below.
    /// </summary>
    private OracleVsProjType GetProjectType()
    {
      object pvar = null;

      m_projType = OracleVsProjType.UNKNOWNPROJECT;
      if (null != m_pHierAgg)
      {
        m_pHierAgg.GetProperty((uint)VSConstants.VSITEMID.Root, (int)__VSHPROPID.VSHPROPID_ExtObject, out pvar);

        EnvDTE.Project pProj = pvar as EnvDTE.Project;

        if (null != pProj)
        {
          string bstrValue = pProj.Kind;

          if (bstrValue != null && bstrValue.Length > 0)
          {
            // The code maps a Kind containing this identifier to CSPROJECT.
            if (bstrValue.Contains("FAE04EC0-301F-11D3-BF4B-00C04F79EFBC"))
            {
              m_projType = OracleVsProjType.CSPROJECT;
            }
            else if (bstrValue.Contains("F184B08F-C81C-45F6-A57F-5ABD9991F28F"))
            {
              m_projType = OracleVsProjType.VBPROJECT;
            }
            else
            {
              m_projType = OracleVsProjType.UNKNOWNPROJECT;
            }
          }
        }
      }
      return m_projType;
    }

    /// <summary>
    /// Depends on m_projType, so it must run after GetProjectType.
    /// </summary>
    private void InitIcons()
    {
      switch ( m_projType )
      {
          case OracleVsProjType.CSPROJECT:
              m_projNodeIcon = OracleSVCRes.GetProjIcon(OracleRESBmp.CSProjIcon);
              break;
          case OracleVsProjType.VBPROJECT:
              m_projNodeIcon = OracleSVCRes.GetProjIcon(OracleRESBmp.VBProjIcon);
              break;
          default: // this should never be allowed
              m_projNodeIcon = null;
              break;
      }
    }

    /// <summary>
    /// Returns the DTE project's OutputFileName property, or an empty string when the inner
    /// hierarchy is not set or returns no ExtObject.
    /// </summary>
    public string GetAssemblyName()
    {
      string res = string.Empty;
      object var = null;

      if ( m_pHierAgg != null )
      {
        m_pHierAgg.GetProperty((uint)Microsoft.VisualStudio.VSConstants.VSITEMID.Root,
          (int)__VSHPROPID.VSHPROPID_ExtObject, out var );

        if ( var != null )
        {
          EnvDTE.Project pProj = var as EnvDTE.Project;
          EnvDTE.Property pProp = pProj.Properties.Item("OutputFileName");

          if (null != pProp)
          {
            res = pProp.Value as string;
          }
        }
      }
      return res;
    }

    /// <summary>
    /// Builds an uppercase library name from the output file name with dots turned into
    /// underscores; for example, "My.Lib.dll" becomes "MY_LIB_DLL". If that is empty, it falls back
    /// to the project name plus "_DLL", so "Demo" gives "DEMO_DLL", and finally to "ASSEMBLY_DLL".
    /// </summary>
    public string GetDefaultLibraryName()
    {
      string res = string.Empty;
      string pPath = string.Empty;

      pPath = GetAssemblyName();
      int nLast = pPath.LastIndexOfAny(new char[1] {'\\'});
      if (-1 != nLast)
      {
        // Counts the characters after the last backslash; for "bin\\a.dll" (length 9, last
        // backslash at 3) this gives 5, and the substring is "a.dll". A name without a backslash
        // is kept whole.
        int nRemaining = pPath.Length - nLast - 1;
        pPath = pPath.Substring(pPath.Length - nRemaining);
      }

      pPath = pPath.ToUpper();
      res = pPath.Replace(".", "_");

      if (res.Length == 0)
      {
        if (null != m_pHierAgg)
        {
          object pvar;
          int hr = m_pHierAgg.GetProperty((uint)VSConstants.VSITEMID.Root,
              (int)__VSHPROPID.VSHPROPID_Name, out pvar );
          if (Microsoft.VisualStudio.ErrorHandler.Succeeded(hr) &&
              null != pvar)
          {
            res = (pvar as string).ToUpper() + "_" + "dll".ToUpper();
          }
        }

        if (res.Length == 0)
        {
          res = "ASSEMBLY_DLL";
        }
      }
      return res;
    }

    #region implementation of abstact methods
    /// <summary>
    /// Assigns the inner project to the project
    /// </summary>
    /// <param name="innerIUnknown"></param>
    protected override void SetInnerProject(IntPtr innerIUnknown)
    {
      // The service provider is set before the base call so that the base class has one while it
      // attaches the inner project.
      if (null == serviceProvider)
        serviceProvider = m_package;

      base.SetInnerProject(innerIUnknown);

      object project=null;

      project = Marshal.GetObjectForIUnknown(innerIUnknown);

      //set all the inner interfaces that we care about
      m_projectAgg = project as Microsoft.VisualStudio.Shell.Interop.IVsProject;
      // Each cast leaves its field null when the inner object lacks that interface.
      m_innerVsProjectFlavorCfgProvider = project as Microsoft.VisualStudio.Shell.Interop.IVsProjectFlavorCfgProvider;
      m_pHierAgg = project as Microsoft.VisualStudio.Shell.Interop.IVsHierarchy;
      m_pUpgradeAgg = project as Microsoft.VisualStudio.Shell.Interop.IVsProjectUpgrade;

    }

    /// <summary>
    /// One time initialization for the outer object. Called right after SetInnerProject and
    /// right before InitializeForOuter
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="location"></param>
    /// <param name="name"></param>
    /// <param name="flags"></param>
    /// <param name="guidProject"></param>
    /// <param name="cancel"></param>
    protected override void InitializeForOuter(string fileName, string location, string name, uint flags, ref Guid guidProject, out bool cancel)
    {
      // The project type can only be read here, after SetInnerProject has supplied m_pHierAgg;
      // InitIcons must follow because it switches on the type.
      cancel = false;
      m_projType = GetProjectType();
      InitIcons();
    }

    /// <summary>
    /// Return the guid value of the property for the flavored project.
    /// </summary>
    /// <param name="itemId">Variant VT_VSITEMID</param>
    /// <param name="propId"></param>
    /// <returns>The property value</returns>
    protected override Guid GetGuidProperty(uint itemId, int propId)
    {
      // Only the add-item template GUID is overridden; every other GUID property comes from the
      // base.
      if (propId == (int)__VSHPROPID2.VSHPROPID_AddItemTemplatesGuid)
      {
        return OracleRESSat.guidOracleProjectType;
      }

      return base.GetGuidProperty(itemId, propId);
    }

    /// <summary>
    /// Return the requested project property.
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="propId"></param>
    /// <returns></returns>
    protected override int GetProperty(uint itemId, int propId, out object property)
    {
      switch (propId)
      {
        case (int)__VSHPROPID2.VSHPROPID_CfgPropertyPagesCLSIDList:
          {
            // The base value is extended even if the base call fails; the two page CLSIDs are
            // appended in braced form, each after a semicolon.
            base.GetProperty(itemId, propId, out property);
            property += ";" + typeof(OracleVsProjDOptPropPage).GUID.ToString("B");
            property += ";" + typeof(OracleVsProjDMapPropPage).GUID.ToString("B");
          }
          return VSConstants.S_OK;

        case (int)__VSHPROPID.VSHPROPID_IconHandle:
        case (int)__VSHPROPID.VSHPROPID_OpenFolderIconHandle:
          // The custom icon handle is returned only for the root node and only when an icon was
          // loaded; otherwise the base value is used.
          if (null != m_projNodeIcon && (uint)VSConstants.VSITEMID.Root == itemId)
          {
            property = m_projNodeIcon.Handle;
            return VSConstants.S_OK;
          }
          break;

        case (int)__VSHPROPID.VSHPROPID_TypeName:
          property = OracleSVCRes.GetString(OracleRESStr.OraProjType);
          return VSConstants.S_OK;

        case (int)__VSHPROPID.VSHPROPID_IconIndex:
        case (int)__VSHPROPID.VSHPROPID_OpenFolderIconIndex:
          // For the root, the base result is discarded and E_NOTIMPL is returned; for other items
          // the base is called again at the end.
          base.GetProperty(itemId, propId, out property);
          if ((uint)VSConstants.VSITEMID.Root == itemId)
          {
            return VSConstants.E_NOTIMPL;
          }
          break;
      }
      return base.GetProperty(itemId, propId, out property);
    }
    #endregion
#region Microsoft.VisualStudio.Shell.Interop.IVsProject
    /// <summary>
    /// Forwards to the inner project, except when a template file is cloned into the project root:
    /// then the template is copied with its tokens replaced and the resulting file is added as an
    /// existing file.
    /// </summary>
    public int AddItem(uint itemidLoc, Microsoft.VisualStudio.Shell.Interop.VSADDITEMOPERATION dwAddItemOperation, string pszItemName, uint cFilesToOpen, string[] rgpszFilesToOpen, IntPtr hwndDlgOwner, Microsoft.VisualStudio.Shell.Interop.VSADDRESULT[] pResult)
    {
      if (null == m_projectAgg)
      {
        return VSConstants.E_UNEXPECTED;
      }

      // Check if this is our special case (i.e. a template file cloned into the project root)
      if (((uint)VSConstants.VSITEMID.Root == itemidLoc && Microsoft.VisualStudio.Shell.Interop.VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE == dwAddItemOperation))
      {
        // The template path needs exactly one file name.
        if (cFilesToOpen != 1)
        {
          return VSConstants.E_INVALIDARG;
        }
        else if (null == rgpszFilesToOpen)
        {
          return VSConstants.E_POINTER;
        }

        // Replace the template tokens and add the resulting file
        object var;
        // These go through this class's GetProperty, which passes both IDs to the base.
        GetProperty((uint)VSConstants.VSITEMID.Root, (int)__VSHPROPID.VSHPROPID_DefaultNamespace, out var );
        object var2;
        GetProperty((uint)VSConstants.VSITEMID.Root, (int)__VSHPROPID.VSHPROPID_ProjectDir, out var2 );
        // The target path is the project directory joined to the requested item name with a
        // backslash.
        string pParamValue = var2.ToString() + "\\" + pszItemName;
        int hr = pszItemName.IndexOf(".");
        // The class name is the item name up to its first dot; for example, "Orders.cs" gives
        // "Orders".
        string pParamValue2 = pszItemName.Substring(0, hr);
        string pParamValue3 = GetAddRefNamespaceValue();

        Microsoft.VisualStudio.Project.TokenProcessor tp =
          new Microsoft.VisualStudio.Project.TokenProcessor();
        tp.AddReplace("%DefaultNamespace%", var.ToString());

        tp.AddReplace("%Class1%", pParamValue2);
        tp.AddReplace("%AddReference%", pParamValue3);

        // Writes the template to the target path with the three tokens replaced.
        tp.UntokenFile(rgpszFilesToOpen[0], pParamValue);

        string[] temp2 = new string[1];
        temp2[0]= pParamValue;

        // The generated file already exists on disk, so it is added with the open-file operation
        // rather than cloned again.
        m_projectAgg.AddItem( (uint)VSConstants.VSITEMID.Root,
          Microsoft.VisualStudio.Shell.Interop.VSADDITEMOPERATION.VSADDITEMOP_OPENFILE,
          null, 1, temp2,
          hwndDlgOwner, pResult);
      }
      else
      {
        m_projectAgg.AddItem(
            itemidLoc,
            dwAddItemOperation,
            pszItemName,
            cFilesToOpen,
            rgpszFilesToOpen,
            hwndDlgOwner,
            pResult);
      }

      // The inner AddItem result is not passed on; once the inner interface exists and the
      // arguments pass, the caller always gets S_FALSE.
      return VSConstants.S_FALSE;
    }

    /// <summary>
    /// Forwards to the inner project, returning E_UNEXPECTED with an empty name before
    /// SetInnerProject has run.
    /// </summary>
    public int GenerateUniqueItemName(uint itemidLoc, string pszExt, string pszSuggestedRoot, out string pbstrItemName)
    {
      pbstrItemName = string.Empty;
      int rc = VSConstants.S_OK;

      if (null != m_projectAgg)
      {
        rc = m_projectAgg.GenerateUniqueItemName(itemidLoc, pszExt, pszSuggestedRoot,out pbstrItemName);
      }
      else
      {
        rc = VSConstants.E_UNEXPECTED;
      }
      return rc;
    }

    /// <summary>
    /// Gets the item context from the inner project.
    /// </summary>
    /// <param name="itemid"></param>
    /// <param name="ppSP"></param>
    /// <returns></returns>
    public int GetItemContext(uint itemid, out Microsoft.VisualStudio.OLE.Interop.IServiceProvider ppSP)
    {
      // The out value is set first so that it is defined on the E_UNEXPECTED path too.
      ppSP = null;
      int res = VSConstants.S_OK;

      if (null != m_projectAgg)
      {
        res = m_projectAgg.GetItemContext(itemid, out ppSP);
      }
      else
      {
        res = VSConstants.E_UNEXPECTED;
      }
      return res;
    }

    /// <summary>
    /// Forwards to the inner project; pbstrMkDocument stays empty and E_UNEXPECTED is returned when
    /// there is no inner IVsProject.
    /// </summary>
    public int GetMkDocument(uint itemid, out string pbstrMkDocument)
    {
      pbstrMkDocument = string.Empty;
      int rc = VSConstants.S_OK;

      if (null != m_projectAgg)
      {
        rc = m_projectAgg.GetMkDocument(itemid, out pbstrMkDocument);
      }
      else
      {
        rc = VSConstants.E_UNEXPECTED;
      }

      return rc;
    }

    /// <summary>
    /// Forwards to the inner project; pfFound and pitemid stay zero when there is no inner
    /// IVsProject.
    /// </summary>
    public int IsDocumentInProject(string pszMkDocument, out int pfFound, Microsoft.VisualStudio.Shell.Interop.VSDOCUMENTPRIORITY[] pdwPriority, out uint pitemid)
    {
      int rc = VSConstants.S_OK;

      pfFound = 0;
      pitemid = 0;

      if (null != m_projectAgg)
      {
        rc = m_projectAgg.IsDocumentInProject(pszMkDocument, out pfFound, pdwPriority, out pitemid);
      }
      else
      {
        rc = VSConstants.E_UNEXPECTED;
      }

      return rc;
    }
/// <summary>
/// Forwards to the inner project; ppWindowFrame stays null and E_UNEXPECTED is returned when there
/// is no inner IVsProject.
/// </summary>
public int OpenItem(uint itemid, ref Guid rguidLogicalView, IntPtr punkDocDataExisting, out Microsoft.VisualStudio.Shell.Interop.IVsWindowFrame ppWindowFrame)
{
  int rc = VSConstants.S_OK;
  ppWindowFrame = null;

  if (null != m_projectAgg)
  {
    rc = m_projectAgg.OpenItem(itemid, ref rguidLogicalView, punkDocDataExisting, out ppWindowFrame);
  }
  else
  {
    rc = VSConstants.E_UNEXPECTED;
  }

  return rc;
}
#endregion


#region Microsoft.VisualStudio.Shell.Interop.IVsFilterAddProjectItemDlg
    /// <summary>
    /// A zero filter value keeps the entry, so every list item stays visible in the Add Item
    /// dialog.
    /// </summary>
    public int FilterListItemByLocalizedName(ref Guid rguidProjectItemTemplates, string pszLocalizedName, out int pfFilter)
    {
      pfFilter = 0;
      return VSConstants.S_OK;
    }

    public int FilterListItemByTemplateFile(ref Guid rguidProjectItemTemplates, string pszTemplateFile, out int pfFilter)
    {
      pfFilter = 0;
      return VSConstants.S_OK;
    }

    public int FilterTreeItemByLocalizedName(ref Guid rguidProjectItemTemplates, string pszLocalizedName, out int pfFilter)
    {
      pfFilter = 0;
      return VSConstants.S_OK;
    }

    /// <summary>
    /// Template tree directories are hidden by default and shown only when the last 14 characters
    /// of the path match the project language. For example, a path ending in "CSProjectItems" is
    /// shown in a C# project; any path shorter than 14 characters, or any path in a project of
    /// unknown type, stays hidden.
    /// </summary>
    public int FilterTreeItemByTemplateDir(ref Guid rguidProjectItemTemplates, string pszTemplateDir, out int pfFilter)
    {
      pfFilter = 1;

      string pBstr = pszTemplateDir;

      if (pBstr.Length < 14)
      {
        return VSConstants.S_OK;
      }

      string bstrSuffix = pBstr.Substring(pBstr.Length - 14);

      if (OracleVsProjType.CSPROJECT == m_projType)
      {
        if (bstrSuffix.Equals("CSProjectItems"))
        {
          pfFilter = 0;
        }
      }
      else if (OracleVsProjType.VBPROJECT == m_projType)
      {
        if (bstrSuffix.Equals("VBProjectItems"))
        {
          pfFilter = 0;
        }
      }

      return VSConstants.S_OK;
    }

#endregion

#region Microsoft.VisualStudio.Shell.Interop.IVsProjectFlavorCfgProvider

    /// <summary>
    /// Called by the project manager to create the project-flavored config
    /// </summary>
    /// <param name="pBaseProjectCfg">Base Configuration</param>
    /// <param name="ppFlavorCfg">Outter config to return</param>
    /// <returns>HRESULT</returns>
    public int CreateProjectFlavorCfg(Microsoft.VisualStudio.Shell.Interop.IVsCfg pBaseProjectCfg,
      out Microsoft.VisualStudio.Shell.Interop.IVsProjectFlavorCfg ppFlavorCfg)
    {
      // The inner provider creates its configuration first, and it is then wrapped in
      // OracleVsProjConfig; innerFlavorConfig stays null when there is no inner provider.
      Microsoft.VisualStudio.Shell.Interop.IVsProjectFlavorCfg innerFlavorConfig = null;
      ppFlavorCfg = null;

      //delegate the creation of the config to the inner project then wrap it with our own
      if (m_innerVsProjectFlavorCfgProvider != null)
      {
        m_innerVsProjectFlavorCfgProvider.CreateProjectFlavorCfg(pBaseProjectCfg, out innerFlavorConfig);
      }

      OracleVsProjConfig flavoredCfg = new OracleVsProjConfig(this, pBaseProjectCfg, innerFlavorConfig);
      ppFlavorCfg = flavoredCfg;

      return VSConstants.S_OK;
    }

#endregion

#region Microsoft.VisualStudio.Shell.Interop.IVsProjectUpgrade Members

    /// <summary>
    /// Decides whether to upgrade: in command-line mode, pOption is set when an "Upgrade" option is
    /// present; otherwise it reflects whether the UI context named below is active. A nonzero
    /// pOption runs the inner upgrade and then edits every Oracle.DataAccess reference.
    /// </summary>
    int Microsoft.VisualStudio.Shell.Interop.IVsProjectUpgrade.UpgradeProject(uint grfUpgradeFlags)
  {
    int pOption = 0;
    Microsoft.VisualStudio.Shell.Interop.IVsShell pIVsShell = OracleUILGlobal.VSGPkg.ServiceProvider.GetIVsShell();
    if (pIVsShell != null)
    {
      pIVsShell.GetProperty((int)Microsoft.VisualStudio.Shell.Interop.__VSSPROPID.VSSPROPID_IsInCommandLineMode, out object variant);

      // Unboxes the property directly as a bool.
      if ((bool)variant == true)
      {
        //in command line mode, need to call IVsAppCommandLine to get option
        Microsoft.VisualStudio.Shell.Interop.IVsAppCommandLine pIVsAppCommandLine = OracleUILGlobal.VSGPkg.ServiceProvider.GetIVsAppCommandLine();
        if (pIVsAppCommandLine != null)
        {
          pIVsAppCommandLine.GetOption("Upgrade", out pOption, out string pbsuOptionVal);
        }
      }
      else
      {
        //not in command line mode, need to check the cmduicontext is active
        Microsoft.VisualStudio.Shell.Interop.IVsMonitorSelection pIVsMonitorSelection = OracleUILGlobal.VSGPkg.ServiceProvider.GetIVsMonitorSelection();
        // This is the only path that returns a failure; every other path returns S_OK.
        if (pIVsMonitorSelection == null)
          return VSConstants.E_UNEXPECTED;

        string AppStartingUIContextGuid = "{EF4F870B-7B85-4F29-9D15-CE1ABFBE733B}";
        Guid guidUIContext = new Guid(AppStartingUIContextGuid);
        uint cookie = 0;
        pIVsMonitorSelection.GetCmdUIContextCookie(ref guidUIContext, out cookie);
        pIVsMonitorSelection.IsCmdUIContextActive(cookie, out pOption);
      }

      if (pOption != 0)
      {
        if (m_pUpgradeAgg != null)
          m_pUpgradeAgg.UpgradeProject(grfUpgradeFlags);

        object pvar = null;

        if (m_pHierAgg != null)
        {
          m_pHierAgg.GetProperty((uint)VSConstants.VSITEMID.Root, (int)__VSHPROPID.VSHPROPID_ExtObject, out pvar);

          EnvDTE.Project pProj = pvar as EnvDTE.Project;
          if (pProj != null && pProj.Object != null)
          {
            VSLangProj.VSProject pVSProj = pProj.Object as VSLangProj.VSProject;
            if (pVSProj != null && pVSProj.References != null)
            {
              VSLangProj.References pVSReferences = pVSProj.References;
              foreach (VSLangProj.Reference pReference in pVSReferences)
              {
                // The name comparison is exact and case-sensitive.
                if (pReference.Name.Equals("Oracle.DataAccess"))
                {
                  VSLangProj80.Reference3 pVSReference3 = pReference as VSLangProj80.Reference3;
                  // Both flags are cleared on the reference, and the project is saved once for
                  // each matching reference.
                  pVSReference3.CopyLocal = false;
                  pVSReference3.SpecificVersion = false;
                  pProj.Save(pProj.FileName);
                }
              }
            }
          }
        }
      }
    }
    return VSConstants.S_OK;
  }
  #endregion

  /// <summary>
  /// This may be null.
  /// </summary>
  internal string GetProjectName()
  {
    // Goes through this class's GetProperty and returns an empty string when the call fails.
    string res = string.Empty;
    object pVar;

    int hr = GetProperty((uint)VSConstants.VSITEMID.Root,
      (int)__VSHPROPID.VSHPROPID_Name, out pVar );

    if (OracleEXTCom.SUCCEEDED(hr))
    {
      res = pVar as string;
    }

    return res;
  }

  /// <summary>
  /// Can be null.
  /// </summary>
  internal string GetDefaultNamespace()
  {
    // Returns an empty string when the property call fails, and null when the value is not a
    // string.
    string res = string.Empty;
    object pVar;

    int hr = GetProperty((uint)VSConstants.VSITEMID.Root,
                         (int)__VSHPROPID.VSHPROPID_DefaultNamespace, out pVar );

    if (OracleEXTCom.SUCCEEDED(hr))
    {
      res = pVar as string;
    }

    return res;
  }

  /// <summary>
  /// Holds UNKNOWNPROJECT until InitializeForOuter has run.
  /// </summary>
  internal OracleVsProjType ProjectType
  {
    get { return m_projType; }
  }
}
}
