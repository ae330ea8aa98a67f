namespace Norvirex.AppDevKit.UpdateCheck.ETC
{
    /// <summary>
    /// ネットワーク通信のプロトコル設定を行います。
    /// </summary>
    public interface IProtocolSetup
    {
        /// <summary>
        /// TLSの実行バージョンを設定します
        /// </summary>
        void SetTlsVersion();
    }
}

namespace Norvirex.AppDevKit.UpdateCheck.ETC.Log
{
    /// <summary>
    /// 送受信したXMLを記録します。
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// XMLを記録します。
        /// </summary>
        /// <param name="xml">XML文字列</param>
        /// <param name="label">"Request" または "Response"</param>
        void WriteXML(string xml, string label);
    }

    /// <summary>
    /// デバッグ出力にXMLを書き出すロガー
    /// </summary>
    public class DebugLogger : ILogger
    {
        public void WriteXML(string xml, string label)
        {
            System.Diagnostics.Debug.WriteLine(label + ":" + System.Environment.NewLine + xml);
        }
    }
}
