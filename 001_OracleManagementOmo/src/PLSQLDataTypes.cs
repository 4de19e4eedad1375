using System;
using System.Data;

namespace Oracle.Management.Omo
{
	#region PL/SQLDataType 

	public class PLSQLDataType : DataTypeBase
	{
		#region Private Members

		private string m_udtPkgName;
		private PLSQLType m_plsqlType;
		private string   m_customType;
		/// <summary>
		/// Text form of PLSQLType.UNDEFINED. SetParameterDataType uses it as the type name when a
		/// data type string from the user-defined list maps to no PLSQLType and no type name was
		/// supplied.
		/// </summary>
		private  string UNDEFINED = Utils.GetPLSQLType(PLSQLType.UNDEFINED);
		private  string PLSQLBOOLEAN = "PL/SQL BOOLEAN";
		/// <summary>
		/// Searched with Array.BinarySearch in SetParameterDataType, so it must stay sorted; every
		/// constructor call sorts this shared static array before it is used.
		/// </summary>
		private static string[]
			UserDefinedDataType = new string[] {"PL/SQL RECORD","PL/SQL TABLE", "VARRAY", "TABLE","TIME","TIME WITH TIME ZONE",
												   "NESTED TABLE", "VARAYING ARRAY", "OBJECT", "REF CURSOR","UNDEFINED","OPAQUE TYPE"} ;
		#endregion

		#region Protected Methods

