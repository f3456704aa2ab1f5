// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest and its handlers: real HTTP (HttpClient) on the thread pool.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        HttpTransfer transfer;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };

        public static UnityWebRequest Post(string uri, string postData) => new UnityWebRequest(uri, "POST")
        {
            downloadHandler = new DownloadHandlerBuffer(),
            uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(Uri.EscapeDataString(postData))) { contentType = "application/x-www-form-urlencoded" }
        };

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        /// <summary>
        /// Calling this a second time starts a second transfer here, whereas Unity throws
        /// InvalidOperationException once a request has already been sent.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            DownloadHandler sink = downloadHandler;
            byte[] upload = uploadHandler?.data;
            string contentType = uploadHandler?.contentType;
            transfer = new HttpTransfer(() =>
            {
                var request = new HttpRequestMessage(new HttpMethod(method), url);
                if (upload != null)
                {
                    request.Content = new ByteArrayContent(upload);
                    if (contentType != null) HttpTransfer.SetHeader(request, "Content-Type", contentType);
                }
                foreach (var h in headers) HttpTransfer.SetHeader(request, h.Key, h.Value);
                return request;
            }, (b, n) => sink?.Receive(b, n), () => sink?.Complete());
            return new UnityWebRequestAsyncOperation(this);
        }

        public bool isDone => transfer != null && transfer.done;
        internal float progress => transfer?.progress ?? 0f;
        public long responseCode => transfer?.status ?? 0;
        public bool isNetworkError => isDone && transfer.networkError != null;
        public bool isHttpError => isDone && transfer.networkError == null && responseCode >= 400;

        public string error =>
            !isDone ? null : transfer.networkError ?? (responseCode >= 400 ? "HTTP/1.1 " + responseCode + " " + transfer.reason : null);
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
        public UnityWebRequest webRequest { get; }
        public override bool isDone => webRequest.isDone;
        /// <summary>
        /// Progress is 0 until the transfer is over and then 1, whereas Unity reports partial
        /// values while the data arrives.
        /// </summary>
        public override float progress => webRequest.progress;
    }

    public abstract class UploadHandler
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public abstract class DownloadHandler
    {
        public byte[] data => GetData();
        public string text => data == null ? null : Encoding.UTF8.GetString(data);
        protected virtual byte[] GetData() => null;
        internal abstract void Receive(byte[] buffer, int length);
        internal virtual void Complete() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        readonly MemoryStream body = new MemoryStream();
        protected override byte[] GetData() { lock (body) return body.ToArray(); }
        internal override void Receive(byte[] buffer, int length) { lock (body) body.Write(buffer, 0, length); }
    }

    public abstract class DownloadHandlerScript : DownloadHandler
    {
        readonly byte[] chunk;
        bool stopped;

        public DownloadHandlerScript(byte[] preallocatedBuffer) { chunk = preallocatedBuffer; }

        protected virtual bool ReceiveData(byte[] data, int dataLength) => true;
        protected virtual void CompleteContent() { }

        internal override void Receive(byte[] buffer, int length)
        {
            for (int at = 0; at < length && !stopped; at += chunk.Length)
            {
                int n = Math.Min(chunk.Length, length - at);
                Array.Copy(buffer, at, chunk, 0, n);
                // A false return here only stops data from being handed on, and the download keeps
                // running to its end; in Unity it aborts the request.
                stopped = !ReceiveData(chunk, n);
            }
        }

        internal override void Complete() => CompleteContent();
    }
}
