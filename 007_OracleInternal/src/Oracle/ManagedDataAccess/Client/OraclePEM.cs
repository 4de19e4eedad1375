/*
 * Holds PEM certificate settings in a CertsAndCreds store tagged with the PEM format; unlike the
 * P12 and SSO classes, it handles certificates only and never credentials. Set rejects calls once
 * MakeReadOnly has run and otherwise delegates to Update, which stores or removes the entry for
 * one certificate functionality. Each method returns the instance for chaining.
 */
using OracleInternal.ServiceObjects;
using OracleInternal.Common;

namespace Oracle.ManagedDataAccess.Client
{
	public class OraclePEM     // Not IOracleCertificate as OraclePEM can deliever multiple items like the cert chain
	{
		internal CertsAndCreds m_certsAndCreds = new CertsAndCreds(OracleCertsAndCredsFormatInternal.PEM);

		public OraclePEM()
		{
		}

		public OraclePEM Set(string data, OracleCertificateFunctionality certFunc, OracleOpaqueString password = null)
		{
			if (m_certsAndCreds.m_bIsReadOnly)
			{
				throw new OracleException(ResourceStringConstants.OBJECT_READ_ONLY, string.Empty, string.Empty, OracleStringResourceManager.GetErrorMesgWithErrCode(ResourceStringConstants.OBJECT_READ_ONLY, "OraclePEM"));
			}
			else
			{
				Update(data, certFunc, password);
				return this;
			}
		}

		public OraclePEM Update(string data, OracleCertificateFunctionality certFunc, OracleOpaqueString password = null)
		{
			// A null or empty string removes the certificate for certFunc rather than storing an
			// empty value.
			if (string.IsNullOrEmpty(data))
			{
				m_certsAndCreds.RemoveCertificate(certFunc, "OraclePEM");
			}
			else
			{
				CertsAndCredsMetadata metadata = new CertsAndCredsMetadata(OracleCertsAndCredsFormatInternal.PEM, OracleCertsAndCredsSource.String, data, password);

				m_certsAndCreds.SetCertificate(certFunc, metadata);
			}
			return this;
		}

		public OraclePEM MakeReadOnly()
		{
			m_certsAndCreds.MakeReadOnly();
			return this;
		}
	}
}
