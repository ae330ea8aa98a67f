/*
 * Talks to an update server through HttpWebRequest. SendAsync posts an XML body and returns the
 * reply text, and the two download methods fetch a file by GET into memory. All three go through
 * RequestAsync, which ties the optional cancellation token to aborting the request. It also turns
 * web failures into OperationCanceledException or NetworkUnavailableException.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Norvirex.AppDevKit.UpdateCheck.Exceptions;

namespace Norvirex.AppDevKit.UpdateCheck.Communication
{
    /// <summary>
    /// アップデートサーバとの通信を行います。
    /// </summary>
    public class ServerCommunicator
    {
        /// <summary>
        /// XMLをPOSTし、応答のXMLを返します。
        /// </summary>
        public async Task<string> SendAsync(string url, string xml, IWebProxy proxy, CancellationToken? token)
        {
            // The XML is sent as UTF-8 bytes, matching the charset set in the content type, and
            // the reply is decoded as UTF-8.
            var body = Encoding.UTF8.GetBytes(xml);
            using (var response = await RequestAsync(url, proxy, token, body).ConfigureAwait(false))
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return await reader.ReadToEndAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// ファイルをダウンロードし、その内容のストリームを返します。
        /// </summary>
        public async Task<Stream> DownloadAsync(string url, IWebProxy proxy, CancellationToken? token)
        {
            // The whole file is read into memory first, and the returned stream starts at position
            // 0.
            return new MemoryStream(await DownloadAsyncByByteArray(url, proxy, token).ConfigureAwait(false));
        }

        /// <summary>
        /// ファイルをダウンロードし、その内容をバイト配列で返します。
        /// </summary>
        public async Task<byte[]> DownloadAsyncByByteArray(string url, IWebProxy proxy, CancellationToken? token)
        {
            using (var response = await RequestAsync(url, proxy, token, null).ConfigureAwait(false))
            using (var memory = new MemoryStream())
            {
                // The token, or none when it is null, is passed to the copy so a download can be
                // cancelled while the body is read.
                await response.GetResponseStream().CopyToAsync(memory, 81920, token ?? CancellationToken.None).ConfigureAwait(false);
                return memory.ToArray();
            }
        }

        /// <summary>
        /// 要求を送ります。キャンセルは OperationCanceledException、通信の失敗は NetworkUnavailableException になります。
        /// </summary>
        private static async Task<WebResponse> RequestAsync(string url, IWebProxy proxy, CancellationToken? token, byte[] body)
        {
            if (url == null)
            {
                throw new ArgumentNullException(nameof(url));
            }
            var cancel = token ?? CancellationToken.None;
            // A token that is already cancelled throws before any request is created.
            cancel.ThrowIfCancellationRequested();
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Proxy = proxy;
            // Cancelling while the request is in flight aborts it; the registration is removed
            // once a response arrives or the call fails.
            using (cancel.Register(request.Abort))
            {
                try
                {
                    // A body makes the request a POST with an XML content type; without one the
                    // request keeps its default method, which the downloads rely on.
                    if (body != null)
                    {
                        request.Method = "POST";
                        request.ContentType = "text/xml; charset=utf-8";
                        using (var stream = await request.GetRequestStreamAsync().ConfigureAwait(false))
                        {
                            await stream.WriteAsync(body, 0, body.Length, cancel).ConfigureAwait(false);
                        }
                    }
                    return await request.GetResponseAsync().ConfigureAwait(false);
                }
                catch (WebException) when (cancel.IsCancellationRequested)
                {
                    throw new OperationCanceledException(cancel);
                }
                catch (WebException e)
                {
                    throw new NetworkUnavailableException(e.Message, e);
                }
            }
        }
    }
}
