using System;
using System.Web;
using System.Web.Caching;

using Oracle.ManagedDataAccess.Client;

namespace Oracle.Web.Caching
{
  /// <summary>
  /// Oracle Client for ASP.NET cache dependency implementation.
  /// </summary>
  public sealed class OracleCacheDependency : CacheDependency
  {
    OracleDependency m_dep;
    string m_id;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="cmd">
    /// OracleCommand whose execution would be monitored for resultset changes.
    /// </param>
    public OracleCacheDependency(OracleCommand cmd)
    {
      if (cmd == null)
        throw new ArgumentNullException();            
      
      // Asks for a one-time, non-persistent notification on the command's result set.
      m_dep = new OracleDependency(cmd, true, 0, false);
      // The GUID without hyphens gives each instance a distinct ID.
      m_id = m_dep.Id.ToString().Replace("-", ""); 
      m_dep.OnChange += new OnChangeEventHandler(OnNotification);
    }

    /// <summary>
    /// Returns a unique string for this OracleCacheDependency object.
    /// </summary>
    /// <returns>
    /// A string reprsenting the unique ID
    /// </returns>
    public override string GetUniqueID()
    {
      return m_id;
    }

    // OnNotification event handler
    void OnNotification(object src, OracleNotificationEventArgs arg)
    {
      // Evicts cached items bound to this dependency.
      this.NotifyDependencyChanged(this, EventArgs.Empty);
    }

    // DependencyDispose method
    protected override void DependencyDispose()
    {
      base.DependencyDispose();
      // A new delegate still unsubscribes, since delegates compare equal by target and method.
      this.m_dep.OnChange -= new OnChangeEventHandler(OnNotification);
      this.m_dep = null;
    }
  }
}
