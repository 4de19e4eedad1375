/*
 * Connects the Visual Studio debugger to the database program debugger of this package. It
 * converts between "oracle:" document monikers and (connection, program type, schema, name)
 * tuples, and builds and parses the escaped method paths handed to the engine. It also reserves
 * TCP ports for the debugger to use and starts or stops it in direct, application or external
 * application mode. Debug event callbacks reset the per-session tables, clear the engine and
 * re-reserve the application port when a debugged program ends. The current mode lives in
 * m_debugProgramInfo, which a StartDebugger* method must set before the mode-dependent members
 * run.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Debugger.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using System.Collections;
using System.Threading;
using System.Text.RegularExpressions;
using System.Windows;
using System.Collections.Generic;

namespace Oracle.VsDevTools
{
  [ComVisible(true)]
  class OracleVSGDebugHost: IDebugEventCallback2, IDisposable
  {
    private const char   MethPathEscapeChar  = '\\';
    /// <summary>
    /// One path token: a run of any characters other than '@', '"' and '.', possibly empty.
    /// </summary>
    private const string MethPathTokenRxs    = @"[^@\""\.]*";
    /// <summary>
    /// Whole path shape: a type token, '@', zero or more quoted tokens each followed by '.', then a
    /// final quoted token. Groups: 1 is the type, 2 is one repeated "token". unit, 3 is the token
    /// inside that unit (one capture per repetition), and 4 is the last name. For Proc@"S"."N",
    /// group 3 captures S once and group 4 is N. For PkgMeth@"S"."P"."N", group 3 captures S and P.
    /// </summary>
    private const string MethPathRxs         = @"(" + OracleVSGDebugHost.MethPathTokenRxs + @")@(\""(" +
                                               OracleVSGDebugHost.MethPathTokenRxs + @")\""\.)*\""(" +
                                               OracleVSGDebugHost.MethPathTokenRxs + @")\""";
    private const int   MethPathTypeGroupIdx   = 1;
    private const int   MethPathParentGroupIdx = 3;
    private const int   MethPathNameGroupIdx   = 4;
    /// <summary>
    /// Group 0 (the whole match) plus groups 1 to 4, so a successful match of MethPathRx always
    /// reports five groups.
    /// </summary>
    private const int   MethPathGroupCount     = 5;
    private const string ProcMethType         = "Proc";
    private const string FuncMethType         = "Func";
    private const string PkgMethMethType      = "PkgMeth";
    private const string PackageKeyName       = "Packages";
    private const string SatelliteKeyName     = "SatelliteDll";
    private const string SatellitePathKeyName = "Path";
    private const string RunTimeExeName       = "OracleDebugger.exe";

    /// <summary>
    /// Lists the escape character and the three characters with meaning in a path ('"', '.', '@'),
    /// each paired with a letter. Every EscapeToken and UnescapeToken call here passes this same
    /// table, so changing it changes both directions at once.
    /// </summary>
    static private char[] MethPathEscapeMap = new char[] {
        MethPathEscapeChar, MethPathEscapeChar,
        '\"',               'q',
        '.',                'p',
        '@',                'a'
    };

    static private Regex MethPathRx = new Regex(MethPathRxs);

    private bool                   m_appDbgEnabled;
    private Socket                 m_appDbgSocket;
    private ushort                 m_appDebugPort;
    private OracleVSGPkg           m_vsgPkg;
    private bool                   m_advisedCallback;
    private bool                   m_isDisposed;
    /// <summary>
    /// Keyed by moniker; the value is the openCursorsExist result from the last refresh of that
    /// document in this session.
    /// </summary>
    private Hashtable              m_refreshedDocMonikers;
    private ushort                 m_extAppDbgPort;
    private String                 m_runtimePath;
    /// <summary>
    /// The next two tables act as sets, each value being true. CanGetDocumentFromConn fills them so
    /// that a connection without a saved password is opened at most once per document or per
    /// connection in a debug session.
    /// </summary>
    private Hashtable              m_openedDocMonikers;
    private Hashtable              m_openedConnIds;
    /// <summary>
    /// Guards the two tables above and the opening of a connection in CanGetDocumentFromConn.
    /// </summary>
    private Object                 m_lock;
    /// <summary>
    /// Makes the "no connection selected" warning appear once per debug session; session creation
    /// resets it.
    /// </summary>
    private bool                   m_noConnSelectedWarningShown;
    private IPAddress              m_ipAddress;
    /// <summary>
    /// Endpoint of the last application debugging reservation. EnableApplicationDebugging tries it
    /// first, and DisableApplicationDebugging(true) clears it.
    /// </summary>
    private IPAddress              m_appDebugIPAddress;
    private OracleDebugProgramInfo m_debugProgramInfo;
    private OracleDebugEngine      m_debugEngine;
    private OracleVSGDebugSession  m_debugSession;
    /// <summary>
    /// Duplicate of the application debugging socket handle, made by EnableApplicationDebugging.
    /// Every place that drops the socket also closes it through closesocket and sets it back to
    /// zero.
    /// </summary>
    private IntPtr                 m_hDupSock = IntPtr.Zero;

    [DllImport("ws2_32.dll")]
    private static extern int closesocket(IntPtr s);


    internal OracleDebugProgramInfo DebugProgramInfo
    {
      get
      {
        return m_debugProgramInfo;
      }
    }

    public bool AppDbgEnabled
    {
      get
      {
        return m_appDbgEnabled;
      }
    }

    public OracleVSGPkg VSGPkg
    {
      get
      {
        return m_vsgPkg;
      }
    }

    internal String RunTimePath
    {
      get
      {
        // Computed on first use and cached. A failed lookup leaves the field null, so the next
        // read tries again.
        if (m_runtimePath == null)
        {
          IntPtr hLib = IntPtr.Zero;
          int hr;
          // GetModuleFileName writes into this 1024-character buffer. new String(fileName) keeps
          // the unused trailing characters, but Substring removes them together with the last path
          // parts.
          char[] fileName = new char[1024];
          try
          {
            IVsShell vsShell = VSGPkg.ServiceProvider.GetIVsShell();
            Guid emptyGuid = OracleRESSat.guidPkg;
            hr = vsShell.LoadUILibrary(ref emptyGuid, 0, out hLib);
            if (hr == VSConstants.S_OK)
            {
              uint len = OracleEXTWin32.GetModuleFileName(hLib, fileName, 1024);
              if (len > 0)
              {
                String fileName1 = new String(fileName);
                // Drops two trailing path components, taking '\' or '/' (whichever occurs last).
                // For example C:\A\B\1033\r.dll becomes C:\A\B\1033 and then C:\A\B. If no
                // separator remains, null is returned and nothing is cached.
                for (int i = 0; i < 2; i++)
                {
                  int last = fileName1.LastIndexOf('\\');
                  int last1 = fileName1.LastIndexOf('/');
                  if (last1 > last)
                    last = last1;
                  if (-1 == last)
                    return null;
                  fileName1 = fileName1.Substring(0, last);
                }
                m_runtimePath = fileName1;
              }
            }
          }
          catch (Exception ex)
          {
            throw ex;
          }
          finally
          {
            // The library loaded only to read its path is released on every exit, including the
            // early null return.
            if (hLib != IntPtr.Zero)
            {
              OracleEXTWin32.FreeLibrary(hLib);
              hLib = IntPtr.Zero;
            }
          }

        }
        return m_runtimePath;
      }
    }

    internal ushort ExternalAppDebugPort
    {
      get
      {
        return m_extAppDbgPort;
      }
      set
      {
        m_extAppDbgPort = value;
      }
    }

    internal IPAddress DebugIPAddress
    {
      get
      {
        return m_ipAddress;
      }
      set
      {
        m_ipAddress = value;
      }
    }

    /// <summary>
    /// Creates the empty tables, subscribes to debug events and registers the "oracle:" protocol.
    /// If the service is missing or registration fails, the exception reaches the caller, and the
    /// finally block first unsubscribes so no callback remains pointing at a half-built object.
    /// </summary>
    public OracleVSGDebugHost(OracleVSGPkg vsgPkg)
    {
      m_vsgPkg = vsgPkg;
      m_refreshedDocMonikers = new Hashtable();
      m_openedDocMonikers = new Hashtable();
      m_openedConnIds = new Hashtable();
      m_lock = new Object();

      IVsDebugger vsDebugger = null;
      bool done = false;
      try
      {
        vsDebugger = m_vsgPkg.ServiceProvider.GetService(typeof(SVsShellDebugger), typeof(IVsDebugger)) as IVsDebugger;
        OracleSVCDbg.ThrowIf(vsDebugger == null);
        // The flag is set right after advising so that cleanup, here and in Dispose, knows an
        // unadvise is owed.
        int hr = vsDebugger.AdviseDebugEventCallback(this);
        m_advisedCallback = true;
        IVsDebuggableProtocol vsDebugProtocol = m_vsgPkg.ServiceProvider.GetService(typeof(SVsDebuggableProtocol), typeof(IVsDebuggableProtocol)) as IVsDebuggableProtocol;
        hr = vsDebugProtocol.AddDebuggableProtocol("oracle:");
        OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(hr));
        done = true;
      }
      finally
      {
        // done is true only after both steps succeed. Cleanup errors are logged and swallowed so
        // they cannot hide the original exception.
        try
        {
          if ((!done) && m_advisedCallback && vsDebugger != null)
          {
            vsDebugger.UnadviseDebugEventCallback(this);
            m_advisedCallback = false;
          }
        }
        catch (Exception ex)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.WARNING, "OracleVSGDebugHost.OracleVSGDebugHost", 
                                               "Exception on cleanup. Ignore Exception.", 0, ex);
        }
      }
    }

    /// <summary>
    /// Dispose(false) does no work because all cleanup touches managed services. The assert only
    /// reports a host that was never disposed.
    /// </summary>
    ~OracleVSGDebugHost()
    {
      OracleSVCDbg.Assert(m_isDisposed);
      Dispose(false);
    }

    public void Dispose()
    {
      Dispose(true);
    }
    
    /// <summary>
    /// Reverses the constructor: it removes the protocol, then unadvises the callback. m_isDisposed
    /// becomes true only when this block finishes without an exception. If an exception is thrown,
    /// it is logged and a later Dispose call tries again.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if (m_isDisposed)
        return;

      if (disposing)
      {
        try
        {
          int hr;
          if (m_vsgPkg != null)
          {
            IVsDebuggableProtocol vsDebugProtocol = m_vsgPkg.ServiceProvider.GetService(typeof(SVsDebuggableProtocol), typeof(IVsDebuggableProtocol)) as IVsDebuggableProtocol;
            if (vsDebugProtocol != null)
            {
              hr = vsDebugProtocol.RemoveDebuggableProtocol("oracle:");
              OracleSVCDbg.Assert(OracleEXTCom.SUCCEEDED(hr));
            }
          }
          if (m_advisedCallback && m_vsgPkg != null)
          {
            IVsDebugger vsDebugger = m_vsgPkg.ServiceProvider.GetService(typeof(SVsShellDebugger), typeof(IVsDebugger)) as IVsDebugger;
            if (vsDebugger != null)
            {
              hr = vsDebugger.UnadviseDebugEventCallback(this);
              OracleSVCDbg.Assert(OracleEXTCom.SUCCEEDED(hr));
              m_advisedCallback = false;
            }
          }
          m_vsgPkg = null;
          m_isDisposed = true;
        }
        catch (Exception ex)
        {
          OracleSVCDbg.WriteLine(ex);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.WARNING, "OracleVSGDebugHost.Dispose", 
                                               "Exception on dispose. Ignore Exception.", 0, ex);
        }
      }
    }

    public int GetMonikerName(String connID, int programType, String schemaName, String programName, out String monikerName)
    {
      monikerName = null;

      try
      {
        OracleSVCDbg.ThrowIf(m_isDisposed);

        OracleVSGDebugType type = (OracleVSGDebugType)programType;
        String pType;

        switch (type)
        {
          case OracleVSGDebugType.ProcedureType:
            pType = "Procedure";
            break;
          case OracleVSGDebugType.FunctionType:
            pType = "Function";
            break;
          case OracleVSGDebugType.PackageType:
            pType = "Package";
            break;
          case OracleVSGDebugType.PackageBodyType:
            pType = "Package Body";
            break;
          case OracleVSGDebugType.TriggerType:
            pType = "Trigger";
            break;
          case OracleVSGDebugType.BlockType:
            pType = "Block";
            // Blocks always use connection "-1", so the "?" search below never runs for them.
            connID = "-1";
            break;
          case OracleVSGDebugType.TypeBodyType:
            pType = "Object Type Body";
            break; 
          case OracleVSGDebugType.TypeType:
            pType = "Object Type";
             break;  
          default:
            monikerName = "oracle://unknown";
            return VSConstants.E_FAIL;
        }

        // Candidate connections come from the saved last-used ports, keyed by connection name and
        // translated to ids. A name that appears in the ports table but not in the name list
        // throws from the dictionary lookup, and the outer catch turns that into E_FAIL.
        if (connID == "?")
        {
          // Find a conn with the database object open
          ushort startPort, endPort;
          IPAddress hostIP;
          IDictionary lastUsedPorts = OracleSVCCfg.ReadPLSQLDebuggingToolsOptionsValues(out startPort, out endPort, out hostIP);
          String[] connIds = OracleSVCCfg.ReadConnIds();
          String[] connNames = OracleSVCCfg.ReadConnNames();
          Dictionary<String, String> connNameToConnIdMap = new Dictionary<String, String>();
          for (int i = 0; i < connNames.Length; i++)
            connNameToConnIdMap.Add(connNames[i], connIds[i]);
          SortedList lastUsedPortsBasedOnConnId = new SortedList();
          foreach (String connName in lastUsedPorts.Keys)
          {
            String connid = connNameToConnIdMap[connName];
            lastUsedPortsBasedOnConnId.Add(connid, lastUsedPorts[connName]);
          }
          // Sort the connections based on the last usage
          ArrayList most_used_ports = new ArrayList();
          ArrayList most_used_ports_connids = new ArrayList();
          // With a single entry it is used whatever its port. With several entries, those with
          // port 0 are skipped and the rest are put in ascending port order through BinarySearch
          // insertion. The id list is kept parallel to the ports list. Example: A:5002, B:0,
          // C:4999 gives the order C, A.
          if (lastUsedPortsBasedOnConnId.Count == 1)
          {
            var en = lastUsedPortsBasedOnConnId.GetEnumerator();
            en.MoveNext();
            var ids = en.Key as String;
            most_used_ports.Insert(0, lastUsedPortsBasedOnConnId[ids]);
            most_used_ports_connids.Insert(0, ids);
          }
          else
          {
            var en = lastUsedPortsBasedOnConnId.GetEnumerator();
            while (en.MoveNext())
            {
              var ids = en.Key as String;
              var port = (int)en.Value;
              if (port != 0)
              {
                int insert_at = most_used_ports.BinarySearch(port);
                if (insert_at < 0)
                  insert_at = ~insert_at;
                most_used_ports.Insert(insert_at, port);
                most_used_ports_connids.Insert(insert_at, ids);
              }
            }
          }
          if (most_used_ports_connids.Count == 0)
          {
            if (!m_noConnSelectedWarningShown)
            {
              m_vsgPkg.ShowMessageBox(
                OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                OracleSVCRes.GetString(OracleRESStr.MsgPLSQLDebugNoConnectionSelected),
                0,
                OracleVSGMsgBoxBtns.Ok,
                OracleVSGMsgBoxBtn.Ok,
                OracleVSGMsgBoxIcon.Warning);
              m_noConnSelectedWarningShown = true;
            }
          }
          OracleUILOE uiloe = OracleUILGlobal.UILOE;
          connID = null;
          // First pass: takes the first candidate that already has this document open, with no
          // database round trip.
          foreach (String id in most_used_ports_connids)
          {
            String documentMoniker = OracleUILDocDataBase.GetDocId(programName, schemaName, pType, id);
            OracleUILDocDataBase doc = OracleUILGlobal.GetDoc(documentMoniker);
            if (doc != null)
            {
              connID = id;
              break;
            }
          }
          if (connID == null)
          {
            foreach (String id in most_used_ports_connids)
            {
              OracleUILConn conn = uiloe.GetConnWithId(id);
              if (conn != null)
              {
                bool found = false;
                try
                {
                  if (CanGetDocumentFromConn(OracleUILDocDataBase.GetDocId(programName, schemaName, pType, id), id, true, conn))
                  {
                    OracleUILConnCtx ctx = new OracleUILConnCtx(conn);
                    switch (type)
                    {
                      case OracleVSGDebugType.ProcedureType:
                        if (null != ctx.GetStoredProcedure(programName, schemaName))
                          found = true;
                        break;
                      case OracleVSGDebugType.FunctionType:
                        if (null != ctx.GetFunction(programName, schemaName))
                          found = true;
                        break;
                      case OracleVSGDebugType.PackageType:
                        if (null != ctx.GetPackage(programName, schemaName))
                          found = true;
                        break;
                      case OracleVSGDebugType.PackageBodyType:
                        if (null != ctx.GetPackageBody(programName, schemaName))
                          found = true;
                        break;
                      case OracleVSGDebugType.TriggerType:
                        String triggerOwnerSchema, triggerParentType, triggerParentName;
                        conn.OmoConn.GetTriggerParentProperties(programName, schemaName,
                                                                out triggerOwnerSchema, out triggerParentType, out triggerParentName);
                        // A trigger counts as found only when its parent is a table or a view,
                        // compared after trimming and upper-casing.
                        triggerParentType = triggerParentType.Trim().ToUpper();
                        if (triggerParentType == "TABLE" || triggerParentType == "VIEW")
                          found = true;
                        break;
                    }
                  }
                  else
                    connID = null;
                }
                catch (Exception ex)
                {
                  OracleSVCDbg.WriteLine(ex);
                  OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.WARNING, "OracleVSGDebugHost.GetMonikerName", 
                                                       String.Format("Exception on getting database object {0}.{1}. Ignore Exception.", schemaName, programName), 0, ex);
                }
                if (found)
                {
                  connID = id;
                  break;
                }
              }
            }
            if (connID == null)
            {
              monikerName = "oracle://unknown";
              return VSConstants.S_OK;
            }
          }
        }

        monikerName = String.Format("oracle:{0}", OracleUILDocDataBase.GetDocId(programName, schemaName, pType, connID));
        bool openCursorsExist = false;

        // Runs the refresh synchronously on the UI thread. The one-element ret array carries the
        // bool result back, and WaitOne blocks this thread until the UI thread has run
        // RefreshMethodDocHelper.
        if (type != OracleVSGDebugType.BlockType)
        {
          // In RefreshMethodDocHelper, args[1] is forceRefresh and args[2] is convertToOneCursor.
          // Here forceRefresh is the negation of the previous result and convertToOneCursor is
          // false. The new result replaces the stored one.
          if (m_refreshedDocMonikers.ContainsKey(monikerName))
          {
            bool openCursorsExistPrev = (bool)m_refreshedDocMonikers[monikerName];
            // Call openCursorsExist method with forceRefresh = false and convertToOneCursor = openCursorsExistPrev in the UI thread.
            Object[] ret = new Object[1];
            IAsyncResult AsyncResult = OracleUILGlobal.VSGPkg.InvokeInUIThread(new AsyncCallback(RefreshMethodDocHelper), new Object[] { ret, !openCursorsExistPrev, false, monikerName });
            AsyncResult.AsyncWaitHandle.WaitOne(Timeout.Infinite, true);
            openCursorsExist = (bool)ret[0];
            m_refreshedDocMonikers[monikerName] = openCursorsExist;
          }
          else
          {
            // Call openCursorsExist method with forceRefresh = true and convertToOneCursor = false in the UI thread.
            Object[] ret = new Object[1];
            // On the first request for this moniker in the session, both forceRefresh and
            // convertToOneCursor are true. The result is stored so that later requests take the
            // branch above.
            IAsyncResult AsyncResult = OracleUILGlobal.VSGPkg.InvokeInUIThread(new AsyncCallback(RefreshMethodDocHelper), new Object[] { ret, true, true, monikerName });
            AsyncResult.AsyncWaitHandle.WaitOne(Timeout.Infinite, true);
            openCursorsExist = (bool)ret[0];
            m_refreshedDocMonikers.Add(monikerName, openCursorsExist);
          }
        }
        return VSConstants.S_OK;
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        monikerName = null;
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGDebugHost.GetMonikerName",
                                             String.Format("Exception on getting moniker name for {0}.{1}. Ignore Exception.", schemaName, programName), 0, ex);
        return VSConstants.E_FAIL;
      }
    }

    /// <summary>
    /// Runs on the UI thread. It unpacks the positional argument array built in GetMonikerName and
    /// writes the refresh result into its first slot, the shared ret array.
    /// </summary>
    private void RefreshMethodDocHelper(IAsyncResult asyncResult)
    {
      Object[] args = asyncResult.AsyncState as Object[];
      Object[] ret = args[0] as Object[];
      bool forceRefresh = (bool)args[1];
      bool convertToOneCursor = (bool)args[2];
      String monikerName = args[3] as String;
      ret[0] = OracleUILMethodDoc.RefreshDocIfNeeded(forceRefresh, convertToOneCursor, monikerName);
    }

    /// <summary>
    /// This is the inverse of GetMonikerName for the "oracle:" prefix.
    /// </summary>
    public int ParseMonikerName(String monikerName, out String connID, out int programType, out String schemaName, out String programName)
    {
      // The out values stay null or 0 unless parsing fully succeeds, so a caller seeing an error
      // code never gets partial results.
      connID = null;
      programType = 0;
      schemaName = null;
      programName = null;

      try
      {
        // Strip oracle:
        if (monikerName == null)
        {
          return VSConstants.E_INVALIDARG;
        }

        // After the prefix check, the remainder is split by OracleUILMethodDoc.ParseId. The type
        // string must be exactly one of the display names GetMonikerName writes, or E_INVALIDARG
        // is returned.
        int pos = "oracle:".Length;
        if (monikerName.Length < pos)
        {
          return VSConstants.E_INVALIDARG;
        }
        else if (!monikerName.StartsWith("oracle:"))
        {
          return VSConstants.E_INVALIDARG;
        }

        String programID = monikerName.Substring(pos);
        String str_programType, connid, schema, prog;

        if (!OracleUILMethodDoc.ParseId(programID, out connid, out str_programType, out schema, out prog))
          return VSConstants.E_INVALIDARG;

        OracleVSGDebugType type;
        switch (str_programType)
        {
          case ("Procedure"):
            type = OracleVSGDebugType.ProcedureType;
            break;
          case ("Function"):
            type = OracleVSGDebugType.FunctionType;
            break;
          case ("Package"):
            type = OracleVSGDebugType.PackageType;
            break;
          case ("Package Body"):
            type = OracleVSGDebugType.PackageBodyType;
            break;
          case ("Trigger"):
            type = OracleVSGDebugType.TriggerType;
            break;
          case ("Block"):
            type = OracleVSGDebugType.BlockType;
            break;
          case ("Object Type Body"):
            type = OracleVSGDebugType.TypeBodyType;
            break;
          case ("Object Type"):
            type = OracleVSGDebugType.TypeType;
            break;
          default:
            return VSConstants.E_INVALIDARG;
        }

        connID = connid;
        programType = (int)type;
        schemaName = schema;
        programName = prog;

        return VSConstants.S_OK;
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGDebugHost.ParseMonikerName",
                                             String.Format("Exception on parsing moniker name {0}.", monikerName), 0, ex);
        return VSConstants.E_FAIL;
      }
    }

    /// <summary>
    /// True only when no debug mode is active, application debugging is enabled and no engine is
    /// attached. It reads m_debugProgramInfo, so that field must already have been set by a
    /// StartDebugger* method.
    /// </summary>
    internal bool    CanStartAppDbg()
    {
      if ((OracleVSGDebugMode.None == m_debugProgramInfo.DebugMode) &&
          m_appDbgEnabled && m_debugEngine == null)
        return true;
      return false;
    }

    /// <summary>
    /// Reserves a port for application debugging and holds the bound socket so that the port stays
    /// taken. It also publishes host and port through SetOraDebugEnv. A user cancel is silent;
    /// other failures are logged and shown in a message box, and nothing is thrown to the caller.
    /// </summary>
    public void      EnableApplicationDebugging()
    {
      try
      {
        if (m_appDbgEnabled)
          return;

        try
        {
          // Drops any stale socket. Its duplicated handle is only zeroed here, not closed.
          if (m_appDbgSocket != null)
          {
            m_appDbgSocket.Close();
            m_appDbgSocket = null;
            m_hDupSock = IntPtr.Zero;
          }
          // The remembered port is tried first. endPort 0 makes ReservePort fill the range end
          // from the saved options. Example: a remembered port 5000 with a configured end of 5010
          // tries 5000 through 5010 in order.
          ushort startPort = m_appDebugPort, endPort = 0;
          IPAddress hostIP = m_appDebugIPAddress;
          m_appDbgSocket = ReservePort(ref startPort, ref endPort, ref hostIP);
          OracleUILGlobal.UILOE.VSGOE.EnsureIsVirtualProject();
          IPEndPoint ep = m_appDbgSocket.LocalEndPoint as IPEndPoint;
          OracleSVCDbg.ThrowIf(ep == null);
          // Records the endpoint actually bound, so a later re-enable tries the same port again.
          m_appDebugPort = (ushort)ep.Port;
          m_appDebugIPAddress = ep.Address;
          // hostIP is the address ReservePort used, which may have been filled from the options.
          // The socket handle is then duplicated into m_hDupSock, and a failed duplication throws
          // so that the finally block releases everything.
          String port_details = String.Format("host={0};port={1}", hostIP.ToString(), ep.Port);
          
          // Duplicate the handle
          if (!OracleEXTWin32.DuplicateHandle(Process.GetCurrentProcess().Handle, m_appDbgSocket.Handle,
                                              Process.GetCurrentProcess().Handle, out m_hDupSock, 0,
                                              false, OracleEXTWin32.DUPLICATE_CLOSE_SOURCE | OracleEXTWin32.DUPLICATE_SAME_ACCESS))
          {
            String errmsg = OracleSVCRes.GetString(OracleRESStr.Empty);
            throw new Exception(errmsg);
          }
          // m_appDbgEnabled is set last. Every earlier failure therefore leaves it false, and the
          // finally block closes the socket and the duplicate handle.
          OracleUILGlobal.SetOraDebugEnv(port_details);
          OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgAppDbgPortReserved),
                                                                           hostIP.ToString(), ep.Port));
          m_appDbgEnabled = true;
        }
        catch (OracleIntEx ex)
        {
          // Other OracleIntEx errors are reported here and are not rethrown. Exceptions of any
          // other type go to the outer catch, which reports them the same way.
          if (ex.ExType != OracleIntExType.UserCancel)
          {
            OracleSVCDbg.WriteLine(ex);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGDebugHost.EnableApplicationDebugging", "Exception when enabling application debugging. An error occurred while enabling PL/SQL application debugging.", 0, ex);
            m_vsgPkg.ShowMessageBox(
              OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
              String.Format(OracleSVCRes.GetString(OracleRESStr.MsgPLSQLDebugAppDebuggingEnableFailed), ex.Message),
              0,
              OracleVSGMsgBoxBtns.Ok,
              OracleVSGMsgBoxBtn.Ok,
              OracleVSGMsgBoxIcon.Critical);
          }
        }
        finally
        {
          if (!m_appDbgEnabled && m_appDbgSocket != null)
          {
            m_appDbgSocket.Close();
            m_appDbgSocket = null;
            if (m_hDupSock != IntPtr.Zero)
              closesocket(m_hDupSock);
            m_hDupSock = IntPtr.Zero;
          }
        }
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGDebugHost.EnableApplicationDebugging", "Exception when enabling application debugging. An error occurred while enabling PL/SQL application debugging.", 0, ex);
        m_vsgPkg.ShowMessageBox(
          OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
          String.Format(OracleSVCRes.GetString(OracleRESStr.MsgPLSQLDebugAppDebuggingEnableFailed), ex.Message),
          0,
          OracleVSGMsgBoxBtns.Ok,
          OracleVSGMsgBoxBtn.Ok,
          OracleVSGMsgBoxIcon.Critical);
      }
    }

    /// <summary>
    /// Undoes EnableApplicationDebugging: it restores the environment, closes the socket and the
    /// duplicate handle, and clears the flag. With resetIPAddrAndPort false the remembered endpoint
    /// is kept, so the next enable tries the same port. With true it is cleared, so the next enable
    /// takes host and range from the options.
    /// </summary>
    public void      DisableApplicationDebugging(bool resetIPAddrAndPort)
    {
      if (!m_appDbgEnabled)
        return;

      OracleUILGlobal.RestoreOraDebugEnv();

      if (m_appDbgSocket != null)
      {
        m_appDbgSocket.Close();
        m_appDbgSocket = null;
        if (m_hDupSock != IntPtr.Zero)
          closesocket(m_hDupSock);
        m_hDupSock = IntPtr.Zero;
      }
      if (resetIPAddrAndPort)
      {
        m_appDebugIPAddress = null;
        m_appDebugPort = 0;
      }
      m_appDbgEnabled = false;
    }

    /// <summary>
    /// Starts direct debugging of one procedure, function or package body method. StepInto maps to
    /// Direct and every other mode maps to Direct_RunDebug. A package body is named by its parent
    /// schema and parent name, with name as the method inside it. Any other type throws before
    /// m_debugProgramInfo is changed.
    /// </summary>
    public void StartDebuggerForDirDbg(String connId, OracleVSGDebugType type, OracleVSGDirectDebugMode mode, String ownerSchema, String name, String parentOwnerSchema, String parentName)
    {
      OracleSVCDbg.ThrowIf(m_isDisposed);

      OracleVSGDebugMode debugMode;
      switch (mode)
      {
        case OracleVSGDirectDebugMode.StepInto:
          debugMode = OracleVSGDebugMode.Direct;
          break;
        default:
          debugMode = OracleVSGDebugMode.Direct_RunDebug;
          break;
      }
      String objName;
      switch (type)
      {
        case OracleVSGDebugType.ProcedureType:
          objName = String.Format("$Oracle.Procedure.{0}.{1}", ownerSchema, name);
          break;
        case OracleVSGDebugType.FunctionType:
          objName = String.Format("$Oracle.Function.{0}.{1}", ownerSchema, name);
          break;
        case OracleVSGDebugType.PackageBodyType:
          objName = String.Format("$Oracle.PackageBody.{0}.{1}", parentOwnerSchema, parentName);
          break;
        default:
          throw new Exception();
      }
      String methPath;
      // A null path means a missing schema, name or parent, and it is turned into an exception
      // here.
      if (type == OracleVSGDebugType.PackageBodyType)
        methPath = GetMethodPath(type, parentOwnerSchema, parentName, name);
      else
        methPath = GetMethodPath(type, ownerSchema, null, name);
      OracleSVCDbg.ThrowIf(methPath == null);

      m_debugProgramInfo = new OracleDebugProgramInfo(debugMode, connId, objName, methPath);
      StartDebugger();
    }

    /// <summary>
    /// Launch failures are shown in a message box and not rethrown, so callers continue as if the
    /// start had been requested.
    /// </summary>
    private void StartDebugger()
    {

      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, "OracleVSGDebugHost.StartDebugger", "Launching Oracle Developer Tools PL/SQL debugger");

      try
      {
        OracleDebugUtils.LaunchDebugger();
      }
      catch (Exception ex)
      {
        OracleUILGlobal.VSGPkg.ShowMessageBox(
          OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
          String.Format(OracleSVCRes.GetString(OracleRESStr.MsgPLSQLDebugStartDebugFailed) +
            " {0}", ex.Message),
          0,
          OracleVSGMsgBoxBtns.Ok,
          OracleVSGMsgBoxBtn.Ok,
          OracleVSGMsgBoxIcon.Critical);
      }
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OracleVSGDebugHost.StartDebugger", "End Starting Oracle Developer Tools PL/SQL Debugger");
    }

    /// <summary>
    /// For procedures and functions, which have no parent.
    /// </summary>
    public void StartDebuggerForDirDbg(String connId, OracleVSGDebugType type, OracleVSGDirectDebugMode mode, String ownerSchema, String name)
    {
      StartDebuggerForDirDbg(connId, type, mode, ownerSchema, name, null, null);
    }

    /// <summary>
    /// Application mode with connection id "?". The debug session created afterwards does not
    /// disable commands in this mode (see Event).
    /// </summary>
    internal void StartDebuggerForAppDbg()
    {
      m_debugProgramInfo = new OracleDebugProgramInfo(OracleVSGDebugMode.Application, "?", "x", "y");
      StartDebugger();
    }

    public void StartDebuggerForExtAppDbg()
    {
      m_debugProgramInfo = new OracleDebugProgramInfo(OracleVSGDebugMode.ExternalApplication, "?", "x", "y");
      StartDebugger();
    }

    /// <summary>
    /// Only external application mode is stopped directly here. In application mode the engine is
    /// stopped when the debugged program ends, in Event.
    /// </summary>
    public void      StopDebugger()
    {
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleVSGDebugHost.StopDebugger", "Begin stopping Oracle Developer Tools PL/SQL Debugger");
      try
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, "OracleVSGDebugHost.StopDebugger", "DebugMode: " + m_debugProgramInfo.DebugMode.ToString());
        if (m_debugEngine != null && (m_debugProgramInfo.DebugMode == OracleVSGDebugMode.ExternalApplication))
        {
          m_debugEngine.StopDebugging();
        }
      }
      catch (Exception ex)
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGDebugHost.StopDebugger", "Exception when stopping Oracle Developer Tools PL/SQL Debugger", 0, ex);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleVSGDebugHost.StopDebugger", "End Stopping Oracle Developer Tools PL/SQL Debugger");
      }
    }

    /// <summary>
    /// Delegates to the attached engine. With no engine the output stays null and the result is
    /// E_FAIL.
    /// </summary>
    public int GetSource(Int32 programType, String schemaName, String programName, out String programSource)
    {
      programSource = null;
      if (m_debugEngine != null)
        return m_debugEngine.GetSource(programType, schemaName, programName, out programSource);
      else
        return VSConstants.E_FAIL;
    }

    /// <summary>
    /// Fills the port range and, when hostIP is null, the host address from the saved options. It
    /// throws if no address can be found.
    /// </summary>
    internal void GetHostIPandPort(out ushort startPort, out ushort endPort, ref IPAddress hostIP)
    {
      OracleUILHelper.GetHostIPandPort(out startPort, out endPort, ref hostIP);
      if (hostIP == null)
      {
        String exceptionMessage = OracleSVCRes.GetString(OracleRESStr.MsgGetHostNameOrIPFailed);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleVSGDebugHost.GetHostIPandPort", "Unable to get IP address.");
        throw new Exception(exceptionMessage);
      }
    }

    /// <summary>
    /// Returns a TCP socket bound, but not listening, to the first free port in startPort through
    /// endPort on hostIP. Zero ports or a null address are filled from the options, and the filled
    /// values are written back through the ref parameters. If startPort is greater than endPort, no
    /// port is tried and the method throws.
    /// </summary>
    internal Socket ReservePort(ref ushort startPort, ref ushort endPort, ref IPAddress hostIP)
    {
      if (startPort == 0 || endPort == 0 || hostIP == null)
      {
        IPAddress ip = null;
        if (hostIP != null)
          ip = hostIP;
        ushort startPortInternal, endPortInternal;
        GetHostIPandPort(out startPortInternal, out endPortInternal, ref ip);
        if (startPort == 0)
          startPort = startPortInternal;
        if (endPort == 0)
          endPort = endPortInternal;
        if (hostIP == null)
          hostIP = ip;
      }
      bool done = false;
      Socket sock = null;
      try
      {
        sock = new Socket(hostIP.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
        // The loop variable is an int, so it can pass 65535 without wrapping. Example: for 4000 to
        // 4002 with 4000 taken, the bind fails with error 10048 and 4001 is tried next.
        for (int port = startPort; port <= endPort; port++)
        {
          try
          {
            sock.Bind(new IPEndPoint(hostIP, port));
            done = true;
            return sock;
          }
          catch (SocketException ex)
          {
            // Only error code 10048 moves on to the next port; any other socket error is logged
            // and ends the search.
            if (ex.ErrorCode != 10048)
            {
              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGDebugHost.ReservePort", String.Format("Exception when getting an available port number in the range {0}-{1}", startPort, endPort), 0, ex);
              throw ex;
            }
          }
        }
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleVSGDebugHost.ReservePort", String.Format("Error when getting an available port number in the range {0}-{1}. There are no available ports", startPort, endPort));
        throw new Exception("There are no available ports.");
      }
      finally
      {
        // The socket is closed on every path except a successful return, where the caller takes
        // ownership.
        if (!done)
        {
          if (sock != null)
          {
            sock.Close();
            sock = null;
          }
        }
      }
    }

    /// <summary>
    /// Reports the endpoint the debugger should use. In external application mode it returns the
    /// configured port and address without binding anything. Otherwise it reads the port from the
    /// held application socket, or from a newly reserved one, and then closes that socket. Failures
    /// are shown in a message box and return port 0, a null host and E_FAIL.
    /// </summary>
    public int GetPortAndHostIP(out ushort port, out String hostIP)
    {
      port = 0;
      hostIP = null;
      int hr = VSConstants.S_OK;
      port = 0;
      try
      {
        if (m_debugProgramInfo.DebugMode == OracleVSGDebugMode.ExternalApplication)
        {
          port = m_extAppDbgPort;
          if (m_ipAddress != null)
          {
            hostIP = m_ipAddress.ToString();
          }
          else
          {
            // No address is configured, so the host address from the saved options is used.
            ushort startPortInternal, endPortInternal;
            IPAddress ip = null;
            GetHostIPandPort(out startPortInternal, out endPortInternal, ref ip);
            hostIP = ip.ToString();
          }
          return hr;
        }
        Socket sock;
        // The held socket is handed over and set to null, while m_appDbgEnabled stays true. When
        // the debugged program ends, Event calls Disable(false) and then Enable, which re-reserves
        // the same port.
        if (m_appDbgEnabled && m_appDbgSocket != null)
        {
          sock = m_appDbgSocket;
          m_appDbgSocket = null;
        }
        else
        {
          ushort startPort = 0, endPort = 0;
          IPAddress ipAddress = m_ipAddress;
          sock = ReservePort(ref startPort, ref endPort, ref ipAddress);
        }
        IPEndPoint ep = sock.LocalEndPoint as IPEndPoint;
        port = (ushort)ep.Port;
        hostIP = ep.Address.ToString();
        // Closing frees the port, so only the number and the address are passed on.
        sock.Close();
        hr = VSConstants.S_OK;
      }
      catch (Exception ex)
      {
        OracleUILGlobal.VSGPkg.ShowMessageBox(
          OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
          String.Format(OracleSVCRes.GetString(OracleRESStr.MsgPLSQLDebugStartDebugFailed) +
            " {0}", ex.Message),
          0,
          OracleVSGMsgBoxBtns.Ok,
          OracleVSGMsgBoxBtn.Ok,
          OracleVSGMsgBoxIcon.Critical);
        port = 0;
        hostIP = null;
        hr = VSConstants.E_FAIL;
      }
      finally
      {
        // Once the application socket has been handed over (or none was held), its duplicate
        // handle is also released.
        if (m_hDupSock != IntPtr.Zero && m_appDbgSocket == null)
        {
          closesocket(m_hDupSock);
          m_hDupSock = IntPtr.Zero;
        }
      }
      return hr;
    }

    /// <summary>
    /// Builds the escaped engine path for a procedure, function or package method, or returns null
    /// on a missing part or another type. Each token is escaped, the tokens are joined as
    /// type@"schema"."name" or type@"schema"."parent"."name", and the whole string is escaped
    /// again. ParseMethodPath undoes both layers. With tokens that EscapeToken leaves unchanged,
    /// procedure HR.ADD_EMP is Proc@"HR"."ADD_EMP" before the outer escaping.
    /// </summary>
    internal static String GetMethodPath(OracleVSGDebugType methType,
                                          String methSchema, String methParent, String methName)
    {
      bool hasParent = (methType == OracleVSGDebugType.PackageType ||
                        methType == OracleVSGDebugType.PackageBodyType);
      if (methSchema == null || methName == null || 
          (hasParent && methParent == null))
        return null;
      String viperMethType;
      switch (methType)
      {
      case OracleVSGDebugType.ProcedureType:
        viperMethType = ProcMethType;
        break;
      case OracleVSGDebugType.FunctionType:
        viperMethType = FuncMethType;
        break;
      case OracleVSGDebugType.PackageType:
      case OracleVSGDebugType.PackageBodyType:
        viperMethType = PkgMethMethType;
        break;
      default:
        return null;
      }
      StringBuilder escapers = new StringBuilder();
      String etype   = OracleUILHelper.EscapeToken(viperMethType, MethPathEscapeChar, MethPathEscapeMap, escapers);
      String eparent;
      String ename   = OracleUILHelper.EscapeToken(methName, MethPathEscapeChar, MethPathEscapeMap, escapers);
      String eschema = OracleUILHelper.EscapeToken(methSchema, MethPathEscapeChar, MethPathEscapeMap, escapers);
      if (methParent == null)
        eparent = null;
      else
        eparent = OracleUILHelper.EscapeToken(methParent, MethPathEscapeChar, MethPathEscapeMap, escapers);
      String elongMeth;

      if (hasParent)
        elongMeth = String.Format("{0}@\"{1}\".\"{2}\".\"{3}\"", etype, eschema, eparent, ename);
      else
        elongMeth = String.Format("{0}@\"{1}\".\"{2}\"", etype, eschema, ename);
      String eelongMeth = OracleUILHelper.EscapeToken(elongMeth, MethPathEscapeChar, MethPathEscapeMap, escapers);
      
      return eelongMeth;
    }

    /// <summary>
    /// Reverses GetMethodPath. It unescapes the whole path, matches MethPathRx, then unescapes each
    /// group. The path must have exactly one quoted qualifier for Proc and Func, and two for
    /// PkgMeth. PkgMeth always comes back as PackageBodyType, so a path built for PackageType does
    /// not round-trip to the same type. On any mismatch it returns false, NonPLType and null
    /// strings.
    /// </summary>
    internal static bool ParseMethodPath(string methPath,
                                         out OracleVSGDebugType methType,
                                         out String methSchema,
                                         out String methParent,
                                         out String methName)
    {
      StringBuilder escapers = new StringBuilder();
      String rawLongMethPath = OracleUILHelper.UnescapeToken(methPath, MethPathEscapeChar, MethPathEscapeMap, escapers);
      Match m = MethPathRx.Match(rawLongMethPath);
      if (!m.Success || m.Groups.Count != MethPathGroupCount)
      {
        methType = OracleVSGDebugType.NonPLType;
        methSchema = null;
        methParent = null;
        methName = null;
        return false;
      }
      String rawType = OracleUILHelper.UnescapeToken(m.Groups[MethPathTypeGroupIdx].Value, MethPathEscapeChar, MethPathEscapeMap, escapers);

      switch (rawType)
      {
      case ProcMethType:
        methType = OracleVSGDebugType.ProcedureType;
        break;
      case FuncMethType:
        methType = OracleVSGDebugType.FunctionType;
        break;
      case PkgMethMethType:
        methType = OracleVSGDebugType.PackageBodyType;
        break;
      default:
        methType = OracleVSGDebugType.NonPLType;
        methSchema = null;
        methParent = null;
        methName = null;
        return false;
      }

      // The captures of group 3 are the qualifiers in order: the schema first, then, for packages,
      // the parent.
      bool hasParent = (methType == OracleVSGDebugType.PackageBodyType);
      Group g = m.Groups[MethPathParentGroupIdx];
      if (hasParent)
      {
        if (g.Captures.Count != 2)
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
        if (g.Captures.Count != 1)
        {
          methType = OracleVSGDebugType.NonPLType;
          methSchema = null;
          methParent = null;
          methName = null;
          return false;
        }
      }
      String capSchema = g.Captures[0].Value;
      methSchema = OracleUILHelper.UnescapeToken(capSchema, MethPathEscapeChar, MethPathEscapeMap, escapers);;

      String capParent;
      if (hasParent)
      {
        capParent = (g.Captures[1] as Capture).Value;
        methParent = OracleUILHelper.UnescapeToken(capParent, MethPathEscapeChar, MethPathEscapeMap, escapers); ;
      }
      else
        methParent = null;

      // Group 4 is the final quoted token, the method name.
      String capName = m.Groups[MethPathNameGroupIdx].Value;
      methName = OracleUILHelper.UnescapeToken(capName, MethPathEscapeChar, MethPathEscapeMap, escapers);

      return true;
    }

    /// <summary>
    /// Re-reserves the application port after the options change, but only while idle with
    /// application debugging enabled. The current binding is kept when its port lies in the new
    /// range and its address equals ipAddr. Example: a socket on 5000 with a new range of 6000 to
    /// 6010 is released, and the remembered endpoint is cleared so the new range is used.
    /// </summary>
    internal void UpdateDebugPort(uint startPort, uint endPort, IPAddress ipAddr)
    {
      if (OracleVSGDebugMode.None == m_debugProgramInfo.DebugMode && m_appDbgEnabled)
      {
        if (m_appDbgSocket != null)
        {
          IPEndPoint ipendpoint = m_appDbgSocket.LocalEndPoint as IPEndPoint;
          if (startPort <= ipendpoint.Port && endPort >= ipendpoint.Port && ipAddr != null && ipAddr.Equals(ipendpoint.Address))
            return;
        }
        DisableApplicationDebugging(true);
        EnableApplicationDebugging();
      }
    }

    /// <summary>
    /// Returns true when the connection is already open or opening, or when Open succeeds. For
    /// connections without a saved password, the tables limit prompting. With checkForConn true,
    /// each connection is opened at most once per session. With it false, each document moniker is
    /// tried at most once. Ids are recorded before Open, so a cancelled prompt still counts. A user
    /// cancel returns false; other OracleIntEx errors are logged and rethrown.
    /// </summary>
    public bool CanGetDocumentFromConn(String documentMoniker, String connID, bool checkForConn, OracleUILConn conn)
    {
      try
      {
        lock (m_lock)
        {
          if (conn.State == OracleUILConnState.Opened || conn.State == OracleUILConnState.Opening || conn.State == OracleUILConnState.Reopening)
            return true;
          if (!conn.SavePw)
          {
            bool alreadyOpened = m_openedConnIds.ContainsKey(connID);
            bool alreadyOpenedDocMoniker = m_openedDocMonikers.ContainsKey(documentMoniker);
            // A document moniker seen earlier stops the call only when checkForConn is false.
            if (alreadyOpenedDocMoniker)
            {
              if (!checkForConn)
                return false;
            }
            else
              m_openedDocMonikers.Add(documentMoniker, true);
            // A connection seen earlier stops the call only when checkForConn is true.
            if (alreadyOpened)
            {
              if (checkForConn)
                return false;
            }
            else
              m_openedConnIds.Add(connID, true);
          }
          conn.Open();
          return true;
        }
      }
      catch (OracleIntEx ex)
      {
        if (ex.ExType == OracleIntExType.UserCancel)
          return false;
        else
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleVSGDebugHost.CanGetDocumentFromConn", String.Format("Exception when trying to get document with moniker name {0} from connection", documentMoniker), 0, ex);
          throw ex;
        }
      }
    }

    internal void SetDebugEngine(OracleDebugEngine debugEngine)
    {
      m_debugEngine = debugEngine;
    }

    internal OracleVSGDebugSession CreateDebugSession()
    {
      m_debugSession = new OracleVSGDebugSession();
      return m_debugSession;
    }

    /// <summary>
    /// Handles debugger events. Session creation and destruction reset the per-session tables.
    /// Program destruction stops the engine in application mode, restores the environment after
    /// direct debugging, re-reserves the application port while keeping its number, and detaches
    /// the engine. Exceptions are logged, and S_OK is returned for every event.
    /// </summary>
    int IDebugEventCallback2.Event(IDebugEngine2 pEngine, IDebugProcess2 pProcess, IDebugProgram2 pProgram, IDebugThread2 pThread, IDebugEvent2 pEvent, ref Guid riidEvent, uint dwAttrib)
    {
      try
      {
        if (riidEvent == typeof(IDebugSessionCreateEvent2).GUID)
        {
          m_noConnSelectedWarningShown = false;
          m_refreshedDocMonikers.Clear();
          m_openedDocMonikers.Clear();
          m_openedConnIds.Clear();
          // In application mode the commands stay enabled while the session starts.
          if (OracleVSGDebugMode.Application != m_debugProgramInfo.DebugMode)
            OracleUILGlobal.DisableCommands();
        }
        else if (riidEvent == typeof(IDebugSessionDestroyEvent2).GUID)
        {
          // m_refreshedDocMonikers is kept here and only cleared when the next session is created.
          m_openedDocMonikers.Clear();
          m_openedConnIds.Clear();
          m_debugProgramInfo.DebugMode = OracleVSGDebugMode.None;
          m_debugEngine = null;
          OracleUILGlobal.DisableCommands();
        }
        else if (riidEvent == typeof(IDebugProgramCreateEvent2).GUID)
        {
          // Shows a notice when a direct debug program starts while application debugging is
          // enabled and an engine is attached.
          if (m_debugEngine != null && m_appDbgEnabled && (m_debugProgramInfo.DebugMode == OracleVSGDebugMode.Direct || m_debugProgramInfo.DebugMode == OracleVSGDebugMode.Direct_RunDebug))
          {
            m_vsgPkg.ShowMessageBox(
              OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
              OracleSVCRes.GetString(OracleRESStr.MsgPLSQLDebuggerRunning),
              0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
          }
        }
        else if (riidEvent == typeof(IDebugProgramDestroyEvent2).GUID)
        {
          if (m_debugEngine != null)
          {
            if (m_debugProgramInfo.DebugMode == OracleVSGDebugMode.Application)
              m_debugEngine.StopDebugging();
          }
          if (m_debugProgramInfo.DebugMode == OracleVSGDebugMode.Direct || m_debugProgramInfo.DebugMode == OracleVSGDebugMode.Direct_RunDebug)
          {
            OracleUILGlobal.RestoreOraDebugEnv();
          }
          // Disable(false) followed by Enable rebinds the remembered port, replacing the socket
          // that GetPortAndHostIP handed over and closed.
          if (m_appDbgEnabled)
          {
            DisableApplicationDebugging(false);
            EnableApplicationDebugging();
          }
          m_debugEngine = null;
        }
      }
      catch (Exception ex)
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.WARNING, "OracleVSGDebugHost.Event", 
                                             String.Format("Exception on event {0}. Ignore exception", riidEvent.ToString()), 0, ex);
      }
      return VSConstants.S_OK;
    }
  }
}
