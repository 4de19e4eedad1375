/*
 * Tags one field, with no inheritance, with a configuration entry string given at construction and
 * read back through ConfigEntry.
 */
using System;

namespace OracleInternal.Common
{
  [AttributeUsage(AttributeTargets.Field,AllowMultiple=false,Inherited=false)]
  sealed class ConfigurationAttribute : System.Attribute
  {
    internal ConfigurationAttribute(string configEntry)
    {
      m_configEntry = configEntry;
    }

    internal string ConfigEntry => m_configEntry;

    /// <summary>
    /// The constructor always overwrites this empty default, so a null argument leaves it null.
    /// </summary>
    string m_configEntry = "";
  }
}
