/*
 * Implements the OLE command-target side of a Visual Studio command handler. A derived class maps
 * each (group GUID, command id) pair to an OracleVSGCmd through GetCmd. Exec and QueryStatus
 * answer for the commands it returns and forward unknown or Passthrough ones to NextCmdTarget when
 * one is chained. QueryStatus sends all forwarded entries to the next target in a single call and
 * copies its answers back into the caller's array. A separate change-notification part raises
 * Changed once per batch: BeginUpdate and EndUpdate nest, and OnChange only marks a pending change
 * while a batch is open. Dispose drops the next target and every Changed subscriber.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;

using Microsoft.VisualStudio.OLE.Interop;

using IOleCommandTarget = Microsoft.VisualStudio.OLE.Interop.IOleCommandTarget;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;
using OLECMD = Microsoft.VisualStudio.OLE.Interop.OLECMD;

namespace Oracle.VsDevTools
{
    public abstract class OracleVSGCmdTargetBase : IOleCommandTarget, IDisposable
    {
        #region publics
        // To detect redundant calls
        private bool m_isDisposed;
        /// <summary>
        /// Next target in the chain, which gets the commands this class does not own. When it is
        /// null, unowned commands return E_NOTIMPL from Exec and keep cmdf 0 in QueryStatus.
        /// </summary>
        private IOleCommandTarget m_nextCmdTarget;

        /// <summary>
        /// Returns the command this target owns for the pair, or null to treat it as not owned.
        /// Exec calls it once; QueryStatus calls it once per queried command id.
        /// </summary>
        public abstract OracleVSGCmd GetCmd(Guid cmdGroup, uint cmdId);
        #endregion //publics

        public OracleVSGCmdTargetBase()
        {
        }

        /// <summary>
        /// Finalizer path: runs Dispose(false) only if Dispose was never called. Unlike the public
        /// Dispose, it leaves NextCmdTarget untouched, and failures are logged rather than thrown.
        /// </summary>
        ~OracleVSGCmdTargetBase()
        {
            if (!m_isDisposed)
            {
                try
                {
                    Dispose(false);
                    OracleSVCDbg.Assert(m_isDisposed, "Dispose was called, but m_isDisposed was false.");
                }
                catch (Exception x)
                {
                    OracleSVCDbg.Assert(false, "Exception during Dispose");
                    OracleSVCDbg.WriteLine(x);
                }
            }
        }

        /// <summary>
        /// Repeat calls return at once. Exceptions from Dispose(true) are logged and swallowed, so
        /// callers never see them.
        /// </summary>
        public void Dispose()
        {
            if (m_isDisposed)
            {
                return;
            }
            try
            {
                //Clear unmanaged references
                m_nextCmdTarget = null;
                Dispose(true);
                OracleSVCDbg.Assert(m_isDisposed, "Dispose was called, but m_isDisposed was false.");
            }
            catch (Exception x)
            {
                OracleSVCDbg.Assert(false, "Exception during Dispose");
                OracleSVCDbg.WriteLine(x);
            }
        }
        public bool IsDisposed
        {
            get { return m_isDisposed; }
        }
        /// <summary>
        /// Clears every Changed subscriber and sets the disposed flag. An override must call this
        /// base; otherwise IsDisposed stays false and the assertions in Dispose and the finalizer
        /// fail.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (IsDisposed)
            {
                return;
            }

            Changed = null;
            m_isDisposed = true;
        }

        public IOleCommandTarget NextCmdTarget
        {
            get
            {
                return m_nextCmdTarget;
            }
            set
            {
                m_nextCmdTarget = value;
            }
        }

        /// <summary>
        /// Executes one command. Commands that are not owned or are Passthrough go to the next
        /// target, or return E_NOTIMPL when there is none. A disabled command returns
        /// OLECMDERR_E_DISABLED. Otherwise the command runs and the method returns S_OK; only
        /// exceptions outside the command's own Exec become E_FAIL.
        /// </summary>
        public int Exec(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            const uint cmdIdTextViewOpen = 102;
            const uint cmdIdOpenFile = 101;
            try
            {
                OracleVSGCmd cmd = this.GetCmd(pguidCmdGroup, nCmdID);
                if (cmd == null || cmd.Passthrough)
                {
                    if (m_nextCmdTarget == null)
                    {
                        return OracleEXTCom.E_NOTIMPL;
                    }
                    return m_nextCmdTarget.Exec(ref pguidCmdGroup, nCmdID, nCmdexecopt, pvaIn, pvaOut);
                }
                else //command is defined in this class
                {
                    //nothing to do, return S_OK.
                    if (nCmdexecopt == (uint)OLECMDEXECOPT.OLECMDEXECOPT_SHOWHELP)
                    {
                        // This check comes before the Enabled test, so a help request on a
                        // disabled command also returns S_OK.
                        return OracleEXTCom.S_OK;
                    }

                    OracleVSGCmdExecBehavior vsCmdBehavior;
                    // Maps the OLE execution option to the command's behavior enum. An unexpected
                    // value asserts and falls back to Default.
                    switch (nCmdexecopt)
                    {
                        case (uint)OLECMDEXECOPT.OLECMDEXECOPT_DODEFAULT:
                            vsCmdBehavior = OracleVSGCmdExecBehavior.Default;
                            break;
                        case (uint)OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER:
                            vsCmdBehavior = OracleVSGCmdExecBehavior.DontPrompt;
                            break;
                        case (uint)OLECMDEXECOPT.OLECMDEXECOPT_PROMPTUSER:
                            vsCmdBehavior = OracleVSGCmdExecBehavior.Prompt;
                            break;
                        default:
                            OracleSVCDbg.Assert(false);
                            vsCmdBehavior = OracleVSGCmdExecBehavior.Default;
                            break;
                    }

                    if (!cmd.Enabled)
                    {
                        return OracleEXTCom.OLECMDERR_E_DISABLED;
                    }

                    object[] args = new object[] { }; //empty object array (not null reference) for no args
                    //Handle args as created in: IOleCommandTarget::Exec()
                    if ((pguidCmdGroup == OracleEXTVs.CLSID_CTextViewCommandGroup &&
                            nCmdID == cmdIdTextViewOpen) ||
                        (pguidCmdGroup == OracleEXTVs.CMDSETID_StandardCommandSet2K &&
                            nCmdID == cmdIdOpenFile))
                    {
                        // For these two group/id pairs the caller packs two VARIANTs at pvaIn.
                        // They are converted to managed objects and passed as the command's
                        // arguments; every other command gets the empty array.
                        args = System.Runtime.InteropServices.Marshal.GetObjectsForNativeVariants(pvaIn, 2);
                    }
                    try
                    {
                        cmd.Exec(vsCmdBehavior, args);
                    }
                    catch (Exception x)
                    {
                        //i.e.: Exception occurred in a MenuCommand.
                        OracleSVCDbg.WriteLine(x);
                    }
                    // Reached even when the command threw; that failure is only logged, so the
                    // shell sees success.
                    return OracleEXTCom.S_OK;
                }
            }
            catch (Exception x)
            {
                OracleSVCDbg.WriteLine(x);
                return OracleEXTCom.E_FAIL;
            }
        }

        /// <summary>
        /// Fills cmdf for the first cCmds entries of prgCmds. Owned commands are answered here from
        /// Enabled, On and Hidden; the rest are collected by index and answered in one call to the
        /// next target. Example: with cCmds 3 and entries 0 and 2 forwarded, the next target gets a
        /// two-element array, and its cmdf values are copied back to prgCmds[0] and prgCmds[2].
        /// </summary>
        public int QueryStatus(ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText)
        {
            try
            {
                if (prgCmds == null)
                {
                    //argument serious problem
                    return OracleEXTCom.E_INVALIDARG;
                }

                // Holds the indices of forwarded entries as boxed uint values. It stays null when
                // nothing is forwarded or there is no next target, and null skips the forwarding
                // call below.
                ArrayList pass = null; //assume we handle nothing
                //NOTE: all commands could be Passthrough -- result in all commands passed through

                for (uint i = 0; i < cCmds; i++)
                {
                    //default all OLECMD.cmdf's
                    prgCmds[i].cmdf = 0;
                    OracleVSGCmd cmd = this.GetCmd(pguidCmdGroup, prgCmds[i].cmdID);
                    if (cmd == null || cmd.Passthrough)
                    {
                        // Without a next target the entry keeps cmdf 0, which reports it as
                        // unsupported.
                        if (m_nextCmdTarget != null)
                        {
                            if (pass == null)
                            {
                                pass = new ArrayList();
                            }
                            pass.Add(i);
                        }
                    }
                    else
                    {
                        prgCmds[i].cmdf = (uint)OLECMDF.OLECMDF_SUPPORTED;
                        if (cmd.Enabled)
                        {
                            prgCmds[i].cmdf |= (uint)OLECMDF.OLECMDF_ENABLED;
                        }
                        if (cmd.On)
                        {
                            prgCmds[i].cmdf |= (uint)OLECMDF.OLECMDF_LATCHED;
                        }
                        if (cmd.Hidden)
                        {
                            // Special case for the command whose CmdId is 0x0042. While no
                            // solution is open it is reported enabled and visible, and Hidden is
                            // cleared on the command object itself, so later queries also see it
                            // as not hidden.
                            if (cmd.CmdId == 0x0042 && !OracleUILGlobal.UILOE.VSGOE.IsSolutionOpen())
                            {
                                cmd.Hidden = false;
                                prgCmds[i].cmdf |= (uint)OLECMDF.OLECMDF_ENABLED;
                            }
                            else
                            {
                                prgCmds[i].cmdf |= (uint)OLECMDF.OLECMDF_INVISIBLE;
                            }
                        }
                    }
                }

                //Call next command target for passthroughs ONLY if there are passthroughs
                if (m_nextCmdTarget != null && pass != null)
                {
                    // The list holds boxed uint values, so ToArray with typeof(uint) yields a
                    // uint[].
                    uint[] passIndices = pass.ToArray(typeof(uint)) as uint[];
                    uint passLen = (uint)passIndices.LongLength;
                    OLECMD[] passCmds = new OLECMD[passLen];
                    //set next command target OLECMD cmdIDs (cmdf's ignored)
                    for (int i = 0; i < passLen; i++)
                    {
                        uint idx = passIndices[i];
                        passCmds[i] = new OLECMD();
                        passCmds[i].cmdID = prgCmds[idx].cmdID;
                        passCmds[i].cmdf = prgCmds[idx].cmdf;
                    }
                    // The command-text buffer is forwarded only when the caller's first entry is
                    // also the first one passed on. In every other case the next target gets no
                    // buffer.
                    if (pCmdText != IntPtr.Zero &&
                        passIndices[0] == 0 && passLen > 0)
                    {
                        pCmdText = pCmdText;
                    }
                    else
                    {
                        pCmdText = IntPtr.Zero;
                    }
                    // If this call fails, the forwarded entries keep cmdf 0 and the method still
                    // returns S_OK.
                    int err = m_nextCmdTarget.QueryStatus(ref pguidCmdGroup, passLen, passCmds, pCmdText);
                    if (OracleEXTCom.SUCCEEDED(err))
                    {
                        //set cmdf's for next command target cmds (cmdIDs ignored)
                        for (int i = 0; i < passLen; i++)
                        {
                            uint idx = passIndices[i];
                            prgCmds[idx].cmdID = passCmds[i].cmdID;
                            prgCmds[idx].cmdf = passCmds[i].cmdf;
                        }
                    }
                }
                return OracleEXTCom.S_OK;
            }
            catch (Exception x)
            {
                OracleSVCDbg.OnException(x);
                return OracleEXTCom.E_FAIL;
            }
        }

        // Signal part of event notification:
        public void BeginUpdate()
        {
            // Opens a batch. Batches nest, and Changed is held back until every BeginUpdate has a
            // matching EndUpdate.
            m_updates++;
        }
        public void EndUpdate()
        {
            // An EndUpdate with no open batch asserts and changes nothing.
            if (0 == m_updates)
            {
                OracleSVCDbg.Assert(false);
                return; //updates were never started
            }
            m_updates--;
            // Fires Changed only if this closed the outermost batch and OnChange was called
            // meanwhile. Example: BeginUpdate, OnChange, OnChange, EndUpdate raises Changed
            // exactly once.
            this.FireChanged();
        }

        public event EventHandler Changed;

        /// <summary>
        /// Derived classes call this after changing state. It records a pending change and raises
        /// Changed at once unless a batch is open.
        /// </summary>
        protected void OnChange()
        {
            m_hasChanges = true;
            this.FireChanged();
        }

        #region privates

        /// <summary>
        /// Depth of open BeginUpdate batches. It never goes below 0 because EndUpdate checks for 0
        /// first.
        /// </summary>
        private int m_updates;
        /// <summary>
        /// Set by OnChange and cleared after Changed is raised, so a batch with no changes raises
        /// nothing.
        /// </summary>
        private bool m_hasChanges;
        #endregion //privates

        #region managed event notification
        private void FireChanged()
        {
            if (0 == m_updates && m_hasChanges)
            {
                if (Changed != null)
                {
                    Changed(this, new System.EventArgs());
                }
                m_hasChanges = false;
            }
        }
        #endregion //managed event notification
    }
}
