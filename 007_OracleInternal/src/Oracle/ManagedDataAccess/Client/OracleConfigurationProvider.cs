/*
 * Models a fixed set of configuration and secret-store providers as bit flags paired with display
 * names, like a typed enum. Each predefined instance holds its own single bit, All holds the union
 * of those nine bits, and None holds zero. The | operator builds a new instance whose id is the
 * bitwise union and whose name lists both operands in parentheses. Equality, hashing and ordering
 * use only the id, so two instances with the same bits are equal however their names read.
 */
using System;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleConfigurationProvider : IComparable
    {
        internal int m_id;
        internal string m_providerName;
        /// <summary>
        /// Used by | to strip spaces, commas and parentheses from both ends of each name before
        /// rebuilding it, so repeated combining keeps one flat bracketed list. Example: "(AZURE,
        /// FILE)" | OCIVAULT trims the left name to "AZURE, FILE" and yields "(AZURE, FILE,
        /// OCIVAULT)".
        /// </summary>
        internal static char[] trimChars = new char[] { ' ', ',', '(', ')' };

        internal const string AZURE_CONFIG_NAME = "AZURE";
        internal const int AZURE_CONFIG_VALUE = 0x0001;

        internal const string OCI_CONFIG_NAME = "OCIOBJECT";
        internal const int OCI_CONFIG_VALUE = 0x0002;

        internal const string AZURE_VAULT_NAME = "AZUREVAULT";
        internal const int AZURE_VAULT_VALUE = 0x0004;

        internal const string OCI_VAULT_NAME = "OCIVAULT";
        internal const int OCI_VAULT_VALUE = 0x0008;

        internal const string FILE_CONFIG_NAME = "FILE";
        internal const int FILE_CONFIG_VALUE = 0x0010;

        internal const string AWS_CONFIG_NAME = "AWSS3";
        internal const int AWS_CONFIG_VALUE = 0x0020;

        internal const string AWS_VAULT_NAME = "AWSSECRETMANAGER";
        internal const int AWS_VAULT_VALUE = 0x0040;

        internal const string GCP_CONFIG_NAME = "GCPSTORAGE";
        internal const int GCP_CONFIG_VALUE = 0x0080;

        internal const string GCP_VAULT_NAME = "GCPSECRETMANAGER";
        internal const int GCP_VAULT_VALUE = 0x0100;

        internal const string ALL_NAME = "ALL";
        /// <summary>
        /// Equals the OR of the nine single-bit values above, so a further provider bit would fall
        /// outside All unless this mask is widened.
        /// </summary>
        internal const int ALL_VALUE = 0x01FF;

        internal const string NONE_NAME = "NONE";
        internal const int NONE_VALUE = 0x0000;

        public static readonly OracleConfigurationProvider Azure = new OracleConfigurationProvider(AZURE_CONFIG_VALUE, AZURE_CONFIG_NAME);
        public static readonly OracleConfigurationProvider OCIObject = new OracleConfigurationProvider(OCI_CONFIG_VALUE, OCI_CONFIG_NAME);
        public static readonly OracleConfigurationProvider File = new OracleConfigurationProvider(FILE_CONFIG_VALUE, FILE_CONFIG_NAME);

        public static readonly OracleConfigurationProvider AzureVault = new OracleConfigurationProvider(AZURE_VAULT_VALUE, AZURE_VAULT_NAME);
        public static readonly OracleConfigurationProvider OCIVault = new OracleConfigurationProvider(OCI_VAULT_VALUE, OCI_VAULT_NAME);

        public static readonly OracleConfigurationProvider AwsS3 = new OracleConfigurationProvider(AWS_CONFIG_VALUE, AWS_CONFIG_NAME);
        public static readonly OracleConfigurationProvider AwsVault = new OracleConfigurationProvider(AWS_VAULT_VALUE, AWS_VAULT_NAME);

        public static readonly OracleConfigurationProvider GcpStorage = new OracleConfigurationProvider(GCP_CONFIG_VALUE, GCP_CONFIG_NAME);
        public static readonly OracleConfigurationProvider GcpVault = new OracleConfigurationProvider(GCP_VAULT_VALUE, GCP_VAULT_NAME);

        public static readonly OracleConfigurationProvider All = new OracleConfigurationProvider(ALL_VALUE, ALL_NAME);
        public static readonly OracleConfigurationProvider None = new OracleConfigurationProvider(NONE_VALUE, NONE_NAME);

        /// <summary>
        /// Private, so new instances come only from the static fields below or from the | operator.
        /// </summary>
        private OracleConfigurationProvider(int id, string providerName)
        {
            this.m_id = id;
            this.m_providerName = providerName;
        }
        public string ProviderName {
            get { return this.m_providerName; }
        }

        public int Id {
            get { return this.m_id; }
        }

        #region DbSchemaConfigProvider Consts
        /// <summary>
        /// Maps a URL provider type to the matching name constant, keeping the configuration-store
        /// and secret-store names apart. Any value not listed returns an empty string rather than
        /// throwing.
        /// </summary>
        internal static string GetProviderName(OracleInternal.Common.UrlProviderType providerType)
        {
            switch (providerType)
            {
                case OracleInternal.Common.UrlProviderType.Azure:
                    return OracleConfigurationProvider.AZURE_CONFIG_NAME;
                case OracleInternal.Common.UrlProviderType.OCI:
                    return OracleConfigurationProvider.OCI_CONFIG_NAME;
                case OracleInternal.Common.UrlProviderType.AWS:
                    return OracleConfigurationProvider.AWS_CONFIG_NAME;
                case OracleInternal.Common.UrlProviderType.GCP:
                    return OracleConfigurationProvider.GCP_CONFIG_NAME;
                case OracleInternal.Common.UrlProviderType.Secret_Azure:
                    return OracleConfigurationProvider.AZURE_VAULT_NAME;
                case OracleInternal.Common.UrlProviderType.Secret_OCI:
                    return OracleConfigurationProvider.OCI_VAULT_NAME;
                case OracleInternal.Common.UrlProviderType.Secret_AWS:
                    return OracleConfigurationProvider.AWS_VAULT_NAME;
                case OracleInternal.Common.UrlProviderType.Secret_GCP:
                    return OracleConfigurationProvider.GCP_VAULT_NAME;
                case OracleInternal.Common.UrlProviderType.File:
                    return OracleConfigurationProvider.FILE_CONFIG_NAME;
                default:
                    return "";
            }
        }
        #endregion

        #region Operators
        /// <summary>
        /// Ids are ORed, so Azure | File gives 0x0001 | 0x0010 = 0x0011 with name "(AZURE, FILE)".
        /// Combining an instance with itself keeps the id but repeats the name, as in "(AZURE,
        /// AZURE)", which still equals Azure. A null operand raises NullReferenceException when its
        /// name is read.
        /// </summary>
        public static OracleConfigurationProvider operator |(OracleConfigurationProvider left, OracleConfigurationProvider right)
        {
            var providerNameLeft = left.m_providerName.Trim(trimChars);
            var providerNameRight = right.m_providerName.Trim(trimChars);
            return new OracleConfigurationProvider((left.m_id | right.m_id), "(" + providerNameLeft + ", " + providerNameRight + ")");
        }

        /// <summary>
        /// Returns the same text as ToString, so an instance can be passed wherever a string is
        /// expected; a combined instance gives its parenthesized list.
        /// </summary>
        public static implicit operator string(OracleConfigurationProvider configurationProvider)
        {
            return configurationProvider.m_providerName;
        }
        #endregion Operators

        #region IComparable Members

        /// <summary>
        /// Orders by numeric id, so Azure (1) sorts before OCIObject (2) and All (0x1FF) after
        /// every single provider. The direct cast throws for an argument of another type, and
        /// reading the id of a null argument throws as well.
        /// </summary>
        public int CompareTo(object other)
        {
            return this.m_id.CompareTo(((OracleConfigurationProvider)other).m_id);
        }
        #endregion IComparable Members

        #region Overrides
        public override string ToString()
        {
            return this.m_providerName;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            // Requires the exact type; since the class is sealed, this rejects only unrelated
            // objects.
            if (obj.GetType() != typeof(OracleConfigurationProvider))
                return false;
            OracleConfigurationProvider providerObj = obj as OracleConfigurationProvider;
            // Names are ignored here, so instances built by different routes with the same bits
            // compare equal.
            return this.m_id.Equals(providerObj.Id);
        }

        /// <summary>
        /// Hashes the id alone, keeping hashing consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return this.m_id.GetHashCode();
        }
        #endregion
    }
}
