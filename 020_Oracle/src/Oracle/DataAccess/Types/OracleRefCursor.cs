using System;
using Oracle.DataAccess.Client;
namespace Oracle.DataAccess.Types;

/// <summary>
/// An Oracle REF CURSOR: an open cursor of the connection's session, known by its handle.
/// </summary>
public sealed class OracleRefCursor : IDisposable, INullable
{
    #region Private variables declaration
    private bool m_bNotNull = true;
    private bool m_doneDispose;
    private IntPtr m_refCursorCtx;
    private OracleConnection m_connection;
    #endregion

    public static readonly OracleRefCursor Null = new OracleRefCursor();

    private OracleRefCursor()
    {
        m_bNotNull = false;
    }

    internal OracleRefCursor(OracleConnection con, IntPtr refCursorCtx)
    {
        m_connection = con;
        m_refCursorCtx = refCursorCtx;
    }

    public bool IsNull
    {
        get { return !m_bNotNull; }
    }

    public OracleConnection Connection
    {
        get { return m_connection; }
    }

    /// <summary>
    /// The cursor's handle, for handing the cursor back to the external-procedure host.
    /// </summary>
    public IntPtr AllocValCtxFromCtx()
    {
        if (m_doneDispose)
            throw new ObjectDisposedException(GetType().Name);
        if (!m_bNotNull)
            throw new OracleNullValueException();
        return m_refCursorCtx;
    }

    /// <summary>
    /// A reader over the cursor's rows.
    /// </summary>
    public OracleDataReader GetDataReader()
    {
        if (m_doneDispose)
            throw new ObjectDisposedException(GetType().Name);
        if (!m_bNotNull)
            throw new OracleNullValueException();
        return new OracleDataReader(null, m_connection, m_refCursorCtx, System.Data.CommandBehavior.Default);
    }

    public void Dispose()
    {
        m_doneDispose = true;
    }
}
