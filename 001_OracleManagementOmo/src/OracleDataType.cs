using System;
using System.Data;

namespace Oracle.Management.Omo
{
	/// <summary>
	/// OracleDataType describes an Oracle Object Type. It allows 
	/// information about an Oracle Type to be moved in and out of the Catalog.
	/// </summary>
	public class OracleDataType:DataTypeBase
	{
		private DataBaseType m_oracleType;

		/// <summary>
		/// Sets the precision and/or the scale to the default values based
		/// on the database type.
		/// </summary>
		/// <param name="setPrecisionDef">Whether to set precision to def value
		/// </param>
		/// <param name="setScaleDef">Whether to set scale to def value for this
		/// type</param>
		protected override void SetPrecisionScaleDefaults(bool setPrecisionDef,
			bool setScaleDef)
		{
			// Only timestamp, interval and numeric types get defaults, and the flags choose
			// whether precision, scale or both are reset. Other types keep both values.
			switch(m_oracleType)
			{
				case DataBaseType.TIMESTAMP :
				case DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE :
				case DataBaseType.TIMESTAMP_WITH_TIME_ZONE :
				case DataBaseType.INTERVAL_YEAR_TO_MONTH :
				case DataBaseType.INTERVAL_DAY_TO_SECOND :
				{
					// Timestamps and intervals default to precision 2 and scale 6.
					if (setPrecisionDef)
						m_precision = 2;

					if (setScaleDef)
						m_scale = 6;
					break;
				}
				case DataBaseType.NUMBER :
				case DataBaseType.NUMERIC :
				case DataBaseType.DECIMAL :
				{
					// NUMBER, NUMERIC and DECIMAL default to precision 38 and scale 0.
					if (setPrecisionDef)
						m_precision = 38;

					if (setScaleDef)
						m_scale = 0;
					break;
				}
			}
		}

		/// <summary>
		/// Set the database type
		/// </summary>
		private void SetDBType()
		{
			// The index is cast straight to DbType, so the helper's numbering must match DbType.
			// An unmapped type throws an internal error.
			int index = Utils.GetDbTypeIndex(m_oracleType);
			if(index != Utils.ENTRY_NOT_FOUND)
				m_dbType = (DbType)index;
			else
			{
				throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
			}
		}

		/// <summary>
		/// Over-ride Object.Equals()
		/// </summary>
		public override bool Equals(System.Object obj)
		{
			OracleDataType inType = obj as OracleDataType;
			if((object)inType == null)
				return false;

			if(m_oracleType != inType.OracleType)
				return false;

			if(Equals(inType))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Over-ride Object.GetHashCode()
		/// </summary>
		public override int GetHashCode()
		{
			string hashString = ToString() + m_createTime.Ticks.ToString();
			return hashString.GetHashCode();
		}

		/// <summary>
		/// Clone an OracleDataType
		/// </summary>
		/// <returns>The cloned copy</returns>
		internal object Clone()
		{
			OracleDataType retType = new OracleDataType(m_preserveCase,
				m_mutable);
			retType.m_oracleType = m_oracleType;
			CopyBaseData(retType);
			return retType;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="preserveCase">Preserve case of all strings</param>
		/// <param name="mutable">Whether this type can be changed once created
		/// </param>
		internal OracleDataType(bool preserveCase, bool mutable):
					base(preserveCase, mutable)
		{
			m_createTime = System.DateTime.Now;
		}
		/// <summary>
		/// Re-init
		/// </summary>
		internal void ReInitialize()
		{
			base.ReInitialize();
		}

		/// <summary>
		/// Initialize at power on
		/// </summary>
		internal override void Init()
		{
			m_oracleType = DataBaseType.NUMBER;
			base.Init();
		}

		/// <summary>
		/// Set type attributes
		/// </summary>
		/// <param name="paramTypeName">Type name param to process</param>
		/// <param name="paramTypeModifier">Type modifier to process</param>
		internal void SetDataTypeAttributes(object paramTypeName,
			object paramTypeModifier)
		{
			object typeName = paramTypeName;
			// This is cleared first so that an earlier user type name does not survive a change to
			// a built-in type.
			m_userDefinedType = string.Empty;
			if (!(typeName is DBNull) && typeName != null &&
				((string)typeName).Length > 0)
			{
				string strTypeName = Utils.RemoveSpaceBrackets((string)typeName);
				DataBaseType oracleType =
					Utils.GetDatabaseType(strTypeName);
				// For an unknown name, a REF modifier (trimmed, any case) gives REF and no
				// modifier gives USERDEFINEDTYPE; both keep the name. Any other modifier is an
				// internal error.
				if((int)oracleType == Utils.ENTRY_NOT_FOUND)
				{
					typeName = paramTypeModifier;
					if (!(typeName is DBNull) && typeName != null &&
						((string)typeName).Length > 0)
					{
						string typeModifier = (string)typeName;
						if (string.Compare(typeModifier.Trim(), "REF",
							true) == 0)
						{
							m_oracleType = DataBaseType.REF;
						}
						else
						{
							throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
						}
					}
					else
					{
						m_oracleType = DataBaseType.USERDEFINEDTYPE;
					}
					m_userDefinedType = strTypeName;
				}
                else if ((oracleType == DataBaseType.XMLTYPE) && paramTypeModifier != null &&
                    !(paramTypeModifier is DBNull) && (string) paramTypeModifier == "REF")
                {
                    // XMLTYPE with a modifier of exactly "REF" (case-sensitive, untrimmed) becomes
                    // REF. It keeps the raw type name, not the bracket-stripped one.
                    m_oracleType = DataBaseType.REF;
					m_userDefinedType = (string)paramTypeName;
                }
                else
				{
					m_oracleType = oracleType;
				}
			}
			else
			{
				// A null, DBNull or empty name gives UNDEFINED, which SetDBType must still be able
				// to map.
				m_oracleType = DataBaseType.UNDEFINED;
			}
				
			SetDBType();
		}


		/// <summary>
		/// Access the database type of this data type
		/// </summary>
		public DataBaseType OracleType
		{
			get
			{
				return m_oracleType;
			}
			set
			{
				// An immutable type rejects every assignment, even one of the current value.
				if(!m_mutable)
					throw new OmoException(ErrRes.OPERATION_NOT_SUPPORTED, null);

				if(m_oracleType != value)
				{
					if(m_objAltDelegate != null)
						m_objAltDelegate();

					m_oracleType = value;
					// Only a precision or scale still at its default is reset to the new type's
					// default, so values the caller set are kept.
					SetPrecisionScaleDefaults(IsDefaultPrecision,
											  IsDefaultScale);
					SetDBType();
				}
			}
		}


	}

}
