using System;
using System.IO;
using System.Data;
using System.Xml;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Reflection;
using System.Configuration;
using System.Net;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data.Core;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;
using Assembly = System.Reflection.Assembly;
using Oracle.VsDevTools.DDEX_Interface;
using Type = System.Type;
using MethodBase = System.Reflection.MethodBase;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// The provider connection constants.
  /// </summary>
  static class OracleProviderUtilities
  {
    /// <summary>
    /// Save DataHostService object in a member so we don't have to keep looking it up.     
    /// </summary>
    static IVsDataHostService s_vDataHostService;

    /// <summary>
    /// Data explorer connection Manager.
    /// This will be used to manage Connections to database.
    /// </summary>
    static IVsDataExplorerConnectionManager s_vDataExplorerConnectionManager;

    /// <summary>
    /// Data connection manager.
    /// This will be used to manage existing connections to database.
    /// </summary>
    static IVsDataConnectionManager s_vDataConnectionManager;

    /// <summary>
    /// Data connection dialog factory.
    /// This will be used to create connection dialog.
    /// </summary>
    static IVsDataConnectionDialogFactory s_vDataConnectionDialogFactory;

    /// <summary>
    /// Data provider manager.
    /// This will be used to manage data provider associated with connection.
    /// </summary>
    static IVsDataProviderManager s_vDataProviderManager;

    /// <summary>
    /// Get the ApplicationData directory that points to the current users "Application Data" folder.
    /// </summary>
    static string s_vApplicationDataDirectory = null;

    /// <summary>
    /// For debugging... 
    /// </summary>
    internal static Dictionary<string, string> s_vPkgMethodNameMappingCache = null;

    /// <summary>
    /// The Oracle VSG package object.
    /// </summary>
    static OracleVSGPkg s_vVSGPkg = null;

    /// <summary>
    /// Service proffer cookie to be used for unproffering the connection object.
    /// </summary>
    static uint s_vProviderObjectFactoryCookie = 0;

    /// <summary>
    /// Service proffer cookie to be used for unproffering the connection object.
    /// </summary>
    static uint s_vProviderObjectThinFactoryCookie = 0;

    /// <summary>
    /// Provider object factory.
    /// </summary>
    static OracleProviderObjectFactory s_vOracleProviderObjectFactory = null;

    /// <summary>
    /// Provider object factory.
    /// </summary>
    static OracleProviderThinObjectFactory s_vOracleProviderThinObjectFactory = null;

    /// <summary>
    /// Cached version of the running Visual Studio.
    /// </summary>
    public static RunningVSVersion s_vRunningVSVersion = RunningVSVersion.VSVersionNone;

    /// <summary>
    /// Data view manager.
    /// </summary>
    private static DataViewManager s_vDataViewManager = null;

    private static readonly string MELTALIN_MANAGED_CLIENT_INVARIANT = "Oracle.ManagedDataAccess.Client";
    private static readonly string MELTALIN_MANAGED_CLIENT_NAMESPACE_NAME = "Oracle.ManagedDataAccess.Client";
    private static readonly string MELTALIN_MANAGED_ASSEMBLY_NAME = "Oracle.ManagedDataAccess";
    private static readonly string MELTALIN_MANAGED_EF_ASSEMBLY_NAME = "Oracle.ManagedDataAccess.EntityFramework";

    private static readonly string MELTALIN_UNMANAGED_CLIENT_INVARIANT = "Oracle.DataAccess.Client";
    private static readonly string MELTALIN_UNMANAGED_CLIENT_NAMESPACE_NAME = "Oracle.DataAccess.Client";
    private static readonly string MELTALIN_UNMANAGED_ASSEMBLY_NAME = "Oracle.DataAccess";
    private static readonly string MELTALIN_UNMANAGED_EF_ASSEMBLY_NAME = "Oracle.DataAccess.EntityFramework";

    private static readonly string MELTALIN_PROVIDER_FACTORY_NAME = "OracleClientFactory";

    internal static Hashtable s_vProviderObjectTypeToPrivilegeNodeTypeMapping;

    /// <summary>   
    /// Current active VSGPkg object.
    /// </summary>
    public static OracleVSGPkg VSGPkg
    {
      get
      {
        return s_vVSGPkg;
      }
    }

    /// <summary>
    /// Retrieves the DataHostService object.
    /// </summary>
    public static IVsDataHostService DataHostService
    {
      get
      {
        if (s_vDataHostService == null)
        {
          s_vDataHostService = OracleProviderInterfaceUtilities.SystemServiceProvider.GetService(typeof(IVsDataHostService))
                                 as IVsDataHostService;
        }
        return s_vDataHostService;
      }
    }

    /// <summary>
    /// Retrieves the ConnectionManager object.
    /// </summary>
    public static IVsDataExplorerConnectionManager DataExplorerConnectionManager
    {
      get
      {
        if (s_vDataExplorerConnectionManager == null)
        {
          s_vDataExplorerConnectionManager = DataHostService.GetService<IVsDataExplorerConnectionManager>();
        } 
        return s_vDataExplorerConnectionManager;
      }
    }

    /// <summary>
    /// Retrieves the DataConnectionManager object.
    /// </summary>
    public static IVsDataConnectionManager DataConnectionManager
    {
      get 
      {
        if (s_vDataConnectionManager == null)
        {
          s_vDataConnectionManager = DataHostService.GetService<IVsDataConnectionManager>();
        }
        return s_vDataConnectionManager;
      }
    }

    /// <summary>
    /// Retrieves the ProviderObjectFactory object.
    /// </summary>
    public static OracleProviderObjectFactory ProviderObjectFactory
    {
      get
      {
        if (s_vOracleProviderObjectFactory == null)
        {
          s_vOracleProviderObjectFactory = new OracleProviderObjectFactory();
        }
        return s_vOracleProviderObjectFactory;
      }
    }

    /// <summary>
    /// Retrieves the ProviderObjectFactory object.
    /// </summary>
    public static OracleProviderThinObjectFactory ProviderThinObjectFactory
    {
      get
      {
        if (s_vOracleProviderThinObjectFactory == null)
        {
          s_vOracleProviderThinObjectFactory = new OracleProviderThinObjectFactory();
        }
        return s_vOracleProviderThinObjectFactory;
      }
    }

    /// <summary>
    /// Retrieves the DataConnectionDialogFactory object.
    /// </summary>
    public static IVsDataConnectionDialogFactory DataConnectionDialogFactory
    {
      get
      {
        if (s_vDataConnectionDialogFactory == null)
        {
          s_vDataConnectionDialogFactory = DataHostService.GetService<IVsDataConnectionDialogFactory>();
        }
        return s_vDataConnectionDialogFactory;
      }
    }

    /// <summary>
    /// Retrieves the DataViewManager object.
    /// </summary>
    public static System.Data.DataViewManager ViewManager
    {
      get
      {
        if (s_vDataViewManager == null)
        {
          s_vDataViewManager = OracleProviderInterfaceUtilities.SystemServiceProvider.GetService(typeof(System.Data.DataViewManager))
                                 as  System.Data.DataViewManager;
        }
        return s_vDataViewManager;
      }
    }

    /// <summary>
    /// Retrieves the DataProviderManager object.
    /// </summary>
    public static IVsDataProviderManager DataProviderManager
    {
      get
      {
        if (s_vDataProviderManager == null)
        {
          s_vDataProviderManager = DataHostService.GetService<IVsDataProviderManager>();
        }
        return s_vDataProviderManager;
      }
    }

    /// <summary>
    /// Static var to track if the SYS dropdown should only show SYSDBA connections.
    /// This is needed when DB provider creates connection d/c since it always
    /// requires SYSDBA conn and thus we want to restrict that conn can only be 
    /// that of SYSDBA for consistency.
    /// </summary>
    public static Boolean EnableOnlySysDBA
    {
      get { return OracleProviderInterfaceUtilities.EnableOnlySysDBA; }
      set { OracleProviderInterfaceUtilities.EnableOnlySysDBA = value; }
    }
    
    /// <summary>
    /// Gets and sets the visual studio version this package runs on.
    /// </summary>
    public static RunningVSVersion VisualStudioVersion
    {
      get
      {
        // The result is cached after the first successful parse. An unknown or empty version
        // string stays as VSVersionNone and is parsed again on the next call.
        if (s_vRunningVSVersion == RunningVSVersion.VSVersionNone)
        {
          string strVSVersion = VSGPkg.VisualStudioVersion;
          if (strVSVersion != null && strVSVersion.Length > 0)
          {
            switch (strVSVersion[0])
            {
              case '7':
                s_vRunningVSVersion = RunningVSVersion.VSVersion7;
                break;
              case '8':
                s_vRunningVSVersion = RunningVSVersion.VSVersion8;
                break;
              case '9':
                s_vRunningVSVersion = RunningVSVersion.VSVersion9;
                break;
              // Version strings that start with '1' are told apart by their second character. For
              // example, "11.0" maps to VSVersion11, while "13.0" falls back to None.
              case '1':
                if (strVSVersion.Length > 1)
                {
                  switch (strVSVersion[1])
                  {
                    case '0':
                      s_vRunningVSVersion = RunningVSVersion.VSVersion10;
                      break;
                    case '1':
                      s_vRunningVSVersion = RunningVSVersion.VSVersion11;
                      break;
                    case '2':
                      s_vRunningVSVersion = RunningVSVersion.VSVersion12;
                      break;
                    default:
                      s_vRunningVSVersion = RunningVSVersion.VSVersionNone;
                      break;
                  }
                }
                else
                {
                  s_vRunningVSVersion = RunningVSVersion.VSVersionNone;
                }
                break;
              default:
                s_vRunningVSVersion = RunningVSVersion.VSVersionNone;
                break;
            }
          }
        }
        return s_vRunningVSVersion;
      }
    }

    /// <summary>
    /// get the ApplicationData directory that points to the current users "Application Data" folder.
    /// On Vista OSes this is: "C:\Users\[username]\AppData\Roaming\Microsoft\Visual Studio\10.0\Extensions\Oracle";
    /// On XP OSes this is: "C:\Documents and Settings\[username]\Application Data\Microsoft\Visual Studio\10.0\Extensions\Oracle";
    /// NOTE:
    /// The format of the return path value is the same as what SpecialFolders.ApplicationData returns.
    /// In addition, the return path does not have ending slash '\\'.
    /// </summary>
    public static string ApplicationDataDirectory
    {
      get
      {
        if (s_vApplicationDataDirectory == null)
        {
          IVsShell vsShell = VSGPkg.ServiceProvider.GetIVsShell();
          object strShellPath;

          //get the shell path
          int hr = vsShell.GetProperty((int)__VSSPROPID.VSSPROPID_AppDataDir, out strShellPath);
          // On failure the cached value becomes the empty string, so the lookup is never retried.
          if (hr != VSConstants.S_OK)
          {
            s_vApplicationDataDirectory = String.Empty;
          }
          else
          {
            s_vApplicationDataDirectory = strShellPath as string;
          } 
        }
        return s_vApplicationDataDirectory;
      }
    }

    /// <summary>
    /// For debugging... 
    /// </summary>
    internal static Dictionary<string, string> PkgMethodNameMappingCache
    {
      get
      {
        if (s_vPkgMethodNameMappingCache == null)
        {
          s_vPkgMethodNameMappingCache = new Dictionary<string, string>(20);
        }
        return s_vPkgMethodNameMappingCache;
      }
    }

    static OracleProviderUtilities()
    {
        InitProviderObjectTypeToPrivilegeNodeTypeMapping();
    }
    
    /// <summary>
    /// Initialize VSG package.
    /// </summary>
    /// <param name="pkg">
    /// Pointer to the package.
    /// </param>
    public static void InitializeProvider(OracleVSGPkg pkg)
    {
      if (s_vVSGPkg == null)
      {
        // The package is stored only on the first call. Later calls are ignored until
        // UninitializeProvider clears it.
        OracleSVCDbg.ThrowIf(pkg == null);

        s_vVSGPkg = pkg;
        
        // Proffer a service instance for creating OracleConnection
        IProfferService serviceProffer = (IProfferService)pkg.ServiceProvider.GetService(typeof(SProfferService)
            , typeof(IProfferService));
        OracleSVCDbg.ThrowIf(serviceProffer == null);

        int hr;

        // Proffer a service instance for creating OracleConnection
        Guid factoryGuid = typeof(OracleProviderObjectFactory).GUID;
        hr = serviceProffer.ProfferService(ref factoryGuid, (Microsoft.VisualStudio.OLE.Interop.IServiceProvider)pkg
            , out s_vProviderObjectFactoryCookie);
        OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));

        // DDEX for CLR config changes.
        RegisterReflectionOnlyAssemblyResolver();
        CheckAndConfigureDataProviderVersionsInConfigFile();
        UnRegisterReflectionOnlyAssemblyResolver();

        OracleProviderInterfaceUtilities.InitializeProvider(pkg, DbProvider.OracleDataAccessDbProvider);

        // Proffer a service instance for creating OracleConnection
        factoryGuid = typeof(OracleProviderThinObjectFactory).GUID;
        // The thin factory is proffered after the config check and after the unmanaged provider is
        // set up.
        hr = serviceProffer.ProfferService(ref factoryGuid, (Microsoft.VisualStudio.OLE.Interop.IServiceProvider)pkg
            , out s_vProviderObjectThinFactoryCookie);
        OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));

        OracleProviderInterfaceUtilities.InitializeProvider(pkg, DbProvider.OracleManagedDataAccessDbProvider);

        OracleUILGlobal.CreateOE();
      }
    }

    /// <summary>
    /// Uninitialize Oracle Provider.
    /// </summary>
    public static void UninitializeProvider()
    {
      if (s_vVSGPkg != null)
      {
        OracleProviderInterfaceUtilities.UninitializeProvider(DbProvider.OracleDataAccessDbProvider);

        // Release resources.
        OracleProviderPersistentData.Uninitialize();

        // Get the proffer service
        IProfferService serviceProffer = (IProfferService)s_vVSGPkg.ServiceProvider.GetService(typeof(SProfferService),
                                                         typeof(IProfferService));
        OracleSVCDbg.ThrowIf(serviceProffer == null);

        int hr;

        // Revoke the services
        hr = serviceProffer.RevokeService(s_vProviderObjectFactoryCookie);
        OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
        // The cookies are reset so that a second uninitialize cannot revoke the services again.
        // The package check above also makes the method idempotent.
        s_vProviderObjectFactoryCookie = 0; 

        OracleProviderInterfaceUtilities.UninitializeProvider(DbProvider.OracleManagedDataAccessDbProvider);

        hr = serviceProffer.RevokeService(s_vProviderObjectThinFactoryCookie);
        OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
        s_vProviderObjectThinFactoryCookie = 0;

        s_vVSGPkg = null;
      }
    }

    /// <summary>
    /// NOTE:
    /// Don't use IVsDataConnection such as conn or uiConn below, and
    /// use the VsDataExplorerConnection instead due to the restriction.
    /// Unlike DataExplorerConnection, DataConnection is not associated
    /// with any connection parameter (static or dynamic) and therefore
    /// when things change it know nothing and won't update automatically.
    /// </summary>
    /// <param name="bOpenConnection">
    /// Open connection on the connection creation.
    /// </param>
    /// <param name="strNewConnName">
    /// Newly created connection.
    /// </param>
    /// <param name="provider">
    /// The provider of the newly added connection.
    /// </param>
    /// <returns>
    /// True: connection added.
    /// False: connection not created.
    /// </returns>
    public static bool LaunchAddConnectionDialog(bool bOpenConnection, out string strNewConnName, 
      out Guid provider)
    {
      bool bAdded = false;
      strNewConnName = null;

      IVsDataExplorerConnection newExplorerConn;

      // Which provider should we show first?!
      if (DbProvider.OracleDataAccessDbProvider != null)
      {
        provider = OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid;
      }
      else
      {
        provider = OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid;
      }

      IVsDataConnectionDialog conDialog = DataConnectionDialogFactory.CreateConnectionDialog();
      conDialog.AddSources(DataSourceFilter);
      conDialog.SelectedSource = OracleProviderConstants.s_vAssociatedSourceGuid;
      conDialog.SelectedProvider = provider;

      //dynamic parameters might get updated at this point so calls to these parameters should be made only after the dialog is closed
      IVsDataConnection conn = conDialog.ShowDialog(bOpenConnection);

      if (conn != null)
      { 
        // Set down the selected provider, pulls from object store.
        provider = conn.Provider;

        if (conn.Provider == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid ||
            conn.Provider == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid)
        {
          OracleProviderConnectionSupport dbSupport = conn.GetService(typeof(IVsDataConnectionSupport)) as
                                                      OracleProviderConnectionSupport;
          strNewConnName = dbSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName; 
        }
        else if (conn.Provider == OracleProviderInterfaceProviderConstants.s_vMELTALINProvider)
        {
          Oracle.VsDevTools.DDEX.OracleConnectionSupport oraConnSupport =
            conn.GetService(typeof(Microsoft.VisualStudio.Data.DataConnectionSupport)) as
            Oracle.VsDevTools.DDEX.OracleConnectionSupport;
          strNewConnName = oraConnSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName;
        }

        if (strNewConnName != null && strNewConnName.Length > 0)
        {
          // Check if the selected provider is already existing (known) to the DataExplorerConnectionManager
          newExplorerConn = DataExplorerConnectionManager.FindConnection(provider, conn.EncryptedConnectionString, true);
          if (newExplorerConn == null)
          {
            bAdded = true; // used to determine if we should refresh the node or not, this serves as an OUT param only.
            newExplorerConn = DataExplorerConnectionManager.AddConnection(strNewConnName, provider, conn.EncryptedConnectionString, true);
          }
          
          if (newExplorerConn != null)
          {
            // It is possible that a user has selected an already existing connection 
            // (which will have a different name) - for the purpose of activation we need to have the right name.
            strNewConnName = newExplorerConn.DisplayName;
            
            newExplorerConn.Connection.EnsureConnected();
          }
        }
        else 
        {
          // this could be the case where a user wants to create an extra pooled connection without formally logging on
          // by pressing the OK button (this is possible by pressing the test connection button first)...
          strNewConnName = null;
        }
        // conn is not opened here. The explorer connection is connected through EnsureConnected.
        conn = null;
      }
      return bAdded;
    }

    /// <summary>
    /// Launch the apply filters dialog box for the database connection .
    /// <param name="dc">
    /// Connection Object
    /// </param>
    /// </summary>
    public static void LaunchApplyFiltersDialog(IVsDataConnection dc)
    {
      // Make sure conn to work with is valid.
      if (dc != null )
      {
        IVsDataConnectionDialog conDialog = DataConnectionDialogFactory.CreateConnectionDialog();
        conDialog.Title = OracleSVCRes.GetString(OracleRESStr.DialogCaptionApplyFilters);
        conDialog.AddSources(DataSourceFilter);
        conDialog.SelectedSource = OracleProviderConstants.s_vAssociatedSourceGuid;
        conDialog.SelectedProvider = dc.Provider;
        OracleProviderConnectionUIControl.ControlInputState.StartWithApplyFiltersTab = true;
        conDialog.EncryptedConnectionString = dc.EncryptedConnectionString;

        IVsDataConnection dataConn = conDialog.ShowDialog(true);
          
        // showdialog will return null if "cancel" is clicked.
        if (dataConn != null)
        {
          //if connection exists that matches the modified connection do not remove the existing tree node
          IVsDataExplorerConnection dataExplorerConn = DataExplorerConnectionManager.FindConnection(
              dataConn.Provider, dataConn.EncryptedConnectionString, true);

          if (dataExplorerConn == null)
          {
            //the connection does not exists any where so we can create a connection node with the new filter 
            OracleProviderConnectionSupport support = dataConn.GetService(typeof(IVsDataConnectionSupport)) as
                                                  OracleProviderConnectionSupport;
            String strConnName = support.ConnectionPersistentData.ConnectionDataProperties.ConnectionName;

            if (strConnName == null || strConnName.Length == 0)
            {
              // This could happen if user selects "add new item" as these options have no connection name softcoded. 
              // Get the name off the original dataconn.
              OracleProviderConnectionSupport oldSupport = dc.GetService(typeof(IVsDataConnectionSupport)) as
                                                           OracleProviderConnectionSupport;
              strConnName = oldSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName;
            }

            // The original node is removed before the filtered one is added, so the explorer keeps
            // a single entry.
            DataExplorerConnectionManager.RemoveConnection(
                DataExplorerConnectionManager.FindConnection(dc.Provider, dc.EncryptedConnectionString, true));
            dataExplorerConn = DataExplorerConnectionManager.AddConnection(strConnName, dataConn.Provider,
                               dataConn.EncryptedConnectionString, true);
             
            //refresh the top node to make sure any root category are refreshed to reflect filters
            dataExplorerConn.FindNode(unchecked((int)VSConstants.VSITEMID_ROOT)).Refresh();
          }
                    
          //select the connection after addition
          DataExplorerConnectionManager.SelectConnection(dataExplorerConn);
        }
      }
    }

    /// <summary>
    /// Given a name of a DSL collection type name, it will return its corresponding 
    /// vs data explorer category type.
    /// Renamed from "GetCollCategoryTypeFromType".
    /// </summary>
    /// <param name="typeName">
    /// The name of a DSL
    /// </param>
    /// <returns>
    /// type of category
    /// </returns>
    public static OracleFilterCategoryType GetFilterCategoryTypeFromCollectionTypeName(string typeName)
    {
      OracleFilterCategoryType ctcType;
      switch (OracleProviderObjectTypeNames.GetProviderObjectType(typeName))
      {
        case OracleProviderObjectTypes.AssembliesType:
          ctcType = OracleFilterCategoryType.Assemblies;
          break;
        case OracleProviderObjectTypes.FunctionsType:
          ctcType = OracleFilterCategoryType.Functions;
          break;
        case OracleProviderObjectTypes.Java_ClassesType:
          ctcType = OracleFilterCategoryType.JavaClasses;
          break;
        case OracleProviderObjectTypes.PackagesType:
          ctcType = OracleFilterCategoryType.Packages;
          break;
        case OracleProviderObjectTypes.ProceduresType:
          ctcType = OracleFilterCategoryType.Procedures;
          break;
        case OracleProviderObjectTypes.RolesType:
          ctcType = OracleFilterCategoryType.Roles;
          break;
        case OracleProviderObjectTypes.SequencesType:
          ctcType = OracleFilterCategoryType.Sequences;
          break;
        case OracleProviderObjectTypes.SynonymsType:
          ctcType = OracleFilterCategoryType.Synonyms;
          break;
        case OracleProviderObjectTypes.TablesType:
          ctcType = OracleFilterCategoryType.Tables;
          break;
        case OracleProviderObjectTypes.UserDefinedTypesType:
          ctcType = OracleFilterCategoryType.UDTs;
          break;
        case OracleProviderObjectTypes.SchemasType:
        case OracleProviderObjectTypes.UsersType:
          ctcType = OracleFilterCategoryType.Users;
          break;
        case OracleProviderObjectTypes.ViewsType:
          ctcType = OracleFilterCategoryType.Views;
          break;
        case OracleProviderObjectTypes.XMLSchemasType:
          ctcType = OracleFilterCategoryType.XMLSchemas;
          break;
        case OracleProviderObjectTypes.QueuesType:
          ctcType = OracleFilterCategoryType.Queues;
          break;
        case OracleProviderObjectTypes.QueueTablesType:
          ctcType = OracleFilterCategoryType.QueueTables;
          break;
        case OracleProviderObjectTypes.ADDMTasksType:
          ctcType = OracleFilterCategoryType.ADDMTasks;
          break;
        case OracleProviderObjectTypes.AWRSnapshotsType:
          ctcType = OracleFilterCategoryType.AWRSnapshots;
          break;
        case OracleProviderObjectTypes.PluggableDBsType:
          ctcType = OracleFilterCategoryType.PluggableDBs;
          break;
        default:
          // This will be introduced when undefined collection type is passed and
          // it means we don't have to create a filter category.
          ctcType = OracleFilterCategoryType.Connection;
          break;
      }
      return ctcType;
    }

    /// <summary>
    /// Given a name of an collection type name, it will return its corresponding 
    /// vs data explorer category name displayed as its caption.
    /// Renamed from "GetCategoryCaption".
    /// </summary>
    /// <param name="typeName">
    /// The name of a collection type
    /// </param>
    /// <returns>
    /// type of category
    /// </returns>
    public static OracleRESStr GetViewCategoryDisplayNameFromTypeName(string typeName)
    {
      OracleRESStr strCaption;
      switch (OracleProviderObjectTypeNames.GetProviderObjectType(typeName))
      {
        case OracleProviderObjectTypes.AssemblyType:
          strCaption = OracleRESStr.NodeCaptionCLRAsmCat;
          break;
        case OracleProviderObjectTypes.ADDMTaskType:
          strCaption = OracleRESStr.NodeCaptionADDMTaskCat;
          break;
        case OracleProviderObjectTypes.AWRSnapshotType:
          strCaption = OracleRESStr.NodeCaptionAWRSnapshotCat;
          break;
        case OracleProviderObjectTypes.FunctionType:
          strCaption = OracleRESStr.NodeCaptionSFuncCat;
          break;
        case OracleProviderObjectTypes.JavaClassType:
          strCaption = OracleRESStr.NodeCaptionJavaClassCat;
          break;
        case OracleProviderObjectTypes.PackageType:
          strCaption = OracleRESStr.NodeCaptionPkgCat;
          break;
        case OracleProviderObjectTypes.ProcedureType:
          strCaption = OracleRESStr.NodeCaptionSProcCat;
          break;
        case OracleProviderObjectTypes.RoleType:
          strCaption = OracleRESStr.NodeCaptionRoleCat;
          break;
        case OracleProviderObjectTypes.SequenceType:
          strCaption = OracleRESStr.NodeCaptionSeqCat;
          break;
        case OracleProviderObjectTypes.SynonymType:
          strCaption = OracleRESStr.NodeCaptionSynCat;
          break;
        case OracleProviderObjectTypes.TableType:
          strCaption = OracleRESStr.NodeCaptionTabCat;
          break;
        case OracleProviderObjectTypes.UserDefinedTypeType:
          strCaption = OracleRESStr.NodeCaptionUDTCat;
          break;
        case OracleProviderObjectTypes.UserType:
          strCaption = OracleRESStr.NodeCaptionUserCat;
          break;
        case OracleProviderObjectTypes.SchemaType:
          strCaption = OracleRESStr.NodeCaptionSchCat;
          break;
        case OracleProviderObjectTypes.ViewType:
          strCaption = OracleRESStr.NodeCaptionViewCat;
          break;
        case OracleProviderObjectTypes.XMLSchemaType:
          strCaption = OracleRESStr.NodeCaptionXMLSchemaCat;
          break;
        case OracleProviderObjectTypes.QueueType:
          strCaption = OracleRESStr.NodeCaptionQueuesCat;
          break;
        case OracleProviderObjectTypes.QueueTableType:
          strCaption = OracleRESStr.NodeCaptionQueueTablesCat;
          break;
        case OracleProviderObjectTypes.PluggableDBType:
          strCaption = OracleRESStr.NodeCaptionPluggableDBCat;
          break;
        default:
          // This will be introduced when undefined collection type is passed and
          // it means we don't have to create a view category.
          strCaption = OracleRESStr.Unknown;
          break;
      }
      return strCaption;
    }

    /// <summary>
    /// Launch the apply filters dialog box for the database connection.
    /// </summary>
    /// <param name="en">
    /// Object explorer node to operate on.
    /// </param>
    /// <param name="command">
    /// Used when we need to find out the current view name.
    /// </param>
    public static void LaunchConnectionFiltersDialog(IVsDataExplorerNode en, OracleProviderViewMenuCommand command)
    {
      // We won't support a filter if we add display more types from the dsl.
      // In that case, ctcType will return Connection Category as its type.
      OracleFilterCategoryType filterCategoryType;

      // Read the selected collection element.
      OracleProviderCollectionDataObject selecteDataObject = en.Object.Properties["OracleObject"] as 
                                                             OracleProviderCollectionDataObject;

      // Get the currentSchema for the selected object if any
      string strActiveSchema = selecteDataObject.Schema;
      
      // Get the selected connection.
      IVsDataConnection dataConn = en.ExplorerConnection.Connection;

      // Get the DSL type of the selected element.
      string strType = en.Object.Type.Name;

      // Convert the DSL type to filter category type.  
      filterCategoryType = GetFilterCategoryTypeFromCollectionTypeName(strType);

      if (strActiveSchema == null)
      {
        strActiveSchema = String.Empty;
      }
      
      // Create a new connection dialog.
      IVsDataConnectionDialog conDialog = DataConnectionDialogFactory.CreateConnectionDialog();
      conDialog.Title = OracleSVCRes.GetString(OracleRESStr.ConditionsDialogCaption);
      conDialog.AddSources(DataSourceFilter);
      conDialog.SelectedSource = OracleProviderConstants.s_vAssociatedSourceGuid;
      conDialog.SelectedProvider = en.ExplorerConnection.Provider;
      OracleProviderConnectionUIControl.ControlInputState.StartWithApplyFiltersTab = true;
      OracleProviderConnectionUIControl.ControlInputState.SelectedFilterEntity = filterCategoryType;
      OracleProviderConnectionUIControl.ControlInputState.SelectedHierarchyView = command.ViewHierarchy.CurrentView.Name;

      conDialog.EncryptedConnectionString = dataConn.EncryptedConnectionString;

      IVsDataConnection modifiedDataConn = conDialog.ShowDialog(true);
      // These are reference equality checks. Any other result, including a cancel, does nothing.
      if (modifiedDataConn == dataConn)//if the connections are the same refresh the nodes
      {
        //top most node is refreshed by visual studio but that is not the case with the child nodes,
        //select the node to refresh the child nodes.
        en.Select();
      }
    }

    /// <summary>
    /// Retrieve all the Oracle connections in the VS DB Explorer.
    /// </summary>
    public static IVsDataConnection[] GetOracleConnections()
    {
      List<IVsDataConnection> conns = new List<IVsDataConnection>();

      foreach (IVsDataExplorerConnection dataExpConn in DataExplorerConnectionManager.Connections.Values)
      {
        if (OracleProviderConstants.s_vProviderGuid.CompareTo(dataExpConn.Provider) == 0)
        {
          conns.Add(dataExpConn.Connection);
        }
      }

      // This returns null rather than an empty array when there are no connections, unlike the
      // explorer variants below.
      if (conns.Count == 0)
      {
        return null;
      }

      IVsDataConnection[] ary = new IVsDataConnection[conns.Count];
      conns.CopyTo(ary);
      return ary;
    }

    /// <summary>
    /// Gets explorer connections for a particular provider.
    /// </summary>
    /// <param name="provider">expected providerGuid</param>
    public static IVsDataExplorerConnection[] GetExplorerProviderConnections(Guid provider)
    {
      var conns = new List<IVsDataExplorerConnection>();

      foreach (IVsDataExplorerConnection dataExpConn in DataExplorerConnectionManager.Connections.Values)
      {
        if (provider.CompareTo(dataExpConn.Provider) == 0)
        {
          conns.Add(dataExpConn);
        }
      }

      return conns.ToArray();
    }

    /// <summary>
    /// Retrieve all the Oracle connections in the VS DB Explorer.
    /// </summary>
    public static IVsDataExplorerConnection[] GetExplorerOracleConnections()
    {
      IVsDataExplorerConnection[] dxcsMELTALIN = GetExplorerProviderConnections(OracleProviderConstants.s_vProviderGuid);

      IVsDataExplorerConnection[] dxcsMELTALINManaged = GetExplorerProviderConnections(OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid);

      int nMELTALINCount = dxcsMELTALIN.Length;
      int nMELTALINManagedCount = dxcsMELTALINManaged.Length;
      // The MELTALIN connections come first, followed by the managed ones.
      IVsDataExplorerConnection[] combinedConnArray = new IVsDataExplorerConnection[nMELTALINCount + nMELTALINManagedCount];
      int meltalinIndex;
      for (meltalinIndex = 0; meltalinIndex < nMELTALINCount; meltalinIndex++)
      {
        combinedConnArray[meltalinIndex] = dxcsMELTALIN[meltalinIndex];
      }
      int combinedIndex = meltalinIndex;
      for (meltalinIndex = 0; meltalinIndex < nMELTALINManagedCount; meltalinIndex++)
      {
        combinedConnArray[meltalinIndex + combinedIndex] = dxcsMELTALINManaged[meltalinIndex];
      }

      return combinedConnArray;
    }

    /// <summary>
    /// Invoked when the data connection dialog need to filter on sources.
    /// </summary>
    /// <param name="source">
    /// Data source
    /// </param>
    /// <param name="provider">
    /// Data provider
    /// </param>
    /// <returns>
    /// True: Source is supported.
    /// False: Not supported.
    /// </returns>
    private static bool DataSourceFilter(Guid source, Guid provider)
    {
      if (OracleProviderConstants.s_vAssociatedSourceGuid.CompareTo(source) != 0)
      {
        return false;
      }
      return true;
    }
    
    /// <summary>
    /// Find an Oracle connection by its identifier.
    /// </summary>
    /// <param name="connId">
    /// The connection identifier.
    /// </param>
    /// <returns>
    /// The found connection or null.
    /// </returns>
    public static OracleUILConn FindPackageConnection(string connId)
    {
      IVsDataExplorerConnection dataExpConn = FindExplorerConnection(connId);
      if (dataExpConn != null)
      {
        IVsDataConnection conn = dataExpConn.Connection;

        // Get the data connection support reference.
        OracleProviderConnectionSupport ocs = conn.GetService(typeof(IVsDataConnectionSupport)) as
                                              OracleProviderConnectionSupport;
        return ocs.UILConnection;
      }
      return null;
    }

    /// <summary>
    /// Find an Oracle connection by its name.
    /// </summary>
    /// <param name="connName">
    /// The connection name.
    /// </param>
    /// <returns>
    /// The found connection or null.
    /// </returns>
    public static OracleUILConn FindPackageConnectionByName(string connName)
    {
      OracleUILConn conn = null;

      foreach (IVsDataExplorerConnection dataExpConn in DataExplorerConnectionManager.Connections.Values)
      {
        if (OracleProviderConstants.s_vProviderGuid.CompareTo(dataExpConn.Provider) == 0)
        {
          OracleProviderConnectionSupport ocs = dataExpConn.Connection.GetService(typeof(IVsDataConnectionSupport))
                                                as OracleProviderConnectionSupport;
          conn = ocs.UILConnection;
          if (conn.Name == connName)
          {
            return conn;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Finds a connection of either provider by its explorer display name, making sure it is connected.
    /// </summary>
    /// <param name="connName">
    /// The connection name.
    /// </param>
    /// <returns>
    /// The found connection or null.
    /// </returns>
    public static OracleUILConn GetPackageConnectionByName(string connName)
    {
      OracleUILConn conn = null;

      foreach (IVsDataExplorerConnection dataExpConn in DataExplorerConnectionManager.Connections.Values)
      {
        if (OracleProviderConstants.s_vProviderGuid.CompareTo(dataExpConn.Provider) == 0 ||
            OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid.CompareTo(dataExpConn.Provider) == 0)
        {
          if (connName == dataExpConn.DisplayName)
          {
            // NOTE: This call is done because by default ConnectionNode.Connection is null and is only
            //       populated when the View is refreshed.
            dataExpConn.Connection.EnsureConnected();
            OracleProviderConnectionSupport ocs = dataExpConn.Connection.GetService(typeof(IVsDataConnectionSupport))
                                                       as OracleProviderConnectionSupport;
            conn = ocs.UILConnection;
            return conn;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Find an explorer connection by its identifier and provider.
    /// </summary>
    /// <param name="connId">
    /// The connection identifier.
    /// </param>
    /// <param name="provider">
    /// The provider.
    /// </param>
    /// <returns>
    /// The found connection or null.
    /// </returns>
    public static IVsDataExplorerConnection FindExplorerProviderConnection(string connId, Guid provider)
    {
      DbProvider meltalin = null;

      foreach (IVsDataExplorerConnection dataExpConn in GetExplorerProviderConnections(provider))
      {
        meltalin = GetDbProvider(dataExpConn);

        // The identifier match ignores case. Connections with an unknown provider are skipped.
        if (meltalin != null &&
            String.Compare(new OracleProviderConnectionProperties(meltalin,
              DataProtection.DecryptString(dataExpConn.EncryptedConnectionString)).ConnectionPropertiesAccessor.Identifier,
              connId, StringComparison.InvariantCultureIgnoreCase) == 0)
        {
          return dataExpConn;
        }
      }
      return null;
    }

    /// <summary>
    /// Find an explorer connection by its identifier.
    /// </summary>
    /// <param name="connId">
    /// The connection identifier.
    /// </param>
    /// <returns>
    /// The found connection or null.
    /// </returns>
    public static IVsDataExplorerConnection FindExplorerConnection(string connId)
    {
      DbProvider meltalin = null;

      foreach (IVsDataExplorerConnection dataExpConn in GetExplorerOracleConnections())
      {
        meltalin = GetDbProvider(dataExpConn);

        if (meltalin != null &&
            String.Compare(new OracleProviderConnectionProperties(meltalin,
              DataProtection.DecryptString(dataExpConn.EncryptedConnectionString)).ConnectionPropertiesAccessor.Identifier,
              connId, StringComparison.InvariantCultureIgnoreCase) == 0)
        {
          return dataExpConn;
        }
      }
      return null;
    }

    /// <summary>
    /// Retrieves an IVsDataExplorerConnection persistent data object.
    /// </summary>
    /// <param name="dataExpConn">The explorer connection.</param>
    public static OracleConnectionPersistentData GetProviderConnectionPersistentData(IVsDataExplorerConnection dataExpConn)
    {
      OracleConnectionPersistentData ocpd = null;
      try
      {
        DbProvider meltalin = GetDbProvider(dataExpConn);

        if (meltalin != null)
        {
          OracleProviderConnectionProperties oraConnProps = new OracleProviderConnectionProperties(
                GetDbProvider(dataExpConn), DataProtection.DecryptString(dataExpConn.EncryptedConnectionString));
          string connString = oraConnProps.ConnectionPropertiesAccessor.ToSafeString();
          ocpd = OracleProviderPersistentData.ProviderConnectionPersistentData.ConnectionPersistentDataDictionary
            [new OracleProviderConnectionString(connString, meltalin)];
        }
      }
      catch
      {
         ocpd = null;
      }
      return ocpd;
    }

    /// <summary>
    /// Get the Oracle connection identifier from its name.
    /// </summary>
    /// <param name="connName">
    /// The connection name.
    /// </param>
    /// <returns>
    /// The identifier.
    /// </returns>
    public static string GetExplorerConnectionIdFromConnectionName(string connName)
    {
      DbProvider meltalin = null;

      foreach (IVsDataExplorerConnection dataExpConn in GetExplorerOracleConnections())
      {
        // Names match exactly by current culture, and the first match wins.
        if (String.Compare(dataExpConn.DisplayName, connName, StringComparison.CurrentCulture) == 0)
        {
          meltalin = GetDbProvider(dataExpConn);
          return meltalin != null ? new OracleProviderConnectionProperties(meltalin, DataProtection.DecryptString(dataExpConn.EncryptedConnectionString))
            .ConnectionPropertiesAccessor.Identifier : null;
        }
      }
      return null;
    }

    /// <summary>
    /// Get the identifiers of all connections in the wizard cache.
    /// </summary>
    /// <returns>
    /// An array of connection identifiers.
    /// </returns>
    public static string[] GetExplorerOracleConnectionIdentifierList()
    {
      IVsDataExplorerConnection[] dxcs = GetExplorerOracleConnections();

      if (dxcs == null)
      {
        return new string[0];
      }

      DbProvider meltalin = null;

      string[] connArray = new String[dxcs.Length];
      int index = 0;

      foreach (IVsDataExplorerConnection dataExpConn in dxcs)
      {
        meltalin = GetDbProvider(dataExpConn);

        if (meltalin != null)
        {
          // Connections without a known provider leave a null slot at the end of the array.
          connArray[index++] = new OracleProviderConnectionProperties(meltalin,
            DataProtection.DecryptString(dataExpConn.EncryptedConnectionString)).ConnectionPropertiesAccessor.Identifier;
        }
      }
      return connArray;
    }

    /// <summary>
    /// Gets all the MELTALIN connections in the VisualStudio Database Explorer.
    /// </summary>
    /// <param name="providerGuid">The provider whose connections are listed.</param>
    public static string[] GetExplorerOracleConnectionNameList(Guid providerGuid)
    {
      IVsDataExplorerConnection[] dxcs = GetExplorerProviderConnections(providerGuid);

      if (dxcs == null)
      {
        return new string[0];
      }

      string[] connArray = new String[dxcs.Length];
      int index = 0;
      foreach (IVsDataExplorerConnection dataExpConn in dxcs)
      {
        connArray[index++] = dataExpConn.DisplayName;
      }
      return connArray;
    }

    /// <summary>
    /// Get the names of all connections in the wizard cache.
    /// </summary>
    /// <returns>
    /// An array of connection names.
    /// </returns>
    public static string[] GetExplorerOracleConnectionNameList()
    {
      IVsDataExplorerConnection[] dxcs = GetExplorerOracleConnections();

      if (dxcs == null)
      {
        return new string[0];
      }

      string[] connArray = new String[dxcs.Length];
      int index = 0;
      foreach (IVsDataExplorerConnection dataExpConn in dxcs)
      {
        connArray[index++] = dataExpConn.DisplayName;
      }
      return connArray;
    }

    /// <summary>
    /// Get the debug order for the identified connection.
    /// </summary>
    /// <param name="connId">The identifier of the target connection.</param>
    /// <returns>The current debug order. -1 if the connection is not found.</returns>
    public static int GetExplorerOracleConnectionDebugOrder(string connId)
    {
      int order = -1;

      IVsDataExplorerConnection conn = FindExplorerConnection(connId);
      if (conn != null)
      {
        OracleConnectionPersistentData ocpd = GetProviderConnectionPersistentData(conn);
        if (ocpd != null)
        {
          order = ocpd.ConnectionDataProperties.DebugOrder;
        }
      }
      return order;
    }

    /// <summary>
    /// Set the debug order for the identified connection.
    /// </summary>
    /// <param name="connId">The identifier of the target connection.</param>
    /// <param name="orderToSet">The order to set.</param>
    public static void SetExplorerOracleConnectionDebugOrder(string connId, int orderToSet)
    {
      IVsDataExplorerConnection conn = FindExplorerConnection(connId);
      if (conn != null)
      {
        OracleConnectionPersistentData ocpd = GetProviderConnectionPersistentData(conn);
        if (ocpd != null)
        {
          ocpd.ConnectionDataProperties.DebugOrder = orderToSet;
        }
      }
    }

    /// <summary>
    /// List all connections and their debug orders.
    /// </summary>
    /// <returns>The list of connections and their debug orders.</returns>
    public static object[] GetExplorerOracleConnectionDebugOrderList(ArrayList sortedItems)
    {
      ArrayList zeroes = new ArrayList();
      ArrayList other = new ArrayList();
      OracleUIVOptionsPLSQLDebugPage.AvailableConnectionsItem item;

      DbProvider meltalin = null;
      int order;
      foreach (IVsDataExplorerConnection dataExpConn in GetExplorerOracleConnections())
      {
        OracleConnectionPersistentData ocpd = GetProviderConnectionPersistentData(dataExpConn);
        if (ocpd != null)
        {
          meltalin = GetDbProvider(dataExpConn);

          if (meltalin != null)
          {
            item = new OracleUIVOptionsPLSQLDebugPage.AvailableConnectionsItem();
            item.ConnName = dataExpConn.DisplayName;
            order = ocpd.ConnectionDataProperties.DebugOrder;
            item.OraProvConnDebugProperties.DebugOrder = order;
            item.OraProvConnDebugProperties.ConnId = new OracleProviderConnectionProperties(meltalin,
              DataProtection.DecryptString(dataExpConn.EncryptedConnectionString)).ConnectionPropertiesAccessor.Identifier;
            if (order == 0)
            {
              zeroes.Add(item);
            }
            else
            {
              // The list holds only the non-zero orders, kept in ascending order. A miss returns
              // the bitwise complement of the insertion index, and ~ turns it back. For example,
              // with orders {2,5} and a new order 3, BinarySearch gives ~1, so both lists get the
              // new entry at index 1.
              int pointer = other.BinarySearch(order);
              if (pointer < 0)
              {
                pointer = ~pointer;
              }
              other.Insert(pointer, order);
              // The item goes into sortedItems at the index taken from the parallel 'other' list.
              // The caller's list therefore has to hold only items added here, or the two lists
              // fall out of step.
              sortedItems.Insert(pointer, item);
            }
          }
        }
      }

      // Only the connections with debug order 0 are returned, in explorer order. Connections with
      // a non-zero order reach the caller only through sortedItems.
      object[] lvis = new object[zeroes.Count];
      if (zeroes.Count > 0)
      {
        zeroes.CopyTo(lvis);
      }
      return lvis;
    }

    /// <summary>
    /// Returns the connection strings in the .designer.cs file given the connection context.
    /// </summary>
    /// <param name="connName">
    /// The connection context named connection.
    /// </param>
    /// <param name="strDisplayConnString">The display form of the connection string.</param>
    /// <param name="strConnString">The connection string.</param>
    public static bool GetConnectionString(string connName, out string strDisplayConnString, out string strConnString)
    {
      OracleProviderConnectionProperties oraConnProps = null;
      GetConnectionString(connName, out strDisplayConnString, out strConnString, out oraConnProps);
      if (oraConnProps == null)
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Returns the connection strings in the .designer.cs file and the MELTALIN.NET connection properties bag given the connection context.
    /// </summary>
    /// <param name="connName">
    /// The connection context named connection.
    /// </param>
    /// <param name="strDisplayConnString">The display form of the connection string.</param>
    /// <param name="strConnString">The connection string.</param>
    /// <param name="oraConnProps">The connection properties.</param>
    public static void GetConnectionString(string connName, out string strDisplayConnString, out string strConnString,
      out OracleProviderConnectionProperties oraConnProps)
    {
      strDisplayConnString = null;
      strConnString = null;
      oraConnProps = null;
      DbProvider meltalin = null;

      IVsDataExplorerConnection[] dxcs = GetExplorerOracleConnections();

      foreach (IVsDataExplorerConnection dataExpConn in dxcs)
      {
        // This is an ordinal-sensitive match on the display name, and the first match ends the
        // loop.
        if (dataExpConn.DisplayName.CompareTo(connName) == 0)
        {
          meltalin = GetDbProvider(dataExpConn);

          if (meltalin == null)
          {
            break;
          }

          oraConnProps = new OracleProviderConnectionProperties(
            meltalin, DataProtection.DecryptString(dataExpConn.EncryptedConnectionString));

          if (oraConnProps == null)
          {
            break;
          }

          strDisplayConnString = oraConnProps.ConnectionPropertiesAccessor.ToDisplayString();
          // Pooling is switched off only in the copy written to strConnString. The display string
          // is taken first, so it still shows the stored pooling setting.
          oraConnProps.Pooling = false;
          strConnString = oraConnProps.ConnectionPropertiesAccessor.ToString();

          break;
        }
      }
      return;
    }

    /// <summary>
    /// Returns the list of connection names for all MELTALIN.NET connections in the VS SE.
    /// </summary>
    /// <param name="bOnlySysdbaConns">Whether only SYSDBA connections are returned.</param>
    /// <param name="connArray">The connection names.</param>
    public static void GetConnectionNamesFromSE(Boolean bOnlySysdbaConns, out String[] connArray)
    {
      GetConnectionNamesFromSE(bOnlySysdbaConns, OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType.OracleAllProviders, out connArray);
    }

    /// <summary>
    /// Returns the list of connection names from one or all MELTALIN.NET connections in the VS SE.
    /// </summary>
    /// <param name="bOnlySysdbaConns">Whether only SYSDBA connections are returned.</param>
    /// <param name="providerType">Which .NET provider to limit the list of returned connections.</param>
    /// <param name="connArray">The connection names.</param>
    public static void GetConnectionNamesFromSE(Boolean bOnlySysdbaConns, OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType providerType, out String[] connArray)
    {
      connArray = new String[0];
      IVsDataExplorerConnection[] dxcsAll = GetExplorerOracleConnections();

      if (dxcsAll == null || dxcsAll.Length == 0)
      {
        return;
      }

      DbProvider meltalin = null;
      ArrayList list = new ArrayList();

      foreach (IVsDataExplorerConnection dataExpConn in dxcsAll)
      {
        switch (providerType)
        {
          case OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType.Oracle_DDEX_2_0_Unmanaged_Provider:
            if (dataExpConn.Provider != OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid)
              continue;
            break;
          case OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType.Oracle_DDEX_2_0_Managed_Provider:
            if (dataExpConn.Provider != OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid)
              continue;
            break;
          case OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType.Oracle_DDEX_2_0_Provider:
            if (dataExpConn.Provider != OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid && dataExpConn.Provider != OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid)
              continue;
            break;
          case OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType.Oracle_DDEX_1_0_Provider:
            if (dataExpConn.Provider != OracleProviderInterfaceProviderConstants.s_vMELTALINProvider)
              continue;
            break;
        }
        meltalin = GetDbProvider(dataExpConn);
        if (meltalin != null)
        {
          if (bOnlySysdbaConns)
          {
            OracleProviderConnectionProperties ocs = new OracleProviderConnectionProperties(meltalin,
              DataProtection.DecryptString(dataExpConn.EncryptedConnectionString));
            if (String.Compare(ocs.DBAPrivilege, "SYSDBA", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
              // Possibly redundant, but for extra safety.
              list.Add(dataExpConn.DisplayName);
            }
            ocs = null;
          }
          else
          {
            list.Add(dataExpConn.DisplayName);
          }
        }
      }

      // Convert array list to a string array of connection names
      if (list.Count > 0)
      {
        connArray = new string[list.Count];
        list.CopyTo(connArray);
        // Names are returned sorted. The ID and name lists below keep explorer order instead, so
        // their pairs stay aligned.
        Array.Sort(connArray);
        list = null;
      }
      dxcsAll = null;
    }


    /// <summary>
    /// Returns the list of connection name and its connection ID for all MELTALIN.NET connections in the VS SE.
    /// </summary>
    /// <param name="bOnlySysdbaConns">if only SYS connection name and ID to be returned (SYSDBA and SYSOPER need revisit)</param>
    /// <param name="connIds">string array list of the Connection ID (example: MELTALIN3 ....)</param>
    /// <param name="connNames">string array list of the Connection names (the name in Server Explorer)</param>
    public static void GetConnectionIdsNamesFromSE(bool bOnlySysdbaConns, out string[] connIds, out string[] connNames)
    {
      GetConnectionIdsNamesFromSE(bOnlySysdbaConns, OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType.OracleAllProviders, out connIds, out connNames);
    }

    /// <summary>
    /// Returns the list of connection name from one or all MELTALIN.NET connections in the VS SE.
    /// </summary>
    /// <param name="bOnlySysdbaConns">if only SYS connection name and ID to be returned (SYSDBA and SYSOPER need revisit)</param>
    /// <param name="providerType">which .NET provider to limit the list of returned connections</param>
    /// <param name="connIds">string array list of the Connection ID (example: MELTALIN3 ....)</param>
    /// <param name="connNames">string array list of the Connection names (the name in Server Explorer)</param>
    public static void GetConnectionIdsNamesFromSE(bool bOnlySysdbaConns, OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType providerType, 
      out string[] connIds, out string[] connNames)
    {
      connIds = new string[0];
      connNames = new string[0];
      IVsDataExplorerConnection[] dxcsAll = GetExplorerOracleConnections();

      if (dxcsAll == null || dxcsAll.Length == 0)
      {
        return;
      }

      DbProvider meltalin = null;
      ArrayList listId = new ArrayList();
      ArrayList listName = new ArrayList();

      OracleProviderConnectionProperties ops;
      foreach (IVsDataExplorerConnection dataExpConn in dxcsAll)
      {
        switch (providerType)
        {
          case OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType.Oracle_DDEX_2_0_Unmanaged_Provider:
            if (dataExpConn.Provider != OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid)
              continue;
            break;
          case OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType.Oracle_DDEX_2_0_Managed_Provider:
            if (dataExpConn.Provider != OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid)
              continue;
            break;
          case OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType.Oracle_DDEX_2_0_Provider:
            if (dataExpConn.Provider != OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid && dataExpConn.Provider != OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid)
              continue;
            break;
          case OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType.Oracle_DDEX_1_0_Provider:
            if (dataExpConn.Provider != OracleProviderInterfaceProviderConstants.s_vMELTALINProvider)
              continue;
            break;
        }
        meltalin = GetDbProvider(dataExpConn);
        if (meltalin != null)
        {
          ops = new OracleProviderConnectionProperties(meltalin,
              DataProtection.DecryptString(dataExpConn.EncryptedConnectionString));

          if (bOnlySysdbaConns)
          {
            if (String.Compare(ops.DBAPrivilege, "SYSDBA", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
              // Possibly redundant, but for extra safety.
              listId.Add(ops.ConnectionPropertiesAccessor.Identifier);
              listName.Add(dataExpConn.DisplayName);
            }
          }
          else
          {
            listId.Add(ops.ConnectionPropertiesAccessor.Identifier);
            listName.Add(dataExpConn.DisplayName);
          }
        }
      }

      // Convert array list to a string array of connection names
      connIds = new string[listId.Count];
      listId.CopyTo(connIds);
      connNames = new string[listName.Count];
      listName.CopyTo(connNames);
      listId = null;
      listName = null;
      dxcsAll = null;
    }

    /// <summary>
    /// Return the UILConected by connId
    /// </summary>
    /// <param name="connId">The connection identifier.</param>
    public static OracleUILConn GetUILConnection(string connId)
    {
      // Get UILConn from connection ID.
      OracleUILConn uilConn = null;
      IVsDataExplorerConnection dataExpConn = FindExplorerConnection(connId);
      if (dataExpConn != null)
      {
        IVsDataConnection connection = dataExpConn.Connection;
        connection.EnsureConnected();

        // Get the data connection support reference.
        OracleProviderConnectionSupport ocs = connection.GetService(typeof(IVsDataConnectionSupport)) as
                                              OracleProviderConnectionSupport;
        uilConn = ocs.UILConnection;
      }

      return uilConn;
    }


    public static IVsDataExplorerConnection AddConnection(string connName, string connString,
        bool bIsConnStringEncrypted, bool bRefresh)
    {
      IVsDataExplorerConnection dataExpConn = null;

      try
      {
        // Create encrypted connection string for checking SE's data connection pool
        if (!bIsConnStringEncrypted)
        {
          connString = DataProtection.EncryptString(connString);
          bIsConnStringEncrypted = true;
        }

        dataExpConn = DataExplorerConnectionManager.FindConnection(
          OracleProviderConstants.s_vProviderGuid, connString, bIsConnStringEncrypted);

        if (dataExpConn == null)
        {
          // The managed provider is searched too, but new connections are always added under the
          // unmanaged provider.
          dataExpConn = DataExplorerConnectionManager.FindConnection(
            OracleProviderConstants.s_vProviderThinGuid, connString, bIsConnStringEncrypted);

          if (dataExpConn == null)
          {
            dataExpConn = DataExplorerConnectionManager.AddConnection(connName,
                          OracleProviderConstants.s_vProviderGuid, connString, bIsConnStringEncrypted);
          }
        }

        if (dataExpConn != null)
        {
          if (bRefresh)
          {
            dataExpConn.ConnectionNode.Refresh(false);
          }          
        }

        // Confirm connection exists and is currently open. 
        if (dataExpConn != null && dataExpConn.Connection.State != DataConnectionState.Open)
        {
          // Some sort of failure, I've seen ODT connection node not in proper state after LogOn => failed.
          dataExpConn = null;
        }
      }
      catch(Exception e)
      {
        OracleSVCDbg.WriteLine(e);
        dataExpConn = null;
      }
      
      return dataExpConn;
    }

    /// <summary>
    /// Display tracing message header.
    /// </summary>
    /// <param name="connName">The connection name.</param>
    public static void DisplayStatementTracing(string connName)
    {
      // Tracing is skipped below level 1.
      if (OracleUILGlobal.VSGPkg.TraceLevel < 1)
      {
        return;
      }
      if (connName != null && connName != string.Empty)
      {
        // Get current method
        StackFrame sf = new StackFrame(1, true);
        MethodBase mb = sf.GetMethod();

        OracleUILHelper.DisplayStatementTracingHeader(
          new StatementTracingEventArgs("ODT",
          mb.DeclaringType.Name, mb.Name, null, null)
          );
      }
    }

    /// <summary>
    /// Gives the statement tracing text of a connection; false when tracing is off.
    /// </summary>
    public static bool GetStatementTraceInfo(string connName, ref string tracing)
    {
      if (OracleUILGlobal.VSGPkg.TraceLevel < 1 || String.IsNullOrEmpty(connName))
      {
        return false;
      }
      tracing = connName;
      return true;
    }

    #region DirDbg support codes - ported from 3.3.7
    
    internal static void StartDebuggerForDirDbg(OracleProviderConnectionSupport ocs, OracleUILConnCtx connCtx,
            OracleVSGDebugType debugType, OracleVSGDirectDebugMode debugMode, string schemaName, string objectName)
    {
      StartDebuggerForDirDbg(ocs, connCtx, debugType, debugMode, schemaName, objectName, null, null);
    }

    /// <summary>
    ///  better to be called only when debugType == ODTDebugType.DIRDBG ||
    ///  debugType == ODTDebugType.IDEDIRDBG.
    ///  NOTE:
    ///  parentObjectOwnerSchemaName and parentObjectName are optional - OK to pass (null, null).
    /// </summary>
    internal static void StartDebuggerForDirDbg(OracleProviderConnectionSupport ocs, OracleUILConnCtx connCtx,
            OracleVSGDebugType debugType, OracleVSGDirectDebugMode debugMode, string schemaName, string objectName,
            string parentObjectOwnerSchemaName, string parentObjectName)
    {
      // Check whether or not this is local database, then decided to find my IP address or not
      bool bUseMyIPAddress = false;
      OracleProviderConnectionProperties oraConnProps = new OracleProviderConnectionProperties(
        ocs.OracleDbProvider, ocs.ConnectionString);

      var server = oraConnProps.DataSource;
      // With no data source, the local IP address is used.
      if (string.IsNullOrEmpty(server))
      {
        bUseMyIPAddress = true;
      }

      // Get Local IP Address and assigned port for debugger remoting.
      ushort nPriority = 0;
      ushort debuggerPort = 0;
      IPAddress ipAddr = null;
      OracleUILHelper.GetHostIPandPort(out nPriority, out debuggerPort, ref ipAddr, OracleUILHelper.UseIPv4AddressOnly(connCtx.UILConn.OmoConn.ServerVersion), bUseMyIPAddress);
      // Debugging starts only when a host address, a port and a priority were all obtained.
      // Otherwise it is silently skipped.
      if (nPriority > 0 && debuggerPort > 0 && ipAddr != null)
      {
        OracleVSGDebugHost debugHost = VSGPkg.VSGDebugHost;
        debugHost.DebugIPAddress = ipAddr;
        debugHost.StartDebuggerForDirDbg(connCtx.UILConn.Id, debugType, debugMode,
            schemaName, objectName, parentObjectOwnerSchemaName, parentObjectName);
      }
    }

    #endregion
    
    #region Object Explorer Object Conversion Code

    private static void InitProviderObjectTypeToPrivilegeNodeTypeMapping()
    {
      Hashtable mapping = new Hashtable(30);

      mapping.Add("OracleConnection", OracleUILPrivilegesDialog.ObjectTypeOfNode.Connection);
      mapping.Add("Tables", OracleUILPrivilegesDialog.ObjectTypeOfNode.Table);
      mapping.Add("Table", OracleUILPrivilegesDialog.ObjectTypeOfNode.Table);
      mapping.Add("Views", OracleUILPrivilegesDialog.ObjectTypeOfNode.View);
      mapping.Add("View", OracleUILPrivilegesDialog.ObjectTypeOfNode.View);
      mapping.Add("Procedures", OracleUILPrivilegesDialog.ObjectTypeOfNode.Procedure);
      mapping.Add("Procedure", OracleUILPrivilegesDialog.ObjectTypeOfNode.Procedure);
      mapping.Add("Functions", OracleUILPrivilegesDialog.ObjectTypeOfNode.Function);
      mapping.Add("Function", OracleUILPrivilegesDialog.ObjectTypeOfNode.Function);
      mapping.Add("Synonyms", OracleUILPrivilegesDialog.ObjectTypeOfNode.Synonym);
      mapping.Add("Synonym", OracleUILPrivilegesDialog.ObjectTypeOfNode.Synonym);
      mapping.Add("Sequences", OracleUILPrivilegesDialog.ObjectTypeOfNode.Sequence);
      mapping.Add("Sequence", OracleUILPrivilegesDialog.ObjectTypeOfNode.Sequence);
      mapping.Add("Packages", OracleUILPrivilegesDialog.ObjectTypeOfNode.Package);
      mapping.Add("Package", OracleUILPrivilegesDialog.ObjectTypeOfNode.Package);
      mapping.Add("UserDefinedTypes", OracleUILPrivilegesDialog.ObjectTypeOfNode.UserDefinedType);
      mapping.Add("UserDefinedType", OracleUILPrivilegesDialog.ObjectTypeOfNode.UserDefinedType);

      // Schemas are treated as users.
      mapping.Add("Users", OracleUILPrivilegesDialog.ObjectTypeOfNode.User);
      mapping.Add("Schemas", OracleUILPrivilegesDialog.ObjectTypeOfNode.User);
      mapping.Add("User", OracleUILPrivilegesDialog.ObjectTypeOfNode.User);
      mapping.Add("Schema", OracleUILPrivilegesDialog.ObjectTypeOfNode.User);

      mapping.Add("Roles", OracleUILPrivilegesDialog.ObjectTypeOfNode.Role);
      mapping.Add("Role", OracleUILPrivilegesDialog.ObjectTypeOfNode.Role);
      mapping.Add("Queues", OracleUILPrivilegesDialog.ObjectTypeOfNode.Queue);
      mapping.Add("Queue", OracleUILPrivilegesDialog.ObjectTypeOfNode.Queue);
      mapping.Add("QueueTables", OracleUILPrivilegesDialog.ObjectTypeOfNode.QueueTable);
      mapping.Add("QueueTable", OracleUILPrivilegesDialog.ObjectTypeOfNode.QueueTable);

      s_vProviderObjectTypeToPrivilegeNodeTypeMapping = mapping;
    }

    internal static ICollection GetFilteredObjects(Oracle.Management.Omo.CollectionBase collToFilter, OracleUILConnCtx connCtx,
      OracleProviderConnectionSupport cs, OracleFilterCategoryType filterCategoryType, OracleDDEXObjectTypes DDEXObjectType,
      string strActiveSchema)
    {
      // Two more params: category type and omo ddex object type are added for this signature.
      // We need to filter collection here to work around view issue with saving loading filter.
      // For now, this only applies to none persisted viewModes (objectmodes).
      ICollection filteredColl;

      string filterString = null;

      // Read all filters from connection persistent data associated with ConnectionSupport.
      OracleCategoryFilter filter = cs.ConnectionPersistentData.
        CategoryFiltersDictionary[filterCategoryType];

      // verify we should filter it (not disabled or null)
      if (filter != null && !filter.Disabled)
      {
        filterString = filter.FilterString;
      }

      // Columns are always filtered, even without a filter string, so schema scoping still
      // applies.
      if (filterString == null && DDEXObjectType != OracleDDEXObjectTypes.OraDDEX_TableColumn)
      {
        filteredColl = collToFilter;
      }
      else
      {
        filteredColl = connCtx.UILConn.OmoConn.GetFilterdObjects(collToFilter, DDEXObjectType, filterString, strActiveSchema);
      }
      return filteredColl;
    }

    #endregion    

    #region VS Helper Methods

    //Make the VisualStudio Util method available within the assembly
    internal static string GetAppConfigforActiveEntityDesigner()
    {
      return OracleProviderInterfaceUtilities.GetAppConfigforActiveEntityDesigner();
    }

    //Make the VisualStudio Util method available within the assembly
    internal static Boolean IsInAddFunctionImportDialog()
    {
      return OracleProviderInterfaceUtilities.IsInAddFunctionImportDialog();
    }
    #endregion

    internal static DbProvider GetDbProvider(IVsDataExplorerConnection dataExpConn)
    {
      DbProvider meltalin = null;
      if (dataExpConn != null)
      {
        if (dataExpConn.Provider == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid)
        {
          meltalin = DbProvider.OracleDataAccessDbProvider;
        }
        else if (dataExpConn.Provider == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid)
        {
          meltalin = DbProvider.OracleManagedDataAccessDbProvider;
        }
      }
      return meltalin;
    }

    #region Oracle DataSource Enumeration
    /// <summary>
    /// Get the list of MELTALIN.NET connections from tnsnames.ora file.
    /// </summary>
    /// <param name="dbProvider">The data provider.</param>
    internal static System.Data.DataTable GetDataSources(DbProvider dbProvider)
    {
      return dbProvider.GetDbProviderDataSources();
    }

    /// <summary>
    /// Retrieves the datasource names from the tnsnames file located in appConfig
    /// </summary>    
    /// <param name="dbProvider">The data provider.</param>
    /// <param name="isLocalDbInstance">Always set to false.</param>
    /// <returns>datasources array</returns>
    internal static String[] GetDataSourceNames(DbProvider dbProvider, out Boolean isLocalDbInstance)
    {
      isLocalDbInstance = false;
      string[] dataSources = new String[0];

      ArrayList dataSourceNames = dbProvider.GetDbProviderDataSourceNames();

      if (dataSourceNames.Count > 0)
      {
        dataSources = (string[])dataSourceNames.ToArray(typeof(string));
      }

      return dataSources;
    }

    internal static List<string> GetDataSourceNames(DbProvider dbProvider, string filePath)
    {
      Hashtable hdataSources = dbProvider.GetDbProviderDataSources(filePath);
      List<string> availableDataSources = new List<string>();
      if (hdataSources != null)
      {
        foreach (string key in hdataSources.Keys)
        {
          // These internal entries are hidden from the list of data sources.
          if (!key.StartsWith("EXTPROC_CONNECTION_DATA", StringComparison.InvariantCultureIgnoreCase)
            && !key.StartsWith("ORACLR_CONNECTION_DATA", StringComparison.InvariantCultureIgnoreCase))
          {
            availableDataSources.Add(key);
          }
        }
      }
      return availableDataSources;
    }

    internal static string GetDefaultTnsNamesDotOraDirectory(DbProvider dbProvider)
    {
      string defaultTnsNamesDotOraDir = string.Empty;

      defaultTnsNamesDotOraDir = dbProvider.GetDefaultTnsNamesDotOraDirectory();
      if (!string.IsNullOrEmpty(defaultTnsNamesDotOraDir))
      {
        defaultTnsNamesDotOraDir = defaultTnsNamesDotOraDir.Replace("\\\\", "\\").Replace("/", "\\").ToLower(CultureInfo.InvariantCulture);
      }
      return defaultTnsNamesDotOraDir;
    }

    internal static string GetTnsNamesSearchPath(DbProvider dbProvider)
    {
      string tnsNamesSearchPath = string.Empty;

      tnsNamesSearchPath = dbProvider.GetDefaultTnsNamesDotOraDirectory();
      if (string.IsNullOrEmpty(tnsNamesSearchPath))
      {
        bool useDefaultDirectory = false;
        ArrayList dirList = dbProvider.GetTnsNamesSearchPath(out useDefaultDirectory);
        if (dirList != null && dirList.Count > 0)
        {
          tnsNamesSearchPath = dirList[0] as string;
        }
      }

      if (!string.IsNullOrEmpty(tnsNamesSearchPath))
      {
        tnsNamesSearchPath = tnsNamesSearchPath.Replace("\\\\", "\\").Replace("/", "\\").ToLower(CultureInfo.InvariantCulture);
      }
      return tnsNamesSearchPath;
    }

  internal static bool IsManagedProvider(DbProvider dbProvider)    
  {
    return dbProvider== DbProvider.OracleManagedDataAccessDbProvider;
  }


    /// <summary>
    /// Parse TNS datasource with EZConnect values
    /// </summary>
    /// <param name="dataSource">The data source to parse.</param>
    internal static Dictionary<int, string> ParseEZConnectDataSource(string dataSource)
    {     
      Dictionary<int, string> ezValues = new Dictionary<int, string>(3);
      // Strings of 4 characters or fewer are never parsed. The greedy regex splits at the last ':'
      // followed by digits and '/'. For example, "db:1521/orcl" gives {0:"db",1:"1521",2:"orcl"}.
      if (dataSource.Length > 4)
      {
        var ezConnectRegx_hostNamePortServiceName = "(.+):(\\d+)/(.+)";
        Regex ezConnectRegx = new Regex(ezConnectRegx_hostNamePortServiceName);
        MatchCollection matches = ezConnectRegx.Matches(dataSource);

        if (matches.Count > 0 && matches[0].Groups.Count == 4)
        {
          ezValues[0] = matches[0].Groups[1].Value;
          ezValues[1] = matches[0].Groups[2].Value;
          ezValues[2] = matches[0].Groups[3].Value;            
        }
      }      
      return ezValues;
    }
    
    /// <summary>
    /// Determine and return the connection type for the dataSource given.
    /// </summary>
    /// <param name="dataSource">The data source.</param>
    internal static OracleProviderConnectionType GetConnectionTypeFromDataSource(string dataSource)
    {
      if (string.IsNullOrEmpty(dataSource))
      {
        return OracleProviderConnectionType.Direct;
      }

      // Exactly three parts means EZConnect. Anything else non-empty is treated as TNS.
      if (ParseEZConnectDataSource(dataSource).Keys.Count == 3)
      {
        return OracleProviderConnectionType.EZConnect;
      }
      else
      {
        return OracleProviderConnectionType.TNS;
      }
    }
    #endregion

    /// <summary>
    /// this helper method rremove cached connection node object
    /// focus node is selected first as
    /// -- when focus node is NOT selected, this method raise exception
    /// 'No node has the input focus' in VS. Keep in mind that the only time
    /// Visual Studio has nothing focused is when there are no nodes in the
    /// tree.
    /// </summary>
    /// <param name="vwHrchy">The view hierarchy.</param>
    /// <param name="itemid">The item identifier of the node.</param>
    internal static void DoNodeCleanup(IVsDataViewHierarchy vwHrchy, int itemid)
    {
      //blow away the objects and close this connection
      IVsDataExplorerNode delConnNode = vwHrchy.ExplorerConnection.FindNode(itemid);
      IVsDataObjectStore store = delConnNode.Object.Store;
      IVsDataObjectIdentifier objId = delConnNode.Object.Identifier;
      String typeName = delConnNode.Object.Type.Name;

      // The cached objects are invalidated before the item is discarded, so a later node built for
      // the same object does not reuse stale data.
      store.InvalidateObjects(typeName, objId.ToArray());
      vwHrchy.DiscardItem(itemid);
    }

    /// <summary>
    /// Some CREATE objects require comments to be inserted into the SQL text prior to opening the
    /// Edit dialog box, e.g. PLUGGABLE DATABASE. For others, this method returns an empty string.
    /// </summary>
    /// <param name="oracleScObjectType">The object type.</param>
    /// <param name="objectName">The object name.</param>
    /// <returns>Some initial text containing comments, or an empty string</returns>
    internal static string GetHeaderCommentContents(string oracleScObjectType, string objectName)
    {
      string initialComment = string.Empty;

      if ("PluggableDB" == oracleScObjectType)
      {
        initialComment = string.Format("-- -- Update the following the pluggable database name, administrator name, and\r\n" +
                                       "-- -- administrator password.  Also, update the data file locations of the SEED\r\n" +
                                       "-- -- pluggable database, and new pluggable database in the FILE_NAME_CONVERT\r\n" +
                                       "-- -- clause.  It is recommended that the data files of the new pluggable database\r\n" +
                                       "-- -- be placed in a directory with the same name as the new pluggable database.\r\n" +
                                       "-- -- Make sure that all data files of the seed pluggable database are mapped.", objectName);
      }

      return initialComment;
    }

    internal static bool IsSystemPDB(string pluggableDatabaseName)
    {
      bool bIsSystemPDB = false;
      // The match is on the name only and ignores case.
      bIsSystemPDB = string.Equals("PDB$SEED", pluggableDatabaseName, StringComparison.OrdinalIgnoreCase);

      return bIsSystemPDB;
    }

    // Event Handler to resolve reflection-only assemblies
    private static Assembly ReflectionOnlyAssemblyResolve(object sender, ResolveEventArgs args)
    {
      return Assembly.ReflectionOnlyLoad(args.Name);
    }

    // Simple method to register the event handler
    internal static void RegisterReflectionOnlyAssemblyResolver()
    {
      AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += new ResolveEventHandler(ReflectionOnlyAssemblyResolve);
    }

    // Simple method to unregister the event handler
    internal static void UnRegisterReflectionOnlyAssemblyResolver()
    {
      AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve -= new ResolveEventHandler(ReflectionOnlyAssemblyResolve);
    }

    internal static bool CheckAndConfigureDataProviderVersionsInConfigFile()
    {
      bool bResult = true;

      // Modify data provider version in devenv.exe.config file based on product versions and the provider information in devenv.exe.config file.
      string strConfigFilePath = null;
      XmlDocument docDevenvConfig = null;
      try
      {
        // Read the information from device.exe.config
        docDevenvConfig = Load_DevenvConfiguration_File(out strConfigFilePath);

        // Check if the all data provider versions are the same as supplied assemblies in devenv.exe.config.
        if (bResult = CheckDataProviderVersionInConfigFile(docDevenvConfig))
        {
          // Save the xml modified in memory.
          docDevenvConfig.LoadXml(docDevenvConfig.InnerXml.Replace("\r\n", "\n").Replace("\n", "\r\n"));
          docDevenvConfig.Save(strConfigFilePath);

          // Ask user to restart the VS to make the revised settings in effect.
          OracleUILGlobal.VSGPkg.ShowMessageBox(
              OracleSVCRes.GetString(OracleRESStr.OfficialName),
              OracleSVCRes.GetString(OracleRESStr.MsgVisualStudioConfigFileUpdated),
              0,
              OracleVSGMsgBoxBtns.Ok,
              OracleVSGMsgBoxBtn.Ok,
              OracleVSGMsgBoxIcon.Warning);
        }
      }
      catch
      {
        // Skip any exception while analyzing devenv.exe.config.
      }

      return bResult;
    }

    private static XmlDocument Load_DevenvConfiguration_File(out string configFilePath)
    {
      configFilePath = null;

      Configuration VSExeConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

      if (VSExeConfig == null)
      {
        return null;
      }

      // Specify the location of the VS configuration file through a `path`
      configFilePath = AppDomain.CurrentDomain.BaseDirectory + "devenv.exe.config";
      if (!File.Exists(configFilePath))
      {
        return null;
      }

      // Create memory copy of XML document
      XmlDocument xmlDoc = new XmlDocument();

      // Ignore any white space between element tags.
      xmlDoc.PreserveWhitespace = false;
      // A null resolver stops external DTDs and entities from being fetched while the config is
      // parsed.
      xmlDoc.XmlResolver = null;

      // Prepare the configuration file
      XmlTextReader xmlReader = new XmlTextReader(configFilePath);
      xmlReader.XmlResolver = null;

      // Read the configuration file
      xmlReader.Normalization = true;

      // Load the configuration file
      xmlDoc.Load(xmlReader);

      // Close the stream
      xmlReader.Close();
      return xmlDoc;
    }

    private static bool CheckDataProviderVersionInConfigFile(XmlDocument xmlDoc)
    {
      bool bUnmanagedVersionMatched = true;
      bool bManagedVersionMatched = true;

      string strUnmanagedProviderVersionInConfigFile = null;
      string strManagedProviderVersionInConfigFile = null;
      string strXpath = string.Format("/configuration/system.data/DbProviderFactories");
      XmlNode nodeDbProviderFactories = xmlDoc.SelectSingleNode(strXpath);
      if (nodeDbProviderFactories == null)
        return false;

      // cache the current version info in provider
      string strUnmanagedProviderVersionInProvider = null;
      string strManagedProviderVersionInProvider = null;
      string unmanagedProviderPathInProvider = null;
      string managedProviderPathInProvider = null;

      string unmanagedEFProviderPathInProvider = null;
      string managedEFProviderPathInProvider = null;
      string unmanagedEFProviderVersionInProvider = null;
      string managedEFProviderVersionInProvider = null;
      bool bNoMELTALINInProviderFactory = false;
      bool bNoODPMInProviderFactory = false;

      // Get unmanaged provider version from the DbProviderFactory section and then the corresponding assembly codebase
      // version for the unmanaged provider from .config file.
      GetDataProviderVersionFromDbProviderFactory(xmlDoc, MELTALIN_UNMANAGED_CLIENT_INVARIANT, out strUnmanagedProviderVersionInConfigFile);
      GetDataProviderVersionFromDependentAssembly(xmlDoc, MELTALIN_UNMANAGED_ASSEMBLY_NAME, out strUnmanagedProviderVersionInProvider,
                                                          out unmanagedProviderPathInProvider);
      GetDataProviderVersionFromDependentAssembly(xmlDoc, MELTALIN_UNMANAGED_EF_ASSEMBLY_NAME, out unmanagedEFProviderVersionInProvider,
                                                          out unmanagedEFProviderPathInProvider);
      // The provider counts as absent only when neither the factory entry nor the codeBase version
      // exists. If just one of them exists, CompareVersion reports a mismatch and a rewrite is
      // offered.
      if (strUnmanagedProviderVersionInConfigFile == null && strUnmanagedProviderVersionInProvider == null)
      {
        // MELTALIN.NET Unmanaged is not installed in the dotnet VS
        bNoMELTALINInProviderFactory = true;
      }
      else if (CompareVersion(strUnmanagedProviderVersionInConfigFile, strUnmanagedProviderVersionInProvider) != VersionCompare.Equal)
      {
        bUnmanagedVersionMatched = false;
      }

      // Get managed provider version from the DbProviderFactory section and then the corresponding assembly codebase
      // version for the managed provider from .config file.
      GetDataProviderVersionFromDbProviderFactory(xmlDoc, MELTALIN_MANAGED_CLIENT_INVARIANT, out strManagedProviderVersionInConfigFile);
      GetDataProviderVersionFromDependentAssembly(xmlDoc, MELTALIN_MANAGED_ASSEMBLY_NAME, out strManagedProviderVersionInProvider,
                                                          out managedProviderPathInProvider);
      GetDataProviderVersionFromDependentAssembly(xmlDoc, MELTALIN_MANAGED_EF_ASSEMBLY_NAME, out managedEFProviderVersionInProvider,
                                                          out managedEFProviderPathInProvider);
      if (strManagedProviderVersionInConfigFile == null && strManagedProviderVersionInProvider == null)
      {
        // MELTALIN.NET Managed is not installed in the dotnet VS
        bNoODPMInProviderFactory = true;
      }
      else if (CompareVersion(strManagedProviderVersionInConfigFile, strManagedProviderVersionInProvider) != VersionCompare.Equal)
      {
        bManagedVersionMatched = false;
      }

      // This returns early only when both providers are absent. If one is present, the checks
      // still run and the absent one stays marked as matched.
      if (bNoODPMInProviderFactory)
      {
        if (bNoMELTALINInProviderFactory)
        {
          //Neither MELTALIN.NET Managed nor Unmanaged is installed in DotNet DevEnv, nothing to do
          return false;
        }
      }

      // If there is a mismatch in the version, we need to update the config file.
      if (!bUnmanagedVersionMatched || !bManagedVersionMatched)
      {
        return PromptUserAndModifyConfig(OracleSVCRes.GetString(OracleRESStr.MsgDataProviderVersionMismatchInConfigFile),
          xmlDoc, unmanagedProviderPathInProvider, managedProviderPathInProvider,
          unmanagedEFProviderPathInProvider, managedEFProviderPathInProvider);
      }

      // Since the versions look good in devenv.exe.config, verify we can find and load the assemblies.
      AppDomain AddInFindingAppDomain = null;
      Assembly managedProviderAssemblyNew = null;
      AssemblyName managedProviderAssemblyNameNew = null;
      Assembly managedProviderAssemblyOld = null;
      AssemblyName managedProviderAssemblyNameOld = null;
      Assembly unmanagedProviderAssemblyNew = null;
      AssemblyName unmanagedProviderAssemblyNameNew = null;
      Assembly unmanagedProviderAssemblyOld = null;
      AssemblyName unmanagedProviderAssemblyNameOld = null;

      try
      {
        if (unmanagedProviderPathInProvider != null)
        {
          string existingUnmanagedVersion = null;
          unmanagedProviderAssemblyNew = LoadAssemblyFromProviderPath(unmanagedProviderPathInProvider);
          unmanagedProviderAssemblyNameNew = unmanagedProviderAssemblyNew.GetName();
          // Check whether the meltalin assembly could be loaded from the pathname in the device.exe.config file.
          bUnmanagedVersionMatched = (CompareVersion(strUnmanagedProviderVersionInProvider, unmanagedProviderAssemblyNameNew.Version.ToString()) == VersionCompare.Equal)
                                    && (CheckIfNewerVersionIsBeingSet(xmlDoc,
                                        unmanagedProviderAssemblyNameNew.Version.ToString(),
                                        MELTALIN_UNMANAGED_CLIENT_INVARIANT,
                                        out existingUnmanagedVersion) == VersionCompare.Equal);
        }

        if (bUnmanagedVersionMatched && unmanagedEFProviderPathInProvider != null)
        {
          unmanagedProviderAssemblyOld = LoadAssemblyFromProviderPath(unmanagedEFProviderPathInProvider);
          unmanagedProviderAssemblyNameOld = unmanagedProviderAssemblyOld.GetName();
          bUnmanagedVersionMatched = (CompareVersion(unmanagedEFProviderVersionInProvider, unmanagedProviderAssemblyNameOld.Version.ToString()) == VersionCompare.Equal);
        }

        if (managedProviderPathInProvider != null)
        {
          string existingManagedVersion = null;
          managedProviderAssemblyNew = LoadAssemblyFromProviderPath(managedProviderPathInProvider);
          managedProviderAssemblyNameNew = managedProviderAssemblyNew.GetName();
          // Check whether the meltalin assembly could be loaded from the pathname in the device.exe.config file.
          bManagedVersionMatched = (CompareVersion(strManagedProviderVersionInProvider, managedProviderAssemblyNameNew.Version.ToString()) == VersionCompare.Equal)
                                  && (CheckIfNewerVersionIsBeingSet(xmlDoc,
                                      managedProviderAssemblyNameNew.Version.ToString(),
                                      MELTALIN_MANAGED_CLIENT_INVARIANT,
                                      out existingManagedVersion) == VersionCompare.Equal);
        }

        if (bManagedVersionMatched && managedEFProviderPathInProvider != null)
        {
          managedProviderAssemblyOld = LoadAssemblyFromProviderPath(managedEFProviderPathInProvider);
          managedProviderAssemblyNameOld = managedProviderAssemblyOld.GetName();
          bManagedVersionMatched = (CompareVersion(managedEFProviderVersionInProvider, managedProviderAssemblyNameOld.Version.ToString()) == VersionCompare.Equal);
        }

        //Unable to load the meltalin driver so lets redirect the user to install the correct driver.
        if (!bUnmanagedVersionMatched || !bManagedVersionMatched)
        {
          return PromptUserAndModifyConfig(OracleSVCRes.GetString(OracleRESStr.MsgDataProviderVersionMismatchInConfigFile),
            xmlDoc, unmanagedProviderPathInProvider, managedProviderPathInProvider,
            unmanagedEFProviderPathInProvider, managedEFProviderPathInProvider);
        }

        // Create a sandbox appdomain to test if supplied assemblies are found in GAC
        AddInFindingAppDomain = AppDomain.CreateDomain("ODT");

        if (unmanagedProviderAssemblyNew != null)
        {
          string strPath = unmanagedProviderAssemblyNew.CodeBase;
          unmanagedProviderAssemblyNew = AddInFindingAppDomain.Load(unmanagedProviderAssemblyNew.FullName);
          if (unmanagedProviderAssemblyNew != null)
          {
            // If the version if found in GAC, load the GAC version since the binding will favor GAC version.
            if (unmanagedProviderAssemblyNew.GlobalAssemblyCache)
            {
              bUnmanagedVersionMatched = false;
            }
            else if (string.Compare(strPath, unmanagedProviderAssemblyNew.CodeBase) != 0)
            {
              // CLR will load the assembly from GAC if possible which will result no exception
              bUnmanagedVersionMatched = false;
            }
          }
          else
          {
            // can't find the supplied assebmly in the /config in non-GAC, which is OK
            bUnmanagedVersionMatched = true;
          }
        }

        if (managedProviderAssemblyNew != null)
        {
          string strPath = managedProviderAssemblyNew.CodeBase;
          managedProviderAssemblyNew = AddInFindingAppDomain.Load(managedProviderAssemblyNew.FullName);
          if (managedProviderAssemblyNew != null)
          {
            if (managedProviderAssemblyNew.GlobalAssemblyCache)
            {
              bManagedVersionMatched = false;
            }
            else if (string.Compare(strPath, managedProviderAssemblyNew.CodeBase) != 0)
            {
              // CLR will load the assembly from GAC if possible which will result no exception
              bManagedVersionMatched = false;
            }
          }
          else
          {
            // can't find the supplied assebmly in the /config in non-GAC, which is OK
            bManagedVersionMatched = true;
          }
        }
        if (!bUnmanagedVersionMatched || !bManagedVersionMatched)
        {
          OracleUILGlobal.VSGPkg.ShowMessageBox(
            OracleSVCRes.GetString(OracleRESStr.OfficialName),
            OracleSVCRes.GetString(OracleRESStr.MsgIncompatibleDataProviderLoaded),
            0,
            OracleVSGMsgBoxBtns.Ok,
            OracleVSGMsgBoxBtn.Ok,
            OracleVSGMsgBoxIcon.Warning);
        }
      }
      catch
      {
        // Skip any exception while analyzing devenv.exe.config.
      }
      finally
      {
        if (AddInFindingAppDomain != null)
        {
          AppDomain.Unload(AddInFindingAppDomain);
        }
      }

      // we still need to return false anyway because
      // the config changes made by ODT won't take effect 
      // unless we restart...
      return false;
    }

    private static bool GetDataProviderVersionFromDbProviderFactory(XmlDocument xmlDoc, string providerInvariantName, out string providerVersion)
    {
      providerVersion = null;
      bool bResult = true;
      string xPath = "/configuration/system.data/DbProviderFactories";
      XmlNode nodeDbProviderFactories = xmlDoc.SelectSingleNode(xPath);
      if (nodeDbProviderFactories == null)
      {
        return bResult;
      }

      // Get the Oracle Data Provider for .NET under Provider Under DbProviderFactories under system.data

      string strProviderFullname = null;
      xPath = String.Format("add[@invariant=\"{0}\"]", providerInvariantName);
      XmlElement eleProvider = (XmlElement)nodeDbProviderFactories.SelectSingleNode(xPath);
      if(eleProvider != null)
      {
        strProviderFullname = eleProvider.GetAttribute("type");
        providerVersion = ExtractVersionFromFullName(strProviderFullname);
      }
      else
      {
        bResult = false;
      }
      return bResult;
    }
    
    private static bool GetDataProviderVersionFromDependentAssembly(XmlDocument docData,
      string assemblyName, out string providerVersion, out string providerAssemblyPath)
    {
      providerVersion = null;
      providerAssemblyPath = null;

      string xPath = "//vs:assemblyBinding";
      XmlNamespaceManager xns = new XmlNamespaceManager(docData.NameTable);
      xns.AddNamespace("vs", "urn:schemas-microsoft-com:asm.v1");
      XmlNode node = docData.SelectSingleNode(xPath, xns);
      if (node == null)
      {
        return false;
      }

      xPath = string.Format("vs:dependentAssembly/vs:assemblyIdentity[@name=\"{0}\"]", assemblyName);
      XmlElement eleIndenity = (XmlElement)node.SelectSingleNode(xPath, xns);
      if (eleIndenity != null)
      {
        xPath = "vs:codeBase";
        XmlElement eleCodeBase = (XmlElement)eleIndenity.ParentNode.SelectSingleNode(xPath, xns);
        if (eleCodeBase != null)
        {
          providerVersion = eleCodeBase.GetAttribute("version");
          providerAssemblyPath = eleCodeBase.GetAttribute("href");
        }
      }
      return true;
    }

    internal static string ExtractVersionFromFullName(string assemblyName)
    {
      string providerVersion = null;

      // The non-short-circuit '&' evaluates Length even when assemblyName is null, so a null
      // argument throws. Callers must pass a non-null string.
      if (assemblyName != null & assemblyName.Length > 0)
      {
        // Pattern:
        // "Oracle.DataAccess.Client.OracleClientFactory, Oracle.DataAccess, Version=4.0.1.0, Culture=neutral, PublicKeyToken=89b483f429c47342"

        string[] strItems = assemblyName.Split(',');
        foreach (string item in strItems)
        {
          if (item.Trim().StartsWith("Version"))
          {
            providerVersion = item.Split('=')[1].Trim();
            break;
          }
        }
      }
      return providerVersion;
    }

    internal static VersionCompare CompareVersion(string existingVersion, string suppliedVersion)
    {
      if (existingVersion == null)
      {
        // A missing existing version never counts as Equal, so callers treat it as a mismatch.
        return VersionCompare.InValidCompare;
      }
      else if (existingVersion.Trim().Equals(suppliedVersion.Trim()))
      {
        return VersionCompare.Equal;
      }

      string[] sA = existingVersion.Split('.');
      string[] sB = suppliedVersion.Split('.');
      for (int i = 0; i < 4; i++)
      {
        int iMax = int.Parse(sB[i]);
        int iOut = int.Parse(sA[i]);
        if (iMax < iOut)
        {
          return VersionCompare.Lesser;
        }
        else if (iMax > iOut)
        {
          return VersionCompare.Greater;
        }
      }
      return VersionCompare.Equal;
    }

    private static bool PromptUserAndModifyConfig(string displayMsg, XmlDocument xmlDoc,
      string odpuAssemblyPath, string odpmAssemblyPath, string odpuEF6AssemblyPath, string odpmEF6AssemblyPath)
    {
      bool bResult = false;
      // The config is rewritten only when both provider codeBase paths are known. Otherwise
      // nothing changes and the result is false.
      if (odpuAssemblyPath != null && odpmAssemblyPath != null)
      {
        // Get permission from VS user before modifying devenv.exe.config
        OracleVSGMsgBoxBtn messageBoxId = OracleUILGlobal.VSGPkg.ShowMessageBox(
          OracleSVCRes.GetString(OracleRESStr.OfficialName),
          displayMsg,
          0,
          OracleVSGMsgBoxBtns.YesNo,
          OracleVSGMsgBoxBtn.Yes,
          OracleVSGMsgBoxIcon.Warning);

        if (messageBoxId == OracleVSGMsgBoxBtn.Yes)
        {
          // Remove all the driver entries in config files
          bool bDBProviderFactoryRemoved = false,
              bUnmanagedAssemblyRemoved = false,
              bManagedAssemblyRemoved = false,
              bUnmanagedEF6AssemblyRemoved = false,
              bManagedEF6AssemblyRemoved = false;
          // Existing entries are removed before new ones are added, so each invariant and assembly
          // ends up with exactly one entry.
          bDBProviderFactoryRemoved = RemoveDataProviderConfigEntries(xmlDoc,
              CfgProducts.ODPU, MELTALIN_UNMANAGED_CLIENT_INVARIANT, MELTALIN_UNMANAGED_ASSEMBLY_NAME);
          RemoveDataProviderConfigEntries(xmlDoc,
              CfgProducts.ODPM, MELTALIN_MANAGED_CLIENT_INVARIANT, MELTALIN_MANAGED_ASSEMBLY_NAME);

          if (odpuEF6AssemblyPath != null)
          {
            bUnmanagedEF6AssemblyRemoved = RemoveDataProviderConfigEntries(xmlDoc,
              CfgProducts.ODPUEF6, MELTALIN_UNMANAGED_CLIENT_INVARIANT, MELTALIN_UNMANAGED_EF_ASSEMBLY_NAME);
          }

          if (odpmEF6AssemblyPath != null)
          {
            RemoveDataProviderConfigEntries(xmlDoc,
              CfgProducts.ODPMEF6, MELTALIN_MANAGED_CLIENT_INVARIANT, MELTALIN_MANAGED_EF_ASSEMBLY_NAME);
          }

          // Add the new driver entries and save the devenv.exe.config file
          bool bUnmanagedEntriesAdded = AddDataProviderConfigEntries(xmlDoc, 
            CfgProducts.ODPU, MELTALIN_UNMANAGED_CLIENT_INVARIANT, MELTALIN_UNMANAGED_ASSEMBLY_NAME, odpuAssemblyPath);
          bool bManagedEntriesAdded = AddDataProviderConfigEntries(xmlDoc, 
            CfgProducts.ODPM, MELTALIN_MANAGED_CLIENT_INVARIANT, MELTALIN_MANAGED_ASSEMBLY_NAME, odpmAssemblyPath);

          bool bUnmanagedEF6EntriesAdded = true;
          bool bManagedEF6EntriesAdded = true;

          if (odpuEF6AssemblyPath != null)
	      {
            bUnmanagedEF6EntriesAdded = AddDataProviderConfigEntries(xmlDoc, 
              CfgProducts.ODPUEF6, MELTALIN_UNMANAGED_CLIENT_INVARIANT, MELTALIN_UNMANAGED_ASSEMBLY_NAME, odpuEF6AssemblyPath);
	      }

          if (odpmEF6AssemblyPath != null)
          {
            bManagedEF6EntriesAdded = AddDataProviderConfigEntries(xmlDoc, 
              CfgProducts.ODPMEF6, MELTALIN_MANAGED_CLIENT_INVARIANT, MELTALIN_MANAGED_ASSEMBLY_NAME, odpmEF6AssemblyPath);
          }

          if (odpuEF6AssemblyPath != null && odpmEF6AssemblyPath != null)
          {
            bResult = bDBProviderFactoryRemoved || bUnmanagedAssemblyRemoved || bManagedAssemblyRemoved
                  || bUnmanagedEF6AssemblyRemoved || bManagedEF6AssemblyRemoved
                  || bUnmanagedEntriesAdded || bManagedEntriesAdded
                  || bUnmanagedEF6EntriesAdded || bManagedEF6EntriesAdded;
          }
          else
          {
            bResult = bDBProviderFactoryRemoved || bUnmanagedAssemblyRemoved || bManagedAssemblyRemoved
                  || bUnmanagedEntriesAdded || bManagedEntriesAdded;
          }
        }
      }
      return bResult;
    }

    private static bool RemoveDataProviderConfigEntries(XmlDocument docData, CfgProducts product,
      string providerInvariant, string assemblyName)
    {
      bool bDependentAssemblyRemoved = false;
      bool bDbProviderFactoryRemoved = false;
      // Remove Oracle Data Provider for .NET from the DependentAssembly section
      bDependentAssemblyRemoved = RemoveDependentAssemblyConfigEntry(docData, assemblyName);

      // Remove Oracle Data Provider for .NET from the DbProviderFactory section
      switch (product)
      {
        case CfgProducts.ODPU:
        case CfgProducts.ODPM:
          bDbProviderFactoryRemoved = RemoveProviderFactoryConfigEntry(docData, providerInvariant, assemblyName);
          break;
      }

      // This reports true if either section lost an entry.
      if (!bDependentAssemblyRemoved)
        return bDbProviderFactoryRemoved;

      return true;
    }

    private static bool RemoveDependentAssemblyConfigEntry(XmlDocument docData, string assemblyName)
    {
      // The flag starts as true, so the result is true whenever an assemblyBinding node exists,
      // even if there was no entry to remove.
      bool bAssemblyBindingRemoved = true;
      string xPath = "//vs:assemblyBinding";
      XmlNamespaceManager xns = new XmlNamespaceManager(docData.NameTable);
      xns.AddNamespace("vs", "urn:schemas-microsoft-com:asm.v1");
      XmlNode node = docData.SelectSingleNode(xPath, xns);
      if (node == null)
      {
        return false;
      }

      xPath = string.Format("vs:dependentAssembly/vs:assemblyIdentity[@name=\"{0}\"]", assemblyName);
      XmlElement eleIndenity = (XmlElement)node.SelectSingleNode(xPath, xns);
      if (eleIndenity != null)
      {
        // Remove the extra <white space> node
        if (eleIndenity.PreviousSibling != null &&
            eleIndenity.PreviousSibling.NodeType == XmlNodeType.Whitespace)
        {
          // The whitespace before the identity is removed from the binding node. This assumes it
          // is a direct child of that node.
          node.RemoveChild(eleIndenity.PreviousSibling);
        }
        node.RemoveChild(eleIndenity.ParentNode);
        bAssemblyBindingRemoved = true;
      }
      return bAssemblyBindingRemoved;
    }

    private static bool RemoveProviderFactoryConfigEntry(XmlDocument docData, string providerInvariant, string assemblyName)
    {
      // The flag starts as true, so the result is true whenever the DbProviderFactories node
      // exists.
      bool bDbProviderFactoryRemoved = true;
      string xPath = "/configuration/system.data/DbProviderFactories";
      XmlNode nodeDbProviderFactories = docData.SelectSingleNode(xPath);
      if (nodeDbProviderFactories == null)
      {
        return false;
      }

      // Check any "remove" element for the provider
      xPath = string.Format("remove[@invariant=\"{0}\"]", providerInvariant);
      XmlElement eleProvider = (XmlElement)nodeDbProviderFactories.SelectSingleNode(xPath);
      if (eleProvider != null)
      {
        // Remove the extra <white space> node
        if (eleProvider.PreviousSibling != null &&
            eleProvider.PreviousSibling.NodeType == XmlNodeType.Whitespace)
        {
          nodeDbProviderFactories.RemoveChild(eleProvider.PreviousSibling);
        }
        nodeDbProviderFactories.RemoveChild(eleProvider);
        bDbProviderFactoryRemoved = true;
      }

      // Check any "add" element for the provider
      xPath = string.Format("add[@invariant=\"{0}\"]", providerInvariant);
      eleProvider = (XmlElement)nodeDbProviderFactories.SelectSingleNode(xPath);
      if (eleProvider != null)
      {
        // Remove the extra <white space> node
        if (eleProvider.PreviousSibling != null &&
            eleProvider.PreviousSibling.NodeType == XmlNodeType.Whitespace)
        {
          nodeDbProviderFactories.RemoveChild(eleProvider.PreviousSibling);
        }
        nodeDbProviderFactories.RemoveChild(eleProvider);
        bDbProviderFactoryRemoved = true;
      }
      return bDbProviderFactoryRemoved;
    }

    private static void GetAssemblyQualifiedProviderFactoryName(
      string providerClientName, string providerFactoryName, Assembly providerAssembly,
      ref string productVersion, out string providerFactoryFullName)
    {
      providerFactoryFullName = null;
      //add="Oracle.DataAccess.Client.OracleClientFactory, Oracle.DataAccess, Version=4.0.1.0, Culture=neutral, PublicKeyToken=89b483f429c47342"
      if (null != providerAssembly)
      {
        // Get MELTALIN.NET Full path
        Type odppFactoryType = providerAssembly.GetType(
            string.Format("{0}.{1}", providerClientName, providerFactoryName), false);
        if (null == odppFactoryType)
          return;
        // If the factory type is not found, the name stays null and the type attribute written
        // later is empty.
        providerFactoryFullName = odppFactoryType.AssemblyQualifiedName;
        productVersion = providerAssembly.GetName().Version.ToString();
      }
    }
    
    private static VersionCompare CheckIfNewerVersionIsBeingSet(XmlDocument docData, string suppliedVersion, string providerInvariantName, out string existingVersion)
    {
      existingVersion = string.Empty;
      string xPath = "/configuration/system.data/DbProviderFactories";
      XmlNode nodeDbProviderFactories = docData.SelectSingleNode(xPath);
      if (nodeDbProviderFactories == null)
      {
        return VersionCompare.InValidCompare;
      }

      xPath = string.Format("add[@invariant=\"{0}\"]", providerInvariantName);
      XmlElement eleProvider = (XmlElement)nodeDbProviderFactories.SelectSingleNode(xPath);
      if (eleProvider != null)
      {
        string strProviderFullname = eleProvider.GetAttribute("type");
        existingVersion = ExtractVersionFromFullName(strProviderFullname);
        VersionCompare cmpVersion = CompareVersion(existingVersion, suppliedVersion);
        return cmpVersion;
      }
      // A missing add element counts as Greater, which makes the caller treat the result as a
      // mismatch.
      return VersionCompare.Greater;
    }

    private static Assembly LoadAssemblyFromProviderPath(string providerpath)
    {
      if (!File.Exists(providerpath))
      {
        return null;
      }

      // Load the assembly reflection-only to check that the config entry points to a valid Assembly
      Assembly managedProviderAssembly = null;
      // A reflection-only load checks the file without running its code. The resolver registered
      // in InitializeProvider lets its dependencies be resolved in the same way.
      managedProviderAssembly = Assembly.ReflectionOnlyLoadFrom(providerpath);
      if (null == managedProviderAssembly)
        return null;
      return managedProviderAssembly;
    }

    private static bool AddDataProviderConfigEntries(XmlDocument docData, CfgProducts product, 
      string providerInvariantName, string assemblyName, string providerPath)
    {
      bool bResult = true;
      Assembly providerAssemblyOld = null;

      try
      {
        // If the file is missing, nothing is added and the result stays true.
        providerAssemblyOld = LoadAssemblyFromProviderPath(providerPath);
        if (providerAssemblyOld != null)
        {
          // Provider is in /config, not in GAC, so add the codebase element
          bResult = AddDependentAssemblyConfigEntry(docData, providerAssemblyOld.GetName(), providerPath);

          if (bResult)
          {
            string strName = null, strDescription = null, strFactoryName = null, strClientNamespace = null;

            switch (product)
            {
              case CfgProducts.ODPM:
                strName = "MELTALIN.NET, Managed Driver";
                strDescription = "Oracle Data Provider for .NET, Managed Driver";
                strFactoryName = MELTALIN_PROVIDER_FACTORY_NAME;
                strClientNamespace = MELTALIN_MANAGED_CLIENT_NAMESPACE_NAME;
                break;
              case CfgProducts.ODPU:
                strName = "MELTALIN.NET, Unmanaged Driver";
                strDescription = "Oracle Data Provider for .NET, Unmanaged Driver";
                strFactoryName = MELTALIN_PROVIDER_FACTORY_NAME;
                strClientNamespace = MELTALIN_UNMANAGED_CLIENT_NAMESPACE_NAME;
                break;
            }

            if (strFactoryName != null)
            {
              bResult = AddProviderFactoryConfigEntry(docData, providerAssemblyOld,
                 strName, strDescription, providerInvariantName, strFactoryName, strClientNamespace);
            }
          }
        }
      }
      catch
      {
        bResult = false;
      } 
      return bResult;
    }

    private static bool AddDependentAssemblyConfigEntry(XmlDocument docData, AssemblyName assemblyName, string providerpath)
    {
      string prefix = "vs";
      string namespaceURI = "urn:schemas-microsoft-com:asm.v1";
      XmlNamespaceManager xns = new XmlNamespaceManager(docData.NameTable);
      xns.AddNamespace(prefix, namespaceURI);
      string xPath = string.Format("//{0}:assemblyBinding", prefix);
      XmlNode node = docData.SelectSingleNode(xPath, xns);
      if (node == null)
      {
        return false;
      }

      // Create the dependent assembly element
      XmlElement eleIndenity = docData.CreateElement("assemblyIdentity", namespaceURI);
      eleIndenity.SetAttribute("name", assemblyName.Name);
      // Every added identity gets this fixed token, whichever assembly is passed in.
      eleIndenity.SetAttribute("publicKeyToken", "89b483f429c47342");
      eleIndenity.SetAttribute("culture", "neutral");

      XmlElement eleCodeBase = docData.CreateElement("codeBase", namespaceURI);
      eleCodeBase.SetAttribute("version", assemblyName.Version.ToString());
      eleCodeBase.SetAttribute("href", providerpath);

      // Create an enclosing dependent assembly element
      XmlElement eleDependentAssembly = docData.CreateElement("dependentAssembly", namespaceURI);
      eleDependentAssembly.AppendChild(eleIndenity);
      eleDependentAssembly.AppendChild(eleCodeBase);

      // Save the last white space if any
      XmlNode nodeLastWhiteSpace = null;
      if (node.LastChild != null && node.LastChild.NodeType == XmlNodeType.Whitespace)
      {
        // Trailing whitespace is cloned and appended again after the new element, so the closing
        // tag keeps its indentation.
        nodeLastWhiteSpace = node.LastChild.Clone();
      }

      // Append new dependent assembly before the final white spaces for better look
      node.AppendChild(eleDependentAssembly);
      if (nodeLastWhiteSpace != null)
      {
        node.AppendChild(nodeLastWhiteSpace);
      }
      return true;
    }

    private static bool AddProviderFactoryConfigEntry(
                          XmlDocument docData, Assembly providerAssembly,
                          string providerName, string providerDesc, string providerInvariantName,
                          string providerFactoryName, string providerClientNamespaceName)
    {
      string productVersion = null;
      string providerFactoryFullName = null;

      // get provider's full path with provider version
      // NOTE: "get" has the side effect of retrieving the provider version given the provider assembly.
      GetAssemblyQualifiedProviderFactoryName(providerClientNamespaceName,
          providerFactoryName, providerAssembly, ref productVersion, out providerFactoryFullName);

      string xPath = "/configuration/system.data/DbProviderFactories";
      XmlNode nodeDbProviderFactories = docData.SelectSingleNode(xPath);
      if (nodeDbProviderFactories == null)
      {
        return false;
      }

      // Before we add the new provider entry, first remove the old one 
      XmlElement eleRemoveMELTALINProvider = docData.CreateElement("remove");
      // The remove element goes in ahead of the add element for the same invariant, so any
      // inherited registration is cleared before this one is defined. Elements are prepended, so
      // the add element is inserted first and the remove element is then placed before it.
      eleRemoveMELTALINProvider.SetAttribute("invariant", providerInvariantName);

      // Create add node/element
      XmlElement eleAddMELTALINProvider = docData.CreateElement("add");
      eleAddMELTALINProvider.SetAttribute("name", providerName);
      eleAddMELTALINProvider.SetAttribute("invariant", providerInvariantName);
      eleAddMELTALINProvider.SetAttribute("description", providerDesc);
      eleAddMELTALINProvider.SetAttribute("type", providerFactoryFullName);

      // Save the first white space if any
      XmlNode nodeFirstWhiteSpace = null;
      if (nodeDbProviderFactories.FirstChild != null &&
          nodeDbProviderFactories.FirstChild.NodeType == XmlNodeType.Whitespace)
      {
        nodeFirstWhiteSpace = nodeDbProviderFactories.FirstChild.Clone();
      }

      // Prepend new provider entry at the beginning of the elements section for better look
      nodeDbProviderFactories.PrependChild(eleAddMELTALINProvider);
      nodeDbProviderFactories.PrependChild(eleRemoveMELTALINProvider);
      if (nodeFirstWhiteSpace != null)
      {
        // The cloned leading whitespace is put back in front, so the file keeps its indentation.
        nodeDbProviderFactories.PrependChild(nodeFirstWhiteSpace);
      }
      return true;
    }
  }
}
