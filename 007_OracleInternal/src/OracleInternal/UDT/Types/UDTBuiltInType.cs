/*
 * Implements the shared behavior of attribute types that map to scalar built-in values rather than
 * nested objects or XML. On the read side, each value lives in a byte-backed pickle instance that
 * CreateAttrInstance or CreateNullPickleInstance either creates or resets. On the write side, a
 * .NET value is checked for null, turned into Oracle bytes by the subclass's GetOracleValue, and
 * wrapped in a custom instance. Pickle later writes that instance as a length followed by the raw
 * bytes. GetNullCustomValue and IsNullCustomValue hold the null rules for each custom type, and
 * static helpers convert between plain and nullable char and byte arrays.
 */
using System;
using System.IO;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using OracleInternal.Common;
using OracleInternal.UDT.Common;
using OracleInternal.UDT.Types;

// This class is implemented to support the "built-in" type, namely the
// short, bytes etc.  It uses a corresponding pickle instance and a 
// custom instance to achieve the same.

namespace OracleInternal.UDT.Types
{
	/// <summary>
	/// Concrete subclasses supply the GetOracleValue and GetCustomValue conversions; everything
	/// else about a built-in attribute is fixed here.
	/// </summary>
	internal abstract class UDTBuiltInType : UDTBasedType
	{
		
		/// <summary>
		/// Stays null when the one-argument constructor is used, and FullTypeName then returns
		/// null.
		/// </summary>
		protected string m_typeName;

		protected UDTBuiltInType(UDTDbType typeCode)
			: base(typeCode)
		{
		}

		protected UDTBuiltInType(UDTDbType typeCode, string typeName)
			: base(typeCode)
		{
			m_typeName = typeName;
		}

		internal override string	FullTypeName
		{
			get
			{
				return m_typeName;
			}
		}

		/// <summary>
		/// This flag and the three after it are constants: a built-in is never a UDT or XML type,
		/// is always an allowed attribute type, and reports no resources.
		/// </summary>
		internal override bool IsUDTType
		{
			get
			{
				return false;
			}
		}

		internal override bool IsXmlType
		{
			get
			{
				return false;
			}
		}

		internal override bool IsSupportedAttributeType
		{
			get
			{
				return true;
			}
		}

		internal override bool MightHasResource
		{
			get
			{
				return false;
			}
		} // MightHasResource

		//------------------------------------------------------------------------------
		// CreateNullPickleInstance()
		//------------------------------------------------------------------------------
		internal override IUDTPickleInst CreateNullPickleInstance(IUDTPickleInst pickleInst)
		{
			// If the caller passed us in an already existing instance, 
			// just clean that out instead of allocating a new one.
			if (pickleInst != null)
			{
				// The caller's instance is reset to its null state instead of being replaced,
				// which avoids a new allocation.
				pickleInst.InitializePickleNull();
				return pickleInst;
			}
			else
			{
				// Create the instance and return. Notice that for a built in type, the PickleInst is always bytes.
				return new UDTPickleBuiltInBytesInst(this);
			}
		} // CreateNullPickleInstance

		// This handler is no op in this type
		internal override void ParseTypeInfo(OracleConnection conn, int index, 
			OracleInternal.UDT.Common.UDTTDSReader tdsReader)
		{
		}// ParseInfo
		
		//------------------------------------------------------------------------------
		// CreateAttrInstance()
		//------------------------------------------------------------------------------
		internal override IUDTPickleInst CreateAttrInstance(OracleConnection conn,
			IUDTPickleInst pickleInst, UDTPickleContextReader udtImageReader)
		{
			// A non-null instance is cast directly to UDTPickleBuiltInBytesInst, so passing any
			// other pickle kind throws InvalidCastException.
			if (pickleInst != null)
			{
				((UDTPickleBuiltInBytesInst)pickleInst).Initialize(udtImageReader);
				return pickleInst;
			}
			else
			{
				// Create the instance and return. Notice that for a built in type, the PickleInst is always bytes.
				return UDTPickleBuiltInBytesInst.Create(this, udtImageReader);
			}
		}// CreateAttrInstance

