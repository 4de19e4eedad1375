using System;
using System.Xml.Serialization;
using System.IO;
using System.Threading;
using System.Text;

using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Represents the class that implements a static variant of the OracleConnectionFilters.
    /// </summary>
    static public class OracleProviderPersistentData
    {
        /// <summary>
        /// Provider Connection Information.
        /// </summary>
        private static OracleProviderConnectionPersistentData s_vProviderConnectionPersistentData;

        /// <summary>
        /// Name of the file that the data will be stored in.
        /// </summary>
        private static string s_vOracleProviderConnectionDataFileName = "OracleProviderConnectionData.xml";

        /// <summary>
        /// File that the data will be stored in.
        /// </summary>
        private static string s_vProviderConnectionDataFile = null;

        /// <summary>
        /// This timer fires every 10 seconds, starting 10 seconds after load.
        /// </summary>
        private static Timer s_vPersistentDataSynchronizationTimer = null;

        public static OracleProviderConnectionPersistentData ProviderConnectionPersistentData
        {
            get
            {
                return s_vProviderConnectionPersistentData;
            } // get
        } // ProviderConnectionPersistentData

        public static string ProviderConnectionDataFile
        {
            get
            {
                if (s_vProviderConnectionDataFile == null)
                {
                    // The directory is joined to the file name with no separator added, so
                    // ApplicationDataDirectory must already end with one.
                    StringBuilder sb = new StringBuilder();
                    sb.Append(OracleProviderUtilities.ApplicationDataDirectory);
                    sb.Append(s_vOracleProviderConnectionDataFileName);
                    s_vProviderConnectionDataFile = sb.ToString();
                } // if ()
                return s_vProviderConnectionDataFile;
            } // get
        }

        /// <summary>
        /// Initializes the values for the class.
        /// </summary>
        static OracleProviderPersistentData()
        {
            // Load the persistent data - from xml.
            s_vProviderConnectionPersistentData = new OracleProviderConnectionPersistentData();
            // The first touch of this class loads the settings file, or migrates the registry
            // cache when there is no file yet.
            s_vProviderConnectionPersistentData.Load(ProviderConnectionDataFile);

            // Each tick only queues an idle synchronize, because the timer runs on a thread pool
            // thread.
            s_vPersistentDataSynchronizationTimer = new Timer(new TimerCallback(PersistentDataSynchronizationCallback), s_vProviderConnectionPersistentData, 10 * 1000, 10 * 1000);
        }

        /// <summary>
        /// The state argument is not used; the static instance is used instead.
        /// </summary>
        public static void PersistentDataSynchronizationCallback(Object state)
        {
            new OracleProviderConnectionPersistentData.OracleIdleProcessingHandler(ProviderConnectionPersistentData, ProviderConnectionDataFile, OracleProviderConnectionPersistentData.OracleIdleProcessingType.Synchronize);
        }

        public static void Uninitialize()
        {
            if (s_vPersistentDataSynchronizationTimer != null)
            {
                // Once disposed, no more ticks are queued. A handler already hooked to Idle may
                // still run once.
                s_vPersistentDataSynchronizationTimer.Dispose();
                s_vPersistentDataSynchronizationTimer = null;
            }
        }

    } // class OracleProviderPersistentData
} // namespace Oracle.VsDevTools.DDEX
