/*
 * Defines the fixed property-name strings for a queue propagation, each holding its own identifier
 * text, as static fields of a struct with no other members.
 */
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
	public struct OracleUILAQPropagationPropertyNames
	{
		public static string DestQueue = "DestQueue";
		public static string DestDB = "DestDB";
		public static string StartTime = "StartTime";
		public static string Duration = "Duration";
		public static string NextTime = "NextTIme";
		public static string Latency = "Latency";
	}
}
