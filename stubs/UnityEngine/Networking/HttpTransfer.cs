// Stand-in helper for Unity's web requests (WWW, UnityWebRequest): one real HTTP request, run on the thread pool.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal sealed class HttpTransfer
    {
        static readonly HttpClient client = new HttpClient();
        volatile bool finished;

        public long status;
        public string reason;
        public string networkError;

        readonly Task task;

        // The game's first question about the request waits for its end (at most 30 s of the clock): game time runs
        // faster than the clock here, and would otherwise outrun every download.
        public bool done { get { task.Wait(30000); return finished; } }
        public float progress => done ? 1f : 0f;

        public HttpTransfer(Func<HttpRequestMessage> makeRequest, Action<byte[], int> sink, Action complete)
        {
            task = Task.Run(async () =>
            {
                try
                {
                    using (HttpRequestMessage request = makeRequest())
                    using (HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead))
                    {
                        status = (long)response.StatusCode;
                        reason = response.ReasonPhrase;
                        using var stream = await response.Content.ReadAsStreamAsync();
                        var buffer = new byte[16384];
                        int n;
                        while ((n = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                        {
                            sink(buffer, n);
                        }
                    }
                }
                catch (Exception e) { networkError = e.InnerException?.Message ?? e.Message; }
                try { complete?.Invoke(); }
                catch (Exception e) { Console.WriteLine(e); }
                finally { finished = true; }
            });
        }

        public static void SetHeader(HttpRequestMessage request, string name, string value)
        {
            if (name.StartsWith("Content-", StringComparison.OrdinalIgnoreCase) && request.Content != null)
            {
                request.Content.Headers.Remove(name);
                request.Content.Headers.TryAddWithoutValidation(name, value);
            }
            else
            {
                request.Headers.Remove(name);
                request.Headers.TryAddWithoutValidation(name, value);
            }
        }
    }
}
