// Stand-in of the Unity engine (not Unity itself): WWW, WWWForm and AssetBundle. WWW hands its
// request on to .NET's HttpClient, through the handler the host gives (Host.httpHandler); a
// coroutine that yields it waits until it is done. The engine's bundle format is not rebuilt.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static HttpClient _client;
        static HttpMessageHandler _clientHandler;
        readonly Task _request;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, byte[] postData)
        {
            if (_clientHandler != Host.httpHandler)
            {
                _clientHandler = Host.httpHandler;
                _client = new HttpClient(_clientHandler, false);
            }
            var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                request.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
            }
            _request = Send(_client, request);
        }

        async Task Send(HttpClient client, HttpRequestMessage request)
        {
            try
            {
                using (var response = await client.SendAsync(request))
                {
                    bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public bool isDone { get { return _request.IsCompleted; } }
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
    }

    public class WWWForm
    {
        readonly List<string> _fields = new List<string>();

        public void AddField(string fieldName, string value)
        {
            _fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? ""));
        }

        public byte[] data { get { return System.Text.Encoding.UTF8.GetBytes(string.Join("&", _fields)); } }
    }

    public class AssetBundle : Object
    {
        /// <summary>The engine's bundle format is not rebuilt: no file reads as a bundle.</summary>
        public static AssetBundle LoadFromFile(string path) { return null; }

        public Object[] LoadAllAssets() { return new Object[0]; }

        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
