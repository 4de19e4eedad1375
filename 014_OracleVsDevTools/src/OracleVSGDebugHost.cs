/*
 * Connects PL/SQL debugging to the Visual Studio debugger. The constructor subscribes to shell
 * debugger events, registers the "oracle:" document protocol, creates a global debug service and
 * passes this object to it as its site; Dispose undoes these steps. Event tracks session and
 * program create/destroy events: it clears per-session caches, keeps the IOracleVSGDebugSvc of the
 * one program being debugged in m_debugSvc, and releases it when that program ends. GetMonikerName
 * and ParseMonikerName convert between (connection, type, schema, name) and "oracle:" document
 * monikers. Application debugging reserves a TCP port, publishes it in ORA_DEBUG_JDWP and later
 * hands it to the runtime through GetPort or GetPortAndHostIP, while StartDebugger launches the
 * runtime executable and attaches the shell debugger to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.Win32;
using Oracle.VsDevTools;
using Oracle.DataAccess.Client;
using Oracle.VsDevTools.Resources;
using System.Windows.Forms;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;


namespace Oracle.VsDevTools
{
  /// <summary>
  /// COM-visible so the debug engine can call back through IOracleVSGDebugHost, and registered with
  /// the shell as an IDebugEventCallback2 so it sees debugger events. Most state is per debug
  /// session and is reset in Event; the application-debugging socket and the ORA_DEBUG_JDWP stack
  /// persist across sessions until disabled.
  /// </summary>
  [ComVisible(true)]
  class OracleVSGDebugHost :
  IOracleVSGDebugHost,
  IDebugEventCallback2,
  IDisposable
  {
    #region Private_Instance_Fields

    /// <summary>
    /// True only after EnableApplicationDebugging has completed every step;
    /// DisableApplicationDebugging clears it. GetPort and GetPortAndHostIP take the socket but
    /// leave this flag set.
    /// </summary>
    private bool m_appDbgEnabled;
    /// <summary>
    /// Socket bound but never listened on, so its port stays reserved until it is handed over.
    /// After GetPort or GetPortAndHostIP take it, this field is null while m_appDbgEnabled can
    /// still be true.
    /// </summary>
    private Socket m_appDbgSocket;
    /// <summary>
    /// Port of the last application-debugging reservation, used as the first port to try on the
    /// next enable; 0 means start from the configured range.
    /// </summary>
    private ushort m_appDebugPort;
    /// <summary>
    /// Set to the launch mode by StartDebugger just before launching, and set to Error when a debug
    /// session is destroyed. CanStartAppDbg and UpdateDebugPort act only while it is Error.
    /// </summary>
    private OracleVSGDebugMode m_debugMode;
    private OracleVSGPkg m_vsgPkg;
    /// <summary>
    /// Debug service of the program currently being debugged; non-null means a program is active,
    /// and a second program is ignored until this one is destroyed.
    /// </summary>
    private IOracleVSGDebugSvc m_debugSvc;
    /// <summary>
    /// Created in the constructor and given this host as its site; Dispose drops the reference.
    /// </summary>
    private IOracleVSGDebugSvc m_globalDebugSvc;
    /// <summary>
    /// Records whether AdviseDebugEventCallback succeeded, so the constructor's cleanup and Dispose
    /// unadvise only when needed.
    /// </summary>
    private bool m_advisedCallback;
    private bool m_isDisposed;
    /// <summary>
    /// Maps a moniker to the bool returned by its last refresh; GetMonikerName uses it to choose
    /// the refresh arguments. Cleared on each session create.
    /// </summary>
    private Hashtable m_refreshedDocMonikers;
    /// <summary>
    /// Port reported by GetPort and GetPortAndHostIP in ExternalApplication mode instead of
    /// reserving one.
    /// </summary>
    private ushort m_extAppDbgPort;
    /// <summary>
    /// Cached result of the registry lookup in RunTimePath; null means not yet found.
    /// </summary>
    private string m_runtimePath;
    /// <summary>
    /// Document monikers already seen by CanGetDocumentFromConn in this session; cleared on session
    /// create and destroy.
    /// </summary>
    private Hashtable m_openedDocMonikers;
    /// <summary>
    /// Connection ids already opened by CanGetDocumentFromConn in this session; cleared together
    /// with m_openedDocMonikers.
    /// </summary>
    private Hashtable m_openedConnIds;
    /// <summary>
    /// Guards the two tables above inside CanGetDocumentFromConn.
    /// </summary>
    private object m_lock;
    /// <summary>
    /// Keeps the "no connection selected" warning to one showing per session; reset on session
    /// create.
    /// </summary>
    private bool m_noConnSelectedWarningShown;
    /// <summary>
    /// Previous ORA_DEBUG_JDWP values, pushed by SetOraDebugEnv and popped by RestoreOraDebugEnv.
    /// </summary>
    private Stack m_stkOraDebugEnv;
    /// <summary>
    /// Backs DebugIPAddress; preferred bind address in GetPortAndHostIP and the host reported in
    /// ExternalApplication mode.
    /// </summary>
    private IPAddress m_ipAddress;
    /// <summary>
    /// Address of the last application-debugging reservation, reused as the bind address when
    /// application debugging is enabled again.
    /// </summary>
    private IPAddress m_appDebugIPAddress;
    /// <summary>
    /// Handle produced by DuplicateHandle in EnableApplicationDebugging; set back to zero whenever
    /// the socket is closed or handed over.
    /// </summary>
    private IntPtr m_hDupSock = IntPtr.Zero;

    #endregion Private_Instance_Fields

    #region Public_Instance_Properties

    public bool AppDbgEnabled
    {
      get
      {
        return this.m_appDbgEnabled;
      }
    }

    public OracleVSGDebugMode DebugModeHost
    {
      get
      {
        return this.m_debugMode;
      }
    }

		public OracleVSGPkg VSGPkg
		{
			get
			{
				return this.m_vsgPkg;
			}
		}
    #endregion Public_Instance_Properties

    #region Internal_Instance_Properties

    /// <summary>
    /// Reads the runtime folder from HKLM at &lt;ApplicationRegistryRoot&gt;\Packages\{package
    /// id}\SatelliteDll, value "Path". Only a found value is cached. A missing key returns an empty
    /// string without caching, so the next call tries again. A security exception is logged and
    /// rethrown as a configuration error.
    /// </summary>
    internal string RunTimePath
    {
      get
      {
        if(this.m_runtimePath == null)
        {
          string rootName = this.m_vsgPkg.ApplicationRegistryRoot;

          string path;
          // The tripled braces produce one literal pair of braces around the id, giving
          // root\Packages\{id}\SatelliteDll.
          path = string.Format("{0}\\{1}\\{{{2}}}\\{3}",
            new Object[]{
              rootName, OracleVSGDebugHost.PackageKeyName, "D601BB95-E404-4a8e-9F24-5C1A462426CE", OracleVSGDebugHost.SatelliteKeyName});

          RegistryKey regKey = null;
          try
          {
            regKey = Registry.LocalMachine.OpenSubKey(path);

            if(regKey == null)
            {
              return string.Empty;
            }
            
            // If the value is missing or not a string, the cache stays null and the property
            // returns null this time.
            this.m_runtimePath = regKey.GetValue(OracleVSGDebugHost.SatellitePathKeyName) as string;
          }
          catch(System.Security.SecurityException securityEx)
          {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGDebugHost.RunTimePath", "Exception when getting path for PL/SQL debugging runtime. Configuration Error.", 0, securityEx);
						throw new OracleIntEx(OracleIntExType.CfgErr, securityEx);
          }
          finally
          {
            // The key is closed on every exit path, including the early empty-string return.
            if(regKey != null)
              regKey.Close();
          }
        }
        
        return this.m_runtimePath;
      }
    }

    // PL/SQL Debugger started outside same process as called
    internal UInt16 ExternalAppDebugPort
    {
      // Only GetPort and GetPortAndHostIP read this, and only in ExternalApplication mode; no
      // range check is made here.
      get
      {
        return this.m_extAppDbgPort;
      }
      set
      {
        this.m_extAppDbgPort = value;
      }
    }

    // debug session create/destroy port changes tracked here
    internal IPAddress DebugIPAddress
    {
      // Also the preferred bind address for a fresh reservation in GetPortAndHostIP, and the host
      // string it reports in ExternalApplication mode.
      get
      {
        return this.m_ipAddress;
      }
      set
      {
        this.m_ipAddress = value;
      }
    }
    #endregion Internal_Instance_Properties

    #region Constructors

    /// <summary>
    /// Each step depends on the one before it. hostObjInit becomes true only after all of them
    /// succeed, so any failure makes the finally block unadvise the event callback and drop the
    /// package before the exception reaches the caller. Errors raised during that cleanup are
    /// logged and ignored, so they do not hide the original exception.
    /// </summary>
    public OracleVSGDebugHost(OracleVSGPkg vsgPkg)
    {
      bool hostObjInit = false;
      int hResult;
      IVsDebugger svsShellDebugger = null;

      try
      {
        // A null package aborts construction, since every later step reads services from it.
        OracleSVCDbg.ThrowIf(vsgPkg == null);
        this.m_vsgPkg = vsgPkg;
        //Fetch the Debugger interface from VS.
        svsShellDebugger = m_vsgPkg.ServiceProvider.GetService(typeof(SVsShellDebugger), typeof(IVsDebugger)) as IVsDebugger;
        OracleSVCDbg.ThrowIf(svsShellDebugger == null);

        //Register a callback with the debugger
        hResult = svsShellDebugger.AdviseDebugEventCallback(this);
        OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hResult));
        // Set at once so the cleanup below knows the callback must be unadvised.
        this.m_advisedCallback = true;

        this.m_refreshedDocMonikers = new Hashtable();

        //Register new protocol with the shell.
        IVsDebuggableProtocol vsDebuggableProtocol = this.m_vsgPkg.ServiceProvider.GetService(typeof(SVsDebuggableProtocol), typeof(IVsDebuggableProtocol)) as IVsDebuggableProtocol;
        OracleSVCDbg.ThrowIf(vsDebuggableProtocol == null);
        // Registers the "oracle:" scheme, the prefix that GetMonikerName puts on document
        // monikers, as a debuggable protocol with the shell.
        hResult = vsDebuggableProtocol.AddDebuggableProtocol("oracle:");
        OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hResult));

        //Create global debug service (i.e. binary compatible to debug session)
        this.m_globalDebugSvc = Activator.CreateInstance(Type.GetTypeFromCLSID(OracleVSCommon.CLSID_COracleVSGDebugEngine)) as IOracleVSGDebugSvc;
        OracleSVCDbg.ThrowIf(this.m_globalDebugSvc == null);

        //Register the host object with OracleVSGDebugSrvc CoClass object (possibly different process)
        hResult = this.m_globalDebugSvc.SetGlobalSite(this);
			  OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hResult));

			  this.m_stkOraDebugEnv = new Stack();

			  this.m_openedDocMonikers = new Hashtable();
			  this.m_openedConnIds = new Hashtable();
			  this.m_lock = new object();

			  // Reached only when every registration and allocation above succeeded.
			  hostObjInit = true;
			}
      finally
      {
        try
        {
          if(!hostObjInit)
          {
            if(this.m_advisedCallback)
            {
              if(svsShellDebugger != null)
              {
                hResult = svsShellDebugger.UnadviseDebugEventCallback(this);
                OracleSVCDbg.Assert(OracleEXTCom.SUCCEEDED(hResult));
                this.m_advisedCallback = false;
              }
            }
					  // Clearing the package leaves a half-built object with no service access;
					  // Dispose then skips the shell unregistration steps that need it.
					  this.m_vsgPkg = null;
          }
        }
        catch(Exception ex)
        {
          OracleSVCDbg.WriteLine(ex);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.WARNING, 
            "OracleVSGDebugHost.OracleVSGDebugHost",
            "Exception on cleanup. Ignore Exception.", 0, ex);
        }
      }
    }
    #endregion Constructors

    #region Destructors

    /// <summary>
    /// Dispose(false) does nothing, because all cleanup touches managed or COM objects and runs
    /// only when disposing. The assert flags instances that reached finalization without an
    /// explicit Dispose.
    /// </summary>
    ~OracleVSGDebugHost()
    {
      OracleSVCDbg.Assert(this.m_isDisposed);
      this.Dispose(false);
    }
    #endregion Destructors

    #region Public_Instance_Methods

    public void Dispose()
    {
      this.Dispose(true);
    }

    /// <summary>
    /// Cleanup runs in a fixed order: drop the global service, remove the "oracle:" protocol,
    /// unadvise the callback, close any active program's service, then drop the package. An
    /// exception stops the sequence and is logged; m_isDisposed then stays false, so a later
    /// Dispose call runs again.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if(this.m_isDisposed)
      {
        return;
      }
      
      if(disposing)
      {
        try
        {
					this.m_globalDebugSvc = null;

					//Unregister with VS 
          int hResult;
          if(this.m_vsgPkg != null)
          {
            IVsDebuggableProtocol vsDebuggableProtocol = this.m_vsgPkg.ServiceProvider.GetService(typeof(SVsDebuggableProtocol), typeof(IVsDebuggableProtocol)) as IVsDebuggableProtocol;
            if(vsDebuggableProtocol != null)
            {
              //Unregister new protocol with the shell.
              hResult = vsDebuggableProtocol.RemoveDebuggableProtocol("oracle:");
              OracleSVCDbg.Assert(OracleEXTCom.SUCCEEDED(hResult));
            }
          }

          if(this.m_advisedCallback && (this.m_vsgPkg != null))
          {
            IVsDebugger svsShellDebugger = this.m_vsgPkg.ServiceProvider.GetService(typeof(SVsShellDebugger), typeof(IVsDebugger)) as IVsDebugger;
            if(svsShellDebugger != null)
            {
              hResult = svsShellDebugger.UnadviseDebugEventCallback(this);
              OracleSVCDbg.Assert(OracleEXTCom.SUCCEEDED(hResult));
              this.m_advisedCallback = false;
            }
          }

          // Closes the service of a program still being debugged at shutdown.
          if(this.m_debugSvc != null)
          {
            hResult = this.m_debugSvc.Close();
            OracleSVCDbg.Assert(OracleEXTCom.SUCCEEDED(hResult));
            this.m_debugSvc = null;
          }

          this.m_vsgPkg = null;
          this.m_isDisposed = true;
        }
        catch(Exception ex)
        {
          OracleSVCDbg.WriteLine(ex);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.WARNING,
            "OracleVSGDebugHost.Dispose",
            "Exception on dispose. Ignore Exception.", 0, ex);
        }
      }
    }

    /// <summary>
    /// Returns S_OK with an initialized session bound to this host. If Initialize throws, the new
    /// session is disposed, ppSession stays null and E_FAIL is returned. A disposed host also
    /// reaches the catch block and returns E_FAIL.
    /// </summary>
    public int CreateSession(out IOracleVSGDebugSession ppSession)
    {
      bool fSuccess = false;
      ppSession = null;
      try
      {
        OracleSVCDbg.ThrowIf(this.m_isDisposed);
        OracleVSGDebugSession newSession = new OracleVSGDebugSession();

        try
        {
          newSession.Initialize(this);

          //Already has GC root reference with debug manager (through IDebugSession2). No need to do so
          ppSession = newSession;
          fSuccess = true;

          return OracleEXTCom.S_OK;
        }
        finally
        {
					if(!fSuccess)
					{
            newSession.Dispose();
					}
        }
      }
      catch(Exception e)
      {
        OracleSVCDbg.WriteLine(e);
        ppSession = null;
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
          "OracleVSGDebugHost.CreateSession", 
          "Exception on create debugging session.", 0, e);
        return OracleEXTCom.E_FAIL;
      }
    }

    public int GetMonikerName(string connID,
      int programType, string schemaName, string programName,
      out string monikerName)
    {
      monikerName = null;
      try
      {
        OracleSVCDbg.ThrowIf(this.m_isDisposed);

        //host asserts on erroneous data. Trust vsgcpe to do implicit validation.
        OracleVSGDebugType type = (OracleVSGDebugType)programType;

        string typeStr;
        switch(type)
        {
          case OracleVSGDebugType.ProcedureType:
            typeStr = "Procedure";
            break;
        
          case OracleVSGDebugType.FunctionType:
            typeStr = "Function";
            break;
        
          case OracleVSGDebugType.PackageType:
            typeStr = "Package";
            break;
        
          case OracleVSGDebugType.PackageBodyType:
            typeStr = "Package Body";
            break;
        
          case OracleVSGDebugType.TriggerType:
            typeStr = "Trigger";
            break;
        
          case OracleVSGDebugType.BlockType:
            typeStr = "Block";
            connID = "-1"; // for block debugging, wait for moniker to come. 
            break;
          
          case OracleVSGDebugType.TypeBodyType:
            typeStr = "Object Type Body";
            break;
          
          case OracleVSGDebugType.TypeType:
            typeStr = "Object Type";
            break;
          
          default:
            monikerName = "oracle://unknown";
            return OracleEXTCom.E_FAIL;
        }

        //If docRef is to default connection, search through SC for an open connection with doc.
        if(connID == "?")
        {
          UInt16 startPort, endPort;
          IPAddress hostIP;
				
          // Maps connection names to their configured order. The multi-entry path reads each value
          // as an int, and a value of 0 excludes that connection.
          IDictionary dictConnNames2Keys = OracleSVCCfg.ReadPLSQLDebuggingToolsOptionsValues(out startPort, out endPort, out hostIP);
          ArrayList listConnKeys = new ArrayList();
          ArrayList listConnNames = new ArrayList();

          // A single configured connection is used whatever its order value, including 0.
          if(dictConnNames2Keys.Count == 1)
          {
            IDictionaryEnumerator keyEnum = dictConnNames2Keys.GetEnumerator();
            keyEnum.MoveNext();
            string defConnName = keyEnum.Key as string;
            
            listConnKeys.Insert(0, dictConnNames2Keys[defConnName]);
            listConnNames.Insert(0, defConnName);
          }
          else
          {
			  IDictionaryEnumerator keyEnum = dictConnNames2Keys.GetEnumerator();
			  while (keyEnum.MoveNext())
			  {
				  string connName = keyEnum.Key as string;
				  int order = (int)keyEnum.Value;

				  if (order != 0)
				  {
					  // Keeps listConnKeys sorted with listConnNames in parallel. For keys [1,3]
					  // and order 2, BinarySearch returns ~1 (-2), the complement gives 1, and the
					  // result is [1,2,3]. With an equal order, BinarySearch returns that entry's
					  // index and the new name goes before it.
					  int insertIndex = listConnKeys.BinarySearch(order);
					  if (insertIndex < 0)
					  {
						  insertIndex = ~insertIndex;
					  }

					  listConnKeys.Insert(insertIndex, order);
					  listConnNames.Insert(insertIndex, connName);
				  }
			  }
          }
          
		  if(listConnNames.Count == 0)
		  {
			  if(!m_noConnSelectedWarningShown)
			  {
				  m_vsgPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow), 
					  OracleSVCRes.GetString(OracleRESStr.MsgPLSQLDebugNoConnectionSelected),
					  0 ,OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
				  m_noConnSelectedWarningShown = true;	
			  }
		  }

		  OracleUILOE oe = OracleUILGlobal.UILOE;

          // Reset so that null after the searches means no connection was found.
          connID = null;
          //Order connection names in order to find open connection with the moniker for doc, if any.
          foreach(string connName in listConnNames)
          {
            // First pass checks only documents already open, so no database is contacted.
            string curMonikerName = OracleUILDocDataBase.GetDocId(programName, schemaName, typeStr, connName);
            if(OracleUILGlobal.GetDoc(curMonikerName) != null)
            {
              connID = connName;
              break;
            }
          }

          if(connID == null)
          {
            // Second pass may open connections through CanGetDocumentFromConn and query each one
            // for the object, in configured order.
            foreach(string connName in listConnNames)
            {
              OracleUILConn conn = oe.GetConnWithId(connName);
              if(conn != null)
              {
                bool hasProgramName = false;
                try
                {
                  // checkForConn is true, so on a connection without a saved password, a
                  // connection already opened this session for another document returns false and
                  // is not queried again. A user cancel also returns false.
                  if(this.CanGetDocumentFromConn(OracleUILDocDataBase.GetDocId(programName, schemaName, typeStr, connName), connName, true, conn))
                  {
                    OracleUILConnCtx connCtx = new OracleUILConnCtx(conn);
                    // TypeType and TypeBodyType have no case here, so for them this pass never
                    // selects a connection.
                    switch(type)
                    {
                      case OracleVSGDebugType.ProcedureType:
                        if(connCtx.GetStoredProcedure(programName, schemaName) != null)
                        {
                          hasProgramName = true;
                        }
                        break;
                    
                      case OracleVSGDebugType.FunctionType:
                        if(connCtx.GetFunction(programName, schemaName) != null)
                        {
                          hasProgramName = true;
                        }
                        break;
                    
                      case OracleVSGDebugType.PackageType:
                        if(connCtx.GetPackage(programName, schemaName) != null)
                        {
                          hasProgramName = true;
                        }
                        break;
                    
                      case OracleVSGDebugType.PackageBodyType:
                        if(connCtx.GetPackageBody(programName, schemaName) != null)
                        {
                          hasProgramName = true;
                        }
                        break;
                    
                      case OracleVSGDebugType.TriggerType:
                        string parentSchema;
                        string parentName;
                        string parentType;

                        // A trigger counts as present when its parent object is a VIEW or TABLE;
                        // other parent types leave hasProgramName false.
                        conn.OmoConn.GetTriggerParentProperties(programName, schemaName, out parentSchema, out parentType, out parentName);
                        parentType = parentType.Trim().ToUpper();
                        if(parentType == "VIEW" || parentType == "TABLE")
                        {
                          hasProgramName = true;
                        }
                        break;
                    }
                  }
                }
                catch(Exception e)
                {
                  // Any failure on one connection only moves the search on to the next one.
                  OracleSVCDbg.WriteLine(e);
                  OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.WARNING,
                    "OracleVSGDebugHost.GetMonikerName",
                    string.Format("Exception on getting database object {0}.{1}. Ignore Exception.", schemaName, programName), 0, e);
                  // oh well -- this connection does not have this program
                }
          
                if(hasProgramName)
                {
                  connID = connName;
                  break;
                }
              }
            }
          }

          //no such connection, return error.
          if(connID == null)
          {
				    monikerName = "oracle://unknown";
				    return OracleEXTCom.S_OK;
          }
        }

        // The schema-relative id comes from GetDocId, the same helper the searches above used, so
        // this matches any document found there.
        monikerName = string.Format("oracle:{0}", OracleUILDocDataBase.GetDocId(programName, schemaName, typeStr, connID));
        
        //Make sure the doc has latest source code.
        bool refreshed = false;

        // Block documents are never refreshed. The first request for a moniker calls
        // RefreshDocIfNeeded(true, true, ...) and stores the result. Later requests pass the
        // negated stored value as the first argument, so a stored true leads to a call with false,
        // and the new result replaces the stored one. The refresh result does not change the
        // returned HRESULT.
        if(type != OracleVSGDebugType.BlockType)
        {
          if(this.m_refreshedDocMonikers.ContainsKey(monikerName))
          {
            bool refreshedInTriggerTerms = (bool) this.m_refreshedDocMonikers[monikerName]; // value says if doc refresh handled in trigger terms or not
            refreshed = OracleUILMethodDoc.RefreshDocIfNeeded(!refreshedInTriggerTerms, false, monikerName);
            this.m_refreshedDocMonikers[monikerName] = refreshed;
          }
          else
          {
            refreshed = OracleUILMethodDoc.RefreshDocIfNeeded(true, true, monikerName);
            this.m_refreshedDocMonikers.Add(monikerName, refreshed);
          }
        }

        return OracleEXTCom.S_OK;
      }
      catch(Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        monikerName = null;
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
          "OracleVSGDebugHost.GetMonikerName",
          string.Format("Exception on getting moniker name for {0}.{1}. Ignore Exception.", schemaName, programName), 0, ex);
        return OracleEXTCom.E_FAIL;
      }
    }

    /// <summary>
    /// Reverses GetMonikerName: checks the "oracle:" prefix, splits the rest with ParseId and maps
    /// the type text back to its enum value. Every failure returns E_INVALIDARG (E_FAIL for an
    /// exception), and the out values then stay null or 0 because they are assigned only at the
    /// end.
    /// </summary>
    public int ParseMonikerName(string monikerName,
      out string connID, out int programType, out string schemaName, out string programName)
    {
      connID = null;
      programType = 0;
      schemaName = null;
      programName = null;

      try
      {
        if(monikerName == null)
        {
          return OracleEXTCom.E_INVALIDARG;
        }

        int monSchemeLen = "oracle:".Length;
        // A string shorter than the scheme is rejected before Substring could be reached.
        if(monikerName.Length < monSchemeLen)
        {
          return OracleEXTCom.E_INVALIDARG;
        }
        
        if(!monikerName.StartsWith("oracle:"))
        {
          return OracleEXTCom.E_INVALIDARG;
        }

        string monPath = monikerName.Substring(monSchemeLen);
        string typPart;
        string cnPart;
        string unPart;
        string onPart;

        if(!OracleUILMethodDoc.ParseId(monPath, out cnPart, out typPart, out unPart, out onPart))
        {
          return OracleEXTCom.E_INVALIDARG;
        }

        OracleVSGDebugType type;
        // The texts must match those produced by GetMonikerName exactly, including case and spaces
        // ("Package Body").
        switch(typPart)
        {
          case "Procedure":
            type = OracleVSGDebugType.ProcedureType;
            break;
        
          case "Function":
            type = OracleVSGDebugType.FunctionType;
            break;
        
          case "Package":
            type = OracleVSGDebugType.PackageType;
            break;
        
          case "Package Body":
            type = OracleVSGDebugType.PackageBodyType;
            break;
        
          case "Trigger":
            type = OracleVSGDebugType.TriggerType;
            break;
        
          case "Block":
            type = OracleVSGDebugType.BlockType;
            break;
        
          case "Object Type Body":
            type = OracleVSGDebugType.TypeBodyType;
            break;
        
          case "Object Type":
            type = OracleVSGDebugType.TypeType;
            break;
        
          default:
            return OracleEXTCom.E_INVALIDARG;
        }
        
        connID = cnPart;
        programType = (int)type;
        schemaName = unPart;
        programName = onPart;

        return OracleEXTCom.S_OK;
      }
      catch(Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
          "OracleVSGDebugHost.ParseMonikerName",
          string.Format("Exception on parsing moniker name {0}.", monikerName), 0, ex);
        return OracleEXTCom.E_FAIL;
      }
    }
    

    /// <summary>
    /// Gets the IUnknown of the shell's OLE service provider and queries it for IServiceProvider.
    /// The QueryInterface HRESULT is returned; if the IUnknown pointer is zero the result stays
    /// E_FAIL, and an exception is logged and also yields E_FAIL.
    /// </summary>
    public int GetServiceProvider(out IntPtr ppServiceProvider)
    {
      int hResult = OracleEXTCom.E_FAIL;
      hResult = OracleEXTCom.E_FAIL;
      ppServiceProvider = IntPtr.Zero;
      
      try
			{
				IntPtr iUnkIOleSvcProv = Marshal.GetIUnknownForObject(this.m_vsgPkg.ServiceProvider.IOleServiceProvider);
				
        if(iUnkIOleSvcProv != IntPtr.Zero)
				{
          IntPtr ppvObject = IntPtr.Zero;
					Guid iidOleSvcProv = typeof(IOleServiceProvider).GUID;
					if((hResult = Marshal.QueryInterface(iUnkIOleSvcProv, ref iidOleSvcProv, out ppvObject)) == OracleEXTCom.S_OK)
					{
						ppServiceProvider = ppvObject;
						Marshal.Release(ppvObject);
					}
					Marshal.Release(iUnkIOleSvcProv);
				}
			}
			catch(Exception ex)
			{
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
          "OracleVSGDebugHost.GetServiceProvider",
          "Exception on GetServiceProvider", 0, ex);
				hResult = OracleEXTCom.E_FAIL;
			}

    	return hResult;
    }

    /// <summary>
    /// True only when no launch mode is in force (Error), application debugging is enabled and no
    /// program is being debugged.
    /// </summary>
    internal bool CanStartAppDbg()
    {
      if((this.m_debugMode == OracleVSGDebugMode.Error) 
        && this.m_appDbgEnabled && (this.m_debugSvc == null) )
      {
        return true;
      }
      else
      {
        return false;
      }
    }
    #endregion Public_Instance_Methods

    #region IDebugEventCallback2_Members

    /// <summary>
    /// Handles four event kinds: session create, session destroy, program create and program
    /// destroy. Every path returns S_OK, including unknown events, every guard below and
    /// exceptions, which are logged and swallowed.
    /// </summary>
    public int Event(Object pEngine, Object pProcess, Object pProgram, Object pThread, Object pEvent, ref Guid riidEvent, int dwAttrib)
    {
		int hResult = OracleEXTCom.S_OK;
      
      try
      {
        OracleSVCDbg.ThrowIf(this.m_isDisposed);

        if (riidEvent == typeof(IDebugSessionCreateEvent2).GUID)
        {
						// A new session starts with empty caches and a fresh one-time warning.
						this.m_noConnSelectedWarningShown = false;
            this.m_refreshedDocMonikers.Clear();
            this.m_openedDocMonikers.Clear();
            this.m_openedConnIds.Clear();

            // sess create has been called: Disable designer commands during debugging 
            if(this.m_debugMode != OracleVSGDebugMode.Application)
            {
              OracleUILGlobal.DisableCommands();
            }

          return OracleEXTCom.S_OK; // nothing to do
        }

        if (riidEvent == typeof(IDebugSessionDestroyEvent2).GUID)
        {
          this.m_openedDocMonikers.Clear();
          this.m_openedConnIds.Clear();
			this.m_debugMode = OracleVSGDebugMode.Error;  //Debug Host should no longer be used

		  OracleUILGlobal.DisableCommands();
        
          return hResult = OracleEXTCom.S_OK; // nothing to do
        }

        if(riidEvent == typeof(IDebugProgramCreateEvent2).GUID)
        {
          object engineIFace;
          object queryEngine;

          // Only one program is tracked. A later program is ignored, with a notice when a direct
          // debug run overlaps enabled application debugging.
          if(this.m_debugSvc != null)
          {
            if(((this.m_debugMode == OracleVSGDebugMode.Direct) || (this.m_debugMode == OracleVSGDebugMode.Direct_RunDebug)) && this.m_appDbgEnabled)
            {
              m_vsgPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                OracleSVCRes.GetString(OracleRESStr.MsgPLSQLDebuggerRunning),
                0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
            return OracleEXTCom.S_OK;
          }

          // Each guard quietly returns S_OK, so programs from other engines are ignored.
          if(pEvent == null || pProgram == null)
          {
					  return OracleEXTCom.S_OK;
					}

          IDebugProgramCreateEvent2 programCreateEvent = pEvent as IDebugProgramCreateEvent2;
          if(programCreateEvent == null)
          {
            return OracleEXTCom.S_OK;
          }

          IDebugQueryEngine2 engine = pProgram as IDebugQueryEngine2;
          if(engine == null)
          {
            return OracleEXTCom.S_OK;
          }
          
          //AD7 object
          hResult = engine.GetEngineInterface(out engineIFace);
          if(OracleEXTCom.FAILED(hResult) || (engineIFace == null))
          {
            return OracleEXTCom.S_OK;
          }
          
          queryEngine = engineIFace as IOracleVSGQueryEngine;
          if(queryEngine == null)
          {
            return OracleEXTCom.S_OK;
          }

          hResult = ((IOracleVSGQueryEngine)queryEngine).GetEngineInterface(out engineIFace);
          if(OracleEXTCom.FAILED(hResult) || (engineIFace == null))
          {
            return OracleEXTCom.S_OK;
          }

          IOracleVSGDebugSvc debugSvc = engineIFace as IOracleVSGDebugSvc;
          if(debugSvc != null)
          {
            // Only debug one program at a time.
            this.m_debugSvc = debugSvc;
            return OracleEXTCom.S_OK;
          }

          return OracleEXTCom.S_OK;
        }

        if (riidEvent == typeof(IDebugProgramDestroyEvent2).GUID)
        {
          object engineIFace;
          object queryEngine;
          // With no tracked program there is nothing to release.
          if (this.m_debugSvc == null)
          {
					  return OracleEXTCom.S_OK;
					}

          if(pEvent == null || pProgram == null)
          {
					  return OracleEXTCom.S_OK;
					}

          IDebugProgramDestroyEvent2 programDestroyEvent = pEvent as IDebugProgramDestroyEvent2;
          if(programDestroyEvent == null)
          {
					  return OracleEXTCom.S_OK;
					}

          IDebugQueryEngine2 engine = pProgram as IDebugQueryEngine2;
          if(engine == null)
          {
					  return OracleEXTCom.S_OK;
					}

          hResult = engine.GetEngineInterface(out engineIFace);
					if(OracleEXTCom.FAILED(hResult) || (engineIFace == null))
          {
             return OracleEXTCom.S_OK;
          }

          queryEngine = engineIFace as IOracleVSGQueryEngine;

          //If program destroy event not for Oracle.NET, simply close Session.
          if (queryEngine == null)
          {
            // The tracked service is stopped and closed even though the destroyed program belongs
            // to another engine.
            this.m_debugSvc.StopDebugging();
            hResult = this.m_debugSvc.Close();
          }
          else
          {
            // Program destroy fired: Make sure we are talking to designer not vsgcpe
            hResult = ((IOracleVSGQueryEngine)queryEngine).GetEngineInterface(out engineIFace);
            if (OracleEXTCom.FAILED(hResult) || (engineIFace == null))
            {
              return OracleEXTCom.S_OK;
            }

            IOracleVSGDebugSvc debugSvc = engineIFace as IOracleVSGDebugSvc;

            // This event is for the debug session created earlier
            if ((debugSvc == null) || (debugSvc != this.m_debugSvc))
            {
              return OracleEXTCom.S_OK;
            }
            hResult = debugSvc.Close();
          }

					// Cleared only after the service was closed on one of the two paths above.
					this.m_debugSvc = null;

					// Direct launches restore ORA_DEBUG_JDWP from the saved stack.
					if((this.m_debugMode == OracleVSGDebugMode.Direct) || (this.m_debugMode == OracleVSGDebugMode.Direct_RunDebug))
					{
						RestoreOraDebugEnv();
					}

					// Re-arms application debugging, since GetPort may have taken the socket.
					// Passing false keeps the last port and address, so the new reservation starts
					// from the same port.
					if (this.m_appDbgEnabled)
					{
						this.DisableApplicationDebugging(false);
						this.EnableApplicationDebugging();
					}

					return OracleEXTCom.S_OK;
        }
      }
      catch(Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.WARNING, 
          "OracleVSGDebugHost.Event", 
          string.Format("Exception on event {0}. Ignore exception", riidEvent.ToString()), 0, ex);
      }

      return OracleEXTCom.S_OK;
    }

    /// <summary>
    /// Does nothing if already enabled. It reserves a port, publishes
    /// "host=&lt;address&gt;;port=&lt;n&gt;" in ORA_DEBUG_JDWP (saving the previous value), reports
    /// the port in the output pane and sets m_appDbgEnabled last. On any failure the finally block
    /// closes the socket. A user-cancel OracleIntEx is silent; other failures are logged and shown
    /// to the user.
    /// </summary>
    public void EnableApplicationDebugging()
    {
      try
      {  
        if(this.m_appDbgEnabled)
        {
          return;
        }

        try
        {
          if(this.m_appDbgSocket != null)
          {
            this.m_appDbgSocket.Close();
            this.m_appDbgSocket = null;
            this.m_hDupSock = IntPtr.Zero;
          }

          // Only zero or null values are filled in from configuration by ReservePort. The first
          // enable uses the whole configured range; later ones keep the last port as the start and
          // take the configured end, e.g. last port 4001 with range 4000–4010 tries 4001 through
          // 4010.
          ushort startPort = this.m_appDebugPort;
          ushort endPort = 0;
          IPAddress hostIP = this.m_appDebugIPAddress;

          this.m_appDbgSocket = this.ReservePort(ref startPort, ref endPort, ref hostIP);
          OracleUILGlobal.UILOE.VSGOE.EnsureIsVirtualProject();
          IPEndPoint ipEndPoint = this.m_appDbgSocket.LocalEndPoint as IPEndPoint;
          OracleSVCDbg.ThrowIf(ipEndPoint == null);
          // Remembered so a later re-enable starts from this port and address.
          this.m_appDebugPort = (ushort)ipEndPoint.Port;
          this.m_appDebugIPAddress = ipEndPoint.Address;

          // ReservePort bound the socket to hostIP, so this address matches the endpoint; e.g.
          // port 4001 gives "host=<address>;port=4001".
          string oraDebugJdwpValue = string.Format("host={0};port={1}", hostIP.ToString(), ipEndPoint.Port);

          // DUPLICATE_CLOSE_SOURCE | DUPLICATE_SAME_ACCESS
          if(!OracleEXTWin32.DuplicateHandle(Process.GetCurrentProcess().Handle, this.m_appDbgSocket.Handle,
            Process.GetCurrentProcess().Handle, out this.m_hDupSock, 0, false, 3))
          {
            // A failed duplication throws; the finally block then closes the socket because
            // m_appDbgEnabled is still false.
            throw new Exception(OracleSVCRes.GetString(OracleRESStr.Empty));
          }

          // Pushes any existing value before overwriting it, so RestoreOraDebugEnv can put it
          // back.
          this.SetOraDebugEnv(oraDebugJdwpValue);

          OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(
            OracleSVCRes.GetString(OracleRESStr.MsgAppDbgPortReserved), hostIP.ToString(), ipEndPoint.Port));
				
          // Set last so that every earlier failure leaves the flag false and the socket closed.
          this.m_appDbgEnabled = true;
        }
        catch(OracleIntEx ex)
        {
          // A user cancel is neither logged nor shown.
          if(ex.ExType != OracleIntExType.UserCancel)
          {
            OracleSVCDbg.WriteLine(ex);
							OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
								"OracleVSGDebugHost.EnableApplicationDebugging", 
								"Exception when enabling application debugging. An error occurred while enabling PL/SQL application debugging.", 0, ex);
							m_vsgPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow), 
								string.Format(OracleSVCRes.GetString(OracleRESStr.MsgPLSQLDebugAppDebuggingEnableFailed), ex.Message), 
								0 ,OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
          }
        }
				finally
				{
					// Runs after success too, but only releases the socket when enabling did not
					// complete.
					if(!this.m_appDbgEnabled)
					{
                        if (this.m_appDbgSocket != null)
					    {
						    this.m_appDbgSocket.Close();
						    this.m_appDbgSocket = null;
						    this.m_hDupSock = IntPtr.Zero;
					    }
					}
				}
      }
      catch(Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
					"OracleVSGDebugHost.EnableApplicationDebugging", 
					"Exception when enabling application debugging. An error occurred while enabling PL/SQL application debugging.", 0, ex);
				m_vsgPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow), 
					string.Format(OracleSVCRes.GetString(OracleRESStr.MsgPLSQLDebugAppDebuggingEnableFailed), ex.Message), 
					0 ,OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);      
      }
    }

    /// <summary>
    /// Does nothing when not enabled. Otherwise it restores ORA_DEBUG_JDWP and releases the
    /// reserved port. With resetIPAddrAndPort true, the last port and address are forgotten, so the
    /// next enable starts from the configured range and host.
    /// </summary>
    public void DisableApplicationDebugging(bool resetIPAddrAndPort)
    {
      if(!this.m_appDbgEnabled)
      {
        return;
      }

      this.RestoreOraDebugEnv();

      if(this.m_appDbgSocket != null)
      {
        this.m_appDbgSocket.Close();
        this.m_appDbgSocket = null;
        this.m_hDupSock = IntPtr.Zero;
      }

      if(resetIPAddrAndPort)
      {
        this.m_appDebugIPAddress = null;
        this.m_appDebugPort = (ushort) 0; 
      }

      this.m_appDbgEnabled = false;
    }

    /// <summary>
    /// Only an existing value is pushed. Each call should be balanced by one RestoreOraDebugEnv.
    /// For example, with the variable at A, setting B pushes A and the matching restore writes A
    /// back.
    /// </summary>
    public void SetOraDebugEnv(string oraDebugJdwpValue)
    {
      string oraDebugJdwpOldStr = Environment.GetEnvironmentVariable(ORA_DEBUG_JDWP);

      if(oraDebugJdwpOldStr != null)
      {
        this.m_stkOraDebugEnv.Push(oraDebugJdwpOldStr);
      }

      OracleEXTWin32.SetEnvironmentVariable(ORA_DEBUG_JDWP, oraDebugJdwpValue);
    }

    /// <summary>
    /// Pops the latest saved value. With an empty stack, null is passed to SetEnvironmentVariable.
    /// </summary>
    public void RestoreOraDebugEnv()
    {
      string oraDebugJdwpOldStr = null;

      if(this.m_stkOraDebugEnv.Count > 0)
      {
        oraDebugJdwpOldStr = this.m_stkOraDebugEnv.Pop() as string;
      }

      OracleEXTWin32.SetEnvironmentVariable(ORA_DEBUG_JDWP, oraDebugJdwpOldStr);
    }

    /// <summary>
    /// Launches PL/SQL debugger for direct debugging
    /// </summary>
    public void StartDebuggerForDirDbg(string connId, OracleVSGDebugType type, OracleVSGDirectDebugMode mode,
      string ownerSchema, string name, string parentOwnerSchema, string parentName)
    {
      OracleSVCDbg.ThrowIf(this.m_isDisposed);

      OracleVSGDebugMode debugMode;
      // StepInto selects Direct; every other mode selects Direct_RunDebug.
      switch(mode)
      {
        case OracleVSGDirectDebugMode.StepInto:
          debugMode = OracleVSGDebugMode.Direct;
          break;
        default:
          debugMode = OracleVSGDebugMode.Direct_RunDebug;
          break;
      }

      string progFQNStr;
      // Procedures and functions use their own schema and name; a package body method uses its
      // parent's schema and package name. Any other type throws.
      switch(type)
      {
        case OracleVSGDebugType.ProcedureType:
          progFQNStr = string.Format("$Oracle.Procedure.{0}.{1}", ownerSchema, name);
          break;
			
        case OracleVSGDebugType.FunctionType:
          progFQNStr = string.Format("$Oracle.Function.{0}.{1}", ownerSchema, name);
          break;
			
        case OracleVSGDebugType.PackageBodyType:
          progFQNStr = string.Format("$Oracle.PackageBody.{0}.{1}", parentOwnerSchema, parentName);
          break;
			
        default:
          throw new Exception();
      }

      string methPathStr = string.Empty;
      // A package body method keeps its package as the parent, e.g. method M in package P of
      // schema S gives GetMethodPath(PackageBodyType, S, P, M).
      if(type == OracleVSGDebugType.PackageBodyType)
      {
        methPathStr = OracleVSGDebugHost.GetMethodPath(type, parentOwnerSchema, parentName, name);
      }
      else
      {
        methPathStr = OracleVSGDebugHost.GetMethodPath(type, ownerSchema, null, name);
      }

      // GetMethodPath returns null for missing parts, for example a package body without parent
      // names.
      OracleSVCDbg.ThrowIf(methPathStr == null);
      // Argument layout: the numeric mode, then the quoted connection id, program name and escaped
      // method path, e.g. for a procedure: <mode> "conn" "$Oracle.Procedure.S.N" "<path>".
      string arg = string.Format("{0} \"{1}\" \"{2}\" \"{3}\"", (int)debugMode, connId, progFQNStr, methPathStr);

      this.StartDebugger(arg, debugMode);
    }

		/// <summary>
		/// Checks that the runtime executable exists, starts it with the given arguments, and asks
		/// the shell debugger to attach to the already-running process using only this package's
		/// engine. A missing runtime is reported and the method returns normally. A failed attach
		/// kills the process, shows the shell's error text and then throws to the caller. Entry and
		/// exit are logged on every path.
		/// </summary>
		private void StartDebugger(string arg, OracleVSGDebugMode debugMode)
		{
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, 
        "OracleVSGDebugHost.StartDebugger", "Begin Starting Oracle Developer Tools PL/SQL Debugger: " + arg, 0, null);
			
      try
			{
				OracleUILGlobal.UILOE.VSGOE.EnsureIsVirtualProject();

				string runtimeExePath;
				// If RunTimePath is empty, this becomes "\OracleDebugger.exe" and the File.Exists
				// check below decides the outcome.
				runtimeExePath = string.Format("{0}\\{1}", RunTimePath, RunTimeExeName);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, 
          "OracleVSGDebugHost.StartDebugger", "Verifying Oracle Developer Tools Debugger Path: " + runtimeExePath, 0, null);
				bool isRuntimeThere = false;
				try
				{
          // Any exception from the check is logged and treated as a missing runtime.
          if(!File.Exists(runtimeExePath))
          {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, 
              "OracleVSGDebugHost.StartDebugger", "Error in verifying Oracle Developer Tools Debugger Path: File does not exist", 0, null);
          }
          else
          {
            isRuntimeThere = true;
          }
				}
				catch (Exception e)
				{
          OracleSVCDbg.WriteLine(e);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
            "OracleVSGDebugHost.StartDebugger", "Exception in verifying Oracle Developer Tools Debugger Path", 0, e);
				}

				if(!isRuntimeThere)
				{
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, 
            "OracleVSGDebugHost.StartDebugger", "Oracle Developer Tools: An error occurred while launching the PL/SQL debugger. Please verify your installation.", 0, null);
          m_vsgPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow), OracleSVCRes.GetString(OracleRESStr.MsgPLSQLDebugLaunchFailed),
            0 ,OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);

					return;
				}

        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, 
          "OracleVSGDebugHost.StartDebugger", "Launching Oracle Developer Tools PL/SQL debugger", 0, null);
				Process runtimeProcess = Process.Start(runtimeExePath, arg);

				IVsDebugger2 shellDebugger = m_vsgPkg.ServiceProvider.GetService(typeof(SVsShellDebugger), typeof(IVsDebugger2)) as IVsDebugger2;
				VsDebugTargetInfo2 vsDebugInfo;
				vsDebugInfo = new VsDebugTargetInfo2();
				vsDebugInfo.bstrRemoteMachine = null;
				vsDebugInfo.dlo = (uint)DEBUG_LAUNCH_OPERATION.DLO_AlreadyRunning;
				// A NUL character followed by the process id in hex; e.g. pid 4660 gives NUL then
				// "0x1234". dwProcessId carries the same id.
				vsDebugInfo.bstrExe = string.Format("\00x{0:X}", (uint)runtimeProcess.Id);
				vsDebugInfo.bstrArg = null;
				vsDebugInfo.bstrCurDir = null;
				vsDebugInfo.bstrEnv = null;
				vsDebugInfo.dwProcessId = (uint)runtimeProcess.Id;
				vsDebugInfo.guidPortSupplier = Guid.Empty;
				vsDebugInfo.bstrPortName = null;
				vsDebugInfo.bstrOptions = null;
				vsDebugInfo.LaunchFlags = 0;
				vsDebugInfo.hStdError = 0;
				vsDebugInfo.hStdInput = 0;
				vsDebugInfo.hStdOutput = 0;
				vsDebugInfo.fSendToOutputWindow = 1;
				vsDebugInfo.pDebugEngines = IntPtr.Zero;
				IntPtr vsDebugInfoUnmgd = IntPtr.Zero;
				
        try
				{ 
					Guid clsidOVSGDebugEngine = OracleVSCommon.CLSID_COracleVSGDebugEngine;
					// The engine list is an unmanaged array of one GUID, this package's debug
					// engine class id.
					vsDebugInfo.pDebugEngines = Marshal.AllocCoTaskMem(Marshal.SizeOf(clsidOVSGDebugEngine));
          OracleSVCDbg.ThrowIf(vsDebugInfo.pDebugEngines == IntPtr.Zero);
					Marshal.StructureToPtr(clsidOVSGDebugEngine, vsDebugInfo.pDebugEngines, false);

					vsDebugInfo.dwDebugEngineCount = 1;
					vsDebugInfo.guidLaunchDebugEngine = Guid.Empty;
					// cbSize is taken after every field is set; the structure is then copied to
					// unmanaged memory for LaunchDebugTargets2.
					vsDebugInfo.cbSize = (uint) Marshal.SizeOf(vsDebugInfo);

					vsDebugInfoUnmgd = Marshal.AllocCoTaskMem(Marshal.SizeOf(vsDebugInfo));
          OracleSVCDbg.ThrowIf(vsDebugInfoUnmgd == IntPtr.Zero);
					Marshal.StructureToPtr(vsDebugInfo, vsDebugInfoUnmgd, false);
					
					// Set before launching so the session-create event raised during the launch
					// sees the new mode when deciding whether to disable designer commands.
					this.m_debugMode = debugMode;
					int hResult = shellDebugger.LaunchDebugTargets2(1, vsDebugInfoUnmgd);
					if(hResult != OracleEXTCom.S_OK)
					{
						// The started process is killed so no runtime is left running without a
						// debugger attached.
						runtimeProcess.Kill();
            string bstrErrMsg;
            this.VSGPkg.ServiceProvider.GetIVsUIShell().GetErrorInfo(out bstrErrMsg);
                                    
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, 
              "OracleVSGDebugHost.StartDebugger", "Could not begin PL/SQL debugging. An error occurred while starting Oracle Developer Tools PL/SQL debugger. ", hResult, null);                        
            VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools), string.Format(OracleSVCRes.GetString(OracleRESStr.MsgPLSQLDebugStartDebugFailed) + " {0}", bstrErrMsg),
            0 ,OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
					}
					OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hResult));
				}
				finally
				{
				// Both unmanaged blocks are freed on every path, including the throw after a
				// failed launch.
				if(vsDebugInfo.pDebugEngines != IntPtr.Zero)
					{
						Marshal.FreeCoTaskMem(vsDebugInfo.pDebugEngines);
						vsDebugInfo.pDebugEngines = IntPtr.Zero;
					}

					if(vsDebugInfoUnmgd != IntPtr.Zero)
					{
						Marshal.FreeCoTaskMem(vsDebugInfoUnmgd);
						vsDebugInfoUnmgd = IntPtr.Zero;
					}
				}
			}
			finally
			{
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, 
          "OracleVSGDebugHost.StartDebugger", "End Starting Oracle Developer Tools PL/SQL Debugger", 0, null);
			}
		}

    /// <summary>
    /// Passes no parent names, which fits procedures and functions; a package body needs the full
    /// overload.
    /// </summary>
    public void StartDebuggerForDirDbg(string connId,
      OracleVSGDebugType type, OracleVSGDirectDebugMode mode,
      string ownerSchema, string name)
    {
      this.StartDebuggerForDirDbg(connId, type, mode, ownerSchema, name, null, null);
    }

    /// <summary>
    /// Launches PL/SQL debugger for application debugging
    /// </summary>
    internal void StartDebuggerForAppDbg()
    {
      // Same argument layout as direct debugging, with placeholder connection, program and path
      // values.
      this.StartDebugger(string.Format("{0} \"{1}\" \"{2}\" \"{3}\"", 2, "?", "x", "y" ), OracleVSGDebugMode.Application);
    }

    /// <summary>
    /// Launches PL/SQL debugger for external application debugging
    /// </summary>
    public void StartDebuggerForExtAppDbg()
    {
      this.StartDebugger(string.Format("{0} \"{1}\" \"{2}\" \"{3}\"", 3, "?", "x", "y"), OracleVSGDebugMode.ExternalApplication);
    }

    /// <summary>
    /// Stops Debugger for external application debugging running in another process
    /// </summary>
    public void StopDebugger()
    {
			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, 
        "OracleVSGDebugHost.StopDebugger", "Begin stopping Oracle Developer Tools PL/SQL Debugger", 0, null);
			
      try
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, 
					"OracleVSGDebugHost.StopDebugger", "DebugService: " + this.m_debugSvc + ", DebugMode: " + this.m_debugMode.ToString(), 0, null);

				// applicable only for external application debugging
				if(this.m_debugSvc == null || this.m_debugMode != OracleVSGDebugMode.ExternalApplication)
        {
          return;
        }
				
        int hResult = this.m_debugSvc.StopDebugging();
        if(!OracleEXTCom.SUCCEEDED(hResult))
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, 
            "OracleVSGDebugHost.StopDebugger", "Error when stopping Oracle Developer Tools PL/SQL Debugger", hResult, null);
					return;
        }
			}
			catch(Exception ex)
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
					"OracleVSGDebugHost.StopDebugger", "Exception when stopping Oracle Developer Tools PL/SQL Debugger", 0, ex);
			}
			finally
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, 
					"OracleVSGDebugHost.StopDebugger", "End Stopping Oracle Developer Tools PL/SQL Debugger", 0, null);
			}
		}

    /// <summary>
    /// Forwards to the service of the program being debugged; E_FAIL when no program is active.
    /// </summary>
    public int GetSource(int programType, string schemaName, string programName, out string programSource)
    {
      programSource = null;
      if (this.m_debugSvc != null)
      {
        return this.m_debugSvc.GetSource(programType, schemaName, programName, out programSource);
      }
      else
      {
        return OracleEXTCom.E_FAIL;
      }
    }

    /// <summary>
    /// Reads the configured port range and host address; the address is passed by ref. A null
    /// address after the lookup is logged and thrown as an exception with a localized message.
    /// </summary>
    internal void GetHostIPandPort(out UInt16 startPort, out UInt16 endPort, ref IPAddress hostIP)
    {
      OracleUILHelper.GetHostIPandPort(out startPort, out endPort, ref hostIP);

      if (hostIP == null)
      {
      	string message = OracleSVCRes.GetString(OracleRESStr.MsgGetHostNameOrIPFailed);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, 
          "OracleVSGDebugHost.GetHostIPandPort", "Unable to get IP address.", 0, null);
				
				throw new Exception(message);
      }
    }
    #endregion IDebugEventCallback2_Members

    #region Internal_Instance_Methods

    /// <summary>
    /// Only arguments left at 0 or null are filled from configuration, and the values used are
    /// written back through the ref parameters. It returns a socket bound, not listening, to the
    /// first port in [start, end] that is not already in use. For example, with range 4000–4002 and
    /// 4000 in use, it returns a socket bound to 4001. Any other bind error is rethrown, and an
    /// exhausted range throws. On failure the finally block closes the socket.
    /// </summary>
    internal Socket ReservePort(ref UInt16 startPort, ref UInt16 endPort, ref IPAddress hostIP)
    {
      if(startPort == 0 || endPort == 0 || hostIP == null)
      {
        IPAddress lochostIP = null;
        if(hostIP != null)
        {
          lochostIP = hostIP;
        }

        UInt16 def_startPort;
        UInt16 def_endPort;
        this.GetHostIPandPort(out def_startPort, out def_endPort, ref lochostIP);
        if(startPort == 0)
        {
          startPort = def_startPort;
        }
        if(endPort == 0)
        {
          endPort = def_endPort;
        }
        if(hostIP == null)
        {
          hostIP = lochostIP;
        }
      }

      bool portFound = false;
      Socket sock = null;

      try
      {
        sock = new Socket(hostIP.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
        
        // An int counter lets an end port of 65535 finish the loop instead of wrapping around.
        for(int port = startPort; port <= endPort; port++)
        {
          try
          {
            sock.Bind(new IPEndPoint(hostIP, port));
            portFound = true;
            return sock;
          }
          catch(SocketException binderr)
          {
            // Only a port already in use moves on to the next one.
            if(binderr.ErrorCode == (int)SocketError.AddressAlreadyInUse)
            { 
              continue;
            }
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
              "OracleVSGDebugHost.ReservePort", string.Format("Exception when getting an available port number in the range {0}-{1}", startPort, endPort), 0, binderr);
            throw binderr;
          }
        }

        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, 
          "OracleVSGDebugHost.ReservePort", string.Format("Error when getting an available port number in the range {0}-{1}. There are no available ports", startPort, endPort), 0, null);

        throw new Exception("There are no available ports.");
      }
      finally
      {
        if(!portFound && sock != null)
        {
          sock.Close();        
          sock = null;
        }
      }
    }

    /// <summary>
    /// In ExternalApplication mode it returns the external port. Otherwise it takes the reserved
    /// application socket, or reserves a fresh one from the configured range, reads its port and
    /// closes it so the caller can bind that port. Failures are logged, shown without waiting for
    /// the user, and return 0 with E_FAIL.
    /// </summary>
    public int GetPort (out UInt16 port)
    {      
      int hResult = OracleEXTCom.S_OK;
      port = 0;

      try
      {
        if(this.m_debugMode == OracleVSGDebugMode.ExternalApplication)
        {
          port = this.m_extAppDbgPort;
          return hResult;
        }

        Socket sock;
        if(this.m_appDbgEnabled && (this.m_appDbgSocket != null))
        {
          sock = this.m_appDbgSocket;
          // The field is cleared so the socket is closed only once, and the next call reserves
          // again. m_appDbgEnabled stays true until Event re-arms debugging.
          this.m_appDbgSocket = null;
        }
        else
        {
          UInt16 startPort = 0;
          UInt16 endPort = 0;
          IPAddress hostIP = null;
          sock = this.ReservePort(ref startPort, ref endPort, ref hostIP);
        }

        IPEndPoint ipEndPoint = sock.LocalEndPoint as IPEndPoint;
        port = (UInt16)ipEndPoint.Port;
        // Closing releases the reservation so the debug runtime can bind the returned port.
        sock.Close();
        return hResult = OracleEXTCom.S_OK;      
      }
      catch(Exception ex)
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
          "OracleVSGDebugHost.GetPort", "Exception when trying to get an available port. Could not begin PL/SQL debugging", 0, ex);		
        OracleVSGMsgBoxBtn[] asyncRet = new OracleVSGMsgBoxBtn[1];
        // Asynchronous, so the call returns before the user dismisses the message.
        this.ShowMessageBox(false, OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
          string.Format(OracleSVCRes.GetString(OracleRESStr.MsgPLSQLDebugStartDebugFailed) + " {0}", ex.Message),
          0 ,OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical, out asyncRet);
        port = 0;
        return hResult = OracleEXTCom.E_FAIL;
      }
      finally
      {
        if(this.m_hDupSock != IntPtr.Zero)
        {
	        this.m_hDupSock = IntPtr.Zero;
        }
      }
    }

    /// <summary>
    /// Called by PL/SQL debug host 
    /// </summary>
    /// <param name="port">PL/SQL application debugging port</param>
    /// <returns>HResult</returns>
    public int GetPortAndHostIP(out UInt16 port, out string hostIP)
    {
      port = 0;
      hostIP = null;
      int hResult = OracleEXTCom.S_OK;
      port = 0;

      try
      {
        if(this.m_debugMode == OracleVSGDebugMode.ExternalApplication)
        {
          port = this.m_extAppDbgPort;
          if (this.m_ipAddress != null)
          {
            hostIP = this.m_ipAddress.ToString();
          }
          else
          {
            UInt16 startPort = 0;
            UInt16 endPort = 0;
            IPAddress hostIPAddr = null;
            this.GetHostIPandPort(out startPort, out endPort, ref hostIPAddr);
            // GetHostIPandPort throws rather than leave the address null, so ToString is reached
            // only with an address.
            hostIP = hostIPAddr.ToString();
          }
          return hResult;
        }

        Socket sock;
        if(this.m_appDbgEnabled && (this.m_appDbgSocket != null))
        {
          sock = this.m_appDbgSocket;
          this.m_appDbgSocket = null;
        }
        else
        {
          UInt16 startPort = 0;
          UInt16 endPort = 0;
          IPAddress hostIPAddr = this.m_ipAddress;
          sock = this.ReservePort(ref startPort, ref endPort, ref hostIPAddr);
        }

        IPEndPoint ipEndPoint = sock.LocalEndPoint as IPEndPoint;
        port = (UInt16)ipEndPoint.Port;
        // The host reported is the address the socket was actually bound to.
        hostIP = ipEndPoint.Address.ToString();
        sock.Close();
        return hResult = OracleEXTCom.S_OK;      
      }
      catch(Exception ex)
      {
        OracleVSGMsgBoxBtn[] asyncRet = new OracleVSGMsgBoxBtn[1];
        this.ShowMessageBox(false, OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
          string.Format(OracleSVCRes.GetString(OracleRESStr.MsgPLSQLDebugStartDebugFailed) + " {0}", ex.Message),
          0 ,OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical, out asyncRet);
        port = 0;
        hostIP = null;
        return hResult = OracleEXTCom.E_FAIL;
      }
      finally
      {
        if(this.m_hDupSock != IntPtr.Zero)
        {
	        this.m_hDupSock = IntPtr.Zero;
        }
      }
    }
    #endregion Internal_Instance_Methods

    #region Private_Const_Members

    /// <summary>
    /// Escape character for method-path tokens.
    /// </summary>
    private const char MethPathEscapeChar = '\\'; 
    /// <summary>
    /// A token is any run of characters other than @, double quote and dot, which is why those
    /// characters must be escaped inside names.
    /// </summary>
    private const string MethPathTokenRxs = "[^@\\\"\\.]*";
    /// <summary>
    /// Matches Type@"a"."b" forms. For Proc@"S"."N", group 1 is Proc, group 3 captures S and group
    /// 4 is N. For PkgMeth@"S"."P"."N", group 3 captures S and P, and group 4 is N.
    /// </summary>
    private const string MethPathRxs = "(" + MethPathTokenRxs + ")@(\\\"(" + MethPathTokenRxs + ")\\\"\\.)*\\\"(" + MethPathTokenRxs + ")\\\"";
    private const int MethPathTypeGroupIdx = 1;
    private const int MethPathParentGroupIdx = 3;
    private const int MethPathNameGroupIdx = 4;
    private const int MethPathGroupCount = 5;
    private const string ProcMethType = "Proc";
    private const string FuncMethType = "Func";
    private const string PkgMethMethType = "PkgMeth";
    /// <summary>
    /// Registry key and value names used by RunTimePath; RunTimeExeName is joined to that folder in
    /// StartDebugger.
    /// </summary>
    private const string PackageKeyName = "Packages";
    private const string SatelliteKeyName = "SatelliteDll";
    private const string SatellitePathKeyName = "Path";
    private const string RunTimeExeName = "OracleDebugger.exe";
    /// <summary>
    /// Environment variable through which the host and port of application debugging are published.
    /// </summary>
    private const string ORA_DEBUG_JDWP = "ORA_DEBUG_JDWP";
    #endregion Private_Const_Members

    #region Private_Static_Fields

    /// <summary>
    /// Read in pairs: backslash with backslash, double quote with q, dot with p, at sign with a,
    /// covering the special characters of the path syntax.
    /// </summary>
    private static char[] MethPathEscapeMap = new char[]{MethPathEscapeChar, MethPathEscapeChar, '\"', 'q',
                                                         '.', 'p',  '@', 'a'};
    private static Regex MethPathRx = new Regex(MethPathRxs);

    #endregion Private_Static_Fields

    #region Private_Instance_Methods

    /// <summary>
    /// Returns null for a missing schema or name, a package type without a parent, or an
    /// unsupported type. Each part is escaped, the parts are joined, and the joined path is escaped
    /// again, so its own quotes, dots and at signs are escaped too. ParseMethodPath reverses this
    /// by unescaping the whole path and then each token. For example, Procedure S.N first becomes
    /// Proc@"S"."N".
    /// </summary>
    internal static string GetMethodPath(OracleVSGDebugType methType, string methSchema, string methParent, string methName)
    {
      // PackageType and PackageBodyType both produce PkgMeth, but ParseMethodPath maps PkgMeth
      // back to PackageBodyType only.
      bool isPkgMeth = (methType == OracleVSGDebugType.PackageType || methType == OracleVSGDebugType.PackageBodyType);

      if(methSchema == null || methName == null || (isPkgMeth && methParent == null))
      {
        return null;
      }

      string methTypeStr;
      switch(methType)
      {
        case OracleVSGDebugType.ProcedureType:
          methTypeStr = OracleVSGDebugHost.ProcMethType;
          break;

        case OracleVSGDebugType.FunctionType:
          methTypeStr = OracleVSGDebugHost.FuncMethType;
          break;
          
        case OracleVSGDebugType.PackageType:
        case OracleVSGDebugType.PackageBodyType:
          methTypeStr = OracleVSGDebugHost.PkgMethMethType;
          break;

        default:
          return null;
      }

      // One buffer is passed to every escape call, so the helper can reuse it.
      StringBuilder escBuff = new StringBuilder();

      string escapedMethType = OracleUILHelper.EscapeToken(methTypeStr, OracleVSGDebugHost.MethPathEscapeChar, 
        OracleVSGDebugHost.MethPathEscapeMap, escBuff);
      string escapedMethName = OracleUILHelper.EscapeToken(methName, OracleVSGDebugHost.MethPathEscapeChar, 
        OracleVSGDebugHost.MethPathEscapeMap, escBuff);
      string escapedMethSchema = OracleUILHelper.EscapeToken(methSchema, OracleVSGDebugHost.MethPathEscapeChar, 
        OracleVSGDebugHost.MethPathEscapeMap, escBuff);

      string escapedMethParent;
      if(methParent == null)
      {
        escapedMethParent = null;
      }
      else
      {
        escapedMethParent = OracleUILHelper.EscapeToken(methParent, OracleVSGDebugHost.MethPathEscapeChar,
          OracleVSGDebugHost.MethPathEscapeMap, escBuff);
      }

      string typedPath;
      if(isPkgMeth)
      {
        typedPath = string.Format("{0}@\"{1}\".\"{2}\".\"{3}\"", escapedMethType, escapedMethSchema, escapedMethParent, escapedMethName);
      }
      else
      {
        typedPath = string.Format("{0}@\"{1}\".\"{2}\"", escapedMethType, escapedMethSchema, escapedMethName);
      }

      string escapedMethPath = OracleUILHelper.EscapeToken(typedPath, OracleVSGDebugHost.MethPathEscapeChar, OracleVSGDebugHost.MethPathEscapeMap, escBuff);

      return escapedMethPath;
    }

    /// <summary>
    /// On success it returns the type, schema, optional parent and name. On a non-matching path, an
    /// unknown type or the wrong number of parts, it returns false with NonPLType and null outputs.
    /// </summary>
    internal static bool ParseMethodPath(string methPath, out OracleVSGDebugType methType, out string methSchema, out string methParent, out string methName)
    {
      StringBuilder unescBuff = new StringBuilder();
      string unescapedMethPath = OracleUILHelper.UnescapeToken(methPath, OracleVSGDebugHost.MethPathEscapeChar, OracleVSGDebugHost.MethPathEscapeMap, unescBuff);

      Match match = OracleVSGDebugHost.MethPathRx.Match(unescapedMethPath);

      if(!match.Success || (match.Groups.Count != OracleVSGDebugHost.MethPathGroupCount))
      { 
        methType = OracleVSGDebugType.NonPLType;
        methSchema = null;
        methParent = null;
        methName = null;
        return false;
      }

      string unescapedMethType = OracleUILHelper.UnescapeToken(match.Groups[OracleVSGDebugHost.MethPathTypeGroupIdx].Value, 
                                          OracleVSGDebugHost.MethPathEscapeChar, OracleVSGDebugHost.MethPathEscapeMap, unescBuff);
      
      switch(unescapedMethType)
      {
        case OracleVSGDebugHost.ProcMethType:
          methType = OracleVSGDebugType.ProcedureType;
          break;
        
        case OracleVSGDebugHost.FuncMethType:
          methType = OracleVSGDebugType.FunctionType;
          break;

        case OracleVSGDebugHost.PkgMethMethType:
          methType = OracleVSGDebugType.PackageBodyType;
          break;

        default:
          methType = OracleVSGDebugType.NonPLType;
          methSchema = null;
          methParent = null;
          methName = null;
          return false;
      }
      
      bool isPkgMeth = (methType == OracleVSGDebugType.PackageBodyType);

      Group parentGroup = match.Groups[OracleVSGDebugHost.MethPathParentGroupIdx];
      if(isPkgMeth)
      {
        // Package methods need two captured parts, schema then package; other methods need exactly
        // one, the schema.
        if(parentGroup.Captures.Count != 2) // package type case
        {
          methType = OracleVSGDebugType.NonPLType;
          methSchema = null;
          methParent = null;
          methName = null;
          return false;
        }
      }
      else
      {
        if(parentGroup.Captures.Count != 1) // non-package type case
        {
          methType = OracleVSGDebugType.NonPLType;
          methSchema = null;
          methParent = null;
          methName = null;
          return false;
        }
      }

      // Each captured part is unescaped again, reversing the per-token escaping done by
      // GetMethodPath.
      string escapedMethSchema = parentGroup.Captures[0].Value;
      methSchema = OracleUILHelper.UnescapeToken(escapedMethSchema, OracleVSGDebugHost.MethPathEscapeChar, OracleVSGDebugHost.MethPathEscapeMap, unescBuff);

      string escapedMethParent = null;
      if(isPkgMeth)
      {
        escapedMethParent = parentGroup.Captures[1].Value;
        methParent = OracleUILHelper.UnescapeToken(escapedMethParent, OracleVSGDebugHost.MethPathEscapeChar, OracleVSGDebugHost.MethPathEscapeMap, unescBuff);
      }
      else
      {
        methParent = null;
      }

      string escapedMethName = match.Groups[OracleVSGDebugHost.MethPathNameGroupIdx].Value;
      methName = OracleUILHelper.UnescapeToken(escapedMethName, OracleVSGDebugHost.MethPathEscapeChar, OracleVSGDebugHost.MethPathEscapeMap, unescBuff);

      return true;
    }

    /// <summary>
    /// Runs the message box on the UI thread through InvokeInUIThread. The chosen button lands in
    /// asyncRetVal[0] once the helper has run. When synchronous is true it waits without timeout;
    /// GetPort and GetPortAndHostIP pass false and do not read the result.
    /// </summary>
    private IAsyncResult ShowMessageBox(bool synchronous, 
      string title, string text, uint helpCtxId, OracleVSGMsgBoxBtns btns, OracleVSGMsgBoxBtn defBtn, OracleVSGMsgBoxIcon icon,
      out OracleVSGMsgBoxBtn[] asyncRetVal)
    {
      asyncRetVal = null;
        asyncRetVal = new OracleVSGMsgBoxBtn[1];
        IAsyncResult asyncResult = m_vsgPkg.InvokeInUIThread(new AsyncCallback(ShowMessageBoxHelper), 
          new object[]{asyncRetVal, title, text, helpCtxId, btns, defBtn, icon});
        if(synchronous)
        {
          asyncResult.AsyncWaitHandle.WaitOne(-1, true);
        }
        return asyncResult;
    }

    /// <summary>
    /// Unpacks the argument array in the order ShowMessageBox packed it; the two methods must keep
    /// the same order.
    /// </summary>
    private void ShowMessageBoxHelper(IAsyncResult asyncResult)
    {
      object[] argsArr = asyncResult.AsyncState as object[];
      OracleVSGMsgBoxBtn[] asyncRetVal = argsArr[0] as OracleVSGMsgBoxBtn[];
			string title = argsArr[1] as string;
			string text = argsArr[2] as string;
			uint helpCtxId = (uint) argsArr[3];
			OracleVSGMsgBoxBtns btns = argsArr[4] as OracleVSGMsgBoxBtns;
			OracleVSGMsgBoxBtn defBtn = argsArr[5] as OracleVSGMsgBoxBtn;
			OracleVSGMsgBoxIcon icon = argsArr[6] as OracleVSGMsgBoxIcon;
      asyncRetVal[0] = m_vsgPkg.ShowMessageBox(title, text, helpCtxId, btns, defBtn, icon);
    }

    #endregion Private_Instance_Methods
    #region Internal_Instance_Methods

    /// <summary>
    /// Acts only between launches with application debugging enabled. A reserved socket whose port
    /// lies in the new range on the same address is kept; for example, port 4005 with range
    /// 4000–4010 stays. Otherwise, including when the socket was already handed over, debugging is
    /// disabled with a full reset and enabled again, which reserves from the configured range.
    /// </summary>
    internal void UpdateDebugPort(uint startPort, uint endPort, IPAddress ipAddr)
    {
      if((this.m_debugMode == OracleVSGDebugMode.Error) && this.m_appDbgEnabled)
      {
        if(this.m_appDbgSocket != null)
        {
          IPEndPoint endPoint = this.m_appDbgSocket.LocalEndPoint as IPEndPoint;
          if((startPort <= endPoint.Port) && (endPoint.Port <= endPort) &&
            ipAddr.Equals(endPoint.Address))
          {
            return;
          }
        }
        
        DisableApplicationDebugging(true);
        EnableApplicationDebugging();
      }
    }
    #endregion Internal_Instance_Methods

		#region Public_Instance_Methods

		/// <summary>
		/// Returns true when the connection is already open or opening, or after opening it.
		/// Connections with a saved password are always opened. For connections without one, the
		/// session tables decide. With checkForConn true, only the first document on a connection
		/// opens it, and later documents on that connection get false. With checkForConn false, a
		/// moniker seen before gets false, and a new moniker on a known connection reopens it. A
		/// user cancel returns false; other OracleIntEx are logged and rethrown.
		/// </summary>
		public bool CanGetDocumentFromConn(string documentMoniker, string connID, bool checkForConn, OracleUILConn conn)
		{
			//Handle connections already opened from ide
			try
			{
				lock(this.m_lock)
				{
					if(conn.State == OracleUILConnState.Opened
						|| conn.State == OracleUILConnState.Opening
						|| conn.State == OracleUILConnState.Reopening)
					{
						return true;
					}

					
					if(!conn.SavePw)
					{
						bool hasConnID = this.m_openedConnIds.ContainsKey(connID);

						bool hasMonikerName = this.m_openedDocMonikers.ContainsKey(documentMoniker);
						if(hasMonikerName)
						{
							if(!checkForConn)
							{
								return false;
							}
						}
						else
						{						
							// The moniker is recorded on first sight whatever the outcome below.
							this.m_openedDocMonikers.Add(documentMoniker, true);
						}

						if(hasConnID)
						{
							if(!checkForConn)
							{
								conn.Open();
								return true;
							}
							return false;
						}

						// Recorded before opening, so a later call sees this connection even if
						// Open then fails.
						this.m_openedConnIds.Add(connID, true);
					}

					conn.Open();
					return true;
				}
			}
			catch(OracleIntEx ex)
			{
				if(ex.ExType == OracleIntExType.UserCancel)
				{
					return false;
				}
				
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
					"OracleVSGDebugHost.CanGetDocumentFromConn", string.Format("Exception when trying to get document with moniker name {0} from connection", documentMoniker), 0, ex);
				throw ex;
			}
		}
		#endregion Public_Instance_Methods

    private delegate void AsyncDebuggerLaunch();
	}
}
