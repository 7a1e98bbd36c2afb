// Stand-in for Unity 4's engine API: WWW, a real HTTP request (HttpClient) done at construction, so it is
// done at once and yielding it resumes on the next frame.
using System;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public sealed class WWW
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

        readonly byte[] data = new byte[0];
        Texture2D tex;

        public bool isDone { get { return true; } }
        /// <summary>Null on success; the status ("404 Not Found") or the failure's message otherwise.</summary>
        public string error { get; private set; }

        public WWW(string url) : this(url, null) { }

        /// <summary>POST of postData (sent as application/x-www-form-urlencoded, like Unity), or GET when null.</summary>
        public WWW(string url, byte[] postData)
        {
            try
            {
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                using (HttpResponseMessage response = http.Send(request))
                {
                    data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public byte[] bytes { get { return data; } }

        /// <summary>The body as UTF-8 (a byte order mark dropped).</summary>
        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }

        /// <summary>A texture of the PNG or JPEG image's size (8 x 8 when the body is not one); no pixels.</summary>
        public Texture2D texture
        {
            get
            {
                if (tex == null)
                {
                    int w = 8, h = 8;
                    ImageSize(data, ref w, ref h);
                    tex = new Texture2D(w, h);
                }
                return tex;
            }
        }

        static void ImageSize(byte[] d, ref int w, ref int h)
        {
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
                h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
                return;
            }
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return;
            int i = 2;
            while (i + 9 < d.Length && d[i] == 0xFF)
            {
                int marker = d[i + 1], len = d[i + 2] << 8 | d[i + 3];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    h = d[i + 5] << 8 | d[i + 6];
                    w = d[i + 7] << 8 | d[i + 8];
                    return;
                }
                i += 2 + len;
            }
        }
    }
}