		//------------------------------------------------------------------------------
		// CreateAttrInstance()
		//------------------------------------------------------------------------------
		internal override IUDTPickleInst CreateAttrInstance(
			OracleConnection conn, IUDTPickleInst pickleInst, 
			UDTPickleContextReader udtImageReader, byte lenFlags)
		{

			// Same reuse-or-create choice as the overload above, with lenFlags passed on to the
			// bytes instance.
			if (pickleInst != null)
			{
				((UDTPickleBuiltInBytesInst)pickleInst).Initialize(udtImageReader, lenFlags);
				return pickleInst;
			}
			else
			{
				// Create the instance and return. Notice that for a built in type, the PickleInst is always bytes.
				return UDTPickleBuiltInBytesInst.Create(this, udtImageReader, lenFlags);
			}
		}// CreateAttrInstance


		//------------------------------------------------------------------------------
		// CreateAttrInstance()
		//------------------------------------------------------------------------------
		internal override IUDTCustomInst CreateAttrInstance(OracleConnection conn, int attrIndex, 
			object attrValue, object udtStatusArray)
		{
			// A null attribute yields a null reference instead of a custom instance. Otherwise the
			// GetOracleValue result is cast to byte[], so each subclass has to return a byte array
			// from it for non-null values.
			if (IsNullCustomValue(conn, attrIndex, attrValue, udtStatusArray))
			{
				return CreateNullCustomInstance();
			}

			// Get oracle value for the custom type
			byte[] byteArr = (byte[])GetOracleValue(conn, attrValue);

