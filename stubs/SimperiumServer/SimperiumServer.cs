// Stand-in for the Simperium HTTP API, which these machines can't reach: the calls that
// Notation makes, with the notes in memory. Not the real service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimperiumServer
{
    public class SimperiumServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly int pageSize;
        private readonly HashSet<string> tokens = new HashSet<string>();
        private readonly SortedDictionary<string, JObject> notes = new SortedDictionary<string, JObject>();
        private readonly Dictionary<string, int> versions = new Dictionary<string, int>();

        /// <param name="prefix">The address to listen on, such as http://127.0.0.1:8000/.</param>
        /// <param name="pageSize">How many entries one page of the index holds.</param>
        public SimperiumServer(string prefix, int pageSize)
        {
            listener.Prefixes.Add(prefix);
            this.pageSize = pageSize;
        }

        public static void Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.WriteLine("usage: SimperiumServer.exe ADDRESS PORT PAGESIZE");
                return;
            }
            string prefix = string.Format("http://{0}:{1}/", args[0], args[1]);
            new SimperiumServer(prefix, int.Parse(args[2])).Start();
            Console.WriteLine("Listening on " + prefix + "1/");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            Thread thread = new Thread(Listen);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                HttpListenerRequest request = context.Request;
                string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                int status;
                string answer = string.Empty;
                lock (notes)
                {
                    status = Answer(request, body, context.Response, ref answer);
                }
                byte[] data = Encoding.UTF8.GetBytes(answer);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = data.Length;
                context.Response.OutputStream.Write(data, 0, data.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// Paths: /1/{app}/authorize/, /1/{app}/note/index, /1/{app}/note/i/{id}[/v/{version}].
        /// </summary>
        private int Answer(HttpListenerRequest request, string body, HttpListenerResponse response, ref string answer)
        {
            string[] parts = request.Url.AbsolutePath.Trim('/').Split('/');
            if (parts.Length == 3 && parts[2] == "authorize" && request.HttpMethod == "POST")
            {
                JObject login = JObject.Parse(body);
                // Any non-empty user name and password get a new token here, where the real
                // Simperium checks them against an account.
                if (string.IsNullOrEmpty((string)login["username"]) || string.IsNullOrEmpty((string)login["password"]))
                {
                    return 401;
                }
                string token = Guid.NewGuid().ToString("N");
                tokens.Add(token);
                answer = new JObject(new JProperty("access_token", token)).ToString(Formatting.None);
                return 200;
            }
            if (parts.Length < 4 || parts[2] != "note")
            {
                return 404;
            }
            if (!tokens.Contains(request.Headers["X-Simperium-Token"] ?? string.Empty))
            {
                return 401;
            }
            if (parts[3] == "index")
            {
                answer = GetIndex(request.QueryString["mark"]);
                return 200;
            }
            string id = parts.Length > 4 ? parts[4] : null;
            if (parts[3] != "i" || id == null)
            {
                return 404;
            }
            if (request.HttpMethod == "POST")
            {
                JObject note = JObject.Parse(body);
                if (notes.ContainsKey(id) && JToken.DeepEquals(notes[id], note))
                {
                    return 412;
                }
                notes[id] = note;
                versions[id] = versions.ContainsKey(id) ? versions[id] + 1 : 1;
            }
            else if (!notes.ContainsKey(id))
            {
                return 404;
            }
            else if (request.HttpMethod == "DELETE")
            {
                notes.Remove(id);
                versions.Remove(id);
                return 200;
            }
            response.Headers["X-Simperium-Version"] = versions[id].ToString();
            answer = notes[id].ToString(Formatting.None);
            return 200;
        }

        /// <summary>
        /// The mark is where the next page starts; it is left out on the last page.
        /// </summary>
        private string GetIndex(string mark)
        {
            int start = string.IsNullOrEmpty(mark) ? 0 : int.Parse(mark);
            List<string> ids = notes.Keys.Skip(start).Take(pageSize).ToList();
            JObject index = new JObject(new JProperty("index", new JArray(ids.Select(id =>
                new JObject(new JProperty("id", id), new JProperty("v", versions[id]))))));
            if (start + pageSize < notes.Count)
            {
                index["mark"] = (start + pageSize).ToString();
            }
            return index.ToString(Formatting.None);
        }
    }
}
