/*
 * HTTP string content whose body is the given object serialized by Json.NET and sent as UTF-8 with
 * the application/json media type.
 */
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;


namespace LabelDesigner {
    class JsonContent : StringContent {
        public const string JsonMediaType = "application/json";

        public JsonContent(object content)
            : base(JsonConvert.SerializeObject(content), Encoding.UTF8, "application/json") { }
    }
}
