/*
 * Wraps a native JSON value handle tied to an Oracle connection, converts it to text on demand and
 * releases its native resources when disposed. Each connection-bound constructor first allocates
 * its own error context against the connection's native context. One constructor then builds the
 * JSON handle from a managed string and adds a connection reference, while another adopts an
 * existing JSON handle. Value checks that the object is live, not null, and still on the same open
 * connection, then converts the handle through GetString and caches the text. Dispose frees the
 * handles under a lock and runs from the finalizer too, while the shared Null instance holds no
 * native resources.
 */
using System;
using System.Runtime.InteropServices;
using Oracle.DataAccess.Client;
using OracleInternal.Common;
namespace Oracle.DataAccess.Types;

/// <summary>
/// This class represents an OracleJSON object.
/// </summary>
internal class OracleJson : IDisposable, INullable
{
    #region Private variables declaration
    /// <summary>
    /// Boolean flag represents whether the contained value in this structure
    /// has not been set as NULL.
    /// </summary>
    private bool m_bNotNull = true;
    internal const int JSON_MAX_SIZE = 33554432;
 
    /// <summary>
    /// Native JSON handle owned by this object, freed by Dispose.
    /// </summary>
    private IntPtr m_opsJsonCtx;
    /// <summary>
    /// Copied from the connection; it is released through RelRef in Dispose only when m_conRefAdded
    /// is set.
    /// </summary>
    private IntPtr m_opsConCtx;
    /// <summary>
    /// Per-object error context, allocated in the base constructor and passed to the native JSON
    /// calls.
    /// </summary>
    private IntPtr m_opsErrCtx;
    private unsafe OpoJsonValCtx* m_popoJsonValCtx;
    /// <summary>
    /// Cached text of the JSON value, filled on the first read of Value and cleared by Dispose.
    /// </summary>
    private string m_value;
    
    internal OracleConnection m_connection;
    /// <summary>
    /// Connection signature captured at construction; Value compares it to detect that the
    /// connection was reopened since then.
    /// </summary>
    internal int m_conSignature;
    internal bool m_doneDispose;
    /// <summary>
    /// Set only after AddRef1 succeeded in the string constructor, so Dispose releases that
    /// reference exactly once.
    /// </summary>
    private bool m_conRefAdded;
    /// <summary>
    /// Guards Dispose so two threads cannot free the same native handles.
    /// </summary>
    private readonly object m_lockJsonObj = new object();
    #endregion
    
    #region Private static functions

    /// <summary>
    /// Get String from OpsJsonCtx
    /// </summary>
    /// <returns>The JSON value as a string.</returns>
    internal static string GetString(OracleConnection conn, IntPtr pOpsJsonCtx)
    {
        // Asks native code for a UTF-16 buffer holding the JSON text, copies it into a managed
        // string and frees the buffer.
        int ret = OpsErr.OCI_SUCCESS;
        IntPtr result = IntPtr.Zero;
        string resultStr = null;
        try
        {
            try
            {
                ret = OpsJson.OpsJsonGetString(conn.m_opoConCtx.opsConCtx, conn.m_opoConCtx.opsErrCtx, pOpsJsonCtx, ref result);
            }
            catch (Exception getEx)
            {
                if (ConfigBaseClass.m_TraceLevel != 0)
                {
                    OraTrace.TraceExceptionInfo(getEx);
                }
                throw;
            }
        
            if (OpsErr.OCI_SUCCESS == ret)
            {
                // A success code with a zero pointer yields an empty string rather than null.
                if (IntPtr.Zero != result)
                {
                    resultStr = Marshal.PtrToStringUni(result);
                }
                else
                {
                    resultStr = string.Empty;
                }
            }
            else
            {
                OracleException.HandleError(ret, conn, conn.m_opoConCtx.opsErrCtx, null, null);
            }

            return resultStr;
        }
        finally
        {
            // The buffer is freed on both the success and the error path; a failure while freeing
            // is only traced, so it cannot replace the result or the original exception.
            if (IntPtr.Zero != result)
            {
                try
                {
                    ret = OpsJson.FreeStringBuffer(ref result);
                }
                catch (Exception freeEx)
                {
                    if (ConfigBaseClass.m_TraceLevel != 0)
                    {
                        OraTrace.TraceExceptionInfo(freeEx);
                    }
                }
            }
        }
    }
    #endregion
    
