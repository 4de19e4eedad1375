/*
 * Watches Azure Service Bus queues or topic subscriptions for change notifications about provider
 * URLs, and invalidates cache entries when a notification arrives. AddProviderUrl reuses or
 * creates one ServiceBusClient per host, creates a processor for the entity named in the URL's
 * change-notification metadata, files it under a cache key and starts it. The cache key is the
 * ConnectionKey for config URLs and the SecretId otherwise; add, remove and lookup all derive it
 * the same way so they stay consistent. Messages flow from MessageHandler into ProcessMessage,
 * which calls UpdateCache, and processor errors go to the cache's trace method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Azure;
using OracleInternal.Common;
using System.Text.Json;
using Azure.Messaging.ServiceBus;
using System.Text.Json.Nodes;


namespace Oracle.ManagedDataAccess.Azure
{
    internal class AzureWatcher: OracleInternal.Common.AbstractURLWatcher
    {
        private string? m_serviceBusConnStr;
        /// <summary>
        /// Groups the processors created on each client.
        /// </summary>
        private Dictionary<ServiceBusClient, HashSet<ServiceBusProcessor>> ClientsToProcessors;
        /// <summary>
        /// One processor per cache key; a later AddProviderUrl with the same key overwrites the
        /// entry.
        /// </summary>
        private Dictionary<string, ServiceBusProcessor> ConnectionKeyToProcessors;
        /// <summary>
        /// One client per Service Bus host, so URLs on the same host share a connection.
        /// </summary>
        private Dictionary<string, ServiceBusClient> HostToClient;


        internal AzureWatcher (OracleInternal.ConnectionPool.UrlProviderCache cache) : base(cache)
        {
            this.ClientsToProcessors = new Dictionary<ServiceBusClient, HashSet<ServiceBusProcessor>>();
            this.ConnectionKeyToProcessors = new Dictionary<string, ServiceBusProcessor>();
            this.HostToClient = new Dictionary<string, ServiceBusClient>();
        }
        
        
        public override void AddProviderUrl(OracleInternal.Common.ProviderUrl providerUrl)
        {
            string serviceHost = providerUrl.m_changeNotificationMeta["SERVICE_BUS_HOST"];
            ServiceBusClient? client = null;
            ServiceBusProcessorOptions? processorOptions;
            ServiceBusProcessor? processor = null;
            string? cacheKey;

            if (this.HostToClient.ContainsKey(serviceHost))
            {
                client = this.HostToClient[serviceHost];
            }
            else
            {
                // Credentials come from this URL's auth parameters only when a new client is
                // built; later URLs on the same host reuse the first client and its credential.
                AzureUrlAuth urlAuth = (AzureUrlAuth)AzureUrlAuth.GetAuthentication(providerUrl.AuthParameters!);
                try
                {
                    // Uses AMQP carried over WebSockets instead of raw AMQP.
                    ServiceBusClientOptions clientOptions = new ServiceBusClientOptions
                    {
                        TransportType = ServiceBusTransportType.AmqpWebSockets
                    };
                    client = new ServiceBusClient(serviceHost, urlAuth.CredentialProvider, clientOptions);
                    this.HostToClient[serviceHost] = client;
                }
                catch (Exception ex)
                {
                    throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_URL_PARAMETER, "SERVICE_BUS_HOST"), ex);
                }
            }

            processorOptions = new ServiceBusProcessorOptions();

            // Topic and subscription take precedence; a queue is used only when either of them is
            // absent.
            if (providerUrl.m_changeNotificationMeta.ContainsKey("SERVICE_BUS_TOPIC") && providerUrl.m_changeNotificationMeta.ContainsKey("SERVICE_BUS_SUBSCRIPTION"))
            {
                try
                {
                    string topicName = providerUrl.m_changeNotificationMeta["SERVICE_BUS_TOPIC"];
                    string subscriptionName = providerUrl.m_changeNotificationMeta["SERVICE_BUS_SUBSCRIPTION"];
                    processor = client.CreateProcessor(topicName, subscriptionName, processorOptions);
                }
                catch (Exception ex)
                {
                    throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_URL_PARAMETER, "SERVICE_BUS_TOPIC, SERVICE_BUS_SUBSCRIPTION"), ex);
                }
            }
            else if (providerUrl.m_changeNotificationMeta.ContainsKey("SERVICE_BUS_QUEUE"))
            {
                try
                {
                    string queueName = providerUrl.m_changeNotificationMeta["SERVICE_BUS_QUEUE"];
                    processor = client.CreateProcessor(queueName, processorOptions);
                }
                catch (Exception ex)
                {
                    throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.CONFIG_INVALID_URL_PARAMETER, "SERVICE_BUS_QUEUE"), ex);
                }
            }

            // Neither a complete topic/subscription pair nor a queue was given, so registration
            // fails, although a newly built client has already been cached by this point.
            if (processor == null)
            {
                throw new OracleException(ResourceStringConstants.CONFIG_CHANGE_NOTIF_REG_FAILED, string.Empty, string.Empty,
                    OracleStringResourceManager.GetErrorMesgWithErrCode(ResourceStringConstants.CONFIG_CHANGE_NOTIF_REG_FAILED, Array.Empty<string>()), -1);
            }

            // Any provider URL that is neither a ConfigUrl nor a SecretUrl makes this cast throw
            // InvalidCastException.
            cacheKey = (providerUrl is OracleInternal.Common.ConfigUrl) ? providerUrl.ConnectionKey : ((OracleInternal.Common.SecretUrl)providerUrl).SecretId!;

            AddProcessor(cacheKey, client, processor);

            // Several provider URLs can share one cache key, so each key holds a set.
            if (!m_watchedConfigUrls.ContainsKey(cacheKey))
            {
                m_watchedConfigUrls[cacheKey] = new HashSet<OracleInternal.Common.ProviderUrl>();
            }

            m_watchedConfigUrls[cacheKey].Add(providerUrl);

            // Both handlers are attached before processing starts, because the Service Bus
            // processor refuses to start without them.
            processor.ProcessMessageAsync += MessageHandler;
            processor.ProcessErrorAsync += ErrorHandler;
            processor.StartProcessingAsync();
        }


        public override void RemoveProviderUrl(OracleInternal.Common.ProviderUrl providerUrl)
        {
            // Unknown URLs are ignored rather than treated as errors.
            if (!IsProviderUrlWatched(providerUrl))
            {
                return;
            }

            string cacheKey = (providerUrl is OracleInternal.Common.ConfigUrl) ? providerUrl.ConnectionKey : ((OracleInternal.Common.SecretUrl)providerUrl).SecretId!;

            // The processor is dropped from the key map and closed before the URL leaves the
            // watched set.
            if (this.ConnectionKeyToProcessors.ContainsKey(cacheKey))
            {
                ServiceBusProcessor processor = this.ConnectionKeyToProcessors[cacheKey];
                this.ConnectionKeyToProcessors.Remove(cacheKey);
                processor.CloseAsync();
            }

            // The key's set stays in the dictionary even when it becomes empty.
            this.m_watchedConfigUrls[cacheKey].Remove(providerUrl);
        }


        public override bool IsProviderUrlWatched(OracleInternal.Common.ProviderUrl providerUrl)
        {
            string cacheKey = (providerUrl is OracleInternal.Common.ConfigUrl) ? providerUrl.ConnectionKey : ((OracleInternal.Common.SecretUrl)providerUrl).SecretId!;

            // True only when the key exists and this exact URL is in its set.
            return this.m_watchedConfigUrls.ContainsKey(cacheKey) && this.m_watchedConfigUrls[cacheKey].Contains(providerUrl);
        }


        private async Task MessageHandler(ProcessMessageEventArgs args)
        {
            // If ProcessMessage throws, CompleteMessageAsync is never reached.
            ProcessMessage(args.Message.Body.ToString()); 
            await args.CompleteMessageAsync(args.Message);
        }


        protected override void ProcessMessage(string message)
        {
            string configUrl;

            // Expects a JSON body with a data.key string; a missing node makes the later access
            // throw.
            JsonNode data = JsonNode.Parse(message)!["data"]!;
            configUrl = data!["key"]!.ToString();
            // Keeps only the first path segment plus a slash: "app/password" gives "app/", and
            // "abc" gives "abc/".
            string cacheKey = configUrl.Split('/')[0] + "/";       // the entire username/password cache must be deleted if a password is updated
            UpdateCache(cacheKey);
        }

        /// <summary>
        /// True when a key of two or three segments ends in PASSWORD or PROXY PASSWORD, ignoring
        /// case: "app/sub/Password" is true, but "app/password/x" is false.
        /// </summary>
        private bool isPasswKey(string key)
        {
            string[] keyParts = key.Split('/');
            if (keyParts.Length == 2)
            {
                string passwordKey = keyParts[1].ToUpperInvariant();
                if (string.Equals(passwordKey, "PASSWORD") || string.Equals(passwordKey, "PROXY PASSWORD")) {
                    return true;
                }
            }
            else if (keyParts.Length == 3)
            {
                string passwordKey = keyParts[2].ToUpperInvariant();
                if (string.Equals(passwordKey, "PASSWORD") || string.Equals(passwordKey, "PROXY PASSWORD")) {
                    return true;
                }
            }

            return false;
        }


        private Task ErrorHandler(ProcessErrorEventArgs args)
        {
            // Only logs the error; the returned completed task lets the processor continue.
            m_cache.TraceAzureMessageError(args.ErrorSource.ToString(), args.FullyQualifiedNamespace.ToString(), args.EntityPath.ToString(), args.Exception.ToString());
            
            return Task.CompletedTask;
        }


        /// <summary>
        /// Registers the processor under both its client and the given cache key.
        /// </summary>
        private void AddProcessor(string connectionKey, ServiceBusClient client, ServiceBusProcessor processor)
        {
            if (this.ClientsToProcessors.ContainsKey(client))
            {
                this.ClientsToProcessors[client].Add(processor);
            }
            else
            {
                HashSet<ServiceBusProcessor> processors = new HashSet<ServiceBusProcessor>();
                processors.Add(processor);
                this.ClientsToProcessors[client] = processors;
            }

            this.ConnectionKeyToProcessors[connectionKey] = processor;
        }
    }
}
