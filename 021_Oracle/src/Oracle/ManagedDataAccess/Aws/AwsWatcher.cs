/*
 * Watches SQS queues for S3 event notifications and refreshes cache entries whose bucket/object
 * key changed. AddProviderUrl files each ProviderUrl under the queue URL from its
 * change-notification metadata. The first URL for a queue starts one long-polling receive loop,
 * using an SQS client shared per region-and-auth key. RemoveProviderUrl reverses this: a queue's
 * loop is cancelled with its last URL, and a client with no queues left is unhooked and disposed.
 * The private maps change only inside lock(m_sync); the loops feed ProcessMessage independently.
 */
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using OracleInternal.ConnectionPool;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Amazon.SQS;
using Amazon.SQS.Model;

namespace Oracle.ManagedDataAccess.Aws
{
  internal class AwsWatcher : AbstractURLWatcher
  {
    /// <summary>
    /// Keys come from GetRegionAuthParamsKey as region|authHash, so URLs with the same region and
    /// auth parameters share one client.
    /// </summary>
    private readonly Dictionary<string, AmazonSQSClient> m_regionAuthParamsHashToSqsClient;    // there is unlikely to be more than 1 item in the list
    /// <summary>
    /// A client is a key here only while it serves a queue; GetAwsSqsClient attaches handlers when
    /// it is absent, and an empty set makes RemoveProviderUrl dispose it.
    /// </summary>
    private readonly Dictionary<AmazonSQSClient, HashSet<string>> m_sqsClientToQueueUrls;                  // single SQS client can subscriber for changes in different buckets
    private readonly Dictionary<AmazonSQSClient, string> m_sqsClientToRegionAuthKey;                        // SQS client to the unique key identifying associated region/auth
    /// <summary>
    /// A queue URL is present only while some ProviderUrl uses it; its absence is what makes
    /// AddProviderUrl start a receive loop.
    /// </summary>
    private readonly Dictionary<string, HashSet<ProviderUrl>> m_queueUrlToProviderUrls;                     // each SQS client can check for changes in different entities (config/secrets)

    /// <summary>
    /// Per-queue cancellation source and receive task, added together when a loop starts and
    /// removed together when the queue's last ProviderUrl goes.
    /// </summary>
    private Dictionary<string, CancellationTokenSource> m_queueUrlToCts;
    private Dictionary<string, Task> m_queueUrlToTask;

    private readonly object m_sync;

    public AwsWatcher(UrlProviderCache cache) : base(cache)
    {
      m_regionAuthParamsHashToSqsClient = new Dictionary<string, AmazonSQSClient>();
      m_sqsClientToQueueUrls = new Dictionary<AmazonSQSClient, HashSet<string>>();
      m_sqsClientToRegionAuthKey = new Dictionary<AmazonSQSClient, string>();
      m_queueUrlToProviderUrls = new Dictionary<string, HashSet<ProviderUrl>>();
      m_queueUrlToCts = new Dictionary<string, CancellationTokenSource>();
      m_queueUrlToTask = new Dictionary<string, Task>();
      m_sync = new object();
    }

    public override void AddProviderUrl(ProviderUrl providerUrl)
    {
      lock (m_sync)
      {
        string queueUrl = providerUrl.m_changeNotificationMeta["QUEUEURL"];

        // Only the first URL for a queue starts a loop, so each queue is polled once however many
        // URLs watch it; the task is stored, not awaited.
        if (!m_queueUrlToProviderUrls.ContainsKey(queueUrl))
        {
          AmazonSQSClient sqsClient = GetAwsSqsClient(providerUrl);

          var cts = new CancellationTokenSource();
          m_queueUrlToCts[queueUrl] = cts;
          m_queueUrlToTask[queueUrl] = ReceiveMessagesAsync(sqsClient, queueUrl, cts.Token);

          if (!m_sqsClientToQueueUrls.TryGetValue(sqsClient, out var queueUrls))
          {
            queueUrls = new HashSet<string>();
            m_sqsClientToQueueUrls[sqsClient] = queueUrls;
          }
          queueUrls.Add(queueUrl);
        }
        // HashSets make a repeated add of the same ProviderUrl a no-op, so one RemoveProviderUrl
        // call removes it fully.
        AddProviderUrlToDictionary(m_queueUrlToProviderUrls, queueUrl, providerUrl);
        AddProviderUrlToDictionary(m_watchedConfigUrls, GetWatchedUrlkey(providerUrl), providerUrl);
      }
    }

