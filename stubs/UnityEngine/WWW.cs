// Stands in for the Unity engine: WWW and WWWForm over HttpClient. Any getter waits for the request to end.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IWait
    {
        static readonly HttpClient _Http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task _task;
        byte[] _bytes = new byte[0];
        string _error;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            _task = Task.Run(() =>
            {
                try
                {
                    // The device has no network but this machine: no run reaches a host the code names.
                    if (!new Uri(url).IsLoopback) throw new HttpRequestException("Cannot resolve destination host");
                    HttpResponseMessage r = form == null
                        ? _Http.GetAsync(url).GetAwaiter().GetResult()
                        : _Http.PostAsync(url, new FormUrlEncodedContent(form._fields)).GetAwaiter().GetResult();
                    _bytes = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!r.IsSuccessStatusCode) _error = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
                catch (Exception e)
                {
                    _error = (e.InnerException ?? e).Message;
                }
            });
        }

        void Wait() => _task.Wait();

        public bool isDone
        {
            get
            {
                Wait();
                // Always true once reached, unlike Unity, whose isDone returns false without
                // blocking while the request is still running.
                return true;
            }
        }

        public string error
        {
            get
            {
                Wait();
                return _error;
            }
        }

        public string text
        {
            get
            {
                Wait();
                return Encoding.UTF8.GetString(_bytes);
            }
        }

        public byte[] bytes
        {
            get
            {
                Wait();
                return _bytes;
            }
        }

        public Texture2D texture
        {
            get
            {
                Wait();
                var t = new Texture2D(8, 8, TextureFormat.RGB24, false);
                t.LoadImage(_bytes);
                return t;
            }
        }

        /// <summary>
        /// Reading isDone blocks until the request ends, so this always gives false instead of
        /// staying true while the request runs.
        /// </summary>
        bool IWait.keepWaiting => !isDone;
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => _fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }
}
