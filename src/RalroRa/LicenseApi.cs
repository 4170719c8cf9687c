/*
 * Sends license activation, activation-submission and deactivation requests to a remote HTTP
 * licensing service and turns each outcome into a TaskResult. Each request method builds its URL
 * by replacing placeholders in a template held in a static field and attaches the proxy returned
 * by GetProxy. It reads the reply as text into its out parameter and maps failures through
 * HandleWebException, whose server-error body the callers may treat as a denial. The static
 * constructor fills every template and key field once, each prefixed with the string from
 * GetPlatformSecurityProtocol, which may also enable TLS 1.2 for the whole process. The remaining
 * members are thin wrappers over framework and log4net calls.
 */
namespace RalroRa
{
    using log4net;
    using System;
    using System.Collections.Specialized;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Runtime.CompilerServices;
    using System.Text;

    /// <summary>
    /// Class used to interact with the RalroRa licensing API
    /// </summary>
    public static partial class LicenseApi
    {
        #region Private data members
        /// <summary>
        /// Created in the static constructor and shared by every request method and by
        /// HandleWebException for debug and error output.
        /// </summary>
        private static readonly ILog Logger;
        private const string LicenseDomain = "licensing.example";
        #endregion

        #region Internal data members
        /// <summary>
        /// Each field in this region is assigned once in the static constructor as the protocol
        /// prefix from GetPlatformSecurityProtocol followed by a fixed string, so none of them can
        /// change after the type is initialized.
        /// </summary>
        internal static readonly string BaseUrl;
        /// <summary>
        /// Activate substitutes the base URL, the machine name and the API code into this template.
        /// </summary>
        internal static readonly string ActivationBaseUrl;
        internal static readonly string SubmitBaseUrl;
        /// <summary>
        /// Deactivate substitutes the base URL, the escaped license lines and the API code into
        /// this template.
        /// </summary>
        internal static readonly string DeactivationBaseUrl;
        /// <summary>
        /// These key names are passed to ContainsParameter by the Has...Key methods to test whether
        /// a form collection carries each value.
        /// </summary>
        internal static readonly string ProductKey;
        internal static readonly string VersionKey;
        internal static readonly string MachineKey;
        internal static readonly string UserKey;
        internal static readonly string EmailKey;
        internal static readonly string CompanyKey;
        internal static readonly string ActivationUrlPrefix;

        /// <summary>
        /// Public, unlike the other URL fields, so code outside the assembly can read these
        /// templates; they are built the same way in the static constructor.
        /// </summary>
        public static readonly string ActivationUrlTemplate;
        public static readonly string RehostUrlTemplate;
        public static readonly string RehostInvalidHardwareUrlTemplate;
        #endregion

        #region Private constants
        private const string LicenseActionController = "license";
        private const string SupportActionController = "support";
        #endregion

