/*
 * Gives explorer code lazy access to the OMO table behind a table proxy, resolving it through the
 * connection's Oracle connection support on first read and caching it afterwards. The static
 * constructor registers a TableSpace property that reads the table's TableSpace, and it sets the
 * identifier property names to Schema followed by Name.
 */
namespace Oracle.VsDevTools.DDEX2
{
    using Microsoft.VisualStudio.Data.Services;
    using Microsoft.VisualStudio.Data.Services.SupportEntities;
    using Oracle.Management.Omo;

    /// <summary>
    /// OracleProviderTableObjectProxy class
    /// </summary>
    internal class OracleProviderTableObjectProxy : OracleProviderObjectProxy<TableBase>
    {
        /// <summary>
        /// Get the underlying OMO object
        /// </summary>
        public override TableBase UnderlyingObject
        {
            get
            {
                // GetTable runs only while the cached value is null. A null lookup result is not
                // kept, so the next read tries the lookup again.
                if (m_vUnderlyingObject == null)
                {
                    OracleProviderConnectionSupport connSupport =
                        m_vVsDataConnection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                    // The context is requested with a null owner; the schema is passed to GetTable
                    // instead.
                    OracleUILConnCtx uilConnCtx = connSupport.GetOracleUILConnectionCtx(null);
                    m_vUnderlyingObject = uilConnCtx.GetTable(this.m_vName, this.m_vSchema);
                }
                return m_vUnderlyingObject;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public OracleProviderTableObjectProxy(IVsDataConnection connection)
            : base(connection)
        {
        }


        /// <summary>
        /// Static constructor.
        /// </summary>
        static OracleProviderTableObjectProxy()
        {
            s_vObjectProperties.Add("TableSpace",
                new OracleProviderObjectProperty<string>("TableSpace",
                    30, (x => {
                        // The getter receives the object untyped and casts it back to TableBase to
                        // read TableSpace.
                        TableBase table = x as TableBase;
                        return table.TableSpace; })));

            // Schema comes first and Name second, matching the owner-then-name order read from
            // object identifiers elsewhere.
            s_ObjectIdentifierPropertyNames = new string[] 
        { 
            "Schema",
            "Name"
        };
        }

    }
}
