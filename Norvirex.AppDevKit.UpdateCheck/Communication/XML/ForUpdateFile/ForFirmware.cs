/*
 * Builds per-version update-check requests for firmware, in the same shape as the application
 * requests: one request per version in FirmwareInformation.Versions, each paired with that
 * version. These requests carry no language code, and prefixModelName is appended to the model ID.
 * Requests are serialized and replies parsed through XmlConverter.
 */
using System.Collections.Generic;
using System.Linq;
using Norvirex.AppDevKit.UpdateCheck.Communication.XML.Common;
using Norvirex.AppDevKit.UpdateCheck.Enviroment;
using Norvirex.AppDevKit.UpdateCheck.Models;
using Norvirex.AppDevKit.UpdateCheck.Models.Devices;

namespace Norvirex.AppDevKit.UpdateCheck.Communication.XML.ForUpdateFile.ForFirmware
{
    /// <summary>
    /// ファームウェア一つのバージョンの更新確認要求
    /// </summary>
    public class RequestInfoForFirmware
    {
        public string ModelID { get; set; }

        public string Serial { get; set; }

        public string OSVersion { get; set; }

        public string Locale { get; set; }

        public bool Inspect { get; set; }

        public string FirmID { get; set; }

        public string Version { get; set; }
    }

    /// <summary>
    /// ファームウェアの更新確認応答
    /// </summary>
    public class ResponseInfoForFirmware
    {
        /// <summary>
        /// The reply's result sits under FirmUpdateInfo, not UpdateInfo as in the application
        /// reply.
        /// </summary>
        public UpdateFileInfo FirmUpdateInfo { get; set; }
    }

    public static class RequestInfoHelperForFirmare
    {
        /// <summary>
        /// バージョンごとの要求を作ります。モデル名には prefixModelName が付きます。
        /// </summary>
        public static List<KeyValuePair<FirmwareVersion, RequestInfoForFirmware>> ToRequestInfoForFirmware(
            FirmwareInformation information, IOSEnviroment osEnviroment, string prefixModelName, InspectMode mode)
        {
            // prefixModelName goes after the model ID, so "AB" with "-X" gives "AB-X". Inspect is
            // true only for InspectMode.DEBUG, and an empty Versions list gives an empty list.
            return information.Versions.Select(v => new KeyValuePair<FirmwareVersion, RequestInfoForFirmware>(v,
                new RequestInfoForFirmware
                {
                    ModelID = information.ModelID + prefixModelName,
                    Serial = information.Serial,
                    OSVersion = osEnviroment.OSVersion,
                    Locale = osEnviroment.Locale,
                    Inspect = mode == InspectMode.DEBUG,
                    FirmID = v.FirmID,
                    Version = v.Version
                })).ToList();
        }

        public static string ToXMLString(RequestInfoForFirmware requestInfo)
        {
            return XmlConverter.ToXMLString(requestInfo);
        }
    }

    public static class ResponseInfoForFirmwareHelper
    {
        /// <summary>
        /// Null when the reply cannot be deserialized.
        /// </summary>
        public static ResponseInfoForFirmware ToResponseInfoForFirmware(string xml)
        {
            return XmlConverter.FromXMLString<ResponseInfoForFirmware>(xml);
        }
    }
}