			// Create a custom instance from the Oracle byte[]
			return new UDTCustomBuiltInInst(this, byteArr); 
		}// CreateAttrInstance

		
		//------------------------------------------------------------------------------
		// GetNullCustomValue()
		//------------------------------------------------------------------------------
		internal override object GetNullCustomValue(OracleConnection conn,
			CustomTypeCode customTypeCode)
		{
			
			// Tracing runs only when private-level tracing is on, so the argument array is built
			// only then.
			if (ProviderConfig.m_bTraceLevelPrivate)
			{
				Trace.Write(
					OracleTraceLevel.Private,
					OracleTraceTag.UDT,
					OracleTraceClassName.UDTBasedType,
					OracleTraceFuncName.GetNullCustomValue,
					new string[] { "TypeName={0}, CustomTypeCode={1}", FullTypeName, customTypeCode.ToString() });
			}

			// Picks the value a .NET caller receives for a database null. The choice depends on
			// the requested custom type code, not on this type's own UDT code.
			switch(customTypeCode)
			{
					// Number types
				case CustomTypeCode.Byte:
				case CustomTypeCode.Decimal:
				case CustomTypeCode.Double:
				case CustomTypeCode.Int16:
				case CustomTypeCode.Int32:
				case CustomTypeCode.Int64:
				case CustomTypeCode.Single:
				case CustomTypeCode.SByte:
				case CustomTypeCode.UInt16:
				case CustomTypeCode.UInt32:
				case CustomTypeCode.UInt64:
					// Every numeric code gets the same boxed Int32 zero; for Decimal the returned
					// object holds an int, not 0m.
					return (object)0;
					
					// DateTime, and timespan cannot have a null value. So it 
					// returns a reference to the value as a zero value instance.
					//
				case CustomTypeCode.DateTime:
					// DateTime and TimeSpan are structs with no null, so MinValue and Zero are
					// returned for them.
					return (object)DateTime.MinValue;
				case CustomTypeCode.TimeSpan:
					return (object)TimeSpan.Zero;

					// For the remaining types, just return null
				case CustomTypeCode.Bytes:
				// Reference-type codes and all Nullable codes map to a plain null reference.
				case CustomTypeCode.Chars:
				case CustomTypeCode.String:
				case CustomTypeCode.ByteNullable:
				case CustomTypeCode.BytesNullable:
				case CustomTypeCode.CharsNullable:
				case CustomTypeCode.DateTimeNullable:
				case CustomTypeCode.DecimalNullable:
				case CustomTypeCode.DoubleNullable:
				case CustomTypeCode.Int16Nullable:
				case CustomTypeCode.Int32Nullable:
				case CustomTypeCode.Int64Nullable:
				case CustomTypeCode.SingleNullable:
				case CustomTypeCode.TimeSpanNullable:
				case CustomTypeCode.CharNullable:
				case CustomTypeCode.SByteNullable:
				case CustomTypeCode.UInt16Nullable:
				case CustomTypeCode.UInt32Nullable:
				case CustomTypeCode.UInt64Nullable:
					return null;

				// Oracle Types
				case CustomTypeCode.OracleBFile:
					// Each Oracle provider type returns its own static Null instance, so callers
					// can test IsNull instead of comparing with null.
					return OracleBFile.Null;
				case CustomTypeCode.OracleBinary:
					return OracleBinary.Null;
				case CustomTypeCode.OracleBlob:
					return OracleBlob.Null;
				case CustomTypeCode.OracleClob:
					return OracleClob.Null;
				case CustomTypeCode.OracleDate:
					return OracleDate.Null;
				case CustomTypeCode.OracleDecimal:
					return OracleDecimal.Null;
				case CustomTypeCode.OracleIntervalDS:
					return OracleIntervalDS.Null;
				case CustomTypeCode.OracleIntervalYM:
					return OracleIntervalYM.Null;
				case CustomTypeCode.OracleRef:
					return OracleRef.Null;
				case CustomTypeCode.OracleString:
					return OracleString.Null;
				case CustomTypeCode.OracleTimeStamp:
					return OracleTimeStamp.Null;
				case CustomTypeCode.OracleTimeStampLTZ:
					return OracleTimeStampLTZ.Null;
				case CustomTypeCode.OracleTimeStampTZ:
					return OracleTimeStampTZ.Null;
				case CustomTypeCode.OracleXmlType:
					return OracleXmlType.Null;

				// Any code not listed here, such as UdtJsonVal, throws ArgumentException instead
				// of returning a default.
				default:
					throw new ArgumentException(
						OracleStringResourceManager.GetErrorMesg(50074));
			} // switch
		} // GetNullCustomValue

		//------------------------------------------------------------------------------
		// WriteJson()
		//------------------------------------------------------------------------------
		internal override void WriteJson(OracleConnection conn, System.Text.Json.Utf8JsonWriter writer, string name, IUDTPickleInst udtInst)
		{
			// Built-in UDTs are serialized as strings
			string strVal = (string)GetCustomValue(conn, CustomTypeCode.UdtJsonVal, udtInst);
			// Asks the subclass for its UdtJsonVal conversion and casts the result to string, so
			// that conversion has to produce a string or null.
			writer.WriteString(name, strVal);
		}

		//------------------------------------------------------------------------------
		// WriteJson()
		//------------------------------------------------------------------------------
		internal override void WriteJson(OracleConnection conn, System.Text.Json.Utf8JsonWriter writer, IUDTPickleInst udtInst)
		{
			// Built-in UDTs are serialized as strings
			string strVal = (string)GetCustomValue(conn, CustomTypeCode.UdtJsonVal, udtInst);
			// Array-element form of the overload above: the same string conversion, written as a
			// value with no property name.
			writer.WriteStringValue(strVal);
		}

