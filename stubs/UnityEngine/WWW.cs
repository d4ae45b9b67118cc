// Stand-in for the Unity engine (not the engine itself): WWW and WWWForm over real HTTP. Every
// URL's scheme and host are replaced by the servers' address that a setting gives; path, query
// and form fields are kept. The request completes before the constructor returns.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value ?? "")); }
        public void AddField(string name, int value) { AddField(name, value.ToString()); }
    }

    public class WWW : IDisposable
    {
        /// <summary>The servers' address (a setting: SERVERS_URL; the servers' stand-in on loopback by default).</summary>
        public static string ServersAddress = Environment.GetEnvironmentVariable("SERVERS_URL") ?? "http://127.0.0.1:8765";
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public string url, error, text = "";
        public byte[] bytes = new byte[0];
        public bool isDone { get; private set; }

        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            var uri = new Uri(url);
            string target = ServersAddress.TrimEnd('/') + uri.PathAndQuery;
            Engine.Log("HTTP " + (form == null ? "GET " : "POST ") + uri.PathAndQuery + (form == null ? "" : " " + string.Join("&", form.fields.Select(f => f.Key + "=" + f.Value))));
            try
            {
                var response = form == null ? client.GetAsync(target).Result : client.PostAsync(target, new FormUrlEncodedContent(form.fields)).Result;
                bytes = response.Content.ReadAsByteArrayAsync().Result;
                text = System.Text.Encoding.UTF8.GetString(bytes);
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { error = (e.InnerException ?? e).Message; text = ""; }
            if (error != null) Engine.Log("HTTP error: " + error);
            isDone = true;
        }
        internal void OnDone(Action action) { Engine.Later(0, action); }
        public Texture2D texture { get { var t = new Texture2D(4, 4) { name = url }; t.LoadImage(bytes); return t; } }
        public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); tex.name = url; }
        public void Dispose() { }
    }
}
