/*
 * Fetches rendered label data by posting the label's serialized JSON to the label API, optionally
 * with a compact, URL-encoded template payload in the query string, and returns the response body
 * as text. LabelImageService passes that text on to its bitmap request. Caller cancellation
 * propagates unchanged, other cancellations surface as a timeout error, and each call logs its
 * elapsed time.
 */
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Com.Renvonex.Designer;
using Com.Renvonex.Designer.Components;
using Com.Renvonex.Designer.Plugins;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LabelDesigner
{
    internal class LabelDataClient : RemoteClientBase, ILabelDataClient, IDisposable
    {
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public async Task<String> GetLabelDataAsync(ILabelRequest request, CancellationToken cancellationToken)
        {
            CLabel label = request.Label;
            // Stays empty when there is no payload, so the URL then ends at the Format parameter.
            String templateDataParam = string.Empty;
            if (request.Payload != null)
            {
                // Formatting.None keeps the JSON on one line, and UrlEncode escapes characters
                // such as & and = that would otherwise split the query string.
                String templateJson = request.Payload.ToString(Newtonsoft.Json.Formatting.None);
                templateDataParam = "&TEMPLATEDATA=" + HttpUtility.UrlEncode(templateJson);
            }
            String url = LabelApi.BaseUrl + "/Url?Format=pdf" + templateDataParam;
            Logger.Debug("Bitmap Endpoint: " + url + " for printing");
            Stopwatch stopwatch = Stopwatch.StartNew();
            try
            {
                using HttpRequestMessage httpRequest = new HttpRequestMessage(HttpMethod.Post, url);
                using StringContent content = new StringContent(LabelApi.SerializeLabel(label), Encoding.UTF8, "application/json");
                httpRequest.Content = content;
                using HttpResponseMessage response = await LabelApi.SendAsync(httpRequest, cancellationToken);
                return await response.Content.ReadAsStringAsync();
            }
            catch (TaskCanceledException ex)
            {
                // Only a cancellation raised by the caller's own token is rethrown as is; any
                // other, such as a client-side timeout, becomes a request error.
                if (ex.CancellationToken == cancellationToken)
                {
                    throw;
                }
                throw new ApiRequestException("Request Timed Out");
            }
            catch (Exception ex)
            {
                Logger.Error("Print Exception: ", ex);
                throw;
            }
            finally
            {
                stopwatch.Stop();
                Logger.Debug(string.Format("{0} Request Took: {1}ms", "HTML", stopwatch.ElapsedMilliseconds));
            }
        }
    }
}