    #region Null
    /// <summary>
    /// Return the object in Null Mode. The value is set equal to Null.
    /// </summary>
    internal static readonly OracleJson Null = new OracleJson();
    /// <summary>
    /// If object is Null, then this is set to true.
    /// </summary>
    public bool IsNull
    {
        get
        {
            return !m_bNotNull;
        }
    }
    #endregion

    #region Constructor
    /// <summary>
    /// Creates an OracleJson object in Null mode.
    /// </summary>
    private OracleJson()
    {
        // Used only for the shared Null instance; no native context is allocated.
        m_bNotNull = false;
    }

    /// <summary>
    /// Creates an OracleJson object bound to the given connection.
    /// </summary>
    internal OracleJson(OracleConnection con)
    {
        int ret = OpsErr.OCI_SUCCESS;
        // Finalization is suppressed before throwing so the finalizer does not run Dispose on the
        // partly built object.
        if (con == null)
        {
            GC.SuppressFinalize(this);
            throw new InvalidOperationException();
        }
        m_opsConCtx = con.m_opoConCtx.opsConCtx;
        // A zero native context on the connection is treated as a closed connection.
        if (m_opsConCtx == IntPtr.Zero)
        {
            GC.SuppressFinalize(this);
            throw new InvalidOperationException(OpoErrResManager.GetErrorMesg(ErrRes.CON_CLOSED));
        }
        try
        {
            ret = OpsErr.AllocCtx(ref m_opsErrCtx, m_opsConCtx);
        } 
        catch (Exception t)
        {
            if (ConfigBaseClass.m_TraceLevel != 0)
            {
                OraTrace.TraceExceptionInfo(t);
            }
            throw;
        } 
        finally
        {
            if (OpsErr.OCI_SUCCESS != ret)
            {
                OracleException.HandleError(ret, m_connection, m_opsErrCtx, this);
            }
        } 
        
        // The connection and its signature are stored only after the error context has been
        // allocated.
        m_connection = con;
        m_conSignature = con.m_conSignature;
    }

