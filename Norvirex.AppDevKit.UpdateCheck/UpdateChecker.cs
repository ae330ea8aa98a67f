/*
 * Checks firmware and applications for updates. It builds request XML, posts it to one of three
 * fixed server endpoints and turns the XML reply into result objects. The firmware check and the
 * per-application check expand one item into one request per version and send them one after
 * another. The list overloads run their items concurrently with Task.WhenAll and wrap the results
 * in UpdateCheckResult. The update-tool check sends a single combined request for firmware and
 * applications, and the constructor fixes test or production endpoints for the instance's
 * lifetime.
 */
using Norvirex.AppDevKit.UpdateCheck.ETC;
using System;
using Norvirex.AppDevKit.UpdateCheck.Communication;
using Norvirex.AppDevKit.UpdateCheck.Communication.XML.ForUpdateTool;
using Norvirex.AppDevKit.UpdateCheck.Communication.XML.ForUpdateFile.ForFirmware;
using Norvirex.AppDevKit.UpdateCheck.Communication.XML.ForUpdateFile.ForApplication;
using Norvirex.AppDevKit.UpdateCheck.Enviroment;
using Norvirex.AppDevKit.UpdateCheck.Models;
using Norvirex.AppDevKit.UpdateCheck.Models.Applications;
using Norvirex.AppDevKit.UpdateCheck.Models.Devices;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Norvirex.AppDevKit.UpdateCheck.ETC.Log;

namespace Norvirex.AppDevKit.UpdateCheck
{
    /// <summary>
    /// アップデートチェック(アップデートサーバの機能を呼び出す側)を行います。
    /// オブジェクト生成後、呼び出し可能な状態です。
    /// </summary>
    public class UpdateChecker
    {
        /// <summary>
        /// Assigned only in the constructors and never changed afterwards, so every request from
        /// one instance goes to the same endpoint set; each of the three URL properties reads it on
        /// every access to pick the test host or the production host.
        /// </summary>
        readonly bool _isTlsTestMode;

        /// <summary>
        /// ロガーを取得します。
        /// nullが指定された場合は、ロガー機能を利用しなくなります。
        /// </summary>
        private ILogger Logger { get; }

        /// <summary>アップデートチェックを行います
        /// </summary>
        /// <param name="protocolSetup">ネットワーク通信のプロトコル設定を行うメソッドを持つオブジェクト</param>
        /// <param name="isTlsTestMode">TLSの接続テスト用のサーバーにアクセスする場合、true</param>
        public UpdateChecker(IProtocolSetup protocolSetup = null, bool isTlsTestMode = false)
        {
            // This overload always installs a DebugLogger, so request and response XML are always
            // written; to turn logging off, use the other overload with a null logger.
            this.Logger = new DebugLogger();

            if (protocolSetup != null)
            {
                // Runs once, during construction, so it takes effect before this instance sends
                // anything; a null protocolSetup skips the call and leaves protocol settings
                // untouched.
                protocolSetup.SetTlsVersion();
            }
            _isTlsTestMode = isTlsTestMode;
        }

        /// <summary>アップデートチェックを行います
        /// </summary>
        /// <param name="logger">ロガーです。</param>
        /// <param name="protocolSetup">ネットワーク通信のプロトコル設定を行うメソッドを持つオブジェクト</param>
        /// <param name="isTlsTestMode">TLSの接続テスト用のサーバーにアクセスする場合、true</param>
        public UpdateChecker(ILogger logger, IProtocolSetup protocolSetup = null, bool isTlsTestMode = false)
        {
            // A null logger is accepted; every logging call below goes through Logger?., so null
            // silently disables logging instead of throwing.
            this.Logger = logger;

            if (protocolSetup != null)
            {
                protocolSetup.SetTlsVersion();
            }
            _isTlsTestMode = isTlsTestMode;
        }

        #region ファーム