        #region [Internal] (Static) methods that make abstract the call to the license API  ------------
        /// <summary>
        /// Requests the activation of the license for this machine.
        /// </summary>
        /// <param name="baseUrl"></param>
        /// <param name="queryParameters"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static TaskResult Activate(string baseUrl, string queryParameters, out string response)
        {
            // Both arguments are checked before the try block, so these ArgumentExceptions reach
            // the caller instead of being folded into TaskResult.Error.
            if (IsNullOrEmpty(baseUrl))
            {
                throw CreateArgumentException(Module1.bd<string>(-1393450320));
            }
            if (IsNullOrEmpty(queryParameters))
            {
                throw CreateArgumentException(Module1.bc<string>(-1576217234));
            }

            // Assigned before any network work so the out parameter holds an empty string on every
            // path that reads no reply.
            response = "";
            try
            {
                // The nested Replace calls run innermost first: baseUrl goes into the first
                // placeholder, then the machine name, then the result of
                // LicenseConfiguration.GetApiCode(queryParameters). Each Replace swaps every
                // occurrence, so a later placeholder string appearing inside baseUrl would be
                // substituted as well. Any exception thrown here is caught below and yields Error.
                string activationUrl = ReplaceText(ReplaceText(ReplaceText(ActivationBaseUrl, Module1.az<string>(1976891575), baseUrl), Module1.bc<string>(-544803235), GetMachineName()), Module1.ba<string>(518071514), LicenseConfiguration.GetApiCode(queryParameters));
                LogDebug(Logger, Concatenate(Module1.bd<string>(-1729739323), activationUrl));
                // The using blocks dispose the stream, the reader and the client even when reading
                // throws.
                using (WebClient webClient = CreateWebClient())
                {
                    SetClientProxy(webClient, GetProxy());
                    // WebClient.OpenRead issues a GET. The reader decodes as UTF-8, but with
                    // detectEncoding true a byte order mark in the reply selects a different
                    // encoding.
                    using (Stream stream = OpenReadStream(webClient, activationUrl))
                    using (StreamReader streamReader = CreateStreamReader(stream, GetUtf8Encoding(), true))
                    {
                        response = ReadToEnd(streamReader);
                    }
                    LogDebug(Logger, Concatenate(Module1.bc<string>(-808839939), response));
                    // Success means only that the request completed and a reply was read; the
                    // reply text is not inspected here, so callers must interpret response
                    // themselves.
                    return TaskResult.Success;
                }
            }
            catch (WebException ex)
            {
                LogError(Logger, Module1.bb<string>(1356504035));
                LogError(Logger, ex);
                // HandleWebException returns a body only for an HTTP 500 reply and an empty string
                // otherwise, so a non-empty response here means the server answered with an error
                // body.
                response = HandleWebException(ex);
                if (!IsNullOrEmpty(response))
                {
                    // Denied carries the server's error text in response; any other WebException
                    // falls through to Error with response empty.
                    return TaskResult.Denied;
                }
            }
            catch (Exception ex2)
            {
                // Non-web failures, including those raised while building the URL, are logged and
                // reported as Error.
                LogError(Logger, Module1.az<string>(152520368));
                LogError(Logger, ex2);
            }
            return TaskResult.Error;
        }

        /// <summary>
        /// Submits the activation values to the license API.
        /// </summary>
        /// <param name="baseUrl"></param>
        /// <param name="queryParameters"></param>
        /// <param name="postValues"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static TaskResult SubmitActivation(string baseUrl, string queryParameters, NameValueCollection postValues, out string response)
        {
            // postValues may be empty; only null is rejected.
            if (IsNullOrEmpty(baseUrl))
            {
                throw CreateArgumentException(Module1.az<string>(1058420457));
            }
            if (IsNullOrEmpty(queryParameters))
            {
                throw CreateArgumentException(Module1.az<string>(-163878431));
            }
            if (postValues == null)
            {
                throw CreateArgumentNullException(Module1.bb<string>(-1576404151));
            }

            response = "";
            try
            {
                // Same substitution order as in Activate, applied to SubmitBaseUrl, although the
                // second and third placeholder strings come from different Module1 calls.
                string submitUrl = ReplaceText(ReplaceText(ReplaceText(SubmitBaseUrl, Module1.az<string>(1976891575), baseUrl), Module1.ba<string>(721050802), GetMachineName()), Module1.bd<string>(-1846462655), LicenseConfiguration.GetApiCode(queryParameters));
                LogDebug(Logger, Concatenate(Module1.bb<string>(759979611), submitUrl));
                using (WebClient webClient = CreateWebClient())
                {
                    SetClientProxy(webClient, GetProxy());
                    // UploadValues posts postValues form-encoded and returns the raw reply bytes.
                    // These are decoded as UTF-8 without the byte order mark detection used when
                    // Activate reads its stream.
                    byte[] responseBytes = UploadValues(webClient, submitUrl, postValues);
                    response = DecodeBytes(GetUtf8Encoding(), responseBytes);
                }
                LogDebug(Logger, Concatenate(Module1.bc<string>(-808839939), response));
                return TaskResult.Success;
            }
            catch (WebException ex)
            {
                LogError(Logger, Module1.bd<string>(1750147648));
                LogError(Logger, ex);
                response = HandleWebException(ex);
                // Unlike Activate, an error body alone is not a denial: it must start,
                // case-insensitively under the invariant culture, with one of two prefixes.
                // HandleWebException returns either an empty string or text read from a stream,
                // never null, so the second test needs no null guard. An error body matching
                // neither prefix is reported as Error, though response still holds it.
                if ((!IsNullOrEmpty(response) && StartsWithText(response, Module1.az<string>(-1664006776), true, GetInvariantCulture()))
                    || StartsWithText(response, Module1.bb<string>(-408212270), true, GetInvariantCulture()))
                {
                    return TaskResult.Denied;
                }
            }
            catch (Exception ex2)
            {
                LogError(Logger, Module1.ba<string>(78108699));
                LogError(Logger, ex2);
            }
            return TaskResult.Error;
        }

