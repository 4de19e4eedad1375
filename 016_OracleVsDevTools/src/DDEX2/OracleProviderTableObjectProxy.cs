/*
 * Wraps a database table for the provider by name and schema, and loads the table object lazily
 * through the connection's support service. Its static constructor adds a TableSpace property to
 * the property list shared with the base proxy, and sets Schema and Name as the identifier
 * properties.
 */
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
  internal class OracleProviderTableObjectProxy : OracleProviderObjectProxy<Oracle.Management.Omo.TableBase>
  {
    static OracleProviderTableObjectProxy()
    {
        // Add table specific attributes
      s_vObjectProperties.Add("TableSpace", new OracleProviderObjectProperty<string>("TableSpace", 30,
          delegate(IOracleProviderObjectProxy x)
          {
            // A proxy that is not a table proxy, or a table that cannot be loaded, yields a null
            // tablespace.
            OracleProviderTableObjectProxy tp = x as OracleProviderTableObjectProxy;
            TableBase tb = (tp != null) ? tp.UnderlyingObject : null;
            return (tb != null) ? tb.TableSpace : null;
          }));
      // Schema plus name together identify a table among the objects in the selection tree.
      s_ObjectIdentifierPropertyNames = new string[] { "Schema", "Name" };
    }

    public OracleProviderTableObjectProxy(IVsDataConnection connection) : base(connection)
    {
    }

    public override Oracle.Management.Omo.TableBase UnderlyingObject
    {
      get
      {
        // Loaded once and then reused; the base Name and Schema setters reset it when either value
        // changes, which forces a reload here.
        if (m_vUnderlyingObject == null)
        {
          OracleProviderConnectionSupport cs =
            m_vVsDataConnection.GetService(typeof(Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataConnectionSupport))
            as OracleProviderConnectionSupport;
          OracleUILConnCtx UILConnCtx = cs.GetOracleUILConnectionCtx(null);
          m_vUnderlyingObject = UILConnCtx.GetTable(m_vName, m_vSchema);
        }
        return m_vUnderlyingObject;
      }
    }
  }
}
