/*
 * Represents an NVARCHAR2 value, and adds its maximum length to the reported type name. The length
 * is read on demand from the target VM through the field that the value's NVARCHAR2 type exposes,
 * and cached after the first success.
 */
namespace Oracle.VsDevTools
{
	/// <summary>
	/// This class represents a NVARCHAR2 value in the target VM
	/// </summary>
	internal class JDWPPlsqlNVarchar2Value : JDWPPlsqlValue
	{
		private int? m_nMaxLength;

		internal JDWPPlsqlNVarchar2Value(JDWPVirtualMachine virtualMachine, byte[] id) :
			base(virtualMachine, id, JDWPTypeEnum.NVARCHAR2)
		{
		}

		/// <summary>
		/// Example: a base type name N with a maximum length of 100 is returned as "N(100)".
		/// </summary>
		internal override bool GetTypeName(out string strTypeName)
		{
			bool bReturn = false;

			strTypeName = string.Empty;

			if(base.GetTypeName(out strTypeName))
			{
				if(InitMaxLengthField())
				{
					int? nMaxLength = m_nMaxLength;

					// A zero or negative length leaves the base name unchanged.
					if(nMaxLength > 0 && nMaxLength.HasValue)
					{
						strTypeName = string.Format("{0}({1})", strTypeName, m_nMaxLength);
					}
				}
				// Success depends only on the base name, so a failed length lookup still returns
				// true with the bare name.
				bReturn = true;
			}

			return bReturn;
		}

		/// <summary>
		/// Caches the length after the first success; any failed step returns false and leaves the
		/// cache empty for a retry.
		/// </summary>
		internal bool InitMaxLengthField()
		{
			bool bReturn = m_nMaxLength.HasValue;
			
			if(!bReturn)
			{
				JDWPType type;

				if(this.GetJDWPType(out type))
				{
					JDWPPlsqlNVarchar2Type nVarchar2Type = type as JDWPPlsqlNVarchar2Type;

					if(nVarchar2Type != null)
					{
						JDWPField fldMaxLength = nVarchar2Type.MaxLengthField;

						if(fldMaxLength != null)
						{
							// GetValues request for one field of this object; the reply is a value
							// count, a tag and an int.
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
