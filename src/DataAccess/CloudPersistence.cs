/*
 * Talks to the Simperium HTTP API for notes. Connect posts the user name and password from
 * Settings to the authorize URL and keeps the returned access token, so it must run before any
 * other call. GetIndex reads the note bucket's index one page at a time. GetNote, Insert and
 * Update go through SendNote, which fills in the returned note's Id and Version itself. Every
 * request goes through Send, which sets the proxy, one header and an optional UTF-8 JSON body.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Notation.Properties;
using SimperiumSharp.Objects;

namespace Notation.DataAccess
{
    /// <summary>
    /// Keeps notes in the "note" bucket of the Simperium HTTP API. Errors stay WebException.
    /// </summary>
    public class CloudPersistence
    {
        /// <summary>
        /// Set by Connect and sent in the X-Simperium-Token header of every later call.
        /// </summary>
        private string token;

        /// <summary>
        /// Given to every request; null means no proxy.
        /// </summary>
        public WebProxy Proxy { get; set; }

        public void Connect()
        {
            string url = Settings.Default.SimperiumAuthUrl + Settings.Default.SimperiumAppId + "/authorize/";
            string body = JsonConvert.SerializeObject(new { username = Settings.Default.SimplenoteUser, password = Settings.Default.SimplenotePassword });
            using (HttpWebResponse response = Send(url, "POST", body, "X-Simperium-API-Key", Settings.Default.SimperiumApiKey))
            {
                // A response without access_token leaves the token null.
                token = (string)JObject.Parse(ReadBody(response))["access_token"];
            }
        }

        public Index GetIndex()
        {
            return GetIndex(null);
        }

        public Index GetIndex(string mark)
        {
            // When a mark is given, it is escaped because it goes into the query string.
            string url = NoteUrl("index") + (mark == null ? string.Empty : "?mark=" + Uri.EscapeDataString(mark));
            using (HttpWebResponse response = Send(url, "GET", null, "X-Simperium-Token", token))
            {
                return JsonConvert.DeserializeObject<Index>(ReadBody(response));
            }
        }

        public Note GetNote(string id)
        {
            return SendNote(id, "i/" + id, "GET", null);
        }

        public Note Insert(Note note)
        {
            // The id is made here, not by the server: a new Guid as 32 hex digits without dashes.
            string id = Guid.NewGuid().ToString("N");
            return SendNote(id, "i/" + id + "?response=1", "POST", note);
        }

        public Note Update(Note note)
        {
            // The path carries the version the note was read at, so the server learns which
            // version this change is based on.
            return SendNote(note.Id, "i/" + note.Id + "/v/" + note.Version + "?response=1", "POST", note);
        }

        public void DeletePermanently(Note note)
        {
            // The response is only closed; its body is not read.
            Send(NoteUrl("i/" + note.Id), "DELETE", null, "X-Simperium-Token", token).Close();
        }

        /// <summary>
        /// The body is the note's JSON; its version comes in the header X-Simperium-Version.
        /// </summary>
        private Note SendNote(string id, string path, string method, Note note)
        {
            string body = note == null ? null : JsonConvert.SerializeObject(note);
            using (HttpWebResponse response = Send(NoteUrl(path), method, body, "X-Simperium-Token", token))
            {
                Note result = JsonConvert.DeserializeObject<Note>(ReadBody(response));
                // Id and Version are not taken from the body. Id comes from the request's id and
                // Version from the header, and int.Parse throws if that header is missing.
                result.Id = id;
                result.Version = int.Parse(response.Headers["X-Simperium-Version"]);
                return result;
            }
        }

        private static string NoteUrl(string path)
        {
            return Settings.Default.SimperiumApiUrl + Settings.Default.SimperiumAppId + "/note/" + path;
        }

        private HttpWebResponse Send(string url, string method, string body, string header, string headerValue)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            request.Proxy = Proxy;
            // Each request carries exactly one custom header: the API key for authorize, the token
            // for notes.
            request.Headers[header] = headerValue;
            if (body != null)
            {
                byte[] data = Encoding.UTF8.GetBytes(body);
                request.ContentType = "application/json";
                // ContentLength counts UTF-8 bytes, not characters: "ü" is one character but two
                // bytes.
                request.ContentLength = data.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }
            // GetResponse throws a WebException for error statuses such as 401 or 404, and callers
            // get it unchanged. The callers here dispose or close the response.
            return (HttpWebResponse)request.GetResponse();
        }

        private static string ReadBody(HttpWebResponse response)
        {
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