        /// <summary>
        /// Requests the deactivation of the license for this machine.
        /// </summary>
        /// <param name="baseUrl"></param>
        /// <param name="queryParameters"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static TaskResult Deactivate(string baseUrl, string queryParameters, out string response)
        {
            // Only baseUrl is validated. queryParameters goes straight to
            // LicenseUtils.LoadLicenseLines and GetApiCode, and any exception they throw is caught
            // below.
            if (IsNullOrEmpty(baseUrl))
            {
                throw CreateArgumentException(Module1.az<string>(1058420457));
            }

            response = "";
            try
            {
                // The license lines are percent-encoded with Uri.EscapeDataString before
                // substitution so characters such as spaces, '&' or '=' stay inside one query
                // value; the base URL and API code are inserted unescaped.
                string deactivationUrl = ReplaceText(ReplaceText(ReplaceText(DeactivationBaseUrl, Module1.ba<string>(-880752107), baseUrl), Module1.ba<string>(-526304220), EscapeDataString(LicenseUtils.LoadLicenseLines(queryParameters))), Module1.ba<string>(518071514), LicenseConfiguration.GetApiCode(queryParameters));
                LogDebug(Logger, Concatenate(Module1.bd<string>(-1729739323), deactivationUrl));
                using (WebClient webClient = CreateWebClient())
                {
                    SetClientProxy(webClient, GetProxy());
                    using (Stream stream = OpenReadStream(webClient, deactivationUrl))
                    using (StreamReader streamReader = CreateStreamReader(stream, GetUtf8Encoding(), true))
                    {
                        response = ReadToEnd(streamReader);
                    }
                    LogDebug(Logger, Concatenate(Module1.bb<string>(1575228231), response));
                    return TaskResult.Success;
                }
            }
            catch (WebException ex)
            {
                // log4net records the message and the exception in one entry here, rather than the
                // two separate Error calls Activate makes.
                LogErrorWithException(Logger, Module1.bd<string>(-1733705321), ex);
                response = HandleWebException(ex);
                // As in Activate, any non-empty error body means Denied.
                if (!IsNullOrEmpty(response))
                {
                    return TaskResult.Denied;
                }
            }
            catch (Exception ex2)
            {
                LogErrorWithException(Logger, Module1.ba<string>(1797375968), ex2);
            }
            return TaskResult.Error;
        }

        /// <summary>
        /// Gets the protocol prefix to use for the license API on this platform.
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GetPlatformSecurityProtocol()
        {
            string result = null;

            // The registry value, read with 0 as the third argument, forces the first prefix when
            // it equals 1. The int cast unboxes it, so a stored value of another type throws here.
            if ((int)LicenseUtils.GetRegistryValue(Module1.az<string>(-641645047), Module1.az<string>(993099188), 0) == 1)
            {
                return Module1.bc<string>(-1081598327);
            }

            // Environment.OSVersion decides the next fallback. A major version below 6, or 6 with
            // minor 0 to 2, returns the same prefix as the registry override without touching TLS
            // settings. For example 6.1 returns early, while 6.3 and 10.0 go on to the try block.
            int majorVersion = GetMajorVersion(GetOsVersion(GetOperatingSystem()));
            if (majorVersion < 6 || (majorVersion == 6 && GetMinorVersion(GetOsVersion(GetOperatingSystem())) <= 2))
            {
                return Module1.bc<string>(-1081598327);
            }

            try
            {
                // ORing in Tls12 keeps the protocols already enabled but changes
                // ServicePointManager for every connection in the process, not only licensing
                // calls; repeated calls leave the value unchanged.
                SetSecurityProtocol(GetSecurityProtocol() | SecurityProtocolType.Tls12);
                result = Module1.bd<string>(1287220318);
            }
            catch
            {
                // If the runtime rejects the flag, a third prefix is returned instead of
                // propagating the exception.
                result = Module1.ba<string>(-1594172826);
            }

            return result;
        }

        /// <summary>
        /// Each Has... method returns ContainsParameter's answer for one of the key fields set in
        /// the static constructor.
        /// </summary>
        internal static bool HasProductKey(NameValueCollection postValues)
        {
            return ContainsParameter(ProductKey, postValues);
        }

