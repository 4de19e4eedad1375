/*
 * Serialization choices for a connection property: UserDefined, Always or Never.
 */
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Design;


namespace Oracle.VsDevTools.DDEX2
{
	internal enum OracleConnectionPropertySerializationType
		{
		UserDefined,
		Always,
		Never
		}

}
