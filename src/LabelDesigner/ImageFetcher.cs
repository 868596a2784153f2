/*
 * Produces a label preview image in three stages. It fetches the label's data through a
 * LabelDataClient and normalizes it, then posts that text as a form to an upload page. It then
 * reads a stored path out of the HTML reply and requests a preview page, whose body is decoded
 * into a Bitmap. Both HTTP calls go through Program.HttpRequest with the caller's cancellation
 * token, and each call is timed for debug logging. The normalized data and the bitmap are returned
 * together in an ImageResult.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using Newtonsoft.Json;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using Com.Renvonex.Designer.Plugins;
using Com.Renvonex.Designer.Components;
using Newtonsoft.Json.Linq;

namespace LabelDesigner
{
    internal class ImageFetcher : RemoteClientBase, IImageFetcher, IDisposable
    {
        private readonly string baseUrl;

        public ImageFetcher(string host)
        {
            // Prepending the scheme and adding a trailing slash lets both page names below be
            // appended directly to the host.
            this.baseUrl = "https://" + host + "/";
        }

        public async Task<ImageResult> GetLabelImageAsync(ILabelRequest request, CancellationToken cancellationToken)
        {
            string labelData;
            // The data client is disposed before any HTTP work starts, and its normalized text is
            // what gets sent in the "return" form field.
            using (ILabelDataClient dataClient = new LabelDataClient())
                labelData = RemoteClientBase.NormalizeText(await dataClient.GetLabelDataAsync(request, cancellationToken));

            string uploadUrl = this.baseUrl + "renvoNexUpload.aspx";
            // Only "return" carries per-call data; every other field is a fixed value sent on each
            // call.
            IDictionary<string, string> formFields = new Dictionary<string, string>
            {
                { "Action", "create_logo" }, { "Blank", "Off" }, { "logoname", "" }, { "filename", "" }, { "return", labelData }, { "storeImage", "" }
            };
            // encode the content to send to the server
            HttpContent formContent = new FormUrlEncodedContent(formFields);
            try
            {
                string responseText;
                Stopwatch stopwatch;
                using (HttpRequestMessage uploadRequest = new HttpRequestMessage(HttpMethod.Post, uploadUrl))
                {
                    uploadRequest.Content = formContent;
                    stopwatch = Stopwatch.StartNew();
                    using (HttpResponseMessage uploadResponse = await Program.HttpRequest(uploadRequest, cancellationToken, false))
                    {
                        if (!uploadResponse.IsSuccessStatusCode)
                        {
                            throw new Exception(uploadResponse.ReasonPhrase);
                        }
                        responseText = await uploadResponse.Content.ReadAsStringAsync();
                    }
                    stopwatch.Stop();
                    Log.Debug(String.Format("Upload {0} ms", stopwatch.ElapsedMilliseconds));
                }

                // The reply must contain value="l/…" with 1 to 256 word characters after "l/", or
                // the upload is treated as failed.
                if (!UploadPathPattern.IsMatch(responseText))
                    throw new Exception("Could not upload image");
                // For example, a reply containing value="l/a1b2" yields "l/a1b2", so the preview
                // is requested from the base URL plus "uploadPreview.aspx?Path=l/a1b2".
                string uploadedPath = UploadPathPattern.Match(responseText).Groups[1].Value;
                string previewUrl = this.baseUrl + "uploadPreview.aspx?Path=" + uploadedPath;
                using (HttpRequestMessage previewRequest = new HttpRequestMessage(HttpMethod.Get, previewUrl))
                {
                    stopwatch = Stopwatch.StartNew();
                    using (HttpResponseMessage previewResponse = await Program.HttpRequest(previewRequest, cancellationToken, false))
                    {
                        // The bitmap reads from its stream for as long as it lives, so it gets an
                        // in-memory copy of the content that is never closed.
                        Stream imageStream = new MemoryStream(await previewResponse.Content.ReadAsByteArrayAsync());
                        if (!previewResponse.IsSuccessStatusCode)
                        {
                            throw new Exception(previewResponse.ReasonPhrase);
                        }
                        stopwatch.Stop();
                        Log.Debug(String.Format("Preview {0} ms", stopwatch.ElapsedMilliseconds));
                        return new ImageResult(labelData, new Bitmap(imageStream));
                    }
                }
            }
            catch (TaskCanceledException e)
            {
                // A cancellation that carries the caller's own token is rethrown unchanged, and
                // any other TaskCanceledException is reported as a RequestTimeoutException.
                if (e.CancellationToken == cancellationToken)
                {
                    throw e;
                }
                throw new RequestTimeoutException("No response in 60 sec.");
            }
            catch (Exception e)
            {
                // Failures raised inside the try are logged here and rethrown, including
                // non-success statuses and a missing upload path; an exception thrown by the catch
                // block above does not reach this one.
                Log.Error("Unanticipated exception while attempting to upload image to generate label preview.", e);
                throw e;
            }
            finally
            {
                // Runs on success, failure and cancellation alike, so the form content is released
                // on every path out of the method.
                formContent.Dispose();
            }
        }

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly Regex UploadPathPattern = new Regex(@".*value=""(l\/[\w]{1,256})""");
    }


}
