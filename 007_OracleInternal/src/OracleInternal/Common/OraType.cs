namespace OracleInternal.Common
{
  /// <summary>
  /// Members are not in numeric order, and some names share a number. ORA_SB1, ORA_SB2 and ORA_SB4
  /// are all 3. ToString cannot tell such members apart, and a switch that lists two equal members
  /// will not compile.
  /// </summary>
  internal enum OraType
  {
    ORA_CHARN = 1,
    ORA_NUMBER = 2,
    ORA_SB1 = 3,
    ORA_SB2 = 3,
    ORA_SB4 = 3,
    ORA_FLOAT = 4,
    ORA_NULLSTR = 5,
    ORA_VARNUM = 6,
    ORA_LONG = 8,
    ORA_VARCHAR = 9,
    ORA_ROWID = 11, // 0x0000000B
    ORA_DATE = 12, // 0x0000000C
    ORA_VARRAW = 15, // 0x0000000F
    ORA_IBFLOAT = 100, // 0x00000064
    ORA_IBDOUBLE = 101, // 0x00000065
    ORA_RAW = 23, // 0x00000017
    ORA_LONGRAW = 24, // 0x00000018
    ORA_UINT = 68, // 0x00000044
    ORA_LONGVARCHAR = 94, // 0x0000005E
    ORA_LONGVARRAW = 95, // 0x0000005F
    ORA_CHAR = 96, // 0x00000060
    ORA_CHARZ = 97,
    ORA_OCIRowid = 104, // 0x00000068
    ORA_UROWID = 208, // 0x000000D0
    ORA_NDT = 108, // 0x0000006C
    ORA_INTY = 109, // 0x0000006D
    ORA_OCIRef = 110, // 0x0000006E
    ORA_IRef = 111, // 0x0000006F
    ORA_OCICLobLocator = 112, // 0x00000070
    ORA_OCIBLobLocator = 113, // 0x00000071
    ORA_OCIBFileLocator = 114, // 0x00000072
    ORA_OCIString = 155, // 0x0000009B
    ORA_OCIDate = 156, // 0x0000009C
    ORA_RESULTSET = 116, // 0x00000074
    ORA_TIME_TZ = 186, // 0x000000BA
    ORA_TIMESTAMP = 187, // 0x000000BB
    ORA_TIMESTAMP_TZ = 188, // 0x000000BC
    ORA_INTERVAL_YM = 189, // 0x000000BD
    ORA_INTERVAL_DS = 190, // 0x000000BE
    ORA_TIMESTAMP_LTZ = 232, // 0x000000E8
    /// <summary>
    /// Same number as ORA_NDT (108), so the two are indistinguishable at run time.
    /// </summary>
    ORA_OCIXMLType = 108, // 0x0000006C
    ORA_BFLOAT = 21, // 0x00000015
    ORA_BDOUBLE = 22, // 0x00000016
    ORA_BOOLEAN = 252, // 0x000000FC
    ORA_OCIJSON = 119, // 0x00000077
    ORA_VECTOR = 127, // 0x0000007F
    ORA_NCO = 122, // 0x0000007A
    /// <summary>
    /// The _DTY members are separate codes from their plain counterparts: 182 here against 189 for
    /// ORA_INTERVAL_YM.
    /// </summary>
    ORA_INTERVAL_YM_DTY = 182, // 0x000000B6
    ORA_INTERVAL_DS_DTY = 183, // 0x000000B7
    ORA_TIMESTAMP_DTY = 180, // 0x000000B4
    ORA_TIMESTAMP_TZ_DTY = 181, // 0x000000B5
    ORA_TIMESTAMP_LTZ_DTY = 231, // 0x000000E7
    ORA_REFCURSOR = 102, // 0x00000066
                    }
}
