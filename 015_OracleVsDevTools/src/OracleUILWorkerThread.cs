namespace Oracle.VsDevTools {
  #region Using Directives

  using System;
  using System.Threading;
  using System.Collections;

  #endregion

  /// <summary>
  /// Provides a thread for the UIL DLL to execute the long running operation,
  /// which won't be cancelled even the user closed the tool window that 
  /// initiated the long running operation.
  /// </summary>
  internal class OracleUILWorkerThread {
    #region Instance Vars

    /// <summary>
    /// Used to synchronize the multiple threads access to this object.
    /// </summary>
    private object m_lock;

    /// <summary>
    /// Represents the actual thread.
    /// </summary>
    private Thread m_thread;

    /// <summary>
    /// A queue that stores all the pending work items.
    /// </summary>
    private Queue m_workItems;

    /// <summary>
    /// The event that the thread will wait on to get signalled when a work item is in the queue.
    /// </summary>
    private ManualResetEvent m_event;

    #endregion

    /// <summary>
    /// Initializes an OracleUILWorkerThread class.
    /// </summary>
    public OracleUILWorkerThread() {
      // The queue is a non-generic Queue, so every access goes through m_lock and items are cast
      // back to OracleUILWorkerThreadItem.
      m_workItems = new Queue();

      // Create a lock object to synchronize the access to this object.
      m_lock = new object();

      // Create an event that is signalled when a work item is in the queue.
      m_event = new ManualResetEvent(false);
    }

    /// <summary>
    /// Starts the thread.
    /// </summary>
    public void Start() {
      // Start may be called only once per stop; a second call while a thread is set fails the
      // ThrowIf.
      lock (m_lock) {
        OracleSVCDbg.ThrowIf(m_thread != null);

        // The new thread blocks on m_lock at its first loop step until Start releases it, so it
        // always sees m_thread already assigned to itself.
        m_thread = new Thread(new ThreadStart(ThreadMain));
        m_thread.Start();

        // Clears the work item queue.
        ClearWorkItems();
      }
    }

    /// <summary>
    /// Gets a lock object that can be used to synchronize threads access to this object.
    /// </summary>
    public object Lock {
      // Callers that lock on this object block the worker loop and every enqueue, so hold it only
      // briefly.
      get {
        return m_lock;
      }
    }

    /// <summary>
    /// Gets whether the thread is running.
    /// </summary>
    public bool IsRunning {
      get {
        bool retValue;

        // The thread counts as running from Start until StopCallback clears m_thread, not until
        // the OS thread exits.
        lock (m_lock) {
          retValue = (m_thread != null);
        }

        return retValue;
      }
    }

    /// <summary>
    /// Enqueues a work item in the queue.
    /// </summary>
    /// <param name="callback">Specifies the main function that will do the work item.</param>
    /// <param name="state">Specifies the user-defined object that will be passed to the callback function.</param>
    /// <returns>Returns an IAsyncResult object that the caller can use to check the status of the enqueued work item.</returns>
    public IAsyncResult EnqueueWorkItem(AsyncCallback callback, object state) {
      OracleUILWorkerThreadItem retValue;

      lock (m_lock) {
        // Enqueueing before Start, or after the stop item has run, fails here.
        OracleSVCDbg.ThrowIf(m_thread == null || callback == null);

        retValue = new OracleUILWorkerThreadItem();

        retValue.AsyncCallback = callback;
        retValue.AsyncState = state;

        // Each item gets its own manual-reset wait handle, so any number of waiters are released
        // once it is set.
        retValue.AsyncWaitHandle = new ManualResetEvent(false);

        retValue.IsCompleted = false;
        retValue.CompletedSynchronously = false;

        // Create a lock object to synchronize threads access to this object.
        retValue.Lock = new object();

        // Enqueue this work item into the queue.
        m_workItems.Enqueue(retValue);

        // Signal the event so that thread will wake up from its wait state.
        m_event.Set();
      }

      // The returned item completes after its callback runs, or early if the queue is cleared
      // before it runs.
      return retValue;
    }

    /// <summary>
    /// Clears all the pending work items in the queue.
    /// </summary>
    public void ClearWorkItems() {
      lock (m_lock) {
        // The queue may only be cleared while a thread is set.
        OracleSVCDbg.ThrowIf(m_thread == null);

        // Cleared items have their handles set but IsCompleted left false, so a waiter cannot tell
        // a cleared item from a finished one by IsCompleted alone.
        foreach (object item in m_workItems) {
          OracleUILWorkerThreadItem workItem = item as OracleUILWorkerThreadItem;

          if (workItem == null) {
            OracleSVCDbg.Assert(false, "illegal item in queue");
            continue;
          }

          // Signal its event to release its waiter.
          ManualResetEvent evt = workItem.AsyncWaitHandle;

          if (evt != null) {
            evt.Set();
          }
        }

        // Clear the queue.
        m_workItems.Clear();

        // Signal the event.
        m_event.Set();
      }
    }

    /// <summary>
    /// Stops the thread synchronously.
    /// </summary>
    /// <param name="finishWorkItems">
    /// Specifies whether the thread should 
    /// finish the pending work items before terminating.
    /// When true, all the pending work items in the queue will be finished before the thread terminates.
    /// When false, all the pending work items will be cleared, then the thread terminates.
    /// </param>
    /// <returns>Returns an IAsyncResult object that the caller can use to check the status of the stop operation.</returns>
    public IAsyncResult Stop(bool finishWorkItems) {
      // Stop does not block; the caller waits on the returned handle to know the worker has let go
      // of m_thread.
      IAsyncResult retValue;

      lock (m_lock) {
        // With no thread, an already signalled result is returned so callers can wait on it the
        // same way.
        if (m_thread == null) {
          retValue = new OracleUILWorkerThreadItem() {
            AsyncWaitHandle = new ManualResetEvent(true),
            IsCompleted = true,
            CompletedSynchronously = true,
            Lock = new object()
          };
        }
        else {
          // Items enqueued later still run before the stop item only if finishWorkItems is true;
          // otherwise the queue is emptied first.
          if (!finishWorkItems) {
            // Clear all the pending work items.
            ClearWorkItems();
          }

          // Enqueue a callback work item and wait until all the pending work items finished 
          // executing before exiting.
          retValue = EnqueueWorkItem(new AsyncCallback(StopCallback), m_thread);
        }
      }

      OracleSVCDbg.Assert(retValue != null);

      return retValue;
    }

    #region Private/Internal Methods

    /// <summary>
    /// Runs on the worker as the last queued item; clearing m_thread makes ThreadMain leave its
    /// loop on the next pass.
    /// </summary>
    private void StopCallback(IAsyncResult result) {
      Thread theThread = result.AsyncState as Thread;
      OracleSVCDbg.ThrowIf(theThread == null);

      // This method should be executed in the worker thread (not main thread).
      // So theThread must equal to m_thread.

      lock (m_lock) {
        // Check if m_thread is still the same thread before we set it to null.

        // The thread could have been changed, if a new one was started and get all right while
        // waiting (if stop was done in asynchronous mode.
        if (object.ReferenceEquals(m_thread, theThread)) {
          // If Start ran again in between, m_thread is a newer thread and is left alone so that
          // thread keeps running.
          m_thread = null;
        }
      }
    }

    /// <summary>
    /// Items run one at a time in queue order; a callback that blocks holds up every item behind
    /// it.
    /// </summary>
    private void ThreadMain() {
      try {
        while (true) {
          OracleUILWorkerThreadItem workItem = null;

          lock (m_lock) {
            // Exit if this is no longer the running thread.
            if (!object.ReferenceEquals(m_thread, Thread.CurrentThread)) {
              // This check also ends the loop right after StopCallback clears m_thread.
              break;
            }

            // The event is reset only while the lock is held and the queue is empty, so an enqueue
            // cannot be missed between the reset and the wait.
            if (m_workItems.Count == 0) {
              // No more items to do, reset the event.

              m_event.Reset();
            }
            else {
              // Process items sequentially.

              workItem = m_workItems.Dequeue() as OracleUILWorkerThreadItem;

              // Items already marked completed are skipped without running their callback again.
              if (workItem == null || workItem.IsCompleted) {
                continue;
              }
            }
          }

          if (workItem == null) {
            // Wait for the event to be signalled if no new work item arrives.
            m_event.WaitOne(Timeout.Infinite, false);
          }
          else {
            // Execute the work item.
            try {
              // The callback runs outside m_lock so it may enqueue more items without deadlocking.
              workItem.AsyncCallback(workItem);
            }
            catch (Exception e) {
              // A failing callback is only logged; the item is still marked completed and the loop
              // goes on.
              OracleSVCDbg.WriteLine("workItem.AsyncCallback threw exception");
              OracleSVCDbg.WriteLine(e);
            }

            // Signal the work item event to release its waiter.
            lock (workItem.Lock) {
              // Marked completed even when the callback threw, so IsCompleted means the item ran,
              // not that it succeeded.
              workItem.IsCompleted = true;

              ManualResetEvent evt = workItem.AsyncWaitHandle;

              if (evt != null) {
                evt.Set();
              }
            }
          }
        }
      }
      catch (Exception e) {
        // Unknown exception. Chances are deadlock so it's best to capture it.
        OracleSVCDbg.WriteLine(e);
      }
    }

    #endregion
  }

  #region OracleUILWorkerThreadItem

  /// <summary>
  /// Plain IAsyncResult holder; only IsCompleted is read under Lock, the other fields are set once
  /// before the item is queued.
  /// </summary>
  internal sealed class OracleUILWorkerThreadItem : IAsyncResult {
    public AsyncCallback AsyncCallback;
    public object AsyncState;
    public ManualResetEvent AsyncWaitHandle;

    public bool IsCompleted;
    public bool CompletedSynchronously;

    public object Lock;

    #region IAsyncResult Implementation

    object IAsyncResult.AsyncState {
      get {
        return this.AsyncState;
      }
    }

    WaitHandle IAsyncResult.AsyncWaitHandle {
      get {
        return this.AsyncWaitHandle;
      }
    }

    bool IAsyncResult.IsCompleted {
      get {
        // Lock is set in EnqueueWorkItem, and also for items built directly in Stop.
        lock (Lock) {
          return this.IsCompleted;
        }
      }
    }

    bool IAsyncResult.CompletedSynchronously {
      get {
        return this.CompletedSynchronously;
      }
    }

    #endregion
  }

  #endregion
}
