// Stand-in of the EF6 provider manifest of the Oracle drivers: the store types of
// ProviderManifest.xml and the mapping between them and the EDM primitive types.
using System;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Metadata.Edm;
using System.Xml;

namespace Oracle.EntityFramework
{
    /// <summary>
    /// Maps EDM primitive types to Oracle store types and back, the store types coming from the
    /// embedded ProviderManifest.xml loaded by the base class. GetStoreType gives integers a number
    /// with fixed precision (Int32 becomes number(10,0)) and decimals number with precision and
    /// scale defaulting to 38 and 0. Variable strings and binaries use varchar2, nvarchar2 or raw
    /// up to their limits and fall back to clob, nclob or blob beyond them: a Unicode string of
    /// MaxLength 3000 exceeds 2000 and becomes nclob. Fixed-length strings are capped instead, so a
    /// non-Unicode one of 5000 becomes char(2000). GetEdmType maps back by lowercased name, so
    /// Boolean returns as Decimal(1,0).
    /// </summary>
    internal class OracleProviderManifest : DbXmlEnabledProviderManifest
    {
        // Largest lengths of the variable types before the LOB types take over.
        const int MaxVarchar2 = 4000, MaxNVarchar2 = 2000, MaxChar = 2000, MaxNChar = 1000, MaxRaw = 2000;

        readonly string m_token;

        internal OracleProviderManifest(string token)
            : base(OpenManifest())
        {
            m_token = token;
        }

        internal string Token
        {
            get { return m_token; }
        }

        static XmlReader OpenManifest()
        {
            return XmlReader.Create(typeof(OracleProviderManifest).Assembly.GetManifestResourceStream("Oracle.EntityFramework.ProviderManifest.xml"));
        }

        protected override XmlReader GetDbInformation(string informationType)
        {
            throw new ProviderIncompatibleException("No provider information: " + informationType);
        }

        PrimitiveType Store(string name)
        {
            return StoreTypeNameToStorePrimitiveType[name];
        }

        static Facet GetFacet(TypeUsage usage, string name)
        {
            Facet facet;
            return usage.Facets.TryGetValue(name, false, out facet) ? facet : null;
        }

        static bool GetBool(TypeUsage usage, string name, bool def)
        {
            Facet facet = GetFacet(usage, name);
            return (facet == null || facet.Value == null) ? def : (bool)facet.Value;
        }

        // The MaxLength of the usage, or null when it is unbounded or not given.
        static int? GetMaxLength(TypeUsage usage)
        {
            Facet facet = GetFacet(usage, "MaxLength");
            if (facet == null || facet.Value == null || facet.IsUnbounded)
                return null;
            return (int)facet.Value;
        }