    /// <summary>
    /// Chains to the base constructor, so the error context exists before the JSON handle is built
    /// from the text.
    /// </summary>
    internal OracleJson(OracleConnection con, string jsonStr) : this(con)
    {
        int ret = OpsErr.OCI_SUCCESS;
        // Null text is rejected, but an empty string is passed through to the native call.
        if (jsonStr == null)
        {
            throw new ArgumentException();
        }

        try
        {
            int c = 0;
            try
            {
                // AddRef1 returns the new reference count; a count of 1 or less is treated as a
                // closed connection.
                c = OpsCon.AddRef1(con.m_opoConCtx);
                if (c <= 1)
                {
                    throw new InvalidOperationException(OpoErrResManager.GetErrorMesg(ErrRes.CON_CLOSED));
                }
            }
            catch (Exception e)
            {
                // Clearing the pointer means the RelRef in the outer finally receives zero and so
                // does not release a reference that was never added.
                m_opsConCtx = IntPtr.Zero;
                if (ConfigBaseClass.m_TraceLevel != 0)
                {
                    OraTrace.TraceExceptionInfo(e);
                }
                GC.SuppressFinalize(this);
                throw;
            }
            // Pins the string so native code can read its UTF-16 characters in place; the length
            // passed is the character count, for example 2 for "{}".
            GCHandle pinnedStringObject = GCHandle.Alloc(jsonStr, GCHandleType.Pinned);
            IntPtr ptrStr = pinnedStringObject.AddrOfPinnedObject();
            try
            {
                ret = OpsJson.CreateOpsCtxFromString(con.m_opoConCtx.opsConCtx, m_opsErrCtx, ptrStr, jsonStr.Length, ref m_opsJsonCtx);
            }
            finally
            {
                if (pinnedStringObject.IsAllocated)
                {
                    pinnedStringObject.Free();
                }
            }
        }
        catch (Exception t)
        {
            if (ConfigBaseClass.m_TraceLevel != 0)
            {
                OraTrace.TraceExceptionInfo(t);
            }
            // INT_ERR marks a managed exception: the finally below still releases the connection
            // reference but skips HandleError, so the original exception propagates unchanged.
            ret = ErrRes.INT_ERR;
            GC.SuppressFinalize(this);
            throw;
        }
        finally
        {
            // For a native failure code, the added reference is released and HandleError reports
            // the error with this object.
            if (OpsErr.OCI_SUCCESS != ret)
            {
                try
                {
                    OpsCon.RelRef(ref m_opsConCtx);
                }
                catch (Exception t)
                {
                    if (ConfigBaseClass.m_TraceLevel != 0)
                    {
                        OraTrace.TraceExceptionInfo(t);
                    }                    
                }
                
                if (ErrRes.INT_ERR != ret)
                {
                    GC.SuppressFinalize(this);
                    OracleException.HandleError(ret, m_connection, m_opsErrCtx, this);
                }
            }
        }
        

        // Reached only on success, so Dispose knows it must release the reference.
        m_conRefAdded = true;

        // Registers with the connection for its close notification; Dispose deregisters.
        if (m_connection != null)
        {
            m_connection.RegisterForConnectionClose(this);
        }
    }

    /// <summary>
    /// Creates an OracleJson object
    /// </summary>
    /// <param name="con">Oracle Connection object</param>
    /// <param name="opsJsonCtx">OPS JSON context pointer</param>
    internal OracleJson(OracleConnection con, IntPtr opsJsonCtx) : this(con)
    {
        int ret = OpsErr.OCI_SUCCESS;
        try
        {
            // Replaces the error context made by the base constructor with a fresh one, then takes
            // ownership of the given JSON handle, which Dispose will free.
            if (m_opsErrCtx != IntPtr.Zero)
            {
                OpsErr.FreeCtx(ref m_opsErrCtx);
            }
            ret = OpsErr.AllocCtx(ref m_opsErrCtx, m_opsConCtx);
            m_opsJsonCtx = opsJsonCtx;
        }
        catch (Exception t)
        {
            if (ConfigBaseClass.m_TraceLevel != 0)
            {
                OraTrace.TraceExceptionInfo(t);
            }
            ret = ErrRes.INT_ERR;
            GC.SuppressFinalize(this);
            throw;
        }
        finally
        {
            if (OpsErr.OCI_SUCCESS != ret)
            {
                try
                {
                    OpsCon.RelRef(ref m_opsConCtx);
                }
                catch (Exception t)
                {
                    if (ConfigBaseClass.m_TraceLevel != 0)
                    {
                        OraTrace.TraceExceptionInfo(t);
                    }                    
                }
                
                if (ErrRes.INT_ERR != ret)
                {
                    GC.SuppressFinalize(this);
                    // Unlike the other constructors, no error context is passed when reporting the
                    // failure.
                    OracleException.HandleError(ret, m_connection, IntPtr.Zero, this);
                }
            }
        }
        

        if (m_connection != null)
        {
            m_connection.RegisterForConnectionClose(this);
        }
    }

    #endregion

    #region Dispose

    /// <summary>
    /// Ensures native handles are freed if the caller never calls Dispose.
    /// </summary>
    ~OracleJson()
    {
        Dispose();
    }

