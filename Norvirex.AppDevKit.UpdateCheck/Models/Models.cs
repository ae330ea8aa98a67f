using System.Collections.Generic;
using System.Linq;
using Norvirex.AppDevKit.UpdateCheck.Models.Applications;
using Norvirex.AppDevKit.UpdateCheck.Models.Devices;

namespace Norvirex.AppDevKit.UpdateCheck.Models
{
    /// <summary>
    /// 動作モード。Off、Normal、RELEASE は通常の問い合わせ、DEBUG は検査用の問い合わせです。
    /// </summary>
    public enum InspectMode
    {
        /// <summary>
        /// Normal and RELEASE are aliases of Off and compare equal to it. Converting the value 0 to
        /// a string may give any of the three names.
        /// </summary>
        Off = 0,
        Normal = Off,
        RELEASE = Off,
        DEBUG = 1
    }

    /// <summary>
    /// 更新確認の結果の種類
    /// </summary>
    public enum UpdateCheckResultType
    {
        /// <summary>最新版がインストールされている</summary>
        Latest,
        /// <summary>新しいバージョンがある</summary>
        Newer
    }

    /// <summary>
    /// サーバの更新確認の応答
    /// </summary>
    public enum VersionCheckResult
    {
        /// <summary>
        /// The server's text is matched to these member names when deserialized. Renaming a member,
        /// or receiving unknown text, makes the whole response read as null.
        /// </summary>
        NoUpdate,
        UpdateExists
    }

    /// <summary>
    /// 一つのバージョンの更新情報
    /// </summary>
    public class UpdateInformation
    {
        /// <summary>
        /// 更新なし
        /// </summary>
        public UpdateInformation()
        {
            // URL and LatestVersion stay null when the result is Latest.
            Result = UpdateCheckResultType.Latest;
        }

        /// <summary>
        /// 更新あり
        /// </summary>
        /// <param name="path">更新ファイルのURL</param>
        /// <param name="latestVersion">最新バージョン</param>
        public UpdateInformation(string path, string latestVersion)
        {
            URL = path;
            LatestVersion = latestVersion;
            Result = UpdateCheckResultType.Newer;
        }

        public string URL { get; }

        public string LatestVersion { get; }

        public UpdateCheckResultType Result { get; }
    }
}

namespace Norvirex.AppDevKit.UpdateCheck.Models.Applications
{
    /// <summary>
    /// アプリケーションのバージョン
    /// </summary>
    public class ApplicationVersion
    {
        public ApplicationVersion(string appId, string version)
        {
            AppID = appId;
            Version = version;
        }

        public string AppID { get; }

        public string Version { get; }
    }

    /// <summary>
    /// 更新確認するアプリケーションの情報
    /// </summary>
    public class ApplicationsInformation
    {
        public ApplicationsInformation(string modelId, string serial, string languageCode, params ApplicationVersion[] versions)
        {
            ModelID = modelId;
            Serial = serial;
            LanguageCode = languageCode;
            // The passed array is copied, so later changes to it do not show here. No versions
            // gives an empty list, and an explicit null array throws.
            Versions = versions.ToList();
        }

        public string ModelID { get; }

        public string Serial { get; }

        public string LanguageCode { get; }

        public IList<ApplicationVersion> Versions { get; }
    }

    /// <summary>
    /// アプリケーションの更新確認結果
    /// </summary>
    public class ApplicationsUpdateInformation
    {
        /// <summary>
        /// The list is stored as given. Each key is the caller's ApplicationVersion instance.
        /// </summary>
        public ApplicationsUpdateInformation(ApplicationsInformation information, IList<KeyValuePair<ApplicationVersion, UpdateInformation>> updateCheckResults)
        {
            Information = information;
            UpdateCheckResults = updateCheckResults;
        }

        public ApplicationsInformation Information { get; }

        public IList<KeyValuePair<ApplicationVersion, UpdateInformation>> UpdateCheckResults { get; }
    }
}

namespace Norvirex.AppDevKit.UpdateCheck.Models.Devices
{
    /// <summary>
    /// ファームウェアのバージョン
    /// </summary>
    public class FirmwareVersion
    {
        public FirmwareVersion(string firmId, string version)
        {
            FirmID = firmId;
            Version = version;
        }

        public string FirmID { get; }

        public string Version { get; }
    }

    /// <summary>
    /// 更新確認する機器のファームウェア情報
    /// </summary>
    public class FirmwareInformation
    {
        public FirmwareInformation(string modelId, string serial, params FirmwareVersion[] versions)
        {
            ModelID = modelId;
            Serial = serial;
            // The passed array is copied. No versions gives an empty list, and an explicit null
            // array throws.
            Versions = versions.ToList();
        }

        public string ModelID { get; }

        public string Serial { get; }

        public IList<FirmwareVersion> Versions { get; }
    }

    /// <summary>
    /// ファームウェアの更新確認結果
    /// </summary>
    public class FirmwareUpdateInformation
    {
        /// <summary>
        /// The list is stored as given. Each key is the caller's FirmwareVersion instance.
        /// </summary>
        public FirmwareUpdateInformation(FirmwareInformation information, IList<KeyValuePair<FirmwareVersion, UpdateInformation>> updateCheckResults)
        {
            Information = information;
            UpdateCheckResults = updateCheckResults;
        }

        public FirmwareInformation Information { get; }

        public IList<KeyValuePair<FirmwareVersion, UpdateInformation>> UpdateCheckResults { get; }
    }
}

namespace Norvirex.AppDevKit.UpdateCheck
{
    /// <summary>
    /// 複数の機器・アプリケーションの更新確認結果
    /// </summary>
    public class UpdateCheckResult
    {
        /// <summary>
        /// The application list is empty, never null.
        /// </summary>
        public UpdateCheckResult(IEnumerable<FirmwareUpdateInformation> firmwareResults)
            : this(firmwareResults, Enumerable.Empty<ApplicationsUpdateInformation>())
        {
        }

        /// <summary>
        /// The firmware list is empty, never null.
        /// </summary>
        public UpdateCheckResult(IEnumerable<ApplicationsUpdateInformation> applicationResults)
            : this(Enumerable.Empty<FirmwareUpdateInformation>(), applicationResults)
        {
        }

        public UpdateCheckResult(IEnumerable<FirmwareUpdateInformation> firmwareResults, IEnumerable<ApplicationsUpdateInformation> applicationResults)
        {
            // Both sequences are copied into new lists, and a null argument throws.
            FirmwareUpdateInformations = firmwareResults.ToList();
            ApplicationsUpdateInformations = applicationResults.ToList();
        }

        public IList<FirmwareUpdateInformation> FirmwareUpdateInformations { get; }

        public IList<ApplicationsUpdateInformation> ApplicationsUpdateInformations { get; }
    }
}
