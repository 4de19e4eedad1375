#region Using Directives

using System.Windows.Forms;

#endregion

namespace Oracle.VsDevTools
{
	/// <summary>
	/// <para>Data grid that exposes its message processing.</para> 
	/// </summary>
	public class OracleUIVDataGrid : DataGrid
	{
		#region Constructors and Destructor
		/// <summary>
		/// Class Constructor
		/// </summary>
		public OracleUIVDataGrid()
		{
		}
		#endregion

		#region Interface

		/// <summary>
		/// method for making public the protected WndProc.
		/// </summary>
		/// <param name="m">message.</param>
		public void CallWndProc(ref Message m)
		{
            // Lets a hosted editor hand key messages to the grid's own handling, which a control
            // outside the class cannot reach.
            WndProc(ref m);
		}

		#endregion
	}
}
