/*
 * Translates type enumerations between three systems: the Oracle Management DataBaseType, the data
 * provider's OracleDbType and System.Data.DbType. The Create methods fill three static Hashtables
 * once, when the class is first used. Each Get method looks up its argument in one table and
 * unboxes the result. When a key has no entry, the indexer returns null, unboxing null to an enum
 * throws, and the catch turns that into a fixed fallback value. Several keys share one target, so
 * mapping a value forward and back does not always return the value you started with.
 */
namespace Oracle.VsDevTools
{
    using System.Collections;
    using System.Windows.Forms;
    using System.Data;
    using System;

    using Oracle.Management.Omo;
    using Oracle.DataAccess.Client;

    /// <summary>
    /// Map <c>OracleDbType</c> and <c>DbType</c> to corresponding enums in
    /// O.M.O.
    /// </summary>
    internal class OracleUILTypeMappings
    {
        /// <summary>
        /// Static initializers run once, in textual order, before first use. Each table is built on
        /// its own, so the order among these three does not matter. If any Create method throws,
        /// the type cannot be initialized and every later call fails with
        /// TypeInitializationException.
        /// </summary>
        static Hashtable s_OmoDbTypeToDbTypeMapping = CreateOmoDbTypeToDbTypeMapping();
        static Hashtable s_DorneNorTypeToOmoTypeMapping = CreateDorneNorTypeToOmoDbTypeMapping();
        static Hashtable s_OmoDbTypeToDorneNorTypeMapping = CreateOmoDbTypeToDorneNorTypeMapping();

        /// <summary>
        /// Hashtable.Add throws on a duplicate key, so each DataBaseType may appear only once in
        /// this method or the class fails to initialize.
        /// </summary>
        static Hashtable CreateOmoDbTypeToDbTypeMapping()
        {
            Hashtable hashTable = new Hashtable();
            hashTable.Add(DataBaseType.String, DbType.String);
            hashTable.Add(DataBaseType.Double, DbType.Double);
            hashTable.Add(DataBaseType.Single, DbType.Single);
            hashTable.Add(DataBaseType.BLOB, DbType.Binary);
            hashTable.Add(DataBaseType.Char, DbType.String);
            hashTable.Add(DataBaseType.CharVarying, DbType.String);
            hashTable.Add(DataBaseType.Character, DbType.String);
            hashTable.Add(DataBaseType.CharacterVarying, DbType.String);
            hashTable.Add(DataBaseType.Clob, DbType.String);
            hashTable.Add(DataBaseType.Date, DbType.DateTime);
            hashTable.Add(DataBaseType.Decimal, DbType.Decimal);
            hashTable.Add(DataBaseType.DoublePrecision, DbType.Decimal);
            hashTable.Add(DataBaseType.Float, DbType.Decimal);
            // Int, Integer, SmallInt, Float and Real all map to DbType.Decimal here, while the
            // OracleDbType table sends them to Int32, Int32, Int16, Double and Single.
            hashTable.Add(DataBaseType.Int, DbType.Decimal);
            hashTable.Add(DataBaseType.Integer, DbType.Decimal);
            hashTable.Add(DataBaseType.IntervalDS, DbType.Object);
            // The two interval kinds differ here: IntervalDS yields DbType.Object, while
            // IntervalYM yields DbType.Int64.
            hashTable.Add(DataBaseType.IntervalYM, DbType.Int64);
            hashTable.Add(DataBaseType.Long, DbType.String);
            hashTable.Add(DataBaseType.LongRaw, DbType.Binary);
            hashTable.Add(DataBaseType.NChar, DbType.String);
            hashTable.Add(DataBaseType.NClob, DbType.String);
            hashTable.Add(DataBaseType.Number, DbType.Decimal);
            hashTable.Add(DataBaseType.Numeric, DbType.Decimal);
            hashTable.Add(DataBaseType.NVarchar2, DbType.String);
            hashTable.Add(DataBaseType.Raw, DbType.Binary);
            hashTable.Add(DataBaseType.Real, DbType.Decimal);
            hashTable.Add(DataBaseType.Rowid, DbType.String);
            hashTable.Add(DataBaseType.SmallInt, DbType.Decimal);
            hashTable.Add(DataBaseType.Timestamp, DbType.DateTime);
            hashTable.Add(DataBaseType.TimestampWithLocalTZ, DbType.DateTime);
            hashTable.Add(DataBaseType.TimestampWithTZ, DbType.DateTime);
            hashTable.Add(DataBaseType.URowid, DbType.String);
            hashTable.Add(DataBaseType.XmlType, DbType.String);
            hashTable.Add(DataBaseType.NationalCharacterVarying, DbType.String);
            hashTable.Add(DataBaseType.NationalCharVarying, DbType.String);
            hashTable.Add(DataBaseType.NCharVarying, DbType.String);
            hashTable.Add(DataBaseType.NationalCharacter, DbType.String);
            hashTable.Add(DataBaseType.NationalChar, DbType.String);
            hashTable.Add(DataBaseType.BFile, DbType.Binary);
            // Invalid maps explicitly to DbType.Object, the same value the catch in
            // GetDbTypeFromOmoDbType returns for a missing key, so a caller sees both cases alike.
            hashTable.Add(DataBaseType.Invalid, DbType.Object);
            hashTable.Add(DataBaseType.Ref, DbType.Object);
            // Boolean has an entry here but none in the OracleDbType table.
            // GetDorneNorTypeFromOmoDbType(Boolean) therefore falls back to OracleDbType.Object.
            hashTable.Add(DataBaseType.Boolean, DbType.Object);
            hashTable.Add(DataBaseType.UserDefinedType, DbType.Object);
            return hashTable;
        }

