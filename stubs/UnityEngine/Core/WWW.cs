// Stand-in for Unity's UnityEngine.WWW (engine not available here): file paths and file:// finish at once; http(s) via HttpClient, failures in error;
// as in Unity, a coroutine that yields one resumes on a later frame.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient _http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly byte[] _bytes = new byte[0];
        private readonly int _frame = Time._frameCount;

        public WWW(string url)
        {
            this.url = url;
            try
            {
                if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    // The request finishes inside this constructor, so isDone is true at once,
                    // unlike Unity, which downloads in the background.
                    using (HttpResponseMessage response = _http.GetAsync(url).GetAwaiter().GetResult())
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            _bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                        }
                        else
                        {
                            error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                else
                {
                    string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring("file://".Length) : url;
                    if (File.Exists(path))
                    {
                        _bytes = File.ReadAllBytes(path);
                    }
                    else
                    {
                        error = "Couldn't open file " + path;
                    }
                }
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        public string url { get; }

        public string error { get; }

        public bool isDone
        {
            get { return true; }
        }

        public override bool keepWaiting
        {
            get { return Time._frameCount == _frame; }
        }

        public byte[] bytes
        {
            get { return _bytes; }
        }

        public int size
        {
            get { return _bytes.Length; }
        }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            if (_bytes.Length > 0)
            {
                tex.LoadImage(_bytes);
            }
        }

        public AudioClip GetAudioClip(bool threeD, bool stream)
        {
            // Both arguments and the downloaded bytes are ignored here, unlike Unity, which builds
            // the clip from the downloaded data.
            return new AudioClip(Path.GetFileNameWithoutExtension(url), 1f);
        }

        public void Dispose()
        {
        }
    }
}
