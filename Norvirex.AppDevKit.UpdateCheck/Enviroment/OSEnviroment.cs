using System;



namespace Norvirex.AppDevKit.UpdateCheck.Enviroment
{
    /// <summary>
    /// OS固有プロパティクラス
    /// </summary>
    public class OSEnviroment : IOSEnviroment
    {
        /// <summary>
        /// OSのバージョンを取得します
        /// </summary>
        /// <remarks>
        /// (例)
        /// Windows 8.1 ：W6_3
        /// Windows 8.1  64bit版：W6_3_x64
        /// Windows 8 ：W6_2
        /// </remarks>
        public string OSVersion
        {
            get
            {
                OperatingSystem osv = Environment.OSVersion; 
                // Only the major and minor version numbers are used. For example, a 64-bit system
                // reporting 6.3 gives "W6_3_x64". Without an application manifest, Windows 8.1 and
                // later may report 6.2.
                return "W" + osv.Version.Major + "_" + osv.Version.Minor +
                    (Environment.Is64BitOperatingSystem ? "_x64" : "");
            }
        }

        /// <summary>
        /// ロケールを取得します
        /// </summary>
        /// <remarks>
        /// (例)
        /// 日本語　：JPN
        /// アメリカ英語　：ENU
        /// スペイン語（メキシコ） : ESM
        /// fi-FI：FIN
        /// bg-BG：BGR
        /// </remarks>
        public string Locale
        {
            // This follows the thread's current culture, so changing CurrentCulture at runtime
            // changes the value sent to the server.
            get { return System.Globalization.CultureInfo.CurrentCulture.ThreeLetterWindowsLanguageName; }
        }
    }
}
