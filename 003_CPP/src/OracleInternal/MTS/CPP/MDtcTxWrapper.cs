/*
 * Holds a native TxWrapper pointer supplied to Initialize and forwards Commit and Abort to
 * Module1. On Dispose it runs the wrapper's destructor and then frees its memory, so this object
 * owns the pointer it is given.
 */
using System;
using OracleInternal.MTS.CPP;

namespace OracleInternal.MTS.CPP
{
  unsafe class MDtcTxWrapper : IDisposable
  {
    TxWrapper * m_pTxWrapper;
    // Default constructor
    public MDtcTxWrapper()
    {
      m_pTxWrapper = null;
    }

    // dispose
    void uninit()
    {
      if (m_pTxWrapper != null)
      {
        Module1.TxWrapper_DTOR((TxWrapper *) m_pTxWrapper);
        // The destructor runs before the memory is freed, so the pointer given to Initialize has
        // to be CoTaskMem-allocated.
        Module1.CoTaskMemFree(m_pTxWrapper);
        m_pTxWrapper = null;
      }
    }

    // Initalize with a wrapper
    public void Initialize(TxWrapper * pTxWrapper)
    {
      m_pTxWrapper = pTxWrapper;
    }

    // Wrapper Functions
    public int Commit()
    {
      // With no wrapper set, Commit returns 0 and makes no native call.
      int retVal = 0;
      if (m_pTxWrapper != null)
        retVal = Module1.TxWrapper_Commit(m_pTxWrapper);
      return retVal;
    }

    public int Abort()
    {
      // Abort follows the same rule: it returns 0 when there is no wrapper.
      int retVal = 0;
      if (m_pTxWrapper != null)
        retVal = Module1.TxWrapper_Abort(m_pTxWrapper);
      return retVal;
    }

    protected virtual void Dispose(bool a)
    {
      if (a)
      {
        uninit();
      }
    }
    #region IDisposable Members

    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }

    #endregion
  }
}
