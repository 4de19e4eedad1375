using System;
using System.ComponentModel.Design;
using System.IO;

using Microsoft.Data.ConnectionUI;

using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

using Microsoft.VisualStudio.TemplateWizard;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Framework.AdoDotNet;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderViewSupport : DataViewSupport
    {
        /// <summary>
        /// The command id of the REFRESH command on the connection node.
        /// </summary>
        private const int c_vRefreshCommandId = 5000;

        /// <summary>
        /// The hierarchy used with the Server Explorer control.
        /// </summary>
        protected static IVsDataViewHierarchy s_vGlobalViewHierarchy;

        /// <summary>
        /// The view type to be used as default view.
        /// </summary>
        private OracleServerExplorerDataViews m_vViewType;

        /// <summary>
        /// The view support XML with the objects view as default view.
        /// </summary>
        private static byte[] s_vObjectsViewMemoryStreamBuffer;

        /// <summary>
        /// The view support XML with the schemas view as default view.
        /// </summary>
        private static byte[] s_vSchemasViewMemoryStreamBuffer;

        /// <summary>
        /// Gets the persistent GlobalViewHierarchy. We set GlobalViewHierarchy every time when ViewHierarchy
        /// changes as a view expands in the Server Explorer. This is the global RootViewHierarchy.
        /// Retrieves only when we need.
        /// </summary>
        public static IVsDataViewHierarchy GlobalViewHierarchy
        {
            // If nothing is set yet, REFRESH on the first Oracle connection node is expected to
            // run Initialize, which stores a hierarchy. The result may still be null when there is
            // no connection or no such command.
            get
            {
                // The global view has not been set because no view hierarchy has being set for expasion in the Server Explorer.
                // Try to set the global view hierarchy by issuing a REFRESH on the connection node in the Server Explorer.
                if (null == s_vGlobalViewHierarchy)
                {
                    IVsDataExplorerConnection[] connections = OracleProviderUtilities.GetExplorerOracleConnections();

                    if (connections?.Length > 0)
                    {
                        MenuCommand command = connections[0].ConnectionNode.GetCommand(new CommandID(OracleRESSat.guidCmdSet, c_vRefreshCommandId));

                        if (null != command)
                        {
                            command.Invoke(null);
                        }
                    }
                }

                return s_vGlobalViewHierarchy;
            }
        }

        public OracleProviderViewSupport()
            : base("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider_2_0.OracleProviderViewSupport",
                typeof(OracleProviderViewSupport).Assembly)
        {
        }

        public override void Initialize()
        {
            base.Initialize();

            OracleProviderConnectionSupport connectionSupport = Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

            // Find out which view should be set as default view based on DBA role.
            // If role is DBA, objects in schema view; otherwise, objects in object view.
            string role = new OracleProviderConnectionProperties(Connection.DisplayConnectionString).DBAPrivilege;

            // SYSDBA in any case gets the Schemas layout. Any other privilege, or none, gets
            // Objects.
            if (string.Compare(role, "SYSDBA", StringComparison.OrdinalIgnoreCase) == 0)
            {
                m_vViewType = OracleServerExplorerDataViews.Schemas;
            }

            else
            {
                m_vViewType = OracleServerExplorerDataViews.Objects;
            }

            // The first hierarchy initialized becomes the global one. Later ones do not replace
            // it.
            if (null == s_vGlobalViewHierarchy)
            {
                s_vGlobalViewHierarchy = ViewHierarchy;
            }

            // Associate view hierarchy with connection support, so we can
            // access view hierarchy from connection support.
            connectionSupport.DataViewHierarchy = ViewHierarchy;
        }

        public override void Close()
        {
            // When the global hierarchy closes, it is handed to another connection's hierarchy so
            // the static field does not keep a closed view.
            if (s_vGlobalViewHierarchy == ViewHierarchy)
            {
                IVsDataViewHierarchy viewHierarchy = null;

                IVsDataExplorerConnection[] connections = OracleProviderUtilities.GetExplorerOracleConnections();

                if (null != connections)
                {
                    foreach (IVsDataExplorerConnection connection in connections)
                    {
                        if (connection.Connection != Connection)
                        {
                            // Only the first other connection is tried. If its view support is not
                            // initialized, the global becomes null and the getter refreshes again.
                            viewHierarchy = s_vGlobalViewHierarchy.GetOtherViewHierarchy(connection);

                            if (null != viewHierarchy && !viewHierarchy.IsViewSupportInitialized)
                            {
                                viewHierarchy = null;
                            }

                            break;
                        }
                    }
                }

                s_vGlobalViewHierarchy = viewHierarchy;
            }

            base.Close();
        }

        protected override object CreateService(Type serviceType)
        {
            if (typeof(IVsDataViewDocumentProvider) == serviceType)
            {
                return new OracleProviderViewDocumentProvider();
            }

            if (typeof(IVsDataViewCommandProvider) == serviceType)
            {
                return new OracleProviderViewCommandProvider();
            }

            return base.CreateService(serviceType);
        }

        /// <summary>
        /// Adds the default view to the view support XML.
        /// </summary>
        /// <returns></returns>
        public override Stream OpenSupportStream()
        {
            // Both buffers are built once per process from the base XML and shared by all
            // instances. A null objects buffer means they are not built yet.
            if (null == s_vObjectsViewMemoryStreamBuffer) // Processing flag.
            {
                MemoryStream memoryStreamObjectsView = new MemoryStream();
                MemoryStream memoryStreamSchemasView = new MemoryStream();

                StreamReader xmlReader = new StreamReader(base.OpenSupportStream());

                StreamWriter xmlsWriterObjectsView = new StreamWriter(memoryStreamObjectsView);
                StreamWriter xmlsWriterSchemasView = new StreamWriter(memoryStreamSchemasView);


                string lineInfo;

                // Add default view
                while (null != (lineInfo = xmlReader.ReadLine()))
                {
                    // The Default element goes right before the first marker line, which is kept.
                    // Later lines are copied unchanged. Without a marker, both copies equal the
                    // source and no default is added.
                    if (true == lineInfo.Contains(@"<!--Add default view-->")) // Processing flag.
                    {
                        xmlsWriterObjectsView.WriteLine(@"<Default name=""Objects""/>");
                        xmlsWriterSchemasView.WriteLine(@"<Default name=""Schemas""/>");

                        xmlsWriterObjectsView.WriteLine(lineInfo);
                        xmlsWriterSchemasView.WriteLine(lineInfo);

                        break;
                    }
                    else // Streaming.
                    {
                        xmlsWriterObjectsView.WriteLine(lineInfo);
                        xmlsWriterSchemasView.WriteLine(lineInfo);
                    }

                } // while (null != (lineInfo = xmlReader.ReadLine()))


                // Write others
                while (null != (lineInfo = xmlReader.ReadLine()))
                {
                    xmlsWriterObjectsView.WriteLine(lineInfo);
                    xmlsWriterSchemasView.WriteLine(lineInfo);
                }

                // Flush before ToArray, or text still buffered in the writers would be missing.
                xmlsWriterObjectsView.Flush();
                xmlsWriterSchemasView.Flush();

                s_vObjectsViewMemoryStreamBuffer = memoryStreamObjectsView.ToArray();
                s_vSchemasViewMemoryStreamBuffer = memoryStreamSchemasView.ToArray();
            }

            // A new stream per call over the shared buffer, so each caller reads from position 0
            // and can dispose it independently.
            return new MemoryStream(((m_vViewType == OracleServerExplorerDataViews.Objects) ? s_vObjectsViewMemoryStreamBuffer : s_vSchemasViewMemoryStreamBuffer));
        }
    } // internal class OracleProviderViewSupport : DataViewSupport
}
