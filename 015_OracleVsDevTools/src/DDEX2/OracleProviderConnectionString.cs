/*
 * Pairs a connection string with its DbProvider and supplies two equality comparers for connection
 * strings. Both comparers parse each string into OracleProviderConnectionProperties and compare
 * those objects rather than the raw text. Strings whose parsed properties are equal can therefore
 * match even when their text differs. Each comparer exposes one shared instance, created on first
 * access.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data.Services.Extensibility;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Services.SupportEntities.Interfaces;

using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Framework.AdoDotNet;
using Microsoft.Data.ConnectionUI;
using Oracle.Management.Omo;
using OleDB2 = System.Data.OleDb;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Immutable holder: both fields are set only by the constructor and read through the
    /// properties.
    /// </summary>
    internal class OracleProviderConnectionString
    {
        private String m_vConnectionString;
        private DbProvider m_vDbProvider;

        internal String ConnectionString
        {
            get { return m_vConnectionString; }

        }

        internal DbProvider DbProvider
        {
            get { return m_vDbProvider; }
        }

        public OracleProviderConnectionString(String connStr, DbProvider dbProvider)
        {
            m_vConnectionString = connStr;
            m_vDbProvider = dbProvider;
        }
    }

    internal class OracleProviderConnectionStringComparer : IEqualityComparer<OracleProviderConnectionString>
    {
        private static OracleProviderConnectionStringComparer s_vStaticInstance;
        public static OracleProviderConnectionStringComparer StaticInstance
        {
            get
            {
                // The instance is created on the first read of StaticInstance and reused
                // afterwards, without locking.
                if (s_vStaticInstance == null)
                    s_vStaticInstance = new OracleProviderConnectionStringComparer();
                return s_vStaticInstance;
            }
        }
        #region IEqualityComparer<OracleProviderConnectionString> Members

        public bool Equals(OracleProviderConnectionString x, OracleProviderConnectionString y)
        {
            // Two values are equal only when their providers compare equal with == and their
            // parsed properties are equal.
            return x.DbProvider == y.DbProvider
                && new OracleProviderConnectionProperties(x).Equals(new OracleProviderConnectionProperties(y));
        }

        public int GetHashCode(OracleProviderConnectionString x)
        {
            // The hash ignores DbProvider. Equal values have equal parsed properties, so they
            // still get equal hashes, and values differing only by provider share one hash.
            return new OracleProviderConnectionProperties(x).GetHashCode();
        }
        #endregion
    }

    internal class OracleConnectionStringComparer : IEqualityComparer<String>
    {
        private static OracleConnectionStringComparer s_vStaticInstance;
        public static OracleConnectionStringComparer StaticInstance
        {
            get
            {
                if (s_vStaticInstance == null)
                    s_vStaticInstance = new OracleConnectionStringComparer();
                return s_vStaticInstance;
            }
        }
        #region IEqualityComparer<string> Members

        public bool Equals(string x, string y)
        {
            // A new properties object is parsed for every comparison and every hash, so dictionary
            // lookups re-parse the strings each time.
            return new OracleProviderConnectionProperties(x).Equals(new OracleProviderConnectionProperties(y));
        }

        public int GetHashCode(string x)
        {
            return new OracleProviderConnectionProperties(x).GetHashCode();
        }
        #endregion
    }
}
