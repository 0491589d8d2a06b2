// Stand-ins of the two servers the game calls, as HTTP handlers for WWW: the level server
// (files from a local folder) and the feedback form (posted fields written to the log).
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Servers
{
    /// <summary>Answers the requests it serves and hands the others on to its inner handler.</summary>
    public abstract class Server : DelegatingHandler
    {
        protected abstract HttpResponseMessage Answer(HttpRequestMessage request);

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            HttpResponseMessage response = Answer(request);
            return response != null ? Task.FromResult(response) : base.SendAsync(request, cancellationToken);
        }
    }

    /// <summary>A GET under address answers the file of that name in folder, or 404.</summary>
    public class LevelServer : Server
    {
        private readonly string _address;
        private readonly string _folder;

        public LevelServer(string address, string folder)
        {
            _address = address;
            _folder = folder;
        }

        protected override HttpResponseMessage Answer(HttpRequestMessage request)
        {
            string url = request.RequestUri.AbsoluteUri;
            if (request.Method != HttpMethod.Get || !url.StartsWith(_address, StringComparison.Ordinal))
                return null;
            string path = Path.Combine(_folder, Uri.UnescapeDataString(url.Substring(_address.Length)));
            if (!File.Exists(path))
                return new HttpResponseMessage(HttpStatusCode.NotFound) { RequestMessage = request };
            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                RequestMessage = request,
                Content = new ByteArrayContent(File.ReadAllBytes(path))
            };
        }
    }

    /// <summary>A request to address logs the fields of its url-encoded form and answers 200.</summary>
    public class FeedbackForm : Server
    {
        private readonly string _address;

        public FeedbackForm(string address)
        {
            _address = address;
        }

        protected override HttpResponseMessage Answer(HttpRequestMessage request)
        {
            if (!request.RequestUri.AbsoluteUri.StartsWith(_address, StringComparison.Ordinal))
                return null;
            string body = "";
            if (request.Content != null)
                using (StreamReader reader = new StreamReader(request.Content.ReadAsStream()))
                    body = reader.ReadToEnd();
            foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] field = pair.Split('=', 2);
                UnityEngine.Debug.Log("[FeedbackForm] " + WebUtility.UrlDecode(field[0]) + " = "
                    + (field.Length > 1 ? WebUtility.UrlDecode(field[1]) : ""));
            }
            return new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = request };
        }
    }
}
