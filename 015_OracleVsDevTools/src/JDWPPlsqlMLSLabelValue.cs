/*
 * Represents an MLSLABEL value and reads its maximum length from the target VM on demand, using
 * the field that the value's MLSLABEL type exposes, and caches the result.
 */
namespace Oracle.VsDevTools
{
	/// <summary>
	/// This class represents a MLSLABEL value in the target VM
	/// </summary>
	internal class JDWPPlsqlMLSLabelValue : JDWPPlsqlValue
	{
		private int? m_nMaxLength;

		internal JDWPPlsqlMLSLabelValue(JDWPVirtualMachine virtualMachine, byte[] id) :
			base(virtualMachine, id, JDWPTypeEnum.MLSLABEL)
		{
		}

		/// <summary>
		/// After one success the cached value short-circuits every later call. Any failed step
		/// leaves the cache unset, so the next call retries: no type, a type of another kind, a
		/// missing field, a failed command, a short reply or a non-INT tag.
		/// </summary>
		internal bool InitMaxLengthField()
		{
			bool bReturn = m_nMaxLength.HasValue;
			
			if(!bReturn)
			{
				JDWPType type;

				if(this.GetJDWPType(out type))
				{
					JDWPPlsqlMLSLabelType MLSLabelType = type as JDWPPlsqlMLSLabelType;

					if(MLSLabelType != null)
					{
						JDWPField fldMaxLength = MLSLabelType.MaxLengthField;

						if(fldMaxLength != null)
						{
							// ObjectReference GetValues request carrying this object's ID, a field
							// count of 1 and that field's ID; the reply holds a value count
							// followed by one tagged value.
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