        /// <summary>アップデートチェックを行います。
        /// </summary>
        /// <param name="firmInfo">アップデート対象のファームを表し<see cref="FirmwareInformation"/>クラスのインスタンス。</param>
        /// <param name="osEnviroment">OS、IEなどの環境を示した<see cref="IOSEnviroment"/>オブジェクト。</param>
        /// <param name="prefixModelName">要求先に送りたいモデル名を指定する場合に、要求先サーバがロケールごとに付属モデル名を用意してある場合は、この引数にモデル名の後に付属するアルファベットを指定して下さい。<param>
        /// <param name="proxy">プロキシを利用する場合は、要求先サーバURLに到達するためのプロキシを取得するためのdelegateに登録してください。</param>
        /// <param name="mode">動作モードを表します。</param>
        /// <param name="token">非同期メソッドのキャンセル制御をするために<see cref="System.Threading.CancellationToken"/>の通知を可能にします。</param>
        /// <returns></returns>
        public async Task<FirmwareUpdateInformation> CheckUpdatesForFirmwareAsnyc(
            FirmwareInformation firmInfo, IOSEnviroment osEnviroment, string prefixModelName = null, IWebProxy proxy = null, InspectMode mode = InspectMode.Off, CancellationToken? token = null)
        {
            // Expands one firmware into (FirmwareVersion, request) pairs; the Key of each pair is
            // carried unchanged into the result, so the caller can match answers to the versions
            // it asked about.
            var requestInfoList = RequestInfoHelperForFirmare.ToRequestInfoForFirmware(firmInfo, osEnviroment, prefixModelName, mode);
            var updateCheckResults = new List<KeyValuePair<FirmwareVersion, UpdateInformation>>();
            foreach (var item in requestInfoList)
            {
                // Versions of one firmware are checked one at a time, so updateCheckResults keeps the
                // order that ToRequestInfoForFirmware produced. A null reply, a missing
                // FirmUpdateInfo, or any result other than UpdateExists all give an empty
                // UpdateInformation. The caller therefore always gets one entry per requested
                // version.
                var info = await this.CheckUpdatesForFirmwareAsnyc(item.Value, proxy, mode, token).ConfigureAwait(false);
                UpdateInformation updateInfo = info?.FirmUpdateInfo?.VersionCheck == VersionCheckResult.UpdateExists ?
                    new UpdateInformation(info.FirmUpdateInfo.Path, info.FirmUpdateInfo.LatestVersion) :
                    new UpdateInformation();

                updateCheckResults.Add(new KeyValuePair<FirmwareVersion, UpdateInformation>(item.Key, updateInfo));
            }


            // If requestInfoList is empty, no request is sent and the result holds firmInfo with
            // an empty list.
            return new FirmwareUpdateInformation(firmInfo, updateCheckResults);
        }


        /// <summary>アップデートチェックを行います。(複数のファームを対象)
        /// </summary>
        /// <param name="firmList">アップデート対象の<see cref="FirmwareInformation"/>の一覧。
        /// </param>
        /// <param name="osEnviroment">OS、IEなどの環境を示した<see cref="IOSEnviroment"/>オブジェクト。</param>
        /// <param name="prefixModelName">要求先に送りたいモデル名を指定する場合に、要求先サーバがロケールごとに付属モデル名を用意してある場合は、この引数にモデル名の後に付属するアルファベットを指定して下さい。<param>
        /// <param name="proxy">プロキシを利用する場合は、要求先サーバURLに到達するためのプロキシを取得するためのdelegateに登録してください。</param>
        /// <param name="mode">動作モードを表します。</param>
        /// <param name="token">非同期メソッドのキャンセル制御をするために<see cref="System.Threading.CancellationToken"/>の通知を可能にします。</param>
        /// <returns></returns>
        public async Task<UpdateCheckResult> CheckUpdatesForFirmwareAsnyc(
            IEnumerable<FirmwareInformation> firmList, IOSEnviroment osEnviroment, string prefixModelName = null, IWebProxy proxy = null, InspectMode mode = InspectMode.Off, CancellationToken? token = null)
        {
            // Each firmware is checked concurrently, while the versions inside one firmware stay
            // sequential; WhenAll returns results in the same order as firmList, e.g. firmware A,
            // B gives [A's result, B's result]. If any single check throws, this await rethrows
            // and no UpdateCheckResult is built. A null firmList throws from Select before any
            // request starts, and the same token cancels all of the checks.
            var store = await Task.WhenAll(firmList.Select(p => CheckUpdatesForFirmwareAsnyc(p, osEnviroment, prefixModelName, proxy, mode, token))).ConfigureAwait(false);
            var result = new UpdateCheckResult(store);
            return result;
        }

