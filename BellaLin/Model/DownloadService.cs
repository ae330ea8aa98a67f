/*
 * Turns WebClient's event-based file download into a blocking call that reports Succeeded,
 * Cancelled or Failed. DownloadFile hooks the token to CancelAsync and forwards progress
 * percentages to the caller's callback. The completion event stores its arguments and clears a
 * shared flag, while the calling thread polls that flag every 100 ms. The stored arguments then
 * pick the result, and an exception while starting or waiting yields Failed.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Threading;

namespace BellaLin.Model
{
    /// <summary>
    /// ダウンロード完了タイプ
    /// </summary>
    public enum DownloadResult
    {
        /// <summary>
        /// ダウンロード成功
        /// </summary>
        Succeeded,
        /// <summary>
        /// キャンセル
        /// </summary>
        Cancelled,
        /// <summary>
        /// 失敗
        /// </summary>
        Failed
    }

    /// <summary>
    /// ダウンロードサービスクラス
    /// </summary>
    internal class DownloadService
    {
        public DownloadResult DownloadFile(Uri uri, string filePath, Action<int> progressCallback,
            CancellationToken cancelToken)
        {
            using (WebClient webClient = new WebClient())
            {
                // Shared by the completion handler, which runs on another thread, and the polling
                // loop below.
                bool downloading = true;
                AsyncCompletedEventArgs CompleteInfo = null;

                cancelToken.Register(() => { webClient.CancelAsync(); });
                webClient.DownloadProgressChanged += (sender, e) => { progressCallback(e.ProgressPercentage); };
                webClient.DownloadFileCompleted += (sender, e) =>
                {
                    downloading = false;
                    CompleteInfo = e;
                };
                webClient.Proxy = WebRequest.DefaultWebProxy;
                webClient.Proxy.Credentials = CredentialCache.DefaultNetworkCredentials;

                try
                {
                    webClient.DownloadFileAsync(uri, filePath);

                    while (downloading)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                    // Cancellation is checked before Error, so a cancelled download reports
                    // Cancelled even if an error is also present.
                    if (CompleteInfo.Cancelled)
                    {
                        return DownloadResult.Cancelled;
                    }
                    else if (CompleteInfo.Error != null)
                    {
                        return DownloadResult.Failed;
                    }
                    else
                    {
                        return DownloadResult.Succeeded;
                    }
                }
                catch
                {
                    return DownloadResult.Failed;
                }
            }
        }
    }
}