		//------------------------------------------------------------------------------
		// IsNullCustomValue()
		//------------------------------------------------------------------------------
		internal override bool IsNullCustomValue(OracleConnection conn, int attrIndex, object value, object udtStatusArray)
		{
			// Check the udtStatusArray first.
			if (IsNullValue(attrIndex, value, udtStatusArray))
				return true;

			// Now check value and see if it contains in itself a "null"
			bool bIsNull = false;

			// Switches on the stored custom type code, not on the value's runtime type. A value
			// whose type does not match that code, or any code outside these Oracle types, is
			// reported as not null.
			switch (m_customTypeCode)
			{
				case CustomTypeCode.OracleBFile:
					if (value is OracleBFile)
						bIsNull = ((OracleBFile)value).IsNull;
					break;

				case CustomTypeCode.OracleBinary:
					if (value is OracleBinary)
						bIsNull = ((OracleBinary)value).IsNull;
					break;

				case CustomTypeCode.OracleBlob:
					if (value is OracleBlob)
						bIsNull = ((OracleBlob)value).IsNull;
					break;

				case CustomTypeCode.OracleClob:
					if (value is OracleClob)
						bIsNull = ((OracleClob)value).IsNull;
					break;

				case CustomTypeCode.OracleDate:
					if (value is OracleDate)
						bIsNull = ((OracleDate)value).IsNull;
					break;

				case CustomTypeCode.OracleDecimal:
					if (value is OracleDecimal)
						bIsNull = ((OracleDecimal)value).IsNull;
					break;

				case CustomTypeCode.OracleIntervalDS:
					if (value is OracleIntervalDS)
						bIsNull = ((OracleIntervalDS)value).IsNull;
					break;

				case CustomTypeCode.OracleIntervalYM:
					if (value is OracleIntervalYM)
						bIsNull = ((OracleIntervalYM)value).IsNull;
					break;

				case CustomTypeCode.OracleRef:
					if (value is OracleRef)
						bIsNull = ((OracleRef)value).IsNull;
					break;

				case CustomTypeCode.OracleString:
					if (value is OracleString)
						bIsNull = ((OracleString)value).IsNull;
					break;

				case CustomTypeCode.OracleTimeStamp:
					if (value is OracleTimeStamp)
						bIsNull = ((OracleTimeStamp)value).IsNull;
					break;

				case CustomTypeCode.OracleTimeStampLTZ:
					if (value is OracleTimeStampLTZ)
						bIsNull = ((OracleTimeStampLTZ)value).IsNull;
					break;

				case CustomTypeCode.OracleTimeStampTZ:
					if (value is OracleTimeStampTZ)
						bIsNull = ((OracleTimeStampTZ)value).IsNull;
					break;

				case CustomTypeCode.OracleXmlType:
					if (value is OracleXmlType)
						bIsNull = ((OracleXmlType)value).IsNull;
					break;

			} // switch
					
			// Reached only after IsNullValue found neither a Null status nor a null or DBNull
			// value.
			return bIsNull;
		} // IsNullCustomValue

		//------------------------------------------------------------------------------
		// GetOracleValue()
		//------------------------------------------------------------------------------
		internal abstract object GetOracleValue(OracleConnection conn, CustomTypeCode customTypeCode, object customValue);
		
		/// <summary>
		/// Overload that uses the stored custom type code; CreateAttrInstance calls it for non-null
		/// values.
		/// </summary>
		internal object GetOracleValue(OracleConnection conn, object customValue)
		{
			return GetOracleValue(conn, m_customTypeCode, customValue);
		} // GetOracleValue

		//------------------------------------------------------------------------------
		// ConvertCharsToNullableChars()
		//------------------------------------------------------------------------------
		internal static Nullable<char>[] ConvertCharsToNullableChars(char[] chars, int length)
		{
			// Null input gives null rather than an empty array, and the same holds for the other
			// three converters.
			if (chars == null)
				return null;

			// A length larger than the array is clamped to it. For example, chars of length 3 with
			// length 5 gives a 3-element result, while length 2 gives the first two.
			if (chars.Length < length)
				length = chars.Length;

			Nullable<char>[] nullableChars = new Nullable<char>[length];
			for (int i = 0; i < length; i++)
				nullableChars[i] = new Nullable<char>(chars[i]);

			return nullableChars;
		} // ConvertCharsToNullableChars

