namespace RalroRa
{
    using System;
    using System.Collections.Specialized;
    using System.Globalization;
    using System.Net;
    using System.Runtime.CompilerServices;

    using Microsoft.Win32;

    /// <summary>
    /// The proxy, the reachability of the license server and the request parameters.
    /// </summary>
    public static partial class LicenseApi
    {
        private const int ServerProbeTimeout = 5000;

        /// <summary>
        /// Builds the proxy configured under the proxy registry key, or gives the system proxy when no host is set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static IWebProxy GetProxy()
        {
            string host = Registry.GetValue(RegistryPath.ProxyKey, RegistryKeyName.Host, null) as string;
            if (IsNullOrEmpty(host))
            {
                return GetSystemWebProxy();
            }

            int port = Convert.ToInt32(Registry.GetValue(RegistryPath.ProxyKey, RegistryKeyName.Port, 0), CultureInfo.InvariantCulture);
            WebProxy proxy = port > 0 ? CreateWebProxyWithPort(host, port) : CreateWebProxyFromAddress(host);

            string userName = Registry.GetValue(RegistryPath.ProxyKey, RegistryKeyName.Username, null) as string;
            if (!IsNullOrEmpty(userName))
            {
                string password = Registry.GetValue(RegistryPath.ProxyKey, RegistryKeyName.Password, string.Empty) as string;
                SetProxyCredentials(proxy, CreateNetworkCredential(userName, password));
            }

            return proxy;
        }

        /// <summary>
        /// Makes a short request to the license server through the proxy; true on a success status, false on any failure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsLicenseServerOnline()
        {
            try
            {
                WebRequest request = CreateWebRequest(BaseUrl);
                SetRequestTimeout(request, ServerProbeTimeout);
                SetRequestMethod(request, "HEAD");
                SetRequestProxy(request, GetProxy());
                using (var response = (HttpWebResponse)GetWebResponse(request))
                {
                    int status = (int)GetStatusCode(response);
                    return status >= 200 && status < 300;
                }
            }
            catch (Exception ex)
            {
                LogDebug(Logger, Concatenate("License server is not reachable: ", GetExceptionMessage(ex)));
                return false;
            }
        }

        internal static bool ContainsParameter(string name, NameValueCollection values)
        {
            return values != null && !IsNullOrEmpty(values[name]);
        }

        internal static bool TryGetIntParameter(string name, NameValueCollection values, out int value)
        {
            value = 0;
            return ContainsParameter(name, values) && int.TryParse(values[name], NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }
    }
}
