/*
 * Owns one native TxCreator pointer: Initialize creates it through Module1.MDTC_CreateTxCreator,
 * and Dispose destroys it through Module1.TxCreator_DTOR.
 */
using System;
using OracleInternal.MTS.CPP;

namespace OracleInternal.MTS.CPP
{
  unsafe class MDtcTxCreator : IDisposable
  {
    private TxCreator * m_pTxCreator;

    /// <summary>
    /// destructor
    /// </summary>
    private void uninit()
    {
      if (m_pTxCreator != null)
      {
        Module1.TxCreator_DTOR(m_pTxCreator);
        // Clearing the pointer makes a second uninit skip the destructor call.
        m_pTxCreator = null;
      }
    }

    /// <summary>
    /// CreateTxCreator
    /// </summary>
    public int Initialize()
    {
      // Returns the native status code unchanged.
      return Module1.MDTC_CreateTxCreator(ref m_pTxCreator);
    }

    protected virtual void Dispose(bool a)
    {
      // Only explicit Dispose passes true, so only that path releases the native object.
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
