using System;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using System.Text;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Visual Studio support for writing activity log entries.
    /// </summary>
    internal sealed class OracleVSGActivityLog
    {
        /// <summary>
        /// Warning, error and exception text is wrapped in these delimiters so that angle brackets
        /// and ampersands in messages do not break the activity log's XML.
        /// </summary>
        private const string m_beginCDATASection = "<![CDATA["; // Constant holding begin CDATA section delimiter.
        private const string m_endCDATASection = "]]>"; // Constant holding end CDATA section delimiter.
        /// <summary>
        /// This stays null until the ServiceProvider setter succeeds. Every Log method then does
        /// nothing and returns 0.
        /// </summary>
        private static IVsActivityLog m_vsActivityLog;

        /// <summary>
        /// Initialize the static constructor for this class.
        /// </summary>
        static OracleVSGActivityLog()
        {
        }

        /// <summary>
        /// Sets the service provider used to obtain the activity log.
        /// </summary>
        internal static OracleVSGServiceProvider ServiceProvider
        {
            // A null value leaves the current log unchanged instead of clearing it.
            set
            {
                // Failures are swallowed because this log is the last place traces can go, so
                // there is nowhere left to report them.
                try
                {
                    if (value != null)
                    {
                        m_vsActivityLog = (IVsActivityLog)value.GetService(typeof(SVsActivityLog),
                            typeof(IVsActivityLog));
                    }
                }
                catch
                {
                    // Ignore all error because this class is meant to the last step before
                    // giving up on getting debug traces.
                }
            }
        }

        /// <summary>
        /// Writes an information messge to the activity log.
        /// </summary>
        /// <param name="source">Source of information.</param>
        /// <param name="description">Information to log.</param>
        /// <returns>COM return status code.</returns>
        internal static int LogInformationEntry(
            string source,
            string description)
        {
            // When no log is available, 0 is returned, the same as a successful write.
            int COMResult = 0;
            if (m_vsActivityLog != null)
            {
                // Information text is not wrapped in CDATA, unlike the other entry types.
                COMResult = m_vsActivityLog.LogEntryGuid(
                    (uint)__ACTIVITYLOG_ENTRYTYPE.ALE_INFORMATION,
                    @"Oracle Developer Tools for Visual Studio", // Oracle.VsDevTools.OracleRESSat.pkgName
                    string.Format("{0} - {1}", source, description),
                    OracleRESSat.guidPkg);
            }
            return COMResult;
        }

        /// <summary>
        /// Writes a warning message with an HRESULT to the activity log.
        /// </summary>
        /// <param name="source">Source of warning.</param>
        /// <param name="description">Warning message.</param>
        /// <param name="hr">HRESULT value.</param>
        internal static int LogWarningEntry(
            string source,
            string description,
            int hr)
        {
            int COMResult = 0;
            if (m_vsActivityLog != null)
            {
                StringBuilder builder = new StringBuilder(512);
                builder.Append(m_beginCDATASection);
                builder.Append(source);
                builder.Append(" - ");
                builder.Append(description);
                builder.Append(m_endCDATASection);

                // An hr of 0 means there is no HRESULT, so the entry is written without one.
                if (hr != 0)
                {
                    COMResult = m_vsActivityLog.LogEntryGuidHr(
                        (uint)__ACTIVITYLOG_ENTRYTYPE.ALE_WARNING,
                        @"Oracle Developer Tools for Visual Studio", // Oracle.VsDevTools.OracleRESSat.pkgName
                        builder.ToString(),
                        OracleRESSat.guidPkg,
                        hr);
                }
                else
                {
                    COMResult = m_vsActivityLog.LogEntryGuid(
                        (uint)__ACTIVITYLOG_ENTRYTYPE.ALE_WARNING,
                        @"Oracle Developer Tools for Visual Studio", // Oracle.VsDevTools.OracleRESSat.pkgName
                        builder.ToString(),
                        OracleRESSat.guidPkg);
                }
            }
            return COMResult;
        }

        /// <summary>
        /// Writes an exception to the activity log.
        /// </summary>
        /// <param name="source">Source of exception.</param>
        /// <param name="description">Exception message.</param>
        /// <param name="e">Exception.</param>
        internal static int LogExceptionEntry(
            string source,
            string description,
            Exception e)
        {
            // When no log is available, e is never touched, so a null exception only throws once a
            // log exists.
            int COMResult = 0;
            if (m_vsActivityLog != null)
            {
                StringBuilder builder = new StringBuilder(512);

                builder.Append(m_beginCDATASection);
                builder.Append(source);
                builder.Append(" - ");
                builder.Append(description);
                builder.AppendLine();
                // Source, message and stack trace each go on their own line. A null Source or
                // StackTrace appends nothing.
                builder.Append(e.Source);
                builder.AppendLine();
                builder.Append(e.Message);
                builder.AppendLine();
                builder.Append(e.StackTrace);

                Exception inner = e.InnerException;
                // The loop walks the whole inner-exception chain, outermost first, so nested
                // causes are kept in one entry.
                while (inner != null)
                {
                    builder.AppendLine();
                    builder.Append("Additonal Information - ");
                    builder.AppendLine();
                    builder.Append(inner.Source);
                    builder.AppendLine();
                    builder.Append(inner.Message);
                    builder.AppendLine();
                    builder.Append(inner.StackTrace);
                    inner = inner.InnerException;
                }

                // The closing delimiter goes after the whole chain. A message or stack trace that
                // contains the closing sequence itself would end the section early.
                builder.Append(m_endCDATASection);

                COMResult = m_vsActivityLog.LogEntryGuid(
                    (uint)__ACTIVITYLOG_ENTRYTYPE.ALE_ERROR,
                    @"Oracle Developer Tools for Visual Studio", // Oracle.VsDevTools.OracleRESSat.pkgName
                    builder.ToString(),
                    OracleRESSat.guidPkg);
            }
            return COMResult;
        }

        /// <summary>
        /// Writes an error message with an HRESULT to the activity log.
        /// </summary>
        /// <param name="source">Source of error.</param>
        /// <param name="errMsg">Error message.</param>
        /// <param name="hr">HRESULT value.</param>
        internal static int LogErrorEntry(
            string source,
            string errMsg,
            int hr)
        {
            int COMResult = 0;
            if (m_vsActivityLog != null)
            {
                StringBuilder builder = new StringBuilder(512);

                builder.Append(m_beginCDATASection);
                builder.Append(source);
                builder.Append(" - ");
                builder.Append(errMsg);
                builder.Append(m_endCDATASection);

                // As with warnings, an hr of 0 means no HRESULT, and the entry is written without
                // one.
                if (hr != 0)
                {
                    COMResult = m_vsActivityLog.LogEntryGuidHr(
                        (uint)__ACTIVITYLOG_ENTRYTYPE.ALE_ERROR,
                        @"Oracle Developer Tools for Visual Studio", // Oracle.VsDevTools.OracleRESSat.pkgName
                        builder.ToString(),
                        OracleRESSat.guidPkg,
                        hr);
                }
                else
                {
                    COMResult = m_vsActivityLog.LogEntryGuid(
                        (uint)__ACTIVITYLOG_ENTRYTYPE.ALE_ERROR,
                        @"Oracle Developer Tools for Visual Studio", // Oracle.VsDevTools.OracleRESSat.pkgName
                        builder.ToString(),
                        OracleRESSat.guidPkg);
                }
            }
            return COMResult;
        }
    }
}
