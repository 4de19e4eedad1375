/*
 * Lets Entity Framework work with the driver's store types. GetDbProviderManifestToken reduces the
 * server version to "major.minor", and GetStorageVersion turns that token into an EFOracleVersion.
 * The manifest, read from the embedded ProviderManifest.xml, uses that version to decide whether
 * the 32K string and binary sizes may be used when GetStoreType maps an EDM type to a store type.
 * GetEdmType maps the other way through the manifest's own mapping, and any request to build
 * commands throws NotSupportedException.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Common.CommandTrees;
using System.Data.Metadata.Edm;
using System.Xml;

namespace Oracle.DataAccess.Client {
    /// <summary>The server releases of the Entity Framework provider manifest tokens.</summary>
    public enum EFOracleVersion {
        /// <summary>
        /// Declared in release order. GetStoreType compares versions with &gt;=, so new members
        /// must keep that order.
        /// </summary>
        ORA9,
        ORA10,
        ORA10R2,
        ORA11G,
        ORA11GR2,
        ORA12
    }

    public static class EFOracleVersionUtils {
        /// <summary>The server release of a manifest token ("10.2", "11.2", ...); 12 and later are ORA12.</summary>
        public static EFOracleVersion GetStorageVersion(string providerManifestToken) {
            // A null token becomes empty and then fails the check below. Examples: "9.2" gives
            // ORA9, "10.1" gives ORA10, "11.2" gives ORA11GR2 and "18.3" gives ORA12. Parts after
            // the second are ignored, and "11" throws ArgumentException because it has no minor
            // part.
            string[] parts = (providerManifestToken ?? String.Empty).Split('.');
            int major, minor;
            if (parts.Length < 2 || !Int32.TryParse(parts[0], out major) || !Int32.TryParse(parts[1], out minor))
                throw new ArgumentException(providerManifestToken, "providerManifestToken");
            if (major < 10) return EFOracleVersion.ORA9;
            if (major == 10) return minor < 2 ? EFOracleVersion.ORA10 : EFOracleVersion.ORA10R2;
            if (major == 11) return minor < 2 ? EFOracleVersion.ORA11G : EFOracleVersion.ORA11GR2;
            return EFOracleVersion.ORA12;
        }
    }

    /// <summary>
    /// The Entity Framework provider services of the driver: manifest tokens and manifests for the
    /// designers; it builds no commands.
    /// </summary>
    public sealed class EFOracleProviderServices : DbProviderServices {
        /// <summary>
        /// The only instance, because the constructor is private.
        /// </summary>
        internal static readonly EFOracleProviderServices Instance = new EFOracleProviderServices();

        EFOracleProviderServices() {
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree) {
            throw new NotSupportedException();
        }

        /// <summary>"major.minor" of the server version, e.g. "11.2" for 11.2.0.4.0.</summary>
        protected override string GetDbProviderManifestToken(DbConnection connection) {
            string[] parts = connection.ServerVersion.Split('.');
            // The result is the token that GetDbProviderManifest receives and GetStorageVersion
            // parses.
            return parts[0] + "." + parts[1];
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) {
            return new EFOracleProviderManifest(manifestToken);
        }
    }

    /// <summary>
    /// The Entity Framework provider manifest of the driver: the store types of ProviderManifest.xml
    /// and the store type of each EDM type. Strings and binaries longer than the classic limits
    /// (VARCHAR2 4000, NVARCHAR2 2000, RAW 2000) become LOBs, unless the 32K types of 12c are used.
    /// </summary>
    public sealed class EFOracleProviderManifest : DbXmlEnabledProviderManifest {
        /// <summary>
        /// Caps on the length of fixed-length CHAR and NCHAR. A larger MaxLength is cut down to the
        /// cap rather than switching to a LOB.
        /// </summary>
        const int MaxChar = 2000, MaxNChar = 1000;

        readonly EFOracleVersion m_version;

        internal EFOracleProviderManifest(string manifestToken)
            : base(XmlReader.Create(typeof(EFOracleProviderManifest).Assembly.GetManifestResourceStream("Oracle.DataAccess.Client.ProviderManifest.xml"))) {
            m_version = EFOracleVersionUtils.GetStorageVersion(manifestToken);
        }

        protected override XmlReader GetDbInformation(string informationType) {
            throw new ProviderIncompatibleException(informationType);
        }

        PrimitiveType Store(string name) {
            // A name that ProviderManifest.xml does not define fails here.
            return StoreTypeNameToStorePrimitiveType[name];
        }

        static Facet GetFacet(TypeUsage usage, string name) {
            Facet facet;
            // Facet names are matched case-sensitively.
            return usage.Facets.TryGetValue(name, false, out facet) ? facet : null;
        }

        static bool GetBool(TypeUsage usage, string name, bool def) {
            Facet facet = GetFacet(usage, name);
            return (facet == null || facet.Value == null) ? def : (bool)facet.Value;
        }

        // null when unbounded or not given
        static int? GetMaxLength(TypeUsage usage) {
            Facet facet = GetFacet(usage, "MaxLength");
            // IsUnbounded covers a MaxLength of Max, which is treated like no length and so leads
            // to a LOB in GetStoreType.
            return (facet == null || facet.Value == null || facet.IsUnbounded) ? (int?)null : (int)facet.Value;
        }

        static byte? GetByte(TypeUsage usage, string name) {
            Facet facet = GetFacet(usage, name);
            return (facet == null || facet.Value == null || facet.IsUnbounded) ? (byte?)null : (byte)facet.Value;
        }

        public override TypeUsage GetStoreType(TypeUsage edmType) {
            // The process-wide ODTSettings flag decides whether 32K sizes are requested.
            return GetStoreType(edmType, ODTSettings.m_bUse32DataTypes);
        }

        /// <summary>The store type of edmType; with bEnable32KSupport (12c only) the 32K types are used before the LOBs.</summary>
        public TypeUsage GetStoreType(TypeUsage edmType, bool bEnable32KSupport) {
            if (edmType == null)
                throw new ArgumentNullException("edmType");
            PrimitiveType primitive = edmType.EdmType as PrimitiveType;
            if (primitive == null)
                throw new ArgumentException(edmType.EdmType.Name, "edmType");
            // 32K sizes need both the flag and a token of 12 or later. For example, with the flag
            // on and token "11.2" the limits stay 4000, 2000 and 2000.
            bool use32K = bEnable32KSupport && m_version >= EFOracleVersion.ORA12;
            int maxVarchar2 = use32K ? 32767 : 4000, maxNVarchar2 = use32K ? 16383 : 2000, maxRaw = use32K ? 32767 : 2000;

            switch (primitive.PrimitiveTypeKind) {
                // Integer kinds become NUMBER with enough digits for the type's range and scale 0;
                // Int32 values, for example, have up to 10 digits.
                case PrimitiveTypeKind.Boolean: return TypeUsage.CreateDecimalTypeUsage(Store("number"), 1, 0);
                case PrimitiveTypeKind.Byte: return TypeUsage.CreateDecimalTypeUsage(Store("number"), 3, 0);
                case PrimitiveTypeKind.Int16: return TypeUsage.CreateDecimalTypeUsage(Store("number"), 5, 0);
                case PrimitiveTypeKind.Int32: return TypeUsage.CreateDecimalTypeUsage(Store("number"), 10, 0);
                case PrimitiveTypeKind.Int64: return TypeUsage.CreateDecimalTypeUsage(Store("number"), 19, 0);
                case PrimitiveTypeKind.Decimal:
                    // A missing precision defaults to 38 and a missing scale to 0.
                    return TypeUsage.CreateDecimalTypeUsage(Store("number"), GetByte(edmType, "Precision") ?? 38, GetByte(edmType, "Scale") ?? 0);
                case PrimitiveTypeKind.Single: return TypeUsage.CreateDefaultTypeUsage(Store("binary_float"));
                case PrimitiveTypeKind.Double: return TypeUsage.CreateDefaultTypeUsage(Store("binary_double"));
                case PrimitiveTypeKind.String: {
                    bool unicode = GetBool(edmType, "Unicode", true);
                    int? maxLength = GetMaxLength(edmType);
                    if (GetBool(edmType, "FixedLength", false)) {
                        // A fixed-length Unicode string with MaxLength 1500 gives NCHAR(1000).
                        // With no MaxLength the length is the cap itself.
                        int max = unicode ? MaxNChar : MaxChar;
                        return TypeUsage.CreateStringTypeUsage(Store(unicode ? "nchar" : "char"), unicode, true, Math.Min(maxLength ?? max, max));
                    }
                    int varMax = unicode ? maxNVarchar2 : maxVarchar2;
                    // With no length, or a length above the limit, the string becomes NCLOB or
                    // CLOB. For example, Unicode with MaxLength 3000 gives NCLOB, but
                    // NVARCHAR2(3000) when 32K types are used against a version 12 server.
                    if (maxLength == null || maxLength > varMax)
                        return TypeUsage.CreateDefaultTypeUsage(Store(unicode ? "nclob" : "clob"));
                    return TypeUsage.CreateStringTypeUsage(Store(unicode ? "nvarchar2" : "varchar2"), unicode, false, maxLength.Value);
                }
                case PrimitiveTypeKind.Binary: {
                    int? maxLength = GetMaxLength(edmType);
                    // MaxLength 2000 gives RAW(2000); 2001 gives a BLOB unless the 32K limit
                    // applies.
                    if (maxLength == null || maxLength > maxRaw)
                        return TypeUsage.CreateDefaultTypeUsage(Store("blob"));
                    return TypeUsage.CreateBinaryTypeUsage(Store("raw"), false, maxLength.Value);
                }
                case PrimitiveTypeKind.Guid: return TypeUsage.CreateDefaultTypeUsage(Store("guid raw"));
                case PrimitiveTypeKind.DateTime: {
                    byte? precision = GetByte(edmType, "Precision");
                    // With no precision facet the type is DATE; any precision gives TIMESTAMP with
                    // that precision.
                    return precision == null ? TypeUsage.CreateDefaultTypeUsage(Store("date"))
                                             : TypeUsage.CreateDateTimeTypeUsage(Store("timestamp"), precision);
                }
                case PrimitiveTypeKind.DateTimeOffset:
                    return TypeUsage.CreateDateTimeOffsetTypeUsage(Store("timestamp with time zone"), GetByte(edmType, "Precision"));
                case PrimitiveTypeKind.Time:
                    return TypeUsage.CreateTimeTypeUsage(Store("interval day to second"), GetByte(edmType, "Precision"));
                default:
                    // Any other primitive kind, SByte for example, throws NotSupportedException
                    // naming it.
                    throw new NotSupportedException(primitive.PrimitiveTypeKind.ToString());
            }
        }

        /// <summary>The EDM type the store type maps to in ProviderManifest.xml.</summary>
        public override TypeUsage GetEdmType(TypeUsage storeType) {
            if (storeType == null)
                throw new ArgumentNullException("storeType");
            // The cast throws InvalidCastException when the store type is not primitive. The store
            // type's facets are not carried over to the result.
            return TypeUsage.CreateDefaultTypeUsage(((PrimitiveType)storeType.EdmType).GetEdmPrimitiveType());
        }
    }
}
