/*
 * Obtains a Kerberos service ticket with Kerberos.NET and returns its encoded AP-REQ bytes, with
 * the session key as an out value. Authenticate parses a krb5 config file and builds a client. It
 * chooses a credential cache, requests the ticket synchronously, and disposes the client and any
 * trace logger on success or failure.
 */
using System;
using Kerberos.NET;
using Kerberos.NET.Client;
using Kerberos.NET.Configuration;
using Kerberos.NET.Credentials;
using Kerberos.NET.Logging;
using Kerberos.NET.Transport;
using Microsoft.Extensions.Logging;
using System.IO;
using OracleInternal.Common;

namespace Oracle.ManagedDataAccess.Kerberos
{
    class AnoKerberos
    {

        internal AnoKerberos()
        {


        }


        /// <summary>
        /// On failure kkey stays null, and the exception is traced and rethrown.
        /// </summary>
        internal static byte[] Authenticate(string KRB5Conf,
                                                  string KRB5CCName,
                                                  string SN,
                                                  string Host,
                                                  out byte[] kkey)
        {
            KerberosClient client = null;
            Krb5Config config = null;
            ApplicationSessionContext sgc = null;
            kkey = null;
            ILoggerFactory logger = null;

            try
            {

                if (ProviderConfig.m_bTraceLevelNetwork)
                {
                    // Forwards each Kerberos.NET log entry to the network trace; with tracing off,
                    // logger stays null and the client gets no logger.
                    logger = new KerberosDelegateLogger((level, category, id,
                        scopeState, logState, exception, log) =>
                        {
                            Trace.Write(OracleTraceLevel.Network,
                                OracleTraceTag.NET, // Tag.NET
                                OracleTraceClassName.K5NET,
                                OracleTraceFuncName.Authenticate,
                                $"[{level}] {log} {exception}");
                        });
                }

                // The case-insensitive prefix strip turns "FILE:/tmp/krb5cc_1000" (or "file:…")
                // into the bare path "/tmp/krb5cc_1000".
                if (KRB5CCName.StartsWith("FILE:",
                      StringComparison.InvariantCultureIgnoreCase))
                {
                    KRB5CCName = KRB5CCName.Substring(5);
                }

                if (KRB5Conf.StartsWith("FILE:",
                    StringComparison.InvariantCultureIgnoreCase))
                {
                    KRB5Conf = KRB5Conf[5..];
                }

                // A missing or unreadable file throws here and reaches the catch block.
                config = Krb5Config.Parse(File.ReadAllText(KRB5Conf));
                client = new KerberosClient(config, logger);

                // This is a static setting, so it applies to every TcpKerberosTransport in the
                // process, not only this client.
                TcpKerberosTransport.MaxPoolSize = 10000;
                // Clears the Forwardable flag so requested tickets are not forwardable.
                client.AuthenticationOptions &= ~AuthenticationOptions.Forwardable;


                // An "MSLSA" prefix selects the Windows LSA cache; any other value is treated as a
                // ticket cache file path.
                if (KRB5CCName.StartsWith("MSLSA", StringComparison.InvariantCultureIgnoreCase))
                {
                    client.Cache = new LsaCredentialCache(config);
                }
                else
                {
                    client.Cache = new Krb5TicketCache(KRB5CCName);
                }

                // Blocks on the async call. SN "oracle" and Host "db1" give the principal
                // "oracle/db1".
                sgc=client.GetServiceTicket(new RequestServiceTicket()
                {
                    ServicePrincipalName = SN + "/" + Host
                }).GetAwaiter().GetResult();

                // kkey is assigned only after the ticket arrives.
                kkey = sgc.SessionKey.KeyValue.ToArray();

                return sgc.ApReq.EncodeApplication().ToArray();
            }

            catch (Exception e)
            {
                if (ProviderConfig.m_bTraceLevelNetwork)
                {
                    Trace.Write(OracleTraceLevel.Network,
                                OracleTraceTag.NET, // Tag.NET
                                OracleTraceClassName.K5NET,
                                OracleTraceFuncName.Authenticate,
                                "Kerberos authentication failed : " + e.ToString());
                }

                // A bare throw keeps the original stack trace.
                throw;

            }
            finally
            {
                if(logger != null)
                {
                    logger.Dispose();
                }

                client?.Dispose();
            }
           
        }


       

    }
}
