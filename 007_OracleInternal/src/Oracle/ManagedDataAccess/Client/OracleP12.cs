/*
 * Holds P12 certificate and credential settings in one CertsAndCreds store tagged with the P12
 * format. Set checks the store's read-only flag and then delegates to Update. Update either
 * removes or registers entries for the given certificate and credential functionalities. After
 * MakeReadOnly sets that flag, Set throws. Every method returns the instance so calls can be
 * chained.
 */
using System;
using OracleInternal.ServiceObjects;
using OracleInternal.Common;

namespace Oracle.ManagedDataAccess.Client
{
	public class OracleP12
	{
		internal CertsAndCreds m_certsAndCreds = new CertsAndCreds(OracleCertsAndCredsFormatInternal.P12);

		public OracleP12()
		{
		}

		public OracleP12 Set(Byte[] data, OracleCertificateFunctionality certFunc, OracleCredentialFunctionality credFunc, OracleOpaqueString password = null)
		{
			if (m_certsAndCreds.m_bIsReadOnly)
			{
				throw new OracleException(ResourceStringConstants.OBJECT_READ_ONLY, string.Empty, string.Empty, OracleStringResourceManager.GetErrorMesgWithErrCode(ResourceStringConstants.OBJECT_READ_ONLY, "OracleP12"));
			}
			else
			{
				Update(data, certFunc, credFunc, password);
				return this;
			}
		}

		public OracleP12 Update(Byte[] data, OracleCertificateFunctionality certFunc, OracleCredentialFunctionality credFunc, OracleOpaqueString password = null)
		{
			// Null or zero-length data removes the entries for certFunc and credFunc instead of
			// storing anything.
			if (data == null || data.Length == 0)
			{
				m_certsAndCreds.RemoveCertificate(certFunc, "OracleP12");
				m_certsAndCreds.RemoveCredential(credFunc, "OracleP12");
			}
			else
			{
				CertsAndCredsMetadata metadata = new CertsAndCredsMetadata(OracleCertsAndCredsFormatInternal.P12, OracleCertsAndCredsSource.Byte, data, password);

				m_certsAndCreds.SetCertificate(certFunc, metadata);
				m_certsAndCreds.SetCredential(credFunc, metadata);
			}
			return this;
		}

		public OracleP12 MakeReadOnly()
		{
			m_certsAndCreds.MakeReadOnly();
			return this;
		}
	}
}
