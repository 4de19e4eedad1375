/*
 * Holds SSO certificate and credential settings in a CertsAndCreds store tagged with the SSO
 * format. Set throws once MakeReadOnly has run and otherwise delegates to Update, which removes or
 * registers entries for one certificate and one credential functionality. No password is taken or
 * stored. All methods return the instance for chaining.
 */
using System;
using OracleInternal.ServiceObjects;
using OracleInternal.Common;

namespace Oracle.ManagedDataAccess.Client
{
	public class OracleSSO
	{
		internal CertsAndCreds m_certsAndCreds = new CertsAndCreds(OracleCertsAndCredsFormatInternal.SSO);

		public OracleSSO()
		{
		}

		public OracleSSO Set(Byte[] data, OracleCertificateFunctionality certFunc, OracleCredentialFunctionality credFunc)
		{
			if (m_certsAndCreds.m_bIsReadOnly)
			{
				throw new OracleException(ResourceStringConstants.OBJECT_READ_ONLY, string.Empty, string.Empty, OracleStringResourceManager.GetErrorMesgWithErrCode(ResourceStringConstants.OBJECT_READ_ONLY, "OracleSSO"));
			}
			else
			{
				Update(data, certFunc, credFunc);
				return this;
			}
		}

		public OracleSSO Update(Byte[] data, OracleCertificateFunctionality certFunc, OracleCredentialFunctionality credFunc)
		{
			if (data == null || data.Length == 0)
			{
				m_certsAndCreds.RemoveCertificate(certFunc, "OracleSSO");
				m_certsAndCreds.RemoveCredential(credFunc, "OracleSSO");
			}
			else
			{
				// Cloning keeps later changes to the caller's array out of the stored metadata,
				// and this single metadata object backs both the certificate and the credential
				// entries.
				CertsAndCredsMetadata metadata = new CertsAndCredsMetadata(OracleCertsAndCredsFormatInternal.SSO, OracleCertsAndCredsSource.Byte, ((Byte[])data.Clone()), null);

				m_certsAndCreds.SetCertificate(certFunc, metadata);
				m_certsAndCreds.SetCredential(credFunc, metadata);
			}
			return this;
		}

		public OracleSSO MakeReadOnly()
		{
			m_certsAndCreds.MakeReadOnly();
			return this;
		}
	}
}
