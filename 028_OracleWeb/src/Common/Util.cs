// Configuration and argument checks the providers share.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Configuration;
using System.Configuration.Provider;
using System.Web.Hosting;
using Oracle.ManagedDataAccess.Client;

namespace Oracle.Web
{
  internal static class Util
  {
    // Fills in the default description when the configuration gives none.
    internal static void HandleDescriptionAttribute(NameValueCollection config, ErrRes descriptionId)
    {
      // Null and empty descriptions are both replaced. Remove runs first because
      // NameValueCollection.Add appends to an existing key, which would leave the empty value
      // alongside the default.
      if (String.IsNullOrEmpty(config["description"]))
      {
        config.Remove("description");
        config.Add("description", MsgManager.GetMsg(descriptionId));
      }
    }

    // The connection string named by connectionStringName in the <connectionStrings> section.
    internal static string ReadConnectionString(NameValueCollection config)
    {
      string name = config["connectionStringName"];
      // A missing name and a name with no matching or empty entry raise the same
      // ProviderException. In the first case the name shown in the message is blank.
      if (String.IsNullOrEmpty(name))
        throw new ProviderException(MsgManager.GetMsg(ErrRes.PROVIDER_CONNECTION_STRING_NOT_FOUND, name));

      ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[name];
      if (settings == null || String.IsNullOrEmpty(settings.ConnectionString))
        throw new ProviderException(MsgManager.GetMsg(ErrRes.PROVIDER_CONNECTION_STRING_NOT_FOUND, name));

      return settings.ConnectionString;
    }

    // The configured applicationName, else the virtual path of the web application, else the process name.
    internal static string ReadAndVerifyApplicationName(NameValueCollection config)
    {
      string applicationName = config["applicationName"];
      if (String.IsNullOrEmpty(applicationName))
      {
        // When there is no virtual path, as outside ASP.NET hosting, the name of the running
        // executable's main module is used instead.
        applicationName = HostingEnvironment.ApplicationVirtualPath;
        if (String.IsNullOrEmpty(applicationName))
          applicationName = System.Diagnostics.Process.GetCurrentProcess().MainModule.ModuleName;
      }

      // The limit applies whatever the source of the name, so a derived 257-character name fails
      // just like a configured one.
      if (applicationName.Length > 256)
        throw new ProviderException(MsgManager.GetMsg(ErrRes.PROVIDER_APPLICATION_NAME_TOO_LONG));

      return applicationName;
    }

    internal static string GetConfigValue(string configValue, string defaultValue)
    {
      return String.IsNullOrEmpty(configValue) ? defaultValue : configValue;
    }

    // Every recognised attribute has been removed by now, so any key left is unknown.
    internal static void CheckForUnrecognizedAttribute(NameValueCollection config)
    {
      // The exception names the first key left in the collection; for example, a leftover key foo
      // gives Attribute not recognized: 'foo'.
      if (config.Count > 0)
      {
        string key = config.GetKey(0);
        if (!String.IsNullOrEmpty(key))
          throw new ProviderException(MsgManager.GetMsg(ErrRes.PROVIDER_UNRECOGNIZED_ATTRIBUTE, key));
      }
    }

    // Trims the value and checks it for null, emptiness, commas and length.
    internal static void CheckParameter(ref string param, bool checkForNull, bool checkIfEmpty,
      bool checkForCommas, int maxSize, string paramName)
    {
      // A null value is rejected only when checkForNull is set. Otherwise it passes through
      // unchanged and none of the other checks run.
      if (param == null)
      {
        if (checkForNull)
          throw new ArgumentNullException(paramName);
        return;
      }

      // Trimming happens before the checks and is written back through ref. So a value of only
      // spaces fails the empty check, and the caller continues with the trimmed value.
      param = param.Trim();
      if (checkIfEmpty && param.Length < 1)
        throw new ArgumentException(MsgManager.GetMsg(ErrRes.PROVIDER_PARAMETER_CANNOT_BE_EMPTY, paramName), paramName);

      // A maxSize of zero or less turns this check off. With maxSize 256, a 257-character trimmed
      // value fails.
      if (maxSize > 0 && param.Length > maxSize)
        throw new ArgumentException(MsgManager.GetMsg(ErrRes.PROVIDER_PARAMETER_TOO_LONG, paramName, maxSize), paramName);

      if (checkForCommas && param.Contains(","))
        throw new ArgumentException(MsgManager.GetMsg(ErrRes.PROVIDER_PARAMETER_CANNOT_CONTAIN_COMMA, paramName), paramName);
    }

    // Checks each element as CheckParameter does and rejects an empty array and duplicates.
    internal static void CheckArrayParameter(ref string[] param, bool checkForNull, bool checkIfEmpty,
      bool checkForCommas, int maxSize, string paramName)
    {
      if (param == null)
        throw new ArgumentNullException(paramName);

      if (param.Length < 1)
        throw new ArgumentException(MsgManager.GetMsg(ErrRes.PROVIDER_PARAMETER_COLLECTION_EMPTY, paramName), paramName);

      // The table holds the trimmed values, so ' a' and 'a' count as duplicates. Comparison uses
      // string equality, so 'A' and 'a' are distinct.
      Hashtable values = new Hashtable(param.Length);
      // Elements are checked from last to first, so when two elements are bad the higher index is
      // reported, named like names[ 3 ].
      for (int i = param.Length - 1; i >= 0; i--)
      {
        CheckParameter(ref param[i], checkForNull, checkIfEmpty, checkForCommas, maxSize,
          paramName + "[ " + i.ToString() + " ]");
        if (values.Contains(param[i]))
          throw new ArgumentException(MsgManager.GetMsg(ErrRes.PROVIDER_PARAMETER_ARRAY_CONTAIN_DUPLICATE_ELEMENT, paramName), paramName);
        values.Add(param[i], param[i]);
      }
    }

    /// <summary>
    /// The command is disposed before its connection is closed. Each reference is set to null, so a
    /// second call does nothing.
    /// </summary>
    internal static void CleanUpConnectionResources(ref OracleConnection connection, ref OracleCommand command)
    {
      if (command != null)
      {
        command.Dispose();
        command = null;
      }
      if (connection != null)
      {
        connection.Close();
        connection.Dispose();
        connection = null;
      }
    }

    /// <summary>
    /// Same order as the overload above, but the connection is released through the holder's Close.
    /// </summary>
    internal static void CleanUpConnectionResources(ref OracleCommand command, ref OracleConnectionHolder holder)
    {
      if (command != null)
      {
        command.Dispose();
        command = null;
      }
      if (holder != null)
      {
        holder.Close();
        holder = null;
      }
    }
  }
}