        /// <summary>ファーム要求先サーバURLをアップデートサーバURL保存先サーバから要求先サーバURLを取得します。
        /// </summary>
        /// <param name="requestInfo">要求パラメータ<see cref="Communication.XML.ForUpdateFile.ForFirmware.RequestInfoForFirmware"/></param>
        /// <param name="proxy">プロキシを利用する場合は、要求先サーバURLに到達するためのプロキシを取得するためのdelegateに登録してください。</param>
        /// <param name="mode">動作モードを表します。</param>
        /// <param name="token">非同期メソッドのキャンセル制御をするために<see cref="System.Threading.CancellationToken"/>の通知を可能にします。</param>
        /// <returns></returns>
        /// <remarks>ファーム用のアップデートファイル保存先URLを取得する</remarks>
        async Task<Communication.XML.ForUpdateFile.ForFirmware.ResponseInfoForFirmware> CheckUpdatesForFirmwareAsnyc(Communication.XML.ForUpdateFile.ForFirmware.RequestInfoForFirmware requestInfo, IWebProxy proxy = null, InspectMode mode = InspectMode.Off, CancellationToken? token = null)
        {
            // The single-request path: serialize, log, send, log the reply, parse. The request is
            // logged before sending, so it is still recorded when the send fails or is cancelled.
            var inputXML = Communication.XML.ForUpdateFile.ForFirmware.RequestInfoHelperForFirmare.ToXMLString(requestInfo);
            this.Logger?.WriteXML(inputXML, "Request");

            // A new ServerCommunicator is created for each request; the URL comes from the
            // property, so _isTlsTestMode decides the host here.
            var xmlResult = await new ServerCommunicator().SendAsync(this.UpdateCheckServerURLForFirmware, inputXML, proxy, token).ConfigureAwait(false);
            this.Logger?.WriteXML(xmlResult, "Response");

            // Parsing is left to the helper; a null return is tolerated by the caller through its
            // ?. checks.
            var result = Communication.XML.ForUpdateFile.ForFirmware.ResponseInfoForFirmwareHelper.ToResponseInfoForFirmware(xmlResult);

            return result;
        }
        #endregion
        #region アプリ＆アップデートツール

