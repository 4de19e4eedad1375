/*
 * Maps the object model's database types to System.Data.DbType through a static table, built once
 * by the static field initializer. Conversions between those types and provider-specific type
 * objects are passed on to the given DbProvider. A type that is not in the table maps to
 * DbType.Object.
 */
using System;
using System.Collections;
using System.Data;
using OMO = Oracle.Management.Omo;
using OD = System.Data;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// This class provides the static methods to map Oracle/Omo DbTypes and CLR DbType.
    /// </summary>
    internal class OracleUILTypeMappings
    {

        /// <summary>
        /// The static initializer fills the table before any lookup uses it.
        /// </summary>
        private static Hashtable s_OmoDbTypeToDbTypeMapping = CreateOmoDbTypeToDbTypeMapping();


        private static Hashtable CreateOmoDbTypeToDbTypeMapping()
        {
            // The keys are enum values cast from integers and cover every code from 0 to 42
            // exactly once, since a duplicate key would make the initializer's Add throw. Many
            // codes share one DbType: most map to String or Decimal, some to DateTime, Binary or
            // Object, and single codes map to Double, Single and Int64.
            return new Hashtable()
            {
                {(OMO.DataBaseType)0, OD.DbType.String},
                {(OMO.DataBaseType)6, OD.DbType.Double},
                {(OMO.DataBaseType)5, OD.DbType.Single},
                {(OMO.DataBaseType)21, OD.DbType.Binary},
                {(OMO.DataBaseType)2, OD.DbType.String},
                {(OMO.DataBaseType)25, OD.DbType.String},
                {(OMO.DataBaseType)23, OD.DbType.String},
                {(OMO.DataBaseType)24, OD.DbType.String},
                {(OMO.DataBaseType)19, OD.DbType.String},
                {(OMO.DataBaseType)10, OD.DbType.DateTime},
                {(OMO.DataBaseType)32, OD.DbType.Decimal},
                {(OMO.DataBaseType)37, OD.DbType.Decimal},
                {(OMO.DataBaseType)36, OD.DbType.Decimal},
                {(OMO.DataBaseType)34, OD.DbType.Decimal},
                {(OMO.DataBaseType)33, OD.DbType.Decimal},
                {(OMO.DataBaseType)15, OD.DbType.Object},
                {(OMO.DataBaseType)14, OD.DbType.Int64},
                {(OMO.DataBaseType)7, OD.DbType.String},
                {(OMO.DataBaseType)9, OD.DbType.Binary},
                {(OMO.DataBaseType)3, OD.DbType.String},
                {(OMO.DataBaseType)20, OD.DbType.String},
                {(OMO.DataBaseType)4, OD.DbType.Decimal},
                {(OMO.DataBaseType)31, OD.DbType.Decimal},
                {(OMO.DataBaseType)1, OD.DbType.String},
                {(OMO.DataBaseType)8, OD.DbType.Binary},
                {(OMO.DataBaseType)38, OD.DbType.Decimal},
                {(OMO.DataBaseType)16, OD.DbType.String},
                {(OMO.DataBaseType)35, OD.DbType.Decimal},
                {(OMO.DataBaseType)11, OD.DbType.DateTime},
                {(OMO.DataBaseType)13, OD.DbType.DateTime},
                {(OMO.DataBaseType)12, OD.DbType.DateTime},
                {(OMO.DataBaseType)17, OD.DbType.String},
                {(OMO.DataBaseType)39, OD.DbType.String},
                {(OMO.DataBaseType)29, OD.DbType.String},
                {(OMO.DataBaseType)28, OD.DbType.String},
                {(OMO.DataBaseType)30, OD.DbType.String},
                {(OMO.DataBaseType)27, OD.DbType.String},
                {(OMO.DataBaseType)26, OD.DbType.String},
                {(OMO.DataBaseType)22, OD.DbType.Binary},
                {(OMO.DataBaseType)18, OD.DbType.Object},
                {(OMO.DataBaseType)41, OD.DbType.Object},
                {(OMO.DataBaseType)42, OD.DbType.Object},
                {(OMO.DataBaseType)40, OD.DbType.Object}
            };
        }


        /// <summary>
        /// Both conversions leave the work entirely to the supplied provider, so a null provider
        /// throws NullReferenceException.
        /// </summary>
        public static Object GetDorneNorTypeFromOmoDbType(OMO.DataBaseType omoDbType, OMO.DbProvider dbProvider)
        {
            return dbProvider.GetDorneNorTypeFromOmoDbType(omoDbType);
        }


        public static OMO.DataBaseType GetOmoDbTypeFromDorneNorType(Object dorneNorType, OMO.DbProvider dbProvider)
        {
            return dbProvider.GetOmoDbTypeFromDorneNorType(dorneNorType);
        }


        public static DbType GetDbTypeFromOmoDbType(OMO.DataBaseType omoDbType)
        {
            try
            {
                // Hashtable returns null for a key it does not hold, and unboxing null to DbType
                // throws. The catch turns that into DbType.Object, so for example code 43 yields
                // Object.
                return (DbType)s_OmoDbTypeToDbTypeMapping[omoDbType];
            }
            catch
            {
                return DbType.Object;
            }
        }
    }  // OracleTypeMapping

}
