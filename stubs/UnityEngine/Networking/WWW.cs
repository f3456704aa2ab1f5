// Stand-in for Unity's UnityEngine.WWW: a real HTTP request (HttpClient) started at construction, awaited as a coroutine yield.
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        readonly HttpTransfer transfer;
        readonly MemoryStream body = new MemoryStream();

        public WWW(string url) : this(url, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers = null)
        {
            this.url = url;
            transfer = new HttpTransfer(() =>
            {
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    HttpTransfer.SetHeader(request, "Content-Type", "application/x-www-form-urlencoded");
                }
                if (headers != null) foreach (var h in headers) HttpTransfer.SetHeader(request, h.Key, h.Value);
                return request;
            }, (b, n) => { lock (body) body.Write(b, 0, n); }, null);
        }

        public string url { get; }
        public bool isDone => transfer.done;
        public float progress => transfer.progress;
        public override bool keepWaiting => !isDone;
        public string text => Encoding.UTF8.GetString(bytes);

        public byte[] bytes
        {
            get { lock (body) return isDone ? body.ToArray() : new byte[0]; }
        }

        public string error =>
            !isDone ? null
            : transfer.networkError ?? (transfer.status >= 200 && transfer.status < 300 ? null : transfer.status + " " + transfer.reason);
    }
}