    public override bool IsProviderUrlWatched(ProviderUrl providerUrl)
    {
      string key = GetWatchedUrlkey(providerUrl);
      return m_watchedConfigUrls.ContainsKey(key) && m_watchedConfigUrls[key].Contains(providerUrl);
    }

    public override void RemoveProviderUrl(ProviderUrl providerUrl)
    {
      if (!IsProviderUrlWatched(providerUrl))
        return;

      lock (m_sync)
      {
        string key = GetWatchedUrlkey(providerUrl);
        string queueUrl = providerUrl.m_changeNotificationMeta["QUEUEURL"];

        // Get region for fast SQS client lookup
        string regionAuthKey = GetRegionAuthParamsKey(providerUrl, out string region);

        if (m_queueUrlToProviderUrls.TryGetValue(queueUrl, out var providerUrls))
        {
          providerUrls.Remove(providerUrl);
          if (providerUrls.Count == 0)
          {
            m_queueUrlToProviderUrls.Remove(queueUrl);
            if (m_queueUrlToCts.TryGetValue(queueUrl, out CancellationTokenSource cts))
            {
              // Cancel rethrows exceptions from registered callbacks; they are ignored so the
              // removal still completes.
              try { cts.Cancel(); } catch { }
              m_queueUrlToCts.Remove(queueUrl);
            }
            if (m_queueUrlToTask.TryGetValue(queueUrl, out Task receiveTask))
            {
              // The loop is not awaited under the lock; the continuation observes its outcome and
              // swallows any exception, so it is not left unobserved.
              receiveTask.ContinueWith(t => { try { t.GetAwaiter().GetResult(); } catch { } });
              m_queueUrlToTask.Remove(queueUrl);
            }
          }
        }

        if (m_watchedConfigUrls.TryGetValue(key, out var urlProviders))
        {
          urlProviders.Remove(providerUrl);
          if (urlProviders.Count == 0)
          {
            m_watchedConfigUrls.Remove(key);
          }
        }

        // Look for SQS Client
        AmazonSQSClient awsSqsClient = null;
        if (!m_regionAuthParamsHashToSqsClient.TryGetValue(regionAuthKey, out awsSqsClient))
        {
          // Falls back to scanning the client queue sets when the key lookup misses, for example
          // if the auth hash differs from the one used at add time.
          awsSqsClient = FindClientByQueueUrl(queueUrl);
        }
        if (awsSqsClient != null && !m_queueUrlToProviderUrls.ContainsKey(queueUrl) && m_sqsClientToQueueUrls.TryGetValue(awsSqsClient, out var clientUrls))
        {
          clientUrls.Remove(queueUrl);
          // This client's last queue is gone: its handlers are detached, it is disposed and its
          // region/auth entries are dropped, so a later add creates a new client.
          if (clientUrls.Count == 0)
          {
            m_sqsClientToQueueUrls.Remove(awsSqsClient);
            awsSqsClient.AfterResponseEvent -= OnAfterResponseEvent;
            awsSqsClient.ExceptionEvent -= OnExceptionEvent;
            awsSqsClient.Dispose();

            if (m_sqsClientToRegionAuthKey.TryGetValue(awsSqsClient, out string regionKey))
            {
              m_sqsClientToRegionAuthKey.Remove(awsSqsClient);
              m_regionAuthParamsHashToSqsClient.Remove(regionKey);
            }
          }
        }
      }
    }