        internal static bool HasVersionKey(NameValueCollection postValues)
        {
            return ContainsParameter(VersionKey, postValues);
        }

        internal static bool HasMachineKey(NameValueCollection postValues)
        {
            return ContainsParameter(MachineKey, postValues);
        }

        internal static bool HasUserKey(NameValueCollection postValues)
        {
            return ContainsParameter(UserKey, postValues);
        }

        internal static bool HasEmailKey(NameValueCollection postValues)
        {
            return ContainsParameter(EmailKey, postValues);
        }

        internal static bool HasCompanyKey(NameValueCollection postValues)
        {
            return ContainsParameter(CompanyKey, postValues);
        }

        /// <summary>
        /// Reads an integer form value through TryGetIntParameter under a name from Module1; the
        /// minor-version method below differs only in that name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool TryGetMajorVersion(NameValueCollection postValues, out int value)
        {
            return TryGetIntParameter(Module1.bb<string>(-751221301), postValues, out value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool TryGetMinorVersion(NameValueCollection postValues, out int value)
        {
            return TryGetIntParameter(Module1.bb<string>(1341581298), postValues, out value);
        }
        #endregion

        #region [Internal] (Static) methods

        /// <summary>
        /// Parses a HTTP WebException
        /// </summary>
        /// <param name="exception"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string HandleWebException(WebException exception)
        {
            // Starts empty, so every path other than an HTTP 500 with a readable body returns
            // empty, which the callers read as not denied.
            var result = "";
            try
            {
                // Only ProtocolError carries a server reply; timeouts, name resolution and
                // connection failures have other statuses and yield empty.
                if (GetWebExceptionStatus(exception) == WebExceptionStatus.ProtocolError)
                {
                    // The cast throws if the reply is not an HttpWebResponse, and a null reply
                    // makes GetStatusCode throw; both land in the catch below and yield an empty
                    // string.
                    var httpWebResponse = (HttpWebResponse)GetErrorResponse(exception);
                    // Other HTTP error codes such as 403 or 404 are ignored, so their bodies never
                    // reach the caller.
                    if (GetStatusCode(httpWebResponse) == HttpStatusCode.InternalServerError)
                    {
                        // The default StreamReader reads UTF-8 with byte order mark detection;
                        // disposing it also closes the response stream.
                        using (StreamReader streamReader = CreateResponseReader(GetResponseStream(httpWebResponse)))
                        {
                            result = ReadToEnd(streamReader);
                            LogError(Logger, Concatenate(Module1.bd<string>(2127806021), result));
                        }
                    }
                }
            }
            catch (Exception exception2)
            {
                // Failures while reading the error reply are logged and swallowed so they do not
                // escape into the caller's catch block.
                LogError(Logger, Module1.bb<string>(-542345767));
                LogError(Logger, exception2);
            }
            return result;
        }

        /// <summary>
        /// Runs once, before first use of any static member, and sets Logger first. Each of the
        /// other 14 fields calls GetPlatformSecurityProtocol afresh, so the registry and OS checks
        /// repeat 14 times. An exception thrown here surfaces as TypeInitializationException on
        /// every later use of LicenseApi.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static LicenseApi()
        {
            Logger = GetLogger(Module1.az<string>(-379503716));
            BaseUrl = Concatenate(GetPlatformSecurityProtocol(), Module1.bd<string>(384888037));
            ActivationBaseUrl = Concatenate(GetPlatformSecurityProtocol(), Module1.ba<string>(-2068317879));
            SubmitBaseUrl = Concatenate(GetPlatformSecurityProtocol(), Module1.bd<string>(-661655953));
            DeactivationBaseUrl = Concatenate(GetPlatformSecurityProtocol(), Module1.bc<string>(-800569837));
            ProductKey = Concatenate(GetPlatformSecurityProtocol(), Module1.bb<string>(-2113194843));
            VersionKey = Concatenate(GetPlatformSecurityProtocol(), Module1.az<string>(1055303360));
            MachineKey = Concatenate(GetPlatformSecurityProtocol(), Module1.bb<string>(1098085703));
            UserKey = Concatenate(GetPlatformSecurityProtocol(), Module1.bc<string>(1654255655));
            EmailKey = Concatenate(GetPlatformSecurityProtocol(), Module1.bc<string>(-1447882351));
            CompanyKey = Concatenate(GetPlatformSecurityProtocol(), Module1.bd<string>(-537000625));
            ActivationUrlPrefix = Concatenate(GetPlatformSecurityProtocol(), Module1.ba<string>(1534666763));
            ActivationUrlTemplate = Concatenate(GetPlatformSecurityProtocol(), Module1.bd<string>(853764364));
            RehostUrlTemplate = Concatenate(GetPlatformSecurityProtocol(), Module1.bd<string>(390837034));
            RehostInvalidHardwareUrlTemplate = Concatenate(GetPlatformSecurityProtocol(), Module1.ba<string>(-2014930382));
        }

        #endregion

        #region [Internal] (Static) helpers ----------------------------------------------------------------------
        internal static bool IsNullOrEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        internal static ArgumentException CreateArgumentException(string message)
        {
            return new ArgumentException(message);
        }

        /// <summary>
        /// string.Replace swaps every occurrence using ordinal, case-sensitive matching. It throws
        /// if text is null or oldValue is null or empty, and a null newValue removes the matches.
        /// </summary>
        internal static string ReplaceText(string text, string oldValue, string newValue)
        {
            return text.Replace(oldValue, newValue);
        }

        internal static string GetMachineName()
        {
            return Environment.MachineName;
        }

        /// <summary>
        /// The + operator treats a null operand as empty, so a null first string yields just the
        /// second.
        /// </summary>
        internal static string Concatenate(string first, string second)
        {
            return first + second;
        }

        internal static void LogDebug(ILog logger, object message)
        {
            logger.Debug(message);
        }

        internal static WebClient CreateWebClient()
        {
            return new WebClient();
        }

        internal static void SetClientProxy(WebClient webClient, IWebProxy proxy)
        {
            webClient.Proxy = proxy;
        }

        /// <summary>
        /// Returns the live reply stream, which the caller must dispose.
        /// </summary>
        internal static Stream OpenReadStream(WebClient webClient, string address)
        {
            return webClient.OpenRead(address);
        }

        internal static Encoding GetUtf8Encoding()
        {
            return Encoding.UTF8;
        }

        /// <summary>
        /// With detectEncoding true, a byte order mark in the stream overrides the encoding passed
        /// in.
        /// </summary>
        internal static StreamReader CreateStreamReader(Stream stream, Encoding encoding, bool detectEncoding)
        {
            return new StreamReader(stream, encoding, detectEncoding);
        }

        internal static string ReadToEnd(TextReader reader)
        {
            return reader.ReadToEnd();
        }

        internal static void DisposeResource(IDisposable resource)
        {
            resource.Dispose();
        }

        internal static void LogError(ILog logger, object message)
        {
            logger.Error(message);
        }

        internal static ArgumentNullException CreateArgumentNullException(string paramName)
        {
            return new ArgumentNullException(paramName);
        }

        /// <summary>
        /// Sends values as an application/x-www-form-urlencoded POST and blocks until the whole
        /// reply body is downloaded.
        /// </summary>
        internal static byte[] UploadValues(WebClient webClient, string address, NameValueCollection values)
        {
            return webClient.UploadValues(address, values);
        }

        internal static string DecodeBytes(Encoding encoding, byte[] bytes)
        {
            return encoding.GetString(bytes);
        }

        internal static CultureInfo GetInvariantCulture()
        {
            return CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// Comparison follows the given culture's rules rather than ordinal matching; callers pass
        /// the invariant culture with ignoreCase true.
        /// </summary>
        internal static bool StartsWithText(string text, string value, bool ignoreCase, CultureInfo culture)
        {
            return text.StartsWith(value, ignoreCase, culture);
        }

        /// <summary>
        /// Uri.EscapeDataString percent-encodes every character outside the unreserved set and
        /// throws ArgumentNullException on null text.
        /// </summary>
        internal static string EscapeDataString(string text)
        {
            return Uri.EscapeDataString(text);
        }

        internal static void LogErrorWithException(ILog logger, object message, Exception exception)
        {
            logger.Error(message, exception);
        }

        internal static WebRequest CreateWebRequest(string address)
        {
            return WebRequest.Create(address);
        }

        /// <summary>
        /// WebRequest.Timeout is measured in milliseconds.
        /// </summary>
        internal static void SetRequestTimeout(WebRequest request, int timeout)
        {
            request.Timeout = timeout;
        }

        internal static void SetRequestMethod(WebRequest request, string method)
        {
            request.Method = method;
        }

        internal static void SetRequestProxy(WebRequest request, IWebProxy proxy)
        {
            request.Proxy = proxy;
        }

        internal static WebResponse GetWebResponse(WebRequest request)
        {
            return request.GetResponse();
        }

        internal static HttpStatusCode GetStatusCode(HttpWebResponse response)
        {
            return response.StatusCode;
        }

        internal static Stream GetResponseStream(WebResponse response)
        {
            return response.GetResponseStream();
        }

        internal static StreamReader CreateResponseReader(Stream stream)
        {
            return new StreamReader(stream);
        }

        /// <summary>
        /// Ordinal, case-sensitive equality; throws NullReferenceException if text is null.
        /// </summary>
        internal static bool EqualsValue(string text, string value)
        {
            return text.Equals(value);
        }

        internal static OperatingSystem GetOperatingSystem()
        {
            return Environment.OSVersion;
        }

        internal static Version GetOsVersion(OperatingSystem operatingSystem)
        {
            return operatingSystem.Version;
        }

        internal static int GetMajorVersion(Version version)
        {
            return version.Major;
        }

        internal static int GetMinorVersion(Version version)
        {
            return version.Minor;
        }

        /// <summary>
        /// ServicePointManager.SecurityProtocol is process-wide, so the setter below affects every
        /// later HTTP connection.
        /// </summary>
        internal static SecurityProtocolType GetSecurityProtocol()
        {
            return ServicePointManager.SecurityProtocol;
        }

        internal static void SetSecurityProtocol(SecurityProtocolType securityProtocol)
        {
            ServicePointManager.SecurityProtocol = securityProtocol;
        }

        /// <summary>
        /// Returns the proxy configured for the current user in the system's internet settings.
        /// </summary>
        internal static IWebProxy GetSystemWebProxy()
        {
            return WebRequest.GetSystemWebProxy();
        }

        internal static WebProxy CreateWebProxy()
        {
            return new WebProxy();
        }

        internal static string ConcatenateFour(string first, string second, string third, string fourth)
        {
            return first + second + third + fourth;
        }

        internal static WebProxy CreateWebProxyWithPort(string host, int port)
        {
            return new WebProxy(host, port);
        }

        internal static WebProxy CreateWebProxyFromAddress(string address)
        {
            return new WebProxy(address);
        }

        internal static NetworkCredential CreateNetworkCredential(string userName, string password)
        {
            return new NetworkCredential(userName, password);
        }

        internal static void SetProxyCredentials(WebProxy proxy, ICredentials credentials)
        {
            proxy.Credentials = credentials;
        }

        internal static IWebProxy GetDefaultWebProxy()
        {
            return WebRequest.DefaultWebProxy;
        }

        internal static WebHeaderCollection GetHeaders(WebClient webClient)
        {
            return webClient.Headers;
        }

        /// <summary>
        /// WebHeaderCollection.Add appends to an existing header's value rather than replacing it.
        /// </summary>
        internal static void AddHeader(WebHeaderCollection headers, HttpRequestHeader header, string value)
        {
            headers.Add(header, value);
        }

        internal static string ConcatenateThree(string first, string second, string third)
        {
            return first + second + third;
        }

        internal static Exception CreateException(string message)
        {
            return new Exception(message);
        }

        internal static void LogInfo(ILog logger, object message)
        {
            logger.Info(message);
        }

        internal static WebResponse GetErrorResponse(WebException exception)
        {
            return exception.Response;
        }

        internal static string GetExceptionMessage(Exception exception)
        {
            return exception.Message;
        }

        /// <summary>
        /// string.Concat treats null elements as empty strings.
        /// </summary>
        internal static string ConcatenateAll(string[] values)
        {
            return string.Concat(values);
        }

        /// <summary>
        /// Throws FormatException if format refers to any placeholder beyond {0}.
        /// </summary>
        internal static string FormatText(string format, object argument)
        {
            return string.Format(format, argument);
        }

        internal static WebExceptionStatus GetWebExceptionStatus(WebException exception)
        {
            return exception.Status;
        }

        /// <summary>
        /// log4net returns the same logger instance for the same name.
        /// </summary>
        internal static ILog GetLogger(string name)
        {
            return LogManager.GetLogger(name);
        }
        #endregion
    }
}
