/*
 * Defines the fixed property-name strings for a queue subscriber, each equal to its own field
 * name, as static fields of a struct with no other members.
 */
using System.Data;
using System.Runtime.CompilerServices;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
	public struct OracleUILAQSubscriberPropertyNames
	{
		public static string ConsumerName = "ConsumerName";
		public static string Address = "Address";
		public static string Rule = "Rule";
		public static string Transformation = "Transformation";
		public static string DeliveryMode = "DeliveryMode";
	}
}
