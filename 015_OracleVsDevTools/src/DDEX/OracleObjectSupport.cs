/*
 * Serves the provider's data object type definitions with the marker for the running Visual Studio
 * version removed. The base stream is read and rewritten only on the first call, and the resulting
 * bytes are cached for every later call.
 */
using System;
using Microsoft.VisualStudio.Data;
using System.IO;

namespace Oracle.VsDevTools.DDEX
{
	internal class OracleObjectSupport : DataObjectSupport
	{
		/// <summary>
		/// Constructor for OracleObjectSupport. The instance is tied to the Oracle provider.
		/// </summary>
		public OracleObjectSupport()
			: base("Oracle.VsDevTools.src.OracleVsObjects.ddex_provider.OracleObjectSupport", typeof(OracleObjectSupport).Assembly)
		{
		}

		/// <summary>
		/// Stays null until the first GetDataObjectTypes call. After that it holds the rewritten
		/// bytes, shared by all instances because it is static.
		/// </summary>
		static byte[] s_vObjectsMemoryStreamBuffer;

		public override Stream GetDataObjectTypes()
		{
			if (s_vObjectsMemoryStreamBuffer == null)
			{
				StreamReader stmReader = new StreamReader(base.GetDataObjectTypes());
				string strObjectSupports = stmReader.ReadToEnd();
				string strVSVersionToReplace;
				if (OracleProviderUtilities.VisualStudioVersion == RunningVSVersion.VSVersion8)
					strVSVersionToReplace = "_VS_VERSION_2005";
				else
					strVSVersionToReplace = "_VS_VERSION_2008";
				// Only the marker for the running version is removed. Text tagged with the other
				// version's marker stays as it is.
				strObjectSupports = strObjectSupports.Replace(strVSVersionToReplace, "");


				MemoryStream stmObjectSupports = new MemoryStream();
				StreamWriter stmWriter = new StreamWriter(stmObjectSupports);
				stmWriter.Write(strObjectSupports);
				stmWriter.Flush();

				s_vObjectsMemoryStreamBuffer = stmObjectSupports.ToArray();
			}

			return new MemoryStream(s_vObjectsMemoryStreamBuffer);
		}
	}
}