        /// <summary>
        /// Keys follow the same order as the DbType table, so a new DataBaseType member usually
        /// needs a line in both methods, and also in the reverse table if it should round-trip.
        /// </summary>
        static Hashtable CreateOmoDbTypeToDorneNorTypeMapping()
        {
            Hashtable hashTable = new Hashtable();
            hashTable.Add(DataBaseType.String, OracleDbType.Varchar2);
            hashTable.Add(DataBaseType.Double, OracleDbType.BinaryDouble);
            hashTable.Add(DataBaseType.Single, OracleDbType.BinaryFloat);
            hashTable.Add(DataBaseType.BLOB, OracleDbType.Blob);
            hashTable.Add(DataBaseType.Char, OracleDbType.Char);
            hashTable.Add(DataBaseType.CharVarying, OracleDbType.Varchar2);
            hashTable.Add(DataBaseType.Character, OracleDbType.Char);
            hashTable.Add(DataBaseType.CharacterVarying, OracleDbType.Varchar2);
            hashTable.Add(DataBaseType.Clob, OracleDbType.Clob);
            hashTable.Add(DataBaseType.Date, OracleDbType.Date);
            hashTable.Add(DataBaseType.Decimal, OracleDbType.Decimal);
            hashTable.Add(DataBaseType.DoublePrecision, OracleDbType.Decimal);
            // Float maps to OracleDbType.Double and the reverse table maps Double back to Float,
            // so Float round-trips. DoublePrecision goes to Decimal instead and comes back as
            // Number.
            hashTable.Add(DataBaseType.Float, OracleDbType.Double);
            hashTable.Add(DataBaseType.Int, OracleDbType.Int32);
            hashTable.Add(DataBaseType.Integer, OracleDbType.Int32);
            hashTable.Add(DataBaseType.IntervalDS, OracleDbType.IntervalDS);
            hashTable.Add(DataBaseType.IntervalYM, OracleDbType.IntervalYM);
            hashTable.Add(DataBaseType.Long, OracleDbType.Long);
            hashTable.Add(DataBaseType.LongRaw, OracleDbType.LongRaw);
            hashTable.Add(DataBaseType.NChar, OracleDbType.NChar);
            hashTable.Add(DataBaseType.NClob, OracleDbType.NClob);
            hashTable.Add(DataBaseType.Number, OracleDbType.Decimal);
            hashTable.Add(DataBaseType.Numeric, OracleDbType.Decimal);
            hashTable.Add(DataBaseType.NVarchar2, OracleDbType.NVarchar2);
            hashTable.Add(DataBaseType.Raw, OracleDbType.Raw);
            hashTable.Add(DataBaseType.Real, OracleDbType.Single);
            // Rowid and URowid both become Varchar2, which the reverse table maps to String, so
            // the rowid kinds are lost after a round trip.
            hashTable.Add(DataBaseType.Rowid, OracleDbType.Varchar2);
            hashTable.Add(DataBaseType.SmallInt, OracleDbType.Int16);
            hashTable.Add(DataBaseType.Timestamp, OracleDbType.TimeStamp);
            hashTable.Add(DataBaseType.TimestampWithLocalTZ, OracleDbType.TimeStampLTZ);
            hashTable.Add(DataBaseType.TimestampWithTZ, OracleDbType.TimeStampTZ);
            hashTable.Add(DataBaseType.URowid, OracleDbType.Varchar2);
            hashTable.Add(DataBaseType.XmlType, OracleDbType.XmlType);
            hashTable.Add(DataBaseType.NationalCharacterVarying, OracleDbType.NVarchar2);
            hashTable.Add(DataBaseType.NationalCharVarying, OracleDbType.NVarchar2);
            hashTable.Add(DataBaseType.NCharVarying, OracleDbType.NVarchar2);
            hashTable.Add(DataBaseType.NationalCharacter, OracleDbType.NChar);
            hashTable.Add(DataBaseType.NationalChar, OracleDbType.NChar);
            hashTable.Add(DataBaseType.BFile, OracleDbType.BFile);
            // Invalid gets Varchar2 here, unlike DbType.Object in the DbType table and unlike the
            // OracleDbType.Object fallback for missing keys.
            hashTable.Add(DataBaseType.Invalid, OracleDbType.Varchar2);
            hashTable.Add(DataBaseType.Ref, OracleDbType.Ref);
            hashTable.Add(DataBaseType.UserDefinedType, OracleDbType.Object);
            return hashTable;
        }