    /// <summary>
    /// Dispose Json context
    /// </summary>
    public void Dispose()
    {
        // The Null instance holds no native resources, so there is nothing to free.
        if (!m_bNotNull)
        {
            return;
        }

        if (m_doneDispose)
        {
            return;
        }

        if (m_doneDispose == false)
        {
            lock(m_lockJsonObj) 
            {
                // Re-checked inside the lock so that, of two concurrent callers, only the first
                // frees the handles.
                if (m_doneDispose == false)
                {
                    if (ConfigBaseClass.m_TraceLevel != 0)
                    {
                        OraTrace.Trace(1u, new string[] { " (ENTRY) OracleJson::Dispose()\n" });
                    }
                    try
                    {
                        // Frees in this order: the cached text, the JSON handle, the error
                        // context, then the connection reference; any exception from these calls
                        // is swallowed.
                        m_value = null;
                        if (m_opsJsonCtx != IntPtr.Zero)
                        {
                            OpsJson.FreeOpsCtx(ref m_opsJsonCtx);
                        }
                        if (m_opsErrCtx != IntPtr.Zero)
                        {
                            OpsErr.FreeCtx(ref m_opsErrCtx);
                        }
                        if (m_conRefAdded)
                        {
                            m_conRefAdded = false;
                            OpsCon.RelRef(ref m_opsConCtx);
                        }
                    }
                    catch
                    { }
                    finally
                    {
                        // Deregistration runs even if a native free threw.
                        if (m_connection != null)
                        {
                            m_connection.DeregisterForConnectionClose(this);
                        }
                    }

                    m_connection = null;
                    m_opsJsonCtx = IntPtr.Zero;
                    // From here on, OpsJsonCtx and Value throw OBJECT_CLOSED.
                    m_doneDispose = true;

                    try
                    {
                        // Once the handles are freed, the finalizer has no work left.
                        GC.SuppressFinalize(this);
                    }
                    catch 
                    { }
                    if (ConfigBaseClass.m_TraceLevel != 0)
                    {
                        OraTrace.Trace(1u, new string[] { " (EXIT)  OracleJson::Dispose()\n" });
                    }
                }
            }
        }
    }
    #endregion
          
    #region Property 
    /// <summary>
    /// Exposes the raw native handle; the Null instance returns IntPtr.Zero because it never
    /// allocates one.
    /// </summary>
    internal IntPtr OpsJsonCtx
    {
        get
        {
            if (m_doneDispose)
                throw new InvalidOperationException(OpoErrResManager.GetErrorMesg(ErrRes.OBJECT_CLOSED));
            return m_opsJsonCtx;
        }
    }

    internal string Value
    {
        get
        {
            // Checks run in this order: disposed, null value, connection closed, connection
            // reopened; only then is native code called.
            if (m_doneDispose)
            {
                throw new InvalidOperationException(OpoErrResManager.GetErrorMesg(ErrRes.OBJECT_CLOSED));
            }
            if (m_bNotNull == false)
            {
                throw new OracleNullValueException();
            }
            else if (m_value == null)
            {
                if (m_connection.m_opoConCtx.opsConCtx == IntPtr.Zero)
                    throw new InvalidOperationException(OpoErrResManager.GetErrorMesg(ErrRes.CON_CLOSED));
                // A signature that differs from the one captured at construction is reported as a
                // reopened connection.
                if (m_connection.m_conSignature != m_conSignature)
                    throw new InvalidOperationException(OpoErrResManager.GetErrorMesg(ErrRes.CON_REOPENED));
                try
                {
                    // Cached, so later reads return the same string without another native call.
                    m_value = GetString(m_connection, m_opsJsonCtx);
                }
                catch (Exception t)
                {
                    if (ConfigBaseClass.m_TraceLevel != 0)
                    {
                        OraTrace.TraceExceptionInfo(t);
                    }
                    throw;
                }
                
            }
            return m_value;
        }
    }
    #endregion
}   
