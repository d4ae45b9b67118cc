// Stand-in for the game's web servers and master server (not the real ones): a small HTTP
// server on loopback that answers the paths the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Servers
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8765;
            string dataPath = "servers-data.json";
            string adsPath = Path.Combine(AppContext.BaseDirectory, "ads.txt");
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                if (args[i] == "--port" && int.TryParse(value, out port) && port > 0 && port < 65536) i++;
                else if (args[i] == "--data" && value != null) { dataPath = value; i++; }
                else if (args[i] == "--ads" && value != null) { adsPath = value; i++; }
                else
                {
                    Console.Error.WriteLine("usage: Servers [--port N] [--data FILE] [--ads FILE]");
                    return 2;
                }
            }

            ServerData data;
            List<string[]> ads;
            try
            {
                data = ServerData.Load(Path.GetFullPath(dataPath));
                ads = Ads.Load(adsPath);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Servers: cannot start: " + e.Message);
                return 1;
            }

            var routes = new Routes(data, ads);
            var listener = new HttpListener();
            string prefix = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(prefix);
            try { listener.Start(); }
            catch (Exception e)
            {
                Console.Error.WriteLine("Servers: cannot listen on " + prefix + ": " + e.Message);
                return 1;
            }
            Console.WriteLine("Servers listening on " + prefix);

            while (true)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception e)
                {
                    Console.Error.WriteLine("Servers: " + e.Message);
                    continue;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(routes, context));
            }
        }

        // Answers one request; a failure answers 500 and leaves the server running.
        private static void Serve(Routes routes, HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            HttpListenerResponse response = context.Response;
            Reply reply;
            try
            {
                var form = ParseForm(request.Url.Query.TrimStart('?'));
                if (request.HasEntityBody)
                {
                    string body;
                    using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                        body = reader.ReadToEnd();
                    foreach (var pair in ParseForm(body)) form[pair.Key] = pair.Value;
                }
                reply = routes.Handle(request.HttpMethod, request.Url.AbsolutePath, form, request);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Servers: " + request.HttpMethod + " " + request.Url + ": " + e);
                reply = Reply.Text("server error", 500);
            }
            Console.WriteLine(request.HttpMethod + " " + request.Url.PathAndQuery + " -> " + reply.Status);
            try
            {
                response.StatusCode = reply.Status;
                response.ContentType = reply.ContentType;
                response.ContentLength64 = reply.Body.Length;
                response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
                response.Close();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Servers: cannot answer: " + e.Message);
                try { response.Abort(); } catch (Exception) { }
            }
        }

        // application/x-www-form-urlencoded: name=value pairs joined by '&'; later names win.
        public static Dictionary<string, string> ParseForm(string text)
        {
            var form = new Dictionary<string, string>(StringComparer.Ordinal);
            foreach (string part in text.Split('&'))
            {
                if (part.Length == 0) continue;
                int eq = part.IndexOf('=');
                string name = WebUtility.UrlDecode(eq < 0 ? part : part.Substring(0, eq));
                string value = eq < 0 ? string.Empty : WebUtility.UrlDecode(part.Substring(eq + 1));
                form[name] = value;
            }
            return form;
        }
    }

    public sealed class Reply
    {
        public int Status;
        public string ContentType;
        public byte[] Body;

        public static Reply Text(string text, int status = 200)
        {
            return new Reply { Status = status, ContentType = "text/plain; charset=utf-8", Body = Encoding.UTF8.GetBytes(text) };
        }
    }
}
