using System;
using System.Collections.Generic;
using Azure.Core;
using Azure.Identity;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.AzureAppConfiguration;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using OracleInternal.UrlCommon;

namespace Oracle.ManagedDataAccess.Azure
{
  internal class AzureConfigProvider : CommonConfigProvider
  {
    internal AzureConfigProvider(ConfigUrl configUrl) : base(configUrl)
    {
    }

    /// <summary>
    /// The auth parameters are cast to a dictionary. Any other collection type fails with
    /// InvalidCastException.
    /// </summary>
    override protected UrlAuth GetAuthentication()
    {
      return AzureUrlAuth.GetAuthentication((Dictionary<string, Object>)ConfigUrl.AuthParameters);
    }

    IConfiguration GetConfiguration()
    {
      AzureConfigUrl configUrl = (AzureConfigUrl)ConfigUrl;

      // The store endpoint is built only from the configuration name, so the name must be the bare
      // store name and not a full host.
      string azConfigConnStr = "https://" + configUrl.ConfigName + ".azconfig.io";
      var credential = ((AzureUrlAuth)UrlAuthentication).CredentialProvider;

      // Load configuration values from Azure App Configuration
      var builder = new ConfigurationBuilder();
      builder.AddAzureAppConfiguration(azOptions =>
      {                
        azOptions.Connect(new Uri(azConfigConnStr), credential);

        // With a prefix, only keys starting with that prefix are loaded and the prefix is trimmed,
        // so "app1/MELTALIN/x" is read as "MELTALIN/x". A label narrows the selection further. With no
        // prefix and no label, the provider's default selection applies.
        if (!String.IsNullOrEmpty(configUrl.Prefix)) 
        {
          if (!String.IsNullOrEmpty(configUrl.Label))
          {
            azOptions.Select(configUrl.Prefix + "*", configUrl.Label);
          }
          else
          {
            azOptions.Select(configUrl.Prefix + "*");
          }
          azOptions.TrimKeyPrefix(configUrl.Prefix);
        }
        else if (!String.IsNullOrEmpty(configUrl.Label))
        {
          azOptions.Select("*", configUrl.Label);
        }
         
        // Key vault references found in the store are resolved with the same credential that read
        // the store.
        azOptions.ConfigureKeyVault(options =>
        {
          // Resolve key vault references with the same credential
          options.SetCredential(credential);
        });

        // Update the client options with retry
        azOptions.ConfigureClientOptions(options =>
        {
          // The store client reuses the retry settings from the auth parameters.
          AzureUrlAuth.GetClientOptions(options, (Dictionary<string, object>)configUrl.AuthParameters);
        });
      });
      return builder.Build();
    }

    internal override UrlProviderInfo GetConnectionInfo()
    {
      // Only keys under "MELTALIN/" are read from the loaded configuration.
      IConfiguration config = GetConfiguration();

      return GetConnectionInfo(this, config, "MELTALIN/", string.Empty, ConfigUrl.RemoteConfigurationFiltering );
    }
  }
}
