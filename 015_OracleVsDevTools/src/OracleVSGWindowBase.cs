using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using MSVSIP = Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// OracleVSGWindowBase is the internal base class for all VSG window frame
  /// derived classes.
  /// </summary>
  public abstract class OracleVSGWindowBase : IVsWindowFrameNotify,
    IVsWindowFrameNotify2, IDisposable
  {
    #region Private members

    /// <summary>
    /// window frame
    /// </summary>
    private IVsWindowFrame m_winFrame = null;

    /// <summary>
    /// m_isActivated is set to true when the window frame is activated.
    /// </summary>
    private bool m_isActivated = false;

    /// <summary>
    /// m_isDisposed is set to true when the object has been disposed.
    /// </summary>
    private bool m_isDisposed = false;

    /// <summary>
    /// Window messages.
    /// </summary>
    private const int WM_ACTIVATEDCHANGED = 0x464;

    #endregion

    #region Events

    /// <summary>
    /// Event handlers.
    /// </summary>
    public event EventHandler Created;
    public event EventHandler Closing;
    public event EventHandler Closed;
    public event EventHandler Moved;
    public event EventHandler SizeChanged;
    public event EventHandler VisibleChanged;
    public event EventHandler Activated;
    public event EventHandler Deactivated;

    #endregion

    #region Protected members

    /// <summary>
    /// Must be overridden to create the window and return the window frame.
    /// </summary>
    /// <returns>Returns the window frame for the tool window.</returns>
    public abstract IVsWindowFrame OnCreateWindow();

    #endregion

    #region Public methods and interface

    /// <summary>
    /// Will dispose this object if it has not already been disposed.
    /// </summary>
    ~OracleVSGWindowBase()
    {
      if (!m_isDisposed)
      {
        // WARNING: This will cause threading problems if the thread that
        // commences finalization is not the main or message loop thread!
        try
        {
          Dispose(true);
          // The finalizer runs Dispose(true), not Dispose(false), so it still calls SetProperty on
          // the frame to drop the backpointer.
          OracleSVCDbg.Assert(m_isDisposed,
            "Dispose was called, but m_isDisposed was false.");
        }
        catch (Exception e)
        {
          // Exceptions are swallowed here because an exception escaping a finalizer would end the
          // process.
          OracleSVCDbg.Assert(false, "Exception during Dispose");
          OracleSVCDbg.WriteLine(e);
        }
      }
    }

    /// <summary>
    /// Public interface to Dispose.
    /// </summary>
    public void Dispose()
    {
      // Repeated Dispose calls return here, so handlers and the frame are cleared at most once.
      if (m_isDisposed == true)
      {
        return;
      }

      try
      {
        // Failures during disposal are logged and not rethrown, so callers never see an exception
        // from Dispose.
        Dispose(true);
        OracleSVCDbg.Assert(m_isDisposed,
          "Dispose was called, but m_isDisposed was false.");
      }
      catch (Exception e)
      {
        OracleSVCDbg.Assert(false, "Exception during Dispose");
        OracleSVCDbg.WriteLine(e);
      }
    }

    /// <summary>
    /// Boolean that indicates whether the object has been disposed.
    /// </summary>
    public bool IsDisposed
    {
      get { return (m_isDisposed); }
    }

    #endregion

    #region Protected methods

    /// <summary>
    /// Dispose method.
    /// Clears all event handlers.
    /// </summary>
    /// <param name="disposing">If true, dispose managed objects.</param>
    protected virtual void Dispose(bool disposing)
    {
      if (IsDisposed)
      {
        return;
      }

      // The frame's ViewHelper slot is set to null so the frame no longer holds a reference back
      // to this object once it is disposed.
      if ((disposing == true) && (m_winFrame != null))
      {
        // Remove backpointer
        m_winFrame.SetProperty((int)__VSFPROPID.VSFPROPID_ViewHelper,
          new UnknownWrapper(null));
      }

      // Clear the list of events so that no handlers will be called anymore
      Created = null;
      Closing = null;
      Closed = null;
      Moved = null;
      SizeChanged = null;
      VisibleChanged = null;
      Activated = null;
      Deactivated = null;

      // After this, IsCreated is false and Visible, Size and Location return their empty values,
      // but BitmapResource and BitmapIndex would dereference null.
      m_winFrame = null;
      m_isDisposed = true;
    }

    #endregion

    #region Public properties

    /// <summary>
    /// pointer to VSG window frame.  Must call Create() first.
    /// </summary>
    public IVsWindowFrame VsWinFrame
    {
      get { return (m_winFrame); }
    }

    /// <summary>
    /// boolean determines whether window frame created.  False if not.
    /// </summary>
    public bool IsCreated
    {
      get { return (m_winFrame != null); }
    }

    /// <summary>
    /// Gets or sets whether the window frame is visible.  Setting it does
    /// not activate the window.
    /// </summary>
    public bool Visible
    {
      get
      {
        if (m_winFrame == null)
        {
          return (false);
        }

        // IsVisible reports visibility as S_OK or S_FALSE rather than as a boolean, so any result
        // other than S_OK counts as hidden.
        int retVal = m_winFrame.IsVisible();
        if (retVal == OracleEXTCom.S_OK)
        {
          return (true);
        }

        OracleSVCDbg.Assert(retVal == VSConstants.S_FALSE);
        return (false);
      }
      set
      {
        // Setting Visible never activates the frame; SetVisible(true, true) is needed for that.
        SetVisible(value, false);
      }
    }

    #endregion

    /// <summary>
    /// Creates the window frame.  This will call
    /// VSG to create the window frame and will fire the OnCreated event.
    /// If the window frame has already been created, calling Create() does
    /// nothing.
    /// </summary>
    /// <returns>Nothing, but IsCreated is true if succeeded.  False if not.</returns>
    internal void CreateWindow()
    {
      CreateWindow(false);
    }

    /// <summary>
    /// Creates the window frame.  This will call
    /// VSG to create the window frame and will fire the OnCreated event.
    /// If the window frame has already been created, calling Create() does
    /// nothing.
    /// </summary>
    /// <returns>Nothing, but IsCreated is true if succeeded.  False if not.</returns>
    internal void CreateWindow(bool noTempSolution)
    {
      try
      {
        // If already created, we do nothing.
        if (m_winFrame != null)
        {
          return;
        }

        // Ask the derived object to create a window frame.
        m_winFrame = OnCreateWindow(noTempSolution);
        // If the override returns null, this throws, and the outer catch logs and rethrows it,
        // leaving IsCreated false.
        OracleSVCDbg.ThrowIf(m_winFrame == null);

        // Give framework backpointer.
        int retVal;
        // Storing this object as the frame's ViewHelper lets the shell deliver
        // IVsWindowFrameNotify calls and editor commands to it.
        retVal = m_winFrame.SetProperty((int)MSVSIP.__VSFPROPID.VSFPROPID_ViewHelper,
          new UnknownWrapper(this));
        OracleSVCDbg.ThrowIf(retVal != OracleEXTCom.S_OK);

        // signal event
        if (Created != null)
        {
          try
          {
            // A Created handler that throws is only logged, so creation still counts as
            // successful.
            Created(this, new EventArgs());
          }
          catch (Exception e)
          {
            OracleSVCDbg.WriteLine(e);
          }
        }
      }
      catch (Exception e)
      {
        OracleSVCDbg.WriteLine(e);
        // "throw e" resets the stack trace to this line; the original trace survives only in the
        // log written just above.
        throw e;
      }
    }

    /// <summary>
    /// OnCreateWindow is called to create the window frame.
    /// Must be overriden if VSGWindow was created with the NonDocument
    /// creation flags.  Otherwise, default behavior assumes that window frame
    /// is a document window and we call the OnCreateWindow overloaded in the
    /// derived OracleVSGWindowBase class.  We may want to eliminate this overload
    /// and force all window frame derived objects to override this method for
    /// cleanliness.
    /// </summary>
    /// <param name="noTempSolution">If true, do not create a temporary
    /// solution. Otherwise, create a temporary solution if required.</param>
    /// <returns>Window frame.</returns>
    public virtual IVsWindowFrame OnCreateWindow(bool noTempSolution)
    {
      return OnCreateWindow();
    }

    /// <summary>
    /// Used to set IsActivated correctly, and fire Activated or Deactivated events
    /// correctly.  We cannot rely on IVsWindowFrameNotify2 for whether
    /// window is activated, because the hidden approach (DataEnvironment
    /// toolwindow and VSGWindowFrame's) for fDocActivate shows the window,
    /// which causes another call with fDocActivate = VsFrameActivated.  The
    /// later call is not supposed to happen and causes recursion.
    /// </summary>
    /// <param name="value">Value of IsActivated.</param>
    /// <param name="ignorePrevious">true if we always want to call the event.</param>
    protected void SetActivated(bool value, bool ignorePrevious)
    {
      // If no change, we don't do anything unless caller forces it.
      if (!ignorePrevious && (m_isActivated == value))
      {
        // Without ignorePrevious, a repeated value fires no event, so Activated and Deactivated
        // alternate.
        return;
      }

      // set property
      m_isActivated = value;

      // fire event
      if (m_isActivated)
      {
        if (Activated != null)
        {
          try
          {
            Activated(this, new EventArgs());
          }
          catch (Exception e)
          {
            OracleSVCDbg.WriteLine(e);
          }
        }
      }
      else
      {
        if (Deactivated != null)
        {
          try
          {
            Deactivated(this, new EventArgs());
          }
          catch (Exception e)
          {
            OracleSVCDbg.WriteLine(e);
          }
        }
      }
    }

    /// <summary>
    /// Used to hide/show the VSG window frame.  Caller can instruct us
    /// to activate in the process as well.  (Default behavior is not to activate.)
    /// </summary>
    /// <param name="visible">true if we are to make window visible.</param>
    /// <param name="activate">true if we should also activate.</param>
    public void SetVisible(bool visible, bool activate)
    {
      if (m_winFrame == null)
      {
        return;
      }

      int retVal;
      if (visible)
      {
        if (activate)
        {
          retVal = m_winFrame.Show();
        }
        else
        {
          retVal = m_winFrame.ShowNoActivate();
        }
      }
      else
      {
        retVal = m_winFrame.Hide();
      }
      // A failing Show or Hide is only asserted in debug builds and is otherwise ignored.
      OracleSVCDbg.Assert(retVal == OracleEXTCom.S_OK);
    }

    #region IVsWindowFrameNotify/IVsWindowFrameNotify2 Members

    /// <summary>
    /// Notification called to indicate the tool window has been docked.
    /// </summary>
    /// <param name="fDockable"></param>
    /// <returns></returns>
    public int OnDockableChange(int fDockable)
    {
      try
      {
        return OracleEXTCom.S_OK;
      }
      catch (Exception e)
      {
        OracleSVCDbg.WriteLine(e);
        return VSConstants.E_FAIL;
      }
    }

    /// <summary>
    /// Notification called to indicate the window has moved.
    /// </summary>
    /// <returns></returns>
    public int OnMove()
    {
      try
      {
        // fire event
        if (Moved != null)
        {
          // An exception from a Moved handler is caught below and returned to the shell as E_FAIL.
          Moved(this, new EventArgs());
        }

        return OracleEXTCom.S_OK;
      }
      catch (Exception e)
      {
        OracleSVCDbg.WriteLine(e);
        return VSConstants.E_FAIL;
      }
    }

    /// <summary>
    /// Notification called to indicate the window's visibility has changed.
    /// </summary>
    /// <param name="fShow"></param>
    /// <returns></returns>
    public int OnShow(int fShow)
    {
      try
      {
        MSVSIP.__FRAMESHOW vsShow = (MSVSIP.__FRAMESHOW)fShow;
        switch (vsShow)
        {
          case MSVSIP.__FRAMESHOW.FRAMESHOW_WinShown:
          case MSVSIP.__FRAMESHOW.FRAMESHOW_TabActivated:
          case MSVSIP.__FRAMESHOW.FRAMESHOW_WinRestored:
          // VisibleChanged fires before activation, so handlers see the new visibility before
          // Activated runs.
          case MSVSIP.__FRAMESHOW.FRAMESHOW_AutoHideSlideBegin:
            // Even if we don't activate, other things on the form may become
            // visible (property window, etc).
            if (VisibleChanged != null)
            {
              try
              {
                VisibleChanged(this, new EventArgs());
              }
              catch (Exception e)
              {
                OracleSVCDbg.WriteLine(e);
              }
            }

            // Now activate if we should.
            if (vsShow == MSVSIP.__FRAMESHOW.FRAMESHOW_WinRestored)
            {
              // A restore fires Activated only if the window was not already active; the other
              // show kinds fire it on every call.
              SetActivated(true, false);
            }
            else
            {
              SetActivated(true, true);
            }
            break;
          case MSVSIP.__FRAMESHOW.FRAMESHOW_WinHidden:
          case MSVSIP.__FRAMESHOW.FRAMESHOW_TabDeactivated:
            // deactivate
            SetActivated(false, true);

            // signal event
            if (VisibleChanged != null)
            {
              try
              {
                VisibleChanged(this, new EventArgs());
              }
              catch (Exception e)
              {
                OracleSVCDbg.WriteLine(e);
              }
            }
            break;
        }

        // Notification kinds not listed above are ignored and still return success.
        return 0;
      }
      catch (Exception e)
      {
        OracleSVCDbg.WriteLine(e);
        return VSConstants.E_FAIL;
      }
    }

    /// <summary>
    /// Notification called to indicate the window has been resized.
    /// </summary>
    /// <returns></returns>
    public int OnSize()
    {
      try
      {
        // fire event
        if (SizeChanged != null)
        {
          SizeChanged(this, new EventArgs());
        }

        return OracleEXTCom.S_OK;
      }
      catch (Exception e)
      {
        OracleSVCDbg.WriteLine(e);
        return VSConstants.E_FAIL;
      }
    }

    /// <summary>
    /// Notification called to indicate the window is closing.
    /// </summary>
    /// <param name="pgrfSaveOptions"></param>
    /// <returns></returns>
    public int OnClose(ref uint pgrfSaveOptions)
    {
      try
      {
        try
        {
          // Only an OracleIntEx of type UserCancel cancels the close with E_ABORT; any other
          // OracleIntEx is swallowed and the close goes on.
          OnClosing(ref pgrfSaveOptions);
        }
        catch (OracleIntEx ie)
        {
          if (ie.ExType == OracleIntExType.UserCancel)
          {
            return OracleEXTCom.E_ABORT;
          }
        }

        // Closed fires only after OnClosing has finished without a cancel, and OnClosing may
        // already have rewritten pgrfSaveOptions.
        OnClosed(ref pgrfSaveOptions);

        return OracleEXTCom.S_OK;
      }
      catch (Exception e)
      {
        OracleSVCDbg.WriteLine(e);
        return VSConstants.E_FAIL;
      }
    }

    /// <summary>
    /// This method is called when the window is closing.  However, it
    /// cannot be cancelled and the tool window may be closed if it needs
    /// to be (however, we'll prompt the user).
    /// </summary>
    /// <param name="pgrfSaveOptions"></param>
    protected virtual void OnClosing(ref uint pgrfSaveOptions)
    {
      // fire event.
      if (Closing != null)
      {
        Closing(this, new EventArgs());
      }
    }

    /// <summary>
    /// This method is called when the window is closed.
    /// </summary>
    /// <param name="pgrfSaveOptions"></param>
    protected virtual void OnClosed(ref uint pgrfSaveOptions)
    {
      // Fire event
      if (Closed != null)
      {
        Closed(this, new EventArgs());
      }
    }

    #endregion

    /// <summary>
    /// Closes the window frame.
    /// </summary>
    public void Close()
    {
      Close(true);
    }

    /// <summary>
    /// Closes the window frame.
    /// </summary>
    /// <param name="save">If set, save the window frame contents.</param>
    public void Close(bool save)
    {
      Close(save, false);
    }

    /// <summary>
    /// Closes the window frame.
    /// </summary>
    /// <param name="save">If set, save the window frame contents.</param>
    /// <param name="saveIfDirty">If set, save if edited.</param>
    public void Close(bool save, bool saveIfDirty)
    {
      try
      {
        // Closing before the frame exists throws here and is logged by the catch below, so the
        // call becomes a no-op.
        OracleSVCDbg.ThrowIf(m_winFrame == null);

        uint flags = 0;

        if (!save)
        {
          // close without saving
          flags |= 0x10100u;
        }
        else
        {
          // The prompt flag is set only when the UI is allowed to prompt; otherwise save is true
          // but adds no flags unless saveIfDirty is set.
          if (OracleUILGlobal.UILContext.CanPrompt)
          {
            // prompt to save
            flags |= 0x10400u;
          }
          // If both prompt and saveIfDirty apply, both flags are ORed together, e.g. 0x10400 |
          // 0x10200 = 0x10600.
          if (saveIfDirty)
          {
            // save if dirty
            flags |= 0x10200u;
          }
        }

        // Close frame.
        int retVal = m_winFrame.CloseFrame(flags);
        // A failed CloseFrame, including one the user cancels, is logged and swallowed, so callers
        // cannot tell that the frame stayed open.
        OracleSVCDbg.ThrowIf(retVal != OracleEXTCom.S_OK);
      }
      catch (Exception e)
      {
        OracleSVCDbg.WriteLine(e);
      }
    }

    #region Public properties

    /// <summary>
    /// Returns true if the IVsWindowFrameNotify/2 for the window says the window
    /// has been activated.
    /// </summary>
    public bool IsActivated
    {
      get { return (m_isActivated); }
    }

    #endregion

    /// <summary>
    /// Size of the window.  Or, if window not created, returns empty.
    /// Caller must create window.
    /// </summary>
    public Size Size
    {
      get
      {
        if (m_winFrame == null)
        {
          return (Size.Empty);
        }

        // We have to the IVsWindowFrame
        const MSVSIP.VSSETFRAMEPOS parameterType = MSVSIP.VSSETFRAMEPOS.SFP_fSize;
        Guid guidRelativeTo; int x, y, width, height;
        int retVal = m_winFrame.GetFramePos(new MSVSIP.VSSETFRAMEPOS[] { parameterType },
          out guidRelativeTo, out x, out y, out width, out height);
        if (retVal == OracleEXTCom.S_OK)
        {
          return (new Size(width, height));
        }

        OracleSVCDbg.Assert(false);
        return (Size.Empty);
      }
    }

    /// <summary>
    /// Location of the window.  Or, if window not created, returns empty.
    /// Caller must create window.
    /// </summary>
    public Point Location
    {
      get
      {
        if (m_winFrame == null)
        {
          return (Point.Empty);
        }

        // We have to the IVsWindowFrame
        const MSVSIP.VSSETFRAMEPOS parameterType = MSVSIP.VSSETFRAMEPOS.SFP_fMove;
        Guid guidRelativeTo; int x, y, width, height;
        int retVal = m_winFrame.GetFramePos(new MSVSIP.VSSETFRAMEPOS[] { parameterType },
          out guidRelativeTo, out x, out y, out width, out height);
        if (retVal == OracleEXTCom.S_OK)
        {
          return (new Point(x, y));
        }

        OracleSVCDbg.Assert(false);
        return (Point.Empty);
      }
    }

    /// <summary>
    /// Gets or sets the bitmap resource for the window frame, where the window
    /// frame must be actually created already.
    /// </summary>
    public int BitmapResource
    {
      get
      {
        object o;
        // Unlike Size and Location, these accessors do not check for a null frame and throw
        // NullReferenceException before creation.
        int retVal = m_winFrame.GetProperty((int)MSVSIP.__VSFPROPID.VSFPROPID_BitmapResource, out o);
        if (retVal == OracleEXTCom.S_OK)
        {
          // The unboxing cast throws if the frame stores the value as anything other than a boxed
          // int.
          return ((int)o);
        }

        OracleSVCDbg.Assert(false);
        return (-1);
      }
      set
      {
        int retVal = m_winFrame.SetProperty((int)MSVSIP.__VSFPROPID.VSFPROPID_BitmapResource, value);
        OracleSVCDbg.Assert(retVal == OracleEXTCom.S_OK);
      }
    }

    /// <summary>
    /// Gets or sets the bitmap index for the window frame, where the window
    /// frame must be actually created already.
    /// </summary>
    public int BitmapIndex
    {
      get
      {
        object o;
        int retVal = m_winFrame.GetProperty((int)MSVSIP.__VSFPROPID.VSFPROPID_BitmapIndex, out o);
        if (retVal == OracleEXTCom.S_OK)
        {
          return ((int)o);
        }

        OracleSVCDbg.Assert(false);
        return (-1);
      }
      set
      {
        int retVal = m_winFrame.SetProperty((int)MSVSIP.__VSFPROPID.VSFPROPID_BitmapIndex, value);
        OracleSVCDbg.Assert(retVal == OracleEXTCom.S_OK);
      }
    }

    #region Element Set/Get Value Stubs

    /// <summary>
    /// Stub to create tracking activate events on a window.
    /// Not implemented in VS2010.  Left here in case it's need in
    /// the future.
    /// </summary>
    /// <param name="windowHwnd">Window handle to hook WndProc events.</param>
    protected void StartTrackActivateEvents(IntPtr windowHwnd)
    {
    }

    #endregion
  }
}
