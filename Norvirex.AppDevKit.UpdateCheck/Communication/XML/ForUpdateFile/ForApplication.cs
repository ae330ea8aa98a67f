/*
 * Builds the per-version update-check requests for one set of applications and parses the reply.
 * Each version in ApplicationsInformation.Versions becomes its own request that shares the model,
 * serial, language and OS details. Each request is paired with the version it came from so its
 * reply can be tied back to it. Requests and replies pass through XmlConverter.
 */
using System.Collections.Generic;
using System.Linq;
using Norvirex.AppDevKit.UpdateCheck.Communication.XML.Common;
using Norvirex.AppDevKit.UpdateCheck.Enviroment;
using Norvirex.AppDevKit.UpdateCheck.Models;
using Norvirex.AppDevKit.UpdateCheck.Models.Applications;

namespace Norvirex.AppDevKit.UpdateCheck.Communication.XML.ForUpdateFile.ForApplication
{
    /// <summary>
    /// アプリケーション一つのバージョンの更新確認要求
    /// </summary>
    public class RequestInfoForAppliUpdateFile
    {
        public string ModelID { get; set; }

        public string Serial { get; set; }

        public string LanguageCode { get; set; }

        public string OSVersion { get; set; }

        public string Locale { get; set; }

        public bool Inspect { get; set; }

        public string AppID { get; set; }

        public string Version { get; set; }
    }

    /// <summary>
    /// アプリケーションの更新確認応答
    /// </summary>
    public class ResponseInfoForAppliUpdateFile
    {
        /// <summary>
        /// Reply to a single request; its UpdateInfo is the shape XmlConverter.ToUpdateInformation
        /// accepts.
        /// </summary>
        public UpdateFileInfo UpdateInfo { get; set; }
    }

    public static class RequestInfoHelperForApplication
    {
        /// <summary>
        /// バージョンごとの要求を作ります。
        /// </summary>
        public static List<KeyValuePair<ApplicationVersion, RequestInfoForAppliUpdateFile>> ToRequestInfoForAppliUpdateFile(
            ApplicationsInformation information, IOSEnviroment osEnviroment, InspectMode mode)
        {
            // Yields one pair per version, in input order, and an empty Versions list gives an
            // empty list. Inspect is true only for InspectMode.DEBUG.
            return information.Versions.Select(v => new KeyValuePair<ApplicationVersion, RequestInfoForAppliUpdateFile>(v,
                new RequestInfoForAppliUpdateFile
                {
                    ModelID = information.ModelID,
                    Serial = information.Serial,
                    LanguageCode = information.LanguageCode,
                    OSVersion = osEnviroment.OSVersion,
                    Locale = osEnviroment.Locale,
                    Inspect = mode == InspectMode.DEBUG,
                    AppID = v.AppID,
                    Version = v.Version
                })).ToList();
        }

        public static string ToXMLString(RequestInfoForAppliUpdateFile requestInfo)
        {
            return XmlConverter.ToXMLString(requestInfo);
        }
    }

    public static class ResponseInfoHelperForApplication
    {
        /// <summary>
        /// Returns null when the reply cannot be deserialized.
        /// </summary>
        public static ResponseInfoForAppliUpdateFile ToResponseInfoForAppliUpdateFile(string xml)
        {
            return XmlConverter.FromXMLString<ResponseInfoForAppliUpdateFile>(xml);
        }
    }
}
