/*
 * Builds one batch update-check request for many firmware and application entries and maps the
 * batch reply back onto them. Each input entry is numbered by its position, its versions are
 * flattened to ID and version pairs, and the source object is kept aside. The reply lists results
 * keyed by that number and an ID, and the two mapping helpers look these up for each version. The
 * same numbered lists must be used for the request and for the mapping, or results land on the
 * wrong entries.
 */
using System.Collections.Generic;
using System.Linq;
using Norvirex.AppDevKit.UpdateCheck.Communication.XML.Common;
using Norvirex.AppDevKit.UpdateCheck.Enviroment;
using Norvirex.AppDevKit.UpdateCheck.Models;
using Norvirex.AppDevKit.UpdateCheck.Models.Applications;
using Norvirex.AppDevKit.UpdateCheck.Models.Devices;

namespace Norvirex.AppDevKit.UpdateCheck.Communication.XML.ForUpdateTool
{
    /// <summary>
    /// ファームウェアとアプリケーションをまとめた更新確認要求
    /// </summary>
    public class RequestInfoForUpdateTool
    {
        public string OSVersion { get; set; }

        public string Locale { get; set; }

        public bool Inspect { get; set; }

        public List<FirmwareInformationWithOrderNumber> Firmwares { get; set; }

        public List<ApplicationsInformationWithOrderNumber> Applications { get; set; }
    }

    /// <summary>
    /// 一つのバージョンの応答。順番号と ID で要求と対応します。
    /// </summary>
    public class UpdateToolResult : UpdateFileInfo
    {
        /// <summary>
        /// Matches the OrderNumber of the requested entry; together with ID it identifies one
        /// version.
        /// </summary>
        public int OrderNumber { get; set; }

        public string ID { get; set; }
    }

    /// <summary>
    /// まとめた更新確認の応答
    /// </summary>
    public class ResponseInfoForUpdateTool
    {
        /// <summary>
        /// Start as empty lists, so a reply that lacks one of the sections still gives a list to
        /// search.
        /// </summary>
        public List<UpdateToolResult> FirmwareResults { get; set; } = new List<UpdateToolResult>();

        public List<UpdateToolResult> ApplicationResults { get; set; } = new List<UpdateToolResult>();
    }

    public static class RequestInfoHelperForUpdateTool
    {
        public static List<FirmwareInformationWithOrderNumber> ToFirmwareInformationWithOrderNumber(IEnumerable<FirmwareInformation> list)
        {
            // Numbers entries 0, 1, 2 and so on in enumeration order. Each FirmID becomes a
            // VersionItem ID, and the original object is kept in the ignored Information property
            // for mapping.
            return list.Select((f, i) => new FirmwareInformationWithOrderNumber
            {
                OrderNumber = i,
                ModelID = f.ModelID,
                Serial = f.Serial,
                Versions = f.Versions.Select(v => new VersionItem { ID = v.FirmID, Version = v.Version }).ToList(),
                Information = f
            }).ToList();
        }

        public static List<ApplicationsInformationWithOrderNumber> ToApplicationInformationWithOrderNumber(IEnumerable<ApplicationsInformation> list)
        {
            // Numbered the same way as firmware but counted separately, so firmware and
            // application entries can share numbers; their results stay apart in separate reply
            // lists.
            return list.Select((a, i) => new ApplicationsInformationWithOrderNumber
            {
                OrderNumber = i,
                ModelID = a.ModelID,
                Serial = a.Serial,
                LanguageCode = a.LanguageCode,
                Versions = a.Versions.Select(v => new VersionItem { ID = v.AppID, Version = v.Version }).ToList(),
                Information = a
            }).ToList();
        }

        public static string ToXMLString(RequestInfoForUpdateTool requestInfo)
        {
            return XmlConverter.ToXMLString(requestInfo);
        }
    }

    public class RequestInfoForUpdateToolCreater
    {
        public RequestInfoForUpdateTool CreateRequestInfo(List<FirmwareInformationWithOrderNumber> firmwares,
            List<ApplicationsInformationWithOrderNumber> applications, IOSEnviroment osEnviroment, InspectMode mode)
        {
            // Inspect is true only for InspectMode.DEBUG; the lists are stored as given, not
            // copied.
            return new RequestInfoForUpdateTool
            {
                OSVersion = osEnviroment.OSVersion,
                Locale = osEnviroment.Locale,
                Inspect = mode == InspectMode.DEBUG,
                Firmwares = firmwares,
                Applications = applications
            };
        }
    }

    public static class ResponseInfoHelperForUpdateTool
    {
        public static ResponseInfoForUpdateTool ToResponseInfo(string xml)
        {
            return XmlConverter.FromXMLString<ResponseInfoForUpdateTool>(xml);
        }
    }

    public static class FirmwareUpdateInformationHelper
    {
        /// <summary>
        /// 応答を要求したファームウェアごとの結果にします。応答のないバージョンは更新なしです。
        /// </summary>
        public static List<FirmwareUpdateInformation> ToUpdateInformation(List<FirmwareInformationWithOrderNumber> firmwares, ResponseInfoForUpdateTool response)
        {
            // For each version of each requested firmware, takes the first result with the entry's
            // OrderNumber and the version's FirmID; a null reply or no match gives an empty
            // UpdateInformation. For example, FirmID "F" on the entry numbered 1 matches only a
            // result with OrderNumber 1 and ID "F".
            return firmwares.Select(f => new FirmwareUpdateInformation(f.Information, f.Information.Versions
                .Select(v => new KeyValuePair<FirmwareVersion, UpdateInformation>(v, XmlConverter.ToUpdateInformation(
                    response?.FirmwareResults.FirstOrDefault(r => r.OrderNumber == f.OrderNumber && r.ID == v.FirmID))))
                .ToList())).ToList();
        }
    }

    public static class ApplicationUpdateInformationHelper
    {
        /// <summary>
        /// 応答を要求したアプリケーションごとの結果にします。応答のないバージョンは更新なしです。
        /// </summary>
        public static List<ApplicationsUpdateInformation> ToUpdateInformation(List<ApplicationsInformationWithOrderNumber> applications, ResponseInfoForUpdateTool response)
        {
            // Same lookup as for firmware, matching on AppID.
            return applications.Select(a => new ApplicationsUpdateInformation(a.Information, a.Information.Versions
                .Select(v => new KeyValuePair<ApplicationVersion, UpdateInformation>(v, XmlConverter.ToUpdateInformation(
                    response?.ApplicationResults.FirstOrDefault(r => r.OrderNumber == a.OrderNumber && r.ID == v.AppID))))
                .ToList())).ToList();
        }
    }
}
