/*
 * Tests the cloud service client against a local TestServer. The server records each request as a
 * method-and-path line with its body, and replies with whatever the handler returns. Each test
 * points the static LabelApi.BaseUrl at its server before calling the service. The tests cover
 * version lookup, error statuses, remote names, posting label data, timeouts and preview images.
 * The preview test goes through the http_proxy of the test run.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Printing;
using System.Threading;
using System.Threading.Tasks;
using Com.Renvonex.Designer.Components;
using Xunit;

namespace LabelDesigner.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, which matters because BaseUrl and
    /// Program.RequestTimeout are static.
    /// </summary>
    [Collection("Cloud")]
    public class CloudTests
    {
        [Fact]
        public async Task LatestVersionComesFromTheService()
        {
            using (var server = new TestServer((request, body, response) => "{\"version\": \"2.3.1\"}"))
            {
                LabelApi.BaseUrl = server.Url;
                Assert.Equal(new Version(2, 3, 1), await LabelApi.GetLatestVersionAsync());
                // The version is fetched with a GET of /api/info and is parsed from the JSON
                // version field.
                Assert.Equal("GET /api/info", server.Requests.Single().Request);
            }
        }

        [Fact]
        public async Task ReplyThatIsNotSuccessThrowsWithItsStatus()
        {
            // The reply status depends on the method: HEAD gets 404 and anything else gets 500.
            // Each status comes back on the thrown ApiRequestException.
            using (var server = new TestServer((request, body, response) => { response.StatusCode = request.HttpMethod == "HEAD" ? 404 : 500; return "no"; }))
            {
                var missing = await Assert.ThrowsAsync<ApiRequestException>(() => LabelApi.SendAsync(new HttpRequestMessage(HttpMethod.Head, server.Url + "gone.xml")));
                Assert.Equal(404, missing.StatusCode);
                var failing = await Assert.ThrowsAsync<ApiRequestException>(() => LabelApi.SendAsync(new HttpRequestMessage(HttpMethod.Get, server.Url + "x.xml")));
                Assert.Equal(500, failing.StatusCode);
            }
        }

        [Fact]
        public void RemotePathsNameTheServiceFile()
        {
            Assert.True(LabelApi.IsRemotePath("cloud://My label.xml"));
            Assert.False(LabelApi.IsRemotePath("/tmp/cloud.xml"));
            Assert.False(LabelApi.IsRemotePath(null));
            Assert.Equal("My%20label.xml", LabelApi.GetRemoteName("cloud://My label.xml"));
        }

        [Fact]
        public async Task LabelDataIsPostedWithTheLabelAndItsTemplateData()
        {
            using (var server = new TestServer((request, body, response) => "{\"ok\": true}"))
            {
                LabelApi.BaseUrl = server.Url;
                var label = new CLabel { LabelName = "data" };
                // The JSON payload travels URL-encoded in the TEMPLATEDATA query parameter. The
                // serialized label goes in the POST body.
                ILabelRequest request = new LabelRequestBuilder(label).WithPayload(Newtonsoft.Json.Linq.JObject.Parse("{\"id\": 7}"));
                using (var client = new LabelDataClient())
                {
                    Assert.Equal("{\"ok\": true}", await client.GetLabelDataAsync(request, CancellationToken.None));
                }
                var (line, posted) = server.Requests.Single();
                Assert.StartsWith("POST //Url?Format=pdf&TEMPLATEDATA=", line);
                // The line is lower-cased first, so the check holds whether the escapes use upper-
                // or lower-case hex digits.
                Assert.Contains("%7b%22id%22%3a7%7d", line.ToLowerInvariant());
                Assert.Contains("name=\"data\"", posted);
            }
        }

        [Fact]
        public async Task TimeoutBecomesTheClientsOwnException()
        {
            using (var server = new TestServer((request, body, response) => { Thread.Sleep(1500); return "late"; }))
            {
                LabelApi.BaseUrl = server.Url;
                TimeSpan timeout = Program.RequestTimeout;
                // The server answers after 1500 ms, far past this 300 ms limit. The old value is
                // restored in the finally block because the setting is static.
                Program.RequestTimeout = TimeSpan.FromMilliseconds(300);
                try
                {
                    using (var client = new LabelDataClient())
                    {
                        var error = await Assert.ThrowsAsync<ApiRequestException>(() => client.GetLabelDataAsync(new LabelRequestBuilder(new CLabel()), CancellationToken.None));
                        Assert.Equal("Request Timed Out", error.Message);
                    }
                    // The caller's own cancellation passes through as cancellation.
                    using (var cancel = new CancellationTokenSource(100))
                    using (var client = new LabelDataClient())
                    {
                        // The caller's token fires after 100 ms, before the 300 ms limit, so it
                        // surfaces as cancellation rather than as ApiRequestException.
                        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => client.GetLabelDataAsync(new LabelRequestBuilder(new CLabel()), cancel.Token));
                    }
                }
                finally
                {
                    Program.RequestTimeout = timeout;
                }
            }
        }

        /// <summary>
        /// The preview service's fixed address is reached through the http_proxy of the test run
        /// (tests/run.sh), where this test listens.
        /// </summary>
        [Fact]
        public async Task PreviewImageHasTheRequestedSize()
        {
            // The server listens on the proxy's port, so requests meant for the preview service's
            // fixed address arrive at this handler.
            int proxyPort = new Uri(Environment.GetEnvironmentVariable("http_proxy") ?? throw new InvalidOperationException("Run the tests with tests/run.sh")).Port;
            using (var server = new TestServer((request, body, response) =>
            {
                // Label data comes from the path ending in /Url. Any other request gets a PNG of
                // WIDTH x 100 by HEIGHT x 100 pixels.
                if (request.Url.AbsolutePath.EndsWith("/Url")) return "{\"label\": {}}";
                var query = System.Web.HttpUtility.ParseQueryString(request.Url.Query);
                using (var image = new Bitmap((int)(double.Parse(query["WIDTH"]) * 100), (int)(double.Parse(query["HEIGHT"]) * 100)))
                using (var stream = new System.IO.MemoryStream())
                {
                    image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    return stream.ToArray();
                }
            }, proxyPort))
            {
                LabelApi.BaseUrl = server.Url;
                var label = new CLabel(4, 6, 0, 0, 0, 0, PageOrientation.Portrait);
                using (IImageFetcher fetcher = new LabelImageService())
                {
                    ImageResult result = await fetcher.GetLabelImageAsync(new LabelRequestBuilder(label), CancellationToken.None);
                    // A 600 x 400 image means the request asked for WIDTH 6 and HEIGHT 4.
                    Assert.Equal(new Size(600, 400), result.Image.Size);
                    Assert.Equal("{\"label\": {}}", result.LabelData);
                }
                // The label data fetched first is then posted as the body of the image request.
                Assert.Contains(server.Requests, r => r.Request.StartsWith("POST /Api/SDK/") && r.Body == "{\"label\": {}}");

                // Label data without an unescaped "{" is refused before any image is asked for.
                using (var empty = new TestServer((request, body, response) => "{{0}}"))
                using (IImageFetcher fetcher = new LabelImageService())
                {
                    LabelApi.BaseUrl = empty.Url;
                    await Assert.ThrowsAsync<ApiRequestException>(() => fetcher.GetLabelImageAsync(new LabelRequestBuilder(label), CancellationToken.None));
                }
            }
        }
    }
}
