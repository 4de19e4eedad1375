/*
 * Quotes an identifier or a literal by calling native OpsCon functions. The OracleConnection
 * overloads take the connection and error context handles from con.m_opoConCtx and pass them to
 * the handle overloads. Those overloads check their arguments, make the native call, and turn a
 * nonzero return into an OracleException with code 50131.
 */
using System;
using Oracle.DataAccess.Client; // OracleException

namespace Oracle.DataAccess.Client
{
	internal static class OracleDBMSAssert
	{
		internal static string EnquoteIdentifier(OracleConnection con, string identifier, bool bCapitalize = true)
		{
			if (con == null)
			{
				throw new ArgumentNullException("con");
			}
			if (con.m_opoConCtx == null)
			{
				throw new ArgumentNullException("con.m_opoConCtx");
			}
			return EnquoteIdentifier(con.m_opoConCtx.opsConCtx, con.m_opoConCtx.opsErrCtx, identifier, bCapitalize);
		}

		internal static string EnquoteIdentifier(IntPtr opsConCtx, IntPtr opsErrCtx, string identifier, bool bCapitalize = true)
		{
			if (identifier == null)
			{
				throw new ArgumentNullException("identifier");
			}
			// The identifier is checked before the handles, so a null identifier is the error
			// reported even when both handles are zero.
			if (IntPtr.Zero == opsConCtx)
			{
				throw new ArgumentNullException("opsConCtx");
			}
			if (IntPtr.Zero == opsErrCtx)
			{
				throw new ArgumentNullException("opsErrCtx");
			}
			string enquotedIdentifier = null;
			// bCapitalize is passed as 1 when true and 0 when false; only a return of 0 counts as
			// success.
			int ret = OpsCon.EnquotedName(opsConCtx, opsErrCtx, identifier, bCapitalize ? 1 : 0, out enquotedIdentifier);
			if (ret != 0)
			{
				throw new OracleException(50131, string.Empty, string.Empty, MELTALINResourceManager.GetErrorMesg(50131), 0);
			}
			return enquotedIdentifier;
		}

		/// <summary>
		/// The error context is passed by reference, so the native call may replace the caller's
		/// handle; unlike the other overloads, no handle is checked for zero here.
		/// </summary>
		internal static string EnquoteIdentifier(ref IntPtr opsErrCtx, string identifier, bool bCapitalize = true)
		{
			if (identifier == null)
			{
				throw new ArgumentNullException("identifier");
			}
			string enquotedIdentifier = null;
			int ret = OpsCon.EnquotedNameRefErrCtx(ref opsErrCtx, identifier, bCapitalize ? 1 : 0, out enquotedIdentifier);
			if (ret != 0)
			{
				throw new OracleException(50131, string.Empty, string.Empty, MELTALINResourceManager.GetErrorMesg(50131), 0);
			}
			return enquotedIdentifier;
		}

		internal static string EnquoteLiteral(OracleConnection con, string literal)
		{
			if (con == null)
			{
				throw new ArgumentNullException("con");
			}
			if (con.m_opoConCtx == null)
			{
				throw new ArgumentNullException("con.m_opoConCtx");
			}
			return EnquoteLiteral(con.m_opoConCtx.opsConCtx, con.m_opoConCtx.opsErrCtx, literal);
		}

		internal static string EnquoteLiteral(IntPtr opsConCtx, IntPtr opsErrCtx, string literal)
		{
			if (literal == null)
			{
				throw new ArgumentNullException("literal");
			}
			if (IntPtr.Zero == opsConCtx)
			{
				throw new ArgumentNullException("opsConCtx");
			}
			if (IntPtr.Zero == opsErrCtx)
			{
				throw new ArgumentNullException("opsErrCtx");
			}
			string enquotedLiteral = null;
			// Literals take no capitalization flag, and a failure throws the same code 50131 as
			// identifier quoting.
			int ret = OpsCon.EnquotedLiteral(opsConCtx, opsErrCtx, literal, out enquotedLiteral);
			if (ret != 0)
			{
				throw new OracleException(50131, string.Empty, string.Empty, MELTALINResourceManager.GetErrorMesg(50131), 0);
			}
			return enquotedLiteral;
		}
	}
}
