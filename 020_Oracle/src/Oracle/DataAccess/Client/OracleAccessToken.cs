/*
 * Holds a database access token, optionally paired with a private key, as opaque strings and keeps
 * it fresh through a one-shot timer. ParseDBToken decodes the token's base64url payload as JSON to
 * read its "sub", "exp" and optional "jwk" claims, and rejects oversized, malformed or expired
 * tokens. While it runs, it hooks assembly resolution so that dependency DLLs listed in a hash
 * table can be loaded from a fixed folder together with their stored SHA512 checksum. The timer
 * fires 60 seconds before the stored expiry. Its callback raises RefreshAccessToken, parses
 * whatever token the handler supplied, swaps the stored token under m_lock when the rules allow,
 * and then re-arms or stops the timer. The timer methods and the token swaps share m_lock and the
 * m_bTimerStarted flag.
 */
using System;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Reflection;
using System.Dynamic;
using System.Runtime.CompilerServices;

using OracleInternal.Common;
using OracleInternal.ConnectionPool;
using OracleInternal.Network;
using OracleInternal.ServiceObjects;
using System.Threading.Tasks.Sources;
using System.Text.Json;
using System.Text;
using System.Configuration.Assemblies;

#nullable enable

namespace Oracle.DataAccess.Client
{
    /// <summary>
    /// Callers build it from token text; the expiry the timer relies on is set only by the internal
    /// constructor or by a refresh in TokenExpiryCallback that stores a new token and parses it.
    /// </summary>
    public sealed class OracleAccessToken
    {
        /// <summary>
        /// Guards the timer fields and every replacement of token, key, expiry and signer; the
        /// timer methods test m_bTimerStarted outside it and again inside it.
        /// </summary>
        internal object m_lock = new object();

        // Token and Key fields
        internal int m_pmHashCode;
        /// <summary>
        /// Defaults to the moment of construction, and the public constructors never change it, so
        /// for them CalculateTokenExpiryTime returns 0 and a started timer fires at once.
        /// </summary>
        internal DateTimeOffset m_dbExpTimeInUTC = DateTimeOffset.UtcNow;
        /// <summary>
        /// Set to null whenever the callback stores a new token, so the old signer is dropped along
        /// with the old key.
        /// </summary>
        internal RSACryptoServiceProvider? m_rsaCryptoSigner;
        internal OracleOpaqueString m_opaqueDBToken;
        internal OracleOpaqueString? m_opaquePrivateKey;
        private FileSystemWatcher? m_DBTokenFileWatcher;
        private FileSystemWatcher? m_privateKeyFileWatcher;
        internal OracleRefreshAccessTokenEventHandler? m_refreshDBTokenHandler;
        /// <summary>
        /// Compared with the "sub" claim of a refreshed token when m_bTokenParsed is true; a
        /// different value keeps the current token.
        /// </summary>
        internal string m_subUserInDBToken;
        /// <summary>
        /// Chooses the refresh rule: when false the callback takes any supplied token, and when
        /// true it first requires a matching "sub"; every stored refresh sets it back to false.
        /// </summary>
        internal bool m_bTokenParsed = false;
        internal Timer? m_timer;
        /// <summary>
        /// Changed only under m_lock: true once StartTokenRefreshTimer creates m_timer, and false
        /// again when StopTokenRefreshTimer disposes it.
        /// </summary>
        internal bool m_bTimerStarted = false;
        internal bool m_bCreatedForInternalUse = false;

        internal bool m_bCreatedFromTokenLocation = false;
        internal string? m_tokenLocation;

        /// <summary>
        /// Yields ".oci/db-token/" joined with the alternate separator, which is '/' on both
        /// Windows and Unix.
        /// </summary>
        internal static string DEF_TOKEN_PATH_FRAG = string.Concat(".oci", Path.AltDirectorySeparatorChar,"db-token", Path.AltDirectorySeparatorChar);
        internal static string DEF_TOKEN_FILE_NAME = "token";
        internal static string DEF_PRIV_KEY_FILE_NAME = "oci_db_key.pem";

        internal static MethodInfo? parseDBToken_m = null;

        /// <summary>
        /// In seconds: the timer fires this long before expiry, and CalculateTokenExpiryTime treats
        /// any remaining time at or below it as none.
        /// </summary>
        private const long BUFFER_TIME_BEFORE_EXPIRY = 60;

        private const int WAIT_TIME_BEFORE_READING_FILES = 2 * 1000; // 2 seconds

        /// <summary>
        /// Compared with twice the character count, so a token of 8192 chars passes and one of 8193
        /// chars is rejected.
        /// </summary>
        private const int MAX_ACCCESSTOKEN_LENGTH = 16384; //16KB