		/// <summary>
		/// Only the timestamp and interval kinds and NUMBER receive defaults; any other type leaves
		/// m_precision and m_scale untouched. Each flag controls its own value, so a caller can
		/// reset precision while keeping an explicit scale.
		/// </summary>
		protected override void SetPrecisionScaleDefaults(bool setPrecisionDef, bool setScaleDef)
		{
			switch (m_plsqlType)
			{
				case PLSQLType.TIMESTAMP:
				case PLSQLType.TIMESTAMP_WITH_LOCAL_TIME_ZONE:
				case PLSQLType.TIMESTAMP_WITH_TIME_ZONE:
				case PLSQLType.INTERVAL_YEAR_TO_MONTH:
				case PLSQLType.INTERVAL_DAY_TO_SECOND:
					// For example, TIMESTAMP with both flags set ends with precision 2 and scale
					// 6.
					if (setPrecisionDef)
						m_precision = 2;
					if (setScaleDef)
						m_scale = 6;
					break;

				case PLSQLType.NUMBER:
					if (setPrecisionDef)
						m_precision = 38;
					if (setScaleDef)
						m_scale = 0;
					break;
			}
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// The index returned for the PL/SQL type is used directly as the numeric DbType value. A
		/// type with no mapping throws an internal error, so every value stored in m_plsqlType
		/// before this runs needs an entry.
		/// </summary>
		private void SetDBType()
		{
			int index = Utils.GetDbTypeIndex(m_plsqlType);
			if(index != Utils.ENTRY_NOT_FOUND)
				m_dbType = (System.Data.DbType)index;
			else
				throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
		}
		#endregion

		#region Overriden non public Methods

		/// <summary>
		/// Resets the PL/SQL-specific fields to NUMBER and empty strings before the base fields;
		/// the constructor relies on this for a fresh instance's state.
		/// </summary>
		override internal void Init()
		{			
			m_udtPkgName           = String.Empty;
            m_plsqlType            = PLSQLType.NUMBER;	
			m_customType           = String.Empty;
			base.Init();
		}		
	    #endregion
	 
		#region Overriden public methods
        
		/// <summary> 
		/// Compares this PLSQLDataType object to another in terms of object attributes
		/// </summary>
		public override bool Equals(System.Object obj) 
		{
			PLSQLDataType dataType = obj as PLSQLDataType;
			if (dataType != null &&
				this.m_plsqlType  ==  dataType.PLSQLType       &&
				this.m_udtPkgName ==  dataType.UDTPackageName  &&
				this.m_customType ==  dataType.CustomType      &&
				base.Equals(dataType)) 
					return true;
			
			return false;
		}

		/// <summary>
		/// Returns a hash code
		/// </summary>
		public override int GetHashCode() 
		{
			// The key appends the creation ticks to the ToString text, so the hash depends on when
			// this instance was constructed, not only on its attributes.
			string key = ToString() + m_createTime.Ticks.ToString();
			return key.GetHashCode();
		}
		#endregion 

		#region Overriden non public methods
		internal override void ReInitialize()
		{
			base.ReInitialize();
		}	
		#endregion 

		#region Constructor

		internal PLSQLDataType(bool preserveCase):
			base(preserveCase, true)
		{
			// Sort UserDefinedDataType - we need binary search later
			System.Array.Sort( UserDefinedDataType );			
			// The creation time is stamped before Init so that GetHashCode has a value to read.
			m_createTime= System.DateTime.Now;
			Init();
		}
		#endregion

		#region Internal Methods

		/// <summary>
		/// Resolves a type name and an optional modifier from raw column values, then hands them to
		/// SetDataTypeAttributes. A non-null sub-name becomes the type name and the type name
		/// becomes the package name. If both are DBNull, typeNameisMod records that no name was
		/// given, and the data type string itself is used instead. A DBNull data type always
		/// throws.
		/// </summary>
		internal void SetParameterDataType(TypeUtilsBase typeUtilsInst, object pDataType , object pPLSType, object pTypeName , object pTypeSubName, object pTypeOwner)
		{
			string d_typeName     = string.Empty;
			string d_modifierName = string.Empty;
			string typeName       = string.Empty;
			
			bool typeNameisMod  = false;

			if(!(pTypeSubName  is DBNull))
			{
				typeName = (string)pTypeSubName;
				if( !( pTypeName   is DBNull) ) 
					m_udtPkgName  = (string)pTypeName;
			}
			else
			{
				if( !( pTypeName   is DBNull) )
					typeName = (string)pTypeName;
				else 
					typeNameisMod = true;
			}

			if( pDataType is DBNull  )
			{
				throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
			}			

            string tdataType = (string) pDataType;

            TypeProperties typeProperties = typeUtilsInst.GetPLSQLTypeAttributes(tdataType);

            // NotExists means the data type string is unknown to the type utilities, so only
            // PL/SQL BOOLEAN or an entry of the user-defined list is accepted; anything else
            // throws.
            if( typeProperties.Type == TypeInfo.NotExists )
			{
                // Trimmed and upper-cased first, so " pl/sql boolean" matches. The PLS type wins
                // over the plain name BOOLEAN when present.
                if (((string)pDataType).Trim().ToUpper() == PLSQLBOOLEAN )
                {
                    if (pPLSType is DBNull )
                        d_typeName = "BOOLEAN";
                    else
                        d_typeName = (string) pPLSType ;
                    SetDataTypeAttributes(
                        typeUtilsInst,
                        d_typeName,
                        d_modifierName,
                        false);
                }
                else if (Array.BinarySearch(UserDefinedDataType,((string)pDataType).Trim().ToUpper() ) >= 0 )
                {
                    if (typeNameisMod)
                    {
                        if (Utils.GetPLSQLType((string)pDataType) != (PLSQLType)Utils.ENTRY_NOT_FOUND)
                            d_typeName = (string)pDataType;
                        else
                            d_typeName = UNDEFINED;
                    }
                    else
                        d_typeName = typeName ;
                    SetDataTypeAttributes(
                        typeUtilsInst,
                        d_typeName,
                        d_modifierName,
                        false);

                }
                else
                    throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
			}
			else
			{
				switch(typeProperties.Type)
				{
					case TypeInfo.Character :
					case TypeInfo.Numeric   :
						// Character and numeric types prefer the PLS type column when it is
						// present, falling back to the data type string.
						if (pPLSType is DBNull )
							d_typeName = (string)pDataType;
						else
							d_typeName = (string) pPLSType;
						break;						
					// With a named type, the name becomes the type and the data type string is
					// passed as the modifier. In SetDataTypeAttributes, a name that maps to no
					// PLSQLType and carries the modifier "REF" then becomes PLSQLType.REF.
					case TypeInfo.Reference :
						if( typeNameisMod)
							d_typeName = (string)pDataType;
						else
						{
							d_typeName = typeName;
							d_modifierName = (string)pDataType;
						}
						break;
					case TypeInfo.Special   :
						if( typeNameisMod)
							d_typeName =  (string)pDataType;
						else
							d_typeName =  typeName;
						break;						
					case TypeInfo.System    :
						d_typeName = (string)pDataType;
						break;
					default                 :
						d_typeName = (string)pDataType;
						break;
				}
			
				SetDataTypeAttributes(
					typeUtilsInst,
					d_typeName,
					d_modifierName,
					false);
			}


			// The schema is applied after the type is resolved, and only when an owner value is
			// present.
			if ( !( pTypeOwner  is DBNull) )
				m_typeSchema = (string)pTypeOwner;

		}

		/// <summary>
		/// Classifies the type name. A name with no PLSQLType mapping is treated as custom: it
		/// becomes REF or USERDEFINEDTYPE and is kept in m_userDefinedType. A known name sets
		/// m_plsqlType directly, except in the pTypeNameisMod branch, which only fills
		/// m_userDefinedType and leaves m_plsqlType as it was. SetDBType runs at the end in every
		/// path.
		/// </summary>
		internal void SetDataTypeAttributes(TypeUtilsBase pTypeUtils, object paramTypeName, object paramTypeModifier, bool pTypeNameisMod)
		{
			object dataTypeName = paramTypeName;
			// Cleared first so a name from an earlier call cannot survive a reclassification.
			m_userDefinedType   = string.Empty;			
            
			
			if(dataTypeName != DBNull.Value && dataTypeName != null && ((string)dataTypeName).Length > 0 )
			{			
				// Spaces and brackets are stripped before lookup, so the stored custom name is the
				// stripped form.
				string typeName = Utils.RemoveSpaceBrackets((string)dataTypeName);			
				PLSQLType plsqlType = Utils.GetPLSQLType(typeName);
				if(plsqlType == (PLSQLType)Utils.ENTRY_NOT_FOUND)
				{
					#region Is it a PL/SQL Custom Defined Type ?
					dataTypeName = paramTypeModifier;
					if(dataTypeName != DBNull.Value && dataTypeName != null && ((string)dataTypeName).Length > 0 )				
					{
						string typeModifier = (string)dataTypeName;
						// Case-insensitive here: "ref" or "REF" gives PLSQLType.REF, while any
						// other non-empty modifier throws.
						if(String.Compare(typeModifier, "REF", true) == 0 )
							m_plsqlType = PLSQLType.REF;
						else
							throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
					}
					else
						m_plsqlType = PLSQLType.USERDEFINEDTYPE;

					m_userDefinedType = typeName;

					#endregion
				}
				else
				{
                    if( pTypeNameisMod ) 
                    {

                        if (pTypeUtils.IsDefinedType( typeName ) ) 
                        {
                            dataTypeName = paramTypeModifier;
                            if(dataTypeName != DBNull.Value && dataTypeName != null && ((string)dataTypeName).Length > 0 )				
                                m_userDefinedType = (string)dataTypeName;
                            else
                            {
                                // A defined type with no modifier is accepted only when it is
                                // REF_CURSOR.
                                if (plsqlType != PLSQLType.REF_CURSOR )
                                    throw new OmoException(ErrRes.OMO_INTERNAL_ERR);
                             }
                        }

                    }
                    else
                    {
                        // Need to deal with the Objects REF attribute
                        if (plsqlType == PLSQLType.XMLTYPE)
                        {
                            if (paramTypeModifier != null && !(paramTypeModifier is DBNull))
                            {
                                // The exact "REF" match is case-sensitive here. The user-defined
                                // name keeps the original paramTypeName, not the stripped form.
                                if ((string)paramTypeModifier == "REF")
                                {
                                    m_plsqlType = PLSQLType.REF;
                                    m_userDefinedType = (string)paramTypeName;
                                }
                                else
                                    m_plsqlType = plsqlType;
                            }
                            else
                                m_plsqlType = plsqlType;
                        }
                        else
                            m_plsqlType = plsqlType;
                    }
                }
			}
			else
			{
				#region Unknown data type
				// A null, DBNull or empty name gives UNDEFINED, which SetDBType still has to map.
				m_plsqlType = PLSQLType.UNDEFINED;
				#endregion
			}

			SetDBType();    
		}
		#endregion 

		#region Public Properties 

		public PLSQLType PLSQLType
		{
			get
			{
				return m_plsqlType;
			}
			// Only a real change has effects. The delegate is invoked before the field changes;
			// precision and scale defaults are then reapplied wherever they are still at their
			// defaults, and DbType is recomputed.
			set
			{
				if(m_plsqlType != value)
				{				
					if (m_objAltDelegate != null)				
						m_objAltDelegate();
					m_plsqlType = value;				
					SetPrecisionScaleDefaults(this.IsDefaultPrecision,  this.IsDefaultScale);
					SetDBType();
				}
			}
		}

		public string CustomType 
		{
			get
			{
				return m_customType;
			}

			set
			{
				// Null and empty are both normalized to empty, so switching between them is not
				// treated as a change and does not invoke the delegate.
				string newValue = String.Empty;
				if( value != null && value.Length > 0)
					newValue = value;
				if (m_customType!= newValue)
				{
					if (m_objAltDelegate != null)
						m_objAltDelegate();
					m_customType = newValue;
				}

			}         
		}

		public string UDTPackageName 
		{
			get
			{
				return m_udtPkgName;
			}

			set
			{
				// Non-null names are formatted with DBFormattedString according to the
				// preserve-case setting before being compared with the current value.
				string newValue;
				if( value == null )
					newValue = String.Empty;
				else
					newValue = Utils.DBFormattedString(value,m_preserveCase);
				if (m_udtPkgName!= newValue)
				{
					if (m_objAltDelegate != null)				
						m_objAltDelegate();
					m_udtPkgName = newValue;
				}
			}         
		}
		#endregion

		#region Object methods
		/// <summary>
		/// Fields are copied directly rather than through the setters, so cloning never invokes the
		/// alteration delegate or recomputes defaults. Base-class state is transferred by
		/// CopyBaseData.
		/// </summary>
		public  Object Clone() 
		{
			PLSQLDataType datatype = new PLSQLDataType(this.m_preserveCase);

			datatype.m_plsqlType	  = this.m_plsqlType;
			datatype.m_udtPkgName = this.m_udtPkgName;
			datatype.m_customType = this.m_customType;

			CopyBaseData(datatype);

			return datatype;
		}

		#endregion
	}
	#endregion

	#region Method Signature
	/// <summary>
	/// Plain value holder grouping a name, a number and a definition text; the constructor assigns
	/// each field exactly as given.
	/// </summary>
	internal struct MethodSignature
	{
		internal string Name;
		internal int Number;
		internal string Definition;

		internal MethodSignature(string pname, int pnumber,string pDefinition)
		{
			Name       = pname;
			Number     = pnumber;
			Definition = pDefinition;
		}
	}	
	#endregion 
}
