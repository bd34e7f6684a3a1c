// Stand-in for the Unity engine's UnityEngine.WWW: a GET on a background task (http(s) or file URLs), yieldable;
// the result lands on the frame loop.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : YieldInstruction
    {
        private static readonly HttpClient client = new HttpClient();
        private volatile float progressValue;
        private bool done;

        public WWW(string url)
        {
            this.url = url;
            Task.Run(Fetch);
        }

        public string url { get; }
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }

        public string text
        {
            // Always decodes as UTF-8, or by a byte order mark, whatever charset the response's
            // Content-Type names, unlike Unity, which decodes by that charset when one is given.
            get { return new StreamReader(new MemoryStream(bytes)).ReadToEnd(); }
        }

        public float progress
        {
            get { return done ? 1f : progressValue; }
        }

        internal override bool KeepWaiting
        {
            get { return !done; }
        }

        private async Task Fetch()
        {
            byte[] result = new byte[0];
            string failure = null;
            try
            {
                Uri uri = new Uri(url);
                if (uri.IsFile)
                {
                    result = File.ReadAllBytes(uri.LocalPath);
                }
                else
                {
                    using HttpResponseMessage response = await client.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead);
                    long? length = response.Content.Headers.ContentLength;
                    using Stream stream = await response.Content.ReadAsStreamAsync();
                    MemoryStream body = new MemoryStream();
                    byte[] buffer = new byte[81920];
                    int read;
                    while ((read = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                    {
                        body.Write(buffer, 0, read);
                        if (length > 0) progressValue = (float)body.Length / length.Value;
                    }
                    // An error status leaves bytes empty and drops the body, unlike Unity's WWW,
                    // which still gives the body received.
                    if (response.IsSuccessStatusCode) result = body.ToArray();
                    else failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            Host.Post(() =>
            {
                bytes = result;
                error = failure;
                done = true;
            });
        }
    }
}
