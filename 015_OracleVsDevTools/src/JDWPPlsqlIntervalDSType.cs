/*
 * Describes the PL/SQL INTERVAL DAY TO SECOND type and, after base initialization has loaded the
 * type's fields, keeps the two fields that hold day precision and second precision. Create
 * succeeds only when both fields are found.
 */
using System;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// This class represents a INTERVAL DAY TO SECOND type in the target VM.
	/// </summary>
	internal class JDWPPlsqlIntervalDSType : JDWPPlsqlType
	{
		private JDWPField m_daysPrecisionField;
		private JDWPField m_secondsPrecisionField;

		internal JDWPField DaysPrecisionField
		{
			get
			{
				return m_daysPrecisionField;
			}
		}

		internal JDWPField SecondsPrecisionField
		{
			get
			{
				return m_secondsPrecisionField;
			}
		}

		private JDWPPlsqlIntervalDSType(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status) :
            base(virtualMachine, typeTag, id, "L$Oracle/Builtin/INTERVAL_DAY_TO_SECOND;", status, JDWPTypeEnum.INTERVALDS)
        {}

		internal static bool Create(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status, out JDWPPlsqlIntervalDSType type)
		{
			type = new JDWPPlsqlIntervalDSType(virtualMachine, typeTag, id, status);
			return type.Initialize();
		}

		/// <summary>
		/// Field names are matched ignoring case; if either field is missing the method returns
		/// false, though a field that was found stays set.
		/// </summary>
		protected override bool InitializeType()
		{
			bool bReturn = false;

			if(base.InitializeType())
			{
				foreach(JDWPField field in m_lstFields)
				{
					if(field.Name.Equals("_daysPrecision", StringComparison.OrdinalIgnoreCase))
					{
						m_daysPrecisionField = field;
					}
					else if(field.Name.Equals("_secondsPrecision", StringComparison.OrdinalIgnoreCase))
					{
						m_secondsPrecisionField = field;
					}

					// Checking inside the loop stops the scan as soon as both fields are known.
					if(m_daysPrecisionField != null && m_secondsPrecisionField != null)
					{
						bReturn = true;
						break;
					}
				}
			}

			return bReturn;
		}
	}
}
