/*
 * Opens the internal connection by calling OpenInternal, wrapped in public-level entry and exit
 * tracing. When the OpenTelemetry check passes and open/close tracing is set to AllOpenClose, it
 * also wraps the call in an activity span. Each failure path stops that span with the exception it
 * caught, and finally stops it again without one. If a pooled connection with a URL-type
 * connection string fails with error 1017, it retries once. The retry fetches fresh connection
 * info from the provider and, if only the passwords differ, reopens with them.
 */
using System;
using System.Data.Common;
using System.Text; // StringBuilder
using System.Data.SqlTypes; //SqlDateTime
using OracleInternal.Network;
using OracleInternal.TTC;
using OracleInternal.Common;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.OpenTelemetry;

namespace OracleInternal.ServiceObjects
{
  internal partial class OracleConnectionInternal
  {
    //
    //  Open
    //
    //  Purpose: to allow user to explicietly open a connection
    //
    public void Open()
    {
      OracleInternal.Common.Tracing.Start();
      if (ProviderConfig.m_bTraceLevelPublic)
        Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Entry,
          OracleTraceClassName.OracleConnection, OracleTraceFuncName.Open,
          TraceObj);

      // The span is kept both locally and in m_activityForOpen; finally resets the field to null
      // once the span is stopped.
      object activityForOpen = null;
      // Evaluated once, so the start and every later stop test use the same answer.
      bool isMeltalinOpenTelemetryEnabled = IsMeltalinOpenTelemetryEnabled();
      if (isMeltalinOpenTelemetryEnabled && OracleCommand.OracleActivitySource.EnableOpenCloseTracing == EnableOpenCloseTracing.AllOpenClose)
      {
        activityForOpen = OracleCommand.OracleActivitySource.SpanStart(
          s_Open, (OracleConnectionImpl)null, (OracleCommandImpl)null, m_cs, null);
        m_activityForOpen = activityForOpen;
      }
      try
      {
        OpenInternal(false);
      }
      catch (AggregateException ae)
      {
        // Only the first inner exception is rethrown, so with more than one a trace line records
        // that others were dropped.
        if (ae.InnerExceptions.Count > 1 && ProviderConfig.m_bTraceLevelPublic)
        {
          Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Exit,
            OracleTraceClassName.OracleConnection, OracleTraceFuncName.Open,
            TraceObj, "Some exceptions may not have been thrown");
        }
        if (activityForOpen != null && isMeltalinOpenTelemetryEnabled && 
          OracleCommand.OracleActivitySource.EnableOpenCloseTracing == EnableOpenCloseTracing.AllOpenClose)
        {
          OracleCommand.OracleActivitySource.SpanStop(ref activityForOpen, "", 
            null, null, null, m_oracleConnectionImpl, ae.InnerExceptions[0]);
        }
        throw ae.InnerExceptions[0];
      }
      catch (OracleException e)
      {
        try
        {
          // Retry needs all three conditions. Otherwise the rethrow goes to the inner catch below,
          // which stops the span; the sibling outer catch never sees it.
          if (e.Number == 1017 && IsUrlConnStrType && m_cs.m_pooling)
          {
            // Guards the provider password cache, which must only be changed for a URL-type cached
            // provider.
            if (!ConnectionPool.ConnectionString.IsUrlConnStrType(m_connStrProviderType))
            {
              throw; // should neve happen, just making we are not removing passwords with incorrect URL types of cached providers.
            }

            // Request new Token UrlConnectionInfo:
            var urlProviderRequestType = UrlProviderRequestType.ConnectInfo;
            AbstractUrlProvider urlProvider = MELTALINUrlProviderFactory.CreateProvider(m_connStrProviderType, m_originalConnectionString, urlProviderRequestType, m_bRemoteConfigurationFiltering);
            UrlConnInfo newUrlConnInfo = (UrlConnInfo)urlProvider.GetConnectionInfo();
            // A different resulting connection string means the target changed, so new passwords
            // are not tried.
            if (!m_urlConnInfo.IsSameResultingConnStr(newUrlConnInfo))
            {
              // UrlConnInfoed may have changed, no need to try new passwords, just give up.
              throw;
            }

            // Only if we havent tried new passwords, then retry:
            if (!m_urlConnInfo.HasSamePassws(newUrlConnInfo))
            {
              // Remove passws in cached provider containing unuseable passws
              ConnectionPool.ConnectionString.UpdatePasswsInUrlProviderCache(newUrlConnInfo);

              // Use new passwords:
              OracleOpaqueString temp = m_proxy.m_cs.m_opaquePassw;
              // The current user and proxy passwords are saved so a failed retry can put them
              // back.
              OracleOpaqueString proxyTemp = m_proxy.m_cs.m_opaqueProxyPassw;
              try
              {             
                m_proxy.m_cs.m_opaquePassw = newUrlConnInfo.m_userOpaquePassw; // db user password
                m_proxy.m_cs.m_opaqueProxyPassw = newUrlConnInfo.m_proxyOpaquePassw; // db proxy password
                // This is the single retry; success falls through and adopts newUrlConnInfo as the
                // connection info from now on.
                OpenInternal(false);
              }
              catch (System.Exception)
              {
                // Remove passws in cached provider containing unuseable passws
                ConnectionPool.ConnectionString.UpdatePasswsInUrlProviderCache(m_urlConnInfo);
                // The cache is reset from the old info and the original passwords are restored
                // before rethrowing the retry's exception.
                m_proxy.m_cs.m_opaquePassw = temp;
                m_proxy.m_cs.m_opaqueProxyPassw = proxyTemp;

                throw;
              }
              // If we get this far, then use the new Token Connection Info going forward:
              m_urlConnInfo = newUrlConnInfo;
            }
            else
            {
              // The provider returned the same passwords that already failed, so retrying would
              // gain nothing.
              throw;
            }
          }
          else
          {
            throw;
          }
        }
        catch (System.Exception ex)
        {
          // Stops the span with whichever exception ended the open, either the original error or
          // the retry's error.
          if (activityForOpen != null && isMeltalinOpenTelemetryEnabled && 
            OracleCommand.OracleActivitySource.EnableOpenCloseTracing == EnableOpenCloseTracing.AllOpenClose)
          {
            OracleCommand.OracleActivitySource.SpanStop(ref activityForOpen, "", 
              null, null, null, m_oracleConnectionImpl, ex);
          }
          throw;
        }
      }
      catch (Exception ex)
      {
        if (activityForOpen != null && isMeltalinOpenTelemetryEnabled && 
          OracleCommand.OracleActivitySource.EnableOpenCloseTracing == EnableOpenCloseTracing.AllOpenClose)
        {
          OracleCommand.OracleActivitySource.SpanStop(ref activityForOpen, "", 
            null, null, null, m_oracleConnectionImpl, ex);
        }
        throw;
      }
      finally
      {
        // Stops the span with no exception, which is the normal path after a successful open or
        // retry.
        if (activityForOpen != null && 
          isMeltalinOpenTelemetryEnabled && OracleCommand.OracleActivitySource.EnableOpenCloseTracing == EnableOpenCloseTracing.AllOpenClose)
        {
          OracleCommand.OracleActivitySource.SpanStop(ref activityForOpen, "", 
            null, null, null, m_oracleConnectionImpl);
          m_activityForOpen = null;
        }
        // The exit trace is written on both success and failure, since it sits in finally.
        if (ProviderConfig.m_bTraceLevelPublic)
            Trace.Write(OracleTraceLevel.Public, OracleTraceTag.Exit,
              OracleTraceClassName.OracleConnection, OracleTraceFuncName.Open,
              TraceObj);
      }
    }
  }
} // OracleInternal.ServiceObjects
