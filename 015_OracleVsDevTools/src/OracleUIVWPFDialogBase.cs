/*
 * Provides a base class for WPF dialogs that can also act as a WinForms owner window through
 * IWin32Window. It also holds a thread-safe queue, created on first use, for progress items.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Automation;
using Microsoft.VisualStudio.PlatformUI;
using Microsoft.VisualStudio.Data.Framework.AdoDotNet;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    public class OracleUIVWPFDialogBase : DialogWindow, System.Windows.Forms.IWin32Window
    {
        private System.Collections.Queue m_progressQueue = null;

        #region Constructors

        public OracleUIVWPFDialogBase()
            :base()
        {
        
        }

        public OracleUIVWPFDialogBase(string helpTopic)
            : base(helpTopic)
        {
        }


        #endregion

        #region Properties

        internal System.Collections.Queue ProgressQueue
        {
            get
            {
                if (null == m_progressQueue)
                {
                    // Queue.Synchronized wraps the queue so that Enqueue and Dequeue calls from
                    // different threads are serialized.
                    m_progressQueue = System.Collections.Queue.Synchronized(new System.Collections.Queue());
                }
                
                return m_progressQueue;
            }
        }

        #endregion


        #region IWin32Window Members

        public IntPtr Handle
        {
            get {
                // A new helper is created on each call. It returns the HWND of the WPF window, or
                // IntPtr.Zero until the window's native handle exists.
                return new WindowInteropHelper(this).Handle;
            }
        }

        #endregion
    }
}
