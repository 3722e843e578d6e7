// Stand-in for the game's REST server (not rebuilt): it keeps one JSON tree, seeded from seed.json,
// and serves it on 127.0.0.1. GET /HOST/PATH.json answers the node at that path (a.json and a/.json
// are the same node; a missing one is null), PUT replaces it, PATCH merges the body's fields into it.
// Each request is printed. Usage: dotnet run --project stubs/GameServer -- PORT [SEED]
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Server
    {
        readonly HttpListener listener = new HttpListener();
        readonly object gate = new object();
        readonly JObject tree;

        public Server(int port, string seedPath)
        {
            tree = JObject.Parse(File.ReadAllText(seedPath));
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public static string DefaultSeed { get { return Path.Combine(AppContext.BaseDirectory, "seed.json"); } }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); } catch (Exception) { return; }
                    Handle(context);
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop() { listener.Close(); }

        void Handle(HttpListenerContext context)
        {
            string method = context.Request.HttpMethod, path = context.Request.Url.AbsolutePath;
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            Console.WriteLine("[server] " + method + " " + path + (body.Length > 0 ? " " + body : ""));
            string answer;
            int status = 200;
            try { answer = Apply(method, path, body); }
            catch (Exception e) { status = 400; answer = "{\"error\":\"" + e.Message.Replace("\"", "'") + "\"}"; }
            byte[] data = Encoding.UTF8.GetBytes(answer);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
        }

        /// <summary>Applies one request to the tree and returns the answer's JSON.</summary>
        public string Apply(string method, string path, string body)
        {
            if (path.EndsWith(".json")) path = path.Substring(0, path.Length - 5);
            string[] keys = path.Split('/').Where(k => k.Length > 0).ToArray();
            lock (gate)
            {
                if (method == "GET") return (Node(keys, false) ?? JValue.CreateNull()).ToString(Newtonsoft.Json.Formatting.Indented);
                JToken value = JToken.Parse(body);
                if (keys.Length == 0) throw new InvalidOperationException("the root can't be written");
                JObject parent = (JObject)Node(keys.Take(keys.Length - 1).ToArray(), true);
                string last = keys[keys.Length - 1];
                if (method == "PUT") parent[last] = value;
                else if (method == "PATCH")
                {
                    if (!(parent[last] is JObject target)) parent[last] = target = new JObject();
                    foreach (JProperty p in ((JObject)value).Properties()) target[p.Name] = p.Value;
                    value = target;
                }
                else throw new InvalidOperationException(method + " is not served");
                return value.ToString();
            }
        }

        JToken Node(string[] keys, bool create)
        {
            JToken node = tree;
            foreach (string key in keys)
            {
                JToken next = node is JObject o ? o[key] : node is JArray a && int.TryParse(key, out int i) && i < a.Count ? a[i] : null;
                if (next == null || next.Type == JTokenType.Null)
                {
                    if (!create) return null;
                    next = new JObject();
                    ((JObject)node)[key] = next;
                }
                node = next;
            }
            return node;
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            Server server = new Server(port, args.Length > 1 ? args[1] : DefaultSeed);
            server.Start();
            Console.WriteLine("[server] listening on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
