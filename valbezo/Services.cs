using System;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Xamarin.Forms;
using valbezo.Model;

namespace valbezo.Services
{
    /// <summary>
    /// Reads the data server's JSON files.
    /// </summary>
    public static class ServiceClient
    {
        internal static readonly HttpClient Http = new HttpClient();

        /// <summary>
        /// The server's address, from the running app.
        /// </summary>
        public static Uri BaseUri
        {
            get { return new Uri(((XApp)Application.Current).ServiceUrl); }
        }

        /// <summary>
        /// GET of file relative to the server's address; throws when the request fails.
        /// </summary>
        public static async Task<T> GetAsync<T>(string file)
        {
            using (var response = await Http.GetAsync(new Uri(BaseUri, file)))
            {
                response.EnsureSuccessStatusCode();
                return JsonSerializer.Deserialize<T>(await response.Content.ReadAsStringAsync());
            }
        }
    }

    public static class DownloadHelper
    {
        /// <summary>
        /// The state of a download after one chunk.
        /// </summary>
        public class Content
        {
            public Document Document { get; set; }
            public int Read { get; set; }
            public long TotalRead { get; set; }
            public long HeaderContentLength { get; set; }
            public byte[] Bytes { get; set; }
        }

        /// <summary>
        /// Downloads the document's RemoteFile and reports every chunk read to callback.
        /// </summary>
        public static async Task DownloadAsync(Document document, Action<Content> callback)
        {
            using (var response = await ServiceClient.Http.GetAsync(new Uri(ServiceClient.BaseUri, document.RemoteFile), HttpCompletionOption.ResponseHeadersRead))
            {
                response.EnsureSuccessStatusCode();
                var length = response.Content.Headers.ContentLength ?? 0;
                using (var stream = await response.Content.ReadAsStreamAsync())
                {
                    var bytes = new MemoryStream();
                    var buffer = new byte[16384];
                    int read;
                    while ((read = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                    {
                        bytes.Write(buffer, 0, read);
                        callback(new Content { Document = document, Read = read, TotalRead = bytes.Length, HeaderContentLength = length, Bytes = bytes.ToArray() });
                    }
                }
            }
        }
    }
}