		//------------------------------------------------------------------------------
		// ConvertCharsToNullableChars()
		//------------------------------------------------------------------------------
		internal static Nullable<char>[] ConvertCharsToNullableChars(char[] chars)
		{
			if (chars == null)
				return null;

			return ConvertCharsToNullableChars(chars, chars.Length);
		} // ConvertCharsToNullableChars

		//------------------------------------------------------------------------------
		// ConvertNullableCharsToChars()
		//------------------------------------------------------------------------------
		internal static char[] ConvertNullableCharsToChars(Nullable<char>[] nullableChars)
		{
			if (nullableChars == null)
				return null;

			char[] chars = new char[nullableChars.Length];
			for (int i = 0; i < nullableChars.Length; i++)
			{
				// Missing elements become '\0', so the output is always as long as the input; for
				// example {'a', null} becomes {'a', '\0'}.
				if (nullableChars[i].HasValue)
					chars[i] = nullableChars[i].Value;
				else
					chars[i] = '\0';
			}

			return chars;
		} // ConvertNullableCharsToChars

		//------------------------------------------------------------------------------
		// ConvertBytesToNullableBytes()
		//------------------------------------------------------------------------------
		internal static Nullable<byte>[] ConvertBytesToNullableBytes(byte[] bytes)
		{
			// Every element of the result holds a value; nulls can only come in through the
			// reverse conversion.
			if (bytes == null)
				return null;

			Nullable<byte>[] nullableBytes = new Nullable<byte>[bytes.Length];
			for (int i = 0; i < bytes.Length; i++)
				nullableBytes[i] = new Nullable<byte>(bytes[i]);

			return nullableBytes;
		} // ConvertBytesToNullableBytes

		//------------------------------------------------------------------------------
		// ConvertNullableBytesToBytes()
		//------------------------------------------------------------------------------
		internal static byte[] ConvertNullableBytesToBytes(Nullable<byte>[] nullableBytes)
		{
			if (nullableBytes == null)
				return null;

			byte[] bytes = new byte[nullableBytes.Length];
			for (int i = 0; i < nullableBytes.Length; i++)
			{
				// Missing entries become 0, keeping the input length; for example {1, null, 3}
				// becomes {1, 0, 3}.
				if (nullableBytes[i].HasValue)
					bytes[i] = nullableBytes[i].Value;
				else
					bytes[i] = 0;
			}

			return bytes;
		} // ConvertNullableBytesToBytes

		//------------------------------------------------------------------------------
		// PickleNull()
		//------------------------------------------------------------------------------
		internal override int PickleNull(UDTPickleContextWriter ctx)
		{
			// Returns the size the writer reports for the null marker, so callers can add it to a
			// running total the way Pickle does.
			return (ctx.WriteElementNull());
		} // PickleNull

		
		//------------------------------------------------------------------------------
		// Pickle()
		//------------------------------------------------------------------------------
		internal override int Pickle(OracleConnection conn, 
			UDTPickleContextWriter pickleCtxWriter, IUDTCustomInst builtInInst)
		{
			//Get the null indicator and see if this is a null object
			if (builtInInst.IsNull)
			{
				// A null custom instance is written as a null element, not as zero-length data.
				return PickleNull(pickleCtxWriter);
			}

			// It's always Raw for builtin types
			byte[] bytes = ((UDTCustomBuiltInInst)builtInInst).OracleBytes;
			// Every non-null built-in is written as a length prefix followed by the raw Oracle
			// bytes. This relies on the custom instance being a UDTCustomBuiltInInst, since it is
			// cast directly.
			int size = pickleCtxWriter.WriteLength(bytes.Length);
			size += pickleCtxWriter.WriteData(bytes);
			// The result is the sum of the sizes reported by WriteLength and WriteData.
			return size;
		} // Pickle
	} // UDTBuiltInType : UDTBasedType
}