    protected override void ProcessMessage(string message)
    {
      try
      {
        // Each record becomes bucket/object key, the form GetWatchedUrlkey gives config URLs; for
        // bucket cfg and key app.json, UpdateCache gets cfg/app.json. A parse failure is caught,
        // and the receive loop still deletes the message.
        Amazon.S3.Util.S3EventNotification notificationEvent = Amazon.S3.Util.S3EventNotification.ParseJson(message);
        foreach (var record in notificationEvent.Records)
        {
          string objKey = record.S3.Bucket.Name + "/" + record.S3.Object.Key;
          UpdateCache(objKey);
        }
      }
      catch (Exception)
      {
        if (ProviderConfig.m_bTraceLevelPublic)
        {
        }
      }
    }

    // Returns the right client based on the ProviderURL origin
    // This may create a new SQS client
    private AmazonSQSClient GetAwsSqsClient(ProviderUrl providerUrl)
    {
      // Reuses the client stored for the region/auth key or creates and stores one; an empty
      // region leaves the endpoint to the SDK defaults.
      string regionAuthKey = GetRegionAuthParamsKey(providerUrl, out string region);
      if (!m_regionAuthParamsHashToSqsClient.TryGetValue(regionAuthKey, out var client))
      {
        var awsAuth = (AwsUrlAuth)AwsUrlAuth.GetAuthentication(providerUrl.AuthParameters, region);
        client = string.IsNullOrEmpty(region) ? new AmazonSQSClient(awsAuth.Credentials) : new AmazonSQSClient(awsAuth.Credentials, Amazon.RegionEndpoint.GetBySystemName(region));
        m_regionAuthParamsHashToSqsClient[regionAuthKey] = client;
      }

      // AddProviderUrl adds the client to m_sqsClientToQueueUrls right after this call, so
      // handlers are attached once per client.
      if (!m_sqsClientToQueueUrls.ContainsKey(client))
      {
        client.AfterResponseEvent += OnAfterResponseEvent;
        client.ExceptionEvent += OnExceptionEvent;
      }

      if (!m_sqsClientToRegionAuthKey.ContainsKey(client))
      {
        m_sqsClientToRegionAuthKey[client] = regionAuthKey;
      }

      return client;
    }

    private AmazonSQSClient FindClientByQueueUrl(string queueUrl)
    {
      foreach (var kvp in m_sqsClientToQueueUrls)
      {
        if (kvp.Value.Contains(queueUrl))
          return kvp.Key;
      }
      return null;
    }

    private static void AddProviderUrlToDictionary(Dictionary<string, HashSet<ProviderUrl>> dictionary, string key, ProviderUrl value)
    {
      if (!dictionary.TryGetValue(key, out var set))
      {
        set = new HashSet<ProviderUrl>();
        dictionary[key] = set;
      }

      set.Add(value);
    }

