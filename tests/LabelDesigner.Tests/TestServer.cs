using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace LabelDesigner.Tests
{
    /// <summary>
    /// An HTTP listener answering with the test's handler (text, or bytes for a byte[] reply); it
    /// records each request as "METHOD path" with its body. Without a port it takes a free one.
    /// </summary>
    internal sealed class TestServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Func<HttpListenerRequest, string, HttpListenerResponse, object> handler;

        public TestServer(Func<HttpListenerRequest, string, HttpListenerResponse, object> handler, int port = 0)
        {
            this.handler = handler;
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            listener.Prefixes.Add("http://*:" + Port + "/");
            listener.Start();
            // A thread of its own, so a handler that waits holds up no pool thread of the code
            // under test.
            new System.Threading.Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port { get; }

        public string Url => "http://127.0.0.1:" + Port + "/";

        public ConcurrentQueue<(string Request, string Body)> Requests { get; } = new ConcurrentQueue<(string, string)>();

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                Requests.Enqueue((context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery, body));
                object reply = handler(context.Request, body, context.Response);
                byte[] bytes = reply as byte[] ?? Encoding.UTF8.GetBytes((string)reply ?? string.Empty);
                try
                {
                    context.Response.ContentLength64 = bytes.Length;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
