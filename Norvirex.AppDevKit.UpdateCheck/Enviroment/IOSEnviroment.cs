namespace Norvirex.AppDevKit.UpdateCheck.Enviroment
{
    /// <summary>
    /// OS固有プロパティ
    /// </summary>
    public interface IOSEnviroment
    {
        /// <summary>
        /// OSのバージョン
        /// </summary>
        string OSVersion { get; }

        /// <summary>
        /// ロケール
        /// </summary>
        string Locale { get; }
    }
}
