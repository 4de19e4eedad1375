/*
 * Represents a TIMESTAMP value and adds its seconds precision to the reported type name. The
 * precision is read on demand from the target VM through the field that the value's TIMESTAMP type
 * exposes, and cached after the first success.
 */
namespace Oracle.VsDevTools
{
	/// <summary>
	/// This class represents a TIMESTAMP value in the target VM
	/// </summary>
	internal class JDWPPlsqlTimeStampValue : JDWPPlsqlValue
	{
		private int? m_nSecondsPrecision;

		internal JDWPPlsqlTimeStampValue(JDWPVirtualMachine virtualMachine, byte[] id) :
			base(virtualMachine, id, JDWPTypeEnum.TIMESTAMP)
		{
		}

		/// <summary>
		/// Example: a base type name T with a seconds precision of 6 is returned as "T(6)".
		/// </summary>
		internal override bool GetTypeName(out string strTypeName)
		{
			bool bReturn = false;

			strTypeName = string.Empty;

			if(base.GetTypeName(out strTypeName))
			{
				if(InitSecondsPrecsionField())
				{
					int? nSecondsPrecision = m_nSecondsPrecision;

					// A zero or negative precision leaves the base name unchanged.
					if(nSecondsPrecision > 0 && nSecondsPrecision.HasValue)
					{
						strTypeName = string.Format("{0}({1})", strTypeName, m_nSecondsPrecision);
					}
				}
				// Success depends only on the base name, so a failed precision lookup still
				// returns true with the bare name.
				bReturn = true;
			}

			return bReturn;
		}

		/// <summary>
		/// Once a precision has been cached, later calls return true without contacting the VM. Any
		/// failed step leaves it unset and returns false, so the next call tries again.
		/// </summary>
		internal bool InitSecondsPrecsionField()
		{
			bool bReturn = m_nSecondsPrecision.HasValue;
			
			if(!bReturn)
			{
				JDWPType type;

				if(this.GetJDWPType(out type))
				{
					JDWPPlsqlTimeStampType timestampType = type as JDWPPlsqlTimeStampType;

					if(timestampType != null)
					{
						JDWPField fldSecondsPrecision = timestampType.SecondsPrecisionField;
						if(fldSecondsPrecision != null)
						{
							// ObjectReference GetValues request for a single field of this object,
							// identified by its object ID and the field ID.
							JDWPCommand getSecondsPrecisionCmd = new JDWPCommand((byte)JDWPCommand.CommandSet.OBJECTREFERENCE, (byte)ObjRefCmdSet.GETVALUES);
							JDWPMessageWriter getSecondsPrecisionCmdWriter = getSecondsPrecisionCmd.DataWriter;

							getSecondsPrecisionCmdWriter.WriteData(m_id);
							getSecondsPrecisionCmdWriter.WriteData(1); // only one field is presented
							getSecondsPrecisionCmdWriter.WriteData(fldSecondsPrecision.ID);
							
							JDWPReply getSecondsPrecisionCmdReply;

							if(m_virtualMachine.ExecuteCommand(getSecondsPrecisionCmd, out getSecondsPrecisionCmdReply))
							{
								JDWPMessageReader getNameCmdReader = getSecondsPrecisionCmdReply.DataReader;

								int nCountOfValues;
								JDWPTag tag;
								int nSecondsPrecision;

								// The reply must be read in order as a value count, a tag and an
								// int; the value is accepted only when the tag is INT.
								if(getNameCmdReader.ReadData(out nCountOfValues) 
									&& getNameCmdReader.ReadData(out tag) 
									&& getNameCmdReader.ReadData(out nSecondsPrecision))
								{
									if(tag == JDWPTag.INT)
									{
										m_nSecondsPrecision = nSecondsPrecision;
										bReturn = true;
									}
								}
							}
						}
					}
				}
			}

			return bReturn;
		}
	}
}
