/*
 * Compares the connected server's version string with another dotted version string, implementing
 * IVsDataSourceVersionComparer. SourceVersion is read lazily from the connection support's Oracle
 * connection and cached until the site changes, when OnSiteChanged clears it. CompareTo parses
 * both strings as dot-separated decimal numbers and compares them component by component from the
 * left.
 */
using System;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.VsDevTools;

namespace Oracle.VsDevTools.DDEX2
{
    // This class implements version comparison rule for the support DDEX-based costomisation types
    // (e.g. OracleConnectionSupport, OracleProviderSchemaSupport)
    internal class OracleProviderSourceVersionComparer : DataSiteableObject<IVsDataConnection>, IVsDataSourceVersionComparer, IComparable<string>
    {
        #region Constructors and Destructors
        public OracleProviderSourceVersionComparer(IVsDataConnection connection)
            : base(connection)
        {
        }
        #endregion Constructors and Destructors

        public string SourceVersion
        {
            get
            {
                // Fetched only once a site exists; any failure is swallowed and leaves the value
                // null, so the next read tries again.
                if (m_vSourceVersion == null && base.Site != null)
                {
                    try
                    {
                        OracleProviderConnectionSupport connSupport =
                            base.Site.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                        m_vSourceVersion = connSupport.OracleConnection.ServerVersion;
                    }
                    catch
                    {
                    }
                }
                return m_vSourceVersion;
            }
        }

        public int CompareTo(string other)
        {
            string thisMinor = this.SourceVersion;
            string thatMinor = other;

            // A null on either side counts as equal.
            if (thisMinor == null || thatMinor == null)
                return 0;

            int aIndex = 0, bIndex = 0;
            int aLen = thisMinor.Length, bLen = thatMinor.Length;
            int a = 0, b = 0;

            // Digits accumulate into a; each dot in this version triggers reading the other
            // string's matching component into b.
            while (aIndex < aLen)
            {
                char ch = thisMinor[aIndex++];
                if (ch == '.')
                {
                    while (bIndex < bLen)
                    {
                        ch = thatMinor[bIndex++];
                        if (ch == '.')
                            break;

                        b = (b * 10) + (ch - '0');
                    }

                    if (a < b)
                        return -1;

                    if (b < a)
                        return 1;

                    // When the other string runs out, the remaining components of this version are
                    // ignored: "12.1.0" against "12.1" gives 12=12, then 1=1 with the other
                    // exhausted, so 0.
                    if (bIndex >= bLen)
                        return 0;

                    a = b = 0;
                    continue;
                }

                a = (a * 10) + (ch - '0');
            }

            // Compare the last component of this version
            while (bIndex < bLen)
            {
                char ch = thatMinor[bIndex++];
                if (ch == '.')
                    break;

                b = (b * 10) + (ch - '0');
            }

            // Example: "12.1" against "12.2": 12 equals 12, then this version's last component 1
            // meets 2, giving -1.
            if (a < b)
                return -1;

            if (b < a)
                return 1;

            return 0;
        }

        #region Private methods
        protected override void OnSiteChanged(EventArgs e)
        {
            // Clears the cached version so the next read queries the new site's connection.
            m_vSourceVersion = null;
            base.OnSiteChanged(e);
        }

        #region Class members
        private string m_vSourceVersion;
        #endregion Class members
        #endregion Private methods
    }//OracleProviderSourceVersionComparer
}//namespace
