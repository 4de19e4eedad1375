/*
 * Checks the managed wrappers around distributed transactions against the MsDtc harness. The
 * creator begins a transaction, which MsDtc.Transactions records, and the wrapper commits or
 * aborts it. Each test creates a transaction first, then inspects its state and release flags
 * after the wrappers are disposed.
 */
using System.Linq;
using OracleInternal.MTS.CPP;
using Xunit;

namespace MTS.CPP.Tests
{
  public unsafe class DtcTests
  {
    static DtcTransaction CreateTransaction()
    {
      // The braceless using disposes the creator right after Initialize returns 0, before the
      // newest recorded transaction is read.
      using (var creator = new MDtcTxCreator())
        Assert.Equal(0, creator.Initialize());
      return MsDtc.Transactions.Last();
    }

    [Fact]
    public void CreatorBeginsTransactionAndReleasesCreatorOnDispose()
    {
      DtcTransaction tx = CreateTransaction();

      Assert.Equal(DtcTransactionState.Active, tx.State);
      // Dispose reaches the native creator only when Initialize stored its pointer.
      Assert.True(tx.CreatorReleased);
    }

    [Fact]
    public void WrapperCommitsTransactionAndReleasesIt()
    {
      DtcTransaction tx = CreateTransaction();

      using (var wrapper = new MDtcTxWrapper())
      {
        // Initialize takes the Wrapper recorded on the transaction. Commit and Abort must each
        // return 0.
        wrapper.Initialize(tx.Wrapper);
        Assert.Equal(0, wrapper.Commit());
      }

      Assert.Equal(DtcTransactionState.Committed, tx.State);
      Assert.True(tx.WrapperReleased);
    }

    [Fact]
    public void WrapperAbortsTransaction()
    {
      DtcTransaction tx = CreateTransaction();

      using (var wrapper = new MDtcTxWrapper())
      {
        wrapper.Initialize(tx.Wrapper);
        Assert.Equal(0, wrapper.Abort());
      }

      Assert.Equal(DtcTransactionState.Aborted, tx.State);
    }
  }
}