        /// <summary>
        /// Stores token and key as opaque strings without parsing them; a null argument throws
        /// ArgumentNullException, and the exit trace in finally is still written on that path.
        /// </summary>
        public OracleAccessToken(char[] dbToken, char[] privateKey)
        {
            if (MELTALINConfig.m_bTraceLevelPublic)
            {
                MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Entry, OracleTraceClassName.OracleAccessToken,
                    OracleTraceFuncName.OracleAccessToken);
            }
            try
            {

                if (dbToken == null)
                {
                    throw new ArgumentNullException(nameof(dbToken));
                }

                if (privateKey == null)
                {
                    throw new ArgumentNullException(nameof(privateKey));
                }

                m_opaquePrivateKey = OracleOpaqueString.NewOracleOpaqueString(privateKey);
                m_opaqueDBToken = OracleOpaqueString.NewOracleOpaqueString(dbToken);

            }
            finally
            {
                if (MELTALINConfig.m_bTraceLevelPublic)
                {
                    MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Exit, OracleTraceClassName.OracleAccessToken,
                        OracleTraceFuncName.OracleAccessToken);
                }
            }
        }

        /// <summary>
        /// Token-only form: m_opaquePrivateKey stays null and, as with the pair form, no claims are
        /// read here.
        /// </summary>
        public OracleAccessToken(char[] token)
        {
            if (MELTALINConfig.m_bTraceLevelPublic)
            {
                MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Entry, OracleTraceClassName.OracleAccessToken,
                    OracleTraceFuncName.OracleAccessToken);
            }
            try
            {
                if (token == null)
                {
                    throw new ArgumentNullException(nameof(token));
                }

                m_opaqueDBToken = OracleOpaqueString.NewOracleOpaqueString(token);

            }
            finally
            {
                if (MELTALINConfig.m_bTraceLevelPublic)
                {
                    MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Exit, OracleTraceClassName.OracleAccessToken,
                        OracleTraceFuncName.OracleAccessToken);
                }
            }
        }

        /// <summary>
        /// Internal form that takes the expiry from the caller rather than from the token; a null,
        /// empty or whitespace-only token throws ArgumentNullException.
        /// </summary>
        internal OracleAccessToken(string token, DateTimeOffset tokenExpiryTimeinUtc)
        {
            if (MELTALINConfig.m_bTraceLevelPrivate)
            {
                MELTALINTrace.Write(OracleTraceLevel.Private, OracleTraceTag.Entry, OracleTraceClassName.OracleAccessToken,
                    OracleTraceFuncName.OracleAccessToken);
            }
            try
            {

                if (string.IsNullOrWhiteSpace(token))
                {
                    throw new ArgumentNullException(nameof(token));
                }

                m_opaqueDBToken = OracleOpaqueString.NewOracleOpaqueString(token);
                m_dbExpTimeInUTC = tokenExpiryTimeinUtc;

            }
            finally
            {
                if (MELTALINConfig.m_bTraceLevelPrivate)
                {
                    MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Exit, OracleTraceClassName.OracleAccessToken,
                        OracleTraceFuncName.OracleAccessToken);
                }
            }
        }

        /// <summary>
        /// Attached only while ParseDBTokenInternal runs. It returns the assembly that
        /// TryGetAssemblyUsingHashValue finds, or null on a miss or on any exception, and a null
        /// result leaves the name unresolved for the runtime.
        /// </summary>
        private static Assembly? ResolveAssembly(object sender, ResolveEventArgs e)
        {
            if (MELTALINConfig.m_bTraceLevelPublic)
            {
                MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Entry, OracleTraceClassName.OracleAccessToken,
                    OracleTraceFuncName.ResolveAssembly, "OracleAccessToken::ResolveAssembly callback called for: " + e.Name);
            }

            Assembly? dependentAssembly = null;

            try
            {
                // Get the dependent assembly by verifying the hash checksum
                if (!TryGetAssemblyUsingHashValue(e.Name, out dependentAssembly))
                {
                    if (MELTALINConfig.m_bTraceLevelPublic)
                    {
                        MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Entry, OracleTraceClassName.OracleAccessToken,
                            OracleTraceFuncName.ResolveAssembly, "OracleAccessToken::ResolveAssembly - ResolveAssembly not found: " + e.Name);
                    }
                }
                return dependentAssembly;
            }
            catch (Exception ex)
            {
                if (MELTALINConfig.m_bTraceLevelPublic)
                {
                    MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Entry, OracleTraceClassName.OracleAccessToken,
                        OracleTraceFuncName.ResolveAssembly,
                        "OracleAccessToken::ResolveAssembly - Exception occurred: " +ex.ToString());
                }
                return null;
            }
        }

        /// <summary>
        /// Handles only a requested file name, e.g. "Foo.dll" built from "Foo, Version=...", that
        /// is a key of AssemblyChecksums.HashMapDlls and also exists in the Dependencies folder.
        /// </summary>
        private static bool TryGetAssemblyUsingHashValue(string resolveAssembly, out Assembly? assembly)
        {
            assembly = null;
            AssemblyName assemblyName = new AssemblyName(resolveAssembly);


            string strAssemblyName = assemblyName.Name + ".dll";

            // This path is relative to the folder of the native MELTALIN DLL, so it depends on the
            // installed layout.
            string strAssmblyDir = ConfigBaseClass.m_oraOpsDllPath + @"\..\meltalin.net\bin\4\Dependencies";

            // Names missing from the hash table are never loaded here; the method traces and
            // returns false.
            if(AssemblyChecksums.HashMapDlls.ContainsKey(strAssemblyName))
            {
                string tryPath = Path.Combine(strAssmblyDir, strAssemblyName);
                if (!File.Exists(tryPath))
                {
                    if (MELTALINConfig.m_bTraceLevelPrivate)
                    {
                        MELTALINTrace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit, OracleTraceClassName.OracleAccessToken,
                            OracleTraceFuncName.TryGetAssemblyUsingHashValue, "Assembly file path not found: " + tryPath);
                    }
                    return false;
                }


                AssemblyName assemblyname = AssemblyName.GetAssemblyName(tryPath);
                if (string.Equals(assemblyName.FullName, assemblyname.FullName))
                {
                    // Exact match on full assembly name
                }
               else if (String.Equals(assemblyName.Name, assemblyname.Name)
                   && assemblyname.Version.Major >= assemblyName.Version.Major)
                {
                    // Assembly match on major version and name
                }
                else
                {
                    // A name mismatch or an older major version returns false, so ResolveAssembly
                    // yields null.
                    return false;
                }

                // The stored hex checksum for this file name becomes bytes and is passed to
                // LoadFrom together with SHA512.
                byte[] byteArr = ConvertHexToByteArray(AssemblyChecksums.HashMapDlls[strAssemblyName]);

                assembly = Assembly.LoadFrom(tryPath, byteArr, AssemblyHashAlgorithm.SHA512);
                return true;
            }
            else
            {
                if (MELTALINConfig.m_bTraceLevelPrivate)
                {
                    MELTALINTrace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit, OracleTraceClassName.OracleAccessToken,
                        OracleTraceFuncName.TryGetAssemblyUsingHashValue, "Requested resolve assembly is not part of MELTALIN deployement: " + assemblyName.FullName);
                }
            }
            return false;
        }

        /// <summary>
        /// Turns each pair of hex digits into one byte, e.g. "0aFF" gives { 0x0A, 0xFF }; with an
        /// odd length the last Substring call throws ArgumentOutOfRangeException.
        /// </summary>
        private static byte[] ConvertHexToByteArray(string hex)
        {
            var hexLength = hex.Length;
            byte[] bytes = new byte[hexLength / 2];
            for (int i = 0; i < hexLength; i += 2)
                bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            return bytes;
        }

        /// <summary>
        /// Checks a token and returns its "sub", its "exp" as a UTC time and its "jwk" JSON text,
        /// or throws OracleException with InvalidDbToken or DbTokenExpired.
        /// </summary>
        public static void ParseDBToken(char[] dbToken, out string subUserInDBToken, out DateTimeOffset dbTokenExpTimeInUtc, out string jwkValueInDBToken)
        {
            ParseDBTokenInternal(dbToken, out subUserInDBToken, out dbTokenExpTimeInUtc, out jwkValueInDBToken);
        }

        internal static void ParseDBTokenInternal(char[] dbToken, out string subUserInDBToken, out DateTimeOffset dbTokenExpTimeInUtc, out string jwkValueInDBToken)
        {
            // The handler is process-wide while attached. A new delegate for the same static
            // method compares equal to the added one, so the -= in finally detaches it even when
            // parsing throws.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(ResolveAssembly);
            try
            {
                 ParseDBTokenPrivate(dbToken, out subUserInDBToken, out dbTokenExpTimeInUtc, out jwkValueInDBToken);
            }
            finally
            {
                AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(ResolveAssembly);
            }
        }

        private static void ParseDBTokenPrivate(char[] dbToken, out string subUserInDBToken, out DateTimeOffset dbTokenExpTimeInUtc, out string jwkValueInDBToken)
        {
            // The out values get defaults first; callers see them only on a normal return, because
            // every failure throws.
            subUserInDBToken = String.Empty;
            dbTokenExpTimeInUtc = DateTimeOffset.UtcNow;
            jwkValueInDBToken = String.Empty;

            long exp = 0;

            int firstDot = -1;
            int secondDot = -1;

            byte[]? payload = null;
            char[]? payloadChars = null;
            char[]? payloadWithPadding = null;
            try
            {
                if (MELTALINConfig.m_bTraceLevelPublic)
                {
                    MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Entry, OracleTraceClassName.OracleAccessToken,
                        OracleTraceFuncName.ParseDBToken);
                }

                //Token character len
                if((dbToken.Length * 2) > MAX_ACCCESSTOKEN_LENGTH)
                {
                    if (MELTALINConfig.m_bTraceLevelPublic)
                    {
                        MELTALINTrace.Write(OracleTraceLevel.Public, (OracleTraceTag.Entry | OracleTraceTag.Error), OracleTraceClassName.OracleAccessToken,
                            OracleTraceFuncName.ParseDBToken, "Token size is more than 16KB");
                    }
                    throw new OracleException(OracleError.ErrorCode.InvalidDbToken, string.Empty, string.Empty, OpoErrResManager.GetErrorMesgWithErrCode(OracleError.ErrorCode.InvalidDbToken));
                }

                // Find the first two dots
                for (int dotIndex = 0; dotIndex < dbToken.Length; dotIndex++)
                {
                    if ('.' == dbToken[dotIndex])
                    {
                        firstDot = dotIndex;
                        break;
                    }
                }
                for (int dotIndex = firstDot + 1; dotIndex < dbToken.Length; dotIndex++)
                {
                    if ('.' == dbToken[dotIndex])
                    {
                        secondDot = dotIndex;
                        break;
                    }
                }

                // Fewer than two dots, e.g. "abc.def", fails here with InvalidDbToken.
                if ((-1 == firstDot) || (-1 == secondDot) || (firstDot >= secondDot))
                {
                    if (MELTALINConfig.m_bTraceLevelPublic)
                    {
                        MELTALINTrace.Write(OracleTraceLevel.Public, (OracleTraceTag.Entry | OracleTraceTag.Error), OracleTraceClassName.OracleAccessToken,
                            OracleTraceFuncName.ParseDBToken, "Token doesn't have required number of dots");
                    }
                    throw new OracleException(OracleError.ErrorCode.InvalidDbToken, string.Empty, string.Empty, OpoErrResManager.GetErrorMesgWithErrCode(OracleError.ErrorCode.InvalidDbToken));
                }

                // Base64 needs a length that is a multiple of 4, and base64url drops the trailing
                // '='. A 10-char segment gives 10 % 4 = 2, so 2 '=' are added for 12 chars; 11
                // chars get 1; 8 get none. A remainder of 1 gets 3 and then fails decoding, which
                // becomes InvalidDbToken.
                int padding = (secondDot - firstDot - 1) % 4;
                // Must have padding characters.
                if (padding > 0)
                {
                    padding = 4 - padding;
                }

                // The buffer holds the segment plus padding: Array.Copy fills the front and the
                // loop writes '=' into the tail.
                payloadWithPadding = new char[secondDot - firstDot - 1 + padding];
                Array.Copy(dbToken, firstDot + 1, payloadWithPadding, 0, (secondDot - firstDot - 1));
                for (int i = 0; i < padding; i++)
                {
                    payloadWithPadding[secondDot - firstDot - 1 + i] = '=';
                }
                // The segment is base64url: '-' and '_' stand for Base64's '+' and '/'.
                for (int i = 0; i < payloadWithPadding.Length; i++)
                {
                    if (payloadWithPadding[i] == '-') payloadWithPadding[i] = '+';
                    else if (payloadWithPadding[i] == '_') payloadWithPadding[i] = '/';
                }
                payload = Convert.FromBase64CharArray(payloadWithPadding, 0, payloadWithPadding.Length);

                // An empty segment, as in "a..b", decodes to no bytes, and JSON parsing of that
                // fails into InvalidDbToken.
                payloadChars = Encoding.UTF8.GetChars(payload);

                // GetProperty throws KeyNotFoundException when "sub" or "exp" is missing, and
                // GetInt64 throws when "exp" is not an integer; the general catch turns both into
                // InvalidDbToken.
                using (JsonDocument document = JsonDocument.Parse(payloadChars))
                {
                    var root = document.RootElement;

                    var subProperty = root.GetProperty("sub");
                    subUserInDBToken = subProperty.GetString();

                    var expProperty = root.GetProperty("exp");
                    exp = expProperty.GetInt64();
                    // Convert to UTC
                    dbTokenExpTimeInUtc = DateTimeOffset.FromUnixTimeSeconds(exp);

                    // A token at or past its expiry fails with DbTokenExpired; the OracleException
                    // catch rethrows it unchanged.
                    if (IsExpired(dbTokenExpTimeInUtc))
                    {
                        throw new OracleException(OracleError.ErrorCode.DbTokenExpired, string.Empty, string.Empty, OpoErrResManager.GetErrorMesgWithErrCode(OracleError.ErrorCode.DbTokenExpired));
                    }

                    /* Assume if "jwk" field is mentioned in token, its not expired. Hence haven't added jwk parsing now.. can be extended if needed.*/
                    JsonElement jwkProperty;
                    if (root.TryGetProperty("jwk", out jwkProperty))
                    {
                        // ToString on the element gives its raw JSON text, so an object value
                        // comes back as JSON source and not as parsed fields.
                        jwkValueInDBToken = jwkProperty.ToString();
                    }
                }
            }
            catch (OracleException exception)
            {
                if (MELTALINConfig.m_bTraceLevelPublic)
                {
                    MELTALINTrace.Write(OracleTraceLevel.Public, (OracleTraceTag.Entry | OracleTraceTag.Error), OracleTraceClassName.OracleAccessToken,
                        OracleTraceFuncName.ParseDBToken, exception.ToString());
                }
                throw;
            }
            catch (Exception exception)
            {
                if (MELTALINConfig.m_bTraceLevelPublic)
                {
                    MELTALINTrace.Write(OracleTraceLevel.Public, (OracleTraceTag.Entry | OracleTraceTag.Error), OracleTraceClassName.OracleAccessToken,
                        OracleTraceFuncName.ParseDBToken, exception.ToString());
                }
                throw new OracleException(OracleError.ErrorCode.InvalidDbToken, string.Empty, string.Empty, OpoErrResManager.GetErrorMesgWithErrCode(OracleError.ErrorCode.InvalidDbToken));
            }
            finally
            {
                if (MELTALINConfig.m_bTraceLevelPublic)
                {
                    MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Exit, OracleTraceClassName.OracleAccessToken,
                        OracleTraceFuncName.ParseDBToken);
                }
                // The decoded bytes and both char copies are zeroed on every path, success or
                // failure, so the claims text does not stay in these buffers.
                if (payload != null)
                {
                    Array.Clear(payload, 0, payload.Length);
                }

                if (payloadChars != null)
                {
                    Array.Clear(payloadChars, 0, payloadChars.Length);
                }

                if (payloadWithPadding != null)
                {
                    Array.Clear(payloadWithPadding, 0, payloadWithPadding.Length);
                }
            }
        }

        /// <summary>
        /// Adding stores the given delegate as the single handler, so a later add takes the place
        /// of an earlier one; removing subtracts it. TokenExpiryCallback invokes it on a
        /// thread-pool thread.
        /// </summary>
        public event OracleRefreshAccessTokenEventHandler RefreshAccessToken
        {
            add
            {
                if (MELTALINConfig.m_bTraceLevelPublic)
                {
                    MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Entry, OracleTraceClassName.OracleAccessToken,
                        OracleTraceFuncName.RefreshAccessToken, "add RefreshAccessToken callback");
                }

                m_refreshDBTokenHandler = value;

                if (MELTALINConfig.m_bTraceLevelPublic)
                {
                    MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Exit, OracleTraceClassName.OracleAccessToken,
                        OracleTraceFuncName.RefreshAccessToken, "add RefreshAccessToken callback");
                }
            }
            remove
            {
                if (MELTALINConfig.m_bTraceLevelPublic)
                {
                    MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Entry, OracleTraceClassName.OracleAccessToken,
                        OracleTraceFuncName.RefreshAccessToken, "remove RefreshAccessToken callback");
                }

                m_refreshDBTokenHandler -= value;

                if (MELTALINConfig.m_bTraceLevelPublic)
                {
                    MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Exit, OracleTraceClassName.OracleAccessToken,
                        OracleTraceFuncName.RefreshAccessToken, "remove RefreshAccessToken callback");
                }
            }
        }

        private DateTime FromUnixTime(long unixDateTime)
        {
            var dt = new DateTime(TimeSpan.FromSeconds(unixDateTime).Ticks);
            return dt.ToUniversalTime();
        }

        /// <summary>
        /// Returns false only when the expiry lies strictly after the current UTC time; an expiry
        /// equal to now counts as expired.
        /// </summary>
        internal static bool IsExpired(DateTimeOffset dbExpTimeInUTC)
        {
            try
            {
                DateTimeOffset currentTimeinUTC = DateTimeOffset.Now.ToUniversalTime();
                DateTimeOffset tokenTimeinUTC = dbExpTimeInUTC;

                if (tokenTimeinUTC > currentTimeinUTC)
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                return true;
            }
            return true;
        }


        // Calculate expiration difference
        internal long CalculateTokenExpiryTime()
        {
            if (MELTALINConfig.m_bTraceLevelPublic)
            {
                MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Entry, OracleTraceClassName.OracleAccessToken,
                    OracleTraceFuncName.CalculateTokenExpiryTime);
            }
            try
            {
                DateTimeOffset currentTimeinUTC = DateTimeOffset.Now.ToUniversalTime();
                DateTimeOffset tokenTimeinUTC = m_dbExpTimeInUTC;

                TimeSpan timeDifference = TimeSpan.Zero;
                if (tokenTimeinUTC > currentTimeinUTC)
                {
                    timeDifference = tokenTimeinUTC - currentTimeinUTC;
                }

                long dueTime = (long)timeDifference.TotalSeconds;

                if (MELTALINConfig.m_bTraceLevelPublic)
                {
                    string msg = "tokenExpTime: " + tokenTimeinUTC + ", currentTime: " + currentTimeinUTC + ", timeDiff   : "
                        + timeDifference + ", dueTime    : " + dueTime;
                    MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.None,
                        OracleTraceClassName.OracleAccessToken, OracleTraceFuncName.CalculateTokenExpiryTime,
                        msg);
                }

                if (dueTime > BUFFER_TIME_BEFORE_EXPIRY)
                {
                    return dueTime;
                }

                return 0;
            }
            finally
            {
                if (MELTALINConfig.m_bTraceLevelPublic)
                {
                    MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Exit, OracleTraceClassName.OracleAccessToken,
                        OracleTraceFuncName.CalculateTokenExpiryTime);
                }
            }
        }

        /// <summary>
        /// Creates the one-shot timer once. Checking m_bTimerStarted outside and again inside
        /// m_lock stops two racing callers from creating two timers.
        /// </summary>
        internal void StartTokenRefreshTimer()
        {
            if (MELTALINConfig.m_bTraceLevelPublic)
            {
                MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Entry, OracleTraceClassName.OracleAccessToken,
                    OracleTraceFuncName.StartTokenRefreshTimer);
            }
            try
            {
                if (!m_bTimerStarted)
                {
                    lock (m_lock)
                    {
                        if (!m_bTimerStarted)
                        {
                            var callback = new TimerCallback(this.TokenExpiryCallback);
                            // CalculateTokenExpiryTime gives 0 or a value above 60, so dueTimeMS
                            // is either 0 or above 60000.
                            long dueTimeMS = CalculateTokenExpiryTime() * 1000;
                            // With no time left the callback runs at once; otherwise it is moved
                            // 60 s ahead of expiry: 3600 s left gives 3,600,000 − 60,000 =
                            // 3,540,000 ms, and 61 s left gives 1000 ms.
                            if (dueTimeMS <= (BUFFER_TIME_BEFORE_EXPIRY * 1000))
                            {
                                dueTimeMS = 0;
                            }
                            else
                            {
                                dueTimeMS = dueTimeMS - BUFFER_TIME_BEFORE_EXPIRY * 1000;
                                // System.Threading.Timer doesn't support time greater than this
                                if (dueTimeMS > 4147200000)
                                {
                                    dueTimeMS = 4147200000;
                                }
                            }

                            // A period of Timeout.Infinite makes it fire once; the callback itself
                            // re-arms it or stops it.
                            m_timer = new Timer(callback, null, dueTimeMS, Timeout.Infinite);
                            m_bTimerStarted = true;
                        }
                    }
                }
            }
            finally
            {
                if (MELTALINConfig.m_bTraceLevelPublic)
                {
                    MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Exit, OracleTraceClassName.OracleAccessToken,
                        OracleTraceFuncName.StartTokenRefreshTimer);
                }
            }
        }

        /// <summary>
        /// Re-arms the existing timer with the same due-time rule as StartTokenRefreshTimer. It
        /// does nothing when no timer is running, and any exception is only traced.
        /// </summary>
        internal void ResetTokenRefreshTimer()
        {
            if (MELTALINConfig.m_bTraceLevelPublic)
            {
                MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Entry, OracleTraceClassName.OracleAccessToken,
                    OracleTraceFuncName.ResetTokenRefreshTimer);
            }
            try
            {
                if (m_bTimerStarted)
                {
                    lock (m_lock)
                    {
                        if (m_bTimerStarted)
                        {
                            long dueTimeMS = CalculateTokenExpiryTime() * 1000;
                            if (dueTimeMS <= (BUFFER_TIME_BEFORE_EXPIRY * 1000))
                            {
                                dueTimeMS = 0;
                            }
                            else
                            {
                                dueTimeMS = dueTimeMS - BUFFER_TIME_BEFORE_EXPIRY * 1000;
                                // System.Threading.Timer doesn't support time greater than this
                                if (dueTimeMS > 4147200000)
                                {
                                    dueTimeMS = 4147200000;
                                }
                            }
                            // Change replaces the pending due time of the same timer instead of
                            // creating a second one.
                            if (m_timer != null)
                                m_timer.Change(dueTimeMS, Timeout.Infinite);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                if (MELTALINConfig.m_bTraceLevelPublic)
                {
                    MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Error, OracleTraceClassName.OracleAccessToken,
                        OracleTraceFuncName.ResetTokenRefreshTimer);
                }
            }
            finally
            {
                if (MELTALINConfig.m_bTraceLevelPublic)
                {
                    MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Exit, OracleTraceClassName.OracleAccessToken,
                        OracleTraceFuncName.ResetTokenRefreshTimer);
                }
            }
        }

        /// <summary>
        /// The flag is read here without the lock; each called method checks it again under m_lock.
        /// </summary>
        internal void StartOrResetTokenRefreshTimer()
        {
            if (m_bTimerStarted)
            {
                ResetTokenRefreshTimer();
            }
            else
            {
                StartTokenRefreshTimer();
            }
        }

        internal void StopTokenRefreshTimer()
        {
            if (MELTALINConfig.m_bTraceLevelPublic)
            {
                MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Entry, OracleTraceClassName.OracleAccessToken,
                    OracleTraceFuncName.StopTokenRefreshTimer);
            }
            try
            {
                if (m_bTimerStarted)
                {
                    lock (m_lock)
                    {
                        if (m_bTimerStarted)
                        {
                            // The flag is cleared and m_timer set to null before Dispose, so other
                            // code under the lock never finds a disposed timer in m_timer.
                            m_bTimerStarted = false;
                            if (m_timer != null)
                            {
                                Timer timerRefToDispose = m_timer;
                                m_timer = null;
                                timerRefToDispose.Dispose();
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                if (MELTALINConfig.m_bTraceLevelPublic)
                {
                    MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Error, OracleTraceClassName.OracleAccessToken,
                        OracleTraceFuncName.StopTokenRefreshTimer);
                }
            }
            finally
            {
                if (MELTALINConfig.m_bTraceLevelPublic)
                {
                    MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Exit, OracleTraceClassName.OracleAccessToken,
                        OracleTraceFuncName.StopTokenRefreshTimer);
                }
            }
        }


        /// <summary>
        /// Runs when the timer fires. It asks the application for a new token through the handler,
        /// parses that token, and stores it according to m_bTokenParsed. The finally re-arms the
        /// timer only when a new expiry was stored and stops it otherwise, so a refresh that yields
        /// nothing usable ends the cycle.
        /// </summary>
        internal void TokenExpiryCallback(Object state)
        {
            if (MELTALINConfig.m_bTraceLevelPublic)
            {
                MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Entry, OracleTraceClassName.OracleAccessToken,
                    OracleTraceFuncName.TokenExpiryCallback);
            }

            bool bTokenUpdated = false;
            try
            {
                // The handler reports its new token by setting fields on these arguments; an
                // exception it throws is traced, and the callback goes on with whatever was set.
                var refreshDBTokenEventArgs = new OracleRefreshAccessTokenEventArgs(this);
                try
                {
                    if (m_refreshDBTokenHandler != null)
                    {
                        m_refreshDBTokenHandler(refreshDBTokenEventArgs);
                    }
                }
                catch (Exception ex)
                {
                    if (MELTALINConfig.m_bTraceLevelPublic)
                    {
                        MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Error, OracleTraceClassName.OracleAccessToken,
                            OracleTraceFuncName.TokenExpiryCallback,
                            "Refresh DB Token application callback resulted in Exception: " + ex?.ToString());
                    }
                }

                bool bTokenParsed = false;
                string subUserInDBToken = string.Empty;
                DateTimeOffset dbTokenExpTimeInUtc = DateTimeOffset.UtcNow;
                string jwkValueInDBToken = string.Empty;

                char[]? arrayTokenChar = null;
                // m_refreshedDbToken is preferred over m_refreshedToken as the text to parse.
                if (refreshDBTokenEventArgs.m_refreshedDbToken != null)
                {
                    arrayTokenChar = refreshDBTokenEventArgs.m_refreshedDbToken.GetChars();
                }
                else if (refreshDBTokenEventArgs.m_refreshedToken != null)
                {
                    arrayTokenChar = refreshDBTokenEventArgs.m_refreshedToken.GetChars();
                }

                // With no token supplied only a trace is written; parsing still runs, fails on the
                // null array, and leaves bTokenParsed false.
                if(arrayTokenChar == null)
                {
                    var msg = "cannot get token characters";
                    if (MELTALINConfig.m_bTraceLevelPublic)
                    {
                        MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Error, OracleTraceClassName.OracleAccessToken,
                            OracleTraceFuncName.TokenExpiryCallback,
                            msg);
                    }
                }

                try
                {
                    // Parse failures are caught here so the storing rules below still run, with
                    // bTokenParsed false.
                    ParseDBTokenInternal(arrayTokenChar, out subUserInDBToken, out dbTokenExpTimeInUtc, out jwkValueInDBToken);
                    bTokenParsed = true;
                }
                catch (Exception ex)
                {
                    if (MELTALINConfig.m_bTraceLevelPublic)
                    {
                        MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Error, OracleTraceClassName.OracleAccessToken,
                            OracleTraceFuncName.TokenExpiryCallback, ex.ToString());
                    }
                }
                finally
                {
                    // Zeroes the char array that GetChars returned once parsing is over.
                    if (arrayTokenChar != null)
                    {
                        Array.Clear(arrayTokenChar, 0, arrayTokenChar.Length);
                    }
                }

                // The token-and-key pair is stored only when both are set; a token with no key
                // skips this block.
                if (refreshDBTokenEventArgs.m_refreshedDbToken != null
                    && refreshDBTokenEventArgs.m_refreshedPrivateKey != null)
                {
                    // When m_bTokenParsed is false the pair is stored even if it did not parse,
                    // but the expiry moves and the timer re-arms only for a parsed token; an
                    // unparsed one leaves bTokenUpdated false and so stops the timer.
                    if (!m_bTokenParsed)
                    {
                        lock (m_lock)
                        {
                            m_opaqueDBToken = refreshDBTokenEventArgs.m_refreshedDbToken;
                            m_opaquePrivateKey = refreshDBTokenEventArgs.m_refreshedPrivateKey;
                            if (bTokenParsed) //assume token is valid
                            {
                                m_dbExpTimeInUTC = dbTokenExpTimeInUtc;
                                bTokenUpdated = true;
                            }
                            m_bTokenParsed = false;
                            m_rsaCryptoSigner = null;
                        }
                    }
                    else
                    {
                        if (!bTokenParsed || (string.IsNullOrEmpty(jwkValueInDBToken)))
                        {
                            //Just log a message at this point.
                            if (MELTALINConfig.m_bTraceLevelPublic)
                            {
                                MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Error, OracleTraceClassName.OracleAccessToken,
                                    OracleTraceFuncName.TokenExpiryCallback, "INFO: 'jwk' field not present in provided token");
                            }
                        }

                        // Here the pair replaces the current one only if it parsed and its "sub"
                        // equals m_subUserInDBToken; otherwise the old token stays and the timer
                        // stops.
                        if (!bTokenParsed
                            || (String.Compare(m_subUserInDBToken, subUserInDBToken) != 0))
                        {
                            // Also need to check jwk values. But since side effect of sending a token with entirely different JWK is that the
                            // database session will be corrupted (as database detects other session is also using the same JWK)
                            // and if connections are drained and connection attempt is made again it will fail.

                            var msg = "provided token has different 'sub' value compared to current token";
                            if (MELTALINConfig.m_bTraceLevelPublic)
                            {
                                MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Error, OracleTraceClassName.OracleAccessToken,
                                    OracleTraceFuncName.TokenExpiryCallback, msg);
                            }
                        }
                        else
                        {
                            lock (m_lock)
                            {
                                m_opaqueDBToken = refreshDBTokenEventArgs.m_refreshedDbToken;
                                m_opaquePrivateKey = refreshDBTokenEventArgs.m_refreshedPrivateKey;
                                m_dbExpTimeInUTC = dbTokenExpTimeInUtc;
                                bTokenUpdated = true;
                                m_bTokenParsed = false;
                                m_rsaCryptoSigner = null;
                            }
                        }
                    }
                }

                // Token-only path: same rules as the pair path, except that the key becomes null
                // because this token comes without one.
                if (refreshDBTokenEventArgs.m_refreshedToken != null)
                {
                    if (!m_bTokenParsed)
                    {
                        lock (m_lock)
                        {
                            m_opaqueDBToken = refreshDBTokenEventArgs.m_refreshedToken;
                            m_opaquePrivateKey = null;
                            if (bTokenParsed) //assume token is valid
                            {
                                m_dbExpTimeInUTC = dbTokenExpTimeInUtc;
                                bTokenUpdated = true;
                            }
                            m_bTokenParsed = false;
                            m_rsaCryptoSigner = null;
                        }
                    }
                    else
                    {
                        if (!bTokenParsed
                            || (String.Compare(m_subUserInDBToken, subUserInDBToken) != 0))
                        {
                            var msg = "provided token has different 'sub' value compared to current token";
                            if (MELTALINConfig.m_bTraceLevelPublic)
                            {
                                MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Error, OracleTraceClassName.OracleAccessToken,
                                    OracleTraceFuncName.TokenExpiryCallback, msg);
                            }
                        }
                        else
                        {
                            lock (m_lock)
                            {
                                m_opaqueDBToken = refreshDBTokenEventArgs.m_refreshedToken;
                                m_opaquePrivateKey = null;
                                m_dbExpTimeInUTC = dbTokenExpTimeInUtc;
                                bTokenUpdated = true;
                                m_bTokenParsed = false;
                                m_rsaCryptoSigner = null;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An unexpected failure is traced; the finally below still runs after this return
                // and stops or re-arms the timer according to bTokenUpdated.
                if (MELTALINConfig.m_bTraceLevelPublic)
                {
                    MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Error, OracleTraceClassName.OracleAccessToken,
                        OracleTraceFuncName.TokenExpiryCallback, ex.ToString());
                }
                return;
            }
            finally
            {
                // Re-arming uses the new m_dbExpTimeInUTC, so a fresh token valid for one hour
                // fires again after 59 minutes; stopping clears m_bTimerStarted so that
                // StartOrResetTokenRefreshTimer can create a new timer later.
                if (bTokenUpdated)
                {
                    //Reset the timer for subsequent callback
                    ResetTokenRefreshTimer();
                }
                else
                {
                    StopTokenRefreshTimer();
                }

                if (MELTALINConfig.m_bTraceLevelPublic)
                {
                    MELTALINTrace.Write(OracleTraceLevel.Public, OracleTraceTag.Exit, OracleTraceClassName.OracleAccessToken,
                        OracleTraceFuncName.TokenExpiryCallback);
                }
            }
        }
    }
}
