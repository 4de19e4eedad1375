using System;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// A restriction of a given type and value.
	/// </summary>
	public class OracleDDEXRestriction
	{
		/// <summary>
		/// Type of restiction
		/// </summary>
		internal OracleDDEXRestrictionType m_vRestrictionType;
		/// <summary>
		/// Value of restriction
		/// </summary>
		internal object m_vRestriction;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="type">type of restriction being represented</param>
		/// <param name="restriction">the value of the restriction</param>
		public OracleDDEXRestriction(OracleDDEXRestrictionType type, object restriction)
		{
			// Both values are stored as given, and null is accepted. Nothing here ties the value's
			// runtime type to the restriction type.
			m_vRestrictionType = type;
			m_vRestriction = restriction;
		}
	}
}
