/*
 * Describes the PL/SQL TIMESTAMP WITH TIME ZONE type and, after base initialization has loaded its
 * fields, keeps the field holding second precision for value objects to read.
 */
using System;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// This class represents a TIMESTAMP_WITH_TIMEZONE type in the target VM.
	/// </summary>
	internal class JDWPPlsqlTimeStampTZType : JDWPPlsqlType
	{
		private JDWPField m_secondsPrecisionField;

		internal JDWPField SecondsPrecisionField
		{
			get
			{
				return m_secondsPrecisionField;
			}
		}

		private JDWPPlsqlTimeStampTZType(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status) :
            base(virtualMachine, typeTag, id, "L$Oracle/Builtin/TIMESTAMP_WITH_TIMEZONE;", status, JDWPTypeEnum.TIMESTAMPTZ)
        {}

		internal static bool Create(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status, out JDWPPlsqlTimeStampTZType type)
		{
			type = new JDWPPlsqlTimeStampTZType(virtualMachine, typeTag, id, status);
			return type.Initialize();
		}

		/// <summary>
		/// Returns true only if a field named _secondsPrecision (any case) exists. Without it the
		/// result is false even when base initialization succeeded.
		/// </summary>
		protected override bool InitializeType()
		{
			bool bReturn = false;

			if(base.InitializeType())
			{
				foreach(JDWPField field in m_lstFields)
				{
					if(field.Name.Equals("_secondsPrecision", StringComparison.OrdinalIgnoreCase))
					{
						m_secondsPrecisionField = field;
						bReturn = true;
						break;
					}
				}
			}

			return bReturn;
		}
	}
}
