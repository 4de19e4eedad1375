/*
 * Holds one shared set of sequence filter values, each a plain get/set tagged for the base class's
 * attribute-filtered property listing. It covers owner, name, four numeric bounds and counters,
 * and two yes/no condition values. Only the strings get explicit initial values.
 */
using System;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX
{
	internal class OracleSequencesFilterProperties : OracleCategoryFilterProperties
	{
		// Fields
		protected string m_vOwner = String.Empty;
		protected string m_vName = String.Empty;
		/// <summary>
		/// The four decimal fields have no initializer, so they start at 0 until a setter assigns
		/// them.
		/// </summary>
		protected decimal m_vMaximumValue;
		protected decimal m_vMinimumValue;
		protected decimal m_vLastNumber;
		protected decimal m_vIncrement;
		/// <summary>
		/// Both enum fields have no initializer, so they start at the enum's zero value, whichever
		/// member that is.
		/// </summary>
		protected OracleConditionValueYN m_vOrdered;
		protected OracleConditionValueYN m_vWrapped;

		// Singletons
		public static OracleSequencesFilterProperties s_vSequencesFilterProperties = new OracleSequencesFilterProperties();

		// Constructors
		protected OracleSequencesFilterProperties()
		{
		}

		/// <summary>
		/// Owner alone sets Context to 1u on its filter attribute; the other seven properties keep
		/// the attribute's default Context.
		/// </summary>
		[OracleFilterProperty(Context = 1u)]
		[OracleFilterPropertyInternalName("OWNER")]
		[OracleDisplayName("StrProperty_Owner_DisplayName")]
		public string Owner
		{
			get { return m_vOwner; }
			set { m_vOwner = value; }
		}
		[OracleFilterProperty]
		[OracleFilterPropertyInternalName("SEQUENCE_NAME")]
		[OracleDisplayName("StrProperty_Name_DisplayName")]
		public string Name
		{
			get { return m_vName; }
			set { m_vName = value; }
		}
		[OracleFilterProperty]
		[OracleFilterPropertyInternalName("MAX_VALUE")]
		[OracleDisplayName("StrProperty_SequenceMaximumValue_DisplayName")]
		public decimal MaximumValue
		{
			get { return m_vMaximumValue; }
			set { m_vMaximumValue = value; }
		}
		[OracleFilterProperty]
		[OracleFilterPropertyInternalName("MIN_VALUE")]
		[OracleDisplayName("StrProperty_SequenceMinimumValue_DisplayName")]
		public decimal MinimumValue
		{
			get { return m_vMinimumValue; }
			set { m_vMinimumValue = value; }
		}
		[OracleFilterProperty]
		[OracleFilterPropertyInternalName("LAST_NUMBER")]
		[OracleDisplayName("StrProperty_SequenceLastNumber_DisplayName")]
		public decimal LastNumber
		{
			get { return m_vLastNumber; }
			set { m_vLastNumber = value; }
		}
		[OracleFilterProperty]
		[OracleFilterPropertyInternalName("INCREMENT_BY")]
		[OracleDisplayName("StrProperty_SequenceIncrement_DisplayName")]
		public decimal Increment
		{
			get { return m_vIncrement; }
			set { m_vIncrement = value; }
		}
		/// <summary>
		/// Ordered and Wrapped use the shared yes/no condition enum rather than bool, so their
		/// values are typed as that enum in the filter listing.
		/// </summary>
		[OracleFilterProperty]
		[OracleFilterPropertyInternalName("ORDER_FLAG")]
		[OracleDisplayName("StrProperty_SequenceOrder_DisplayName")]
		public OracleConditionValueYN Ordered
		{
			get { return m_vOrdered; }
			set { m_vOrdered = value; }
		}
		[OracleFilterProperty]
		[OracleFilterPropertyInternalName("CYCLE_FLAG")]
		[OracleDisplayName("StrProperty_SequenceCycle_DisplayName")]
		public OracleConditionValueYN Wrapped
		{
			get { return m_vWrapped; }
			set { m_vWrapped = value; }
		}
	}
}
