namespace Oracle.VsDevTools
{
	/// <summary>
	/// This class inherits from JDWPPlsqlValue.
	/// In PL/SQL terminology it is a ROWID value.
	/// </summary>
	internal class JDWPPlsqlRowidValue : JDWPPlsqlValue
	{
		// Cached value of the maximum length of this ROWID
		private int? m_nMaxLength;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="virtualMachine">the debuggee virtual machine</param>
		/// <param name="id">the server-assigned value id</param>
		internal JDWPPlsqlRowidValue(JDWPVirtualMachine virtualMachine, byte[] id)
			: base(virtualMachine, id, JDWPTypeEnum.ROWID)
		{
		}

		/// <summary>
		/// Retrieves the ROWID max length value from the ROWID type's field with the corresponding name,
		/// if not already retrieved.
		/// </summary>
		/// <returns>
		/// true if the max length was retrieved correctly, otherwise false.
		/// </returns>
		internal bool InitMaxLengthField()
		{
			// A cached value returns true without another round trip to the debuggee.
			bool bRet = m_nMaxLength.HasValue;

			JDWPType type;
			if (!bRet && GetJDWPType(out type))
			{
				JDWPPlsqlRowidType jdwpPlsqlRowidType = type as JDWPPlsqlRowidType;

				if (jdwpPlsqlRowidType != null)
				{
					JDWPField omsPlsqlRowidMaxLengthField = jdwpPlsqlRowidType.MaxLengthField;

					if (omsPlsqlRowidMaxLengthField != null)
					{
						// Get the internal value of the type's max length (constant) field field.
						JDWPCommand commandGetValues = new JDWPCommand(9/*class value type (values)*/, 2/*get values*/);
						JDWPMessageWriter commandWriter = commandGetValues.DataWriter;
						commandWriter.WriteData(m_id);
						commandWriter.WriteData((int)1/*number of fields*/);
						commandWriter.WriteData(omsPlsqlRowidMaxLengthField.ID);

						JDWPReply replyGetValues;
						if (m_virtualMachine.ExecuteCommand(commandGetValues, out replyGetValues))
						{
							JDWPMessageReader replyReader = replyGetValues.DataReader;

							int nValuesCount;
							JDWPTag tagMaxLength;
							int nMaxLength;
							// Only an INT-tagged value is cached. Any other outcome returns false
							// and leaves the cache empty, so the next call retries.
							if (replyReader.ReadData(out nValuesCount) && replyReader.ReadData(out tagMaxLength) && replyReader.ReadData(out nMaxLength)
								&& tagMaxLength == JDWPTag.INT)
							{
								m_nMaxLength = nMaxLength;
								bRet = true;
							}
						}
					}
				}
			}

			return bRet;
		}
	}
}