        /// <summary>
        /// Reverse table keyed by OracleDbType. It has fewer entries than the forward table because
        /// many DataBaseType kinds share one OracleDbType, and each OracleDbType can appear only
        /// once as a key.
        /// </summary>
        static Hashtable CreateDorneNorTypeToOmoDbTypeMapping()
        {
            Hashtable hashTable = new Hashtable();
            // Array and Object both collapse to UserDefinedType, which is also the fallback for
            // unlisted keys, so a caller cannot tell these three cases apart.
            hashTable.Add(OracleDbType.Array, DataBaseType.UserDefinedType);
            hashTable.Add(OracleDbType.BFile, DataBaseType.BFile);
            hashTable.Add(OracleDbType.BinaryDouble, DataBaseType.Double);
            hashTable.Add(OracleDbType.BinaryFloat, DataBaseType.Single);
            hashTable.Add(OracleDbType.Blob, DataBaseType.BLOB);
            // No forward entry produces Byte. Byte maps to SmallInt, whose forward mapping is
            // Int16, so Byte does not round-trip.
            hashTable.Add(OracleDbType.Byte, DataBaseType.SmallInt);
            hashTable.Add(OracleDbType.Char, DataBaseType.Char);
            hashTable.Add(OracleDbType.Clob, DataBaseType.Clob);
            hashTable.Add(OracleDbType.Date, DataBaseType.Date);
            // Decimal and Int64 both map to Number, and Number maps forward to Decimal, so an
            // Int64 input comes back as Decimal.
            hashTable.Add(OracleDbType.Decimal, DataBaseType.Number);
            hashTable.Add(OracleDbType.Double, DataBaseType.Float);
            hashTable.Add(OracleDbType.Int16, DataBaseType.SmallInt);
            hashTable.Add(OracleDbType.Int32, DataBaseType.Int);
            hashTable.Add(OracleDbType.Int64, DataBaseType.Number);
            hashTable.Add(OracleDbType.IntervalDS, DataBaseType.IntervalDS);
            hashTable.Add(OracleDbType.IntervalYM, DataBaseType.IntervalYM);
            hashTable.Add(OracleDbType.Long, DataBaseType.Long);
            hashTable.Add(OracleDbType.LongRaw, DataBaseType.LongRaw);
            hashTable.Add(OracleDbType.NChar, DataBaseType.NChar);
            hashTable.Add(OracleDbType.NClob, DataBaseType.NClob);
            hashTable.Add(OracleDbType.NVarchar2, DataBaseType.NVarchar2);
            hashTable.Add(OracleDbType.Object, DataBaseType.UserDefinedType);
            hashTable.Add(OracleDbType.Raw, DataBaseType.Raw);
            hashTable.Add(OracleDbType.Ref, DataBaseType.Ref);
            hashTable.Add(OracleDbType.Single, DataBaseType.Real);
            hashTable.Add(OracleDbType.TimeStamp, DataBaseType.Timestamp);
            hashTable.Add(OracleDbType.TimeStampLTZ, DataBaseType.TimestampWithLocalTZ);
            hashTable.Add(OracleDbType.TimeStampTZ, DataBaseType.TimestampWithTZ);
            // Varchar2 maps to String, which maps forward to Varchar2 again, so this pair
            // round-trips.
            hashTable.Add(OracleDbType.Varchar2, DataBaseType.String);
            hashTable.Add(OracleDbType.XmlType, DataBaseType.XmlType);
            return hashTable;
        }

