/*
 * Represents a UROWID value and reads its maximum length from the target VM on demand, using the
 * field that the value's UROWID type exposes, and caches the result.
 */
namespace Oracle.VsDevTools
{
	/// <summary>
	/// This class represents a UROWID value in the target VM
	/// </summary>
	internal class JDWPPlsqlURowidValue : JDWPPlsqlValue
	{
		private int? m_nMaxLength;

		internal JDWPPlsqlURowidValue(JDWPVirtualMachine virtualMachine, byte[] id) :
			base(virtualMachine, id, JDWPTypeEnum.UROWID)
		{
		}

		/// <summary>
		/// The cache short-circuits every call after the first success; a missing type, a missing
		/// field, a failed command or a non-INT reply returns false and leaves it unset.
		/// </summary>
		internal bool InitMaxLengthField()
		{
			bool bReturn = m_nMaxLength.HasValue;
			
			if(!bReturn)
			{
				JDWPType type;

				if(this.GetJDWPType(out type))
				{
					JDWPPlsqlURowidType urowidType = type as JDWPPlsqlURowidType;

					if(urowidType != null)
					{
						JDWPField fldMaxLength = urowidType.MaxLengthField;

						if(fldMaxLength != null)
						{
							// GetValues request with this object's ID, a count of 1 and the field
							// ID.
							JDWPCommand getMaxLengthCmd = new JDWPCommand((byte)JDWPCommand.CommandSet.OBJECTREFERENCE, (byte)ObjRefCmdSet.GETVALUES);
							JDWPMessageWriter getMaxLengthCmdWriter = getMaxLengthCmd.DataWriter;

							getMaxLengthCmdWriter.WriteData(m_id);
							getMaxLengthCmdWriter.WriteData(1); // only one field is presented
							getMaxLengthCmdWriter.WriteData(fldMaxLength.ID);
							
							JDWPReply getMaxLengthCmdReply;

							if(m_virtualMachine.ExecuteCommand(getMaxLengthCmd, out getMaxLengthCmdReply))
							{
								JDWPMessageReader getNameCmdReader = getMaxLengthCmdReply.DataReader;

								int nCountOfValues;
								JDWPTag tag;
								int nMaxLength;

								// The reply is read as a value count, a tag and an int, in that
								// order.
								if(getNameCmdReader.ReadData(out nCountOfValues) && getNameCmdReader.ReadData(out tag) && getNameCmdReader.ReadData(out nMaxLength))
								{
									if(tag == JDWPTag.INT)
									{
										m_nMaxLength = nMaxLength;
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