        /// <summary>アップデートチェックを行います(アップデートツール)。
        /// </summary>
        /// <param name="firmwareInformationList">アップデート対象のファームを表し<see cref="FirmwareInformation"/>クラスのIEnumerableなインスタンス、アップデート対象がない場合は、null。<param>
        /// <param name="applicationInformationList">アップデート対象のアプリを表し<see cref="ApplicationsInformation"/>クラスのIEnumerableなインスタンス</param>
        /// <param name="osEnviroment">OS、IEなどの環境を示した<see cref="IOSEnviroment"/>オブジェクト</param>
        /// <param name="proxy">プロキシを利用する場合は、要求先サーバURLに到達するためのプロキシを取得するためのdelegateに登録してください。</param>
        /// <param name="mode">動作モードを表します。<param>
        /// <param name="token">非同期メソッドのキャンセル制御をするために<see cref="System.Threading.CancellationToken"/>の通知を可能にします。</param>
        /// <returns></returns>
        public async Task<UpdateCheckResult> CheckUpdatesForUpdateToolAsnyc(IEnumerable<FirmwareInformation> firmwareInformationList, IEnumerable<ApplicationsInformation> applicationInformationList, IOSEnviroment osEnviroment, IWebProxy proxy = null, InspectMode mode = InspectMode.Off, CancellationToken? token = null)
        {
            // A null input list, or a helper that returns null, becomes an empty list, so the
            // request builder and both result helpers below never see null; e.g. firmware null
            // with two applications sends a request with no firmware entries.
            var firmwareInformationListWithOrderNumber = (firmwareInformationList == null ? null : RequestInfoHelperForUpdateTool.ToFirmwareInformationWithOrderNumber(firmwareInformationList)) ?? new List<Communication.XML.Common.FirmwareInformationWithOrderNumber>();
            // Same null handling as the firmware list; the two lists are numbered independently of
            // each other.
            var applicationInformationListWithOrderNumber = (applicationInformationList == null ? null : RequestInfoHelperForUpdateTool.ToApplicationInformationWithOrderNumber(applicationInformationList)) ?? new List<Communication.XML.Common.ApplicationsInformationWithOrderNumber>();

            // One request carries the firmware and application lists together, so the whole check
            // costs a single server round trip.
            var requestInfo = new RequestInfoForUpdateToolCreater().CreateRequestInfo(firmwareInformationListWithOrderNumber, applicationInformationListWithOrderNumber, osEnviroment, mode);

            var inputXML = RequestInfoHelperForUpdateTool.ToXMLString(requestInfo);
            this.Logger?.WriteXML(inputXML, "Request");

            // Fully qualified here but the same communicator type as the other paths; this path
            // alone uses the update-tool endpoint.
            var xmlResult = await new Communication.ServerCommunicator().SendAsync(this.UpdateCheckServerURLForUpdateTool, inputXML, proxy, token).ConfigureAwait(false);
            this.Logger?.WriteXML(xmlResult, "Response");

            var responseInfo = ResponseInfoHelperForUpdateTool.ToResponseInfo(xmlResult);

            // The same numbered lists that built the request are passed back in, so the helpers
            // can relate each response entry to the input it answers.
            var firmResult = FirmwareUpdateInformationHelper.ToUpdateInformation(firmwareInformationListWithOrderNumber, responseInfo);
            var appResult = ApplicationUpdateInformationHelper.ToUpdateInformation(applicationInformationListWithOrderNumber, responseInfo);


            // Unlike the per-item overloads, the firmware and application results are built from
            // one shared response.
            var result = new UpdateCheckResult(firmResult, appResult);

            return result;

        }

        #endregion
        #region アプリ

        /// <summary>アップデートチェックを行います。
        /// </summary>
        /// <param name="applicationInformationList">アップデート対象の<see cref="ApplicationsInformation"/>の一覧。
        /// </param>
        /// <param name="osEnviroment">OS、IEなどの環境を示した<see cref="IOSEnviroment"/>オブジェクト。</param>
        /// <param name="proxy">プロキシを利用する場合は、要求先サーバURLに到達するためのプロキシを取得するためのdelegateに登録してください。</param>
        /// <param name="mode">動作モードを表します。</param>
        /// <param name="token">非同期メソッドのキャンセル制御をするために<see cref="System.Threading.CancellationToken"/>の通知を可能にします。</param>
        /// <returns></returns>
        public async Task<UpdateCheckResult> CheckUpdatesForUpdateFileAsnyc(
            IEnumerable<ApplicationsInformation> applicationInformationList, IOSEnviroment osEnviroment, IWebProxy proxy = null, InspectMode mode = InspectMode.Off, CancellationToken? token = null)
        {
            // Mirrors the firmware list overload: applications are checked concurrently, the
            // results keep input order, one failure faults the whole call, and a null list throws
            // before anything is sent.
            var store = await Task.WhenAll(applicationInformationList.Select(p => CheckUpdatesForUpdateFileAsnyc(p, osEnviroment, proxy, mode, token))).ConfigureAwait(false);
            return new UpdateCheckResult(store);
        }