        static byte? GetByte(TypeUsage usage, string name)
        {
            Facet facet = GetFacet(usage, name);
            return (facet == null || facet.Value == null || facet.IsUnbounded) ? (byte?)null : (byte)facet.Value;
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            if (edmType == null)
                throw new ArgumentNullException("edmType");
            PrimitiveType primitive = edmType.EdmType as PrimitiveType;
            if (primitive == null)
                throw new ArgumentException("Not a primitive type: " + edmType.EdmType.Name);

            switch (primitive.PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Boolean: return TypeUsage.CreateDecimalTypeUsage(Store("number"), 1, 0);
                case PrimitiveTypeKind.Byte: return TypeUsage.CreateDecimalTypeUsage(Store("number"), 3, 0);
                case PrimitiveTypeKind.Int16: return TypeUsage.CreateDecimalTypeUsage(Store("number"), 5, 0);
                case PrimitiveTypeKind.Int32: return TypeUsage.CreateDecimalTypeUsage(Store("number"), 10, 0);
                case PrimitiveTypeKind.Int64: return TypeUsage.CreateDecimalTypeUsage(Store("number"), 19, 0);
                case PrimitiveTypeKind.Decimal:
                {
                    byte? precision = GetByte(edmType, "Precision");
                    byte? scale = GetByte(edmType, "Scale");
                    return TypeUsage.CreateDecimalTypeUsage(Store("number"), precision ?? 38, scale ?? 0);
                }
                case PrimitiveTypeKind.Single: return TypeUsage.CreateDefaultTypeUsage(Store("binary_float"));
                case PrimitiveTypeKind.Double: return TypeUsage.CreateDefaultTypeUsage(Store("binary_double"));
                case PrimitiveTypeKind.String:
                {
                    bool unicode = GetBool(edmType, "Unicode", true);
                    bool fixedLength = GetBool(edmType, "FixedLength", false);
                    int? maxLength = GetMaxLength(edmType);
                    if (fixedLength)
                    {
                        string name = unicode ? "nchar" : "char";
                        int max = unicode ? MaxNChar : MaxChar;
                        return TypeUsage.CreateStringTypeUsage(Store(name), unicode, true, Math.Min(maxLength ?? max, max));
                    }
                    int varMax = unicode ? MaxNVarchar2 : MaxVarchar2;
                    if (maxLength == null || maxLength > varMax)
                        return TypeUsage.CreateDefaultTypeUsage(Store(unicode ? "nclob" : "clob"));
                    return TypeUsage.CreateStringTypeUsage(Store(unicode ? "nvarchar2" : "varchar2"), unicode, false, maxLength.Value);
                }
                case PrimitiveTypeKind.Binary:
                {
                    int? maxLength = GetMaxLength(edmType);
                    if (maxLength == null || maxLength > MaxRaw)
                        return TypeUsage.CreateDefaultTypeUsage(Store("blob"));
                    return TypeUsage.CreateBinaryTypeUsage(Store("raw"), false, maxLength.Value);
                }
                case PrimitiveTypeKind.Guid: return TypeUsage.CreateDefaultTypeUsage(Store("guid raw"));
                case PrimitiveTypeKind.DateTime:
                {
                    byte? precision = GetByte(edmType, "Precision");
                    if (precision == null)
                        return TypeUsage.CreateDefaultTypeUsage(Store("date"));
                    return TypeUsage.CreateDateTimeTypeUsage(Store("timestamp"), precision);
                }
                case PrimitiveTypeKind.DateTimeOffset:
                    return TypeUsage.CreateDateTimeOffsetTypeUsage(Store("timestamp with time zone"), GetByte(edmType, "Precision"));
                case PrimitiveTypeKind.Time:
                    return TypeUsage.CreateTimeTypeUsage(Store("interval day to second"), GetByte(edmType, "Precision"));
                default:
                    throw new NotSupportedException("No Oracle store type for " + primitive.PrimitiveTypeKind);
            }
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            if (storeType == null)
                throw new ArgumentNullException("storeType");
            string name = storeType.EdmType.Name.ToLowerInvariant();
            switch (name)
            {
                case "number":
                {
                    byte? precision = GetByte(storeType, "Precision");
                    byte? scale = GetByte(storeType, "Scale");
                    return TypeUsage.CreateDecimalTypeUsage(PrimitiveType.GetEdmPrimitiveType(PrimitiveTypeKind.Decimal), precision ?? 38, scale ?? 0);
                }
                case "binary_float": return TypeUsage.CreateDefaultTypeUsage(PrimitiveType.GetEdmPrimitiveType(PrimitiveTypeKind.Single));
                case "binary_double": return TypeUsage.CreateDefaultTypeUsage(PrimitiveType.GetEdmPrimitiveType(PrimitiveTypeKind.Double));
                case "varchar2":
                case "nvarchar2":
                case "char":
                case "nchar":
                {
                    bool unicode = name.StartsWith("n");
                    bool fixedLength = name.EndsWith("char");
                    int? maxLength = GetMaxLength(storeType);
                    PrimitiveType str = PrimitiveType.GetEdmPrimitiveType(PrimitiveTypeKind.String);
                    return maxLength == null ? TypeUsage.CreateStringTypeUsage(str, unicode, fixedLength)
                                             : TypeUsage.CreateStringTypeUsage(str, unicode, fixedLength, maxLength.Value);
                }
                case "clob":
                case "nclob":
                    return TypeUsage.CreateStringTypeUsage(PrimitiveType.GetEdmPrimitiveType(PrimitiveTypeKind.String), name == "nclob", false);
                case "raw":
                {
                    int? maxLength = GetMaxLength(storeType);
                    PrimitiveType bin = PrimitiveType.GetEdmPrimitiveType(PrimitiveTypeKind.Binary);
                    return maxLength == null ? TypeUsage.CreateBinaryTypeUsage(bin, false) : TypeUsage.CreateBinaryTypeUsage(bin, false, maxLength.Value);
                }
                case "blob": return TypeUsage.CreateBinaryTypeUsage(PrimitiveType.GetEdmPrimitiveType(PrimitiveTypeKind.Binary), false);
                case "guid raw": return TypeUsage.CreateDefaultTypeUsage(PrimitiveType.GetEdmPrimitiveType(PrimitiveTypeKind.Guid));
                case "date": return TypeUsage.CreateDateTimeTypeUsage(PrimitiveType.GetEdmPrimitiveType(PrimitiveTypeKind.DateTime), null);
                case "timestamp": return TypeUsage.CreateDateTimeTypeUsage(PrimitiveType.GetEdmPrimitiveType(PrimitiveTypeKind.DateTime), GetByte(storeType, "Precision"));
                case "timestamp with time zone": return TypeUsage.CreateDateTimeOffsetTypeUsage(PrimitiveType.GetEdmPrimitiveType(PrimitiveTypeKind.DateTimeOffset), GetByte(storeType, "Precision"));
                case "interval day to second": return TypeUsage.CreateTimeTypeUsage(PrimitiveType.GetEdmPrimitiveType(PrimitiveTypeKind.Time), GetByte(storeType, "Precision"));
                default:
                    throw new NotSupportedException("No EDM type for the Oracle store type " + name);
            }
        }
    }
}
