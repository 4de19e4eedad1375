/*
 * Declares the filterable fields of sequence entries: Owner and Name strings, four decimal bounds
 * and counters, and two flags of type OracleConditionValueYN. Each property carries a display-name
 * key, an internal name such as MAX_VALUE or CYCLE_FLAG, and the filter marker that
 * CategoryFilterProperties queries by.
 */
using System;

namespace Oracle.VsDevTools.DDEX
{
	internal class OracleSequencesFilterProperties : OracleCategoryFilterProperties
	{
		protected string m_vOwner = String.Empty;
		protected string m_vName = String.Empty;
		/// <summary>
		/// The numbers start at 0. The two flags start at the numeric value 0 of their enum.
		/// </summary>
		protected decimal m_vMaximumValue = 0;
		protected decimal m_vMinimumValue = 0;
		protected decimal m_vLastNumber = 0;
		protected decimal m_vIncrement = 0;
		protected OracleConditionValueYN m_vOrdered = 0;
		protected OracleConditionValueYN m_vWrapped = 0;

		/// <summary>
		/// Only Owner sets Context to 1. Every other property keeps the marker's default.
		/// </summary>
		[OracleDisplayName("StrProperty_Owner_DisplayName")]
		[OracleFilterPropertyInternalName("OWNER")]
		[OracleFilterProperty(Context = 0x00000001)]
		public string Owner
		{
			get
			{
				return m_vOwner;
			}
			set
			{
				m_vOwner = value;
			}
		}

		[OracleDisplayName("StrProperty_Name_DisplayName")]
		[OracleFilterPropertyInternalName("SEQUENCE_NAME")]
		[OracleFilterProperty()]
		public string Name
		{
			get
			{
				return m_vName;
			}
			set
			{
				m_vName = value;
			}
		}

		/// <summary>
		/// MaximumValue and MinimumValue are independent fields, and nothing here checks that one
		/// exceeds the other.
		/// </summary>
		[OracleDisplayName("StrProperty_SequenceMaximumValue_DisplayName")]
		[OracleFilterPropertyInternalName("MAX_VALUE")]
		[OracleFilterProperty()]
		public decimal MaximumValue
		{
			get
			{
				return m_vMaximumValue;
			}
			set
			{
				m_vMaximumValue = value;
			}
		}

		[OracleDisplayName("StrProperty_SequenceMinimumValue_DisplayName")]
		[OracleFilterPropertyInternalName("MIN_VALUE")]
		[OracleFilterProperty()]
		public decimal MinimumValue
		{
			get
			{
				return m_vMinimumValue;
			}
			set
			{
				m_vMinimumValue = value;
			}
		}

		[OracleDisplayName("StrProperty_SequenceLastNumber_DisplayName")]
		[OracleFilterPropertyInternalName("LAST_NUMBER")]
		[OracleFilterProperty()]
		public decimal LastNumber
		{
			get
			{
				return m_vLastNumber;
			}
			set
			{
				m_vLastNumber = value;
			}
		}

		[OracleDisplayName("StrProperty_SequenceIncrement_DisplayName")]
		[OracleFilterPropertyInternalName("INCREMENT_BY")]
		[OracleFilterProperty()]
		public decimal Increment
		{
			get
			{
				return m_vIncrement;
			}
			set
			{
				m_vIncrement = value;
			}
		}

		/// <summary>
		/// The property names differ from their internal names. Ordered maps to ORDER_FLAG and
		/// Wrapped to CYCLE_FLAG.
		/// </summary>
		[OracleDisplayName("StrProperty_SequenceOrder_DisplayName")]
		[OracleFilterPropertyInternalName("ORDER_FLAG")]
		[OracleFilterProperty()]
		public OracleConditionValueYN Ordered
		{
			get
			{
				return m_vOrdered;
			}
			set
			{
				m_vOrdered = value;
			}
		}

		[OracleDisplayName("StrProperty_SequenceCycle_DisplayName")]
		[OracleFilterPropertyInternalName("CYCLE_FLAG")]
		[OracleFilterProperty()]
		public OracleConditionValueYN Wrapped
		{
			get
			{
				return m_vWrapped;
			}
			set
			{
				m_vWrapped = value;
			}
		}

		/// <summary>
		/// The protected constructor leaves s_vSequencesFilterProperties as the shared instance,
		/// and its setters are seen by every user.
		/// </summary>
		protected OracleSequencesFilterProperties()
		{
		}

		public static OracleSequencesFilterProperties s_vSequencesFilterProperties = new OracleSequencesFilterProperties();
	}
}
