/*
 * Adds convenience overloads to UpdateChecker that fill in defaults and forward to its fuller
 * methods. Overloads with a proxy parameter supply a new OSEnviroment, whose properties read the
 * OS version and current culture each time they are accessed, and pass the caller's proxy through
 * unchanged, null included. Overloads without a proxy parameter supply the system proxy from
 * WebProxyCreater.CreateDefault. The firmware overloads supply both defaults, and the download
 * overloads supply only the proxy. Every overload that takes a mode or a nullable cancellation
 * token forwards it as given.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using System.IO;
using System.Net;

using Norvirex.AppDevKit.UpdateCheck.Exceptions;
using Norvirex.AppDevKit.UpdateCheck.Enviroment;
using Norvirex.AppDevKit.UpdateCheck.Communication;
using Norvirex.AppDevKit.UpdateCheck.Communication.Proxy;
using Norvirex.AppDevKit.UpdateCheck.Models;
using Norvirex.AppDevKit.UpdateCheck.Models.Applications;
using Norvirex.AppDevKit.UpdateCheck.Models.Devices;

namespace Norvirex.AppDevKit.UpdateCheck
{
    /// <summary>
    /// UpdateCheckerクラスの拡張クラス
    /// </summary>
    public static class UpdateCheckerExtension
    {
        /// <summary>
        /// (UpdateTool連携) 接続機種・アプリケーションの更新確認を行います
        /// </summary>
        /// <param name="firmwareInformationList">ファームウェア情報</param>
        /// <param name="applicationInformationList">アプリケーション情報</param>
        /// <param name="proxy">Proxy</param>
        /// <returns>インスペクト結果</returns>
        public static Task<UpdateCheckResult> CheckUpdatesForUpdateToolAsnyc(this UpdateChecker self, IEnumerable<FirmwareInformation> firmwareInformationList,
                                                                              IEnumerable<ApplicationsInformation> applicationInformationList,
                                                                              IWebProxy proxy = null,
                                                                              InspectMode mode = InspectMode.Normal,
                                                                              CancellationToken? token = null)
        {
            // The OS environment is created per call. For example, 64-bit Windows 8.1 (Major 6,
            // Minor 3) gives OSVersion "W6_3_x64", and a Japanese current culture gives Locale
            // "JPN".
            return self.CheckUpdatesForUpdateToolAsnyc(firmwareInformationList, applicationInformationList, new OSEnviroment(), proxy, mode, token);
        }

        /// <summary>
        /// (UpdateTool連携) 接続機種・アプリケーションの更新確認を行います
        /// </summary>
        /// <param name="firmwareInformationList">ファームウェア情報</param>
        /// <param name="applicationInformationList">アプリケーション情報</param>
        /// <returns>インスペクト結果</returns>
        public static Task<UpdateCheckResult> CheckUpdatesForUpdateToolAsnyc(this UpdateChecker self, IEnumerable<FirmwareInformation> firmwareInformationList,
                                                                              IEnumerable<ApplicationsInformation> applicationInformationList,
                                                                              InspectMode mode = InspectMode.Normal,
                                                                              CancellationToken? token = null)
        {
            // The arguments here (two lists, an IWebProxy, mode, token) fit the signature of the
            // proxy-taking overload above. The default proxy is rebuilt on every call, and its
            // credentials are set again to the current user's.
            return self.CheckUpdatesForUpdateToolAsnyc(firmwareInformationList, applicationInformationList, WebProxyCreater.CreateDefault(), mode,token);
        }

        /// <summary>
        /// 指定したアプリケーションの更新確認を行います
        /// </summary>
        /// <param name="applicationInformationList">アプリケーション情報</param>
        /// <param name="proxy">Proxy</param>
        /// <returns>インスペクト結果</returns>
        public static Task<UpdateCheckResult> CheckUpdatesForUpdateFileAsnyc(this UpdateChecker self, IEnumerable<ApplicationsInformation> applicationInformationList,
                                                                              IWebProxy proxy = null,
                                                                              InspectMode mode = InspectMode.Normal,
                                                                              CancellationToken? token = null)
        {
            // A null proxy is forwarded as null rather than replaced by the system default.
            // Substituting the default is done by the proxy-less overload below.
            return self.CheckUpdatesForUpdateFileAsnyc(applicationInformationList, new OSEnviroment(), proxy, mode, token);
        }

        /// <summary>
        /// 指定したアプリケーションの更新確認を行います
        /// </summary>
        /// <param name="applicationInformationList">アプリケーション情報</param>
        /// <returns>インスペクト結果</returns>
        public static Task<UpdateCheckResult> CheckUpdatesForUpdateFileAsnyc(this UpdateChecker self, IEnumerable<ApplicationsInformation> applicationInformationList,
                                                                              InspectMode mode = InspectMode.Normal,
                                                                              CancellationToken? token = null)
        {
            // Mode and token are placed after the proxy, so a caller choosing a non-Normal mode on
            // this overload still gets the default proxy.
            return self.CheckUpdatesForUpdateFileAsnyc(applicationInformationList, WebProxyCreater.CreateDefault(), mode, token);
        }

        /// <summary>
        /// 指定したアプリケーションの更新確認を行います
        /// </summary>
        /// <param name="applicationInformation">アプリケーション情報</param>
        /// <param name="proxy">Proxy</param>
        /// <returns>インスペクト結果</returns>
        public static Task<ApplicationsUpdateInformation> CheckUpdatesForUpdateFileAsnyc(this UpdateChecker self, ApplicationsInformation applicationInformation,
                                                  IWebProxy proxy = null,
                                                  InspectMode mode = InspectMode.Normal,
                                                  CancellationToken? token = null)
        {
            // Single-application counterpart of the list overload, with the same defaulting of the
            // environment. The result is one ApplicationsUpdateInformation rather than an
            // UpdateCheckResult.
            return self.CheckUpdatesForUpdateFileAsnyc(applicationInformation, new OSEnviroment(), proxy, mode, token);
        }

        /// <summary>
        /// 指定したアプリケーションの更新確認を行います
        /// </summary>
        /// <param name="applicationInformation">アプリケーション情報</param>
        /// <returns>アプリケーション更新情報</returns>
        public static Task<ApplicationsUpdateInformation> CheckUpdatesForUpdateFileAsnyc(this UpdateChecker self, ApplicationsInformation applicationInformation,
                                                                              InspectMode mode = InspectMode.Normal,
                                                                              CancellationToken? token = null)
        {
            // The default proxy is built before the forwarded call, so any exception raised while
            // building it is thrown directly from this method rather than through the returned
            // task.
            return self.CheckUpdatesForUpdateFileAsnyc(applicationInformation, WebProxyCreater.CreateDefault(), mode, token);
        }

        /// <summary>
        /// 製品の機種の最新データを取得するURLをサーバに問合せて返却します。
        /// </summary>
        /// <param name="firminfo">機種固有情報</param>
        /// <param name="PrefixModelName">機種名からDRPファイルURLへのマッピングテーブルのキー名のプレフィックス</param>
        /// <returns>製品の機種の最新データを取得するURL</returns>
        /// <exception cref="ArgumentNullException"><para>mDevice に null が指定された場合。</para></exception>
        /// <exception cref="NetworkUnavailableException">通信環境に異常がある場合</exception>
        /// <exception cref="DifferenceModelIDException">サーバに問い合わせたModelIDが取得できた製品のModelIDと異なる場合</exception>
        /// <exception cref="IOException">設定情報を取得できなかった場合</exception>
        public static Task<FirmwareUpdateInformation> CheckUpdatesForFirmwareAsnyc(this UpdateChecker self, FirmwareInformation firminfo,
                                                                                    string PrefixModelName = null,
                                                                                    InspectMode mode = InspectMode.Normal,
                                                                                    CancellationToken? token = null)
        {
            // The firmware overloads have no proxy parameter: both a new OSEnviroment and the
            // default proxy are supplied. PrefixModelName passes through unchanged and is null by
            // default.
            return self.CheckUpdatesForFirmwareAsnyc(firminfo, new OSEnviroment(), PrefixModelName, WebProxyCreater.CreateDefault(), mode, token);
        }

        /// <summary>
        /// 製品の機種の最新データを取得するURLをサーバに問合せて返却します。
        /// </summary>
        /// <param name="firminfo">機種固有情報</param>
        /// <param name="PrefixModelName">機種名からDRPファイルURLへのマッピングテーブルのキー名のプレフィックス</param>
        /// <returns>製品の機種の最新データを取得するURL</returns>
        /// <exception cref="ArgumentNullException"><para>mDevice に null が指定された場合。</para></exception>
        /// <exception cref="NetworkUnavailableException">通信環境に異常がある場合</exception>
        /// <exception cref="DifferenceModelIDException">サーバに問い合わせたModelIDが取得できた製品のModelIDと異なる場合</exception>
        /// <exception cref="IOException">設定情報を取得できなかった場合</exception>
        public static Task<UpdateCheckResult> CheckUpdatesForFirmwareAsnyc(this UpdateChecker self, IEnumerable<FirmwareInformation> firminfo,
                                                                             string PrefixModelName = null,
                                                                             InspectMode mode = InspectMode.Normal,
                                                                             CancellationToken? token =null)
        {
            // List form of the firmware check with the same two defaults. It returns an
            // UpdateCheckResult rather than one FirmwareUpdateInformation.
            return self.CheckUpdatesForFirmwareAsnyc(firminfo, new OSEnviroment(), PrefixModelName, WebProxyCreater.CreateDefault(), mode, token);
        }

        /// <summary>
        /// URLからファイルをダウンロード
        /// </summary>
        /// <param name="url">URL</param>
        /// <returns>ファイルのストリーム</returns>
        /// <exception cref="ArgumentNullException">url が未指定の場合</exception>
        /// <exception cref="NetworkUnavailableException">通信環境に異常がある場合</exception>
        public static Task<Stream> DownloadFileAsync(this UpdateChecker self, string url, CancellationToken? token = null)
        {
            // Only the proxy is defaulted, and downloads involve no OS environment. This wrapper
            // does no url validation itself; the documented ArgumentNullException comes from the
            // method it forwards to.
            return self.DownloadFileAsync(url, WebProxyCreater.CreateDefault(), token);
        }

        /// <summary>
        /// URLからファイルをダウンロード
        /// </summary>
        /// <param name="url">URL</param>
        /// <returns>ファイルのバイトデータ</returns>
        /// <exception cref="ArgumentNullException">url が未指定の場合</exception>
        /// <exception cref="NetworkUnavailableException">通信環境に異常がある場合</exception>
        public static Task<byte[]> DownloadFileAsyncByByteArray(this UpdateChecker self, string url, CancellationToken? token = null)
        {
            // Uses the same defaulting as the stream download, but the forwarded call yields the
            // whole file as a byte array instead of a Stream.
            return self.DownloadFileAsyncByByteArray(url, WebProxyCreater.CreateDefault(), token);
        }
    }
}
