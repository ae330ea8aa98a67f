/*
 * Asks a remote update service whether a newer version of this application exists and wraps the
 * answer in an UpdateCheckInformation holding a Succeeded, Cancelled or Failed result plus the
 * update details. The first CheckUpdate overload builds the request from the current culture's
 * language code and the version read from the registry. It then passes that request to the second
 * overload, which creates a checker with a TLS protocol setup, awaits the check and maps the
 * outcome. Exceptions raised inside the check are caught and turned into results instead of
 * reaching the caller.
 */
using Norvirex.AppDevKit.UpdateCheck;
using Norvirex.AppDevKit.UpdateCheck.Communication;
using Norvirex.AppDevKit.UpdateCheck.Models;
using Norvirex.AppDevKit.UpdateCheck.Models.Applications;
using Microsoft.Win32;
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

using SDKProtocol = Norvirex.AppDevKit.UpdateCheck.ETC;
using LDKProtocol = Norvirex.AppDevKit.UpdateCheck.WPF;

namespace BellaLin.Model
{
    /// <summary>
    /// Every non-success result built by UpdateCheckService carries a new, empty UpdateInformation
    /// rather than null, so callers can read Information after checking Result.
    /// </summary>
    public class UpdateCheckInformation
    {
        public UpdateCheckResult Result { get; }
        public UpdateInformation Information { get; }

        /// <summary>
        /// 更新情報を格納する
        /// </summary>
        /// <param name="result">情報取得状態(Success/Cancel/Fail)</param>
        /// <param name="information">更新情報</param>
        public UpdateCheckInformation(UpdateCheckResult result, UpdateInformation information)
        {
            Result = result;
            Information = information;
        }
    }

    /// <summary>
    /// 更新確認の結果
    /// </summary>
    public enum UpdateCheckResult
    {
        /// <summary>
        /// 更新確認処理成功
        /// </summary>
        Succeeded,
        /// <summary>
        /// 更新確認処理キャンセル
        /// </summary>
        Cancelled,
        /// <summary>
        /// 更新確認失敗
        /// </summary>
        Failed
    }

    internal class UpdateCheckService
    {
        /// <summary>
        /// applicationID is paired with the installed version in ApplicationVersion, while
        /// serverModelID is the first argument of ApplicationsInformation.
        /// </summary>
        private const string applicationID = "BarcodeUtility";
        private const string serverModelID = "BCUV2";

        /// <summary>
        /// The language code is the current culture's LCID as four lowercase hex digits, e.g. 1041
        /// becomes "0411".
        /// </summary>
        public async Task<UpdateCheckInformation> CheckUpdate(bool isInspectMode,
            CancellationToken cancellationToken)
        {
            var languageCode = CultureInfo.CurrentCulture.LCID.ToString("x4");
            var version = new RegistryService().GetBarcodeUtilityVersion();

            var info = new ApplicationsInformation(serverModelID,
                "NotUsed",  // Serial
                languageCode,
                new ApplicationVersion(applicationID, version));

            return await CheckUpdate(info, isInspectMode, cancellationToken);
        }

        public async Task<UpdateCheckInformation> CheckUpdate(ApplicationsInformation applicationInformation,
            bool isInspectMode, CancellationToken cancellationToken)
        {

            // Inspect mode checks against the debug channel instead of release.
            var inspectMode = isInspectMode ? InspectMode.DEBUG : InspectMode.RELEASE;
            // The checker is created on each call and outside the try block, so an exception while
            // constructing it reaches the caller instead of becoming Failed.
            var updateChecker = new UpdateChecker(new LDKProtocol.TlsProtocolSetup(), false);

            try
            {
                // アップデート確認を行う
                var updateInfo = await updateChecker.CheckUpdatesForUpdateFileAsnyc(applicationInformation,
                    inspectMode, cancellationToken);

                // Only the first result is used; an empty result list counts as Failed.
                if (updateInfo.UpdateCheckResults.Count > 0)
                {
                    return new UpdateCheckInformation(UpdateCheckResult.Succeeded, updateInfo.UpdateCheckResults[0].Value);
                }
                else
                {
                    return new UpdateCheckInformation(UpdateCheckResult.Failed, new UpdateInformation());
                }
            }
            catch (OperationCanceledException)
            {
                // This clause must come before the general catch so that a cancelled token is
                // reported as Cancelled, not Failed.
                return new UpdateCheckInformation(UpdateCheckResult.Cancelled, new UpdateInformation());
            }
            catch
            {
                // Any other exception during the check is reported exactly like an empty result
                // list.
                return new UpdateCheckInformation(UpdateCheckResult.Failed, new UpdateInformation());
            }
        }
    }
}
