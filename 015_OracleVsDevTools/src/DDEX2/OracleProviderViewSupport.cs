/*
 * Supplies the Server Explorer data view definition for an Oracle connection and picks either an
 * Objects view or a Schemas view. Initialize reads the DBA privilege from the display connection
 * string and records which view applies. OpenSupportStream reads the embedded view XML once and
 * makes two copies, each with a different default view inserted. Both copies are cached in static
 * buffers that every instance shares. CreateService adds the provider's own document and command
 * providers to what the base class offers.
 */
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using System;
using System.IO;
using Oracle.VsDevTools;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Provides support for the data view associated with this data source.
    /// <see cref="Microsoft.VisualStudio.Data.Framework.DataViewSupport"/>
    /// </summary>
    internal class OracleProviderViewSupport : DataViewSupport
    {
        #region "Instance Fields"
        /// <summary>
        /// Set by Initialize and used to choose which cached buffer OpenSupportStream returns, so
        /// Initialize has to run first.
        /// </summary>
        private OracleServerExplorerDataViews m_vViewType;
        /// <summary>
        /// Process-wide copies of the two view definitions; both are filled in the same block on
        /// the first OpenSupportStream call and reused afterwards.
        /// </summary>
        private static byte[] s_vObjectsViewMemoryStreamBuffer;
        private static byte[] s_vSchemasViewMemoryStreamBuffer;
        #endregion

        #region "Constructors"
        public OracleProviderViewSupport()
            : base("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider_2_0.OracleProviderViewSupport", typeof(OracleProviderViewSupport).Assembly)
        {
        }
        #endregion

        #region "Public methods"
        /// <summary>
        /// Initializes support by choosing the data view from the
        /// connection's DBA privilege.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            OracleProviderConnectionSupport connectionSupport = Connection.GetService(typeof(IVsDataConnectionSupport)) 
              as OracleProviderConnectionSupport;
            // A DBA privilege of SYSDBA, matched regardless of case, gives the Schemas view; any
            // other value gives the Objects view.
            if (String.Compare(
                (new OracleProviderConnectionProperties(connectionSupport.OracleDbProvider, Connection.DisplayConnectionString)).DBAPrivilege,
                "SYSDBA", 
                StringComparison.OrdinalIgnoreCase) == 0)
            {
                // SYSDBA connection
                m_vViewType = OracleServerExplorerDataViews.Schemas;
            }
            else
            {
                m_vViewType = OracleServerExplorerDataViews.Objects;
            }
            // Shares this view's hierarchy with the connection support object.
            connectionSupport.DataViewHierarchy = ViewHierarchy;
        }
        /// <summary>
        /// Release any services owned.  Can be reinitialized.
        /// </summary>
        public override void Close()
        {
            base.Close();
        }
        
        /// <summary>
        /// Create service implementation
        /// <see cref="Microsoft.VisualStudio.Data.Framework.DataViewSupport"/>
        /// </summary>
        protected override object CreateService(Type serviceType)
        {                     
            if (serviceType == typeof(IVsDataViewDocumentProvider))
            {
                return new OracleProviderViewDocumentProvider();
            }
            else if (serviceType == typeof(IVsDataViewCommandProvider)) 
            {
                return new OracleProviderViewCommandProvider();
            }

            return base.CreateService(serviceType);
        }
        
        /// <summary>
        /// <see cref="Microsoft.VisualStudio.Data.Framework.DataViewSupport"/>
        /// </summary>
        public override Stream OpenSupportStream()
        {
            // Only the objects buffer is tested, but both buffers are assigned together below, so
            // it stands for both.
            if (s_vObjectsViewMemoryStreamBuffer == null)
            {
              MemoryStream memoryStreamObjectsView = new MemoryStream();
              MemoryStream memoryStreamSchemasView = new MemoryStream();
              StreamReader reader = new StreamReader(base.OpenSupportStream());
              StreamWriter writerObjectsView = new StreamWriter(memoryStreamObjectsView);
              StreamWriter writerSchemasView = new StreamWriter(memoryStreamSchemasView);
              string i;
              bool defaultViewAdded = false;
              for (; (i = reader.ReadLine()) != null; )
              {
                // The Default element is written just before the first marker line. Later marker
                // lines are copied unchanged, and if there is no marker, neither copy gets a
                // Default element.
                if (!defaultViewAdded && i.Contains("<!--Add default view-->"))
                {
                  writerObjectsView.WriteLine("<Default name=\"Objects\"/>");
                  writerSchemasView.WriteLine("<Default name=\"Schemas\"/>");
                  defaultViewAdded = true;
                }
                writerObjectsView.WriteLine(i);
                writerSchemasView.WriteLine(i);
              }

              // Flush pushes the writers' buffered text into the memory streams; without it,
              // ToArray could return truncated data.
              writerObjectsView.Flush();
              writerSchemasView.Flush();
              s_vObjectsViewMemoryStreamBuffer = memoryStreamObjectsView.ToArray();
              s_vSchemasViewMemoryStreamBuffer = memoryStreamSchemasView.ToArray();
            }
            
            // Each call returns a new stream over the shared array, so every caller gets its own
            // read position.
            return new MemoryStream(m_vViewType == OracleServerExplorerDataViews.Objects ? s_vObjectsViewMemoryStreamBuffer : s_vSchemasViewMemoryStreamBuffer);
        }
        #endregion
    }
}
