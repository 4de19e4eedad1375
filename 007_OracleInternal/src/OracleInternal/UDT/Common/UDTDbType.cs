/*
 * Type codes for user-defined type attributes and elements, mostly in one ascending run from 0x65
 * to 0x87, then 0xc9 to 0xcb.
 */
using System;

namespace OracleInternal.UDT.Common
{
  
  internal enum UDTDbType
  {
    BFile = 0x65,
    Blob = 0x66,
    Byte = 0x67,
    Char = 0x68,
    Clob = 0x69,
    Date = 0x6a,
    Number = 0x6b,
    Double = 0x6c,
    Long = 0x6d,
    /// <summary>
    /// 110 is 0x6e, so this decimal value continues the hex sequence; Raw (120 = 0x78) and Ref (130
    /// = 0x82) do the same.
    /// </summary>
    LongRaw = 110,
    Int16 = 0x6f,
    Int32 = 0x70,
    Int64 = 0x71,
    IntervalDS = 0x72,
    IntervalYM = 0x73,
    NClob = 0x74,
    NChar = 0x75,
    /// <summary>
    /// 0x76 has no member, so the sequence skips from NChar to NVarchar2.
    /// </summary>
    NVarchar2 = 0x77,
    Raw = 120,
    RefCursor = 0x79,
    Float = 0x7a,
    TimeStamp = 0x7b,
    TimeStampLTZ = 0x7c,
    TimeStampTZ = 0x7d,
    Varchar2 = 0x7e,
    XmlType = 0x7f,
    Array = 0x80,
    Object = 0x81,
    Ref = 130,
    BinaryDouble = 0x84,
    BinaryFloat = 0x85,
    Boolean = 0x86,
    Json = 0x87,
    Opaque = 0xc9,
    Upt = 0xca,
    Numeric = 0xcb,

  }
}
