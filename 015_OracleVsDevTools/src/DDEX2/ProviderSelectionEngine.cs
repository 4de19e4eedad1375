/*
 * Builds Server Explorer menu commands only for connections whose database version fits a window.
 * OracleProviderViewCommandVersionBuilder holds an inner builder delegate and optional minimum and
 * maximum version strings, and its CreateViewMenuCommand checks the connection's version against
 * them before calling the inner builder. OracleProviderSelectionViewCommandBuilder has only an
 * empty constructor.
 */
using System;
using System.ComponentModel.Design;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Framework.Config;
using Microsoft.VisualStudio.Data.Framework.TypeConversion;
using Microsoft.VisualStudio.Data.Services;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderSelectionViewCommandBuilder
    {
        public OracleProviderSelectionViewCommandBuilder()
        {
        }
    }

    internal class OracleProviderViewCommandVersionBuilder
    {
        private string m_vMinVersion;
        private string m_vMaxVersion;
        private OracleProviderViewMenuCommandBuilderDelegate m_vBaseCommandBuilder;

        public string MinVersion
        {
            get
            {
                return m_vMinVersion;
            }
        }

        public string MaxVersion
        {
            get
            {
                return m_vMaxVersion;
            }
        }

        public OracleProviderViewMenuCommandBuilderDelegate BaseCommandBuilder
        {
            get
            {
                return m_vBaseCommandBuilder;
            }
        }

        public OracleProviderViewCommandVersionBuilder(OracleProviderViewMenuCommandBuilderDelegate baseBuilder, string minVersion, string maxVersion)
        {
            m_vBaseCommandBuilder = baseBuilder;
            // A null bound stays null. A whitespace-only bound trims to an empty string, which
            // CreateViewMenuCommand treats the same as no bound.
            m_vMinVersion = (minVersion == null) ? null : minVersion.Trim();
            m_vMaxVersion = (maxVersion == null) ? null : maxVersion.Trim();
        }

        /// <summary>
        /// Returns null when the connection falls outside the window or no inner builder was given.
        /// Both bounds are inclusive, so a version equal to a bound still gets the command.
        /// </summary>
        public virtual OracleProviderViewMenuCommand CreateViewMenuCommand(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
        {
            // Don't do anything if this menu command doesn't apply to the current connection
            bool hasMinVersion = m_vMinVersion != null && m_vMinVersion.Length > 0;
            bool hasMaxVersion = m_vMaxVersion != null && m_vMaxVersion.Length > 0;

            if (hasMinVersion || hasMaxVersion)
            {
                // The comparer is created only when at least one bound exists, so an unbounded
                // builder never queries the connection.
                OracleProviderSourceVersionComparer comparer = new OracleProviderSourceVersionComparer(viewHierarchy.ExplorerConnection.Connection);

                // With the minimum "10.0.0.0.0" that the AWR snapshot command registers, a
                // connection that compares lower gets no command at all.
                if (hasMinVersion && comparer.CompareTo(m_vMinVersion) < 0)
                {
                    return null;
                }

                if (hasMaxVersion && comparer.CompareTo(m_vMaxVersion) > 0)
                {
                    return null;
                }
            }

            OracleProviderViewMenuCommandBuilderDelegate baseBuilder = m_vBaseCommandBuilder;

            if (baseBuilder != null)
                return baseBuilder(itemId, viewHierarchy, command);
            else
                return null;
        }
    }
}   
