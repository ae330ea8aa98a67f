/*
 * Converts update-check requests and responses to and from XML with XmlSerializer and defines the
 * data shapes shared by the application, firmware and batch requests. ToUpdateInformation reduces
 * one server result to an UpdateInformation that carries a path and version only when an update
 * exists.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Norvirex.AppDevKit.UpdateCheck.Models;
using Norvirex.AppDevKit.UpdateCheck.Models.Applications;
using Norvirex.AppDevKit.UpdateCheck.Models.Devices;

namespace Norvirex.AppDevKit.UpdateCheck.Communication.XML.Common
{
    /// <summary>
    /// 要求・応答のXML変換
    /// </summary>
    public static class XmlConverter
    {
        public static string ToXMLString<T>(T value)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
                return writer.ToString();
            }
        }

        /// <summary>
        /// 読めない応答の場合は null を返します。
        /// </summary>
        public static T FromXMLString<T>(string xml) where T : class
        {
            try
            {
                using (var reader = new StringReader(xml))
                {
                    // Any exception, such as malformed XML or a null string, is swallowed and
                    // yields null, so callers must check for null.
                    return new XmlSerializer(typeof(T)).Deserialize(reader) as T;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// サーバの応答を更新情報にします。更新がある場合だけパスと最新バージョンを持ちます。
        /// </summary>
        public static UpdateInformation ToUpdateInformation(UpdateFileInfo info)
        {
            // A null result, or any VersionCheck other than UpdateExists, gives an empty
            // UpdateInformation, so a missing response reads as no update.
            return info?.VersionCheck == VersionCheckResult.UpdateExists
                ? new UpdateInformation(info.Path, info.LatestVersion)
                : new UpdateInformation();
        }
    }

    /// <summary>
    /// 一つのバージョンの更新確認の応答
    /// </summary>
    public class UpdateFileInfo
    {
        public VersionCheckResult VersionCheck { get; set; }

        public string Path { get; set; }

        public string LatestVersion { get; set; }
    }

    /// <summary>
    /// 要求するバージョン
    /// </summary>
    public class VersionItem
    {
        /// <summary>
        /// Holds either a firmware or an application identifier, filled from FirmID or AppID by the
        /// batch helpers.
        /// </summary>
        public string ID { get; set; }

        public string Version { get; set; }
    }

    /// <summary>
    /// 順番号付きのファームウェア情報
    /// </summary>
    public class FirmwareInformationWithOrderNumber
    {
        /// <summary>
        /// Position of this entry in the request list; results are matched back on it together with
        /// the version ID.
        /// </summary>
        public int OrderNumber { get; set; }

        public string ModelID { get; set; }

        public string Serial { get; set; }

        public List<VersionItem> Versions { get; set; }

        /// <summary>
        /// Not serialized; keeps the source object so results can be mapped back onto it by
        /// OrderNumber.
        /// </summary>
        [XmlIgnore]
        public FirmwareInformation Information { get; set; }
    }

    /// <summary>
    /// 順番号付きのアプリケーション情報
    /// </summary>
    public class ApplicationsInformationWithOrderNumber
    {
        public int OrderNumber { get; set; }

        public string ModelID { get; set; }

        public string Serial { get; set; }

        public string LanguageCode { get; set; }

        public List<VersionItem> Versions { get; set; }

        [XmlIgnore]
        public ApplicationsInformation Information { get; set; }
    }
}