        /// <summary>アップデートチェックを行います。
        /// </summary>
        /// <param name="applicationInformation">アップデート対象の<see cref="ApplicationsInformation"/>のインスタンス。
        /// </param>
        /// <param name="osEnviroment">OS、IEなどの環境を示した<see cref="IOSEnviroment"/>オブジェクト。</param>
        /// <param name="proxy">プロキシを利用する場合は、要求先サーバURLに到達するためのプロキシを取得するためのdelegateに登録してください。</param>
        /// <param name="mode">動作モードを表します。</param>
        /// <param name="token">非同期メソッドのキャンセル制御をするために<see cref="System.Threading.CancellationToken"/>の通知を可能にします。</param>
        /// <returns></returns>

        public async Task<ApplicationsUpdateInformation> CheckUpdatesForUpdateFileAsnyc(
            ApplicationsInformation applicationInformation, IOSEnviroment osEnviroment, IWebProxy proxy = null, InspectMode mode = InspectMode.Off, CancellationToken? token = null)
        {
            // Expands one application into (ApplicationVersion, request) pairs; an empty expansion
            // sends nothing and yields an empty result list.
            var requestInfoList = RequestInfoHelperForApplication.ToRequestInfoForAppliUpdateFile(applicationInformation, osEnviroment, mode);
            var updateCheckResults = new List<KeyValuePair<ApplicationVersion, UpdateInformation>>();
            foreach (var item in requestInfoList)
            {
                // Awaited inside the loop, so the versions of one application are requested
                // strictly one after another and the result order matches the expansion order.
                var info = await this.CheckUpdatesForUpdateFileAsnyc(item.Value, proxy, mode, token).ConfigureAwait(false);
                // Only UpdateExists yields a path and latest version; a null reply, a missing
                // UpdateInfo or any other check result gives an empty UpdateInformation, so every
                // requested version still gets exactly one entry.
                UpdateInformation updateInfo =
                      info?.UpdateInfo?.VersionCheck == VersionCheckResult.UpdateExists
                      ? new UpdateInformation(info.UpdateInfo.Path, info.UpdateInfo.LatestVersion)
                      : new UpdateInformation();
                updateCheckResults.Add(new KeyValuePair<ApplicationVersion, UpdateInformation>(item.Key, updateInfo));
            }
            // Pairs the original ApplicationsInformation with the per-version results, in the
            // order they were requested.
            return new ApplicationsUpdateInformation(applicationInformation, updateCheckResults);
        }


        /// <summary>アプリケーション要求先サーバURLをアップデートサーバURL保存先サーバから要求先サーバURLを取得します。
        /// </summary>
        /// <param name="requestInfo">要求パラメータ<see cref="Communication.XML.ForUpdateFile.ForApplication.RequestInfoForAppliUpdateFile"/></param>
        /// <param name="proxy">プロキシを利用する場合は、要求先サーバURLに到達するためのプロキシを取得するためのdelegateに登録してください。</param>
        /// <param name="mode">動作モードを表します。</param>
        /// <param name="token">非同期メソッドのキャンセル制御をするために<see cref="System.Threading.CancellationToken"/>の通知を可能にします。</param>
        /// <returns></returns>
        /// <remarks>アプリ用及びプランテーションのアップデートファイル保存先URLを取得する</remarks>
        async Task<Communication.XML.ForUpdateFile.ForApplication.ResponseInfoForAppliUpdateFile> CheckUpdatesForUpdateFileAsnyc(Communication.XML.ForUpdateFile.ForApplication.RequestInfoForAppliUpdateFile requestInfo, IWebProxy proxy = null, InspectMode mode = InspectMode.Off, CancellationToken? token = null)
        {

            // Uses the application serializer and parser; aside from the endpoint and the XML
            // types, this follows the same request steps as the firmware single-request method.
            var inputXML = Communication.XML.ForUpdateFile.ForApplication.RequestInfoHelperForApplication.ToXMLString(requestInfo);
            this.Logger?.WriteXML(inputXML, "Request");

            // Sent to the file-update endpoint, which is a separate endpoint from the update-tool
            // one even for the same application.
            var xmlResult = await new ServerCommunicator().SendAsync(this.UpdateCheckServerURLForUpdateFile, inputXML, proxy, token).ConfigureAwait(false);
            this.Logger?.WriteXML(xmlResult, "Response");

            // The parsed response is returned as-is; deciding whether an update exists is left to
            // the caller, which checks VersionCheck.
            var result = Communication.XML.ForUpdateFile.ForApplication.ResponseInfoHelperForApplication.ToResponseInfoForAppliUpdateFile(xmlResult);

            return result;
        }

