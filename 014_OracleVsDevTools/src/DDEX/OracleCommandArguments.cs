namespace Oracle.VsDevTools.DDEX
{
	/// <summary>
	/// OracleCommandArguments allows the OracleServicesPackage objects to pass back the 
	/// argument sequence through the OracleServicesCommand execute handler.
	/// </summary>
	internal class OracleCommandArguments
	{
		// To pass in many data item ids (does not conform to the com interop model, but
		// provides a simple demo of how to handle args coming from a NS C# extension)
		public int m_vItemID;
		public object m_vArguments;
		public int[] m_vItemIDArray;

		// To return any result to the caller
		public object m_vResult;

		/// <summary>
		/// Leaves m_vItemIDArray null; the other constructor takes several ids.
		/// </summary>
		public OracleCommandArguments(int itemID, object args)
		{
			m_vItemID = itemID;
			m_vArguments = args;
		}

		/// <summary>
		/// Neither constructor sets m_vResult, so it stays null unless assigned later.
		/// </summary>
		public OracleCommandArguments(
			int itemID, 
			int[] itemIDArray, 
			object args
			)
		{
			m_vItemID = itemID;
			m_vItemIDArray = itemIDArray;
			m_vArguments = args;
		}

	}
}
