using System;
using OracleInternal.Common;
using System.Runtime.InteropServices;

namespace Oracle.DataAccess.Client
{
	/// <summary>
	/// This class manages SQL Tuning Set (SQL Profile) related allocations, 
	/// in particular, this class manages the memory of the translated SQL command 
	/// that is returned in ShareStatement method when SQLTuningSet usage is enabled.
	/// This class is used in OracleCommand.ExecuteNonQuery, ExecuteReader and 
	/// ExecuteXmlReader methods.
	/// Instances of this class are stored in the StmtInf matching a process, be it either 
	/// an unmanaged command handle (when OracleCommand.BindByName=true), or TLS
	/// entry (BindByName=false)
	/// </summary>
	class STFProfileCtx
	{
		public STFProfileCtx()
		{          
		}

		internal class STFTranslatedCommandCtx
		{
			/// <summary>
			/// Ownership of the unmanaged buffer passes to this object here; IntPtr.Zero means
			/// there is nothing to free.
			/// </summary>
			internal STFTranslatedCommandCtx(string strTranslatedCmdText, IntPtr pUtf8TranslatedCmdText)
			{
				m_strTranslatedCmdText = strTranslatedCmdText; 
				m_pUtf8TranslatedCmdText = pUtf8TranslatedCmdText;
			}

			~STFTranslatedCommandCtx()
			{
				// The finalizer is the only place that releases this buffer, so the pointer must
				// come from a CoTaskMem allocation and must not be freed anywhere else while this
				// object lives.
				if (m_pUtf8TranslatedCmdText != IntPtr.Zero)
				{
					// Free the memory representing translated command text allocated during OCIESTApply call
					try
					{
						Marshal.FreeCoTaskMem(m_pUtf8TranslatedCmdText);
					}
					catch (Exception e)
					{
						// Ignore finalizer exceptions - except in debug traces
						if (ConfigBaseClass.m_TraceLevel != ConfigBaseClass.TraceLevel.Off)
							OraTrace.TraceExceptionInfo(e);
					}
					finally
					{
					// Zeroing the pointer even when the free throws means a second pass through
					// this code never frees the same address twice.
					m_pUtf8TranslatedCmdText = IntPtr.Zero;
					}
				}
			}

			/// <summary>
			/// Input command text in UTF16
			/// </summary>
			internal string m_strTranslatedCmdText;

			/// <summary>
			/// Translated command text received from the server. 
			///   In the event translation fails, m_strTranslatedCmdText 
			///   is the same as the input command text
			///   
			/// This data is returned by OCIEStApply function.
			/// This is the buffer that is supplied by the client.
			/// The memory is released in the finalizer.
			/// </summary>
			internal IntPtr m_pUtf8TranslatedCmdText;
		}

	}
}
