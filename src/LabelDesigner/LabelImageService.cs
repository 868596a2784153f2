/*
 * Turns a label request into a bitmap by working out the page size, getting label data from
 * LabelDataClient, checking that the data looks like JSON object content, and posting it to the
 * rendering endpoint. The response bytes become a Bitmap, paired with the label data text in the
 * returned ImageResult. Caller cancellation passes through, other cancellations become timeout
 * errors, and the request time is logged however the call ends.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Com.Renvonex.Designer;
using Com.Renvonex.Designer.Plugins;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LabelDesigner
{
    internal class LabelImageService : RemoteClientBase, IImageFetcher, IDisposable
    {
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private const string ApiKey = "YOUR_API_KEY";

        public async Task<ImageResult> GetLabelImageAsync(ILabelRequest request, System.Threading.CancellationToken cancellationToken)
        {
            string heightParam;
            string widthParam;
            // Non-landscape labels swap the dimensions: Height 400 and Width 600 are sent as
            // HEIGHT=6 and WIDTH=4, because each value is divided by 100. Invariant culture keeps
            // a dot as the decimal separator, as in 2.5.
            switch (request.Label.IsLandscape)
            {
                case true:
                    heightParam = (request.Label.Height / 100.0).ToString(CultureInfo.InvariantCulture);
                    widthParam = (request.Label.Width / 100.0).ToString(CultureInfo.InvariantCulture);
                    break;

                default:
                    heightParam = (request.Label.Width / 100.0).ToString(CultureInfo.InvariantCulture);
                    widthParam = (request.Label.Height / 100.0).ToString(CultureInfo.InvariantCulture);
                    break;
            }
            using ILabelDataClient dataClient = new LabelDataClient();
            string labelData = RemoteClientBase.NormalizeText(await dataClient.GetLabelDataAsync(request, cancellationToken));
            // Requires a brace that is not preceded by a backslash or another brace and not
            // followed by a brace or a digit, so escaped braces, doubled braces and placeholders
            // such as {0} do not count.
            if (!Regex.IsMatch(labelData, "(^|[^\\\\{])\\{(?![{0-9])"))
            {
                throw new ApiRequestException("Error: Unable to parse labels");
            }
            using StringContent content = new StringContent(labelData);
            string url = "http://api.labels.example/Api/SDK/LabelServices.svc/ACCOUNT/V7/LABELO/ZPL/" + ApiKey + "/LABEL/NEXT?";
            url += "&TEMPLATE=HTML&LABEL=DEFAULT&HEIGHT=" + heightParam + "&WIDTH=" + widthParam + "&ROTATE=180";
            // The key is masked so it does not appear in the log.
            Logger.Debug("Bitmap Endpoint: " + url.Replace(ApiKey, "***"));
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
            Stopwatch stopwatch = Stopwatch.StartNew();
            try
            {
                using HttpRequestMessage httpRequest = new HttpRequestMessage(HttpMethod.Post, url);
                httpRequest.Content = content;
                using HttpResponseMessage response = await Program.HttpRequest(httpRequest, cancellationToken, false);
                // The bitmap reads from its stream for as long as it lives, so it gets an in-memory
                // copy of the content that is never closed.
                Stream stream = new MemoryStream(await response.Content.ReadAsByteArrayAsync());
                // The body is read before the status check, so on failure it is discarded and only
                // the reason phrase is reported.
                if (!response.IsSuccessStatusCode)
                    throw new ApiResponseException(response.ReasonPhrase);
                return new ImageResult(labelData, new System.Drawing.Bitmap(stream));
            }
            catch (TaskCanceledException ex)
            {
                if (ex.CancellationToken == cancellationToken)
                {
                    throw;
                }
                throw new ApiResponseException("Request Timed Out");
            }
            catch (Exception ex)
            {
                Logger.Error("Bitmap Exception: ", ex);
                throw;
            }
            finally
            {
                stopwatch.Stop();
                Logger.Debug(string.Format("Bitmap Request Took: {0}ms", stopwatch.ElapsedMilliseconds));
            }
        }
    }
}
