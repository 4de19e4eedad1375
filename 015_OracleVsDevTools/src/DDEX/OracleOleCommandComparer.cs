/*
 * Orders commands by numeric command id first and breaks ties by comparing group GUIDs, so equal
 * ids in different groups stay distinct.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data;

namespace Oracle.VsDevTools.DDEX
{
	internal class OracleOleCommandComparer : IComparer<OleCommand>
	{
		public OracleOleCommandComparer() { }
		#region IComparer<OleCommand> Members

		public int Compare(OleCommand cmd1, OleCommand cmd2)
		{
			int iCmdId1 = cmd1.CommandId;
			int iCmdId2 = cmd2.CommandId;
			if (iCmdId1 > iCmdId2)
			{
				return 1;
			}
			else if (iCmdId1 < iCmdId2)
			{
				return -1;
			}
			return cmd1.GroupGuid.CompareTo(cmd2.GroupGuid);
		}

		#endregion
	}
}
