using System;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Com.Renvonex.Designer.Components;
using Com.Renvonex.Designer.Xml;
using log4net;
using Newtonsoft.Json.Linq;

namespace LabelDesigner
{
    /// <summary>
    /// Client of the label cloud service: files kept by remote name, label data, versions and
    /// usage events.
    /// </summary>
    internal static class LabelApi
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// A document path naming a file kept by the service starts with this.
        /// </summary>
        public const string RemotePathPrefix = "cloud://";

        /// <summary>
        /// Address of the service, ending in a slash; the LABEL_API_URL environment variable sets
        /// it.
        /// </summary>
        public static string BaseUrl { get; set; } = WithSlash(Environment.GetEnvironmentVariable("LABEL_API_URL") ?? "http://localhost:8765/");

        private static string WithSlash(string url)
        {
            return url.EndsWith("/") ? url : url + "/";
        }

        public static Task<HttpResponseMessage> SendAsync(HttpRequestMessage request)
        {
            return SendAsync(request, CancellationToken.None);
        }

        /// <summary>
        /// Sends the request; a reply that is not a success throws ApiRequestException with its
        /// status code.
        /// </summary>
        public static async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            HttpResponseMessage response = await Program.HttpRequest(request, cancellationToken, false).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                int statusCode = (int)response.StatusCode;
                string message = string.Format("{0} {1}: {2} {3}", request.Method, request.RequestUri, statusCode, response.ReasonPhrase);
                response.Dispose();
                throw new ApiRequestException(message, statusCode);
            }
            return response;
        }

        public static bool IsRemotePath(string path)
        {
            return path != null && path.StartsWith(RemotePathPrefix, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The name under which the service keeps a remote document, escaped for a URL.
        /// </summary>
        public static string GetRemoteName(string path)
        {
            return Uri.EscapeDataString(path.Substring(RemotePathPrefix.Length));
        }

        /// <summary>
        /// Reads a remote document's text from the service.
        /// </summary>
        public static async Task<string> GetFileAsync(string path)
        {
            using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, BaseUrl + StringTable.DecodeString(56085) + GetRemoteName(path)))
            using (HttpResponseMessage response = await SendAsync(request).ConfigureAwait(false))
            {
                return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The newest version the service offers, from the "version" of its info reply.
        /// </summary>
        public static async Task<Version> GetLatestVersionAsync()
        {
            using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, BaseUrl + "api/info"))
            using (HttpResponseMessage response = await SendAsync(request).ConfigureAwait(false))
            {
                JObject info = JObject.Parse(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
                return Version.Parse(info.Value<string>("version"));
            }
        }

        public static string SerializeLabel(CLabel label)
        {
            return new LabelSerializer().Serialize(label);
        }

        /// <summary>
        /// Usage tracking: the analytics service is outside this program, so views go to the log.
        /// </summary>
        public static void TrackScreenView(string screenName)
        {
            log.Info("Screen view: " + screenName);
        }

        public static void TrackEvent(string category, string action, string label = null, int? value = null)
        {
            log.Info(string.Format("Event: {0} / {1} / {2} / {3}", category, action, label, value));
        }
    }
}
