/*
 * Static helpers that find Visual Studio document windows and their code windows, text buffers and
 * views through COM interfaces. Results come back as HRESULT-style ints, with the object in an out
 * parameter. Several helpers return 1 (S_CONTINUE) instead of an error when the input is null or
 * the window is not a code window. GetWindowFrameForTextLines combines GetDocumentWindowEnum and
 * GetTextLinesFromWindowFrame to find the frame that shows a given buffer. Raw service pointers
 * from QueryService are wrapped with Marshal.GetObjectForIUnknown and then released, so the
 * returned objects hold their own references.
 */
using System;
using System.ComponentModel.Design;
using System.IO.Ports;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Reflection;

using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;

namespace Oracle.VsDevTools
{
    internal class OracleVSGHelper
    {
        //OracleVSGDocDataBase MUST be registered when calling this
        //@see IVsRunningDocumentTable.RegisterDocumentData
        internal static int GetWindowFrameForTextLines(IOleServiceProvider provider, IVsTextLines textLines, out IVsWindowFrame outWinFrame)
        {
            // Returns 1 with a null frame when either argument is null. Otherwise outWinFrame is
            // the first document frame whose code-window buffer is the same object as textLines,
            // or null if there is none. The return value is the last HRESULT seen, so callers
            // check outWinFrame, not the code, to learn whether a match was found.
            const int S_CONTINUE = 1;
            outWinFrame = null;
            if (provider == null || textLines == null)
            {
                outWinFrame = null;
                return S_CONTINUE;
            }
            IEnumWindowFrames enumWinFrames = null;
            int err = GetDocumentWindowEnum(provider, out enumWinFrames);
            if (OracleEXTCom.FAILED(err))
            {
                return err;
            }

            err = enumWinFrames.Reset();
            if (OracleEXTCom.FAILED(err))
            {
                enumWinFrames = null;
                return err;
            }
            IVsWindowFrame[] winFrames = new IVsWindowFrame[1];
            IVsWindowFrame curWinFrame = null;
            IVsTextLines curTextLines = null;

            uint numFetched = 0;
            bool bFound = false;
            // Fetches one frame at a time and stops when the enumerator returns anything but S_OK
            // or yields no frame.
            while (enumWinFrames.Next(1, winFrames, out numFetched) == VSConstants.S_OK && numFetched == 1)
            {
                curWinFrame = winFrames[0];
                err = GetTextLinesFromWindowFrame(curWinFrame, out curTextLines);
                if (OracleEXTCom.SUCCEEDED(err))
                {
                    // Compared as object references, so the match must be the same buffer, not an
                    // equal one.
                    if (((object)textLines) == ((object)curTextLines))
                    {
                        outWinFrame = curWinFrame;
                        bFound = true;
                    }
                }
                curTextLines = null;
                if (bFound)
                {
                    break;
                }
                curWinFrame = null;
            }
            enumWinFrames = null;
            return err;
        }

        //OracleVSGDocDataBase MUST be registered when calling this
        //@see IVsRunningDocumentTable.RegisterDocumentData
        //@return the VS Text Lines for this window frame
        internal static int GetTextLinesFromWindowFrame(IVsWindowFrame winFrame, out IVsTextLines textLines)
        {
            // Returns 1 for a null frame. A frame whose view is not a code window returns the
            // GetProperty result with textLines still null, so a success code does not guarantee a
            // buffer.
            const int S_CONTINUE = 1;
            textLines = null;
            if (winFrame == null)
            {
                textLines = null;
                return S_CONTINUE;
            }
            object pvarTextView = null;
            int err = winFrame.GetProperty((int)__VSFPROPID.VSFPROPID_DocView, out pvarTextView);
            IVsCodeWindow codeWnd = null;
            if (OracleEXTCom.SUCCEEDED(err) && pvarTextView is IVsCodeWindow)
            {
                codeWnd = (IVsCodeWindow)pvarTextView;
                err = codeWnd.GetBuffer(out textLines);
                codeWnd = null;
            }
            return err;
        }

