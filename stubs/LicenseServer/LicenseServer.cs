// Stand-in for the maker's online servers, which cannot be reached here:
// - the registration server (PrinoTia's RemoteRegistrationService, host "https://datahub.example/v1"):
//   POST /registrations is accepted (201, the activation mail counts as sent);
//   GET /newslettersubscribers/{email}/enabled never reports a confirmed e-mail;
// - the licence server (PrinoTia's RemoteLicenseService, host "https://lm.example/v1"):
//   GET /activate/{promoTag}/{license}/{activation} and /check/... always refuse (406 Not Acceptable);
// - the Lanvenex serial server (MinoDor's LanvenexRegistration.SerialOnlineCheck):
//   POST /serial/check {"app":...,"serial":...,"email":...} always answers 200 {"valid": false}.
// It never lets a licence, a serial or an e-mail confirmation pass. Any other route is 404.
// Start by hand: mono stubs/LicenseServer/bin/Debug/net48/LicenseServer.exe [port] (default 5000), on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Stubs
{
    public class LicenseServer : IDisposable
    {
        private readonly List<string> _requests = new List<string>();
        private HttpListener _listener;

        public int Port { get; private set; }

        /// <summary>
        /// The server's address, e.g. http://127.0.0.1:5000 (the value for PRINOTIA_SERVER).
        /// </summary>
        public string Url => "http://127.0.0.1:" + Port;

        /// <summary>
        /// The requests answered so far, as "METHOD /path".
        /// </summary>
        public IReadOnlyList<string> Requests
        {
            get
            {
                lock (_requests)
                {
                    return _requests.ToArray();
                }
            }
        }

        public static void Main(string[] args)
        {
            var server = new LicenseServer();
            server.Start(args.Length > 0 ? int.Parse(args[0]) : 5000);
            Console.WriteLine("Stand-in licence and registration server on " + server.Url + " (Ctrl+C ends it)");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Starts listening on 127.0.0.1; port 0 takes a free one. Returns the port.
        /// </summary>
        public int Start(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }

            Port = port;
            _listener = new HttpListener();
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
            return Port;
        }

        public void Stop()
        {
            _listener?.Close();
        }

        public void Dispose()
        {
            Stop();
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                try
                {
                    Answer(context);
                }
                catch (Exception exception)
                {
                    Console.Error.WriteLine(exception);
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }

            var method = context.Request.HttpMethod;
            var path = context.Request.Url.AbsolutePath;
            lock (_requests)
            {
                _requests.Add(method + " " + path);
            }

            var answer = Route(method, path, body);
            var bytes = Encoding.UTF8.GetBytes(answer.Json);
            context.Response.StatusCode = answer.Status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static (int Status, string Json) Route(string method, string path, string body)
        {
            if (method == "POST" && path.EndsWith("/serial/check"))
            {
                return (200, "{\"valid\": false}");
            }

            if (method == "GET" && Regex.IsMatch(path, "/(activate|check)/[^/]+/[^/]+/[^/]+$"))
            {
                return (406, "{}");
            }

            if (method == "GET" && Regex.IsMatch(path, "/newslettersubscribers/[^/]+/enabled$"))
            {
                return (200, "{\"meta\":{\"status\":true},\"data\":{\"enabled\":false}}");
            }

            if (method == "POST" && path.EndsWith("/registrations"))
            {
                var values = string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body);
                var data = new JObject { ["useremail"] = values["user_email"], ["language"] = values["language"] };
                return (201, new JObject { ["meta"] = new JObject { ["status"] = true }, ["data"] = data }.ToString());
            }

            return (404, "{}");
        }
    }
}
