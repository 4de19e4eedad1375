using System;
using System.Windows.Forms;
using Oracle.VsDevTools;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Model of one wizard page: the link to the next page, the panel to show, four navigation flags,
  /// and the events raised around them. The page keeps no reference to its wizard; the wizard
  /// arrives in the event arguments.
  /// </summary>
  public class OracleUIVWizardPage
  {
    #region WizardPageEventArgs
    public class WizardPageEventArgs : System.EventArgs
    {
      /// <summary>
      /// Public readonly fields, so a handler cannot change the arguments once they are built.
      /// </summary>
      public readonly OracleUIVWizardBase Wizard;
      public readonly OracleUIVWizardBase.WizardEvent WizardEvent;

      public WizardPageEventArgs(OracleUIVWizardBase wizard, OracleUIVWizardBase.WizardEvent wizardEvent)
      {
        Wizard = wizard; WizardEvent = wizardEvent;
      }
    }
    #endregion

    #region WizardPageEventHandler
    /// <summary>
    /// Handler type for the four page events; the sender is the page that raises them.
    /// </summary>
    public delegate void WizardPageEventHandler(object sender, WizardPageEventArgs args);
    #endregion

    #region private member variables
    /// <summary>
    /// The next page of this wizard page
    /// </summary>
    private OracleUIVWizardPage m_nextPage;

    private OracleUIVDynamicPanel m_panel;
    /// <summary>
    /// Navigation permissions, true by default, each paired with a Changed event.
    /// </summary>
    private bool m_canMoveNext;
    private bool m_canMoveBack;
    private bool m_canFinish;
    private bool m_canCancel;
    /// <summary>
    /// Invocation lists for the events below; each is null while nobody is subscribed.
    /// </summary>
    private WizardPageEventHandler m_entered;
    private WizardPageEventHandler m_exiting;
    private WizardPageEventHandler m_cancelled;
    private WizardPageEventHandler m_finished;
    private System.EventHandler m_nextPageChanged;
    private System.EventHandler m_panelChanged;
    private System.EventHandler m_canMoveNextChanged;
    private System.EventHandler m_canMoveBackChanged;
    private System.EventHandler m_canFinishChanged;
    private System.EventHandler m_canCancelChanged;
    #endregion

    #region Event
    /// <summary>
    /// The event that the user has entered this wizard page.
    /// This event is fired before fireing Exiting event.
    /// </summary>
    public event WizardPageEventHandler Entered
    {
      // Lock-free subscribe: read the list, build a new combined delegate, and publish it only if
      // the field still holds what was read. If another thread changed it in between,
      // CompareExchange returns that newer list and the loop retries on it, so no subscription is
      // lost. Delegates are immutable, so the old list is never altered.
      add
      {
        WizardPageEventHandler oldHandler;
        WizardPageEventHandler curHandler = m_entered;
        do
        {
          oldHandler = curHandler;
          WizardPageEventHandler newHandler =
            (WizardPageEventHandler)System.Delegate.Combine(oldHandler, value);
          curHandler = System.Threading.Interlocked.CompareExchange(
            ref m_entered, newHandler, oldHandler);
        } while (curHandler != oldHandler);
      }
      // Same loop for removal. Removing a handler that is not subscribed leaves the list as it
      // was. Removing the last one leaves null, which the On methods check for.
      remove
      {
        WizardPageEventHandler oldHandler;
        WizardPageEventHandler curHandler = m_entered;
        do
        {
          oldHandler = curHandler;
          WizardPageEventHandler newHandler =
            (WizardPageEventHandler)System.Delegate.Remove(oldHandler, value);
          curHandler = System.Threading.Interlocked.CompareExchange(
            ref m_entered, newHandler, oldHandler);
        } while (curHandler != oldHandler);
      }
    }

    /// <summary>
    /// The event that the user is exiting this wizard page.
    /// This event is fired before proceeding to fire Cancelled event, Finished event and Move Next event.
    /// </summary>
    public event WizardPageEventHandler Exiting
    {
      // The accessors below repeat the Entered pattern, each on its own field.
      add
      {
        WizardPageEventHandler oldHandler;
        WizardPageEventHandler curHandler = m_exiting;
        do
        {
          oldHandler = curHandler;
          WizardPageEventHandler newHandler =
            (WizardPageEventHandler)System.Delegate.Combine(oldHandler, value);
          curHandler = System.Threading.Interlocked.CompareExchange(
            ref m_exiting, newHandler, oldHandler);
        } while (curHandler != oldHandler);
      }
      remove
      {
        WizardPageEventHandler oldHandler;
        WizardPageEventHandler curHandler = m_exiting;
        do
        {
          oldHandler = curHandler;
          WizardPageEventHandler newHandler =
            (WizardPageEventHandler)System.Delegate.Remove(oldHandler, value);
          curHandler = System.Threading.Interlocked.CompareExchange(
            ref m_exiting, newHandler, oldHandler);
        } while (curHandler != oldHandler);
      }
    }

    /// <summary>
    /// The event that the user has cancelled the wizard.
    /// This event fires after fireing Exiting event.
    /// </summary>
    public event WizardPageEventHandler Cancelled
    {
      add
      {
        WizardPageEventHandler oldHandler;
        WizardPageEventHandler curHandler = m_cancelled;
        do
        {
          oldHandler = curHandler;
          WizardPageEventHandler newHandler =
            (WizardPageEventHandler)System.Delegate.Combine(oldHandler, value);
          curHandler = System.Threading.Interlocked.CompareExchange(
            ref m_cancelled, newHandler, oldHandler);
        } while (curHandler != oldHandler);
      }
      remove
      {
        WizardPageEventHandler oldHandler;
        WizardPageEventHandler curHandler = m_cancelled;
        do
        {
          oldHandler = curHandler;
          WizardPageEventHandler newHandler =
            (WizardPageEventHandler)System.Delegate.Remove(oldHandler, value);
          curHandler = System.Threading.Interlocked.CompareExchange(
            ref m_cancelled, newHandler, oldHandler);
        } while (curHandler != oldHandler);
      }
    }

    /// <summary>
    /// The event that the user has finished the wizard with success.
    /// This event fires after fireing Exiting event.
    /// </summary>
    public event WizardPageEventHandler Finished
    {
      add
      {
        WizardPageEventHandler oldHandler;
        WizardPageEventHandler curHandler = m_finished;
        do
        {
          oldHandler = curHandler;
          WizardPageEventHandler newHandler =
            (WizardPageEventHandler)System.Delegate.Combine(oldHandler, value);
          curHandler = System.Threading.Interlocked.CompareExchange(
            ref m_finished, newHandler, oldHandler);
        } while (curHandler != oldHandler);
      }
      remove
      {
        WizardPageEventHandler oldHandler;
        WizardPageEventHandler curHandler = m_finished;
        do
        {
          oldHandler = curHandler;
          WizardPageEventHandler newHandler =
            (WizardPageEventHandler)System.Delegate.Remove(oldHandler, value);
          curHandler = System.Threading.Interlocked.CompareExchange(
            ref m_finished, newHandler, oldHandler);
        } while (curHandler != oldHandler);
      }
    }

    /// <summary>
    /// The event that the user's next page is changed.
    /// </summary>
    public event System.EventHandler NextPageChanged
    {
      add
      {
        System.EventHandler oldHandler;
        System.EventHandler curHandler = m_nextPageChanged;
        do
        {
          oldHandler = curHandler;
          System.EventHandler newHandler =
            (System.EventHandler)System.Delegate.Combine(oldHandler, value);
          curHandler = System.Threading.Interlocked.CompareExchange(
            ref m_nextPageChanged, newHandler, oldHandler);
        } while (curHandler != oldHandler);
      }
      remove
      {
        System.EventHandler oldHandler;
        System.EventHandler curHandler = m_nextPageChanged;
        do
        {
          oldHandler = curHandler;
          System.EventHandler newHandler =
            (System.EventHandler)System.Delegate.Remove(oldHandler, value);
          curHandler = System.Threading.Interlocked.CompareExchange(
            ref m_nextPageChanged, newHandler, oldHandler);
        } while (curHandler != oldHandler);
      }
    }

    /// <summary>
    /// The event that the user's request for wizard panel is changed.
    /// </summary>
    public event System.EventHandler PanelChanged
    {
      add
      {
        System.EventHandler oldHandler;
        System.EventHandler curHandler = m_panelChanged;
        do
        {
          oldHandler = curHandler;
          System.EventHandler newHandler =
            (System.EventHandler)System.Delegate.Combine(oldHandler, value);
          curHandler = System.Threading.Interlocked.CompareExchange(
            ref m_panelChanged, newHandler, oldHandler);
        } while (curHandler != oldHandler);
      }
      remove
      {
        System.EventHandler oldHandler;
        System.EventHandler curHandler = m_panelChanged;
        do
        {
          oldHandler = curHandler;
          System.EventHandler newHandler =
            (System.EventHandler)System.Delegate.Remove(oldHandler, value);
          curHandler = System.Threading.Interlocked.CompareExchange(
            ref m_panelChanged, newHandler, oldHandler);
        } while (curHandler != oldHandler);
      }
    }

    /// <summary>
    /// The event that the user has changed CanMoveNext property.
    /// </summary>
    public event System.EventHandler CanMoveNextChanged
    {
      add
      {
        System.EventHandler oldHandler;
        System.EventHandler curHandler = m_canMoveNextChanged;
        do
        {
          oldHandler = curHandler;
          System.EventHandler newHandler =
            (System.EventHandler)System.Delegate.Combine(oldHandler, value);
          curHandler = System.Threading.Interlocked.CompareExchange(
            ref m_canMoveNextChanged, newHandler, oldHandler);
        } while (curHandler != oldHandler);
      }
      remove
      {
        System.EventHandler oldHandler;
        System.EventHandler curHandler = m_canMoveNextChanged;
        do
        {
          oldHandler = curHandler;
          System.EventHandler newHandler =
            (System.EventHandler)System.Delegate.Remove(oldHandler, value);
          curHandler = System.Threading.Interlocked.CompareExchange(
            ref m_canMoveNextChanged, newHandler, oldHandler);
        } while (curHandler != oldHandler);
      }
    }

    /// <summary>
    /// The event that the user has changed CanMoveBack property.
    /// </summary>
    public event System.EventHandler CanMoveBackChanged
    {
      add
      {
        System.EventHandler oldHandler;
        System.EventHandler curHandler = m_canMoveBackChanged;
        do
        {
          oldHandler = curHandler;
          System.EventHandler newHandler =
            (System.EventHandler)System.Delegate.Combine(oldHandler, value);
          curHandler = System.Threading.Interlocked.CompareExchange(
            ref m_canMoveBackChanged, newHandler, oldHandler);
        } while (curHandler != oldHandler);
      }
      remove
      {
        System.EventHandler oldHandler;
        System.EventHandler curHandler = m_canMoveBackChanged;
        do
        {
          oldHandler = curHandler;
          System.EventHandler newHandler =
            (System.EventHandler)System.Delegate.Remove(oldHandler, value);
          curHandler = System.Threading.Interlocked.CompareExchange(
            ref m_canMoveBackChanged, newHandler, oldHandler);
        } while (curHandler != oldHandler);
      }
    }

    /// <summary>
    /// The event that the user has changed CanFinish property.
    /// </summary>
    public event System.EventHandler CanFinishChanged
    {
      add
      {
        System.EventHandler oldHandler;
        System.EventHandler curHandler = m_canFinishChanged;
        do
        {
          oldHandler = curHandler;
          System.EventHandler newHandler =
            (System.EventHandler)System.Delegate.Combine(oldHandler, value);
          curHandler = System.Threading.Interlocked.CompareExchange(
            ref m_canFinishChanged, newHandler, oldHandler);
        } while (curHandler != oldHandler);
      }
      remove
      {
        System.EventHandler oldHandler;
        System.EventHandler curHandler = m_canFinishChanged;
        do
        {
          oldHandler = curHandler;
          System.EventHandler newHandler =
            (System.EventHandler)System.Delegate.Remove(oldHandler, value);
          curHandler = System.Threading.Interlocked.CompareExchange(
            ref m_canFinishChanged, newHandler, oldHandler);
        } while (curHandler != oldHandler);
      }
    }

    /// <summary>
    /// The event that the user has changed CanCancel property.
    /// </summary>
    public event System.EventHandler CanCancelChanged
    {
      add
      {
        System.EventHandler oldHandler;
        System.EventHandler curHandler = m_canCancelChanged;
        do
        {
          oldHandler = curHandler;
          System.EventHandler newHandler =
            (System.EventHandler)System.Delegate.Combine(oldHandler, value);
          curHandler = System.Threading.Interlocked.CompareExchange(
            ref m_canCancelChanged, newHandler, oldHandler);
        } while (curHandler != oldHandler);
      }
      remove
      {
        System.EventHandler oldHandler;
        System.EventHandler curHandler = m_canCancelChanged;
        do
        {
          oldHandler = curHandler;
          System.EventHandler newHandler =
            (System.EventHandler)System.Delegate.Remove(oldHandler, value);
          curHandler = System.Threading.Interlocked.CompareExchange(
            ref m_canCancelChanged, newHandler, oldHandler);
        } while (curHandler != oldHandler);
      }
    }
    #endregion

    #region Constructor
    /// <summary>
    /// Construct an OracleUIVWizardPage object.
    /// </summary>
    public OracleUIVWizardPage()
    {
      // Every navigation is allowed until the page says otherwise. The fields are set directly, so
      // no Changed events fire during construction.
      m_canMoveNext = true;
      m_canMoveBack = true;
      m_canFinish = true;
      m_canCancel = true;
    }
    #endregion

    #region public methods
    /// <summary>
    /// We will call this method if some initialization is needed when the user is entering this wizard page
    /// </summary>
    public void OnEntered(WizardPageEventArgs args)
    {
      if (m_entered != null)
      {
        // A throwing handler is logged and swallowed, so the call returns normally. Handlers after
        // it in the invocation list do not run.
        try
        {
          m_entered(this, args);
        }
        catch (Exception exc)
        {
          OracleSVCDbg.WriteLine(exc);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVWizardPage.OnEntered", "Exception when initializing on entering a wizard page.", 0, exc);
        }
      }
    }

    /// <summary>
    /// We will call this method if some process is needed when the user is exiting this wizard page
    /// </summary>
    public void OnExiting(WizardPageEventArgs args)
    {
      if (m_exiting != null)
      {
        try
        {
          // Any other exception is logged and swallowed as in OnEntered, and the method returns
          // normally to its caller.
          m_exiting(this, args);
        }
        catch (Exception exc)
        {
          OracleSVCDbg.WriteLine(exc);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVWizardPage.OnEntered", "Exception when processing on exiting a wizard page.", 0, exc);
          //
          // Cancel Data Connection dialog will throw OracleIntEx with OracleIntExType.UserCancel or Microsoft.VisualStudio.Data.DataConnectionOpenCanceledException exception.
          // In this case, Wizard dialog will be canceled by user instead of showing error message.
          //
          if (exc is OracleIntEx && ((OracleIntEx)exc).ExType == OracleIntExType.UserCancel ||
              exc is Microsoft.VisualStudio.Data.DataConnectionOpenCanceledException)
          {
            // Rethrown only after logging, so a cancelled connection dialog is still recorded in
            // the activity log.
            throw exc;
          }
        }
      }
    }

    /// <summary>
    /// We will call this method if some process is needed if the user cancels the wizard
    /// </summary>
    public void OnCancelled(WizardPageEventArgs args)
    {
      if (m_cancelled != null)
      {
        // Failures are logged and swallowed, so a broken handler cannot propagate out of
        // cancellation.
        try
        {
          m_cancelled(this, args);
        }
        catch (Exception exc)
        {
          OracleSVCDbg.WriteLine(exc);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVWizardPage.OnCancelled", "Exception when processing Cancel event in a wizard page.", 0, exc);
        }
      }
    }

    /// <summary>
    /// We will call this method if some process is needed if the user finishes the wizard.
    /// </summary>
    public void OnFinished(WizardPageEventArgs args)
    {
      if (m_finished != null)
      {
        // Same as for Cancelled: logged, not rethrown.
        try
        {
          m_finished(this, args);
        }
        catch (Exception exc)
        {
          OracleSVCDbg.WriteLine(exc);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVWizardPage.OnFinished", "Exception when processing Finish event in a wizard page.", 0, exc);
        }
      }
    }
    #endregion

    #region public properties
    /// <summary>
    /// Set or get the the next page of this wizard page
    /// </summary>
    public OracleUIVWizardPage NextPage
    {
      get { return m_nextPage; }
      set
      {
        // Assigning the current page raises nothing; only a real change notifies.
        if (m_nextPage != value)
        {
          m_nextPage = value;

          if (m_nextPageChanged != null)
          {
            // Raised after the field is updated, so handlers see the new page through the getter.
            // Unlike the On methods, exceptions from these handlers are not caught and reach the
            // setter's caller.
            m_nextPageChanged(this, new System.EventArgs());
          }
        }
      }
    }

    /// <summary>
    /// Set or get the the wizard panel that it is going to display for this wizard page.
    /// </summary>
    public OracleUIVDynamicPanel Panel
    {
      get { return m_panel; }
      set
      {
        // Same rule as NextPage: only a change of panel raises PanelChanged, after the field is
        // set.
        if (m_panel != value)
        {
          m_panel = value;

          if (m_panelChanged != null)
          {
            m_panelChanged(this, new System.EventArgs());
          }
        }
      }
    }

    /// <summary>
    /// Set or get whether the user can switch to the next page
    /// </summary>
    public bool CanMoveNext
    {
      get { return m_canMoveNext; }
      set
      {
        // Setting the flag to its current value raises nothing, so a listener that sets it back to
        // the same value does not recurse.
        if (m_canMoveNext != value)
        {
          m_canMoveNext = value;

          if (m_canMoveNextChanged != null)
          {
            m_canMoveNextChanged(this, new System.EventArgs());
          }
        }
      }
    }

    /// <summary>
    /// Set or get whether the user can switch back to the previous page
    /// </summary>
    public bool CanMoveBack
    {
      get { return m_canMoveBack; }
      set
      {
        // Change-only notification, as for CanMoveNext.
        if (m_canMoveBack != value)
        {
          m_canMoveBack = value;

          if (m_canMoveBackChanged != null)
          {
            m_canMoveBackChanged(this, new System.EventArgs());
          }
        }
      }
    }

    /// <summary>
    /// Set or get whether the user can choose to finish the wizard
    /// </summary>
    public bool CanFinish
    {
      get { return m_canFinish; }
      set
      {
        // Change-only notification, as for CanMoveNext.
        if (m_canFinish != value)
        {
          m_canFinish = value;

          if (m_canFinishChanged != null)
          {
            m_canFinishChanged(this, new System.EventArgs());
          }
        }
      }
    }

    /// <summary>
    /// Set or get whether the user can choose to cancel the wizard
    /// </summary>
    public bool CanCancel
    {
      get { return m_canCancel; }
      set
      {
        // Change-only notification, as for CanMoveNext.
        if (m_canCancel != value)
        {
          m_canCancel = value;

          if (m_canCancelChanged != null)
          {
            m_canCancelChanged(this, new System.EventArgs());
          }
        }
      }
    }
    #endregion
  }
}