        #endregion


        /// <summary>ファイルのダウンロード先のストリームを返します。
        /// </summary>
        /// <param name="url">ダウンロード対象のURL。</param>
        /// <param name="proxy">プロキシを利用する場合は、要求先サーバURLに到達するためのプロキシを取得するためのdelegateに登録してください。</param>
        /// <param name="token">非同期メソッドのキャンセル制御をするために<see cref="System.Threading.CancellationToken"/>の通知を可能にします。<param>
        /// <returns>ダウンロード先のストリームのURL. </returns>
        public Task<Stream> DownloadFileAsync(string url, IWebProxy proxy = null, CancellationToken? token = null)
        {
            // Returns the communicator's task without awaiting it, so exceptions surface when the
            // caller awaits; neither download method logs or changes the URL, and test mode does
            // not apply to downloads.
            return new ServerCommunicator().DownloadAsync(url, proxy, token);
        }

        /// <summary>ファイルのダウンロード内容をバイト配列で返します。
        /// </summary>
        /// <param name="url">ダウンロード対象のURL。</param>
        /// <param name="proxy">プロキシを利用する場合は、要求先サーバURLに到達するためのプロキシを取得するためのdelegateに登録してください。</param>
        /// <param name="token">非同期メソッドのキャンセル制御をするために<see cref="System.Threading.CancellationToken"/>の通知を可能にします。<param>
        /// <returns>ダウンロードしたファイルの内容。</returns>
        public Task<byte[]> DownloadFileAsyncByByteArray(string url, IWebProxy proxy = null, CancellationToken? token = null)
        {
            // Same as DownloadFileAsync, but the communicator delivers the whole body as a byte
            // array instead of a stream.
            return new ServerCommunicator().DownloadAsyncByByteArray(url, proxy, token);
        }

        /// <summary>
        /// アップデート保存先サーバの取得先のURLのプロパティ
        /// </summary>
        public string UpdateCheckServerURLForUpdateTool
        {
            get
            {
                // Test mode switches only the host; the path stays the same in both branches.
                if (_isTlsTestMode)
                {
                    return @"https://qas.firmverup.example/KNE_NOTICE_SSL/version.asmx/notice";
                }
                else
                {
                    return @"https://firmverup.example/KNE_NOTICE_SSL/version.asmx/notice";
                }
            }
        }

        /// <summary>
        /// アプリケーション バージョン情報 保存先サーバの取得先のURLのプロパティ
        /// </summary>
        public string UpdateCheckServerURLForUpdateFile
        {
            get
            {

                // Same host switch as the other properties; these branches are the only place the
                // file-update endpoint is defined.
                if (_isTlsTestMode)
                {
                    return @"https://qas.firmverup.example/KNE_APP_UPDATE/app_update.asmx/fileUpdate";
                }
                else
                {

                    return @"https://firmverup.example/KNE_APP_UPDATE/app_update.asmx/fileUpdate";
                }
            }
        }

        /// <summary>
        /// ファーム バージョン情報 保存先サーバの取得先のURLのプロパティ
        /// </summary>
        public string UpdateCheckServerURLForFirmware
        {
            get
            {

                // Same host switch; this endpoint serves only the firmware single-request path.
                if (_isTlsTestMode)
                {
                    return @"https://qas.firmverup.example/kne_bh7_update_nt_ssl/ifax2.asmx/fileUpdate";
                }
                else
                {

                    return @"https://firmverup.example/kne_bh7_update_nt_ssl/ifax2.asmx/fileUpdate";
                }
            }
        }
    }
}
