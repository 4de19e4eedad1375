/*
 * Builds a non-exclusive list of data source names, so a user may pick a listed name or type
 * another. Each call asks OracleProviderUtilities.GetDataSourceNames for the names. It puts
 * "(Local Database)" first when that call reports a local database, then adds the returned names
 * except those starting with either of two filtered prefixes.
 */
using System;
using System.Collections;
using System.ComponentModel;

using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX
{
    class OracleDataSourceConverter : StringConverter
    {
        #region Constructors

        public OracleDataSourceConverter()
        {
        }

        #endregion

        #region Methods

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // False because the listed names are only suggestions, and a typed name not in the
            // list stays valid.
            return false;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            bool localDatabaseExists = false;
            String[] aTnsServiceNames = null;

            try
            { // in case the file is not accessible then there are no names per se.
                // Any exception here is swallowed, and aTnsServiceNames then stays null, so no
                // service names are listed.
                aTnsServiceNames = OracleProviderUtilities.GetDataSourceNames(out localDatabaseExists);
            }
            catch
            {
            }

            ArrayList standardVals = new ArrayList();
            if (localDatabaseExists)
            {
                standardVals.Add("(Local Database)");
            }

            // A null or empty result skips the loop, leaving at most the local entry.
            if (aTnsServiceNames != null && aTnsServiceNames.Length > 0)
            {
                for (int nIdx = 0; nIdx < aTnsServiceNames.Length; nIdx++)
                {
                    // The prefix test ignores case: "extproc_connection_data1" is dropped, while
                    // "MYDB" is kept.
                    if (!aTnsServiceNames[nIdx].StartsWith("EXTPROC_CONNECTION_DATA",StringComparison.InvariantCultureIgnoreCase) &&
                        !aTnsServiceNames[nIdx].StartsWith("ORACLR_CONNECTION_DATA", StringComparison.InvariantCultureIgnoreCase))
                    {
                        standardVals.Add(aTnsServiceNames[nIdx]);
                    }
                }
            }

            // Rebuilt on every call, so the list reflects the names as they are when
            // GetStandardValues is called.
            return new StandardValuesCollection(standardVals);

        }
        #endregion
    }
}
