/*
 * Enables TLS 1.0–1.2 for ServicePointManager connections on Windows 7 or later, leaving older
 * systems' setting unchanged.
 */
using System;
using System.Net;

using Norvirex.AppDevKit.UpdateCheck.ETC;

namespace Norvirex.AppDevKit.UpdateCheck.WPF
{
    /// <summary>
    /// TLSプロトコルの制御クラス
    /// </summary>
    public class TlsProtocolSetup : IProtocolSetup
    {
        /// <summary>
        /// TLSの実行バージョンを設定します
        /// </summary>
        public void SetTlsVersion()
        {
            // Versions 6.1 (Windows 7) and 10.0 pass the test below; 6.0 (Vista) does not.
            Version version = Environment.OSVersion.Version;

            // Vista以前はTLSを有効にしない
            // Windows 7以降は、TLS1.0/1.1/1.2を有効にする
            if (version.Major >6 || (version.Major == 6 && version.Minor > 0))
            {
                // The assignment replaces the whole protocol set rather than adding to it.
                ServicePointManager.SecurityProtocol =
                    SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            }
        }
    }
}