    private async Task ReceiveMessagesAsync(AmazonSQSClient sqsClient, string queueUrl, CancellationToken token = default)
    {
      // 20 seconds and 10 messages are the SQS long-poll maxima, so each call waits up to 20
      // seconds for up to 10 messages.
      var request = new ReceiveMessageRequest(queueUrl)
      {
        WaitTimeSeconds = 20,
        MaxNumberOfMessages = 10
      };
      var messagesToDelete = new List<DeleteMessageBatchRequestEntry>();

      int backoffMs = 1000;

      while (!token.IsCancellationRequested)
      {
        try
      {
        var response = await sqsClient.ReceiveMessageAsync(request, token).ConfigureAwait(false);
        messagesToDelete.Clear();

        foreach (var message in response.Messages)
        {
          // Processing errors are ignored and the message is still queued for deletion, so a bad
          // message is not redelivered.
          try { ProcessMessage(message.Body); } catch { }
          messagesToDelete.Add(new DeleteMessageBatchRequestEntry(message.MessageId, message.ReceiptHandle));
        }

        if (messagesToDelete.Count > 0)
        {
          // Deletion follows processing; if it fails, the messages reappear after their visibility
          // timeout and are processed again. The 10-entry maximum fits the batch limit.
          await sqsClient.DeleteMessageBatchAsync(
            new DeleteMessageBatchRequest(queueUrl, messagesToDelete),
            token
          ).ConfigureAwait(false);

          messagesToDelete.Clear();
        }

        backoffMs = 1000; // Reset backoff after a successful loop benefits lightly loaded service
      }
      catch (OperationCanceledException)
      {
        // Cancellation from RemoveProviderUrl ends the loop, including a TaskCanceledException
        // thrown by the SDK calls.
        break;
      }
      catch
      {
        try { await Task.Delay(backoffMs, token).ConfigureAwait(false); }
        catch (OperationCanceledException) { break; }
        // Any other error waits, then doubles the delay up to 30 s: 1000, 2000, 4000, 8000, 16000,
        // then 30000 ms.
        backoffMs = Math.Min(backoffMs * 2, 30000);
      }
      }
    }
    
    // Returns the url key used by m_watchedConfigUrls
    private string GetWatchedUrlkey(ProviderUrl providerUrl)
    { 
      // Config URLs key as bucket/config, matching the S3 record keys built in ProcessMessage;
      // secrets key by SecretId; others key by their unique id.
      if (providerUrl is AwsConfigUrl awsConfigUrl)
        return awsConfigUrl.BucketName + "/" + awsConfigUrl.ConfigName;

      if (providerUrl is AwsSecretUrl awsSecretUrl && awsSecretUrl.SecretId != null)
        return awsSecretUrl.SecretId;

      return providerUrl.UrlProviderUniqueID;
    }

    private static string GetRegionAuthParamsKey(ProviderUrl providerUrl, out string region)
    { 
      string queueUrl = providerUrl.m_changeNotificationMeta["QUEUEURL"];

      // Parse region from SQS URL
      // https://sqs.<REGION_NAME>.amazonaws.com/<AWS_ACCOUNT_ID>/<QUEUE_NAME>
      // Treat the URL as single unit and be robust to future changes, use code below to parse it.
      // Example: sqs.us-east-1.amazonaws.com -> us-east-1
      region = null;

      // Parse once
      if (Uri.TryCreate(queueUrl, UriKind.Absolute, out var uri))
      {
        var host = uri.Host.Split('.'); // ["sqs","<REGION_NAME>","amazonaws","com"]
        // Hosts whose first label is not sqs, such as custom endpoints, leave region null, and the
        // URL's own RegionName is used instead.
        if (host.Length >= 3 && string.Equals(host[0], "sqs", StringComparison.OrdinalIgnoreCase))
        {
          region = host[1]; // e.g., us-west-2
        }
      }

      region ??= (providerUrl as AwsConfigUrl)?.RegionName ?? (providerUrl as AwsSecretUrl)?.RegionName ?? null;

      // map all default regions to a common string to mark it as client without explicit region set
      string regionKey = string.IsNullOrEmpty(region) ? "aws_region_default" : region;

      string authKey = AwsUrlAuth.GetAuthParamsHashString(providerUrl.AuthParameters);
      // Region us-east-1 with auth hash H gives us-east-1|H, and no region gives
      // aws_region_default|H, so different credentials in one region get separate clients.
      return regionKey + '|' + authKey;
    }

    private void OnAfterResponseEvent(object sender, Amazon.Runtime.ResponseEventArgs args)
    {}
    
    private void OnExceptionEvent(object sender, Amazon.Runtime.ExceptionEventArgs args)
    {
      if (ProviderConfig.m_bTraceLevelPrivate)
      {
      }
    }
  }
}