        //OracleVSGDocDataBase MUST be registered when calling this
        //@see IVsRunningDocumentTable.RegisterDocumentData
        internal static int GetDocumentWindowEnum(IOleServiceProvider provider, out IEnumWindowFrames ppEnumWinFrames)
        {
            ppEnumWinFrames = null;
            int err = OracleEXTCom.S_OK;
            // A null provider throws through ThrowIf; every other failure is returned as a code.
            OracleSVCDbg.ThrowIf(provider == null);

            IntPtr pUnk = IntPtr.Zero;
            Guid guidUI = typeof(SVsUIShell).GUID;
            Guid guidUnk = typeof(IVsUIShell).GUID;
            // Asks for the SVsUIShell service through its IVsUIShell interface. Any nonzero code
            // is returned as is, including success codes other than S_OK.
            err = provider.QueryService(ref guidUI, ref guidUnk, out pUnk);
            if (err != 0)
            {
                return err;
            }
            if (pUnk == IntPtr.Zero)
            {
                return OracleEXTCom.E_FAIL;
            }
            IVsUIShell uiShell = null;
            try
            {
                uiShell = (IVsUIShell)Marshal.GetObjectForIUnknown(pUnk);
            }
            finally
            {
                // GetObjectForIUnknown gives the wrapper its own reference, so the one returned by
                // QueryService is released here whether or not wrapping succeeded.
                Marshal.Release(pUnk);
            }
            if (uiShell == null)
            {
                return OracleEXTCom.E_FAIL;
            }
            err = uiShell.GetDocumentWindowEnum(out ppEnumWinFrames);
            uiShell = null;
            return err;
        }


        //OracleVSGDocDataBase MUST be registered when calling this
        //@see IVsRunningDocumentTable.RegisterDocumentData
        internal static int WindowFrameGetTextView(ref IVsWindowFrame windowFrame, out IVsTextView textView)
        {
            textView = null;
            int err = OracleEXTCom.S_OK;
            object pvarGetWindowFrame = null;
            // windowFrame must be non-null; it is used without a check.
            err = windowFrame.GetProperty((int)__VSFPROPID.VSFPROPID_DocView, out pvarGetWindowFrame);
            if (OracleEXTCom.FAILED(err))
            {
                return err;
            }
            IVsCodeWindow codeWindow = null;
            // If the view is not a code window the cast yields null and E_FAIL is returned.
            codeWindow = pvarGetWindowFrame as IVsCodeWindow;
            if (codeWindow == null)
            {
                return OracleEXTCom.E_FAIL;
            }
            // Returns the code window's primary view, not a secondary split view.
            err = codeWindow.GetPrimaryView(out textView);
            codeWindow = null;
            return err;
        }

        //Retrieves a service from OLE.
        //A service is identified by both the service type and the interface type.
        //Returns the service instance, or null if the service cannot be obtained.
        //@param Service to find
        //@param Type Unmanaged COM Type of service
        internal static object GetService(IOleServiceProvider oleServiceProvider, Type svcType, Type intType)
        {
            // Null arguments throw via ThrowIf. A failed or empty QueryService result returns null
            // instead.
            OracleSVCDbg.ThrowIf(oleServiceProvider == null || svcType == null || intType == null);
            IntPtr serviceObj = IntPtr.Zero;
            Guid serviceIntType = svcType.GUID;
            Guid refinterface = intType.GUID;
            int err = oleServiceProvider.QueryService(ref serviceIntType, ref refinterface, out serviceObj);
            if (err != OracleEXTCom.S_OK)
            {
                return null;
            }
            if (serviceObj == IntPtr.Zero)
            {
                return null;
            }
            object temp = null;
            try
            {
                temp = Marshal.GetObjectForIUnknown(serviceObj);
            }
            finally
            {
                Marshal.Release(serviceObj);
            }
            return temp;
        }

        //OracleVSGDocDataBase MUST be registered when calling this
        //@see IVsRunningDocumentTable.RegisterDocumentData
        internal static int GetCodeWindowFromWindowFrame(IVsWindowFrame winFrame, out IVsCodeWindow codeWnd)
        {
            const int S_CONTINUE = 1;
            codeWnd = null;
            // Returns 1 with a null codeWnd when the frame is null, GetProperty fails, or the view
            // is not a code window. Only a code window returns GetProperty's own code.
            if (winFrame == null)
            {
                return S_CONTINUE;
            }
            object pvarCodeWnd = null;
            int err = winFrame.GetProperty((int)__VSFPROPID.VSFPROPID_DocView, out pvarCodeWnd);
            if (OracleEXTCom.SUCCEEDED(err) && pvarCodeWnd is IVsCodeWindow)
            {
                codeWnd = (IVsCodeWindow)pvarCodeWnd;
                return err;
            }
            return S_CONTINUE;
        }
    }

}