        /// <summary>
        /// Returns the mapping of an <c>Oracle</c> Management <c>DataBaseType</c>
        /// to an <c>OracleDbType</c>.
        /// </summary>
        /// <param name="omoDbType"><c>DataBaseType</c> value</param>
        /// <returns><c>OracleDbType</c> Type</returns>
        public static OracleDbType GetDorneNorTypeFromOmoDbType(DataBaseType omoDbType)
        {
            // Trace: DataBaseType.Clob finds OracleDbType.Clob. DataBaseType.Boolean has no key,
            // so the indexer returns null, the unboxing cast throws and the catch returns Object.
            try
            {
                return (OracleDbType)s_OmoDbTypeToDorneNorTypeMapping[omoDbType];
            }
            catch
            {
                // Fallback for an absent key; the bare catch would also take any other exception
                // raised inside the try.
                return OracleDbType.Object;
            }
        }

        /// <summary>
        /// Returns the mapping of an <c>OracleDbType</c> to an <c>O.M.O</c>
        /// <c>DataBaseType</c>.
        /// </summary>
        /// <param name="dorneNorType"><c>OracleDbType</c> value</param>
        /// <returns><c>DataBaseType</c> Type</returns>
        public static DataBaseType GetOmoDbTypeFromDorneNorType(OracleDbType dorneNorType)
        {
            try
            {
                // Example: OracleDbType.Int64 returns DataBaseType.Number. An OracleDbType with no
                // entry throws on the cast of null and ends in the catch.
                return (DataBaseType)s_DorneNorTypeToOmoTypeMapping[dorneNorType];
            }
            catch
            {
                // With UserDefinedType as the fallback, unlisted provider types are reported the
                // same way as Object and Array.
                return DataBaseType.UserDefinedType;
            }
        }

        /// <summary>
        /// Returns the mapping of an <c>O.M.O</c> <c>DataBaseType</c>
        /// to a <c>System.Data.DbType</c>.
        /// </summary>
        /// <param name="omoDbType"><c>DataBaseType</c> value</param>
        /// <returns><c>DbType</c></returns>
        public static DbType GetDbTypeFromOmoDbType(DataBaseType omoDbType)
        {
            try
            {
                // Example: DataBaseType.Date returns DbType.DateTime, and DataBaseType.IntervalYM
                // returns DbType.Int64.
                return (DbType)s_OmoDbTypeToDbTypeMapping[omoDbType];
            }
            catch
            {
                // Reached for a DataBaseType with no entry. Invalid, Ref, Boolean and
                // UserDefinedType also map to Object, so the result alone does not show whether
                // the key was listed.
                return DbType.Object;
            }
        }
    }
}
