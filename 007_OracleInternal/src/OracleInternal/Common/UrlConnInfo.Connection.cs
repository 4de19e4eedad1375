/*
 * Copies driver attributes from the configuration into same-named properties of the connection's
 * m_delegate object by reflection, converting each string value to the property's type.
 */
using System;
using System.Collections.Generic;
using Oracle.ManagedDataAccess.Client;

namespace OracleInternal.Common
{
  internal partial class UrlConnInfo
  {
    /// <summary>
    /// Sets the connection's properties named by the driver attributes of the configuration (when
    /// bOverride, also those the application set already).
    /// </summary>
    internal void PopulateConnProperties(OracleConnection conn, bool bOverride)
    {
      object target = conn.m_delegate;
      foreach (KeyValuePair<string, string> kv in m_attributes)
      {
        // The match ignores case and includes non-public properties; attribute names with no
        // writable property are skipped silently.
        System.Reflection.PropertyInfo pi = target.GetType().GetProperty(kv.Key,
          System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.IgnoreCase);
        if (pi == null || !pi.CanWrite)
          continue;
        object current = pi.CanRead ? pi.GetValue(target, null) : null;
        // Without bOverride, a property that already holds a non-empty, non-default value is kept:
        // an int property at 0 takes "20" as 20, but one at 10 keeps 10.
        if (!bOverride && current != null && !(current is string && ((string)current).Length == 0) && !current.Equals(DefaultOf(pi.PropertyType)))
          continue;
        Type t = Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType;
        // Nullable types are unwrapped first; enums parse ignoring case and other types convert
        // with the invariant culture, so a value that does not parse makes this call throw.
        pi.SetValue(target, t.IsEnum ? Enum.Parse(t, kv.Value, true) : Convert.ChangeType(kv.Value, t, System.Globalization.CultureInfo.InvariantCulture), null);
      }
    }

    static object DefaultOf(Type t)
    {
      // Value types yield their zero value (0, false), reference types null.
      return t.IsValueType ? Activator.CreateInstance(t) : null;
    }
  }
}
