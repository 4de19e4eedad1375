/*
 * Listens to a Google Cloud Pub/Sub subscription and passes each message's text to the inherited
 * ProcessMessage handler. Watched URLs are tracked in m_watchedConfigUrls, keyed by each provider
 * URL's unique id. The dictionary declared here maps subscription name strings to subscriber
 * clients.
 */
using OracleInternal.Common;
using OracleInternal.ConnectionPool;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Google.Cloud.PubSub.V1;
using System.Text.Json;

namespace Oracle.ManagedDataAccess.Gcp
{
  internal class GcpWatcher : AbstractURLWatcher 
  {
    #region Private Fields

    /// <summary>
    /// Looked up by the SUBSCRIPTIONNAME entry of a provider URL's change notification metadata.
    /// </summary>
    private readonly Dictionary<string,SubscriberClient> m_subNameStrToSubClient;

    #endregion

    #region Constructors

    public GcpWatcher(UrlProviderCache cache) : base(cache)
    {
      m_subNameStrToSubClient = new Dictionary<string,SubscriberClient>();
    }

    #endregion


    #region Public Methods

    public override bool IsProviderUrlWatched(ProviderUrl providerUrl)
    {
      return m_watchedConfigUrls.ContainsKey(providerUrl.UrlProviderUniqueID);
    }

    #endregion


    #region Private Methods

    async Task ReceiveMessagesAsync(OracleInternal.Common.ProviderUrl providerUrl, SubscriptionName subName, CancellationToken token = default)
    {
      SubscriberClient? subClient;
      if(!m_subNameStrToSubClient.TryGetValue(providerUrl.m_changeNotificationMeta["SUBSCRIPTIONNAME"], out subClient))
      {
        subClient = await new SubscriberClientBuilder
        {
          SubscriptionName = subName,
          ClientCount = 1
        }.BuildAsync(token);
      }

      subClient = await SubscriberClient.CreateAsync(subName);

      // SubscriberClient runs your message handle function on multiple
      // threads to maximize throughput.
      int messageCount = 0;
      // For that reason messageCount is updated with Interlocked. Every message is answered with
      // Nack once ProcessMessage returns.
      subClient.StartAsync(
          (PubsubMessage message, CancellationToken token) =>
          {
            string text = message.Data.ToStringUtf8();
            ProcessMessage(text);

            Console.WriteLine($"Message {message.MessageId}: {text}");
            int oldCount = Interlocked.Increment(ref messageCount);
            return Task.FromResult(SubscriberClient.Reply.Nack);
          });
      // Run for 5 seconds.
      await Task.Delay(5000);
      // After the fixed wait, stopping with the caller's token ends message delivery.
      await subClient.StopAsync(token);
    }
    #endregion



  }
}
